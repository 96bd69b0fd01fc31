/*
 * Holds the application's shared static state and helpers: directories, language, target, project
 * name, the shared models, the pipe status written by the pipe thread, and a vendor list. It also
 * queues status messages for the user and raises events for new messages and project changes.
 * Further helpers map ID strings to baud rate, flow control and counter mode names, turn short
 * time strings into TimeSpan values, and read the target from an XML file placed in the path
 * received over the pipe. All members are static, so each value exists once for the whole program;
 * InitVendorList has to run before any vendor lookup can succeed, and ReadTarget needs
 * sDLLTempPath to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;

using System.Runtime.InteropServices;

namespace IEC60870_Konfigurator
{
    class CGlobal
    {
        public const int C_MAX_CLIENT_CONNECT103 = 16;
        public const int C_MAX_OBJECTS_IPC = 10000;
        public const int C_MAX_OBJECTS_872 = 1024;

        /// <summary>
        /// The leading backslash lets the name be appended directly to a directory path.
        /// </summary>
        public const string C_HELP_FILENAME = @"\WAGOIEC60870Help.pdf";

        public const string C_NODENAME_CONFIG = "IEC60870 Konfiguration";
        /// <summary>
        /// English form of the same node name given in German above.
        /// </summary>
        public const string C_NODENAME_CONFIG_EN = "IEC60870 Configuration";
        public const string C_NODENAME_ClientConnection101 = "ClientConnection101";
        public const string C_NODENAME_ClientConnection103 = "ClientConnection103";
        public const string C_NODENAME_ClientConnection104 = "ClientConnection104";

        public const string C_NODENAME_ObjectServer = "CObjectServer";
        public const string C_NODENAME_ObjectClient = "CObjectClient";

        public const string C_NODENAME_Client101 = "Client101";
        public const string C_NODENAME_Client103 = "Client103";
        public const string C_NODENAME_Client104 = "Client104";

        public const string C_NODENAME_Server101 = "Server101";
        public const string C_NODENAME_Server104 = "Server104";


        public static string sCurrentDirectory = "";
        /// <summary>
        /// Written by the pipe thread when an "open" command arrives; ReadTarget appends
        /// "\TargetSettings.xml" to it.
        /// </summary>
        public static string sDLLTempPath = "";
        public static string sCurrentLanguage = "de";


        /// <summary>
        /// Stays at the 8xx family until ReadTarget maps a known ID; GetDefaultTaskPrio and
        /// GetTargetEnum both read it.
        /// </summary>
        public static ENUM_TARGET_SYSTEM eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
        /// <summary>
        /// Filled only by ReadTarget, and only for a recognized configuration ID.
        /// </summary>
        public static string sTargetName = "";


        public static string sCurrentProjectName = "";


        public static IEC60870_Konfigurator.Configuration.CLanguageModel cLanguageModel = new IEC60870_Konfigurator.Configuration.CLanguageModel();
        /// <summary>
        /// Both models are created when the class is first used; the vendor lookups compare against
        /// cPropertyModel._VendorGuid.
        /// </summary>
        public static IEC60870_Konfigurator.Configuration.CPropertyModel cPropertyModel = new IEC60870_Konfigurator.Configuration.CPropertyModel();


        public struct stcObjectInfo
        {
            public string sName;
            public string sID;
            public string sClass; 
        }

        /// <summary>
        /// Starts empty; the code here only creates the list and does not fill it.
        /// </summary>
        public static List<stcObjectInfo> lInfoObjectInfo = new List<stcObjectInfo>();


        #region === Datenaustausch nach ElreVia ===
        #region === Variablen ===

        /// <summary>
        /// Written by the pipe thread and returned as text to the pipe client on a "status"
        /// command.
        /// </summary>
        public enum ENUM_PIPE_TX_STATE {
                                        IDLE, 
                                        BUSY, 
                                        CODE, 
                                        CLOSE, 
                                        SAVE, 
                                        ABORT
                                        }
        /// <summary>
        /// Set by the pipe thread from received commands: READ_FILE for "open", CLOSE for "close",
        /// REMOTE_OK for "gencode".
        /// </summary>
        public enum ENUM_PIPE_RX_STATE {
                                        IDLE, 
                                        READ_FILE, 
                                        CLOSE,
                                        REMOTE_OK
                                        }

        public enum ENUM_TARGET_SYSTEM {
                                        ENUM_TARGET_8xx,
                                        ENUM_TARGET_IPC,
                                        ENUM_TARGET_PFC200,
                                        ENUM_TARGET_GW300
                                        }

        /// <summary>
        /// Because tyPipeDataExchange is a static field, member assignments made through
        /// CGlobal.tyPipeDataExchange change the stored struct itself rather than a copy.
        /// </summary>
        public struct stcPipeDataExchange
        {
            public ENUM_PIPE_TX_STATE eTxPipeState;
            public ENUM_PIPE_RX_STATE eRxPipeState;
            public string sReadFilePath;
            public string sRxDebugText;
            public bool xConnected; 
        }

        public static stcPipeDataExchange tyPipeDataExchange = new stcPipeDataExchange();


        #endregion 


        #endregion 

        #region === Projektstatus ===

        /// <summary>
        /// Info über gold. ungespeicherte Änderungen im Projekt 
        /// </summary>
        public static bool xProjectWasChanged = false;

      

        /// <summary>
        /// Event das eine Projektänderung signalisiert. 
        /// </summary>
        public static event ProjectChangedEventHandler ProjectChangedEvent;

        /// <summary>
        /// Event das eine Projektänderung signalisiert. 
        /// </summary>
        public delegate void ProjectChangedEventHandler();
        
        /// <summary>
        /// Aufruf aller events bezüglich einer Projektänderung
        /// </summary>
        public static void ProjectChanged()
        {
            // Handlers run before the flag is set, so a handler still sees xProjectWasChanged at
            // its previous value.
            if (ProjectChangedEvent != null)
                ProjectChangedEvent();

            xProjectWasChanged = true;
        }

        #endregion

        #region === Allgemeine Funktionen ===

        /// <summary>
        /// Standardwerte der Taskpriorität je Zielsystem
        /// </summary>
        public class CTaskProp
        {
            /// <summary>
            /// GetDefaultTaskPrio does not set Interval, so it stays null in every default entry.
            /// </summary>
            public string Interval { get; set; }
            public int Priority { get; set; }
            public int Min { get; set; }
            public int Max { get; set; }
            public ENUM_TARGET_SYSTEM Target { get; set; }

            public CTaskProp()
            {

            }
        }
        
            /// <summary>
            /// The list is rebuilt on each call and the entry for eCurrentTarget is returned; GW300
            /// has no entry, so for that target Find returns null and callers must handle it.
            /// Example: for the IPC target the result is priority 7 with range 1 to 15.
            /// </summary>
            public static CTaskProp GetDefaultTaskPrio()
        {

            List<CTaskProp> lDefaultTaskPrio = new List<CTaskProp>()
            {
                #region defaultwerte
                new CTaskProp
                    {
                        // In each entry Priority lies within the Min to Max range given with it.
                        Priority = 21,
                        Min = 3,
                        Max = 29,
                        Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx
                    },
                    new CTaskProp
                    {
                        Priority = 21,
                        Min = 1,
                        Max = 30,
                        Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200
                    },
                    new CTaskProp
                    {
                        Priority = 7,
                        Min = 1,
                        Max = 15,
                        Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC
                    }
                    #endregion
            };
            
            return lDefaultTaskPrio.Find(x => x.Target == eCurrentTarget);
        }

        /// <summary>
        /// Enum für Tpyisierung einer Messagebox 
        /// </summary>
        public enum ENUM_MSG_TYPE
        {
            /// <summary>
            /// The values are fixed explicitly, so their numbers stay the same if members are
            /// reordered.
            /// </summary>
            ENUM_MSG_ERROR = 0,
            ENUM_MSG_WARNING = 1, 
            ENUM_MSG_INFO = 2
        };

        //Implementierung EventHandler
        /// <summary>
        /// Event aufgerufen wenn Statusmeldung an den Benutzer erfolgt. 
        /// </summary>
        public static event NewStatusMessageEventHandler NewStatusMessage;

        /// <summary>
        /// Event aufgerufen wenn Statusmeldung an den Benutzer erfolgt. 
        /// </summary>
        public delegate void NewStatusMessageEventHandler(stcMsgListEntry tyNewMsg);

        /// <summary>
        /// Struct für Meldungen die temporär an der Oberfläche ausgegeben werden.
        /// </summary>
        public struct stcMsgListEntry
        {
            public ENUM_MSG_TYPE eType;
            public string sMessage;
            /// <summary>
            /// Node that the message refers to; null when the message is not tied to a tree node.
            /// </summary>
            public TreeNode tnNode;
        }
        /// <summary>
        /// Every call to SetNewStatusMsg adds one entry here; entries stay until the consumer
        /// dequeues them.
        /// </summary>
        public static Queue<stcMsgListEntry> qlMessageList = new Queue<stcMsgListEntry>();

        /// <summary>
        /// Traegt eine Meldung in die Liste für Statusmeldungen an den Benutzer ein. Ausgabe der ListBox MessageView erfolgt 
        /// dann im Timer-Event der MDI-Parent-Form IEC60870
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="sMessage"></param>
        public static void SetNewStatusMsg(ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1="", string xReplaceText2="" )
        {
            stcMsgListEntry cMsgListEntry;

            cMsgListEntry = new stcMsgListEntry();

            cMsgListEntry.eType = eType;
            cMsgListEntry.sMessage = sMessage;
            // Every occurrence of "###1" and "###2" is replaced; the empty defaults simply remove
            // the placeholders, e.g. "File ###1 missing" with "a.xml" becomes "File a.xml
            // missing".
            cMsgListEntry.sMessage = cMsgListEntry.sMessage.Replace("###1", xReplaceText1);
            cMsgListEntry.sMessage = cMsgListEntry.sMessage.Replace("###2", xReplaceText2);
            // No node is attached, so selecting this message cannot jump to a tree node.
            cMsgListEntry.tnNode = null;
            
            // The entry is queued before the event fires, so a handler already finds it in the
            // queue.
            qlMessageList.Enqueue(cMsgListEntry);

            if (NewStatusMessage != null)
                NewStatusMessage(cMsgListEntry);
        }

        /// <summary>
        /// Traegt eine Meldung in die Liste für Statusmeldungen an den Benutzer ein. Ausgabe der ListBox MessageView erfolgt 
        /// dann im Timer-Event der MDI-Parent-Form IEC60870. Zusätzlich wird eine Referenz auf einen TreeNode an den Benutzer übergeben.  
        /// Bei Benutzerselektierung einer Meldung erfolgt ein Sprung auf den markierten Treenode. 
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="sMessage"></param>
        public static void SetNewStatusMsg(ENUM_MSG_TYPE eType, TreeNode tnNode, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "")
        {
            stcMsgListEntry cMsgListEntry;

            cMsgListEntry = new stcMsgListEntry();

            cMsgListEntry.eType = eType;
            cMsgListEntry.sMessage = sMessage;
            // Same placeholder replacement as the overload without a node.
            cMsgListEntry.sMessage = cMsgListEntry.sMessage.Replace("###1", xReplaceText1);
            cMsgListEntry.sMessage = cMsgListEntry.sMessage.Replace("###2", xReplaceText2);
            // The node is stored as given and may be null.
            cMsgListEntry.tnNode = tnNode;

            qlMessageList.Enqueue(cMsgListEntry);

            if (NewStatusMessage != null)
                NewStatusMessage(cMsgListEntry);
        }

        /// <summary>
        /// Gibt die Baudrate als String zu einem Index zurueck. 
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public static string GetBaudrateByID(string sID)
        {
            //Baudrate table  

            if (sID == "0")
                return "300";
            else if (sID == "1")
                return "600";
            else if (sID == "2")
                return "1200";
            else if (sID == "3")
                return "2400";
            else if (sID == "4")
                return "4800";
            else if (sID == "5")
                return "9600";
            else if (sID == "6")
                return "19200";
            else if (sID == "7")
                return "38400";

            // Any ID outside "0" to "7", including null or "", falls back to "9600", the same
            // result as ID "5".
            return "9600";
        }

        /// <summary>
        /// Gibt die Flusssteuerung als String zu einem Index zurueck. 
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public static string GetFlowControlByID(string sID)
        {
            // IDs "2" and "6" both give RTS_CTS; IDs 7 to 22 have no branch and fall through to
            // the default.
            if (sID == "0")	//NO_FLOW_CONTROL
                return "NO_FLOW_CONTROL";
            else if (sID == "1")	//XON_XOFF							
                return "XON_XOFF";
            else if (sID == "2")	//RTS_CTS
                return "RTS_CTS";
            else if (sID == "3")	//FULLDUPLEX
                return "FULLDUPLEX";
            else if (sID == "4")	//HALFDUPLEX						
                return "HALFDUPLEX";
            else if (sID == "5")	//IEC870_FC_RTS_PRE_POST_TIME
                return "IEC870_FC_RTS_PRE_POST_TIME";
            else if (sID == "6")	//RTS_CTS
                return "RTS_CTS";
            else if (sID == "23")	//FULLDUPLEX
                return "NCS_FULLDUPLEX";
            else if (sID == "24")	//HALFDUPLEX						
                return "NCS_HALFDUPLEX";
            // Unknown or missing IDs give the same result as ID "0".
            return "NO_FLOW_CONTROL";
        }

        /// <summary>
        /// Gibt den Countermode als String zu einem Index zurueck. 
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public static string GetCounterModeByID(string sID)
        {
            // ID "3" and every unmatched value, null included, give mode D.
            if (sID == "0")
                return "C870_COUNT_MODE_A";
            else if (sID == "1")
                return "C870_COUNT_MODE_B";
            else if (sID == "2")
                return "C870_COUNT_MODE_C";

            return "C870_COUNT_MODE_D";
        }

        public static Icon GetMyIcon()
        {
            // The vendor comes from GetVendor; two vendor values share one icon resource, one has
            // its own, and every other value, UNKNOWN included, returns null.
            switch (GetVendor())
            {
                case ENUM_VENDOR.ALREDOR_EVDEVEX:
                    return Misc.GlobalRecources.MeIcon;
                case ENUM_VENDOR.OBLERIO:
                    return Misc.GlobalRecources.OBLERIO;
                case ENUM_VENDOR._3SSYSTEMS:
                    return Misc.GlobalRecources.MeIcon;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Prüft, ob die Anbieter-Guid des Projekts in der Liste der zulässigen Anbieter enthalten ist.
        /// </summary>
        /// <returns></returns>
        public static bool CheckVendor()
        {
            CVendor cVendor;
            // Gives the same answer as GetVendor() != UNKNOWN; it is false while lVendor is still
            // empty.
            cVendor = lVendor.Find(x => x.Guid == cPropertyModel._VendorGuid);
            if (cVendor != null)
                return true;

            return false;

        }

        public enum ENUM_VENDOR
        {
            /// <summary>
            /// InitVendorList adds entries for only three of these values, so the two remaining
            /// named values have no entry there.
            /// </summary>
            UNKNOWN = 0,
            ALREDOR_EVDEVEX = 1,
            OBLERIO = 2,
            _3SSYSTEMS = 3,
            STW_EVDEVEX = 4,
            _TALBEDEX = 5
        }

        public class CVendor
        {
            public string Name { get; set; }
            public Guid Guid { get; set; }
            public ENUM_VENDOR EnumVendor { get; set; }

            public CVendor()
            {

            }

            /// <summary>
            /// Convenience constructor filling all three properties at once.
            /// </summary>
            public CVendor(string sName, Guid gdGuid, ENUM_VENDOR eVendor)
            {
                Name = sName;
                Guid = gdGuid;
                EnumVendor = eVendor;
            }
        }

        /// <summary>
        /// Liste mit Kombinationen, deren Werte für die Generierung einer Applikation zugeässig sind.
        /// </summary>
        public static List<CVendor> lVendor = new List<CVendor>();


        public static void InitVendorList()
        {
            // Entries are appended without clearing, so a second call adds duplicates; Find
            // returns the first match, so lookups give the same result.
            lVendor.Add(new CVendor("ALREDOR-Talrovik", Guid.Parse("C8FA881F-4D45-4BAD-AB02-916CA5A47337"), ENUM_VENDOR.ALREDOR_EVDEVEX));
            lVendor.Add(new CVendor("OBLERIO", Guid.Parse("CF913984-4FB2-40AC-AD58-CC77929022E0"), ENUM_VENDOR.OBLERIO));
            lVendor.Add(new CVendor("PELTELOR Systems", Guid.Parse("EA64A1B3-3124-4615-82B4-09CE87E318CD"), ENUM_VENDOR._3SSYSTEMS));
        }


            /// <summary>
            /// Gibt den Anbieter aus der Guid zurück. 
            /// </summary>
            /// <returns></returns>
        public static ENUM_VENDOR GetVendor()
        {
            CVendor cVendor;

            // Returns the enum of the first entry whose Guid equals the project's vendor GUID, or
            // UNKNOWN if there is none.
            cVendor = lVendor.Find(x => x.Guid == cPropertyModel._VendorGuid);
            if (cVendor != null)
                return cVendor.EnumVendor;

            return ENUM_VENDOR.UNKNOWN;
        }

        #endregion

        #region === Workaround ===
        /// <summary>
        /// WORKAROUND 2018_07_03: ElreVia liefert Objetszähler und Interrogationscounter mit fehlendem "T#..." 
        /// </summary>
        /// <param name="sElreViaTime"></param>
        /// <returns></returns>
        public static TimeSpan ElreViaTime_To_TimeSpan(string sElreViaTime)
        {


            // The result stays a zero TimeSpan for empty input, an unknown unit or a number that
            // fails to parse, because every exception is caught below.
            TimeSpan tsRetValue = new TimeSpan(0);
            int iValue = 0;

            // A value without "T#" gets the prefix, so "500ms" and "T#500ms" parse alike; null
            // input throws on Length and yields zero.
            try
            {
                //Time DT#2014-04-17-10:02:33.75
                if (sElreViaTime.Length > 0 && !sElreViaTime.ToLower().StartsWith("t#"))
                    sElreViaTime = "T#" + sElreViaTime;
                // More than three characters are needed so at least one digit sits between "T#"
                // and the unit, e.g. "T#5s" has four.
                if (sElreViaTime.Length > 3)
                {
                    if (sElreViaTime.Substring(0, 2).ToLower() == "t#")
                    {
                        // "ms" is tested before "s" because it also ends in s; Substring(2, length
                        // - 4) strips "T#" and "ms", e.g. "T#250ms" gives 250 ms.
                        if (sElreViaTime.Substring(sElreViaTime.Length - 2, 2).ToLower() == "ms")
                        {
                            iValue = Convert.ToInt32(sElreViaTime.Substring(2, sElreViaTime.Length - 4));
                            tsRetValue = new TimeSpan(0, 0, 0, 0, iValue);
                        }
                        else if (sElreViaTime.Substring(sElreViaTime.Length - 1, 1).ToLower() == "s")
                        {
                            // "T#30s" has length 5, so Substring(2, 2) yields "30" and the result
                            // is 30 seconds.
                            iValue = Convert.ToInt32(sElreViaTime.Substring(2, sElreViaTime.Length - 3));
                            tsRetValue = new TimeSpan(0, 0, 0, iValue, 0);
                        }
                        else if (sElreViaTime.Substring(sElreViaTime.Length - 1, 1).ToLower() == "d")
                        {
                            // Day unit; e.g. "T#2d" gives two days.
                            iValue = Convert.ToInt32(sElreViaTime.Substring(2, sElreViaTime.Length - 3));
                            tsRetValue = new TimeSpan(iValue, 0, 0, 0, 0);
                        }
                        else if (sElreViaTime.Substring(sElreViaTime.Length - 1, 1).ToLower() == "h")
                        {
                            // Hour unit; e.g. "T#3h" gives three hours.
                            iValue = Convert.ToInt32(sElreViaTime.Substring(2, sElreViaTime.Length - 3));
                            tsRetValue = new TimeSpan(0, iValue, 0, 0, 0);
                        }
                        else if (sElreViaTime.Substring(sElreViaTime.Length - 1, 1).ToLower() == "m")
                        {
                            // A combined value such as "T#1h30m" ends in m, but "1h30" is not an
                            // integer, so Convert throws and the result stays zero.
                            iValue = Convert.ToInt32(sElreViaTime.Substring(2, sElreViaTime.Length - 3));
                            tsRetValue = new TimeSpan(0, 0, iValue, 0, 0);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
            return tsRetValue;
        }
        #endregion 

        #region === Target-Information auslesen ===
        public static void ReadTarget()
        {
            string sFilepath;


            // The file is expected in the folder received with the pipe "open" command.
            sFilepath = sDLLTempPath + @"\TargetSettings.xml";

            // Without the file the current target and name are left unchanged.
            if (File.Exists(sFilepath) == false)
                return;

            try
            {


                XmlDocument xmldocValue = new XmlDocument();
                // With no resolver, external references in the file are not fetched while loading.
                xmldocValue.XmlResolver = null;

                xmldocValue.Load(sFilepath);


                //Dokument laden
                string xID = "";
                // Only top-level nodes named "target-settings" are searched, case-insensitively,
                // and the first "configuration-id" child wins; the break leaves only the inner
                // loop.
                foreach (XmlNode xmlnodeValue in xmldocValue.ChildNodes)
                {
                    if (xmlnodeValue.Name.ToLower() == "target-settings".ToLower())
                    {
                        foreach (XmlNode child in xmlnodeValue.ChildNodes)
                        {
                            if (child.Name.ToLower() == "configuration-id".ToLower())
                            {
                                xID = child.InnerText;
                                break;
                            }
                        }
                    }
                } 

                //Löschen der Datei
                File.Delete(sFilepath);

                // The file is deleted once it has been read, so a later call finds nothing; an
                // empty or unknown ID leaves target and name unchanged, and if loading throws the
                // file is kept and the error ignored.
                if (xID != "")
                {
                    // Each recognized ID sets both sTargetName and eCurrentTarget; several IDs map
                    // to the same name, and some branches accept two IDs.
                    if (xID == "11991")
                    {
                        sTargetName = "0750-0872-0020-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
                    }
                    else if (xID == "11990")
                    {
                        sTargetName = "0750-0872-0000-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
                    }
                    else if (xID == "11983")
                    {
                        sTargetName = "0750-0872-0000-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
                    }
                    else if (xID == "11937")
                    {
                        sTargetName = "0758-0870-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11940")
                    {
                        sTargetName = "0758-0870-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11939")
                    {
                        sTargetName = "0758-0875-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11941")
                    {
                        sTargetName = "0758-0875-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11948")
                    {
                        sTargetName = "0758-0874-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11949")
                    {
                        sTargetName = "0758-0874-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (xID == "11981")
                    {
                        sTargetName = "0750-0880-0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
                    }
                    else if (xID == "11979")
                    {
                        sTargetName = "0750-0880/0025-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;

                        
                    }
                    else if (xID == "11960" || xID == "11950")
                    {
                        sTargetName = "0750-8202-0000-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "11961" || xID == "11951")
                    {
                        sTargetName = "0750-8202-0000-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "11968")
                    {
                        sTargetName = "0750-8206/0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "11969")
                    {
                        sTargetName = "0750-8206/0025-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "11970")
                    {
                        sTargetName = "0750-8207/0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "11957")
                    {
                        sTargetName = "0750-8208/0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38500")
                    {
                        sTargetName = "0750-8210/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38502")
                    {
                        sTargetName = "0750-8211/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38505")
                    {
                        sTargetName = "0750-8212/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38506")
                    {
                        sTargetName = "0750-8212/xxxx-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38510")
                    {
                        sTargetName = "0750-8216/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38512")
                    {
                        sTargetName = "0750-8217/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (xID == "38514")
                    {
                        sTargetName = "0750-8218/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                }



            }
            catch (Exception)
            {
                //ignore
            }

        }

        public static string GetTargetEnum()
        {
            // Maps the current target family to a name string.
            if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx)
                return "ENUM870_TARGET_8xx";
            else if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                return "ENUM870_TARGET_IPC";

            // PFC200, GW300 and any other value all yield the PFC200 string.
            return "ENUM870_TARGET_PFC200";
        }

        #endregion

        #region === Funktionen ===
    

        /// <summary>
        /// Funktion prüft ob eine Variable nummerisch ist. 
        /// </summary>
        /// <param name="Expression"></param>
        /// <returns></returns>
        public static bool IsNumeric(object Expression)
        {
            bool isNum;
            double retNum;

            // NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign,
            // thousands separators, an exponent and "." as decimal point, e.g. "1,000.5" is
            // numeric; null becomes "" through Convert.ToString and gives false.
            isNum = Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }
        /// <summary>
        /// Funktion konvertiert einen STring in einen Int32 
        /// </summary>
        /// <param name="Expression"></param>
        /// <returns></returns>
        public static int StringToInt(object Expression)
        {

            int iValue = 0;

            // TryParse leaves 0 on failure, so 0 is returned both for "0" and for text that is not
            // a number or lies outside the Int32 range; "1,000" parses to 1000.
            Int32.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out iValue);

            return iValue;
        }
        #endregion

        /// <summary>
        /// Captured once from the UI culture when the class is first used; later culture changes
        /// are not reflected here.
        /// </summary>
        public static System.Globalization.CultureInfo gCurrentCulture = System.Globalization.CultureInfo.CurrentUICulture;

        public static string gsHelpLinkAdr = "";

        public static string gsAutomationMode = ""; 
        
    }

}
