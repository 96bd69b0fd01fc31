/*
 * Turns one serial (101) client node and its CClientConnection101 children into a structured-text
 * PROGRAM written to a StreamWriter. GenerateCode reads the client's own properties for the master
 * FB initialiser and builds the aSlaveConnection array initialiser from each child's properties,
 * using SetCounterMode for the counter part. It then lets each child write its declarations,
 * cyclic code and init code in three separate passes over Nodes. The generated program stays in an
 * InitAction state machine until nInitState reaches 100 and only then calls the master FB. The
 * parent node must be a CConfiguration, whose TimeObjectsByGA flag is passed to every child's init
 * code.
 */
using System;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.IEC60870
{
    class CClient101 : CTreeBase
    {
        #region Memberdeclarations
        /// <summary>
        /// Name of the generated PROGRAM, set by each GenerateCode call from its nNr (nNr 3 gives
        /// IEC60870_ClientPRG_3_101) and empty until the first call.
        /// </summary>
        public string _sElreViaName = "";
        const string C_TAB = "\t";        
        #endregion
  
        /// <summary>
        /// Leaves Properties and the node text unset; only the named constructor loads the property
        /// model.
        /// </summary>
        public CClient101()
        {  
        }

        /// <summary>
        /// Loads this node's property list from the global property model by class name and node
        /// name, then hooks FlowControl and Symetry to Event_PropertyChanged.
        /// CheckPropertyForInvisible is also called once here, at construction, and not only after
        /// a later change. A property that is absent is simply skipped.
        /// </summary>
        public CClient101(string sName)
        {
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            this.Text = sName;
            this.sNodeName = sName;
            this.ImageIndex = 1;

            CProperty prop = Properties.Find(x => x.gtyXMLSave.sName == "FlowControl");
            if (prop != null)
            {
                prop.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(prop); 
            }


            prop = Properties.Find(x => x.gtyXMLSave.sName == "Symetry");
            if (prop != null)
            {
                prop.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(prop); 
            }

  
        }

        /// <summary>
        /// Writes the complete PROGRAM and its InitAction for this client, with nNr numbering the
        /// program name. Every child must be a CClientConnection101 and Parent must be a
        /// CConfiguration, or the casts throw InvalidCastException. Property values are inserted as
        /// raw text, so they must already be valid structured-text literals.
        /// </summary>
        public void GenerateCode(System.IO.StreamWriter swCodeWriter, int nNr)
        {
            int nCount = 1;
            // FlowControl is mapped to the byModemTyp code: 5 gives 1, 6 gives 2 and every other
            // value gives 0. A non-numeric value makes Convert.ToInt32 throw FormatException.
            // Example: FlowControl "6" gives byModemTyp := 2 and no RTS/CTS timing line.
            int nModemHWValue = Convert.ToInt32(GetPropertyValueByName("FlowControl"));

            if (nModemHWValue == 5)
                nModemHWValue = 1;
            else
                if (nModemHWValue == 6)
                    nModemHWValue = 2;
                else
                    nModemHWValue = 0;

            _sElreViaName = "IEC60870_ClientPRG_" + nNr.ToString() + "_101";
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM " + _sElreViaName);
            swCodeWriter.WriteLine("VAR_INPUT");
            // The master FB is declared in VAR_INPUT with a nested initialiser. The outer
            // initialiser, LinkFB, CommunicationFB and ComFb are each opened on these lines and
            // all closed together by the four parentheses at the end of the FLOW_CONTROL line.
            swCodeWriter.WriteLine(C_TAB + "IEC870_Master101"+C_TAB+C_TAB+": IEC870_101MasterFB := (" + C_TAB+"LinkFB := (tLinkTest := " + GetPropertyValueByName("Link101TestTime") +", nE5_ACK_Mode := " +GetPropertyValueByName("CharE5") +",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tbyLinkFeldLen := " +GetPropertyValueByName("AdrLinkLen") +",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tbyASDUFeldLen := " +GetPropertyValueByName("AdrASDULen") + ",");
            // Only an AdrHrkLen of exactly "1" enables xHerkAdrEnable, and only a Symetry of
            // exactly "1" sets xSymmetrisch.
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\txHerkAdrEnable := " +((GetPropertyValueByName("AdrHrkLen").ToLower() == "1")?"TRUE":"FALSE") +",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\txSymmetrisch := " + ((GetPropertyValueByName("Symetry") == "1") ? "TRUE" : "FALSE") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tbyInfoObjAdrLen := " + GetPropertyValueByName("CountInfoObj") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttResponseWaitTime := " + GetPropertyValueByName("101MasterResponseTimeout") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tCommunicationFB := (byModemTyp := " +nModemHWValue +",");

            // The RTS/CTS timing line is written only for modem type 1, i.e. FlowControl 5;
            // otherwise the CommunicationFB initialiser goes straight on to ComFb.
            if (nModemHWValue == 1)
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\ttRTS_GapTime := " + GetPropertyValueByName("ModemTimeBreak") + ", tCTS_PreTime := " + GetPropertyValueByName("ModemTimePreTime") + ", tCTS_PostTime := " + GetPropertyValueByName("ModemTimePostTime") + ",");

            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tComFb := (COMPORT := " + GetPropertyValueByName("ComPort") + ",");
            // Baudrate and FlowControl are stored as IDs and translated to target names by
            // CGlobal; the baud rate name is appended to the BAUD_ prefix.
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tBAUDRATE := BAUD_" + CGlobal.GetBaudrateByID(GetPropertyValueByName("Baudrate")) + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tFLOW_CONTROL := " + CGlobal.GetFlowControlByID(GetPropertyValueByName("FlowControl")) + "))));");

            // These field lengths decide which address bytes each connection entry gets below. The
            // first link byte is always written, the second only from length 2, ASDU bytes for
            // lengths 1 and 2, and byHerkAdr for an origin length of 1 or more. Example:
            // AdrLinkLen 1, AdrASDULen 2 and AdrHrkLen 0 give byLinkByte01, byASDUByte01 and
            // byASDUByte02 only.
            int nADU = Convert.ToInt32(GetPropertyValueByName("AdrASDULen"));
            int nLink = Convert.ToInt32(GetPropertyValueByName("AdrLinkLen"));
            int nHrk = Convert.ToInt32(GetPropertyValueByName("AdrHrkLen"));

            string sConn = "";
            int nCounter = 0;

            // Every connection is collected in one string and written in a single call. If there
            // are no children the array is declared without an initialiser.
            sConn = C_TAB + "aSlaveConnection" + C_TAB+C_TAB+": ARRAY[1..IEC870_MAX101_SlaveConnections] OF IEC870_101SlaveConnectionFB := " + C_TAB;

            string sCounterMode = null;
            string sSelectBeforeExe = null;
            foreach (CClientConnection101 cServerConn in Nodes)
            {
                sCounterMode = SetCounterMode(cServerConn);
                // Any SelBeExe_Client value other than "0", including an empty one, yields TRUE.
                sSelectBeforeExe = cServerConn.GetPropertyValueByName("SelBeExe_Client") == "0" ? ", xSelBeExeClient := FALSE" : ", xSelBeExeClient := TRUE";
                
                // The first entry follows the := on the header line and gets no indent. byQBit
                // comes from the client's own ConnectionLostBit, so every connection gets the same
                // value.
                sConn += (nCounter == 0 ? "" : "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t") + "(byQBit := " + GetPropertyValueByName("ConnectionLostBit");
                sConn += ", tC_CS := " + cServerConn.GetPropertyValueByName("IntervalClockSync") + sSelectBeforeExe + sCounterMode + ", TelegrammListe := (tUSQuery := " + cServerConn.GetPropertyValueByName("CallInterval");
                sConn += "," + Environment.NewLine + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" + "byLinkByte01 := " + cServerConn.GetPropertyValueByName("LinkAdr1");
                if (nLink >= 2)
                    sConn += "," + Environment.NewLine + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" + "byLinkByte02 := " + cServerConn.GetPropertyValueByName("LinkAdr2");
                if (nADU >= 1)
                    sConn += "," + Environment.NewLine + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" + "byASDUByte01 := " + cServerConn.GetPropertyValueByName("ASDUAdr1");
                if (nADU >= 2)
                    sConn += "," + Environment.NewLine + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" + "byASDUByte02 := " + cServerConn.GetPropertyValueByName("ASDUAdr2");
                if (nHrk >= 1)
                    sConn += "," + Environment.NewLine + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" + "byHerkAdr := " + cServerConn.GetPropertyValueByName("HrkAdr");
                // Each entry closes its TelegrammListe and its own parentheses; only the entry
                // whose counter equals Nodes.Count - 1 ends with a semicolon. With three children,
                // counters 0 and 1 end in a comma and counter 2 ends the array with ';'.
                sConn += "))" + ((nCounter == Nodes.Count - 1) ? ";" : ",") + Environment.NewLine;
                nCounter++;
            }
            if (nCounter == 0)
                sConn = C_TAB + "aSlaveConnection" + C_TAB + C_TAB + ": ARRAY[1..IEC870_MAX101_SlaveConnections] OF IEC870_101SlaveConnectionFB;";
            swCodeWriter.WriteLine(sConn);
            
            // Each child writes its own variable declarations while still inside VAR_INPUT,
            // numbered from 1 in Nodes order, which is the same order used for the array entries.
            foreach (CClientConnection101 cServerConn in Nodes)
            {
                cServerConn.GenerateCode_Declaration(swCodeWriter, nCount);
                nCount++;
            }

            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            // Local state of the generated program: nInitState drives InitAction, and dwSemHandle
            // holds 16#FFFFFFFF until InitAction creates the semaphore.
            swCodeWriter.WriteLine(C_TAB + "nInitState" + C_TAB+C_TAB+C_TAB + C_TAB + ": INT; (* Var's to control the software initalisation after system startup *)");
            swCodeWriter.WriteLine(C_TAB + "dwSemHandle" + C_TAB+C_TAB+C_TAB+C_TAB+ "" +": DWORD := 16#FFFFFFFF; (* Handle of the semaphore *)");
            swCodeWriter.WriteLine(C_TAB + "InitFB" + C_TAB+C_TAB+C_TAB+C_TAB+C_TAB+": IEC870_InitInfoObjClient;");        
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            // In the generated code the program returns early while nInitState is below 100, and
            // does nothing at all while gxIEC870_Enable is FALSE. Trace: cycle 1 runs state 0 and
            // creates the semaphore, cycle 2 runs state 1 with every connection's init code, cycle
            // 3 hits ELSE and sets 100, and from cycle 4 on the master FB is called.
            swCodeWriter.WriteLine("IF (nInitState < 100) THEN");
            swCodeWriter.WriteLine(C_TAB+"IF NOT(gxIEC870_Enable) THEN");
            swCodeWriter.WriteLine(C_TAB + C_TAB+"RETURN;");
            swCodeWriter.WriteLine(C_TAB + "END_IF");
            swCodeWriter.WriteLine(C_TAB + "InitAction(); (* call the InitAction of this POU once after system startup *)");
            swCodeWriter.WriteLine(C_TAB + "RETURN;");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Call Client FB *)");
            swCodeWriter.WriteLine("IEC870_Master101(aSlaveConnection := aSlaveConnection);");
            swCodeWriter.WriteLine("");
            // Numbering restarts at 1 so each connection's cyclic code uses the same index as its
            // declarations.
            nCount = 1;
            foreach (CClientConnection101 cServerConn in Nodes)
            {
                cServerConn.GenerateCode_PrgCode(swCodeWriter, nCount);
                nCount++;
            }    

            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("ACTION"+C_TAB+"InitAction:");
            swCodeWriter.WriteLine("(* fist of all init the Overall exchange data-struct *)");
            swCodeWriter.WriteLine("CASE (nInitState) OF");
            swCodeWriter.WriteLine("	0:");
            swCodeWriter.WriteLine(C_TAB + C_TAB+"dwSemHandle := SysSemCreate(TRUE);");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "nInitState := nInitState + 1;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("	1:");
            nCount = 1;

            // TimeObjectsByGA is read from the parent configuration, and only the value "1" counts
            // as true; the flag goes unchanged to every connection's init code.
            CConfiguration cConfig = (CConfiguration)this.Parent;

            CProperty cPropTimeG = cConfig.Properties.Find(x => x.gtyXMLSave.sName == "TimeObjectsByGA");
            bool xTimeTruncationByGA = (cPropTimeG.gtyValue.sValue == "1");

            foreach (CClientConnection101 cServerConn in Nodes)
            {               
                cServerConn.GenerateCode_InitCode(swCodeWriter, nCount, xTimeTruncationByGA);
                nCount++;
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine(C_TAB + C_TAB+ "nInitState := nInitState + 1;");
            swCodeWriter.WriteLine("	ELSE");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "nInitState := 100;");
            swCodeWriter.WriteLine("END_CASE");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Builds the counter part of one connection's initialiser from CounterQueryMode. Mode 0
        /// forces tC_CI to t#0ms and byCI_Mode 0, mode 1 uses IntervalCntCheck with byCI_Mode 0,
        /// mode 2 writes tC_CI without byCI_Mode, and mode 3 adds CounterCI_Mode. Any other value
        /// returns null, which string concatenation treats as empty, so the entry then has no
        /// counter settings. Example: mode "1" with IntervalCntCheck "t#10s" gives ", byCntMode :=
        /// C870_COUNT_MODE_B, tC_CI := t#10s, byCI_Mode := 0 ".
        /// </summary>
        private string SetCounterMode(CClientConnection101 cServerConn)
        {
            string sConn = null;
            string sCounterMode = cServerConn.GetPropertyValueByName("CounterQueryMode");
            string sIntervalCntCheck = cServerConn.GetPropertyValueByName("IntervalCntCheck");
            string sCI_Mode = cServerConn.GetPropertyValueByName("CounterCI_Mode");

            if (sCounterMode == "0")
                sConn = ", byCntMode := C870_COUNT_MODE_A, tC_CI := t#0ms, byCI_Mode := 0 ";
            else
                if (sCounterMode == "1")
                    sConn = ", byCntMode := C870_COUNT_MODE_B, tC_CI := " + sIntervalCntCheck + ", byCI_Mode := 0 ";
                else
                    if (sCounterMode == "2")
                        sConn = ", byCntMode := C870_COUNT_MODE_C, tC_CI := " + sIntervalCntCheck + "";
                    else
                        if (sCounterMode == "3")
                            sConn = ", byCntMode := C870_COUNT_MODE_D, tC_CI := " + sIntervalCntCheck + ", byCI_Mode := " + sCI_Mode + "";

            return sConn;
        }
    }
}
