/*
 * A serial DNP3 server node in the configuration tree. Its constructor loads the property set for
 * its type and hooks change handlers. It also ties flagged properties to the project root's
 * AutoDeclareAll value. Generate_Declaration writes one structured-text declaration of an
 * fbDNP3_OutSt_SerialLink instance from the link addresses, timings, optional modem settings and
 * COM settings. Generate_ProgrammCode writes the cyclic calls that drive the app link and then
 * this serial link. Both methods build their names from Index, so they must run with the same
 * value to refer to the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using DNP3Konfigurator.Data.DNP3.Basic;
using System.ComponentModel;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.GUI.Help;
using DNP3Konfigurator.GUI;

namespace DNP3Konfigurator.Data.DNP3
{
    class CServerSerial : CTreeBase, ICodeInterface
    {
        #region Properties
        /// <summary>
        /// Suffix of the fbDNP3_sSerLink_ instance name and slot in gafbDNP3_AppLink; the
        /// declaration and the program code both read it.
        /// </summary>
        public int Index { get; set; }
        #endregion Properties

        public CServerSerial()
        {
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;
            ImageIndex = (int)eImageIndex.ServerSerial;
            
            Cglobal.RegisterEvents(Properties, this);
            PropertyChangedEvent += Event_PropertyChangedEvent;

            // The project root is the element whose IDParent is Guid.Empty; with no root, no
            // AutoDeclare link is made.
            IBaseConfElement cProject = Cglobal.DNP3Project.FirstOrDefault(x => x.IDParent == Guid.Empty);
            if (cProject != null)
            {
                CProperty cPropAutoDeclare = cProject.GetPropertyByName("AutoDeclareAll");
                if (cPropAutoDeclare != null)
                {

                    cPropAutoDeclare.PropertyChangedEvent += Event_AutoDeclareChanged;
                }
                // Called once directly so flagged properties take the current AutoDeclareAll value
                // at construction, not only after its next change.
                Event_AutoDeclareChanged(null, null, cPropAutoDeclare);
            }

        }

        /// <summary>
        /// Dialogs open only when a sender is given, so changes raised without a sender show no UI.
        /// </summary>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "Unsolicited_Help" && sender != null)
            {
                FormHelp_Unsolicited cFormHelp = new FormHelp_Unsolicited();
                cFormHelp.ShowDialog();
                return;
            }
            // A button-type property opens a dialog with every property whose Position.Frame
            // equals the button's Name, titled by the button's description text.
            if (cRaiseProperty.ComponentType == typeof(Button) && sender != null)
            {
                FormAdditionalParameter cFormDlg = new FormAdditionalParameter();
                cFormDlg.ShowDialog(Properties.FindAll(x => x.Position.Frame == cRaiseProperty.Name), cRaiseProperty.Description.Text);
            }
        }

        /// <summary>
        /// Copies the raising property's value into each property whose Value.AutoDeclare is set;
        /// sender and e are not read.
        /// </summary>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty> lstAutoDeclarations = Properties.FindAll(x => x.Value.AutoDeclare);

            foreach (CProperty cProp in lstAutoDeclarations)
            {
                cProp.Value.Value = cRaiseProperty.Value.Value;
            }
        }

        /// <summary>
        /// Writes one declaration spread over several lines: the first line opens tyLinkPara and
        /// ends with a comma, the modem block may follow, and the fbCom line closes the outer
        /// initializer with "));". Both link addresses are turned into hex text and prefixed with
        /// 16#.
        /// </summary>
        public void Generate_Declaration(StreamWriter swCodeWriter)
        {
            String sDestinationAdr = Cglobal.GetHexString(GetPropertyValueByName("DestinationAdr"));
            String sSourceAdr = Cglobal.GetHexString(GetPropertyValueByName("SourceAdr"));
            String sComPort = GetPropertyValueByName("ComPort");
            // Baudrate holds an index into ENUM_BAUDRATE; Convert.ToInt32 throws if the stored
            // value is not a number.
            String sBaudrate = "BAUD_" + CpropertyModel.GetEnumNameByIx("ENUM_BAUDRATE", Convert.ToInt32(GetPropertyValueByName("Baudrate")));
  

                swCodeWriter.WriteLine("\tfbDNP3_sSerLink_" + Index.ToString() +
                                      "                 : fbDNP3_OutSt_SerialLink := (tyLinkPara := (wMaLinkAdr := 16#" + sDestinationAdr + ", wSlLinkAdr := 16#" + sSourceAdr + "), " +
                                      "tLinkTest := " + GetPropertyValueByName("LinkTestRequest") +
                                      ", tAckLink :=  " + GetPropertyValueByName("LinkTestTimeout") + ",");
                // The tyExtPara block is written only when ModemDialUsing is "1"; otherwise the
                // fbCom line directly follows the first line.
                if (GetPropertyValueByName("ModemDialUsing") == "1")
                {
                    String sTabArray = "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t";
                    // WakeUpCallByMaster "1" gives TRUE, any other value FALSE, through
                    // bool.ToString().ToUpper().
                    swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttyExtPara := (xModemUsed := TRUE, xWakeUpCall := " + (GetPropertyValueByName("WakeUpCallByMaster") == "1").ToString().ToUpper() + ", iCallReason := " + GetPropertyValueByName("SelectOption") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttRedialTime := " + GetPropertyValueByName("Redialing") + ", tInitCycleTime := " + GetPropertyValueByName("Modem_ParaCycInit") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tsRecall := '" + GetPropertyValueByName("RecallRecognition") + "', sConnect := '" + GetPropertyValueByName("ConnectRecognition") + "', sDisconnect := '" + GetPropertyValueByName("DisconnectRecognition") + "',");
                    swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tsBlacklist := '" + GetPropertyValueByName("BlacklistRecognition") + "', sReactBlacklist := '" + GetPropertyValueByName("ReactionBlacklist") + "',");
                    swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\taPhoneNumber := '" + GetPropertyValueByName("PhoneNmbr1") + "', '" + GetPropertyValueByName("PhoneNmbr2") + "', '" + GetPropertyValueByName("PhoneNmbr3") + "', '" + GetPropertyValueByName("PhoneNmbr4") + "',");
                    // Only the first of the eight entries carries the "atyModemInit := " label;
                    // entries two to eight are aligned with sTabArray.
                    swCodeWriter.WriteLine(CreateLine_ModemParameter("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tatyModemInit := ", "ModemInitString1", "ModemRequest_Reaction_STRING1", "ModemRequest_Reaction_TIME1", "ModemRequest_Dispatch_Cycle1", "ModemRequest_Dispatch_Dial1", "ModemRequest_Dispatch_Start1", "ModemRequest_ReactionType1") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString2", "ModemRequest_Reaction_STRING2", "ModemRequest_Reaction_TIME2", "ModemRequest_Dispatch_Cycle2", "ModemRequest_Dispatch_Dial2", "ModemRequest_Dispatch_Start2", "ModemRequest_ReactionType2") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString3", "ModemRequest_Reaction_STRING3", "ModemRequest_Reaction_TIME3", "ModemRequest_Dispatch_Cycle3", "ModemRequest_Dispatch_Dial3", "ModemRequest_Dispatch_Start3", "ModemRequest_ReactionType3") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString4", "ModemRequest_Reaction_STRING4", "ModemRequest_Reaction_TIME4", "ModemRequest_Dispatch_Cycle4", "ModemRequest_Dispatch_Dial4", "ModemRequest_Dispatch_Start4", "ModemRequest_ReactionType4") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString5", "ModemRequest_Reaction_STRING5", "ModemRequest_Reaction_TIME5", "ModemRequest_Dispatch_Cycle5", "ModemRequest_Dispatch_Dial5", "ModemRequest_Dispatch_Start5", "ModemRequest_ReactionType5") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString6", "ModemRequest_Reaction_STRING6", "ModemRequest_Reaction_TIME6", "ModemRequest_Dispatch_Cycle6", "ModemRequest_Dispatch_Dial6", "ModemRequest_Dispatch_Start6", "ModemRequest_ReactionType6") + ",");
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString7", "ModemRequest_Reaction_STRING7", "ModemRequest_Reaction_TIME7", "ModemRequest_Dispatch_Cycle7", "ModemRequest_Dispatch_Dial7", "ModemRequest_Dispatch_Start7", "ModemRequest_ReactionType7") + ",");
                    // The eighth entry ends with ")," to close tyExtPara before fbCom.
                    swCodeWriter.WriteLine(CreateLine_ModemParameter(sTabArray, "ModemInitString8", "ModemRequest_Reaction_STRING8", "ModemRequest_Reaction_TIME8", "ModemRequest_Dispatch_Cycle8", "ModemRequest_Dispatch_Dial8", "ModemRequest_Dispatch_Start8", "ModemRequest_ReactionType8") + "),");
                }
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tfbCom := (COMPORT := " + sComPort + ", BAUDRATE := " + sBaudrate + ", FLOW_CONTROL := " + Cglobal.GetDNP3EnumComType(GetPropertyValueByName("ComType")) + "));");
            

            
           
        }
        /// <summary>
        /// Builds one modem entry: send and response strings quoted, wait time raw, and wOpt as a
        /// 2# binary literal made by joining four values in the order Dispatch_Cycle,
        /// Dispatch_Dial, Dispatch_Start, ReactionType. For example Cycle "1", Dial "0", Start "0",
        /// ReactionType "1" give wOpt := 2#1001.
        /// </summary>
        private String CreateLine_ModemParameter(String sTab, String sInitString, String sModemInitReactionStr, String sModemInitReactionTm, String sTimeDispatch3, String sTimeDispatch2, String sTimeDispatch1, String sSelectedModem)
        {
            String sRet = sTab +"(sSend := '" + GetPropertyValueByName(sInitString) + "', ";
            sRet += "sResp := '"+GetPropertyValueByName(sModemInitReactionStr)+"', ";
            sRet += "tWait := "+GetPropertyValueByName(sModemInitReactionTm)+", ";
            sRet += "wOpt := 2#" + GetPropertyValueByName(sTimeDispatch3);
            sRet += GetPropertyValueByName(sTimeDispatch2);
            sRet += GetPropertyValueByName(sTimeDispatch1);
            sRet +=  GetPropertyValueByName(sSelectedModem) + ")";
            return sRet;

        }

        /// <summary>
        /// Writes the app link call at slot Index, then the serial link call bound to that same app
        /// link, with xLinkOk assigned to the variable named in SerialLinkOk.
        /// </summary>
        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            String sAdditionalParams = String.Empty;
            // With secure authentication on, the app link is told it runs over a serial link;
            // otherwise it is called without parameters, as for an Ethernet link.
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            {
                sAdditionalParams = "xSerialLink := TRUE";
            }
            swCodeWriter.WriteLine("gafbDNP3_AppLink["+Index.ToString()+"]" + "("+sAdditionalParams+");");
            swCodeWriter.WriteLine("fbDNP3_sSerLink_" + Index.ToString() + "(fbAppLink := gafbDNP3_AppLink[" + Index.ToString() + "] , xLinkOk => "+GetPropertyValueByName("SerialLinkOk")+");");
            // An empty line separates this server's calls from the output written after it.
            swCodeWriter.WriteLine(String.Empty);
        }
    }
}
