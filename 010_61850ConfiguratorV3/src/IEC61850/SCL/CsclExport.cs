/*
 * Exports a project to an IEC 61850 SCL XML file and checks it against the SCL schemas. Export
 * streams the document through one XmlWriter into memory in the order Header, Communication, IED,
 * DataTypeTemplates. It then reparses the text into an XmlDocument to set the root namespace
 * attributes and the declared encoding, saves it, and validates it against schemas embedded as
 * resources, posting each message to the status box. The IED pass gives each logical node its
 * LNType, which the template pass reuses as LNodeType ids, and the template pass fills a shared
 * list of DO type entries that becomes the DOType elements. Nested data is walked recursively,
 * both to decide which instance values to write and to register nested CDC structures.
 */
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Languages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    /// <summary>
    /// Builds the SCL XML for one server of a project; an instance keeps the DO type list between
    /// the steps of a single Export call.
    /// </summary>
    class CsclExport
    {
        /// <summary>
        /// Receives the schema validation messages. It must be assigned before Export, because
        /// ValidationHandler uses it without a null check, and the resulting exception would end up
        /// in Export's catch.
        /// </summary>
        public uiStatusBox uiStatusBoxMain;
        /// <summary>
        /// DO type entries collected during the template pass. CreateNode_31_TemplateLN and
        /// Create_InstanceList append to it, and CreateNode_32_TemplateCDC sorts it and writes one
        /// DOType per entry. Index tells apart repeated uses of the same name.
        /// </summary>
        private List<CCDCTemplate> _ListOfCDCTemplates = new List<CCDCTemplate>();

        #region Interface
        /// <summary>
        /// Writes the SCL file for the first CServer in the project to sPath and then validates the
        /// saved file. Any exception, including a missing property or a non-numeric value met while
        /// writing, is shown in a message box and not passed on to the caller. If it happens before
        /// Save, no file is written.
        /// </summary>
        public void Export(C61850Project cProject, String sPath)
        {
            // Reset so type indexes from an earlier export do not carry over; numbering restarts
            // at _0 on every call.
            _ListOfCDCTemplates = new List<CCDCTemplate>();

            // This is an exact type match, so subclasses of CServer are not found. If the project
            // has no server, iServer is null, and the first use of its name throws into the catch
            // below.
            IBaseElement iServer = cProject.Find(x => x.GetType() == typeof(CServer));

            XmlDocument xmlExport = new XmlDocument();
            xmlExport.PreserveWhitespace = true; //Formatierungszeichen werden nicht gecleared   

            try
            {
                XmlWriterSettings xmlWriterSetting = new XmlWriterSettings();
                xmlWriterSetting.Indent = true;

                StringBuilder strBuilder = new StringBuilder();
                // The document is written to a string first so it can be reparsed into an
                // XmlDocument. That makes it possible to edit the root attributes and the
                // declaration before saving and validating.
                XmlWriter xmlWriter = XmlWriter.Create(strBuilder, xmlWriterSetting);
                xmlWriter.WriteStartDocument();
                // Every element below is opened inside this root and closed by the WriteEndElement
                // after the templates, so each helper must leave the element nesting balanced.
                xmlWriter.WriteStartElement("SCL", "http://www.iec.ch/61850/2003/SCL");

                #region Create Header
                xmlWriter.WriteStartElement("Header");
                // Attributes are opened with WriteStartAttribute and then given a value. Starting
                // the next attribute or element closes the open one, which is why most attributes
                // here have no matching WriteEndAttribute.
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(iServer.Name);
                xmlWriter.WriteStartAttribute("nameStructure");
                xmlWriter.WriteValue("IEDName");
                // Closes Header, which holds only the two attributes.
                xmlWriter.WriteEndElement();

                // Adds an XML comment with the tool text and the local time of the export;
                // comments play no part in schema validation.
                xmlWriter.WriteComment("Create on OBLERIO Kontakttechnik GmbH Co KG with Configurator Version 1.0.1 at " + DateTime.Now.ToString());
                #endregion
                #region Create SubNetwork
                // The sections follow the order of the SCL schema sequence: Header, Communication,
                // IED, DataTypeTemplates.
                CreateNode_1_Communication(xmlWriter, cProject, iServer);
                #endregion
                #region Create IED
                // This must run before the templates, because it assigns each logical node's
                // LNType, which the LNodeType ids reuse.
                CreateNode_2_IED(xmlWriter, cProject, iServer);
                #endregion
                #region Create DataTypeTemplates
                // The DO type list is built inside this call, after all instance data has been
                // written.
                CreateNode_3_TemplateLN(xmlWriter, cProject, iServer);
                #endregion

                // Closes the SCL root.
                xmlWriter.WriteEndElement();
                // Flushes so the StringBuilder holds the complete document before it is parsed.
                xmlWriter.Flush();

                //Create SCL
                xmlExport.LoadXml(strBuilder.ToString());
                // The writer put the root in the SCL namespace, and every child element inherits
                // it; the namespace declarations are also set on the root after parsing.
                xmlExport.DocumentElement.SetAttribute("xmlns", "http://www.iec.ch/61850/2003/SCL");
                xmlExport.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");

                // The declaration exists because WriteStartDocument wrote it. A writer into a
                // StringBuilder declares utf-16, so the encoding is replaced here.
                XmlDeclaration xmlDeclaration = xmlExport.FirstChild as XmlDeclaration;
                // On .NET Framework, Encoding.Default is the system ANSI code page. Save uses the
                // encoding named in the declaration, so the file is written in that code page.
                xmlDeclaration.Encoding = Encoding.Default.WebName;

                // The file is saved before validation, so it is on disk even when the schema check
                // later reports errors or throws.
                xmlExport.Save(sPath);

                // The schemas are read from resources embedded in this assembly, and
                // ValidationHandler also receives any problems found while reading them.
                Assembly _assembly = Assembly.GetExecutingAssembly();
                foreach (XmlSchema xmlSchema in new List<XmlSchema>()
                {
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_BaseSimpleTypes.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_BaseTypes.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_Communication.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_Coordinates.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_DataTypeTemplates.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_Enums.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_IED.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_Maintenance.xsd"), ValidationHandler),
                    XmlSchema.Read(_assembly.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850.SCL.SCL_Substation.xsd"), ValidationHandler)
                })
                {
                    // Each part is added to the document's own schema set, which Validate uses.
                    xmlExport.Schemas.Add(xmlSchema);
                }
                // With a handler given, validation errors and warnings do not throw; each one is
                // passed to ValidationHandler.
                xmlExport.Validate(ValidationHandler);
            }
            catch (Exception ex)
            {
                // Shows the message together with the stack trace.
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts every schema read or validation message as a warning line prefixed "SCL
        /// Validation: ". Errors and warnings are posted alike, because the severity is not
        /// checked.
        /// </summary>
        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            uiStatusBoxMain.SetNewStatusMsg(new Guid(), uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, "SCL Validation: " + args.Message, "", "", "");
        }
        #endregion

        #region Node1 Communication
        /// <summary>
        /// Writes Communication with one SubNetwork named "node" that holds the server's access
        /// point. The SubNetwork is closed inside CreateNode_11_CreateCommunicationAP, so the
        /// single WriteEndElement here closes Communication; the two methods must be changed
        /// together.
        /// </summary>
        private void CreateNode_1_Communication(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Communication");
            xmlWriter.WriteStartElement("SubNetwork");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("node");
            xmlWriter.WriteEndAttribute();

            CreateNode_11_CreateCommunicationAP(xmlWriter, cProject, iServer);

            // Closes Communication; the call above has already closed SubNetwork.
            xmlWriter.WriteEndElement();
        }
        #endregion
        #region Node11 Create Communication AP
        /// <summary>
        /// Writes the ConnectedAP for the server, with its IP address block and one GSE per GOOSE
        /// control block, then closes both ConnectedAP and the enclosing SubNetwork. The apName
        /// "W1" matches the AccessPoint name written in CreateNode_22_AccesPoint.
        /// </summary>
        private void CreateNode_11_CreateCommunicationAP(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("ConnectedAP");
            xmlWriter.WriteStartAttribute("iedName");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("apName");
            xmlWriter.WriteValue("W1");
            // Starting Address also closes the open apName attribute.
            xmlWriter.WriteStartElement("Address");
            CreateNode_12_CreateCommunicationAPAdress(xmlWriter, iServer);
            xmlWriter.WriteEndElement();

            //GSE
            List<CLogicalDevice> ListOfLogicals = cProject.GetElementsByType(typeof(CLogicalDevice)).Cast<CLogicalDevice>().ToList();
            // GSE entries are grouped by logical device. For each device in the project, every
            // GOOSE is checked and written when GetParentByType returns that device for it, so the
            // GOOSE list is walked once per device.
            foreach (CLogicalDevice cLD in ListOfLogicals)
            {
                // The list is read again for each device, and it comes from the whole project
                // rather than from this server.
                List<CGoose> ListOfCGoose = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();
                foreach (CGoose cGoose in ListOfCGoose)
                {
                    if (cProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice)) == cLD)
                    {
                        CreateNode_13_CreateCommunicationGSE(xmlWriter, cGoose, cLD);
                    }
                }
            }

            // Closes ConnectedAP.
            xmlWriter.WriteEndElement();
            // Closes the SubNetwork opened by the caller.
            xmlWriter.WriteEndElement();
        }
        #endregion
        #region Node12 Create Communication AP Address
        /// <summary>
        /// Writes three P elements with the server's IP address, subnet mask and gateway, taken as
        /// stored in its properties with no format check.
        /// </summary>
        private void CreateNode_12_CreateCommunicationAPAdress(XmlWriter xmlWriter, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("IP");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ServerIPAdress"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("IP-SUBNET");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ServerSubnetmask"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("IP-GATEWAY");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ServerGateway"));
            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// Writes the GSE element of one GOOSE control block. ldInst and cbName name the logical
        /// device and the control block, and Address holds the optional VLAN tag, the destination
        /// MAC and the APPID; MinTime and MaxTime follow after Address.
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

            //VLAN
            if (cGoose.GetPropertyValueByName("GooseVLAN") == "1")
            {
                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("VLAN-ID");
                xmlWriter.WriteEndAttribute();
                // The stored decimal ID is written as three hex digits: 100 gives "064" and 4095
                // gives "FFF". A non-numeric value throws FormatException, which ends the export
                // in Export's catch.
                xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseVLANID")).ToString("X3"));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("VLAN-PRIORITY");
                xmlWriter.WriteEndAttribute();
                // The priority is copied as stored, with no conversion.
                xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseVLANPrio"));
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("MAC-Address");
            xmlWriter.WriteEndAttribute();
            // The MAC address is written as stored.
            xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseDestMAC"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("APPID");
            xmlWriter.WriteEndAttribute();
            // Written with at least four hex digits: 4096 gives "1000" and 1 gives "0001". Values
            // above 65535 give more digits, for example 70000 gives "11170".
            xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseAppID")).ToString("X4"));
            xmlWriter.WriteEndElement();

            // Closes Address; the times follow outside it.
            xmlWriter.WriteEndElement();

            // Both branches express the times in milliseconds: unit "s" with multiplier "m", as
            // the schema asks. The value is written unchanged, e.g. 10 means ten milliseconds.
            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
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
            }
            else
            {
                //IEC61850-7-4 Ed.2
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
            }

            // Closes GSE.
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region Node2 IED
        /// <summary>
        /// Writes the IED element named after the server, with its Services and its single
        /// AccessPoint. Apart from name, the attributes are fixed text; engRight and owner are
        /// added only under the "IEC61850-7-4 E2" setting.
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
            // configVersion is fixed text and is not taken from the project.
            xmlWriter.WriteValue("1.0.1");

            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("engRight");
                xmlWriter.WriteValue("full");
                xmlWriter.WriteStartAttribute("owner");
                // owner is written as an empty attribute.
                xmlWriter.WriteValue("");
            }
            // Closes whichever attribute is still open, configVersion or owner, before any child
            // element starts.
            xmlWriter.WriteEndAttribute();

            CreateNode_21_IEDServices(xmlWriter, cProject, iServer);

            CreateNode_22_AccesPoint(xmlWriter, cProject, iServer);

            xmlWriter.WriteEndElement();
        }

        #region Node21 IED Service
        /// <summary>
        /// Writes the Services element, with counts taken from the whole project rather than only
        /// this server. ConfDataSet max is the data set count but at least 1, ConfReportControl max
        /// is 10 more than the report count, and GOOSE max is the GOOSE count. Capability elements
        /// without attributes are written empty.
        /// </summary>
        private void CreateNode_21_IEDServices(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Services");

            List<CGoose> ListOfGooseElements = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();
            List<CDataSet> ListOfDataSetElements = cProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
            List<CReport> ListOfReportElements = cProject.GetElementsByType(typeof(CReport)).Cast<CReport>().ToList();

            // ClientServices is written only under the "IEC61850-7-4 E2" setting.
            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartElement("ClientServices");
                xmlWriter.WriteStartAttribute("goose");
                xmlWriter.WriteValue((ListOfGooseElements.Count >= 0).ToString().ToLower());
                xmlWriter.WriteStartAttribute("owner");
                xmlWriter.WriteValue("");
                xmlWriter.WriteEndAttribute();
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteStartElement("DynAssociation");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("SettingGroups");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataObjectDefinition");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataSetValue");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("SetDataSetValue");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("DataSetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfDataSet");
            xmlWriter.WriteStartAttribute("max");
            // Math.Max keeps the value at 1 or more: no data sets gives 1, and five gives 5.
            xmlWriter.WriteValue(Math.Max(1, ListOfDataSetElements.Count));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ReadWrite");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("TimerActivatedControl");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfReportControl");
            xmlWriter.WriteStartAttribute("max");
            // For example, 3 reports give "13".
            xmlWriter.WriteValue((10 + ListOfReportElements.Count).ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetCBValues");
            xmlWriter.WriteEndElement();

            // ReportSettings marks cbName and datSet as "Fix" and the other report parameters as
            // "Dyn".
            xmlWriter.WriteStartElement("ReportSettings");
            xmlWriter.WriteStartAttribute("cbName");
            xmlWriter.WriteValue("Fix");
            xmlWriter.WriteStartAttribute("datSet");
            xmlWriter.WriteValue("Fix");
            xmlWriter.WriteStartAttribute("rptID");
            xmlWriter.WriteValue("Dyn");
            xmlWriter.WriteStartAttribute("optFields");
            xmlWriter.WriteValue("Dyn");
            xmlWriter.WriteStartAttribute("bufTime");
            xmlWriter.WriteValue("Dyn");
            xmlWriter.WriteStartAttribute("trgOps");
            xmlWriter.WriteValue("Dyn");
            xmlWriter.WriteStartAttribute("intgPd");
            xmlWriter.WriteValue("Dyn");
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();

            // ConfLNs has fixPrefix and fixLnInst set to true. The GOOSE max that follows is 0
            // when the project has no GOOSE.
            xmlWriter.WriteStartElement("ConfLNs");
            xmlWriter.WriteStartAttribute("fixPrefix");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteStartAttribute("fixLnInst");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GOOSE");
            xmlWriter.WriteStartAttribute("max");
            xmlWriter.WriteValue(ListOfGooseElements.Count.ToString());
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }
        #endregion
        #region Node22  IED Access Point
        /// <summary>
        /// Writes the AccessPoint "W1", the name that ConnectedAP's apName refers to, with one
        /// Server element inside it.
        /// </summary>
        private void CreateNode_22_AccesPoint(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("AccessPoint");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("W1");
            // This desc gets no value; starting the Server element closes it empty.
            xmlWriter.WriteStartAttribute("desc");

            xmlWriter.WriteStartElement("Server");
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(iServer.Description);
            // Called while the Server desc attribute is still open; the first element the callee
            // starts closes that attribute.
            CreateNode_221_IEDNode(xmlWriter, cProject, iServer);

            // Closes Server.
            xmlWriter.WriteEndElement();

            // Closes AccessPoint.
            xmlWriter.WriteEndElement();
        }
        #region Node221 IED Lnode
        /// <summary>
        /// Writes Authentication and then one LDevice per logical device of the server, each
        /// holding its logical nodes. Along the way it sets every logical node's LNType, which the
        /// template pass reads back, so this must run before CreateNode_31_TemplateLN.
        /// </summary>
        private void CreateNode_221_IEDNode(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Authentication");
            xmlWriter.WriteStartAttribute("none");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteEndElement();

            // One counter runs across all devices, so each LNType is unique in the file even when
            // two devices hold nodes of the same class.
            int iUnique = 0;

            List<CLogicalDevice> ListOfLogicalDevices = cProject.GetElementsByTypeOfObject(typeof(CLogicalDevice), iServer).Cast<CLogicalDevice>().ToList();
            foreach (CLogicalDevice cLD in ListOfLogicalDevices)
            {
                xmlWriter.WriteStartElement("LDevice");
                xmlWriter.WriteStartAttribute("inst");
                xmlWriter.WriteValue(cLD.Name);
                xmlWriter.WriteStartAttribute("desc");
                xmlWriter.WriteValue(cLD.Description);

                // Every child of the device is cast to CLogicalNode; a child of another type
                // throws InvalidCastException, which is caught in Export.
                List<CLogicalNode> ListOfLogicalNodes = cProject.GetChildNodes(cLD.ID).Cast<CLogicalNode>().ToList();
                foreach (CLogicalNode cLN in ListOfLogicalNodes)
                {
                    // The node class plus a running number. For example, LLN0 and GGIO in the
                    // first device and LLN0 in the second give LLN0_0, GGIO_1 and LLN0_2.
                    cLN.LNType = cLN.Name + "_" + (iUnique++).ToString();

                    CreateNode_222_LogicalNode(xmlWriter, cProject, cLN, iServer);
                }
                // Closes LDevice.
                xmlWriter.WriteEndElement();
            }
        }

        #region Node2221 Logical Node
        /// <summary>
        /// Writes one LN0 or LN element with its class, type and instance. For LLN0 it also writes
        /// the data sets, reports and GOOSE controls under it, and for every node it writes DOI
        /// elements for the data objects that carry an instance value.
        /// </summary>
        private void CreateNode_222_LogicalNode(XmlWriter xmlWriter, C61850Project cProject, CLogicalNode cLogicalNode, IBaseElement iServer)
        {
            // IsLLN0 picks the element name, and further down it decides which attributes and
            // children follow.
            if (cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartElement("LN0");
            }
            else
            {
                xmlWriter.WriteStartElement("LN");
            }
            xmlWriter.WriteStartAttribute("desc");
            // desc is written empty for every node.
            xmlWriter.WriteValue(String.Empty);
            xmlWriter.WriteStartAttribute("lnType");
            xmlWriter.WriteValue(cLogicalNode.LNType);
            xmlWriter.WriteStartAttribute("lnClass");
            xmlWriter.WriteValue(cLogicalNode.Name);
            xmlWriter.WriteStartAttribute("inst");

            // Ordinary nodes take their instance from LogicalNodeInstance; LLN0 gets an empty
            // inst.
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteValue(cLogicalNode.GetPropertyValueByName("LogicalNodeInstance"));
            }
            else
            {
                xmlWriter.WriteValue(String.Empty);
            }
            // Only ordinary nodes get a prefix; LLN0 has none.
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cLogicalNode.GetPropertyValueByName("LogicalNodePrefix"));
            }

            // if node is LLN0 then create DataSet, Report, Goose Entry
            if (cLogicalNode.IsLLN0)
            {
                // The three lists hold the elements found under this LLN0 by
                // GetElementsByTypeOfObject.
                List<CGoose> ListOfGooseElements = cProject.GetElementsByTypeOfObject(typeof(CGoose), cLogicalNode).Cast<CGoose>().ToList();
                List<CDataSet> ListOfDataSetElements = cProject.GetElementsByTypeOfObject(typeof(CDataSet), cLogicalNode).Cast<CDataSet>().ToList();
                List<CReport> ListOfReportElements = cProject.GetElementsByTypeOfObject(typeof(CReport), cLogicalNode).Cast<CReport>().ToList();

                // Data sets are written first, then reports, then GOOSE controls, each in list
                // order.
                foreach (CDataSet cDS in ListOfDataSetElements)
                {
                    xmlWriter.WriteStartElement("DataSet");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cDS.Name);

                    CreateEntry_DataSetEntry(xmlWriter, cProject, cDS);

                    xmlWriter.WriteEndElement();
                }

                foreach (CReport cRpt in ListOfReportElements)
                {
                    // The server is passed on so RptEnabled can use its client connection count.
                    // Export found iServer by exact type, so the cast gives a CServer.
                    CreateEntry_Report(xmlWriter, cRpt, iServer as CServer);
                }

                foreach (CGoose cGoose in ListOfGooseElements)
                {
                    CreateEntry_Goose(xmlWriter, cGoose);
                }
            }
            #region DO, SDO, DA, SAS
            // Direct children of this node whose type is exactly CDataObject.
            List<CDataObject> DataObjects = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();
            foreach (CDataObject dataObject in DataObjects)
            {
                // A DOI is written only when the data object, or something below it, has an init
                // value or array count set; objects without any value are left out.
                if (CheckAttributeToWrite(cProject, dataObject))
                {
                    xmlWriter.WriteStartElement("DOI");
                    xmlWriter.WriteStartAttribute("name");
                    // The name with its instance, as the LNodeType declares the DO; instance 0
                    // leaves the name unchanged.
                    xmlWriter.WriteValue(dataObject.Name + (dataObject.Instance > 0 ? dataObject.Instance.ToString() : string.Empty));

                    // Children that have children of their own become SDI, and leaves become DAI;
                    // each of those again skips subtrees without values.
                    List<IBaseElement> ChildNodes = cProject.GetChildNodes(dataObject.ID);
                    foreach (IBaseElement node in ChildNodes)
                    {
                        List<IBaseElement> _ChildNodes = cProject.GetChildNodes(node.ID);
                        if (_ChildNodes.Count > 0)
                        {
                            CreateEntry_SDI(xmlWriter, cProject, node);
                        }
                        else
                        {
                            CreateEntry_DAI(xmlWriter, cProject, node);
                        }
                    }
                    // Closes DOI.
                    xmlWriter.WriteEndElement();
                }
            }
            #endregion
            // Closes the LN0 or LN element opened at the top.
            xmlWriter.WriteEndElement();
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region NODE 3 DataTypeTemplates
        /// <summary>
        /// Writes DataTypeTemplates in the schema order LNodeType, DOType, DAType, EnumType. The
        /// LNodeType pass must come before the DOType pass, because it fills the
        /// _ListOfCDCTemplates that the DOType pass writes.
        /// </summary>
        private void CreateNode_3_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("DataTypeTemplates");

            #region Node31 Create LogicalNodes
            CreateNode_31_TemplateLN(xmlWriter, cProject, iServer);
            #endregion
            #region Node32 Create CDC
            CreateNode_32_TemplateCDC(xmlWriter, cProject, iServer);
            #endregion
            #region Node33 Create DataAttribute Types
            CreateNode_33_TemplateDA(xmlWriter, cProject, iServer);
            #endregion
            #region Node34 Create Enum Types
            CreateNode_34_TemplateEnum(xmlWriter, cProject, iServer);
            #endregion

            xmlWriter.WriteEndElement();
        }
        #region Node31 Create LogicalNodes
        /// <summary>
        /// Writes one LNodeType per logical node of the server, using the LNType set in
        /// CreateNode_221_IEDNode as its id. Each data object gets a new DOType id made of its CDC
        /// and the next free index; the id is stored in the object's Type and referenced from its
        /// DO element. Create_InstanceList then registers the nested CDC attributes.
        /// </summary>
        private void CreateNode_31_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CLogicalNode> ListOfNodes = cProject.GetElementsByTypeOfObject(typeof(CLogicalNode), iServer).Cast<CLogicalNode>().ToList();
            foreach (CLogicalNode cLogicalNode in ListOfNodes)
            {
                xmlWriter.WriteStartElement("LNodeType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cLogicalNode.LNType);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cLogicalNode.Name);

                List<CDataObject> DataObjects = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();
                foreach (CDataObject cDataObject in DataObjects)
                {
                    // FindLast returns the latest entry for this CDC, and its Index is the highest
                    // so far because indexes only grow.
                    CCDCTemplate cTemplateObject = _ListOfCDCTemplates.FindLast(x => x.Name == cDataObject.CDC);
                    if (cTemplateObject == null)
                    {
                        // First use of this CDC gets index 0, for example "SPS_0".
                        cDataObject.Type = cDataObject.CDC + "_0";
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, 0, cDataObject));
                    }
                    else
                    {
                        // Later uses count up, so a third SPS gets "SPS_2". Identical data objects
                        // therefore each get their own DOType.
                        cDataObject.Type = cDataObject.CDC + "_" + (cTemplateObject.Index + 1).ToString();
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, cTemplateObject.Index + 1, cDataObject));
                    }

                    xmlWriter.WriteStartElement("DO");
                    xmlWriter.WriteStartAttribute("name");
                    // In the template the instance is appended to the name, e.g. "Ind" with
                    // Instance 3 gives "Ind3", as in the DOI.
                    xmlWriter.WriteValue(cDataObject.Name + (cDataObject.Instance > 0 ? cDataObject.Instance.ToString() : string.Empty));
                    xmlWriter.WriteStartAttribute("type");
                    xmlWriter.WriteValue(cDataObject.Type);
                    xmlWriter.WriteEndElement();

                    // Nested structures are registered before the next data object, so their
                    // indexes follow the order of the walk.
                    Create_InstanceList(cProject, cDataObject);
                }

                xmlWriter.WriteEndElement();
            }
        }
        #endregion

        #region Node 32 Create CDC
        /// <summary>
        /// Writes one DOType per collected entry, using the Name_Index id set during collection.
        /// cdc comes from the owning data object, or for a nested structure from the attribute's
        /// BasicType. The children are the owner's direct CDataAttribute children: plain attributes
        /// become DA, and nested CDC attributes become SDO pointing at their StructType.
        /// </summary>
        private void CreateNode_32_TemplateCDC(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // OrderBy is stable, so entries with the same name keep their collection order, giving
            // for example SPS_0, SPS_1, SPS_2 grouped together.
            _ListOfCDCTemplates = _ListOfCDCTemplates.OrderBy(o => o.Name).ToList();
            foreach (CCDCTemplate cElem in _ListOfCDCTemplates)
            {
                xmlWriter.WriteStartElement("DOType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cElem.Name + "_" + cElem.Index.ToString());
                xmlWriter.WriteStartAttribute("cdc");
                if (cElem.Parent.GetType() == typeof(CDataAttribute))
                {
                    // A BasicType containing an underscore loses its last two characters, so
                    // "ABC_1" becomes "ABC". Exactly two characters are removed, whatever follows
                    // the underscore.
                    if (((CDataAttribute)cElem.Parent).BasicType.Contains("_"))
                    {
                        xmlWriter.WriteValue(((CDataAttribute)cElem.Parent).BasicType.Remove(((CDataAttribute)cElem.Parent).BasicType.Length - 2));
                    }
                    else
                    {
                        xmlWriter.WriteValue(((CDataAttribute)cElem.Parent).BasicType);
                    }

                }
                else
                {
                    // For a data object, cdc is its CDC value as stored.
                    xmlWriter.WriteValue(((CDataObject)cElem.Parent).CDC);
                }

                // Direct children of the owner whose exact type is CDataAttribute, in project
                // order.
                List<CDataAttribute> AttributeList = cProject.FindAll(x => x.IDParent == cElem.Parent.ID && x.GetType() == typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
                foreach (CDataAttribute cDA in AttributeList)
                {
                    if (!cDA.IsCDC) //Attribut ist ein Attribut
                    {
                        xmlWriter.WriteStartElement("DA");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(cDA.Name);
                        xmlWriter.WriteStartAttribute("fc");
                        xmlWriter.WriteValue(cDA.FC);

                        // A DA gets at most one trigger attribute: a property value of 1, 2 or 3
                        // selects dchg, qchg or dupd, and "0" or a missing property writes none.
                        CProperty cTrigger = cDA.GetPropertyByName("Attribute_TriggerOption");
                        if (cTrigger != null)
                        {
                            if (cTrigger.Value.Value != "0")
                            {
                                if (cTrigger.Value.Value == "1")
                                {
                                    xmlWriter.WriteStartAttribute("dchg");    //DataChange
                                }
                                else if (cTrigger.Value.Value == "2")
                                {
                                    xmlWriter.WriteStartAttribute("qchg");    //quatitätsChange
                                }
                                else if (cTrigger.Value.Value == "3")
                                {
                                    xmlWriter.WriteStartAttribute("dupd");    //data upgrade
                                }
                                xmlWriter.WriteValue("true");
                            }
                        }

                        // Adds count, bType and type. The sibling list is passed so that an
                        // array's count can be looked up among the siblings.
                        CreateNode_AttributeEntry(xmlWriter, cDA, AttributeList);
                        xmlWriter.WriteEndElement();
                    }
                    else //Attribut ist eine Struktur
                    {
                        xmlWriter.WriteStartElement("SDO");//Attribute beinhaltet wieder DA(text untereinander) --> SDO
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(cDA.Name);
                        xmlWriter.WriteStartAttribute("type");//Attribut beinhaltet wiederum DA in wiederum SDO
                        // Create_InstanceList set StructType, so it names the DOType that this
                        // same pass writes for the nested structure.
                        xmlWriter.WriteValue(cDA.StructType);
                        xmlWriter.WriteEndElement();
                    }
                }

                // Closes DOType.
                xmlWriter.WriteEndElement();
            }
        }
        #endregion

        #region Node 33 Create DataAttribute Types
        /// <summary>
        /// Writes one DAType for each distinct basic type known to C61850Model that is used by a
        /// non-CDC attribute anywhere in the project, named after that type. The BDA list comes
        /// from C61850Model for that type rather than from the project tree, so the project's
        /// instance values play no part here.
        /// </summary>
        private void CreateNode_33_TemplateDA(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CBDATemplate> ListOfDATemplates = new List<CBDATemplate>();
            List<CDataAttribute> ListOfAttributes = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
            foreach (CDataAttribute cDA in ListOfAttributes)
            {
                if (C61850Model.Exists(cDA.BasicType) && !cDA.IsCDC)
                {
                    // Types are deduplicated by name, and the first attribute found for a type
                    // stands for all others.
                    if (!ListOfDATemplates.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfDATemplates.Add(new CBDATemplate(cDA.BasicType, cDA));
                    }
                }
            }

            foreach (CBDATemplate cTemplate in ListOfDATemplates)
            {
                xmlWriter.WriteStartElement("DAType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cTemplate.Name);

                List<CDataAttribute> ListOfBDAs = C61850Model.GetDataAttributes(cTemplate.Parent.BasicType);
                foreach (CDataAttribute cBDA in ListOfBDAs)
                {
                    xmlWriter.WriteStartElement("BDA");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cBDA.Name);
                    // BDAs get bType and type the same way DAs do, with the BDA list used to look
                    // up array counts.
                    CreateNode_AttributeEntry(xmlWriter, cBDA, ListOfBDAs);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }
        }
        #endregion

        #region Node 34 Create Enum Types
        /// <summary>
        /// Writes one EnumType for each distinct enum basic type used by any attribute in the
        /// project. Each value becomes an EnumVal with the entry's ID as ord and its Description as
        /// text.
        /// </summary>
        private void CreateNode_34_TemplateEnum(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CEnumTemplate> ListOfEnumTemplates = new List<CEnumTemplate>();
            List<CDataAttribute> ListOfAttributes = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
            foreach (CDataAttribute cDA in ListOfAttributes)
            {
                CEnum cEnum = C61850Model.GetEnum(cDA.BasicType);
                if (cEnum != null)
                {
                    // Types are deduplicated by name, with the first one found kept; the enum
                    // content comes from C61850Model.GetEnum.
                    if (!ListOfEnumTemplates.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfEnumTemplates.Add(new CEnumTemplate(cDA.BasicType, cEnum));
                    }
                }
            }

            foreach (CEnumTemplate cTemplate in ListOfEnumTemplates)
            {
                xmlWriter.WriteStartElement("EnumType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cTemplate.Name);

                foreach (CEnumItem cItem in cTemplate.Enum.Entries)
                {
                    xmlWriter.WriteStartElement("EnumVal");
                    xmlWriter.WriteStartAttribute("ord");
                    // ord is the entry's ID, so the values keep the model's numbering rather than
                    // their position in the list.
                    xmlWriter.WriteValue(cItem.ID.ToString());
                    xmlWriter.WriteEndAttribute();
                    xmlWriter.WriteString(cItem.Description);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }
        }
        #endregion

        #endregion

        #region Create Attribute Entry (DA or SDO)
        /// <summary>
        /// Adds the type attributes to an open DA or BDA element: count for arrays, then bType,
        /// plus type for enums and structures. The enum check comes first, so a basic type that
        /// GetEnum knows is written as Enum even if C61850Model.Exists also accepts it.
        /// </summary>
        private void CreateNode_AttributeEntry(XmlWriter xmlWriter, CDataAttribute cDA, List<CDataAttribute> ListOfAttributes)
        {
            if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
            {
                // The count comes from the first attribute in the passed list that has an
                // Attribute_ArrayCount property, which can be a sibling rather than cDA itself.
                // Only when there is none does cDA's InitValue serve as the count.
                CDataAttribute cArray = ListOfAttributes.Find(x => x.GetPropertyByName("Attribute_ArrayCount") != null);
                if (cArray != null)
                {
                    CProperty cArrayCount = cArray.GetPropertyByName("Attribute_ArrayCount");
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(cArrayCount.Value.Value);
                }
                else
                {
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(cDA.InitValue);
                }
            }

            CEnum cEnum = C61850Model.GetEnum(cDA.BasicType);
            if (cEnum != null)
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Enum");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(cDA.BasicType);
            }
            else if (C61850Model.Exists(cDA.BasicType))
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Struct");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(cDA.BasicType);
            }
            else
            {
                // Any other type is written as its own bType, with no type attribute.
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue(cDA.BasicType);
            }
        }
        #endregion

        #region Check Attribute to write
        /// <summary>
        /// Returns true when the element, or any element below it, has a non-empty
        /// Attribute_Initvalue or Attribute_ArrayCount. Once the result is true, the || skips the
        /// remaining recursive calls. It is called again at each DOI, SDI and DAI level, so deep
        /// trees are walked several times.
        /// </summary>
        private bool CheckAttributeToWrite(C61850Project cProject, IBaseElement iParent)
        {
            bool bResult = false;

            CProperty cInitvalue = iParent.GetPropertyByName("Attribute_Initvalue");
            CProperty cArraycount = iParent.GetPropertyByName("Attribute_ArrayCount");

            // A missing property counts as not set, and so does an empty value.
            if (cInitvalue != null) { bResult = !String.IsNullOrEmpty(cInitvalue.Value.Value); }
            if (cArraycount != null) { bResult = bResult || !String.IsNullOrEmpty(cArraycount.Value.Value); }

            List<IBaseElement> ChildNodes = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement node in ChildNodes)
            {
                bResult = bResult || CheckAttributeToWrite(cProject, node);
            }

            return bResult;
        }
        #endregion

        #region Create Entries for Report, Goose, DataSet

        /// <summary>
        /// Writes one FCDA per child of the data set, reading every child as a CDataSetEntry;
        /// lnInst is left out for LLN0, and daName is left out when empty.
        /// </summary>
        private void CreateEntry_DataSetEntry(XmlWriter xmlWriter, C61850Project cProject, CDataSet cDataSet)
        {
            List<CDataSetEntry> EntryList = cProject.GetChildNodes(cDataSet.ID).Cast<CDataSetEntry>().ToList();
            foreach (CDataSetEntry cEntry in EntryList)
            {
                xmlWriter.WriteStartElement("FCDA");
                xmlWriter.WriteStartAttribute("ldInst");
                xmlWriter.WriteValue(cEntry.LogicalDeviceInstance);
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cEntry.LogicalNodePrefix);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cEntry.LogicalNodeClass);
                // LLN0 has no instance, so lnInst is omitted for that class name only.
                if (cEntry.LogicalNodeClass != "LLN0")
                {
                    xmlWriter.WriteStartAttribute("lnInst");
                    xmlWriter.WriteValue(cEntry.LogicalNodeInstance);
                }
                xmlWriter.WriteStartAttribute("doName");
                xmlWriter.WriteValue(cEntry.DOName);
                if (!String.IsNullOrEmpty(cEntry.DAName))
                {
                    xmlWriter.WriteStartAttribute("daName");
                    xmlWriter.WriteValue(cEntry.DAName);
                }
                xmlWriter.WriteStartAttribute("fc");
                xmlWriter.WriteValue(cEntry.FC);
                xmlWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// Writes one ReportControl with its parameters, TrgOps, OptFields and RptEnabled. Flags
        /// are stored as "1", and most flag attributes are written as true when set and left out
        /// otherwise. Under the "IEC61850-7-4 E2" setting, indexed, gi and bufOvfl are added.
        /// </summary>
        private void CreateEntry_Report(XmlWriter xmlWriter, CReport cReport, CServer cServer)
        {
            xmlWriter.WriteStartElement("ReportControl");

            #region Parameters
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cReport.Name);
            xmlWriter.WriteStartAttribute("rptID");
            // An empty or missing ReportID is written as "NONE".
            xmlWriter.WriteValue(String.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportID")) ? "NONE" : cReport.GetPropertyValueByName("ReportID"));
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(cReport.Description);
            xmlWriter.WriteStartAttribute("datSet");
            // The ReportDataSet property stores the ID of an entry in its referenced enum, and
            // that entry's Description is the data set name; for example, value "2" selects the
            // entry with ID 2. No enum, or no matching entry, gives an empty datSet. The property
            // itself must exist, because its Value is read without a check.
            CEnum cDataSetEnum = cReport.GetPropertyByName("ReportDataSet").Value.ReferencedEnum;
            CEnumItem cDataSetItem = (cDataSetEnum != null) ? cDataSetEnum.Entries.Find(x => x.ID.ToString() == cReport.GetPropertyValueByName("ReportDataSet")) : null;
            xmlWriter.WriteValue((cDataSetItem != null) ? cDataSetItem.Description : string.Empty);
            xmlWriter.WriteStartAttribute("intgPd");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportIntegrityPeriod"));
            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportConfigRevision"));
            xmlWriter.WriteStartAttribute("buffered");
            // "1" gives "true"; any other value gives "false".
            xmlWriter.WriteValue((cReport.GetPropertyValueByName("ReportBuffered") == "1").ToString().ToLower());
            xmlWriter.WriteStartAttribute("bufTime");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportBufferTime"));

            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("indexed");
                xmlWriter.WriteValue("true");
            }
            #endregion

            #region TrgOps
            xmlWriter.WriteStartElement("TrgOps");
            if (cReport.GetPropertyValueByName("ReportTrgOptions_Dchg") == "1")
            {
                xmlWriter.WriteStartAttribute("dchg");
                // WriteValue(true) writes the lowercase text "true".
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportTrgOptions_Qchg") == "1")
            {
                xmlWriter.WriteStartAttribute("qchg");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportTrgOptions_Dupd") == "1")
            {
                xmlWriter.WriteStartAttribute("dupd");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportTrgOptions_IntPrd") == "1")
            {
                xmlWriter.WriteStartAttribute("period");
                xmlWriter.WriteValue(true);
            }
            // Under E2, gi is set to true without reading any project property.
            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("gi");
                xmlWriter.WriteValue(true);
            }
            xmlWriter.WriteEndElement();
            #endregion
            #region OptFields
            xmlWriter.WriteStartElement("OptFields");
            if (cReport.GetPropertyValueByName("ReportSendOptions_SeqNum") == "1")
            {
                xmlWriter.WriteStartAttribute("seqNum");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_TimeStamp") == "1")
            {
                xmlWriter.WriteStartAttribute("timeStamp");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_ReasonForIncl") == "1")
            {
                xmlWriter.WriteStartAttribute("reasonCode");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_DataSetName") == "1")
            {
                xmlWriter.WriteStartAttribute("dataSet");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_DataReference") == "1")
            {
                xmlWriter.WriteStartAttribute("dataRef");
                xmlWriter.WriteValue(true);
            }

            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("bufOvfl");
                // Under E2, bufOvfl is written in every case, as "true" or "false", unlike the
                // other option flags.
                xmlWriter.WriteValue((cReport.GetPropertyValueByName("ReportSendOptions_BufOvfl") == "1").ToString().ToLower());
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_EntryID") == "1")
            {
                xmlWriter.WriteStartAttribute("entryID");
                xmlWriter.WriteValue(true);
            }
            if (cReport.GetPropertyValueByName("ReportSendOptions_ConfigRev") == "1")
            {
                // The ReportSendOptions_ConfigRev flag writes the configRef attribute.
                xmlWriter.WriteStartAttribute("configRef");
                xmlWriter.WriteValue(true);
            }
            #endregion
            #region RptEnabled
            // Closes OptFields.
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("RptEnabled");
            xmlWriter.WriteStartAttribute("max");
            // One more than the server's client connection count, so 4 gives 5; a non-numeric
            // value throws FormatException.
            xmlWriter.WriteValue(1 + Convert.ToInt32(cServer.GetPropertyValueByName("ServerClientConnCount")));

            xmlWriter.WriteEndElement();
            #endregion
            // Closes ReportControl.
            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// Writes the GSEControl element of one GOOSE: name, description, data set name resolved
        /// from its enum entry as for reports, configuration revision, type "GOOSE", and appID
        /// taken as text from GooseID. The GSE address in CreateNode_13_CreateCommunicationGSE uses
        /// the separate GooseAppID property.
        /// </summary>
        private void CreateEntry_Goose(XmlWriter xmlWriter, CGoose cGoose)
        {
            xmlWriter.WriteStartElement("GSEControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseDescription"));
            xmlWriter.WriteStartAttribute("datSet");
            CEnum cDataSetEnum = cGoose.GetPropertyByName("GooseDataSet").Value.ReferencedEnum;
            CEnumItem cDataSetItem = (cDataSetEnum != null) ? cDataSetEnum.Entries.Find(x => x.ID.ToString() == cGoose.GetPropertyValueByName("GooseDataSet")) : null;
            xmlWriter.WriteValue((cDataSetItem != null) ? cDataSetItem.Description : string.Empty);
            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseConfigRevision"));
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("GOOSE");
            xmlWriter.WriteStartAttribute("appID");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseID"));
            xmlWriter.WriteEndElement();
        }

        #endregion

        #region Create Entry for DOI, SDI, DAI
        /// <summary>
        /// Writes a DAI with its Val for a leaf that holds a value. An element that is not a
        /// CDataAttribute, or that has no value in its subtree, produces nothing.
        /// </summary>
        private void CreateEntry_DAI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            if (CheckAttributeToWrite(cProject, iParent))
            {
                if (iParent.GetType() == typeof(CDataAttribute))
                {
                    xmlWriter.WriteStartElement("DAI");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(iParent.Name);
                    // An ArrayIx of -1 marks a non-array element; any other index is written as
                    // ix.
                    if (((CDataAttribute)iParent).ArrayIx != -1)
                    {
                        xmlWriter.WriteStartAttribute("ix");
                        xmlWriter.WriteValue(((CDataAttribute)iParent).ArrayIx);
                    }
                    xmlWriter.WriteStartElement("Val");
                    CProperty cArray = iParent.GetPropertyByName("Attribute_ArrayCount");
                    CProperty cInit = iParent.GetPropertyByName("Attribute_Initvalue");
                    // When the array count property exists, its value is written instead of the
                    // init value. For a leaf, passing CheckAttributeToWrite means at least one of
                    // the two properties exists, so cInit is present whenever cArray is null.
                    if (cArray != null)
                    {
                        xmlWriter.WriteString(cArray.Value.Value);
                    }
                    else
                    {
                        xmlWriter.WriteString(cInit.Value.Value);
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
            }
        }
        /// <summary>
        /// Writes an SDI for an element that has children, provided something below it has a value.
        /// Its children are handled the same way as DOI children: those with children become SDI,
        /// and leaves become DAI.
        /// </summary>
        private void CreateEntry_SDI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            if (CheckAttributeToWrite(cProject, iParent))
            {
                xmlWriter.WriteStartElement("SDI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iParent.Name);

                List<IBaseElement> ChildNodes = cProject.GetChildNodes(iParent.ID);
                foreach (IBaseElement node in ChildNodes)
                {
                    List<IBaseElement> _ChildNodes = cProject.GetChildNodes(node.ID);
                    if (_ChildNodes.Count > 0)
                    {
                        CreateEntry_SDI(xmlWriter, cProject, node);
                    }
                    else
                    {
                        CreateEntry_DAI(xmlWriter, cProject, node);
                    }
                }
                // Closes SDI.
                xmlWriter.WriteEndElement();
            }
        }
        #endregion

        /// <summary>
        /// Registers every CDC-typed attribute (IsCDC) under the element as a DOType entry named
        /// after its BasicType with the next free index. The new id is stored in the attribute's
        /// StructType for the SDO reference, and the method then recurses into the attribute, so
        /// nested structures at any depth get entries. Children are cast to CDataAttribute, so a
        /// child of another type throws.
        /// </summary>
        private void Create_InstanceList(C61850Project cProject, IBaseElement iElement)
        {
            // Create DAType
            List<CDataAttribute> Attributes = cProject.GetChildNodes(iElement.ID).Cast<CDataAttribute>().ToList();
            // Plain attributes stay in the owner's DOType as DA and need no entry of their own.
            Attributes.RemoveAll(x => x.IsCDC == false);

            foreach (CDataAttribute cDA in Attributes)
            {
                CCDCTemplate cCDC = _ListOfCDCTemplates.FindLast(x => x.Name == cDA.BasicType);
                if (cCDC == null)
                {
                    // First use of this type gets index 0, for example "ABC_0"; later uses count
                    // up the same way as data objects.
                    cDA.StructType = cDA.BasicType + "_0";
                    _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, 0, cDA));
                }
                else
                {
                    cDA.StructType = cDA.BasicType + "_" + (cCDC.Index + 1).ToString();
                    _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, cCDC.Index + 1, cDA));
                }
                // The walk is depth-first: this structure's children are registered before its
                // next sibling.
                Create_InstanceList(cProject, cDA);
            }
        }

    }
}
