/*
 * Represents a server node in the configurator tree whose settings become a Structured Text
 * program built around an IEC870_101ClientConnection block. The named constructor loads the node's
 * properties from the global property model, labels the node with its ASDU and link addresses, and
 * hooks change events so edits keep that label and the address bytes in step. Event_ASDU_Changed
 * lets a user enter a whole address as '#' plus a decimal number and splits it into low and high
 * bytes, then calls SetNameWithASDU, which rebuilds the label through GetNumString and
 * CheckHexValue. GenerateCode writes the program's declarations, cyclic body, InitAction and, for
 * one modem type, AlarmCallAction, asking each child CObjectServer node to emit its own parts at
 * fixed points.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.IEC60870
{
    class CServer101 : CTreeBase
    {
        private const string C_TAB = "	";
        private const string C_CR = "\n";

        /// <summary>
        /// Holds the name of the program GenerateCode last wrote,
        /// IEC60870_ServerPRG_&lt;nNr&gt;_101; it stays empty until GenerateCode runs.
        /// </summary>
        public string _sElreViaName = "";

        /// <summary>
        /// Sets only the display text and node name; unlike the named constructor it loads no
        /// properties and hooks no events here.
        /// </summary>
        public CServer101()
        {
            Text = "Server101";
            sNodeName = "Server101";
        }

        public CServer101(string sName)
        {
            // Properties must be loaded first: every later step, including SetNameWithASDU, looks
            // values up in this list by their XML name.
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            // Gives the node its address label from the loaded values before any change event is
            // wired.
            SetNameWithASDU();
            sNodeName = sName;
            ImageIndex = 1;

            // Each lookup is guarded, so a property the model does not supply is simply left
            // unwired. Link-length changes go to the base handler, and CheckPropertyForInvisible
            // runs once with the loaded value.
            CProperty cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrLinkLen");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
               CheckPropertyForInvisible(cTempP);
            }

            // ASDU-length changes also rebuild the label, because SetNameWithASDU shows one or two
            // address bytes depending on this length.
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrASDULen");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
               CheckPropertyForInvisible(cTempP);
            }

            // Link-length changes also refresh the label, since SetNameWithASDU leaves out the
            // L(...) part unless the length is 1 or 2.
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrLinkLen");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
               CheckPropertyForInvisible(cTempP);
            }

            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrHrkLen");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
               CheckPropertyForInvisible(cTempP);
            }

            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "FlowControl");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
               CheckPropertyForInvisible(cTempP);
            }

            // Both bytes of each address pair are wired to Event_ASDU_Changed, so editing any of
            // them refreshes the label; only the first byte of each pair is checked there for the
            // '#' entry form.
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr1");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
            }

            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
            }

            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr1");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
            }

            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr2");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
            }
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "Symetry");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
               CheckPropertyForInvisible(cTempP);
            }
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "SelectBeforeExecute");
            if (null != cTempP)
            {
                cTempP.PropertyChangedEvent += Event_PropertyChanged;
               CheckPropertyForInvisible(cTempP);
            }
        }

        #region Event_Machnismus
        /// <summary>
        /// Runs after an address or length property changes. A value in ASDUAdr1 or LinkAdr1 that
        /// starts with '#' is read as one decimal number for the whole address and split into the
        /// two byte properties; any other change only refreshes the label. The first character is
        /// indexed directly, so a changed ASDUAdr1 or LinkAdr1 value must be non-empty when this
        /// runs.
        /// </summary>
        private void Event_ASDU_Changed(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            int nAdrASDULen = 2, nAdrLinkLen = 2;
            UInt32 uiVal;

            if ((cRaiseProperty.gtyXMLSave.sName == "ASDUAdr1") && (cRaiseProperty.gtyValue.sValue[0] == '#'))
            {
                cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
                CProperty cTempBodProp = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
                // A hidden second byte property is taken to mean a one-byte address, so the number
                // is capped at 255 instead of 65535.
                if (!cTempBodProp.gxVisible)
                {
                    nAdrASDULen = 1;
                }
                else
                {
                    nAdrASDULen = 2;
                }
                uiVal = 0;
                try
                {
                    // Convert.ToUInt32 on a string parses decimal only, so a hex form after '#'
                    // fails; a parse failure or a negative number becomes 0xFFFF, which the length
                    // rule below may then cap to 0xFF.
                    uiVal = System.Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
                }
                catch (System.Exception ex)
                {
                    uiVal = 0xFFFF;
                }
                if ((1 == nAdrASDULen) && (uiVal > 0xFF))
                {
                    uiVal = 0xFF;
                }
                else if ((2 == nAdrASDULen) && (uiVal > 0xFFFF))
                {
                    uiVal = 0xFFFF;
                }
                // Example: '#300' with two bytes gives 300 = 0x012C, so ASDUAdr2 becomes '1' and
                // ASDUAdr1 '44'; with one byte it is capped to 255, giving '255' and a high byte
                // of '0'.
                UInt32 uiByte02 = (uiVal & 0xFF00) >> 8;
                cTempBodProp.gtyValue.sValue = uiByte02.ToString();
                cRaiseProperty.gtyValue.sValue = (uiVal & 0xFF).ToString();
                ((TextBox)cRaiseProperty.gWindowsFormRef).Text = cRaiseProperty.gtyValue.sValue;
                // The second byte's text box is refreshed only for two-byte addresses; the hidden
                // one still gets its stored value set to the high byte, which is 0 after the
                // one-byte cap.
                if (nAdrASDULen >= 2)
                {
                    ((TextBox)cTempBodProp.gWindowsFormRef).Text = cTempBodProp.gtyValue.sValue;
                }
            }
            // Same handling for the link address pair, with LinkAdr2's visibility deciding between
            // one and two bytes.
            if ((cRaiseProperty.gtyXMLSave.sName == "LinkAdr1") && (cRaiseProperty.gtyValue.sValue[0] == '#'))
            {
                cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
                CProperty cTempBodProp = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr2");
                if (!cTempBodProp.gxVisible)
                {
                    nAdrLinkLen = 1;
                }
                else
                {
                    nAdrLinkLen = 2;
                }
                uiVal = 0;
                try
                {
                    uiVal = System.Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
                }
                catch (System.Exception ex)
                {
                    uiVal = 0xFFFF;
                }
                if ((1 == nAdrLinkLen) && (uiVal > 0xFF))
                {
                    uiVal = 0xFF;
                }
                else if ((2 == nAdrLinkLen) && (uiVal > 0xFFFF))
                {
                    uiVal = 0xFFFF;
                }
                UInt32 uiByte02 = (uiVal & 0xFF00) >> 8;
                cTempBodProp.gtyValue.sValue = uiByte02.ToString();
                cRaiseProperty.gtyValue.sValue = (uiVal & 0xFF).ToString();
                ((TextBox)cRaiseProperty.gWindowsFormRef).Text = cRaiseProperty.gtyValue.sValue;
                if (nAdrLinkLen >= 2)
                {
                    ((TextBox)cTempBodProp.gWindowsFormRef).Text = cTempBodProp.gtyValue.sValue;
                }
            }
            // The label is rebuilt on every call, whether or not a '#' value was split.
            SetNameWithASDU();
        }

        /// <summary>
        /// Rebuilds the node text as 'Server101 A(hi.lo = n) L(hi.lo = n)' from the address bytes.
        /// Byte values may be decimal or in '16#' hex form, since each passes through CheckHexValue
        /// before Convert.ToByte. Example: ASDUAdr1 '16#2C', ASDUAdr2 '1', length 2 gives
        /// 'A(001.044 = 300)'.
        /// </summary>
        private void SetNameWithASDU()
        {
            UInt16 nValueASDUAdr;
            UInt16 nValueLinkAdr;
            byte[] ArrValueASDUAdr = new Byte[2] { 0, 0 };
            byte[] ArrValueLinkAdr = new Byte[2] { 0, 0 };
            nValueASDUAdr = 0;
            nValueLinkAdr = 0;
            // Without the length properties the ASDU is treated as two bytes and the link part is
            // left out entirely.
            string _sAdrASDULen = "2";
            string _sAdrLinkLen = "0";

            CProperty cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrASDULen");
            if (null != cTempP)
            {
                _sAdrASDULen = cTempP.gtyValue.sValue;
            }
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "AdrLinkLen");
            if (null != cTempP)
            {
                _sAdrLinkLen = cTempP.gtyValue.sValue;
            }
            CProperty cTempBodProp = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr1");
            if (null != cTempBodProp)
            {
                ArrValueASDUAdr[0] = System.Convert.ToByte(CheckHexValue(cTempBodProp.gtyValue.sValue));
            }
            CProperty cTempBodProp1 = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
            if (null != cTempBodProp1)
            {
                ArrValueASDUAdr[1] = System.Convert.ToByte(CheckHexValue(cTempBodProp1.gtyValue.sValue));
                // For one-byte ASDU addresses the high byte is zeroed, so the combined number
                // equals the low byte alone.
                if (_sAdrASDULen == "1")
                {
                    ArrValueASDUAdr[1] = 0;
                }
            }

            CProperty cTempBodProp2 = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr1");
            if (null != cTempBodProp2)
            {
                ArrValueLinkAdr[0] = System.Convert.ToByte(CheckHexValue(cTempBodProp2.gtyValue.sValue));
            }
            CProperty cTempBodProp3 = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr2");
            if (null != cTempBodProp3)
            {
                ArrValueLinkAdr[1] = System.Convert.ToByte(CheckHexValue(cTempBodProp3.gtyValue.sValue));
                if (_sAdrLinkLen == "1")
                {
                    ArrValueLinkAdr[1] = 0;
                }
            }

            // BitConverter follows the machine's byte order; on little-endian hardware element 0
            // is the low byte, matching the lo/hi layout of the byte properties.
            nValueASDUAdr = System.BitConverter.ToUInt16(ArrValueASDUAdr, 0);
            nValueLinkAdr = System.BitConverter.ToUInt16(ArrValueLinkAdr, 0);
            if (_sAdrASDULen == "1")
            {
                // The one-byte form shows a single padded byte, e.g. 'A(007 = 7)'.
                Text = "Server101 " + "A(" + GetNumString(ArrValueASDUAdr[0].ToString()) + " = " + nValueASDUAdr.ToString() + ")";
            }
            else
            {
                Text = "Server101 " + "A(" + GetNumString(ArrValueASDUAdr[1].ToString()) + "." + GetNumString(ArrValueASDUAdr[0].ToString()) + " = " + nValueASDUAdr.ToString() + ")";
            }

            // A link length other than '1' or '2', such as the default '0', adds no L(...) part.
            if (_sAdrLinkLen == "1")
            {
                Text += " L(" + GetNumString(ArrValueLinkAdr[0].ToString()) + " = " + nValueLinkAdr.ToString() + ")";
            }
            else if (_sAdrLinkLen == "2")
            {
                Text += " L(" + GetNumString(ArrValueLinkAdr[1].ToString()) + "." + GetNumString(ArrValueLinkAdr[0].ToString()) + " = " + nValueLinkAdr.ToString() + ")";
            }
        }

        /// <summary>
        /// Zero-pads a number to three characters for the label, e.g. '5' becomes '005' and '44'
        /// becomes '044'; longer strings pass unchanged. A '16#' hex input is first turned into
        /// decimal.
        /// </summary>
        private string GetNumString(string sVal)
        {
            string sBuffer = "";

            sVal = CheckHexValue(sVal);

            if (1 == sVal.Length)
            {
                sBuffer = "00" + sVal;
            }
            else if (2 == sVal.Length)
            {
                sBuffer = "0" + sVal;
            }
            else
            {
                sBuffer = sVal;
            }
            return sBuffer;
        }

        /// <summary>
        /// Turns a '16#'-prefixed hex literal into its decimal string, e.g. '16#1F' gives '31'. Any
        /// other string, including a bare '16#', is returned as is without checking that it is a
        /// number. A bad hex digit, too many hex digits or a null input makes the result '0'.
        /// </summary>
        private string CheckHexValue(string sValue)
        {
            string sVal;
            try
            {
                if ((sValue.Length > 3) && (sValue.Substring(0, 3) == "16#"))
                {
                    sValue = sValue.Substring(3, sValue.Length - 3);
                    sValue = System.Convert.ToInt64(sValue, 16).ToString();
                }
                sVal = sValue;
            }
            catch (Exception ex)
            {
                sVal = sValue = "0";
            }
            return sVal;
        }

        #endregion

        #region GenerateCode
        /// <summary>
        /// Writes one complete program named IEC60870_ServerPRG_&lt;nNr&gt;_101: input declarations
        /// with an initialised ClientConnection block, local and optional retain variables, a
        /// cyclic body, InitAction and, for modem type 2, AlarmCallAction.
        /// CheckPropertiesForGenerateVars runs before any property is read. Every child node must
        /// be a CObjectServer, since each foreach casts it, and children are asked to write their
        /// own lines at each stage.
        /// </summary>
        public void GenerateCode(System.IO.StreamWriter swCodeWriter, int nNr)
        {
            CheckPropertiesForGenerateVars();

            int nCount = 1;

            // These two property values are written verbatim into the ClientConnection call, as
            // the expression for xActiveClose and as the variable receiving xLinkOk.
            string sBuf = GetPropertyValueByName("LinkOk");
            string sBuf2 = GetPropertyValueByName("CloseConS101");

            _sElreViaName = "IEC60870_ServerPRG_" + nNr.ToString() + "_101";

            int modempTyp = 0;
            string COTString = string.Empty;
            CConfiguration cConfig;
            // The owning configuration is looked up by type name on the parent, then the
            // grandparent; if neither matches, a freshly constructed CConfiguration supplies the
            // retain flag and the archive COT instead.
            if (this.Parent.GetType().Name == "CConfiguration")
            {
                cConfig = (CConfiguration)this.Parent;
            }
            else if (this.Parent.Parent.GetType().Name == "CConfiguration")
            {
                cConfig = (CConfiguration)this.Parent.Parent;
            }
            else
            {
                cConfig = new CConfiguration();
            }

            CProperty useRetainParaFromTree = cConfig.Properties.Find(x => x.gtyXMLSave.sName == "UseRetainPara");
            // The configuration's archive COT value becomes tyDefaultCOT.byARV at the start of the
            // SendBuffer initialiser.
            COTString = "tyDefaultCOT := (byARV := " + cConfig.GetPropertyValueByName("SignalPreprocessArchive_COT") + "), ";

            CProperty cTempP = Properties.Find(x => x.gtyXMLSave.sName == "FlowControl");
            // FlowControl IDs 5 and 6 select modem types 1 and 2; every other ID gives 0. Only
            // type 2 adds the xLinkOk_ input, the alarm-call variables and AlarmCallAction.
            modempTyp = System.Convert.ToInt32(cTempP.gtyValue.sValue);
            if (modempTyp == 5)
            {
                modempTyp = 1;
            }
            else if (modempTyp == 6)
            {
                modempTyp = 2;
            }
            else
            {
                modempTyp = 0;
            }

            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");

            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM IEC60870_ServerPRG_" + nNr.ToString() + "_101");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("	dwGroupTrigger          : DWORD;");
            swCodeWriter.WriteLine("	(* ClientConnection function-block(s) for data exchange with Telecontrol system *)");

            // For two-byte addresses the combined word is low + high * 256, e.g. LinkAdr1 '44' and
            // LinkAdr2 '1' give 300; otherwise the first byte's raw value is used as is for
            // wLinkAdr or wAsduAdr.
            string sLinkAdr1 = GetPropertyValueByName("LinkAdr1");
            string sASDUAdr1 = GetPropertyValueByName("ASDUAdr1");
            if (GetPropertyValueByName("AdrLinkLen") == "2")
            {
                int nVal = (System.Convert.ToInt16(CheckHexValue(GetPropertyValueByName("LinkAdr1")))) + ((System.Convert.ToInt16(CheckHexValue(GetPropertyValueByName("LinkAdr2")))) * 0x0100);
                sLinkAdr1 = nVal.ToString();
            }
            if (GetPropertyValueByName("AdrASDULen") == "2")
            {
                int nVal = (System.Convert.ToInt16(CheckHexValue(GetPropertyValueByName("ASDUAdr1")))) + ((System.Convert.ToInt16(CheckHexValue(GetPropertyValueByName("ASDUAdr2")))) * 0x0100);
                sASDUAdr1 = nVal.ToString();
            }

            // The ClientConnection initialiser spans several lines and its parentheses close only
            // on the FLOW_CONTROL line; the byte fields below take the raw property strings, so a
            // '16#' value is emitted in that form.
            swCodeWriter.WriteLine("\tClientConnection\t\t: IEC870_101ClientConnection := (SendBuffer := (" + COTString + "byMaxTlgLen := " + GetPropertyValueByName("MaxMsgLen") + ", tonInhibitTime := (PT := " + GetPropertyValueByName("TransmitDelay") + "),");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tx101SendHistDataAsClass1 := " + GetPropertyValueByName("Class1Data").ToUpper() + ", byInfoObjAdrLen := " + GetPropertyValueByName("CountInfoObj") + "),");
            // SelectBeforeExecute '1' becomes TRUE and any other value FALSE; the counter mode ID
            // is translated by CGlobal.GetCounterModeByID.
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttySrvPar := (byCntMode := " + CGlobal.GetCounterModeByID(GetPropertyValueByName("CounterMode")) + ", xSelBefExe := " + ((GetPropertyValueByName("SelectBeforeExecute") == "1") ? "TRUE," : "FALSE,") + " tSelBefExeTout := " + GetPropertyValueByName("ExeuteTimeout") + "),");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tLinkFB := (xSymmetrisch := " + ((GetPropertyValueByName("Symetry") == "1") ? "TRUE" : "FALSE") + ", byLinkFeldLen := " + GetPropertyValueByName("AdrLinkLen") + ", byLinkByte01 := " + GetPropertyValueByName("LinkAdr1") + ", byLinkByte02 := " + GetPropertyValueByName("LinkAdr2") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tbyASDUFeldLen := " + GetPropertyValueByName("AdrASDULen") + ", byASDUByte01 := " + GetPropertyValueByName("ASDUAdr1") + ", byASDUByte02 := " + GetPropertyValueByName("ASDUAdr2") + ",");
            // xHerkAdrEnable is TRUE only when AdrHrkLen is exactly '1'.
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\txHerkAdrEnable := " + ((GetPropertyValueByName("AdrHrkLen").ToLower() == "1") ? "TRUE" : "FALSE") + ", byHerkAdr := " + GetPropertyValueByName("HrkAdr") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttResponseWaitTime := " + GetPropertyValueByName("101ResponseTime") + ", tLinkTestTime := " + GetPropertyValueByName("Link101TestTime") + ", nE5_ACK_Mode := " + GetPropertyValueByName("CharE5") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tCommunicationFB := (byModemTyp := " + modempTyp + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttRTS_GapTime := " + GetPropertyValueByName("ModemTimeBreak") + ", tCTS_PreTime := " + GetPropertyValueByName("ModemTimePreTime") + ", tCTS_PostTime := " + GetPropertyValueByName("ModemTimePostTime") + ",");
            // The four call numbers and the init string are written as quoted string literals.
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\taCallFoneNo := '" + GetPropertyValueByName("ModemCallNum1") + "', '" + GetPropertyValueByName("ModemCallNum2") + "', '" + GetPropertyValueByName("ModemCallNum3") + "', '" + GetPropertyValueByName("ModemCallNum4") + "',");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tsModemInitString := '" + GetPropertyValueByName("ModemInitString") + "',");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\twLinkAdr := " + sLinkAdr1 + ", wAsduAdr := " + sASDUAdr1 + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tComFb := (COMPORT := " + GetPropertyValueByName("ComPort") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tBAUDRATE := BAUD_" + CGlobal.GetBaudrateByID(GetPropertyValueByName("Baudrate")) + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tFLOW_CONTROL := " + CGlobal.GetFlowControlByID(GetPropertyValueByName("FlowControl")) + "))));");
            if (modempTyp == 2)
            {
                swCodeWriter.WriteLine("\txLinkOk_\t\t\t\t: BOOL; "); 
            }
            swCodeWriter.WriteLine("	(* Information-object function-block's *)");
            // Each child writes its declaration with a running number starting at 1; the
            // pre-process pass below restarts at 1, so the same child gets the same number in both
            // passes.
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_Declaration(swCodeWriter, nCount);
                nCount++;
            }

            swCodeWriter.WriteLine(string.Empty);
            nCount = 1;
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_Declaration_PreProcess(swCodeWriter, nCount++);
            }
            swCodeWriter.WriteLine(string.Empty);
            // For modem type 2 the alarm-call variables are written inside VAR_INPUT, ahead of its
            // END_VAR, with each child adding its own alarm-call declarations after xAlarmCall.
            if (modempTyp == 2)
            {
                swCodeWriter.WriteLine("	");
                swCodeWriter.WriteLine("	(* Var's to control the Alarm Call-Event *)");
                swCodeWriter.WriteLine("\txAlarmCall\t\t\t\t: BOOL := TRUE; (* Call the Main-Station, after Restart *)");
                foreach (CObjectServer cTempInfObj in Nodes)
                {
                    cTempInfObj.GenerateCode_Declaration_AlarmCall(swCodeWriter);
                }
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\txInitDone\t\t\t\t: BOOL; (* Var's to control the software initalisation after system startup *)");
            swCodeWriter.WriteLine("\tInitFB\t\t\t\t\t: IEC870_InitInfObj;");
            swCodeWriter.WriteLine("\tIEC870InfObj\t\t\t: IEC870_InfObjListe; (* List with all Info-Objecte FB's as input for the ClientConnection function-block *)");
            // dwSemHandle keeps 16#FFFFFFFF unless InitAction replaces it, which happens only when
            // CGlobal.eCurrentTarget is non-zero.
            swCodeWriter.WriteLine("\tdwSemHandle\t\t\t\t: DWORD := 16#FFFFFFFF; (* Handle of the semaphore *)");
            swCodeWriter.WriteLine("	dwGroupTrigger_         : DWORD;");
            swCodeWriter.WriteLine("	dwGroupToSend           : DWORD;");
            swCodeWriter.WriteLine("END_VAR");
            // A RETAIN block is written when either the configuration's UseRetainPara or this
            // node's ControlObjectsRetain is 'true' in any letter case, and both flags are passed
            // separately to each child.
            if ((useRetainParaFromTree.gtyValue.sValue.ToLower() == "true") || (GetPropertyValueByName("ControlObjectsRetain").ToLower() == "true"))
            {
                swCodeWriter.WriteLine("VAR RETAIN");
                foreach (CObjectServer cTempInfObj in Nodes)
                {
                    cTempInfObj.GenerateCode_RetainDeclaration(swCodeWriter, (useRetainParaFromTree.gtyValue.sValue.ToLower() == "true"), (GetPropertyValueByName("ControlObjectsRetain").ToLower() == "true"));
                }
                swCodeWriter.WriteLine("END_VAR");
            }
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            // The generated body does nothing until gxIEC870_Enable is set, then runs InitAction
            // exactly once before the first ClientConnection call.
            swCodeWriter.WriteLine("IF NOT(xInitDone) THEN");
            swCodeWriter.WriteLine("	IF NOT(gxIEC870_Enable) THEN");
            swCodeWriter.WriteLine("		RETURN;");
            swCodeWriter.WriteLine("	END_IF");
            swCodeWriter.WriteLine("	InitAction(); (* call the InitAction of this POU once after system startup *)");
            swCodeWriter.WriteLine("	xInitDone := TRUE;");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* call ClientConnection function-block(s) for data exchange with Telecontrol system *)");
            swCodeWriter.WriteLine("ClientConnection(IEC870InfObj := IEC870InfObj, xActiveClose := " + sBuf2 + ", xLinkOk => " + sBuf + ");");
            swCodeWriter.WriteLine("");
            // Rising-edge detection per bit: a group is sent only in the cycle its trigger bit
            // goes from 0 to 1. Example: previous 2#0101 and now 2#0110 give XOR 2#0011, and AND
            // with 2#0110 gives 2#0010.
            swCodeWriter.WriteLine("dwGroupToSend := (dwGroupTrigger XOR dwGroupTrigger_) AND dwGroupTrigger;");
            swCodeWriter.WriteLine("dwGroupTrigger_ := dwGroupTrigger;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* call every FB instanz for all used Inf.Object function-blocks *)");
            // Children's cyclic code follows the edge calculation, so dwGroupToSend already holds
            // this cycle's new groups when their code runs.
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_PrgCode(swCodeWriter, (useRetainParaFromTree.gtyValue.sValue.ToLower() == "true"), (GetPropertyValueByName("ControlObjectsRetain").ToLower() == "true"));
            }
            if (modempTyp == 2)
            {
                swCodeWriter.WriteLine("(* call the Alarm-Call Action of this POU to control the Dial-Modem *)");
                swCodeWriter.WriteLine("AlarmCallAction();");
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("END_PROGRAM");

            swCodeWriter.WriteLine("ACTION\tInitAction:");
            swCodeWriter.WriteLine("(* fist of all init the Overall exchange data-struct *)");
            // The exchange list is initialised and the semaphore created before InitFB gets its
            // pointers, and InitTlgBuffer runs before children add their info-object pointers.
            swCodeWriter.WriteLine("gxIEC870IniReturn := INI(IEC870InfObj, TRUE);");
            if (CGlobal.eCurrentTarget != 0)
            {
                swCodeWriter.WriteLine("dwSemHandle := SysSemCreate(TRUE);");
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* write a part of the INPUT parameter for InitFB POU *)");
            swCodeWriter.WriteLine("InitFB.aClientTab[1] := ADR(ClientConnection.SendBuffer);");
            swCodeWriter.WriteLine("InitFB.pIEC870InfObj := ADR(IEC870InfObj);");
            swCodeWriter.WriteLine("InitFB.tySrvPar := ClientConnection.tySrvPar;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Init message buffer before using *)");
            swCodeWriter.WriteLine("InitFB.InitTlgBuffer();");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* put the Pointer to every Inf.Object function-blocks in the exchange data-struct *)");
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_InitCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");

            if (modempTyp == 2)
            {
                swCodeWriter.WriteLine("ACTION\tAlarmCallAction:");

                // The reset flag is checked before Connect, so a reset seen in a cycle prevents
                // the call in that same cycle; the capacity check below comes after Connect and so
                // can only lead to a call in a later cycle.
                swCodeWriter.WriteLine("IF (ClientConnection.LinkFB.xResetCallFlag) THEN");
                swCodeWriter.WriteLine("	xAlarmCall := FALSE;");
                swCodeWriter.WriteLine("END_IF");

                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("IF (xAlarmCall) THEN");
                swCodeWriter.WriteLine("	ClientConnection.LinkFB.CommunicationFB.Connect();");
                swCodeWriter.WriteLine("END_IF");

                swCodeWriter.WriteLine("");
                foreach (CObjectServer cTempInfObj in Nodes)
                {
                    cTempInfObj.GenerateCode_InitCode_AlarmCall(swCodeWriter);
                }

                // CallingCondition IDs 1, 2 and 3 become thresholds 50, 25 and 10 for
                // iRemainingCap; '0' writes no capacity check, and any other value is written into
                // the comparison unchanged.
                string sTempAlarmCond = GetPropertyValueByName("CallingCondition");
                if (sTempAlarmCond != "0")
                {
                    if (sTempAlarmCond == "1")
                    {
                        sTempAlarmCond = "50";
                    }
                    else if (sTempAlarmCond == "2")
                    {
                        sTempAlarmCond = "25";
                    }
                    else if (sTempAlarmCond == "3")
                    {
                        sTempAlarmCond = "10";
                    }
                    swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR (ClientConnection.iRemainingCap < " + sTempAlarmCond + ");");
                }

                swCodeWriter.WriteLine("END_ACTION");
                swCodeWriter.WriteLine("");
            }
        }
        #endregion
    }
}
