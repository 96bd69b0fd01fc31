/*
 * Writes the server part of a 61850 project as an SCL XML file, then checks the saved file against
 * XSD schemas embedded in the assembly. Export drives one XmlWriter over a StringBuilder through
 * the root Private tags, Header, Communication, IED and DataTypeTemplates sections. It then
 * reloads the text into an XmlDocument to set root attributes and the encoding, saves it and
 * validates it. The IED pass gives each logical node its LNType and fills the LNodeType list. The
 * template pass reads that list, assigns DOType ids and reads struct types set up front by
 * Create_StructList, so the section order in Export is a required call order. Many branches depend
 * on the global edition (E1 or E2) and on the server's SCL private tag switch.
 */
namespace _61850ConfiguratorV3.IEC61850.SCL.Server
{
    using _61850ConfiguratorV3.Engine;
    using _61850ConfiguratorV3.GUI.UserInterface;
    using _61850ConfiguratorV3.IEC61850.Class;
    using _61850ConfiguratorV3.IEC61850.Class.Basic;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// Holds the state of one export: the status callback and three template lists, all instance
    /// fields read and written by the section writers in turn.
    /// </summary>
    internal class CsclExport
    {
        /// <summary>
        /// Receives schema and validation messages as warnings; it must be assigned before Export
        /// whenever a validation event can occur, since ValidationHandler dereferences it.
        /// </summary>
        public uiStatusBox uiStatusBoxMain;
        /// <summary>
        /// Progress callback captured by Export; the section writers call it with the name of the
        /// object being written.
        /// </summary>
        private Action<string> SetStatus;

        /// <summary>
        /// Builds the whole SCL text in memory, saves it to sPath, then validates the saved
        /// document. Any exception stops the export and is shown in a message box with its stack
        /// trace, so nothing reaches the disk when the failure happens before the save.
        /// </summary>
        public void Export(C61850Project cProject, string sPath, Action<string> SetStatus)
        {
            this.SetStatus = SetStatus;
            // The CDC and LNodeType lists are rebuilt on each call because their numbering starts
            // from zero: the first type found for a class or CDC is suffixed _0.
            this._ListOfCDCInstances = new List<CCDCTemplate>();
            this._ListOfLNodeType = new List<CLNodeType>();
            // Takes the first element whose runtime type is exactly CServer, so subclasses do not
            // match; a null result makes the later Name access throw into the catch block.
            IBaseElement iServer = cProject.Find(x => x.GetType() == typeof(CServer));
            XmlDocument document = new XmlDocument();
            // Whitespace is preserved on load, so the indentation produced by the writer carries
            // over into the saved file.
            document.PreserveWhitespace = true;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                StringBuilder builder = new StringBuilder();
                // Output goes to a StringBuilder rather than a file so the text can be reloaded
                // and adjusted before it is saved.
                XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
                xmlWriter.WriteStartDocument();
                // The root is written in the SCL namespace; the child elements written through
                // this writer take it as their default namespace.
                xmlWriter.WriteStartElement("SCL", "http://www.iec.ch/61850/2003/SCL");
                // Root-level Private elements are written before Header, so they become the first
                // children of SCL.
                this.CreateNode_0_GeneralPrivate(xmlWriter, cProject);
                xmlWriter.WriteStartElement("Header");
                // Attributes are opened with WriteStartAttribute and often not closed explicitly;
                // XmlWriter closes an open attribute when the next attribute or element starts or
                // the element ends. The rest of the class uses the same pattern.
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(iServer.Name);
                xmlWriter.WriteStartAttribute("nameStructure");
                xmlWriter.WriteValue("IEDName");
                xmlWriter.WriteEndElement();
                // Adds a generator comment with the local creation time right after Header; it
                // stays in the saved file.
                xmlWriter.WriteComment("Create on OBLERIO Kontakttechnik GmbH Co KG with Configurator Version 3.2.9 at " + DateTime.Now.ToString());
                // Struct types must be deduplicated before any section is written, because the
                // StructType values set here are read when DA and BDA entries are written.
                this.Create_StructList(cProject, SetStatus);
                this.CreateNode_1_Communication(xmlWriter, cProject, iServer);
                // The IED section must come before the templates: it assigns each logical node its
                // LNType and fills the LNodeType list that CreateNode_3_TemplateLN walks.
                this.CreateNode_2_IED(xmlWriter, cProject, iServer);
                this.CreateNode_3_TemplateLN(xmlWriter, cProject, iServer);
                xmlWriter.WriteEndElement();
                // Flush pushes any buffered output into the StringBuilder, so the text loaded next
                // is complete.
                xmlWriter.Flush();
                // Reloading into an XmlDocument allows editing root attributes and running schema
                // validation on the finished tree.
                document.LoadXml(builder.ToString());
                // The default namespace is written through the XmlWriter, so every element
                // carries it; the namespace declarations are also set on the root before saving.
                document.DocumentElement.SetAttribute("xmlns", "http://www.iec.ch/61850/2003/SCL");
                document.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                // Edition 2 files declare version 2007 and revision B on the root; edition 1 files
                // carry neither attribute.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    document.DocumentElement.SetAttribute("version", "2007");
                    document.DocumentElement.SetAttribute("revision", "B");
                }
                // A writer over a StringBuilder declares UTF-16, so the declaration is switched to
                // UTF-8 before Save. The cast relies on the first node being the declaration that
                // WriteStartDocument produced.
                XmlDeclaration declaration = document.FirstChild as XmlDeclaration;
                declaration.Encoding = Encoding.UTF8.WebName;
                // The file is saved before validation, so a document that breaks the schema still
                // stays on disk; validation only reports.
                document.Save(sPath);
                Assembly assembly = Assembly.GetExecutingAssembly();
                List<XmlSchema> listSchemas = new List<XmlSchema>();
                // Schema resources come from an edition folder. For edition 2, the first name is
                // _61850ConfiguratorV3.IEC61850.SCL.E2.SCL.xsd.
                string sEdition = (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E1) ? "E1" : "E2";
                string[] schemaFiles = new string[] {
                    "SCL.xsd", "SCL_BaseSimpleTypes.xsd", "SCL_BaseTypes.xsd", "SCL_Communication.xsd", "SCL_Coordinates.xsd",
                    "SCL_DataTypeTemplates.xsd", "SCL_Enums.xsd", "SCL_IED.xsd", "SCL_Maintenance.xsd", "SCL_Substation.xsd"
                };
                foreach (string sFile in schemaFiles)
                {
                    // GetManifestResourceStream gives null for an unknown resource name, and
                    // reading a null stream raises an exception that lands in the catch block.
                    // Problems found while reading a schema go to ValidationHandler.
                    listSchemas.Add(XmlSchema.Read(assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL." + sEdition + "." + sFile), new ValidationEventHandler(this.ValidationHandler)));
                }
                foreach (XmlSchema schema in listSchemas)
                {
                    document.Schemas.Add(schema);
                }
                // Validation errors and warnings are routed to the status box through the handler
                // instead of throwing, so an invalid file does not abort the export.
                document.Validate(new ValidationEventHandler(this.ValidationHandler));
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "\n" + exception.StackTrace);
            }
        }

