/*
 * Writes a text export of PLC source for an IEC 61850 server, built from the configured tree. The
 * export holds a list of function blocks to delete, the logical device and logical node blocks, a
 * server program, a GOOSE subscriber selector function, test code, two tasks, a global variable
 * list and library entries. GenerateCode opens one StreamWriter, stored in a static field, and
 * each other method appends to it in a fixed order until GenerateCode closes it. The logical node
 * generator fills shared static lists of attribute variables by reference, and the server program
 * and global variable list are later built from those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Xml;

namespace IEC61850Konfigurator
{
    /// <summary>
    /// The class keeps no instance state. Every field is static, so two generations running at the
    /// same time would write into the same writer and the same lists. GenerateCode recreates the
    /// lists and sub-generators at the start of each run.
    /// </summary>
    public static class CcodeGenerator
    {
        /// <summary>
        /// Generator for the logical device block. GenerateCode replaces it with a new instance
        /// before each use.
        /// </summary>
        private static CCodeGenerator_LDevice clsCG_LDevice = new CCodeGenerator_LDevice();
        /// <summary>
        /// Generator for each logical node block. It is only created inside GenerateCode, so it
        /// stays null until the first run.
        /// </summary>
        private static CCodeGenerator_LNode clsCG_LNode;

        /// <summary>
        /// Class properties collected by the logical node generator, which receives this list by
        /// reference. It is recreated empty on each run.
        /// </summary>
        private static List<CiecClassProperty> glGlovalVarProperties = new List<CiecClassProperty>();

        /// <summary>
        /// Attribute variable records gathered by the logical node generator. SetInitValue,
        /// SetProcessValue and GenerateGlobalVars turn each record into one-time initialisation
        /// code, cyclic copy code and VAR_GLOBAL declarations, so the list must be filled before
        /// any of them runs.
        /// </summary>
        private static List<CGlobal.stcAttributeValue> glGlobalVarList = new List<CGlobal.stcAttributeValue>();
        /// <summary>
        /// Sub data objects collected by the logical node generator, kept sorted by their string
        /// key and recreated on each run.
        /// </summary>
        private static SortedList<string, CdataObject> lSubDataObjects = new SortedList<string, CdataObject>();

        /// <summary>
        /// Single output writer shared by all methods. GenerateCode opens and closes it. Helpers
        /// that take no writer parameter write to this field directly, so they only work while a
        /// generation is in progress.
        /// </summary>
        private static System.IO.StreamWriter FileWriter;

        private const string C_GVL_NAME = "IEC 61850 Generated Globale_Variablen";
        private const string C_TAB = "\t";

        /// <summary>
        /// These counters set the upper bounds of the global string and octet arrays that
        /// GenerateGlobalVars declares as ARRAY[0..n]. Because the lower bound is 0, a counter of 0
        /// still yields one element. They are read only after the logical nodes have been
        /// generated.
        /// </summary>
        public static int gnSTRING32_Ix = 0; //Anzahl STRING32 
        public static int gnSTRING64_Ix = 0; //Anzahl STRING64 
        public static int gnSTRING129_Ix = 0; //Anzahl STRING129 
        public static int gnSTRING255_Ix = 0; //Anzahl STRING255 
        public static int gnUCSTRING255_Ix = 0; //Anzahl UCSTRING255 
        public static int gnOCTED64_Ix = 0; //Anzahl Bitstrings 
        public static int gnOCTED255_Ix = 0; //Anzahl Bitstrings

        /// <summary>
        /// starte die Codegenerierung für ElreVia V2.3
        /// </summary>
        /// <param name="TreeView">Der Treeview</param>
        /// <param name="lLNLoadFromElreVia">Liste, der ausgewählten LN, welche übernommen werden soll</param>
        /// <param name="sPath">eigener Speicherort oder leer, dann wird im Verzeichnis des Pipe-Datenaustauschs gespeichert</param>
        public static void GenerateCode(TreeView TreeView, List<string> lLNLoadFromElreVia, string sPath = "")
        {
            // Any exception, from opening the file or from any generation step, ends the run in
            // the catch below. The catch shows an error box and closes the writer, and whatever
            // text was already flushed stays in the file.
            try
            {
                // The first tree node is taken as the server. An empty tree or a node of another
                // type throws here, and that also ends in the catch.
                CServer GeneratingServer = (CServer)TreeView.Nodes[0];

                // A given path takes priority. Otherwise the file IEC61850.exp is written into the
                // pipe data exchange folder. StreamWriter overwrites an existing file at either
                // location.
                if (!string.IsNullOrEmpty(sPath))
                {
                    FileWriter = new System.IO.StreamWriter(sPath);
                }
                else
                {
                    FileWriter = new StreamWriter(CGlobal.tyPipeDataExchange.sReadFilePath + @"\IEC61850.exp");
                }

                // These counters are cleared before the logical nodes are generated, so array
                // bounds from a previous run do not carry into this one.
                gnSTRING32_Ix = 0;  //Anzahl STRING32 
                gnSTRING64_Ix = 0;  //Anzahl STRING64 
                gnSTRING255_Ix = 0;   //Anzahl STRING255 
                gnUCSTRING255_Ix = 0;   //Anzahl UCSTRING255 
                gnOCTED64_Ix = 0;   //Anzahl Bitstrings 
                gnOCTED255_Ix = 0;   //Anzahl Bitstrings

                // Fresh collections and generators for this run. The logical node generator fills
                // the collections by reference further down.
                lSubDataObjects = new SortedList<string, CdataObject>();

                clsCG_LDevice = new CCodeGenerator_LDevice();

                clsCG_LNode = new CCodeGenerator_LNode();

                glGlovalVarProperties = new List<CiecClassProperty>();

                glGlobalVarList = new List<CGlobal.stcAttributeValue>();

                // Reads the server property sMaxClients into CGlobal.gnMaxClients. Negative
                // numbers are clamped to 0, and text that Convert.ToInt32 cannot parse sets 1: "4"
                // gives 4, "-2" gives 0, "abc" gives 1. The loop stops at the first matching
                // property. If there is none, gnMaxClients keeps its previous value.
                foreach (CiecClassProperty tySub in GeneratingServer.lProperties)
                {
                    if (tySub.gtyXMLSave.sName == "sMaxClients")
                    {
                        try
                        {
                            CGlobal.gnMaxClients = Math.Max(Convert.ToInt32(tySub.gtyValue.sValue), 0);
                            break;
                        }
                        catch
                        {
                            CGlobal.gnMaxClients = 1;
                            break;
                        }
                    }
                }

                // The block between FBToDelete_START and FBToDelete_END lists, as
                // ";IEC61850_<name>" lines, each requested name that matches neither a logical
                // node text in any server and logical device nor a data set name.
                FileWriter.WriteLine(";FBToDelete_START");

                bool bExist;
                CServer clsServer;
                ClogicalDevice clsLogicalDevice;

                //Liefere komplette Codegeneration
                foreach (string sLNLoadFromElreVia in lLNLoadFromElreVia)
                {
                    // A name counts as existing if it matches a logical node in any device or any
                    // data set. The break only leaves the innermost loop, so the outer loops keep
                    // scanning, and once bExist is true nothing sets it back.
                    bExist = false;

                    foreach (TreeNode tnCServer in TreeView.Nodes)
                    {
                        clsServer = (CServer)tnCServer;

                        foreach (TreeNode tnCLog in clsServer.Nodes)
                        {
                            clsLogicalDevice = (ClogicalDevice)tnCLog;

                            // The foreach casts every child of a logical device to ClogicalNode. A
                            // child of another type throws InvalidCastException, which ends the
                            // run in GenerateCode's catch.
                            foreach (ClogicalNode tnCLNode in clsLogicalDevice.Nodes)
                            {
                                if (sLNLoadFromElreVia == tnCLNode.Text)
                                {
                                    bExist = true;
                                    break;
                                }
                            }
                        }
                    }

                    foreach (CdataSet clsDataSet in CGlobal.glDataSet)
                    {
                        if (clsDataSet.sName == sLNLoadFromElreVia)
                        {
                            bExist = true;
                            break;
                        }
                    }

                    // For example, a requested name XCBR1 with no matching logical node and no
                    // matching data set produces the line ";IEC61850_XCBR1".
                    if (!bExist)
                        FileWriter.WriteLine(";IEC61850_" + sLNLoadFromElreVia);
                }

                FileWriter.WriteLine(";FBToDelete_END");

                FileWriter.WriteLine("");

                // Code is generated only when the server has at least one logical device.
                // Otherwise the file holds just the delete block. Only the first logical device
                // and its logical nodes are turned into blocks here.
                if (GeneratingServer.Nodes.Count > 0)
                {
                    ClogicalDevice LogicalDeviceRoot = (ClogicalDevice)GeneratingServer.Nodes[0];

                    // The model check runs on the first logical device before any block for it is
                    // written.
                    CTestCodeGen.CheckModel(LogicalDeviceRoot);

                    clsCG_LDevice.Create_LogicalDevice(FileWriter, LogicalDeviceRoot);

                    // Each logical node adds its attribute variables, properties and sub data
                    // objects to the shared collections. This must finish before
                    // Create_IEC61850_Server and GenerateGlobalVars, which read glGlobalVarList.
                    foreach (ClogicalNode LogicalNodeRoot in LogicalDeviceRoot.Nodes)
                    {
                        clsCG_LNode.Create_LogicalNode(ref lSubDataObjects, ref glGlobalVarList, ref glGlovalVarProperties, FileWriter, LogicalNodeRoot);
                    }

                    // The order of the following calls sets the order of the sections in the
                    // export: server program, subscriber selector, test code, tasks, test type,
                    // global variables, then libraries.
                    Create_IEC61850_Server(FileWriter, LogicalDeviceRoot);

                    Create_SubscriberSelector(FileWriter);

                    CTestCodeGen.Create_TestCode(FileWriter);

                    // Tasks and global variables read the server settings again from the first
                    // tree node, the same node as GeneratingServer.
                    GenerateTasks((CServer)TreeView.Nodes[0]);

                    CTestCodeGen.Create_TestDUT(FileWriter);

                    GenerateGlobalVars((CServer)TreeView.Nodes[0], TreeView);

                    GenerateLibraries();
                }

                // Closing flushes the remaining buffered text to the file and releases it.
                FileWriter.Close();
            }
            catch (System.Exception)
            {
                // The error text is looked up by key in the program description, and the exception
                // itself is not shown.
                MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_AdminModeStart"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (FileWriter != null)
                    FileWriter.Close();
            }
        }

        /// <summary>
        /// Writes the global variable list. It contains constants sized from the data sets and
        /// server settings, string and octet arrays sized by the counters, time sync and accepted
        /// IP variables, optional clock module I/O, the attribute and GOOSE subscriber variables,
        /// and the saved project XML inside a comment.
        /// </summary>
        private static void GenerateGlobalVars(CServer Server, TreeView TreeView)
        {
            int i;

            // nMaxDataSetEntries starts at 100, so C_IEC61850_MAX_DATASET_ENTRY is never below
            // 100. For each data set, nAllDataSetEntries adds the running maximum after that data
            // set.
            int nMaxDataSetEntries = 100;
            int nEntriesCount = 0;
            int nAllDataSetEntries = 0;
            string sKeepAlive = "10";

            // KeepAlive is read from the server properties as a number of seconds. Without it the
            // constant becomes t#10s.
            CiecClassProperty RptSec = Server.lProperties.Find(delegate (CiecClassProperty sProp) { return sProp.gtyXMLSave.sName == "KeepAlive"; });
            if (RptSec != null)
                sKeepAlive = RptSec.gtyValue.sValue;

            // A data set's size is its entry count plus what GetCDCEntryCount adds for each entry.
            // Example with two data sets sized 30 and 150: after the first, the maximum is 100 and
            // the sum is 100; after the second, the maximum is 150 and the sum is 250.
            foreach (CdataSet DataSet in CGlobal.glDataSet)
            {
                nEntriesCount = DataSet.gaDataSetEntries.Count;

                for (i = 0; i < DataSet.gaDataSetEntries.Count; i++)
                {
                    CdataSetEntry CurrentDataSetEntry = (CdataSetEntry)DataSet.gaDataSetEntries[i];
                    GetCDCEntryCount(CurrentDataSetEntry, ref nEntriesCount);
                }

                nMaxDataSetEntries = Math.Max(nMaxDataSetEntries, nEntriesCount);
                nAllDataSetEntries += nMaxDataSetEntries;
            }

            // Each dynamic data set reserves 50 entries, so gsDynamicDSSize "2" raises the sum by
            // 100. Convert.ToInt32 throws on non-numeric text, which ends the run in
            // GenerateCode's catch.
            nAllDataSetEntries += Convert.ToInt32(CGlobal.gsDynamicDSSize) * 50;

            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @GLOBAL_VARIABLE_LIST := 'IEC 61850 Generated Globale_Variablen' *)");
            FileWriter.WriteLine("(* @PATH := '' *)");
            FileWriter.WriteLine("(* Generated on: " + DateTime.Now.ToString() + " *)");
            FileWriter.WriteLine("(* IEC61850 Configurator version: 2.0.33 - 2015-08-25 *)");

            FileWriter.WriteLine("VAR_GLOBAL CONSTANT");
            // C_IEC61850_MAX_CLIENTS uses the value read from sMaxClients in GenerateCode, so that
            // read must happen first.
            FileWriter.WriteLine("\tC_IEC61850_MAX_CLIENTS\t\t\t: BYTE := " + CGlobal.gnMaxClients.ToString() + ";");
            FileWriter.WriteLine("\tC_IEC61850_MAX_REPORTBUFFER_SIZE\t\t\t: DINT := " + CGlobal.gsReportBufferSize + ";");
            FileWriter.WriteLine("\tC_IEC61850_MAX_DATASET_ENTRY\t\t\t: WORD := " + nMaxDataSetEntries + ";");
            FileWriter.WriteLine("\tC_IEC61850_ALL_DATASET_ENTRIES\t\t\t: DWORD := " + nAllDataSetEntries + ";");
            // The data set constant is the static data set count plus the dynamic ones. For
            // example, 3 data sets and gsDynamicDSSize "2" give 5.
            FileWriter.WriteLine("\tC_IEC61850_MAX_DATASETS\t\t\t: WORD := " + (CGlobal.glDataSet.Count + Convert.ToInt32(CGlobal.gsDynamicDSSize)) + ";");
            // The KeepAlive text is inserted unchanged, so "10" becomes t#10s.
            FileWriter.WriteLine("\tC_IEC61850_KEEPALIVE_TIME\t\t\t: TIME := t#" + sKeepAlive + "s;");
            FileWriter.WriteLine("END_VAR");

            FileWriter.WriteLine("");

            //Global Variablen
            FileWriter.WriteLine("VAR_GLOBAL");
            // Array bounds come from the counters. ARRAY[0..n] has n+1 elements, so a counter of 3
            // declares four elements.
            FileWriter.WriteLine("\tgaVisSTRING32\t\t\t\t\t    : ARRAY[0.." + gnSTRING32_Ix.ToString() + "] OF tyIEC61850_AT_VisSTRING32;");
            FileWriter.WriteLine("\tgaVisSTRING64\t\t\t\t\t    : ARRAY[0.." + gnSTRING64_Ix.ToString() + "] OF tyIEC61850_AT_VisSTRING64;");
            FileWriter.WriteLine("\tgaVisSTRING129\t\t\t\t\t    : ARRAY[0.." + gnSTRING129_Ix.ToString() + "] OF tyIEC61850_AT_VisSTRING129;");
            FileWriter.WriteLine("\tgaVisSTRING255\t\t\t\t\t    : ARRAY[0.." + gnSTRING255_Ix.ToString() + "] OF tyIEC61850_AT_VisSTRING255;");
            FileWriter.WriteLine("\tgaOCTED64\t\t\t\t\t        : ARRAY[0.." + gnOCTED64_Ix.ToString() + "] OF tyIEC61850_AT_Octet64;");
            FileWriter.WriteLine("\tgaOCTED255\t\t\t\t\t    : ARRAY[0.." + gnOCTED255_Ix.ToString() + "] OF tyIEC61850_AT_Octet255;");
            FileWriter.WriteLine("\tgaUCSTRING255\t\t\t\t\t    : ARRAY[0.." + gnUCSTRING255_Ix.ToString() + "] OF tyIEC61850_AT_UCSTRING255;");
            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice\t\t: IEC61850_LogicalDeviceFB;");
            FileWriter.WriteLine("");

            // Both helpers write their lines inside this VAR_GLOBAL block, before its END_VAR.
            CreateGlobalVarForTimeSync(FileWriter, Server);

            CreateGlobalVarForAccepedIPs(FileWriter, Server);

            // Reflects the permanent-enable option of the options form at generation time. The
            // same checkbox decides whether Create_IEC61850_Server forces RptEna.
            FileWriter.WriteLine("\tgxIEC61850_ReportEnaAlways             : BOOL := " + (CGlobal.gframeOptions.chbxfrmOptions_PermanentEnableReports.Checked ? "TRUE;" : "FALSE;"));
            FileWriter.WriteLine("\tgeIEC61850_CurrentTarget              : ENUM61850_TARGET := " + CGlobal.GetTargetEnum() + ";");
            FileWriter.WriteLine("END_VAR");

            //ClockSync Variablen
            foreach (CiecClassProperty tySub in Server.lProperties)
            {
                // For each sClockSync property set to one of the two module-based sources, this
                // declares two 6-byte arrays mapped to the addresses in sClockSync_Property_01 and
                // _02. The sync call written by GenerateTasks passes the addresses of these
                // arrays. If an address property is absent, the AT address is written empty.
                if (tySub.gtyXMLSave.sName == "sClockSync")
                {
                    if (tySub.gtyValue.sValue == "750-640/DCF77" | tySub.gtyValue.sValue == "750-640/WWBV")
                    {
                        string sRTCInputAddress = "";
                        string sRTCOutputAddress = "";

                        foreach (CiecClassProperty RTC640 in Server.lProperties)
                        {
                            if (RTC640.gtyXMLSave.sName == "sClockSync_Property_01")
                            {
                                sRTCInputAddress = RTC640.gtyValue.sValue;
                            }
                            else if (RTC640.gtyXMLSave.sName == "sClockSync_Property_02")
                            {
                                sRTCOutputAddress = RTC640.gtyValue.sValue;
                            }
                        }

                        FileWriter.WriteLine("VAR_GLOBAL");
                        FileWriter.WriteLine("\tgIEC61850_RTC640In\t\t\tAT " + sRTCInputAddress + " : ARRAY[0..5] OF BYTE;");
                        FileWriter.WriteLine("\tgIEC61850_RTC640Out\t\t\tAT " + sRTCOutputAddress + " : ARRAY[0..5] OF BYTE;");
                        FileWriter.WriteLine("END_VAR");
                    }
                }
            }

            FileWriter.WriteLine("");

            //Global Variablen für Attributes
            FileWriter.WriteLine("VAR_GLOBAL");
            // A variable is declared only when its create flag is set and its name is not empty.
            // Types the description knows as enumerations are declared as
            // tyIEC61850_AT_ENUMERATED. Other types use tyIEC61850_AT_ plus the type name, so
            // INT32 gives tyIEC61850_AT_INT32.
            foreach (CGlobal.stcAttributeValue cAttributes in glGlobalVarList)
            {
                if (cAttributes.xMonCreateVar == true & !(cAttributes.sMonVarName.Length == 0))
                {
                    if (CXML61850Description.GetEnum(cAttributes.sVarType) != null)
                    {
                        FileWriter.WriteLine("\t" + cAttributes.sMonVarName + "\t\t\t: tyIEC61850_AT_ENUMERATED;");
                    }
                    else
                    {
                        FileWriter.WriteLine("\t" + cAttributes.sMonVarName + "\t\t\t: tyIEC61850_AT_" + cAttributes.sVarType + ";");
                    }
                }
                // Control variables follow the same rules with their own flag and name, so one
                // attribute record can produce two declarations.
                if (cAttributes.xCtlCreateVar == true & !(cAttributes.sCtlVarName.Length == 0))
                {
                    if (CXML61850Description.GetEnum(cAttributes.sVarType) != null)
                    {
                        FileWriter.WriteLine("\t" + cAttributes.sCtlVarName + "\t\t\t: tyIEC61850_AT_ENUMERATED;");
                    }
                    else
                    {
                        FileWriter.WriteLine("\t" + cAttributes.sCtlVarName + "\t\t\t: tyIEC61850_AT_" + cAttributes.sVarType + ";");
                    }
                }
            }

            //Global Variablen für GOOSE Subscribers
            foreach (CgooseBlock cSubsc in CGlobal.glGooseBlock)
            {
                foreach (CgooseBlock.CGooseSubscriberNameList cSubscrList in cSubsc.glSubsNameList)
                {
                    // GOOSE subscriber variables that are set to auto-declare and have a non-empty
                    // name are declared with their stored type text unchanged. They share the
                    // VAR_GLOBAL block that is closed right after this loop.
                    if ((cSubscrList.xAutoDeclare == true) && (cSubscrList.sVarName != "" && cSubscrList.sVarName != null))
                    {
                        FileWriter.WriteLine("\t" + cSubscrList.sVarName + "\t\t\t: " + cSubscrList.sVarType + ";");
                    }
                }
            }
            FileWriter.WriteLine("END_VAR");

            // The current project is serialised to XML so that it can be embedded in a comment
            // block of the export.
            CXMLManager xmlManager = new CXMLManager(new Guid("0265784D-55EC-4942-B257-4C42D74CA701"));
            XmlDocument xmlConfigFile = xmlManager.SaveProjectFile("", TreeView);

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(*");
            string data = xmlConfigFile.InnerXml;
            // Line feeds in the XML become CR LF before the XML is written.
            data = data.Replace("\n", "\r\n");
            FileWriter.Write(data);
            FileWriter.WriteLine("*)");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* @OBJECT_END := 'IEC 61850 Generated Globale_Variablen' *)");
            FileWriter.WriteLine("(* @CONNECTIONS := IEC 61850 Generated Globale_Variablen");
            FileWriter.WriteLine("FILENAME : ''");
            FileWriter.WriteLine("FILETIME : 0");
            FileWriter.WriteLine("EXPORT : 0");
            FileWriter.WriteLine("NUMOFCONNECTIONS : 0");
            FileWriter.WriteLine("*)");
        }

        /// <summary>
        /// erzeuge die Richtigen IEC-Tasks
        /// </summary>
        /// <param name="clsServer">gib den Server Node für den Zugriff auf die Server-Parameter mit</param>
        private static void GenerateTasks(CServer clsServer)
        {
            // Writes a RESOURCE section with two cyclic tasks per logical device. Task 1 calls
            // IEC61850_ServerCom. Task 2 calls IEC61850_Server and, depending on the clock sync
            // setting, IEC61850_SyncClockOnRTC.
            string sValue_01 = "";
            string Task1_Intervall = "";
            string Task2_Intervall = "";

            // The properties are copied into a List so List.Find can look them up by name.
            List<CiecClassProperty> tlProperty = new List<CiecClassProperty>();
            foreach (CiecClassProperty tySingleProperty in clsServer.lProperties)
            {
                tlProperty.Add(tySingleProperty);
            }

            // Find returns null when a property is absent, and reading gtyValue then throws,
            // ending the run in GenerateCode's catch. All six task properties must therefore exist
            // on the server.
            string sTask1_Prio = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask1_Prio"; }).gtyValue.sValue;
            string sTask1_Interval = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask1_Interval"; }).gtyValue.sValue;
            string sTask1_IntervalUnit = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask1_IntervalUnit"; }).gtyValue.sValue;
            string sTask2_Prio = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask2_Prio"; }).gtyValue.sValue;
            string sTask2_Interval = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask2_Interval"; }).gtyValue.sValue;
            string sTask2_IntervalUnit = tlProperty.Find(delegate (CiecClassProperty CP) { return CP.gtyXMLSave.sName == "sTask2_IntervalUnit"; }).gtyValue.sValue;

            // With GOOSE support and a microsecond unit, the value becomes a fraction of a
            // millisecond by prefixing "0.". For example, "500" with unit [µs] becomes t#0.500ms.
            // In every other case the value is used as milliseconds.
            if (CGlobal.gxSupportGOOSE && sTask1_IntervalUnit == "[µs]")
            {
                Task1_Intervall = "0." + sTask1_Interval;
            }
            else
            {
                Task1_Intervall = sTask1_Interval;
            }

            if (CGlobal.gxSupportGOOSE && sTask2_IntervalUnit == "[µs]")
            {
                Task2_Intervall = "0." + sTask2_Interval;
            }
            else
            {
                Task2_Intervall = sTask2_Interval;
            }

            FileWriter.WriteLine("RESOURCE");
            // The pair of tasks is written once for each logical device under the server.
            foreach (ClogicalDevice clsLogicalDevice in clsServer.Nodes)
            {
                FileWriter.WriteLine("TASK IEC61850Task1 (PRIORITY := " + sTask1_Prio + ", INTERVAL := t#" + Task1_Intervall + "ms);");
                FileWriter.WriteLine("IEC61850_ServerCom();");
                FileWriter.WriteLine("{Additional_info : 1,0,0,0,1,4294967295}");
                FileWriter.WriteLine("END_TASK");

                FileWriter.WriteLine("TASK IEC61850Task2 (PRIORITY := " + sTask2_Prio + ", INTERVAL := t#" + Task2_Intervall + "ms);");
                FileWriter.WriteLine("IEC61850_Server();");
                // Only the first sClockSync property decides the sync call, because every branch
                // breaks. SNTP and NTP select their modes, and the two module sources pass the
                // addresses of the arrays declared in GenerateGlobalVars. Any other value writes
                // no call.
                foreach (CiecClassProperty tySub in clsServer.lProperties)
                {
                    if (tySub.gtyXMLSave.sName == "sClockSync")
                    {
                        if (tySub.gtyValue.sValue == "SNTP")
                        {
                            FileWriter.WriteLine("IEC61850_SyncClockOnRTC(eSyncMode := IEC61850_CSM_SNTP);");
                            break;
                        }
                        else if (tySub.gtyValue.sValue == "NTP")
                        {
                            foreach (CiecClassProperty cSubP_1 in clsServer.lProperties)
                            {
                                if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_03")
                                {
                                    // NTP takes the server address from sClockSync_Property_03. If
                                    // that property is absent, the address stays empty and the
                                    // call receives ''.
                                    sValue_01 = cSubP_1.gtyValue.sValue;
                                    break;
                                }
                            }
                            FileWriter.WriteLine("IEC61850_SyncClockOnRTC(eSyncMode := IEC61850_CSM_NTP, sNTPServerAdress := '" + sValue_01 + "')");
                            break;
                        }
                        else if ((tySub.gtyValue.sValue == "750-640/DCF77"))
                        {
                            FileWriter.WriteLine("IEC61850_SyncClockOnRTC(eSyncMode := IEC61850_CSM_640_DCF77, pIEC61850_750_640I := ADR(gIEC61850_RTC640In), pIEC61850_750_640Q := ADR(gIEC61850_RTC640Out))");
                            break;
                        }
                        else if ((tySub.gtyValue.sValue == "750-640/WWBV"))
                        {
                            FileWriter.WriteLine("IEC61850_SyncClockOnRTC(eSyncMode := IEC61850_CSM_640_WWVB, pIEC61850_750_640I := ADR(gIEC61850_RTC640In), pIEC61850_750_640Q := ADR(gIEC61850_RTC640Out))");
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                FileWriter.WriteLine("{Additional_info : 1,0,0,0,1,4294967295}");
                FileWriter.WriteLine("END_TASK");
            }
            FileWriter.WriteLine("END_RESOURCE");
        }

        /// <summary>
        /// erzeuget den Library-Eintrag
        /// </summary>
        private static void GenerateLibraries()
        {
            // Writes one fixed LIBRARY entry per required library. Each entry lists one or two of
            // its POUs and global variable lists, with a fixed flag value per name.
            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("WAGOLIB_IEC61850_V1.0.0.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("IEC61850_CDC_ACD: 2048");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 2048");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            // The GOOSE library entry uses the same condition as the GOOSE manager calls in
            // Create_IEC61850_Server, so it is written exactly when those calls are.
            if (CGlobal.gxSupportGOOSE & (CGlobal.glGooseBlock.Count > 0))
            {
                FileWriter.WriteLine("LIBRARY");
                FileWriter.WriteLine("WAGOLIB_IEC61850_GOOSE_V1.0.0.lib");

                FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                FileWriter.WriteLine("NumOfPOUs: 1");
                FileWriter.WriteLine("IEC61850_CDC_ACD: 2048");
                FileWriter.WriteLine("NumOfGVLs: 1");
                FileWriter.WriteLine("Globale_Variablen: 2048");
                FileWriter.WriteLine("END_LIBRARY");
                FileWriter.WriteLine("");
            }     

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("Standard.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("ASCIIBYTE_TO_STRING: 2048");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("'Global Variables 0': 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SysLibSockets.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("SysSockAccept: 0");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SysLibMem.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("SysMemAlloc: 0");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SysLibSem.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("SysSemCreate: 0");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SYSLIBCALLBACK.LIB");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 2");
            FileWriter.WriteLine("SysCallbackRegister: 0");
            FileWriter.WriteLine("SysCallbackUnregister: 0");
            FileWriter.WriteLine("NumOfGVLs: 2");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("Version: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SysLibRtc.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");

            FileWriter.WriteLine("NumOfPOUs: 2");
            FileWriter.WriteLine("SysRtcCheckBattery: 0");
            FileWriter.WriteLine("SysRtcGetHourMode: 0");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("SysLibTime.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("CurTime: 0");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("OblerioLibEthernet_01.lib");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("IP_FindBlock: 2048");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("LIBRARY");
            FileWriter.WriteLine("WAGOLIBNTP.LIB");

            FileWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)"); 
            FileWriter.WriteLine("NumOfPOUs: 1");
            FileWriter.WriteLine("NTP_Client: 2048");
            FileWriter.WriteLine("NumOfGVLs: 1");
            FileWriter.WriteLine("Globale_Variablen: 0");
            FileWriter.WriteLine("END_LIBRARY");
            FileWriter.WriteLine("");
        }

        /// <summary>
        /// erstelle die globals Variablen die zum zeitsync gebraucht werden
        /// </summary>
        /// <param name="FileWriter">Stream Writer zum Schreiben </param> 
        /// <param name="Server">das CServer Objektwomit die Module eingelesen werden.</param>
        private static void CreateGlobalVarForTimeSync(System.IO.StreamWriter FileWriter, CServer Server)
        {
            // Default values are a time zone and DST mode of 0, an NTP update interval of one
            // minute and a request/response time of 50 ms. SNTP reads the time zone from property
            // _01 and the DST mode from _02. NTP also reads the update interval in minutes from
            // _04 and the response time in milliseconds from _05, so "15" in _04 gives t#15m. Any
            // other sync source keeps the defaults.
            string Value1 = "0", Value2 = "0", ValueGT_1 = "t#1m", ValueGT_2 = "t#50ms";

            foreach (CiecClassProperty tySub in Server.lProperties)
            {
                if (tySub.gtyXMLSave.sName == "sClockSync")
                {
                    switch (tySub.gtyValue.sValue)
                    {
                        case "SNTP":
                            foreach (CiecClassProperty cSubP_1 in Server.lProperties)
                            {
                                if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_01")
                                {
                                    Value1 = cSubP_1.gtyValue.sValue;
                                }
                                else if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_02")
                                {
                                    Value2 = cSubP_1.gtyValue.sValue;
                                }
                            }
                            break;

                        case "NTP":
                            foreach (CiecClassProperty cSubP_1 in Server.lProperties)
                            {
                                if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_01")
                                {
                                    Value1 = cSubP_1.gtyValue.sValue;
                                }
                                else if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_02")
                                {
                                    Value2 = cSubP_1.gtyValue.sValue;
                                }
                                else if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_04")
                                {
                                    ValueGT_1 = "t#" + cSubP_1.gtyValue.sValue + "m";
                                }
                                else if (cSubP_1.gtyXMLSave.sName == "sClockSync_Property_05")
                                {
                                    ValueGT_2 = "t#" + cSubP_1.gtyValue.sValue + "ms";
                                }
                            }
                            break;

                        default:
                            break;
                    }
                    // Leaves the property loop after the first sClockSync property, whatever its
                    // value.
                    break;
                }
            }

            // These lines go inside the VAR_GLOBAL block opened by GenerateGlobalVars. The
            // watchdog time is fixed at 10 minutes.
            FileWriter.WriteLine("\tgtIEC61850_NTP_RequestResponseTime\t: TIME := " + ValueGT_2 + ";");
            FileWriter.WriteLine("\tgtIEC61850_NTP_UpdateIntervall\t\t: TIME := " + ValueGT_1 + ";");
            FileWriter.WriteLine("\tgtIEC61850_NTP_WatchdogTime\t\t\t: TIME := t#10m;");
            FileWriter.WriteLine("\tgsiIEC61850_CLOCK_TimeZone\t\t\t: SINT := " + Value1 + ";");
            FileWriter.WriteLine("\tgnIEC61850_CLOCK_DST_Mode\t\t\t    : INT := " + Value2 + ";");
            FileWriter.WriteLine("\tgxIEC61850_ClockBy_SNTP\t\t\t\t: BOOL;");
            FileWriter.WriteLine("\tgxIEC61850_Clock_SyncOk\t\t\t\t: BOOL; (* TRUE, wenn die Synchronistaion der IEC-Clock erfolgreich war *)");
            FileWriter.WriteLine("\tgdtIEC61850_Clock_DT\t\t\t\t    : DT; (* die zuletzt aus dem RTC-Modul ausgelesene Zeit als IEC61131 Datentyp DT *)");
            FileWriter.WriteLine("\tgIEC61850SyncTime\t\t\t\t\t    : TIME;");
            // Written as TRUE when GOOSE is not supported and FALSE when it is.
            FileWriter.WriteLine("\tgxIEC61850_ControllerHardware872\t    : BOOL := " + (CGlobal.gxSupportGOOSE ? "FALSE" : "TRUE") + ";");
        }

        private static void CreateGlobalVarForAccepedIPs(System.IO.StreamWriter FileWriter, CServer Server)
        {
            // Fills five accepted-IP slots from the properties sAllowedIP_01 to _05. An absent
            // property leaves its slot at the default, and a repeated one keeps the last value
            // read. Values are placed between quotes unchecked, in slot order 01 to 05, as the
            // initialiser of a five-element STRING array.
            string Value1 = "0.0.0.0", Value2 = "0.0.0.0", Value3 = "0.0.0.0", Value4 = "0.0.0.0", Value5 = "0.0.0.0";

            foreach (CiecClassProperty cSubP_1 in Server.lProperties)
            {
                if (cSubP_1.gtyXMLSave.sName == "sAllowedIP_01")
                {
                    Value1 = cSubP_1.gtyValue.sValue;
                }
                else if (cSubP_1.gtyXMLSave.sName == "sAllowedIP_02")
                {
                    Value2 = cSubP_1.gtyValue.sValue;
                }
                else if (cSubP_1.gtyXMLSave.sName == "sAllowedIP_03")
                {
                    Value3 = cSubP_1.gtyValue.sValue;
                }
                else if (cSubP_1.gtyXMLSave.sName == "sAllowedIP_04")
                {
                    Value4 = cSubP_1.gtyValue.sValue;
                }
                else if (cSubP_1.gtyXMLSave.sName == "sAllowedIP_05")
                {
                    Value5 = cSubP_1.gtyValue.sValue;
                }
            }

            FileWriter.WriteLine("\tgIEC61850_AcceptedIPs\t\t\t: ARRAY[1..5] OF STRING := '" + Value1 + "','" + Value2 + "','" + Value3 + "','" + Value4 + "','" + Value5 + "';");
        }

        /// <summary>
        /// Zählt die DataSetEntries mit CDC Inhalt
        /// </summary>
        private static void GetCDCEntryCount(CdataSetEntry cCurrentDataSetEntry, ref int nCount)
        {
            // Adds to nCount the extra entries that one data set entry occupies. The type is the
            // entry's sType or, when that is empty, the CDC of its source node; GetType() ==
            // typeof only accepts a node that is exactly a CdataObject, not a subclass. For any
            // other source nothing is added.
            string strType = cCurrentDataSetEntry.sType;

            if (cCurrentDataSetEntry.sType == "")
            {
                if (cCurrentDataSetEntry.tnSourceNodeRef != null && cCurrentDataSetEntry.tnSourceNodeRef.GetType() == typeof(CdataObject))
                {
                    strType = ((CdataObject)(cCurrentDataSetEntry.tnSourceNodeRef)).sCDC;
                }
                else return;
            }

            // Both lookups are made up front. The struct result is only used when the type is not
            // a CDC.
            CXML61850Description.CdesCommonDataClass clsCDC = CXML61850Description.GetCDC(strType);
            CXML61850Description.CdesCommonDataClass clsStruct = CXML61850Description.GetCDCStruct(strType);

            if (clsCDC != null)
            {
                // With a CDC, every attribute carrying the entry's functional constraint counts
                // once. A structured attribute type also adds its member count, and each
                // AnalogueValue attribute or member adds one more. Example: FC ST with three ST
                // attributes, one of them a struct with two plain members, adds 3 + 2 = 5.
                List<CXML61850Description.CdesDataAttribute> Attr = clsCDC.Attributes.FindAll(x => x.FC == cCurrentDataSetEntry.sFunctionalConstraint);
                nCount += Attr.Count;

                foreach (CXML61850Description.CdesDataAttribute attribute in Attr)
                {
                    CXML61850Description.CdesCommonDataClass clsSubStruct = CXML61850Description.GetCDCStruct(attribute.AttributeType);

                    if (clsSubStruct != null)
                    {
                        foreach (CXML61850Description.CdesDataAttribute attributeSubStruct in clsSubStruct.Attributes)
                        {
                            if (attributeSubStruct.AttributeType == "AnalogueValue")
                            {
                                nCount++;
                            }
                        }
                        nCount += clsSubStruct.Attributes.Count;
                    }
                    else
                    {
                        if (attribute.AttributeType == "AnalogueValue")
                        {
                            nCount++;
                        }
                    }
                }
            }
            else
            {
                // A plain struct type adds its member count plus one for each AnalogueValue
                // member. A type that is neither a CDC nor a struct adds 1.
                if (clsStruct != null)
                {
                    foreach (CXML61850Description.CdesDataAttribute attribute in clsStruct.Attributes)
                    {
                        if (attribute.AttributeType == "AnalogueValue")
                        {
                            nCount++;
                        }
                    }
                    nCount += clsStruct.Attributes.Count;
                }
                else
                //und kein CDC Inhalt
                {
                    nCount++;
                }
            }
        }

        /// <summary>
        /// Counts a tree branch recursively: one per node, plus one more for each CdataAttribute
        /// whose sType is AnalogueValue. The class is checked by name rather than by cast. Example:
        /// a data object with two attributes, one of them AnalogueValue, gives 1 + 2 + 1 = 4.
        /// </summary>
        private static void DSEntryCount(TreeNode tnMainNode, ref int nCount)
        {
            nCount++;

            if (tnMainNode.GetType().Name == "CdataAttribute")
            {
                CdataAttribute cAttribute = (CdataAttribute)tnMainNode;

                if (cAttribute.sType == "AnalogueValue")
                {
                    nCount++;
                }
            }

            //schaue, welche Nodes es noch gibt
            foreach (TreeNode tnSubNode in tnMainNode.Nodes)
            {
                DSEntryCount(tnSubNode, ref nCount);
            }
        }

        /// <summary>
        /// Writes PROGRAM IEC61850_Server, which task 2 calls. It returns early until the device is
        /// ready, then runs a one-time initialisation and cyclic copies between user variables and
        /// the device. After that it calls every data object, report, GOOSE and data set block,
        /// followed by the GOOSE managers.
        /// </summary>
        private static void Create_IEC61850_Server(System.IO.StreamWriter FileWriter, ClogicalDevice clsLogicalDevice)
        {
            bool bRetVal = false;
            // The data set index is 1-based and follows the order of CGlobal.glDataSet.
            int nDSIx = 1;

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            FileWriter.WriteLine("PROGRAM IEC61850_Server");
            FileWriter.WriteLine("VAR");
            FileWriter.WriteLine("\tn\t\t\t\t: INT;");
            FileWriter.WriteLine("\txInitDone\t\t\t: BOOL;");
            FileWriter.WriteLine("END_VAR");

            FileWriter.WriteLine("(* called in own task to check each value of the common data classes *)");
            // In the generated code this returns while the logical device init flag is FALSE or
            // either SPDU pointer of the MMS interpreter is 0.
            FileWriter.WriteLine("IF ((gfbIEC61850_LogicalDevice.xInitDone = FALSE) OR (gfbIEC61850_MMSInterpreter.fbDataInterpreter.tyMMS_DataExchange.pRxSPDU = 0) OR (gfbIEC61850_MMSInterpreter.fbDataInterpreter.tyMMS_DataExchange.pTxSPDU = 0)) THEN");
            FileWriter.WriteLine("\tRETURN;");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            //Initialize Values
            SetInitValue(FileWriter);

            FileWriter.WriteLine("");

            //Setze Prozesswerte
            SetProcessValue(FileWriter);

            // bRetVal becomes true when at least one report block is buffered. Only then is the
            // per-client report loop written.
            foreach (CreportBlock cRB in CGlobal.glReportBlock)
            {
                if (cRB.xBuffered == true)
                {
                    bRetVal = true;
                    break;
                }
            }

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(*###################################################################################################*)");
            FileWriter.WriteLine("(* call all common data classes *)");

            ClogicalNode clsLNode;
            foreach (ClogicalNode clsLogicalNodeRoot in clsLogicalDevice.Nodes)
            {
                clsLNode = clsLogicalNodeRoot;

                // The foreach casts every child of the logical node to CdataObject. Each call
                // combines the logical node Text with the data object's full name.
                foreach (CdataObject clsDataObject in clsLNode.Nodes)
                {
                    FileWriter.WriteLine("gfbIEC61850_LogicalDevice." + clsLNode.Text + ".fb" + clsDataObject.sFullName + "(tyMMS_DataExchange := gfbIEC61850_MMSInterpreter.fbDataInterpreter.tyMMS_DataExchange);");
                }

                // Report and GOOSE blocks are only called from the node named LLN0. That path uses
                // sName, while the data object calls above use Text.
                if (clsLNode.sName == "LLN0")
                {
                    if (bRetVal)
                    {
                        // n is passed as nClientIx, so each buffered report block is indexed per
                        // client from 1 to C_IEC61850_MAX_CLIENTS. Spaces in block names become
                        // underscores, so "Rep Buf" gives fbRep_Buf. Unbuffered report blocks get
                        // no call here.
                        FileWriter.WriteLine("FOR n := 1 TO C_IEC61850_MAX_CLIENTS DO");
                        foreach (CreportBlock cRepB in CGlobal.glReportBlock)
                        {
                            if (cRepB.xBuffered)
                            {
                                FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + clsLNode.sName + ".fb" + cRepB.sName.Replace(" ", "_") + "[n](nClientIx := n, tyMMS_DataExchange := gfbIEC61850_MMSInterpreter.fbDataInterpreter.tyMMS_DataExchange);");
                                // With the permanent-enable option set, RptEna is forced to TRUE
                                // for every client on every cycle.
                                if (CGlobal.gframeOptions.chbxfrmOptions_PermanentEnableReports.Checked == true)
                                {
                                    FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + clsLNode.sName + ".fb" + cRepB.sName.Replace(" ", "_") + "[n].RptEna := TRUE;");
                                }
                            }
                        }
                        FileWriter.WriteLine("END_FOR");
                    }

                    if (CGlobal.gxSupportGOOSE)
                    {
                        foreach (CgooseBlock cGOO in CGlobal.glGooseBlock)
                        {
                            FileWriter.WriteLine("gfbIEC61850_LogicalDevice." + clsLNode.sName + ".fb" + cGOO.sName.Replace(" ", "_") + "(tyMMS_DataExchange := gfbIEC61850_MMSInterpreter.fbDataInterpreter.tyMMS_DataExchange);");
                        }
                    }
                }
                FileWriter.WriteLine("");
            }

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* call each dataset *)");
            foreach (CdataSet cDataSet in CGlobal.glDataSet)
            {
                // For example, the second data set named "DS 2" produces
                // gfbIEC61850_LogicalDevice.fbDS_2(pDataSet :=
                // ADR(gfbIEC61850_LogicalDevice.fbDataSet[2]));
                FileWriter.WriteLine("gfbIEC61850_LogicalDevice.fb" + cDataSet.sName.Replace(" ", "_") + "(pDataSet := ADR(gfbIEC61850_LogicalDevice.fbDataSet[" + nDSIx.ToString() + "]));");
                nDSIx++;
            }

            FileWriter.WriteLine("");
            // Both GOOSE managers are called only when GOOSE is supported and at least one GOOSE
            // block exists.
            if (CGlobal.gxSupportGOOSE & (CGlobal.glGooseBlock.Count > 0))
            {
                FileWriter.WriteLine("(* call GOOSE manager *)");
                FileWriter.WriteLine("IEC61850_GooseManagerX8(xOpen=> );");
                FileWriter.WriteLine("IEC61850_GooseManagerX9(xOpen=> );");
            }

            FileWriter.WriteLine("END_PROGRAM");
            FileWriter.WriteLine("");
        }

        /// <summary>
        /// Writes FUNCTION IEC61850_SelectSubscriber. It compares the received GOOSE message on
        /// port X9 or X8 with each subscriber GOOSE block by APPID and GoID, then passes the
        /// message data to the Subscribe method of the bound data set.
        /// </summary>
        private static void Create_SubscriberSelector(System.IO.StreamWriter FileWriter)
        {
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/Tools' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            FileWriter.WriteLine("FUNCTION IEC61850_SelectSubscriber : BOOL");
            FileWriter.WriteLine("VAR_INPUT");
            FileWriter.WriteLine("\txUsePortX9\t\t\t\t: BOOL;");
            FileWriter.WriteLine("END_VAR");

            int nIx = 0;
            // Only GOOSE blocks marked as subscribers take part in the selection.
            List<CgooseBlock> gooseList = CGlobal.glGooseBlock.FindAll(x => x.xSubscriber);
            // Without GOOSE support or subscriber blocks, the else branch writes only a semicolon,
            // which gives the function an empty body.
            if (CGlobal.gxSupportGOOSE & (gooseList.Count > 0))
            {
                FileWriter.WriteLine("IF (xUsePortX9) THEN");
                foreach (CgooseBlock cSubsc in gooseList)
                {
                    // The bound data set is found by full name. If none matches, Find returns null
                    // and reading sName throws, which ends the run in GenerateCode's catch.
                    CdataSet cSelSet = CGlobal.glDataSet.Find(x => x.sFullName == cSubsc.sDataSet);

                    // The first block opens with IF and later blocks chain with ELSIF, so at most
                    // one block subscribes per call. Two blocks produce IF ... ELSIF ... END_IF.
                    FileWriter.WriteLine("\t" + ((nIx == 0) ? "IF" : "ELSIF") + " ((IEC61850_GooseManagerX9.tyGOOSEMsg.wAPPID = gfbIEC61850_LogicalDevice.LLN0.fb" + cSubsc.sName.Replace(" ", "_") + ".DstAddress.APPID) AND (IEC61850_GooseManagerX9.tyGOOSEMsg.sGoID = gfbIEC61850_LogicalDevice.LLN0.fb" + cSubsc.sName.Replace(" ", "_") + ".GoID)) THEN");
                    FileWriter.WriteLine("\t\tgfbIEC61850_LogicalDevice.fb" + cSelSet.sName.Replace(" ", "_") + ".Subscribe(pGOOSE_Data := IEC61850_GooseManagerX9.tyGOOSEMsg.pData);");
                    nIx++;
                }

                // gooseList.Count is already known to be above 0 here, so the inner END_IF is
                // always written.
                if (gooseList.Count > 0) FileWriter.WriteLine("\tEND_IF");
                FileWriter.WriteLine("ELSE");
                // The index is reset so the X8 chain also starts with IF.
                nIx = 0;
                foreach (CgooseBlock cSubsc in gooseList)
                {

                    CdataSet cSelSet = CGlobal.glDataSet.Find(x => x.sFullName == cSubsc.sDataSet);

                    FileWriter.WriteLine("\t" + ((nIx == 0) ? "IF" : "ELSIF") + " ((IEC61850_GooseManagerX8.tyGOOSEMsg.wAPPID = gfbIEC61850_LogicalDevice.LLN0.fb" + cSubsc.sName.Replace(" ", "_") + ".DstAddress.APPID) AND (IEC61850_GooseManagerX8.tyGOOSEMsg.sGoID = gfbIEC61850_LogicalDevice.LLN0.fb" + cSubsc.sName.Replace(" ", "_") + ".GoID)) THEN");
                    FileWriter.WriteLine("\t\tgfbIEC61850_LogicalDevice.fb" + cSelSet.sName.Replace(" ", "_") + ".Subscribe(pGOOSE_Data := IEC61850_GooseManagerX8.tyGOOSEMsg.pData);");
                    nIx++;
                }
                if (gooseList.Count > 0) FileWriter.WriteLine("\tEND_IF");
                FileWriter.WriteLine("END_IF");
            }
            else FileWriter.WriteLine(";"); //no Goose -> return nothing
            FileWriter.WriteLine("END_FUNCTION");
            FileWriter.WriteLine("");
        }

        /// <summary>
        /// gibt alle Prozesswerte in den Programmteil.
        /// </summary>
        /// <param name="FileWriter">Schreiber</param>
        private static void SetProcessValue(System.IO.StreamWriter FileWriter)
        {
            // Writes the cyclic copy code between user variables and the logical device for each
            // attribute record that has a monitoring or control name. Names ending in _REF use the
            // indirect form through the global string arrays from GetInitStrings. All other names
            // address the device member directly.
            bool rxNewCreator = false;
            foreach (CGlobal.stcAttributeValue current_GV in glGlobalVarList.ToList())
            {
                // Records with neither a monitoring nor a control name produce no process code.
                if (current_GV.sMonVarName.Length > 0 || current_GV.sCtlVarName.Length > 0)
                {
                    //falscher Inhalt im Attribut-Name -> _REF in der IEC-Tabelle nutzen!!
                    if(current_GV.sAttributName.Length >= 4)
                        rxNewCreator = current_GV.sAttributName.Substring(current_GV.sAttributName.Length - 4, 4) == "_REF";
                    // The indirect form is chosen when the attribute name ends in _REF.
                    if (rxNewCreator)
                    {
                        // Control only: the array element selected by the device member is copied
                        // into the control variable on every cycle.
                        if (current_GV.sCtlVarName.Length > 0 & current_GV.sMonVarName.Length == 0)
                        {
                            FileWriter.WriteLine(current_GV.sCtlVarName + " := " + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "];");
                        }
                        else if (current_GV.sCtlVarName.Length > 0 & current_GV.sMonVarName.Length > 0)
                        {
                            // With both names, this is the same exchange as the direct form below,
                            // but through the string array element.
                            FileWriter.WriteLine("(*###########################################################################################*)");
                            FileWriter.WriteLine("IF (" + current_GV.sCtlVarName + " <> " + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "]) THEN");
                            FileWriter.WriteLine("\t" + current_GV.sMonVarName + " := " + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "];");
                            FileWriter.WriteLine("END_IF");
                            FileWriter.WriteLine(GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sCtlVarName + " := " + current_GV.sMonVarName + ";");
                        }
                        else if (current_GV.sCtlVarName.Length == 0 & current_GV.sMonVarName.Length > 0)
                        {
                            // Monitoring only: the monitoring variable is written into the array
                            // element on every cycle.
                            FileWriter.WriteLine(GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sMonVarName + ";");
                        }
                    }
                    else
                    {
                        // Control only, direct form: the device value is copied to the control
                        // variable. When sVarAltType equals a non-empty sVarType, the value goes
                        // through DINT_TO_SINT.
                        if (current_GV.sCtlVarName.Length > 0 & current_GV.sMonVarName.Length == 0)
                        {
                            if (!string.IsNullOrEmpty(current_GV.sVarType) && current_GV.sVarAltType == current_GV.sVarType)
                            {
                                FileWriter.WriteLine(current_GV.sCtlVarName + " := DINT_TO_SINT(gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ");");
                            }
                            else
                            {
                                FileWriter.WriteLine(current_GV.sCtlVarName + " := gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ";");
                            }
                        }
                        else if (current_GV.sCtlVarName.Length > 0 & current_GV.sMonVarName.Length > 0)
                        {
                            // With both names, a device value that differs from the control
                            // variable is taken over into the monitoring variable, and then all
                            // three are set to the monitoring value. Example: control 5, device 7
                            // gives monitoring 7, then all three are 7. Control and device both 5
                            // with monitoring 9 skips the IF, and all three become 9.
                            FileWriter.WriteLine("(*###########################################################################################*)");
                            // Timestamp and EntryTime are compared byte by byte with SysMemCmp
                            // over the size of the device member instead of with <>.
                            if (current_GV.sVarType == "Timestamp" || current_GV.sVarType == "EntryTime")
                            {
                                FileWriter.WriteLine("IF (SysMemCmp(ADR(" + current_GV.sCtlVarName + "), ADR(gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "), SIZEOF(gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ")) <> 0) THEN");
                            }
                            else
                            {
                                FileWriter.WriteLine("IF (" + current_GV.sCtlVarName + " <> gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ") THEN");
                            }
                            if (!string.IsNullOrEmpty(current_GV.sVarType) && current_GV.sVarAltType == current_GV.sVarType)
                            {
                                FileWriter.WriteLine("\t" + current_GV.sMonVarName + " := DINT_TO_SINT(gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ");");
                            }
                            else
                            {
                                FileWriter.WriteLine("\t" + current_GV.sMonVarName + " := gfbIEC61850_LogicalDevice." + current_GV.sAttributName + ";");
                            }

                            FileWriter.WriteLine("END_IF");
                            FileWriter.WriteLine("gfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sCtlVarName + " := " + current_GV.sMonVarName + ";");
                        }
                        else if (current_GV.sCtlVarName.Length == 0 & current_GV.sMonVarName.Length > 0)
                        {
                            // Monitoring only: the monitoring variable is written into the device
                            // on every cycle.
                            FileWriter.WriteLine("gfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sMonVarName + ";");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// gibt alle InitValues in den Programmteil.
        /// </summary>
        /// <param name="FileWriter">Schreiber</param>
        private static void SetInitValue(System.IO.StreamWriter FileWriter)
        {
            // Writes a block guarded by xInitDone that assigns sMonInitValue, in one chained
            // assignment, to the device member and to whichever user variables exist. The control
            // variable receives the same initial value. Records with an empty initial value are
            // skipped.
            FileWriter.WriteLine("IF NOT (xInitDone) THEN");
            FileWriter.WriteLine("\t(* Initialize variables *)");
            foreach (CGlobal.stcAttributeValue current_GV in glGlobalVarList.ToList<CGlobal.stcAttributeValue>())
            {
                if (current_GV.sMonInitValue.Length != 0)
                {
                    //string initvalues
                    if ((current_GV.sVarType.IndexOf("String") != -1))
                    {
                        // Types whose name contains "String" are addressed through the global
                        // array from GetInitStrings. For VisString32 with only a monitoring name M
                        // and initial value 'x', this writes
                        // gaVisSTRING32[gfbIEC61850_LogicalDevice.<attribute>] := M := 'x';
                        if ((current_GV.sMonVarName.Length != 0) & (current_GV.sCtlVarName.Length == 0))
                        {
                            //monitoring
                            FileWriter.WriteLine("\t" + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sMonVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else if ((current_GV.sMonVarName.Length == 0) & (current_GV.sCtlVarName.Length != 0))
                        {
                            //control
                            FileWriter.WriteLine("\t" + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sCtlVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else if ((current_GV.sMonVarName.Length != 0) & (current_GV.sCtlVarName.Length != 0))
                        {
                            // monitoring & control
                            FileWriter.WriteLine("\t" + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sMonVarName + " := " + current_GV.sCtlVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else
                        {
                            //reference
                            FileWriter.WriteLine("\t" + GetInitStrings(current_GV.sVarType) + "gfbIEC61850_LogicalDevice." + current_GV.sAttributName + "] := " + current_GV.sMonInitValue + ";");
                        }
                    }
                    else if (current_GV.sVarType == "INT128") //create INT128Array
                    {
                        // INT128 values are arrays, so the initial value goes into element [0].
                        // With only a monitoring variable, that variable's element [0] is also
                        // set, and then the whole array is copied into the device. Every other
                        // name combination sets only the device element.
                        if ((current_GV.sMonVarName.Length != 0) & (current_GV.sCtlVarName.Length == 0))
                        {
                            //monitoring
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + "[0] := " + current_GV.sMonInitValue + ";");
                            FileWriter.WriteLine("\t" + current_GV.sMonVarName + "[0] := " + current_GV.sMonInitValue + ";");
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sMonVarName + ";");
                        }
                        else
                        {
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + "[0] := " + current_GV.sMonInitValue + ";");
                        }
                    }
                    else
                    {
                        // Other types use a direct chained assignment. For example, with both
                        // names and initial value 1 this writes
                        // gfbIEC61850_LogicalDevice.<attribute> := M := C := 1;
                        if ((current_GV.sMonVarName.Length != 0) & (current_GV.sCtlVarName.Length == 0))
                        {
                            //monitoring
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sMonVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else if ((current_GV.sMonVarName.Length == 0) & (current_GV.sCtlVarName.Length != 0))
                        {
                            //control
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sCtlVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else if ((current_GV.sMonVarName.Length != 0) & (current_GV.sCtlVarName.Length != 0))
                        {
                            // monitoring & control
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sMonVarName + " := " + current_GV.sCtlVarName + " := " + current_GV.sMonInitValue + ";");
                        }
                        else
                        {
                            //reference
                            FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + current_GV.sAttributName + " := " + current_GV.sMonInitValue + ";");
                        }
                    }
                }
            }
            // xInitDone is set after the assignments, so the block runs only on the first pass
            // through IEC61850_Server.
            FileWriter.WriteLine("\txInitDone := TRUE;");
            FileWriter.WriteLine("END_IF");
        }

        /// <summary>
        /// fülle die Array-Indicees mit Werten.
        /// </summary>
        /// <param name="sType">gib den Typ der Global Variablen mit.</param>
        private static string GetInitStrings(string sType)
        {
            // Maps a VisString, Octet or Unicode type name to the opening of its global array
            // element, including the '['. Callers append the index expression and the closing ']'.
            // For example, "VisString129" gives "gaVisSTRING129[" and "INT32" gives the empty
            // string.
            string sType_Value = "";

            switch (sType)
            {
                case "VisString32":
                    sType_Value = "gaVisSTRING32[";
                    break;
                case "VisString64":
                    sType_Value = "gaVisSTRING64[";
                    break;
                case "VisString129":
                    sType_Value = "gaVisSTRING129[";
                    break;
                case "VisString255":
                    sType_Value = "gaVisSTRING255[";
                    break;
                case "Octet64":
                    sType_Value = "gaOCTED64[";
                    break;
                case "Octet255":
                    sType_Value = "gaOCTED255[";
                    break;
                case "Unicode255":
                    sType_Value = "gaUCSTRING255[";
                    break;
                default:
                    return ""; //when no string return without array indicies                    
            }
            return sType_Value;
        }
    }
}
