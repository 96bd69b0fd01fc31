/*
 * Represents one IEC 60870-5-104 server in the configuration tree and writes its controller
 * program as Structured Text. The named constructor loads the properties, wires change handlers
 * for properties that show, hide or disable others, and keeps the node text in step with the two
 * ASDU address bytes. GenerateCode reads those properties and writes a PROGRAM with client
 * connections, information objects and an InitAction, letting each CObjectServer child emit its
 * own parts in child order. When the communication and information-object tasks differ, the server
 * call moves into a second program, and ExitAction reaches the server through the first program's
 * instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.IEC60870
{
    /// <summary>
    /// Tree node for a network server (IEC 60870-5-104) with up to four clients. Its child nodes must all
    /// be CObjectServer. When TaskComm differs from TaskInfoObj, the communication runs in an own
    /// program (ComTask) in the task TaskComm.
    /// </summary>
    class CServer104 : CTreeBase
    {
        private const string C_TAB = "\t";

        /// <summary>
        /// Set by GenerateCode from its number; it stays empty until GenerateCode has run once.
        /// </summary>
        public string _sElreViaName = "";
        /// <summary>
        /// Set together with _sElreViaName even when no separate communication program is written.
        /// </summary>
        public string _sElreViaComTaskName = "";

        /// <summary>
        /// Creates a bare node with fixed text and name; no properties are loaded and no handlers
        /// are attached, so the ASDU naming does not apply to it.
        /// </summary>
        public CServer104()
        {
            Text = "Server104";
            sNodeName = "Server104";
        }

        public CServer104(string sName)
        {
            // Properties are looked up by the class name together with the given node name.
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            // Called here once so the tree text shows the stored address before any property
            // changes.
            SetNameWithASDU();
            sNodeName = sName;
            ImageIndex = 1;

            // Properties that others depend on (MaxClients, BindIP, SelectBeforeExecute) switch them on or off
            foreach (CProperty cProp in Properties)
            {
                // A property is wired only if some property lists its XML save name in glVisible
                // or glDisable; CheckPropertyForInvisible then applies the initial state without
                // waiting for a change.
                if (Properties.Exists(x => x.glVisible.Exists(v => v.sXMLSaveName == cProp.gtyXMLSave.sName) || x.glDisable.Exists(d => d.sXMLSaveName == cProp.gtyXMLSave.sName)))
                {
                    cProp.PropertyChangedEvent += Event_PropertyChanged;
                    CheckPropertyForInvisible(cProp);
                }
            }

            // Both address bytes refresh the node text when changed; a missing property is simply
            // skipped.
            CProperty cTempP = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr1");
            if (null != cTempP)
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
            cTempP = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
            if (null != cTempP)
                cTempP.PropertyChangedEvent += Event_ASDU_Changed;
        }

        #region Event_Machnismus
        /// <summary>
        /// Handles edits of either address byte; only ASDUAdr1 starting with '#' is split, and any
        /// other input just renames the node.
        /// </summary>
        private void Event_ASDU_Changed(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            // '#' input is a combined address that is split into two bytes, as in CClientConnection104
            if ((cRaiseProperty.gtyXMLSave.sName == "ASDUAdr1") && (cRaiseProperty.gtyValue.sValue.StartsWith("#")))
            {
                CProperty cPropADR2 = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
                uint uADR;
                // The text after '#' must parse as an unsigned number up to 65535, else 65535 is
                // used, so '#70000' or '#abc' both give 255 and 255.
                if (!UInt32.TryParse(cRaiseProperty.gtyValue.sValue.Remove(0, 1), out uADR) || uADR > 65535)
                    uADR = 65535;
                // Example '#1000': the high byte (1000 & 0xFF00) >> 8 = 3 goes to ASDUAdr2 and the
                // low byte 1000 & 0xFF = 232 stays in ASDUAdr1; the bound edit controls then get
                // 232 and 3 in place of the typed text.
                cPropADR2.gtyValue.sValue = ((uADR & 0xFF00) >> 8).ToString();
                cRaiseProperty.gtyValue.sValue = (uADR & 0xFF).ToString();
                if (cRaiseProperty.gWindowsFormRef != null)
                    cRaiseProperty.gWindowsFormRef.Text = cRaiseProperty.gtyValue.sValue;
                if (cPropADR2.gWindowsFormRef != null)
                    cPropADR2.gWindowsFormRef.Text = cPropADR2.gtyValue.sValue;
            }
            SetNameWithASDU();
        }

        /// <summary>
        /// Builds the tree text from the two address bytes: the high byte with three digits, then
        /// the low byte, then the combined word.
        /// </summary>
        private void SetNameWithASDU()
        {
            // Index 0 holds the low byte and index 1 the high byte, so BitConverter.ToUInt16 reads
            // them as the word on a little-endian machine.
            byte[] arrayASDU = new byte[2];

            CProperty cProp = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr1");
            // A missing property or a value that is not a byte (empty, text, above 255) leaves
            // that byte at 0, because Byte.TryParse sets its out value to 0 on failure.
            if (cProp != null)
                Byte.TryParse(cProp.gtyValue.sValue, out arrayASDU[0]);
            cProp = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr2");
            if (cProp != null)
                Byte.TryParse(cProp.gtyValue.sValue, out arrayASDU[1]);

            // For example "Server104 A(003.232 = 1000)"
            Text = "Server104 A(" + arrayASDU[1].ToString("D3") + "." + arrayASDU[0].ToString("D3") + " = " + BitConverter.ToUInt16(arrayASDU, 0).ToString() + ")";
        }
        #endregion

        #region GenerateCode
        /// <summary>
        /// Number of client connections: MaxClients 1..4; 5 is one connection that several clients share
        /// (only one of them active, IEC870_MAX_CLIENTS stays untouched).
        /// </summary>
        private int GetClientCount()
        {
            // Any converted value outside 1..4, including 5, gives one connection; for 5,
            // GenerateCode sets xMultiLine separately.
            int nClients = CGlobal.StringToInt(GetPropertyValueByName("MaxClients"));
            if (nClients < 1 || nClients > 4)
                nClients = 1;
            return nClients;
        }

        public void GenerateCode(StreamWriter swCodeWriter, int nNr)
        {
            // Called before any property is read for the output.
            CheckPropertiesForGenerateVars();

            int nCount = 1;
            int nClients = GetClientCount();
            // The shared-connection mode is recognised from the raw value 5, since GetClientCount
            // has already folded it to 1.
            bool xMultiLine = (GetPropertyValueByName("MaxClients") == "5");
            // Compared as raw strings, so the communication is split off whenever the two task
            // values differ in any way.
            bool xComTask = (GetPropertyValueByName("TaskComm") != GetPropertyValueByName("TaskInfoObj"));

            // nNr makes the program names unique per server; nNr 2 gives IEC60870_ServerPRG_2_104
            // and IEC60870_ComTaskPRG_2_104.
            _sElreViaName = "IEC60870_ServerPRG_" + nNr.ToString() + "_104";
            _sElreViaComTaskName = "IEC60870_ComTaskPRG_" + nNr.ToString() + "_104";

            // Configuration-wide settings come from the parent node; without a CConfiguration
            // parent a new instance is read instead.
            CConfiguration cConfig = (this.Parent is CConfiguration) ? (CConfiguration)this.Parent : new CConfiguration();
            bool xUseRetainPara = (cConfig.GetPropertyValueByName("UseRetainPara").ToLower() == "true");
            bool xCtlRetain = (GetPropertyValueByName("ControlObjectsRetain").ToLower() == "true");
            // Every connection's send buffer gets the same default cause-of-transmission archive
            // value taken from the configuration.
            string COTString = "tyDefaultCOT := (byARV := " + cConfig.GetPropertyValueByName("SignalPreprocessArchive_COT") + "), ";

            // Two-byte ASDU address as one word: low byte plus high byte times 256
            int nASDUAdr = CGlobal.StringToInt(GetPropertyValueByName("ASDUAdr1")) + (CGlobal.StringToInt(GetPropertyValueByName("ASDUAdr2")) * 0x0100);

            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM " + _sElreViaName);
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine(C_TAB + "dwGroupTrigger          : DWORD;");
            swCodeWriter.WriteLine(C_TAB + "(* ClientConnection function-block(s) for data exchange with Telecontrol system *)");
            swCodeWriter.WriteLine(C_TAB + "aClientConnection\t\t: ARRAY[1..IEC870_MAX_CLIENTS] OF IEC870_104ClientConnection := ");
            // One array initializer entry is written per connection; all entries share every
            // parameter except the three client IP addresses Client<n>IP1..IP3.
            for (int n = 1; n <= nClients; n++)
            {
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t(SendBuffer := (" + COTString + "byMaxTlgLen := " + GetPropertyValueByName("MaxMsgLen") + ", byInfoObjAdrLen := 3),");
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t tySrvPar := (byCntMode := " + CGlobal.GetCounterModeByID(GetPropertyValueByName("CounterMode")) + ", xSelBefExe := " + ((GetPropertyValueByName("SelectBeforeExecute") == "1") ? "TRUE" : "FALSE") + ", tSelBefExeTout := " + GetPropertyValueByName("ExeuteTimeout") + "),");
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t aClientIP := '" + GetPropertyValueByName("Client" + n + "IP1") + "', '" + GetPropertyValueByName("Client" + n + "IP2") + "', '" + GetPropertyValueByName("Client" + n + "IP3") + "',");
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t byHerkAdr := " + GetPropertyValueByName("HrkAdr") + ", wAsduAdr := " + nASDUAdr + ", xTestFrames := " + ((GetPropertyValueByName("TestframesServer104") == "1") ? "TRUE" : "FALSE") + ",");
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t LinkFB := (tParameterT0 := " + GetPropertyValueByName("ParameterT0") + ", tParameterT1 := " + GetPropertyValueByName("ParameterT1") + ", tParameterT2 := " + GetPropertyValueByName("ParameterT2") + ", tParameterT3 := " + GetPropertyValueByName("ParameterT3") + ",");
                // Entries are separated by commas and the last one ends the initializer with a
                // semicolon; with two clients the first ends '),' after its '))' and the second
                // ends ');'.
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t wParameterK := " + GetPropertyValueByName("ParameterK") + ", wParameterW := " + GetPropertyValueByName("ParameterW") + "))" + (n == nClients ? ";" : ","));
            }
            swCodeWriter.WriteLine(C_TAB + "(* Information-object function-block's *)");
            // Each child writes its declaration with a running number from 1; the foreach casts
            // every child to CObjectServer, so a child of another type throws
            // InvalidCastException.
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_Declaration(swCodeWriter, nCount);
                nCount++;
            }
            swCodeWriter.WriteLine(string.Empty);
            nCount = 1;
            // The counter restarts at 1 so the preprocessing declarations are numbered in the same
            // child order as the declarations above.
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_Declaration_PreProcess(swCodeWriter, nCount++);
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\txInitDone\t\t\t\t: BOOL; (* Var's to control the software initalisation after system startup *)");
            swCodeWriter.WriteLine("\tInitFB\t\t\t\t\t: IEC870_InitInfObj;");
            swCodeWriter.WriteLine("\tIEC870InfObj\t\t\t: IEC870_InfObjListe; (* List with all Info-Objecte FB's as input for the ClientConnection function-block *)");
            swCodeWriter.WriteLine("\tServer104\t\t\t\t: IEC870_104ServerFB := (wPort := " + GetPropertyValueByName("Port104") + ", byNumClients := " + nClients + ", xMultiLine := " + (xMultiLine ? "TRUE" : "FALSE") + ",");
            swCodeWriter.WriteLine("\t\t\t\t\t\t\t\txBindIP := " + ((GetPropertyValueByName("BindIP") == "1") ? "TRUE" : "FALSE") + ", sBindIP := '" + GetPropertyValueByName("BindIP_Addr") + "');");
            swCodeWriter.WriteLine("\tdwSemHandle\t\t\t\t: DWORD := 16#FFFFFFFF; (* Handle of the semaphore *)");
            swCodeWriter.WriteLine("\tdwGroupTrigger_         : DWORD;");
            swCodeWriter.WriteLine("\tdwGroupToSend           : DWORD;");
            swCodeWriter.WriteLine("END_VAR");
            // The RETAIN section is written only when retained parameters or retained control
            // objects are enabled; each child decides from the two flags what it adds.
            if (xUseRetainPara || xCtlRetain)
            {
                swCodeWriter.WriteLine("VAR RETAIN");
                foreach (CObjectServer cTempInfObj in Nodes)
                {
                    cTempInfObj.GenerateCode_RetainDeclaration(swCodeWriter, xUseRetainPara, xCtlRetain);
                }
                swCodeWriter.WriteLine("END_VAR");
            }
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            // The generated program returns early until gxIEC870_Enable is set, then runs
            // InitAction exactly once because xInitDone stays TRUE.
            swCodeWriter.WriteLine("IF NOT(xInitDone) THEN");
            swCodeWriter.WriteLine("\tIF NOT(gxIEC870_Enable) THEN");
            swCodeWriter.WriteLine("\t\tRETURN;");
            swCodeWriter.WriteLine("\tEND_IF");
            swCodeWriter.WriteLine("\tInitAction(); (* call the InitAction of this POU once after system startup *)");
            swCodeWriter.WriteLine("\txInitDone := TRUE;");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            // Without a separate task, the server block is called here each cycle, before the
            // information objects.
            if (!xComTask)
            {
                swCodeWriter.WriteLine("(* call the server function-block for data exchange with Telecontrol system *)");
                swCodeWriter.WriteLine("Server104(aClientConnection := aClientConnection, IEC870InfObj := IEC870InfObj);");
                swCodeWriter.WriteLine("");
            }
            // Rising-edge detection of the group triggers: a bit is sent only in the cycle it goes
            // from 0 to 1, e.g. previous 2#0101 and now 2#0110 give 2#0010.
            swCodeWriter.WriteLine("dwGroupToSend := (dwGroupTrigger XOR dwGroupTrigger_) AND dwGroupTrigger;");
            swCodeWriter.WriteLine("dwGroupTrigger_ := dwGroupTrigger;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* call every FB instanz for all used Inf.Object function-blocks *)");
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_PrgCode(swCodeWriter, xUseRetainPara, xCtlRetain);
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("END_PROGRAM");

            swCodeWriter.WriteLine("ACTION\tInitAction:");
            swCodeWriter.WriteLine("(* fist of all init the Overall exchange data-struct *)");
            swCodeWriter.WriteLine("gxIEC870IniReturn := INI(IEC870InfObj, TRUE);");
            // The semaphore is created only for a nonzero current target.
            if (CGlobal.eCurrentTarget != 0)
            {
                swCodeWriter.WriteLine("dwSemHandle := SysSemCreate(TRUE);");
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* write a part of the INPUT parameter for InitFB POU *)");
            // InitFB gets the send buffer address of each written connection, the same count as
            // the array initializer.
            for (int n = 1; n <= nClients; n++)
            {
                swCodeWriter.WriteLine("InitFB.aClientTab[" + n + "] := ADR(aClientConnection[" + n + "].SendBuffer);");
            }
            swCodeWriter.WriteLine("InitFB.pIEC870InfObj := ADR(IEC870InfObj);");
            // Connection 1 stands for all, since the loop above gave every connection the same
            // server parameters.
            swCodeWriter.WriteLine("InitFB.tySrvPar := aClientConnection[1].tySrvPar;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Init message buffer before using *)");
            swCodeWriter.WriteLine("InitFB.InitTlgBuffer();");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* put the Pointer to every Inf.Object function-blocks in the exchange data-struct *)");
            // Each child stores its block's pointer in the exchange structure, written after INI
            // has set up the list and InitTlgBuffer the buffers.
            foreach (CObjectServer cTempInfObj in Nodes)
            {
                cTempInfObj.GenerateCode_InitCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");

            // IEC60870_MAIN_PRG calls ExitAction of the program that runs the communication
            if (xComTask)
            {
                // The communication program calls the server block through the server program's
                // instance and only after its xInitDone, so no connection runs before InitAction
                // has filled the object list.
                swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                swCodeWriter.WriteLine("(* @PATH := '' *)");
                swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
                swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
                swCodeWriter.WriteLine("PROGRAM " + _sElreViaComTaskName);
                swCodeWriter.WriteLine("VAR");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine("(* communication of " + _sElreViaName + " in its own task *)");
                swCodeWriter.WriteLine("IF (" + _sElreViaName + ".xInitDone) THEN");
                swCodeWriter.WriteLine("\t" + _sElreViaName + ".Server104(aClientConnection := " + _sElreViaName + ".aClientConnection, IEC870InfObj := " + _sElreViaName + ".IEC870InfObj);");
                swCodeWriter.WriteLine("END_IF");
                swCodeWriter.WriteLine("END_PROGRAM");
            }
            swCodeWriter.WriteLine("ACTION\tExitAction:");
            // Server104 is a local of the server program, so when this action follows the
            // communication program it must be qualified with the server program name.
            swCodeWriter.WriteLine((xComTask ? _sElreViaName + "." : "") + "Server104.Close();");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }
        #endregion
    }
}
