/*
 * Builds a server-side C61850Project from an SCL (IEC 61850 configuration) file. The XML is
 * loaded, and the edition is taken from the root version attribute. Import and
 * ImportServerOverview also check the file against embedded schemas. The top-level sections are
 * then read in document order: Communication and DataTypeTemplates fill private lookup lists,
 * while IED sections create servers, logical devices, logical nodes, data sets, reports, GOOSE
 * blocks and inputs directly in the project. GetReferences, ReadData, CheckDataSets and ExtRef
 * then expand the data objects from the type lists, apply instance values, drop unresolved data
 * set entries and bind subscriber variables. All findings go to MessageList, and the global server
 * edition is restored at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using static _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox;
using _61850ConfiguratorV3.Engine;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Xml.Schema;
using _61850ConfiguratorV3.IEC61850.SCL;
using System.Reflection;
using System.Runtime.InteropServices;

namespace _61850ConfiguratorV3.IEC61850.SCL.Server
{
    /// <summary>
    /// One instance holds the state of one import at a time. Import and ImportServer reset every
    /// list first, so one instance can be reused for several files. ImportServerOverview resets
    /// only the project, the file and the two flags set in its body.
    /// </summary>
    class CsclImport : ISCLImport
    {
        /// <summary>
        /// Filled by Read_Communication from every ConnectedAP of every SubNetwork.
        /// Read_AccessPoint searches it by AP name plus IED name. Sections are read in document
        /// order, so an IED placed before the Communication section finds this list empty and gets
        /// the sMsg_SCLImportError3 warning.
        /// </summary>
        private List<CConnectedAP> _ListOfConnectedAP = new List<CConnectedAP>();
        /// <summary>
        /// One entry per SubNetwork element, with its name, type, text and bit rate.
        /// </summary>
        private List<CSubnetwork> _ListOfSubnetwork = new List<CSubnetwork>();
        /// <summary>
        /// Pairs each logical device with every raw child XML node of its LDevice element. ReadData
        /// revisits these nodes for DOI values once GetReferences has built the attributes those
        /// values belong to.
        /// </summary>
        private List<CDeviceDataNode> _ListOfDeviceData = new List<CDeviceDataNode>();
        /// <summary>
        /// Holds DOType roots, whose IDParent is Guid.Empty and whose Type is the DOType id. It
        /// also holds their SDO children, whose IDParent is the root's ID. Lookups tell the two
        /// kinds apart only through IDParent.
        /// </summary>
        private List<CDataObject> _ListOfDOType = new List<CDataObject>();
        /// <summary>
        /// A mixed list. It holds DA children of DOTypes (IDParent is the DOType's ID), DAType
        /// roots (Name is the DAType id) and BDA children of DATypes (IDParent is the DAType's ID).
        /// Children are found by IDParent. Roots are found by Name in NewAttribute, so the first
        /// entry in list order with that name wins.
        /// </summary>
        private List<CDataAttribute> _ListOfDAType = new List<CDataAttribute>();
        /// <summary>
        /// EnumType definitions keyed by their id in Name. NewAttribute searches this list before
        /// _ListOfDAType when resolving a struct type.
        /// </summary>
        private List<CEnumType> _ListOfEnums = new List<CEnumType>();
        /// <summary>
        /// Private records taken from DataSet elements. CheckDataSets later applies each one to
        /// every surviving data set entry whose Name equals the record's Source.
        /// </summary>
        private List<CPrivateDSEntryData> _ListOfPrivateDSEntryData = new List<CPrivateDSEntryData>();
        /// <summary>
        /// Set by ValidationHandler on any schema event, error or warning alike. It adds one
        /// summary warning at the end of an import.
        /// </summary>
        private bool _ValidationWarnings = false;
        /// <summary>
        /// Set by SetAttributeValue once an accepted string value holds a Unicode character. Each
        /// import clears it, and it adds a single summary warning at the end.
        /// </summary>
        private bool _xUnicodeInside = false;
        /// <summary>
        /// Target passed to every GetMyProperties call, so each created element gets the property
        /// template set for this target.
        /// </summary>
        private CGlobal.ENUM_61850_TARGET _eTarget = CGlobal.ENUM_61850_TARGET.Client;

        /// <summary>
        /// Import and ImportServer replace this list at the start. ImportServerOverview does not,
        /// so its messages are appended to those of the previous call.
        /// </summary>
        public List<stcMsgListEntry> MessageList { get; set; }
        /// <summary>
        /// Holds "E1" or "E2" after the root element is read. It chooses the schema set and is
        /// copied into every logical node as its initial edition.
        /// </summary>
        public string Edition { get; set; }
        public C61850Project ImportedProject { get; set; }
        public CHeader Header { get; set; }
        /// <summary>
        /// Set true when a DOType cannot be found for a data object or a bType is not accepted by
        /// Check61850Type. Each Import* method returns it as its result.
        /// </summary>
        public bool _xSystemFault { get; set; }
        /// <summary>
        /// The loaded document. Each import replaces it before loading.
        /// </summary>
        public XmlDocument SCLFile { get; set; }


        /// <summary>
        /// Only the message list and header are prepared here. Every import call builds its own
        /// lists and project.
        /// </summary>
        public CsclImport()
        {
            MessageList = new List<stcMsgListEntry>();
            Header = new CHeader();
        }

        /// <summary>
        /// Reads the whole file into ImportedProject. It returns false at once when the file is
        /// missing, with nothing added to MessageList. A load error shows a message box and also
        /// returns false. Otherwise it returns _xSystemFault after all reading and post steps, so
        /// the return value alone does not tell a load failure from a run without faults;
        /// MessageList carries the details.
        /// </summary>
        public bool Import(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus)
        {
            // Every Convert call later in the import that passes no explicit culture (integer
            // values, LREAL/FLOAT64 limits) parses with the number rules of this culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");

            // Every per-file collection is replaced here. Results from a previous file therefore
            // never mix into this one.
            _xUnicodeInside = false;
            _eTarget = eTarget;
            ImportedProject = new C61850Project();
            _ListOfDeviceData = new List<CDeviceDataNode>();
            _ListOfConnectedAP = new List<CConnectedAP>();
            _ListOfSubnetwork = new List<CSubnetwork>();
            _ListOfDOType = new List<CDataObject>();
            _ListOfDAType = new List<CDataAttribute>();
            _ListOfEnums = new List<CEnumType>();
            _ListOfPrivateDSEntryData = new List<CPrivateDSEntryData>();
            MessageList = new List<stcMsgListEntry>();


            // A fresh document per call. Loading happens inside the try, so a malformed file ends
            // the import through the message box path below.
            SCLFile = new XmlDocument();
            // With no resolver, the document does not fetch external resources such as DTDs or
            // entities referenced by the file.
            SCLFile.XmlResolver = null;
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
            catch (Exception e)
            {
                // The text comes from the language table. The exception message is appended, so
                // the user sees the parser's reason.
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + e.Message, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The global edition is switched while this file is read, because other code reads
            // CGlobal.sServerEdition. The old value is put back before returning.
            string sOldEdition = CGlobal.sServerEdition;
            foreach (XmlNode xtnMainNode in SCLFile.ChildNodes)
            {
                // Only the root element named SCL in any letter case is read. The XML declaration,
                // comments and anything else at document level are passed over.
                if (xtnMainNode.Name.ToUpper() == "SCL")
                {
                    Edition = "E1";
                    // The edition is E2 only when an attribute named version (any case) has
                    // exactly the text "2007". For example, version="2007" gives E2, while
                    // version="2003" or no version attribute gives E1.
                    foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                    {
                        if (xAttr.Name.ToUpper() == "VERSION" && xAttr.InnerText == "2007")
                        {
                            Edition = "E2";
                        }
                    }
                    // Must be set before reading, because Read_GooseBlock and Read_ReportBlock
                    // build property names such as "LNClass" + edition, which gives "LNClassE2"
                    // for an E2 file.
                    CGlobal.sServerEdition = Edition;
                    // Reads the file a second time for schema checks. Findings only add warnings,
                    // and reading below continues whatever the result.
                    ValidateXml(sPath);
                    foreach (XmlNode tnNode in xtnMainNode.ChildNodes)
                    {
                        // Sections are dispatched by exact, case-sensitive element name, in
                        // document order. Read_LNodeType attaches data objects only to logical
                        // nodes that already exist, and Read_AccessPoint needs the ConnectedAP
                        // list. So the IED sections must come after Communication and before
                        // DataTypeTemplates for a full result.
                        switch (tnNode.Name)
                        {
                            case "Header":
                                Read_Header(tnNode);
                                break;
                            case "Private":
                                Read_GeneralPrivate(tnNode);
                                break;
                            case "Communication":
                                if (SetStatus != null)
                                {
                                    SetStatus.Invoke("Read object: Communication");
                                }
                                Read_Communication(tnNode);
                                break;
                            case "IED":
                                Read_IED(tnNode, SetStatus);
                                break;
                            case "DataTypeTemplates":
                                Read_DataTypeTemplates(tnNode, SetStatus);
                                break;
                        }
                    }
                }
            }
            // The order of these steps matters. GetReferences turns each data object into its
            // attribute tree. ReadData needs that tree to place DAI values. CheckDataSets resolves
            // FCDA paths through it. ExtRef follows intAddr paths into it.
            GetReferences(SetStatus);
            ReadData(SetStatus);
            CheckDataSets(SetStatus);
            ExtRef();           

            // On the ENUM_TARGET_872 target, GOOSE blocks read from the file are taken out again
            // after all other steps, and one error message records that they were dropped.
            if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
            {
                if (ImportedProject.Exists(x => x is CGoose))
                {
                    // Idx - 14: GOOSE nicht unterstützt (nicht in FTA)
                    ImportedProject.RemoveAll(x => x is CGoose);
                    SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_Check_872GOOSE_SCL"));
                }
            }

            // These summary messages are added after the detailed ones collected during reading,
            // so they appear last in MessageList.
            if (_xUnicodeInside)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_UnicodeInside"));
            }
            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }

            // Restores the edition saved before the root element was read.
            CGlobal.sServerEdition = sOldEdition;

            // True means at least one error set _xSystemFault during this import.
            return _xSystemFault;
        }

        /// <summary>
        /// Same steps as Import with two differences: no schema validation is run, and only the IED
        /// whose name equals cServer.Name is added to the project. Other IED elements are parsed
        /// for their attributes and then dropped. The return value follows the same rules as
        /// Import.
        /// </summary>
        public bool ImportServer(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus, CServer cServer)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");

            _xUnicodeInside = false;
            _eTarget = eTarget;
            ImportedProject = new C61850Project();
            _ListOfDeviceData = new List<CDeviceDataNode>();
            _ListOfConnectedAP = new List<CConnectedAP>();
            _ListOfSubnetwork = new List<CSubnetwork>();
            _ListOfDOType = new List<CDataObject>();
            _ListOfDAType = new List<CDataAttribute>();
            _ListOfEnums = new List<CEnumType>();
            _ListOfPrivateDSEntryData = new List<CPrivateDSEntryData>();
            MessageList = new List<stcMsgListEntry>();


            SCLFile = new XmlDocument();
            SCLFile.XmlResolver = null;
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
            catch (Exception e)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + e.Message, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string sOldEdition = CGlobal.sServerEdition;
            foreach (XmlNode xtnMainNode in SCLFile.ChildNodes)
            {
                if (xtnMainNode.Name.ToUpper() == "SCL")
                {
                    Edition = "E1";
                    foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                    {
                        if (xAttr.Name.ToUpper() == "VERSION" && xAttr.InnerText == "2007")
                        {
                            Edition = "E2";
                        }
                    }
                    CGlobal.sServerEdition = Edition;
                    foreach (XmlNode tnNode in xtnMainNode.ChildNodes)
                    {
                        switch (tnNode.Name)
                        {
                            case "Header":
                                Read_Header(tnNode);
                                break;
                            case "Private":
                                Read_GeneralPrivate(tnNode);
                                break;
                            case "Communication":
                                if (SetStatus != null)
                                {
                                    SetStatus.Invoke("Read object: Communication");
                                }
                                Read_Communication(tnNode);
                                break;
                            case "IED":
                                // Passes the wanted server, so Read_IED adds and reads only the
                                // matching IED.
                                Read_IED(tnNode, SetStatus, cServer);
                                break;
                            case "DataTypeTemplates":
                                Read_DataTypeTemplates(tnNode, SetStatus);
                                break;
                        }
                    }
                }
            }
            GetReferences(SetStatus);
            ReadData(SetStatus);
            CheckDataSets(SetStatus);
            ExtRef();

            if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
            {
                if (ImportedProject.Exists(x => x is CGoose))
                {
                    // Idx - 14: GOOSE nicht unterstützt (nicht in FTA)
                    ImportedProject.RemoveAll(x => x is CGoose);
                    SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_Check_872GOOSE_SCL"));
                }
            }

            if (_xUnicodeInside)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_UnicodeInside"));
            }
            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }
            CGlobal.sServerEdition = sOldEdition;

            return _xSystemFault;
        }

        /// <summary>
        /// Reads only the head data of every IED (name, description, type, manufacturer,
        /// configuration version) into one server per IED. There are no logical devices, no
        /// templates and no post steps. The per-file lists are not reset here, and MessageList
        /// keeps its earlier entries.
        /// </summary>
        public bool ImportServerOverview(string sPath, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");

            _xUnicodeInside = false;
            _eTarget = eTarget;
            // Only the project is replaced. The type and communication lists keep what an earlier
            // Import left, but this method does not read them.
            ImportedProject = new C61850Project();
            SCLFile = new XmlDocument();
            SCLFile.XmlResolver = null;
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
            catch (Exception e)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_SCLImportError2") + e.Message, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string sOldEdition = CGlobal.sServerEdition;
            foreach (XmlNode xtnMainNode in SCLFile.ChildNodes)
            {
                if (xtnMainNode.Name.ToUpper() == "SCL")
                {
                    Edition = "E1";
                    foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                    {
                        if (xAttr.Name.ToUpper() == "VERSION" && xAttr.InnerText == "2007")
                        {
                            Edition = "E2";
                        }
                    }
                    CGlobal.sServerEdition = Edition;
                    // Validation still runs here, so schema findings are reported even for this
                    // short read.
                    ValidateXml(sPath);
                    foreach (XmlNode tnNode in xtnMainNode.ChildNodes)
                    {
                        // Only IED sections are handled. Communication, Private, Header and
                        // DataTypeTemplates are skipped.
                        if (tnNode.Name == "IED")
                        {
                            Read_IEDOverview(tnNode, SetStatus);
                        }
                    }
                }
            }
            if (_xUnicodeInside)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_UnicodeInside"));
            }
            if (_ValidationWarnings)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLValidationWarning"));
            }
            if (_xSystemFault)
            {
                SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLValidationError"));
            }
            CGlobal.sServerEdition = sOldEdition;

            return _xSystemFault;
        }

        /// <summary>
        /// Loads the ten schema parts of the current edition from embedded resources and checks the
        /// file against them. Any Edition other than "E1" loads the E2 parts. Problems while
        /// reading a schema also go to ValidationHandler, so a damaged resource shows up as
        /// warnings rather than an exception.
        /// </summary>
        private void ValidateXml(string sPath)
        {
            XmlSchemaSet sset = new XmlSchemaSet();

            Assembly asm = Assembly.GetExecutingAssembly();
            List<XmlSchema> ListOfSchema = new List<XmlSchema>();
            if (Edition == "E1")
            {
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseSimpleTypes.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_BaseTypes.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Communication.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Coordinates.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_DataTypeTemplates.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Enums.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_IED.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Maintenance.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E1.SCL_Substation.xsd"), ValidationHandler));
            }
            else
            {
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseSimpleTypes.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_BaseTypes.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Communication.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Coordinates.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_DataTypeTemplates.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Enums.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_IED.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Maintenance.xsd"), ValidationHandler));
                ListOfSchema.Add(XmlSchema.Read(asm.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.E2.SCL_Substation.xsd"), ValidationHandler));
            }

            // All parts go into one XmlSchemaSet, so cross-file type references between the parts
            // can be resolved when the set is compiled for validation.
            foreach (var item in ListOfSchema)
            {
                sset.Add(item);
            }

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ValidationType = System.Xml.ValidationType.Schema;
            readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            readerSettings.ValidationEventHandler += ValidationHandler;


            // Loading with line info makes the line and position carried by each validation
            // exception point into the SCL file.
            var doc = System.Xml.Linq.XDocument.Load(sPath, System.Xml.Linq.LoadOptions.SetLineInfo);
            // With a handler given, Validate reports every error and warning to ValidationHandler
            // instead of throwing. The import therefore goes on after any number of schema
            // findings.
            doc.Validate(sset, ValidationHandler);
        }

        /// <summary>
        /// Reports one schema event. Every event is filed as a warning, even a schema error, and
        /// none sets _xSystemFault. Placeholder ###1 gets the line, ###2 the position, and ###3 the
        /// message plus up to 200 characters of the offending XML.
        /// </summary>
        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            string xOffendingXmlText = string.Empty;
            ENUM_MSG_TYPE eType = ENUM_MSG_TYPE.ENUM_MSG_WARNING;
            // Marks that at least one event occurred, for the summary warning at the end of the
            // import.
            _ValidationWarnings = true;

            // Only elements and documents have XML text worth showing. For other senders, the
            // message goes out without an excerpt.
            if (sender is System.Xml.Linq.XContainer)
            {
                xOffendingXmlText = sender.ToString();
                // The excerpt is cut to 200 characters, and "\n. . ." is added when the text was
                // longer. For example, a 350-character element shows its first 200 characters
                // followed by the marker.
                xOffendingXmlText = xOffendingXmlText.Substring(0, Math.Min(200, xOffendingXmlText.Length));
                if (sender.ToString().Length > 200)
                {
                    xOffendingXmlText += "\n. . .";
                }
            }
            // Line and position come from the exception on the event arguments. With the document
            // loaded with line info, they are file coordinates.
            SetNewStatusMsg(Guid.Empty, eType, CLanguageModel.GetText("sMsg_SCLValidation"), args.Exception.LineNumber.ToString(), args.Exception.LinePosition.ToString(), args.Message + "   " + xOffendingXmlText);
        }

        /// <summary>
        /// Expands every data object that Read_LNodeType attached to a logical node into its
        /// attributes from the type lists. The objects are first copied into a separate list,
        /// because GetObject adds and removes project elements while this loop runs.
        /// </summary>
        private void GetReferences(Action<string> SetStatus)
        {
            List<CDataObject> ListOfImportedDO = ImportedProject.GetElementsByType(typeof(CDataObject)).Cast<CDataObject>().ToList();
            foreach (CDataObject cDORef in ListOfImportedDO)
            {
                GetObject(cDORef, SetStatus);
            }
        }

        /// <summary>
        /// Completes one data object from its DOType. It copies CDC, Transient and the structure
        /// flag, and loads properties for that CDC. It then matches the file name against the
        /// model's data objects of the parent logical node to split off an instance number, and
        /// builds the attributes. When no root DOType has this object's Type, it adds an error,
        /// sets _xSystemFault and leaves the object without attributes.
        /// </summary>
        private void GetObject(CDataObject cDO, Action<string> SetStatus)
        {
            if (SetStatus != null)
            {
                SetStatus.Invoke("Read object: " + cDO.Name);
            }
            // Only roots (IDParent Guid.Empty) are searched. SDO entries share the list and may
            // carry the same Type id.
            CDataObject cDOType = _ListOfDOType.Find(x => x.Type == cDO.Type && x.IDParent == Guid.Empty);
            if (cDOType != null)
            {
                // CDC must be copied before GetMyProperties below, since the property set and the
                // CDC model reference depend on it.
                cDO.CDC = cDOType.CDC;
                cDO.Transient = cDOType.Transient;
                cDO.StructureObject = cDOType.StructureObject;
                cDO.GetMyProperties(_eTarget);
                // Read_LNodeType adds data objects only under logical nodes, so the parent is cast
                // to CLogicalNode.
                IBaseElement iParent = ImportedProject.GetParent(cDO.IDParent);
                // The model's data objects for this logical node class and edition are the
                // candidates for splitting off a numeric instance suffix.
                List<CDataObject> ListOfDOFromLN = C61850Model.GetAllDataObjects((CLogicalNode)iParent, ((CLogicalNode)iParent).Edition);
                string SearchText = string.Empty;
                foreach (CDataObject cDOFromLN in ListOfDOFromLN)
                {
                    // Contains is used, not a prefix test, and Replace below removes every
                    // occurrence of the model name. The first candidate whose leftover is empty or
                    // numeric wins, so the candidate order matters.
                    if (cDO.Name.Contains(cDOFromLN.Name))
                    {
                        // Example: the file name "Ind12" against the model name "Ind" leaves "12".
                        // The instance becomes 12 and the name becomes "Ind". An exact match
                        // leaves "" and sets no instance.
                        SearchText = cDO.Name.Replace(cDOFromLN.Name, string.Empty);
                        if (CGlobal.IsNumeric(SearchText))
                        {
                            cDO.Instance = System.Convert.ToInt32(SearchText);
                        }
                        else if (!string.IsNullOrEmpty(SearchText))
                        {
                            // A non-numeric leftover means this candidate is only part of a longer
                            // name. For example, "OpCnt" against "Op" leaves "Cnt", so the next
                            // candidate is tried.
                            continue;
                        }
                        // From here the object carries the model's base name, option, position and
                        // enum name. GetAttributes uses the enum name to type conditional
                        // attributes.
                        cDO.Name = cDOFromLN.Name;
                        cDO.Option = cDOFromLN.Option;
                        cDO.Position = cDOFromLN.Position;
                        cDO.EnumName = cDOFromLN.EnumName;
                        break;
                    }

                }
                // The attributes are looked up under the DOType root's ID, because DA and SDO
                // entries point to the root through IDParent.
                GetAttributes(cDOType.ID, cDO);
            }
            else
            {
                // sMsg_SCLImportError1 gets the missing type id as ###1, and the import is marked
                // as faulty.
                SetNewStatusMsg(cDO.ID, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError1"), cDO.Type);
                _xSystemFault = true;
            }
        }

        /// <summary>
        /// Builds the children of one data object, given the ID of its DOType root. Each SDO and
        /// each DA is checked by name against the CDC model: the model entry is cloned, adapted
        /// with the file's type, array and enum data, and expanded further. Names the model does
        /// not know give a warning and are skipped. If the model has no attributes for this object
        /// at all, the object is removed from the project instead.
        /// </summary>
        private void GetAttributes(Guid guidSearchParent, CDataObject cParentDO)
        {
            // Both lists are filtered on the same parent ID, because DA and SDO children of one
            // DOType share that IDParent.
            List<CDataAttribute> ListOfDA = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);
            List<CDataObject> ListOfDO = _ListOfDOType.FindAll(x => x.IDParent == guidSearchParent);
            CDataAttribute cDA;

            // The model has no attribute list for this CDC and name. The object is removed and its
            // children are never built, so later DOI values for it find nothing.
            if (C61850Model.GetDataAttributes(cParentDO) == null)
            {
                SetNewStatusMsg(cParentDO.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError_Model3"), cParentDO.CDC, cParentDO.Name);

                ImportedProject.Remove(cParentDO);

                return;
            }

            // SDOs become CDataAttribute nodes in the project, built from the model's attribute
            // entry with the same name. Their content comes from the DOType root that the SDO's
            // type names.
            if (ListOfDO.Count > 0)
            {
                foreach (CDataObject cStructDO in ListOfDO)
                {
                    // The SDO's own type id is looked up among DOType roots. Its ID then drives
                    // GetSubAttributes for the SDO's children.
                    CDataObject cDOR = _ListOfDOType.Find(x => x.Type == cStructDO.Type && x.IDParent == Guid.Empty);
                    if (cParentDO.CDCRef != null)
                    {
                        // An SDO name the model's CDC does not list gives
                        // sMsg_SCLImportError_Model1 with the SDO and parent names, and is
                        // skipped.
                        if (!cParentDO.CDCRef.DataAttributes.Exists(x => x.Name == cStructDO.Name))
                        {
                            SetNewStatusMsg(cStructDO.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError_Model1"), cStructDO.Name, cParentDO.Name);
                            continue;
                        }

                        // A clone is used, so the shared model entry is never changed by the
                        // adjustments below.
                        cDA = (CDataAttribute)cParentDO.CDCRef.DataAttributes.Find(x => x.Name == cStructDO.Name).Clone();
                        cDA.ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
                        cDA.SetText_Server(ImportedProject);

                        ImportedProject.AddElement(cParentDO.ID, cDA);
                        // Children are built before Prop_None is set. Children without a template
                        // of their own then inherit the cloned model template through
                        // GetPropertyTemplateName, not Prop_None.
                        GetSubAttributes(cDOR.ID, cDA);

                        // A node that only groups other attributes gets Prop_None, so it offers no
                        // value properties of its own.
                        cDA.PropertyTemplateName = "Prop_None";
                        cDA.GetMyProperties(_eTarget);
                        cDA.SetFBName(ImportedProject, CGlobal.ENUM_61850_TARGET.Server);
                    }
                }
            }

            // DA children get the same model check, then type, array and enum data from the file
            // before being expanded.
            if (ListOfDA.Count > 0)
            {
                foreach (CDataAttribute cDARef in ListOfDA)
                {
                    CDataAttribute cDAC = null;
                    if (cParentDO.CDCRef != null)
                    {
                        if (!cParentDO.CDCRef.DataAttributes.Exists(x => x.Name == cDARef.Name))
                        {
                            SetNewStatusMsg(cDARef.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError_Model1"), cDARef.Name, cParentDO.Name);
                            continue;
                        }

                        cDAC = (CDataAttribute)cParentDO.CDCRef.DataAttributes.Find(x => x.Name == cDARef.Name).Clone();
                        // For an Enum bType, the file's enum type replaces the model's only when
                        // the model knows that enum. For other bTypes, the file's type is always
                        // taken, even when empty.
                        if (cDARef.BasicType == "Enum" && !string.IsNullOrEmpty(cDARef.StructType))
                        {
                            if (C61850Model.ExitsEnum(cDARef.StructType))
                            {
                                cDAC.StructType = cDARef.StructType;
                            }
                        }
                        else
                        {
                            // This also clears StructType when the file gives no type attribute,
                            // which sends the attribute down the plain-value branch below.
                            cDAC.StructType = cDARef.StructType;
                        }

                        // The file's array size always replaces the model's. Zero means no array
                        // elements are built.
                        cDAC.ArrayCount = cDARef.ArrayCount;

                        // A conditional type takes its basic type from the enum name that
                        // GetObject copied from the model data object, when one was set.
                        if (cDAC.ConditionalType)
                        {
                            if (!string.IsNullOrEmpty(cParentDO.EnumName))
                            {
                                cDAC.BasicType = cParentDO.EnumName;
                            }
                        }
                        else
                        {
                            //für Attribute vom Typ Enum
                            if (!string.IsNullOrEmpty(cParentDO.EnumName) && !string.IsNullOrEmpty(cDARef.StructType) && string.Equals(cParentDO.EnumName, cDARef.StructType))
                            {
                                cDAC.BasicType = cParentDO.EnumName;
                            }
                        }
                    }

                    ImportedProject.AddElement(cParentDO.ID, cDAC);
                    // Struct or enum typed attributes are expanded. An array gets one element per
                    // index through ArrayCheck, each resolved by NewAttribute; a single value is
                    // resolved by NewAttribute directly.
                    if (!string.IsNullOrEmpty(cDAC.StructType))
                    {
                        // ArrayCheck returns false for a count of zero. Only then is the attribute
                        // itself resolved as a single struct or enum.
                        if (!ArrayCheck(cDAC))
                        {
                            NewAttribute(cDAC);
                        }
                    }
                    else
                    {
                        // Plain-valued attributes get their properties directly. An array of them
                        // still gets one element node per index from ArrayCheck.
                        cDAC.GetMyProperties(_eTarget);
                        cDAC.SetFBName(ImportedProject, CGlobal.ENUM_61850_TARGET.Server);
                        ArrayCheck(cDAC);
                    }

                    // The display text is refreshed last, after children and properties exist.
                    cDAC.SetText_Server(ImportedProject);
                }
            }
        }

        /// <summary>
        /// Builds the members of a struct-typed attribute from the BDA entries of its DAType. Each
        /// member is checked against the parent's SubAttributesRef, cloned, given the parent's FC,
        /// array index and access, and expanded in turn through ArrayCheck and NewAttribute. Struct
        /// types inside struct types recurse through NewAttribute back into this method, so type
        /// nesting in the file must be finite.
        /// </summary>
        private void GetSubAttributes(Guid guidSearchParent, IBaseElement iParentObject)
        {
            // BDA entries point to their DAType root by IDParent, and guidSearchParent is that
            // root's ID.
            List<CDataAttribute> ListOfDA = _ListOfDAType.FindAll(x => x.IDParent == guidSearchParent);
            CDataAttribute cParentDA = iParentObject as CDataAttribute;
            CDataAttribute cDAC;

            foreach (CDataAttribute cDARef in ListOfDA)
            {
                // A member the model does not list for this struct gives
                // sMsg_SCLImportError_Model1 and is skipped. Other members are still built.
                if (!cParentDA.SubAttributesRef.Exists(x => x.Name == cDARef.Name))
                {
                    SetNewStatusMsg(cDARef.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError_Model1"), cDARef.Name, iParentObject.Name);
                    continue;
                }
                cDAC = (CDataAttribute)cParentDA.SubAttributesRef.Find(x => x.Name == cDARef.Name).Clone();
                // Same type rule as for DA children in GetAttributes: an enum type is taken only
                // when the model knows it, and any other type is taken as given.
                if (cDARef.BasicType == "Enum" && !string.IsNullOrEmpty(cDARef.StructType))
                {
                    if (C61850Model.ExitsEnum(cDARef.StructType))
                    {
                        cDAC.StructType = cDARef.StructType;
                    }
                }
                else
                {
                    cDAC.StructType = cDARef.StructType;
                }

                cDAC.ArrayCount = cDARef.ArrayCount;
                // FC is inherited only when the parent has one, so a member keeps its model FC
                // under a parent without FC.
                if (!string.IsNullOrEmpty(cParentDA.FC))
                {
                    cDAC.FC = cParentDA.FC;
                }

                // Array index and access always come from the parent. Members of array element 2,
                // for example, all carry ArrayIx 2, which is what Read_SDI and Read_DAI compare
                // "ix" against.
                cDAC.ArrayIx = cParentDA.ArrayIx;
                cDAC.Access = cParentDA.Access;
                ImportedProject.AddElement(iParentObject.ID, cDAC);
                cDAC.SetText_Server(ImportedProject);

                // Members without their own template take the nearest ancestor attribute's
                // template.
                if (string.IsNullOrEmpty(cDAC.PropertyTemplateName))
                {
                    cDAC.PropertyTemplateName = GetPropertyTemplateName(iParentObject);
                }

                // Same expansion rule as in GetAttributes: arrays become one element per index,
                // and single struct or enum members are resolved directly.
                if (!ArrayCheck(cDAC))
                {
                    NewAttribute(cDAC);
                }
                // A member that now has children only groups them, so it gets Prop_None before its
                // properties are loaded.
                if (ImportedProject.HaveSubElements(cDAC))
                {
                    cDAC.PropertyTemplateName = "Prop_None";
                }

                cDAC.GetMyProperties(_eTarget);
                cDAC.SetFBName(ImportedProject, CGlobal.ENUM_61850_TARGET.Server);

            }
        }

        /// <summary>
        /// Walks up the attribute chain and returns the first non-empty PropertyTemplateName. It
        /// returns "" on reaching anything that is not a CDataAttribute, including a null parent.
        /// </summary>
        private string GetPropertyTemplateName(IBaseElement iParent)
        {
            if (iParent is CDataAttribute)
            {
                if (!string.IsNullOrEmpty(((CDataAttribute)iParent).PropertyTemplateName))
                {
                    return ((CDataAttribute)iParent).PropertyTemplateName;
                }
                // Parents are looked up in CGlobal.cServerProject, not in ImportedProject.
                return GetPropertyTemplateName(CGlobal.cServerProject.GetParent(iParent.IDParent));
            }
            else
            {
                // A data object, logical node or missing parent ends the search without a
                // template.
                return "";
            }
        }

        /// <summary>
        /// Resolves the struct type of one attribute. An EnumType of that name makes it an enum
        /// value. A DAType of that name builds its members through GetSubAttributes. A name found
        /// in neither list gives a warning (not a system fault, unlike an unknown DOType). An empty
        /// StructType leaves the attribute unchanged apart from its text.
        /// </summary>
        private void NewAttribute(CDataAttribute cNewDA)
        {
            cNewDA.SetText_Server(ImportedProject);

            if (!string.IsNullOrEmpty(cNewDA.StructType))
            {
                // Enums are checked first, so an EnumType and a DAType with the same id resolve as
                // the enum.
                CEnumType cEnum = _ListOfEnums.Find(x => x.Name == cNewDA.StructType);
                // The first entry in _ListOfDAType with this name is used. DAType roots are stored
                // under their id, but DA and BDA entries sit in the same list under their own
                // names.
                CDataAttribute cDataType = _ListOfDAType.Find(x => x.Name == cNewDA.StructType);
                if (cEnum != null)
                {
                    cNewDA.EnumType = cEnum;
                    // Anpassung Kind-loses CDO Enum (CDO_ENUM_WITHOUTKIND) -> BasicType = CDO_ENUM
                    if (cNewDA.ConditionalType)
                    {
                        // A conditional type takes the enum's name as its basic type.
                        cNewDA.BasicType = cEnum.Name;
                        string CDO_ENUM_WITHOUTKIND = "Kind";
                        // When the model does not know this enum, a name ending in "Kind" and
                        // longer than four characters loses that text. For example, "ModeKind"
                        // becomes "Mode", while "Kind" alone is kept.
                        if (!C61850Model.ExitsEnum(cEnum.Name))
                        {
                            if (cEnum.Name.Length > CDO_ENUM_WITHOUTKIND.Length && cEnum.Name.Substring(cEnum.Name.Length - CDO_ENUM_WITHOUTKIND.Length) == CDO_ENUM_WITHOUTKIND)
                            {
                                // Replace removes every "Kind" in the name, not only the ending.
                                cNewDA.BasicType = cEnum.Name.Replace(CDO_ENUM_WITHOUTKIND, "");
                            }
                        }
                    }

                    cNewDA.GetMyProperties(_eTarget);
                    cNewDA.SetFBName(ImportedProject, CGlobal.ENUM_61850_TARGET.Server);
                }
                else if (cDataType != null)
                {
                    GetSubAttributes(cDataType.ID, cNewDA);
                    cNewDA.PropertyTemplateName = "Prop_None";
                    cNewDA.GetMyProperties(_eTarget);
                    cNewDA.SetFBName(ImportedProject, CGlobal.ENUM_61850_TARGET.Server);
                }
                else
                {
                    // sMsg_SCLImportError1 gets the unresolved type id. The attribute stays in the
                    // project without children or value properties.
                    SetNewStatusMsg(cNewDA.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError1"), cNewDA.StructType);
                }
            }
        }

        /// <summary>
        /// Binds subscriber variables to server attributes through the ExtRef entries read from
        /// Inputs. Binding results from earlier runs are first cleared on every subscriber entry
        /// that has a variable name. Each ExtRef with service type "0" is then matched against the
        /// GOOSE that owns each subscriber entry. On a match, the intAddr path is followed into the
        /// project and the variable name is written there. The subscriber entry then records the
        /// bound element's 61850 path.
        /// </summary>
        private void ExtRef()
        {
            // Any exception in this pass is caught and dropped without a message. Bindings made
            // before it remain, and later ones are not made.
            try
            {
                // Entries come from the global subscriber project, not from the imported file.
                List<CSubscriberEntry> ListOfSubs = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>(typeof(CSubscriberEntry));
                // Only entries with a variable name take part. Entries without one are neither
                // cleared nor bound.
                ListOfSubs.RemoveAll(x => string.IsNullOrEmpty(x.Varname));

                if (ListOfSubs.Count > 0)
                {
                    foreach (var item in ListOfSubs)
                    {
                        // Cleared first, so an entry not matched in this import ends with an empty
                        // reference rather than a stale one.
                        item.BoundReferenceName = string.Empty;
                    }

                    foreach (CExtRef cExtRef in ImportedProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef)))
                    {
                        // ExtRef nur verwenden, wenn Service-Type = 0 
                        if (cExtRef.Properties.Exists(x => x.Name == "serviceType") && cExtRef.GetPropertyValueByName("serviceType") == "0")
                        {
                            // Several subscriber entries can match the same ExtRef. Each writes
                            // the same element in turn, so the last one's variable stays on the
                            // element.
                            foreach (var cSubsEntry in ListOfSubs)
                            {
                                // The entry's parent must be a CGoose in the subscriber project.
                                // Entries under any other parent are skipped.
                                CGoose cGoose = CGlobal.cSubscriberProject.Find(x => x is CGoose && x.ID == cSubsEntry.IDParent) as CGoose;
                                // The GOOSE is matched on source logical device, source logical
                                // node class and control block name. Prefix and instance are not
                                // compared.
                                if (cGoose != null && cExtRef.GetPropertyValueByName("srcLDInst") == cGoose.srcLDInst && cExtRef.GetPropertyValueByName("srcLNClass") == cGoose.srcLNClass && cExtRef.GetPropertyValueByName("srcCBName") == cGoose.Name)
                                {
                                    // intAddr is taken as a dot-separated path from a top-level
                                    // element of the imported project.
                                    IBaseElement iGooseElement = GetElementByPath(cExtRef.GetPropertyValueByName("intAddr").Split('.').ToList());
                                    if (iGooseElement != null)
                                    {
                                        // The subscriber's variable name becomes the element's
                                        // object variable.
                                        iGooseElement.SetProperty("Server_ObjectVariable", cSubsEntry.Varname);
                                        // The path written back uses "." between every level, as
                                        // built by Get61850Path.
                                        cSubsEntry.BoundReferenceName = ImportedProject.Get61850Path(iGooseElement.ID, ".");

                                        // For an attribute, the texts of the nodes that
                                        // GetParentNodes returns up to its data object are
                                        // refreshed. Each text is also copied to its
                                        // ReferenceNode, so a tree already shown reflects the new
                                        // variable.
                                        if (iGooseElement is CDataAttribute)
                                        {
                                            // GetParentByType finds the nearest enclosing data
                                            // object, which bounds the refresh.
                                            IBaseElement iParent = ImportedProject.GetParentByType(iGooseElement.ID, typeof(CDataObject));
                                            foreach (IBaseElement cParent in ImportedProject.GetParentNodes(iGooseElement.ID, iParent.ID))
                                            {
                                                if (cParent is CDataAttribute)
                                                {
                                                    ((CDataAttribute)cParent).SetText_Server(ImportedProject);
                                                }
                                                else if (cParent is CDataObject)
                                                {
                                                    ((CDataObject)cParent).SetText_Server(ImportedProject);
                                                }

                                                // ReferenceNode is set only for elements already
                                                // shown somewhere, so null means there is nothing to
                                                // update.
                                                if (cParent.ReferenceNode != null)
                                                {
                                                    cParent.ReferenceNode.Text = cParent.Text;
                                                }
                                            }
                                        }
                                    }

                                }

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Follows a list of names down the project tree and returns the last element reached, or
        /// null as soon as a step has no match. The first name must be a top-level element.
        /// Children of a logical device are matched by Text (prefix + class + instance, e.g.
        /// "Q0XCBR1"), and all other children by Name. An empty list returns null.
        /// </summary>
        public IBaseElement GetElementByPath(List<string> ListOfEntry)
        {
            IBaseElement Element = null;
            foreach (string sItem in ListOfEntry)
            {
                // The first step searches only elements with no parent, which are the servers
                // created by Read_IED.
                if (Element == null)
                {
                    List<IBaseElement> ListOfParents = ImportedProject.FindAll(x => x.IDParent == Guid.Empty);
                    Element = ListOfParents.Find(x => x.Name == sItem);
                }
                else if (Element is CLogicalDevice)
                {
                    // Logical node Names hold only the class, so their Text is the only value that
                    // tells two nodes of one class apart.
                    Element = Element.Subnodes.Find(x => x.Text == sItem);
                }
                else
                {
                    Element = Element.Subnodes.Find(x => x.Name == sItem);
                }
                // Stopping here returns null for the whole path, never a partly matched element.
                if (Element == null)
                {
                    break;
                }
            }
            return Element;
        }

        /// <summary>
        /// Creates one child per array index under an array attribute and resolves each through
        /// NewAttribute. It returns true when elements were built. For ArrayCount 3, children get
        /// ArrayIx 0, 1 and 2. The children keep ArrayCount, but NewAttribute does not call this
        /// method on them, so only one level of elements is created.
        /// </summary>
        private bool ArrayCheck(CDataAttribute cNewDA)
        {
            if (cNewDA.ArrayCount > 0)
            {
                for (int i = 0; i < cNewDA.ArrayCount; i++)
                {
                    // Each element starts as a copy of the array node, including its struct type,
                    // so NewAttribute can expand it the same way.
                    CDataAttribute cArrayDA = (CDataAttribute)cNewDA.Clone();

                    cArrayDA.GetMyProperties(_eTarget);
                    // The index is set after GetMyProperties, so the freshly loaded properties do
                    // not replace it.
                    cArrayDA.ArrayIx = i;
                    cArrayDA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;

                    ImportedProject.AddElement(cNewDA.ID, cArrayDA);
                    NewAttribute(cArrayDA);
                }
                // The caller uses true to skip resolving the array node itself, since its elements
                // carry the content.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes data set entries that do not resolve to an element of the imported model, then
        /// removes data sets left with no entries. Entries that do resolve receive the private data
        /// recorded for their name. Removal waits until after the checks, so all entries are judged
        /// against the same tree. For example, a data set whose two entries both fail loses both
        /// entries, and then the data set itself.
        /// </summary>
        private void CheckDataSets(Action<string> SetStatus)
        {
            List<CDataSetEntry> ListOfDSEntryToDelete = new List<CDataSetEntry>();
            List<CDataSet> ListOfDSToDelete = new List<CDataSet>();
            // A copied list of all entries across every data set in the project.
            List<CDataSetEntry> ListOfDSEntry = ImportedProject.GetElementsByType(typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList();
            foreach (CDataSetEntry cDSEntry in ListOfDSEntry)
            {                
                if (SetStatus != null)
                {
                    SetStatus.Invoke("Check DataSet entry: " + cDSEntry.Name);
                }
                // CheckDSEntry also fills the entry's properties from the element it resolves to.
                if (!CheckDSEntry(ImportedProject, cDSEntry))
                {
                    SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLDSCheck"), cDSEntry.Name);
                    ListOfDSEntryToDelete.Add(cDSEntry);
                }
                else
                {
                    // Private records are matched by exact Source text against the entry name that
                    // Read_Dataset built, e.g. "LD0/GGIO1.ST.Ind1.stVal".
                    if (_ListOfPrivateDSEntryData.Count > 0)
                    {
                        // eventuelle private Daten vergeben
                        List<CPrivateDSEntryData> cPrivData = _ListOfPrivateDSEntryData.FindAll(x => x.Source == cDSEntry.Name);
                        // Each matching record is applied in list order. A later record for the
                        // same property overwrites an earlier one.
                        foreach (CPrivateDSEntryData cData in cPrivData)
                        {
                            SetPrivateData(cData, cDSEntry);
                        }
                    }
                }
            }
            // A warning naming each entry was already added in the loop above.
            foreach (CDataSetEntry cDataSetEntryToDelete in ListOfDSEntryToDelete)
            {
                ImportedProject.Remove(cDataSetEntryToDelete);
            }

            // Checked after entry removal, so data sets emptied just now are caught too.
            List<CDataSet> ListOfDataSet = ImportedProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
            foreach (CDataSet cDS in ListOfDataSet)
            {
                // A data set with no child elements left is removed.
                if (!ImportedProject.HaveSubElements(cDS))
                {
                    ListOfDSToDelete.Add(cDS);
                }
            }
            foreach (CDataSet cDataSetToDelete in ListOfDSToDelete)
            {
                ImportedProject.Remove(cDataSetToDelete);
            }
        }

        /// <summary>
        /// Decides whether a data set entry points to something in the project. It resolves the
        /// enclosing server, then the logical device by instance name, the logical node by Text,
        /// and the data object, and finally either the named attribute or any descendant attribute
        /// with the entry's FC. When the target resolves, the entry's properties are filled from
        /// the found element. Any step that finds nothing returns false.
        /// </summary>
        private bool CheckDSEntry(C61850Project cProject, CDataSetEntry cDSEntry)
        {
            Guid guidParent = Guid.Empty;
            IBaseElement iLogicalNode, iDataObject;

            // The entry's own server bounds the search. Without one, guidParent stays Guid.Empty
            // and the logical device is looked for among top-level elements.
            IBaseElement iServer = cProject.GetParentByType(cDSEntry.ID, typeof(CServer));
            if (iServer != null && iServer.GetType() == typeof(CServer))
            {
                guidParent = iServer.ID;
            }

            // Logical devices carry their inst as Name, set in Read_AccessPoint.
            IBaseElement iLogicalDevice = cProject.Find(x => x.IDParent == guidParent && x.Name == cDSEntry.LogicalDeviceInstance);
            if (iLogicalDevice != null)
            {
                // Logical node Text is prefix + class + instance. For example, prefix "", class
                // "GGIO" and instance "1" give "GGIO1".
                iLogicalNode = cProject.Find(x => x.IDParent == iLogicalDevice.ID && x.Text == cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance);
                if (iLogicalNode != null)
                {
                    // From a logical node, GetDSElement compares the whole DO name with each data
                    // object's GetName.
                    iDataObject = GetDSElement(iLogicalNode.ID, cDSEntry.DOName, cProject);
                    if (iDataObject != null)
                    {
                        // With a DA name, only that attribute path counts.
                        if (!string.IsNullOrEmpty(cDSEntry.DAName))
                        {
                            IBaseElement iDataAttribute = GetDSElement(iDataObject.ID, cDSEntry.DAName, cProject);
                            if (iDataAttribute != null)
                            {
                                cDSEntry.GetMyProperties(iDataAttribute, cProject);
                            }

                            // True only when the attribute path resolved. Properties were taken
                            // from it just above.
                            return !(iDataAttribute == null);
                        }
                        else
                        {
                            // Without a DA name, the entry is valid when at least one attribute at
                            // any depth below the data object has the entry's FC. The properties
                            // are taken from the data object itself.
                            foreach (var item in cProject.GetAllChildNodes(iDataObject.ID))
                            {
                                // FC is compared by exact text, so "ST" and "st" differ.
                                if (item is CDataAttribute && ((CDataAttribute)item).FC == cDSEntry.FC)
                                {
                                    cDSEntry.GetMyProperties(iDataObject, cProject);
                                    return true;
                                }
                            }
                            return false;
                        }
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Finds the element a data set path names below a parent. Under a logical node, the whole
        /// path is compared with each data object's GetName and the first equal one wins. Under any
        /// other parent, the path is split at dots and each part is matched by Name one level
        /// deeper. For example, "origin.orCat" takes two steps. A missing step returns null.
        /// </summary>
        private IBaseElement GetDSElement(Guid guidParent, string sPath, C61850Project cProject)
        {
            IBaseElement iResult = null;
            // A null path is treated as empty. Splitting "" gives one empty part, which matches
            // only an element with an empty Name.
            string[] Path = (sPath ?? string.Empty).Split('.');

            // The parent type decides the match rule. Data objects need GetName because their Name
            // was cut to the model base name in GetObject.
            if (cProject.GetElementById(guidParent) is CLogicalNode)
            {
                foreach (CDataObject cDO in cProject.GetElementsByTypeT<CDataObject>(typeof(CDataObject), cProject.GetElementById(guidParent)))
                {
                    if (sPath == cDO.GetName())
                    {
                        iResult = cDO;
                        break;
                    }
                }
            }
            else
            {
                // Each part narrows the parent, so the result is the element reached by the last
                // part.
                foreach (var sItem in Path)
                {
                    iResult = cProject.Find(x => x.IDParent == guidParent && x.Name == sItem);
                    if (iResult != null)
                    {
                        guidParent = iResult.ID;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return iResult;
        }

        /// <summary>
        /// Copies the Header attributes into Header, matching attribute names in any letter case.
        /// </summary>
        private void Read_Header(XmlNode tnMainNode)
        {
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "id")
                {
                    Header.ID = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "version")
                {
                    Header.Version = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "revision")
                {
                    Header.Revision = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "toolID".ToLower())
                {
                    Header.ToolID = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "nameStructure".ToLower())
                {
                    // Only "FuncName" in any case selects FuncName. Every other value, including
                    // an empty one, selects IEDName.
                    Header.NameStrcture = (xAttr.InnerText.ToLower() == "FuncName".ToLower()) ? Enum_NameStrcture.FuncName : Enum_NameStrcture.IEDName;
                }
            }
        }

        /// <summary>
        /// Applies a top-level Private element. Its values go to global state: the "Server" task
        /// settings and the already loaded server project. A Private that comes after the IED
        /// sections in the file does not reach those servers, because Read_IED copies
        /// SCLPrivateTagEnable from the global server when each IED is read.
        /// </summary>
        private void Read_GeneralPrivate(XmlNode tnMainNode)
        {
            string sType = string.Empty;
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "type")
                {
                    sType = xAttr.InnerText;
                }
            }

            // A Private without a type or without text changes nothing.
            if (!string.IsNullOrEmpty(sType) && !string.IsNullOrEmpty(tnMainNode.InnerText))
            {
                switch (sType)
                {
                    // Type names are compared case-sensitively. Unknown types are ignored.
                    case "ServerPriority":
                        if (CGlobal.IsNumeric(tnMainNode.InnerText))
                        {
                            // A non-numeric priority is ignored. This expects a task named
                            // "Server" in CGlobal.ListOfTasks.
                            CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority = System.Convert.ToInt32(tnMainNode.InnerText);
                        }
                        break;
                    case "ServerInterval":
                        // The interval is stored as text without any check.
                        CGlobal.ListOfTasks.Find(x => x.Name == "Server").Interval = tnMainNode.InnerText;
                        break;
                    case "SCLPrivateTagEnable":
                        // Accepts "true" in any case or "1". Every other text turns the flag off.
                        CGlobal.cServerProject.GetServer().SCLPrivateTagEnable = tnMainNode.InnerText.ToLower() == "true" || tnMainNode.InnerText == "1";
                        break;
                }
            }
        }

        /// <summary>
        /// Reads every SubNetwork into _ListOfSubnetwork and every ConnectedAP, of any subnetwork,
        /// into the flat _ListOfConnectedAP. Address, GSE and PhysConn P entries are parsed by
        /// GetPType. Element and attribute names are compared in any letter case. A ConnectedAP is
        /// stored even when its apName or iedName is missing, in which case it cannot be matched
        /// later.
        /// </summary>
        private void Read_Communication(XmlNode tnMainNode)
        {
            // SubNetwork:      Name, Type
            // Text:            InhalT         
            // BitRate:         Unit, Multiplier, InhalT
            // ConnectedAP:     ApName, IedName

            //            Address          CPType
            //               IP            IP, InhalT
            //               IP-SUBNET     IP-SUBNET, InhalT
            //               IP-GATEWAY    IP-GATEWAY, InhalT
            //               OSI-PSEL      OSI-PSEL, InhalT
            //               OSI-SSEL      OSI-SSEL, InhalT
            //               OSI-TSEL      OSI-TSEL, InhalT
            //               OSI-AP-Title  OSI-AP-Title, InhalT
            //               OSI-AP-Invoke OSI-AP-Invoke, InhalT 
            //               OSI-AE-Title  OSI-AE-Title, InhalT
            //               OSI-AE-Invoke OSI-AE-Invoke, InhalT

            //            GSE              RCBName, DeviceName
            //               Address       CPType
            //               MinTime       InhalT
            //               MaxTime       InhalT

            //            PhysConn         PType
            //               Type          RoleType, InhalT


            foreach (XmlNode tnNode in tnMainNode.ChildNodes)
            {
                // Other children of Communication are skipped.
                if (tnNode.Name.ToLower() == "SubNetwork".ToLower())
                {
                    // Setzen der Attribute
                    CSubnetwork cNewSubnetwork = new CSubnetwork();
                    foreach (XmlAttribute xAttr in tnNode.Attributes)
                    {
                        if (xAttr.Name.ToLower() == "name")
                        {
                            cNewSubnetwork.Name = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "type")
                        {
                            cNewSubnetwork.Type = xAttr.InnerText;
                        }
                    }
                    //Setzen der Nodes
                    foreach (XmlNode xtnMainNode in tnNode.ChildNodes)
                    {
                        // Text and BitRate of the same subnetwork overwrite each other if
                        // repeated, so the last one wins.
                        if (xtnMainNode.Name.ToLower() == "Text".ToLower())
                        {
                            cNewSubnetwork.Text = xtnMainNode.InnerText;
                        }
                        else if (xtnMainNode.Name.ToLower() == "BitRate".ToLower())
                        {
                            foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                            {
                                if (xAttr.Name.ToLower() == "unit")
                                {
                                    cNewSubnetwork.Bitrate.Unit = xAttr.InnerText;
                                }
                                else if (xAttr.Name.ToLower() == "multiplier")
                                {
                                    cNewSubnetwork.Bitrate.Multiplier = xAttr.InnerText;
                                }
                            }
                            // The bit rate value is kept as text. Unit and multiplier come from
                            // its attributes.
                            cNewSubnetwork.Bitrate.Value = xtnMainNode.InnerText;
                        }
                        else if (xtnMainNode.Name.ToLower() == "ConnectedAP".ToLower())
                        {
                            // Setzen der Attribute
                            CConnectedAP cNewAp = new CConnectedAP();
                            // Read_AccessPoint later needs both names to match, exactly and
                            // case-sensitively.
                            foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                            {
                                if (xAttr.Name.ToLower() == "apName".ToLower())
                                {
                                    cNewAp.ApName = xAttr.InnerText;
                                }
                                else if (xAttr.Name.ToLower() == "iedName".ToLower())
                                {
                                    cNewAp.IedName = xAttr.InnerText;
                                }
                            }
                            // Setzen der Nodes
                            foreach (XmlNode xttnMainNode in xtnMainNode.ChildNodes)
                            {
                                // Only P children are read from Address, so their type attributes
                                // drive the server's IP and OSI settings.
                                if (xttnMainNode.Name.ToLower() == "Address".ToLower())
                                {
                                    foreach (XmlNode cNode in xttnMainNode.ChildNodes)
                                    {
                                        if (cNode.Name.ToLower() == "P".ToLower())
                                        {
                                            cNewAp.AddressList.Add(GetPType(cNode));
                                        }
                                    }
                                }
                                else if (xttnMainNode.Name.ToLower() == "GSE".ToLower())
                                {
                                    //Setzen der Attribute
                                    CGSE cNewGSE = new CGSE();
                                    // ldInst and cbName identify the control block.
                                    // Read_GooseBlock compares them with the logical device name
                                    // and the GOOSE name.
                                    foreach (XmlAttribute xAttr in xttnMainNode.Attributes)
                                    {
                                        if (xAttr.Name.ToLower() == "ldInst".ToLower())
                                        {
                                            cNewGSE.DeviceName = xAttr.InnerText;
                                        }
                                        else if (xAttr.Name.ToLower() == "cbName".ToLower())
                                        {
                                            cNewGSE.RCBName = xAttr.InnerText;
                                        }
                                    }
                                    // Setzen der Nodes
                                    foreach (XmlNode xxtnMainNode in xttnMainNode.ChildNodes)
                                    {
                                        if (xxtnMainNode.Name.ToLower() == "MinTime".ToLower())
                                        {
                                            cNewGSE.MinTime = xxtnMainNode.InnerText;
                                        }
                                        else if (xxtnMainNode.Name.ToLower() == "MaxTime".ToLower())
                                        {
                                            cNewGSE.MaxTime = xxtnMainNode.InnerText;
                                        }
                                        else if (xxtnMainNode.Name.ToLower() == "Address".ToLower())
                                        {
                                            foreach (XmlNode cNode in xxtnMainNode.ChildNodes)
                                            {
                                                if (cNode.Name.ToLower() == "P".ToLower())
                                                {
                                                    cNewGSE.AddressList.Add(GetPType(cNode));
                                                }
                                            }
                                        }
                                    }
                                    // Each GSE is kept in the access point. Read_GooseBlock takes
                                    // MAC address, APPID, VLAN values and times from it.
                                    cNewAp.GSEList.Add(cNewGSE);
                                }
                                else if (xttnMainNode.Name.ToLower() == "PhysConn".ToLower())
                                {
                                    //Setzen der Nodes
                                    foreach (XmlNode xxtnMainNode in xttnMainNode.ChildNodes)
                                    {
                                        // PhysConn entries use the same P parser, but they are
                                        // stored in a separate address list.
                                        if (xxtnMainNode.Name.ToLower() == "P".ToLower())
                                        {
                                            cNewAp.PhysConn.AddressList.Add(GetPType(xxtnMainNode));
                                        }
                                    }
                                }
                            }
                            // The access point is stored in the flat list, not in its subnetwork
                            // object.
                            _ListOfConnectedAP.Add(cNewAp);
                        }
                    }
                    // Added after all children are read, including subnetworks with no
                    // ConnectedAP.
                    _ListOfSubnetwork.Add(cNewSubnetwork);
                }
            }
        }

        /// <summary>
        /// Creates one server per IED element at the top level of the project. It copies the IED
        /// attributes into server properties and then reads Private, Services and AccessPoint
        /// children in document order. Attributes come before child nodes, so the server name is
        /// known when Read_AccessPoint searches the ConnectedAP list with it.
        /// </summary>
        private void Read_IED(XmlNode tnMainNode, Action<string> SetStatus)
        {
            // IED-Node
            // Private-Node          optional
            //    Type:    Enum_SCL_PType:   SCLPrivateTagEnable,
            //                               ServerPriority,
            //                               ServerInterval
            // Services-Node        zwingend
            // AccessPoint-Node     zwingend


            CServer cNewServer = new CServer();
            // Properties are loaded first, so the SetProperty calls below fill existing entries.
            cNewServer.GetMyProperties(_eTarget);
            // Added with Guid.Empty as parent, which makes each IED a root that GetElementByPath
            // and Read_ReportBlock can find among top-level elements.
            ImportedProject.AddElement(Guid.Empty, cNewServer);

            //IED-Node
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    // The status callback fires only when a name attribute exists.
                    cNewServer.Name = xAttr.InnerText;
                    cNewServer.SetProperty("ServerName", cNewServer.Name);
                    if (SetStatus != null)
                    {
                        SetStatus.Invoke("Read object: IED " + cNewServer.Name);
                    }
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewServer.SetProperty("Description", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "type")
                {
                    cNewServer.SetProperty("TypeName", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "manufacturer")
                {
                    // The property name is used exactly as spelled here. It must match the name in
                    // the server's property template.
                    cNewServer.SetProperty("Manufacterer", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "configversion")
                {
                    cNewServer.SetProperty("ConfigVersion", xAttr.InnerText);
                }
            }
            // The tree text is the IED name, or null when the element has no name attribute.
            cNewServer.Text = cNewServer.Name;
            // Taken from the global server project, which Read_GeneralPrivate may have changed if
            // that Private came earlier in the file.
            cNewServer.SCLPrivateTagEnable = CGlobal.cServerProject.GetServer().SCLPrivateTagEnable;
            foreach (XmlNode tnNodeIED in tnMainNode.ChildNodes)
            {
                // Child names are compared in any letter case. Anything else below an IED is
                // ignored.
                if (tnNodeIED.Name.ToLower() == "private")
                {
                    // Private-Node
                    SetPrivateData(ExtractPrivateData(tnNodeIED), cNewServer);
                }
                else if (tnNodeIED.Name.ToLower() == "services")
                {
                    // Services-Node
                    Read_Service(tnNodeIED, cNewServer);
                }
                else if (tnNodeIED.Name.ToLower() == "accesspoint")
                {
                    // AccessPoint-Node
                    Read_AccessPoint(tnNodeIED, cNewServer);
                }
            }
        }

        /// <summary>
        /// Reads only the attribute data of one IED into a new top-level server. The same
        /// properties are set as in Read_IED, but no child element is read.
        /// </summary>
        private void Read_IEDOverview(XmlNode tnMainNode, Action<string> SetStatus)
        {
            CServer cNewServer = new CServer();
            cNewServer.GetMyProperties(_eTarget);
            // Each IED in the file adds its own top-level server, in file order.
            ImportedProject.AddElement(Guid.Empty, cNewServer);

            //IED-Node
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewServer.Name = xAttr.InnerText;
                    cNewServer.SetProperty("ServerName", cNewServer.Name);
                    if (SetStatus != null)
                    {
                        SetStatus.Invoke("Read object: IED " + cNewServer.Name);
                    }
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewServer.SetProperty("Description", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "type")
                {
                    cNewServer.SetProperty("TypeName", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "manufacturer")
                {
                    cNewServer.SetProperty("Manufacterer", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "configversion")
                {
                    cNewServer.SetProperty("ConfigVersion", xAttr.InnerText);
                }
            }
            cNewServer.Text = cNewServer.Name;
            // The flag is copied as in Read_IED, so the overview servers show the current global
            // setting.
            cNewServer.SCLPrivateTagEnable = CGlobal.cServerProject.GetServer().SCLPrivateTagEnable;
        }

        /// <summary>
        /// Builds the server from the IED attributes as Read_IED does, but adds it and reads its
        /// children only when its name equals cServer.Name. Otherwise the new server is simply not
        /// kept and no message is added. If no IED matches, the project stays empty.
        /// </summary>
        private void Read_IED(XmlNode tnMainNode, Action<string> SetStatus, CServer cServer)
        {
            // IED-Node
            // Private-Node          optional
            //    Type:    Enum_SCL_PType:   SCLPrivateTagEnable,
            //                               ServerPriority,
            //                               ServerInterval
            // Services-Node        zwingend
            // AccessPoint-Node     zwingend

            CServer cNewServer = new CServer();
            // The server is not added to the project yet, so an IED that is rejected leaves no
            // trace in it.
            cNewServer.GetMyProperties(_eTarget);

            //IED-Node
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewServer.Name = xAttr.InnerText;
                    cNewServer.SetProperty("ServerName", cNewServer.Name);
                    if (SetStatus != null)
                    {
                        SetStatus.Invoke("Read object: IED " + cNewServer.Name);
                    }
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewServer.SetProperty("Description", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "type")
                {
                    cNewServer.SetProperty("TypeName", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "manufacturer")
                {
                    cNewServer.SetProperty("Manufacterer", xAttr.InnerText);
                }
                else if (xAttr.Name.ToLower() == "configversion")
                {
                    cNewServer.SetProperty("ConfigVersion", xAttr.InnerText);
                }
            }
            cNewServer.Text = cNewServer.Name;
            cNewServer.SCLPrivateTagEnable = CGlobal.cServerProject.GetServer().SCLPrivateTagEnable;

            // The comparison is exact and case-sensitive. An IED without a name attribute matches
            // only a server whose Name is null.
            if (cNewServer.Name == cServer.Name)
            {
                // Added only now, once the name is known to match, so only one server can come
                // from a file with several IEDs of other names.
                ImportedProject.AddElement(Guid.Empty, cNewServer);
                foreach (XmlNode tnNodeIED in tnMainNode.ChildNodes)
                {
                    if (tnNodeIED.Name.ToLower() == "private")
                    {
                        // Private-Node
                        SetPrivateData(ExtractPrivateData(tnNodeIED), cNewServer);
                    }
                    else if (tnNodeIED.Name.ToLower() == "services")
                    {
                        // Services-Node
                        Read_Service(tnNodeIED, cNewServer);
                    }
                    else if (tnNodeIED.Name.ToLower() == "accesspoint")
                    {
                        // AccessPoint-Node
                        Read_AccessPoint(tnNodeIED, cNewServer);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches each template element to its reader and reports its id through the status
        /// callback. The order of DOType, DAType and EnumType within this section does not matter,
        /// since they only fill lists. LNodeType, however, attaches data objects to logical nodes
        /// that must already be in the project.
        /// </summary>
        private void Read_DataTypeTemplates(XmlNode tnMainNode, Action<string> SetStatus)
        {
            foreach (XmlNode tnNodeTypes in tnMainNode.ChildNodes)
            {
                // Text and comment nodes have no Attributes collection, so they are excluded from
                // the status report.
                if (SetStatus != null && tnNodeTypes.Attributes != null)
                {
                    string sName = string.Empty;
                    foreach (XmlAttribute xAttr in tnNodeTypes.Attributes)
                    {
                        if (xAttr.Name.ToLower() == "id")
                        {
                            sName = xAttr.InnerText;
                            break;
                        }
                    }
                    SetStatus.Invoke("Read object: " + tnNodeTypes.Name + ": " + sName);
                }
                // Template names are matched in any letter case. Other elements are ignored.
                if (tnNodeTypes.Name.ToLower() == "LNodeType".ToLower())
                {
                    // LNodeType
                    Read_LNodeType(tnNodeTypes);
                }
                else if (tnNodeTypes.Name.ToLower() == "DOType".ToLower())
                {
                    // DOType
                    Read_DOType(tnNodeTypes);
                }
                else if (tnNodeTypes.Name.ToLower() == "DAType".ToLower())
                {
                    // DAType
                    Read_DAType(tnNodeTypes);
                }
                else if (tnNodeTypes.Name.ToLower() == "EnumType".ToLower())
                {
                    // EnumType
                    Read_EnumType(tnNodeTypes);
                }
            }
        }

        /// <summary>
        /// Adds one CService to the server for every child node of Services. Unknown names,
        /// including comment nodes, get Enum_Service.None. Service names are compared
        /// case-sensitively. DynDataSet also writes its max and maxAttributes into the server's
        /// property template.
        /// </summary>
        private void Read_Service(XmlNode tnMainNode, CServer cNewServer)
        {
            CService cNewService;
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                // A new service per child, so repeated elements give repeated entries.
                cNewService = new CService();
                // Comment nodes have the name "#comment" and end in the default branch.
                switch (xtnMainNode.Name)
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
                        // Both limits are written only when the server template has both
                        // properties. Otherwise the attributes are kept only in the service entry.
                        CProperty cMax = cNewServer.GetPropertyByName("DynDataSet_Max");
                        CProperty cAttrMax = cNewServer.GetPropertyByName("DynDataSet_AttrMax");
                        // Set_UInt32 receives the text as found. Attribute names here are
                        // case-sensitive.
                        if (cMax != null && cAttrMax != null)
                        {
                            foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                            {
                                if (xAttr.Name == "max")
                                {
                                    cMax.Value.Set_UInt32(xAttr.InnerText);
                                }
                                else if (xAttr.Name == "maxAttributes")
                                {
                                    cAttrMax.Value.Set_UInt32(xAttr.InnerText);
                                }
                            }
                        }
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
                    case "ConfLNs": //Edition 2007
                        cNewService.Type = Enum_Service.ConfLNs;
                        break;
                    default:
                        cNewService.Type = Enum_Service.None;
                        break;
                }

                // Comment and text nodes have a null Attributes collection, so this guard keeps
                // them from failing here.
                if (xtnMainNode.Attributes != null && xtnMainNode.Attributes.Count > 0) // for DynDataSet, DynAssociation and TimerActivatedControl
                {
                    CServiceAttribute cNewServiceAttribute;
                    cNewService.Attributes = new List<CServiceAttribute>();
                    foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                    {
                        cNewServiceAttribute = new CServiceAttribute();
                        cNewServiceAttribute.Name = xAttr.Name;
                        cNewServiceAttribute.Name = xAttr.InnerText;
                        cNewService.Attributes.Add(cNewServiceAttribute);
                    }
                }
                // Every child ends in the list, including None entries.
                cNewServer.SupportedServices.Add(cNewService);
            }
        }

        /// <summary>
        /// Applies the AccessPoint attributes to the server, copies the addresses of the matching
        /// ConnectedAP into server properties, then reads the Server element: timeout,
        /// authentication and logical devices. Each LDevice becomes a CLogicalDevice under the
        /// server. Each of its LN0 and LN children becomes a logical node, and every child XML node
        /// is recorded for ReadData.
        /// </summary>
        private void Read_AccessPoint(XmlNode tnMainNode, CServer cNewServer)
        {
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewServer.AccessPointName = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewServer.Description = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "router")
                {
                    // "true" in any case selects Router, and any other value keeps the current
                    // type. If both router and clock are "true", the later attribute in document
                    // order wins.
                    cNewServer.ServerType = (xAttr.InnerText.ToLower() == "true") ? ENUM_SERVER_TYPE.Router : cNewServer.ServerType;
                }
                else if (xAttr.Name.ToLower() == "clock")
                {
                    cNewServer.ServerType = (xAttr.InnerText.ToLower() == "true") ? ENUM_SERVER_TYPE.Clock : cNewServer.ServerType;
                }
            }

            // Both the AP name and the IED name must match exactly. Without a Communication
            // section before the IED, nothing is found.
            CConnectedAP cRefObject = _ListOfConnectedAP.Find(x => x.ApName == cNewServer.AccessPointName && x.IedName == cNewServer.Name);
            // A missing access point gives the sMsg_SCLImportError3 warning with the server name.
            // Address properties keep their template defaults, and GOOSE blocks find no
            // communication parameters.
            if (cRefObject == null)
            {
                SetNewStatusMsg(cNewServer.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError3"), cNewServer.Name);
            }
            else
            {
                // The whole ConnectedAP is kept, because Read_GooseBlock later searches its GSE
                // list.
                cNewServer.AccessPoint = cRefObject;
                // Only the first P entry of each type is used. Types absent from the file leave
                // the property unchanged.
                CPType cPTypeIP = cRefObject.AddressList.Find(x => x.Type == Enum_PType.IP);
                if (cPTypeIP != null)
                {
                    cNewServer.SetProperty("ServerIPAdress", cPTypeIP.Value);
                }

                CPType cPTypeSubnet = cRefObject.AddressList.Find(x => x.Type == Enum_PType.IP_SUBNET);
                if (cPTypeSubnet != null)
                {
                    cNewServer.SetProperty("ServerSubnetmask", cPTypeSubnet.Value);
                }

                CPType cPTypeGW = cRefObject.AddressList.Find(x => x.Type == Enum_PType.IP_GATEWAY);
                if (cPTypeGW != null)
                {
                    cNewServer.SetProperty("ServerGateway", cPTypeGW.Value);
                }

                CPType cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_PSEL);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_PSEL", cPType.Value);
                }

                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_SSEL);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_SSEL", cPType.Value);
                }
                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_TSEL);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_TSEL", cPType.Value);
                }
                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Qualifier);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_AEQualifier", cPType.Value);
                }
                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Title);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_APTitle", cPType.Value);
                }
                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_AP_Invoke);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_APInvokeID", cPType.Value);
                }
                cPType = cRefObject.AddressList.Find(x => x.Type == Enum_PType.OSI_AE_Invoke);
                if (cPType != null)
                {
                    cNewServer.SetProperty("ISOPara_AEInvokeID", cPType.Value);
                }
            }

            // Only Server children of the access point carry content. Other elements are skipped.
            foreach (XmlNode tnNodeServer in tnMainNode.ChildNodes)
            {
                if (tnNodeServer.Name.ToLower() == "Server".ToLower())
                {
                    // Server-Node

                    // Timeout-Attribut
                    foreach (XmlAttribute xAttr in tnNodeServer.Attributes)
                    {
                        // The timeout text is written unchanged to the server property.
                        if (xAttr.Name.ToLower() == "timeout")
                        {
                            cNewServer.SetProperty("Timeout", xAttr.InnerText);
                        }
                    }

                    // Authentication and LDevice are matched in any letter case.
                    foreach (XmlNode tnNode in tnNodeServer.ChildNodes)
                    {
                        if (tnNode.Name.ToLower() == "authentication")
                        {
                            // Authentication-Node
                            foreach (XmlAttribute xAttr in tnNode.Attributes)
                            {
                                if (xAttr.Name.ToLower() == "none")
                                {
                                    // none="false" means authentication is on and gives "1";
                                    // none="true" gives "0".
                                    cNewServer.SetProperty("Authentication", xAttr.InnerText.ToLower() == "false" ? "1" : "0");
                                }
                                else if (xAttr.Name.ToLower() == "password")
                                {
                                    // password="true" gives "1". When both attributes are present,
                                    // the later one in document order decides.
                                    cNewServer.SetProperty("Authentication", xAttr.InnerText.ToLower() == "true" ? "1" : "0");

                                }
                            }
                        }
                        else if (tnNode.Name.ToLower() == "LDevice".ToLower())
                        {
                            // LDevice-Node
                            CLogicalDevice cLogicalDevice = new CLogicalDevice();
                            // Properties are loaded before adding, so the device is complete when
                            // it enters the project.
                            cLogicalDevice.GetMyProperties(_eTarget);
                            // Added under the server before its attributes are read. Name, Text
                            // and properties are filled in place on the already added object.
                            ImportedProject.AddElement(cNewServer.ID, cLogicalDevice);

                            // Attributes
                            foreach (XmlAttribute xAttr in tnNode.Attributes)
                            {
                                // The inst is used as Name and as Text. CheckDSEntry and
                                // GetElementByPath match logical devices on these.
                                if (xAttr.Name.ToLower() == "inst")
                                {
                                    cLogicalDevice.InstanceName = xAttr.InnerText;
                                    cLogicalDevice.Name = xAttr.InnerText;
                                    cLogicalDevice.Text = xAttr.InnerText;

                                    cLogicalDevice.SetProperty("LogicalDeviceName", cLogicalDevice.Name);
                                }
                                else if (xAttr.Name.ToLower() == "desc")
                                {
                                    cLogicalDevice.SetProperty("LogicalDeviceDescription", xAttr.InnerText);
                                }
                            }

                            // Every child node, not only LN and LN0, is recorded. ReadData later
                            // keeps only those that still find a logical node.
                            foreach (XmlNode xtnNode in tnNode.ChildNodes)
                            {
                                // The raw XML node is kept with its device, so DOI values can be
                                // read after GetReferences has built the attributes.
                                _ListOfDeviceData.Add(new CDeviceDataNode(cLogicalDevice, xtnNode));

                                // LN0 and LN take the same path. LLN0 handling follows from the
                                // class name inside Read_DeviceNodes.
                                if (xtnNode.Name.ToLower() == "LN0".ToLower())
                                {
                                    Read_DeviceNodes(xtnNode, cLogicalDevice);
                                }
                                else if (xtnNode.Name.ToLower() == "LN".ToLower())
                                {
                                    Read_DeviceNodes(xtnNode, cLogicalDevice);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a logical node for one LN or LN0 element under a logical device, together with
        /// its folders and contents. The class must exist in the 61850 model; otherwise a warning
        /// is added and the whole element, with its data sets, reports, GOOSE blocks and inputs, is
        /// skipped. Only LLN0 gets DataSets, Reports and GOOSE folders, so GSEControl, DataSet and
        /// ReportControl children of any other node find no folder and are ignored. Every node gets
        /// an Inputs folder.
        /// </summary>
        private void Read_DeviceNodes(XmlNode tnMainNode, CLogicalDevice cNewDevice)
        {
            CLogicalNode cNewNode = new CLogicalNode();
            CFolderGoose cGooseFolder = new CFolderGoose();
            CFolderDataSet cDataSetFolder = new CFolderDataSet();
            CFolderReport cReportFolder = new CFolderReport();
            CLogicalNode cLogicalNode;

            // Prefix and instance start as empty strings. An element without these attributes then
            // gives Text equal to the bare class, e.g. "LLN0".
            cNewNode.GetMyProperties(_eTarget);
            cNewNode.Prefix = string.Empty;
            cNewNode.Instance = string.Empty;
            // This file edition is only provisional and is replaced below by the model's edition
            // for the class.
            cNewNode.Edition = this.Edition;
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "lnClass".ToLower())
                {
                    cNewNode.Class = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "lnType".ToLower())
                {
                    cNewNode.LNType = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc".ToLower())
                {
                    cNewNode.Description = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "inst".ToLower())
                {
                    cNewNode.Instance = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "prefix".ToLower())
                {
                    cNewNode.Prefix = xAttr.InnerText;
                }
            }
            // The model's list of known logical node classes, searched by class name.
            List<CLogicalNode> ListOfLNClasses = C61850Model.GetLogicalNodes();
            if (ListOfLNClasses.Exists(x => x.Name == cNewNode.Class))
            {
                cLogicalNode = ListOfLNClasses.Find(x => x.Name == cNewNode.Class);
                // The model's edition, group, option and standard replace the values from the file
                // for this node.
                cNewNode.Edition = cLogicalNode.Edition;
                cNewNode.Group = cLogicalNode.Group;
                cNewNode.Option = cLogicalNode.Option;
                cNewNode.Standard = cLogicalNode.Standard;
                // The model's data object list is what GetObject later uses to split names like
                // "Ind12" into base name and instance.
                cNewNode.DataObjects = cLogicalNode.DataObjects;
            }
            else
            {
                // sMsg_SCLImportError_Model2 gets the class name. Returning here means nothing
                // below this LN element is read.
                SetNewStatusMsg(cNewNode.ID, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError_Model2"), cNewNode.Class);
                return;
            }
            // Added only after the class check, so unknown classes never appear in the project.
            ImportedProject.AddElement(cNewDevice.ID, cNewNode);

            // LogicalNode infos
            cNewNode.Name = cNewNode.Class;
            // Example: prefix "Q0", class "XCBR", instance "1" gives Text "Q0XCBR1". Name holds
            // only the class.
            cNewNode.Text = cNewNode.Prefix + cNewNode.Class + cNewNode.Instance;

            // LLN0 is recognised by class name, whether it came from an LN0 or an LN element.
            cNewNode.IsLLN0 = cNewNode.Name == "LLN0";
            if (!cNewNode.IsLLN0)
            {
                cNewNode.SetProperty("LogicalNodePrefix", cNewNode.Prefix);
                cNewNode.SetProperty("LogicalNodeInstance", cNewNode.Instance);
                cNewNode.SetProperty("LogicalNodeDescription", cNewNode.Description);
            }
            else
            {
                // LLN0 loads its own property template, which replaces the one loaded at the
                // start.
                cNewNode.GetMyProperties(_eTarget, "Prop_LLN0");
                cNewNode.SetProperty("LogicalNodeDescription", cNewNode.Description);

                // The three folders are added with Add and an IDParent set by hand, not with
                // AddElement.
                cDataSetFolder.GetMyProperties(_eTarget);
                cDataSetFolder.IDParent = cNewNode.ID;
                cDataSetFolder.Name = "DataSets";
                cDataSetFolder.Text = cDataSetFolder.Name;
                // Must exist before the child loop below, which finds the folder again by parent
                // and exact type.
                ImportedProject.Add(cDataSetFolder);

                cReportFolder.GetMyProperties(_eTarget);
                cReportFolder.IDParent = cNewNode.ID;
                cReportFolder.Name = "Reports";
                cReportFolder.Text = cReportFolder.Name;
                ImportedProject.Add(cReportFolder);

                cGooseFolder.GetMyProperties(_eTarget);
                cGooseFolder.IDParent = cNewNode.ID;
                cGooseFolder.Name = "GOOSE";
                cGooseFolder.Text = cGooseFolder.Name;
                ImportedProject.Add(cGooseFolder);
            }

            // Every logical node gets an Inputs folder, whether or not the file has an Inputs
            // element.
            CFolderInput inputFolder = new CFolderInput();
            inputFolder.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            inputFolder.Name = "Inputs";
            inputFolder.Text = inputFolder.Name;
            inputFolder.IDParent = cNewNode.ID;
            // Inserted at list position 1 rather than appended. The folder links to its node only
            // through IDParent.
            ImportedProject.Insert(1, inputFolder);


            // Children are read in document order. A GSEControl or ReportControl placed before a
            // DataSet therefore cannot yet turn that data set's name into an index.
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                // Element names are matched in any letter case.
                if (xtnMainNode.Name.ToLower() == "GSEControl".ToLower())
                {
                    // The folder is found by exact type under this node. On a node other than LLN0
                    // the result is null and the block is skipped.
                    cGooseFolder = (CFolderGoose)ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderGoose));
                    if (cGooseFolder != null)
                    {
                        Read_GooseBlock(cNewNode, xtnMainNode, cGooseFolder.ID);
                    }
                }
                else if (xtnMainNode.Name.ToLower() == "DataSet".ToLower())
                {
                    cDataSetFolder = (CFolderDataSet)ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderDataSet));
                    if (cDataSetFolder != null)
                    {
                        Read_Dataset(cNewNode, xtnMainNode, cDataSetFolder.ID);
                    }
                }
                else if (xtnMainNode.Name.ToLower() == "ReportControl".ToLower())
                {
                    cReportFolder = (CFolderReport)ImportedProject.Find(x => x.IDParent == cNewNode.ID && x.GetType() == typeof(CFolderReport));
                    if (cReportFolder != null)
                    {
                        Read_ReportBlock(cNewNode, xtnMainNode, cReportFolder.ID);
                    }
                }
                else if (xtnMainNode.Name.ToLower() == "Inputs".ToLower())
                {
                    // Inputs are read into the folder created above for this node.
                    ReadInputs(inputFolder.ID, xtnMainNode);
                }
            }
        }

        /// <summary>
        /// Turns each ExtRef child of an Inputs element into a CExtRef under the given folder.
        /// Attribute names are compared case-sensitively, and each value goes to a property only
        /// when that property exists. serviceType is stored as the ID of the matching entry in
        /// ENUM_ServiceType, which is the value ExtRef() compares with "0".
        /// </summary>
        private void ReadInputs(Guid guiParent, XmlNode tnMainNode)
        {
            foreach (XmlNode cNode in tnMainNode.ChildNodes)
            {
                // Only elements named exactly "ExtRef" are read.
                if (cNode.Name == "ExtRef")
                {
                    CExtRef extRef = new CExtRef();
                    extRef.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

                    // Added before its attributes are read. The properties are filled on the
                    // object already in the project.
                    ImportedProject.AddElement(guiParent, extRef);

                    // Set to empty first, so an ExtRef without srcLNInst carries "" instead of the
                    // template default.
                    extRef.SetPropertyIfExits("srcLNInst", "");

                    foreach (XmlAttribute xmlAttr in cNode.Attributes)
                    {
                        if (xmlAttr.Name == "iedName")
                        {
                            extRef.SetPropertyIfExits("IEDName", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "ldInst")
                        {
                            extRef.SetPropertyIfExits("LDInst", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "prefix")
                        {
                            extRef.SetPropertyIfExits("LNPrefix", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "lnClass")
                        {
                            extRef.SetPropertyIfExits("LNClass", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "lnInst")
                        {
                            extRef.SetPropertyIfExits("LNInst", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "doName")
                        {
                            extRef.SetPropertyIfExits("DoName", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "daName")
                        {
                            extRef.SetPropertyIfExits("DaName", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "intAddr")
                        {
                            extRef.SetPropertyIfExits("intAddr", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "serviceType")
                        {
                            // serviceType is handled only when the template has that property.
                            if (extRef.Properties.Exists(x => x.Name == "serviceType"))
                            {
                                var enumServiceType = CPropertyModel.GetEnum("ENUM_ServiceType");
                                // The file text is matched against entry descriptions. An unknown
                                // text leaves the template default.
                                var item = enumServiceType.Entries.Find(x => x.Description == xmlAttr.InnerText);
                                if (item != null)
                                {
                                    // The enum entry's ID is stored as text.
                                    extRef.GetPropertyByName("serviceType").Value.Value = item.ID.ToString();
                                }
                            }
                        }
                        else if (xmlAttr.Name == "srcLDInst")
                        {
                            extRef.SetPropertyIfExits("srcLDInst", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "srcPrefix")
                        {
                            extRef.SetPropertyIfExits("srcPrefix", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "srcLNClass")
                        {
                            extRef.SetPropertyIfExits("srcLNClass", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "srcLNInst")
                        {
                            extRef.SetPropertyIfExits("srcLNInst", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "srcCBName")
                        {
                            extRef.SetPropertyIfExits("srcCBName", xmlAttr.InnerText);
                        }
                        else if (xmlAttr.Name == "desc")
                        {
                            extRef.SetPropertyIfExits("Desc", xmlAttr.InnerText);
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Builds one GOOSE control block from a GSEControl element of an LLN0. It takes name, data
        /// set, revision, type and APPID from attributes, and reads Private and IEDName children.
        /// The block is added to the GOOSE folder unless its type names something other than GOOSE.
        /// Its source fields come from the parent logical node and device. Communication parameters
        /// come from the matching GSE of the server's access point, when one exists.
        /// </summary>
        private void Read_GooseBlock(CLogicalNode cLNParent, XmlNode tnMainNode, Guid guiParent)
        {
            // The device is the parent of the logical node, and its Name (the LDevice inst)
            // becomes srcLDInst below.
            IBaseElement iDevice = ImportedProject.GetParent(cLNParent.IDParent);
            CGoose cNewGoose = new CGoose();
            // Properties are loaded before attributes, so the SetProperty calls later fill
            // existing entries.
            cNewGoose.GetMyProperties(_eTarget);
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewGoose.Name = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewGoose.Description = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "datset")
                {
                    cNewGoose.DataSet = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "confrev")
                {
                    cNewGoose.ConfigRevision = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "type")
                {
                    cNewGoose.Type = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "appid")
                {
                    cNewGoose.AppID = xAttr.InnerText;
                }
            }
            // Children are matched case-sensitively for IEDName, and in any case for Private.
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                if (xtnMainNode.Name.ToLower() == "Private".ToLower())
                {
                    SetPrivateData(ExtractPrivateData(xtnMainNode), cNewGoose);
                }
                else if (xtnMainNode.Name == "IEDName")
                {
                    // Each IEDName becomes its own child of the GOOSE, one per receiving device
                    // listed in the file.
                    CIEDNameGoose cNewIEDName = new CIEDNameGoose();
                    cNewIEDName.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    // Added under the GOOSE's ID while the GOOSE itself is added only after this
                    // loop.
                    ImportedProject.AddElement(cNewGoose.ID, cNewIEDName);

                    foreach (XmlAttribute xttnMainNode in xtnMainNode.Attributes)
                    {
                        if (xttnMainNode.Name == "apRef")
                        {
                            cNewIEDName.SetProperty("APRef", xttnMainNode.InnerText);
                        }
                        else if (xttnMainNode.Name == "ldInst")
                        {
                            cNewIEDName.SetProperty("LDInst", xttnMainNode.InnerText);
                        }
                        else if (xttnMainNode.Name == "prefix")
                        {
                            cNewIEDName.SetProperty("LNPrefix", xttnMainNode.InnerText);
                        }
                        else if (xttnMainNode.Name == "lnClass")
                        {
                            // The property name carries the current edition, e.g. "LNClassE1", so
                            // the edition-specific class list is used.
                            cNewIEDName.SetProperty("LNClass" + CGlobal.sServerEdition, xttnMainNode.InnerText);
                        }
                        else if (xttnMainNode.Name == "lnInst")
                        {
                            cNewIEDName.SetProperty("LNInst", xttnMainNode.InnerText);
                        }
                    }

                    // The element text is the IED name. An empty element leaves the property at
                    // its default.
                    if (!string.IsNullOrEmpty(xtnMainNode.InnerText))
                    {
                        cNewIEDName.SetProperty("IEDName", xtnMainNode.InnerText);
                    }
                }
            }

            // A type of "GOOSE" in any case, or no type at all, adds the block. Any other type,
            // such as "GSSE", keeps it out of the project while the code below still fills it.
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

            // Text is set after the add, so the tree shows the block name once properties are
            // filled.
            cNewGoose.Text = cNewGoose.Name;
            cNewGoose.srcLNClass = cLNParent.Class;
            cNewGoose.srcLNInst = cLNParent.Instance;
            cNewGoose.srcLNPrefix = cLNParent.Prefix;
            cNewGoose.srcLDInst = iDevice.Name;
            // The enclosing server gives access to the ConnectedAP read from the Communication
            // section.
            CServer cServer = (CServer)ImportedProject.GetParentByType(cNewGoose.ID, typeof(CServer));
            if (cServer != null && cServer.AccessPoint != null)
            {
                // A GSE matches when its cbName equals the GOOSE name and its ldInst equals the
                // device name.
                if (cServer.AccessPoint.GSEList.Exists(x => x.RCBName == cNewGoose.Name && x.DeviceName == iDevice.Name))
                {
                    cNewGoose.ComParameter = cServer.AccessPoint.GSEList.Find(x => x.RCBName == cNewGoose.Name && x.DeviceName == iDevice.Name);
                }
            }
            cNewGoose.SetProperty("GooseDescription", cNewGoose.Description);
            cNewGoose.SetProperty("GooseName", cNewGoose.Name);
            cNewGoose.SetProperty("GooseID", cNewGoose.AppID);
            cNewGoose.SetProperty("GooseConfigRevision", cNewGoose.ConfigRevision);
            cNewGoose.SetProperty("GooseDataSet", cNewGoose.DataSet);
            // Data sets are searched within the same logical device. Only data sets earlier in the
            // file exist at this point.
            List<CDataSet> tmpListOfDS = ImportedProject.GetElementsByTypeT<CDataSet>(typeof(CDataSet), iDevice);
            // When the named data set is found, its position replaces the name. For example,
            // datSet "DS2" in a device holding DS1 then DS2 gives "1". Otherwise the property
            // keeps the name text.
            if (tmpListOfDS.Exists(x => x.Name == cNewGoose.DataSet))
            {
                // The index is the position among the device's data sets in project order.
                cNewGoose.SetProperty("GooseDataSet", tmpListOfDS.FindIndex(x => x.Name == cNewGoose.DataSet).ToString());
            }

            // Without a GSE, MAC, APPID, VLAN and time properties keep their template defaults.
            if (cNewGoose.ComParameter != null)
            {
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.MAC_Address))
                {
                    cNewGoose.SetProperty("GooseDestMAC", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.APPID))
                {
                    cNewGoose.SetProperty("GooseAppID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID).Value);
                }
                // Either a VLAN-ID or a VLAN-PRIORITY entry switches VLAN on.
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_ID))
                {
                    // VLAN use is written as "1". A GSE with neither entry leaves the template
                    // default.
                    cNewGoose.SetProperty("GooseVLAN", "1");
                    cNewGoose.SetProperty("GooseVLANID", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_ID).Value);
                }
                if (cNewGoose.ComParameter.AddressList.Exists(x => x.Type == Enum_PType.VLAN_PRIORITY))
                {
                    cNewGoose.SetProperty("GooseVLAN", "1");
                    cNewGoose.SetProperty("GooseVLANPrio", cNewGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_PRIORITY).Value);
                }
                if (!string.IsNullOrEmpty(cNewGoose.ComParameter.MinTime))
                {
                    cNewGoose.SetProperty("GooseMinTime", cNewGoose.ComParameter.MinTime);
                }
                if (!string.IsNullOrEmpty(cNewGoose.ComParameter.MaxTime))
                {
                    cNewGoose.SetProperty("GooseMaxTime", cNewGoose.ComParameter.MaxTime);
                }
            }
        }

        /// <summary>
        /// Builds one report control block from a ReportControl element of an LLN0. Attributes fill
        /// the report fields. TrgOps, OptFields and RptEnabled children fill the trigger options,
        /// optional fields, instance count and client LNs. The report fields are then written into
        /// the report's properties.
        /// </summary>
        private void Read_ReportBlock(CLogicalNode cLNParent, XmlNode tnMainNode, Guid guiParent)
        {
            CReport cNewReport = new CReport();
            cNewReport.GetMyProperties(_eTarget);
            // Added before its attributes are read, so SetClientConnection and the searches below
            // see it inside the project.
            ImportedProject.AddElement(guiParent, cNewReport);
            cNewReport.SetClientConnection(ImportedProject);
            // Defaults used when the file has no bufTime or confRev attribute.
            cNewReport.BufferTime = "0";
            cNewReport.ConfigRevision = "1";

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewReport.Name = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewReport.Description = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "datSet".ToLower())
                {
                    cNewReport.DataSet = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "rptID".ToLower())
                {
                    cNewReport.ReportID = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "intgPd".ToLower())
                {
                    cNewReport.IntegrityPeriod = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "confRev".ToLower())
                {
                    cNewReport.ConfigRevision = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "buffered".ToLower())
                {
                    // Only "TRUE" in any letter case gives a buffered report.
                    cNewReport.Buffered = xAttr.InnerText.ToUpper() == "TRUE";
                }
                else if (xAttr.Name.ToLower() == "bufTime".ToLower())
                {
                    cNewReport.BufferTime = xAttr.InnerText;
                }
            }
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                if (xtnMainNode.Name.ToLower() == "Private".ToLower())
                {
                    SetPrivateData(ExtractPrivateData(xtnMainNode), cNewReport);
                }
                else
                {
                    if (xtnMainNode.Name.ToLower() == "TrgOps".ToLower())
                    {
                        foreach (XmlAttribute xttnMainNode in xtnMainNode.Attributes)
                        {
                            if (xttnMainNode.Name.ToLower() == "dchg")
                            {
                                cNewReport.TriggerOption.Dchg = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "qchg")
                            {
                                cNewReport.TriggerOption.Qchg = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "dupd")
                            {
                                cNewReport.TriggerOption.Dupd = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "period")
                            {
                                cNewReport.TriggerOption.IntPeriod = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "gi")
                            {
                                cNewReport.TriggerOption.GI = xttnMainNode.InnerText.ToLower() == "true";
                            }
                        }
                    }
                    else if (xtnMainNode.Name.ToLower() == "OptFields".ToLower())
                    {
                        // The buffer overflow option is switched on whenever OptFields exists.
                        // Only an explicit bufOvfl attribute with a value other than "true" turns
                        // it off.
                        cNewReport.OptFields.BufOvfl = true;
                        foreach (XmlAttribute xttnMainNode in xtnMainNode.Attributes)
                        {
                            if (xttnMainNode.Name.ToLower() == "seqNum".ToLower())
                            {
                                cNewReport.OptFields.SeqNum = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "timeStamp".ToLower())
                            {
                                cNewReport.OptFields.TimeStamp = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "dataSet".ToLower())
                            {
                                cNewReport.OptFields.DataSet = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "reasonCode".ToLower())
                            {
                                cNewReport.OptFields.ReasonCode = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "dataRef".ToLower())
                            {
                                cNewReport.OptFields.DataRef = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "bufOvfl".ToLower())
                            {
                                cNewReport.OptFields.BufOvfl = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "entryID".ToLower())
                            {
                                cNewReport.OptFields.EntryID = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "configRef".ToLower())
                            {
                                cNewReport.OptFields.ConfigRef = xttnMainNode.InnerText.ToLower() == "true";
                            }
                            else if (xttnMainNode.Name.ToLower() == "segmentation".ToLower())
                            {
                                cNewReport.OptFields.Segmentation = xttnMainNode.InnerText.ToLower() == "true";
                            }
                        }
                    }
                    else if (xtnMainNode.Name.ToLower() == "RptEnabled".ToLower())
                    {
                        // max is read only when CGlobal.IsNumeric accepts it.
                        foreach (XmlAttribute xAttrReportEnabled in xtnMainNode.Attributes)
                        {
                            if (xAttrReportEnabled.Name.ToLower() == "max".ToLower())
                            {
                                // Examples: max="8" gives 5 instances and a client connection
                                // count of "4"; max="3" gives 3 and "2".
                                if (CGlobal.IsNumeric(xAttrReportEnabled.InnerText))
                                {
                                    // Begrenzung, da mindestens ein Client durch den Server versorgt wird
                                    cNewReport.InstanceCount = Math.Min(5, System.Convert.ToInt32(xAttrReportEnabled.InnerText.ToLower()));
                                    // The first top-level element in the project is updated, which
                                    // is the first IED read. That is not necessarily the server
                                    // owning this report.
                                    IBaseElement iServerLd = ImportedProject.Find(x => x.IDParent == Guid.Empty);
                                    iServerLd.SetProperty("ServerClientConnCount", (cNewReport.InstanceCount - 1).ToString());
                                }
                            }
                        }
                        // Each ClientLN becomes a child of the report, with its attributes stored
                        // as properties.
                        foreach (XmlNode cNode in xtnMainNode.ChildNodes)
                        {
                            if (cNode.Name.ToLower() == "ClientLN".ToLower())
                            {
                                CClientLN cNewCLN = new CClientLN();
                                cNewCLN.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                foreach (XmlAttribute xAttr in cNode.Attributes)
                                {
                                    if (xAttr.Name.ToLower() == "iedName".ToLower())
                                    {
                                        cNewCLN.SetProperty("IEDName", xAttr.InnerText);
                                    }
                                    else if (xAttr.Name.ToLower() == "apRef".ToLower())
                                    {
                                        cNewCLN.SetProperty("APRef", xAttr.InnerText);
                                    }
                                    else if (xAttr.Name.ToLower() == "ldInst".ToLower())
                                    {
                                        cNewCLN.SetProperty("LDInst", xAttr.InnerText);
                                    }
                                    else if (xAttr.Name.ToLower() == "prefix".ToLower())
                                    {
                                        cNewCLN.SetProperty("LNPrefix", xAttr.InnerText);
                                    }
                                    else if (xAttr.Name.ToLower() == "lnClass".ToLower())
                                    {
                                        cNewCLN.SetProperty("LNClass" + CGlobal.sServerEdition, xAttr.InnerText);
                                    }
                                    else if (xAttr.Name.ToLower() == "lnInst".ToLower())
                                    {
                                        // A non-numeric lnInst is dropped, leaving the property
                                        // default.
                                        if (CGlobal.IsNumeric(xAttr.InnerText))
                                        {
                                            cNewCLN.SetProperty("LNInst", xAttr.InnerText);
                                        }
                                    }
                                    else if (xAttr.Name.ToLower() == "desc".ToLower())
                                    {
                                        cNewCLN.SetProperty("Desc", xAttr.InnerText);
                                    }

                                }
                                // Added after its properties are set, unlike the report itself.
                                ImportedProject.AddElement(cNewReport.ID, cNewCLN);
                            }
                        }
                    }
                }
                // These writes run inside the child loop: once after each child node, and not at
                // all for a ReportControl with no children. The values left after the last child
                // are what remain.
                cNewReport.SetProperty("ReportName", cNewReport.Name);
                cNewReport.SetProperty("ReportDescription", cNewReport.Description);
                cNewReport.SetProperty("ReportID", cNewReport.ReportID);
                cNewReport.SetProperty("ReportBuffered", (cNewReport.Buffered) ? "1" : "0");
                cNewReport.SetProperty("ReportIntegrityPeriod", cNewReport.IntegrityPeriod);
                cNewReport.SetProperty("ReportBufferTime", cNewReport.BufferTime);
                cNewReport.SetProperty("ReportConfigRevision", cNewReport.ConfigRevision);
                // Data sets are searched within the report's logical device, found by walking up
                // from the Reports folder.
                IBaseElement iLD = ImportedProject.GetParentByType(guiParent, typeof(CLogicalDevice));
                List<CDataSet> ListOfDataSets = ImportedProject.GetElementsByTypeT<CDataSet>(typeof(CDataSet), iLD);
                // As for GOOSE, a data set found by name is stored as its position among the
                // device's data sets. Otherwise the name stays as ReportDataSet is not set.
                if (ListOfDataSets.Exists(x => x.Name == cNewReport.DataSet))
                {
                    cNewReport.SetProperty("ReportDataSet", ListOfDataSets.FindIndex(x => x.Name == cNewReport.DataSet).ToString());
                }
                cNewReport.SetProperty("ReportSendOptions_ConfigRev", (cNewReport.OptFields.ConfigRef) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_DataReference", (cNewReport.OptFields.DataRef) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_DataSetName", (cNewReport.OptFields.DataSet) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_ReasonForIncl", (cNewReport.OptFields.ReasonCode) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_SeqNum", (cNewReport.OptFields.SeqNum) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_TimeStamp", (cNewReport.OptFields.TimeStamp) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_EntryID", (cNewReport.OptFields.EntryID) ? "1" : "0");
                cNewReport.SetProperty("ReportSendOptions_BufOvfl", (cNewReport.OptFields.BufOvfl) ? "1" : "0");
                cNewReport.SetProperty("ReportTrgOptions_Dchg", (cNewReport.TriggerOption.Dchg) ? "1" : "0");
                cNewReport.SetProperty("ReportTrgOptions_Qchg", (cNewReport.TriggerOption.Qchg) ? "1" : "0");
                cNewReport.SetProperty("ReportTrgOptions_Dupd", (cNewReport.TriggerOption.Dupd) ? "1" : "0");
                cNewReport.SetProperty("ReportTrgOptions_IntPrd", (cNewReport.TriggerOption.IntPeriod) ? "1" : "0");
                // The GI trigger is written only when CGlobal.eServerEdition is E2. That global is
                // separate from the sServerEdition switched during this import.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    cNewReport.SetProperty("ReportTrgOptions_GI", (cNewReport.TriggerOption.GI) ? "1" : "0");
                }
            }
            // Text is set once, after the loop, from the name attribute.
            cNewReport.Text = cNewReport.Name;
            // A missing RptEnabled, or max="0", leaves the count at 0, which becomes 1.
            if (cNewReport.InstanceCount == 0)
            {
                cNewReport.InstanceCount = 1;
            }
        }

        /// <summary>
        /// Builds a data set from a DataSet element of an LLN0. It adds one CDataSetEntry per FCDA
        /// child and records Private children for later use by CheckDataSets. An entry's Name joins
        /// its path parts into one text, which CheckDataSets and private data matching later rely
        /// on.
        /// </summary>
        private void Read_Dataset(CLogicalNode cLNParent, XmlNode tnMainNode, Guid guiParent)
        {
            CDataSet cNewDataSet = new CDataSet();
            cNewDataSet.GetMyProperties(_eTarget);
            // Added before its attributes are read, so entries can be added under its ID in the
            // loop below.
            ImportedProject.AddElement(guiParent, cNewDataSet);

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    cNewDataSet.Name = xAttr.InnerText;
                    cNewDataSet.SetProperty("DataSetName", cNewDataSet.Name);
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    cNewDataSet.Description = xAttr.InnerText;
                    cNewDataSet.SetProperty("DataSetDescription", cNewDataSet.Description);
                }
            }
            cNewDataSet.Text = cNewDataSet.Name;


            // FCDA is matched in any letter case. Other children except Private are ignored.
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                if (xtnMainNode.Name.ToLower() == "FCDA".ToLower())
                {
                    CDataSetEntry cNewDataSetEntry = new CDataSetEntry();
                    cNewDataSetEntry.GetMyProperties(_eTarget);
                    // Each entry is added before its attributes, then filled in place.
                    ImportedProject.AddElement(cNewDataSet.ID, cNewDataSetEntry);

                    foreach (XmlAttribute xAttr in xtnMainNode.Attributes)
                    {
                        if (xAttr.Name.ToLower() == "ldinst")
                        {
                            cNewDataSetEntry.LogicalDeviceInstance = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "prefix")
                        {
                            cNewDataSetEntry.LogicalNodePrefix = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "lnclass")
                        {
                            cNewDataSetEntry.LogicalNodeClass = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "lninst")
                        {
                            cNewDataSetEntry.LogicalNodeInstance = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "doname")
                        {
                            cNewDataSetEntry.DOName = xAttr.InnerText;
                            // Names shorter than three characters keep their text.
                            if (cNewDataSetEntry.DOName.Length >= 3)
                            {
                                // When CGlobal.IsNumeric accepts the last three characters, they
                                // are parsed as a number and written back without leading zeros.
                                // For example, "Ind001" becomes "Ind1". A value above the UInt16
                                // range throws here.
                                if (CGlobal.IsNumeric(cNewDataSetEntry.DOName.Substring(cNewDataSetEntry.DOName.Length - 3, 3)))
                                {
                                    string sDONamecNr = cNewDataSetEntry.DOName.Substring(cNewDataSetEntry.DOName.Length - 3, 3);
                                    cNewDataSetEntry.DOName = cNewDataSetEntry.DOName.Remove(cNewDataSetEntry.DOName.Length - 3);
                                    cNewDataSetEntry.DOName += (System.Convert.ToUInt16(sDONamecNr)).ToString();
                                }
                                else if (CGlobal.IsNumeric(cNewDataSetEntry.DOName.Substring(cNewDataSetEntry.DOName.Length - 2, 2)))
                                {
                                    // The two-digit case covers names like "Ind05", which becomes
                                    // "Ind5". "Ind12" fails the three-character test on "d12" and
                                    // keeps "12" here.
                                    string sDONamecNr = cNewDataSetEntry.DOName.Substring(cNewDataSetEntry.DOName.Length - 2, 2);
                                    cNewDataSetEntry.DOName = cNewDataSetEntry.DOName.Remove(cNewDataSetEntry.DOName.Length - 2);
                                    cNewDataSetEntry.DOName += (System.Convert.ToUInt16(sDONamecNr)).ToString();
                                }
                            }
                        }
                        else if (xAttr.Name.ToLower() == "daname")
                        {
                            cNewDataSetEntry.DAName = xAttr.InnerText;
                        }
                        else if (xAttr.Name.ToLower() == "fc")
                        {
                            cNewDataSetEntry.FC = xAttr.InnerText;
                        }
                    }

                    // Example: ldInst "LD0", prefix "", lnClass "GGIO", lnInst "1" gives
                    // "LD0/GGIO1".
                    cNewDataSetEntry.Name = cNewDataSetEntry.LogicalDeviceInstance + "/" + cNewDataSetEntry.LogicalNodePrefix + cNewDataSetEntry.LogicalNodeClass + cNewDataSetEntry.LogicalNodeInstance;
                    // Continuing the example with fc "ST", doName "Ind1" and daName "stVal" gives
                    // "LD0/GGIO1.ST.Ind1.stVal". Without daName the text ends after the DO name.
                    cNewDataSetEntry.Name = cNewDataSetEntry.Name + "." + cNewDataSetEntry.FC + "." + cNewDataSetEntry.DOName + (string.IsNullOrEmpty(cNewDataSetEntry.DAName) ? "" : ".") + cNewDataSetEntry.DAName;
                    cNewDataSetEntry.Text = cNewDataSetEntry.Name;
                }
            }
            CPrivateDSEntryData cPrivateData;
            // Private elements are read in a second pass, so their position among the FCDA
            // elements does not matter.
            foreach (XmlNode tnMainNodetmp in tnMainNode.ChildNodes)
            {
                if (tnMainNodetmp.Name.ToLower() == "Private".ToLower())
                {
                    cPrivateData = ExtractPrivateData(tnMainNodetmp);
                    // ExtractPrivateData returns null when type or text is missing, and such
                    // records are not kept.
                    if (cPrivateData != null)
                    {
                        _ListOfPrivateDSEntryData.Add(cPrivateData);
                    }
                }
            }
        }

        /// <summary>
        /// Applies DOI values from the recorded LDevice children. Each XML node with child nodes is
        /// matched to a logical node of its device by prefix, class and instance, all empty when
        /// missing. For a match, every DOI child is read. Nodes without a matching logical node,
        /// such as those whose class was skipped in Read_DeviceNodes, are passed over.
        /// </summary>
        private void ReadData(Action<string> SetStatus)
        {
            // Runs after GetReferences, so the data objects already have their attributes.
            foreach (CDeviceDataNode item in _ListOfDeviceData)
            {
                string sLNClass = string.Empty;
                string sLNPrefix = string.Empty;
                string sLNInstance = string.Empty;

                // Empty elements have nothing to apply.
                if (item.RefNode != null && item.RefNode.ChildNodes.Count != 0)
                {
                    // The device's children are all taken to be logical nodes.
                    List<CLogicalNode> ListOfLogicalNodes = ImportedProject.GetChildNodes(item.Device).Cast<CLogicalNode>().ToList();

                    if (item.RefNode.Attributes != null)
                    {
                        foreach (XmlAttribute xAttr in item.RefNode.Attributes)
                        {
                            if (xAttr.Name.ToLower() == "lnClass".ToLower())
                            {
                                sLNClass = xAttr.InnerText;
                            }
                            else if (xAttr.Name.ToLower() == "inst".ToLower())
                            {
                                sLNInstance = xAttr.InnerText;
                            }
                            else if (xAttr.Name.ToLower() == "prefix".ToLower())
                            {
                                sLNPrefix = xAttr.InnerText;
                            }
                        }
                    }

                    // Matching uses Name, which holds the class, so an LN0 with inst="" matches
                    // the LLN0 created for it.
                    CLogicalNode cLogicalNode = ListOfLogicalNodes.Find(x => x.Prefix == sLNPrefix && x.Name == sLNClass && x.Instance == sLNInstance);
                    if (cLogicalNode != null)
                    {
                        if (SetStatus != null)
                        {
                            SetStatus.Invoke("Read object data: " + cLogicalNode.Name);
                        }
                        // Only DOI children matter here. DataSet, ReportControl and the like were
                        // handled while reading the IED.
                        foreach (XmlNode xtnMainNode in item.RefNode.ChildNodes)
                        {
                            if (xtnMainNode.Name.ToLower() == "DOI".ToLower())
                            {
                                Read_DOI(xtnMainNode, cLogicalNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one DOI to the data object of a logical node whose Text equals the DOI name. It
        /// stores the description, applies DAI and SDI children, then refreshes the texts of the
        /// object and all its descendants. A DOI naming no such object is ignored without a
        /// message.
        /// </summary>
        private void Read_DOI(XmlNode tnMainNode, CLogicalNode cParentNode)
        {
            // Only direct children of the logical node are searched.
            List<IBaseElement> ListOfSubNodes = ImportedProject.GetChildNodes(cParentNode);
            string sDOName = string.Empty;
            string sDesc = string.Empty;

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    sDOName = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    sDesc = xAttr.InnerText;
                }
            }
            // Text is compared rather than Name, because GetObject cut Name to the model base name
            // while Text follows the file name.
            if (ListOfSubNodes.Exists(x => x.Text == sDOName))
            {
                IBaseElement cDORef = ListOfSubNodes.Find(x => x.Text == sDOName);
                // An absent desc attribute writes an empty description.
                cDORef.SetProperty("Server_DataObject_Description", sDesc);

                // DA und SDI zulassen
                foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
                {
                    // DAI and SDI are matched case-sensitively.
                    if (xtnMainNode.Name == "DAI" && cDORef != null)
                    {
                        Read_DAI(xtnMainNode, cDORef);
                    }
                    else if (xtnMainNode.Name == "SDI")
                    {
                        Read_SDI(xtnMainNode, cDORef);
                    }
                }

                // The texts are refreshed after all values are set, so they can show values and
                // variable names read above.
                if (cDORef is CDataObject)
                {
                    ((CDataObject)cDORef).SetText_Server(ImportedProject);
                }
                // Every descendant is refreshed, as values may have been set at any depth.
                foreach (var cParent in ImportedProject.GetAllChildNodes(cDORef))
                {
                    if (cParent is CDataAttribute)
                    {
                        ((CDataAttribute)cParent).SetText_Server(ImportedProject);
                    }
                    else if (cParent is CDataObject)
                    {
                        ((CDataObject)cParent).SetText_Server(ImportedProject);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one SDI to the child of cParentNode with the same Name, and then its DAI and
        /// nested SDI children. A DAI carrying an ix attribute redirects the target to the
        /// same-named sibling with that ArrayIx. That redirect stays for the later children of this
        /// SDI.
        /// </summary>
        private void Read_SDI(XmlNode tnMainNode, IBaseElement cParentNode)
        {
            List<IBaseElement> ListOfSubNodes = ImportedProject.GetChildNodes(cParentNode);
            string sDAName = string.Empty, sDesc = string.Empty, sIx = string.Empty;

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    sDAName = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    sDesc = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "ix")
                {
                    sIx = xAttr.InnerText;
                }
            }
            // Matched on Name among direct children. An unknown name skips the whole SDI without a
            // message.
            IBaseElement cDARef = ListOfSubNodes.Find(x => x.Name == sDAName);
            if (cDARef != null)
            {
                cDARef.SetProperty("Server_Attribute_Description", sDesc);

                foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
                {
                    // DAI and SDI are matched case-sensitively.
                    if (xtnMainNode.Name == "DAI")
                    {
                        // The ix on the DAI picks the array element. The ix read from the SDI's
                        // own attributes is not used for this.
                        XmlAttribute xCorrectIx = xtnMainNode.Attributes["ix"];
                        if (xCorrectIx != null)
                        {
                            // The last sibling with the same name and ArrayIx wins. Without a
                            // match, the target stays as before.
                            foreach (IBaseElement cParent in ListOfSubNodes)
                            {
                                if (cParent is CDataAttribute)
                                {
                                    if (((CDataAttribute)cParent).ArrayIx.ToString() == xCorrectIx.InnerText && cParent.Name == sDAName)
                                    {
                                        cDARef = cParent;
                                    }
                                }
                            }
                        }
                        // Called even without a match, in which case the DAI looks for its name
                        // among the children of the SDI target.
                        Read_DAI(xtnMainNode, cDARef);
                    }
                    else if (xtnMainNode.Name == "SDI")
                    {
                        Read_SDI(xtnMainNode, cDARef);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a DAI into the matching child attribute of iParent. With an ix attribute, it
        /// prefers the same-named child whose ArrayIx equals ix. It sets the description, then
        /// handles the first Val, or Private entries that set the object variable and its
        /// auto-declare flag. A DAI naming no child is ignored without a message.
        /// </summary>
        private void Read_DAI(XmlNode tnMainNode, IBaseElement iParent)
        {
            List<IBaseElement> ListOfSubNodes = ImportedProject.GetChildNodes(iParent);
            string sDAName = string.Empty, sDesc = string.Empty, sIx = string.Empty;

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "name")
                {
                    sDAName = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "desc")
                {
                    sDesc = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "ix")
                {
                    sIx = xAttr.InnerText;
                }
            }
            // The first child with this Name, or null when none exists or it is not an attribute.
            CDataAttribute cNewDAI = ListOfSubNodes.Find(x => x.Name == sDAName) as CDataAttribute;

            // Example: ix="2" selects the same-named child whose ArrayIx is 2. The last such child
            // wins, and if none matches the first name match is kept.
            if (!string.IsNullOrEmpty(sIx))
            {
                foreach (IBaseElement cChild in ListOfSubNodes)
                {
                    if (cChild is CDataAttribute)
                    {
                        if (((CDataAttribute)cChild).ArrayIx.ToString() == sIx && cChild.Name == sDAName)
                        {
                            cNewDAI = (CDataAttribute)cChild;
                        }
                    }
                }
            }

            // Nothing is written and no warning is added when no attribute was found.
            if (cNewDAI != null)
            {
                cNewDAI.SetProperty("Server_Attribute_Description", sDesc);
                CProperty cProp = cNewDAI.GetPropertyByName("Server_ObjectVariable");
                XmlAttribute xAttrPrivate;
                // Children are read in document order. Private elements after a Val are not
                // reached.
                foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
                {
                    // Only the first Val is applied. The break ends the loop, so later Val
                    // elements and any Private after them are skipped.
                    if (xtnMainNode.Name.ToLower() == "val")
                    {
                        SetAttributeValue(xtnMainNode.InnerText, cNewDAI);
                        break;
                    }
                    else if (xtnMainNode.Name.ToLower() == "private")
                    {
                        // bei OBLERIO als private Tags definiert
                        if (cProp != null)
                        {
                            // Private values apply only when the imported server's
                            // SCLPrivateTagEnable flag is set.
                            if (ImportedProject.GetServer().SCLPrivateTagEnable)
                            {
                                // Two private types are read: one sets the variable name, and one
                                // sets the auto-declare flag from "true" in any case.
                                xAttrPrivate = xtnMainNode.Attributes["type"];
                                if (xAttrPrivate != null)
                                {
                                    if (xAttrPrivate.InnerText == "OBLERIO-Varname")
                                    {
                                        cProp.Value.Value = xtnMainNode.InnerText;
                                        cNewDAI.SetText_Server(ImportedProject);
                                    }

                                    else if (xAttrPrivate.InnerText == "OBLERIO-AutoDeclare")
                                    {
                                        cProp.Value.AutoDeclareValue = (xtnMainNode.InnerText.ToLower() == "true");
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a file value into the attribute's init value property, or into its array count
        /// property when there is no init value. The value is first checked against the property's
        /// type and its Min and Max. A value that does not parse, lies out of range or has an
        /// unsupported type is not written and gives the sMsg_SCLImportError5 warning with the
        /// value and attribute name. An attribute with neither property is skipped without a
        /// message.
        /// </summary>
        private void SetAttributeValue(string sNewValue, CDataAttribute cDA)
        {
            // Init value is preferred. The array count is the fallback target.
            CProperty cProp = cDA.GetPropertyByName("Server_Attribute_Initvalue");
            if (cProp == null)
            {
                cProp = cDA.GetPropertyByName("Server_Attribute_ArrayCount");
            }
            // Type names come from the property's value type, compared in upper case.
            if (cProp != null)
            {
                bool bResult = false;
                switch (cProp.Value.Type.ToUpper())
                {
                    // Only "TRUE" in any case or "1" gives "1". Every other text stores "0" and
                    // counts as accepted.
                    case "BOOLEAN":
                        cProp.Value.Value = (sNewValue.ToUpper() == "TRUE" || sNewValue == "1") ? "1" : "0";
                        bResult = true;
                        break;
                    case "INT8U":
                    // Example for this byte range: with Min "0" and Max "100", "42" is stored as
                    // "42", while "200" fails the range test and "abc" fails to parse, so both
                    // give a warning.
                    case "BYTE":
                        byte xNewValueXInt8U = 0, xMinXInt8U = 0, xMaxXInt8U = 0;
                        // Min and Max are parsed with the same type, so a limit text that does not
                        // fit the type also rejects the value.
                        try
                        {
                            xNewValueXInt8U = System.Convert.ToByte(sNewValue);
                            xMinXInt8U = System.Convert.ToByte(cProp.Value.Min);
                            xMaxXInt8U = System.Convert.ToByte(cProp.Value.Max);
                            bResult = ((xNewValueXInt8U >= xMinXInt8U) & (xNewValueXInt8U <= xMaxXInt8U));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueXInt8U.ToString();
                        }
                        break;
                    // QUALITY is handled as an unsigned 32-bit number.
                    case "UINT":
                    case "WORD":
                    case "DWORD":
                    case "UDINT":
                    case "INT16U":
                    case "INT32U":
                    case "QUALITY":
                        uint xNewValueXInt32 = 0, xMinXInt32 = 0, xMaxXInt32 = 0;
                        try
                        {
                            xNewValueXInt32 = System.Convert.ToUInt32(sNewValue);
                            xMinXInt32 = System.Convert.ToUInt32(cProp.Value.Min);
                            xMaxXInt32 = System.Convert.ToUInt32(cProp.Value.Max);
                            bResult = ((xNewValueXInt32 >= xMinXInt32) & (xNewValueXInt32 <= xMaxXInt32));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueXInt32.ToString();
                        }
                        break;
                    case "INT64U":
                    case "INT128U":
                        ulong xNewValueXInt64 = 0, xMinXInt64 = 0, xMaxXInt64 = 0;
                        try
                        {
                            xNewValueXInt64 = System.Convert.ToUInt64(sNewValue);
                            xMinXInt64 = System.Convert.ToUInt64(cProp.Value.Min);
                            xMaxXInt64 = System.Convert.ToUInt64(cProp.Value.Max);
                            bResult = ((xNewValueXInt64 >= xMinXInt64) & (xNewValueXInt64 <= xMaxXInt64));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueXInt64.ToString();
                        }
                        break;
                    // ENUM and CHECK values are parsed as signed bytes, so they must lie between
                    // -128 and 127 before the range test.
                    case "INT8":
                    case "ENUM":
                    case "CHECK":
                        sbyte xNewValueXInt8 = 0, xMinXInt8 = 0, xMaxXInt8 = 0;
                        try
                        {
                            xNewValueXInt8 = System.Convert.ToSByte(sNewValue);
                            xMinXInt8 = System.Convert.ToSByte(cProp.Value.Min);
                            xMaxXInt8 = System.Convert.ToSByte(cProp.Value.Max);
                            bResult = ((xNewValueXInt8 >= xMinXInt8) & (xNewValueXInt8 <= xMaxXInt8));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueXInt8.ToString();
                        }
                        break;
                    case "INT":
                    case "INT16":
                        short xNewValueXInt16 = 0, xMinXInt16 = 0, xMaxXInt16 = 0;
                        try
                        {
                            xNewValueXInt16 = System.Convert.ToInt16(sNewValue);
                            xMinXInt16 = System.Convert.ToInt16(cProp.Value.Min);
                            xMaxXInt16 = System.Convert.ToInt16(cProp.Value.Max);
                            bResult = ((xNewValueXInt16 >= xMinXInt16) & (xNewValueXInt16 <= xMaxXInt16));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueXInt16.ToString();
                        }
                        break;
                    case "DINT":
                    case "INT24":
                    case "INT32":
                        int xNewValueDInt = 0, xMinDInt = 0, xMaxDDInt = 0;
                        try
                        {
                            xNewValueDInt = System.Convert.ToInt32(sNewValue);
                            xMinDInt = System.Convert.ToInt32(cProp.Value.Min);
                            xMaxDDInt = System.Convert.ToInt32(cProp.Value.Max);
                            bResult = ((xNewValueDInt >= xMinDInt) & (xNewValueDInt <= xMaxDDInt));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueDInt.ToString();
                        }
                        break;
                    case "INT64":
                    case "INT128":
                        long xNewValueDInt64 = 0, xMinDInt64 = 0, xMaxDDInt64 = 0;
                        try
                        {
                            xNewValueDInt64 = System.Convert.ToInt64(sNewValue);
                            xMinDInt64 = System.Convert.ToInt64(cProp.Value.Min);
                            xMaxDDInt64 = System.Convert.ToInt64(cProp.Value.Max);
                            bResult = ((xNewValueDInt64 >= xMinDInt64) & (xNewValueDInt64 <= xMaxDDInt64));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = xNewValueDInt64.ToString();
                        }
                        break;
                    // Example: "1,5" becomes "1.5" and parses as 1.5 under the "en" culture,
                    // whatever the thread culture.
                    case "REAL":
                    case "FLOAT32":
                        float xNewValueReal = 0, xMinReal = 0, xMaxReal = 0;
                        try
                        {
                            // Replacing commas lets both decimal separators work. A text with a
                            // thousands comma, however, such as "1,000.5", no longer parses.
                            xNewValueReal = System.Convert.ToSingle(sNewValue.Replace(",", "."), new CultureInfo("en"));
                            xMinReal = System.Convert.ToSingle(cProp.Value.Min.Replace(",", "."), new CultureInfo("en"));
                            xMaxReal = System.Convert.ToSingle(cProp.Value.Max.Replace(",", "."), new CultureInfo("en"));
                            bResult = ((xNewValueReal >= xMinReal) & (xNewValueReal <= xMaxReal));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            // Stored with the "en" culture, so a REAL value is kept with a dot,
                            // e.g. "1.5".
                            cProp.Value.Value = System.Convert.ToString(xNewValueReal, new CultureInfo("en"));
                        }
                        break;
                    // The value is parsed with the "en" culture like REAL, but the limits and the
                    // stored text use the thread culture.
                    case "LREAL":
                    case "FLOAT64":
                        double xNewValueDouble = 0, xMinDouble = 0, xMaxDouble = 0;
                        try
                        {
                            // The value is parsed like REAL above; the limits are parsed with
                            // the thread culture set at the start of the import.
                            xNewValueDouble = System.Convert.ToDouble(sNewValue.Replace(",", "."), new CultureInfo("en"));
                            xMinDouble = System.Convert.ToDouble(cProp.Value.Min);
                            xMaxDouble = System.Convert.ToDouble(cProp.Value.Max);
                            bResult = ((xNewValueDouble >= xMinDouble) & (xNewValueDouble <= xMaxDouble));
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            // ToString uses the thread culture set at the start of the import.
                            // Under de-DE, 1.5 is stored as "1,5".
                            cProp.Value.Value = xNewValueDouble.ToString();
                        }
                        break;
                    // For strings, Max is the allowed length and Min is not checked. An over-long
                    // value is rejected whole, not cut.
                    case "VISSTRING32":
                    case "VISSTRING64":
                    case "VISSTRING65":
                    case "VISSTRING129":
                    case "VISSTRING255":
                    case "OCTET64":
                    case "OCTET255":
                    case "STRING":
                        int xMaxLength = 0;
                        try
                        {
                            // The limit is parsed with the thread culture. A non-numeric Max
                            // rejects every value.
                            xMaxLength = System.Convert.ToInt32(cProp.Value.Max);
                            bResult = sNewValue.Length <= xMaxLength;

                            // The Unicode flag is raised only for values that are accepted, and
                            // only once per import.
                            if (bResult && !_xUnicodeInside && CGlobal.ContainsUnicodeCharacter(sNewValue))
                            {
                                _xUnicodeInside = true;
                            }
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = sNewValue;
                        }
                        break;
                    // An object name must have a length between Min and Max and contain only ASCII
                    // letters, digits and underscores, with a digit not allowed as the first
                    // character.
                    case "OBJECTNAME":
                        int xMaxLengthObjectName = 0, xMinLengthObjectName = 0;
                        try
                        {
                            xMaxLengthObjectName = System.Convert.ToInt32(cProp.Value.Max);
                            xMinLengthObjectName = System.Convert.ToInt32(cProp.Value.Min);
                            bResult = sNewValue.Length <= xMaxLengthObjectName && sNewValue.Length >= xMinLengthObjectName;
                            if (bResult)
                            {
                                // Counts the accepted characters so far. A digit is allowed only
                                // when the count is above zero.
                                int xCharCounter = 0;
                                foreach (char cZeichen in sNewValue)
                                {
                                    // Examples: "Var_2" and "_1" pass, while "2Var" and "a-b"
                                    // fail, leaving the property unchanged.
                                    if (((cZeichen >= 'A' & cZeichen <= 'Z') | (cZeichen >= 'a' & cZeichen <= 'z')))
                                    {
                                        xCharCounter += 1;
                                    }
                                    else if ((xCharCounter != 0) & (cZeichen >= '0' & cZeichen <= '9'))
                                    {
                                        xCharCounter += 1;
                                    }
                                    else if ((cZeichen == '_'))
                                    {
                                        xCharCounter += 1;
                                    }
                                    else
                                    {
                                        bResult = false;
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            bResult = false;
                        }
                        if (bResult)
                        {
                            cProp.Value.Value = sNewValue;
                        }
                        break;
                    // Time values are never written. bResult stays false, so each such value gives
                    // the warning.
                    case "TIME":
                    case "TIMESTAMP":
                        break;
                    // Other types are accepted only through a referenced enum. The file text must
                    // equal an entry description, and the entry's ID is stored.
                    default:
                        // Without a referenced enum, the type is unsupported and the value is
                        // rejected.
                        if (cProp.Value.ReferencedEnum != null)
                        {
                            CPropertyModel.CEnumItem cEnumItem = cProp.Value.ReferencedEnum.Entries.Find(x => x.Description == sNewValue);
                            if (cEnumItem != null)
                            {
                                cProp.Value.Value = cEnumItem.ID.ToString();
                                bResult = true;
                            }
                            else
                            {
                                bResult = false;
                            }
                        }
                        else
                        {
                            bResult = false;
                        }
                        break;
                }
                // One warning per rejected value, with the value as ###1 and the attribute name as
                // ###2.
                if (!bResult)
                {
                    SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_SCLImportError5"), sNewValue, cDA.Name);
                }
            }
        }

        /// <summary>
        /// Attaches data objects to logical nodes from one LNodeType. Every DO child is cloned
        /// under every logical node whose LNType equals the template id. Only nodes already in the
        /// project are reached, so IED sections must come before DataTypeTemplates. A template that
        /// no node uses adds nothing.
        /// </summary>
        private void Read_LNodeType(XmlNode tnMainNode)
        {
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                // The data objects are added while the id attribute is being handled, so
                // attributes listed after id play no part.
                if (xAttr.Name.ToLower() == "id".ToLower())
                {
                    // All logical nodes of the project, across every server and device.
                    List<CLogicalNode> cListOfLNode = ImportedProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList();
                    // LNType is compared exactly and case-sensitively with the id.
                    List<CLogicalNode> cListOfLNodeWithTypeRef = cListOfLNode.FindAll(x => x.LNType == xAttr.InnerText);
                    foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
                    {
                        // Only DO children are read. The name and type go into Name and Type, and
                        // GetObject later resolves Type against the DOType list.
                        if (xtnMainNode.Name.ToLower() == "do")
                        {
                            // Setzen der Attribute
                            CDataObject cNewObjekt = new CDataObject();
                            foreach (XmlAttribute xttnAttr in xtnMainNode.Attributes)
                            {
                                if (xttnAttr.Name.ToLower() == "name".ToLower())
                                {
                                    cNewObjekt.Name = xttnAttr.InnerText;
                                    cNewObjekt.Text = cNewObjekt.Name;
                                }
                                else if (xttnAttr.Name.ToLower() == "type".ToLower())
                                {
                                    cNewObjekt.Type = xttnAttr.InnerText;
                                }
                                else if (xttnAttr.Name.ToLower() == "transient".ToLower())
                                {
                                    cNewObjekt.Transient = xttnAttr.InnerText;
                                }
                            }

                            //Hinzufühgen neues Objekt zu allen LN's
                            foreach (CLogicalNode ln in cListOfLNodeWithTypeRef)
                            {
                                // Each node gets its own clone, so GetObject can later adjust name
                                // and instance per node.
                                ImportedProject.AddElement(ln.ID, (CDataObject)cNewObjekt.Clone());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores one DOType root in _ListOfDOType, and its DA and SDO children in _ListOfDAType
        /// and _ListOfDOType, each linked to the root by IDParent. Basic types are mapped and
        /// checked. Unknown ones leave BasicType unset, add an error and mark the import as faulty.
        /// </summary>
        private void Read_DOType(XmlNode tnMainNode)
        {
            CDataObject cNewObjekt = new CDataObject();
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                // The root is listed only when an id attribute exists. A DOType without id is
                // never found by GetObject.
                if (xAttr.Name.ToLower() == "id".ToLower())
                {
                    cNewObjekt.Type = xAttr.InnerText;
                    // Added as soon as the id is read. A cdc attribute after it still reaches the
                    // same object.
                    _ListOfDOType.Add(cNewObjekt);
                }
                else if (xAttr.Name.ToLower() == "cdc".ToLower())
                {
                    cNewObjekt.CDC = xAttr.InnerText;
                }
            }

            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                if (xtnMainNode.Name.ToLower() == "da")
                {
                    //Setzen der Attribute
                    CDataAttribute cNewDataAttribute = new CDataAttribute();
                    // The DA is linked to the DOType root through IDParent, which GetAttributes
                    // filters on.
                    cNewDataAttribute.IDParent = cNewObjekt.ID;
                    _ListOfDAType.Add(cNewDataAttribute);
                    cNewObjekt.Subnodes.Add(cNewDataAttribute);
                    foreach (XmlAttribute xttnAttr in xtnMainNode.Attributes)
                    {
                        if (xttnAttr.Name.ToLower() == "name".ToLower())
                        {
                            cNewDataAttribute.Name = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "desc".ToLower())
                        {
                            cNewDataAttribute.Description = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "fc".ToLower())
                        {
                            cNewDataAttribute.FC = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "dchg".ToLower())
                        {
                            // The presence of dchg, qchg or dupd sets the option true whatever its
                            // value, so dchg="false" also sets it.
                            cNewDataAttribute.TriggerOption.Dchg = true;
                        }
                        else if (xttnAttr.Name.ToLower() == "qchg".ToLower())
                        {
                            cNewDataAttribute.TriggerOption.Qchg = true;
                        }
                        else if (xttnAttr.Name.ToLower() == "dupd".ToLower())
                        {
                            cNewDataAttribute.TriggerOption.Dupd = true;
                        }
                        else if (xttnAttr.Name.ToLower() == "sAddr".ToLower())
                        {
                            cNewDataAttribute.Address = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "bType".ToLower())
                        {
                            // BasicType
                            // SPACSSPVENUM         --> SPV_spAcs    (nur für ProtRel68x.01, P-83.1 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)  
                            // CHAPERRSSPVENUM      --> SPV_ChaPerRs (nur für ProtRel68x.01, P-83.1 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // RSPERCTEENUM         --> CTE_RsPer    (nur für ProtRel68x.01, P-83.2 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // RSPERTMSENUM         --> TMS_RsPer    (nur für ProtRel68x.01, P-83.2 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // STVALASSENUM         --> ASS_StVal    (nur für ProtRel68x.01, P-83.3 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            string sType = xttnAttr.InnerText;                            
                            // Five bType spellings are rewritten to the names Check61850Type
                            // accepts. Exact case is required: "SPV_spAcs" is rewritten,
                            // "spv_spacs" is not.
                            if (sType == "SPV_spAcs")
                            {
                                sType = "SPACSSPVENUM";
                            }
                            else if (sType == "SPV_chaPerRs")
                            {
                                sType = "CHAPERRSSPVENUM";
                            }
                            else if (sType == "CTE_rsPer")
                            {
                                sType = "RSPERCTEENUM";
                            }
                            else if (sType == "TMS_rsPer")
                            {
                                sType = "RSPERTMSENUM";
                            }
                            else if (sType == "ASS_StVal")
                            {
                                sType = "STVALASSENUM";
                            }

                            // An unaccepted type leaves BasicType empty for this DA and sets
                            // _xSystemFault through Check61850Type.
                            if (Check61850Type(sType))
                            {
                                cNewDataAttribute.BasicType = sType;
                            }
                        }
                        else if (xttnAttr.Name.ToLower() == "type".ToLower())
                        {
                            // StructType
                            cNewDataAttribute.StructType = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "count".ToLower())
                        {
                            // ArrayCount
                            if (CGlobal.IsNumeric(xttnAttr.InnerText))
                            {
                                // A numeric count is taken as the array size. Zero keeps the
                                // attribute a single value.
                                cNewDataAttribute.ArrayCount = System.Convert.ToInt32(xttnAttr.InnerText);
                            }
                            else
                            {
                                // A count that CGlobal.IsNumeric rejects becomes 1, which still
                                // marks the attribute as an array of one element.
                                cNewDataAttribute.ArrayCount = 1;
                            }

                            // Marks the template entry as an array. The size is copied to the
                            // built attribute in GetAttributes.
                            if (cNewDataAttribute.ArrayCount > 0)
                            {
                                cNewDataAttribute.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                            }
                        }
                        else if (xttnAttr.Name.ToLower() == "valKind".ToLower())
                        {
                            if (xttnAttr.InnerText.ToLower() == "set")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Set;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "conf")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Conf;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "ro")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.RO;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "spec")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Spec;
                            }
                        }
                    }
                    cNewDataAttribute.Text = cNewDataAttribute.Name;
                }
                else if (xtnMainNode.Name.ToLower() == "sdo")
                {
                    // Setzen der Attribute
                    CDataObject cChildDataObject = new CDataObject();
                    // SDO entries link to their DOType root by IDParent. GetAttributes then
                    // resolves their own type among the roots.
                    cChildDataObject.IDParent = cNewObjekt.ID;
                    _ListOfDOType.Add(cChildDataObject);
                    cNewObjekt.Subnodes.Add(cChildDataObject);
                    // Flagged as a structure object, which GetObject copies to any data object
                    // built from this entry.
                    cChildDataObject.StructureObject = true;
                    foreach (XmlAttribute xttnAttr in xtnMainNode.Attributes)
                    {
                        if (xttnAttr.Name.ToLower() == "name".ToLower())
                        {
                            cChildDataObject.Name = xttnAttr.InnerText;
                            cChildDataObject.Text = cChildDataObject.Name;
                        }
                        else if (xttnAttr.Name.ToLower() == "type".ToLower())
                        {
                            cChildDataObject.Type = xttnAttr.InnerText;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Stores one DAType root in _ListOfDAType under its id as Name and Text, followed by its
        /// BDA members linked by IDParent. NewAttribute finds the root by name and GetSubAttributes
        /// finds the members by parent ID. Basic types are mapped and checked as in Read_DOType.
        /// </summary>
        private void Read_DAType(XmlNode tnMainNode)
        {
            CDataAttribute cNewObjekt = new CDataAttribute();
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                // As in Read_DOType, a DAType without an id attribute is never listed.
                if (xAttr.Name.ToLower() == "id".ToLower())
                {
                    cNewObjekt.Name = xAttr.InnerText;
                    cNewObjekt.Text = xAttr.InnerText;
                    // The root shares the list with DA and BDA members. A member named like a
                    // DAType id can therefore be found first by NewAttribute.
                    _ListOfDAType.Add(cNewObjekt);
                }
            }

            // Setzen der Node's
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                // Only BDA children are read, matched in any letter case.
                if (xtnMainNode.Name.ToLower() == "bda")
                {
                    // Setzen der Attribute
                    CDataAttribute cNewDataAttribute = new CDataAttribute();
                    // The BDA is linked to its DAType root through IDParent, which
                    // GetSubAttributes filters on.
                    cNewDataAttribute.IDParent = cNewObjekt.ID;
                    _ListOfDAType.Add(cNewDataAttribute);
                    cNewObjekt.Subnodes.Add(cNewDataAttribute);

                    foreach (XmlAttribute xttnAttr in xtnMainNode.Attributes)
                    {
                        if (xttnAttr.Name.ToLower() == "name".ToLower())
                        {
                            cNewDataAttribute.Name = xttnAttr.InnerText;
                            cNewDataAttribute.Text = cNewDataAttribute.Name;
                        }
                        else if (xttnAttr.Name.ToLower() == "desc".ToLower())
                        {
                            cNewDataAttribute.Description = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "sAddr".ToLower())
                        {
                            cNewDataAttribute.Address = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "bType".ToLower())
                        {
                            // BasicType
                            // SPACSSPVENUM         --> SPV_spAcs    (nur für ProtRel68x.01, P-83.1 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)  
                            // CHAPERRSSPVENUM      --> SPV_ChaPerRs (nur für ProtRel68x.01, P-83.1 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // RSPERCTEENUM         --> CTE_RsPer    (nur für ProtRel68x.01, P-83.2 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // RSPERTMSENUM         --> TMS_RsPer    (nur für ProtRel68x.01, P-83.2 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            // STVALASSENUM         --> ASS_StVal    (nur für ProtRel68x.01, P-83.3 kompatibel ansonsten mit Anspassung der im XML im IEDScout enthalten Datenstruktur)
                            string sType = xttnAttr.InnerText;
                            if (sType == "SPV_spAcs")
                            {
                                sType = "SPACSSPVENUM";
                            }
                            else if (sType == "SPV_chaPerRs")
                            {
                                sType = "CHAPERRSSPVENUM";
                            }
                            else if (sType == "CTE_rsPer")
                            {
                                sType = "RSPERCTEENUM";
                            }
                            else if (sType == "TMS_rsPer")
                            {
                                sType = "RSPERTMSENUM";
                            }
                            else if (sType == "ASS_StVal")
                            {
                                sType = "STVALASSENUM";
                            }

                            if (Check61850Type(sType))
                            {
                                cNewDataAttribute.BasicType = sType;
                            }
                        }
                        else if (xttnAttr.Name.ToLower() == "type".ToLower())
                        {
                            // StructType
                            cNewDataAttribute.StructType = xttnAttr.InnerText;
                        }
                        else if (xttnAttr.Name.ToLower() == "count".ToLower())
                        {
                            // ArrayCount
                            if (CGlobal.IsNumeric(xttnAttr.InnerText))
                            {
                                // Here a count that CGlobal.IsNumeric rejects leaves ArrayCount
                                // unchanged, unlike the DA branch of Read_DOType.
                                cNewDataAttribute.ArrayCount = System.Convert.ToInt32(xttnAttr.InnerText);
                            }

                            if (cNewObjekt.ArrayCount > 0)
                            {
                                cNewObjekt.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                            }
                        }
                        else if (xttnAttr.Name.ToLower() == "valKind".ToLower())
                        {
                            if (xttnAttr.InnerText.ToLower() == "set")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Set;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "conf")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Conf;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "ro")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.RO;
                            }
                            else if (xttnAttr.InnerText.ToLower() == "spec")
                            {
                                cNewDataAttribute.ValKind = ENUM_VALKIND.Spec;
                            }
                        }
                    }
                    cNewDataAttribute.Text = cNewDataAttribute.Name;
                }
            }
        }

        /// <summary>
        /// Stores one EnumType in _ListOfEnums. Each EnumVal becomes an entry whose Name is the
        /// element text and whose Value is the ord attribute.
        /// </summary>
        private void Read_EnumType(XmlNode tnMainNode)
        {
            CEnumType cNewEnum = new CEnumType();
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "id".ToLower())
                {
                    cNewEnum.Name = xAttr.InnerText;
                    // Listed only when an id attribute exists, since NewAttribute finds enums by
                    // this name.
                    _ListOfEnums.Add(cNewEnum);
                }
            }

            // Setzen der Node's
            foreach (XmlNode xtnMainNode in tnMainNode.ChildNodes)
            {
                // EnumVal is matched in any letter case. Other children are ignored.
                if (xtnMainNode.Name.ToLower() == "EnumVal".ToLower())
                {
                    CEnumEntry cNewEntry = new CEnumEntry();
                    cNewEntry.Name = xtnMainNode.InnerText;

                    // Setzen der Attribute
                    foreach (XmlAttribute xttnAttr in xtnMainNode.Attributes)
                    {
                        if (xttnAttr.Name.ToLower() == "ord".ToLower())
                        {
                            // A non-numeric ord throws here, and nothing in the import catches it.
                            cNewEntry.Value = System.Convert.ToInt32(xttnAttr.InnerText);
                        }
                    }
                    cNewEnum.Enums.Add(cNewEntry);
                }
            }
        }

        /// <summary>
        /// Parses one P element into a CPType. Known type texts, matched exactly, set the type, and
        /// the element text, with double quotes removed, becomes the value. An unknown type text
        /// leaves the default type. APPID values get "0x" in front.
        /// </summary>
        private CPType GetPType(XmlNode tnMainNode)
        {
            CPType cNewPType = new CPType();
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "type".ToLower())
                {
                    // Type texts are case-sensitive, so "ip" is not recognised.
                    switch (xAttr.InnerText)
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
            // Double quotes inside the text are removed.
            cNewPType.Value = tnMainNode.InnerText.Replace("\"", string.Empty);
            // Example: APPID text "3001" is stored as "0x3001", which Read_GooseBlock writes
            // unchanged to GooseAppID.
            if (cNewPType.Type == Enum_PType.APPID)
            {
                cNewPType.Value = "0x" + cNewPType.Value;
            }
            return cNewPType;
        }

        /// <summary>
        /// Adds one message to MessageList. The placeholders ###1, ###2 and ###3 in the text are
        /// replaced by the three optional texts. A missing text is replaced by "", so unused
        /// placeholders disappear. No object is linked for selection.
        /// </summary>
        public void SetNewStatusMsg(Guid ID, ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "", string xReplaceText3 = "")
        {
            stcMsgListEntry xNewStatusMsg = new stcMsgListEntry();

            xNewStatusMsg.eType = eType;
            xNewStatusMsg.ID = ID;
            xNewStatusMsg.sMessage = sMessage;
            // Every occurrence of each placeholder is replaced, not only the first.
            xNewStatusMsg.sMessage = xNewStatusMsg.sMessage.Replace("###1", xReplaceText1);
            xNewStatusMsg.sMessage = xNewStatusMsg.sMessage.Replace("###2", xReplaceText2);
            xNewStatusMsg.sMessage = xNewStatusMsg.sMessage.Replace("###3", xReplaceText3);
            xNewStatusMsg.oSelectObject = null;

            // Messages keep the order in which they were added.
            MessageList.Add(xNewStatusMsg);
        }

        /// <summary>
        /// Accepts a basic type name when its upper-case form is in the list below. Any other name
        /// adds an error with the upper-case name and sets _xSystemFault, which makes the import
        /// return true.
        /// </summary>
        private bool Check61850Type(string sType)
        {
            // Compared in upper case, so "Boolean" and "BOOLEAN" both pass.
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
                case "VISSTRING3":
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
                    // gültiger Typ
                    return true;

                // The error names the type in upper case as ###1.
                default:
                    SetNewStatusMsg(Guid.Empty, ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCL_ImportError_DataType"), sType.ToUpper());
                    _xSystemFault = true;
                    return false;
            }
        }

        /// <summary>
        /// Pairs one server element with a list of device entries. The list starts empty.
        /// </summary>
        private class CProject
        {
            public IBaseElement Server { get; set; }
            public List<CDevice> Devices { get; set; }

            public CProject()
            {
                Devices = new List<CDevice>();
            }
        }

        /// <summary>
        /// Pairs one device element with its own C61850Project for child elements, created empty.
        /// </summary>
        private class CDevice
        {
            public IBaseElement Device { get; set; }
            public C61850Project Subnodes { get; set; }

            public CDevice()
            {
                Subnodes = new C61850Project();
            }
        }

        /// <summary>
        /// One private value taken from a Private element. Type names the target property and Value
        /// is the element text. Source names the data set entry it belongs to.
        /// </summary>
        private class CPrivateDSEntryData
        {
            public string Source { get; set; }
            public string Type { get; set; }
            public string Value { get; set; }
            /// <summary>
            /// Horizontal position of the target within a property list. Zero means the property is
            /// set by name alone.
            /// </summary>
            public int HorIx { get; set; }
        }

        /// <summary>
        /// Reads type, source and text from a Private element. A source ending in "]" loses its
        /// last four characters, and the two characters before "]" become HorIx when
        /// CGlobal.IsNumeric accepts them. It returns null when type or text is missing or empty.
        /// </summary>
        private CPrivateDSEntryData ExtractPrivateData(XmlNode tnMainNode)
        {
            CPrivateDSEntryData cPrivateData = new CPrivateDSEntryData();
            string TmpStr;
            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "type")
                {
                    cPrivateData.Type = xAttr.InnerText;
                }
                else if (xAttr.Name.ToLower() == "source")
                {
                    cPrivateData.Source = xAttr.InnerText;
                    // Sources shorter than four characters are kept as they are.
                    if (cPrivateData.Source.EndsWith("]") && cPrivateData.Source.Length >= 4)
                    {
                        // Beispiel Source="..._DataSet[04]"
                        cPrivateData.Source = xAttr.InnerText.Remove(xAttr.InnerText.Length - 4);
                        // Example: a source ending "DS[04]" becomes "DS" with HorIx 4. A one-digit
                        // index like "AB[4]" instead loses "B[4]" and reads "[4", which is not
                        // numeric, so HorIx stays 0.
                        TmpStr = xAttr.InnerText.Substring(xAttr.InnerText.Length - 3, 2);
                        if (CGlobal.IsNumeric(TmpStr))
                        {
                            cPrivateData.HorIx = Convert.ToInt32(TmpStr);
                        }
                    }
                }
            }
            cPrivateData.Value = tnMainNode.InnerText;
            // Both a type and a text are needed for the record to be used.
            if (!string.IsNullOrEmpty(cPrivateData.Type) && !string.IsNullOrEmpty(cPrivateData.Value))
            {
                return cPrivateData;
            }
            return null;
        }

        /// <summary>
        /// Writes one private value into a property of the element. With HorIx 0, the property is
        /// set by name. Otherwise, only the property with that name at that horizontal position is
        /// set. A type ending in "_AutoDecl" and naming no property instead sets the auto-declare
        /// flag of the property named without that ending, when that property allows
        /// auto-declaring.
        /// </summary>
        private void SetPrivateData(CPrivateDSEntryData cPrivateData, IBaseElement iElement)
        {
            // Die importierten Private-Informationen sind dafür nicht vorgesehen (bzw. wird noch nicht unterstützt)                                    
            // Dementspechend wird hier noch nicht geprüft, ob TCP-Protokoll bei Clients aktiv ist usw.
            // Wichtig ist, bei der Fehlerauswertung den Fehler wahrzunehmen, dass der Client keine Konfiguration besitzt,
            // und ihn auf einer sonstige Daten wie Clients-Name usw. zu überprüfen
            CProperty cProp;
            // Null records and records missing type or value change nothing.
            if (cPrivateData != null && !string.IsNullOrEmpty(cPrivateData.Type) && !string.IsNullOrEmpty(cPrivateData.Value))
            {
                // The type must match a property name exactly.
                if (iElement.Properties.Exists(x => x.Name == cPrivateData.Type))
                {
                    // Zero means no position was given in the source.
                    if (cPrivateData.HorIx == 0)
                    {
                        //Parameter sind normal
                        iElement.SetProperty(cPrivateData.Type, cPrivateData.Value);
                    }
                    else
                    {
                        //Parameter ist eine Position in einer Liste
                        cProp = iElement.Properties.Find(x => x.Name == cPrivateData.Type && x.Position.Horizontal == cPrivateData.HorIx);
                        // No property at that position means the value is dropped without a
                        // message.
                        if (cProp != null)
                        {
                            cProp.Value.Value = cPrivateData.Value;
                        }
                    }
                }
                else
                {
                    // Example: type "Value_AutoDecl" targets property "Value". The flag is true
                    // only for "true" in any case.
                    if (cPrivateData.Type.EndsWith("_AutoDecl"))
                    {
                        // The record's Type is changed in place. Applying the same record again
                        // then looks up the shortened name directly.
                        cPrivateData.Type = cPrivateData.Type.Remove(cPrivateData.Type.IndexOf("_AutoDecl"));
                        if (iElement.Properties.Exists(x => x.Name == cPrivateData.Type))
                        {
                            cProp = iElement.GetPropertyByName(cPrivateData.Type);
                            // The flag is set only when the property allows auto-declaring.
                            // Otherwise the value is ignored.
                            if (cProp.Value.AutoDeclare)
                            {
                                cProp.Value.AutoDeclareValue = (cPrivateData.Value.ToLower() == "true");
                            }
                        }
                    }
                }
            }
        }
    }
}