        /// <summary>
        /// Posts each schema or validation message as a warning prefixed with "SCL Validation:" and
        /// an empty GUID; schema loading and document validation both use it.
        /// </summary>
        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            this.uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, "SCL Validation: " + args.Message, "", "", "");
        }

        /// <summary>
        /// Writes three root Private tags: the priority and interval of the task named Server, and
        /// the private tag switch. Find yields null when no such task exists, and the property
        /// access then throws.
        /// </summary>
        private void CreateNode_0_GeneralPrivate(XmlWriter xmlWriter, C61850Project cProject)
        {
            this.Create_PrivateDataTag(xmlWriter, "ServerPriority", CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority.ToString(), "");
            this.Create_PrivateDataTag(xmlWriter, "ServerInterval", CGlobal.ListOfTasks.Find(x => x.Name == "Server").Interval.ToString(), "");
            this.Create_PrivateDataTag(xmlWriter, "SCLPrivateTagEnable", CGlobal.cServerProject.GetServer().SCLPrivateTagEnable.ToString(), "");
        }

        /// <summary>
        /// Writes one SubNetwork named node containing the server's ConnectedAP with its address
        /// and GSE entries.
        /// </summary>
        private void CreateNode_1_Communication(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            this.SetStatus("Write object: Communication");
            xmlWriter.WriteStartElement("Communication");
            xmlWriter.WriteStartElement("SubNetwork");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("node");
            xmlWriter.WriteEndAttribute();
            this.CreateNode_11_CreateCommunicationAP(xmlWriter, cProject, iServer);
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                this.CreateNode_11_CreateCommunicationAP_RCB(xmlWriter, cProject, iServer);
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// The apName W1 written here matches the AccessPoint name written in
        /// CreateNode_22_AccesPoint, which ties the communication entry to that access point.
        /// </summary>
        private void CreateNode_11_CreateCommunicationAP(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("ConnectedAP");
            xmlWriter.WriteStartAttribute("iedName");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("apName");
            xmlWriter.WriteValue("W1");
            xmlWriter.WriteStartElement("Address");
            this.CreateNode_12_CreateCommunicationAPAdress(xmlWriter, iServer);
            xmlWriter.WriteEndElement();
            // GSE entries are grouped by logical device. For each device, every goose in the
            // project is scanned and kept only when its enclosing CLogicalDevice is that device,
            // so D devices and G gooses cost D times G parent lookups.
            List<CLogicalDevice> listDevices = cProject.GetElementsByType(typeof(CLogicalDevice)).Cast<CLogicalDevice>().ToList<CLogicalDevice>();
            foreach (CLogicalDevice device in listDevices)
            {
                List<CGoose> listGoose = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList<CGoose>();
                foreach (CGoose goose in listGoose)
                {
                    // Reference equality is used, so the match relies on GetParentByType returning
                    // the same instance that the device list holds.
                    if (object.ReferenceEquals(cProject.GetParentByType(goose.ID, typeof(CLogicalDevice)), device))
                    {
                        this.CreateNode_13_CreateCommunicationGSE(xmlWriter, goose, device);
                    }
                }
            }
            xmlWriter.WriteEndElement();
        }

        private void CreateNode_11_CreateCommunicationAP_RCB(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
        }

        private void CreateNode_111_IPElement(XmlWriter xmlWriter, CReport cRCB, string sAPName, IBaseElement iServer, string sIP)
        {
            xmlWriter.WriteStartElement("ConnectedAP");
            xmlWriter.WriteAttributeString("iedName", iServer.Name);
            xmlWriter.WriteAttributeString("apName", sAPName);
            xmlWriter.WriteStartElement("Address");
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteAttributeString("type", "IP");
            xmlWriter.WriteValue(sIP);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// The IP, subnet and gateway come from server properties, while the OSI AP title, AE
        /// qualifier and selectors are fixed values. MMS-Port 102 is added only for edition 2.
        /// </summary>
        private void CreateNode_12_CreateCommunicationAPAdress(XmlWriter xmlWriter, IBaseElement iServer)
        {
            this.WriteAddressParameter(xmlWriter, "IP", iServer.GetPropertyValueByName("ServerIPAdress"));
            this.WriteAddressParameter(xmlWriter, "IP-SUBNET", iServer.GetPropertyValueByName("ServerSubnetmask"));
            this.WriteAddressParameter(xmlWriter, "IP-GATEWAY", iServer.GetPropertyValueByName("ServerGateway"));
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                this.WriteAddressParameter(xmlWriter, "MMS-Port", "102");
            }
            this.WriteAddressParameter(xmlWriter, "OSI-AP-Title", "1,1,1,999,1");
            this.WriteAddressParameter(xmlWriter, "OSI-AE-Qualifier", "12");
            this.WriteAddressParameter(xmlWriter, "OSI-PSEL", "00000001");
            this.WriteAddressParameter(xmlWriter, "OSI-SSEL", "0001");
            this.WriteAddressParameter(xmlWriter, "OSI-TSEL", "0001");
        }

        /// <summary>
        /// Writes one P element with its type attribute and the value as text; a null or empty
        /// value gives an element without text content.
        /// </summary>
        private void WriteAddressParameter(XmlWriter xmlWriter, string sType, string sValue)
        {
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue(sType);
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(sValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the GSE entry for one goose, identified by ldInst and cbName, with its Address
        /// followed by MinTime and MaxTime.
        /// </summary>
        private void CreateNode_13_CreateCommunicationGSE(XmlWriter xmlWriter, CGoose cGoose, CLogicalDevice cDevice)
        {
            xmlWriter.WriteStartElement("GSE");
            xmlWriter.WriteStartAttribute("ldInst");
            xmlWriter.WriteValue(cDevice.Name);
            xmlWriter.WriteStartAttribute("cbName");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteStartElement("Address");
            // VLAN parameters appear only when the VLAN property is exactly "1".
            if (cGoose.GetPropertyValueByName("GooseVLAN") == "1")
            {
                // The VLAN ID is stored as a decimal string and written as three upper-case hex
                // digits: 100 becomes 064. A non-numeric value throws FormatException.
                this.WriteAddressParameter(xmlWriter, "VLAN-ID", Convert.ToInt32(cGoose.GetPropertyValueByName("GooseVLANID")).ToString("X3"));
                this.WriteAddressParameter(xmlWriter, "VLAN-PRIORITY", cGoose.GetPropertyValueByName("GooseVLANPrio"));
            }
            this.WriteAddressParameter(xmlWriter, "MAC-Address", cGoose.GetPropertyValueByName("GooseDestMAC"));
            // The APPID passes through CheckHexValue and is then parsed as a decimal integer, so
            // its result must be a decimal number string. It is written as four hex digits: 4096
            // becomes 1000.
            string sAppID = CGlobal.CheckHexValue(cGoose.GetPropertyValueByName("GooseAppID"));
            this.WriteAddressParameter(xmlWriter, "APPID", Convert.ToInt32(sAppID).ToString("X4"));
            xmlWriter.WriteEndElement();
            // Unit s with multiplier m gives the stored min and max times in milliseconds; the
            // values are written as stored.
            xmlWriter.WriteStartElement("MinTime");
            xmlWriter.WriteStartAttribute("unit");
            xmlWriter.WriteValue("s");
            xmlWriter.WriteStartAttribute("multiplier");
            xmlWriter.WriteValue("m");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseMinTime"));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("MaxTime");
            xmlWriter.WriteStartAttribute("unit");
            xmlWriter.WriteValue("s");
            xmlWriter.WriteStartAttribute("multiplier");
            xmlWriter.WriteValue("m");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseMaxTime"));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the IED element with the server name, fixed type, manufacturer and configVersion
        /// values, and an optional desc. Edition 2 adds the original SCL version and revision,
        /// engRight and owner. Private tags, Services and the AccessPoint follow.
        /// </summary>
        private void CreateNode_2_IED(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("IED");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("Telecontrol application");
            xmlWriter.WriteStartAttribute("manufacturer");
            xmlWriter.WriteValue("OBLERIO Kontakttechnik GmbH Co KG");
            xmlWriter.WriteStartAttribute("configVersion");
            xmlWriter.WriteValue("3.2.9");
            if (!string.IsNullOrEmpty(iServer.GetPropertyValueByName("Description")))
            {
                xmlWriter.WriteStartAttribute("desc");
                xmlWriter.WriteValue(iServer.GetPropertyValueByName("Description"));
            }
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteStartAttribute("originalSclVersion");
                xmlWriter.WriteValue("2007");
                xmlWriter.WriteStartAttribute("originalSclRevision");
                xmlWriter.WriteValue("B");
                xmlWriter.WriteStartAttribute("engRight");
                xmlWriter.WriteValue("full");
                xmlWriter.WriteStartAttribute("owner");
                xmlWriter.WriteValue("true");
            }
            // Closes whichever attribute is still open before any child element is written.
            xmlWriter.WriteEndAttribute();
            // With private tags on, every server property flagged as SCL private becomes a Private
            // child of the IED.
            if (cProject.GetServer().SCLPrivateTagEnable)
            {
                this.Create_PrivateData(xmlWriter, cProject, iServer, "");
            }
            this.CreateNode_21_IEDServices(xmlWriter, cProject, iServer);
            this.CreateNode_22_AccesPoint(xmlWriter, cProject, iServer);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Declares the services the server offers. Most limits are fixed; the DynDataSet limits
        /// come from server properties and the association limit from the client connection count.
        /// </summary>
        private void CreateNode_21_IEDServices(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Services");
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                // nameLength is written only for edition 2.
                xmlWriter.WriteAttributeString("nameLength", "64");
            }
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteStartElement("ClientServices");
                xmlWriter.WriteAttributeString("goose", "true");
                xmlWriter.WriteAttributeString("bufReport", "true");
                xmlWriter.WriteAttributeString("unbufReport", "true");
                xmlWriter.WriteAttributeString("sv", "true");
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteStartElement("DynAssociation");
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                // The association maximum is one more than the configured client connections:
                // ServerClientConnCount 4 gives max 5. A non-numeric count throws.
                xmlWriter.WriteAttributeString("max", (1 + Convert.ToInt32(iServer.GetPropertyValueByName("ServerClientConnCount"))).ToString());
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataObjectDefinition");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("DataObjectDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataSetValue");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("SetDataSetValue");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("DataSetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfDataSet");
            xmlWriter.WriteAttributeString("max", "20");
            xmlWriter.WriteAttributeString("maxAttributes", "50");
            xmlWriter.WriteAttributeString("modify", "true");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("DynDataSet");
            xmlWriter.WriteAttributeString("max", iServer.GetPropertyValueByName("DynDataSet_Max"));
            xmlWriter.WriteAttributeString("maxAttributes", iServer.GetPropertyValueByName("DynDataSet_AttrMax"));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ReadWrite");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfReportControl");
            xmlWriter.WriteAttributeString("max", "40");
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteAttributeString("bufMode", "both");
                xmlWriter.WriteAttributeString("bufConf", "true");
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetCBValues");
            xmlWriter.WriteEndElement();
            // cbName and datSet are declared Conf, and the remaining report parameters Dyn;
            // resvTms is added for edition 2.
            xmlWriter.WriteStartElement("ReportSettings");
            xmlWriter.WriteAttributeString("cbName", "Conf");
            xmlWriter.WriteAttributeString("datSet", "Conf");
            xmlWriter.WriteAttributeString("rptID", "Dyn");
            xmlWriter.WriteAttributeString("optFields", "Dyn");
            xmlWriter.WriteAttributeString("bufTime", "Dyn");
            xmlWriter.WriteAttributeString("trgOps", "Dyn");
            xmlWriter.WriteAttributeString("intgPd", "Dyn");
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteAttributeString("resvTms", "true");
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfLNs");
            xmlWriter.WriteAttributeString("fixPrefix", "false");
            xmlWriter.WriteAttributeString("fixLnInst", "false");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GOOSE");
            xmlWriter.WriteAttributeString("max", "20");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes AccessPoint W1 holding a single Server element whose desc is the server
        /// Description; its content comes from CreateNode_221_IEDNode.
        /// </summary>
        private void CreateNode_22_AccesPoint(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("AccessPoint");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("W1");
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteStartElement("Server");
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(iServer.Description);
            this.CreateNode_221_IEDNode(xmlWriter, cProject, iServer);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes Authentication, then one LDevice per logical device below the server, each
        /// listing its logical nodes in child order.
        /// </summary>
        private void CreateNode_221_IEDNode(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Authentication");
            // An Authentication property of "0" writes none="true"; any other value writes
            // password="true".
            if (iServer.GetPropertyValueByName("Authentication") == "0")
            {
                xmlWriter.WriteStartAttribute("none");
            }
            else
            {
                xmlWriter.WriteStartAttribute("password");
            }
            xmlWriter.WriteValue("true");
            xmlWriter.WriteEndElement();
            List<CLogicalDevice> listDevices = cProject.GetElementsByTypeOfObject(typeof(CLogicalDevice), iServer).Cast<CLogicalDevice>().ToList<CLogicalDevice>();
            foreach (CLogicalDevice device in listDevices)
            {
                xmlWriter.WriteStartElement("LDevice");
                xmlWriter.WriteStartAttribute("inst");
                xmlWriter.WriteValue(device.Name);
                if (!string.IsNullOrEmpty(device.GetPropertyValueByName("LogicalDeviceDescription")))
                {
                    xmlWriter.WriteStartAttribute("desc");
                    xmlWriter.WriteValue(device.GetPropertyValueByName("LogicalDeviceDescription"));
                }
                // Every child of a logical device is cast to CLogicalNode, so a device must hold
                // only logical nodes; any other child throws InvalidCastException.
                List<CLogicalNode> listNodes = cProject.GetChildNodes(device.ID).Cast<CLogicalNode>().ToList<CLogicalNode>();
                foreach (CLogicalNode node in listNodes)
                {
                    // GetLNodeType must run before the node is written: it sets the LNType used in
                    // the lnType attribute and records the node type for the template section.
                    this.GetLNodeType(node, cProject);
                    this.SetStatus("Write object: " + node.LNType);
                    this.CreateNode_222_LogicalNode(xmlWriter, cProject, node, iServer);
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one LN or LN0 with its children in a fixed order. For LN0, data sets and report
        /// controls come first; DOIs with stored content and Inputs follow, and GOOSE control
        /// blocks come last for LN0.
        /// </summary>
        private void CreateNode_222_LogicalNode(XmlWriter xmlWriter, C61850Project cProject, CLogicalNode cLogicalNode, IBaseElement iServer)
        {
            if (cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartElement("LN0");
            }
            else
            {
                xmlWriter.WriteStartElement("LN");
            }
            xmlWriter.WriteStartAttribute("lnType");
            xmlWriter.WriteValue(cLogicalNode.LNType);
            xmlWriter.WriteStartAttribute("lnClass");
            xmlWriter.WriteValue(cLogicalNode.Name);
            xmlWriter.WriteStartAttribute("inst");
            // LN0 gets an empty inst attribute and no prefix; other nodes take instance and prefix
            // from their properties.
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteValue(cLogicalNode.GetPropertyValueByName("LogicalNodeInstance"));
            }
            else
            {
                xmlWriter.WriteValue(string.Empty);
            }
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cLogicalNode.GetPropertyValueByName("LogicalNodePrefix"));
            }
            // desc is written only when the property exists and is not empty; a node without the
            // property gets no desc.
            if (cLogicalNode.Properties.Exists(x => x.Name == "LogicalNodeDescription") && !string.IsNullOrEmpty(cLogicalNode.GetPropertyValueByName("LogicalNodeDescription")))
            {
                xmlWriter.WriteStartAttribute("desc");
                xmlWriter.WriteValue(cLogicalNode.GetPropertyValueByName("LogicalNodeDescription"));
            }
            if (cLogicalNode.IsLLN0)
            {
                List<CDataSet> listDataSets = cProject.GetElementsByTypeOfObject(typeof(CDataSet), cLogicalNode).Cast<CDataSet>().ToList<CDataSet>();
                List<CReport> listReports = cProject.GetElementsByTypeOfObject(typeof(CReport), cLogicalNode).Cast<CReport>().ToList<CReport>();
                foreach (CDataSet dataSet in listDataSets)
                {
                    xmlWriter.WriteStartElement("DataSet");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(dataSet.Name);
                    if (dataSet.Properties.Exists(x => x.Name == "DataSetDescription") && !string.IsNullOrEmpty(dataSet.GetPropertyValueByName("DataSetDescription")))
                    {
                        xmlWriter.WriteStartAttribute("desc");
                        xmlWriter.WriteValue(dataSet.GetPropertyValueByName("DataSetDescription"));
                    }
                    this.CreateEntry_DataSetEntry(xmlWriter, cProject, dataSet);
                    xmlWriter.WriteEndElement();
                }
                foreach (CReport report in listReports)
                {
                    this.CreateEntry_Report(xmlWriter, report, iServer as CServer, cProject);
                }
            }
            // Data objects are the direct children whose type is exactly CDataObject. Only those
            // for which CheckAttributeToWrite finds content become DOI elements.
            List<CDataObject> listDataObjects = cProject.FindAll(x => (x.GetType() == typeof(CDataObject)) && (x.IDParent == cLogicalNode.ID)).Cast<CDataObject>().ToList<CDataObject>();
            foreach (CDataObject dataObject in listDataObjects)
            {
                if (this.CheckAttributeToWrite(cProject, dataObject))
                {
                    xmlWriter.WriteStartElement("DOI");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(dataObject.GetName());
                    if (!string.IsNullOrEmpty(dataObject.GetPropertyValueByName("Server_DataObject_Description")))
                    {
                        xmlWriter.WriteStartAttribute("desc");
                        xmlWriter.WriteValue(dataObject.GetPropertyValueByName("Server_DataObject_Description"));
                    }
                    List<IBaseElement> childNodes = cProject.GetChildNodes(dataObject.ID);
                    // Children with sub-elements become SDI trees and leaves become DAI entries;
                    // both check again whether anything below them needs writing.
                    foreach (IBaseElement element in childNodes)
                    {
                        if (cProject.HaveSubElements(element.ID))
                        {
                            this.CreateEntry_SDI(xmlWriter, cProject, element);
                        }
                        else
                        {
                            this.CreateEntry_DAI(xmlWriter, cProject, element);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
            }
            // The ExtRef elements are wrapped in a single Inputs element, which is opened and
            // closed only when there is at least one reference.
            List<CExtRef> listExtRefs = cProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef), cLogicalNode);
            if (listExtRefs.Count > 0)
            {
                xmlWriter.WriteStartElement("Inputs");
            }
            foreach (CExtRef extRef in listExtRefs)
            {
                xmlWriter.WriteStartElement("ExtRef");
                this.WriteOptionalAttribute(xmlWriter, "iedName", extRef.GetPropertyValueByName("IEDName"));
                this.WriteOptionalAttribute(xmlWriter, "ldInst", extRef.GetPropertyValueByName("LDInst"));
                this.WriteOptionalAttribute(xmlWriter, "prefix", extRef.GetPropertyValueByName("LNPrefix"));
                this.WriteOptionalAttribute(xmlWriter, "lnClass", extRef.GetPropertyValueByName("LNClass"));
                // An LLN0 reference gets an explicitly empty lnInst; other classes write lnInst
                // only when it is set.
                if (extRef.GetPropertyValueByName("LNClass") != "LLN0")
                {
                    this.WriteOptionalAttribute(xmlWriter, "lnInst", extRef.GetPropertyValueByName("LNInst"));
                }
                else
                {
                    xmlWriter.WriteStartAttribute("lnInst");
                    xmlWriter.WriteValue(string.Empty);
                }
                this.WriteOptionalAttribute(xmlWriter, "doName", extRef.GetPropertyValueByName("DoName"));
                this.WriteOptionalAttribute(xmlWriter, "daName", extRef.GetPropertyValueByName("DaName"));
                this.WriteOptionalAttribute(xmlWriter, "intAddr", extRef.GetPropertyValueByName("intAddr"));
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    if (!string.IsNullOrEmpty(extRef.GetPropertyValueByName("serviceType")))
                    {
                        xmlWriter.WriteStartAttribute("serviceType");
                        // The service type is stored as an enum index and written as the name at
                        // that index in ENUM_ServiceType.
                        xmlWriter.WriteValue(CPropertyModel.GetEnumNameByIx("ENUM_ServiceType", Convert.ToInt32(extRef.GetPropertyValueByName("serviceType"))));
                    }
                    this.WriteOptionalAttribute(xmlWriter, "srcLDInst", extRef.GetPropertyValueByName("srcLDInst"));
                    this.WriteOptionalAttribute(xmlWriter, "srcPrefix", extRef.GetPropertyValueByName("srcPrefix"));
                    this.WriteOptionalAttribute(xmlWriter, "srcLNClass", extRef.GetPropertyValueByName("srcLNClass"));
                    // srcLNInst is left out for an LLN0 source.
                    if (extRef.GetPropertyValueByName("srcLNClass") != "LLN0")
                    {
                        this.WriteOptionalAttribute(xmlWriter, "srcLNInst", extRef.GetPropertyValueByName("srcLNInst"));
                    }
                    this.WriteOptionalAttribute(xmlWriter, "srcCBName", extRef.GetPropertyValueByName("srcCBName"));
                    this.WriteOptionalAttribute(xmlWriter, "desc", extRef.GetPropertyValueByName("Desc"));
                }
                xmlWriter.WriteEndElement();
            }
            if (listExtRefs.Count > 0)
            {
                xmlWriter.WriteEndElement();
            }
            // GOOSE control blocks are written after Inputs and only for LN0.
            if (cLogicalNode.IsLLN0)
            {
                List<CGoose> listGoose = cProject.GetElementsByTypeOfObject(typeof(CGoose), cLogicalNode).Cast<CGoose>().ToList<CGoose>();
                foreach (CGoose goose in listGoose)
                {
                    this.CreateEntry_Goose(xmlWriter, goose, cProject);
                }
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Opens an attribute only for a non-empty value, so an empty property leaves the attribute
        /// out entirely; the next write closes it.
        /// </summary>
        private void WriteOptionalAttribute(XmlWriter xmlWriter, string sName, string sValue)
        {
            if (!string.IsNullOrEmpty(sValue))
            {
                xmlWriter.WriteStartAttribute(sName);
                xmlWriter.WriteValue(sValue);
            }
        }

        /// <summary>
        /// Writes the templates in the order LNodeType, DOType, DAType, EnumType. CreateNode_31
        /// must run before CreateNode_32, because it fills the DOType list and sets StructType on
        /// nested CDC attributes.
        /// </summary>
        private void CreateNode_3_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("DataTypeTemplates");
            this.CreateNode_31_TemplateLN(xmlWriter, cProject, iServer);
            this.CreateNode_32_TemplateCDC(xmlWriter, cProject, iServer);
            this.CreateNode_33_TemplateDA(xmlWriter, cProject, iServer);
            this.CreateNode_34_TemplateEnum(xmlWriter, cProject, iServer);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// For each node type collected during the IED pass, lists its data objects as DO entries.
        /// The DO type is assigned here by CheckCDCInstance and stored back on the data object.
        /// </summary>
        private void CreateNode_31_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            foreach (CLNodeType cLogicalNode in this._ListOfLNodeType)
            {
                this.SetStatus("Write object: " + cLogicalNode.LogicalNode.LNType);
                xmlWriter.WriteStartElement("LNodeType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cLogicalNode.LogicalNode.LNType);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cLogicalNode.LogicalNode.Name);
                List<CDataObject> listDataObjects = cProject.FindAll(x => (x.GetType() == typeof(CDataObject)) && (x.IDParent == cLogicalNode.LogicalNode.ID)).Cast<CDataObject>().ToList<CDataObject>();
                foreach (CDataObject dataObject in listDataObjects)
                {
                    dataObject.Type = this.CheckCDCInstance(cProject, dataObject);
                    xmlWriter.WriteStartElement("DO");
                    xmlWriter.WriteStartAttribute("name");
                    // A positive instance is appended to the name: Ind with Instance 3 gives Ind3,
                    // and Instance 0 gives Ind.
                    xmlWriter.WriteValue(dataObject.Name + ((dataObject.Instance > 0) ? dataObject.Instance.ToString() : string.Empty));
                    xmlWriter.WriteStartAttribute("type");
                    xmlWriter.WriteValue(dataObject.Type);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DOType per collected CDC template. The id is the template name plus its
        /// index, the same string that CheckCDCInstance returned as the type.
        /// </summary>
        private void CreateNode_32_TemplateCDC(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // OrderBy is a stable sort, so templates sharing a name keep their index order.
            this._ListOfCDCInstances = this._ListOfCDCInstances.OrderBy<CCDCTemplate, string>(o => o.Name).ToList<CCDCTemplate>();
            foreach (CCDCTemplate cElem in this._ListOfCDCInstances)
            {
                this.SetStatus("Write object: " + cElem.Name + "_" + cElem.Index.ToString());
                xmlWriter.WriteStartElement("DOType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cElem.Name + "_" + cElem.Index.ToString());
                xmlWriter.WriteStartAttribute("cdc");
                // A nested CDC held by a data attribute takes its cdc from the basic type. A basic
                // type containing an underscore loses its last two characters: XYZ_1 becomes XYZ.
                if (cElem.Parent.GetType() == typeof(CDataAttribute))
                {
                    string sBasicType = ((CDataAttribute) cElem.Parent).BasicType;
                    if (sBasicType.Contains("_"))
                    {
                        xmlWriter.WriteValue(sBasicType.Remove(sBasicType.Length - 2));
                    }
                    else
                    {
                        xmlWriter.WriteValue(sBasicType);
                    }
                }
                else
                {
                    xmlWriter.WriteValue(((CDataObject) cElem.Parent).CDC);
                }
                // The entries are the direct CDataAttribute children of the template's parent, the
                // first element that created this template.
                List<CDataAttribute> listAttributes = cProject.FindAll(x => (x.IDParent == cElem.Parent.ID) && (x.GetType() == typeof(CDataAttribute))).Cast<CDataAttribute>().ToList<CDataAttribute>();
                foreach (CDataAttribute attribute in listAttributes)
                {
                    // Ordinary attributes become DA entries. Attributes that are CDCs themselves
                    // become SDO entries typed with the StructType that CheckCDCInstance assigned.
                    if (!attribute.IsCDC)
                    {
                        xmlWriter.WriteStartElement("DA");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(attribute.Name);
                        xmlWriter.WriteStartAttribute("fc");
                        xmlWriter.WriteValue(attribute.FC);
                        CProperty property = attribute.GetPropertyByName("Server_Attribute_TriggerOption");
                        // Trigger option "1" writes dchg, "2" qchg and "3" dupd, each as true; "0"
                        // or a missing property writes no trigger attribute.
                        if ((property != null) && (property.Value.Value != "0"))
                        {
                            if (property.Value.Value == "1")
                            {
                                xmlWriter.WriteStartAttribute("dchg");
                            }
                            else if (property.Value.Value == "2")
                            {
                                xmlWriter.WriteStartAttribute("qchg");
                            }
                            else if (property.Value.Value == "3")
                            {
                                xmlWriter.WriteStartAttribute("dupd");
                            }
                            xmlWriter.WriteValue("true");
                        }
                        this.CreateNode_AttributeEntry(xmlWriter, attribute, listAttributes, iServer);
                        xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        xmlWriter.WriteStartElement("SDO");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(attribute.Name);
                        xmlWriter.WriteStartAttribute("type");
                        xmlWriter.WriteValue(attribute.StructType);
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DAType per struct template prepared in Create_StructList, with one BDA per
        /// child of the template's parent attribute.
        /// </summary>
        private void CreateNode_33_TemplateDA(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            foreach (CBDATemplate template in this._ListOfStructs)
            {
                this.SetStatus("Write object: " + template.Name + "_" + template.Index.ToString());
                xmlWriter.WriteStartElement("DAType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(template.Name + "_" + template.Index.ToString());
                // The children are read from the global project, not the cProject argument, and
                // each is cast to CDataAttribute.
                List<CDataAttribute> listAttributes = CGlobal.cServerProject.GetChildNodes(template.Parent.ID).Cast<CDataAttribute>().ToList<CDataAttribute>();
                foreach (CDataAttribute attribute in listAttributes)
                {
                    xmlWriter.WriteStartElement("BDA");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(attribute.Name);
                    this.CreateNode_AttributeEntry(xmlWriter, attribute, listAttributes, iServer);
                    xmlWriter.WriteEndElement();
                    // Writing stops after the first child whose ArrayIx is above zero, so any
                    // later children of that parent are not listed.
                    if (attribute.ArrayIx > 0)
                    {
                        break;
                    }
                }
                // In edition 2, the struct types of attributes named Oper, Cancel or SBOw (matched
                // case-insensitively) get a ProtNs element naming the 8-MMS namespace.
                if ((template.Parent != null) && (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2))
                {
                    string sParentName = template.Parent.Name.ToLower();
                    if ((sParentName == "oper") || (sParentName == "cancel") || (sParentName == "sbow"))
                    {
                        xmlWriter.WriteStartElement("ProtNs");
                        xmlWriter.WriteStartAttribute("type");
                        xmlWriter.WriteValue("8-MMS");
                        xmlWriter.WriteEndAttribute();
                        xmlWriter.WriteString("IEC 61850-8-1:2003");
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Collects each distinct basic type that resolves to a model enum, in the order first met
        /// among all data attributes, and writes one EnumType per type.
        /// </summary>
        private void CreateNode_34_TemplateEnum(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CEnumTemplate> listEnums = new List<CEnumTemplate>();
            List<CDataAttribute> listAttributes = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList<CDataAttribute>();
            foreach (CDataAttribute cDA in listAttributes)
            {
                // GetEnum yields null for basic types that are not enums, and those are skipped.
                CPropertyModel.CEnum @enum = C61850Model.GetEnum(cDA.BasicType);
                if ((@enum != null) && !listEnums.Exists(x => x.Name == cDA.BasicType))
                {
                    listEnums.Add(new CEnumTemplate(cDA.BasicType, @enum));
                }
            }
            foreach (CEnumTemplate template in listEnums)
            {
                this.SetStatus("Write object: " + template.Name);
                xmlWriter.WriteStartElement("EnumType");
                xmlWriter.WriteStartAttribute("id");
                // The id goes through GetEnumName, so it matches the type attribute that
                // CreateNode_AttributeEntry writes for the same basic type.
                xmlWriter.WriteValue(this.GetEnumName(template.Name, (CServer) iServer));
                foreach (CPropertyModel.CEnumItem item in template.Enum.Entries)
                {
                    xmlWriter.WriteStartElement("EnumVal");
                    xmlWriter.WriteStartAttribute("ord");
                    // Each enum item becomes an EnumVal with its numeric ID as ord and its
                    // description as the text.
                    xmlWriter.WriteValue(item.ID.ToString());
                    xmlWriter.WriteEndAttribute();
                    xmlWriter.WriteString(item.Description);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the type attributes of a DA or BDA: a count for arrays, then bType and type for
        /// enums and structs, or bType alone for plain types. Only one bType branch runs, because
        /// the enum and struct branches return early.
        /// </summary>
        private void CreateNode_AttributeEntry(XmlWriter xmlWriter, CDataAttribute cDA, List<CDataAttribute> ListOfAttributes, IBaseElement iServer)
        {
            if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
            {
                // The count comes from the first attribute in the sibling list that has an
                // ArrayCount property, which need not be cDA itself; without such an attribute the
                // initial value serves as the count.
                CDataAttribute countAttribute = ListOfAttributes.Find(x => x.GetPropertyByName("Server_Attribute_ArrayCount") != null);
                if (countAttribute != null)
                {
                    CProperty property = countAttribute.GetPropertyByName("Server_Attribute_ArrayCount");
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(property.Value.Value);
                }
                else
                {
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(cDA.InitValue);
                }
            }
            CPropertyModel.CEnum @enum = C61850Model.GetEnum(cDA.BasicType);
            if (@enum != null)
            {
                xmlWriter.WriteStartAttribute("bType");
                // Coded enums keep their basic type as bType and other enums use Enum; both name
                // their EnumType through GetEnumName.
                if (@enum.Type == CPropertyModel.ENUM_ENUM_TYPE.CODED_ENUM)
                {
                    xmlWriter.WriteValue(cDA.BasicType);
                }
                else
                {
                    xmlWriter.WriteValue("Enum");
                }
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(this.GetEnumName(cDA.BasicType, (CServer) iServer));
                return;
            }
            // Basic types that the model knows as structures are written as Struct, with type set
            // to the StructType assigned in Create_StructList.
            if (C61850Model.Exists(cDA.BasicType))
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Struct");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(cDA.StructType);
                return;
            }
            xmlWriter.WriteStartAttribute("bType");
            xmlWriter.WriteValue(cDA.BasicType);
        }

        /// <summary>
        /// Decides whether an element or anything below it carries content for instance data.
        /// Content means a non-empty init value, array count, DO description or DA description, or
        /// a variable name when private tags are on. Once a match is found, the || short-circuit
        /// stops further descent.
        /// </summary>
        private bool CheckAttributeToWrite(C61850Project cProject, IBaseElement iParent)
        {
            bool flag = false;
            CProperty propDODescription = iParent.GetPropertyByName("Server_DataObject_Description");
            CProperty propDADescription = iParent.GetPropertyByName("Server_Attribute_Description");
            CProperty propVariable = iParent.GetPropertyByName("Server_ObjectVariable");
            CProperty propInitValue = iParent.GetPropertyByName("Server_Attribute_Initvalue");
            CProperty propArrayCount = iParent.GetPropertyByName("Server_Attribute_ArrayCount");
            if (propInitValue != null)
            {
                flag = !string.IsNullOrEmpty(propInitValue.Value.Value);
            }
            if (propArrayCount != null)
            {
                flag = flag || !string.IsNullOrEmpty(propArrayCount.Value.Value);
            }
            if (cProject.GetServer().SCLPrivateTagEnable && (propVariable != null))
            {
                flag = flag || !string.IsNullOrEmpty(propVariable.Value.Value);
            }
            if (propDODescription != null)
            {
                flag = flag || !string.IsNullOrEmpty(propDODescription.Value.Value);
            }
            if (propDADescription != null)
            {
                flag = flag || !string.IsNullOrEmpty(propDADescription.Value.Value);
            }
            List<IBaseElement> childNodes = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement element in childNodes)
            {
                flag = flag || this.CheckAttributeToWrite(cProject, element);
            }
            return flag;
        }

        /// <summary>
        /// Narrower check that decides whether a Val is written: true only when the element or a
        /// descendant has a non-empty init value or array count.
        /// </summary>
        private bool CheckAttributeToWrite_Init(C61850Project cProject, IBaseElement iParent)
        {
            bool flag = false;
            CProperty propInitValue = iParent.GetPropertyByName("Server_Attribute_Initvalue");
            CProperty propArrayCount = iParent.GetPropertyByName("Server_Attribute_ArrayCount");
            if (propInitValue != null)
            {
                flag = !string.IsNullOrEmpty(propInitValue.Value.Value);
            }
            if (propArrayCount != null)
            {
                flag = flag || !string.IsNullOrEmpty(propArrayCount.Value.Value);
            }
            List<IBaseElement> childNodes = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement element in childNodes)
            {
                flag = flag || this.CheckAttributeToWrite_Init(cProject, element);
            }
            return flag;
        }

        private bool CheckAttributeToWrite_Varname(C61850Project cProject, IBaseElement iParent)
        {
            bool flag = false;
            CProperty propVariable = iParent.GetPropertyByName("Server_ObjectVariable");
            if (cProject.GetServer().SCLPrivateTagEnable && (propVariable != null))
            {
                flag = flag || !string.IsNullOrEmpty(propVariable.Value.Value);
            }
            List<IBaseElement> childNodes = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement element in childNodes)
            {
                flag = flag || this.CheckAttributeToWrite(cProject, element);
            }
            return flag;
        }

        /// <summary>
        /// Writes one DAI for a CDataAttribute when CheckAttributeToWrite finds content: name,
        /// optional desc and ix for array elements. With private tags on, the variable name Private
        /// entries follow, and a Val comes last when an init value or array count is set.
        /// </summary>
        private void CreateEntry_DAI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iElement)
        {
            if (this.CheckAttributeToWrite(cProject, iElement) && (iElement.GetType() == typeof(CDataAttribute)))
            {
                xmlWriter.WriteStartElement("DAI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iElement.Name);
                if (iElement.Properties.Exists(delegate(CProperty x) {
                    return x.Name == "Server_Attribute_Description";
                }) && !string.IsNullOrEmpty(iElement.GetPropertyValueByName("Server_Attribute_Description")))
                {
                    xmlWriter.WriteStartAttribute("desc");
                    xmlWriter.WriteValue(iElement.GetPropertyValueByName("Server_Attribute_Description"));
                }
                // ArrayIx -1 marks a non-array attribute; any other value is written as ix, so
                // ArrayIx 2 gives ix="2".
                if (((CDataAttribute)iElement).ArrayIx != -1)
                {
                    xmlWriter.WriteStartAttribute("ix");
                    xmlWriter.WriteValue(((CDataAttribute)iElement).ArrayIx);
                }
                if (cProject.GetServer().SCLPrivateTagEnable)
                {
                    CDataAttribute attribute = iElement as CDataAttribute;
                    if (attribute.Properties.Exists(delegate(CProperty x) {
                        return x.Name == "Server_ObjectVariable";
                    }) && this.CheckAttributeToWrite_Varname(cProject, iElement))
                    {
                        // The variable name is written as a typed Private element inside the DAI.
                        // A second Private carries the auto-declare value only when auto-declare
                        // is set on the property.
                        xmlWriter.WriteStartElement("Private");
                        xmlWriter.WriteAttributeString("type", "OBLERIO-Varname");
                        xmlWriter.WriteValue(attribute.GetPropertyByName("Server_ObjectVariable").Value.Value);
                        xmlWriter.WriteEndElement();
                        if (attribute.GetPropertyByName("Server_ObjectVariable").Value.AutoDeclare)
                        {
                            xmlWriter.WriteStartElement("Private");
                            xmlWriter.WriteAttributeString("type", "OBLERIO-AutoDeclare");
                            xmlWriter.WriteValue(attribute.GetPropertyByName("Server_ObjectVariable").Value.AutoDeclareValue.ToString());
                            xmlWriter.WriteEndElement();
                        }
                    }
                }
                if (this.CheckAttributeToWrite_Init(cProject, iElement))
                {
                    xmlWriter.WriteStartElement("Val");
                    // The Val text comes from GetAttributeValue, which turns stored enum indexes
                    // into item descriptions.
                    xmlWriter.WriteString(this.GetAttributeValue((CDataAttribute) iElement));
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns the text for a Val, with the array count property taking precedence over the
        /// init value. When a referenced enum exists and the basic type is a known enum, the stored
        /// index is replaced by the matching item's description. Stored 2 yields the description of
        /// item ID 2, and an unmatched index yields an empty string.
        /// </summary>
        private string GetAttributeValue(CDataAttribute cDA)
        {
            CProperty cProp = cDA.GetPropertyByName("Server_Attribute_ArrayCount");
            if (cProp == null)
            {
                cProp = cDA.GetPropertyByName("Server_Attribute_Initvalue");
            }
            if (cProp != null)
            {
                if ((cProp.Value.ReferencedEnum != null) && C61850Model.ExitsEnum(cDA.BasicType))
                {
                    CPropertyModel.CEnumItem item = cProp.Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cProp.Value.Value);
                    if (item != null)
                    {
                        return item.Description;
                    }
                    return string.Empty;
                }
                return cProp.Value.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the data set members as FCDA elements. With private tags on, the Private tags for
        /// all entries come first, before any FCDA.
        /// </summary>
        private void CreateEntry_DataSetEntry(XmlWriter xmlWriter, C61850Project cProject, CDataSet cDataSet)
        {
            // Every child of a data set is cast to CDataSetEntry, so a data set must hold only
            // entries.
            List<CDataSetEntry> list = cProject.GetChildNodes(cDataSet.ID).Cast<CDataSetEntry>().ToList<CDataSetEntry>();
            if (cProject.GetServer().SCLPrivateTagEnable)
            {
                foreach (CDataSetEntry entry in list)
                {
                    this.Create_PrivateDataDSEntry(xmlWriter, cProject, entry, entry.Name);
                }
            }
            foreach (CDataSetEntry entry2 in list)
            {
                xmlWriter.WriteStartElement("FCDA");
                xmlWriter.WriteStartAttribute("ldInst");
                xmlWriter.WriteValue(entry2.LogicalDeviceInstance);
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(entry2.LogicalNodePrefix);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(entry2.LogicalNodeClass);
                // lnInst is left out for LLN0 members and daName when it is empty; ldInst, prefix,
                // lnClass, doName and fc are always written.
                if (entry2.LogicalNodeClass != "LLN0")
                {
                    xmlWriter.WriteStartAttribute("lnInst");
                    xmlWriter.WriteValue(entry2.LogicalNodeInstance);
                }
                xmlWriter.WriteStartAttribute("doName");
                xmlWriter.WriteValue(entry2.DOName);
                if (!string.IsNullOrEmpty(entry2.DAName))
                {
                    xmlWriter.WriteStartAttribute("daName");
                    xmlWriter.WriteValue(entry2.DAName);
                }
                xmlWriter.WriteStartAttribute("fc");
                xmlWriter.WriteValue(entry2.FC);
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a GSEControl with name, desc, datSet, confRev, type GOOSE and appID. Private tags
        /// follow, and for edition 2 the subscriber IEDName entries.
        /// </summary>
        private void CreateEntry_Goose(XmlWriter xmlWriter, CGoose cGoose, C61850Project cProject)
        {
            xmlWriter.WriteStartElement("GSEControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseDescription"));
            xmlWriter.WriteStartAttribute("datSet");
            bool flag = false;
            // When the data set property has no enum or an empty one, a new enum is built from the
            // children of the DataSets element under the goose's logical node. Its items are
            // numbered from 0 in child order and stored back on the property so the lookup below
            // can resolve it.
            if (cGoose.GetPropertyByName("GooseDataSet").Value.ReferencedEnum == null)
            {
                flag = true;
            }
            else if (cGoose.GetPropertyByName("GooseDataSet").Value.ReferencedEnum.Entries.Count == 0)
            {
                flag = true;
            }
            if (flag)
            {
                // GetParentByType finds the enclosing logical node; the DataSets container is
                // found among its direct children by the exact name DataSets.
                IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));
                IBaseElement element2 = CGlobal.cServerProject.Find(x => (x.IDParent == parentByType.ID) && (x.Name == "DataSets"));
                if (element2 != null)
                {
                    List<IBaseElement> childNodes = CGlobal.cServerProject.GetChildNodes(element2.ID);
                    CPropertyModel.CEnum @enum = (CPropertyModel.CEnum) CPropertyModel.GetEnum("ENUM_DataSetEntries").Clone();
                    @enum.Entries.Clear();
                    int iItem = 0;
                    foreach (IBaseElement element3 in childNodes)
                    {
                        @enum.Entries.Add(new CPropertyModel.CEnumItem(iItem++, element3.Name));
                    }
                    cGoose.GetPropertyByName("GooseDataSet").Value.ReferencedEnum = @enum;
                }
            }
            CPropertyModel.CEnum dataSetEnum = cGoose.GetPropertyByName("GooseDataSet").Value.ReferencedEnum;
            // The stored value is an item ID. With children DS1 and DS2 and stored value 1, datSet
            // becomes DS2; an unmatched value or a missing enum writes an empty datSet.
            CPropertyModel.CEnumItem dataSetItem = (dataSetEnum != null) ? dataSetEnum.Entries.Find(x => x.ID.ToString() == cGoose.GetPropertyValueByName("GooseDataSet")) : null;
            xmlWriter.WriteValue((dataSetItem != null) ? dataSetItem.Description : string.Empty);
            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseConfigRevision"));
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("GOOSE");
            xmlWriter.WriteStartAttribute("appID");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseID"));
            if (cProject.GetServer().SCLPrivateTagEnable)
            {
                this.Create_PrivateData(xmlWriter, cProject, cGoose, "");
            }
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                // The subscribers are the CIEDNameGoose elements below the goose, each written as
                // one IEDName element.
                List<CIEDNameGoose> list = CGlobal.cServerProject.GetElementsByTypeT<CIEDNameGoose>(typeof(CIEDNameGoose), cGoose);
                foreach (CIEDNameGoose goose in list)
                {
                    xmlWriter.WriteStartElement("IEDName");
                    if (!string.IsNullOrEmpty(goose.GetPropertyValueByName("APRef")))
                    {
                        xmlWriter.WriteAttributeString("apRef", goose.GetPropertyValueByName("APRef"));
                    }
                    if (!string.IsNullOrEmpty(goose.GetPropertyValueByName("LDInst")))
                    {
                        xmlWriter.WriteAttributeString("ldInst", goose.GetPropertyValueByName("LDInst"));
                    }
                    // prefix is written only when an LN class is also set. The LN class property
                    // name and its enum list carry the edition suffix, and the stored index
                    // becomes the class name.
                    if (!string.IsNullOrEmpty(goose.GetPropertyValueByName("LNPrefix")) && !string.IsNullOrEmpty(goose.GetPropertyValueByName("LNClass" + CGlobal.sServerEdition)))
                    {
                        xmlWriter.WriteAttributeString("prefix", goose.GetPropertyValueByName("LNPrefix"));
                    }
                    if (!string.IsNullOrEmpty(goose.GetPropertyValueByName("LNClass" + CGlobal.sServerEdition)))
                    {
                        xmlWriter.WriteAttributeString("lnClass", CPropertyModel.GetEnumNameByIx("ENUM_LogicalNodes" + CGlobal.sServerEdition, Convert.ToInt32(goose.GetPropertyValueByName("LNClass" + CGlobal.sServerEdition))));
                    }
                    if (!string.IsNullOrEmpty(goose.GetPropertyValueByName("LNInst")))
                    {
                        xmlWriter.WriteAttributeString("lnInst", goose.GetPropertyValueByName("LNInst"));
                    }
                    // The IED name is written as the text content of the IEDName element.
                    xmlWriter.WriteValue(goose.GetPropertyValueByName("IEDName"));
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a ReportControl with its attributes and Private tags, then TrgOps, OptFields, and
        /// RptEnabled with its ClientLN entries.
        /// </summary>
        private void CreateEntry_Report(XmlWriter xmlWriter, CReport cReport, CServer cServer, C61850Project cProject)
        {
            xmlWriter.WriteStartElement("ReportControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cReport.Name);
            // Edition 1 always writes rptID and uses NONE when the ID is empty; edition 2 writes
            // it only when set.
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E1)
            {
                xmlWriter.WriteStartAttribute("rptID");
                xmlWriter.WriteValue(string.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportID")) ? "NONE" : cReport.GetPropertyValueByName("ReportID"));
            }
            else if (!string.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportID")))
            {
                xmlWriter.WriteStartAttribute("rptID");
                xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportID"));
            }
            if (!string.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportDescription")))
            {
                xmlWriter.WriteStartAttribute("desc");
                xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportDescription"));
            }
            xmlWriter.WriteStartAttribute("datSet");
            bool flag = false;
            // Uses the same data set resolution as CreateEntry_Goose: a missing or empty enum is
            // rebuilt from the sibling DataSets element and stored on the property.
            if (cReport.GetPropertyByName("ReportDataSet").Value.ReferencedEnum == null)
            {
                flag = true;
            }
            else if (cReport.GetPropertyByName("ReportDataSet").Value.ReferencedEnum.Entries.Count == 0)
            {
                flag = true;
            }
            if (flag)
            {
                IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                IBaseElement element2 = CGlobal.cServerProject.Find(x => (x.IDParent == parentByType.ID) && (x.Name == "DataSets"));
                if (element2 != null)
                {
                    List<IBaseElement> childNodes = CGlobal.cServerProject.GetChildNodes(element2.ID);
                    CPropertyModel.CEnum @enum = (CPropertyModel.CEnum) CPropertyModel.GetEnum("ENUM_DataSetEntries").Clone();
                    @enum.Entries.Clear();
                    int iItem = 0;
                    foreach (IBaseElement element3 in childNodes)
                    {
                        @enum.Entries.Add(new CPropertyModel.CEnumItem(iItem++, element3.Name));
                    }
                    cReport.GetPropertyByName("ReportDataSet").Value.ReferencedEnum = @enum;
                }
            }
            CPropertyModel.CEnum dataSetEnum = cReport.GetPropertyByName("ReportDataSet").Value.ReferencedEnum;
            CPropertyModel.CEnumItem dataSetItem = (dataSetEnum != null) ? dataSetEnum.Entries.Find(x => x.ID.ToString() == cReport.GetPropertyValueByName("ReportDataSet")) : null;
            xmlWriter.WriteValue((dataSetItem != null) ? dataSetItem.Description : string.Empty);
            xmlWriter.WriteStartAttribute("intgPd");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportIntegrityPeriod"));
            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportConfigRevision"));
            xmlWriter.WriteStartAttribute("buffered");
            // Flags count as true when stored as "1" or as "true" in any letter case: "True" gives
            // buffered="true", and "0" gives "false".
            xmlWriter.WriteValue((string.Equals(cReport.GetPropertyValueByName("ReportBuffered"), "1") || (cReport.GetPropertyValueByName("ReportBuffered").ToUpper() == "TRUE")).ToString().ToLower());
            xmlWriter.WriteStartAttribute("bufTime");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportBufferTime"));
            // indexed is set for edition 2 whenever the client connection count is not the string
            // "0".
            if ((CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2) && (cServer.GetPropertyValueByName("ServerClientConnCount") != "0"))
            {
                xmlWriter.WriteStartAttribute("indexed");
                xmlWriter.WriteValue("true");
            }
            if (cProject.GetServer().SCLPrivateTagEnable)
            {
                this.Create_PrivateData(xmlWriter, cProject, cReport, "");
            }
            xmlWriter.WriteStartElement("TrgOps");
            // Each trigger option is written only when set; XmlWriter writes the bool true as the
            // text true.
            if (string.Equals(cReport.GetPropertyValueByName("ReportTrgOptions_Dchg"), "1") || (cReport.GetPropertyValueByName("ReportTrgOptions_Dchg").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("dchg");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportTrgOptions_Qchg"), "1") || (cReport.GetPropertyValueByName("ReportTrgOptions_Qchg").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("qchg");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportTrgOptions_Dupd"), "1") || (cReport.GetPropertyValueByName("ReportTrgOptions_Dupd").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("dupd");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportTrgOptions_IntPrd"), "1") || (cReport.GetPropertyValueByName("ReportTrgOptions_IntPrd").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("period");
                xmlWriter.WriteValue(true);
            }
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                if (string.Equals(cReport.GetPropertyValueByName("ReportTrgOptions_GI"), "1") || (cReport.GetPropertyValueByName("ReportTrgOptions_GI").ToUpper() == "TRUE"))
                {
                    xmlWriter.WriteStartAttribute("gi");
                    // gi is written as the lower-case string "true", the same text the bool
                    // overload produces for the other options.
                    xmlWriter.WriteValue(true.ToString().ToLower());
                }
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("OptFields");
            // Send options map to OptFields attributes. ReasonForIncl maps to reasonCode,
            // ConfigRev to configRef and DataSetName to dataSet; the rest map to the matching
            // names.
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_SeqNum"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_SeqNum").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("seqNum");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_TimeStamp"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_TimeStamp").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("timeStamp");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_ReasonForIncl"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_ReasonForIncl").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("reasonCode");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_DataSetName"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_DataSetName").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("dataSet");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_DataReference"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_DataReference").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("dataRef");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_EntryID"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_EntryID").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("entryID");
                xmlWriter.WriteValue(true);
            }
            if (string.Equals(cReport.GetPropertyValueByName("ReportSendOptions_ConfigRev"), "1") || (cReport.GetPropertyValueByName("ReportSendOptions_ConfigRev").ToUpper() == "TRUE"))
            {
                xmlWriter.WriteStartAttribute("configRef");
                xmlWriter.WriteValue(true);
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("RptEnabled");
            xmlWriter.WriteStartAttribute("max");
            // The RptEnabled maximum is one more than the client connection count, the same rule
            // as the DynAssociation maximum in Services.
            xmlWriter.WriteValue(1 + Convert.ToInt32(cServer.GetPropertyValueByName("ServerClientConnCount")));
            cProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
            // Every child of the report is cast to CClientLN, so a report must hold only client LN
            // entries.
            List<CClientLN> list = cProject.GetChildNodes(cReport.ID).Cast<CClientLN>().ToList<CClientLN>();
            foreach (CClientLN cln in list)
            {
                // The client's LN class is stored as an index in an edition-specific property and
                // resolved to a name first, because the lnInst choice below depends on it.
                string lNClass = CPropertyModel.GetEnumNameByIx("ENUM_LogicalNodes" + CGlobal.sServerEdition, Convert.ToInt32(cln.GetPropertyValueByName("LNClass" + CGlobal.sServerEdition)));
                xmlWriter.WriteStartElement("ClientLN");
                xmlWriter.WriteAttributeString("iedName", cln.GetPropertyValueByName("IEDName"));
                if ((CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2) && !string.IsNullOrEmpty(cln.GetPropertyValueByName("APRef")))
                {
                    xmlWriter.WriteAttributeString("apRef", cln.GetPropertyValueByName("APRef"));
                }
                xmlWriter.WriteAttributeString("ldInst", cln.GetPropertyValueByName("LDInst"));
                if (!string.IsNullOrEmpty(cln.GetPropertyValueByName("LNPrefix")))
                {
                    xmlWriter.WriteAttributeString("prefix", cln.GetPropertyValueByName("LNPrefix"));
                }
                // LLN0 clients get an empty lnInst, and other clients get the stored instance.
                if (lNClass == "LLN0")
                {
                    xmlWriter.WriteAttributeString("lnInst", string.Empty);
                }
                else
                {
                    xmlWriter.WriteAttributeString("lnInst", cln.GetPropertyValueByName("LNInst"));
                }
                xmlWriter.WriteAttributeString("lnClass", lNClass);
                if ((CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2) && !string.IsNullOrEmpty(cln.GetPropertyValueByName("Desc")))
                {
                    xmlWriter.WriteAttributeString("desc", cln.GetPropertyValueByName("Desc"));
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes an SDI only when something below it needs writing. It recurses into children that
        /// have children and writes leaves as DAI.
        /// </summary>
        private void CreateEntry_SDI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            if (this.CheckAttributeToWrite(cProject, iParent))
            {
                xmlWriter.WriteStartElement("SDI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iParent.Name);
                if (iParent.Properties.Exists(delegate(CProperty x) {
                    return x.Name == "Server_Attribute_Description";
                }) && !string.IsNullOrEmpty(iParent.GetPropertyValueByName("Server_Attribute_Description")))
                {
                    xmlWriter.WriteStartAttribute("desc");
                    xmlWriter.WriteValue(iParent.GetPropertyValueByName("Server_Attribute_Description"));
                }
                List<IBaseElement> childNodes = cProject.GetChildNodes(iParent.ID);
                foreach (IBaseElement element in childNodes)
                {
                    // Recursion depends on actual children here, while the DOI level uses
                    // HaveSubElements.
                    List<IBaseElement> list2 = cProject.GetChildNodes(element.ID);
                    if (list2.Count > 0)
                    {
                        this.CreateEntry_SDI(xmlWriter, cProject, element);
                    }
                    else
                    {
                        this.CreateEntry_DAI(xmlWriter, cProject, element);
                    }
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns the DOType id for a data object or a nested CDC attribute. It reuses an existing
        /// template when CompareCDC finds one with the same structure, or adds a new one. The first
        /// template for a CDC gets index 0, and a new variant gets the count of templates with that
        /// name: if SPS_0 exists and differs, the new one is SPS_1.
        /// </summary>
        private string CheckCDCInstance(C61850Project cProject, IBaseElement iElement)
        {
            string sType = string.Empty;
            string sCDC = string.Empty;
            // Data objects are keyed by CDC and attributes by basic type; any other element gets
            // an empty key.
            if (iElement is CDataObject)
            {
                sCDC = ((CDataObject) iElement).CDC;
            }
            else if (iElement is CDataAttribute)
            {
                sCDC = ((CDataAttribute) iElement).BasicType;
            }
            List<CCDCTemplate> list = this._ListOfCDCInstances.FindAll(x => x.Name == sCDC);
            if (list.Count == 0)
            {
                this._ListOfCDCInstances.Add(new CCDCTemplate(sCDC, 0, iElement));
                sType = sCDC + "_0";
            }
            else
            {
                bool found = false;
                foreach (CCDCTemplate template in list)
                {
                    if (this.CompareCDC(cProject, template.Parent, iElement))
                    {
                        sType = template.Name + "_" + template.Index.ToString();
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    sType = sCDC + "_" + list.Count.ToString();
                    this._ListOfCDCInstances.Add(new CCDCTemplate(sCDC, list.Count, iElement));
                }
            }
            // All descendants are cast to CDataAttribute, and each nested CDC attribute gets its
            // own template id in StructType for the SDO entries in CreateNode_32. The recursion
            // adds the nested templates to the same list.
            List<CDataAttribute> listSubCDC = cProject.GetAllChildNodes(iElement.ID).Cast<CDataAttribute>().ToList<CDataAttribute>();
            listSubCDC.RemoveAll(x => !x.IsCDC);
            foreach (CDataAttribute attribute in listSubCDC)
            {
                attribute.StructType = this.CheckCDCInstance(cProject, attribute);
            }
            return sType;
        }

        /// <summary>
        /// Two elements match when they have the same number of direct attribute children with
        /// equal names and basic types position by position. Children that have sub-elements are
        /// compared recursively. Order matters, so the same attributes in a different order do not
        /// match.
        /// </summary>
        private bool CompareCDC(C61850Project cProject, IBaseElement iElement1, IBaseElement iElement2)
        {
            bool flag = true;
            List<CDataAttribute> list1 = cProject.GetChildNodes(iElement1.ID).Cast<CDataAttribute>().ToList<CDataAttribute>();
            List<CDataAttribute> list2 = cProject.GetChildNodes(iElement2.ID).Cast<CDataAttribute>().ToList<CDataAttribute>();
            if (list1.Count != list2.Count)
            {
                flag = false;
            }
            else
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (cProject.HaveSubElements(list1[i].ID) && !this.CompareCDC(cProject, list1[i], list2[i]))
                    {
                        flag = false;
                        break;
                    }
                    if ((list1[i].Name != list2[i].Name) || (list1[i].BasicType != list2[i].BasicType))
                    {
                        flag = false;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Writes a Private tag for each property flagged as SCL private, plus a second tag
        /// suffixed _AutoDecl when the property is auto-declared.
        /// </summary>
        private void Create_PrivateData(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iElement, string sSource = "")
        {
            foreach (CProperty property in iElement.Properties)
            {
                if (property.Value.SCLPrivate)
                {
                    this.Create_PrivateDataTag(xmlWriter, property.Name, property.Value.Value, sSource);
                    if (property.Value.AutoDeclare)
                    {
                        this.Create_PrivateDataTag(xmlWriter, property.Name + "_AutoDecl", property.Value.AutoDeclareValue.ToString(), sSource);
                    }
                }
            }
        }

        /// <summary>
        /// Works like Create_PrivateData, except the main tag's source gets the property's
        /// horizontal position as two digits: entry DS1 at position 3 gives source DS1[03]. The
        /// _AutoDecl tag keeps the bare source.
        /// </summary>
        private void Create_PrivateDataDSEntry(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iElement, string sSource = "")
        {
            foreach (CProperty property in iElement.Properties)
            {
                if (property.Value.SCLPrivate)
                {
                    this.Create_PrivateDataTag(xmlWriter, property.Name, property.Value.Value, sSource + "[" + property.Position.Horizontal.ToString("D2") + "]");
                    if (property.Value.AutoDeclare)
                    {
                        this.Create_PrivateDataTag(xmlWriter, property.Name + "_AutoDecl", property.Value.AutoDeclareValue.ToString(), sSource);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a Private element with its type, an optional source and the value as text.
        /// </summary>
        private void Create_PrivateDataTag(XmlWriter xmlWriter, string sType, string sValue, string sSource = "")
        {
            xmlWriter.WriteStartElement("Private");
            xmlWriter.WriteAttributeString("type", sType);
            if (!string.IsNullOrEmpty(sSource))
            {
                xmlWriter.WriteAttributeString("source", sSource);
            }
            xmlWriter.WriteValue(sValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds the DAType list from all data attributes whose basic type is a model struct and
        /// which are neither CDCs nor arrays. Duplicates are merged with CompareCDC, and each
        /// attribute's type id is stored in StructType.
        /// </summary>
        private void Create_StructList(C61850Project cProject, Action<string> SetStatus)
        {
            List<CDataAttribute> list = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute));
            foreach (CDataAttribute attribute in list)
            {
                if (C61850Model.Exists(attribute.BasicType) && (!attribute.IsCDC && (attribute.AttributeType != CGlobal.ENUM_ATTRIBUTE_TYPE.Array)))
                {
                    // Existing templates with the same basic type are the candidates for reuse.
                    List<CBDATemplate> list2 = this._ListOfStructs.FindAll(x => x.Name == attribute.BasicType);
                    if (list2.Count == 0)
                    {
                        // The first struct of a basic type gets index 0; a structurally different
                        // one gets the number of templates already held for that name, so a third
                        // variant gets _2.
                        this._ListOfStructs.Add(new CBDATemplate(attribute.BasicType, 0, attribute));
                        attribute.StructType = attribute.BasicType + "_0";
                        SetStatus(attribute.StructType);
                    }
                    else
                    {
                        bool flag = true;
                        foreach (CBDATemplate template in list2)
                        {
                            if (this.CompareCDC(cProject, template.Parent, attribute))
                            {
                                flag = false;
                                attribute.StructType = attribute.BasicType + "_" + template.Index.ToString();
                                break;
                            }
                        }
                        if (flag)
                        {
                            attribute.StructType = attribute.BasicType + "_" + list2.Count.ToString();
                            this._ListOfStructs.Add(new CBDATemplate(attribute.BasicType, list2.Count, attribute));
                        }
                    }
                    // For an array element, the parent array attribute gets the same struct type,
                    // so the array refers to the element struct.
                    if (attribute.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        ((CDataAttribute) cProject.GetParent(attribute.IDParent)).StructType = attribute.StructType;
                    }
                }
            }
            // Sorted by name so the DAType section is written in name order; within a name,
            // OrderBy keeps the index order.
            this._ListOfStructs = this._ListOfStructs.OrderBy<CBDATemplate, string>(o => o.Name).ToList<CBDATemplate>();
        }

        private void SetStatusText(string sText)
        {
            if (this.SetStatus != null)
            {
                this.SetStatus(sText);
            }
        }

        /// <summary>
        /// In edition 2 with the Tissue686 option, enum type names end in Kind. Beh becomes
        /// BehKind, a name already ending in Kind stays as it is, and a name no longer than Kind
        /// gets the suffix appended. Otherwise the name is returned unchanged.
        /// </summary>
        private string GetEnumName(string sEnumName, CServer cServer)
        {
            if ((CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2) && cServer.Tissue686)
            {
                string sSuffix = "Kind";
                if (sEnumName.Length > sSuffix.Length)
                {
                    if (sEnumName.Substring(sEnumName.Length - sSuffix.Length) == sSuffix)
                    {
                        return sEnumName;
                    }
                    return sEnumName + sSuffix;
                }
                return sEnumName + sSuffix;
            }
            return sEnumName;
        }

        /// <summary>
        /// Assigns the LNType of a logical node and records new node types. A node reuses an
        /// existing type only when the class name and total descendant count match and CompareNodes
        /// finds the structures equal. Otherwise it gets the class name plus the count of types
        /// already held for that class, so a second distinct MMXU becomes MMXU_1.
        /// </summary>
        private void GetLNodeType(CLogicalNode cLN, C61850Project cProject)
        {
            int iSubNodeCnt = cProject.GetAllChildNodes(cLN.ID).Count;
            // The first node of a class always gets the _0 type.
            if (this._ListOfLNodeType.Exists(x => x.LogicalNode.Name == cLN.Name))
            {
                if (this._ListOfLNodeType.Exists(x => (x.SubNodeCnt == iSubNodeCnt) && (x.LogicalNode.Name == cLN.Name)))
                {
                    // LNType is cleared first, so an empty value after the loop means no stored
                    // type matched.
                    cLN.LNType = string.Empty;
                    foreach (CLNodeType nodeType in this._ListOfLNodeType.FindAll(x => (x.SubNodeCnt == iSubNodeCnt) && (x.LogicalNode.Name == cLN.Name)))
                    {
                        if (this.CompareNodes(nodeType.LogicalNode, cLN, cProject))
                        {
                            cLN.LNType = nodeType.LogicalNode.LNType;
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(cLN.LNType))
                    {
                        cLN.LNType = cLN.Name + "_" + this._ListOfLNodeType.Count(x => x.LogicalNode.Name == cLN.Name).ToString();
                        this._ListOfLNodeType.Add(new CLNodeType(cLN, iSubNodeCnt));
                    }
                }
                else
                {
                    cLN.LNType = cLN.Name + "_" + this._ListOfLNodeType.Count(x => x.LogicalNode.Name == cLN.Name).ToString();
                    this._ListOfLNodeType.Add(new CLNodeType(cLN, iSubNodeCnt));
                }
            }
            else
            {
                cLN.LNType = cLN.Name + "_0";
                this._ListOfLNodeType.Add(new CLNodeType(cLN, iSubNodeCnt));
            }
        }

        /// <summary>
        /// Checks that every child of the first element has a same-named counterpart in the second
        /// whose own children match as well. Data objects are compared by GetName and other
        /// elements by Name. The check runs in one direction only, and GetLNodeType pairs it with
        /// an equal descendant count.
        /// </summary>
        private bool CompareNodes(IBaseElement iElement1, IBaseElement iElement2, C61850Project cProject)
        {
            bool flag = true;
            if ((iElement1 is CLogicalNode) && (iElement2 is CLogicalNode))
            {
                List<CDataObject> list1 = cProject.GetElementsByTypeT<CDataObject>(typeof(CDataObject), iElement1);
                List<CDataObject> list2 = cProject.GetElementsByTypeT<CDataObject>(typeof(CDataObject), iElement2);
                foreach (CDataObject iEle1 in list1)
                {
                    if (!list2.Exists(x => x.GetName() == iEle1.GetName()) || !this.CompareNodes(iEle1, list2.Find(x => x.GetName() == iEle1.GetName()), cProject))
                    {
                        flag = false;
                        break;
                    }
                }
            }
            else
            {
                List<IBaseElement> list1 = cProject.GetChildNodes(iElement1.ID);
                List<IBaseElement> list2 = cProject.GetChildNodes(iElement2.ID);
                foreach (IBaseElement iEle1 in list1)
                {
                    if (!list2.Exists(x => x.Name == iEle1.Name) || !this.CompareNodes(iEle1, list2.Find(x => x.Name == iEle1.Name), cProject))
                    {
                        flag = false;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// DOType templates keyed by CDC name plus index; filled by CheckCDCInstance and reset at
        /// each Export.
        /// </summary>
        private List<CCDCTemplate> _ListOfCDCInstances = new List<CCDCTemplate>();
        /// <summary>
        /// DAType templates for structured attributes, filled by Create_StructList and sorted by
        /// name.
        /// </summary>
        private List<CBDATemplate> _ListOfStructs = new List<CBDATemplate>();
        /// <summary>
        /// Distinct logical node types found during the IED pass, each stored with its descendant
        /// count and read by CreateNode_31_TemplateLN.
        /// </summary>
        private List<CLNodeType> _ListOfLNodeType = new List<CLNodeType>();

    }
}
