using System;
using System.Xml;
using System.Collections.Generic;
using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3.Engine
{
    internal static class CLanguageModel
    {
        /// <summary>
        /// Represents on item of the method language for the via xml loaded static languages.
        /// </summary>
        private class CLanguageItem
        {
            /// <summary>
            /// The Tag like e.g. 'en'.
            /// </summary>
            public string LanguageTag
            {
                get;
                set;
            }

            /// <summary>
            /// The key e.g. 'Menu_Everything_Error'.
            /// </summary>
            public string Key
            {
                get;
                set;
            }

            /// <summary>
            /// The text.
            /// </summary>
            public string Text
            {
                get;
                set;
            }

            /// <summary>
            /// The tool tip text.
            /// </summary>
            public string ToolTip
            {
                get;
                set;
            }

            /// <summary>
            /// Create a new instance of the class CLanguageItem.
            /// </summary>
            /// <param name="sTag">The Tag like e.g. 'en'.</param>
            /// <param name="sKey">The key e.g. 'Menu_Everything_Error'.</param>
            /// <param name="sText">The text.</param>
            /// <param name="sToolTip">The tool tip text.</param>
            public CLanguageItem(string sTag, string sKey, string sText, string sToolTip)
            {
                LanguageTag = sTag;
                Key = sKey;
                Text = sText;
                ToolTip = sToolTip;
            }

            /// <summary>
            /// Create a new instance of the class CLanguageItem. The items are left unset.
            /// </summary>
            public CLanguageItem()
            {
            }
        }

        /// <summary>
        /// Contain all language data.
        /// </summary>
        private static List<CLanguageItem> _cLanguageItems = new List<CLanguageItem>();

        /// <summary>
        /// A reference of the status box for the communicate with the user.
        /// </summary>
        public static uiStatusBox uiStatusBoxMain = null;

        /// <summary>
        /// This function read the static language from the XML node.
        /// </summary>
        /// <param name="tnMainNode">The root node of the languages.</param>
        public static void ReadModel(XmlNode tnMainNode)
        {
            string sInternName;

            foreach (XmlNode xnNodeL1 in tnMainNode.ChildNodes)
            {
                // Element and attribute names are matched without regard to case, so 'ITEM' and
                // 'item' are both read.
                if (xnNodeL1.Name.ToLower() == "Item".ToLower())
                {
                    // Reset for each Item, so an Item without an InternName attribute gets an
                    // empty key instead of the key of the Item before it.
                    sInternName = "";
                    foreach(XmlAttribute xnNode2L2 in xnNodeL1.Attributes)
                    {
                        if (xnNode2L2.Name.ToLower() == "InternName".ToLower())
                        {
                            sInternName = xnNode2L2.InnerText;
                        }
                    }
                    foreach (XmlNode xnNodeL2L3 in xnNodeL1.ChildNodes)
                    {
                        // Every child node of an Item becomes one entry, whatever its name, so
                        // each language element such as 'en' or 'de' gives its own entry with the
                        // same key.
                        CLanguageItem cItem = new CLanguageItem();
                        cItem.Key = sInternName;
                        // The tag is stored in lower case and compared exactly with
                        // CGlobal.sCurrentLanguage, so the current language must also be lower
                        // case, e.g. 'en', or nothing will be found.
                        cItem.LanguageTag = xnNodeL2L3.Name.ToLower();
                        foreach (XmlNode xnNodeL3L4 in xnNodeL2L3.ChildNodes)
                        {
                            if (xnNodeL3L4.Name.ToLower() == "Text".ToLower())
                            {
                                // If the Text or Tooltip element is missing, that property stays
                                // null, and GetText or GetToolTip then returns null for a key that
                                // exists.
                                cItem.Text = xnNodeL3L4.InnerText;
                                // A literal backslash followed by n in the XML becomes a line
                                // break, so "Line1\nLine2" is shown on two lines.
                                if (cItem.Text.IndexOf("\\n") != -1)
                                {
                                    cItem.Text = cItem.Text.Replace("\\n", "\n");
                                }
                            }
                            else if (xnNodeL3L4.Name.ToLower() == "Tooltip".ToLower())
                            {
                                cItem.ToolTip = xnNodeL3L4.InnerText;
                                if (cItem.ToolTip.IndexOf("\\n") != -1)
                                {
                                    cItem.ToolTip = cItem.ToolTip.Replace("\\n", "\n");
                                }
                            }
                        }
                        // Entries are only ever appended, so calling ReadModel again adds
                        // duplicates; the lookups return the first match, so the first loaded text
                        // wins.
                        _cLanguageItems.Add(cItem);
                    }
                }
            }
        }

        /// <summary>
        /// Get a text item from the static language.
        /// </summary>
        /// <param name="sElementName">The element key e.g. 'Menu_Everything_Error'.</param>
        /// <returns>The pure text for the found item or emtpy if it not exist.</returns>
        internal static string GetText(string sElementName)
        {
            // This is a linear search over all languages and keys on every call.
            CLanguageItem cLanguageItem = _cLanguageItems.Find(delegate(CLanguageItem x) { return x.LanguageTag == CGlobal.sCurrentLanguage && x.Key == sElementName; });

            if (cLanguageItem != null)
            {
                return cLanguageItem.Text;
            }
            else
            {
                // Any exception is swallowed, including the one thrown while uiStatusBoxMain is
                // still null, so a missing key always ends in an empty string and never an
                // exception.
                try
                {
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, "Can not find the text of element with the key: '" + sElementName + "'", "", "", "");
                }
                catch (Exception)
                {
                }
            }

            // An empty string means either that the key is missing for the current language or
            // that the stored text was empty.
            return "";
        }

        /// <summary>
        /// Get a tool tip item from the static language.
        /// </summary>
        /// <param name="sElementName">The element key e.g. 'Menu_Everything_Error'.</param>
        /// <returns>The pure tool tip for the found item or emtpy if it not exist.</returns>
        internal static string GetToolTip(string sElementName)
        {
            // This uses the same match as GetText, so a key has a tooltip only if its entry for
            // the current language exists.
            CLanguageItem cLanguageItem = _cLanguageItems.Find(delegate(CLanguageItem x) { return x.LanguageTag == CGlobal.sCurrentLanguage && x.Key == sElementName; });

            if (cLanguageItem != null)
            {
                return cLanguageItem.ToolTip;
            }
            else
            {
                try
                {
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, "Can not find the text of element with the key: '" + sElementName + "'", "", "", "");
                }
                catch (Exception)
                {
                }
            }

            return "";
        }
    }
}
