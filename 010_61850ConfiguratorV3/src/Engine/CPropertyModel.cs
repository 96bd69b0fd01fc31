/*
 * Loads an XML resource embedded in the assembly into static caches and answers lookups over them.
 * The caches hold property templates, per-class object descriptions, enums, libraries and the
 * language list. ReadPropertyModel empties the lists and walks the root element's sections in
 * document order, handing each to a parser. Object descriptions and SubProperty entries resolve
 * names against templates already cached, so PropertyTemplates has to come before
 * ObjectConfiguration in the XML. Labels are chosen by CGlobal.sCurrentLanguage, which the
 * SupportedLanguages section normalizes. GetMyProperties and GetProperty hand out clones, so
 * callers can change positions and values without altering the cached templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Engine
{
    /// <summary>
    /// Has only static members, so every caller shares one set of caches, and a later
    /// ReadPropertyModel call replaces them.
    /// </summary>
    class CPropertyModel
    {
        private const string C_PROPERTY_FILE = "IEC61850ConfiguratorV3.xml";

        /// <summary>
        /// Set from the Version element. ReadPropertyModel does not reset it, so a reload without
        /// that element keeps the earlier value.
        /// </summary>
        public static string _sPropertyFileVersion = "";
        /// <summary>
        /// Filled by splitting the SupportedLanguages text on '|', for example "en|de" gives ["en",
        /// "de"].
        /// </summary>
        public static List<string> _lSupportedLanguages = new List<string>();
        private static string _sVendor = "";
        private static Guid _VendorGuid;
        /// <summary>
        /// One entry per child of the Libraries section. GetLibraries filters it by its Target
        /// text.
        /// </summary>
        private static List<CLibrary> _lLibraries = new List<CLibrary>();
        private static List<CEnum> _lEnums = new List<CEnum>();
        /// <summary>
        /// One entry per Object element. GetObjects and GetMyProperties search it by class, target,
        /// edition and name.
        /// </summary>
        private static List<CobjectDescription> _lObjectDescriptions = new List<CobjectDescription>();
        /// <summary>
        /// Templates from PropertyTemplates. They are cloned whenever an object description or
        /// GetProperty needs a property instance.
        /// </summary>
        private static List<CProperty> _lPropertyTemplates = new List<CProperty>();


        

        /// <summary>
        /// The lists are replaced rather than cleared. A repeated call therefore starts empty and
        /// does not append duplicates.
        /// </summary>
        public static void ReadPropertyModel()
        {
            _lSupportedLanguages = new List<string>();
            _lLibraries = new List<CLibrary>();
            _lEnums = new List<CEnum>();
            _lObjectDescriptions = new List<CobjectDescription>();
            _lPropertyTemplates = new List<CProperty>();


            Assembly _assembly = Assembly.GetExecutingAssembly();
            // The model is read from the assembly's manifest resource, so no file on disk is
            // involved.
            Stream properStream = _assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850ConfV3Properties.xml");


            // Any exception in a section stops the whole walk and shows a message box. Lists keep
            // whatever was parsed up to that point, and nothing is rethrown to the caller.
            try
            {
                XmlDocument XMLFile = new XmlDocument();
                XMLFile.Load(properStream);

                // Only a top-level node named IEC61850ConfiguratorV3 is processed. The XML
                // declaration and any other top-level node fall through.
                foreach (XmlNode tNode in XMLFile.ChildNodes)
                {
                    if (tNode.Name == "IEC61850ConfiguratorV3")
                    {
                        foreach (XmlNode tn in tNode.ChildNodes)
                        {
                            // Section names are matched case-sensitively. Unknown sections hit the
                            // default branch and are skipped.
                            switch (tn.Name)
                            {
                                case "Version":
                                    _sPropertyFileVersion = tn.InnerText;
                                    break;

                                case "GUID":
                                    // Guid.Parse throws on malformed text. The catch below then
                                    // aborts every later section.
                                    _VendorGuid = System.Guid.Parse(tn.InnerText);
                                    break;

                                case "Vendor":
                                    _sVendor = tn.InnerText;
                                    break;

                                case "SupportedLanguages":
                                    _lSupportedLanguages = tn.InnerText.Split('|').ToList();

                                    // Keeps the list's own spelling of the current language. For
                                    // example, current "DE" with list "en|de" becomes "de". A
                                    // language not in the list makes Find return null, and the
                                    // next line falls back to "en". CGlobal.sCurrentLanguage must
                                    // not be null here, because it is lowercased inside the
                                    // predicate.
                                    CGlobal.sCurrentLanguage = _lSupportedLanguages.Find(x => x.ToLower() == CGlobal.sCurrentLanguage.ToLower());
                                    if (string.IsNullOrEmpty(CGlobal.sCurrentLanguage)) CGlobal.sCurrentLanguage = "en";
                                    CGlobal.sCurrentLanguage = CGlobal.sCurrentLanguage.ToLower();
                                    break;

                                case "PropertyTemplates":
                                    // Templates must already be cached when ObjectConfiguration is
                                    // parsed, because that section clones them by name.
                                    SortPropertyTemplates(tn);
                                    break;

                                case "ObjectConfiguration":
                                    SortObjectConfigurationList(tn);
                                    break;

                                case "Libraries":
                                    // Each child element becomes a CLibrary, with attribute names
                                    // compared case-insensitively.
                                    foreach (XmlNode tListNode in tn)
                                    {
                                        // Condition starts as an empty list, so it is never null
                                        // even without a ConditionClass attribute. UsingDevice
                                        // stays null when absent.
                                        CLibrary cNewLib = new CLibrary { Condition = new List<string>() };
                                        foreach (XmlAttribute Attribute in tListNode.Attributes)
                                        {
                                            if (Attribute.Name.ToLower() == "Name".ToLower())
                                                cNewLib.Name = Attribute.InnerText;
                                            else if (Attribute.Name.ToLower() == "Target".ToLower())
                                                cNewLib.Target = Attribute.InnerText;
                                            else if (Attribute.Name.ToLower() == "ConditionClass".ToLower())
                                                cNewLib.Condition = Attribute.InnerText.Split('|').ToList();
                                            else if (Attribute.Name.ToLower() == "UsingDevice".ToLower())
                                                cNewLib.UsingDevice = Attribute.InnerText.Split('|').ToList();

                                        }
                                        _lLibraries.Add(cNewLib);
                                    }
                                    break;

                                case "EnumList":
                                    SortEnumList(tn);
                                    break;

                                case "LanguageList":
                                    // Language texts are handed to CLanguageModel, which this
                                    // class does not store.
                                    CLanguageModel.ReadModel(tn);
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while reading 'IEC61850ConfiguratorV3.xml' file!" + " DEBUG:\n" + ex.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Turns each Object element into a CobjectDescription. Its Property children are cloned
        /// from cached templates and then given positions from their own attributes.
        /// </summary>
        private static void SortObjectConfigurationList(XmlNode tnMainNode)
        {
            foreach (XmlNode tn in tnMainNode.ChildNodes)
            {
                if (tn.Name.ToLower() == "Object".ToLower())
                {
                    CobjectDescription cNewObject = new CobjectDescription();

                    if (tn.Name.ToLower() == "Object".ToLower())
                    {
                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name.ToLower() == "Class".ToLower())
                                cNewObject.Class = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "Name".ToLower())
                                cNewObject.Name = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "Target".ToLower())
                            {
                                // Target values other than client, server or subscriber (any case)
                                // leave Target at its default enum value.
                                if (Attribute.InnerText.ToLower() == "client") cNewObject.Target = CGlobal.ENUM_61850_TARGET.Client;
                                else if (Attribute.InnerText.ToLower() == "server") cNewObject.Target = CGlobal.ENUM_61850_TARGET.Server;
                                else if (Attribute.InnerText.ToLower() == "subscriber") cNewObject.Target = CGlobal.ENUM_61850_TARGET.Subscriber;
                            }

                            else if (Attribute.Name.ToLower() == "Edition".ToLower())
                                cNewObject.Edition = Attribute.InnerText;
                        }


                        foreach (XmlNode tnChild in tn.ChildNodes)
                        {
                            if (tnChild.Name.ToLower() == "Property".ToLower())
                            {
                                //neue Property je ID erstellen
                                CProperty cNewProperty = null;


                                //Daten aus dem Template holen
                                foreach (XmlAttribute Attribute in tnChild.Attributes)
                                {
                                    if (Attribute.Name.ToLower() == "Name".ToLower())
                                    {
                                        // Prefers a template whose Class matches this object's
                                        // class and falls back to the first template with the same
                                        // name. Both comparisons ignore case, so "Port" finds a
                                        // template named "port".
                                        CProperty cTemplate = _lPropertyTemplates.Find(x => x.Class.ToLower() == cNewObject.Class.ToLower() && x.Name.ToLower() == Attribute.InnerText.ToLower());
                                        if (cTemplate == null) cTemplate = _lPropertyTemplates.Find(x => x.Name.ToLower() == Attribute.InnerText.ToLower());

                                        // The template is cloned so that the position values set
                                        // below stay on this object's property.
                                        if (cTemplate != null) cNewProperty = (CProperty)cTemplate.Clone();
                                    }
                                    else if (Attribute.Name.ToLower() == "Len".ToLower())
                                        cNewProperty.Position.Length = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);

                                    else if (Attribute.Name.ToLower() == "PosHor".ToLower())
                                        cNewProperty.Position.Horizontal = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);

                                    else if (Attribute.Name.ToLower() == "PosVer".ToLower())
                                        cNewProperty.Position.Vertical = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);

                                    else if (Attribute.Name.ToLower() == "PosHorPixel".ToLower())
                                        cNewProperty.Position.HorizontalPixel = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);

                                    else if (Attribute.Name.ToLower() == "PosVelPixel".ToLower())
                                        cNewProperty.Position.VerticalPixel = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
                                }

                                // Properties keep their document order within the description.
                                cNewObject.Properties.Add(cNewProperty);
                            
                            }
                        }
   
                        // The description is cached even if it has no Property children.
                        _lObjectDescriptions.Add(cNewObject);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one template per Property element, using GetProperty for its content and then
        /// taking Class and Name from the attributes.
        /// </summary>
        private static void SortPropertyTemplates(XmlNode tnMainNode)
        {
            foreach (XmlNode tn in tnMainNode.ChildNodes)
            {
                if (tn.Name.ToLower() == "Property".ToLower())
                { 
                    // GetProperty runs before this template is added. Any SubProperty it
                    // references must therefore belong to an earlier template.
                    CProperty cNewProperty = GetProperty(tn);
                    

                    foreach (XmlAttribute Attribute in tn.Attributes)
                    {
                        if (Attribute.Name.ToLower() == "Class".ToLower())
                            cNewProperty.Class = Attribute.InnerText;

                        if (Attribute.Name.ToLower() == "Name".ToLower())
                            cNewProperty.Name = Attribute.InnerText;
                    }

                   // Duplicate names are all kept. Lookups use Find, so the first matching
                   // template wins.
                   _lPropertyTemplates.Add(cNewProperty);
                }
            }
        }

        /// <summary>
        /// Builds a CProperty from the child elements Description, Component, Value, Invisible,
        /// Disable and SubProperty. Element names are matched case-sensitively, and unknown
        /// children are ignored.
        /// </summary>
        private static CProperty GetProperty(XmlNode tnMainNode)
        {
            CProperty cNewProperty = new CProperty();
         
            foreach (XmlNode tn in tnMainNode.ChildNodes)
            {
                switch (tn.Name)
                {
                    case "Description":
                        foreach (XmlNode tnDescription in tn.ChildNodes)
                        {
                            // Only the child named after the current language is read. If no child
                            // matches, Text and Tooltip keep their defaults.
                            if (tnDescription.Name.ToLower() == CGlobal.sCurrentLanguage.ToLower())
                            {
                                foreach (XmlAttribute Attribute in tnDescription.Attributes)
                                {
                                    if (Attribute.Name.ToLower() == "Label".ToLower()) cNewProperty.Description.Text = Attribute.InnerText;

                                    else if (Attribute.Name.ToLower() == "Description".ToLower())
                                        cNewProperty.Description.Tooltip = string.Join("\n", Attribute.InnerText.Split(new string[] { @"\n" }, StringSplitOptions.None));
                                }
                            }
                        }
                        break;

                    case "Component":
                        // The component text is compared case-insensitively with WinForms type
                        // names. The keywords Separator, HelpButton and HelpButtonLabel map to
                        // PictureBox and to this program's help controls. Unmatched text leaves
                        // ComponentType unchanged, and the attribute loop below still runs.
                        if (tn.InnerText.ToLower() == (typeof(Button)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(Button));

                        else if (tn.InnerText.ToLower() == (typeof(Label)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(Label));

                        else if (tn.InnerText.ToLower() == (typeof(TextBox)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(TextBox));

                        else if (tn.InnerText.ToLower() == (typeof(ComboBox)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(ComboBox));

                        else if (tn.InnerText.ToLower() == (typeof(CheckBox)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(CheckBox));

                        else if (tn.InnerText.ToLower() == (typeof(RadioButton)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(RadioButton));

                        else if (tn.InnerText.ToLower() == (typeof(ListBox)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(ListBox));

                        else if (tn.InnerText.ToLower() == (typeof(NumericUpDown)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(NumericUpDown));

                        else if (tn.InnerText.ToLower() == ("Separator".ToLower()))
                            cNewProperty.ComponentType = (typeof(PictureBox));

                        else if (tn.InnerText.ToLower() == ("HelpButton".ToLower()))
                            cNewProperty.ComponentType = (typeof(CHelpButton));

                        else if (tn.InnerText.ToLower() == ("HelpButtonLabel".ToLower()))
                            cNewProperty.ComponentType = (typeof(CHelpButtonLabel));

                        else if (tn.InnerText.ToLower() == (typeof(TextBoxAD)).Name.ToLower())
                        {
                            cNewProperty.ComponentType = (typeof(TextBoxAD));
                            // Choosing TextBoxAD also turns on AutoDeclareValue for the value.
                            cNewProperty.Value.AutoDeclareValue = true;
                        }
                        else if (tn.InnerText.ToLower() == (typeof(TextBoxReadOnly)).Name.ToLower())
                            cNewProperty.ComponentType = (typeof(TextBoxReadOnly));

                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name.ToLower() == "Readonly".ToLower())
                                cNewProperty.Readonly = Convert.ToBoolean(Attribute.InnerText);

                            else if (Attribute.Name.ToLower() == "Alignm".ToLower())
                            {
                                // Only the middle row of ContentAlignment is used. Other texts
                                // leave TextAlignment unchanged.
                                if (Attribute.InnerText.ToLower() == "left") cNewProperty.TextAlignment = ContentAlignment.MiddleLeft;
                                else if (Attribute.InnerText.ToLower() == "right") cNewProperty.TextAlignment = ContentAlignment.MiddleRight;
                                else if (Attribute.InnerText.ToLower() == "center") cNewProperty.TextAlignment = ContentAlignment.MiddleCenter;
                            }
                        }
                        break;

                    case "Value":
                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name.ToLower() == "Default".ToLower())
                                cNewProperty.Value.Default = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "Varname".ToLower())
                                cNewProperty.Value.Varname = Convert.ToBoolean(Attribute.InnerText);

                            else if (Attribute.Name.ToLower() == "Type".ToLower())
                                cNewProperty.Value.Type = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "Initvalue".ToLower())
                                cNewProperty.Value.IsInitValue = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;

                            else if (Attribute.Name.ToLower() == "Min".ToLower())
                                cNewProperty.Value.Min = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "Max".ToLower())
                                cNewProperty.Value.Max = Attribute.InnerText;

                            else if (Attribute.Name.ToLower() == "HashAccepted".ToLower())
                                cNewProperty.Value.HashAccepted = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;

                            else if (Attribute.Name.ToLower() == "AutoDeclare".ToLower())
                                cNewProperty.Value.AutoDeclare = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;

                            else if (Attribute.Name.ToLower() == "SCLPrivate".ToLower())
                                cNewProperty.Value.SCLPrivate = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;
                        }
                        // Runs after all attributes, so Value starts equal to Default whatever the
                        // attribute order is. It is null when no Default is given.
                        cNewProperty.Value.Value = cNewProperty.Value.Default;
                        break;

              
                    case "Invisible":
                        // Attribute names are compared case-sensitively here, unlike the Component
                        // and Value sections.
                        CProperty.CPropVisible cVisible = new CProperty.CPropVisible();
                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name == "ObjectName")
                                cVisible.InvisibleObjectName = Attribute.InnerText;

                            else if (Attribute.Name == "Condition")
                            {
                                // A pipe-separated condition becomes a list, for example "0|2"
                                // gives ["0", "2"].
                                string[] spitAr = Attribute.InnerText.Split('|');
                                cVisible.InvisibleCondition = spitAr.ToList();
                            }
                        }
                        // An entry without ObjectName is dropped, because it names no property to
                        // depend on.
                        if (!string.IsNullOrEmpty(cVisible.InvisibleObjectName)) cNewProperty.VisibleCondition.Add(cVisible);
                        break;

                    case "Disable":
                        CProperty.CPropDisable cDisable = new CProperty.CPropDisable();
                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name == "ObjectName")
                                cDisable.DisableObjectName = Attribute.InnerText;

                            else if (Attribute.Name == "Condition")
                            {
                                string[] spitAr = Attribute.InnerText.Split('|');
                                cDisable.DisableCondition = spitAr.ToList();
                            }
                        }
                        // As with Invisible, a Disable entry is kept only when it names an object.
                        if (!string.IsNullOrEmpty(cDisable.DisableObjectName)) cNewProperty.DisableCondition.Add(cDisable);
                        break;

                    case "SubProperty":
                        // Looks up an already-cached template by exact-case name. It adds that
                        // template instance itself, not a clone, and an unknown name is skipped
                        // silently.
                        CProperty cSubProp = null;
                        foreach (XmlAttribute Attribute in tn.Attributes)
                        {
                            if (Attribute.Name == "Name")
                            {
                                cSubProp = _lPropertyTemplates.Find(x => x.Name == Attribute.InnerText);
                            }
                        }

                        if (cSubProp != null)
                        {
                            // SubProperties is created only on first use.
                            if (cNewProperty.SubProperties == null) cNewProperty.SubProperties = new List<CProperty>();
                            cNewProperty.SubProperties.Add(cSubProp);
                        }

                        break;
                }
            }
            return cNewProperty;
        }

        /// <summary>
        /// Turns each ENUM element into a CEnum and each of its children into a CEnumItem.
        /// </summary>
        private static void SortEnumList(XmlNode tnMainNode)
        {     
            foreach (XmlNode tn in tnMainNode.ChildNodes)
            {
                // A CEnum is created for every child node but cached only if the node is an ENUM
                // element with a Name.
                CEnum cEnum = new CEnum();

                if (tn.Name == "ENUM")
                {
                    foreach (XmlAttribute Attribute in tn.Attributes)
                    {
                        if (Attribute.Name == "Name") cEnum.Name = Attribute.InnerText;
                    }

                    foreach (XmlNode tnChild in tn.ChildNodes)
                    {
                        // Every child of an ENUM element becomes an entry, in document order.
                        CEnumItem cEnumItem = new CEnumItem();
                  
                        foreach (XmlAttribute Attribute in tnChild.Attributes)
                        {
                            if (Attribute.Name == "Name")
                                cEnumItem.Description = Attribute.InnerText;

                            else if (Attribute.Name == "ID")
                                cEnumItem.ID = Convert.ToInt32(Attribute.InnerText);

                            else if (Attribute.Name == "InvisibleObjectName")
                                cEnumItem.InvisibleObjectName = Attribute.InnerText;

                            else if (Attribute.Name == "InvisibleCondition")
                                cEnumItem.InvisibleCondition = Attribute.InnerText;
                        }

                        if (tnChild.HasChildNodes)
                        {
                            foreach (XmlNode tn3 in tnChild.ChildNodes)
                            {
                                // A Label in the current language overwrites the Name attribute,
                                // so Name acts as the fallback label. For example, Name="On" with
                                // a child <de Label="Ein"/> gives "Ein" when the language is de.
                                if (tn3.Name.ToLower() == CGlobal.sCurrentLanguage.ToLower())
                                {
                                    foreach (XmlAttribute Attribute in tn3.Attributes)
                                    {
                                        if (Attribute.Name == "Label")
                                        {
                                            cEnumItem.Description = Attribute.InnerText;
                                        }
                                    }
                                }

                            }          
                        }
                        cEnum.Entries.Add(cEnumItem);
                    }
                    // Enums without a Name are discarded, since GetEnum looks them up by name.
                    if (!string.IsNullOrEmpty(cEnum.Name)) _lEnums.Add(cEnum);
                }
            }
        }


        /// <summary>
        /// Returns the cached descriptions themselves, not clones. The class is matched by the
        /// type's simple name, ignoring case.
        /// </summary>
        public static List<CobjectDescription> GetObjects(Type tType)
        {
            return _lObjectDescriptions.FindAll(x => x.Class.ToLower() == tType.Name.ToLower());
        }

        /// <summary>
        /// Returns a clone of the unnamed description for the type and target. A description counts
        /// as unnamed when its Name is null or empty. For Server, the edition in
        /// CGlobal.eServerEdition is tried first. After that, each ENUM_61850_STANDARD value is
        /// tried in declaration order, and the first match wins.
        /// </summary>
        public static CobjectDescription GetMyProperties(Type tType, CGlobal.ENUM_61850_TARGET eTarget)
        {
            try
            {
                CobjectDescription cObjectProperties = null;

                //Server mit Edition suchen
                if (eTarget == CGlobal.ENUM_61850_TARGET.Server)
                { 
                    // Edition is compared with the enum's ToString text, so the XML has to spell
                    // the enum member exactly.
                    cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Edition == CGlobal.eServerEdition.ToString() && x.Target == eTarget && string.IsNullOrEmpty(x.Name));
                    if (cObjectProperties == null)
                    {
                        foreach (CGlobal.ENUM_61850_STANDARD eStandard in Enum.GetValues(typeof(CGlobal.ENUM_61850_STANDARD)))
                        {
                            cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Edition == eStandard.ToString() && x.Target == eTarget && string.IsNullOrEmpty(x.Name));
                            if (cObjectProperties != null) break;
                        }
                    }
                }
                else cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Target == eTarget && string.IsNullOrEmpty(x.Name));


                if (cObjectProperties != null)
                {
                    if (cObjectProperties.Properties != null)
                    {
                        // Writes CGlobal.sClientDefaultPollingTime into the cached PollingTime
                        // property before cloning, so the returned copy carries the current
                        // default.
                        if (cObjectProperties.Properties.Exists(x => x.Name == "PollingTime"))
                            cObjectProperties.Properties.Find(x => x.Name == "PollingTime").Value.Value = CGlobal.sClientDefaultPollingTime;
                    }

                    // Cloning gives each caller its own properties, with visibility and disable
                    // links rebuilt among them.
                    return (CobjectDescription)cObjectProperties.Clone();
                }
                else return new CobjectDescription();
            }
            catch (Exception)
            {
                return new CobjectDescription();
            }
        }

        /// <summary>
        /// Works like the other overload but matches Name exactly and case-sensitively. Passing
        /// null selects descriptions without a Name attribute. An empty string matches only a Name
        /// attribute that is present but empty.
        /// </summary>
        public static CobjectDescription GetMyProperties(Type tType, CGlobal.ENUM_61850_TARGET eTarget, string sName)
        {
            try
            {
                CobjectDescription cObjectProperties = null;

                //Server mit Edition suchen
                if (eTarget == CGlobal.ENUM_61850_TARGET.Server)
                {
                    cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Edition == CGlobal.eServerEdition.ToString() && x.Target == eTarget && x.Name == sName);
                    if (cObjectProperties == null)
                    {
                        foreach (CGlobal.ENUM_61850_STANDARD eStandard in Enum.GetValues(typeof(CGlobal.ENUM_61850_STANDARD)))
                        {
                            cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Edition == eStandard.ToString() && x.Target == eTarget && x.Name == sName);
                            if (cObjectProperties != null) break;
                        }
                    }
                }
                else cObjectProperties = _lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Target == eTarget && x.Name == sName);

                if (cObjectProperties != null)
                {
                    if (cObjectProperties.Properties != null)
                    {
                        if (cObjectProperties.Properties.Exists(x => x.Name == "PollingTime"))
                            cObjectProperties.Properties.Find(x => x.Name == "PollingTime").Value.Value = CGlobal.sClientDefaultPollingTime;
                    }

                    return (CobjectDescription)cObjectProperties.Clone();
                }
                else return new CobjectDescription();
            }
            catch (Exception)
            {
                return new CobjectDescription();
            }
        }

        /// <summary>
        /// Describes the properties shown for one class, target and edition, with an optional Name
        /// that tells variants apart.
        /// </summary>
        public class CobjectDescription
        {
            public string Class { get; set; }
            public string Name { get; set; }
            public string Edition { get; set; }
            public CGlobal.ENUM_61850_TARGET Target { get; set; }
            public List<CProperty> Properties { get; set; }

            public CobjectDescription() 
            { 
                Properties = new List<CProperty>();
            }

            /// <summary>
            /// Copies Class, Name and Target and clones every property. It then rebuilds the links
            /// between the cloned properties so that they point only at instances inside the copy.
            /// </summary>
            public object Clone()
            {
                CobjectDescription cTargetClone = new CobjectDescription();
                cTargetClone.Class = this.Class;
                cTargetClone.Name = this.Name;
                cTargetClone.Target = this.Target;
                cTargetClone.Properties = new List<CProperty>();

                if (this.Properties != null)
                {
                    foreach (CProperty cProperty in this.Properties)
                    {
                        cTargetClone.Properties.Add((CProperty)cProperty.Clone());
                    }
                }

                // For each Invisible condition naming a sibling, the dependent property is
                // registered on that sibling. For example, if B hides depending on A, then
                // A.RefInvisibleProperties gains B.
                foreach (CProperty Prop in cTargetClone.Properties)
                {
                    foreach (CProperty.CPropVisible cVisProp in Prop.VisibleCondition)
                    {
                        CProperty cRefProp = cTargetClone.Properties.Find(x => x.Name == cVisProp.InvisibleObjectName);
                        if (cRefProp != null)
                        {
                            cRefProp.RefInvisibleProperties.Add(Prop);
                        }
                    }
                }

                // Dependents from Disable conditions are registered in the same
                // RefInvisibleProperties list as the Invisible ones.
                foreach (CProperty Prop in cTargetClone.Properties)
                {
                    foreach (CProperty.CPropDisable cVisProp in Prop.DisableCondition)
                    {
                        CProperty cRefProp = cTargetClone.Properties.Find(x => x.Name == cVisProp.DisableObjectName);
                        if (cRefProp != null)
                        {
                            cRefProp.RefInvisibleProperties.Add(Prop);
                        }
                    }
                }

                return cTargetClone;
            }
        }



        /// <summary>
        /// SortEnumList fills only Name and Entries on instances it creates.
        /// </summary>
        public class CEnum
        {
            public bool Custom { get; set; }
            public string Name { get; set; }
            public ENUM_ENUM_TYPE Type { get; set; }
            public List<CEnumItem> Entries { get; set; }
            
            public CEnum() { Entries = new List<CEnumItem>(); }

            /// <summary>
            /// Entries are cloned one by one, so changing the copy leaves the cached enum as it
            /// was.
            /// </summary>
            public object Clone()
            {
                CEnum cTargetClone = new CEnum();
                cTargetClone.Name = this.Name;
                cTargetClone.Type = this.Type;
                cTargetClone.Custom = this.Custom;
                foreach (CEnumItem cEnumItem in this.Entries)
                {
                    cTargetClone.Entries.Add((CEnumItem)cEnumItem.Clone());
                }
                return cTargetClone;
            }
        }

        public enum ENUM_ENUM_TYPE
        { 
            DEFAULT,
            CODED_ENUM,
        }

        /// <summary>
        /// Pairs a numeric ID with its display label, which is the Name attribute or the Label in
        /// the current language.
        /// </summary>
        public class CEnumItem
        {
            public int ID { get; set; }
            public string Description { get; set; }
            public string InvisibleObjectName { get; set; }
            public string InvisibleCondition { get; set; }

            public CEnumItem() 
            {
            }
            public CEnumItem(int iID, string sDescription)
            {
                ID = iID;
                Description = sDescription;
            }
            public object Clone()
            {
                CEnumItem cTargetClone = new CEnumItem();
                cTargetClone.ID = this.ID;
                cTargetClone.Description = this.Description;
                cTargetClone.InvisibleObjectName = this.InvisibleObjectName;
                cTargetClone.InvisibleCondition = this.InvisibleCondition;
                return cTargetClone;
            }
        }





        /// <summary>
        /// GetLibraries compares Target case-sensitively with "Client" and "Server".
        /// </summary>
        public class CLibrary
        {
            public string Name { get; set; }
            public string Target { get; set; }
            public List<string> Condition { get; set; }
            public List<string> UsingDevice { get; set; }

            public CLibrary()
            {
            }
        }





       /// <summary>
       /// Returns the cached instance or null. A caller that changes it changes the shared enum,
       /// unless it clones it first.
       /// </summary>
       public static CEnum GetEnum(string sName)
        {
            return _lEnums.Find(x => x.Name == sName);
        }

        /// <summary>
        /// Maps a label to its ID by exact comparison. An unknown enum or label gives 0, which
        /// looks the same as a real entry with ID 0.
        /// </summary>
        public static int GetEnumIndex(string sName, string sEnum)
        {
            CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
            if (cEnum != null)
            {
                CEnumItem cItem = cEnum.Entries.Find(x => x.Description == sName);
                if (cItem != null)
                {
                    return cItem.ID;
                }
                else return 0;
            }
            else return 0;
        }

        /// <summary>
        /// Does the same label-to-ID lookup on an enum the caller already holds, skipping the
        /// search by name.
        /// </summary>
        public static int GetEnumIndex(CEnum cEnum, string sName, string sEnum)
        {
            if (cEnum != null)
            {
                CEnumItem cItem = cEnum.Entries.Find(x => x.Description == sName);
                if (cItem != null)
                {
                    return cItem.ID;
                }
                else return 0;
            }
            else return 0;
        }

        /// <summary>
        /// Reverse of GetEnumIndex. It maps an ID to its label and returns an empty string when the
        /// enum or the ID is missing.
        /// </summary>
        public static string GetEnumNameByIx(string sEnum, int iIx)
        {
            CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
            if (cEnum != null)
            {
                CEnumItem cItem = cEnum.Entries.Find(x => x.ID == iIx);
                if (cItem != null)
                {
                    return cItem.Description;
                }
                else return "";
            }
            else return "";
        }

        /// <summary>
        /// Returns the cached entry or null when the enum or the ID is missing.
        /// </summary>
        public static CEnumItem GetEnumByIx(string sEnum, int iIx)
        {
            CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
            if (cEnum != null)
            {
                return cEnum.Entries.Find(x => x.ID == iIx);
            }
            else return null;
        }


        /// <summary>
        /// Uses the same template choice as ObjectConfiguration: a class-specific template first,
        /// then any template with that name. It returns a positioned clone, or null if no template
        /// matches.
        /// </summary>
        public static CProperty GetProperty(Type tType, string sPropName, int iLen, int iPosHor, int iPosVer)
        {
            CProperty cProp = _lPropertyTemplates.Find(x => x.Class.ToLower() == tType.Name.ToLower() && x.Name.ToLower() == sPropName.ToLower());
            CProperty cReturnClone = null;
            if (cProp == null) cProp = _lPropertyTemplates.Find(x => x.Name.ToLower() == sPropName.ToLower());


            if (cProp != null)
            {
                cReturnClone = (CProperty)cProp.Clone();
                cReturnClone.Position.Horizontal = iPosHor; cReturnClone.Position.Vertical = iPosVer;
                cReturnClone.Position.Length = iLen;
            }

            return cReturnClone;
        }

        /// <summary>
        /// Client selects libraries with Target "Client". Every other target, Subscriber included,
        /// gets the "Server" libraries.
        /// </summary>
        public static List<CLibrary> GetLibraries(CGlobal.ENUM_61850_TARGET eTarget)
        {
            return eTarget == CGlobal.ENUM_61850_TARGET.Client ? _lLibraries.FindAll(x => x.Target == "Client") : _lLibraries.FindAll(x => x.Target == "Server");
        }


    }
}
