/*
 * Loads the program's configuration XML, embedded in the assembly as a manifest resource, into
 * static lookup lists and into settings held in CGlobal. ReadXMLFile walks the children of the
 * root IEC61850 element and hands each known section to a helper. The helpers fill the
 * abbreviation list, the UI text list, the enum list and CGlobal.gslPropertyList. The Get methods
 * then search those lists and return an empty string or null when nothing matches, so ReadXMLFile
 * must run before any lookup. Section order in the XML matters: SupportedLanguages can reset
 * CGlobal.gsLanguage, and SortLanguageList keeps only texts for the language set at the time it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace IEC61850Konfigurator
{
    public static class CXMLPrgDescription
    {
        /// <summary>
        /// Pairs an abbreviation tag with its description, built from one child of the
        /// Abbreviations_DO section; either property stays null when its attribute is absent.
        /// </summary>
        public class CAbbreviation
        {
            public string Tag { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// UI text and tooltip for one internal element name, taken only from the block for the
        /// active language.
        /// </summary>
        public class CElementText
        {
            public string ElementName { get; set; }
            public string Text { get; set; }
            public string Tooltip { get; set; }
        }

        /// <summary>
        /// A named set of ID/value pairs read from the EnumList section; the constructor creates
        /// the entry list so entries can be added straight after construction.
        /// </summary>
        public class CdesEnum
        {
            public string Name { get; set; }
            public List<CdesEnumEntry> EnumList { get; set; }
            public CdesEnum()
            {
                EnumList = new List<CdesEnumEntry>();
            }
        }

        public class CdesEnumEntry
        {
            public int ID { get; set; }
            public string Value { get; set; }
        }


        /// <summary>
        /// Filled by SortAbbreviations_DO and searched by GetAbbDescription; duplicates are kept,
        /// and lookups return the first match.
        /// </summary>
        public static List<CAbbreviation> AbbreviationDOList = new List<CAbbreviation>();
        public static List<CElementText> ElementTextList = new List<CElementText>(); //!< Liste der Texte in der Oberfläche
        /// <summary>
        /// Unlike the two lists above, ReadXMLFile does not recreate this one, so each call appends
        /// enums after those added by earlier calls.
        /// </summary>
        public static List<CdesEnum> EnumList = new List<CdesEnum>();

        /// <summary>
        /// Returns true on every path that completes; a missing resource or malformed XML surfaces
        /// as an exception from Load, not as false. Sections with unrecognised names are ignored.
        /// </summary>
        public static bool ReadXMLFile()
        {
            bool LanguageFound;


            Assembly assembly = Assembly.GetExecutingAssembly();

            // The name is the default namespace plus the file name; renaming either makes this
            // return null and Load then throws.
            Stream MyResource = assembly.GetManifestResourceStream("IEC61850Konfigurator.IEC61850PrgConfig.xml");

            // Recreated so a repeated call does not duplicate abbreviations or UI texts.
            AbbreviationDOList = new List<CAbbreviation>();
            ElementTextList = new List<CElementText>();
            XmlDocument doc = new XmlDocument();
            doc.Load(MyResource);
            // Only a top-level element named IEC61850 is read; any other root yields no data.
            foreach (XmlNode nextNode in doc.ChildNodes)
            {

                if (nextNode.Name == "IEC61850")
                {
                    XmlNodeList XmlNextList = nextNode.ChildNodes;
                    foreach (XmlNode XmlNode in XmlNextList)
                    {
                        switch (XmlNode.Name)
                        {
                            #region Vendor
                            case "Vendor":
                                {
                                    CGlobal.gsVendor = XmlNode.InnerText;
                                    break;
                                }
                            #endregion

                            #region Version
                            case "Version":
                                {
                                    CGlobal.gsXMLPrgConfigVersion = XmlNode.InnerText;
                                    break;
                                }
                            #endregion

                            #region SupportedLanguages
                            case "SupportedLanguages":
                                {
                                    LanguageFound = false;
                                    // Split always returns at least one element, so the check
                                    // below is always true. For example, "de|en" with gsLanguage
                                    // "FR" finds no match (the comparison ignores case), and the
                                    // language falls back to "en".
                                    string[] languages = XmlNode.InnerText.Split('|');
                                    if (languages.Length > 0)
                                    {
                                        foreach (var language in languages)
                                        {
                                            if (language.ToLower() == CGlobal.gsLanguage.ToLower())
                                            {
                                                LanguageFound = true;
                                                break;
                                            }
                                        }

                                        if (!LanguageFound)
                                            CGlobal.gsLanguage = "en";
                                    }


                                    break;
                                }
                            #endregion

                            #region LanguageList
                            case "LanguageList":
                                {
                                    // Reads texts for CGlobal.gsLanguage as it stands now, so it
                                    // depends on SupportedLanguages having been processed earlier
                                    // in the document.
                                    SortLanguageList(XmlNode);
                                    break;
                                }
                            #endregion

                            #region PropertyList
                            case "PropertyList":
                                {
                                    SortPropertyList(XmlNode);
                                    break;
                                }
                            #endregion

                            #region Abbreviations_DO
                            case "Abbreviations_DO":
                                {
                                    SortAbbreviations_DO(XmlNode);
                                    break;
                                }
                            #endregion

                            #region EnumList
                            case "EnumList":
                                {
                                    CdesEnum item;
                                    CdesEnumEntry newItem;

                                    foreach (XmlNode nextNodeEnum in XmlNode.ChildNodes)
                                    {
                                        // Enum elements without attributes are skipped, and the
                                        // first attribute is taken as the name whatever it is
                                        // called.
                                        if (nextNodeEnum.Attributes.Count > 0)
                                        {
                                            item = new CdesEnum();
                                            item.Name = nextNodeEnum.Attributes[0].InnerText;
                                            foreach (XmlNode nextNodeEnumEntry in nextNodeEnum.ChildNodes)
                                            {
                                                // Every child becomes an entry, even one without
                                                // attributes, which then has ID 0 and a null Value.
                                                newItem = GetEnumEntry(nextNodeEnumEntry);
                                                item.EnumList.Add(newItem);
                                            }
                                            EnumList.Add(item);
                                        }
                                    }

                                    break;
                                }
                            #endregion
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one property list per Object element and stores it in CGlobal.gslPropertyList
        /// under the value of its Class attribute. Non-Object children are ignored.
        /// </summary>
        private static void SortPropertyList(XmlNode MainNode)
        {
            CiecClassProperty newItem;
            List<CiecClassProperty> PropertyList;
            string className = "";
            foreach (XmlNode nextNode in MainNode.ChildNodes)
            {
                // A fresh list is created for every child, so properties from one Object never
                // leak into the next.
                PropertyList = new List<CiecClassProperty>();
                if (nextNode.Name == "Object")
                {
                    className = "";
                    foreach (XmlAttribute attribute in nextNode.Attributes)
                    {
                        if (attribute.Name == "Class")
                        {
                            className = attribute.InnerText;
                        }
                    }

                    // Each child node yields one property through GetProperty, in document order,
                    // so the list order follows the XML.
                    foreach (XmlNode NextNode in nextNode.ChildNodes)
                    {
                        newItem = GetProperty(NextNode);
                        PropertyList.Add(newItem);
                    }

                    // An Object with no Class attribute is dropped, and when a class name repeats
                    // only the first definition is kept.
                    if ((className != "") && (!CGlobal.gslPropertyList.ContainsKey(className)))
                        CGlobal.gslPropertyList.Add(className, PropertyList);

                }
            }
        }

        /// <summary>
        /// Builds one property from the known child elements of a property node; unknown children
        /// are ignored, and a repeated child of the same kind overwrites earlier values.
        /// </summary>
        private static CiecClassProperty GetProperty(XmlNode MainNode)
        {
            CiecClassProperty result = new CiecClassProperty();
            CiecClassProperty.stcDescription description;
            foreach (XmlNode attrNode in MainNode.ChildNodes)
            {
                switch (attrNode.Name)
                {
                    case "Description":
                        {
                            // Each child holds one localized label and description, keyed by its
                            // element name in lower case.
                            foreach (XmlNode descriptionNode in attrNode.ChildNodes)
                            {
                                description = new CiecClassProperty.stcDescription();
                                foreach (XmlAttribute attribut in descriptionNode.Attributes)
                                {
                                    if (attribut.Name == "Label")
                                    {
                                        description.sLabel = attribut.InnerText;
                                    }
                                    else if (attribut.Name == "Description")
                                    {
                                        description.sDescription = attribut.InnerText;
                                        // The XML stores line breaks as the two-character
                                        // sequences backslash-n and backslash-r; these are turned
                                        // into real newline and carriage return characters.
                                        description.sDescription = description.sDescription.Replace("\\n", "\n");
                                        description.sDescription = description.sDescription.Replace("\\r", "\r");
                                    }
                                }
                                // With duplicate keys, the first description for that name wins.
                                if (!result.gslDescription.ContainsKey(descriptionNode.Name.ToLower()))
                                {
                                    result.gslDescription.Add(descriptionNode.Name.ToLower(), description);
                                }

                            }

                            break;
                        }

                    case "XMLSave":
                        {
                            result.gtyXMLSave.sName = "";
                            foreach (XmlAttribute attribut in attrNode.Attributes)
                            {
                                if (attribut.Name == "Name")
                                {
                                    result.gtyXMLSave.sName = attribut.InnerText;
                                }
                                else if (attribut.Name == "Save")
                                {
                                    // Convert.ToBoolean accepts "true" or "false" in any letter
                                    // case and throws FormatException for other text.
                                    result.gtyXMLSave.xSave = System.Convert.ToBoolean(attribut.InnerText);
                                }
                            }
                            // Saving needs a name, so Save="true" without a Name attribute is
                            // turned off.
                            if ((result.gtyXMLSave.xSave) && (result.gtyXMLSave.sName == ""))
                                result.gtyXMLSave.xSave = false;


                            break;
                        }

                    case "WForm":
                        {
                            result.gsWForm = attrNode.InnerText;
                            break;
                        }

                    case "Position":
                        {
                            foreach (XmlAttribute attribut in attrNode.Attributes)
                            {
                                if (attribut.Name == "Hor")
                                {
                                    result.gtyPosition.sHor = attribut.InnerText;
                                }
                                else if (attribut.Name == "Ver")
                                {
                                    result.gtyPosition.sVer = attribut.InnerText;
                                }
                            }

                            break;
                        }
                    case "Value":
                        {
                            foreach (XmlAttribute attribut in attrNode.Attributes)
                            {
                                if (attribut.Name == "Default")
                                {
                                    result.gtyValue.sDefault = attribut.InnerText;
                                }
                                else if (attribut.Name == "Type")
                                {
                                    result.gtyValue.sType = attribut.InnerText;
                                }
                                else if (attribut.Name == "Min")
                                {
                                    result.gtyValue.sMin = attribut.InnerText;
                                }
                                else if (attribut.Name == "Max")
                                {
                                    result.gtyValue.sMax = attribut.InnerText;
                                }
                            }
                            // The current value starts as the default; when no Default attribute
                            // was given, it takes whatever sDefault already held.
                            result.gtyValue.sValue = result.gtyValue.sDefault;
                            break;
                        }
                    case "Condition":
                        {
                            foreach (XmlAttribute attribut in attrNode.Attributes)
                            {
                                if (attribut.Name == "Type")
                                {
                                    result.gtyCondition.sType = attribut.InnerText;
                                }
                            }
                            // The condition text is the element's inner text, while its kind comes
                            // from the Type attribute.
                            result.gtyCondition.sCondition = attrNode.InnerText;
                            break;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one abbreviation per child of the section, reading the Name and Description
        /// attributes; entries are appended without any duplicate check.
        /// </summary>
        private static void SortAbbreviations_DO(XmlNode MainNode)
        {
            CAbbreviation newItem;
            foreach (XmlNode nextNode in MainNode)
            {

                newItem = new CAbbreviation();
                foreach (XmlAttribute attribute in nextNode.Attributes)
                {
                    if (attribute.Name == "Name")
                    {
                        newItem.Tag = attribute.InnerText;
                    }
                    else if (attribute.Name == "Description")
                    {
                        newItem.Description = attribute.InnerText;
                    }
                }
                AbbreviationDOList.Add(newItem);
            }
        }

        /// <summary>
        /// Collects the UI text for each Item element under the active language. Elements that are
        /// not Items are read for InternName but never stored.
        /// </summary>
        private static void SortLanguageList(XmlNode MainNode)
        {
            CElementText newItem;
            foreach (XmlNode nextNode in MainNode.ChildNodes)
            {
                newItem = new CElementText();
                // Skips comments and other non-element nodes, whose Attributes would not hold
                // InternName.
                if (nextNode.NodeType == XmlNodeType.Element)
                {
                    foreach (XmlAttribute attribute in nextNode.Attributes)
                    {
                        if (attribute.Name == "InternName")
                        {
                            newItem.ElementName = attribute.InnerText;
                            // Only the first InternName attribute is used.
                            break;
                        }
                    }

                    if (nextNode.Name == "Item")
                    {
                        foreach (XmlNode NextNode2 in nextNode.ChildNodes)
                        {
                            // The child element's name identifies its language, so an Item
                            // contains one child per language, each holding Text and Tooltip.
                            if (NextNode2.Name.ToLower() == CGlobal.gsLanguage)
                            {
                                foreach (XmlNode NextNode3 in NextNode2.ChildNodes)
                                {
                                    switch (NextNode3.Name)
                                    {
                                        case "Text":
                                            {
                                                newItem.Text = NextNode3.InnerText;
                                                break;
                                            }
                                        case "Tooltip":
                                            {
                                                newItem.Tooltip = NextNode3.InnerText;
                                                // Same escape handling as in GetProperty: the
                                                // literal backslash-r and backslash-n sequences
                                                // become real control characters.
                                                if (newItem.Tooltip.IndexOf("\\r") != -1)
                                                {
                                                    newItem.Tooltip = newItem.Tooltip.Replace("\\r", "\r");
                                                }
                                                if (newItem.Tooltip.IndexOf("\\n") != -1)
                                                {
                                                    newItem.Tooltip = newItem.Tooltip.Replace("\\n", "\n");
                                                }
                                                break;
                                            }
                                    }

                                }
                                // The break ends the search over language children, so only the
                                // first block for the active language is stored. If ElementName is
                                // the empty string, the entry is not added and the search goes on.
                                if (newItem.ElementName != "")
                                {
                                    ElementTextList.Add(newItem);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first attribute as an Int32 ID and the element's text as the value. For
        /// example, first attribute "3" with text "Off" gives ID 3, Value "Off". Non-numeric text
        /// makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private static CdesEnumEntry GetEnumEntry(XmlNode MainNode)
        {
            CdesEnumEntry result = new CdesEnumEntry();
            if (MainNode.Attributes.Count > 0)
            {
                result.ID = Convert.ToInt32(MainNode.Attributes[0].InnerText);
                result.Value = MainNode.InnerText;
            }
            return result;
        }

        /// <summary>
        /// Linear search by internal name; returns the first match's Text, which can be null if its
        /// language block had no Text element, or "" when no entry matches.
        /// </summary>
        public static string GetElementText(string sInternName)
        {
            CElementText found = ElementTextList.Find(x => x.ElementName == sInternName);
            if (found != null)
                return found.Text;
            return "";
        }

        /// <summary>
        /// Same lookup as GetElementText but returns the tooltip, with its line breaks already
        /// converted while loading.
        /// </summary>
        public static string GetElementToolTip(string sInternName)
        {
            CElementText found = ElementTextList.Find(x => x.ElementName == sInternName);
            if (found != null)
                return found.Tooltip;
            return "";
        }

        /// <summary>
        /// Returns the description of the first abbreviation whose tag matches exactly
        /// (case-sensitive), or "" if none does.
        /// </summary>
        public static string GetAbbDescription(string sAbbrevation)
        {
            string sResult = "";
            CAbbreviation found = AbbreviationDOList.Find(x => x.Tag == sAbbrevation);
            if (found != null)
                sResult = found.Description;
            return sResult;
        }

        /// <summary>
        /// Returns null when no enum has this name, so callers must check before using EnumList.
        /// </summary>
        public static CdesEnum GetEnum(string sName)
        {
            return EnumList.Find(x => x.Name == sName);
        }
    }
}
