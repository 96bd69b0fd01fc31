/*
 * Loads the IEC 60870 property definitions from an XML resource embedded in the assembly into
 * in-memory tables, then answers lookups on them. ReadPropertyFile walks the children of the
 * IEC60870 root and hands each section to its own handler: header values, supported languages,
 * property templates, the per-class object list, libraries, enums, and the language list, which
 * goes to the global language model. GetProperty turns template XML into CProperty objects filed
 * by class. SortPropertyList clones those templates for each enabled object, applies the object's
 * own positions, and files the results by class and object name. Section order in the XML matters:
 * descriptions and enum labels use the language chosen in SupportedLanguages, and objects can only
 * reuse templates that have already been read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IEC60870_Konfigurator.IEC60870;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace IEC60870_Konfigurator.Configuration
{
    /// <summary>
    /// Holds the parsed property data. Most tables are per instance, but the enum list is static
    /// and so shared by every instance.
    /// </summary>
    class CPropertyModel
    {
        private const string C_PROPERTYFILE = "IEC60870Properties.xml";

        /// <summary>
        /// Header values copied verbatim from the Vendor, Version and GUID elements. They keep
        /// their initial values when an element is absent.
        /// </summary>
        public string _sVendor = "";
        public string _sPropertyFileVersion = "";
        public Guid _VendorGuid;
        private string _SupportedLanguages = "";
        /// <summary>
        /// Supported language codes split from the SupportedLanguages text at each '|'. An empty
        /// text gives one empty entry.
        /// </summary>
        public List<string> _lSupportedLanguages = new List<string>();
        /// <summary>
        /// One entry per enabled object that has a Description child for the current language.
        /// GetObjectDescription searches it by object name.
        /// </summary>
        private List<CObjDescription> _lObjDescription = new List<CObjDescription>();
        /// <summary>
        /// Static, so enums read by any instance are visible to all instances. Entries are
        /// appended, never replaced.
        /// </summary>
        private static List<CEnum> _lEnums = new List<CEnum>();

        /// <summary>
        /// Maps a class name to its property templates. A template is matched by its gsName, which
        /// comes from the template's Name attribute.
        /// </summary>
        private SortedList<string, List<CProperty>> _slPropertyTempateList = new SortedList<string, List<CProperty>>();
        /// <summary>
        /// Two-level table: class, then object name, then the cloned and positioned properties of
        /// that object. GetMyProperties, GetObjectList and ClassExist read it.
        /// </summary>
        private SortedList<string, Dictionary<string, List<CProperty>>> _slPropertyList = new SortedList<string, Dictionary<string, List<CProperty>>>(); // Sort all by Class

        /// <summary>
        /// Parses the whole resource into the tables above. Errors are reported in a message box
        /// rather than thrown, so whatever was read before the failure stays loaded.
        /// </summary>
        public void ReadPropertyFile()
        {
            // Checks the global model instance rather than this one. Once that instance has any
            // object list loaded, later calls return without reparsing, which would otherwise add
            // duplicate enums, libraries and info entries.
            if (CGlobal.cPropertyModel._slPropertyList.Count != 0)
                return;

            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                // The data comes from the embedded manifest resource with this fixed name, not
                // from a file on disk. A missing resource yields a null stream, and the resulting
                // exception is caught below.
                using (Stream stream = assembly.GetManifestResourceStream("IEC60870_Konfigurator.IEC60870Properties.xml")) 
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // A null resolver stops XmlDocument from fetching external DTDs or entities
                    // while loading.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(stream);

                    foreach (XmlNode tnMainNode in xmlDoc.ChildNodes)
                    {
                        if (tnMainNode.Name == "IEC60870")
                        {
                            foreach (XmlNode tnNode in tnMainNode.ChildNodes)
                            {
                                switch(tnNode.Name)
                                {
                                    case "Version":
                                        {
                                            _sPropertyFileVersion = tnNode.InnerText; break;
                                        }
                                    case "GUID":
                                        {
                                            // Guid.Parse throws on malformed text. The catch below
                                            // then shows the error and skips every later section.
                                            _VendorGuid = Guid.Parse(tnNode.InnerText); break;
                                        }
                                    case "Vendor":
                                        {
                                            _sVendor = tnNode.InnerText; break;
                                        }
                                    case "SupportedLanguages":
                                        {
                                            _SupportedLanguages = tnNode.InnerText;

                                            // For example, "de|EN" gives ["de", "EN"].
                                            _lSupportedLanguages = _SupportedLanguages.Split(new char[] { '|' }).ToList();

                                            // Check if current language is supported
                                            CGlobal.sCurrentLanguage = _lSupportedLanguages.Find(x => x.ToLower() == CGlobal.sCurrentLanguage.ToLower());
                                            // Find returns null when no supported code matches the
                                            // current one case-insensitively, so the language
                                            // falls back to "en". For example, current "fr" with
                                            // supported "de|EN" becomes "en"; current "EN" with
                                            // supported "de|en" becomes "en".
                                            if (string.IsNullOrEmpty(CGlobal.sCurrentLanguage))
                                                CGlobal.sCurrentLanguage = "en";

                                            // Stored lower-case, because SortPropertyList compares
                                            // lower-cased element names against it with ==.
                                            CGlobal.sCurrentLanguage = CGlobal.sCurrentLanguage.ToLower();
                                            break;
                                        }
                                    case "PropertyTemplastes":
                                        {
                                            // Templates must be read before PropertyList, which
                                            // looks them up by name and clones them.
                                            SortPropertyTemplates(tnNode);
                                            break;
                                        }
                                    case "PropertyList":
                                        {
                                            SortPropertyList(tnNode);
                                            break;
                                        }
                                     case "Libraries":
                                        {
                                            // Each child element becomes one CLibrary built only
                                            // from its attributes. Attribute names are compared
                                            // case-insensitively.
                                            foreach (XmlNode Lib in tnNode.ChildNodes)
                                            {
                                                CLibrary item = new CLibrary();

                                                // Condition starts empty so it is never null.
                                                // UsingDevice has no default and stays null when the
                                                // usingdevice attribute is absent.
                                                item.Condition = new List<string>();

                                                foreach (XmlAttribute t1 in Lib.Attributes)
                                                {
                                                    if (t1.Name.ToLower() == "name")
                                                        item.Name = t1.InnerText;
                                                    else if (t1.Name.ToLower() == "date")
                                                        item.Date = t1.InnerText;
                                                    else if (t1.Name.ToLower() == "conditionclass")
                                                        item.Condition = t1.InnerText.Split(new char[] { '|' }).ToList();
                                                    else if (t1.Name.ToLower() == "usingdevice")
                                                        item.UsingDevice = t1.InnerText.Split(new char[] { '|' }).ToList();
                                                }

                                                _lLibraries.Add(item);
                                            }
                                            break;
                                        }
                                        case "EnumList":
                                        {
                                            SortEnumList(tnNode);
                                            break;
                                        }
                                    case "LanguageList":
                                        {
                                            CGlobal.cLanguageModel.SortLanguageList(tnNode);
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
               
            }
            catch (Exception e)
            {
                // Any exception from loading or from a section handler ends up here, including
                // format errors in Convert calls inside the helpers.
                MessageBox.Show("Error while reading 'IEC60870Properties.xml' file! " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds one CProperty per child element and appends it to the list for its Class
        /// attribute, creating that list on first use. A template with no Class attribute is built
        /// but kept in no list.
        /// </summary>
        private void SortPropertyTemplates(XmlNode tnMainNode)
        {
            string Name = "";
            string Class = "";

            foreach (XmlNode SubNode in tnMainNode.ChildNodes)
            {
                Name = "";
                Class = "";
                List<CProperty> lPropertyTemplateList = new List<CProperty>();
                foreach (XmlAttribute t1 in SubNode.Attributes)
                {
                    if (t1.Name == "Name")
                        Name = t1.InnerText;
                    else if (t1.Name == "Class")
                        Class = t1.InnerText;
                }

                if (Class != "" && _slPropertyTempateList.ContainsKey(Class))
                {
                    // Reuses the stored list, so a second template of the same class is appended
                    // to it. The freshly created list is only stored below when the class is new.
                    lPropertyTemplateList = _slPropertyTempateList[Class];
                }

                CProperty cPropertyTemplate = GetProperty(SubNode);
                cPropertyTemplate.gsName = Name;
                lPropertyTemplateList.Add(cPropertyTemplate);

                if (Class != "" && !_slPropertyTempateList.ContainsKey(Class))
                    _slPropertyTempateList.Add(Class, lPropertyTemplateList);
            }
        }

        /// <summary>
        /// Turns each enabled Object element into a list of positioned property clones and
        /// registers it under class and object name. It also records the object's description text
        /// and identity for the current language.
        /// </summary>
        private void SortPropertyList(XmlNode tnMainNode)
        {
            string Name = "";
            string Class = "";
            string ID = "";
            string sPropertyName = "";
            string sLen = "";
            string sPosHor = "";
            string sPosVer = "";
            // Declared outside the loop and not reset per object. Its value therefore comes from
            // the current Object's Enable attribute or, when that attribute is absent, from the
            // previous one.
            bool xEnable = false;


            List<CProperty> _lPropertyList = new List<CProperty>();

            foreach (XmlNode Object in tnMainNode.ChildNodes)
            {
                Name = "";
                Class = "";
                ID = "";

                if (Object.Name == "Object")
                {
                    _lPropertyList = new List<CProperty>();
                    foreach (XmlAttribute t1 in Object.Attributes)
                    {
                        if (t1.Name == "Name")
                            Name = t1.InnerText;
                        else if (t1.Name == "Class")
                            Class = t1.InnerText;
                        else if (t1.Name == "ID")
                            ID = t1.InnerText;
                        else if (t1.Name == "Enable")
                            xEnable = Convert.ToBoolean(t1.InnerText);
                    }

                    // Disabled objects contribute nothing: no info entry, properties or
                    // description.
                    if (!xEnable)
                        continue;

                    // Save infos in global object-info list lInfoObjectInfo as we cant differentiate between object number if object is used multiple times
                    CGlobal.stcObjectInfo InfoItem = new CGlobal.stcObjectInfo();
                    InfoItem.sClass = Class; InfoItem.sID = ID; InfoItem.sName = Name;
                    CGlobal.lInfoObjectInfo.Add(InfoItem);
                    foreach (XmlNode ObjectPorperties in Object.ChildNodes)
                    {
                        if (ObjectPorperties.Name == "Property")
                        {
                            sPropertyName = "";
                            sLen = "";
                            sPosHor = "";
                            sPosVer = "";

                            foreach (XmlAttribute t1 in ObjectPorperties.Attributes)
                            {
                                if (t1.Name == "Name")
                                    sPropertyName = t1.InnerText;
                                else if (t1.Name == "Len")
                                    sLen = t1.InnerText;
                                else if (t1.Name == "PosHor")
                                    sPosHor = t1.InnerText;
                                else if (t1.Name == "PosVer")
                                    sPosVer = t1.InnerText;
                            }

                            // Save Property from template
                            if (!_slPropertyTempateList.ContainsKey(Class))
                            {
                                // Ensures the class key exists so the indexer below cannot throw.
                                // A class with no templates of its own ends up with an empty list.
                                _slPropertyTempateList.Add(Class, new List<CProperty>());
                            }
                            List<CProperty> _lPropertyTemplateList = _slPropertyTempateList[Class];
                            // Templates of the object's own class take priority.
                            var PropertyTemplate = _lPropertyTemplateList.Find(x => x.gsName == sPropertyName);
                            if (PropertyTemplate == null)
                            {
                                // Fallback: searches every class's templates in sorted key order,
                                // and the first template with the same name wins. For example, a
                                // "Port" property on a class without a "Port" template borrows the
                                // first "Port" found under any class.
                                foreach (var item in _slPropertyTempateList)
                                {
                                    PropertyTemplate = item.Value.Find(x => x.gsName == sPropertyName);
                                    if (PropertyTemplate != null)
                                        break;
                                }
                            }

                            if (PropertyTemplate != null)
                            {
                                // The object gets its own clone, so the per-object
                                // Len/PosHor/PosVer written below replace the template's Position
                                // values without touching the shared template.
                                CProperty _TemplProp = (CProperty)PropertyTemplate.Clone();

                                // These overwrite the template's Position values even when the
                                // Property element omits them, leaving empty strings.
                                _TemplProp.gtyPosition.sLen = sLen;
                                _TemplProp.gtyPosition.sHor = sPosHor;
                                _TemplProp.gtyPosition.sVer = sPosVer;

                                _lPropertyList.Add(_TemplProp);

                            }
                            else
                                MessageBox.Show("Cant find the template '" + sPropertyName + "'");
                        }
                        else if (ObjectPorperties.Name == "Description")
                        {
                            foreach (XmlNode LanguageNode in ObjectPorperties.ChildNodes)
                            {
                                // Only the child whose element name matches the current language,
                                // which is already lower-case, is used. The comparison lower-cases
                                // the element name, so <DE> and <de> both match "de".
                                if (LanguageNode.Name.ToLower() == CGlobal.sCurrentLanguage)
                                {
                                    CObjDescription item = new CObjDescription();

                                    item.ObjectName = Name;

                                    foreach (XmlNode Node in LanguageNode.ChildNodes)
                                    {
                                        switch (Node.Name)
                                        {
                                            case "Text":
                                                {
                                                    // InnerText of the Text child only is taken, so the
                                                    // text of sibling children, such as a Tooltip, is
                                                    // not included.
                                                    item.Description = Node.InnerText;

                                                    // Turns the two-character sequences backslash-r and
                                                    // backslash-n written in the XML into real carriage
                                                    // returns and line feeds. For example,
                                                    // "Line1\nLine2" displays on two lines.
                                                    if (item.Description.IndexOf("\\r") != -1)
                                                        item.Description = item.Description.Replace("\\r", "\r");

                                                    if (item.Description.IndexOf("\\n") != -1)
                                                        item.Description = item.Description.Replace("\\n", "\n");

                                                    break;
                                                }
                                            case "Tooltip":
                                                {
                                                    break;
                                                }
                                        }
                                    }

                                    // Added even when no Text child exists, in which case
                                    // Description stays null.
                                    _lObjDescription.Add(item);
                                }
                            }
                        }

                        // Runs after every child node of the object. The same property list object
                        // is stored on the first pass, so properties added by later children still
                        // appear through that stored reference.
                        Dictionary<string, List<CProperty>> _slPropertyListSet = new Dictionary<string, List<CProperty>>();
                        if ((Class != "") && (_slPropertyList.ContainsKey(Class)))
                        {
                            _slPropertyListSet = _slPropertyList[Class];
                        }

                        // The first object with a given name in a class keeps its entry. A later
                        // object with the same name and class is not stored here, although its
                        // info entry and description are still recorded.
                        if ((Name != "") && (!_slPropertyListSet.ContainsKey(Name)))
                            _slPropertyListSet.Add(Name, _lPropertyList);

                        // A class is registered once it has at least one enabled object with a
                        // child node, even if that object had no Name.
                        if ((Class != "") && (!_slPropertyList.ContainsKey(Class)))
                        {
                            _slPropertyList.Add(Class, _slPropertyListSet);
                        }
                    }
                   
                }
            }
        } 

        /// <summary>
        /// Reads one template element into a new CProperty by switching on each child's element
        /// name. Unknown children are ignored, and a child appearing twice overwrites scalar values
        /// but appends to the Invisible/Disable lists.
        /// </summary>
        private CProperty GetProperty(XmlNode tnMainNode)
        {
            CProperty pCD = new CProperty();

            foreach (XmlNode x1 in tnMainNode.ChildNodes)
            {
               switch(x1.Name)
                {
                    case "Description":
                        {
                            foreach (XmlNode x2 in x1.ChildNodes)
                            {
                                CProperty.stcDescription _st = new CProperty.stcDescription();

                                foreach (XmlAttribute t1 in x2.Attributes)
                                {
                                    if (t1.Name == "Label")
                                        _st.sLabel = t1.InnerText;
                                    else if (t1.Name == "Description")
                                        _st.sDescription = t1.InnerText.Replace("\\n", "\n");

                                }

                               // Keys are lower-cased language element names, matching the
                               // lower-cased current language. The first entry for a language
                               // wins, and later duplicates are ignored.
                               if (!pCD.gslDescription.ContainsKey(x2.Name.ToLower()))
                                    pCD.gslDescription.Add(x2.Name.ToLower(), _st);
                            }
                            break;
                        }
                    case "XMLSave":
                        {
                            // Name is reset, but xSave keeps whatever the new CProperty started
                            // with when no Save attribute is present.
                            pCD.gtyXMLSave.sName = "";

                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "Name")
                                    pCD.gtyXMLSave.sName = t1.InnerText;
                                else if (t1.Name == "Save")
                                    pCD.gtyXMLSave.xSave = Convert.ToBoolean(t1.InnerText);
                            }

                            // A property cannot be saved without a name. For example, Save="true"
                            // with no Name attribute ends with xSave false.
                            if ((pCD.gtyXMLSave.xSave) && (pCD.gtyXMLSave.sName == ""))
                                pCD.gtyXMLSave.xSave = false;
                            break;
                        }
                    case "WForm":
                        {
                            pCD.gsWForm = x1.InnerText;
                            // Compared case-insensitively, so "TextBoxAD" also sets the flag.
                            pCD.gxAutoDeclareProp = pCD.gsWForm.ToLower() == "textboxad";
                            break;
                        }
                    case "Position":
                        {
                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "Hor")
                                    pCD.gtyPosition.sHor = t1.InnerText;
                                else if (t1.Name == "Ver")
                                    pCD.gtyPosition.sVer = t1.InnerText;
                                else if (t1.Name == "Len")
                                    pCD.gtyPosition.sLen = t1.InnerText;
                            }

                            break;
                        }
                    case "Value":
                        {
                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "Default")
                                    pCD.gtyValue.sDefault = t1.InnerText;
                                else if (t1.Name == "Varname")
                                    pCD.gtyValue.xVarname = Convert.ToBoolean(t1.InnerText);
                                else if (t1.Name == "Type")
                                    pCD.gtyValue.sType = t1.InnerText;
                                else if (t1.Name == "Min")
                                    pCD.gtyValue.sMin = t1.InnerText;
                                else if (t1.Name == "Max")
                                    pCD.gtyValue.sMax = t1.InnerText;
                                else if (t1.Name.ToUpper() == "HashAccepted".ToUpper())
                                    pCD.gtyValue.xHashAccepted = (t1.InnerText.ToUpper() == true.ToString().ToUpper());
                            }

                            // The current value starts as the default. A Value element without a
                            // Default attribute copies whatever sDefault already held.
                            pCD.gtyValue.sValue = pCD.gtyValue.sDefault;

                            break;
                        }
                    case "Invisible":
                        {
                            // Each Invisible element adds one rule pairing a saved-value name with
                            // a condition text, so a template may carry several rules.
                            CProperty.stcVisible _st = new CProperty.stcVisible();

                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "XMLSaveName")
                                    _st.sXMLSaveName = t1.InnerText;
                                else if (t1.Name == "Condition")
                                    _st.sCondition = t1.InnerText;
                            }

                            pCD.glVisible.Add(_st);

                            break;
                        }
                    case "Disable":
                        {
                            // Same shape as Invisible, collected into glDisable.
                            CProperty.stcDisable _st = new CProperty.stcDisable();

                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "XMLSaveName")
                                    _st.sXMLSaveName = t1.InnerText;
                                else if (t1.Name == "Condition")
                                    _st.sCondition = t1.InnerText;
                            }

                            pCD.glDisable.Add(_st);

                            break;
                        }
                    case "Link":
                        {
                            foreach (XmlAttribute t1 in x1.Attributes)
                            {
                                if (t1.Name == "Adr")
                                    pCD.gsLinkAdr = t1.InnerText;
                            }
                            break;
                        }
                }
            }

            return pCD;
        }
        
        /// <summary>
        /// Reads each ENUM element into a CEnum. Its children become entries with an ID and a
        /// label, where the label for the current language replaces the Name attribute.
        /// </summary>
        private void SortEnumList(XmlNode tnMainNode)
        {
            foreach (XmlNode tnNode in tnMainNode.ChildNodes)
            {
                // Created for every child, but it is only used and stored when the child is an
                // ENUM element with a non-empty Name.
                CEnum _Member = new CEnum();
                if (tnNode.Name == "ENUM")
                {
                    foreach (XmlAttribute t1 in tnNode.Attributes)
                    {
                        if (t1.Name == "Name")
                            _Member.Name = t1.InnerText;
                    }

                    foreach (XmlNode t2 in tnNode.ChildNodes)
                    {
                        CEnumItem enumItem = new CEnumItem();

                        foreach (XmlAttribute t1 in t2.Attributes)
                        {
                            if (t1.Name == "Name")
                                enumItem.Description = t1.InnerText;
                            else if (t1.Name == "ID")
                                enumItem.ID = Convert.ToInt32(t1.InnerText);
                        }

                        if (t2.HasChildNodes)
                        {
                            foreach (XmlNode t4 in t2.ChildNodes)
                            {
                                // Only the language child matching the current language may
                                // replace the default label. If several match, the last Label read
                                // wins.
                                if (t4.Name.ToLower() == CGlobal.sCurrentLanguage.ToLower())
                                {
                                    foreach (XmlAttribute t1 in t4.Attributes)
                                    {
                                        if (t1.Name == "Label")
                                            enumItem.Description = t1.InnerText;
                                    }
                                }
                            }
                        }

                        _Member.Entries.Add(enumItem);
                    }

                    // Entries are appended even when an enum with the same name already exists.
                    // Lookups use Find, so the first one wins.
                    if (!string.IsNullOrEmpty(_Member.Name))
                        _lEnums.Add(_Member);
                }
            }
        }
        
        /// <summary>
        /// Checks if a Class was Sotred in IEC60870Properties
        /// </summary>
        /// <param name="sClass"></param>
        /// <returns></returns>
        public bool ClassExist(string sClass)
        {
            // True only for classes registered by SortPropertyList. Classes that only have
            // templates do not count.
            return _slPropertyList.ContainsKey(sClass);
        }

        /// <summary>
        /// Returns clones of the stored properties of one object, or an empty list when the class
        /// or name is unknown. Callers can modify the result without touching the stored templates'
        /// fields.
        /// </summary>
        public List<CProperty> GetMyProperties(string sClass, string sName)
        {
            List<CProperty> _lReturn = new List<CProperty>();

            if (_slPropertyList.ContainsKey(sClass))
            {
                if (_slPropertyList[sClass].ContainsKey(sName))
                {
                    foreach (CProperty i in _slPropertyList[sClass][sName])
                    {
                        // Sets visibility on the stored item before cloning, so the clone inherits
                        // it. A length of "0" hides the property; for example, Len="0" gives
                        // gxVisible false and Len="" gives true.
                        i.gxVisible = (i.gtyPosition.sLen != "0");
                        _lReturn.Add((CProperty)i.Clone());
                    }

                    return _lReturn;
                }
            }

            return _lReturn;
        }

        /// <summary>
        /// Get index of enum (e.g Modbus datatyp
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sEnum"></param>
        /// <returns></returns>
        public int GetEnumIndex(string sName, string sEnum)
        {
            CEnum _Enumlist = _lEnums.Find(x => x.Name == sEnum);

            if (_Enumlist != null)
            {
                CEnumItem _Enum = _Enumlist.Entries.Find(x => x.Description == sName);

                if (_Enum != null)
                    return _Enum.ID;
                else
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// Reverse of GetEnumIndex: returns the label for an ID, or "" when the enum or ID is
        /// unknown.
        /// </summary>
        public string GetEnumNameByIx(string sEnum, int iIx)
        {
            CEnum _Enumlist = _lEnums.Find(x => x.Name == sEnum);

            if (_Enumlist != null)
            {
                CEnumItem _Enum = _Enumlist.Entries.Find(x => x.ID == iIx);

                if (_Enum != null)
                    return _Enum.Description;
                else
                    return "";
            }

            return "";
        }

        /// <summary>
        /// Returns the entry whose ID equals the numeric string, or null for an unknown enum,
        /// non-numeric text, or no matching ID. The IsNumeric check runs before Convert.ToInt32 is
        /// reached.
        /// </summary>
        public CEnumItem GetEnumByIx(string sEnum, string sIx)
        {
            CEnum _Enumlist = _lEnums.Find(x => x.Name == sEnum);

            if (_Enumlist != null)
            {
                if (CGlobal.IsNumeric(sIx))
                    return _Enumlist.Entries.Find(x => x.ID == Convert.ToInt32(sIx));
                else
                    return null;
            }

            return null;
        }

        public bool EnumIndexIsValid(string sEnum, string sEnumIx)
        {
            CEnum _Enumlist = _lEnums.Find(x => x.Name == sEnum);

            if (_Enumlist != null)
            {
                // Compares the string form of each ID, so "5" matches ID 5 but "05" or " 5" do
                // not.
                if (_Enumlist.Entries.Find(x => x.ID.ToString() == sEnumIx) != null)
                    return true;
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no enum has this name.
        /// </summary>
        public CEnum GetEnums(string sName)
        {
            return _lEnums.Find(x => x.Name == sName);
        }

        /// <summary>
        /// Returns the stored dictionary itself when the class is known, so changes made by the
        /// caller affect later lookups. Otherwise it returns a new empty dictionary.
        /// </summary>
        public Dictionary<string, List<CProperty>> GetObjectList(string sClass)
        {
            Dictionary<string, List<CProperty>> _lReturn = new Dictionary<string, List<CProperty>>();

            if (_slPropertyList.ContainsKey(sClass))
            {
                return _slPropertyList[sClass];
            }

            return _lReturn;
        }

        public string GetObjectDescription(string sObjectName)
        {
            // First match wins; the result is "" when the object has no description in the current
            // language.
            CObjDescription _item = _lObjDescription.Find(x => x.ObjectName == sObjectName);

            if (_item != null)
                return _item.Description;

            return "";
        }

        /// <summary>
        /// Object name and localized description text collected from an object's Description
        /// element.
        /// </summary>
        public class CObjDescription
        {
            public string ObjectName { get; set; }
            public string Description {get;set;}
        }

        /// <summary>
        /// One library entry from the Libraries section. Condition and UsingDevice hold the
        /// '|'-separated parts of their attributes.
        /// </summary>
        public class CLibrary
        {
            public string Name { get; set; }
            public string Date { get; set; }
            public List<string> Condition { get; set; }
            public List<string> UsingDevice { get; set; }
            public CLibrary()
            {
            }
        }

        private List<CLibrary> _lLibraries = new List<CLibrary>();

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<CLibrary> GetLibraries()
        {
            return _lLibraries;
        }

        /// <summary>
        /// Description of enums (e.g. modbus datatypes)
        /// </summary>
        public class CEnum
        {
            public string Name { get; set; }
            public List<CEnumItem> Entries { get; set; }

            public CEnum()
            {
                Entries = new List<CEnumItem>();
            }
        }
        /// <summary>
        /// ID is the numeric key, and Description holds the label, localized when a
        /// current-language child provides one.
        /// </summary>
        public class CEnumItem
        {
            public int ID { get; set; }
            public string Description { get; set; }
            public CEnumItem()
            {
                
            }
        }
    }
}
