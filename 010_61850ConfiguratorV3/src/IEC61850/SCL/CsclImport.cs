/*
 * Imports an IEC 61850 SCL XML file into a new C61850Project tree for the chosen target, and
 * collects user messages along the way. Import loads the file, sets Edition from the root version
 * attribute, validates the file against embedded XSD schemas, and then reads the Header,
 * Communication, IED and DataTypeTemplates sections in document order. Communication fills a list
 * of connected access points that the IED readers match later. The IED readers add servers,
 * logical devices, logical nodes, datasets, GOOSE blocks and report blocks, while the template
 * readers store DO, DA and enum types in private lists and attach placeholder data objects to
 * logical nodes. GetReferences finally expands each placeholder through the stored types and links
 * dataset entries to the created elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Reflection;


namespace _61850ConfiguratorV3.IEC61850.SCL
{
    /// <summary>
    /// Each Import call replaces the project, the type lists, the access point list and
    /// MessageList, so one instance can be reused for several files. Header is created only by the
    /// constructor, so a later import whose header lacks some attributes keeps the values of the
    /// earlier one. The reading methods write into ImportedProject and the private lists. They
    /// report problems through SetNewStatusMsg and the two flags rather than through return values.
    /// </summary>
    class CsclImport
    {
        #region --Definitions--
        /// <summary>
        /// Filled from the valKind attribute of DA and BDA elements, compared without regard to
        /// case. Text other than set, conf, ro or spec leaves the attribute's ValKind unchanged.
        /// </summary>
        public enum ENUM_VALKIND
        {
            Spec,
            Conf,
            RO,
            Set
        }

        /// <summary>
        /// Read_Header maps a nameStructure value of FuncName, in any case, to FuncName and every
        /// other value to IEDName. None therefore remains only when the attribute is absent.
        /// </summary>
        public enum Enum_NameStrcture
        {
	        None,
	        FuncName,
            IEDName	
        }
        /// <summary>
        /// GetPType turns the type text of a P element into one of these members by exact,
        /// case-sensitive match; the hyphens of the SCL spellings become underscores here.
        /// Unmatched or missing type text leaves None, the default value as first member.
        /// </summary>
        public enum Enum_PType
        {
            None,
	        IP,
            IP_SUBNET,
            IP_GATEWAY,
            OSI_NSAP,
	        OSI_TSEL,
            OSI_SSEL,
            OSI_PSEL,	
            OSI_AP_Title,
            OSI_AP_Invoke,
            OSI_AE_Qualifier,
            OSI_AE_Invoke,
            MAC_Address,
            APPID,	
            VLAN_PRIORITY,
            VLAN_ID
        }

        /// <summary>
        /// Read_Service matches each child element name of Services exactly, including case, to the
        /// member of the same spelling. Any other name, and any non-element child node such as a
        /// comment, gives None.
        /// </summary>
        public enum Enum_Service
        {
            None,	
            DynAssociation,
            SettingGroups,
            GetDirectory,
            GetDataObjectDefinition,
            DataObjectDirectory,
            GetDataSetValue,
            SetDataSetValue,
            DataSetDirectory,
            ConfDataSet,	
            DynDataSet,	
            ReadWrite,
            TimerActivatedControl,
            ConfReportControl,
            GetCBValues,
            ConfLogControl,
            ReportSettings,
            LogSettings,
            GSESettings,	
            SMVSettings,	
            GSEDir,	
	        GOOSE,	
            GSSE,
            FileHandling,
            ConfLNs
        }

        /// <summary>
        /// Read_AccessPoint sets Router or Clock when the router or clock attribute is true. When
        /// both are true, the one that comes later in the element wins; a false value keeps the
        /// current type.
        /// </summary>
        public enum ENUM_SERVER_TYPE
        {
            Default,
            Clock,
            Router
        }
        #endregion

        #region --SCL Classes--

        /// <summary>
        /// Groups the attributes of one DO type by their functional constraint, so GetAttributes
        /// and GetStructAttributes can create one FC folder per constraint and one copy of the data
        /// object inside each. Groups keep the order in which their first attribute was met.
        /// </summary>
        public class CSortFC
        {
            public List<CDataAttribute> ListOfAttributes { get; set; }
            public string FC { get; set; }

            public CSortFC()
	        {
                ListOfAttributes = new List<CDataAttribute>();
	        }

            /// <summary>
            /// Starts a group with its first attribute. The grouping loops append later attributes
            /// with the same FC text to ListOfAttributes.
            /// </summary>
            public CSortFC(string sFC, CDataAttribute cDA)
            {
                ListOfAttributes = new List<CDataAttribute>();
                ListOfAttributes.Add(cDA);
                FC = sFC;
            }
        }

        /// <summary>
        /// One entry per child node of an IED's Services element; Read_Service stores it in the
        /// server's SupportedServices.
        /// </summary>
        public class CService
        {
            public CsclImport.Enum_Service Type { get; set; }
            /// <summary>
            /// Stays null when the service element carries no attributes, so code that reads it
            /// must check for null before iterating.
            /// </summary>
            public List<CServiceAttribute> Attributes { get; set; }

            public CService() { }
        }

        public class CServiceAttribute
        {
            public string Name { get; set; }
            public string Value { get; set; }

            public CServiceAttribute() { }
        }
       

        /// <summary>
        /// Holds the attribute values of the SCL Header element as read by Read_Header. Elements
        /// nested inside Header are not read.
        /// </summary>
        public class CHeader
        {
            public string ID { get; set; }
            public string Version { get; set; }
            public string Revision { get; set; }
            public string ToolID { get; set; }
            public Enum_NameStrcture NameStrcture { get; set; }
            
            public CHeader() { }
        }

        /// <summary>
        /// One ConnectedAP element of a subnetwork, with its address P entries, GSE entries and
        /// PhysConn entries. Read_AccessPoint finds it by ApName and IedName and hands it to the
        /// server as AccessPoint. Read_GooseBlock later picks GOOSE addresses from its ListOfGSE.
        /// </summary>
        public class CConnectedAP
        {
            public List<CPType> AddressList { get; set; }
            public CGSE GSE { get; set; }
            public List<CGSE> ListOfGSE { get; set; }
            public CPhysConn PhysConn { get; set; }
            public string IedName { get; set; }
            public string ApName { get; set; }

            /// <summary>
            /// The lists and PhysConn are created here so the readers can add to them without null
            /// checks. GSE stays null until a GSE element is read, and Read_GooseBlock falls back
            /// to it only when no GSE entry matches.
            /// </summary>
            public CConnectedAP()
            {
                AddressList = new List<CPType>();
                ListOfGSE = new List<CGSE>();
                PhysConn = new CPhysConn();
            }
        }

        public class CPhysConn
        {
            public List<CPType> AddressList { get; set; }

            public CPhysConn()
            {
                AddressList = new List<CPType>();
            }
        }

        /// <summary>
        /// One P element: the kind comes from its type attribute and the value is the inner text
        /// with double quotes removed. GetPType fills both.
        /// </summary>
        public class CPType
        {
            public Enum_PType Type { get; set; }
            public string Value { get; set; }

            public CPType(Enum_PType eType, string sValue)
            {
                Type = eType;
                Value = sValue;
            }

            public CPType() { }
        }

        /// <summary>
        /// One GSE element of a connected access point. CbName and LdInst are the keys
        /// Read_GooseBlock uses to match a GSEControl block, and AddressList holds the P entries of
        /// its Address child.
        /// </summary>
        public class CGSE
        {
            public List<CPType> AddressList { get; set; }
            /// <summary>
            /// MinTime and MaxTime keep the inner text of the elements as read, with no unit
            /// handling or number conversion.
            /// </summary>
            public string MinTime { get; set; }
            public string MaxTime { get; set; }
            public string CbName { get; set; }
            public string LdInst { get; set; }

            public CGSE()
            {
                AddressList = new List<CPType>();
            }
        }

        /// <summary>
        /// Unit and Multiplier come from the BitRate attributes and Value is the element's inner
        /// text; all three are kept as strings.
        /// </summary>
        public class CBitrate
        {
            public string Unit { get; set; }
            public string Multiplier { get; set; }
            public string Value { get; set; }

            public CBitrate() { }
        }

        /// <summary>
        /// One SubNetwork element with its name and type attributes and its Text and BitRate
        /// children. Read_Communication appends it to the importer's subnetwork list after all its
        /// children are read.
        /// </summary>
        public class CSubnetwork
        {
            public CBitrate Bitrate { get; set; }
            public string Name { get; set; }
            public string Text { get; set; }
            public string Type { get; set; }
            public List<CConnectedAP> ListOfConnectedAP { get; set; }

            public CSubnetwork()
            {
                Bitrate = new CBitrate();
                ListOfConnectedAP = new List<CConnectedAP>();
            }
        }

        /// <summary>
        /// Common shape of the instance data read from DOI, SDI and DAI elements. These items are
        /// linked to each other only through IDParent, which points to the ID of the enclosing
        /// item.
        /// </summary>
        public interface IObjectData
        {
            System.Guid ID { get; }
            System.Guid IDParent { get; set; }
            string Name { get; set; }
        }

        public class CDOData : IObjectData
        {
            System.Guid _ID = Guid.Empty;
            public string Name { get; set; }
            public System.Guid IDParent { get; set; }
            public string AccessControl { get; set; }
            public string ArrayIx { get; set; }

            public CDOData(System.Guid guidParent)
            {
                IDParent = guidParent;
            }

            /// <summary>
            /// The GUID is created on first read and then stays fixed. Children created later with
            /// this ID as their IDParent therefore keep pointing to the same object.
            /// </summary>
            public System.Guid ID
            {
                get
                {
                    if (_ID == Guid.Empty)
                        _ID = System.Guid.NewGuid();

                    return _ID;
                }
            }
        }

        /// <summary>
        /// Used for both SDI and DAI elements. Value holds only the text of the first Val child,
        /// and Valkind and Address are the raw attribute strings.
        /// </summary>
        public class CDAData : IObjectData
        {
            System.Guid _ID = Guid.Empty;
            public System.Guid IDParent { get; set; }
            public string Value { get; set; }
            public string Name { get; set; }
            public string Valkind { get; set; }
            public string ArrayIx { get; set; }
            public string Address { get; set; }

            public CDAData(System.Guid guidParent)
            {
                IDParent = guidParent;
            }

            /// <summary>
            /// Same lazy GUID as CDOData: it is made on first read and then stays constant, so SDI
            /// children and their DAI entries can use it as their parent.
            /// </summary>
            public System.Guid ID
            {
                get
                {
                    if (_ID == Guid.Empty)
                        _ID = System.Guid.NewGuid();

                    return _ID;
                }
            }
        }

        /// <summary>
        /// An EnumType from DataTypeTemplates. Attribute expansion compares its Name with a DA's
        /// StructType and, on a match, assigns the whole object as the attribute's EnumType.
        /// </summary>
        public class CEnumType
        {
            public string Name { get; set; }
            public List<CEnumEntry> Enums { get; set; }

            public CEnumType()
            {
                Enums = new List<CEnumEntry>();
            }
        }

        /// <summary>
        /// Name is the EnumVal inner text and Value is its ord attribute. Without ord, the value
        /// stays 0, the int default.
        /// </summary>
        public class CEnumEntry
        {
            public string Name { get; set; }
            public int Value { get; set; }

            public CEnumEntry() { }
        }
        #endregion

        #region --Variables--
        public CHeader Header { get; set; }
        /// <summary>
        /// Import sets this to the E1 text by default and to the E2 text when the root version
        /// attribute is 2007. ValidateXml chooses its schema set by comparing this value with the
        /// exact E1 text.
        /// </summary>
        public string Edition { get; set; }
        /// <summary>
        /// Replaced with a new project at the start of every Import. All created elements go here,
        /// and callers read it after Import returns.
        /// </summary>
        public C61850Project ImportedProject { get; set; }
        /// <summary>
        /// Set by ValidationHandler for schema messages classed as warnings. When it is set, Import
        /// adds one summary warning.
        /// </summary>
        bool _ValidationWarnings = false;
        /// <summary>
        /// Set by validation errors, unknown basic types, unresolved DO types and unresolved
        /// dataset entries. Import resets it first and returns its final value.
        /// </summary>
        public bool _xSystemFault { get; set; }

        public System.Xml.XmlDocument SCLFile { get; set; }
        /// <summary>
        /// Filled by Read_Communication and searched by Read_AccessPoint. SCL sections are read in
        /// document order, so a Communication section placed after the IED sections is read too
        /// late for any access point to find a match.
        /// </summary>
        List<CConnectedAP> _ListOfConnectedAP = new List<CConnectedAP>();
        List<CSubnetwork> _ListOfSubnetwork = new List<CSubnetwork>();
        /// <summary>
        /// Receives the CDOData and CDAData items read from DOI, SDI and DAI elements. Their links
        /// are kept only through parent GUIDs.
        /// </summary>
        List<IObjectData> _ListOfObjectData = new List<IObjectData>();
        /// <summary>
        /// Holds DOType entries and their SDO children. Top-level entries are found by Type with
        /// IDParent equal to Guid.Empty; SDO entries carry the ID of their owning DOType entry as
        /// IDParent.
        /// </summary>
        List<CDataObject> _ListOfDOType = new List<CDataObject>();
        /// <summary>
        /// Mixes three kinds of entries: DA children of DOTypes, whose parent is the DOType entry's
        /// ID; DAType headers, whose Name is the type id; and BDA children, whose parent is the
        /// header's ID. A lookup by StructType name takes the first entry with that Name, whichever
        /// kind it is.
        /// </summary>
        List<CDataAttribute> _ListOfDAType = new List<CDataAttribute>();
        /// <summary>
        /// EnumType entries that have an id attribute. They are searched by Name when an
        /// attribute's StructType is resolved.
        /// </summary>
        List<CEnumType> _ListOfEnums = new List<CEnumType>();
        /// <summary>
        /// Target passed to every GetMyProperties call on created elements. Import sets it before
        /// anything is read, so every element of one import gets the same target.
        /// </summary>
        CGlobal.ENUM_61850_TARGET _eTarget = CGlobal.ENUM_61850_TARGET.Client;
        #endregion

        #region --Events--

        public CsclImport()
        {
            Header = new CHeader();
        }
        /// <summary>
        /// Each Import replaces this with an empty list, and SetNewStatusMsg appends to it. Callers
        /// read it after Import returns to show the collected messages.
        /// </summary>
        public List<uiStatusBox.stcMsgListEntry> MessageList = new List<uiStatusBox.stcMsgListEntry>();

        /// <summary>
        /// Returns true when a fault was recorded during validation, type reading or reference
        /// resolution, and false otherwise. It also returns false when the file does not exist or
        /// fails to load; in that case nothing is parsed and no message is added. Every list and
        /// the project are reset first, so no state from an earlier run takes part.
        /// </summary>
        public bool Import(string sPath, CGlobal.ENUM_61850_TARGET eTarget)
        {
            _eTarget = eTarget;
            _xSystemFault = false;
            _ValidationWarnings = false;

            ImportedProject = new C61850Project();
            _ListOfObjectData = new List<IObjectData>();
            _ListOfConnectedAP = new List<CConnectedAP>();
            _ListOfSubnetwork = new List<CSubnetwork>();
            _ListOfDOType = new List<CDataObject>();
            _ListOfDAType = new List<CDataAttribute>();
            _ListOfEnums = new List<CEnumType>();
            MessageList = new List<uiStatusBox.stcMsgListEntry>();
            // A fresh XmlDocument is made per import, and the parsed tree stays reachable through
            // SCLFile after Import returns.
            SCLFile = new System.Xml.XmlDocument();
            // With no resolver, external resources that the document refers to, such as external
            // DTDs or entities, are not fetched while loading.
            SCLFile.XmlResolver = null;

            try
            {
                if (File.Exists(sPath))
                    SCLFile.Load(sPath);
                else
                     return false;
            }
            catch (Exception ex)
            {
                // Load failures, such as malformed XML, are shown in a modal error box with the
                // exception text appended to the localized message. They are not added to
                // MessageList.
                System.Windows.Forms.MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + ex.Message, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }       
            
            // Only a top-level element named SCL, in any case, is processed. Other document
            // children, such as the XML declaration or comments, are skipped.
            foreach (XmlNode tnMainNode in SCLFile.ChildNodes)
            {
                if (tnMainNode.Name.ToUpper() == "SCL")
                {
                    // Edition must be set before ValidateXml, which picks the schema set from it.
                    // Example: version="2007" gives E2; version="2003", any other value, or no
                    // version attribute gives E1.
                    Edition = "IEC61850-7-4 E1";
                    foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
                    {
                        if ((tnAttr.Name.ToUpper() == "VERSION") && (tnAttr.InnerText == "2007"))
                            Edition = "IEC61850-7-4 E2";
                    }

                    // Validation reloads the file from sPath into a separate XDocument, so SCLFile
                    // itself is not the tree that is validated. Findings only add messages and set
                    // flags, and reading continues whatever they are.
                    ValidateXml(sPath);

                    foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
                    {
                        // Section names are matched exactly, including case, and other sections
                        // such as Substation are ignored. Order matters: IED must come after
                        // Communication for access points to find their addresses, and before
                        // DataTypeTemplates for logical node types to find their nodes.
                        switch (tnFileNode.Name)
                        {
                            case "Header":
                                Read_Header(tnFileNode);
                                break;

                            case "Communication":
                                Read_Communication(tnFileNode);
                                break;

                            case "IED":
                                Read_IED(tnFileNode);
                                break;

                            case "DataTypeTemplates":
                                Read_DataTypeTemplates(tnFileNode);
                                break;
                        }
                    }
                }
            }

            //Erstelle Referenz auf die Objekte der Datasets.
            GetReferences();

            // One summary message per kind is added after the detailed ones, so the summaries come
            // last in MessageList.
            if (_ValidationWarnings)
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            if (_xSystemFault)
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
               
            // A true result means at least one error-level message is in MessageList, because
            // every place that sets the flag also records an error.
            return _xSystemFault;
        }

        /// <summary>
        /// Builds a schema set from ten XSD files embedded as resources in this assembly, using the
        /// E1 files for the E1 edition and the E2 files otherwise, and validates the whole file
        /// against it. Problems reading a schema and findings during validation both go to
        /// ValidationHandler.
        /// </summary>
        void ValidateXml(string sPath)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            Assembly _assembly = Assembly.GetExecutingAssembly();
            List<XmlSchema> listOfSchemes = new List<XmlSchema>();

            if (Edition == "IEC61850-7-4 E1")
            {
                // Each schema is read from its embedded resource stream by the manifest resource
                // name, which includes the edition folder.
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseSimpleTypes.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseTypes.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Communication.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Coordinates.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_DataTypeTemplates.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Enums.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_IED.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Maintenance.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Substation.xsd"), new ValidationEventHandler(ValidationHandler)));
            }
            else
            {
                // Any edition value other than the exact E1 text uses the E2 schema files.
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseSimpleTypes.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseTypes.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Communication.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Coordinates.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_DataTypeTemplates.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Enums.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_IED.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Maintenance.xsd"), new ValidationEventHandler(ValidationHandler)));
                listOfSchemes.Add(XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Substation.xsd"), new ValidationEventHandler(ValidationHandler)));
           }

            // All ten schemas go into one set, so type references between the files resolve inside
            // the set.
            foreach (XmlSchema itemSchem in listOfSchemes)
            {
                schemas.Add(itemSchem);
            }

            // Validate your Xml using this schema file.....
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationHandler);

            // DTDs inside the file are parsed, while the null resolver keeps external references
            // from being fetched during this second load.
            XmlReaderSettings loadSettings = new XmlReaderSettings();
            loadSettings.DtdProcessing = DtdProcessing.Parse;
            loadSettings.XmlResolver = null;
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(sPath, loadSettings))
            {
                // Line information is kept so that each validation exception carries the line
                // number and position that ValidationHandler reports.
                doc = XDocument.Load(reader, LoadOptions.SetLineInfo);
            }
            // Because a handler is supplied, Validate reports each finding to ValidationHandler
            // and continues instead of throwing, so all findings in the file are collected.
            doc.Validate(schemas, new ValidationEventHandler(ValidationHandler));
        }

        /// <summary>
        /// Classifies each schema message by its text: a message containing bType or lowercase type
        /// becomes an error and sets the fault flag, and anything else becomes a warning. When the
        /// sender is an element, up to 200 characters of its XML follow the message. Example: a
        /// 350-character element shows its first 200 characters, a line break and an ellipsis.
        /// </summary>
        void ValidationHandler(object sender, ValidationEventArgs args)
        {
            string sWholeNode = string.Empty;
            uiStatusBox.ENUM_MSG_TYPE eMessagetype = uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING;
            // Contains is case-sensitive, so a message that mentions Type with an uppercase T but
            // contains neither bType nor type stays a warning.
            if ((args.Exception.Message.Contains("bType")) || (args.Exception.Message.Contains("type")))
            {
                eMessagetype = uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR;
                _xSystemFault = true;
            }
            else
                _ValidationWarnings = true;

            // Senders are the XML objects being validated. Only containers such as elements are
            // quoted; attribute senders add no node text.
            if (sender is XContainer)
            {
                sWholeNode = sender.ToString();
                // Math.Min keeps Substring within the text when the text is shorter than 200
                // characters.
                sWholeNode = sWholeNode.Substring(0, Math.Min(200, sWholeNode.Length));
                if (sender.ToString().Length > 200)
                    sWholeNode = sWholeNode + "\n" + ". . .";
            }

            // The localized text receives the line, the position, and the message plus the node
            // excerpt as its three placeholders.
            SetNewStatusMsg(Guid.Empty, eMessagetype,  CLanguageModel.GetText("sMsg_SCLValidation"), args.Exception.LineNumber.ToString(), args.Exception.LinePosition.ToString(), args.Message + "   " + sWholeNode);
        }

        /// <summary>
        /// Runs after every section has been read. Data objects are expanded first because dataset
        /// entries are resolved against the FC folders, data object copies and attributes that the
        /// expansion creates; reversing the two loops would leave every entry unresolved.
        /// </summary>
        void GetReferences()
        {
            // The element list is taken before expansion starts. GetObject removes each
            // placeholder and adds new data object copies; those copies are not in this list, so
            // they are not expanded again.
            List<CDataObject> listOfDO = ImportedProject.GetElementsByType(typeof(CDataObject)).Cast<CDataObject>().ToList<CDataObject>();
            foreach (CDataObject cDO in listOfDO)
            {
                GetObject(cDO);
            }

            List<CDataSetEntry> listOfDSEntry = ImportedProject.GetElementsByType(typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList<CDataSetEntry>();
            foreach (CDataSetEntry cDSEntry in listOfDSEntry)
            {
                GetDSObject(cDSEntry);
            }
        }
        #endregion

        #region --Methods--
        /// <summary>
        /// Resolves a dataset entry to a project element by walking down from its server: logical
        /// device by ldInst, logical node by prefix, class and instance, FC folder by the fc text,
        /// then the DO path and the optional DA path. Example: ldInst LD0, lnClass MMXU, lnInst 1,
        /// fc MX, doName A.phsA and daName cVal.mag walk LD0, MMXU1, MX, A, phsA, cVal and mag. Any
        /// miss records the same error with the entry's text and sets the fault flag.
        /// </summary>
        void GetDSObject(CDataSetEntry cDSEntry)
        {
            IBaseElement iServer = ImportedProject.GetParentByType(cDSEntry.ID, typeof(CServer));
            // Only direct children of the server are searched, so the logical device name must
            // equal ldInst exactly.
            IBaseElement iDevice = ImportedProject.Find(x => (x.IDParent == iServer.ID) && (x.Name == cDSEntry.LogicalDeviceInstance));
            if (iDevice != null)
            {
                // Read_DeviceNodes built logical node names the same way, so prefix, class and
                // instance must concatenate to the same text. Null parts count as empty strings on
                // both sides.
                IBaseElement iLogicalNode = ImportedProject.Find(x => (x.IDParent == iDevice.ID) && (x.Name == cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance));
                if (iLogicalNode != null)
                {
                    // The FC folder is matched by name alone. GetAttributes names each folder
                    // after its constraint, such as MX or ST.
                    IBaseElement iLoopElem = ImportedProject.Find(x => (x.IDParent == iLogicalNode.ID) && (x.Name == cDSEntry.FC));
                    if (iLoopElem != null)
                    {
                        IBaseElement iElem = GetDSElement(iLoopElem.ID, cDSEntry.DOName);
                        if (iElem != null)
                        {
                            // Without a DA name, the entry refers to the data object copy itself;
                            // otherwise the DA path is searched below that copy.
                            if (string.IsNullOrEmpty(cDSEntry.DAName))
                                cDSEntry.ReferenceElement = iElem;
                            else
                            {
                                IBaseElement iLoopDAElem = GetDSElement(iElem.ID, cDSEntry.DAName);
                                if (iLoopDAElem != null)
                                    cDSEntry.ReferenceElement = iLoopDAElem;
                                else
                                {
                                    SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                                    _xSystemFault = true;
                                }
                            }
                        }
                        else
                        {
                            SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                            _xSystemFault = true;
                        }
                    }
                    else
                    {
                        SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                        _xSystemFault = true;
                    }
                }
                else
                {
                    SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                    _xSystemFault = true;
                }
            }
            else
            {
                SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                _xSystemFault = true;
            }
        }

        /// <summary>
        /// Follows a dotted path one segment at a time, matching each segment by exact name among
        /// the children of the element found for the previous segment. Example: A.phsA under an FC
        /// folder finds A, then phsA under A, and returns phsA. The first missing segment returns
        /// null, and a path without dots is matched in a single lookup.
        /// </summary>
        IBaseElement GetDSElement(System.Guid guidParent, string sPath)
        {
            IBaseElement iRetElement = null;
            char cSeperator = '.';
            // A null path is split as an empty string, which gives one segment. It therefore takes
            // the single-lookup branch, which compares names with sPath itself.
            string[] sList = (sPath ?? string.Empty).Split(cSeperator);

            if (sList.Length == 1)
                iRetElement = ImportedProject.Find(x => (x.IDParent == guidParent) && (x.Name == sPath));
            else
            {
                foreach (string sItem in sList)
                {
                    IBaseElement iElem = ImportedProject.Find(x => (x.IDParent == guidParent) && (x.Name == sItem));
                    if (iElem != null)
                    {
                        iRetElement = iElem;
                        // The found element becomes the parent for the next segment, so each step
                        // narrows the search to one subtree.
                        guidParent = iElem.ID;
                    }
                    else
                        return null;
                }
            }
            return iRetElement;
        }

        /// <summary>
        /// Builds a separator-joined name path by walking parents upward until it reaches an
        /// element of tParentType, which is left out, or the root. Array elements with ArrayIx
        /// other than -1, and the dataset, GOOSE and report folders, contribute an empty segment.
        /// Example: DO Pos under FC folder ST under node XCBR1 under a logical device, with
        /// separator . and tParentType CLogicalDevice, gives XCBR1.ST.Pos.
        /// </summary>
        string GetPath(System.Guid ID, string sSeperator, Type tParentType)
        {
            string sPath = "";

            IBaseElement iElem = ImportedProject.Find(x => x.ID == ID);
            // The recursion ends when the element's exact runtime type equals tParentType; a type
            // derived from it does not stop the walk.
            if ((iElem != null) && (iElem.GetType() != tParentType))
            {
                sPath = iElem.Name;
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute _CDA = iElem as CDataAttribute;
                    if (_CDA.ArrayIx != -1)
                        sPath = "";
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                    sPath = "";

                IBaseElement iParentElem = ImportedProject.Find(x => x.ID == iElem.IDParent);
                if (iParentElem != null)
                {
                    string sNewPath = GetPath(iParentElem.ID, sSeperator, tParentType);
                    // The separator is added only when both the parent's path and this segment are
                    // non-empty, so empty segments leave no doubled or leading separators.
                    sPath = sNewPath + ((string.IsNullOrEmpty(sNewPath) | string.IsNullOrEmpty(sPath) ) ? "" : sSeperator) + sPath;
                }
            }
            return sPath;
        }

        /// <summary>
        /// Expands one placeholder data object created by Read_LNodeType. It finds the top-level
        /// DOType with the same Type, copies its CDC, Transient and StructureObject, lets
        /// GetAttributes build the real copies below FC folders, and removes the placeholder. If no
        /// DOType matches, an error naming the type is recorded, the fault flag is set and the
        /// placeholder stays in the project.
        /// </summary>
        void GetObject(CDataObject cDO)
        {
            // Only top-level DOType entries, those with IDParent Guid.Empty, are candidates. SDO
            // entries that happen to carry the same Type string are not matched.
            CDataObject cDOTypeDesc = _ListOfDOType.Find(x => ((x.Type == cDO.Type) &&( x.IDParent == Guid.Empty)));
            if (cDOTypeDesc != null)
            {
                cDO.CDC = cDOTypeDesc.CDC;
                cDO.Transient = cDOTypeDesc.Transient;
                cDO.StructureObject = cDOTypeDesc.StructureObject;
                GetAttributes(cDOTypeDesc.ID, cDO);
                // Removal comes last because GetAttributes and GetStructAttributes find the
                // logical node by walking up from the placeholder's own ID.
                ImportedProject.Remove(cDO);
            }
            else
            {
                SetNewStatusMsg(cDO.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError1"), cDO.Type);
                _xSystemFault = true;
            }
        }

        /// <summary>
        /// Groups the DOType's DA entries by FC. For each constraint, it finds or creates an FC
        /// folder under the logical node, adds a clone of the data object to it, and clones each DA
        /// of that group below the clone. Example: stVal and q with FC ST and ctlModel with FC CF
        /// give folders ST and CF, each holding its own copy of the data object. Struct, enum and
        /// array attributes are expanded in place, and SDOs follow through GetStructAttributes.
        /// </summary>
        void GetAttributes(Guid guidSearchParent,CDataObject cParentDO)
        {
            // The DA entries of a DOType are those whose IDParent equals the DOType entry's ID, as
            // Read_DOType set it.
            List<CDataAttribute> listOfDa = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);
            List<CSortFC> listOfSortFC = new List<CSortFC>();

            foreach (CDataAttribute cAttr in listOfDa)
            {
                // Each FC text, compared exactly, gets one group, so attributes sharing a
                // constraint end up together under one data object copy.
                CSortFC cFC = listOfSortFC.Find(x => x.FC == cAttr.FC);
                if (cFC == null)
                    listOfSortFC.Add(new CSortFC(cAttr.FC, cAttr));
                else
                    cFC.ListOfAttributes.Add(cAttr);
            }

            foreach (CSortFC cFC in listOfSortFC)
            {
                // The logical node is found from the original placeholder, which is still in the
                // project at this point.
                IBaseElement iParent = ImportedProject.GetParentByType(cParentDO.ID, typeof(CLogicalNode));
                // An existing folder with this name under the logical node is reused, so all data
                // objects of one node share one folder per constraint.
                CFunctionConstraint cNewFC = (CFunctionConstraint)ImportedProject.Find(x => ((x.Name == cFC.FC) && (x.IDParent == iParent.ID) && (x.GetType() == typeof(CFunctionConstraint))));
                if (cNewFC == null)
                {
                    cNewFC = new CFunctionConstraint();
                    cNewFC.GetMyProperties(_eTarget);
                    cNewFC.Name = cFC.FC;
                    cNewFC.Text = cFC.FC;
                    cNewFC.IDParent = iParent.ID;
                    ImportedProject.Add(cNewFC);
                }

                // Each constraint gets its own copy of the data object under the placeholder's
                // name, so that name appears once in every FC folder that holds its attributes.
                CDataObject cNewDO = (CDataObject)cParentDO.Clone();
                cNewDO.GetMyProperties(_eTarget);
                ImportedProject.Add(cNewDO);
                cNewDO.IDParent = cNewFC.ID;

                foreach (CDataAttribute cDA in cFC.ListOfAttributes)
                {
                    CDataAttribute cNewDA = (CDataAttribute)cDA.Clone();
                    cNewDA.GetMyProperties(_eTarget);
                    cNewDA.IDParent = cNewDO.ID;
                    // StructType, ArrayCount, FC and the other type values come along with the
                    // clone of the DA type entry.
                    cNewDA.SetText();
                    ImportedProject.Add(cNewDA);

                    // An attribute with a StructType is an enum or a constructed type. With
                    // ArrayCount above zero, each array element is resolved separately; otherwise
                    // the attribute itself is resolved.
                    if (!string.IsNullOrEmpty(cNewDA.StructType))
                    {
                        if (cNewDA.ArrayCount > 0)
                        {
                            // Example: count 3 creates three children with Text [0], [1] and [2]
                            // and ArrayIx 0 to 2. In this branch the children keep the DA's own
                            // name.
                            for (int i = 0; i < cNewDA.ArrayCount; i++)
                            {
                                CDataAttribute cNewArrayDA = (CDataAttribute)cDA.Clone();
                                cNewArrayDA.GetMyProperties(_eTarget);
                                cNewArrayDA.IDParent = cNewDA.ID;
                                cNewArrayDA.Text = "[" + i.ToString() + "]";
                                cNewArrayDA.ArrayIx = i;
                                cNewArrayDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                                cNewArrayDA.SetText();
                                ImportedProject.Add(cNewArrayDA);

                                // An enum with the StructType name takes precedence over a DAType
                                // with the same name. If neither exists, a warning naming the type
                                // is recorded on the array's attribute once per element, and the
                                // fault flag is not set.
                                CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewArrayDA.StructType);
                                CDataAttribute cDAType = _ListOfDAType.Find(x => x.Name == cNewArrayDA.StructType);
                                if (cEnum != null)
                                    cNewArrayDA.EnumType = cEnum;
                                else if (cDAType != null)
                                    GetSubAttributes(cDAType.ID, cNewArrayDA);
                                else
                                    SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                            }                      
                        }
                        else
                        {
                            // A single struct or enum attribute is resolved the same way: the enum
                            // first, then DAType members added below it by GetSubAttributes,
                            // otherwise a warning that leaves the fault flag unset.
                            CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                            CDataAttribute cDAType = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                            if (cEnum != null)
                                cNewDA.EnumType = cEnum;
                            else if (cDAType != null)
                                GetSubAttributes(cDAType.ID, cNewDA);
                            else
                                SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                        }
                    }
                    else if (cNewDA.ArrayCount > 0)
                    {
                        // A plain array without a StructType gets one child per index. Unlike the
                        // struct branch, each child's Name is set to the index text, so a dotted
                        // path segment such as 2 can reach it.
                        for (int i = 0; i < cNewDA.ArrayCount; i++)
                        {
                            CDataAttribute cNewArrayDA = (CDataAttribute)cDA.Clone();
                            cNewArrayDA.GetMyProperties(_eTarget);
                            cNewArrayDA.IDParent = cNewDA.ID;
                            cNewArrayDA.Text = "[" + i.ToString() + "]";
                            cNewArrayDA.Name = i.ToString();
                            cNewArrayDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                            cNewArrayDA.ArrayIx = i;
                            cNewArrayDA.SetText();
                            ImportedProject.Add(cNewArrayDA);
                        }
                    }
                }
            }
            // SDOs of the same DOType are handled after all plain attributes, using the DOType's
            // ID to find them.
            GetStructAttributes(guidSearchParent, cParentDO);
        }

        /// <summary>
        /// Adds the members of a DAType below a parent and recurses for members that are themselves
        /// enums or constructed types, so the nesting depth follows the chain of StructType names.
        /// When the parent is an attribute, each member takes over the parent's FC and ArrayIx.
        /// </summary>
        void GetSubAttributes(Guid guidSearchParent, IBaseElement iParentObject)
        {
            List<CDataAttribute> listOfDa = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);

            foreach (CDataAttribute cDA in listOfDa)
            {
                CDataAttribute cNewDA = (CDataAttribute)cDA.Clone();
                cNewDA.GetMyProperties(_eTarget);
                cNewDA.IDParent = iParentObject.ID;
                // Read_DAType reads no fc for BDA entries, so the constraint of the enclosing
                // attribute is copied down to keep members under the right FC.
                if ( iParentObject.GetType() == typeof(CDataAttribute))
                    cNewDA.FC = ((CDataAttribute)iParentObject).FC;
                cNewDA.SetText();
                if (iParentObject.GetType() == typeof(CDataAttribute))
                    cNewDA.ArrayIx = ((CDataAttribute)iParentObject).ArrayIx;
                ImportedProject.Add(cNewDA);

                // Recursion happens only for members with a StructType. A member that refers to an
                // enum receives the enum and stops there.
                if (!string.IsNullOrEmpty(cNewDA.StructType))
                {
                    CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                    CDataAttribute cDAType = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                    if (cEnum != null)
                        cNewDA.EnumType = cEnum;
                    else if (cDAType != null)
                        GetSubAttributes(cDAType.ID, cNewDA);
                    else
                        SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                }
            }
        }

        /// <summary>
        /// Expands the SDO entries of a DOType. For each SDO it looks up the SDO's own DOType and
        /// groups that type's attributes by FC. For each constraint it makes sure an FC folder and
        /// a copy of the parent data object exist, then adds an SDO copy with its attributes below.
        /// Example: DO A whose type has SDO phsA, whose type has cVal with FC MX, ends as MX, then
        /// A, then phsA, then cVal.
        /// </summary>
        void GetStructAttributes(Guid guidSearchParent, CDataObject cParentDO)
        {
            List<CDataObject> listOfDO = _ListOfDOType.FindAll(x => x.IDParent == guidSearchParent);
            if (listOfDO.Count > 0)
            {
                foreach (CDataObject cStructDO in listOfDO)
                {
                    // The SDO's type is looked up only among top-level DOType entries. An SDO
                    // whose type is missing is skipped without a message.
                    CDataObject cDOTypeDesc = _ListOfDOType.Find(x => ((x.Type == cStructDO.Type) && (x.IDParent == Guid.Empty)));
                    if (cDOTypeDesc != null)
                    {
                        List<CDataAttribute> listOfDa = _ListOfDAType.FindAll(x => x.IDParent == cDOTypeDesc.ID);
                        List<CSortFC> listOfSortFC = new List<CSortFC>();
                        foreach (CDataAttribute cAttr in listOfDa)
                        {
                            CSortFC cFC = listOfSortFC.Find(x => x.FC == cAttr.FC);
                            if (cFC == null)
                                listOfSortFC.Add(new CSortFC(cAttr.FC, cAttr));
                            else
                                cFC.ListOfAttributes.Add(cAttr);
                        }

                        if (listOfSortFC.Count > 0)
                        {
                            foreach (CSortFC cFC in listOfSortFC)
                            {
                                // The logical node is again found from the placeholder, which
                                // GetObject removes only after this method returns.
                                IBaseElement iParentLN = ImportedProject.GetParentByType(cParentDO.ID, typeof(CLogicalNode));
                                CFunctionConstraint cNewFC = (CFunctionConstraint)ImportedProject.Find(x => ((x.Name == cFC.FC) && (x.IDParent == iParentLN.ID) && (x.GetType() == typeof(CFunctionConstraint))));
                                if (cNewFC == null)
                                {
                                    cNewFC = new CFunctionConstraint();
                                    cNewFC.GetMyProperties(_eTarget);
                                    cNewFC.Name = cFC.FC;
                                    cNewFC.Text = cFC.FC;
                                    cNewFC.IDParent = iParentLN.ID;
                                    ImportedProject.Add(cNewFC);
                                }

                                // If a data object with the parent's name is already in this FC
                                // folder, usually the copy made by GetAttributes, it is reused.
                                // SDOs and plain attributes of one data object therefore share one
                                // node per constraint.
                                IBaseElement cDONew = ImportedProject.Find(x => ((x.IDParent == cNewFC.ID) && (x.Name == cParentDO.Name)));
                                if (cDONew == null)
                                {
                                    CDataObject cDONewNew = (CDataObject)cParentDO.Clone();
                                    cDONewNew.GetMyProperties(_eTarget);
                                    cDONewNew.IDParent = cNewFC.ID;
                                    ImportedProject.Add(cDONewNew);
                                    cDONew = cDONewNew;
                                }

                                CDataObject cNewDO = (CDataObject)cStructDO.Clone();
                                cNewDO.GetMyProperties(_eTarget);
                                // The image is looked up by key in the global image list;
                                // ImageList returns -1 for a key it does not hold.
                                cNewDO.ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey(@"Section_DADO.gif");
                                cNewDO.IDParent = cDONew.ID;
                                cNewDO.CDC = cDOTypeDesc.CDC;
                                cNewDO.Transient = cDOTypeDesc.Transient;
                                // SDO copies are always marked as structure objects, and they take
                                // CDC and Transient from the SDO's own type entry.
                                cNewDO.StructureObject = true;
                                ImportedProject.Add(cNewDO);

                                foreach (CDataAttribute cDA in cFC.ListOfAttributes)
                                {
                                    CDataAttribute cNewDA = (CDataAttribute)cDA.Clone();
                                    cNewDA.IDParent = cNewDO.ID;
                                    cNewDA.SetText();
                                    ImportedProject.Add(cNewDA);
                                    cNewDA.GetMyProperties(_eTarget);
                                    // Attribute types resolve as in GetAttributes: the enum first,
                                    // then DAType members, otherwise a warning.
                                    if (!string.IsNullOrEmpty(cNewDA.StructType))
                                    {
                                        CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                                        CDataAttribute cDAType = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                                        if (cEnum != null)
                                            cNewDA.EnumType = cEnum;
                                        else if (cDAType != null)
                                            GetSubAttributes(cDAType.ID, cNewDA);
                                        else
                                            SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                                    }
                                }
                            }
                        }
                        else
                            GetStructAttributes(cDOTypeDesc.ID, cParentDO);
                    }
                }
            }
        }

        #region --Read SCL XML--
        /// <summary>
        /// Copies the Header element's attributes, matching names without regard to case. Unknown
        /// attributes are ignored, and a missing attribute leaves the earlier value in Header.
        /// </summary>
        void Read_Header(XmlNode tnMainNode)
        {
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "id")
                    Header.ID = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "version")
                    Header.Version = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "revision")
                    Header.Revision = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "toolID".ToLower())
                    Header.ToolID = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("nameStructure".ToLower()))
                    Header.NameStrcture = tnAttr.InnerText.ToLower() == "FuncName".ToLower() ? Enum_NameStrcture.FuncName : Enum_NameStrcture.IEDName;
            }
        }

        /// <summary>
        /// Reads every SubNetwork with its name, type, Text and BitRate, and every ConnectedAP
        /// inside it with its Address, GSE and PhysConn P entries. Connected access points go into
        /// the importer's flat list, so their subnetwork plays no part in the later match by apName
        /// and iedName. SMV elements are passed over.
        /// </summary>
        void Read_Communication(XmlNode tnMainNode)
        {
            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == "SubNetwork".ToLower())
                {
                    CSubnetwork cNewSubnetwork = new CSubnetwork();

                    // Only the name and type attributes of SubNetwork are read; desc and any
                    // others are ignored.
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == "name")
                            cNewSubnetwork.Name = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "type")
                            cNewSubnetwork.Type = tnAttr.InnerText;
                    }

                    foreach (XmlNode tnSubNetNodes in tnFileNode.ChildNodes)
                    {
                        if (tnSubNetNodes.Name.ToLower() == "Text".ToLower())
                            cNewSubnetwork.Text = tnSubNetNodes.InnerText;
                        else if (tnSubNetNodes.Name.ToLower() == "BitRate".ToLower())
                        {
                            foreach (XmlAttribute tnAttrBR in tnSubNetNodes.Attributes)
                            {
                                if (tnAttrBR.Name.ToLower() == "unit")
                                    cNewSubnetwork.Bitrate.Unit = tnAttrBR.InnerText;
                                else if (tnAttrBR.Name.ToLower() == "multiplier")
                                    cNewSubnetwork.Bitrate.Multiplier = tnAttrBR.InnerText;                               
                            }
                            // The bit rate number is the element's inner text, kept as a string
                            // without parsing.
                            cNewSubnetwork.Bitrate.Value = tnSubNetNodes.InnerText;
                        }
                        else if (tnSubNetNodes.Name.ToLower() == "ConnectedAP".ToLower())
                        {
                            CConnectedAP cNewAP = new CConnectedAP();

                            foreach ( XmlAttribute tnAttr in tnSubNetNodes.Attributes)
                            {
                                if (tnAttr.Name.ToLower() == "apName".ToLower())
                                    cNewAP.ApName = tnAttr.InnerText;
                                else if (tnAttr.Name.ToLower() == "iedName".ToLower())
                                    cNewAP.IedName = tnAttr.InnerText;
                            }

                            // Only Address, GSE, SMV and PhysConn children are examined; other
                            // children of ConnectedAP are passed over.
                            foreach (XmlNode tnAPNodes in tnSubNetNodes.ChildNodes)
                            {
                                if (tnAPNodes.Name.ToLower() == "Address".ToLower())
                                {
                                    foreach (XmlNode tnAddrPNodes in tnAPNodes.ChildNodes)
                                    {
                                        if (tnAddrPNodes.Name.ToLower() == "P".ToLower())
                                            cNewAP.AddressList.Add(GetPType(tnAddrPNodes));
                                    }

                                }
                                else if (tnAPNodes.Name.ToLower() == "GSE".ToLower())
                                {
                                    // GSE holds the last GSE element read; every GSE element is
                                    // also kept in ListOfGSE with its control block name.
                                    cNewAP.GSE = new CGSE();
                                    cNewAP.ListOfGSE.Add(cNewAP.GSE);
                                    foreach (XmlAttribute tnGSEAttr in tnAPNodes.Attributes)
                                    {
                                        if (tnGSEAttr.Name.ToLower() == "cbName".ToLower())
                                            cNewAP.GSE.CbName = tnGSEAttr.InnerText;
                                        else if (tnGSEAttr.Name.ToLower() == "ldInst".ToLower())
                                            cNewAP.GSE.LdInst = tnGSEAttr.InnerText;
                                    }

                                    foreach (XmlNode tnGSENodes in tnAPNodes.ChildNodes)
                                    {
                                        if (tnGSENodes.Name.ToLower() == "MinTime".ToLower())
                                            cNewAP.GSE.MinTime = tnGSENodes.InnerText;
                                        else if (tnGSENodes.Name.ToLower() == "MaxTime".ToLower())
                                            cNewAP.GSE.MaxTime = tnGSENodes.InnerText;
                                        else if (tnGSENodes.Name.ToLower() == "Address".ToLower())
                                        {
                                            foreach (XmlNode tnGSEAddressNodes in tnGSENodes.ChildNodes)
                                            {
                                                if (tnGSEAddressNodes.Name.ToLower() == "P".ToLower())
                                                    cNewAP.GSE.AddressList.Add(GetPType(tnGSEAddressNodes));
                                            }
                                        }
                                    }
                                }
                                else if (tnAPNodes.Name.ToLower() == "SMV".ToLower())
                                {
                                    //Ignore
                                }
                                else if (tnAPNodes.Name.ToLower() == "PhysConn".ToLower())
                                {
                                    foreach (XmlNode tnPhysNodes in tnAPNodes.ChildNodes)
                                    {
                                        if (tnPhysNodes.Name.ToLower() == "P".ToLower())
                                            cNewAP.PhysConn.AddressList.Add(GetPType(tnPhysNodes));
                                    }
                                }
                            }
                            // The access point is added only after all its children have been
                            // read.
                            _ListOfConnectedAP.Add(cNewAP);
                        }
                    }

                    // Subnetworks without a name or type are still added, with those fields left
                    // null.
                    _ListOfSubnetwork.Add(cNewSubnetwork);
                }
            }
        }
        #region --Read IED--
        /// <summary>
        /// Creates one server per IED and adds it to the project before reading its attributes,
        /// then reads its Services and AccessPoint children. The IED name also yields a unique
        /// value for a name property of the server. That value is checked against the top-level
        /// elements of the global client project, not against the project being imported.
        /// </summary>
        void Read_IED(XmlNode tnMainNode)
        {
            CServer cNewServer = new CServer();
            cNewServer.GetMyProperties(_eTarget);
            ImportedProject.AddElement(cNewServer);

            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "name")
                {
                    // Name must be set before the AccessPoint children are read, since
                    // Read_AccessPoint matches connected access points by the server's name. The
                    // attribute loop runs first, which keeps that order.
                    cNewServer.Name = tnAttr.InnerText;

                    //PrÜfe ob bereits der ELREVIA Server Name (iterator an das Ende hängen)
                    CProperty cElreviaNameProp = cNewServer.GetPropertyByName("ServerELREVIAName");
                    if (cElreviaNameProp != null)
                    {
                        // Only root-level elements of CGlobal.cClientProject are compared, so the
                        // value is unique in the existing client project rather than among the
                        // IEDs of this file.
                        List<IBaseElement> listOfElements = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                        cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_");
                        int iTemp = 1;
                        // Example, assuming CGlobal's keyword check leaves the name unchanged: IED
                        // Bay 1 becomes Bay_1. If that value is taken, Bay_11 is tried, then
                        // Bay_12, until no root element has the value.
                        while (listOfElements.Find(x => x.GetPropertyByName("ServerELREVIAName").Value.Value == cElreviaNameProp.Value.Value) != null)
                        {
                            cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_") + iTemp++;
                        }
                    }
                }
                else if (tnAttr.Name.ToLower() == "desc")
                {
                    cNewServer.Description = tnAttr.InnerText;
                }
                else if (tnAttr.Name.ToLower() == "type")
                {
                    cNewServer.SetProperty("TypeName", tnAttr.InnerText);
                }
                else if (tnAttr.Name.ToLower() == "manufacturer")
                {
                    cNewServer.SetProperty("Manufacterer", tnAttr.InnerText);
                }
                else if (tnAttr.Name.ToLower() == "configversion")
                {
                    cNewServer.SetProperty("ConfigVersion", tnAttr.InnerText);
                }
            }

            // Text is taken after the attribute loop, so it shows the name whatever the attribute
            // order.
            cNewServer.Text = cNewServer.Name;

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                // Child element names are compared in lower case, and other children of IED are
                // ignored. Several AccessPoint elements all write into the same server, so later
                // ones overwrite its access point values.
                if (tnFileNode.Name.ToLower() == "services")
                    Read_Service(tnFileNode, cNewServer);
                else if (tnFileNode.Name.ToLower() == "accesspoint")
                    Read_AccessPoint(tnFileNode, cNewServer);
            }
        }
        #endregion

        #region --Read DataTypeTemplate--
        /// <summary>
        /// Dispatches each template kind to its reader. LNodeType attaches placeholders to logical
        /// nodes already in the project, so the IED sections must come earlier in the file. DOType,
        /// DAType and EnumType only fill private lists that GetReferences uses, so their order does
        /// not matter.
        /// </summary>
        void Read_DataTypeTemplates(XmlNode tnMainNode)
        {
            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == "LNodeType".ToLower())
                    Read_LNodeType(tnFileNode);
                else if (tnFileNode.Name.ToLower() == "DOType".ToLower())
                    Read_DOType(tnFileNode);
                else if (tnFileNode.Name.ToLower() == "DAType".ToLower())
                    Read_DAType(tnFileNode);
                else if (tnFileNode.Name.ToLower() == "EnumType".ToLower())
                    Read_EnumType(tnFileNode);
            }
        }
        #endregion

        #region --Read Service-- 
        /// <summary>
        /// Adds one CService to the server per child node of Services, including non-element
        /// children such as comments, which get type None and no attributes. Attribute names and
        /// values are copied as found, without interpretation.
        /// </summary>
        void Read_Service(XmlNode tnMainNode, CServer cNewServer)
        {
            CService cNewService;
            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                cNewService = new CService();
                switch (tnFileNode.Name)
                {
                    case "DynAssociation":
                        cNewService.Type = Enum_Service.DynAssociation;
                        break;
                    case "SettingGroups":
                        cNewService.Type = Enum_Service.SettingGroups;
                        break;
                    case "GetDirectory":
                        cNewService.Type = Enum_Service.GetDirectory;
                        break;
                    case "GetDataObjectDefinition":
                        cNewService.Type = Enum_Service.GetDataObjectDefinition;
                        break;
                    case "DataObjectDirectory":
                        cNewService.Type = Enum_Service.DataObjectDirectory;
                        break;
                    case "GetDataSetValue":
                        cNewService.Type = Enum_Service.GetDataSetValue;
                        break;
                    case "SetDataSetValue":
                        cNewService.Type = Enum_Service.SetDataSetValue;
                        break;
                    case "DataSetDirectory":
                        cNewService.Type = Enum_Service.DataSetDirectory;
                        break;
                    case "ConfDataSet":
                        cNewService.Type = Enum_Service.ConfDataSet;
                        break;
                    case "DynDataSet":
                        cNewService.Type = Enum_Service.DynDataSet;
                        break;
                    case "ReadWrite":
                        cNewService.Type = Enum_Service.ReadWrite;
                        break;
                    case "TimerActivatedControl":
                        cNewService.Type = Enum_Service.TimerActivatedControl;
                        break;
                    case "ConfReportControl":
                        cNewService.Type = Enum_Service.ConfReportControl;
                        break;
                    case "GetCBValues":
                        cNewService.Type = Enum_Service.GetCBValues;
                        break;
                    case "ConfLogControl":
                        cNewService.Type = Enum_Service.ConfLogControl;
                        break;
                    case "ReportSettings":
                        cNewService.Type = Enum_Service.ReportSettings;
                        break;
                    case "LogSettings":
                        cNewService.Type = Enum_Service.LogSettings;
                        break;
                    case "GSESettings":
                        cNewService.Type = Enum_Service.GSESettings;
                        break;
                    case "SMVSettings":
                        cNewService.Type = Enum_Service.SMVSettings;
                        break;
                    case "GSEDir":
                        cNewService.Type = Enum_Service.GSEDir;
                        break;
                    case "GOOSE":
                        cNewService.Type = Enum_Service.GOOSE;
                        break;
                    case "GSSE":
                        cNewService.Type = Enum_Service.GSSE;
                        break;
                    case "FileHandling":
                        cNewService.Type = Enum_Service.FileHandling;
                        break;
                    case "ConfLNs":
                        cNewService.Type = Enum_Service.ConfLNs;
                        break;
                    default:
                        cNewService.Type = Enum_Service.None;
                        break;
                } 

                // Non-element nodes have a null Attributes collection, so both checks are needed.
                if ((tnFileNode.Attributes != null) && (tnFileNode.Attributes.Count > 0)) // Attribute vorhanden oder Service angeboten
                {
                    cNewService.Attributes = new List<CServiceAttribute>();
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        CServiceAttribute cNewAttr = new CServiceAttribute();
                        cNewAttr.Name = tnAttr.Name;
                        cNewAttr.Value = tnAttr.InnerText;
                        cNewService.Attributes.Add(cNewAttr);
                    }
                }

                cNewServer.SupportedServices.Add(cNewService);
            }
        }
        #endregion

        /// <summary>
        /// Copies the access point's name, description and router or clock flags to the server, and
        /// takes address values from the matching connected access point. It then reads the Server
        /// element: the timeout, the authentication, and each LDevice with its LN0 and LN children.
        /// </summary>
        void Read_AccessPoint(XmlNode tnMainNode, CServer cNewServer)
        {
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                // The access point's desc overwrites any description read from the IED element.
                // Its name is the key for the connected access point lookup below.
                if (tnAttr.Name.ToLower() == "name")
                    cNewServer.AccessPointName = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "desc")
                    cNewServer.Description = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "router")
                    cNewServer.ServerType = tnAttr.InnerText.ToLower() == "true" ? CsclImport.ENUM_SERVER_TYPE.Router : cNewServer.ServerType;
                else if (tnAttr.Name.ToLower() == "clock")
                    cNewServer.ServerType = tnAttr.InnerText.ToLower() == "true" ? CsclImport.ENUM_SERVER_TYPE.Clock : cNewServer.ServerType;
            }

            // Access points are matched to ConnectedAP entries by apName and iedName. Without a
            // match the server keeps no address data, and a warning is recorded.
            CConnectedAP cConnectedAP = _ListOfConnectedAP.Find(x => (x.ApName == cNewServer.AccessPointName) && (x.IedName == cNewServer.Name));
            if (cConnectedAP == null)
                SetNewStatusMsg(cNewServer.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError3"), cNewServer.Name);
            else
            {
                // The whole connected access point object is kept on the server, so
                // Read_GooseBlock can reach its GSE list later.
                cNewServer.AccessPoint = cConnectedAP;

                // For each address kind, the first P entry found is copied into the server
                // property. IP, the three selectors, the AP title, the AE qualifier and the two
                // invoke IDs are taken; other kinds such as subnet, gateway or NSAP are not.
                CPType cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.IP);
                if (cProp != null)
                    cNewServer.SetProperty("ServerIP", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_PSEL);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_PSEL", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_SSEL);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_SSEL", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_TSEL);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_TSEL", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Qualifier);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_AEQualifier", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Title);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_APTitle", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Invoke);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_APInvokeID", cProp.Value);

                cProp = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Invoke);
                if (cProp != null)
                    cNewServer.SetProperty("ISOPara_AEInvokeID", cProp.Value);
            }

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == "Server".ToLower())
                {
                    // Only the timeout attribute of Server is read, and its text is stored
                    // unchanged.
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == "timeout")
                            cNewServer.SetProperty("Timeout", tnAttr.InnerText);
                    }

                    foreach (XmlNode tnServerNode in tnFileNode.ChildNodes)
                    {
                        if (tnServerNode.Name.ToLower() == "authentication")
                        {
                            foreach (XmlAttribute tnAttr in tnServerNode.Attributes)
                            {
                                // Both attributes write the same property, so the one that comes
                                // later wins. Example: none="false" gives 1 and password="false"
                                // gives 0; with none="true" followed by password="true", the
                                // result is 1.
                                if (tnAttr.Name.ToLower() == "none")
                                    cNewServer.SetProperty("Authentication", tnAttr.InnerText.ToLower() == ("false") ? "1" : "0");
                                else if (tnAttr.Name.ToLower() == "password")
                                    cNewServer.SetProperty("Authentication", tnAttr.InnerText.ToLower() == ("true") ? "1" : "0");
                            }
                        }
                        else if (tnServerNode.Name.ToLower() == "LDevice".ToLower())
                        {
                            // The logical device is added under the server before its inst is
                            // read. Name, Text and InstanceName all take the inst value, which
                            // dataset entries later match by ldInst.
                            CLogicalDevice cNewDevice = new CLogicalDevice();
                            cNewDevice.GetMyProperties(_eTarget);
                            ImportedProject.AddElement(cNewServer.ID, cNewDevice);

                            foreach (XmlAttribute tnAttr in tnServerNode.Attributes)
                            {
                                if (tnAttr.Name.ToLower() == "inst")
                                {
                                    cNewDevice.InstanceName = tnAttr.InnerText;     
                                    cNewDevice.Name = tnAttr.InnerText;
                                    cNewDevice.Text = tnAttr.InnerText;
                                }
                            }

                            foreach (XmlNode tnDeviceNodes in tnServerNode.ChildNodes)
                            {
                                // LN0 and LN elements share one reader, which tells them apart
                                // only by the resulting name.
                                if (tnDeviceNodes.Name.ToLower() == "LN0".ToLower())
                                    Read_DeviceNodes(tnDeviceNodes, cNewDevice);
                                else if (tnDeviceNodes.Name.ToLower() == "LN".ToLower())
                                    Read_DeviceNodes(tnDeviceNodes, cNewDevice);
                            }
                        }
                        else if (tnServerNode.Name.ToLower() == "association".ToLower())
                        {
                            //ignore
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a logical node under the device, named prefix plus class plus instance, and
        /// reads its GSEControl, DataSet, ReportControl and DOI children. Example: prefix Q0,
        /// lnClass XCBR and inst 1 give Q0XCBR1; an LN0 with lnClass LLN0 and no inst gives LLN0
        /// with IsLLN0 true.
        /// </summary>
        void Read_DeviceNodes(XmlNode tnMainNode, CLogicalDevice cNewDevice)
        {
            CLogicalNode cNewNode = new CLogicalNode();
            cNewNode.GetMyProperties(_eTarget);
            ImportedProject.AddElement(cNewDevice.ID, cNewNode);

            // Attribute names are compared in lower case, and other attributes are ignored.
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "lnClass".ToLower())
                    cNewNode.Class = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "lnType".ToLower())
                    cNewNode.LNType = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "desc".ToLower())
                    cNewNode.Description = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "inst".ToLower())
                    cNewNode.Instance = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "prefix".ToLower())
                    cNewNode.Prefix = tnAttr.InnerText;
            }
            // Missing parts are null and concatenate as empty text, so an LN without a prefix
            // gives just its class and instance.
            cNewNode.Name = cNewNode.Prefix + cNewNode.Class + cNewNode.Instance;
            cNewNode.Text = cNewNode.Name;
            // Only a node whose name is exactly LLN0 is flagged, so an LN0 given a prefix or
            // instance is not.
            cNewNode.IsLLN0 = cNewNode.Name == "LLN0";

            foreach (XmlNode tnLNDeviceChildNodes in tnMainNode.ChildNodes)
            {
                if (tnLNDeviceChildNodes.Name.ToLower() == "GSEControl".ToLower())
                {
                    // Each logical node gets at most one GOOSE, one DataSets and one Reports
                    // folder: each folder is created on the first matching child and found again
                    // for later ones.
                    CFolderGoose cFolderGoose = (CFolderGoose)ImportedProject.Find(x => (x.IDParent == cNewNode.ID) && (x.GetType() == typeof(CFolderGoose)));
                    if (cFolderGoose == null)
                    {
                        cFolderGoose = new CFolderGoose();
                        cFolderGoose.GetMyProperties(_eTarget);
                        cFolderGoose.IDParent = cNewNode.ID;
                        cFolderGoose.Name = "GOOSE";
                        cFolderGoose.Text = cFolderGoose.Name;
                        ImportedProject.Add(cFolderGoose);
                    }
                    Read_GooseBlock(cNewNode, tnLNDeviceChildNodes, cFolderGoose.ID);
                }
                else if (tnLNDeviceChildNodes.Name.ToLower() == "DataSet".ToLower())
                {
                    CFolderDataSet cFolderDataSet = (CFolderDataSet)ImportedProject.Find(x => (x.IDParent == cNewNode.ID) && (x.GetType() == typeof(CFolderDataSet)));
                    if (cFolderDataSet == null)
                    {
                        cFolderDataSet = new CFolderDataSet();
                        cFolderDataSet.GetMyProperties(_eTarget);
                        cFolderDataSet.IDParent = cNewNode.ID;
                        cFolderDataSet.Name = "DataSets";
                        cFolderDataSet.Text = cFolderDataSet.Name;
                        ImportedProject.Add(cFolderDataSet);
                    }
                    Read_Dataset(cNewNode, tnLNDeviceChildNodes, cFolderDataSet.ID);
                }
                else if (tnLNDeviceChildNodes.Name.ToLower() == "ReportControl".ToLower())
                {
                    CFolderReport cFolderReport = (CFolderReport)ImportedProject.Find(x => (x.IDParent == cNewNode.ID) && (x.GetType() == typeof(CFolderReport)));
                    if (cFolderReport == null)
                    {
                        cFolderReport = new CFolderReport();
                        cFolderReport.GetMyProperties(_eTarget);
                        cFolderReport.IDParent = cNewNode.ID;
                        cFolderReport.Name = "Reports";
                        cFolderReport.Text = cFolderReport.Name;
                        ImportedProject.Add(cFolderReport);
                    }
                    Read_ReportBlock(cNewNode, tnLNDeviceChildNodes, cFolderReport.ID);
                }
                else if (tnLNDeviceChildNodes.Name.ToLower() == "DOI".ToLower())
                    Read_DOI(tnLNDeviceChildNodes, cNewNode);
            }
        }

        /// <summary>
        /// Builds a GOOSE control block from the GSEControl attributes and adds it to the GOOSE
        /// folder when its type is absent or is GOOSE in any case. It copies the block's
        /// identifiers, plus the MAC address, APPID and VLAN values of the matching GSE entry, into
        /// client properties.
        /// </summary>
        void Read_GooseBlock(CLogicalNode cLNParent, XmlNode tnMainNode, System.Guid guiParent)
        {
            CGoose cNewGoose = new CGoose();
            cNewGoose.GetMyProperties(_eTarget);

            // Attribute names are compared in lower case, so datSet, confRev and appID match
            // whatever their case.
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "name")
                    cNewGoose.Name = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "desc")
                    cNewGoose.Description = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "datset")
                    cNewGoose.DataSet = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "confrev")
                    cNewGoose.ConfigRevision = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "type")
                    cNewGoose.Type = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "appid")
                    cNewGoose.AppID = tnAttr.InnerText;
            }

            // A block whose type is set to another value, such as GSSE, is still built and
            // configured but is not added to the project.
            if (!string.IsNullOrEmpty(cNewGoose.Type))
            {
                if (cNewGoose.Type.ToUpper() == "GOOSE")
                    ImportedProject.AddElement(guiParent, cNewGoose);
            }
            else
                ImportedProject.AddElement(guiParent, cNewGoose);

            // Text joins the node name and the block name, for example LLN0.gcb01 for a block
            // gcb01 in LLN0.
            cNewGoose.Text = cLNParent.Name + "." + cNewGoose.Name;

            // The communication parameters come from the access point's GSE entry whose cbName
            // and ldInst match this block. Without a match the last GSE entry read is used.
            CServer cServer = (CServer)ImportedProject.GetParentByType(cNewGoose.ID, typeof(CServer));
            if ((cServer != null) && (cServer.AccessPoint != null))
            {
                CLogicalDevice cGooseDevice = ImportedProject.GetParentByType(cLNParent.ID, typeof(CLogicalDevice)) as CLogicalDevice;
                // When no logical device is found above the node, only cbName is compared.
                cNewGoose.ComParameter = cServer.AccessPoint.ListOfGSE.Find(x => (x.CbName == cNewGoose.Name) && ((cGooseDevice == null) || (x.LdInst == cGooseDevice.InstanceName))) ?? cServer.AccessPoint.GSE;
            }
            // These three properties are set from the GSEControl attributes even when no GSE entry
            // was found; a missing attribute passes null.
            cNewGoose.SetProperty("GooseClientID", cNewGoose.AppID);
            cNewGoose.SetProperty("GooseClientConfigRevision", cNewGoose.ConfigRevision);
            cNewGoose.SetProperty("GooseClientDataSet", cNewGoose.DataSet);
            if (cNewGoose.ComParameter != null)
            {
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.MAC_Address))
                    cNewGoose.SetProperty("GooseClientDestMAC", cNewGoose.ComParameter.AddressList.Find(x => x.Type == CsclImport.Enum_PType.MAC_Address).Value);
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.APPID))
                    cNewGoose.SetProperty("GooseClientAppID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == CsclImport.Enum_PType.APPID).Value);
                // The VLAN flag is switched on when either a VLAN-ID or a VLAN-PRIORITY entry
                // exists. When neither exists, the flag is left as GetMyProperties set it.
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_ID))
                {
                    cNewGoose.SetProperty("GooseClientVLAN", "True");
                    cNewGoose.SetProperty("GooseClientVLANID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == CsclImport.Enum_PType.VLAN_ID).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_PRIORITY))
                {
                    cNewGoose.SetProperty("GooseClientVLAN", "True");
                    cNewGoose.SetProperty("GooseClientVLANPrio", cNewGoose.ComParameter.AddressList.Find(x => x.Type == CsclImport.Enum_PType.VLAN_PRIORITY).Value);
                }

            }
        }

        /// <summary>
        /// Creates a report control block under the Reports folder, reads its attributes and its
        /// TrgOps, OptFields and RptEnabled children, and mirrors the results into client
        /// properties. Boolean fields become true only for the text true in any case. An instance
        /// count still at zero at the end is raised to one.
        /// </summary>
        void Read_ReportBlock(CLogicalNode cLNParent, XmlNode tnMainNode, System.Guid guiParent)
        {
            CReport cNewReport = new CReport();
            cNewReport.GetMyProperties(_eTarget);
            ImportedProject.AddElement(guiParent, cNewReport);
            // These defaults are set before the attribute loop, so they remain when bufTime or
            // confRev is absent: buffer time 0 and configuration revision 1.
            cNewReport.BufferTime = "0";
            cNewReport.ConfigRevision = "1";

            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "name")
                    cNewReport.Name = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "desc")
                    cNewReport.Description = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("datSet").ToLower())
                    cNewReport.DataSet = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("rptID").ToLower())
                    cNewReport.ReportID = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("intgPd").ToLower())
                    cNewReport.IntegrityPeriod = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("confRev").ToLower())
                    cNewReport.ConfigRevision = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == ("buffered").ToLower())
                    cNewReport.Buffered = tnAttr.InnerText.ToUpper() == "TRUE";
                else if (tnAttr.Name.ToLower() == ("bufTime").ToLower())
                    cNewReport.BufferTime = tnAttr.InnerText;
            }

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == ("TrgOps").ToLower())
                {
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        // Each trigger flag is true only for the text true in any case; a missing
                        // attribute keeps the flag's prior value.
                        if (tnAttr.Name.ToLower() == "dchg")
                            cNewReport.TriggerOption.Dchg  = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == "qchg")
                            cNewReport.TriggerOption.Qchg = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == "dupd")
                            cNewReport.TriggerOption.Dupd = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == "period")
                            cNewReport.TriggerOption.IntPeriod = (tnAttr.InnerText.ToLower() == "true");    
                    }
                }
                else if (tnFileNode.Name.ToLower() == ("OptFields").ToLower())
                {
                    // Option field names are compared in lower case, and each flag is set from the
                    // text true in any case.
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == ("seqNum").ToLower())
                            cNewReport.OptFields.SeqNum = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("timeStamp").ToLower())
                            cNewReport.OptFields.TimeStamp = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("dataSet").ToLower())
                            cNewReport.OptFields.DataSet = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("reasonCode").ToLower())
                            cNewReport.OptFields.ReasonCode = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("dataRef").ToLower())
                            cNewReport.OptFields.DataRef = (tnAttr.InnerText.ToLower() == "true"); 
                        else if (tnAttr.Name.ToLower() == ("bufOvfl").ToLower())
                            cNewReport.OptFields.BufOvfl = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("entryID").ToLower())
                            cNewReport.OptFields.EntryID = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("configRef").ToLower())
                            cNewReport.OptFields.ConfigRef = (tnAttr.InnerText.ToLower() == "true");
                        else if (tnAttr.Name.ToLower() == ("segmentation").ToLower())
                            cNewReport.OptFields.Segmentation = (tnAttr.InnerText.ToLower() == "true");
                    }
                }
                else if (tnFileNode.Name.ToLower() == ("RptEnabled").ToLower())
                {
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        // Only max text that CGlobal.IsNumeric judges numeric sets the instance
                        // count; other text leaves it unchanged.
                        if ((tnAttr.Name.ToLower() == ("max").ToLower()) && (CGlobal.IsNumeric(tnAttr.InnerText)))
                            cNewReport.InstanceCount = Convert.ToInt32(tnAttr.InnerText.ToLower());
                    }
                }

                // This block sits inside the child loop, so it runs after each child node and the
                // final pass reflects every child read. A ReportControl with no child nodes never
                // reaches it.
                cNewReport.SetProperty("ReportClientSendOptions_ConfigRev", cNewReport.OptFields.ConfigRef.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_DataReference", cNewReport.OptFields.DataRef.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_DataSetName", cNewReport.OptFields.DataSet.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_ReasonForIncl", cNewReport.OptFields.ReasonCode.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_SeqNum", cNewReport.OptFields.SeqNum.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_TimeStamp", cNewReport.OptFields.TimeStamp.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_EntryID", cNewReport.OptFields.EntryID.ToString());
                cNewReport.SetProperty("ReportClientSendOptions_BufOvfl", cNewReport.OptFields.BufOvfl.ToString());
                cNewReport.SetProperty("ReportClientTrgOptions_Dchg", cNewReport.TriggerOption.Dchg.ToString());
                cNewReport.SetProperty("ReportClientTrgOptions_Qchg", cNewReport.TriggerOption.Qchg.ToString());
                cNewReport.SetProperty("ReportClientTrgOptions_Dupd", cNewReport.TriggerOption.Dupd.ToString());
                cNewReport.SetProperty("ReportClientTrgOptions_IntPrd", cNewReport.TriggerOption.IntPeriod.ToString());
                cNewReport.SetProperty("ReportClientIntegrityPeriod", cNewReport.IntegrityPeriod);
                cNewReport.SetProperty("ReportClientBufferTime", cNewReport.BufferTime);
                cNewReport.SetProperty("ReportClientConfigRevision",cNewReport.ConfigRevision);
                cNewReport.SetProperty("ReportClientDataSet", cNewReport.DataSet);
                cNewReport.SetProperty("ReportClientID", cNewReport.ReportID);
                cNewReport.SetProperty("ReportClientBuffered", cNewReport.Buffered.ToString());
            }
            cNewReport.Text = cNewReport.Name;
            // An instance count of zero, as when no max was read, becomes one.
            if (cNewReport.InstanceCount == 0)
                cNewReport.InstanceCount = 1;
        }

        /// <summary>
        /// Creates a dataset under the DataSets folder and one dataset entry per FCDA child,
        /// storing ldInst, prefix, lnClass, lnInst, doName, daName and fc. GetDSObject later
        /// resolves each entry to an element.
        /// </summary>
        void Read_Dataset(CLogicalNode cLNParent, XmlNode tnMainNode, Guid guiParent)
        {
            CDataSet cNewDataSet = new CDataSet();
            cNewDataSet.GetMyProperties(_eTarget);
            ImportedProject.AddElement(guiParent, cNewDataSet);

            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "name")
                    cNewDataSet.Name = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "desc")
                    cNewDataSet.Description = tnAttr.InnerText;
            }

            // Text mirrors the name read from the attributes, or stays null when the DataSet has
            // no name.
            cNewDataSet.Text = cNewDataSet.Name;

            foreach (XmlNode tnDS in tnMainNode.ChildNodes)
            {
                if (tnDS.Name.ToLower() == ("FCDA").ToLower())
                {
                    CDataSetEntry cNewDSEntry = new CDataSetEntry();
                    cNewDSEntry.GetMyProperties(_eTarget);
                    // Each entry is added before its attributes are read, so it exists in the
                    // project even when the FCDA has none.
                    ImportedProject.AddElement(cNewDataSet.ID, cNewDSEntry);

                    foreach (XmlAttribute tnAttr in tnDS.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == "ldinst")
                            cNewDSEntry.LogicalDeviceInstance = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "prefix")
                            cNewDSEntry.LogicalNodePrefix = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "lnclass")
                            cNewDSEntry.LogicalNodeClass = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "lninst")
                            cNewDSEntry.LogicalNodeInstance = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "doname")
                            cNewDSEntry.DOName = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "daname")
                            cNewDSEntry.DAName = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "fc")
                            cNewDSEntry.FC = tnAttr.InnerText;
                    }
                    // Example: ldInst LD0, no prefix, lnClass MMXU, lnInst 1, fc MX, doName A.phsA
                    // and daName cVal.mag give LD0/MMXU1.MX.A.phsA.cVal.mag. Without daName, the
                    // name ends after the DO path with no trailing dot.
                    cNewDSEntry.Name = cNewDSEntry.LogicalDeviceInstance + "/" + cNewDSEntry.LogicalNodePrefix + cNewDSEntry.LogicalNodeClass + cNewDSEntry.LogicalNodeInstance;
                    cNewDSEntry.Name = cNewDSEntry.Name + "." + cNewDSEntry.FC + "." + cNewDSEntry.DOName + (string.IsNullOrEmpty(cNewDSEntry.DAName) ? "" : "." )+ cNewDSEntry.DAName;
                    cNewDSEntry.Text = cNewDSEntry.Name;
                }
            }
        }

        /// <summary>
        /// Records a DOI as a CDOData linked to the logical node's ID, then records its DAI
        /// children and its SDI children, each SDI with its own children, in the importer's object
        /// data list. The element names DAI and SDI are compared exactly, including case.
        /// </summary>
        void Read_DOI(XmlNode tnMainNode, CLogicalNode cParentNode)
        {
            CDOData cNewDOData = new CDOData(cParentNode.ID);
            _ListOfObjectData.Add(cNewDOData);

            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                // Attribute names are compared in lower case; name, ix and accessControl are kept
                // as raw strings.
                if (tnAttr.Name.ToLower() == "name")
                    cNewDOData.Name = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "ix")
                    cNewDOData.ArrayIx = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "accesscontrol")
                    cNewDOData.AccessControl = tnAttr.InnerText;
            }

            foreach (XmlNode tnDS in tnMainNode.ChildNodes)
            {
                if (tnDS.Name == "DAI")
                   Read_DAI(tnDS, cNewDOData);
                else if (tnDS.Name == "SDI")
                {
                    // An SDI is stored as a CDAData whose parent is the DOI item, and its children
                    // use the SDI item's ID as their parent.
                    CDAData cNewDAData = new CDAData(cNewDOData.ID);
                    _ListOfObjectData.Add(cNewDAData);

                    foreach (XmlAttribute tnAttr in tnDS.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == "name")
                            cNewDAData.Name = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == "ix")
                            cNewDAData.ArrayIx = tnAttr.InnerText;
                    }

                    // Every child element of an SDI is read as a DAI one level deep.
                    foreach(XmlNode tnSubNodes in tnDS.ChildNodes)
                    {
                        // Text and comment nodes under an SDI are skipped.
                        if (tnSubNodes.NodeType == XmlNodeType.Element)
                            Read_DAI(tnSubNodes, cNewDAData);
                    }
                }
            }
        }

        /// <summary>
        /// Records one DAI, or any element under an SDI, as a CDAData under the given parent. It
        /// keeps the name, ix, valKind and sAddr attributes and the text of the first Val child.
        /// </summary>
        void Read_DAI(XmlNode tnMainNode, IObjectData iParent)
        {
            CDAData cNewDAData = new CDAData(iParent.ID);
            _ListOfObjectData.Add(cNewDAData);

            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == "name")
                    cNewDAData.Name = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "ix")
                    cNewDAData.ArrayIx = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "valkind")
                    cNewDAData.Valkind = tnAttr.InnerText;
                else if (tnAttr.Name.ToLower() == "sAddr".ToLower())
                    cNewDAData.Address = tnAttr.InnerText;
            }

            foreach (XmlNode tnValueNode in tnMainNode.ChildNodes)
            {
                if (tnValueNode.Name.ToLower() == "val")
                {
                    cNewDAData.Value = tnValueNode.InnerText;
                    // Only the first Val child is kept; the loop stops there and later Val
                    // children are not read.
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a typed address entry from one P element. The type attribute is matched
        /// case-sensitively against the SCL spellings, and the value is the inner text with double
        /// quotes removed.
        /// </summary>
        CPType GetPType(XmlNode tnMainNode)
        {
            CPType cNewPType = new CPType();
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == ("type").ToLower())   
                {
                    switch (tnAttr.InnerText)
	                {
                        case "IP":
                            cNewPType.Type = Enum_PType.IP;
                            break;
                        case "IP-SUBNET":
                            cNewPType.Type = Enum_PType.IP_SUBNET;
                            break;
                        case "IP-GATEWAY":
                            cNewPType.Type = Enum_PType.IP_GATEWAY;
                            break;
                        case "OSI-NSAP":
                            cNewPType.Type = Enum_PType.OSI_NSAP;
                            break;
                        case "OSI-TSEL":
                            cNewPType.Type = Enum_PType.OSI_TSEL;
                            break;
                        case "OSI-SSEL":
                            cNewPType.Type = Enum_PType.OSI_SSEL;
                            break;
                        case "OSI-PSEL":
                            cNewPType.Type = Enum_PType.OSI_PSEL;
                            break;
                        case "OSI-AP-Title":
                            cNewPType.Type = Enum_PType.OSI_AP_Title;
                            break;
                        case "OSI-AP-Invoke":
                            cNewPType.Type = Enum_PType.OSI_AP_Invoke;
                            break;
                        case "OSI-AE-Qualifier":
                            cNewPType.Type = Enum_PType.OSI_AE_Qualifier;
                            break;
                        case "OSI-AE-Invoke":
                            cNewPType.Type = Enum_PType.OSI_AE_Invoke;
                            break;
                        case "MAC-Address":
                            cNewPType.Type = Enum_PType.MAC_Address;
                            break;
                        case "APPID":
                            cNewPType.Type = Enum_PType.APPID;
                            break;
                        case "VLAN-PRIORITY":
                            cNewPType.Type = Enum_PType.VLAN_PRIORITY;
                            break;
                        case "VLAN-ID":
                            cNewPType.Type = Enum_PType.VLAN_ID;
                            break;
                    }
                }
            }
            // Example: an inner text of 10 wrapped in double quotes becomes 10; text without
            // quotes is kept as it is.
            cNewPType.Value = tnMainNode.InnerText.Replace(@"""", string.Empty);

            return cNewPType;
        }
        /// <summary>
        /// Finds every logical node whose LNType equals this LNodeType's id and clones each DO
        /// child into each of them as a placeholder carrying the DO's name, Type and Transient.
        /// GetReferences later expands each placeholder through its DOType. An LNodeType without an
        /// id adds nothing, and an id that no logical node uses builds the DOs but adds none.
        /// </summary>
        void Read_LNodeType(XmlNode tnMainNode)
        {
            List<CLogicalNode> listOfLN = null;
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == ("id").ToLower())
                {
                    // Logical nodes are taken from the project as it is now, so only nodes created
                    // by IED sections read earlier are found.
                    List<CLogicalNode> listOfFoundLN = ImportedProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList<CLogicalNode>();
                    listOfLN = listOfFoundLN.FindAll(x => x.LNType == tnAttr.InnerText);
                }
                else if (tnAttr.Name.ToLower() == ("desc").ToLower())
                { }
                else if (tnAttr.Name.ToLower() == ("iedType").ToLower())
                { }
                else if (tnAttr.Name.ToLower() == ("lnClass").ToLower())
                { }
            }
            
            if (listOfLN != null)
            {
                foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
                {
                    if (tnFileNode.Name.ToLower() == ("do").ToLower())
                    {
                        CDataObject cDO = new CDataObject();
                        foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                        {
                            if (tnAttr.Name.ToLower() == ("name").ToLower())
                            {
                                cDO.Name = tnAttr.InnerText;
                                cDO.Text = cDO.Name;
                            }
                            else if (tnAttr.Name.ToLower() == ("type").ToLower())
                                cDO.Type = tnAttr.InnerText;
                            else if (tnAttr.Name.ToLower() == ("accessControl").ToLower())
                            { }
                            else if (tnAttr.Name.ToLower() == ("transient").ToLower())
                                cDO.Transient = tnAttr.InnerText;
                        }

                        foreach (CLogicalNode cLN in listOfLN)
                        {
                            // A separate clone per logical node gives each node its own
                            // placeholder with its own ID, which GetObject expands and removes
                            // independently.
                            ImportedProject.AddElement(cLN.ID, (CDataObject)cDO.Clone());
                        }
                    }
                }
            }
        }
        #region --Read DOType--
        /// <summary>
        /// Stores a DOType and its DA and SDO children in the private type lists. The entry joins
        /// the list only once an id attribute is met. DA children get this entry's ID as their
        /// parent, and SDO children are marked as structure objects that point by Type to another
        /// DOType.
        /// </summary>
        void Read_DOType(XmlNode tnMainNode)
        {
            CDataObject cNewDOType = new CDataObject();
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == ("id").ToLower())
                {
                    cNewDOType.Type = tnAttr.InnerText;
                    _ListOfDOType.Add(cNewDOType);
                }
                else if (tnAttr.Name.ToLower() == ("iedType").ToLower())
                { }
                else if (tnAttr.Name.ToLower() == ("cdc").ToLower())
                    cNewDOType.CDC = tnAttr.InnerText;
            }

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                // Child names da and sdo are compared in lower case; other children of DOType are
                // ignored.
                if (tnFileNode.Name.ToLower() == "da")
                {
                    // The DA entry is parented and added to the list before its attributes are
                    // read.
                    CDataAttribute cNewDAType = new CDataAttribute();
                    cNewDAType.IDParent = cNewDOType.ID;
                    _ListOfDAType.Add(cNewDAType);

                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == ("name").ToLower())
                            cNewDAType.Name = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("desc").ToLower())
                            cNewDAType.Description = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("fc").ToLower())
                            cNewDAType.FC = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("dchg").ToLower())
                            cNewDAType.TriggerOption.Dchg = true;
                        else if (tnAttr.Name.ToLower() == ("qchg").ToLower())
                            cNewDAType.TriggerOption.Qchg = true;
                        else if (tnAttr.Name.ToLower() == ("dupd").ToLower())
                            cNewDAType.TriggerOption.Dupd = true;
                        else if (tnAttr.Name.ToLower() == ("sAddr").ToLower())
                            cNewDAType.Address = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("bType").ToLower())
                        {
                            // For an unknown basic type, Check61850Type records an error and sets
                            // the fault flag, and BasicType is then left unset.
                            if (Check61850Type(tnAttr.InnerText))
                                cNewDAType.BasicType = tnAttr.InnerText;
                        }
                        else if (tnAttr.Name.ToLower() == ("type").ToLower())
                            cNewDAType.StructType = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("count").ToLower())
                        {
                            // Example: count="4" sets ArrayCount to 4 and marks the attribute as
                            // an array. Non-numeric text leaves ArrayCount as it was.
                            if (CGlobal.IsNumeric(tnAttr.InnerText))
                                cNewDAType.ArrayCount = Convert.ToInt32(tnAttr.InnerText);
                            if (cNewDAType.ArrayCount > 0)
                                cNewDAType.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                        }
                        else if (tnAttr.Name.ToLower() == ("valKind").ToLower())
                        {
                            if (tnAttr.InnerText.ToLower() == ("set").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Set;
                            else if (tnAttr.InnerText.ToLower() == ("conf").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Conf;
                            else if (tnAttr.InnerText.ToLower() == ("ro").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.RO;
                            else if (tnAttr.InnerText.ToLower() == ("spec").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Spec;
                        }
                    }
                    // Text mirrors Name after all attributes are read, whatever their order.
                    cNewDAType.Text = cNewDAType.Name;

                }
                else if (tnFileNode.Name.ToLower() == "sdo")
                {
                    // The SDO entry is kept in the DOType list with this DOType's ID as its
                    // parent, which is how GetStructAttributes finds it.
                    CDataObject cNewObjDO = new CDataObject();     
                    cNewObjDO.IDParent = cNewDOType.ID;
                    _ListOfDOType.Add(cNewObjDO);
                    cNewObjDO.StructureObject = true;

                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == ("name").ToLower())
                        {
                            cNewObjDO.Name = tnAttr.InnerText;
                            cNewObjDO.Text = cNewObjDO.Name;
                        }
                        else if (tnAttr.Name.ToLower() == ("type").ToLower())
                            cNewObjDO.Type = tnAttr.InnerText;
                    }
                }  
            }
        }
        #endregion
        #region --Read DAType--
        /// <summary>
        /// Stores a DAType as a header entry named after its id, plus one entry per BDA child
        /// parented to the header's ID. Resolution finds the header by name from a StructType, and
        /// GetSubAttributes then collects the BDAs by the header's ID.
        /// </summary>
        void Read_DAType(XmlNode tnMainNode)
        {
            CDataAttribute cNewMainDAType = new CDataAttribute();
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == ("id").ToLower())
                {
                    cNewMainDAType.Name = tnAttr.InnerText;
                    cNewMainDAType.Text = tnAttr.InnerText;
                    _ListOfDAType.Add(cNewMainDAType);
                }
            }

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == ("bda").ToLower())
                {
                    CDataAttribute cNewDAType = new CDataAttribute();
                    cNewDAType.IDParent = cNewMainDAType.ID;
                    _ListOfDAType.Add(cNewDAType);

                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == ("name").ToLower())
                        {
                            cNewDAType.Name = tnAttr.InnerText;
                            cNewDAType.Text = cNewDAType.Name;
                        }
                        else if (tnAttr.Name.ToLower() == ("desc").ToLower())
                            cNewDAType.Description = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("sAddr").ToLower())
                            cNewDAType.Address = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("bType").ToLower())
                        {
                            // BDA basic types go through the same check as DA basic types and
                            // produce the same error for an unknown name.
                            if (Check61850Type(tnAttr.InnerText))
                                cNewDAType.BasicType = tnAttr.InnerText;
                        }
                        else if (tnAttr.Name.ToLower() == ("type").ToLower())
                            cNewDAType.StructType = tnAttr.InnerText;
                        else if (tnAttr.Name.ToLower() == ("count").ToLower())
                        {
                            if (CGlobal.IsNumeric(tnAttr.InnerText)) 
                                cNewDAType.ArrayCount = Convert.ToInt32(tnAttr.InnerText);
                            if (cNewDAType.ArrayCount > 0)
                                cNewDAType.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                        }
                        else if (tnAttr.Name.ToLower() == ("valKind").ToLower())
                        {
                            if (tnAttr.InnerText.ToLower() == ("set").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Set;
                            else if (tnAttr.InnerText.ToLower() == ("conf").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Conf;
                            else if (tnAttr.InnerText.ToLower() == ("ro").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.RO;
                            else if (tnAttr.InnerText.ToLower() == ("spec").ToLower())
                                cNewDAType.ValKind = ENUM_VALKIND.Spec;
                        }
                    }
                    cNewDAType.Text = cNewDAType.Name;
                }
            }
        }
        #endregion
        #region --Read EnumType--
        /// <summary>
        /// Stores an EnumType with its EnumVal entries in document order, each with its text as
        /// Name and its ord as Value. The type joins the enum list only when it has an id.
        /// </summary>
        void Read_EnumType(XmlNode tnMainNode)
        {
            CEnumType cNewEnum = new CEnumType();
            foreach (XmlAttribute tnAttr in tnMainNode.Attributes)
            {
                if (tnAttr.Name.ToLower() == ("id").ToLower())
                {
                    cNewEnum.Name = tnAttr.InnerText;
                    _ListOfEnums.Add(cNewEnum);
                }
            }

            foreach (XmlNode tnFileNode in tnMainNode.ChildNodes)
            {
                if (tnFileNode.Name.ToLower() == ("EnumVal").ToLower())
                {
                    CEnumEntry cEnumEntry = new CEnumEntry();
                    cEnumEntry.Name = tnFileNode.InnerText;
                    foreach (XmlAttribute tnAttr in tnFileNode.Attributes)
                    {
                        if (tnAttr.Name.ToLower() == ("ord").ToLower())
                            cEnumEntry.Value = Convert.ToInt32(tnAttr.InnerText);
                    }
                    cNewEnum.Enums.Add(cEnumEntry);
                }
            }
        }
        #endregion
        #endregion
        #region --Common--
        /// <summary>
        /// Adds one message with the given severity and element ID to MessageList, filling
        /// placeholders ###1 to ###3 of the localized text. Example: the text Type ###1 missing
        /// with X gives Type X missing. Placeholders without an argument become empty text through
        /// the default arguments.
        /// </summary>
        public void SetNewStatusMsg(System.Guid ID, uiStatusBox.ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "", string xReplaceText3 = "")
        {
            uiStatusBox.stcMsgListEntry stcNew = new uiStatusBox.stcMsgListEntry();
            stcNew.eType = eType;
            stcNew.ID = ID;

            stcNew.sMessage = sMessage;
            stcNew.sMessage = stcNew.sMessage.Replace("###1", xReplaceText1);
            stcNew.sMessage = stcNew.sMessage.Replace("###2", xReplaceText2);
            stcNew.sMessage = stcNew.sMessage.Replace("###3", xReplaceText3);
            stcNew.tnNode = null;

            MessageList.Add(stcNew);
        }

        /// <summary>
        /// Accepts a fixed list of basic type names compared without regard to case, so int32 and
        /// INT32 are both accepted. Any other name records an error naming it, sets the fault flag
        /// and returns false.
        /// </summary>
        bool Check61850Type(string sType)
        {
            switch (sType.ToUpper())
            {
                case "BOOLEAN":
                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128":
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U":
                case "FLOAT32":
                case "FLOAT64":
                case "ENUM":
                case "DBPOS":
                case "TCMD":
                case "QUALITY":
                case "TIMESTAMP":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING255":
                case "VISSTRING129":
                case "OCTET64":
                case "STRUCT":
                case "ENTRYTIME":
                case "UNICODE255":
                case "OBJREF":
                case "CURRENCY":
                case "PHYCOMADDR":
                case "TRGOPS":
                case "OPTFLDS":
                case "SVOPTFLDS":
                case "CHECK":
                    return true;
                default:
                    SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCL_ImportError_DataType"), sType);
                    _xSystemFault = true;
                    return false;
            }
        }
        #endregion
        #endregion
    }
}
