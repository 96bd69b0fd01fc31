/*
 * Reads an IEC 61850 SCL XML file into a C61850Project tree of servers, logical devices, logical
 * nodes, functional-constraint folders, data objects and attributes, and records problems as
 * status messages instead of throwing. Each public import method loads the file, picks edition E1
 * or E2 from the SCL version attribute and walks the top-level children in document order.
 * Communication fills a list of connected access points, IED builds the server tree, and
 * DataTypeTemplates attaches DO placeholders to logical nodes and fills flat DO, DA and enum
 * template lists. GetReferences then expands each placeholder into per-FC copies and links
 * data-set entries to tree elements. Lookups only see what was read earlier, so links form when
 * Communication precedes IED and IED precedes DataTypeTemplates in the file.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.Engine;
using uiStatusBox = _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Linq;

namespace _61850ConfiguratorV3.IEC61850.SCL.Client
{
    /// <summary>
    /// Holds per-import state in private lists and public properties, so one instance is filled by
    /// an import call and then read by the caller. ImportedProject and SCLFile are replaced at the
    /// start of each import method. Within this class the warning and fault flags are only ever set
    /// to true.
    /// </summary>
    internal class CsclImport : ISCLImport
    {
        /// <summary>
        /// Set by ValidationHandler on any schema event. When it is true at the end of an import,
        /// one summary warning is appended to MessageList.
        /// </summary>
        private bool _ValidationWarnings = false;
        private List<CDeviceDataNode> _ListOfDeviceData = new List<CDeviceDataNode>();
        /// <summary>
        /// Connected access points from the Communication section, each tagged with its apName and
        /// iedName. Read_AccessPoint looks here for the entry matching the server's access point
        /// name and IED name, so this list is still empty if the IED section comes before
        /// Communication in the file.
        /// </summary>
        private List<CConnectedAP> _ListOfConnectedAP = new List<CConnectedAP>();
        private List<CSubnetwork> _ListOfSubnetwork = new List<CSubnetwork>();
        /// <summary>
        /// Instance values from DOI, SDI and DAI elements, stored flat and linked to their parent
        /// by the ID passed to each CDOData or CDAData constructor.
        /// </summary>
        private List<IObjectData> _ListOfObjectData = new List<IObjectData>();
        /// <summary>
        /// Flat template list built from DataTypeTemplates. DOType headers keep the IDParent they
        /// were constructed with and hold the DOType id in Type. SDO entries get the owning
        /// DOType's ID as IDParent. GetObject and GetStructAttributes tell the two kinds apart by
        /// testing IDParent against Guid.Empty.
        /// </summary>
        private List<CDataObject> _ListOfDOType = new List<CDataObject>();
        /// <summary>
        /// Flat template list that mixes the DA children of DOTypes, DAType headers (Name holds the
        /// DAType id) and their BDA children. Parents and children are linked through IDParent, and
        /// struct types are looked up here by Name.
        /// </summary>
        private List<CDataAttribute> _ListOfDAType = new List<CDataAttribute>();
        /// <summary>
        /// Enum types whose Name holds the EnumType id. When a struct-typed attribute is resolved
        /// this list is checked before the DAType list, so an enum and a DAType sharing an id
        /// resolve to the enum.
        /// </summary>
        private List<CEnumType> _ListOfEnums = new List<CEnumType>();
        /// <summary>
        /// Passed to every GetMyProperties call so that created elements get the property set for
        /// the chosen target. Each import method overwrites it.
        /// </summary>
        private CGlobal.ENUM_61850_TARGET _eTarget = CGlobal.ENUM_61850_TARGET.Client;

        /// <summary>
        /// The project tree being built. Every import method assigns a new instance, so a project
        /// the caller got from an earlier import is not touched by later ones.
        /// </summary>
        public C61850Project ImportedProject {get; set;}
        /// <summary>
        /// Messages gathered during import. Import and ImportServer replace the list.
        /// ImportServerOverview appends to whatever list is already there.
        /// </summary>
        public List<uiStatusBox.stcMsgListEntry> MessageList {get; set;}
        /// <summary>
        /// "E1" or "E2". It is set from the SCL root before any section is read, and later steps
        /// branch on it.
        /// </summary>
        public string Edition { get; set; }
        /// <summary>
        /// Filled by Read_Header. The object is created once in the constructor, so fields that a
        /// file does not set keep values from an earlier read.
        /// </summary>
        public CHeader Header { get; set; }
        /// <summary>
        /// Fault flag returned by every import method. GetObject, GetDSObject and Check61850Type
        /// set it when a type or reference cannot be resolved.
        /// </summary>
        public bool _xSystemFault { get; set; }
        /// <summary>
        /// Parsed DOM of the last loaded file. It is created with a null XmlResolver so loading
        /// does not fetch external resources such as a referenced DTD.
        /// </summary>
        public System.Xml.XmlDocument SCLFile { get; set; }

        /// <summary>
        /// Creates MessageList and Header at construction so that SetNewStatusMsg and Read_Header
        /// work on a new instance. The import methods recreate MessageList in most paths but never
        /// Header.
        /// </summary>
        public CsclImport()
        {
            MessageList = new List<uiStatusBox.stcMsgListEntry>();
            Header = new CHeader();
        }

        /// <summary>
        /// Performs a full import: loads the file, detects the edition, validates against the
        /// embedded schemas, reads every top-level section and resolves references through
        /// GetReferences. It returns false when the file does not exist or cannot be loaded.
        /// Otherwise it returns _xSystemFault, so true means at least one error was recorded and
        /// the project may be incomplete. SetStatus may be null because it only receives progress
        /// text.
        /// </summary>
        public bool Import(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus)
        {
            // Sets the thread's culture to de-DE, and the change lasts beyond this call.
            // Convert.ToInt32 on attribute text and the ToUpper/ToLower name comparisons in this
            // class then run under that culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");

            _eTarget = eTarget;
            
            // Fresh containers, so templates and access points from an earlier import on this
            // instance do not take part in the type and name lookups of this one.
            ImportedProject = new C61850Project();
            _ListOfDeviceData = new List<CDeviceDataNode>();
            _ListOfConnectedAP = new List<CConnectedAP>();
            _ListOfSubnetwork = new List<CSubnetwork>();
            _ListOfDOType = new List<CDataObject>();
            _ListOfDAType = new List<CDataAttribute>();
            _ListOfEnums = new List<CEnumType>();
            MessageList = new List<uiStatusBox.stcMsgListEntry>();

            this.SCLFile = new System.Xml.XmlDocument();
            this.SCLFile.XmlResolver = null;
            try
            {
                // A missing file returns false without any message. A load failure such as
                // malformed XML is shown in a message box and also returns false.
                if (File.Exists(sPath))
                {
                    SCLFile.Load(sPath);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception text is appended to the localized prefix and shown in a blocking
                // message box. Nothing is added to MessageList on this path.
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + ex.Message, CLanguageModel.GetText("sMsg_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            // Only a root element named SCL, in any letter case, is processed. Other
            // document-level nodes such as the XML declaration or comments are passed over.
            foreach (System.Xml.XmlNode tnMainNode in this.SCLFile.ChildNodes)
            {
                if (tnMainNode.Name.ToUpper() == "SCL")
                {
                    // Edition defaults to E1. It becomes E2 only when the root has a version
                    // attribute whose value is exactly "2007", with the attribute name matched in
                    // any case. The value chooses the schema set in ValidateXml and the default GI
                    // trigger in Read_ReportBlock.
                    this.Edition = "E1";
                    foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
                    {
                        if (xmlAttr.Name.ToUpper() == "VERSION" && xmlAttr.InnerText == "2007")
                        {
                            this.Edition = "E2";
                        }
                    }

                    // Validation reads the file again by path once Edition is known. Its findings
                    // only add messages and do not stop the import, so a file that fails the
                    // schema is still read.
                    ValidateXml(sPath);

                    // Children are handled in document order, and later sections depend on earlier
                    // ones. IED needs the connected access points from Communication, and the
                    // LNodeType part of DataTypeTemplates needs the logical nodes created by IED.
                    // Element names are matched case-sensitively here, unlike most other name
                    // checks in this class.
                    foreach (System.Xml.XmlNode tnChildNode in tnMainNode.ChildNodes)
                    {
                        switch (tnChildNode.Name)
                        {
                            case "Header":
                                Read_Header(tnChildNode);
                                break;
                            case "Communication":
                                if (SetStatus != null)
                                {
                                    SetStatus("Read object: Communication");
                                }
                                Read_Communication(tnChildNode);
                                break;
                            case "IED":
                                if (SetStatus != null)
                                {
                                    SetStatus("Read object: IED");
                                }
                                Read_IED(tnChildNode);
                                break;
                            case "DataTypeTemplates":
                                Read_DataTypeTemplates(tnChildNode, SetStatus);
                                break;
                        }
                    }
                }
            }

            // Runs after every section is read. Expanding data objects needs both the logical-node
            // placeholders and the complete DOType, DAType and EnumType lists, and data-set
            // entries can point at elements read anywhere in the file.
            GetReferences(SetStatus);

            // The individual validation messages are already in MessageList. These two checks add
            // one summary line each.
            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }
            return _xSystemFault;
        }

        /// <summary>
        /// Runs the same steps as Import, with two differences. No schema validation is run, and
        /// IED elements go through the overload that builds access points, devices and nodes only
        /// for servers whose name appears in ListOfServer. After references are resolved, each
        /// report checks its properties against the finished project. The return value means the
        /// same as in Import.
        /// </summary>
        public bool ImportServer(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus, System.Collections.Generic.List<_61850ConfiguratorV3.IEC61850.Class.CServer> ListOfServer)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");
            _eTarget = eTarget;

            ImportedProject = new C61850Project();
            _ListOfDeviceData = new List<CDeviceDataNode>();
            _ListOfConnectedAP = new List<CConnectedAP>();
            _ListOfSubnetwork = new List<CSubnetwork>();
            _ListOfDOType = new List<CDataObject>();
            _ListOfDAType = new List<CDataAttribute>();
            _ListOfEnums = new List<CEnumType>();
            MessageList = new List<uiStatusBox.stcMsgListEntry>();

            this.SCLFile = new System.Xml.XmlDocument();
            this.SCLFile.XmlResolver = null;
            try
            {
                if (File.Exists(sPath))
                {
                    SCLFile.Load(sPath);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + ex.Message, CLanguageModel.GetText("sMsg_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            foreach (System.Xml.XmlNode tnMainNode in this.SCLFile.ChildNodes)
            {
                if (tnMainNode.Name.ToUpper() == "SCL")
                {
                    this.Edition = "E1";
                    foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
                    {
                        if (xmlAttr.Name.ToUpper() == "VERSION" && xmlAttr.InnerText == "2007")
                        {
                            this.Edition = "E2";
                        }
                    }

                    foreach (System.Xml.XmlNode tnChildNode in tnMainNode.ChildNodes)
                    {
                        switch (tnChildNode.Name)
                        {
                            case "Header":
                                Read_Header(tnChildNode);
                                break;
                            case "Communication":
                                if (SetStatus != null)
                                {
                                    SetStatus("Read object: Communication");
                                }
                                Read_Communication(tnChildNode);
                                break;
                            case "IED":
                                if (SetStatus != null)
                                {
                                    SetStatus("Read object: IED");
                                }

                                // ListOfServer must not be null here, because the overload calls
                                // Exists on it. An IED whose name is not in the list has its
                                // header attributes parsed but is never added to the project.
                                Read_IED(tnChildNode, ListOfServer);

                                break;
                            case "DataTypeTemplates":
                                 Read_DataTypeTemplates(tnChildNode, SetStatus);
                                break;
                        }
                    }
                }
            }

            GetReferences(SetStatus);
            // Reports are checked only after GetReferences, when data sets, their resolved entries
            // and the expanded data objects are all in the project.
            List<CReport> ListOfReport = ImportedProject.GetElementsByType(typeof(CReport)).Cast<CReport>().ToList();
            foreach (CReport cRep in ListOfReport)
            {
                cRep.CheckReportPropertiesForDisable(ImportedProject);
            }

            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }

            return _xSystemFault;
        }

        /// <summary>
        /// Builds a light project with one CServer per IED that carries only the IED's own
        /// attributes, skipping Communication, access points and templates. The template and
        /// access-point lists are not reset here, since this path never reads them.
        /// </summary>
        public bool ImportServerOverview(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");
            _eTarget = eTarget;

            ImportedProject = new C61850Project();
            
            this.SCLFile = new System.Xml.XmlDocument();
            this.SCLFile.XmlResolver = null;
            try
            {
                if (File.Exists(sPath))
                {
                    SCLFile.Load(sPath);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + ex.Message, CLanguageModel.GetText("sMsg_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            string sOldServerEdition = CGlobal.sServerEdition;   //Restore old server edition => LastFound import of other server edition!
            foreach (System.Xml.XmlNode tnMainNode in this.SCLFile.ChildNodes)
            {
                if (tnMainNode.Name.ToUpper() == "SCL")
                {
                    this.Edition = "E1";
                    foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
                    {
                        if (xmlAttr.Name.ToUpper() == "VERSION" && xmlAttr.InnerText == "2007")
                        {
                            this.Edition = "E2";
                        }
                    }
                    // Set before the IED elements are read so that code reached while building the
                    // servers can see this file's edition. The value saved above is written back
                    // at the end.
                    CGlobal.sServerEdition = this.Edition; 

                    ValidateXml(sPath);

                    foreach (System.Xml.XmlNode tnChildNode in tnMainNode.ChildNodes)
                    {
                        // Only IED elements are read on this path. Header, Communication and
                        // DataTypeTemplates are ignored and no references are resolved.
                        if (tnChildNode.Name == "IED")
                        {
                            Read_IEDOverview(tnChildNode);
                        }
                    }
                }
            }

            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }
            CGlobal.sServerEdition = sOldServerEdition;
            return _xSystemFault;
        }

        /// <summary>
        /// Validates the file against ten embedded XSD resources. The E1 set is used when Edition
        /// is "E1", and any other value selects the E2 set. Problems found while reading a schema
        /// and problems in the document both go to ValidationHandler, so they show up as the same
        /// kind of message.
        /// </summary>
        private void ValidateXml(string sPath)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();

            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            List<XmlSchema> ListOfSchemas = new List<XmlSchema>();
            if (Edition == "E1")
            {
                // Each schema is read from the executing assembly's manifest resources by its full
                // resource name. If the namespace or resource folder is renamed, these names
                // change with it and GetManifestResourceStream finds nothing.
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseSimpleTypes.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseTypes.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Communication.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Coordinates.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_DataTypeTemplates.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Enums.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_IED.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Maintenance.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Substation.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
            }
            else
            {
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseSimpleTypes.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseTypes.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Communication.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Coordinates.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));                
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_DataTypeTemplates.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Enums.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_IED.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Maintenance.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
                ListOfSchemas.Add(XmlSchema.Read(thisExe.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Substation.xsd"), new System.Xml.Schema.ValidationEventHandler(ValidationHandler)));
            }

            foreach (XmlSchema ListSCL in ListOfSchemas)
            {
                schemas.Add(ListSCL);
            }

            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.ValidationType = System.Xml.ValidationType.Schema;
            xmlSettings.ValidationFlags |=System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
            xmlSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationHandler);

            // The document is read again from disk instead of being taken from SCLFile. DTDs are
            // parsed, but the null resolver keeps external DTD files from being fetched.
            // SetLineInfo keeps line and column data so that messages can point at the exact
            // position.
            XmlReaderSettings loadSettings = new XmlReaderSettings();
            loadSettings.DtdProcessing = DtdProcessing.Parse;
            loadSettings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(sPath, loadSettings))
            {
                XDocument doc = XDocument.Load(xmlReader, LoadOptions.SetLineInfo);
                // With a handler supplied, schema errors and warnings are passed to
                // ValidationHandler instead of being thrown, so validation runs through the whole
                // document.
                doc.Validate(schemas, ValidationHandler);
            }
        }

        /// <summary>
        /// Turns each validation event into a warning entry whose placeholders receive the line,
        /// the column, and the message followed by up to 200 characters of the element's XML.
        /// Events are logged as warnings even when they are schema errors, and every event sets
        /// _ValidationWarnings.
        /// </summary>
        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            string sText = string.Empty;
            uiStatusBox.ENUM_MSG_TYPE eMsgType = uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING;
                    
            _ValidationWarnings = true;

            // The sender is an XContainer when the event comes from XDocument.Validate. Other
            // senders, such as events raised while reading the schemas, get no XML excerpt.
            if (sender is System.Xml.Linq.XContainer)
            {
                sText = ((System.Xml.Linq.XContainer)sender).ToString();
                // Example: a 350-character element is cut to its first 200 characters and followed
                // by a new line and ". . .". A 120-character element is shown whole.
                sText = sText.Substring(0, Math.Min(200, sText.Length));
                if (((System.Xml.Linq.XContainer)sender).ToString().Length > 200)
                {
                    sText = sText + "\n. . .";
                }
            }

            // Line and position come from the line info kept by LoadOptions.SetLineInfo when the
            // document was loaded.
            SetNewStatusMsg(Guid.Empty, eMsgType, CLanguageModel.GetText("sMsg_SCLValidation"), args.Exception.LineNumber.ToString(), args.Exception.LinePosition.ToString(), args.Message + "   " + sText);
        }

        /// <summary>
        /// Makes two passes over the project. First each placeholder data object left by
        /// Read_LNodeType is expanded into typed copies, then each data-set entry is linked to the
        /// element it names. The DO list is a snapshot taken with ToList, so the clones made during
        /// expansion are not visited and are not expanded again.
        /// </summary>
        private void GetReferences(Action<string> SetStatus)
        {
            List<CDataObject> ListOfDO = ImportedProject.GetElementsByType(typeof(CDataObject)).Cast<CDataObject>().ToList();
            foreach(CDataObject cDO in ListOfDO)
            {
                GetObject(cDO, SetStatus);
            }
                
            // Data-set entries are resolved second because their targets are the per-FC objects
            // and attributes produced by the first pass.
            List<CDataSetEntry> ListOfDSEntry = ImportedProject.GetElementsByType(typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList();
            foreach (CDataSetEntry cDSEntry in ListOfDSEntry)
            {
                GetDSObject(cDSEntry);
            }
        }

        /// <summary>
        /// Resolves one FCDA entry by walking down the tree: server, logical device named ldInst,
        /// logical node named prefix+lnClass+lnInst, FC node named fc, the doName path, then the
        /// daName path. Example: ldInst "LD0", lnClass "MMXU", lnInst "1", fc "MX", doName "A.phsA"
        /// and daName "cVal.mag.f" look up LD0, MMXU1, MX, A, phsA, cVal, mag and f in that order.
        /// A missing step logs an error, sets the fault flag and leaves ReferenceElement unset.
        /// </summary>
        private void GetDSObject(CDataSetEntry cDSEntry)
        {
            IBaseElement iServer = ImportedProject.GetParentByType(cDSEntry.ID, typeof(CServer));
            // Router and clock servers are not in the project, so their ID is taken from the
            // owning logical device instead.
            Guid guidServer = (iServer != null) ? iServer.ID : ImportedProject.GetParentByType(cDSEntry.ID, typeof(CLogicalDevice)).IDParent;
            // The device is searched only under the server that owns the data set, so an FCDA
            // whose ldInst names a device of another IED does not resolve.
            IBaseElement iDevice = ImportedProject.Find(x => x.IDParent == guidServer && x.Name == cDSEntry.LogicalDeviceInstance);
            if (iDevice != null)
            {
                // The logical node is matched by its composed name, built the same way
                // Read_DeviceNodes builds node names.
                IBaseElement iLogicalNode = ImportedProject.Find(x => x.IDParent == iDevice.ID && x.Name == cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance);
                if (iLogicalNode != null)
                {
                    // An FC node exists only if GetAttributes or GetStructAttributes created one
                    // with that name under this logical node while expanding its data objects.
                    IBaseElement iFC = ImportedProject.Find(x => x.IDParent == iLogicalNode.ID && x.Name == cDSEntry.FC);
                    if (iFC != null)
                    {
                        // doName may be a dotted path through SDOs, such as "A.phsA", and is
                        // resolved segment by segment below the FC node.
                        IBaseElement iRefObject = GetDSElement(iFC.ID, cDSEntry.DOName);
                        if (iRefObject != null)
                        {
                            // Without daName the entry refers to the whole data object copy under
                            // the FC node. With daName, the attribute path is walked down from
                            // that object.
                            if (string.IsNullOrEmpty(cDSEntry.DAName))
                            {
                                cDSEntry.ReferenceElement = iRefObject;
                            }
                            else
                            {
                                // daName is walked from the resolved data object, so "cVal.mag.f"
                                // goes down three levels of attributes.
                                IBaseElement iRefObject2 = GetDSElement(iRefObject.ID, cDSEntry.DAName);
                                if (iRefObject2 != null)
                                {
                                    cDSEntry.ReferenceElement = iRefObject2;
                                }
                                else
                                {
                                    // Each failure branch logs the same error text filled with the
                                    // entry's Text, for example "LD0/MMXU1.MX.A.phsA". The message
                                    // therefore shows the whole address that could not be
                                    // resolved.
                                    SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                                    _xSystemFault = true;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                            _xSystemFault = true;
                            return;
                        }
                    }
                    else
                    {
                        SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                        _xSystemFault = true;
                        return;
                    }
                }
                else
                {
                    SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                    _xSystemFault = true;
                    return;
                }
            }
            else
            {
                SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                _xSystemFault = true;
                return;
            }
        }

        /// <summary>
        /// Walks a dot-separated path of names downward from guidParent. Each segment is matched
        /// against the children of the element found for the previous segment. It returns the last
        /// match, or null as soon as a segment has no match. Example: "A.phsA" under an MX node
        /// finds A, then phsA below A. A path without dots is matched whole in one step.
        /// </summary>
        private IBaseElement GetDSElement(Guid guidParent, string sPath)
        {
            IBaseElement iBaseElement = null;
            // A null path is treated as empty so that Split cannot fail. It then takes the
            // single-segment branch.
            string[] sSplit = (sPath ?? string.Empty).Split('.');

            if (sSplit.Length == 1)
            {
                iBaseElement = ImportedProject.Find(x => x.IDParent == guidParent && x.Name == sPath);
            }
            else
            {
                foreach (string sItem in sSplit)
                {
                    // Each segment is looked up only among the children of the previous match, so
                    // an unknown segment at any depth ends the walk with null.
                    iBaseElement = ImportedProject.Find(x => x.IDParent == guidParent && x.Name == sItem);
                    if (iBaseElement != null)
                    {
                        guidParent = iBaseElement.ID;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return iBaseElement;
        }

        private string GetPath(Guid ID, string sSeperator, Type tParentType)
        {
            string sText = "";

            IBaseElement iElem = ImportedProject.Find(x => x.ID == ID);
            if (iElem != null && iElem.GetType() != tParentType)
            {
                sText = iElem.Name;
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cDA = iElem as CDataAttribute;
                    if (cDA.ArrayIx != -1)
                    {
                        sText = "";
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sText = "";
                }

                IBaseElement iParent = ImportedProject.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sTemp = GetPath(iParent.ID, sSeperator, tParentType);
                    sText = sTemp + ((string.IsNullOrEmpty(sTemp) || string.IsNullOrEmpty(sText)) ? "" : sSeperator) + sText;
                }
            }

            return sText;
        }

        /// <summary>
        /// Expands one placeholder DO. It finds the DOType header whose id equals the DO's Type and
        /// copies its CDC, transient and structure flags onto the placeholder. GetAttributes then
        /// creates one copy per functional constraint, and the placeholder is removed. If no DOType
        /// matches, an error is logged, the fault flag is set and the placeholder stays under its
        /// logical node.
        /// </summary>
        private void GetObject(CDataObject cDO, Action<string> SetStatus)
        {
            if (SetStatus != null)
            {
                SetStatus("Read object: " + cDO.Name);
            }
            // The IDParent == Guid.Empty test limits the search to DOType headers. SDO templates
            // also fill Type, but they carry their DOType's ID as parent.
            CDataObject cDOTypeDesc = _ListOfDOType.Find(x => x.Type == cDO.Type && x.IDParent == Guid.Empty);
            if (cDOTypeDesc != null)
            {
                // These values are copied before GetAttributes because the per-FC copies are
                // clones of this object and inherit them.
                cDO.CDC = cDOTypeDesc.CDC;
                cDO.Transient = cDOTypeDesc.Transient;
                cDO.StructureObject = cDOTypeDesc.StructureObject;

                GetAttributes(cDOTypeDesc.ID, cDO);

                // GetAttributes and GetStructAttributes find the logical node from this object's
                // ID through GetParentByType, which is why the removal comes after them.
                ImportedProject.Remove(cDO);
            }
            else
            {
                // The message names the missing DOType id. The remaining data objects are still
                // expanded.
                SetNewStatusMsg(cDO.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError1"), cDO.Type);
                _xSystemFault = true;
            }
        }

        /// <summary>
        /// Groups the DA templates of one DOType by FC. For each FC it makes sure the logical node
        /// has an FC node of that name, adds a clone of the DO under it, and clones that FC's
        /// attributes below the clone. Struct-typed attributes are filled from an enum or a DAType,
        /// and arrays get one child per element. Example: a DOType with stVal and q (FC ST) and
        /// ctlModel (FC CF) yields one DO copy under ST holding stVal and q, and another under CF
        /// holding ctlModel.
        /// </summary>
        private void GetAttributes(Guid guidSearchParent, CDataObject cParentDO)
        {
            // Only the direct DA templates of this DOType are taken. SDO templates live in
            // _ListOfDOType and are handled by GetStructAttributes.
            List<CDataAttribute> ListOfDA = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);
            List<CSortFC> ListOfFC = new List<CSortFC>();

            foreach (CDataAttribute cAttr in ListOfDA)
            {
                // Buckets keep the order in which each FC is first seen. The attribute that opens
                // a bucket is passed to its constructor, and later attributes with the same FC are
                // appended to its list.
                CSortFC cFC = ListOfFC.Find(x => x.FC == cAttr.FC);
                if (cFC == null)
                {
                    ListOfFC.Add(new CSortFC(cAttr.FC, cAttr));
                }
                else
                {
                    cFC.ListOfAttributes.Add(cAttr);
                }
            }
            foreach (CSortFC cFC in ListOfFC)
            {
                //Create function constraint
                IBaseElement iParent = ImportedProject.GetParentByType(cParentDO.ID, typeof(CLogicalNode));
                // FC nodes are shared by all data objects of a logical node. An FC node created by
                // an earlier DO is reused, so the node holds one folder per constraint rather than
                // one per DO.
                CFunctionConstraint cNewFC = ImportedProject.Find(x => x.Name == cFC.FC && x.IDParent == iParent.ID && x.GetType() == typeof(CFunctionConstraint)) as CFunctionConstraint;
                if(cNewFC == null)
                {
                    cNewFC = new CFunctionConstraint();
                    // GetMyProperties runs with the target before the name is set, so the new FC
                    // node gets the property set for that target.
                    cNewFC.GetMyProperties(_eTarget);
                    cNewFC.Name = cFC.FC;
                    cNewFC.Text = cFC.FC;
                    cNewFC.IDParent = iParent.ID;
                    ImportedProject.Add(cNewFC);
                }

                // Add sub do
                CDataObject cNewDO = (CDataObject)cParentDO.Clone();
                cNewDO.GetMyProperties(_eTarget);
                ImportedProject.Add(cNewDO);
                cNewDO.IDParent = cNewFC.ID;

                //Add sub attributes
                foreach(CDataAttribute cAttr in cFC.ListOfAttributes)
                {
                    // Attributes are cloned from the templates, so the template list stays
                    // unchanged and can serve every DO of the same type.
                    CDataAttribute cNewDA = (CDataAttribute)cAttr.Clone();
                    cNewDA.GetMyProperties(_eTarget);
                    cNewDA.IDParent = cNewDO.ID;
                    cNewDA.SetText_Client(ImportedProject);
                    ImportedProject.Add(cNewDA);

                    // A non-empty StructType means the attribute's content comes from an EnumType
                    // or a DAType. Otherwise the attribute is a basic type that only needs array
                    // expansion.
                    if (!string.IsNullOrEmpty(cNewDA.StructType))
                    {
                        // For struct arrays, each element is a fresh clone of the template with
                        // Text "[ix]" and ArrayIx set, added below the array attribute. Each
                        // element gets its own copy of the struct's members. Example: count="3"
                        // gives elements [0], [1] and [2], each holding the members of the DAType.
                        if (cNewDA.ArrayCount > 0)
                        {
                            for (int ix = 0; ix < cNewDA.ArrayCount; ix++)
                            {
                                CDataAttribute cNewArrayDA = (CDataAttribute)cAttr.Clone();
                                cNewArrayDA.GetMyProperties(_eTarget);
                                cNewArrayDA.IDParent = cNewDA.ID;
                                cNewArrayDA.Text = "[" + ix.ToString() + "]";
                                cNewArrayDA.ArrayIx = ix;
                                cNewArrayDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                                cNewArrayDA.SetText_Client(ImportedProject);
                                ImportedProject.Add(cNewArrayDA);

                                // The enum is tried before the DAType. If neither is found, a
                                // warning rather than an error is logged and the element stays
                                // without members, so a missing struct type does not set the fault
                                // flag.
                                CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewArrayDA.StructType);
                                CDataAttribute cSubDA = _ListOfDAType.Find(x => x.Name == cNewArrayDA.StructType);
                                if (cEnum != null)
                                {
                                    cNewArrayDA.EnumType = cEnum;
                                }
                                else if (cSubDA != null)
                                {
                                    // Members are cloned under each element separately, so a count
                                    // of 3 copies the DAType's members three times.
                                    GetSubAttributes(cSubDA.ID, cNewArrayDA);
                                }
                                else
                                {
                                    // The warning is attached to the array attribute rather than
                                    // the element and names the missing type.
                                    SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                                }
                            }

                        }
                        else
                        {
                            //Sub attirbute loadin method

                            CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                            CDataAttribute cSubDA = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                            // Resolution works as for array elements: enum first, then DAType
                            // members through GetSubAttributes, otherwise a warning naming the
                            // missing type.
                            if (cEnum != null)
                            {
                                cNewDA.EnumType = cEnum;
                            }
                            else if (cSubDA != null)
                            {
                                GetSubAttributes(cSubDA.ID, cNewDA);
                            }
                            else
                            {
                                SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                            }
                        }
                    }
                    else
                    {
                        // Elements of basic-type arrays are named by their index ("0", "1", …), so
                        // GetDSElement can match them as path segments. Struct array elements
                        // above keep the template's name and differ only in Text and ArrayIx.
                        if (cNewDA.ArrayCount > 0)
                        {
                            for (int ix = 0; ix < cNewDA.ArrayCount; ix++)
                            {
                                CDataAttribute cNewArrayDA = (CDataAttribute)cAttr.Clone();
                                cNewArrayDA.GetMyProperties(_eTarget);
                                cNewArrayDA.IDParent = cNewDA.ID;
                                cNewArrayDA.Text = "[" + ix.ToString() + "]";
                                cNewArrayDA.Name = ix.ToString();
                                cNewArrayDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                                cNewArrayDA.ArrayIx = ix;
                                cNewArrayDA.SetText_Client(ImportedProject);
                                ImportedProject.Add(cNewArrayDA);
                            }

                        }
                    }
                }
            }

            // SDOs are handled after all plain attributes, using the same DOType id that GetObject
            // found.
            GetStructAttributes(guidSearchParent, cParentDO);
        }

        /// <summary>
        /// Copies the members of a DAType, its BDA templates, under a parent element, and recurses
        /// into members that are themselves DATypes so the tree mirrors the full nesting. When the
        /// parent is a CDataAttribute, members inherit its FC and ArrayIx. Every level below an
        /// FC-grouped attribute or an array element therefore keeps the FC and the element index.
        /// </summary>
        private void GetSubAttributes(Guid guidSearchParent, IBaseElement iParentObject)
        {
            // Takes the BDA templates whose parent is the DAType header given by guidSearchParent.
            List<CDataAttribute> ListOfDA = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);

            foreach (CDataAttribute cAttr in ListOfDA)
            {
                // Add sub attributes
                CDataAttribute cNewDA = (CDataAttribute)cAttr.Clone();
                cNewDA.GetMyProperties(_eTarget);
                cNewDA.IDParent = iParentObject.ID;
                if (iParentObject.GetType() == typeof(CDataAttribute))
                {
                    // BDA templates carry no FC, because Read_DAType never reads an fc attribute,
                    // so the FC is copied from the parent.
                    cNewDA.FC = ((CDataAttribute)iParentObject).FC;
                }
                cNewDA.SetText_Client(ImportedProject);
                if (iParentObject.GetType() == typeof(CDataAttribute))
                {
                    // When the parent is an array element, this ties the member to that element's
                    // index.
                    cNewDA.ArrayIx = ((CDataAttribute)iParentObject).ArrayIx;
                }
                ImportedProject.Add(cNewDA);

                if (!string.IsNullOrEmpty(cNewDA.StructType))
                {
                    CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                    CDataAttribute cSubDA = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                    if (cEnum != null)
                    {
                        cNewDA.EnumType = cEnum;
                    }
                    else if (cSubDA != null)
                    {
                        GetSubAttributes(cSubDA.ID, cNewDA);
                    }
                    else
                    {
                        SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SDOs of a DOType. For each SDO it looks up the SDO's own DOType and groups
        /// that type's attributes by FC. Under each FC node of the logical node it places or reuses
        /// a DO copy named like the parent DO. It then adds a CDataAttribute marked IsCDC and named
        /// after the SDO, and clones the attributes below it. Example: DO "A" with SDO "phsA" whose
        /// type has cVal (FC MX) yields MX / A / phsA / cVal.
        /// </summary>
        private void GetStructAttributes(Guid guidSearchParent, CDataObject cParentDO)
        {
            // These are the SDO templates of the DOType being expanded. An empty list means there
            // is nothing to do.
            List<CDataObject> ListOfStructDO = _ListOfDOType.FindAll(x => x.IDParent == guidSearchParent);

            if (ListOfStructDO.Count > 0)
            {
                foreach(CDataObject cStructDO in ListOfStructDO)
                {
                    //Search Type description
                    CDataObject cDOTypeDesc = _ListOfDOType.Find(x => x.Type == cStructDO.Type && x.IDParent == Guid.Empty);
                    // When the SDO's type has no attributes of its own, the else branch below
                    // recurses into that type's SDOs with the same parent DO, so those nested SDOs
                    // attach directly to the parent DO. SDOs of a type that does have attributes
                    // are not descended into.
                    if (cDOTypeDesc != null)
                    {
                        // The SDO's own attributes are grouped by FC, as in GetAttributes.
                        List<CDataAttribute> ListOfDA = _ListOfDAType.FindAll(x => x.IDParent == cDOTypeDesc.ID);
                        List<CSortFC> ListOfFC = new List<CSortFC>();

                        foreach (CDataAttribute cAttr in ListOfDA)
                        {
                            CSortFC cFC = ListOfFC.Find(x => x.FC == cAttr.FC);
                            if (cFC == null)
                            {
                                ListOfFC.Add(new CSortFC(cAttr.FC, cAttr));
                            }
                            else
                            {
                                cFC.ListOfAttributes.Add(cAttr);
                            }
                        }

                        //Add Attributes to LN structure
                        if (ListOfFC.Count > 0)
                        {
                            foreach (CSortFC cFC in ListOfFC)
                            {
                                //Create function constraint
                                IBaseElement iParentLN = ImportedProject.GetParentByType(cParentDO.ID, typeof(CLogicalNode));
                                // FC nodes are shared under the logical node by name, as in
                                // GetAttributes.
                                CFunctionConstraint cNewFC = ImportedProject.Find(x => x.Name == cFC.FC && x.IDParent == iParentLN.ID && x.GetType() == typeof(CFunctionConstraint)) as CFunctionConstraint;
                                if(cNewFC == null)
                                {
                                    cNewFC = new CFunctionConstraint();
                                    cNewFC.GetMyProperties(_eTarget);
                                    cNewFC.Name = cFC.FC;
                                    cNewFC.Text = cFC.FC;
                                    cNewFC.IDParent = iParentLN.ID;
                                    ImportedProject.Add(cNewFC);
                                }

                                //create objekt folder
                                IBaseElement iParentObj = ImportedProject.Find(x => x.IDParent == cNewFC.ID && x.Name == cParentDO.Name);
                                // The DO copy under the FC node is matched by name. The copy
                                // GetAttributes already made for the same FC is therefore reused,
                                // and the SDO ends up next to the plain attributes of that DO.
                                if (iParentObj == null)
                                {
                                    CDataObject cNewDO = (CDataObject)cParentDO.Clone();
                                    cNewDO.GetMyProperties(_eTarget);
                                    cNewDO.IDParent = cNewFC.ID;
                                    ImportedProject.Add(cNewDO);
                                    iParentObj = cNewDO;
                                }

                                //create struct object
                                CDataAttribute cStructDA = new CDataAttribute();
                                cStructDA.GetMyProperties(_eTarget);
                                cStructDA.IsCDC = true;
                                cStructDA.Name = cStructDO.Name;
                                cStructDA.Text = cStructDA.Name;
                                cStructDA.SetText_Client(ImportedProject);
                                ImportedProject.AddElement(iParentObj.ID, cStructDA);

                                //add struct atttributes
                                foreach (CDataAttribute cAttr in cFC.ListOfAttributes)
                                {
                                    CDataAttribute cNewDA = (CDataAttribute)cAttr.Clone();
                                    cNewDA.IDParent = cStructDA.ID;
                                    cNewDA.SetText_Client(ImportedProject);
                                    ImportedProject.Add(cNewDA);
                                    cNewDA.GetMyProperties(_eTarget);

                                    // Struct types are resolved in the same order as for plain
                                    // attributes: enum, then DAType, then a warning.
                                    if (!string.IsNullOrEmpty(cNewDA.StructType))
                                    {
                                        CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                                        CDataAttribute cSubDA = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                                        if (cEnum != null)
                                        {
                                            cNewDA.EnumType = cEnum;
                                        }
                                        else if (cSubDA != null)
                                        {
                                            GetSubAttributes(cSubDA.ID, cNewDA);
                                        }
                                        else
                                        {
                                            SetNewStatusMsg(cNewDA.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //Recursive Method
                            GetStructAttributes(cDOTypeDesc.ID, cParentDO);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the Header attributes into Header, matching names in any case. nameStructure
        /// becomes FuncName only when its text is FuncName in any case, and any other value gives
        /// IEDName. Unlisted attributes are ignored.
        /// </summary>
        private void Read_Header(System.Xml.XmlNode tnMainNode)
        {           
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "id")
                {
                    this.Header.ID = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "version")
                {
                    this.Header.Version = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "revision")
                {
                    this.Header.Revision = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "toolID".ToLower())
                {
                    this.Header.ToolID = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "nameStructure".ToLower())
                {
                    this.Header.NameStrcture = (xmlAttr.InnerText.ToLower() == "FuncName".ToLower()) ? Enum_NameStrcture.FuncName : Enum_NameStrcture.IEDName;
                }
            }
        }
        
        /// <summary>
        /// Reads every SubNetwork with its name, type, Text, BitRate and ConnectedAP children. Each
        /// ConnectedAP keeps its Address P entries, one CGSE per GSE element (ldInst, cbName,
        /// MinTime, MaxTime and address Ps) and its PhysConn Ps. All access points go into one flat
        /// list and are later matched only by apName and iedName, so the subnetwork they came from
        /// plays no part in the match.
        /// </summary>
        private void Read_Communication(System.Xml.XmlNode tnMainNode)
        {
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "SubNetwork".ToLower())
                {
                    CSubnetwork cSubnetwork = new CSubnetwork();
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "name")
                        {
                            cSubnetwork.Name = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "type")
                        {
                            cSubnetwork.Type = xmlAttr.InnerText;
                        }
                    }

                    foreach (System.Xml.XmlNode tnSubNode2 in tnSubNode.ChildNodes)
                    {
                        if (tnSubNode2.Name.ToLower() == "Text".ToLower())
                        {
                            cSubnetwork.Text = tnSubNode2.InnerText;
                        }
                        else if (tnSubNode2.Name.ToLower() == "BitRate".ToLower())
                        {
                            foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode2.Attributes)
                            {
                                if (xmlAttr.Name.ToLower() == "unit")
                                {
                                    cSubnetwork.Bitrate.Unit = xmlAttr.InnerText;
                                }
                                else if (xmlAttr.Name.ToLower() == "multiplier")
                                {
                                    cSubnetwork.Bitrate.Multiplier = xmlAttr.InnerText;
                                }
                            }
                            // BitRate's inner text is the number, and unit and multiplier come
                            // from its attributes. All three are kept as text.
                            cSubnetwork.Bitrate.Value = tnSubNode2.InnerText;
                        }
                        else if (tnSubNode2.Name.ToLower() == "ConnectedAP".ToLower())
                        {
                            // apName and iedName are the keys Read_AccessPoint later uses to
                            // attach this entry to a server.
                            CConnectedAP cNewConAP = new CConnectedAP();
                            foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode2.Attributes)
                            {
                                if (xmlAttr.Name.ToLower() == "apName".ToLower())
                                {
                                    cNewConAP.ApName = xmlAttr.InnerText;
                                }
                                else if (xmlAttr.Name.ToLower() == "iedName".ToLower())
                                {
                                    cNewConAP.IedName = xmlAttr.InnerText;
                                }
                            }
                            foreach (System.Xml.XmlNode tnSubNode3 in tnSubNode2.ChildNodes)
                            {
                                if (tnSubNode3.Name.ToLower() == "Address".ToLower())
                                {
                                    foreach (System.Xml.XmlNode tnSubNode4 in tnSubNode3.ChildNodes)
                                    {
                                        if (tnSubNode4.Name.ToLower() == "P".ToLower())
                                        {
                                            // Only P children are read. GetPType maps their type
                                            // attribute and turns APPID values into decimal text.
                                            cNewConAP.AddressList.Add(GetPType(tnSubNode4));
                                        }
                                    }
                                }
                                else if (tnSubNode3.Name.ToLower() == "GSE".ToLower())
                                {
                                    // Each GSE entry is identified by ldInst and cbName, and
                                    // Read_GooseBlock matches GOOSE control blocks on these two
                                    // values.
                                    CGSE cNewGse = new CGSE();
                                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode3.Attributes)
                                    {
                                        if (xmlAttr.Name.ToLower() == "ldInst".ToLower())
                                        {
                                            cNewGse.DeviceName = xmlAttr.InnerText;
                                        }
                                        else if (xmlAttr.Name.ToLower() == "cbName".ToLower())
                                        {
                                            cNewGse.RCBName = xmlAttr.InnerText;
                                        }
                                    }
                                    foreach (System.Xml.XmlNode tnSubNode4 in tnSubNode3.ChildNodes)
                                    {
                                        if (tnSubNode4.Name.ToLower() == "MinTime".ToLower())
                                        {
                                            cNewGse.MinTime = tnSubNode4.InnerText;
                                        }
                                        else if (tnSubNode4.Name.ToLower() == "MaxTime".ToLower())
                                        {
                                            cNewGse.MaxTime = tnSubNode4.InnerText;
                                        }
                                        else if (tnSubNode4.Name.ToLower() == "Address".ToLower())
                                        {
                                            foreach (System.Xml.XmlNode tnSubNode5 in tnSubNode4.ChildNodes)
                                            {
                                                if (tnSubNode5.Name.ToLower() == "P".ToLower())
                                                {
                                                    cNewGse.AddressList.Add(GetPType(tnSubNode5));
                                                }
                                            }
                                        }
                                        
                                    }
                                    cNewConAP.GSEList.Add(cNewGse);
                                }
                                else if (tnSubNode3.Name.ToLower() == "PhysConn".ToLower())
                                {
                                    foreach (System.Xml.XmlNode tnSubNode4 in tnSubNode3.ChildNodes)
                                    {
                                        if (tnSubNode4.Name.ToLower() == "P".ToLower())
                                        {
                                            cNewConAP.PhysConn.AddressList.Add(GetPType(tnSubNode4));
                                        }
                                    }
                                }
                            }
                            this._ListOfConnectedAP.Add(cNewConAP);
                        }
                    }
                    this._ListOfSubnetwork.Add(cSubnetwork);
                }
            }
        }
        
        /// <summary>
        /// Builds a CServer from an IED element but does not add it to the project.
        /// Read_AccessPoint adds it at the root when its access point is neither a router nor a
        /// clock. Services are read into the server, then each AccessPoint in document order.
        /// </summary>
        private void Read_IED(System.Xml.XmlNode tnMainNode)
        {
            CServer cNewServer = new CServer();
            cNewServer.GetMyProperties(_eTarget);
            string sEdition = string.Empty;
            string sRevision = string.Empty;

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                switch (xmlAttr.Name.ToLower())
                {
                    case "name":
                        cNewServer.Name = xmlAttr.InnerText;
                        // The name property is made unique among the root elements of
                        // CGlobal.cClientProject. The name passes through CheckELREVIAKeyWords,
                        // spaces become underscores, and 1, 2, ... is appended while the result is
                        // taken. For example, if "IED_A" is taken the result is "IED_A1", then
                        // "IED_A2". Servers of the project being imported are not part of this
                        // check.
                        CProperty cElreviaNameProp = cNewServer.GetPropertyByName("ServerELREVIAName");
                        if (cElreviaNameProp != null)
                        {
                            List<IBaseElement> Servers = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                            cElreviaNameProp.Value.Value =  CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_");
                            int ix = 1;
                            while (Servers.Find(x => x.GetPropertyByName("ServerELREVIAName").Value.Value == cElreviaNameProp.Value.Value)!=null)
                            {
                                cElreviaNameProp.Value.Value =  CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_") + (ix++).ToString();
                            }
                        }
                        break;
                    case "desc":
                        cNewServer.Description = xmlAttr.InnerText;
                        break;
                    case "type":
                        cNewServer.SetProperty("TypeName", xmlAttr.InnerText);
                        break;
                    case "manufacturer":
                        cNewServer.SetProperty("Manufacterer", xmlAttr.InnerText);
                        break;
                    case "configversion":
                        cNewServer.SetProperty("ConfigVersion", xmlAttr.InnerText);
                        break;
                    case "originalsclversion":
                        sEdition = xmlAttr.InnerText;
                        break;
                    case "originalsclrevision":
                        sRevision = xmlAttr.InnerText;
                        break;
                }
            }

            // True only when originalSclVersion is exactly "2007" and originalSclRevision is
            // exactly "B". Read_ReportBlock copies this value onto every report of the server.
            cNewServer.ReportInstancesAlways = (sEdition == "2007" && sRevision == "B");
            // Text is taken from Name after all attributes are read, so it shows the IED name
            // whatever the attribute order.
            cNewServer.Text = cNewServer.Name;
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // Child names are compared ignoring case. An IED with several access points passes
                // the same server object through Read_AccessPoint once for each of them.
                if (tnSubNode.Name.ToLower() == "services")
                {
                    Read_Service(tnSubNode, cNewServer);
                }
                else if (tnSubNode.Name.ToLower() == "accesspoint")
                {
                    Read_AccessPoint(tnSubNode, cNewServer);
                }
            }
        }

        /// <summary>
        /// Overview variant of Read_IED. The server is added to the project root at once, and only
        /// the IED's own attributes are read. Services and AccessPoint children are ignored, so no
        /// devices, nodes, communication or report data are attached.
        /// </summary>
        private void Read_IEDOverview(System.Xml.XmlNode tnMainNode)
        {
            CServer cNewServer = new CServer();
            cNewServer.GetMyProperties(_eTarget);
            // The server is added here, unlike in Read_IED, because no access point is read on
            // this path to do it.
            ImportedProject.AddElement(Guid.Empty, cNewServer);
            string sEdition = string.Empty;
            string sRevision = string.Empty;

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                switch (xmlAttr.Name.ToLower())
                {
                    case "name":
                        cNewServer.Name = xmlAttr.InnerText;
                        CProperty cElreviaNameProp = cNewServer.GetPropertyByName("ServerELREVIAName");
                        if (cElreviaNameProp != null)
                        {
                            List<IBaseElement> Servers = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                            cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_") ;
                            int ix = 1;
                            while (Servers.Find(x => x.GetPropertyByName("ServerELREVIAName").Value.Value == cElreviaNameProp.Value.Value) != null)
                            {
                                cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_") + (ix++).ToString();
                            }
                        }
                        break;
                    case "desc":
                        cNewServer.Description = xmlAttr.InnerText;
                        break;
                    case "type":
                        cNewServer.SetProperty("TypeName", xmlAttr.InnerText);
                        break;
                    case "manufacturer":
                        cNewServer.SetProperty("Manufacterer", xmlAttr.InnerText);
                        break;
                    case "configversion":
                        cNewServer.SetProperty("ConfigVersion", xmlAttr.InnerText);
                        break;
                    case "originalsclversion":
                        sEdition = xmlAttr.InnerText;
                        break;
                    case "originalsclrevision":
                        sRevision = xmlAttr.InnerText;
                        break;
                }
            }

            cNewServer.ReportInstancesAlways = (sEdition == "2007" && sRevision == "B");
            cNewServer.Text = cNewServer.Name;
        }

        /// <summary>
        /// Handles attributes exactly as Read_IED does. Children are read only when ListOfServer
        /// holds a server with the same Name, compared case-sensitively. The name compared is the
        /// IED name from the file, not the unique name computed for the project.
        /// </summary>
        private void Read_IED(System.Xml.XmlNode tnMainNode, List<_61850ConfiguratorV3.IEC61850.Class.CServer> ListOfServer)
        {
            CServer cNewServer = new CServer();
            cNewServer.GetMyProperties(_eTarget);
            string sEdition = string.Empty;
            string sRevision = string.Empty;

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                switch (xmlAttr.Name.ToLower())
                {
                    case "name":
                        cNewServer.Name = xmlAttr.InnerText;
                        CProperty cElreviaNameProp = cNewServer.GetPropertyByName("ServerELREVIAName");
                        if (cElreviaNameProp != null)
                        {
                            List<IBaseElement> Servers = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                            cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_");
                            int ix = 1;
                            while (Servers.Find(x => x.GetPropertyByName("ServerELREVIAName").Value.Value == cElreviaNameProp.Value.Value) != null)
                            {
                                cElreviaNameProp.Value.Value = CGlobal.CheckELREVIAKeyWords(cNewServer.Name).Replace(" ", "_") + (ix++).ToString();
                            }
                        }
                        break;
                    case "desc":
                        cNewServer.Description = xmlAttr.InnerText;
                        break;
                    case "type":
                        cNewServer.SetProperty("TypeName", xmlAttr.InnerText);
                        break;
                    case "manufacturer":
                        cNewServer.SetProperty("Manufacterer", xmlAttr.InnerText);
                        break;
                    case "configversion":
                        cNewServer.SetProperty("ConfigVersion", xmlAttr.InnerText);
                        break;
                    case "originalsclversion":
                        sEdition = xmlAttr.InnerText;
                        break;
                    case "originalsclrevision":
                        sRevision = xmlAttr.InnerText;
                        break;
                }
            }

            cNewServer.ReportInstancesAlways = (sEdition == "2007" && sRevision == "B");
            cNewServer.Text = cNewServer.Name;

            

            if (ListOfServer.Exists(x => x.Name == cNewServer.Name))
            {
                foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
                {
                    if (tnSubNode.Name.ToLower() == "services")
                    {
                        Read_Service(tnSubNode, cNewServer);
                    }
                    else if (tnSubNode.Name.ToLower() == "accesspoint")
                    {
                        Read_AccessPoint(tnSubNode, cNewServer);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches each template by element name, ignoring case. LNodeType attaches DO
        /// placeholders to existing logical nodes immediately. DOType, DAType and EnumType only
        /// fill the template lists that GetReferences uses later, so their order within this
        /// section does not matter.
        /// </summary>
        private void Read_DataTypeTemplates(System.Xml.XmlNode tnMainNode, Action<string> SetStatus)
        {
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (SetStatus != null)
                {
                    // Text and comment nodes have null Attributes and produce no status text.
                    // Elements without an id attribute report an empty id.
                    if (tnSubNode.Attributes != null)
                    {
                        string sObjID = string.Empty;
                        foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                        {
                            if (xmlAttr.Name.ToLower() == "id")
                            {
                                sObjID = xmlAttr.InnerText;
                                break;
                            }
                        }
                        SetStatus("Read object: " + tnSubNode.Name + ": "+ sObjID);
                    }
                }

                if (tnSubNode.Name.ToLower() == "LNodeType".ToLower())
                {
                   Read_LNodeType(tnSubNode);
                }
                else if (tnSubNode.Name.ToLower() == "DOType".ToLower())
                {
                   Read_DOType(tnSubNode);
                }
                else if (tnSubNode.Name.ToLower() == "DAType".ToLower())
                {
                   Read_DAType(tnSubNode);
                }
                else if (tnSubNode.Name.ToLower() == "EnumType".ToLower())
                {
                    Read_EnumType(tnSubNode);
                }
            }
        }

        /// <summary>
        /// Turns each child of Services into a CService. The type comes from the element name,
        /// matched case-sensitively, with unknown names becoming None. All attributes are copied as
        /// name/value pairs, and the service is added to the server's SupportedServices.
        /// ReportSettings also sets one server flag per attribute, true when the value is "dyn" in
        /// any case. DynDataSet turns on dynamic data-set support and takes max and maxAttributes
        /// as limits when they are numeric.
        /// </summary>
        private void Read_Service(System.Xml.XmlNode tnMainNode, CServer cNewServer)
        {
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // A new service object is created per child node, whether or not its name is
                // known.
                CService cNewService = new CService();
                //Convert type des elements
                switch (tnSubNode.Name)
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
                        foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                        {
                            if (xmlAttr.Name.ToLower() == "datset")
                            {
                                // Any value other than dyn, such as Fix or Conf, gives false.
                                cNewServer.ReportSettingDataSetDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                            else if (xmlAttr.Name.ToLower() == "rptid")
                            {
                                cNewServer.ReportSettingRptIDDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                            else if (xmlAttr.Name.ToLower() == "optfields")
                            {
                                cNewServer.ReportSettingOptFieldsDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                            else if (xmlAttr.Name.ToLower() == "buftime")
                            {
                                cNewServer.ReportSettingBufTimeDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                            else if (xmlAttr.Name.ToLower() == "trgops")
                            {
                                cNewServer.ReportSettingTrgOpsDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                            else if (xmlAttr.Name.ToLower() == "intgpd")
                            {
                                cNewServer.ReportSettingIntgPdDyn = (xmlAttr.InnerText.ToLower() == "dyn");
                            }
                        }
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

                // Attributes keeps its constructed value when the element has none. Non-element
                // children such as comments have null Attributes, skip this block, and are still
                // added as a None service.
                if (tnSubNode.Attributes != null)
                {
                    if (tnSubNode.Attributes.Count > 0)
                    {
                        cNewService.Attributes = new List<CServiceAttribute>();
                        foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                        {
                            CServiceAttribute cNewServerA = new CServiceAttribute();
                            cNewServerA.Name = xmlAttr.Name;
                            cNewServerA.Value = xmlAttr.InnerText;
                            cNewService.Attributes.Add(cNewServerA);
                        }
                    }
                }

                if (cNewService.Type == Enum_Service.DynDataSet)
                {
                    // Dynamic data-set support is switched on even when the element carries no
                    // limits.
                    cNewServer.DynDSSupport = true;
                    foreach (CServiceAttribute sA in cNewService.Attributes)
                    {
                        if (sA.Name.ToLower() == "max")
                        {
                            // Non-numeric max or maxAttributes text is ignored, leaving the
                            // server's limit unchanged.
                            if (CGlobal.IsNumeric(sA.Value))
                            {
                                cNewServer.DynDSMaxDS = Convert.ToInt32(sA.Value);
                            }
                        }
                        else if (sA.Name.ToLower() == "maxattributes")
                        {
                            if (CGlobal.IsNumeric(sA.Value))
                            {
                                cNewServer.DynDSMaxDSEntry = Convert.ToInt32(sA.Value);
                            }
                        }
                    }
                }

                cNewServer.SupportedServices.Add(cNewService);
            }
        }

        /// <summary>
        /// Reads one AccessPoint of an IED: its name and description, plus router or clock flags
        /// that decide the server type. Default servers are added at the project root here. Router
        /// and clock servers are not added, but their logical devices are still created with the
        /// server's ID as parent. Address parameters come from the matching connected access point,
        /// and the Server child creates logical devices with their LN0 and LN nodes.
        /// </summary>
        private void Read_AccessPoint(System.Xml.XmlNode tnMainNode, CServer cNewServer)
        {
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewServer.AccessPointName = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "desc")
                {
                    cNewServer.Description = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "router")
                {
                    // router="true" or clock="true" switches the type, and any other value keeps
                    // the current type. When both are true, the attribute that comes later in the
                    // element wins.
                    cNewServer.ServerType = (xmlAttr.InnerText.ToLower() == "true") ? ENUM_SERVER_TYPE.Router : cNewServer.ServerType;
                }
                else if (xmlAttr.Name.ToLower() == "clock")
                {
                    cNewServer.ServerType = (xmlAttr.InnerText.ToLower() == "true") ? ENUM_SERVER_TYPE.Clock : cNewServer.ServerType;
                }
            }

            if (cNewServer.ServerType == ENUM_SERVER_TYPE.Default)
            {
                // The server is added before the devices below, so GetParentByType from the
                // reports and GOOSE blocks read later can reach it.
                ImportedProject.AddElement(Guid.Empty, cNewServer);
            }

            // This relies on the Communication section having been read already. When no
            // ConnectedAP matches both names, a warning is logged and the server keeps its default
            // address properties.
            CConnectedAP cConnectedAP = _ListOfConnectedAP.Find(x => x.ApName == cNewServer.AccessPointName && x.IedName == cNewServer.Name);
            if (cConnectedAP == null)
            {
                SetNewStatusMsg(cNewServer.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError3"), cNewServer.Name);
            }
            else
            {
                cNewServer.AccessPoint = cConnectedAP;

                //IP
                CPType cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.IP);
                if (cAdress != null)
                {
                    // Values are stored as text, exactly as GetPType produced them.
                    cNewServer.SetProperty("ServerIP", cAdress.Value);
                }

                //OSI-PSEL
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_PSEL);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_PSEL", cAdress.Value);
                }
                //OSI-SSEL
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_SSEL);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_SSEL", cAdress.Value);
                }
                //OSI-TSEL
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_TSEL);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_TSEL", cAdress.Value);
                }
                //OSI-AE_Qualifier
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Qualifier);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_AEQualifier", cAdress.Value);
                }
                //OSI-AP_Title
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Title);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_APTitle", cAdress.Value);
                }
                //OSI-AP_Invoke
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Invoke);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_APInvokeID", cAdress.Value);
                }
                //OSI-AE_Invoke
                cAdress = cConnectedAP.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Invoke);
                if (cAdress != null)
                {
                    cNewServer.SetProperty("ISOPara_AEInvokeID", cAdress.Value);
                }
            }

            

            // Only Server children are read, and other children of AccessPoint are ignored.
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "Server".ToLower())
                {
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "timeout")
                        {
                            // timeout is stored as text in the Timeout property without
                            // conversion.
                            cNewServer.SetProperty("Timeout", xmlAttr.InnerText);
                        }
                    }

                    foreach (System.Xml.XmlNode tnSubNode2 in tnSubNode.ChildNodes)
                    {
                        if (tnSubNode2.Name.ToLower() == "authentication")
                        {
                            foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode2.Attributes)
                            {
                                if (xmlAttr.Name.ToLower() == "none")
                                {
                                    // Authentication becomes "1" when none="false" or
                                    // password="true", and "0" otherwise. When both attributes are
                                    // present, the later one in the element decides.
                                    cNewServer.SetProperty("Authentication", (xmlAttr.InnerText.ToLower() == "false") ? "1" : "0");
                                }
                                else if (xmlAttr.Name.ToLower() == "password")
                                {
                                    cNewServer.SetProperty("Authentication", (xmlAttr.InnerText.ToLower() == "true") ? "1" : "0");
                                }
                            }
                        }
                        else if (tnSubNode2.Name.ToLower() == "LDevice".ToLower())
                        {
                            // Each LDevice becomes a CLogicalDevice named after its inst, which is
                            // how GetDSObject finds devices by ldInst.
                            CLogicalDevice cLDevice = new CLogicalDevice();
                            cLDevice.GetMyProperties(_eTarget);
                            // The device is added before its inst attribute is read. Name,
                            // InstanceName and Text keep their defaults if inst is missing.
                            ImportedProject.AddElement(cNewServer.ID, cLDevice);
                            foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode2.Attributes)
                            {
                                if (xmlAttr.Name.ToLower() == "inst")
                                {
                                  cLDevice.InstanceName = xmlAttr.InnerText;
                                  cLDevice.Name = xmlAttr.InnerText;
                                  cLDevice.Text = xmlAttr.InnerText;
                                }                               
                            }

                            foreach (System.Xml.XmlNode tnSubNode3 in tnSubNode2.ChildNodes)
                            {
                                // LN0 and LN take the same path. Read_DeviceNodes recognises LLN0
                                // by its composed name.
                                if (tnSubNode3.Name.ToLower() == "LN0".ToLower())
                                {
                                    Read_DeviceNodes(tnSubNode3,cLDevice);
                                }
                                else if (tnSubNode3.Name.ToLower() == "LN".ToLower())
                                {
                                    Read_DeviceNodes(tnSubNode3, cLDevice);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a logical node under the device and names it prefix+lnClass+inst. For the node
        /// named LLN0 it also makes sure DataSets, GOOSE and Reports folders exist. Control blocks
        /// and data sets are read only into those folders, so DataSet, GSEControl and ReportControl
        /// elements in other logical nodes are skipped. DOI elements are read for every node.
        /// </summary>
        private void Read_DeviceNodes(System.Xml.XmlNode tnMainNode, CLogicalDevice cNewDevice)
        {
            CLogicalNode cNewNode = new CLogicalNode();

            cNewNode.GetMyProperties(_eTarget);
            // The node is added under the device before any attribute is read, so it already has
            // an ID for the folders and DOI records created below.
            ImportedProject.AddElement(cNewDevice.ID, cNewNode);

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "lnClass".ToLower())
                {
                    cNewNode.Class = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "lnType".ToLower())
                {
                    cNewNode.LNType = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "desc".ToLower())
                {
                    cNewNode.Description = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "inst".ToLower())
                {
                    cNewNode.Instance = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "prefix".ToLower())
                {
                    cNewNode.Prefix = xmlAttr.InnerText;
                }
            }

            // Example: prefix "", lnClass "LLN0" and inst "" give "LLN0", which sets IsLLN0.
            // Prefix "Q0", lnClass "XCBR" and inst "1" give "Q0XCBR1". GetDSObject matches FCDA
            // entries against this composed name.
            cNewNode.Name = cNewNode.Prefix + cNewNode.Class + cNewNode.Instance;
            cNewNode.Text = cNewNode.Name;
            // The comparison is case-sensitive and uses the composed name, so an LN0 with a prefix
            // or an instance is not treated as LLN0.
            cNewNode.IsLLN0 = (cNewNode.Name == "LLN0");
            CFolderGoose cGooseFolder = null;
            CFolderDataSet cDataSetFolder = null;
            CFolderReport cReportFolder = null;

            if (cNewNode.IsLLN0)
            {
                // Each folder is reused if the node already has one of that type, and otherwise
                // created with a fixed name.
                cDataSetFolder = ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderDataSet)) as CFolderDataSet;
                if (cDataSetFolder == null)
                {
                    cDataSetFolder = new CFolderDataSet();
                    cDataSetFolder.GetMyProperties(_eTarget);
                    cDataSetFolder.IDParent = cNewNode.ID;
                    cDataSetFolder.Name = "DataSets";
                    cDataSetFolder.Text = cDataSetFolder.Name;
                    ImportedProject.Add(cDataSetFolder);
                }

                cGooseFolder = ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderGoose)) as CFolderGoose;
                if (cGooseFolder == null)
                {
                    cGooseFolder = new CFolderGoose();
                    cGooseFolder.GetMyProperties(_eTarget);
                    cGooseFolder.IDParent = cNewNode.ID;
                    cGooseFolder.Name = "GOOSE";
                    cGooseFolder.Text = cGooseFolder.Name;
                    ImportedProject.Add(cGooseFolder);
                }

                cReportFolder = ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderReport)) as CFolderReport;
                if (cReportFolder == null)
                {
                    cReportFolder = new CFolderReport();
                    cReportFolder.GetMyProperties(_eTarget);
                    cReportFolder.IDParent = cNewNode.ID;
                    cReportFolder.Name = "Reports";
                    cReportFolder.Text = cReportFolder.Name;
                    ImportedProject.Add(cReportFolder);
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "GSEControl".ToLower())
                {
                    // The folders are null except on LLN0, so these checks are what skip control
                    // blocks and data sets under other nodes.
                    if (cGooseFolder != null)
                    {
                        Read_GooseBlock(cNewNode, tnSubNode, cGooseFolder.ID);
                    }
                }
                else if (tnSubNode.Name.ToLower() == "DataSet".ToLower())
                {
                    if (cDataSetFolder != null)
                    {
                        Read_Dataset(cNewNode, tnSubNode, cDataSetFolder.ID);
                    }
                }
                else if (tnSubNode.Name.ToLower() == "ReportControl".ToLower())
                {
                    if (cReportFolder != null)
                    {
                        Read_ReportBlock(cNewNode, tnSubNode, cReportFolder.ID);
                    }
                }
                else if (tnSubNode.Name.ToLower() == "DOI".ToLower())
                {
                    // DOI is read for every logical node, LLN0 included.
                    Read_DOI(tnSubNode, cNewNode);
                }
            }
        }
        /// <summary>
        /// Reads a GSEControl into a CGoose. It takes the attributes, builds a Text of
        /// "node.cbName", and fills the source LN and LD fields. When the owning server has a
        /// connected access point, it also takes the GSE entry whose cbName and ldInst match. The
        /// client-side properties are filled from the control block and from that GSE's addresses.
        /// </summary>
        private void Read_GooseBlock(CLogicalNode cLNParent, System.Xml.XmlNode tnMainNode, Guid guiParent)
        {
            // The element returned for the node's parent ID serves as the logical device. Its Name
            // is the ldInst used for srcLDInst and for matching the GSE entry.
            IBaseElement iDevice = ImportedProject.GetParent(cLNParent.IDParent);
            CGoose cNewGoose = new CGoose();
            cNewGoose.GetMyProperties(_eTarget);
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewGoose.Name = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "desc")
                {
                    cNewGoose.Description = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "datset")
                {
                    cNewGoose.DataSet = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "confrev")
                {
                    cNewGoose.ConfigRevision = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "type")
                {
                    cNewGoose.Type = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "appid")
                {
                    cNewGoose.AppID = xmlAttr.InnerText;
                }
            }

            // Only blocks with no type, or with type GOOSE in any case, are added to the folder. A
            // block of any other type is still filled in below but never enters the project.
            if (!string.IsNullOrEmpty(cNewGoose.Type))
            {
                if (cNewGoose.Type.ToUpper() == "GOOSE")
                {
                    ImportedProject.AddElement(guiParent, cNewGoose);
                }
            }
            else
            {
                ImportedProject.AddElement(guiParent, cNewGoose);
            }
            // Example: cbName "gcb01" under LLN0 gives "LLN0.gcb01".
            cNewGoose.Text = cLNParent.Name + "." + cNewGoose.Name;

            cNewGoose.srcLNClass = cLNParent.Class;
            cNewGoose.srcLNInst = cLNParent.Instance;
            cNewGoose.srcLNPrefix = cLNParent.Prefix;
            cNewGoose.srcLDInst = iDevice.Name;

            //if AccessPoint exists -> get Com Parameter!
            CServer cServer = ImportedProject.GetParentByType(cNewGoose.ID, typeof(CServer)) as CServer;
            // cServer is null when no server is found in the parent chain, as for router and clock
            // servers, which are not in the project. The block then gets no communication
            // parameters.
            if (cServer != null)
            {
                if (cServer.AccessPoint != null)
                {
                    // A GSE entry matches only when both cbName and ldInst are equal, compared
                    // case-sensitively.
                    if (cServer.AccessPoint.GSEList.Exists(x => x.RCBName == cNewGoose.Name && x.DeviceName == iDevice.Name))
                    {
                        cNewGoose.ComParameter = cServer.AccessPoint.GSEList.Find(x => x.RCBName == cNewGoose.Name && x.DeviceName == iDevice.Name);
                    }

                }
            }

            //Add Client Properties => (Also used for Server so that the goose element can be used by the client for goose receive!)
            cNewGoose.SetProperty("GooseClientID", cNewGoose.AppID);
            cNewGoose.SetProperty("GooseClientConfigRevision", cNewGoose.ConfigRevision);
            cNewGoose.SetProperty("GooseClientDataSet", cNewGoose.DataSet);

            if (cNewGoose.ComParameter != null)
            {
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.MAC_Address))
                {
                    // The MAC address is copied as written in the SCL. APPID was already turned
                    // into decimal text by GetPType.
                    cNewGoose.SetProperty("GooseClientDestMAC", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.APPID))
                {
                    cNewGoose.SetProperty("GooseClientAppID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_ID))
                {
                    // Either VLAN-ID or VLAN-PRIORITY sets the VLAN switch to "True".
                    cNewGoose.SetProperty("GooseClientVLAN", "True");
                    cNewGoose.SetProperty("GooseClientVLANID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_ID).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_PRIORITY))
                {
                    cNewGoose.SetProperty("GooseClientVLAN", "True");
                    cNewGoose.SetProperty("GooseClientVLANPrio", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_PRIORITY).Value);
                }                
            }
        }

        /// <summary>
        /// Reads a ReportControl into a CReport under the Reports folder. The defaults are buffer
        /// time "0", config revision "1", InstancesAlways from the owning server, and GI from the
        /// edition. Attributes and the TrgOps, OptFields and RptEnabled children then override
        /// them, and the values are mirrored into the client-side properties. An instance count of
        /// 0 is raised to 1, and the data-set choice is refreshed against the project.
        /// </summary>
        private void Read_ReportBlock(CLogicalNode cLNParent, System.Xml.XmlNode tnMainNode, Guid guiParent)
        {
            CReport cNewReport = new CReport();
            cNewReport.GetMyProperties(_eTarget);
            // The report is added before its attributes are read so that GetParentByType can
            // already reach the server. When no server is found, as for router and clock servers,
            // InstancesAlways keeps its default.
            ImportedProject.AddElement(guiParent, cNewReport);
            // Defaults are written before the attributes, so a ReportControl without bufTime or
            // confRev still has values.
            cNewReport.BufferTime = "0";
            cNewReport.ConfigRevision = "1";

            CServer cServer = ImportedProject.GetParentByType(cNewReport.ID, typeof(CServer)) as CServer;
            if (cServer != null)
            {
                cNewReport.InstancesAlways = cServer.ReportInstancesAlways;
            }

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewReport.Name = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "desc")
                {
                    cNewReport.Description = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "datSet".ToLower())
                {
                    cNewReport.DataSet = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "rptID".ToLower())
                {
                    cNewReport.ReportID = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "intgPd".ToLower())
                {
                    cNewReport.IntegrityPeriod = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "confRev".ToLower())
                {
                    cNewReport.ConfigRevision = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "buffered".ToLower())
                {
                    // buffered counts as true only for the text TRUE in any case. Everything else,
                    // including 1, gives false.
                    cNewReport.Buffered = (xmlAttr.InnerText.ToUpper() == "TRUE");
                }
                else if (xmlAttr.Name.ToLower() == "bufTime".ToLower())
                {
                    cNewReport.BufferTime = xmlAttr.InnerText;
                }
            }

            
            
            // E1 files get GI on by default and E2 files get it off. A gi attribute in TrgOps
            // overrides either default.
            cNewReport.TriggerOption.GI = (Edition == "E1") ? true : false;
            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "TrgOps".ToLower())
                {
                    // Each trigger is true only for the text true in any case. Triggers absent
                    // from the element keep their current value.
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "dchg")
                        {
                            cNewReport.TriggerOption.Dchg = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "qchg")
                        {
                            cNewReport.TriggerOption.Qchg = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "dupd")
                        {
                            cNewReport.TriggerOption.Dupd = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "period")
                        {
                            cNewReport.TriggerOption.IntPeriod = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "gi")
                        {
                            cNewReport.TriggerOption.GI = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                    }
                }
                else if (tnSubNode.Name.ToLower() == "OptFields".ToLower())
                {
                    // Each optional field is true only for the text true in any case. Fields
                    // absent from the element keep their current value.
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "seqNum".ToLower())
                        {
                            cNewReport.OptFields.SeqNum = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "timeStamp".ToLower())
                        {
                            cNewReport.OptFields.TimeStamp = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "dataSet".ToLower())
                        {
                            cNewReport.OptFields.DataSet = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "reasonCode".ToLower())
                        {
                            cNewReport.OptFields.ReasonCode = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "dataRef".ToLower())
                        {
                            cNewReport.OptFields.DataRef = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "bufOvfl".ToLower())
                        {
                            cNewReport.OptFields.BufOvfl = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "entryID".ToLower())
                        {
                            cNewReport.OptFields.EntryID = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "configRef".ToLower())
                        {
                            cNewReport.OptFields.ConfigRef = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                        else if (xmlAttr.Name.ToLower() == "segmentation".ToLower())
                        {
                            cNewReport.OptFields.Segmentation = (xmlAttr.InnerText.ToLower() == "true") ? true : false;
                        }
                    }
                }
                else if (tnSubNode.Name.ToLower() == "RptEnabled".ToLower())
                {
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "max".ToLower())
                        {
                            if (CGlobal.IsNumeric(xmlAttr.InnerText))
                            {
                                // RptEnabled max sets the number of instances when its text is
                                // numeric, and is otherwise ignored.
                                cNewReport.InstanceCount = Convert.ToInt32(xmlAttr.InnerText.ToLower());
                            }
                        }
                    }
                }

                // These property updates sit inside the child loop, so they run after every child
                // node and the last run sees all values read. A ReportControl with no child nodes
                // sets none of these properties.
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
                cNewReport.SetProperty("ReportClientTrgOptions_GI", cNewReport.TriggerOption.GI.ToString());
                cNewReport.SetProperty("ReportClientIntegrityPeriod", cNewReport.IntegrityPeriod);
                cNewReport.SetProperty("ReportClientBufferTime", cNewReport.BufferTime);
                cNewReport.SetProperty("ReportClientConfigRevision", cNewReport.ConfigRevision);
                cNewReport.SetProperty("ReportClientDataSet", cNewReport.DataSet);
                cNewReport.SetProperty("ReportClientID", cNewReport.ReportID);
                cNewReport.SetProperty("ReportClientBuffered", cNewReport.Buffered.ToString());
            }
            cNewReport.Text = cNewReport.Name;

            // An InstanceCount still at 0 after reading becomes one instance.
            if (cNewReport.InstanceCount == 0)
            {
                cNewReport.InstanceCount = 1;
            }
            cNewReport.UpdateDataSetChoice(ImportedProject);
        }

        /// <summary>
        /// Reads a DataSet into a CDataSet under the DataSets folder, and each FCDA child into a
        /// CDataSetEntry holding its address parts. At this point the entries are only text.
        /// GetDSObject links them to tree elements once all templates are expanded.
        /// </summary>
        private void Read_Dataset(CLogicalNode cLNParent, System.Xml.XmlNode tnMainNode, Guid guiParent)
        {
            CDataSet cNewDataSet = new CDataSet();
            cNewDataSet.GetMyProperties(_eTarget);
            // The data set is added to the folder before its name is read, and Text is set from
            // Name afterwards.
            ImportedProject.AddElement(guiParent, cNewDataSet);
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewDataSet.Name = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "desc")
                {
                    cNewDataSet.Description = xmlAttr.InnerText;
                }
            }
            cNewDataSet.Text = cNewDataSet.Name;

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "FCDA".ToLower())
                {
                    CDataSetEntry cNewComponent = new CDataSetEntry();
                    cNewComponent.GetMyProperties(_eTarget);
                    ImportedProject.AddElement(cNewDataSet.ID, cNewComponent);

                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "ldinst")
                        {
                            cNewComponent.LogicalDeviceInstance = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "prefix")
                        {
                            cNewComponent.LogicalNodePrefix = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "lnclass")
                        {
                            cNewComponent.LogicalNodeClass = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "lninst")
                        {
                            cNewComponent.LogicalNodeInstance = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "doname")
                        {
                            cNewComponent.DOName = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "daname")
                        {
                            cNewComponent.DAName = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "fc")
                        {
                            cNewComponent.FC = xmlAttr.InnerText;
                        }
                    }
                    // Example: ldInst "LD0", lnClass "MMXU", lnInst "1", fc "MX", doName "A.phsA"
                    // and daName "cVal.mag.f" give "LD0/MMXU1.MX.A.phsA.cVal.mag.f". Without
                    // daName the trailing dot is left out, giving "LD0/MMXU1.MX.A.phsA".
                    cNewComponent.Name = cNewComponent.LogicalDeviceInstance + "/" + cNewComponent.LogicalNodePrefix + cNewComponent.LogicalNodeClass + cNewComponent.LogicalNodeInstance;
                    cNewComponent.Name = cNewComponent.Name + "." + cNewComponent.FC + "." + cNewComponent.DOName + ((string.IsNullOrEmpty(cNewComponent.DAName)) ? "" : ".") + cNewComponent.DAName;
                    cNewComponent.Text = cNewComponent.Name;
                }
            }
        }

        /// <summary>
        /// Records instance data for a DOI. It creates a CDOData linked to the logical node, plus
        /// one CDAData per DAI and per SDI, and appends them all to _ListOfObjectData. The records
        /// hold names, indices, access control, value kinds, short addresses and values.
        /// </summary>
        private void Read_DOI(System.Xml.XmlNode tnMainNode, CLogicalNode cParentNode)
        {
            // The record is linked to the logical node by its ID and added to the list before its
            // attributes are read.
            CDOData cNewDO = new CDOData(cParentNode.ID);
            _ListOfObjectData.Add(cNewDO);

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewDO.Name = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "ix")
                {
                    cNewDO.ArrayIx = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "accesscontrol")
                {
                    cNewDO.AccessControl = xmlAttr.InnerText;
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // Child element names are compared case-sensitively here, unlike attribute names.
                if (tnSubNode.Name == "DAI")
                {
                    Read_DAI(tnSubNode, cNewDO);
                }
                else if (tnSubNode.Name == "SDI")
                {
                    // An SDI becomes a CDAData under the DOI record. A nested SDI inside it is
                    // read as a DAI, so its own children are not visited.
                    CDAData cNewSDI = new CDAData(cNewDO.ID);
                    _ListOfObjectData.Add(cNewSDI);
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "name")
                        {
                            cNewSDI.Name = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "ix")
                        {
                            cNewSDI.ArrayIx = xmlAttr.InnerText;
                        }
                    }
                    // Every child element of an SDI is read through Read_DAI, one level deep.
                    foreach (System.Xml.XmlNode tnSubNode2 in tnSubNode.ChildNodes)
                    {
                        if (tnSubNode2.NodeType == System.Xml.XmlNodeType.Element)
                            Read_DAI(tnSubNode2, cNewSDI);
                    }
                }
            }   
        }

        /// <summary>
        /// Creates one CDAData linked to iParent and fills in name, ix, valKind and sAddr. Only the
        /// text of the first Val child is kept, so several Val entries collapse to the first.
        /// </summary>
        private void Read_DAI(System.Xml.XmlNode tnMainNode, IObjectData iParent)
        {
            CDAData cNewDA = new CDAData(iParent.ID);
            _ListOfObjectData.Add(cNewDA);

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "name")
                {
                    cNewDA.Name = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "ix")
                {
                    cNewDA.ArrayIx = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "valkind")
                {
                    cNewDA.Valkind = xmlAttr.InnerText;
                }
                else if (xmlAttr.Name.ToLower() == "sAddr".ToLower())
                {
                    cNewDA.Address = xmlAttr.InnerText;
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "val")
                {
                    cNewDA.Value = tnSubNode.InnerText;
                    break;
                }
            }
        }

        /// <summary>
        /// Creates DO placeholders from an LNodeType. Every logical node already in the project
        /// whose LNType equals this type's id receives a clone of each DO child, carrying name,
        /// type and transient. The logical nodes must therefore exist before this runs, and an
        /// LNodeType that no node uses, or one without an id attribute, adds nothing. GetObject
        /// later turns each placeholder into typed per-FC copies.
        /// </summary>
        private void Read_LNodeType(System.Xml.XmlNode tnMainNode)
        {
            List<CLogicalNode> ListOfCLN = null;

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "id".ToLower())
                {
                    List<CLogicalNode> ListOfCLNW = ImportedProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList();
                    // When no node uses the id the result is an empty list, not null, so the loop
                    // below runs but clones nothing.
                    ListOfCLN = ListOfCLNW.FindAll(x => x.LNType == xmlAttr.InnerText);
                }
            }

            if (ListOfCLN != null)
            {
                foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
                {
                    // DO children are matched ignoring case, and other children of LNodeType are
                    // ignored.
                    if (tnSubNode.Name.ToLower() == "do")
                    {
                        // The template object is filled once and cloned per node, so all nodes of
                        // the type get equal placeholders.
                        CDataObject cNewDO = new CDataObject();
                        foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                        {
                            if (xmlAttr.Name.ToLower() == "name".ToLower())
                            {
                                cNewDO.Name = xmlAttr.InnerText;
                                cNewDO.Text = cNewDO.Name;
                            }
                            else if (xmlAttr.Name.ToLower() == "type".ToLower())
                            {
                                cNewDO.Type = xmlAttr.InnerText;
                            }
                            else if (xmlAttr.Name.ToLower() == "transient".ToLower())
                            {
                                cNewDO.Transient = xmlAttr.InnerText;
                            }
                        }

                        foreach (CLogicalNode cLN in ListOfCLN)
                        {
                            // Each node gets its own clone, so the later expansion can remove and
                            // replace each placeholder on its own.
                            ImportedProject.AddElement(cLN.ID, (CDataObject)cNewDO.Clone());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a DOType header to _ListOfDOType with its id in Type. DA children go into
        /// _ListOfDAType and SDO children into _ListOfDOType as CDataObjects, both linked to the
        /// header's ID through IDParent and also kept in its Subnodes. The header is listed only
        /// when an id attribute exists, but its children are listed in either case.
        /// </summary>
        private void Read_DOType(System.Xml.XmlNode tnMainNode)
        {
            CDataObject cLNType = new CDataObject();

            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "id".ToLower())
                {
                    cLNType.Type = xmlAttr.InnerText;
                    // The header is listed as soon as id is seen. cdc may come before or after id,
                    // because the same object is filled either way.
                    this._ListOfDOType.Add(cLNType);
                }
                else if (xmlAttr.Name.ToLower() == "cdc".ToLower())
                {
                    cLNType.CDC = xmlAttr.InnerText;
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // DA and SDO children are matched ignoring case, and other child elements are
                // skipped.
                if (tnSubNode.Name.ToLower() == "da")
                {
                    CDataAttribute cNewDA = new CDataAttribute();
                    // Subnodes keeps the DA together with its DOType object. The expansion code
                    // searches the flat list instead.
                    cLNType.Subnodes.Add(cNewDA);
                    cNewDA.IDParent = cLNType.ID;
                    this._ListOfDAType.Add(cNewDA);

                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "name".ToLower())
                        {
                            cNewDA.Name = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "desc".ToLower())
                        {
                            cNewDA.Description = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "fc".ToLower())
                        {
                            cNewDA.FC = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "dchg".ToLower())
                        {
                            // dchg, qchg and dupd set their trigger flag whenever the attribute is
                            // present, whatever its value, so dchg="false" also gives true.
                            cNewDA.TriggerOption.Dchg = true;
                        }
                        else if (xmlAttr.Name.ToLower() == "qchg".ToLower())
                        {
                            cNewDA.TriggerOption.Qchg = true;
                        }
                        else if (xmlAttr.Name.ToLower() == "dupd".ToLower())
                        {
                            cNewDA.TriggerOption.Dupd = true;
                        }
                        else if (xmlAttr.Name.ToLower() == "sAddr".ToLower())
                        {
                            cNewDA.Address = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "bType".ToLower())
                        {
                            // Five bType names are renamed to the internal names that
                            // Check61850Type accepts. Every other bType is checked as written,
                            // ignoring case.
                            string sTypeTemp = xmlAttr.InnerText;
                            if(sTypeTemp == "SPV_spAcs")
                            {
                                sTypeTemp = "SPACSSPVENUM";
                            }
                            else if(sTypeTemp == "SPV_chaPerRs")
                            {
                                sTypeTemp = "CHAPERRSSPVENUM";
                            }
                            else if(sTypeTemp == "CTE_rsPer")
                            {
                                sTypeTemp = "RSPERCTEENUM";
                            }
                            else if(sTypeTemp == "TMS_rsPer")
                            {
                                sTypeTemp = "RSPERTMSENUM";
                            }
                            else if(sTypeTemp == "ASS_StVal")
                            {
                                sTypeTemp = "STVALASSENUM";
                            }

                            // An unknown bType logs an error and sets the fault flag, and
                            // BasicType keeps its default.
                            if(Check61850Type(sTypeTemp))
                            {
                                cNewDA.BasicType = sTypeTemp;
                            }
                            
                        }
                        else if (xmlAttr.Name.ToLower() == "type".ToLower())
                        {
                            cNewDA.StructType = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "count".ToLower())
                        {
                            // count is stored only when numeric. The attribute is marked as an
                            // array only for a positive count, so count="0" leaves a plain
                            // attribute.
                            if (CGlobal.IsNumeric(xmlAttr.InnerText))
                            { 
                                cNewDA.ArrayCount = Convert.ToInt32(xmlAttr.InnerText);
                            }

                            if (cNewDA.ArrayCount > 0)
                            {
                               cNewDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array; 
                            }
                        }
                        else if (xmlAttr.Name.ToLower() == "valKind".ToLower())
                        {
                            // valKind values are matched ignoring case. An unrecognised value
                            // leaves ValKind at its default.
                            if(xmlAttr.InnerText.ToLower() == "set")
                            {
                               cNewDA.ValKind = ENUM_VALKIND.Set; 
                            }
                            else if(xmlAttr.InnerText.ToLower() == "conf")
                            {
                                cNewDA.ValKind = ENUM_VALKIND.Conf;
                            }
                            else if (xmlAttr.InnerText.ToLower() == "ro")
                            {
                                cNewDA.ValKind = ENUM_VALKIND.RO;
                            }
                            else if (xmlAttr.InnerText.ToLower() == "spec")
                            {
                                cNewDA.ValKind = ENUM_VALKIND.Spec;
                            }
                        }
                    }
                    // Text is reset to Name after all attributes are read, so it does not depend
                    // on attribute order.
                    cNewDA.Text = cNewDA.Name;
                }
                else if (tnSubNode.Name.ToLower() == "sdo")
                {
                    // SDO templates are flagged StructureObject. Their Type names the DOType that
                    // GetStructAttributes looks up.
                    CDataObject cNewSDO = new CDataObject();
                    cNewSDO.IDParent = cLNType.ID;
                    this._ListOfDOType.Add(cNewSDO);
                    cLNType.Subnodes.Add(cNewSDO);
                    cNewSDO.StructureObject = true;
                    
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "name".ToLower())
                        {
                            cNewSDO.Name = xmlAttr.InnerText;
                            cNewSDO.Text = cNewSDO.Name;
                        }
                        else if (xmlAttr.Name.ToLower() == "type".ToLower())
                        {
                            cNewSDO.Type = xmlAttr.InnerText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a DAType header to _ListOfDAType with its id in Name, followed by one
        /// CDataAttribute per BDA child linked to the header through IDParent. The attribute
        /// handling mirrors the DA branch of Read_DOType, except that fc and trigger attributes are
        /// not read. A BDA's FC is taken from its parent in GetSubAttributes.
        /// </summary>
        private void Read_DAType(System.Xml.XmlNode tnMainNode)
        {
            CDataAttribute cLNType = new CDataAttribute();
            
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "id".ToLower())
                {
                    cLNType.Name = xmlAttr.InnerText;
                    cLNType.Text = xmlAttr.InnerText;
                    // Struct-type lookups search _ListOfDAType by Name, which for a header holds
                    // this id.
                    this._ListOfDAType.Add(cLNType);
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // Only BDA children are read, and other child elements are ignored.
                if (tnSubNode.Name.ToLower() == "bda")
                {
                    CDataAttribute cNewBDA = new CDataAttribute();
                    cNewBDA.IDParent = cLNType.ID;
                    this._ListOfDAType.Add(cNewBDA);
                    cLNType.Subnodes.Add(cNewBDA);

                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "name".ToLower())
                        {
                            cNewBDA.Name = xmlAttr.InnerText;
                            cNewBDA.Text = cNewBDA.Name;
                        }
                        else if (xmlAttr.Name.ToLower() == "desc".ToLower())
                        {
                            cNewBDA.Description = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "sAddr".ToLower())
                        {
                            cNewBDA.Address = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "bType".ToLower())
                        {
                            string sTypeTemp = xmlAttr.InnerText;
                            if (sTypeTemp == "SPV_spAcs")
                            {
                                sTypeTemp = "SPACSSPVENUM";
                            }
                            else if (sTypeTemp == "SPV_chaPerRs")
                            {
                                sTypeTemp = "CHAPERRSSPVENUM";
                            }
                            else if (sTypeTemp == "CTE_rsPer")
                            {
                                sTypeTemp = "RSPERCTEENUM";
                            }
                            else if (sTypeTemp == "TMS_rsPer")
                            {
                                sTypeTemp = "RSPERTMSENUM";
                            }
                            else if (sTypeTemp == "ASS_StVal")
                            {
                                sTypeTemp = "STVALASSENUM";
                            }

                            if (Check61850Type(sTypeTemp))
                            {
                                cNewBDA.BasicType = sTypeTemp;
                            }

                        }
                        else if (xmlAttr.Name.ToLower() == "type".ToLower())
                        {
                            // type holds the id of a nested DAType or EnumType, which the
                            // expansion resolves by name.
                            cNewBDA.StructType = xmlAttr.InnerText;
                        }
                        else if (xmlAttr.Name.ToLower() == "count".ToLower())
                        {
                            if (CGlobal.IsNumeric(xmlAttr.InnerText))
                            {
                                cNewBDA.ArrayCount = Convert.ToInt32(xmlAttr.InnerText);
                            }

                            if (cLNType.ArrayCount > 0)
                            {
                                cLNType.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                            }
                        }
                        else if (xmlAttr.Name.ToLower() == "valKind".ToLower())
                        {
                            if (xmlAttr.InnerText.ToLower() == "set")
                            {
                                cNewBDA.ValKind = ENUM_VALKIND.Set;
                            }
                            else if (xmlAttr.InnerText.ToLower() == "conf")
                            {
                                cNewBDA.ValKind = ENUM_VALKIND.Conf;
                            }
                            else if (xmlAttr.InnerText.ToLower() == "ro")
                            {
                                cNewBDA.ValKind = ENUM_VALKIND.RO;
                            }
                            else if (xmlAttr.InnerText.ToLower() == "spec")
                            {
                                cNewBDA.ValKind = ENUM_VALKIND.Spec;
                            }
                        }
                    }
                    cNewBDA.Text = cNewBDA.Name;
                }
            }
        }

        /// <summary>
        /// Adds an EnumType to _ListOfEnums with its id in Name, plus one CEnumEntry per EnumVal.
        /// The entry name is the EnumVal text and its value is the ord attribute. An ord that is
        /// not an integer makes Convert.ToInt32 throw, and the exception leaves the import.
        /// </summary>
        private void Read_EnumType(System.Xml.XmlNode tnMainNode)
        {
            CEnumType cLNType = new CEnumType();
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "id".ToLower())
                {
                    cLNType.Name = xmlAttr.InnerText;
                    this._ListOfEnums.Add(cLNType);
                }
            }

            foreach (System.Xml.XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                if (tnSubNode.Name.ToLower() == "EnumVal".ToLower())
                {
                    CEnumEntry cNewEnum = new CEnumEntry();
                    // The EnumVal's inner text is the label. An EnumVal without ord keeps the
                    // entry's default value.
                    cNewEnum.Name = tnSubNode.InnerText;
                    foreach (System.Xml.XmlAttribute xmlAttr in tnSubNode.Attributes)
                    {
                        if (xmlAttr.Name.ToLower() == "ord".ToLower())
                        {
                            cNewEnum.Value = Convert.ToInt32(xmlAttr.InnerText);
                        }
                    }
                    cLNType.Enums.Add(cNewEnum);
                }
            }
        }

        /// <summary>
        /// Converts a P element into a CPType. The type attribute is mapped case-sensitively to
        /// Enum_PType, and unknown types keep the default. Double quotes are removed from the text,
        /// and APPID text is read as hexadecimal and stored as decimal text. Example: "000A"
        /// becomes "10" and "1FFF" becomes "8191". APPID text that is not valid hexadecimal makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private CPType GetPType(System.Xml.XmlNode tnMainNode)
        {
            CPType cNewPType = new CPType();
            foreach (System.Xml.XmlAttribute xmlAttr in tnMainNode.Attributes)
            {
                if (xmlAttr.Name.ToLower() == "type".ToLower())
                {
                    switch (xmlAttr.InnerText)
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
                        default:
                            break;
                    }
                }
            }
            cNewPType.Value = tnMainNode.InnerText.Replace("\"", string.Empty);
            if (cNewPType.Type == Enum_PType.APPID)
            {
                cNewPType.Value = Convert.ToInt32(cNewPType.Value, 16).ToString();
            }
            return cNewPType;
        }

        /// <summary>
        /// Appends a message to MessageList after replacing ###1, ###2 and ###3 in the localized
        /// text with the given strings. The parameters default to empty strings, so unused
        /// placeholders disappear. ID links the message to a project element, and callers pass
        /// Guid.Empty for messages about the file as a whole.
        /// </summary>
        public void SetNewStatusMsg(Guid ID, uiStatusBox.ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "", string xReplaceText3 = "")
        {
            uiStatusBox.stcMsgListEntry cNewMsg = new uiStatusBox.stcMsgListEntry();
            cNewMsg.eType = eType;
            cNewMsg.ID = ID;

            cNewMsg.sMessage = sMessage;
            // Example: a text containing "type ###1" with xReplaceText1 "MyType" becomes "type
            // MyType". A text without placeholders is left unchanged.
            cNewMsg.sMessage = cNewMsg.sMessage.Replace("###1", xReplaceText1);
            cNewMsg.sMessage = cNewMsg.sMessage.Replace("###2", xReplaceText2);
            cNewMsg.sMessage = cNewMsg.sMessage.Replace("###3", xReplaceText3);

            cNewMsg.oSelectObject = null;
            this.MessageList.Add(cNewMsg);
        }

        /// <summary>
        /// Accepts the listed basic type names in any case, because the name is compared after
        /// ToUpper, and returns true. For any other name it logs an error that includes the name,
        /// sets the fault flag and returns false. Read_DOType and Read_DAType store the bType only
        /// when it returns true.
        /// </summary>
        private bool Check61850Type(string sType)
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
                case "SPTACS":
                case "CHRPERRS":
                case "PERRS":
                case "SPACSSPVENUM":
                case "CHAPERRSSPVENUM":
                case "RSPERCTEENUM":
                case "RSPERTMSENUM":
                case "STVALASSENUM":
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
                {
                    return true;
                }

                // bTypes that Read_DOType and Read_DAType did not rename and that are not in the
                // list end up here, and the message shows the type as written.
                default:
                    {
                        SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCL_ImportError_DataType"), sType);
                        _xSystemFault = true;
                        return false;
                    }
            }


        }
    }
}
