/*
 * Reads localized texts and tooltips from an XML node into a sorted list keyed by each Item's
 * InternName attribute, with one entry per language child element. SortLanguageList must run first
 * to fill the list; the two getters then look up a key and pick the entry whose language tag
 * matches the current global language, ignoring case. An unknown key or language yields an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Collections;

namespace IEC60870_Konfigurator.Configuration
{
	/// <summary>
	/// Holds the texts of the language file. Its xml-structure is the following:
	///				<Item InternName="SomeName">
	///					<EN>
	///						<Text>...</Text>
	///						<Tooltip>...</Tooltip>
	///					</EN>
	///					<FR>
	///						<Text>...</Text>
	///						<Tooltip>...</Tooltip>
	///					</FR>
	///					<DE>
	///						<Text>...</Text>
	///						<Tooltip>...</Tooltip>
	///					</DE>
	///				</Item>
	/// In SortLanguageList the texts of every item are put in a list per language. GetElementText and
	/// GetElementToolTip return the value for the current language.
	/// </summary>
	internal class CLanguageModel
	{
		private const string C_LANGUAGEFILE = "IEC60870Language.xml";
		/// <summary>
		/// The key is the InternName; each value holds one CLanguageText per child node of the
		/// Item, tagged with that node's lowercased name.
		/// </summary>
		private System.Collections.Generic.SortedList<string, List<CLanguageText>> _slLanguageList = new System.Collections.Generic.SortedList<string, List<CLanguageText>>();

		public CLanguageModel()
		{
			// Stores the application's base directory in shared global state when the model is
			// created.
			CGlobal.sCurrentDirectory = Thread.GetDomain().BaseDirectory;
		}

		public class CLanguageText
		{
			public string Text
			{
				get;
				set;
			}

			public string Tooltip
			{
				get;
				set;
			}

			public string Language
			{
				get;
				set;
			}
		}

		public void SortLanguageList(XmlNode tnMainNode)
		{
			string innerName = "";

			foreach (XmlNode child in tnMainNode.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					// Reset for every element so that an Item without an InternName attribute is
					// skipped rather than stored under the previous item's name.
					innerName = "";
					foreach (XmlAttribute att in child.Attributes)
						if (att.Name == "InternName")
						{
							innerName = att.InnerText;
							break;
						}
					if (child.Name == "Item")
					{
						List<CLanguageText> lstTexts = new List<CLanguageText>();
						foreach(XmlNode node in child.ChildNodes)
						{
							CLanguageText text = new CLanguageText();
							// Lowercased so that an element named "EN" later matches a current
							// language of "en" or "EN".
							text.Language = node.Name.ToLower();
							foreach (XmlNode element in node.ChildNodes)
							{
								switch (element.Name)
								{
									case "Text":
										text.Text = element.InnerText;
										// Turns the two-character sequence backslash plus r (or n)
										// written in the file into a real control character, so
										// "A\nB" in the XML shows as two lines.
										if (text.Text.IndexOf("\\r") != -1)
											text.Text = text.Text.Replace("\\r", "\r");
										if (text.Text.IndexOf("\\n") != -1)
											text.Text = text.Text.Replace("\\n", "\n");
										break;
									case "Tooltip":
										text.Tooltip = element.InnerText;
										if (text.Tooltip.IndexOf("\\r") != -1)
											text.Tooltip = text.Tooltip.Replace("\\r", "\r");
										if (text.Tooltip.IndexOf("\\n") != -1)
											text.Tooltip = text.Tooltip.Replace("\\n", "\n");
										break;
								}
							}
							lstTexts.Add(text);
						}
						// Add throws if the same InternName appears in two Items, which stops the
						// loading.
						if(innerName != "")
							_slLanguageList.Add(innerName, lstTexts);
					}
				}
			}
		}

		public string GetElementText(string sInternName)
		{
			if (_slLanguageList.ContainsKey(sInternName))
			{
				List<CLanguageText> lstTexts = _slLanguageList[sInternName];
				if (lstTexts != null)
				{
					// Both sides are lowercased and the first matching entry wins; Text stays null
					// if that language element had no Text child.
					CLanguageText langTexts = lstTexts.Find(x => x.Language.ToLower() == CGlobal.sCurrentLanguage.ToLower());
					if (langTexts != null)
						return langTexts.Text;
					else
						return "";
				}
				else
					return "";
			}
			else
				return "";
		}

        public string GetElementToolTip(string sInternName)
        {
            if (_slLanguageList.ContainsKey(sInternName))
			{
                List<CLanguageText> lstTexts = _slLanguageList[sInternName];
				if (lstTexts != null)
				{
					// Same lookup as GetElementText, but returns the tooltip of the matching
					// language entry.
					CLanguageText langTexts = lstTexts.Find(x => x.Language.ToLower() == CGlobal.sCurrentLanguage.ToLower());
					if (langTexts != null)
						return langTexts.Tooltip;
					else
						return "";
				}
				else
					return "";
            }
            else
                return "";
        }
    }
}
