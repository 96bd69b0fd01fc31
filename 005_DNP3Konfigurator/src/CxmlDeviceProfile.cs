/*
 * Converts between the project's DNP3 configuration held in Cglobal.DNP3Project and a DNP3
 * device-profile XML document, in both directions. Save loads an embedded template and fills it
 * from the configuration, serial-server and Ethernet-server elements. It then appends
 * default-variation capability lists and the data points, validates against an embedded schema and
 * writes the file. Read validates a loaded document, rebuilds the project from its default
 * configuration and copies the profile values back, clamping numbers to each property's Min/Max.
 * Both directions address XML by tag paths: the first match of the first tag anywhere in the
 * document, then successive direct children by name. Time values are converted between the
 * project's "t#…s" / "t#…ms" strings and plain numbers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Linq;

using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.UserInterface;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;

#pragma warning disable 0162

namespace DNP3Konfigurator
{
    /// <summary>
    /// Holds no configuration data itself; every value is read from or written to the elements of
    /// Cglobal.DNP3Project, and the only instance state is the schema-error flag.
    /// </summary>
    class CxmlDeviceProfile
    {
        /// <summary>
        /// Set to true by ValidationHandler whenever reading the schema or validating the document
        /// reports a problem. Save and Read clear it at their start, so it reflects only the most
        /// recent run.
        /// </summary>
        bool    _xDevDescShemaError = false;

        #region Values
        /// <summary>
        /// Passed to both XmlSchema.Read and XmlDocument.Validate. Because a handler is supplied,
        /// schema errors and warnings are delivered here instead of being thrown, so Save still
        /// writes the file and Read still imports when the document does not match the schema.
        /// </summary>
        private void ValidationHandler(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            _xDevDescShemaError = true;

            // The validator's message becomes a status-box warning; the three remaining message
            // arguments are left empty.
            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, args.Message, "", "", "");
        }
        /// <summary>
        /// Returns an empty string on success or the message of any exception raised along the way.
        /// The order matters: base settings are written first, then the serial block, then the
        /// Ethernet block. Both server blocks write linkConfig/dataLinkAddress, so the Ethernet
        /// value wins when both servers exist. Capability lists and data points are appended next,
        /// and validation runs last so its warnings describe the finished document.
        /// </summary>
        public string Save(string sPath)
        {
            try
            {
                // reset error shema
                _xDevDescShemaError = false;

                // The template and the schema both come from resources embedded in the running
                // assembly, so Save depends on these resource names matching the embedded files.
                Assembly assembly = Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream("DNP3Konfigurator.Data.ConfigurationFiles.DNP3DeviceProfileTemplate.xml");

                XmlDocument docXmlDeviceProfile = new XmlDocument();
                // Any failure to load the template ends Save through the catch below, and the
                // exception message is returned.
                docXmlDeviceProfile.Load(stream);

                // SetElement replaces the text of the first element with that tag anywhere in the
                // document; a tag the template lacks is silently ignored.
                SetElement(docXmlDeviceProfile, "documentName", "DNP3 Device Profile");
                // The date is the local current date in yyyy-MM-dd form, for example 2024-03-07.
                SetElement(docXmlDeviceProfile, "date", DateTime.Now.ToString("yyyy-MM-dd"));
                SetElement(docXmlDeviceProfile, "author", System.Environment.UserName);

                //////////////////////////////////////////
                // Base settings
                //////////////////////////////////////////
                IBaseConfElement itfConf = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CConfiguration));
                // The lookup above matches the exact runtime type CConfiguration, so a derived
                // type would not be found. Without such an element the whole base-settings block
                // is skipped and the template's defaults stay in place.
                if (itfConf != null)
                {
                    // Property values are written as the strings GetPropertyValueByName returns.
                    // The path ends at currentValue/value, which is the inner element whose text
                    // is replaced.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "deviceConfig", "hardwareVersion", "currentValue", "value" }, itfConf.GetPropertyValueByName("HardwareVersion"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "deviceConfig", "softwareVersion", "currentValue", "value" }, itfConf.GetPropertyValueByName("SoftwareVersion"));

                    SetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxTransmittedFragmentSize", "currentValue", "value" }, itfConf.GetPropertyValueByName("AppLayer_TxMaxFragment"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxReceivedFragmentSize", "currentValue", "value" }, itfConf.GetPropertyValueByName("AppLayer_RxMaxFragment"));
                    // The fragment timeout is always written as the constant "100"; nothing in the
                    // configuration feeds it.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "fragmentTimeout", "currentValue", "value" }, "100");
                    // The same AppLayer_MaxNumObjects value fills both the CROB limit and the
                    // analog-output limit. On import both are read back into this single property,
                    // so for files written here the two always agree.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxObjectsInCROBControlRequest", "currentValue", "value" }, itfConf.GetPropertyValueByName("AppLayer_MaxNumObjects"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxObjectsInAnalogOutputControlRequest", "currentValue", "value" }, itfConf.GetPropertyValueByName("AppLayer_MaxNumObjects"));

                    // ConfirmTimeout holds the project's time string; ElreViaTime_To_TimeSpan
                    // turns it into a TimeSpan, and the profile takes total milliseconds. For
                    // example, a 2 s timeout is written as "2000". Read reverses this by wrapping
                    // the number as "t#…ms".
                    TimeSpan t = Cglobal.ElreViaTime_To_TimeSpan(itfConf.GetPropertyValueByName("ConfirmTimeout"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "applicationLayerConfirmTimeout", "currentValue", "value" }, t.TotalMilliseconds.ToString());

                    TimeSpan t2 = Cglobal.ElreViaTime_To_TimeSpan(itfConf.GetPropertyValueByName("TimeSync"));
                    // A zero TimeSync interval means time sync is never requested. SetElement_Name
                    // does not rename anything: it appends an empty child element called "never"
                    // or "periodically" under currentValue.
                    if (t2.Ticks == 0) // never
                        SetElement_Name(docXmlDeviceProfile, new[] { "outstationConfig", "timeSyncRequired", "currentValue" }, "never");
                    else
                    {
                        SetElement_Name(docXmlDeviceProfile, new[] { "outstationConfig", "timeSyncRequired", "currentValue" }, "periodically");
                        SetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "timeSyncRequired", "currentValue", "periodically" }, t2.TotalSeconds.ToString());
                    }
                    // The event buffer size is written as a single shared buffer value.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "eventBufferOrganization", "currentValue", "singleBufferValue" }, itfConf.GetPropertyValueByName("EventBufferSize"));

                    // The field-configuration texts sit directly in currentValue without a value
                    // child, and Read reads them from the same paths.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationLocation", "currentValue" }, itfConf.GetPropertyValueByName("UserLocationName"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationId", "currentValue" }, itfConf.GetPropertyValueByName("UserID"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationName", "currentValue" }, itfConf.GetPropertyValueByName("UserOutstationName"));
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "deviceSerialNumber", "currentValue" }, itfConf.GetPropertyValueByName("DeviceSerialNum"));

                    // Fills securityConfig when secure authentication is on. Otherwise it clears
                    // that section and leaves numbered placeholder comments.
                    SetSecAuth(itfConf, docXmlDeviceProfile);

                    // The select-to-operate timeout is converted to milliseconds like
                    // ConfirmTimeout. Its path starts at the first binaryOutputGroup anywhere in
                    // the document.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "binaryOutputGroup", "configuration", "maxTimeBetweenSelectAndOperate", "currentValue", "value" }, Cglobal.ElreViaTime_To_TimeSpan(itfConf.GetPropertyValueByName("SelOperTimeout")).TotalMilliseconds.ToString());
                }

                //////////////////////////////////////////
                // Serial
                //////////////////////////////////////////
                itfConf = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CServerSerial));
                // The serial server is looked up by exact type, like CConfiguration above. When
                // both servers exist, connectionsSupported ends up with a "serial" child and then
                // a "network" child, because each SetElement_Name call appends.
                if (itfConf != null)
                {
                    SetElement_Name(docXmlDeviceProfile, new[] { "deviceConfig", "connectionsSupported", "currentValue" }, "serial");

                    CProperty cPort = itfConf.Properties.Find(x => x.Name == "ComPort");
                    CProperty cBaudrate = itfConf.Properties.Find(x => x.Name == "Baudrate");
                    CProperty cProp = itfConf.Properties.Find(x => x.Name == "SourceAdr");
                    // Port and baud rate are written only when both properties exist; a missing
                    // SourceAdr is checked separately below.
                    if (cPort != null && cBaudrate != null)
                    {
                        // The port value is written as stored. Read accepts it back only if it
                        // equals the ID of an ENUM_COM entry.
                        SetElement_InnerText(docXmlDeviceProfile, new[] { "serialConfig", "portName", "currentValue", "value" }, cPort.Value.Value);

                        // The baud rate is stored as an enum index. GetEnumNameByIx turns that
                        // index into the entry name written to the profile, and Read maps the name
                        // back to an index with GetEnumIndex.
                        SetElement_InnerText(docXmlDeviceProfile, new[] { "serialConfig", "baudRate", "currentValue", "value" },
                                                                CpropertyModel.GetEnumNameByIx(cBaudrate.Value.Type, Convert.ToInt32(cBaudrate.Value.Value)));
                    }
                    if (cProp != null)
                        SetElement_InnerText(docXmlDeviceProfile, new[] { "linkConfig", "dataLinkAddress", "currentValue", "value" }, cProp.Value.Value);
                }

                //////////////////////////////////////////
                // Ethernet
                //////////////////////////////////////////
                itfConf = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CServerEthernet));
                // Only the Ethernet server contributes unsolicited-reporting values. Without one,
                // the else branch below marks unsolicited reporting "off".
                if (itfConf != null)
                {
                    SetElement_Name(docXmlDeviceProfile, new[] { "deviceConfig", "connectionsSupported", "currentValue" }, "network");

                    // OwnIPX1 is written as the outstation's own IP address; the ToString calls on
                    // these string values change nothing.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "ipAddress", "currentValue", "address" }, itfConf.GetPropertyValueByName("OwnIPX1").ToString());

                    // Client1_NetworkPort is the single source for the TCP port and for all four
                    // UDP port fields below, so in a saved profile they always carry the same
                    // number.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "portName", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_NetworkPort").ToString());

                    // KeepAlive
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "tcpKeepAliveTimer", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_KeepAlive").ToString());

                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "localUDPPort", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_NetworkPort").ToString());
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "destinationUDPPort", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_NetworkPort").ToString());
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "udpPortForResponses", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_NetworkPort").ToString());
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "udpPortForUnsolicitedNullResponses", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_NetworkPort").ToString());

                    // Client 1 IP 
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "ipAddressOfRemoteDevice", "currentValue", "address" }, itfConf.GetPropertyValueByName("Client1_1_IP").ToString());

                    // Validate IP 
                    string sTcpConnEstab = (itfConf.GetPropertyValueByName("Client1IP_Validate") == "0") ? "allowsAll" : "basedOnListOfIPAddresses";
                    // A Client1IP_Validate of "0" means any remote address may connect. Every
                    // other value, including an empty one, selects the address-list mode.
                    SetElement_Name(docXmlDeviceProfile, new[] { "networkConfig", "tcpConnectionEstablishment", "currentValue" }, sTcpConnEstab);


                    // Runs after the serial block, so the Ethernet source address is the one left
                    // in the profile when both servers are configured.
                    CProperty cProp = itfConf.Properties.Find(x => x.Name == "SourceAdr");
                    if (cProp != null)
                        SetElement_InnerText(docXmlDeviceProfile, new[] { "linkConfig", "dataLinkAddress", "currentValue", "value" }, cProp.Value.Value);

                    // Untolicited Support
                    SetElement_Name(docXmlDeviceProfile, new[] { "unsolicitedConfig", "supportsUnsolicitedReporting", "currentValue" }, itfConf.GetPropertyValueByName("Client1_Unsolicited") == "1" ? "on" : "off");
                    // The confirmation timeout is written in milliseconds. On import it is divided
                    // by 1000 and becomes a "t#…s" string.
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "unsolicitedConfig", "unsolicitedResponseConfirmationTimeout", "currentValue", "value" }, Cglobal.ElreViaTime_To_TimeSpan(itfConf.GetPropertyValueByName("Client1_UnsolicitedTimeout")).TotalMilliseconds.ToString());
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "unsolicitedConfig", "maxUnsolicitedRetries", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_UnsolicitedRetries").ToString());
                    // The hold time drops the "t#" prefix and every "s" character, so "t#5s" is
                    // written as "5".
                    SetElement_InnerText(docXmlDeviceProfile, new[] { "unsolicitedResponseTriggerConditions", "holdTimeAfterAnyEvent", "currentValue", "value" }, itfConf.GetPropertyValueByName("Client1_UnsolicitedHoldTime").ToString().Replace("t#", "").Replace("s", ""));
                }
                else
                    SetElement_Name(docXmlDeviceProfile, new[] { "unsolicitedConfig", "supportsUnsolicitedReporting", "currentValue" }, "off");

                // Both calls append new elements to the template, so they must run exactly once
                // per loaded template.
                CreateDefaultVariationList(docXmlDeviceProfile);
                // Each project data point writes itself into the matching dataPoints element; see
                // CreateDataPointList.
                CreateDataPointList(docXmlDeviceProfile);

                stream = assembly.GetManifestResourceStream("DNP3Konfigurator.Data.ConfigurationFiles.DNP3DeviceProfileNovember2014.xsd");
                // The schema is read through the same handler, so a problem in the schema itself
                // is also reported only as a warning.
                XmlSchema schema = XmlSchema.Read(stream, ValidationHandler);
                docXmlDeviceProfile.Schemas.Add(schema);
                // Validate the document
                docXmlDeviceProfile.Validate(ValidationHandler);

                // The document is written only after every step above succeeds; an exception
                // earlier leaves no file written by this call.
                docXmlDeviceProfile.Save(sPath);
            }
            catch (Exception e)
            {
                // Every exception, whether from a missing resource, a missing group element in
                // SetEnumValue or file IO, is turned into the returned message instead of
                // propagating to the caller.
                return e.Message;
            }

            return string.Empty;
        }
        /// <summary>
        /// Touches only the first element with the given tag in document order. Assigning InnerText
        /// replaces all of its children with one text node.
        /// </summary>
        private void SetElement(XmlDocument docXmlDocument, string Tag, string sValue)
        {
            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(Tag);
            if (nodeList.Count <= 0)
                return;

            nodeList[0].InnerText = sValue;
        }
        /// <summary>
        /// Resolves a tag path: the first tag is matched anywhere in the document and each later
        /// tag must be a direct child of the previous match. The final element's content is
        /// replaced by the text, which removes any child elements it had.
        /// </summary>
        private void SetElement_InnerText(XmlDocument docXmlDocument, string[] aTag, string sValue)
        {
            // An empty path does nothing.
            if (aTag.Length < 1)
                return;

            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(aTag[0]);
            if (nodeList.Count <= 0)
                return;

            XmlNode xElement = nodeList[0];
            for (int i = 1; i < aTag.Length; i++)
                xElement = GetNode(xElement.ChildNodes, aTag[i]);

            // Reached with null when the last step of the path finds no child of that name;
            // nothing is written then.
            if (xElement == null)
                return;

            xElement.InnerText = sValue;
        }
        /// <summary>
        /// Appends an XML comment as the last child of the element at the tag path, after any
        /// existing content. Callers pass at least one tag.
        /// </summary>
        private void SetElement_Comment(XmlDocument docXmlDocument, string[] aTag, string sValue)
        {
            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(aTag[0]);
            if (nodeList.Count <= 0)
                return;

            XmlNode xElement = nodeList[0];
            for (int i = 1; i < aTag.Length; i++)
            {
                xElement = GetNode(xElement.ChildNodes, aTag[i]);
            }

            if (xElement == null)
                return;

            // The comment is created in the same document so it can be appended without importing.
            XmlComment xNewComment = docXmlDocument.CreateComment(sValue);

            xElement.AppendChild(xNewComment);
        }
        /// <summary>
        /// Appends a new empty element named sValue as the last child of the element at the tag
        /// path; existing children are kept. Repeated calls on the same path build sibling lists,
        /// which is how capability lists are produced. GetElement_NextNodeName reads the most
        /// recent one back as the last child. Paths shorter than two tags are ignored.
        /// </summary>
        private void SetElement_Name(XmlDocument docXmlDocument, string[] aTag, string sValue)
        {
            if (aTag.Length < 2)
                return;

            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(aTag[0]);
            if (nodeList.Count <= 0)
                return;

            XmlNode xElement = nodeList[0];
            for (int i = 1; i < aTag.Length; i++)
                xElement = GetNode(xElement.ChildNodes, aTag[i]);

            if (xElement == null)
                return;

            // The new element is created in the document element's namespace. Without a namespace
            // it would be serialized with an empty xmlns declaration and fall outside the schema's
            // namespace.
            XmlElement xNewElement = docXmlDocument.CreateElement(sValue, docXmlDocument.DocumentElement.NamespaceURI);
            xElement.AppendChild(xNewElement);

        }
        /// <summary>
        /// Returns the first direct child whose Name matches exactly, which is case-sensitive and
        /// includes any prefix. Returns null for a null list or when nothing matches.
        /// </summary>
        private XmlNode GetNode(XmlNodeList tnSearchedNode, string sNodeName)
        {
            if (tnSearchedNode == null)
                return null;

            // The node list is copied into a List so that List.Find can be used for the name
            // search.
            List<XmlNode> tnOpcServerNodes = new List<XmlNode>(tnSearchedNode.Cast<XmlNode>());
            return tnOpcServerNodes.Find(x => x.Name == sNodeName);
        }
        /// <summary>
        /// For each object group, all permitted variations are first appended as capability
        /// elements, then the current selection is appended under currentValue. Binary input,
        /// double-bit input and binary output take their selection from the group's configured
        /// property via SetEnumValue. Analog and counter groups always get "basedOnPointIndex",
        /// both as an extra capability and as the selection.
        /// </summary>
        private void CreateDefaultVariationList(XmlDocument docXmlDocument)
        {
            SetCapabilityList(docXmlDocument, new[] { "ENUM_BinaryInput_Static" }, new[] { "database", "binaryInputGroup", "configuration", "defaultStaticVariation", "capabilities" });
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_BinaryInput_Event" }, new[] { "database", "binaryInputGroup", "configuration", "defaultEventVariation", "capabilities" });
            SetCapabilityList(docXmlDocument, new[] { "ENUM_DoubleBinaryInput_Static" }, new[] { "database", "doubleBitInputGroup", "configuration", "defaultStaticVariation", "capabilities" });
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_DoubleBinaryInput_Event" }, new[] { "database", "doubleBitInputGroup", "configuration", "defaultEventVariation", "capabilities" });
            SetCapabilityList(docXmlDocument, new[] { "ENUM_BinaryOutput_Continuous" }, new[] { "database", "binaryOutputGroup", "configuration", "defaultStaticVariation", "capabilities" });
            // Several enums are merged into one capability list. For example, the 16-bit, 32-bit
            // and float analog-input variations are sorted together by ID, then
            // "basedOnPointIndex" is appended at the end.
            SetCapabilityList(docXmlDocument, new[] { "ENUM_AnalogInput_Static_16Bit", "ENUM_AnalogInput_Static_32Bit", "ENUM_AnalogInput_Static_Float" }, new[] { "database", "analogInputGroup", "configuration", "defaultStaticVariation", "capabilities" }, "basedOnPointIndex");
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_AnalogInput_Event_16Bit", "ENUM_AnalogInput_Event_32Bit", "ENUM_AnalogInput_Event_Float" }, new[] { "database", "analogInputGroup", "configuration", "defaultEventVariation", "capabilities" }, "basedOnPointIndex");
            SetCapabilityList(docXmlDocument, new[] { "ENUM_AnalogOutput_Status_16Bit", "ENUM_AnalogOutput_Status_32Bit", "ENUM_AnalogOutput_Status_Float" }, new[] { "database", "analogOutputGroup", "configuration", "defaultStaticVariation", "capabilities" }, "basedOnPointIndex");
            SetCapabilityList(docXmlDocument, new[] { "ENUM_Counter_16Bit", "ENUM_Counter_32Bit" }, new[] { "database", "counterGroup", "configuration", "defaultCounterStaticVariation", "capabilities" }, "basedOnPointIndex");
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_CounterEvent_16Bit", "ENUM_CounterEvent_32Bit" }, new[] { "database", "counterGroup", "configuration", "defaultCounterEventVariation", "capabilities" }, "basedOnPointIndex");
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_CounterFrozen_16Bit", "ENUM_CounterFrozen_32Bit" }, new[] { "database", "counterGroup", "configuration", "defaultFrozenCounterStaticVariation", "capabilities" }, "basedOnPointIndex");
            this.SetCapabilityList(docXmlDocument, new[] { "ENUM_CounterEvent_16Bit", "ENUM_CounterEvent_32Bit" }, new[] { "database", "counterGroup", "configuration", "defaultFrozenCounterEventVariation", "capabilities" }, "basedOnPointIndex");

            // SetEnumValue requires a CGrpBinaryInput element in the project. If it is missing,
            // the resulting exception ends Save and its message is returned.
            SetEnumValue(docXmlDocument, typeof(CGrpBinaryInput), "BIGrpVariationStatic", "ENUM_BinaryInput_Static", new[] { "database", "binaryInputGroup", "configuration", "defaultStaticVariation", "currentValue" });
            SetEnumValue(docXmlDocument, typeof(CGrpBinaryInput), "BIGrpVariationEvent", "ENUM_BinaryInput_Event", new[] { "database", "binaryInputGroup", "configuration", "defaultEventVariation", "currentValue" });
            SetEnumValue(docXmlDocument, typeof(CGrpDoubleBinInput), "DBIGrpVariationStatic", "ENUM_DoubleBinaryInput_Static", new[] { "database", "doubleBitInputGroup", "configuration", "defaultStaticVariation", "currentValue" });
            SetEnumValue(docXmlDocument, typeof(CGrpDoubleBinInput), "DBIGrpVariationEvent", "ENUM_DoubleBinaryInput_Event", new[] { "database", "doubleBitInputGroup", "configuration", "defaultEventVariation", "currentValue" });
            SetEnumValue(docXmlDocument, typeof(CGrpBinaryOutput), "BOGrpVariationContinuous", "ENUM_BinaryOutput_Continuous", new[] { "database", "binaryOutputGroup", "configuration", "defaultStaticVariation", "currentValue" });

            // These groups are not looked up in the project; the selection is the fixed
            // "basedOnPointIndex", matching the extra capability appended above.
            SetElement_Name(docXmlDocument, new[] { "database", "analogInputGroup", "configuration", "defaultStaticVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "analogInputGroup", "configuration", "defaultEventVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "analogOutputGroup", "configuration", "defaultStaticVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "counterGroup", "configuration", "defaultCounterStaticVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "counterGroup", "configuration", "defaultCounterEventVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "counterGroup", "configuration", "defaultFrozenCounterStaticVariation", "currentValue" }, "basedOnPointIndex");
            SetElement_Name(docXmlDocument, new[] { "database", "counterGroup", "configuration", "defaultFrozenCounterEventVariation", "currentValue" }, "basedOnPointIndex");
        }
        /// <summary>
        /// Collects the entries of every named enum, orders them by ID and appends one element per
        /// entry, named by the entry's DevProfileName. OrderBy is stable, so entries with equal IDs
        /// keep the order of the enum names passed in. Names are not de-duplicated, so equal names
        /// produce duplicate elements. A non-empty sAddValue is appended after the sorted entries.
        /// </summary>
        private void SetCapabilityList(XmlDocument docXmlDocument, string[] aEnum, string[] aTag, string sAddValue = "")
        {
            List<CpropertyModel.CEnumItem> cEntrys = new List<CpropertyModel.CEnumItem>();
            foreach (string sEnumName in aEnum)
            {
                CpropertyModel.CEnum cEnum = CpropertyModel.GetEnum(sEnumName);
                cEntrys.AddRange(cEnum.Entries);
            }
            cEntrys = cEntrys.OrderBy(o => o.ID).ToList();

            foreach (CpropertyModel.CEnumItem cItem in cEntrys)
            {
                SetElement_Name(docXmlDocument, aTag, cItem.DevProfileName);
            }
            if (!string.IsNullOrEmpty(sAddValue))
                SetElement_Name(docXmlDocument, aTag, sAddValue);
        }
        /// <summary>
        /// Finds the group element by exact type and reads the named property, which holds an enum
        /// index as a string. The entry at that index in sEnum is looked up and an element named
        /// after its DevProfileName is appended at the path. For example, a stored "1" selects the
        /// entry at index 1 of that enum.
        /// </summary>
        private void SetEnumValue(XmlDocument docXmlDocument, System.Type tType, string sPropertyName, string sEnum, string[] aTag)
        {
            IBaseConfElement itfBase = Cglobal.DNP3Project.Find(x => x.GetType() == tType);
            CpropertyModel.CEnumItem cEnumVallue = CpropertyModel.GetEnumByIx(sEnum, Convert.ToInt32(itfBase.GetPropertyValueByName(sPropertyName)));
            SetElement_Name(docXmlDocument, aTag, cEnumVallue.DevProfileName);
        }
        /// <summary>
        /// Walks the children of the first dataPointsList element, each named after a data type.
        /// Under each one, the first "dataPoints" child receives every project object whose
        /// DevDescGrp equals that data-type element's name. Objects are written in the order
        /// GetElementsByType returns them. The template must contain a dataPointsList element,
        /// because index 0 is used directly.
        /// </summary>
        private void CreateDataPointList(XmlDocument docXmlDocument)
        {
            XmlNodeList nAllElements = docXmlDocument.GetElementsByTagName("dataPointsList");
            List<IObject> itfObject = Cglobal.DNP3Project.GetElementsByType(typeof(IObject)).Cast<IObject>().ToList();

            List<IObject> cEntrys = null;
            foreach (XmlNode nDataType in nAllElements[0].ChildNodes)
            {
                foreach (XmlNode nItem in nDataType.ChildNodes)
                {
                    if (nItem.Name == "dataPoints")
                    {
                        // The filter is rebuilt for each data-type element, so an object is
                        // written only under the element whose name equals its DevDescGrp exactly.
                        cEntrys = itfObject.FindAll(x => x.DevDescGrp == nDataType.Name);
                        foreach (IObject item in cEntrys)
                        {
                            item.DevDesc_SaveNode(docXmlDocument, nItem);
                        }
                        // Only the first dataPoints child of each data type is filled; any later
                        // one is left as in the template.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a single data-point field: an element in the document's namespace whose text is
        /// sValue as given.
        /// </summary>
        public static XmlElement CreateDataPointValue(XmlDocument docXmlDocument, IBaseConfElement iObj, string sElemetName, string sValue)
        {
            XmlElement xNewElement = docXmlDocument.CreateElement(sElemetName, docXmlDocument.DocumentElement.NamespaceURI);
            xNewElement.InnerText = sValue;           
            return xNewElement;
        }
        /// <summary>
        /// Unlike CreateDataPointValue, sValue here is a property name. The element's text is the
        /// value of that property on iObj.
        /// </summary>
        public static XmlElement CreateDataPointProp(XmlDocument docXmlDocument, IBaseConfElement iObj, string sElemetName, string sValue)
        {
            XmlElement xNewElement = docXmlDocument.CreateElement(sElemetName, docXmlDocument.DocumentElement.NamespaceURI);
            xNewElement.InnerText = iObj.GetPropertyValueByName(sValue);            
            return xNewElement;
        }
        /// <summary>
        /// Writes the security section only when SecAuth is "1". Time values are stored as "t#Ns"
        /// strings and are written as bare numbers, so "t#2s" becomes "2". Any other SecAuth value
        /// empties securityConfig and fills it with one placeholder comment per security item.
        /// </summary>
        private void SetSecAuth(IBaseConfElement itfConf, XmlDocument docXmlDeviceProfile)
        {
            if (itfConf.GetPropertyValueByName("SecAuth") == "1")
            {
                SetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "securityResponseTimeout", "currentValue", "value" }, itfConf.GetPropertyValueByName("ReplyTimeout").Replace("t#", "").Replace("s", ""));

                // Aggressive mode is written as "yes" only for the stored value "1".
                SetElement_Name(docXmlDeviceProfile, new[] { "securityConfig", "acceptsAggressiveMode", "currentValue" }, itfConf.GetPropertyValueByName("SupportAggrMode") == "1" ? "yes" : "no");

                SetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "sessionKeyChangeInterval", "currentValue", "value" }, itfConf.GetPropertyValueByName("User1_KeyTimeOut").Replace("t#", "").Replace("s", ""));
                SetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "sessionKeyChangeMessageCount", "currentValue", "value" }, itfConf.GetPropertyValueByName("User1_KeyMsgCount"));
                SetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "maxErrorCount", "currentValue", "value" }, itfConf.GetPropertyValueByName("ErrorMessagesTx"));

                // The MAC name depends both on SecAuthMac and on whether an Ethernet server
                // exists; see macAlgorithmRequested.
                SetElement_Name(docXmlDeviceProfile, new[] { "securityConfig", "macAlgorithmRequested", "currentValue" }, macAlgorithmRequested(itfConf));

                // A SecAuthKeyWrap of "1" gives "aes128" and every other value gives "aes256".
                // Read maps "aes256" back to "2" and everything else to "1".
                SetElement_Name(docXmlDeviceProfile, new[] { "securityConfig", "keyWrapAlgorithm", "currentValue" }, (itfConf.GetPropertyValueByName("SecAuthKeyWrap") == "1" ? "aes128" : "aes256"));

                // Both the remote key-change method and the credential-expiry flag are written
                // only when SecAuthVar is "1".
                if (itfConf.GetPropertyValueByName("SecAuthVar") == "1")
                    SetElement_Name(docXmlDeviceProfile, new[] { "securityConfig", "remoteUpdateKeyChangeSupported", "currentValue", "bySymmetricCryptography" }, remoteUpdateKeyChanges(itfConf));
                if (itfConf.GetPropertyValueByName("SecAuthVar") == "1")
                    SetElement_Name(docXmlDeviceProfile, new[] { "securityConfig", "permitUserCredentialExpiry", "currentValue" }, (itfConf.GetPropertyValueByName("User1_ExpInterval") == "65535" ? "no" : "yes"));
            }
            else
            {
                // Setting InnerText to empty removes every child of the first securityConfig
                // element, including template content, before the placeholder comments are
                // appended.
                SetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig" }, string.Empty);

                // The comments are appended one after another, so they appear in the order 1.12.1
                // to 1.12.18.
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.1) DNP3 device support for secure authentication");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.2) Maximum number of users");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.3) Security message response timeout");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.4) Aggressive mode of operation (receive)");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.5) Aggressive mode of operation (issuing)");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.6) Session key change interval");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.7) Session key change message count");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.8) Maximum error count");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.9) HMAC algorithm requested in a challenge exchange");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.10) Key-wrap algorithm to encrypt session keys");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.11) Cipher Suites used with DNP implementations using TLS");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.12) Change cipher request timeout");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.13) Number of Certificate Authorities supported");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.14) Certificate Revocation check time");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.15) Additional critical function codes");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.16) Other critical fragments");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.17) Support for remote update key changes");
                SetElement_Comment(docXmlDeviceProfile, new[] { "securityConfig" }, "1.12.18) “Default” user credentials are permitted to expire");
            }

        }

        /// <summary>
        /// Determine depending on the configured server interfaces
        /// - with an Ethernet server	-> for SecAuthMac (0 = 'SHA1-Truncated-10', 1 = 'SHA256-Truncated-16', 2 = 'AES-GMAC')
        /// - otherwise					-> for SecAuthMac (0 = 'SHA1-Truncated-8', 1 = 'SHA256-Truncated-8', 2 = 'AES-GMAC')
        /// </summary>
        /// <returns>string 'sha1Truncated8', 'sha1Truncated10', 'sha256Truncated8', 'sha256Truncated16', 'aesGMAC'</returns>
        private string macAlgorithmRequested(IBaseConfElement itfConf)
        {
            // Only the presence of at least one Ethernet server changes the suffix; a serial-only
            // project and a project with no server both use the shorter names. For example, a
            // SecAuthMac of "1" gives "sha256Truncated16" with an Ethernet server and
            // "sha256Truncated8" without one.
            List<IBaseConfElement> CServerEth = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
            List<IBaseConfElement> CServerSer = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial));
            string sMac = itfConf.GetPropertyValueByName("SecAuthMac");
            string sValue = "";

            bool bAddEthInterface = false;
            if (CServerEth.Count > 0)
                bAddEthInterface = true;
            else if (CServerSer.Count > 0)
                bAddEthInterface = false;

            // SecAuthMac values other than "0", "1" and "2" leave the result as an empty string.
            if (sMac == "0")
                sValue = "sha1Truncated" + (bAddEthInterface ? "10" : "8");
            else if (sMac == "1")
                sValue = "sha256Truncated" + (bAddEthInterface ? "16" : "8");
            else if (sMac == "2")
                sValue = "aesGMAC";

            return sValue;
        }
        /// <summary>
        /// Determine depending on 
        ///  SecAuthKeyWrap (1 = 'AES-128'; 2 = 'AES-256')
        ///  SecAuthMac (2 = 'AES-GMAC')
        /// </summary>
        /// <returns>string 'aes-128KeyWrapWithSHA-1-HMAC', 'aes-256KeyWrapWithSHA-256-HMAC', 'aes-256KeyWrapWithAES-GMAC'</returns>
        private string remoteUpdateKeyChanges(IBaseConfElement itfConf)
        {
            // A SecAuthKeyWrap other than "1" or "2" yields an empty string. Read sets SecAuthVar
            // to "1" whenever the imported name contains "aes-", which is true of all three names
            // produced here.
            string sValue = "";
            string sKey = itfConf.GetPropertyValueByName("SecAuthKeyWrap");
            if (sKey == "1")
                sValue = "aes-128KeyWrapWithSHA-1-HMAC";
            else if (sKey == "2")
                sValue = (itfConf.GetPropertyValueByName("SecAuthMac") == "2") ? "aes-256KeyWrapWithAES-GMAC" : "aes-256KeyWrapWithSHA-256-HMAC";

            return sValue;
        }
        #endregion
        #region Read profile
        /// <summary>
        /// Read has no try/catch, so exceptions reach the caller; otherwise it always returns true,
        /// even after schema warnings. The steps must run in this order. The project is reset
        /// first, base settings go into the fresh CConfiguration, servers are created and
        /// registered, group variations are set, and data points are added to their groups last.
        /// </summary>
        public bool Read(XmlDocument docXmlDeviceProfile)
        {
            // reset error shema
            _xDevDescShemaError = false;

            Assembly assembly = Assembly.GetExecutingAssembly();
            // The same embedded schema as in Save is read again for each import.
            Stream stream = assembly.GetManifestResourceStream("DNP3Konfigurator.Data.ConfigurationFiles.DNP3DeviceProfileNovember2014.xsd");
            // Validate the document
            XmlSchema schema = XmlSchema.Read(stream, ValidationHandler);
            // The schema is added to the caller's document, so that document keeps it in its
            // schema set after Read returns.
            docXmlDeviceProfile.Schemas.Add(schema);
            docXmlDeviceProfile.Validate(ValidationHandler);
            
            // The existing project is replaced by the default configuration before anything is
            // imported. Values missing from the profile therefore end up as defaults, not as the
            // previous project's values.
            Cglobal.DNP3Project.CreateDefaultConfiguration();

            GetBaseSettings(docXmlDeviceProfile);
            GetCommunicationSettings(docXmlDeviceProfile);
            GetDefaultVariation(docXmlDeviceProfile);
            GetDataPointList(docXmlDeviceProfile);

            return true;
        }
        /// <summary>
        /// Copies profile values into the CConfiguration element that the default configuration is
        /// expected to contain. Numeric values pass through IsNumeric and CheckValue, so a
        /// non-numeric or missing value keeps the default and an out-of-range one is clamped with a
        /// warning. Plain text values are copied as read, and an absent path yields an empty
        /// string.
        /// </summary>
        private void GetBaseSettings(XmlDocument docXmlDeviceProfile)
        {
            string sValue = "";

            IBaseConfElement itfConf = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CConfiguration));
            CProperty cProp = null;

            // A missing path makes GetElement_InnerText return an empty string, which overwrites
            // the default version text.
            cProp = itfConf.GetPropertyByName("HardwareVersion");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "deviceConfig", "hardwareVersion", "currentValue", "value" });

            cProp = itfConf.GetPropertyByName("SoftwareVersion");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "deviceConfig", "softwareVersion", "currentValue", "value" });

            cProp = itfConf.GetPropertyByName("AppLayer_TxMaxFragment");
            if (cProp != null)
            {
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxTransmittedFragmentSize", "currentValue", "value" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = CheckValue(cProp, sValue, "maxTransmittedFragmentSize");
            }
            cProp = itfConf.GetPropertyByName("AppLayer_RxMaxFragment");
            if (cProp != null)
            {
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxReceivedFragmentSize", "currentValue", "value" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = CheckValue(cProp, sValue, "maxReceivedFragmentSize");
            }
            cProp = itfConf.GetPropertyByName("AppLayer_MaxNumObjects");
            if (cProp != null)
            {
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxObjectsInCROBControlRequest", "currentValue", "value" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = CheckValue(cProp, sValue, "maxObjectsInCROBControlRequest");
            }
            // Both control-request limits feed the same property, and this second read wins when
            // numeric. For example, a CROB limit of 10 and an analog-output limit of 20 leave
            // "20".
            cProp = itfConf.GetPropertyByName("AppLayer_MaxNumObjects");
            if (cProp != null)
            {
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "applConfig", "maxObjectsInAnalogOutputControlRequest", "currentValue", "value" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = CheckValue(cProp, sValue, "maxObjectsInAnalogOutputControlRequest");
            }

            // Only the first child of the first timeSyncRequired element is examined, because both
            // branches break. If that child is currentValue, the interval comes from its
            // "periodically" child. Any other first child resets the interval to "t#0s".
            cProp = itfConf.GetPropertyByName("TimeSync");
            XmlNodeList nSearch = docXmlDeviceProfile.GetElementsByTagName("timeSyncRequired");
            if (nSearch.Count > 0)
            {
                foreach (XmlNode node in nSearch[0].ChildNodes)
                {
                    if (node.Name.ToLower() == "currentValue".ToLower())
                    {
                        // When currentValue holds "never" and no "periodically" child, zero
                        // seconds are used, which is "t#0s".
                        string sSyncSeconds = GetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "timeSyncRequired", "currentValue", "periodically" });
                        // A profile that gives 3600 seconds is stored as "t#3600s".
                        cProp.Value.Value = "t#" + (string.IsNullOrEmpty(sSyncSeconds) ? "0" : sSyncSeconds) + "s";
                        break;
                    }
                    else
                    {
                        cProp.Value.Value = "t#0s";
                        break;
                    }
                }
            }
            // The millisecond text is wrapped without a numeric check, so "2000" becomes
            // "t#2000ms". A missing value gives "t#ms".
            cProp = itfConf.GetPropertyByName("ConfirmTimeout");
            if (cProp != null)
                cProp.Value.Value = "t#" + GetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "applicationLayerConfirmTimeout", "currentValue", "value" }) + "ms";

            cProp = itfConf.GetPropertyByName("EventBufferSize");
            if (cProp != null)
            {
                // The single-buffer size is clamped to the property's range by CheckValue.
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "outstationConfig", "eventBufferOrganization", "currentValue", "singleBufferValue" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = CheckValue(cProp, sValue, "eventBufferOrganization");
            }

            cProp = itfConf.GetPropertyByName("UserLocationName");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationLocation", "currentValue" });
            cProp = itfConf.GetPropertyByName("UserID");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationId", "currentValue" });
            cProp = itfConf.GetPropertyByName("UserOutstationName");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "outstationName", "currentValue" });
            cProp = itfConf.GetPropertyByName("DeviceSerialNum");
            if (cProp != null)
                cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "fieldConfig", "deviceSerialNumber", "currentValue" });
            
            // The argument order (document first) selects the reading overload of SetSecAuth. The
            // passed cProp is replaced inside, so only the document and itfConf affect the result.
            SetSecAuth(docXmlDeviceProfile, itfConf, cProp);

            cProp = itfConf.GetPropertyByName("SelOperTimeout");
            if (cProp != null)
            {
                // The select-to-operate timeout is read in milliseconds and stored as "t#…ms". It
                // is checked for being numeric but not clamped.
                sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "binaryOutputGroup", "configuration", "maxTimeBetweenSelectAndOperate", "currentValue", "value" });
                if (Cglobal.IsNumeric(sValue))
                    cProp.Value.Value = "t#" + sValue + "ms";
            }
        }
        /// <summary>
        /// Rebuilds data points from the first dataPointsList element. Every "dataPoints" child of
        /// each data-type element is processed, not only the first. Each point's element name
        /// selects a data-object class and a group class by reflection. Then a new object reads
        /// itself from the node and is added to the group of that class. Points whose names match
        /// no class are skipped without a message.
        /// </summary>
        private void GetDataPointList(XmlDocument docXmlDeviceProfile)
        {
            XmlNodeList nAllElements = docXmlDeviceProfile.GetElementsByTagName("dataPointsList");

            // The XmlNodeList indexer returns null when no dataPointsList exists, in which case no
            // points are imported.
            if (nAllElements[0] != null)
            {
                foreach (XmlNode nDataType in nAllElements[0].ChildNodes)
                {
                    foreach (XmlNode nItem in nDataType.ChildNodes)
                    {
                        if (nItem.Name == "dataPoints")
                        {
                            IObject itfObject = null;
                            System.Type tDataObject = null;
                            System.Type tGroupObject = null;
                            foreach (XmlNode tnPoint in nItem.ChildNodes)
                            {
                                // The lowercased element name is matched as a substring of class
                                // names in the DataObject and Group namespaces. When several
                                // classes contain it, the first one GetTypes returns is used.
                                tDataObject = Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject").ToList().Find(x => x.Name.ToLower().IndexOf(tnPoint.Name.ToLower()) != -1);
                                tGroupObject = Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group").ToList().Find(x => x.Name.ToLower().IndexOf(tnPoint.Name.ToLower()) != -1);

                                // BinaryInput and DoubleBitInput, both have the same xml-Nodenamen ==> binaryInput
                                if (tDataObject == null && tnPoint.Name == "doubleBitInput")
                                {
                                    // Neither class name contains "doublebitinput", so these two
                                    // types are assigned explicitly for that element name.
                                    tDataObject = typeof(CDoubleBinInput);
                                    tGroupObject = typeof(CGrpDoubleBinInput);
                                }

                                if (tDataObject != null && tGroupObject != null)
                                {
                                    // Activator.CreateInstance needs a public parameterless
                                    // constructor on the matched data-object class.
                                    itfObject = (IObject)Activator.CreateInstance(tDataObject);
                                    itfObject.DevDesc_ReadNode(tnPoint);
                                    // The object is added to the group identified by its class,
                                    // which the default configuration is expected to provide.
                                    Cglobal.DNP3Project.AddObjectToGroup(tGroupObject, (IBaseConfElement)itfObject);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only the binary-input, double-bit-input and binary-output selections are imported. The
        /// analog and counter selections, which Save always writes as "basedOnPointIndex", are not
        /// read back.
        /// </summary>
        private void GetDefaultVariation(XmlDocument docXmlDeviceProfile)
        {
            GetEnumValue(docXmlDeviceProfile, typeof(CGrpBinaryInput), "BIGrpVariationStatic", "ENUM_BinaryInput_Static", new[] { "database", "binaryInputGroup", "configuration", "defaultStaticVariation", "currentValue" });
            GetEnumValue(docXmlDeviceProfile, typeof(CGrpBinaryInput), "BIGrpVariationEvent", "ENUM_BinaryInput_Event", new[] { "database", "binaryInputGroup", "configuration", "defaultEventVariation", "currentValue" });
            GetEnumValue(docXmlDeviceProfile, typeof(CGrpDoubleBinInput), "DBIGrpVariationStatic", "ENUM_DoubleBinaryInput_Static", new[] { "database", "doubleBitInputGroup", "configuration", "defaultStaticVariation", "currentValue" });
            GetEnumValue(docXmlDeviceProfile, typeof(CGrpDoubleBinInput), "DBIGrpVariationEvent", "ENUM_DoubleBinaryInput_Event", new[] { "database", "doubleBitInputGroup", "configuration", "defaultEventVariation", "currentValue" });
            GetEnumValue(docXmlDeviceProfile, typeof(CGrpBinaryOutput), "BOGrpVariationContinuous", "ENUM_BinaryOutput_Continuous", new[] { "database", "binaryOutputGroup", "configuration", "defaultStaticVariation", "currentValue" });
        }
        /// <summary>
        /// The selection is the name of the last child under currentValue, matching how
        /// SetElement_Name appends it. A matching entry sets the group property to that entry's ID.
        /// An unknown name keeps the current setting and reports the rejected name, the group and
        /// field (aTag[1]-aTag[3], such as binaryInputGroup-defaultStaticVariation) and the name of
        /// the value that remains.
        /// </summary>
        private void GetEnumValue(XmlDocument docXmlDocument, System.Type tType, string sPropertyName, string sEnum, string[] aTag)
        {
            string sValue = GetElement_NextNodeName(docXmlDocument, aTag);
            if (string.IsNullOrEmpty(sValue) == false)
            {
                IBaseConfElement itfBase = Cglobal.DNP3Project.Find(x => x.GetType() == tType);
                CpropertyModel.CEnum cEnum = CpropertyModel.GetEnum(sEnum);

                if (cEnum.Entries.Exists(x => x.DevProfileName.ToLower() == sValue))
                {
                    itfBase.GetPropertyByName(sPropertyName).Value.Value = cEnum.Entries.Find(x => x.DevProfileName.ToLower() == sValue).ID.ToString();                    
                }
                else
                {
                    CpropertyModel.CEnumItem cEnumVallue = CpropertyModel.GetEnumByIx(sEnum, Convert.ToInt32(itfBase.GetPropertyByName(sPropertyName).Value.Value));
                    if (aTag.Length > 3 && cEnumVallue != null)
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, ClanguageModel.GetText("sMsg_XML_ImportOutOfRange"), sValue, aTag[1] + "-" + aTag[3], cEnumVallue.DevProfileName);
                }
            }
        }
        /// <summary>
        /// Creates a serial and/or Ethernet server, depending on the "serial" and "network"
        /// children found (case-insensitively) under the first connectionsSupported/currentValue.
        /// Each server created is filled from the profile and registered with AddObjectLinkLayer.
        /// If neither name appears, no server is added. A repeated name replaces the earlier new
        /// instance before registration, so at most one of each is registered.
        /// </summary>
        private void GetCommunicationSettings(XmlDocument docXmlDeviceProfile)
        {
            string sValue = "";
            CServerEthernet cServerEth = null;
            CServerSerial cServerSerial = null;
            CProperty cProp = null;

            XmlNodeList nSearch = docXmlDeviceProfile.GetElementsByTagName("connectionsSupported");
            if (nSearch.Count > 0)
            {
                foreach (XmlNode nSerNode in nSearch[0].ChildNodes)
                {
                    if (nSerNode.Name.ToLower() == "currentValue".ToLower())
                    {
                        foreach (XmlNode nItem in nSerNode.ChildNodes)
                        {
                            if (nItem.Name.ToLower() == "serial".ToLower())
                                cServerSerial = new CServerSerial();
                            else if (nItem.Name.ToLower() == "network".ToLower())
                                cServerEth = new CServerEthernet();
                        }
                    }
                }
            }

            //////////////////////////
            // Ethernet
            //////////////////////////
            if (cServerEth != null)
            {
                // The own-IP text is copied unchecked; an absent path leaves an empty string.
                CProperty cPropIsPort = cServerEth.Properties.Find(x => x.Name == "OwnIPX1");
                if (cPropIsPort != null)
                    cPropIsPort.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "ipAddress", "currentValue", "address" });


                cProp = cServerEth.GetPropertyByName("Client1_NetworkPort");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "portName", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "portName");
                }
                // The TCP port and the local UDP port feed the same property, and the UDP value
                // wins when numeric. Save writes the same number to both, so files produced by
                // Save round-trip unchanged.
                cProp = cServerEth.GetPropertyByName("Client1_NetworkPort");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "localUDPPort", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "localUDPPort");
                }


                // KeepAlive
                cProp = cServerEth.GetPropertyByName("Client1_KeepAlive");
                // The keep-alive value is clamped to the property's range like the other numeric
                // settings.
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "tcpKeepAliveTimer", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "tcpKeepAliveTimer");
                }

                // Client IP 
                cProp = cServerEth.GetPropertyByName("Client1_1_IP");
                // Only the first remote client IP is imported.
                if (cProp != null)
                    cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "networkConfig", "ipAddressOfRemoteDevice", "currentValue", "address" });

                cProp = cServerEth.GetPropertyByName("SourceAdr");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "linkConfig", "dataLinkAddress", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "dataLinkAddress");
                }


                // Unsolicited
                cProp = cServerEth.GetPropertyByName("Client1_Unsolicited");
                // Only "on" switches unsolicited reporting to "1"; "off" or an absent node keeps
                // the default. GetElement_NextNodeName returns an empty string rather than null,
                // so ToLower is always callable. CheckPropertyForInvisible is called with the
                // property after this decision.
                if (cProp != null)
                {
                    sValue = GetElement_NextNodeName(docXmlDeviceProfile, new[] { "unsolicitedConfig", "supportsUnsolicitedReporting", "currentValue" });
                    if (sValue.ToLower() == "on")
                        cProp.Value.Value = "1";
                    cServerEth.CheckPropertyForInvisible(cProp);
                }

                cProp = cServerEth.GetPropertyByName("Client1_UnsolicitedTimeout");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "unsolicitedConfig", "unsolicitedResponseConfirmationTimeout", "currentValue", "value" });
                    // Milliseconds become whole seconds through integer division. For example,
                    // 2500 becomes "t#2s", and anything under 1000 becomes "t#0s".
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = "t#" + Convert.ToInt32(sValue) / 1000 + "s";
                }

                cProp = cServerEth.GetPropertyByName("Client1_UnsolicitedRetries");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "unsolicitedConfig", "maxUnsolicitedRetries", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "maxUnsolicitedRetries");
                }

                // The server is registered only after all its properties are set.
                Cglobal.DNP3Project.AddObjectLinkLayer(cServerEth);
            }

            //////////////////////////
            // Serial
            //////////////////////////
            if (cServerSerial != null)
            {
                // The serial port is accepted only if its text equals the ID of an ENUM_COM entry;
                // otherwise the default port stays. The ComPort and Baudrate properties are used
                // directly, so the new serial server must provide them.
                CpropertyModel.CEnum enum_Port = CpropertyModel.GetEnum("ENUM_COM");
                CpropertyModel.CEnum enum_Baudrate = CpropertyModel.GetEnum("ENUM_BAUDRATE");
                CProperty cPropPort = cServerSerial.Properties.Find(x => x.Name == "ComPort");
                CProperty cPropBaurate = cServerSerial.Properties.Find(x => x.Name == "Baudrate");

                string sPort = GetElement_InnerText(docXmlDeviceProfile, new[] { "serialConfig", "portName", "currentValue", "value" });
                // GetEnumIndex maps the baud-rate name back to its index in ENUM_BAUDRATE. A
                // result of 0 is treated as no match and leaves the default baud rate.
                string sBaudrate = CpropertyModel.GetEnumIndex(GetElement_InnerText(docXmlDeviceProfile, new[] { "serialConfig", "baudRate", "currentValue", "value" }), "ENUM_BAUDRATE").ToString();

                if (enum_Port.Entries.Find(x => x.ID.ToString() == sPort) != null)
                    cPropPort.Value.Value = sPort;
                if (sBaudrate != "0")
                    cPropBaurate.Value.Value = sBaudrate;

                cProp = cServerSerial.GetPropertyByName("SourceAdr");
                if (cProp != null)
                {
                    sValue = GetElement_InnerText(docXmlDeviceProfile, new[] { "linkConfig", "dataLinkAddress", "currentValue", "value" });
                    if (Cglobal.IsNumeric(sValue))
                        cProp.Value.Value = CheckValue(cProp, sValue, "dataLinkAddress");
                }
                // The serial server is registered after the Ethernet server when the profile lists
                // both.
                Cglobal.DNP3Project.AddObjectLinkLayer(cServerSerial);
            }
        }
        /// <summary>
        /// Imports security settings only when the secureAuthenticationSupported text is "5" or
        /// "2". If the current target is not ENUM_TARGET_PFC200, a warning is shown and nothing is
        /// changed. Otherwise SecAuth becomes "1", the dialog property is made visible, and the
        /// timeouts, counts and algorithms are copied from the profile. Per-user values are copied
        /// from user 1 to users 1 to 6 where those properties exist.
        /// </summary>
        private void SetSecAuth(XmlDocument docXmlDeviceProfile, IBaseConfElement itfConf, CProperty cProp)
        {
            cProp = itfConf.GetPropertyByName("SecAuth");
            if (cProp == null)
                return;

            if ((GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "secureAuthenticationSupported", "currentValue" }) == "5") ||
                (GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "secureAuthenticationSupported", "currentValue" }) == "2"))
            {
                if (Cglobal.eCurrentTarget != Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, ClanguageModel.GetText("sMsgInvalidTargetforSecAuth"), "", "", "");
                    return;
                }

                cProp.Value.Value = "1";

                cProp = itfConf.GetPropertyByName("SecAuth_Dlg");
                if (cProp != null)
                    cProp.IsVisible = true;

                CProperty cUseavailable = null;
                cProp = itfConf.GetPropertyByName("User1_USR");
                if (cProp != null)
                {
                    string sMaxUsers = GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "maxNumberUsers", "currentValue" });
                    // The profile's user count becomes the new Max of User1_USR and then of every
                    // UserN_USR. CheckValue clamps it first: with a Max of 6, a profile value of
                    // 10 warns and keeps 6, while 3 lowers every user's Max to 3. A non-numeric
                    // count returns the property's current value.
                    cProp.Value.Max = CheckValue(cProp, sMaxUsers, "maxNumberUsers");
                    for (int i = 1; i <= 6; i++)
                    {
                        cUseavailable = itfConf.GetPropertyByName("User" + i + "_USR");
                        if (cUseavailable != null)
                            cUseavailable.Value.Max = cProp.Value.Max;
                    }
                }
                cProp = itfConf.GetPropertyByName("ReplyTimeout");
                if (cProp != null)
                    cProp.Value.Value = "t#" + GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "securityResponseTimeout", "currentValue" }) + "s";
                cProp = itfConf.GetPropertyByName("SupportAggrMode");
                if (cProp != null)
                    cProp.Value.Value = GetElement_NextNodeName(docXmlDeviceProfile, new[] { "securityConfig", "acceptsAggressiveMode", "currentValue" }) == "yes" ? "1" : "0";
                cProp = itfConf.GetPropertyByName("User1_KeyTimeOut");
                if (cProp != null)
                {
                    // The key-change interval is wrapped as seconds and the same string is copied
                    // to UserN_KeyTimeOut for users 1 to 6.
                    cProp.Value.Value = "t#" + GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "sessionKeyChangeInterval", "currentValue" }) + "s";
                    for (int i = 1; i <= 6; i++)
                    {
                        cUseavailable = itfConf.GetPropertyByName("User" + i + "_KeyTimeOut");
                        if (cUseavailable != null)
                            cUseavailable.Value.Value = cProp.Value.Value;
                    }
                }
                cProp = itfConf.GetPropertyByName("User1_KeyMsgCount");
                if (cProp != null)
                {
                    // The key-change message count is copied unchecked and shared with users 1 to
                    // 6.
                    cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "sessionKeyChangeMessageCount", "currentValue" });
                    for (int i = 1; i <= 6; i++)
                    {
                        cUseavailable = itfConf.GetPropertyByName("User" + i + "_KeyMsgCount");
                        if (cUseavailable != null)
                            cUseavailable.Value.Value = cProp.Value.Value;
                    }
                }
                cProp = itfConf.GetPropertyByName("ErrorMessagesTx");
                if (cProp != null)
                {
                    cProp.Value.Value = GetElement_InnerText(docXmlDeviceProfile, new[] { "securityConfig", "maxErrorCount", "currentValue" });
                    // CheckValue clamps a numeric count. For non-numeric text it returns the
                    // property's current value, which is the text just assigned, so that text is
                    // kept.
                    cProp.Value.Value = CheckValue(cProp, cProp.Value.Value, "maxErrorCount");
                }
                cProp = itfConf.GetPropertyByName("SecAuthMac");
                if (cProp != null)
                {
                    string sMac = GetElement_NextNodeName(docXmlDeviceProfile, new[] { "securityConfig", "macAlgorithmRequested", "currentValue" });
                    // Only the algorithm family is kept. A name containing "sha256Truncated" gives
                    // 1, "aesGMAC" gives 2, and anything else, including sha1 names and an empty
                    // result, gives 0. The truncation length is not stored.
                    if (sMac.Contains("sha256Truncated")) cProp.Value.Value = "1";
                    else if (sMac.Contains("aesGMAC")) cProp.Value.Value = "2";
                    else cProp.Value.Value = "0";
                }
                cProp = itfConf.GetPropertyByName("SecAuthKeyWrap");
                if (cProp != null)
                {
                    // Only the exact name "aes256" selects "2"; every other name, including a
                    // missing one, selects "1".
                    cProp.Value.Value = GetElement_NextNodeName(docXmlDeviceProfile, new[] { "securityConfig", "keyWrapAlgorithm", "currentValue" }) == "aes256" ? "2" : "1";
                }
                cProp = itfConf.GetPropertyByName("SecAuthVar");
                if (cProp != null)
                {
                    // SecAuthVar becomes "1" when the last child of bySymmetricCryptography has a
                    // name containing "aes-", and "0" otherwise.
                    cProp.Value.Value = GetElement_NextNodeName(docXmlDeviceProfile, new[] { "securityConfig", "remoteUpdateKeyChangeSupported", "currentValue", "bySymmetricCryptography" }).Contains("aes-") ? "1" : "0";
                }
                cProp = itfConf.GetPropertyByName("User1_ExpInterval");
                if (cProp != null)
                {
                    // Only "no" changes the interval, to the value that Save turns back into "no".
                    // "yes" or a missing node keeps the default.
                    if (GetElement_NextNodeName(docXmlDeviceProfile, new[] { "securityConfig", "permitUserCredentialExpiry", "currentValue" }) == "no")
                        cProp.Value.Value = "65535";    // PFC XSD: unsignedLong
                }
            }
        }

        /// <summary>
        /// Resolves the tag path like SetElement_InnerText, but stops stepping once a lookup fails,
        /// so a missing element anywhere on the path yields an empty string. Paths shorter than two
        /// tags also return empty. InnerText joins the text of all descendants, so a path ending at
        /// currentValue also returns the text of a value child.
        /// </summary>
        private string GetElement_InnerText(XmlDocument docXmlDocument, string[] aTag)
        {
            string sInnerValue = string.Empty;
            if (aTag.Length < 2)
                return sInnerValue;

            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(aTag[0]);
            if (nodeList.Count <= 0)
                return sInnerValue;

            XmlNode xElement = nodeList[0];
            for (int i = 1; i < aTag.Length; i++)
                if (xElement != null)
                    xElement = GetNode(xElement.ChildNodes, aTag[i]);

            if (xElement != null)
                sInnerValue = xElement.InnerText;

            return sInnerValue;
        }
        /// <summary>
        /// Returns the name of the last child of the element at the tag path, which is the element
        /// most recently appended by SetElement_Name. It returns an empty string for a short or
        /// unresolved path or for an element with no children. If the last child is text, its Name
        /// is "#text".
        /// </summary>
        private string GetElement_NextNodeName(XmlDocument docXmlDocument, string[] aTag)
        {
            string sInnerValue = string.Empty;
            if (aTag.Length < 2)
                return sInnerValue;

            XmlNodeList nodeList = docXmlDocument.GetElementsByTagName(aTag[0]);
            if (nodeList.Count <= 0)
                return sInnerValue;

            XmlNode xElement = nodeList[0];
            for (int i = 1; i < aTag.Length; i++)
                if (xElement != null)
                    xElement = GetNode(xElement.ChildNodes, aTag[i]);

            if (xElement != null && xElement.HasChildNodes)
            {
                XmlNode child = xElement.LastChild;
                sInnerValue = child.Name;
            }

            return sInnerValue;
        }
        /// <summary>
        /// Clamps a numeric string to the property's Min/Max and warns with the rejected value, the
        /// profile field name and the limit used. For example, with Min 0 and Max 65535, "70000"
        /// warns and returns "65535". If Min, Max or the value cannot be converted to Int64, the
        /// value is returned unchanged. A non-numeric value returns the property's current value,
        /// so assigning the result leaves the property as it was.
        /// </summary>
        private string CheckValue(CProperty cProp, string sValue, string sDevDescName)
        {
            if (Cglobal.IsNumeric(sValue))
            {
                try
                {
                    Int64 i64Min = Convert.ToInt64(cProp.Value.Min);
                    Int64 i64Max = Convert.ToInt64(cProp.Value.Max);
                    Int64 i64Val = Convert.ToInt64(sValue);

                    if (i64Val > i64Max)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, ClanguageModel.GetText("sMsg_XML_ImportOutOfRange"), sValue, sDevDescName, i64Max.ToString());
                        return i64Max.ToString();
                    }
                    if (i64Val < i64Min)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, ClanguageModel.GetText("sMsg_XML_ImportOutOfRange"), sValue, sDevDescName, i64Min.ToString());
                        return i64Min.ToString();
                    }
                    return sValue;
                }
                catch (Exception)
                {
                    return sValue;
                }
            }
            else
                return cProp.Value.Value;
        }
        #endregion
    }
}
