/*
 * Turns one 104 client node and its CClientConnection104 children into a structured-text PROGRAM
 * with the same overall layout as the 101 client. Here the per-connection settings include a
 * server IP and port. GenerateCode writes one aSlaveConnection initialiser entry per child
 * directly to the writer, then lets each child add its declarations, cyclic code and init code in
 * three passes over Nodes. The parent CConfiguration's TimeObjectsByGA flag is passed to the init
 * pass. The master FB is a plain local variable without an initialiser, and the link parameters T0
 * to T3, K and W are set per connection.
 */
namespace IEC60870_Konfigurator.IEC60870
{
    class CClient104 : CTreeBase
    {
        #region Memberdeclarations
        /// <summary>
        /// PROGRAM name set by GenerateCode, e.g. nNr 2 gives IEC60870_ClientPRG_2_104; it is empty
        /// before the first call.
        /// </summary>
        public string _sElreViaName = "";
        const string C_TAB = "\t";        
        #endregion
        
        public CClient104()
        { 
        }

        /// <summary>
        /// Loads the property list by class name and node name; unlike the 101 client, no property
        /// change handlers are hooked here.
        /// </summary>
        public CClient104(string sName)
        {
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            this.Text = sName;
            this.sNodeName = sName;
            this.ImageIndex = 2;
        }

        /// <summary>
        /// Every child must be a CClientConnection104 and Parent must be a CConfiguration, or the
        /// casts throw InvalidCastException. Property values are inserted as raw text.
        /// </summary>
        public void GenerateCode(System.IO.StreamWriter swCodeWriter, int nNr)
        {
            int nCount = 1;
                       
            _sElreViaName = "IEC60870_ClientPRG_" + nNr.ToString() + "_104";
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM " + _sElreViaName);
            swCodeWriter.WriteLine("VAR_INPUT");
         
            // The header ends in := only when there are children, so each entry written in the
            // loop continues the array initialiser.
            swCodeWriter.WriteLine(C_TAB +"aSlaveConnection" + C_TAB+C_TAB+": ARRAY[1..IEC870_MAX104_SlaveConnections] OF IEC870_104SlaveConnectionFB" + (Nodes.Count > 0 ? " := " : ";"));
      
            string sCounterMode = null;
            string sSelectBeforeExe =null;
            foreach (CClientConnection104 cServerConn in Nodes)
            {
                sCounterMode = SetCounterMode(cServerConn);
                // Any SelBeExe_Client value other than "0" gives TRUE.
                sSelectBeforeExe = cServerConn.GetPropertyValueByName("SelBeExe_Client") == "0" ? ", xSelBeExeClient := FALSE" : ", xSelBeExeClient := TRUE";

                // Each connection is written as five lines: the server IP as a string literal, the
                // address bytes, timing and mode flags, then the nested LinkFB initialiser. Both
                // ASDU bytes and the origin address are always written, with no field-length
                // check.
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t" + "(stClientIP := '" + cServerConn.GetPropertyValueByName("ServerIP") + "',");
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t" + " byHerkAdr := " + cServerConn.GetPropertyValueByName("HrkAdr") + ", byASDUByte01 := " + cServerConn.GetPropertyValueByName("ASDUAdr1") + ", byASDUByte02 := " + cServerConn.GetPropertyValueByName("ASDUAdr2") + ",");
                // byQBit comes from the client's ConnectionLostBit and is the same for every
                // connection. A PacketControlMsg of "1" adds byCntrObjMode := 1; any other value
                // adds only the separating comma.
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t" + " tC_CS := " + cServerConn.GetPropertyValueByName("IntervalClockSync") +sCounterMode + ", byQBit := " + GetPropertyValueByName("ConnectionLostBit") +sSelectBeforeExe + (cServerConn.GetPropertyValueByName("PacketControlMsg") == "1" ? ", byCntrObjMode := 1," : ","));
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t" + " LinkFB := (tParameterT0 := " + cServerConn.GetPropertyValueByName("ParameterT0") + ", tParameterT1 := " + cServerConn.GetPropertyValueByName("ParameterT1") + ", tParameterT2 := " + cServerConn.GetPropertyValueByName("ParameterT2") + ", tParameterT3 := " + cServerConn.GetPropertyValueByName("ParameterT3") + ", ");
                // The last node is found by reference comparison with Nodes[Count-1]. With no
                // children, no array initialiser is written.
                swCodeWriter.WriteLine("\t\t\t\t\t\t\t\t\t" + " wParameterK := " + cServerConn.GetPropertyValueByName("ParameterK") + ", wParameterW := " + cServerConn.GetPropertyValueByName("ParameterW") + ", wPort := " + cServerConn.GetPropertyValueByName("ClientConnectionPort104") +"))"+(cServerConn == Nodes[Nodes.Count-1] ? ";" : ","));                
            }    

            foreach (CClientConnection104 cServerConn in Nodes)
            {
                // Per-connection declarations follow in Nodes order, numbered from 1.
                cServerConn.GenerateCode_Declaration(swCodeWriter, nCount);
                nCount++;
            }

            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine(C_TAB + "nInitState" + C_TAB + C_TAB + C_TAB + C_TAB + ": INT; (* Var's to control the software initalisation after system startup *)");
            swCodeWriter.WriteLine(C_TAB + "dwSemHandle" + C_TAB + C_TAB + C_TAB + C_TAB + "" + ": DWORD := 16#FFFFFFFF; (* Handle of the semaphore *)");
            swCodeWriter.WriteLine(C_TAB + "InitFB" + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + ": IEC870_InitInfoObjClient;");
            // The master FB is declared here without an initialiser, whereas the 101 client
            // declares it as an input carrying its link settings.
            swCodeWriter.WriteLine(C_TAB + "IEC870_Master104" + C_TAB + C_TAB + ": IEC870_104MasterFB;");
            swCodeWriter.WriteLine("END_VAR");      
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            // Same start-up gate as the generated 101 program: early return until InitAction has
            // raised nInitState to 100, and no action at all while gxIEC870_Enable is FALSE.
            swCodeWriter.WriteLine("IF (nInitState < 100) THEN");
            swCodeWriter.WriteLine(C_TAB + "IF NOT(gxIEC870_Enable) THEN");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "RETURN;");
            swCodeWriter.WriteLine(C_TAB + "END_IF");
            swCodeWriter.WriteLine(C_TAB + "InitAction(); (* call the InitAction of this POU once after system startup *)");
            swCodeWriter.WriteLine(C_TAB + "RETURN;");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Call Client FB *)");
            swCodeWriter.WriteLine("IEC870_Master104(aSlaveConnection := aSlaveConnection);");
            swCodeWriter.WriteLine("");

            // Numbering restarts so the cyclic code indices match the declaration indices.
            nCount = 1;
            foreach (CClientConnection104 cServerConn in Nodes)
            { 
                cServerConn.GenerateCode_PrgCode(swCodeWriter, nCount);  
                nCount++;    
            }

            swCodeWriter.WriteLine("END_PROGRAM");       
            swCodeWriter.WriteLine("ACTION" + C_TAB + "InitAction:");
            swCodeWriter.WriteLine("(* fist of all init the Overall exchange data-struct *)");
            swCodeWriter.WriteLine("CASE (nInitState) OF");
            swCodeWriter.WriteLine("	0:");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "dwSemHandle := SysSemCreate(TRUE);");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "nInitState := nInitState + 1;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("	1:");
            nCount = 1;

