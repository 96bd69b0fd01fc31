/*
 * Holds the configurator's application-wide state as static members: the selected norm, edition
 * and target, the report, data-set and GOOSE block lists, the status message queue and the
 * per-class property lists. It also holds the record types and feature constants shared by the
 * rest of the program. Its helpers check text-box input against a check kind or a numeric range,
 * and build status messages into the queue. Others resize array data attributes in the tree, and
 * pick the target from the install directory and an optional settings file. Each text-box check
 * sets ProjectChanged first, which raises ProjectChangedEvent to any subscriber. ReadTarget reads
 * its file from tyPipeDataExchange.sReadFilePath, and GetTargetEnum and gxSupportGOOSE depend on
 * the target it chooses.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Xml;

namespace IEC61850Konfigurator
{
    /******************************************************************************
    ;    Datei :   Global
    ;******************************************************************************
    ;    Kurzbeschreibung :  globale Konstanten und Variablen
    ;******************************************************************************/
    public class CGlobal
    {
        // ---------------------------------------------------------------------------
        // global types

        // Pipe Transmit Type
        public enum ENUM_PIPE_TX_STATE
        {
            IDLE = 0,
            BUSY = 1,
            CODE = 2,
            CODE_DA = 3,
            CLOSE = 4,
            SAVE = 5,
            ABORT = 6
        }

        // Pipe Receive Type
        public enum ENUM_PIPE_RX_STATE
        {
            IDLE = 0,
            READ_FILE = 1,
            CLOSE = 2,
            REMOTE_OK = 3
        }

        // target system types
        public enum ENUM_TARGET_SYSTEM
        {
            /// <summary>
            /// ReadTarget chooses one of these values; GetTargetEnum turns it into a string and
            /// ReadTarget derives the GOOSE flag from it.
            /// </summary>
            ENUM_TARGET_872 = 0,
            ENUM_TARGET_880 = 1,
            ENUM_TARGET_IPC = 2,
            ENUM_TARGET_PFC200 = 3,
            ENUM_TARGET_EMB20 = 4
        }

        // image index of the tree nodes
        public enum ImageNumber
        {
            ImageServer = 0
        }

        // valid access flags
        [FlagsAttribute]
        public enum ENUM_VALUE_ACCESS
        {
            /// <summary>
            /// Each value is a distinct bit so they can be combined, e.g. ENUM_VA_INITVAR |
            /// ENUM_VA_PROCESSVAR_OUT gives 5.
            /// </summary>
            ENUM_VA_NONE = 0,
            ENUM_VA_INITVAR = 0x01,
            ENUM_VA_PROCESSVAR_IN = 0x02,
            ENUM_VA_PROCESSVAR_OUT = 0x04
        }

        // value check flags
        public enum ENUM_VALUE_CHECK
        {
            /// <summary>
            /// Selects the rule CheckNewTextboxValue applies; only its first overload has cases for
            /// ENUM_VC_SPECIAL and ENUM_VC_TIMEZONE.
            /// </summary>
            ENUM_VC_NONE = 0,
            ENUM_VC_STRING = 1,
            ENUM_VC_INT = 2,
            ENUM_VC_IP = 3,
            ENUM_VC_SPECIAL = 4,
            ENUM_VC_TIMEZONE = 5
        }

        // attribute value entry
        public struct stcAttributeValue
        {
            public String sAttributName;
            public String sMonInitValue;
            public String sMonVarName;
            public String sCtlVarName;
            public String sVarType;
            public String sVarAltType;
            public bool xMonCreateVar;
            public bool xCtlCreateVar;
            public bool xWriteable;
            public String sInitValue;
        }

        // data attribute entry
        public struct stcDataAttribute
        {
            public String sName;
            public String sType;
            public String sAltType;
            public String sFC;
            public String sTrgOp;
            public String sValueRange;
            public String sOption;
            public int nValueAccess;
            public String sAccess;
            public String sInitValue;
        }

        // data object entry
        public struct stcDataObject
        {
            public bool xIsInstantiatable;
            public bool xAltTypeEnable;
            public String sName;
            public String sAttribute;
            public String sOption;
            public String sExpandOption;
            public int nSortIx;
        }

        //message type entry
        public struct stcMsgListEntry
        {
            public ENUM_MSG_TYPE eType;
            public String sMessage;
            /// <summary>
            /// Node the message refers to; it is null when the message is queued through the
            /// SetNewStatusMsg overload that takes no node.
            /// </summary>
            public TreeNode tnNode;
        }

        //message types
        public enum ENUM_MSG_TYPE
        {
            /// <summary>
            /// Only the first member is given a value; the others count up implicitly to 1 and 2.
            /// </summary>
            ENUM_MSG_ERROR = 0,
            ENUM_MSG_WARNING,
            ENUM_MSG_INFO
        }

        //Pipe struct
        public struct stcPipeDataExchange
        {
            public ENUM_PIPE_TX_STATE eTxPipeState;     // state of transmit pipeline
            public ENUM_PIPE_RX_STATE eRxPipeState;     // state of receive pipeline
            public String sReadFilePath;                // path to the readfile (newly set by downloader)
            public String sRxDebugText;                 // debug text from downloader (Wizard will print it to messagebox)
            public bool xConnected;                     // Connection to Wizard is established
        }

        // ---------------------------------------------------------------------------
        // global constants

        // max number of reports
        public const int C_MAX_REPORTS = 20;

        // max number of goose
        public const int C_MAX_GOOSE = 20;

        // support statistical information (DA entries)
        public const bool C_SUPPORT_STATISTICAL_INFO = false;

        // support optional node information (DA entries)
        public const bool C_SUPPORT_OPTIONAL_NODE_INFO = false;

        // support usertrace
        public const bool C_SUPPORT_USERTRACE = false;

        // support GOOSE subscriber
        public const bool C_SUPPORT_GOOSE = true;    

        // edition definition
        public const string C_EDITION_V1 = "E1";
        /// <summary>
        /// Edition codes kept in gsCurrentEdition; the plausibility check allows GOOSE block paths
        /// of up to 64 characters for E1 and 128 for E2.
        /// </summary>
        public const string C_EDITION_V2 = "E2";

        // standard norms
        public const string C_NORM_7_4 = "IEC61850-7-4";
        /// <summary>
        /// Norm names that SetNormEdition stores in gsCurrentNorm.
        /// </summary>
        public const string C_NORM_7_420 = "IEC61850-7-420";
        public const string C_NORM_61400 = "IEC61400";

        // max array count
        public const int C_MAX_ARRAY_COUNT = 32;

        // debug modes
        public const bool C_DEBUG_WITHOUT_INSTANCES = false;

        // show extended options in attribute editor
        public const bool C_DEBUG_SHOW_EXTENDET_OPTIONS = false;

        // support PICS subst
        public const bool C_PICS_SUBST = true;

        // settings access is added
        public const bool C_SETTINGS_SUPPORT = false;

        // library version of V2
        public const string C_LIBRARY_VERSION_GOOSE = "WAGOLIB_IEC61850_GOOSE_V1.0.0.lib";
        public const string C_LIBRARY_VERSION = "WAGOLIB_IEC61850_V1.0.0.lib";

        // Version
        public const string C_VERSION = "2.0.33";
        public const string C_VERSION_DATE = "2015-08-25";
        public const string C_PROGRAM_NAME = "-IEC-61850-Server 2.0.33 - ";

        // application guid
        internal static Guid C_APP_GUID = new Guid("0265784D-55EC-4942-B257-4C42D74CA701");

        // ---------------------------------------------------------------------------
        // properties

        // ---------------------------------------------------------------------------
        public static bool ProjectChanged
        {
            // Every assignment stores the value and then raises ProjectChangedEvent with it, even
            // when the value does not change. Writing gxProjectWasChanged directly stores the
            // value without raising the event.
            set 
            { 
                gxProjectWasChanged = value;
                // fire event to main
                if (ProjectChangedEvent != null)
                {
                    // Raising an event that has no subscriber would throw, so the null check skips
                    // the call in that case.
                    ProjectChangedEvent(gxProjectWasChanged);
                }
            }
            get
            {
                return gxProjectWasChanged;
            }
        }

        // ---------------------------------------------------------------------------
        // events

        // ---------------------------------------------------------------------------
        // event handler
        public delegate void ProjectChangedEventHandler(bool xChanged);
        /// <summary>
        /// Handlers receive the value that was just written through the ProjectChanged setter.
        /// </summary>
        public static event ProjectChangedEventHandler ProjectChangedEvent;

        // ---------------------------------------------------------------------------
        // global variables

        // plausibility check
        public static CplausibilityCheck gclsPlausibiltyCheck;

        // XML manager
        public static CXMLManager gclsXMLManager;

        // SCL manager
        public static CsclManager gclsSCLManager;

        // options form
        public static frmOptions gframeOptions;

        // exchange pipe (wizard)
        public static CdataExchangePipe gclsPipe = new CdataExchangePipe();

        // version of XML device description
        public static String gsXMLDevDescVersion = "";

        // version of XML program config
        public static String gsXMLPrgConfigVersion = "";

        // project name
        public static String gsProjectName = "";

        // current selected language
        public static String gsLanguage = "en";

        // edited vendor name
        public static String gsVendor = "";

        // current config file path
        public static String gsKonfigFilePath = "";

        // flag whether GOOSE support is enabled
        public static bool gxSupportGOOSE = C_SUPPORT_GOOSE;

        // cursor directory
        public static String gsCurrentDirectory = "";

        // max number of clients
        public static int gnMaxClients = 1;

        // report buffer size
        public static String gsReportBufferSize = "5000";

        // number of dynamic data sets
        public static String gsDynamicDSSize = "2";
        /// <summary>
        /// Static initializers run in textual order, so this takes the current value of
        /// gsDynamicDSSize, "2". It keeps that value if gsDynamicDSSize is reassigned later.
        /// </summary>
        public static String gsDynamicDSSizeDefault = gsDynamicDSSize;      // !!! only for compatibilityreasons old firmwares <= 12.0.6

        // current norm
        public static String gsCurrentNorm = C_NORM_7_4;
        /// <summary>
        /// These are only starting values; SetNormEdition overwrites both from
        /// gnCurrentNormEdition.
        /// </summary>
        public static String gsCurrentEdition = C_EDITION_V2;

        // report block list
        public static List<CreportBlock> glReportBlock = new List<CreportBlock>();

        // data-set list
        public static List<CdataSet> glDataSet = new List<CdataSet>();

        // goose block list
        public static List<CgooseBlock> glGooseBlock = new List<CgooseBlock>();

        // currently selected target
        public static ENUM_TARGET_SYSTEM geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
        /// <summary>
        /// Only ReadTarget sets this, and only for a known configuration id; otherwise the field
        /// keeps its previous value.
        /// </summary>
        public static String gsTargetName = "";

        //project was changed 
        public static bool gxProjectWasChanged = false;
        /// <summary>
        /// Combo box index that SetNormEdition translates: 0, 1 or 2. Any other value leaves norm
        /// and edition unchanged.
        /// </summary>
        public static int gnCurrentNormEdition = 0;

        // message queue
        public static Queue<stcMsgListEntry> qlMessageList = new Queue<stcMsgListEntry>();

        // list of class properties
        public static SortedList<String, List<CiecClassProperty>> gslPropertyList = new SortedList<string, List<CiecClassProperty>>();

        // stc for handling pipe between wizard and program
        public static stcPipeDataExchange tyPipeDataExchange = new stcPipeDataExchange();

        // ---------------------------------------------------------------------------

        /// <summary>
        /// method to determine an offset behind a text og given length
        /// </summary>
        /// <param name="sText">text</param>
        /// <returns>desired offset</returns>
        public static String GetTab(String sText)
        {
            // Pads with spaces until the text plus padding reaches 30 characters. A 12-character
            // text gets 18 spaces, and a text of 30 or more characters gets an empty string.
            String sReturn = "";

            // add tab to selected level 
            for (int i = sText.Length; i < 30; i++)
            {
                sReturn += " ";
            }


            return sReturn;
        }

        /// <summary>
        /// method to load all properties for a class
        /// </summary>
        /// <param name="sClass">class name</param>
        /// <returns>properties list</returns>
        public static List<CiecClassProperty> GetMyProperties(String sClass)
        {
            // A new list is built on every call; it is empty, not null, when the class name is not
            // in gslPropertyList.
            List<CiecClassProperty> slProperties = new List<CiecClassProperty>();

            // found class in properties list
            if (gslPropertyList.ContainsKey(sClass))
            {
                // add all properties
                foreach (CiecClassProperty aclsProperty in gslPropertyList[sClass])
                {
                    // Each stored property is added as the result of its Clone call, not as the
                    // stored object itself.
                    slProperties.Add((CiecClassProperty)aclsProperty.Clone());
                }

                return slProperties;
            }

            return slProperties;
        }

        /// <summary>
        /// method to check new textbox value
        /// </summary>
        /// <param name="tbxValue">textbox object</param>
        /// <param name="eValueCheck">check flag</param>
        /// <returns>true or false</returns>
        public static Boolean CheckNewTextboxValue(TextBox tbxValue, ENUM_VALUE_CHECK eValueCheck)
        {
            // Stays false unless a case sets it, so an unknown check kind is rejected.
            // ProjectChanged is set before validating, so the change event fires even for input
            // that is then rejected.
            bool xReturn = false;
            String sIPAddress = tbxValue.Text;

            // program was changed
            CGlobal.ProjectChanged = true;

            switch (eValueCheck)
            {
                case ENUM_VALUE_CHECK.ENUM_VC_NONE:
                    xReturn = true;
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_STRING:
                    xReturn = tbxValue.Text.Length <= 80;
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_INT:
                    // i tracks the character position so a minus sign is accepted only first. For
                    // example, "-12" passes and "1-2" fails at index 1. "-" alone passes, and an
                    // empty text fails because the loop never runs.
                    int i = 0;
                    foreach (Char sChar in tbxValue.Text)
                    {
                        if (sChar == '-' && i == 0)
                            xReturn = true;
                        else if (sChar >= '0' && sChar <= '9')
                            xReturn = true;
                        else
                        {
                            xReturn = false;
                            break;
                        }

                        i++;
                    }

                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_IP:
                    // Requires four dot-separated parts, each from 0 to 255. A part such as 256 or
                    // a missing fourth part fails the match.
                    xReturn = Regex.IsMatch(sIPAddress, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
                    break;
                case ENUM_VALUE_CHECK.ENUM_VC_SPECIAL:
                    // Only the exact texts "0" and "1" pass; surrounding spaces fail.
                    xReturn = tbxValue.Text == "0" || tbxValue.Text == "1";
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_TIMEZONE:
                    try
                    {
                        // Convert.ToInt16 throws on empty, non-numeric or out-of-range text, and
                        // the catch treats that as a rejection. The accepted range is -12 to 14,
                        // so "14" passes and "15" fails.
                        Int16 i16Value = Convert.ToInt16(tbxValue.Text);
                        xReturn = i16Value >= -12 && i16Value <= 14;
                    }
                    catch
                    {
                        xReturn = false;
                    }
                    break;
            }

            if (xReturn == false)
            {
                // Each failing kind shows its own text. The string message fills its ###
                // placeholder with the fixed limit 80.
                if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_INT || eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_SPECIAL || eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_TIMEZONE)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_ValueError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_STRING)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_StringError").Replace("###", "80"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_IP)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_IPStringError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Focus returns to the box so the user can correct the value at once.
                tbxValue.Select();
            }

            return xReturn;
        }

        /// <summary>
        /// method to check new textbox value
        /// </summary>
        /// <param name="tbxValue">textbox object</param>
        /// <param name="eValueCheck">check flag</param>
        /// <param name="nMaxStringLen">maximum string len</param>
        /// <returns>true or false</returns>
        public static Boolean CheckNewTextboxValue(TextBox tbxValue, ENUM_VALUE_CHECK eValueCheck, int nMaxStringLen)
        {
            // Works like the first overload, but strings are limited to nMaxStringLen and integers
            // may not carry a sign. ENUM_VC_SPECIAL and ENUM_VC_TIMEZONE have no case here, so
            // they return false.
            bool xReturn = false;
            String sIPAddress = tbxValue.Text;

            // program was changed
            CGlobal.ProjectChanged = true;

            switch (eValueCheck)
            {
                case ENUM_VALUE_CHECK.ENUM_VC_NONE:
                    xReturn = true;
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_STRING:
                    xReturn = tbxValue.Text.Length <= nMaxStringLen;
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_INT:
                    // Only digits pass, so "-5" fails. An empty text also fails because xReturn
                    // stays false.
                    foreach (Char sChar in tbxValue.Text)
                    {
                        if (sChar >= '0' && sChar <= '9')
                            xReturn = true;
                        else
                        {
                            xReturn = false;
                            break;
                        }
                    }
                    break;

                case ENUM_VALUE_CHECK.ENUM_VC_IP:
                    xReturn = Regex.IsMatch(sIPAddress, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
                    break;
            }

            if (xReturn == false)
            {
                if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_INT)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_ValueError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_STRING)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_StringError").Replace("###", nMaxStringLen.ToString()), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (eValueCheck == ENUM_VALUE_CHECK.ENUM_VC_IP)
                    MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_IPStringError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                tbxValue.Select();
            }

            return xReturn;
        }

        /// <summary>
        /// method to check new textbox value
        /// </summary>
        /// <param name="tbxValue">textbox object</param>
        /// <param name="nMinValue">minimum value</param>
        /// <param name="nMaxValue">maximum value</param>
        /// <returns>true or false</returns>
        public static Boolean CheckNewTextboxValue(TextBox tbxValue, int nMinValue, UInt32 nMaxValue)
        {
            // Convert.ToInt64 throws on empty, non-numeric or out-of-range text, and the empty
            // catch leaves this false. The range test is done in Int64: with minimum 1 and maximum
            // 100, "1" and "100" pass and "0" fails.
            bool xReturn = false;

            // program was changed
            CGlobal.ProjectChanged = true;

            try
            {
                Int64 nValue = Convert.ToInt64(tbxValue.Text);

                if (nValue >= nMinValue && nValue <= nMaxValue)
                    xReturn = true;
            }
            catch
            {
            }

            if (xReturn == false)
            {
                MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_ValueError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                tbxValue.Select();
            }

            return xReturn;
        }

        /// <summary>
        /// method to translate combobox indices to norm and edition
        /// </summary>
        public static void SetNormEdition()
        {
            // Index 0 gives E1 with IEC61850-7-4, index 1 gives E2 with IEC61850-7-4, and index 2
            // gives E2 with IEC61850-7-420.
            if (gnCurrentNormEdition == 0)
            {
                gsCurrentEdition = C_EDITION_V1;
                gsCurrentNorm = C_NORM_7_4;
            }
            else if (gnCurrentNormEdition == 1)
            {
                gsCurrentEdition = C_EDITION_V2;
                gsCurrentNorm = C_NORM_7_4;
            }
            else if (gnCurrentNormEdition == 2)
            {
                gsCurrentEdition = C_EDITION_V2;
                gsCurrentNorm = C_NORM_7_420;
            }
        }

        /// <summary>
        /// method to set a new status message
        /// </summary>
        /// <param name="eType">messags type</param>
        /// <param name="sMessage">message text</param>
        /// <param name="xReplaceText1">replace text for ###1</param>
        /// <param name="xReplaceText2">replace text for ###2</param>
        public static void SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE eType, String sMessage, String xReplaceText1 = "", String xReplaceText2 = "")
        {
            // "###1" is replaced before "###2", so a first replacement text that contains "###2"
            // is itself replaced by the second text. For example, "Node ###1 in ###2" with "A" and
            // "B" gives "Node A in B". The empty defaults remove placeholders that have no value.
            stcMsgListEntry stcNewEntry = new stcMsgListEntry();

            stcNewEntry.eType = eType;
            stcNewEntry.sMessage = sMessage;

            // replace placeholder
            stcNewEntry.sMessage = stcNewEntry.sMessage.Replace("###1", xReplaceText1);
            stcNewEntry.sMessage = stcNewEntry.sMessage.Replace("###2", xReplaceText2);

            // no tree view node
            stcNewEntry.tnNode = null;
            // Entries queue in arrival order for whatever code dequeues qlMessageList.
            qlMessageList.Enqueue(stcNewEntry);
        }

        /// <summary>
        /// method to set a new status message
        /// </summary>
        /// <param name="eType">messags type</param>
        /// <param name="tnNode">tree node</param>
        /// <param name="sMessage">message text</param>
        /// <param name="xReplaceText1">replace text for ###1</param>
        /// <param name="xReplaceText2">replace text for ###2</param>        
        public static void SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE eType, TreeNode tnNode, String sMessage, String xReplaceText1 = "", String xReplaceText2 = "")
        {
            stcMsgListEntry stcNewEntry = new stcMsgListEntry();

            stcNewEntry.eType = eType;
            stcNewEntry.sMessage = sMessage;

            // replace placeholder
            stcNewEntry.sMessage = stcNewEntry.sMessage.Replace("###1", xReplaceText1);
            stcNewEntry.sMessage = stcNewEntry.sMessage.Replace("###2", xReplaceText2);

            // Same as the overload above, except that the entry keeps the given tree node so the
            // message stays linked to it.
            stcNewEntry.tnNode = tnNode;
            qlMessageList.Enqueue(stcNewEntry);
        }

        /// <summary>
        /// method to change array len
        /// </summary>
        /// <param name="sArrayCount">array len as string</param>
        /// <param name="clsSelectedDA">selected data attribute</param>
        public static void ChangeArrayLen(String sArrayCount, CdataAttribute clsSelectedDA)
        {
            var nCount = 0;

            try
            {
                // Non-numeric or overflowing text throws and returns without a message. Counts
                // outside 1 to C_MAX_ARRAY_COUNT (32) show a message and return. In both cases the
                // tree is left unchanged.
                nCount = Convert.ToInt32(sArrayCount);

                if (nCount > CGlobal.C_MAX_ARRAY_COUNT || nCount < 1)
                {
                    MessageBox.Show("array is limited to " + C_MAX_ARRAY_COUNT, CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch
            {
                return;
            }

            // Searches the siblings of the selected attribute for array attributes whose second
            // type token names the selected attribute; both comparisons ignore case.
            foreach (TreeNode tnNode in clsSelectedDA.Parent.Nodes)
            {
                // The type comparison is exact, so nodes of classes derived from CdataAttribute
                // are skipped.
                if (tnNode.GetType() == typeof(CdataAttribute))
                {
                    CdataAttribute aclsDA = (CdataAttribute)tnNode;

                    if (aclsDA.aTypeAttributes.Length >= 2 && aclsDA.aTypeAttributes[0].ToUpper() == "ARRAY".ToUpper() && aclsDA.aTypeAttributes[1].ToUpper() == clsSelectedDA.sName.ToUpper())
                    {
                        // Old elements are removed first so the array ends up with exactly nCount
                        // children. For example, an array named "Val" with count 3 gets "Val[0]",
                        // "Val[1]" and "Val[2]".
                        aclsDA.Nodes.Clear();

                        for (int i = 0; i < nCount; i++)
                        {
                            CdataAttribute aclsAltTypeDA = new CdataAttribute();

                            // Each element copies the array attribute's settings; only the indexed
                            // name and the fixed value 3 differ from it.
                            aclsAltTypeDA.SetNewAttribute(aclsDA.sName + "[" + i.ToString() + "]", 
                                                            aclsDA.sFC, 
                                                            aclsDA.sType, 
                                                            aclsDA.sAltType,
                                                            aclsDA.sOption, 
                                                            3,
                                                            aclsDA.sTrgOpt,
                                                            aclsDA.sAccess,
                                                            aclsDA.xAltTypeEnable,
                                                            aclsDA.sIntValue);

                            aclsDA.Nodes.Add(aclsAltTypeDA);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// method to check whether an expression is numeric
        /// </summary>
        /// <param name="Expression">expression object</param>
        /// <returns>numeric or not</returns>
        public static bool IsNumeric(Object Expression)
        {
            double retNum;

            // Parses with the invariant culture and NumberStyles.Any, so texts such as "1e3" or
            // "1,000.5" count as numeric. A null expression becomes an empty string and returns
            // false.
            return Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
        }

        /// <summary>
        /// method to read target path
        /// </summary>
        public static void ReadTarget()
        {
            // Read Target Config File
            //
            string sFilePath = tyPipeDataExchange.sReadFilePath + "\\TargetSettings.xml";

            {
                // The default target comes from the name of the application's base directory:
                // "IEC60870" selects ENUM_TARGET_880, "RS" selects ENUM_TARGET_PFC200, and any
                // other name selects ENUM_TARGET_IPC.
                DirectoryInfo myDir = new DirectoryInfo(Thread.GetDomain().BaseDirectory);

                if (myDir.Name == "IEC60870")
                {
                    geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
                }
                else if (myDir.Name == "RS")
                {
                    geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                }
                else
                {
                    geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                }
            }

            // Without the settings file the method ends here, so gxSupportGOOSE keeps its previous
            // value.
            if (!File.Exists(sFilePath))
                return;

            try
            {
                XmlDocument xmlPCDXML = new XmlDocument();

                // read xml file
                xmlPCDXML.Load(sFilePath);

                // read elements
                string strConfigurationId = "";
                // Only top-level nodes named target-settings are searched, ignoring case, and the
                // first configuration-id child is used. The file is deleted after reading, so a
                // later call falls back to the directory default. If loading or parsing throws,
                // the catch skips both the deletion and the id mapping.
                foreach (XmlNode xntSubChild in xmlPCDXML.ChildNodes)
                {
                    // find section in the configuration file
                    if (xntSubChild.Name.ToLower() == "target-settings".ToLower())
                    {
                        foreach (XmlNode xnChild in xntSubChild.ChildNodes)
                        {
                            // configuration id
                            if (xnChild.Name.ToLower() == "configuration-id".ToLower())
                            {
                                strConfigurationId = xnChild.InnerText;
                                break;
                            }
                        }
                    }
                }

                // delete target settings file
                File.Delete(sFilePath);


                // determine target name
                if (strConfigurationId != "")
                {
                    // Each known configuration id sets both gsTargetName and geCurrentTarget, and
                    // several ids share one name. An unknown or empty id keeps the directory-based
                    // target and the previous name.
                    if (strConfigurationId == "11991")
                    {   // 750-872 960k
                        gsTargetName = "0750-0872-0020-0000";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }
                    else if (strConfigurationId == "11990")
                    {   // 750-872
                        gsTargetName = "0750-0872-0000-0000";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }
                    else if (strConfigurationId == "11983")
                    {   // 750-872
                        gsTargetName = "0750-0872-0000-0000";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }
                    else if (strConfigurationId == "11937")
                    {   // 758-870
                        gsTargetName = "0758-0870-0000-0130";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11940")
                    {   // 758-870/0025-0131
                        gsTargetName = "0758-0870-0000-0131";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11939")
                    {   // 758-875
                        gsTargetName = "0758-0875-0000-0130";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11941")
                    {   // 758-875/0025-0131
                        gsTargetName = "0758-0875-0000-0131";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11948")
                    {   // 758-874
                        gsTargetName = "0758-0874-0000-0130";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11949")
                    {   // 758-874/0025-0131
                        gsTargetName = "0758-0874-0000-0131";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (strConfigurationId == "11981")
                    {   // 750-880
                        gsTargetName = "0750-0880-0025-0001";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
                    }
                    else if (strConfigurationId == "11979")
                    {   // 750-880
                        gsTargetName = "0750-0880/0025-0002";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
                    }
                    else if (strConfigurationId == "11960" || strConfigurationId == "11950")
                    {   // 750-8202
                        gsTargetName = "0750-8202-0000-0001";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (strConfigurationId == "11961" || strConfigurationId == "11951")
                    {   // 750-8202/0025-0002
                        gsTargetName = "0750-8202-0000-0002";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (strConfigurationId == "11968")
                    {   // 0750-8206/0025-0001
                        gsTargetName = "0750-8206/0025-0001";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (strConfigurationId == "11969")
                    {   // 0750-8206/0025-0002
                        gsTargetName = "0750-8206/0025-0002";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (strConfigurationId == "11970")
                    {   // 0750-8207
                        gsTargetName = "0750-8207/0025-0001";
                        geCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                }
            }
            catch (Exception)
            {

            }

            // GOOSE allowed?
            if (geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_880 || geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 || geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
            {
                // ENUM_TARGET_880, ENUM_TARGET_PFC200 and ENUM_TARGET_IPC enable GOOSE;
                // ENUM_TARGET_872 and ENUM_TARGET_EMB20 disable it.
                gxSupportGOOSE = true;
            }
            else
            {
                gxSupportGOOSE = false;
            }
        }

        /// <summary>
        /// method to translate current target into enum string
        /// </summary>
        /// <returns>enum string</returns>
        public static string GetTargetEnum()
        {
            // Any value other than the 872, 880 and IPC targets, including ENUM_TARGET_EMB20,
            // returns the PFC200 string.
            if (geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
            {
                return "ENUM61850_TARGET_872";
            }
            else if (geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_880)
            {
                return "ENUM61850_TARGET_880";
            }
            else if (geCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
            {
                return "ENUM61850_TARGET_IPC";
            }
            else // pfc200
            {
                return "ENUM61850_TARGET_PFC200";
            }
        }
    }
}
