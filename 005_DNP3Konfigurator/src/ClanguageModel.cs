/*
 * Builds a lookup table of UI texts and tooltips from an XML tree, keyed by an internal name and a
 * lowercased language tag. ReadModel walks each Item element, takes its InternName attribute and
 * adds one entry per child language node with its Text and Tooltip values. GetText and GetToolTip
 * search those entries for the current language in Cglobal.sCurrentLanguage; on a miss they post
 * an error status message and return an empty string. ReadModel has to run before any lookup, and
 * since it only appends, reading twice leaves duplicates where Find returns the first one.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DNP3Konfigurator
{
	internal static class ClanguageModel
	{
		public static void ReadModel(XmlNode tnMainNode)
		{
			foreach (XmlNode tnElementNode in tnMainNode.ChildNodes)
			{
				if (tnElementNode.Name.ToLower() == "Item".ToLower())
				{
					// Stays empty when the Item has no InternName attribute, so its entries are
					// then stored under the empty key.
					string sInternName = "";
					foreach (XmlAttribute attrib in tnElementNode.Attributes)
					{
						if (attrib.Name.ToLower() == "InternName".ToLower())
							sInternName = attrib.InnerText;
					}
					// Every child node, whatever its name, becomes one language entry, and its
					// node name is the language tag.
					foreach (XmlNode tnLanguageKeyword in tnElementNode.ChildNodes) //jede Sprache
					{
						CLanguageItem cItem = new CLanguageItem();
						cItem.Key = sInternName;
						// The tag is lowercased here, but the lookups compare it exactly, so
						// Cglobal.sCurrentLanguage only matches when it is lowercase as well.
						cItem.LanguageTag = tnLanguageKeyword.Name.ToLower();
						foreach (XmlNode tnKeyValue in tnLanguageKeyword.ChildNodes)
						{
							if (tnKeyValue.Name.ToLower() == "Text".ToLower())
							{
								cItem.Text = tnKeyValue.InnerText;
								// The two-character sequence backslash-n in the XML text is turned
								// into a real line break, e.g. "Line1\nLine2" becomes two lines.
								if (cItem.Text.IndexOf("\\n") != -1)
									cItem.Text = cItem.Text.Replace("\\n", "\n");
							}
							else if (tnKeyValue.Name.ToLower() == "Tooltip".ToLower())
							{
								cItem.ToolTip = tnKeyValue.InnerText;
								if (cItem.ToolTip.IndexOf("\\n") != -1)
									cItem.ToolTip = cItem.ToolTip.Replace("\\n", "\n");
							}
						} //for keyvalue
						_cLanguageItems.Add(cItem);
					} //for language
				} //if item
			} //for Element
		}

		internal static string GetText(string sElementName)
		{
            CLanguageItem cItem = _cLanguageItems.Find(x => x.LanguageTag == Cglobal.sCurrentLanguage && x.Key == sElementName);

            if (cItem != null)
                return cItem.Text;

            // The message names the key so a missing text entry can be traced back to its Item.
            UserInterface.uiStatusBox.SetNewStatusMsg(
                        UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                        "Can not find the text of element with the key: '" + sElementName + "'",
                        "", "", "");
            return "";
		}

        internal static string GetToolTip(string sElementName)
		{
            // Same lookup as GetText; an entry without a Tooltip child returns null here, not an
            // empty string.
            CLanguageItem cItem = _cLanguageItems.Find(x => x.LanguageTag == Cglobal.sCurrentLanguage && x.Key == sElementName);

            if (cItem != null)
                return cItem.ToolTip;

            UserInterface.uiStatusBox.SetNewStatusMsg(
                        UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                        "Can not find the text of element with the key: '" + sElementName + "'",
                        "", "", "");
            return "";
		}

        private static List<CLanguageItem> _cLanguageItems = new List<CLanguageItem>();

        private class CLanguageItem
        {
            public string LanguageTag { get; set; }
            public string Key { get; set; }
            public string Text { get; set; }
            public string ToolTip { get; set; }

            public CLanguageItem(string sTag, string sKey, string sText, string sToolTip)
            {
                this.LanguageTag = sTag;
                this.Key = sKey;
                this.Text = sText;
                this.ToolTip = sToolTip;
            }
            public CLanguageItem() { }
        }
	}
}