            // Only a TimeObjectsByGA value of "1" counts as true; the flag goes unchanged to every
            // connection's init code.
            CConfiguration cConfig = (CConfiguration)this.Parent;

            CProperty cPropTimeG = cConfig.Properties.Find(x => x.gtyXMLSave.sName == "TimeObjectsByGA");
            bool xTimeTruncationByGA = (cPropTimeG.gtyValue.sValue == "1");

            foreach (CClientConnection104 cServerConn in Nodes)
            {
                cServerConn.GenerateCode_InitCode(swCodeWriter, nCount, xTimeTruncationByGA);
                nCount++;
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "nInitState := nInitState + 1;");
            swCodeWriter.WriteLine("	ELSE");
            swCodeWriter.WriteLine(C_TAB + C_TAB + "nInitState := 100;");
            swCodeWriter.WriteLine("END_CASE");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Maps CounterQueryMode 0 to 3 to the counter initialiser fragment as in the 101 client,
        /// but without the trailing space. Mode 2 omits byCI_Mode, and an unknown mode returns
        /// null, which concatenates as empty text.
        /// </summary>
        private string SetCounterMode(CClientConnection104 cServerConn)
        {
            string sConn = null;
            string sCounterMode = cServerConn.GetPropertyValueByName("CounterQueryMode");
            string sIntervalCntCheck = cServerConn.GetPropertyValueByName("IntervalCntCheck");
            string sCI_Mode = cServerConn.GetPropertyValueByName("CounterCI_Mode");

            if (sCounterMode == "0")
                sConn = ", byCntMode := C870_COUNT_MODE_A, tC_CI := t#0ms, byCI_Mode := 0";
            else
                if (sCounterMode == "1")
                    sConn = ", byCntMode := C870_COUNT_MODE_B, tC_CI := " + sIntervalCntCheck + ", byCI_Mode := 0";
                else
                    if (sCounterMode == "2")
                        sConn = ", byCntMode := C870_COUNT_MODE_C, tC_CI := " + sIntervalCntCheck + "";
                    else
                        if (sCounterMode == "3")
                            sConn = ", byCntMode := C870_COUNT_MODE_D, tC_CI := " + sIntervalCntCheck + ", byCI_Mode := " +  sCI_Mode + "";

            return sConn;
        }
    }
}
