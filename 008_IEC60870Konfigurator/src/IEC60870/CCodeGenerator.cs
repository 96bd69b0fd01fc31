/*
 * Writes a text export of control-program code for an IEC 60870 configuration tree. GenerateCode
 * opens one StreamWriter and records which previously generated programs no longer exist; only
 * when the root has children does it append the rest. That rest is the main program, one program
 * per server or client node, the global variable list, the task resource, visualisations, library
 * references and helper function blocks. The root (the first tree node) and the writer are held in
 * fields that every private generator reads, and each one writes straight into the same writer, so
 * the call order inside GenerateCode is the layout of the file. Program names are assigned by
 * GetElreViaNames, which numbers each node type separately in tree order. Generate_ProgrammCode,
 * Generate_Visu and the 104 exit calls count the same way, so their names line up only while all
 * of them walk the children in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms ;
using System.IO;
using System.Xml ;
using IEC60870_Konfigurator.Configuration;

namespace IEC60870_Konfigurator.IEC60870
{
    /// <summary>
    /// Every generator reads the writer and root from fields rather than taking them as arguments,
    /// so two overlapping GenerateCode calls on one instance would write into each other's state.
    /// </summary>
    class CCodeGenerator
    {
        /// <summary>
        /// Used to indent generated lines; many lines also embed literal \t sequences for column
        /// alignment, so changing this constant alone does not realign the output.
        /// </summary>
        private const string C_TAB = "\t";
        private const string C_GVL_NAME = "IEC 60870 Generated Globale_Variablen";

        /// <summary>
        /// Open only during GenerateCode, and no Generate_ method opens or closes it. Calling one
        /// outside GenerateCode would hit a null writer before the first run, or the closed writer
        /// of an earlier run.
        /// </summary>
        private StreamWriter swCodeWriter;

        //references for functionsgroups
        private TreeNode _tnMainNodeRef;
        /// <summary>
        /// Kept so GenerateGlobalVars can hand the whole tree to the XML export; _tnMainNodeRef is
        /// the first element of this collection and is the root that every generator walks.
        /// </summary>
        private TreeNodeCollection _tcNodesRef;

        /// <summary>
        /// Erzeugt für einen Node und alle unteren Nodes den ProgrammCode
        /// </summary>
        public bool GenerateCode(TreeNodeCollection tcNodes, List<string> lLastFBNameList, string sSavePath = "")
        {
            // Both flags are filled by Generate_ProgrammCode and then decide which library
            // references and which handshake block get written; they stay false when the root has
            // no children.
            bool XComHandshakePOU = false;
            bool XCOM0_Used = false;

            //TreeNodeCollection von Basis holen
            _tcNodesRef = tcNodes;

            // Taken before the try, so an empty collection makes the indexer throw
            // ArgumentOutOfRangeException straight to the caller instead of returning false. The
            // root is later cast both to ITreeNode and to CConfiguration, so it has to be both.
            _tnMainNodeRef = tcNodes[0];

            // Any exception only closes the writer, so a failed run leaves a partly written file
            // (none when the file can't be created) and returns false.
            try
            {
                // Only the empty string selects the default file under CGlobal.sDLLTempPath. A
                // null path reaches the StreamWriter constructor, which throws
                // ArgumentNullException, and the catch then returns false.
                if (sSavePath == "")
                { sSavePath = CGlobal.sDLLTempPath + @"\IEC60870.exp"; }

                // The single-argument StreamWriter constructor creates the file or overwrites an
                // existing one, so each successful run replaces the previous export at that path.
                swCodeWriter = new System.IO.StreamWriter(sSavePath);

                // Between this marker and FBToDelete_END, each line is a semicolon followed by the
                // name of a program or visualisation marked for deletion.
                swCodeWriter.WriteLine(";FBToDelete_START");
                swCodeWriter.WriteLine(";IEC870_ConfigTool");

                // GetElreViaNames has to run before any code is generated, because it assigns
                // _sElreViaName and _sElreViaComTaskName, which the later steps read.
                List<string> cLSortFBName = GetElreViaNames(tcNodes[0]);

                // Names from the previous run that are missing from this run's list are marked for
                // deletion together with their visualisation name. For example, with
                // IEC60870_ClientPRG_2_101 in lLastFBNameList but only one 101 client now, the
                // lines ;IEC60870_ClientPRG_2_101 and ;IEC60870_ClientVISU_2_101 are written. A
                // null lLastFBNameList throws inside the try and yields false.
                foreach (string sNode in lLastFBNameList)
                {
                    // List.Find returns null when no element matches, and that null is the only
                    // test used here; a name listed twice in lLastFBNameList is also written
                    // twice.
                    string cNode = cLSortFBName.Find(x => x == sNode);
                    if (cNode == null)
                    {
                        swCodeWriter.WriteLine(";" + sNode);
                        // Replace swaps every occurrence of PRG, so IEC60870_ComTaskPRG_1_104
                        // becomes IEC60870_ComTaskVISU_1_104, and IEC60870_MAIN_PRG becomes
                        // IEC60870_MAIN_VISU.
                        swCodeWriter.WriteLine(";" + sNode.Replace("PRG","VISU"));
                    }
                }

                // Written on every run whatever the tree holds. It is the name
                // GenerateClient103Visu gives the first 103 client's visualisation, which
                // Generate_Visu writes again later when such a client exists.
                swCodeWriter.WriteLine(";IEC60870_ClientVISU_1_103");


                // When the root has no children, nothing follows the blank line below, and the
                // file holds only this deletion block.
                swCodeWriter.WriteLine(";FBToDelete_END");
                swCodeWriter.WriteLine("");


                //Ausgabe des Programm Codes
                if (_tnMainNodeRef.Nodes.Count > 0)
                {
                    //Holen aller erzeugt globalen Variablen
                    CTreeBase.glGenerateVars.Clear();

                    //Erzeugen des Programm Codes
                    Generate_ProgrammCode(out XComHandshakePOU, out XCOM0_Used);

                    //Ausgabe aller globalen Variablen
                    this.GenerateGlobalVars();

                    //ausgabe der benötigten Tasks
                    Generate_Tasks();

                    //Ausgabe der Visu
                    Generate_Visu();


                    // FullPath for COM0 - Linien umschaltung
                    CGlobal.ENUM_VENDOR eCurrentVendor = CGlobal.GetVendor();
                    // Both branches write the library references. The vendor check only decides
                    // whether the IEC870_ComHandshake block is emitted: for the vendor tested here
                    // it is left out entirely. In the file, libraries come first, then the
                    // handshake block, then the config tool block.
                    if (eCurrentVendor == CGlobal.ENUM_VENDOR.STW_EVDEVEX)
                    { 
                        //Libs für den Node ausgeben
                        Generate_Libraries(XComHandshakePOU, XCOM0_Used);
                    }
                    else
                    {
                        //Libs für den Node ausgeben
                        Generate_Libraries(XComHandshakePOU, XCOM0_Used);

                        //POU Handshake Function ausgeben
                        Generate_ComHandshakePOU(XComHandshakePOU, XCOM0_Used);
                    }

                    //POU IEC60870_ConfigTool schreiben
                    this.Generate_ConfigToolPOU();


                }

                // Close flushes the buffered text. It is reached only when every step succeeded,
                // since any exception jumps to the catch.
                swCodeWriter.Close();
            }
            catch
            {
                // swCodeWriter is null only if this instance never got as far as opening a file.
                // After an earlier run it still refers to that run's writer, and closing an
                // already closed StreamWriter does not throw.
                if (swCodeWriter != null)
                {
                    swCodeWriter.Close();
                }
                // The bare catch swallows every exception type, so the caller learns only that
                // generation failed, not which step or why.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Besides returning the names, this method changes the child nodes: every 101/104 server
        /// and 101/103/104 client gets _sElreViaName, and every 104 server also gets
        /// _sElreViaComTaskName. Counters run per type in tree order. A 104 server uses
        /// nComTaskCtrl for both of its names, so the second 104 server becomes
        /// IEC60870_ServerPRG_2_104 and IEC60870_ComTaskPRG_2_104. Nodes of other types get no
        /// name.
        /// </summary>
        public List<string> GetElreViaNames(TreeNode tnMainNode)
        {
            // Each counter starts at 1 and advances only for its own type, so a 101 server and a
            // 101 client can both be number 1; their prefixes keep the names apart.
            int nServerCtrl = 1;
            int nComTaskCtrl = 1;
            int nUnitCtrl = 1;
            int nConnectionCtrl = 1;
            int nClient103Ctrl = 1;

            if (tnMainNode.Nodes.Count > 0)
            {
                foreach (TreeNode tnChildNode in tnMainNode.Nodes)
                {
                    // Types are compared exactly, so an instance of a class derived from one of
                    // these node types would get no name.
                    if (tnChildNode.GetType() == typeof(CServer101))
                    {
                        CServer101 oServer = ((CServer101)tnChildNode);
                        oServer._sElreViaName = "IEC60870_ServerPRG_" + nServerCtrl.ToString() + "_101";
                        nServerCtrl++;
                    }
                    else if (tnChildNode.GetType() == typeof(CServer104))
                    {
                        CServer104 oServer104 = ((CServer104)tnChildNode);
                        oServer104._sElreViaName = "IEC60870_ServerPRG_" + nComTaskCtrl.ToString() + "_104";
                        oServer104._sElreViaComTaskName = "IEC60870_ComTaskPRG_" + nComTaskCtrl.ToString() + "_104";
                        nComTaskCtrl++;
                    }
                    else if (tnChildNode.GetType() == typeof(CClient101))
                    {
                        CClient101 oClient = ((CClient101)tnChildNode);
                        oClient._sElreViaName = "IEC60870_ClientPRG_" + nUnitCtrl.ToString() + "_101";
                        nUnitCtrl++;
                    }
                    else if (tnChildNode.GetType() == typeof(CClient103))
                    {
                        CClient103 oClient = ((CClient103)tnChildNode);
                        oClient._sElreViaName = "IEC60870_ClientPRG_" + nClient103Ctrl.ToString() + "_103";
                        nClient103Ctrl++;
                    }
                    else if (tnChildNode.GetType() == typeof(CClient104))
                    {
                        CClient104 oClient = ((CClient104)tnChildNode);
                        oClient._sElreViaName = "IEC60870_ClientPRG_" + nConnectionCtrl.ToString() + "_104";
                        nConnectionCtrl++;
                    }
                }
            }


            // The returned list follows the order in which Generate_Tasks writes programs:
            // IEC60870_MAIN_PRG first when there are children, then, for task numbers 1 to 4, the
            // program names of the nodes assigned to each task in tree order.
            string sTaskName = "";
            List<string> cLSortFBName = new List<string>();

            if (tnMainNode.Nodes.Count > 0)
            {
                cLSortFBName.Add("IEC60870_MAIN_PRG");
            }

            // Task numbers are compared as strings with "1" to "4", so a node whose TaskInfoObj
            // holds any other text, even " 1" with a space, never appears in the list.
            for (int nTask = 1; nTask < 5; nTask++)
            {
                // The foreach casts every child to ITreeNode, so a child that does not implement
                // it throws InvalidCastException.
                foreach (ITreeNode iNode in tnMainNode.Nodes)
                {
                    CProperty cPrioProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskInfoObj");
                    CProperty cTaskCommProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskComm");

                    // A node without TaskInfoObj is skipped, even if it has TaskComm. When
                    // TaskInfoObj equals the current task, the else branch is not evaluated. A 104
                    // server with both properties on the same task is therefore listed once, under
                    // its server name. With them on different tasks it is listed twice: the server
                    // name under TaskInfoObj's number and the com-task name under TaskComm's.
                    if (cPrioProperty != null)
                    {
                        if (cPrioProperty.gtyValue.sValue == nTask.ToString())
                        {
                            if (iNode.GetType() == typeof(CServer101))
                            {
                                sTaskName = ((CServer101)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType() == typeof(CServer104))
                            {
                                sTaskName = ((CServer104)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType() == typeof(CClient104))
                            {
                                sTaskName = ((CClient104)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType() == typeof(CClient103))
                            {
                                sTaskName = ((CClient103)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType() == typeof(CClient101))
                            {
                                sTaskName = ((CClient101)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                        }
                        else if ((cTaskCommProperty != null) && (cTaskCommProperty.gtyValue.sValue == nTask.ToString()) & (iNode.GetType().Name == "CServer104"))
                        {
                            sTaskName = ((CServer104)iNode)._sElreViaComTaskName;
                            cLSortFBName.Add(sTaskName);
                        }
                    }
                }
            }
            // Names cannot repeat, because the per-type counters give each node of a type its own
            // number and the type is part of the name.
            return cLSortFBName;
        }


        /// <summary>
        /// Writes the global variable list. It holds a constant block sized from the tree and
        /// copied from root properties, a variable block that includes whatever
        /// CTreeBase.glGenerateVars holds, and the whole configuration as XML inside a comment. It
        /// must run after Generate_ProgrammCode, because GenerateCode clears glGenerateVars just
        /// before that call.
        /// </summary>
        private void GenerateGlobalVars()
        {
            #region Variable
            string sStructTransCfg = string.Empty;
            ITreeNode iRootNode = (ITreeNode)_tnMainNodeRef;
            swCodeWriter.WriteLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine(@"(* @GLOBAL_VARIABLE_LIST := '" + C_GVL_NAME + "' *)");
            swCodeWriter.WriteLine(@"(* @PATH := '' *)");
            // SizeOfMsgBuffer is given in thousands: a value of 64 gives 64000. That is written
            // below as the byte size, and half of it, 32000, as gdiIEC870_BUFFER_SIZE. A
            // non-numeric value makes Convert.ToInt32 throw, ending the whole run with false.
            int nBufferSizeThousands = Convert.ToInt32(iRootNode.GetPropertyValueByName("SizeOfMsgBuffer")) * 1000;
            string sObjectsByGA = iRootNode.GetPropertyValueByName("TimeObjectsByGA");
            // The per-kind maxima start at 1 and nMaxIEC870Objects at 0, so with no node of a kind
            // the emitted constant is still 1; the object count is raised to at least 511 when it
            // is written.
            int nMax101Clients = 1;
            int nMaxFUS103 = 1;
            int nMax104Clients = 1;
            int nMaxClients = 1;
            uint nMaxIEC870Objects = 0;
            uint nNumObjects = 0;
            #endregion


            // One pass over the direct children keeps the largest value per kind. For 101 and 104
            // clients that is the child count and the object count from CntObjects, for 103
            // clients the child count, and for servers the number of direct children.
            foreach (TreeNode tnClientChild in _tnMainNodeRef.Nodes)
            {
                if (tnClientChild.GetType() == typeof(CClient101))
                {
                    // The constant takes the largest client, so two 101 clients with 3 and 5
                    // children give IEC870_MAX101_SlaveConnections 5.
                    nMax101Clients = Math.Max(nMax101Clients, tnClientChild.Nodes.Count);
                    // nNumObjects is the largest per-child count inside this client, and
                    // nMaxIEC870Objects keeps the largest over every client and server seen so
                    // far.
                    nNumObjects = CntObjects(tnClientChild, sObjectsByGA);
                    nMaxIEC870Objects = Math.Max(nMaxIEC870Objects, nNumObjects)   ;
                }
                else if (tnClientChild.GetType() == typeof(CClient104))
                {
                    nMax104Clients = Math.Max(nMax104Clients, tnClientChild.Nodes.Count);
                    nNumObjects = CntObjects(tnClientChild, sObjectsByGA);
                    nMaxIEC870Objects = Math.Max(nMaxIEC870Objects, nNumObjects);
                }
                else if (tnClientChild.GetType() == typeof(CClient103))
                {
                    nMaxFUS103 = Math.Max(nMaxFUS103, tnClientChild.Nodes.Count);
                }
                else if (tnClientChild.GetType() == typeof(CServer104))
                {
                    CServer104 cCServer104 = (CServer104)tnClientChild;
                    CProperty cProp = cCServer104.Properties.Find(x => x.gtyXMLSave.sName == "MaxClients");
                    // A MaxClients of exactly "5" is left out of the maximum, as is a missing
                    // property. Servers with 3 and 8 give 8, while a single server with 5 leaves
                    // the constant at its start value of 1.
                    if (cProp != null && cProp.gtyValue.sValue != "5")
                    {
                        nMaxClients = Math.Max(nMaxClients, Convert.ToInt32(cProp.gtyValue.sValue));
                    }
                    // For servers, the number of direct children is taken as the object count,
                    // with none of the weighting by node ID that CntObjects applies to clients.
                    nMaxIEC870Objects = Math.Max(nMaxIEC870Objects, Convert.ToUInt32(tnClientChild.Nodes.Count));
                }
                else if (tnClientChild.GetType() == typeof(CServer101))
                {
                    nMaxIEC870Objects = Math.Max(nMaxIEC870Objects, Convert.ToUInt32(tnClientChild.Nodes.Count));
                }
            }

            sStructTransCfg = iRootNode.GetPropertyValueByName("StructTrans");
            // Any value other than "0" or "1", null included, selects C870_STR_ADRESSIERUNG_ALLE.
            if (sStructTransCfg == "0")
            { sStructTransCfg = "C870_STR_ADRESSIERUNG_KEINE"; }
            else if (sStructTransCfg == "1")
            { sStructTransCfg = "C870_STR_ADRESSIERUNG_STANDARD"; }
            else // 2
            { sStructTransCfg = "C870_STR_ADRESSIERUNG_ALLE"; }


            // DateTime.ToString() uses the current culture's default format, so this line differs
            // between machines and between runs.
            swCodeWriter.WriteLine("(* Generated on: " +  DateTime.Now.ToString() + " *)" );
            swCodeWriter.WriteLine("(* IEC60870 Configurator version: 2.5.6 - 2017-10-05 *)" );
            swCodeWriter.WriteLine("VAR_GLOBAL CONSTANT");
            // Root property values are pasted in as stored, with no check or conversion, so they
            // must already be valid literals of the declared type, such as TIME literals for the
            // three AFZ constants.
            swCodeWriter.WriteLine(C_TAB + "IEC870_AFZ_DEFAULT\t\t\t\t\t: TIME := " + iRootNode.GetPropertyValueByName("AfzDefault") + ";");
            swCodeWriter.WriteLine(C_TAB + "IEC870_AFZ_KURZ\t\t\t\t\t\t: TIME := " + iRootNode.GetPropertyValueByName("AfzKurz") + ";");
            swCodeWriter.WriteLine(C_TAB + "IEC870_AFZ_LANG\t\t\t\t\t\t: TIME := " + iRootNode.GetPropertyValueByName("AfzLang") + ";");
            swCodeWriter.WriteLine(C_TAB + "IEC870_MAX_CLIENTS\t\t\t\t\t: BYTE := " + nMaxClients + ";");
            swCodeWriter.WriteLine(C_TAB + "(* new options since version 001.001.000 *)");
            // TRUE only when CGlobal.eCurrentTarget is ENUM_TARGET_8xx; every other target writes
            // FALSE.
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_ControllerHardware872\t\t: BOOL := " + ((CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx) ? "TRUE" : "FALSE") + ";");
            swCodeWriter.WriteLine(C_TAB + "geIEC870_CurrentTarget              : ENUM870_TARGET := " + CGlobal.GetTargetEnum() + ";");
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_UsedInfoObjFB_V2\t\t\t: BOOL := "  + "FALSE"  + ";" );
            swCodeWriter.WriteLine(C_TAB + "gtIEC870_NTP_RequestResponseTime\t: TIME := " + iRootNode.GetPropertyValueByName("NtpRequResp") + ";");
            // NtpUpdateTime doubles as an on/off switch: the text FALSE, in any letter case, is
            // replaced by t#1m, and any other value is used as the TIME literal itself.
            swCodeWriter.WriteLine(C_TAB + "gtIEC870_NTP_UpdateIntervall\t    : TIME := " + (iRootNode.GetPropertyValueByName("NtpUpdateTime").ToUpper() == "FALSE" ? "t#1m" : iRootNode.GetPropertyValueByName("NtpUpdateTime")) + ";");
            swCodeWriter.WriteLine(C_TAB + "gtIEC870_NTP_WatchdogTime\t        : TIME := " + iRootNode.GetPropertyValueByName("NtpWatchdog") + ";");
            swCodeWriter.WriteLine(C_TAB + "(* new options since version 001.000.017 *)");
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_ZW_SendeSequenzNrSpontan   : BOOL := TRUE;");
            swCodeWriter.WriteLine(C_TAB + "(* new feature since version 001.001.009 *)");
            swCodeWriter.WriteLine(C_TAB + "gsiIEC870_CLOCK_TimeZone\t        : SINT := " + iRootNode.GetPropertyValueByName("ClockDlsMode") + ";");
            swCodeWriter.WriteLine(C_TAB + "gnIEC870_CLOCK_DST_Mode\t            : INT := " + iRootNode.GetPropertyValueByName("ClockTimeZone") + ";");
            swCodeWriter.WriteLine(C_TAB + "(* new feature since version 001.001.017 *)");
            swCodeWriter.WriteLine(C_TAB + "IEC870_MAX101_SlaveConnections\t    : INT := " + nMax101Clients.ToString() + ";");
            swCodeWriter.WriteLine(C_TAB + "IEC870_MAX104_SlaveConnections\t    : INT := " + nMax104Clients.ToString() + ";");
            swCodeWriter.WriteLine(C_TAB + "(* new feature since version 001.001.018 *)");
            // Boolean properties are upper-cased, so a stored True or true becomes the literal
            // TRUE; nothing checks that the value really is a boolean.
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_ZW_SendeSpontan\t        : BOOL := " + (iRootNode.GetPropertyValueByName("ZwSpontanSenden").ToUpper()) + ";");
            swCodeWriter.WriteLine(C_TAB + "(* new feature since version 001.001.026 *)");
            swCodeWriter.WriteLine(C_TAB + "(* gdiIEC870_TimeOutC_Objs\t            : DINT := 1000; *)");
            swCodeWriter.WriteLine(C_TAB + "(* new feature since version 001.001.027 *)");
            // nBufferSizeThousands is a multiple of 1000, so halving it is always exact: 64000 / 2
            // = 32000.
            swCodeWriter.WriteLine(C_TAB + "gdiIEC870_BUFFER_SIZE\t            : DINT := " + (nBufferSizeThousands / 2).ToString() + ";");
            swCodeWriter.WriteLine(C_TAB + "gdiIEC870_BUFFER_SIZE_BYTE\t        : DINT := " + nBufferSizeThousands.ToString() + ";");
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_SendeInitEnde_70           : BOOL := " + (iRootNode.GetPropertyValueByName("SendInitEnd").ToUpper()) + ";");

            swCodeWriter.WriteLine(C_TAB + "(* new feature since Base Lib Version 001.001.012 *)");
            // TimeObjectsByGA sets the two GA flags; for any value other than "0", "1" or "2"
            // neither constant is written. The same property switches the weighting in CntObjects,
            // so "1" also changes IEC870_MAX_INFOBJ.
            if (sObjectsByGA == "0")
            {
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_ENABLE_GA_FOR_CP_OBJ\t    : BOOL := TRUE;");
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_SEND_CP_OBJ_AS_RAW_OBJ\t    : BOOL := FALSE;");
            }
            else if (sObjectsByGA == "1")
            {
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_ENABLE_GA_FOR_CP_OBJ\t    : BOOL := TRUE;");
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_SEND_CP_OBJ_AS_RAW_OBJ\t    : BOOL := TRUE;");
            }
            else if (sObjectsByGA == "2")
            {
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_ENABLE_GA_FOR_CP_OBJ\t    : BOOL := FALSE;");
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_SEND_CP_OBJ_AS_RAW_OBJ\t    : BOOL := FALSE;");
            }

            // New in Konfigurator Version 2
            swCodeWriter.WriteLine(C_TAB + "(* new feature since new configurator Version 002.000.000 *)");
            // Written only when the root has a ClockObject103 property, unlike the other
            // properties in this list, which are read unconditionally.
            if (iRootNode.Properties.Find(x => x.gtyXMLSave.sName == "ClockObject103") != null)
            {
                swCodeWriter.WriteLine(C_TAB + "gxIEC870_Obj103_SetSystemTime\t        : BOOL := " + (iRootNode.GetPropertyValueByName("ClockObject103").ToUpper()) + ";");
            }
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_CP56_SU\t                : BOOL := " + (iRootNode.GetPropertyValueByName("TimeStampCP56_SU").ToUpper()) + ";");
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_CP56_Weekday               : BOOL := " + (iRootNode.GetPropertyValueByName("TimeStampCP56_Weekday").ToUpper()) + ";");
            // Math.Max(uint, 511) puts a floor of 511 under the object count: 300 counted objects
            // give 511, and 800 give 800.
            swCodeWriter.WriteLine(C_TAB + "IEC870_MAX_INFOBJ                   : WORD := " + (Math.Max(nMaxIEC870Objects, 511)).ToString() + "; (* Maximale Anzahl von Informations Objekten *)");

            swCodeWriter.WriteLine(C_TAB + "(* new feature since new library version 002.000.027 *)");
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_Enable1vonN                : BOOL := " + (iRootNode.GetPropertyValueByName("Func1N").ToUpper()) + ";");
            swCodeWriter.WriteLine(C_TAB + "gtIEC870_MaxReceiveDelay            : TIME := " + (iRootNode.GetPropertyValueByName("MaxReceiveDelay")) + ";");
            swCodeWriter.WriteLine(C_TAB + "C870_MAX_FUS103\t\t\t\t\t\t: INT := " + nMaxFUS103.ToString() + ";");

            swCodeWriter.WriteLine(@"END_VAR");
            swCodeWriter.WriteLine(@"VAR_GLOBAL");
            // gxIEC870_Enable takes its start value from Autostart, and it is the flag that gates
            // the message logger block written in IEC60870_MAIN_PRG.
            swCodeWriter.WriteLine(C_TAB + "gxIEC870_Enable                     : BOOL := " + (iRootNode.GetPropertyValueByName("Autostart").ToUpper()) + ";");
            // The value written here is one of the three constant names chosen above, not a
            // number.
            swCodeWriter.WriteLine(C_TAB + "gdwIEC870EnableStrAdressierung" + "\t\t: DWORD := " + sStructTransCfg + ";");

            CProperty cRTC640Sync = iRootNode.Properties.Find(x => x.gtyXMLSave.sName == "ClockSyncMode");

            // The two located byte arrays are declared only for sync modes "3" and "4", the same
            // modes in which Generate_MAIN_PRG passes their addresses to IEC870_SyncClockOnRTC, so
            // declaration and use follow the same property. The two address properties are not
            // null-checked; if either is absent, the dereference throws and the run returns false.
            if ((cRTC640Sync != null) && ((cRTC640Sync.gtyValue.sValue == "3") || (cRTC640Sync.gtyValue.sValue == "4")))
            {
                CProperty cAdr750InAdressProp = iRootNode.Properties.Find(x => x.gtyXMLSave.sName == "750-640InAdr");
                CProperty cAdr750OutAdressProp = iRootNode.Properties.Find(x => x.gtyXMLSave.sName == "750-640OutAdr");

                swCodeWriter.WriteLine(C_TAB + "(* new variable since version 001.000.011 when using 750-640 *)");
                swCodeWriter.WriteLine(C_TAB + "gIEC870_RTC640In\t\t\tAT " + cAdr750InAdressProp.gtyValue.sValue + " : ARRAY[0..5] OF BYTE;");
                swCodeWriter.WriteLine( C_TAB + "gIEC870_RTC640Out\t\t\tAT " + cAdr750OutAdressProp.gtyValue.sValue + " : ARRAY[0..5] OF BYTE;");
            }

            

            // Each entry is written with its sValue as the variable name and its sType as the
            // type: value xFoo with type BOOL gives a tab, xFoo, two tabs, then ": BOOL;".
            foreach (CProperty cVariable in CTreeBase.glGenerateVars)
            {
                swCodeWriter.WriteLine(C_TAB + cVariable.gtyValue.sValue + "\t\t: " + cVariable.gtyValue.sType + ";");
            }

            swCodeWriter.WriteLine(@"END_VAR");

            //Create IEC 60870 Export Declaration
            CXMLManager xmlIECSave = new CXMLManager();


            // The XML is built from the whole collection, not only the root, and written verbatim
            // between (* and *), which embeds the full configuration in the export.
            XmlDocument xmlXMLExport = xmlIECSave.SaveProject("", _tcNodesRef);


            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine(@"(* Beginn of CFG export please do not delete or change");
            swCodeWriter.Write(xmlXMLExport.InnerXml);
            swCodeWriter.WriteLine("*)");
            swCodeWriter.WriteLine("");
            // The @CONNECTIONS line below holds the same name as a literal rather than using
            // C_GVL_NAME, so renaming the list means changing both places.
            swCodeWriter.WriteLine(@"(* @OBJECT_END := '" + C_GVL_NAME + "' *)");
            swCodeWriter.WriteLine(@"(* @CONNECTIONS := IEC 60870 Generated Globale_Variablen");
            swCodeWriter.WriteLine(@"FILENAME : ''");
            swCodeWriter.WriteLine(@"FILETIME : 0");
            swCodeWriter.WriteLine(@"EXPORT : 0");
            swCodeWriter.WriteLine(@"NUMOFCONNECTIONS : 0");
            swCodeWriter.WriteLine("*)");
            
        }



        /// <summary>
        /// Writes the main program, then one block per server or client, by calling each node's own
        /// GenerateCode with a per-type number. Those numbers follow the same tree order and
        /// per-type counting as GetElreViaNames, so each block gets the number of the name assigned
        /// there. The out flags are OR-ed over the 101 servers and clients only, so one node can
        /// set xComHandshakePOU and a different node set xCOM0_Used.
        /// </summary>
        private void Generate_ProgrammCode(out bool xComHandshakePOU, out bool xCOM0_Used)
        {
            int nServerCtrl = 1;
            int nServer104Ctrl = 1;
            int nClCtrl = 1;
            int nCl103Ctrl = 1;
            int nCl104Ctrl = 1;
            xComHandshakePOU = false;
            xCOM0_Used = false;

            // The main program always comes first in the file, ahead of every node program.
            if (_tnMainNodeRef.Nodes.Count > 0)
            {
                Generate_MAIN_PRG();
            }

            foreach (TreeNode tnChild in _tnMainNodeRef.Nodes)
            {
                if (tnChild.GetType() == typeof(CServer101))
                {
                    CServer101 cServer = (CServer101)tnChild;
                    // Generate Server101
                    cServer.GenerateCode(swCodeWriter, nServerCtrl);
                    nServerCtrl++;


                    string sComPort = cServer.GetPropertyValueByName("ComPort");
                    string sFlowControl = cServer.GetPropertyValueByName("FlowControl");
                    // FlowControl "5" sets the handshake flag only on the 8xx target; on other
                    // targets the same setting leaves it false.
                    xComHandshakePOU |= ((sFlowControl == "5") && (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx));
                    // ComPort "0" marks COM0 as used regardless of flow control or target.
                    xCOM0_Used |= (sComPort == "0");
                }
                else if (tnChild.GetType() == typeof(CServer104))
                {
                    CServer104 cServer104 = (CServer104)tnChild;
                    // Generate Server104
                    cServer104.GenerateCode(swCodeWriter, nServer104Ctrl);
                    nServer104Ctrl++;
                }
                else if (tnChild.GetType() == typeof(CClient101))
                {
                    // Generate Client101
                    CClient101 cClient101 = (CClient101)tnChild;
                    cClient101.GenerateCode(swCodeWriter, nClCtrl);
                    nClCtrl++;

                    string sComPort = cClient101.GetPropertyValueByName("ComPort");
                    string sFlowControl = cClient101.GetPropertyValueByName("FlowControl");
                    xComHandshakePOU |= ((sFlowControl == "5") && (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx));
                    xCOM0_Used |= (sComPort == "0");
                }
                else if (tnChild.GetType() == typeof(CClient103))
                {
                    // Generate Client103
                    CClient103 cClient103 = (CClient103)tnChild;
                    cClient103.GenerateCode(swCodeWriter, nCl103Ctrl);
                    nCl103Ctrl++;
                }
                else if (tnChild.GetType() == typeof(CClient104))
                {
                    //Generate Client104
                    CClient104 cClient104 = (CClient104)tnChild;
                    cClient104.GenerateCode(swCodeWriter, nCl104Ctrl);
                    nCl104Ctrl++;
                }
            }
        }

        /// <summary>
        /// Writes IEC60870_MAIN_PRG. It holds declarations, an optional clock-sync call, an
        /// optional reset sequence, the message logger call gated by gxIEC870_Enable, and an
        /// optional one-time clock-invalid setup. Root properties decide which parts appear.
        /// Several parts refer to globals from GenerateGlobalVars and to program names numbered as
        /// in GetElreViaNames.
        /// </summary>
        private void Generate_MAIN_PRG()
        {
            string sPuffer = string.Empty;
            bool blClockInit = false;
            ITreeNode iRootNode = (ITreeNode)_tnMainNodeRef;


            swCodeWriter.WriteLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine(@"(* @PATH := '' *)");
            swCodeWriter.WriteLine(@"(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine(@"(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine(@"PROGRAM IEC60870_MAIN_PRG");
            swCodeWriter.WriteLine(@"VAR_INPUT");
            swCodeWriter.WriteLine(C_TAB + @"tonReboot			: TON := (PT := t#3s);" );
            swCodeWriter.WriteLine(@"END_VAR");
            swCodeWriter.WriteLine(@"VAR");
            swCodeWriter.WriteLine(C_TAB + @"tonSystemStart		: TON := (PT := t#1s);" );

            // Any value other than "0" declares xInit, but the initialisation block at the end is
            // written only for "1", so other non-zero values leave xInit declared and not
            // referenced.
            if (iRootNode.GetPropertyValueByName("ClockInvalidObj103") != "0")
            {
                swCodeWriter.WriteLine(C_TAB + "xInit\t\t\t\t: BOOL := TRUE;");
                blClockInit = true;
            }

            swCodeWriter.WriteLine(@"END_VAR");
            swCodeWriter.WriteLine(@"(* @END_DECLARATION := '0' *)");

            // This cast requires the root to be a CConfiguration; any other root type throws, and
            // the run returns false.
            CConfiguration cConfig = (CConfiguration)_tnMainNodeRef;
            CProperty cSrvCtrl = cConfig.Properties.Find(x => x.gtyXMLSave.sName == "ClockSyncMode");
            CProperty cSrvCell = cConfig.Properties.Find(x => x.gtyXMLSave.sName == "NtpSvrAdr");
            // The sync call is written only when both ClockSyncMode and NtpSvrAdr exist, even for
            // modes that do not use the server address; ClockSyncMode values other than "0" to "4"
            // write no call.
            if ((cSrvCtrl != null) && (cSrvCell != null))
            {
                if (cSrvCtrl.gtyValue.sValue == "0")
                {
                    swCodeWriter.WriteLine("IEC870_SyncClockOnRTC(eSyncMode := IEC870_CSM_OBJ103);");
                }
                else if (cSrvCtrl.gtyValue.sValue == "1")
                {
                    swCodeWriter.WriteLine("IEC870_SyncClockOnRTC(eSyncMode := IEC870_CSM_SNTP);");
                }
                else if (cSrvCtrl.gtyValue.sValue == "2")
                {
                    // The server address is inserted between single quotes without escaping, so a
                    // quote inside it would end the string literal early.
                    swCodeWriter.WriteLine("IEC870_SyncClockOnRTC(eSyncMode := IEC870_CSM_NTP, sNTPServerAdress := '" + cSrvCell.gtyValue.sValue + "');");
                }
                else if (cSrvCtrl.gtyValue.sValue == "3")
                {
                    swCodeWriter.WriteLine("IEC870_SyncClockOnRTC(eSyncMode := IEC870_CSM_640_DCF77, pIEC870_750_640I := ADR(gIEC870_RTC640In), pIEC870_750_640Q := ADR(gIEC870_RTC640Out));");
                }
                else if (cSrvCtrl.gtyValue.sValue == "4")
                {
                    swCodeWriter.WriteLine("IEC870_SyncClockOnRTC(eSyncMode := IEC870_CSM_640_WWVB, pIEC870_750_640I := ADR(gIEC870_RTC640In), pIEC870_750_640Q := ADR(gIEC870_RTC640Out));");
                }
            }

            swCodeWriter.WriteLine(string.Empty);

            // BehaviorQRP "2" leaves out the reset handling. "1" triggers only on
            // gbyIEC870_ValueQRP = 1, and any other value triggers on any non-zero
            // gbyIEC870_ValueQRP.
            if (iRootNode.GetPropertyValueByName("BehaviorQRP") != "2")
            {
                swCodeWriter.WriteLine("(*=======================================================================================================================*)");
                swCodeWriter.WriteLine("(* Special treatment, if an reset via IEC 60870 is requested *)");
                if (iRootNode.GetPropertyValueByName("BehaviorQRP") == "1")
                swCodeWriter.WriteLine("tonReboot(IN := (gbyIEC870_ValueQRP = 1));");
                else
                swCodeWriter.WriteLine("tonReboot(IN := (gbyIEC870_ValueQRP <> 0));");


                // While the request has been active for less than one second, nothing happens.
                // After that, every cycle calls ExitAction on each 104 server program, and once
                // tonReboot reaches its 3 s preset, FirmwareReset is called. A request dropped
                // before then resets the timer.
                swCodeWriter.WriteLine("IF (tonReboot.ET < t#1s) THEN (* Normal operation *)");
                swCodeWriter.WriteLine(C_TAB + ";");
                swCodeWriter.WriteLine("ELSE");

                //Exit functions for IEC870 104 Connections
                int nIndexCtrl = 1;

                // Only 104 servers get an exit call, and nIndexCtrl counts them in tree order like
                // the 104 numbering in GetElreViaNames.
                foreach (ITreeNode iChildNode in _tnMainNodeRef.Nodes)
                {
                    if (iChildNode.GetType() == typeof(CServer104))
                    {
                        string sName = string.Empty;
                        // The name is chosen by comparing TaskComm with TaskInfoObj. This matches
                        // the naming in GetElreViaNames only as long as both use the same
                        // per-104-server index, which starts at 1 here.
                        bool bCOMTaskExists = (iChildNode.GetPropertyValueByName("TaskComm") != iChildNode.GetPropertyValueByName("TaskInfoObj"));
                        sName = bCOMTaskExists ? "IEC60870_ComTaskPRG_" : "IEC60870_ServerPRG_";
                        // Example: the second 104 server, with TaskComm 2 and TaskInfoObj 1,
                        // writes IEC60870_ComTaskPRG_2_104.ExitAction();
                        swCodeWriter.WriteLine(C_TAB + sName + nIndexCtrl + "_104" + ".ExitAction();");
                        nIndexCtrl++;
                    }
                }

                swCodeWriter.WriteLine(C_TAB + "IF (tonReboot.Q) THEN");
                swCodeWriter.WriteLine(C_TAB + C_TAB + "FirmwareReset(TRUE);");
                swCodeWriter.WriteLine(C_TAB + "END_IF");
                swCodeWriter.WriteLine("END_IF");
                swCodeWriter.WriteLine(string.Empty);
            }


            swCodeWriter.WriteLine("(*=======================================================================================================================*)");
            swCodeWriter.WriteLine("IF (gxIEC870_Enable) THEN");
            // Task1Time is converted to milliseconds and capped at 32767, the largest INT: t#10ms
            // gives 10, while t#1m gives 60000 and is written as 32767. TotalMilliseconds is a
            // double, so a fractional value would be written with a decimal part.
            swCodeWriter.WriteLine("\tprgIEC870_MsgLogger(iTaskTime := " + Math.Min(32767, CGlobal.ElreViaTime_To_TimeSpan(iRootNode.GetPropertyValueByName("Task1Time")).TotalMilliseconds) + ");");
            swCodeWriter.WriteLine("\tIF (tonSystemStart.Q = FALSE) THEN");
            swCodeWriter.WriteLine("\t\t(* One second after restart of the IEC 60870 application the retain variable for the cause of the restart will be reset *)");
            swCodeWriter.WriteLine("\t\ttonSystemStart(IN := TRUE);");
            // SEL returns its second input while tonSystemStart.Q is FALSE and 0 once it is TRUE,
            // so gbyIEC870_RetainQRP is cleared on the cycle in which the one-second timer
            // expires.
            swCodeWriter.WriteLine("\t\tgbyIEC870_RetainQRP := SEL(tonSystemStart.Q, gbyIEC870_RetainQRP, 0);");
            swCodeWriter.WriteLine("\tEND_IF");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine(string.Empty);

            // blClockInit is already true whenever the value is "1", so the second test alone
            // decides. ClockInvalidObj103Timeout is pasted in as stored and must be a valid TIME
            // literal.
            if ((blClockInit == true) &&
                (iRootNode.GetPropertyValueByName("ClockInvalidObj103") == "1"))
            {

                swCodeWriter.WriteLine("(*=======================================================================================================================*)");
                swCodeWriter.WriteLine("(* New global structure since Version 002.004.000 *)");

                swCodeWriter.WriteLine("IF (xInit) THEN");
                swCodeWriter.WriteLine("\txInit := FALSE;");
                swCodeWriter.WriteLine("\tgtyIEC870_SvOptions.tClockInvalid := " + iRootNode.GetPropertyValueByName("ClockInvalidObj103Timeout") + ";");
                swCodeWriter.WriteLine("END_IF");
            }



            swCodeWriter.WriteLine( string.Empty );
            swCodeWriter.WriteLine(@"END_PROGRAM");
        }


        /// <summary>
        /// Writes the RESOURCE section. For each task number 1 to 4 that has programs, it writes a
        /// TASK header from the root's TaskNPrio and TaskNTime, then the program names, then
        /// END_TASK. The selection repeats GetElreViaNames, so names and order match that list, and
        /// it relies on the _sElreViaName values that method set; without them the null names would
        /// come out as empty lines.
        /// </summary>
        private void Generate_Tasks()
        {
            string sTaskName = "";
            List<string> cLSortFBName = new List<string>();
            // Stays true until the first task that has programs, which alone also receives
            // IEC60870_MAIN_PRG; if no child has a task number from 1 to 4, MAIN_PRG is placed in
            // no task.
            bool blTaskWrited = true;

            swCodeWriter.WriteLine("" );
            swCodeWriter.WriteLine(@"RESOURCE" );



            for (int n = 1; n < 5; n++)
            {
                // A fresh list for each task number, so each TASK block holds only that number's
                // programs.
                cLSortFBName = new List<string>();
                foreach (ITreeNode iNode in _tnMainNodeRef.Nodes)
                {
                    CProperty cPrioProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskInfoObj");                    
                    CProperty cTaskCommProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskComm");

                    if (cPrioProperty != null)
                    {
                        if (cPrioProperty.gtyValue.sValue == n.ToString())
                        {
                            if (iNode.GetType().Name == "CServer101")
                            {
                                sTaskName = ((CServer101)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType().Name == "CServer104")
                            {                              
                                sTaskName = ((CServer104)iNode)._sElreViaName;                                                               
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType().Name == "CClient104")
                            {
                                sTaskName = ((CClient104)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType().Name == "CClient103")
                            {
                                sTaskName = ((CClient103)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                            else if (iNode.GetType().Name == "CClient101")
                            {
                                sTaskName = ((CClient101)iNode)._sElreViaName;
                                cLSortFBName.Add(sTaskName);
                            }
                        }
                        else if (( cTaskCommProperty != null ) && (cTaskCommProperty.gtyValue.sValue == n.ToString()) & (iNode.GetType().Name == "CServer104"))
                        {
                            sTaskName = ((CServer104)iNode)._sElreViaComTaskName;
                            cLSortFBName.Add(sTaskName);
                        }
                    }
                }

                if (cLSortFBName.Count != 0)
                {
                    CProperty cPrioProperty = ((ITreeNode)_tnMainNodeRef).Properties.Find(x => x.gtyXMLSave.sName == "Task" + n.ToString() + "Prio");
                    CProperty cTimeProperty = ((ITreeNode)_tnMainNodeRef).Properties.Find(x => x.gtyXMLSave.sName == "Task" + n.ToString() + "Time");
                    // A missing TaskNPrio or TaskNTime property skips the TASK header line, but
                    // the program names and END_TASK are still written.
                    if ((cPrioProperty != null) && (cTimeProperty != null))
                    {
                        // On the IPC target, priorities above 15 are capped at 15, so 20 becomes
                        // 15; other targets keep the value. A non-numeric priority throws, and the
                        // run returns false.
                        int iTaskPriorityInt = Convert.ToInt32(cPrioProperty.gtyValue.sValue);
                        if (iTaskPriorityInt > 15 && CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                        {
                            iTaskPriorityInt = 15;
                        }

                       // TaskNTime is inserted as stored, so it must already be a valid interval
                       // literal.
                       swCodeWriter.WriteLine(@"TASK IEC60870Task" + n.ToString() + " (PRIORITY := " + iTaskPriorityInt.ToString() + ", INTERVAL := " + cTimeProperty.gtyValue.sValue + ");");
                    }

                    if (blTaskWrited)
                    {
                       // create Task <-> Program Relation
                       blTaskWrited = false;
                       swCodeWriter.WriteLine(@"IEC60870_MAIN_PRG");
                    }

                    foreach (string sTaskFunction in cLSortFBName)
                    {
                       swCodeWriter.WriteLine(sTaskFunction);
                    }

                    swCodeWriter.WriteLine(@"END_TASK");
                }
            }
            swCodeWriter.WriteLine(@"END_RESOURCE");
            swCodeWriter.WriteLine("");
        }



        /// <summary>
        /// Writes one LIBRARY block for each configured library that passes both filters, then
        /// ComHandshake.lib when both flags are set. The lines after the library name are the same
        /// fixed text for every library.
        /// </summary>
        private void Generate_Libraries(bool xComHandshakePOU, bool xCOM0_Used)
        {
            bool blLib = false;
            string sTarget;

            // Additional used libraries
            foreach (CPropertyModel.CLibrary cLibrary in CGlobal.cPropertyModel.GetLibraries())
            {
                blLib = true;
                // A library with conditions is kept only if some direct child's class name is in
                // its Condition list; a library with no conditions is kept regardless of the
                // children.
                if ((_tnMainNodeRef.Nodes.Count != 0) && (cLibrary.Condition.Count != 0))
                {
                    blLib = false;
                    foreach (ITreeNode iNodeType in _tnMainNodeRef.Nodes)
                    {
                        string sFoundInList = cLibrary.Condition.Find(x => x == iNodeType.GetType().Name);
                        if (sFoundInList != null)
                        {
                            blLib = true;
                            break;
                        }
                    }
                }


                # region Target Cond


                // Any target other than the three listed is treated as 8xx for the device filter.
                sTarget = "8xx";
                if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx)
                {
                    sTarget = "8xx";
                }
                else if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                {
                    sTarget = "IPC";
                }
                else if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
                {
                    sTarget = "PFC200";
                }



                // A null UsingDevice means no device filter, while a non-null but empty list
                // excludes the library on every target.
                if (cLibrary.UsingDevice != null)
                {
                    blLib = blLib && (cLibrary.UsingDevice.Find(x => x == sTarget ) != null);
                }
                #endregion


                if (blLib)
                {
                    // Write ID for the library
                    swCodeWriter.WriteLine("LIBRARY");
                    swCodeWriter.WriteLine(cLibrary.Name);
                    swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                    swCodeWriter.WriteLine("NumOfPOUs: 1");
                    swCodeWriter.WriteLine("IEC61850_CDC_ACD: 2048");
                    swCodeWriter.WriteLine("NumOfGVLs: 1");
                    swCodeWriter.WriteLine("Globale_Variablen: 2048");
                    swCodeWriter.WriteLine("END_LIBRARY");
                    swCodeWriter.WriteLine("");
                }
            }

            // ComHandshake.lib is referenced exactly when both flags are set, which is also the
            // only case in which Generate_ComHandshakePOU writes the block that calls
            // ComHandshakeOpen, ComHandshakeClose and the RTS/CTS functions.
            if (xComHandshakePOU)
            {
                // Additional used libraries
                if (xCOM0_Used)
                {
                    // Write ID for the library
                    swCodeWriter.WriteLine("LIBRARY");
                    swCodeWriter.WriteLine("ComHandshake.lib");
                    swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                    swCodeWriter.WriteLine("NumOfPOUs: 1");
                    swCodeWriter.WriteLine("IEC61850_CDC_ACD: 2048");
                    swCodeWriter.WriteLine("NumOfGVLs: 1");
                    swCodeWriter.WriteLine("Globale_Variablen: 2048");
                    swCodeWriter.WriteLine("END_LIBRARY");
                    swCodeWriter.WriteLine("");
                }
            }
        }

        /// <summary>
        /// Generate POU IEC870_ComHandshake
        /// </summary>
        private void Generate_ComHandshakePOU(bool xTargetController, bool xCOM0_Used)
        {
            // With the flag set, the full block is written, with real COM port handling only when
            // COM0 is used; otherwise the actions hold empty statements. Both branches declare the
            // same inputs, outputs and action names, so code that uses IEC870_ComHandshake sees
            // the same interface either way.
            if (xTargetController)
            {
                swCodeWriter.WriteLine("FUNCTION_BLOCK IEC870_ComHandshake");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine(C_TAB + "iComPort\t\t: INT;");
                swCodeWriter.WriteLine(C_TAB + "pKBUS_DW\t\t: POINTER TO ARRAY[0..1] OF WORD;");
                swCodeWriter.WriteLine(C_TAB + "wKBUS_ADR\t\t: WORD;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("VAR_OUTPUT");
                swCodeWriter.WriteLine(C_TAB + "xRTS" + "\t\t\t:" + " " + "BOOL" + ";");
                swCodeWriter.WriteLine(C_TAB + "xOpen" + "\t\t\t:" + " " + "BOOL" + ";");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("VAR");

                // The COM handle and the open/close blocks are declared only when COM0 is used,
                // matching the actions below that reference them only under the same condition.
                if (xCOM0_Used)
                {
                    swCodeWriter.WriteLine(C_TAB + "fbComOpen\t\t: ComHandshakeOpen;");
                    swCodeWriter.WriteLine(C_TAB + "fbComClose\t\t: ComHandshakeClose;");
                    swCodeWriter.WriteLine(C_TAB + "opt1\t\t\t: ComHandshake_Option := 1;" + C_TAB + "(* ??? *)");
                    swCodeWriter.WriteLine(C_TAB + "dwComHandle\t\t: DWORD;");
                }
                swCodeWriter.WriteLine(C_TAB + "n\t\t\t\t: INT;");
                swCodeWriter.WriteLine(C_TAB + "fbRdIn\t\t\t: READ_INPUT_WORD;");
                swCodeWriter.WriteLine(C_TAB + "fbWrOut\t\t\t: WRITE_OUTPUT_WORD;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)" );
                swCodeWriter.WriteLine(@";");
                swCodeWriter.WriteLine(@"END_FUNCTION_BLOCK" );
                swCodeWriter.WriteLine(@"" );
                // The read and write actions move two consecutive words between the addresses
                // starting at wKBUS_ADR and the array behind pKBUS_DW; they are written whether or
                // not COM0 is used.
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ActionReadDW:" );
                swCodeWriter.WriteLine(@"fbRdIn(WORD_ADDRESS := (wKBUS_ADR + 0), VALUE => pKBUS_DW^[0]);" );
                swCodeWriter.WriteLine(@"fbRdIn(WORD_ADDRESS := (wKBUS_ADR + 1), VALUE => pKBUS_DW^[1]);" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ActionWriteDW:" );
                swCodeWriter.WriteLine(@"fbWrOut(WORD_ADDRESS := (wKBUS_ADR + 0), VALUE := pKBUS_DW^[0]);" );
                swCodeWriter.WriteLine(@"fbWrOut(WORD_ADDRESS := (wKBUS_ADR + 1), VALUE := pKBUS_DW^[1]);" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "Close:" );
                if (xCOM0_Used)
                {
                    // Close calls the close block twice in a row, first with xEnable TRUE and then
                    // with FALSE, before clearing xOpen.
                    swCodeWriter.WriteLine("fbComClose(xEnable:= TRUE, hPort:= dwComHandle, xConfirm=> , eStatus=> );");
                    swCodeWriter.WriteLine("fbComClose(xEnable:= FALSE, hPort:= dwComHandle, xConfirm=> , eStatus=> );");
                }
                swCodeWriter.WriteLine("xOpen := FALSE;");
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "Open:" );
                if (xCOM0_Used)
                {
                    // Open does its work only while xOpen is FALSE. It calls the open block twice
                    // with xEnable TRUE and once with FALSE, then treats the port as open when the
                    // handle is neither 0 nor 16#FFFFFFFF.
                    swCodeWriter.WriteLine("IF (xOpen = FALSE) THEN");
                    swCodeWriter.WriteLine(C_TAB + "FOR n := 0 TO 1 DO" );
                    swCodeWriter.WriteLine(C_TAB + C_TAB + "fbComOpen(xEnable:= TRUE,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "port:= iComPort,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "options:= opt1,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "xConfirm=> ,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "hPort=> dwComHandle,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "eStatus=> );");
                    swCodeWriter.WriteLine(C_TAB + "END_FOR");
                    swCodeWriter.WriteLine(C_TAB + "fbComOpen(xEnable:= FALSE,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + "port:= iComPort,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + "options:= opt1,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + "xConfirm=> ,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + "hPort=> dwComHandle,");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + "eStatus=> );");
                    swCodeWriter.WriteLine(C_TAB + "xOpen := (dwComHandle <> 0) AND (dwComHandle <> 16#FFFFFFFF);");
                    swCodeWriter.WriteLine("END_IF");
                }
                else
                {
                    swCodeWriter.WriteLine(";");
                }
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ReadRTS:" );
                if (xCOM0_Used)
                {
                    swCodeWriter.WriteLine("xRTS := ComHandshakeGetRTSSync(dwComHandle);");
                }
                else
                {
                    swCodeWriter.WriteLine(";");
                }
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "CTS_SetHigh:" );
                if (xCOM0_Used)
                {
                    swCodeWriter.WriteLine("ComHandshakeSetCTSSync(dwComHandle, FALSE);");
                }
                else
                {
                    swCodeWriter.WriteLine(";");
                }
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "CTS_SetLow:" );
                if (xCOM0_Used)
                {
                    swCodeWriter.WriteLine("ComHandshakeSetCTSSync(dwComHandle, TRUE);");
                }
                else
                {
                    swCodeWriter.WriteLine(";");
                }
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
            }
            else
            {
                // Generate Dummy, no Library is used
                swCodeWriter.WriteLine("FUNCTION_BLOCK IEC870_ComHandshake");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine(C_TAB + "iComPort\t\t: INT;");
                swCodeWriter.WriteLine(C_TAB + "pKBUS_DW\t\t: POINTER TO ARRAY[0..1] OF WORD;");
                swCodeWriter.WriteLine(C_TAB + "wKBUS_ADR\t\t: WORD;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("VAR_OUTPUT");
                swCodeWriter.WriteLine(C_TAB + "xRTS" + "\t\t\t:" + " " + "BOOL" + ";");
                swCodeWriter.WriteLine(C_TAB + "xOpen" + "\t\t\t:" + " " + "BOOL" + ";");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)" );
                swCodeWriter.WriteLine(@";");
                swCodeWriter.WriteLine(@"END_FUNCTION_BLOCK" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ActionReadDW:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ActionWriteDW:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "Close:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "Open:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "ReadRTS:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "CTS_SetHigh:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
                swCodeWriter.WriteLine(@"ACTION" + C_TAB + "CTS_SetLow:" );
                swCodeWriter.WriteLine(@";" );
                swCodeWriter.WriteLine(@"END_ACTION" );
                swCodeWriter.WriteLine(@"" );
            }
        }

        /// <summary>
        /// Writes IEC870_ConfigTool with a fixed interface. Only on the PFC200 and IPC targets does
        /// it declare and call configToolFB, passing every input and output through. On other
        /// targets the body copies bEnable to bDone and sets iFbResult to 2.
        /// </summary>
        private void Generate_ConfigToolPOU()
        {
            bool blPOUExists = CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 || 
                                CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;

            swCodeWriter.WriteLine("FUNCTION_BLOCK IEC870_ConfigTool");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine(C_TAB + "bEnable                     : BOOL;");
            swCodeWriter.WriteLine(C_TAB + "stCallString" + C_TAB + "            : STRING(250);");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_OUTPUT");
            swCodeWriter.WriteLine(C_TAB + "bDone" + C_TAB + "\t\t\t            : BOOL;");
            swCodeWriter.WriteLine(C_TAB + "bBusy" + C_TAB + "\t\t\t            : BOOL;");
            swCodeWriter.WriteLine(C_TAB + "stResultString" + C_TAB + "            : STRING;");
            swCodeWriter.WriteLine(C_TAB + "iFbResult" + C_TAB + "\t\t            : INT;");
            swCodeWriter.WriteLine(C_TAB + "iConfigToolResult           : INT;");
            swCodeWriter.WriteLine(C_TAB + "stConfigToolErrorString" + C_TAB + "    : STRING(150);");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");

            if (blPOUExists)
            {
                swCodeWriter.WriteLine(C_TAB + "fbCT" + C_TAB + "\t\t\t\t    : configToolFB;");
            }

            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)" );

            if (blPOUExists)
            {
                swCodeWriter.WriteLine("fbCT(bEnable                := bEnable,");
                swCodeWriter.WriteLine("     stCallString            := stCallString,");
                swCodeWriter.WriteLine("     bDone                   => bDone,");
                swCodeWriter.WriteLine("     bBusy                   => bBusy,");
                swCodeWriter.WriteLine("     stResultString          => stResultString,");
                swCodeWriter.WriteLine("     iFbResult               => iFbResult,");
                swCodeWriter.WriteLine("     iConfigToolResult       => iConfigToolResult,");
                swCodeWriter.WriteLine("     stConfigToolErrorString => stConfigToolErrorString);");
            }
            else
            {
                swCodeWriter.WriteLine("bDone := bEnable;");
                swCodeWriter.WriteLine("iFbResult := 2;");
            }


            swCodeWriter.WriteLine("END_FUNCTION_BLOCK");
        }



        /// <summary>
        /// Erzeugung der Visu für Server und Clients
        /// </summary>
        private void Generate_Visu()
        {
            // Separate counters per type, numbered in tree order as in GetElreViaNames, so each
            // visualisation names the program with the same number. 101 and 104 clients get one
            // visualisation per child node rather than one per client.
            int nServerCounter101 = 1;
            int nServerCounter104 = 1;
            int nClientConnectionCounter101 = 1;
            int nClientCounter103 = 1;
            int nClientConnectionCounter104 = 1;
            foreach (ITreeNode iChild in _tnMainNodeRef.Nodes)
            {
                //Hier entscheiden ob Server 101/104 oder Client 104
                if (iChild.GetType().Name == "CServer101")
                {
                    this.GenerateServerVisu(nServerCounter101, iChild);
                    nServerCounter101++;
                }
                else if (iChild.GetType().Name == "CServer104")
                {
                    this.GenerateServerVisu(nServerCounter104, iChild);
                    nServerCounter104++;
                }
                else if (iChild.GetType().Name == "CClient101")
                {
                    //Hier müssen erst die ClientConnectionsVisus generiert werden
                    int nTmpCounter = 1;

                    TreeNode tnTmpNode = (TreeNode)iChild;
                    // nTmpCounter numbers the children 1 to n inside this client. The second 101
                    // client with three children yields ClientConnection101VISU_2_1 to _2_3, bound
                    // to IEC60870_ClientPRG_2_101.aSlaveConnection[1] to [3]. A client with no
                    // children writes nothing but still advances the client counter.
                    foreach (ITreeNode iTmpChildNode in tnTmpNode.Nodes)
                    {
                        this.GenerateClientConnectionVisu(nClientConnectionCounter101, nTmpCounter, iChild);
                        nTmpCounter++;
                    }
                    nClientConnectionCounter101++;
                }
                else if (iChild.GetType() == typeof(CClient103))
                {
                    this.GenerateClient103Visu(nClientCounter103, iChild);
                    nClientCounter103++;
                }
                else if (iChild.GetType().Name == "CClient104")
                {
                    //Hier müssen erst die ClientConnectionsVisus generiert werden
                    int nTmpCounter = 1;

                    TreeNode tnTmpNode = (TreeNode)iChild;
                    foreach (ITreeNode iTmpChildNode in tnTmpNode.Nodes)
                    {
                        this.GenerateClientConnectionVisu(nClientConnectionCounter104, nTmpCounter, iChild);
                        nTmpCounter++;
                    }
                    nClientConnectionCounter104++;
                }
            }
        }

        /// <summary>
        /// Writes one server visualisation named IEC60870_ServerVISU_ followed by the number and
        /// _101 or _104. For a 104 server, the template reference depends on MaxClients being
        /// exactly 5. The bound program is the server program, except for a 104 server whose
        /// TaskComm and TaskInfoObj both exist and differ, which binds to its com-task program.
        /// </summary>
        private void GenerateServerVisu(int nNr, ITreeNode iNode)
        {
            string sAddString = "";

            if (iNode.GetType() == typeof(CServer101))
            {
                sAddString = "_101";
            }
            else if (iNode.GetType() == typeof(CServer104))
            {
                sAddString = "_104";
            }

            swCodeWriter.WriteLine("VISUALISATION IEC60870_ServerVISU_" + nNr.ToString() + sAddString + " _VISU_TYPES : 0,3");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 1");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            if (iNode.GetType() == typeof(CServer104))
            {
                // MaxClients is parsed with Convert.ToInt32, so a non-numeric value throws and
                // ends the run with false, while null parses as 0 and selects the _MC template.
                int nNumMaxClients = Convert.ToInt32(iNode.GetPropertyValueByName("MaxClients"));
                if (nNumMaxClients == 5)
                {
                    swCodeWriter.WriteLine("_REF : 'VTMP870_LogServer104_ML'");
                }
                else
                {
                    swCodeWriter.WriteLine("_REF : 'VTMP870_LogServer104_MC'");
                }
            }
            else
            {
                swCodeWriter.WriteLine("_REF : 'VTMP870_LogServer101'");
            }
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("FB");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");

            if (iNode.GetType() == typeof(CServer101))
            {
                swCodeWriter.WriteLine("IEC60870_ServerPRG_" + nNr.ToString() + "_101");
            }
            else
            {
                //control of use comport wee need to control the server to use combinded tasks to create relation to correctly visu
                int nNumMaxClients =  Convert.ToInt32(iNode.GetPropertyValueByName("MaxClients"));
                
                CProperty cPrioProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskInfoObj");
                CProperty cTaskCommProperty = iNode.Properties.Find(x => x.gtyXMLSave.sName == "TaskComm");

                // Both MaxClients branches choose the program name the same way, so the bound name
                // depends only on TaskComm and TaskInfoObj.
                if (nNumMaxClients == 5)
                {
                    if ((cTaskCommProperty != null) && (cPrioProperty != null))
                    {
                        if (cTaskCommProperty.gtyValue.sValue == cPrioProperty.gtyValue.sValue)
                        {
                            swCodeWriter.WriteLine("IEC60870_ServerPRG_" + nNr.ToString() + "_104");
                        }
                        else
                        {
                            swCodeWriter.WriteLine("IEC60870_ComTaskPRG_" + nNr.ToString() + "_104");
                        }
                    }
                    else 
                    {
                        swCodeWriter.WriteLine("IEC60870_ServerPRG_" + nNr.ToString() + "_104");
                    }
                }
                else
                {
                    if ((cTaskCommProperty != null) && (cPrioProperty != null))
                    {
                        if (cTaskCommProperty.gtyValue.sValue == cPrioProperty.gtyValue.sValue)
                        {
                            swCodeWriter.WriteLine("IEC60870_ServerPRG_" + nNr.ToString() + "_104");
                        }
                        else
                        {
                            swCodeWriter.WriteLine("IEC60870_ComTaskPRG_" + nNr.ToString() + "_104");
                        }
                    }
                    else 
                    {
                        swCodeWriter.WriteLine("IEC60870_ServerPRG_" + nNr.ToString() + "_104");
                    }
                }
            }
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 0,0,876,366,438,183");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine("_THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }

        /// <summary>
        /// Writes one visualisation for connection nNr of client number iClientNr, bound to element
        /// nNr of that client program's aSlaveConnection array, numbered from 1 as Generate_Visu
        /// passes it. For a node of any other type the VISUALISATION header line is not written.
        /// </summary>
        private void GenerateClientConnectionVisu(int iClientNr, int nNr, ITreeNode iNode)
        {
            if (iNode.GetType() == typeof(CClient101))
            {
                swCodeWriter.WriteLine("VISUALISATION IEC60870_ClientConnection101VISU_" + iClientNr.ToString() + "_" + nNr.ToString() + " _VISU_TYPES : 0,3");
            }
            else if (iNode.GetType() == typeof(CClient104))
            {
                swCodeWriter.WriteLine("VISUALISATION IEC60870_ClientConnection104VISU_" + iClientNr.ToString() + "_" + nNr.ToString() + " _VISU_TYPES : 0,3");
            }
            else if (iNode.GetType() == typeof(CClient103))
            {
                swCodeWriter.WriteLine("VISUALISATION IEC60870_ClientConnection103VISU_" + iClientNr.ToString() + "_" + nNr.ToString() + " _VISU_TYPES : 0,3");
            }

            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 1");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            // Only 101 clients use the IEC60870_TLG_101 template; 103 and 104 clients share
            // IEC60870_TLG.
            if (iNode.GetType() == typeof(CClient101))
            {
                swCodeWriter.WriteLine("_REF : 'IEC60870_TLG_101'");
            }
            else
            {
                swCodeWriter.WriteLine("_REF : 'IEC60870_TLG'");
            }
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("FB");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");

            if (iNode.GetType() == typeof(CClient101))
            {
                swCodeWriter.WriteLine("IEC60870_ClientPRG_" + iClientNr.ToString() + "_101" + ".aSlaveConnection[" + nNr.ToString() + "]");
            }
            else if (iNode.GetType() == typeof(CClient104))
            {
                swCodeWriter.WriteLine("IEC60870_ClientPRG_" + iClientNr.ToString() + "_104" + ".aSlaveConnection[" + nNr.ToString() + "]");
            }
            else if (iNode.GetType() == typeof(CClient103))
            {
                swCodeWriter.WriteLine("IEC60870_ClientPRG_" + iClientNr.ToString() + "_103" + ".aSlaveConnection[" + nNr.ToString() + "]");
            }


            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 0,0,876,366,438,183");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine("_THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }


        /// <summary>
        /// Writes one visualisation per 103 client, bound to the client program as a whole rather
        /// than to one aSlaveConnection element.
        /// </summary>
        private void GenerateClient103Visu(int nNr, ITreeNode iNode)
        {
            swCodeWriter.WriteLine("VISUALISATION IEC60870_ClientVISU_" + nNr.ToString() + "_103 _VISU_TYPES : 0,3");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 1");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            swCodeWriter.WriteLine("_REF : 'VTMP870_LogClient103'");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("FB");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("IEC60870_ClientPRG_" + nNr.ToString() + "_103" );
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 0,0,876,366,438,183");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine("_THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }

        /// <summary>
        /// Returns the largest object count among the children of tnNode, each child counted over
        /// its own children. With sGAMode "1", each object is weighted by its node ID: the listed
        /// IDs count two and all others count one. Otherwise every object counts one. Example in
        /// mode "1": a child holding objects with IDs 1, 2 and 30 counts 1 + 2 + 2 = 5, and with a
        /// second child counting 3 the result is 5. With no children the result is 0.
        /// </summary>
        private uint CntObjects(TreeNode tnNode, string sGAMode)
        {
            int nType = -1;
            uint nHlp = 0;
            uint nCnt = 0;
            foreach (TreeNode tnHlp in tnNode.Nodes)
            {
                if (sGAMode == "1")
                {
                    // Reset for each child, so the result is a per-child maximum, not a total over
                    // the whole client.
                    nCnt = 0;
                    foreach (TreeNode tnNode2 in tnHlp.Nodes)
                    {
                        // Every grandchild must be a CObjectClient, otherwise the cast throws
                        // InvalidCastException. A non-numeric node ID makes Convert.ToInt32 throw
                        // FormatException. Either one ends the run with false.
                        CObjectClient objClient = (CObjectClient)tnNode2;
                        nType = Convert.ToInt32(objClient.GetNodeID());
                        switch (nType)
                        {
                            // The default label comes first, but C# matches case labels regardless
                            // of their order, so only IDs not listed below count one.
                            default: // one counter
                                    nCnt++;	
                                    break;
                            case 2: case 4: case 6: case 8: case 10:// two counters
                            case 12: case 14: case 16: case 17: case 18:// two counters
                            case 19: // two counters
                                nCnt += 2;
                                break;
                            case 30: case 31: case 32: case 33: case 34: // two counters
                            case 35: case 36: case 37: case 38: case 39: // two counters
                            case 40: // two counters
                                nCnt += 2;
                                break;
                        }
                    }        
                    nHlp = Math.Max(nHlp, nCnt);
                }
                else
                {
                    // Outside mode "1", the object count is just the number of grandchildren,
                    // whatever their IDs.
                    nHlp = Math.Max(Convert.ToUInt32(tnHlp.Nodes.Count), nHlp);                   
                }
            }           
            return nHlp;
        }
    }
}
