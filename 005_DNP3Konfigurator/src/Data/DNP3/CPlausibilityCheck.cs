/*
 * Checks the DNP3 project held in Cglobal.DNP3Project against the current target's settings and
 * against its own internal consistency. Each failed rule writes a localized error to uiStatusBox,
 * and the method's result becomes false. Check is the main entry point. It runs the Ethernet
 * check, then its own connector, COM port and event buffer rules, then the variable name, secure
 * authentication and analog object helpers. Each helper takes the running result and sets it to
 * false only on a failure, so every rule runs and all problems are listed in one pass.
 * Check_Level2Conformation is a separate entry point that first clears the status table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using System.Drawing;
using System.Globalization;
using DNP3Konfigurator.UserInterface;
using DNP3Konfigurator.GUI;
using DNP3Konfigurator.Data.DNP3.Basic;


namespace DNP3Konfigurator.Data.DNP3
{
    class CPlausibilityCheck
    {
        /// <summary>
        /// Holds an address string, its configuration element and an ID. The constructor does not
        /// set Fault, so it starts false.
        /// </summary>
        class CMasterAdr
        {
            public string Address
            { get; set; }
            public Data.DNP3.Basic.IBaseConfElement Element
            { get; set; }
            public bool Fault
            { get; set; }
            public Guid ID
            { get; set; }
            public CMasterAdr(Data.DNP3.Basic.IBaseConfElement iElement, string sAddress, Guid gGuig)
            {
                Address = sAddress;
                Element = iElement;
                ID = gGuig;
            }
        }

        /// <summary>
        /// Check does not clear the status box, so its messages are added after any messages
        /// already shown. None of the steps below return early. A failed step only sets ixCheckOk
        /// to false and the remaining rules still run.
        /// </summary>
        public bool Check()
        {
            bool ixCheckOk = true;

            // Check_Eth_Connector receives true here, so this call's result is just the outcome of
            // the Ethernet rules.
            ixCheckOk &= Check_Eth_Connector(ixCheckOk);
            //Connector vorhanden
            List<Data.DNP3.Basic.IBaseConfElement> iConnectoren = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
            // Both Ethernet and serial server elements count as connectors.
            iConnectoren.AddRange(Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial)));
            //Client-Server vorhanden
            List<Basic.IBaseConfElement> iMasterSlaves = Cglobal.DNP3Project.GetElementsByType(typeof(Basic.IObject));
            //Object(s) for Master-Slave fehlen
            if (iConnectoren.Count > 0 || iMasterSlaves.Count > 0)
            {
                // The two presence errors only apply when the project has at least one connector
                // or object. A project with neither passes, and so does a project that has both.
                if (iConnectoren.Count == 0)
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_PCheck_Connector"));
                    ixCheckOk = false;
                }
                if (iMasterSlaves.Count == 0)
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_PCheck_Objects"));
                    ixCheckOk = false;
                }

            }

            //Max connections
            Cglobal.stcTargetSetting loc_Target = Cglobal.ListOfTargetSettings.Find(delegate(Cglobal.stcTargetSetting x) { return x.eTarget == Cglobal.eCurrentTarget; });
            // The limit comes from the target entry whose eTarget matches Cglobal.eCurrentTarget.
            // That limit is also passed as the message argument, so with a limit of 4 and five
            // connectors the error shows 4.
            if (Cglobal.GetConnectorCount() > loc_Target.iMaxConnectors)
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_PCheck_MaxConnection"), loc_Target.iMaxConnectors.ToString());
                ixCheckOk = false;
            }

            //Gleiche Com-Ports
            List<Basic.IBaseConfElement> iSerials = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial));
            // Collects serial elements that have already reported a clash. Example: A and B share
            // port "2". A finds B, reports it on B's node and adds A. B then finds A, which is
            // already collected, so the pair yields one message. With a third serial C on the same
            // port, B and C both find A first, so there is still one message.
            List<Basic.IBaseConfElement> iExceptions = new List<Basic.IBaseConfElement>();
            foreach (Basic.IBaseConfElement cSerial in iSerials)
            {
                // Finds the first other serial in list order whose ComPort string is equal. The
                // comparison is ordinal string equality on the stored property values.
                Basic.IBaseConfElement iError = iSerials.Find(delegate(Basic.IBaseConfElement x) { return x.ID != cSerial.ID && x.GetPropertyValueByName("ComPort") == cSerial.GetPropertyValueByName("ComPort"); });
                if (iError != null)
                {
                    if (iExceptions.Find(delegate(Basic.IBaseConfElement x) { return x == iError; }) == null)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, iError.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_ComPort"), cSerial.GetPropertyValueByName("ComPort"));
                        iExceptions.Add(cSerial);
                        ixCheckOk = false;
                    }
                }
                //PFC <> ComPort
                if (cSerial.GetPropertyValueByName("ComPort") == "1" && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_87x
                    ||
                    cSerial.GetPropertyValueByName("ComPort") == "0" && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_88x ||
                    cSerial.GetPropertyValueByName("ComPort") == "1" && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_88x ||
                    cSerial.GetPropertyValueByName("ComPort") == "0" && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC ||
                    cSerial.GetPropertyValueByName("ComPort") == "1" && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200
                    )
                {
                    // Reached when the port is not available on the current target: port "1" on
                    // 87x, ports "0" and "1" on 88x, port "0" on IPC, or port "1" on PFC200. Other
                    // target and port combinations pass.
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cSerial.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_DeviceComPort"), loc_Target.sTag, cSerial.GetPropertyValueByName("ComPort"));
                    ixCheckOk = false;
                }
                // On IPC port "1", the Baudrate value is read as an index into ENUM_BAUDRATE, and
                // indices below 2 are rejected. The index is turned back into its enum name for
                // the message. A non-numeric Baudrate makes Convert.ToInt32 throw instead of
                // reporting an error.
                if (cSerial.GetPropertyValueByName("ComPort") == "1" && Convert.ToInt32(cSerial.GetPropertyValueByName("Baudrate")) < 2 && loc_Target.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cSerial.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_IPCBaudrate"), CpropertyModel.GetEnumNameByIx("ENUM_BAUDRATE", Convert.ToInt32(cSerial.GetPropertyValueByName("Baudrate"))), "");
                    ixCheckOk = false;
                }
            }

            //Events MaxEvent
            Basic.IBaseConfElement iConfiguration = Cglobal.DNP3Project.Find(delegate(Basic.IBaseConfElement x) { return x.GetType() == typeof(CConfiguration); });
            // The && short-circuits, so EventBufferSize is only converted when a CConfiguration
            // element exists. A project without one skips this rule.
            if (iConfiguration != null && Convert.ToInt32(iConfiguration.GetPropertyValueByName("EventBufferSize")) > loc_Target.iMaxEvents)
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, iConfiguration.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_MaxEvent"), loc_Target.iMaxEvents.ToString());
                ixCheckOk = false;
            }

            // The order of these calls only decides the order of the messages. Each helper keeps a
            // false it receives.
            ixCheckOk &= Check_Varnames(ixCheckOk);
            ixCheckOk &= Check_SecAuth(ixCheckOk);
            ixCheckOk &= Check_ObjectAnalog(ixCheckOk);

            return ixCheckOk;
        }

        /// <summary>
        /// Only the first CServerEthernet element that Find returns is examined. Without one, the
        /// result is passed back unchanged.
        /// </summary>
        private bool Check_Eth_Connector(bool xCheckOk)
        {
            Cglobal.stcTargetSetting loc_Target = Cglobal.ListOfTargetSettings.Find(delegate(Cglobal.stcTargetSetting x) { return x.eTarget == Cglobal.eCurrentTarget; });
            Basic.IBaseConfElement cSerial = Cglobal.DNP3Project.Find(delegate(Basic.IBaseConfElement x) { return x.GetType() == typeof(CServerEthernet); });
           
            if (cSerial != null)
            {
                // The port loops below run from 1 to connectorCount + 1. A value of 0 therefore
                // covers Client1 only, and 1 covers Client1 and Client2.
                int connectorCount = Convert.ToInt32(cSerial.GetPropertyValueByName("ClientConnections"));

                // The IP filter rule looks at all four client slots whose Client{i}IP_Validate is
                // "1", whatever ClientConnections says. Note that this property name has no
                // underscore after the number.
                for (int i = 1; i <= 4; i++)
                {
                    if (cSerial.GetPropertyValueByName("Client" + i + "IP_Validate") == "1")
                    {
                        bool l_first = (cSerial.GetPropertyValueByName("Client"+i+"_1_IP") == "0.0.0.0" || cSerial.GetPropertyValueByName("Client" + i + "_1_IP") == "255.255.255.255");
                        bool l_sec = (cSerial.GetPropertyValueByName("Client" + i + "_2_IP") == "0.0.0.0" || cSerial.GetPropertyValueByName("Client" + i + "_2_IP") == "255.255.255.255");
                        bool l_third = (cSerial.GetPropertyValueByName("Client" + i + "_3_IP") == "0.0.0.0" || cSerial.GetPropertyValueByName("Client" + i + "_3_IP") == "255.255.255.255");
                        bool check = false;
                        if (connectorCount >= 0)
                        {
                            if(l_first && l_sec && l_third)
                                    {check = true;}
                            }
                        if (check)
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cSerial.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_IPFilterCheck"));
                                xCheckOk = false;
                            }
                        }
                    }
                
                // Protocol "2" on Client1 triggers the file name rules. The dialog built here
                // holds the Client1_TLS_Dlg properties and is passed to each TLS message as its
                // target. Only Client1 is checked.
                if (cSerial.GetPropertyValueByName("Client1_NetworkProtocol") == "2")
                {
                    FormAdditionalParameter Client1TLSDlg = new FormAdditionalParameter();
                    Client1TLSDlg.SetSize(new Size(Client1TLSDlg.ClientSize.Width, 400));
                    //Add the tls properties
                    Client1TLSDlg.SetProperties(cSerial.Properties.FindAll(delegate(CProperty x) { return x.Position.Frame == "Client1_TLS_Dlg"; }), cSerial.GetPropertyByName("Client1_TLS_Dlg").Description.Text);

                    // The regex matches a whole name made only of word characters, hyphens, dots
                    // and spaces. So "ca-cert.pem" passes, while an empty value or a path
                    // containing slashes, backslashes or a colon fails.
                    Regex rgxFileCharacters = new Regex(@"^[\w\-\. ]+$");
                    if (!rgxFileCharacters.IsMatch(cSerial.GetPropertyValueByName("TLSVerificationFile")))
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, Client1TLSDlg, ClanguageModel.GetText("sMsg_PCheck_TLSFile"), cSerial.GetPropertyByName("TLSVerificationFile").Description.Text);
                        xCheckOk = false;
                    }
                    if (!rgxFileCharacters.IsMatch(cSerial.GetPropertyValueByName("TLSPrivateKeyFile")))
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, Client1TLSDlg, ClanguageModel.GetText("sMsg_PCheck_TLSFile"), cSerial.GetPropertyByName("TLSPrivateKeyFile").Description.Text);
                        xCheckOk = false;
                    }
                    if (!rgxFileCharacters.IsMatch(cSerial.GetPropertyValueByName("TLSCertificateFile")))
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, Client1TLSDlg, ClanguageModel.GetText("sMsg_PCheck_TLSFile"), cSerial.GetPropertyByName("TLSCertificateFile").Description.Text);
                        xCheckOk = false;
                    }
                }

                // Binding "2" is only allowed on the PFC200 target. All four clients are tested
                // regardless of ClientConnections, and a single message is written even if several
                // clients use it.
                if(loc_Target.eTarget != Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 && (cSerial.GetPropertyValueByName("Client1_NetworkPortBinding") == "2" 
                                                                                   || cSerial.GetPropertyValueByName("Client2_NetworkPortBinding") == "2" 
                                                                                   || cSerial.GetPropertyValueByName("Client3_NetworkPortBinding") == "2" 
                                                                                   || cSerial.GetPropertyValueByName("Client4_NetworkPortBinding") == "2"))
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cSerial.ReferenceNode,ClanguageModel.GetText("sMsg_PCheck_EthConnX2"), cSerial.GetPropertyByName("TLSCertificateFile").Description.Text);
                    xCheckOk = false;
                }
                // BreakOuter stops both loops after the first clash, so at most one duplicate port
                // message is written.
                bool BreakOuter = false;

                // Compares every ordered pair of active clients. Client i clashes with client j
                // when its binding is not "0", its protocol is not "1" and its port is not "1",
                // and all three values equal client j's. Example: ClientConnections 1, both
                // clients with binding "1", protocol "0" and port "20000", gives an error naming
                // X1.
                for (int i = 1; i <= (connectorCount + 1); i++)
                {
                    for (int j = 1; j <= (connectorCount + 1); j++)
                    {
                        if(j != i &&
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkPortBinding") != "0" && 
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkProtocol") != "1" && 
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkPort") != "1" && 
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkPortBinding") == cSerial.GetPropertyValueByName("Client" + j + "_NetworkPortBinding") &&
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkProtocol") == cSerial.GetPropertyValueByName("Client" + j + "_NetworkProtocol") &&
                            cSerial.GetPropertyValueByName("Client" + i + "_NetworkPort") == cSerial.GetPropertyValueByName("Client" + j + "_NetworkPort"))
                        {
                            // The connector label is "X1" for binding "1" and "X2" for any other
                            // binding.
                            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cSerial.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_EthConnEqualPort"), cSerial.GetPropertyValueByName("Client" + i + "_NetworkPortBinding")=="1" ? "X1" : "X2");
                            xCheckOk = false;
                            BreakOuter = true;
                            break;
                        }
                    }

                    //Exit outer loop
                    if (BreakOuter) { break; }
                }
            }
            return xCheckOk;
        }

        /// <summary>
        /// Checks each analog output, then each analog input. Every element is checked against all
        /// rules, so one element can produce several messages.
        /// </summary>
        private bool Check_ObjectAnalog(bool xCheckOk)
        {
            //Bereich gültig
            List<Basic.IBaseConfElement> iOutputs;
            iOutputs = Cglobal.DNP3Project.GetElementsByType(typeof(DataObject.CAnalogOutput));
            foreach (Basic.IBaseConfElement cAO in iOutputs)
            {

                string sVarName = cAO.GetPropertyValueByName("AnalogOutput_Var");
                //Slave Check 
                if (cAO.GetPropertyValueByName("AnalogOutput_ProcessVar_Label") == "1" && !String.IsNullOrEmpty(sVarName) && sVarName.Substring(0, 1) == "%")
                {
                    // Applies when AnalogOutput_ProcessVar_Label is "1": AnalogOutput_Var must not
                    // start with "%". The IsNullOrEmpty guard keeps Substring from throwing on an
                    // empty name.
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_ProzessVarAO"), "");
                    xCheckOk = false;
                }

                //Nur Slave: Skalierungsbereich
                if(cAO.GetPropertyValueByName("AnalogOutput_ProcessVar_Label") == "1")
                {
                    // Commas are replaced by dots and the value is parsed with the "en" culture.
                    // So "1,5" and "1.5" both read as 1.5, whatever the system locale.
                    float iMin = Convert.ToSingle(cAO.GetPropertyValueByName("AnalogOutput_ScalingProcess_Min").Replace(",","."), new CultureInfo("en"));
                    float iMax = Convert.ToSingle(cAO.GetPropertyValueByName("AnalogOutput_ScalingProcess_Max").Replace(",","."), new CultureInfo("en"));
                    // Equal bounds also fail, for example min 10 and max 10.
                    if (iMax <= iMin)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_MinMax"), "");
                        xCheckOk = false;
                    }
                }

                //beide Varnamen: %I darf nicht vorkommen
                if (cAO.GetPropertyValueByName("AnalogOutput_ProcessVar").Length >= 4 && cAO.GetPropertyValueByName("AnalogOutput_ProcessVar").Substring(0, 2).ToLower() == "%I".ToLower())
                {
                    // Both variable names are checked for a "%I" prefix, with the match made
                    // case-insensitive by lowering both sides. Names shorter than four characters
                    // are skipped, so "%IW5" is reported but "%IW" is not.
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AOType"), cAO.GetPropertyValueByName("AnalogOutput_ProcessVar"));
                    xCheckOk = false;
                }
                if (cAO.GetPropertyValueByName("AnalogOutput_Var").Length >= 4 && cAO.GetPropertyValueByName("AnalogOutput_Var").Substring(0, 2).ToLower() == "%I".ToLower())
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AOType"), cAO.GetPropertyValueByName("AnalogOutput_Var"));
                    xCheckOk = false;
                }

                // Convert.ToInt32 throws on a non-numeric raw bound instead of reporting it.
                Int32 iMinRaw = Convert.ToInt32(cAO.GetPropertyValueByName("AnalogOutput_ScalingRaw_Min"));
                Int32 iMaxRaw = Convert.ToInt32(cAO.GetPropertyValueByName("AnalogOutput_ScalingRaw_Max"));
                //interger Bereich übersichritten
                if (Math.Abs(iMaxRaw - iMinRaw) > 65535)
                {
                    // Math.Abs makes the order of the bounds irrelevant. Example: -32768 to 32767
                    // spans 65535 and passes, while 0 to 65536 fails.
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AOScaling"), "");
                    xCheckOk = false;
                }

            }
            List<Basic.IBaseConfElement> iInputs;
            iInputs = Cglobal.DNP3Project.GetElementsByType(typeof(DataObject.CAnalogInput));
            foreach (Basic.IBaseConfElement cAI in iInputs)
            {
                // Master Varname check
                string sVarName = cAI.GetPropertyValueByName("AnalogInput_Var");
                // Same "%" prefix rule as for outputs, but with the input message text.
                if (cAI.GetPropertyValueByName("AnalogInput_ProcessVar_Label") == "1" && !String.IsNullOrEmpty(sVarName) && sVarName.Substring(0, 1) == "%")
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_ProzessVar"), "");
                    xCheckOk = false;
                }

                //Nur Slave: Skalierungsbereich
                if (cAI.GetPropertyValueByName("AnalogInput_ProcessVar_Label") == "1")
                {
                    // Parsed the same way as the output scaling bounds, accepting either a comma
                    // or a dot as the decimal mark.
                    float iMin = Convert.ToSingle(cAI.GetPropertyValueByName("AnalogInput_ScalingProcess_Min").Replace(",","."), new CultureInfo("en"));
                    float iMax = Convert.ToSingle(cAI.GetPropertyValueByName("AnalogInput_ScalingProcess_Max").Replace(",","."), new CultureInfo("en"));
                    if (iMax <= iMin)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_MinMax"), "");
                        xCheckOk = false;
                    }
                }

                //IW - Variable muss bei Wordtype INT oder UNit sein
                if (cAI.GetPropertyValueByName("AnalogInput_Var").Length >= 4)
                {
                    // The third character decides the rule, for example "w" for "%IW10". No prefix
                    // check comes first, so any name of four or more characters is classified this
                    // way. "x" and "b" always fail. "w" requires VarType "2", and "d" requires "1"
                    // or "3". Any other letter passes.
                    switch (cAI.GetPropertyValueByName("AnalogInput_Var").Substring(2,1).ToLower())
                    {
                        case "x":
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AIType"), cAI.GetPropertyValueByName("AnalogInput_Var"));
                                xCheckOk = false;
                                break;
                            }
                        case "b":
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AIType"), cAI.GetPropertyValueByName("AnalogInput_Var"));
                                xCheckOk = false;
                                break;
                            }
                        case "w":
                            {// Nur int oder uint
                                if (cAI.GetPropertyValueByName("AnalogInput_VarType") != "2")
                                {
                                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AIType"), cAI.GetPropertyValueByName("AnalogInput_Var"));
                                    xCheckOk = false;
                                }
                                break;
                            }
                        case "d":
                            {// Nur real oder int
                                if (cAI.GetPropertyValueByName("AnalogInput_VarType") != "1" && cAI.GetPropertyValueByName("AnalogInput_VarType") != "3")
                                {
                                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_AIType"), cAI.GetPropertyValueByName("AnalogInput_Var"));
                                    xCheckOk = false;
                                }
                                break;
                            }
                    }
                }

                
            }

            return xCheckOk;
        }

        /// <summary>
        /// Runs only when the configuration's SecAuth value is "1". Otherwise the incoming result
        /// is returned unchanged.
        /// </summary>
        private bool Check_SecAuth(bool xCheckOk)
        {
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            {
                CConfiguration AuthProp = Cglobal.DNP3Project.GetConfiguration();
                List<string> list_USR = new List<string>();
                List<string> list_Name = new List<string>();

                // SecAuthVar selects between mode 0 (per-user keys) and mode 1 (a single key plus
                // user names). Any other value skips every rule.
                Int32 iAuthVar = Convert.ToInt32(AuthProp.GetPropertyValueByName("SecAuthVar"));
                // Expected key length in hex characters: 32 when SecAuthKeyWrap is "1", otherwise
                // 64. That is 16 or 32 bytes.
                Int32 KeyKeywrapLen = AuthProp.GetPropertyValueByName("SecAuthKeyWrap") == "1" ? 32 : 64;
                // Users 1 to count + 1 are checked, so a SecAuthCountUser of 0 still checks User1.
                Int32 iUser = 1 + Convert.ToInt32(AuthProp.GetPropertyValueByName("SecAuthCountUser"));

                // Loaded with the SecAuth_Dlg properties and used as the target of the messages
                // below.
                FormAdditionalParameter SecAuthTLSDlg = new FormAdditionalParameter();
                SecAuthTLSDlg.SetProperties(AuthProp.Properties.FindAll(delegate(CProperty x) { return x.Position.Frame == "SecAuth_Dlg"; }), AuthProp.GetPropertyByName("SecAuth_Dlg").Description.Text);

                switch (iAuthVar)
                {
                    case 0:
                        {
                            for (int i = 1; i <= iUser; i++)
                            {
                                // Each user's key is checked for length, for hex digits and for a
                                // unique USR value.
                                string HEX_NR = AuthProp.GetPropertyValueByName("User" + i + "_Key");
                                //Prüfung Check Laenge
                                if (HEX_NR.Length != KeyKeywrapLen)
                                {
                                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgWrongKeyLenghtUser"), i.ToString());
                                    xCheckOk = false;
                                }
                                //Prüfung Hexdecimalfehler
                                string hexValues = "0123456789";
                                string aHex = "ABCDEFabcdef";
                                // One message is written per invalid character, so a key
                                // containing "XYZ" gives three messages for that user. An empty
                                // key fails only the length rule.
                                foreach (char c in HEX_NR)
                                {
                                    if (!hexValues.Contains(c) && !aHex.Contains(c))
                                    {
                                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgInvalidHEXFormatUser"), i.ToString());
                                        xCheckOk = false;
                                    }
                                }
                                //Prüfung Multiple User
                                if(list_USR.Contains( AuthProp.GetPropertyValueByName("User" + i + "_USR")))
                                {
                                    // The first occurrence of a USR value is recorded and later
                                    // users with the same value are reported by index. The
                                    // comparison is case-sensitive.
                                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgMultipleUser"), i.ToString());
                                    xCheckOk = false;
                                }
                                else
                                    list_USR.Add( AuthProp.GetPropertyValueByName("User" + i + "_USR"));
                            }
                            break;
                        }
                    case 1:
                        {
                            // In mode 1 the outstation name is required.
                            if(AuthProp.GetPropertyValueByName("UserOutstationName").Length == 0)
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsgEmptyUserOutstationName"));
                                xCheckOk = false;
                            }
                            
                            // The single key follows the same length and hex rules as the per-user
                            // keys in mode 0.
                            string HEX_NR = AuthProp.GetPropertyValueByName("SecAuthKey");
                            //Prüfung Check Laenge
                            if (HEX_NR.Length != KeyKeywrapLen)
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgWrongKeyLenght"));
                                xCheckOk = false;
                            }
                            //Prüfung Hexdecimalfehler
                            string hexValues = "0123456789";
                            string aHex = "ABCDEFabcdef";
                            foreach (char c in HEX_NR)
                            {
                                if (!hexValues.Contains(c) && !aHex.Contains(c))
                                {
                                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgInvalidHEXFormatAuthKey"));
                                    xCheckOk = false;
                                }
                            }

                            // In mode 1 the first user must have a name.
                            if (AuthProp.GetPropertyValueByName("User1_Name") == "")
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgDefaultUserName"));
                                xCheckOk = false;
                            }
                            

                            //Prüfung Multi Usr
                             for (int i = 1; i <= iUser; i++)
                             {
                                 // USR values must be unique, as in mode 0. Names must also be
                                 // unique, but empty names are skipped, so several users without a
                                 // name do not clash.
                                 if (list_USR.Contains(AuthProp.GetPropertyValueByName("User" + i + "_USR")))
                                    {
                                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgMultipleUser"), i.ToString());
                                        xCheckOk = false;
                                    }
                                    else
                                         list_USR.Add(AuthProp.GetPropertyValueByName("User" + i + "_USR"));

                                    if (AuthProp.GetPropertyValueByName("User"+i+"_Name") != "")
                                    {
                                        if (list_Name.Contains(AuthProp.GetPropertyValueByName("User"+i+"_Name")))
                                        {
                                            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, SecAuthTLSDlg, ClanguageModel.GetText("sMsgMultipleUserName"), i.ToString());
                                            xCheckOk = false;
                                        }
                                        else
                                            list_Name.Add(AuthProp.GetPropertyValueByName("User" + i + "_Name"));
                                }
                            }
                             break;
                        }
                }
            }
            return xCheckOk;
        }

        /// <summary>
        /// Clears every status message first, then checks only analog types. Outputs with VarType
        /// "3" or "1" fail, and inputs with VarType "3" fail.
        /// </summary>
        public bool Check_Level2Conformation()
        {
            uiStatusBox.ClearTableAll();

            bool xCheckOk = true;
            List<Basic.IBaseConfElement> AO;
            AO = Cglobal.DNP3Project.GetElementsByType(typeof(DataObject.CAnalogOutput));
            foreach (Basic.IBaseConfElement cAO in AO)
            {
                if (cAO.GetPropertyByName("AnalogOutput_VarType").Value.Value == "3") //real
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_Level2ConformAOReal"));
                    xCheckOk = false;
                }
                else if(cAO.GetPropertyByName("AnalogOutput_VarType").Value.Value == "1") //32 bit
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAO.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_Level2ConformAO32Bit"));
                    xCheckOk = false;
                }
            }

            List<Basic.IBaseConfElement> AI;
            AI = Cglobal.DNP3Project.GetElementsByType(typeof(DataObject.CAnalogInput));
            foreach (Basic.IBaseConfElement cAI in AI)
            {
                if (cAI.GetPropertyByName("AnalogInput_VarType").Value.Value == "3") //Real
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cAI.ReferenceNode, ClanguageModel.GetText("sMsg_PCheck_Level2ConformAIReal"));
                    xCheckOk = false;
                }
            }

            return xCheckOk;
        }

        /// <summary>
        /// Reports property values used as variable names more than once across the project. Names
        /// are compared without regard to case, and the first occurrence is kept while later ones
        /// are reported.
        /// </summary>
        private bool Check_Varnames(bool xCheckOk)
        {
            List<CProperty> iLocalVarNames = new List<CProperty>();
            // A project with one element or none skips the search.
            if (Cglobal.DNP3Project.Count > 1)
            {
                foreach (Basic.IBaseConfElement iElement in Cglobal.DNP3Project)
                {
                    // Only properties flagged as variable names that have a non-empty value take
                    // part.
                    List<Basic.CProperty> iVarNames = iElement.Properties.FindAll(delegate(Basic.CProperty x) { return x.Value.Varname == true && !String.IsNullOrEmpty(x.Value.Value); });
                    foreach (Basic.CProperty cProp in iVarNames)
                    {
                        // The companion property whose AutoDecRefObject names this property must
                        // exist and be "1". Otherwise the name is ignored.
                        Basic.CProperty iAutoVarName = iElement.Properties.Find(delegate(Basic.CProperty x) { return x.AutoDecRefObject == cProp.Name; });
                        if (iAutoVarName != null && iAutoVarName.Value.Value == "1")
                        {
                            // Example: one element holds "Pump1" and a later one holds "pump1",
                            // both with the companion set to "1". The second is reported on its
                            // element.
                            if (iLocalVarNames.Exists(delegate(CProperty x) { return x.Value.Value.ToLower() == cProp.Value.Value.ToLower(); }))
                            {
                                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, iElement, ClanguageModel.GetText("sMsg_PCheck_VarName"), cProp.Value.Value);
                                xCheckOk = false;
                            }
                            else
                            {
                                iLocalVarNames.Add(cProp);
                            }
                        }
                    }
                }

            }
            return xCheckOk;
        }
    }
}
