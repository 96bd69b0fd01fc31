/*
 * Holds the configurator's shared global state and the helper routines that many forms call. The
 * state covers the selected target family and its limits, four C61850Project instances, the server
 * edition (kept as an enum and a string in step), and buckets for generated code. Helpers map IEC
 * 61850 basic type names to the type and enum identifiers used in generated code. They also parse
 * IEC 61131-3 style time literals, sanitize identifiers and decide from an object's option code
 * whether it is added or deletable. UI helpers build tree-node tooltips, hide tree checkboxes
 * through a Win32 message, and create DataGridView cells and columns that share one font.
 * GetDefaultTaskPrio and GetCurrentTagetEnumName return results that depend on eCurrentTarget,
 * which ReadTarget sets.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows.Forms;
using _61850ConfiguratorV3;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3
{
    /// <summary>
    /// Every member is static, so a form that changes eCurrentTarget, sServerEdition,
    /// xServerAddAllObjects or one of the projects changes it for every other caller in the
    /// process. No locking is done here.
    /// </summary>
    internal static class CGlobal
    {
        #region Properties

        /// <summary>
        /// Receive limits for one target family. Because this is a struct, an element read from
        /// ListOfTargetSettings is a copy, so changing its fields does not change the list entry.
        /// </summary>
        public struct stcTargetSetting
        {
            public ENUM_TARGET_SYSTEM eTarget;
            public string sTag;
            public int Max_Size_OneRxMsg;
            public int Max_RxMessage;
        }

        /// <summary>
        /// One entry for each ENUM_TARGET_SYSTEM value: 880 and 872 get 5000 and 10 as their two
        /// limits, IPC and PFC200 get 10000 and 100. A lookup must match on eTarget, because list
        /// order is not enum order.
        /// </summary>
        public static List<stcTargetSetting> ListOfTargetSettings = new List<stcTargetSetting>()
        {
            new stcTargetSetting() { eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880, sTag = "8xx", Max_Size_OneRxMsg = 5000, Max_RxMessage = 10 },
            new stcTargetSetting() { eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872, sTag = "872", Max_Size_OneRxMsg = 5000, Max_RxMessage = 10 },
            new stcTargetSetting() { eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC, sTag = "IPC", Max_Size_OneRxMsg = 10000, Max_RxMessage = 100 },
            new stcTargetSetting() { eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200, sTag = "PFC200", Max_Size_OneRxMsg = 10000, Max_RxMessage = 100 }
        };

        /// <summary>
        /// The numbers are fixed explicitly: 880 is 0, IPC 1, PFC200 2 and 872 3, even though 872
        /// is listed second in ListOfTargetSettings. Any stored or compared numeric value depends
        /// on these assignments, so new members belong at the end.
        /// </summary>
        public enum ENUM_TARGET_SYSTEM
        {
            ENUM_TARGET_880 = 0,
            ENUM_TARGET_IPC,
            ENUM_TARGET_PFC200,
            ENUM_TARGET_872
        }; 

        /// <summary>
        /// Upper limits for the server model: servers, data set entries, data sets, GOOSE and
        /// report control blocks, and devices, 20 or 50 each.
        /// </summary>
        public const int C_MAX_SERVER_CNT = 20;
        public const int C_SERVER_MAX_DS_ENTRIES = 50;
        public const int C_SERVER_MAX_DATASETS = 20;
        public const int C_SERVER_MAX_GCB = 20;
        public const int C_SERVER_MAX_RCB = 20;
        public const int C_SERVER_MAX_DEVICES = 20;

        /// <summary>
        /// Entry limit for a client dynamic data set. The default poll is a time literal that
        /// ElreViaTime_To_TimeSpan parses to 5 seconds.
        /// </summary>
        public const int C_CLIENT_MAX_DynDS_ENTRIES = 70;
        public const string C_CLIENT_DEFAULT_POLL = "T#5s";

        /// <summary>
        /// Starts with a backslash, so it joins a directory path by plain string concatenation
        /// rather than Path.Combine.
        /// </summary>
        public const string C_HELP_FILENAME = @"\OBLERIO61850Help_";

        /// <summary>
        /// The model element types grouped as checked nodes. A comparison against this list by
        /// exact Type would not match derived classes.
        /// </summary>
        public static List<Type> C_LIST_OF_CHECKED_NODE = new List<Type>() 
            { typeof(CDataAttribute), typeof(CDataObject), typeof(CDataSet), typeof(CFunctionConstraint), typeof(CReport), typeof(CGoose), typeof(CDynDataSet)};

        
        /// <summary>
        /// These two strings are the only values that sServerEdition maps back onto
        /// ENUM_61850_STANDARD.
        /// </summary>
        public const string C_EDITION_1 = "E1";
        public const string C_EDITION_2 = "E2";

        /// <summary>
        /// Starts as C_CLIENT_DEFAULT_POLL and can be reassigned at run time. The constant stays
        /// unchanged.
        /// </summary>
        public static string sClientDefaultPollingTime = C_CLIENT_DEFAULT_POLL;

        /// <summary>
        /// Client and subscriber projects are separate instances created when the class is first
        /// used, so none of them is ever null unless a caller replaces it.
        /// </summary>
        public static C61850Project cClientProject = new C61850Project();
        public static C61850Project cSubscriberProject = new C61850Project();

        public static C61850Project cServerProject = new C61850Project();
        /// <summary>
        /// A second, independent server project instance kept next to cServerProject. Changes to
        /// one are not reflected in the other.
        /// </summary>
        public static C61850Project cServerProjectFCSort = new C61850Project();

        /// <summary>
        /// Two separate generated-string holders. Clearing one with CGeneratedString.Clear leaves
        /// the other untouched.
        /// </summary>
        public static CGeneratedString ElreviaGeneratedObject = new CGeneratedString();
        public static CGeneratedString LastElreviaGeneratedObject = new CGeneratedString();

        /// <summary>
        /// Read once, when the class is first used, from the UI culture's two-letter ISO code, such
        /// as "en" or "de". A later culture change does not update it unless the field is assigned
        /// again.
        /// </summary>
        public static string sCurrentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        /// <summary>
        /// Stays null until some caller assigns an image list, so readers must check for null
        /// first.
        /// </summary>
        public static ImageList ilMainImageList = null;
        /// <summary>
        /// Placeholder shown until ReadTarget recognizes a Configuration-ID. A directory-based
        /// fallback does not change it.
        /// </summary>
        public static string sTargetName = "75x-xxx";
        /// <summary>
        /// Defaults to the 880 family. ReadTarget overwrites it on every call, first from the
        /// directory name and then from the settings file when one is found.
        /// </summary>
        public static ENUM_TARGET_SYSTEM eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;

        /// <summary>
        /// Default names for the generated server, device and tree folders.
        /// </summary>
        public const string C_SERVER_NAME = "OBLERIO61850Server";
        public const string C_DEVICE_NAME = "Device";
        public const string C_FOLDER_DS_NAME = "DataSets";
        public const string C_FOLDER_REPORTS_NAME = "Reports";
        public const string C_FOLDER_GOOSE_NAME = "GOOSE";
        public const string C_FOLDER_INPUTS_NAME = "Inputs";
        /// <summary>
        /// Export file names, each with a leading backslash for appending to a directory path.
        /// </summary>
        public const string C_ELREVIA_EXP_FILE = @"\IEC61850C.exp";
        public const string C_ELREVIA_EXP_FILE_OBSOLETE = @"\IEC61850Obsolate.exp";

        /// <summary>
        /// The editable task list: Client, Server and Subscriber with priorities 12, 11 and 10 and
        /// a 20 ms interval each. These values are separate from the per-target defaults that
        /// GetDefaultTaskPrio returns.
        /// </summary>
        public static List<CTaskProp> ListOfTasks = new List<CTaskProp>() 
        {
            new CTaskProp() { Name = "Client", Priority = 12, Interval = "T#20ms" },
            new CTaskProp() { Name = "Server", Priority = 11, Interval = "T#20ms" },
            new CTaskProp() { Name = "Subscriber", Priority = 10, Interval = "T#20ms" },
        };

        /// <summary>
        /// Rebuilds the twelve-entry default table on every call and returns the first entry whose
        /// Target equals eCurrentTarget and whose Name matches sName exactly. For example, on the
        /// IPC target "Server" gives priority 9 with Min 1 and Max 15. The name comparison is
        /// case-sensitive, so "server" returns null. Interval is never set in this table, so it is
        /// null on the returned object.
        /// </summary>
        public static CTaskProp GetDefaultTaskPrio(string sName)
        {
            // Three entries per target family. 872 and 880 share the same values, priorities 24,
            // 23 and 22 in the range 3 to 29. PFC200 uses the same priorities in the range 1 to
            // 30, and IPC uses 10, 9 and 8 in the range 1 to 15.
            List<CTaskProp> ListOfDefaultTasks = new List<CTaskProp>() 
            {
                new CTaskProp() { Name = "Client", Priority = 24, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_872},
                new CTaskProp() { Name = "Server", Priority = 23, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_872},
                new CTaskProp() { Name = "Subscriber", Priority = 22, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_872},
                new CTaskProp() { Name = "Client", Priority = 24, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_880},
                new CTaskProp() { Name = "Server", Priority = 23, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_880},
                new CTaskProp() { Name = "Subscriber", Priority = 22, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_880},
                new CTaskProp() { Name = "Client", Priority = 24, Min = 1, Max = 30, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200},
                new CTaskProp() { Name = "Server", Priority = 23, Min = 1, Max = 30, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200},
                new CTaskProp() { Name = "Subscriber", Priority = 22, Min = 1, Max = 30, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200},
                new CTaskProp() { Name = "Client", Priority = 10, Min = 1, Max = 15, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC},
                new CTaskProp() { Name = "Server", Priority = 9, Min = 1, Max = 15, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC},
                new CTaskProp() { Name = "Subscriber", Priority = 8, Min = 1, Max = 15, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC}

            };
            // List.Find returns null when no entry matches, so callers must handle null when a
            // name is unknown.
            return ListOfDefaultTasks.Find(x => x.Target == eCurrentTarget && x.Name == sName);
        }

        /// <summary>
        /// A task's settings: Interval holds a time literal such as "T#20ms", and Min and Max bound
        /// the allowed Priority. Target is only filled in the default table built by
        /// GetDefaultTaskPrio.
        /// </summary>
        public class CTaskProp
        {
            public string Interval { get; set; }
            public int Priority { get; set; }
            public string Name { get; set; }
            public int Min { get; set; }
            public int Max { get; set; }
            public ENUM_TARGET_SYSTEM Target { get; set; }
        }

        /// <summary>
        /// Collects generated code as three lists of strings. The constructor creates all three, so
        /// none of them is null after construction.
        /// </summary>
        public class CGeneratedString
        {
            public List<string> ListOfPOUs { get; set; }
            public List<string> ListOfDUTs { get; set; }
            public List<string> ListOfVISUs { get; set; }

            public CGeneratedString()
            {
                ListOfPOUs = new List<string>();
                ListOfDUTs = new List<string>();
                ListOfVISUs = new List<string>();
            }

            /// <summary>
            /// Empties the lists in place. Code that holds a reference to one of the lists sees it
            /// become empty instead of getting a new list.
            /// </summary>
            public void Clear()
            {
                ListOfPOUs.Clear();
                ListOfDUTs.Clear();
                ListOfVISUs.Clear();
            }
        }

        /// <summary>
        /// Selection states of an attribute. PropTypeToIndex and IndexToPropType map them to the
        /// numbers 1 to 4 and back.
        /// </summary>
        public const string C_ATTR_UNSELECTED = "Unselected";
        public const string C_ATTR_SELECTED = "Selected";
        public const string C_ATTR_STRUCT_SELECTED = "StructSelected";
        public const string C_ATTR_PARENT_SELECTED = "ParentSelected";

        /// <summary>
        /// E1 is 0, the default value, which matches the "E1" default of _sServerEdition.
        /// </summary>
        public enum ENUM_61850_STANDARD
        {
            E1 = 0,
            E2
        }

        /// <summary>
        /// The setter also updates the string form: E1 sets "E1" and E2 sets "E2". A value cast
        /// from another integer leaves the string as it was.
        /// </summary>
        public static ENUM_61850_STANDARD eServerEdition
        {
            get
            {
                return _eServerEdition;
            }
            set
            {
                _eServerEdition = value;
                if (_eServerEdition == ENUM_61850_STANDARD.E1)
                    _sServerEdition = C_EDITION_1;
                else if (_eServerEdition == ENUM_61850_STANDARD.E2)
                    _sServerEdition = C_EDITION_2;                
            }
        }
        /// <summary>
        /// Backing field shared with sServerEdition. Write it only through the properties, so that
        /// the enum and the string stay in step.
        /// </summary>
        private static ENUM_61850_STANDARD _eServerEdition;

        /// <summary>
        /// The setter stores any string. Only "E1" or "E2", matched case-sensitively, also update
        /// the enum, so a value such as "e2" leaves the enum at its previous edition while the
        /// string changes. SetToolTipText_Server appends this string to a property name, as in
        /// "LNClassE2".
        /// </summary>
        public static string sServerEdition
        {
            get
            {
                return _sServerEdition;
            }
            set
            {
                _sServerEdition = value;
                if (_sServerEdition == C_EDITION_1)
                    _eServerEdition = ENUM_61850_STANDARD.E1;
                else if (_sServerEdition == C_EDITION_2)
                    _eServerEdition = ENUM_61850_STANDARD.E2;
            }
        }
        /// <summary>
        /// Starts at "E1", which agrees with the default enum value E1, so the two forms match
        /// before any assignment.
        /// </summary>
        private static string _sServerEdition = C_EDITION_1;

        /// <summary>
        /// Fixed GUID string exposed as a constant. Nothing in this class reads it.
        /// </summary>
        public const string C_PRG_GUID = "BB5EAD39-B1D7-4B3D-9838-320C07A90BC9";

        /// <summary>
        /// Base directory of the application domain, read once when the class is first used.
        /// </summary>
        public static string sCurrentDirectory = System.Threading.Thread.GetDomain().BaseDirectory;
        /// <summary>
        /// The user's temp path. ReadTarget looks for TargetSettings.xml there.
        /// </summary>
        public static string sTempDirectory = System.IO.Path.GetTempPath();

        public static string sCurrentProjectName = string.Empty;

        /// <summary>
        /// When xServerAddAllObjects is true, CheckCondition returns true and CanDeleteObject
        /// returns false for every option code.
        /// </summary>
        public static bool xLicensed = false;
        public static bool xServerAddAllObjects = false;

        /// <summary>
        /// True when any character has a code above 255, i.e. outside the Latin-1 range. For
        /// example, "é" (233) gives false and "€" (8364) gives true. A null input makes
        /// Enumerable.Any throw ArgumentNullException.
        /// </summary>
        public static bool ContainsUnicodeCharacter(string input)
        {
            return input.Any(c => c > 255);
        }

        /// <summary>
        /// Builds a global variable name starting with "gxIEC61850_" from a PLC address or variable
        /// path, and returns false when the value does not suit the requested direction. For
        /// example, "%IX1.5" becomes "gxIEC61850_IX_001_05" and "PLC_PRG.xVal" becomes
        /// "gxIEC61850_PLC_PRG_xVal". sVarString always gets at least the prefix, even when the
        /// method returns false.
        /// </summary>
        public static bool GetVariableString_ProcessBinIO(ENUM_BINARY_IO Type, out string sVarString, string sValue)
        {
            string sFirstVal = string.Empty, sSecVal = string.Empty;
            bool xSecVal = false;

            sVarString = "gxIEC61850_";

            // The direction check looks at the second character of any input, not only %
            // addresses. For Pre a 'q' or 'Q' there rejects the value, and for Post an 'i' or 'I'
            // does. Inputs shorter than two characters make Substring throw
            // ArgumentOutOfRangeException.
            if (Type == ENUM_BINARY_IO.Pre && sValue.Substring(1, 1).ToLower() == @"q")
                return false;
            if (Type == ENUM_BINARY_IO.Post && sValue.Substring(1, 1).ToLower() == @"i")
                return false;

            // The three address kinds are detected case-insensitively anywhere in the string. A
            // lowercase "%ix1.5" passes and keeps its lowercase "ix" in the name.
            if (sValue.ToUpper().Contains("%IX") || sValue.ToUpper().Contains("%MX") || sValue.ToUpper().Contains("%QX"))
            {
                // Six characters is the shortest full address, such as "%IX1.0". Shorter values
                // like "%IX1" return false.
                if (sValue.Length >= 6)
                {
                    // Copies the two characters after '%' unchanged, e.g. "IX", followed by a
                    // separator.
                    sVarString += sValue.Substring(1, 2) + @"_";
                    // Splits the digits at the first '.'. Digits before it form the byte number
                    // and digits after it the bit number. Letters and '%' are skipped, so
                    // "%IX16.1" gives "16" and "1".
                    foreach (char c in sValue)
                    {
                        if (char.IsDigit(c) && !xSecVal)
                            sFirstVal += c;
                        else if (char.IsDigit(c) && xSecVal != false)
                            sSecVal += c;
                        else if (c == '.')
                            xSecVal = true;
                    }
                    // The byte number is padded to three digits and the bit number to two: 16 and
                    // 1 become "016_01". If no digit follows the dot, sSecVal is empty and
                    // Convert.ToInt32 throws FormatException to the caller.
                    sVarString += Convert.ToInt32(sFirstVal).ToString("D3") + @"_";
                    sVarString += Convert.ToInt32(sSecVal).ToString("D2");

                    return true;
                }
                else
                    return false;
            }
            else
            {
                // For a variable path, each '.' becomes '_' so the result is a single identifier.
                // Other characters are copied as they are.
                sVarString += sValue.Replace(".", "_");
                return true;
            }
            
        }

        /// <summary>
        /// Readable edition label for the UI. Any value other than E2 reads as E1.
        /// </summary>
        public static string GetEditionText()
        {
            if (eServerEdition == ENUM_61850_STANDARD.E1)
                return "IEC61850-7-4 E1";
            else if (eServerEdition == ENUM_61850_STANDARD.E2)
                return "IEC61850-7-4 E2";
            else
                return "IEC61850-7-4 E1";
        }

        public static string IP_To_HexIP(string sIP)
        {
            try
            {
                string sResult = string.Empty;
                sResult += System.Net.IPAddress.Parse(sIP).GetAddressBytes()[0].ToString("X2");
                sResult += System.Net.IPAddress.Parse(sIP).GetAddressBytes()[1].ToString("X2");
                sResult += System.Net.IPAddress.Parse(sIP).GetAddressBytes()[2].ToString("X2");
                sResult += System.Net.IPAddress.Parse(sIP).GetAddressBytes()[3].ToString("X2");
                return sResult;
            }
            catch (Exception)
            {
                return "00000000";
            }
            
        }

        /// <summary>
        /// Gives the edition enum identifier written into generated code. The third result is
        /// returned only for an enum value that is neither E1 nor E2.
        /// </summary>
        public static string ElreVia_GetEditionEnum()
        {
            if (eServerEdition == ENUM_61850_STANDARD.E1)
                return "ENUM61850_EDITION_E1";
            else if (eServerEdition == ENUM_61850_STANDARD.E2)
                return "ENUM61850_EDITION_E2";
            else
                return "ENUM61850_EDITION_E2_A420";
        }

        /// <summary>
        /// Converts any object to a string and tests it with double.TryParse using NumberStyles.Any
        /// and the invariant culture. So "3.5" and "1,000" (with a thousands separator) are
        /// numeric, while "x1" is not. A null object becomes an empty string, which gives false.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            double retNum;
            return Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
        }

        /// <summary>
        /// Read Target from XML (Elrevia Target)
        /// </summary>
        public static void ReadTarget()
        {
            // Sets eCurrentTarget in two steps. It first derives a default from the name of the
            // application's base directory. It then reads a Configuration-ID from
            // TargetSettings.xml in the temp folder, if that file exists, and maps it to a target
            // name and family. Any exception while reading is swallowed, leaving the
            // directory-based default in place.
            string sPath = sTempDirectory + @"\TargetSettings.xml";
            DirectoryInfo dInfo = new System.IO.DirectoryInfo(System.Threading.Thread.GetDomain().BaseDirectory);

            // Only the last folder name of the base directory counts: "IEC60870" selects 880, "RS"
            // selects PFC200 and every other name selects IPC. This default is applied on every
            // call, before the file check.
            if (dInfo.Name == "IEC60870")
                eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
            else if (dInfo.Name == "RS")
                eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
            else
                eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;


            // Without the file, the method ends here with the directory default and leaves
            // sTargetName unchanged.
            if (!File.Exists(sPath))
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(sPath);
                string sSource = "";

                // Only the top-level nodes and their direct children are searched. Element names
                // are compared case-insensitively, and the break keeps the first Configuration-ID
                // found under a matching root.
                foreach (XmlNode cXMLNode in doc.ChildNodes)
                {
                    if (cXMLNode.Name.ToLower() == "Target-Settings".ToLower())
                    {
                        foreach (XmlNode cSubNODE in cXMLNode.ChildNodes)
                        {
                            if (cSubNODE.Name.ToLower() == "Configuration-ID".ToLower())
                            {
                                sSource = cSubNODE.InnerText;
                                break;
                            }
                        }
                    }
                }

                // The file is deleted after each successful load, whether or not an ID was found,
                // so a later call sees only the directory default unless the file is written
                // again. If Load throws, the delete is skipped and the file stays.
                System.IO.File.Delete(sPath);
                // Each recognized Configuration-ID sets both sTargetName and the target family.
                // Several IDs share the same target name. An unrecognized or empty ID changes
                // neither, so the directory-based family remains.
                if (sSource != "")
                {
                    if (sSource == "11991")
                    {
                        sTargetName = "0750-0872-0020-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }
                    else if (sSource == "11990")
                    {
                        sTargetName = "0750-0872-0000-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }

                    else if (sSource == "11983")
                    {
                        sTargetName = "0750-0872-0000-0000";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_872;
                    }
                    else if (sSource == "11937")
                    {
                        sTargetName = "0758-0870-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11940")
                    {
                        sTargetName = "0758-0870-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11939")
                    {
                        sTargetName = "0758-0875-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11941")
                    {
                        sTargetName = "0758-0875-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11948")
                    {
                        sTargetName = "0758-0874-0000-0130";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11949")
                    {
                        sTargetName = "0758-0874-0000-0131";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                    }
                    else if (sSource == "11981")
                    {
                        sTargetName = "0750-0880-0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
                    }
                    else if (sSource == "11979")
                    {
                        sTargetName = "0750-0880/0025-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
                    }
                    else if (sSource == "11960")
                    {
                        sTargetName = "0750-8202-0000-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11961")
                    {
                        sTargetName = "0750-8202-0000-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11968")
                    {
                        sTargetName = "0750-8206/0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11969")
                    {
                        sTargetName = "0750-8206/0025-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11970")
                    {
                        sTargetName = "0750-8207/0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11950")
                    {
                        sTargetName = "0750-8202-0025-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11951")
                    {
                        sTargetName = "0750-8202-0025-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "11957")
                    {
                        sTargetName = "0750-8208-0025-001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38500")
                    {
                        sTargetName = "0750-8210/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38502")
                    {
                        sTargetName = "0750-8211/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38505")
                    {
                        sTargetName = "0750-8212/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38506")
                    {
                        sTargetName = "0750-8212/xxxx-0002";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38510")
                    {
                        sTargetName = "0750-8216/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38512")
                    {
                        sTargetName = "0750-8217/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                    else if (sSource == "38514")
                    {
                        sTargetName = "0750-8218/xxxx-0001";
                        eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    }
                }
            }
            catch (Exception)
            {
            }
            
        }
        /// <summary>
        /// Maps a selection-state name to 1 to 4 in the order Unselected, Selected, StructSelected,
        /// ParentSelected. Any other string, including null, gives 0.
        /// </summary>
        public static int PropTypeToIndex(string sName)
        {
            if (sName == C_ATTR_UNSELECTED)
                return 1;
            else if (sName == C_ATTR_SELECTED)
                return 2;
            else if (sName == C_ATTR_STRUCT_SELECTED)
                return 3;
            else if (sName == C_ATTR_PARENT_SELECTED)
                return 4;
            else
                return 0;
        }

        /// <summary>
        /// Inverse of PropTypeToIndex for 1 to 4. Every other index, including 0, returns null
        /// rather than a state name.
        /// </summary>
        public static string IndexToPropType(int nIndex)
        {
            if (nIndex == 1)
                return C_ATTR_UNSELECTED;
            if (nIndex == 2)
                return C_ATTR_SELECTED;
            if (nIndex == 3)
                return C_ATTR_STRUCT_SELECTED;
            if (nIndex == 4)
                return C_ATTR_PARENT_SELECTED;
            return null;
        }

        /// <summary>
        /// Direction filter for GetVariableString_ProcessBinIO. None skips both direction checks.
        /// </summary>
        public enum ENUM_BINARY_IO
        {
            None = 0,
            Pre,
            Post
        }

        /// <summary>
        /// Standard is 0. ArrayIx and Array follow as 1 and 2.
        /// </summary>
        public enum ENUM_ATTRIBUTE_TYPE
        {
            Standard = 0,
            ArrayIx,
            Array
        }

        /// <summary>
        /// Access mode of an attribute. None is 0.
        /// </summary>
        public enum ENUM_61850_ATTR_ACCESS
        {
            None = 0,
            ReadWrite,
            ReadOnly
        }

        /// <summary>
        /// Role a generated item belongs to. GetCurrentTagetEnumName only tells Server apart from
        /// all other values.
        /// </summary>
        internal enum ENUM_61850_TARGET
        {
            None = 0,
            Client,
            Server,
            Subscriber
        }

        /// <summary>
        /// Carries no data. It only marks the members it is applied to, so its effect comes
        /// entirely from code that looks for it.
        /// </summary>
        public class SaveAttribute : System.Attribute { }
        #endregion

        #region ELREVIAPropNames
        #endregion	    

        #region Others

        /// <summary>
        /// Converts a hex entry in a text box to decimal text. "16#FF" returns "255" but leaves the
        /// box unchanged, while "0xFF" returns "255" and also writes it back into the box. The
        /// prefixes are case-sensitive ("0X1F" is not converted), and "16#" on its own is left
        /// alone. If parsing fails, the text with its prefix already removed is returned, so
        /// "16#ZZ" gives "ZZ".
        /// </summary>
        public static string CheckHexValue(TextBox tbxSender)
        {
            string sTmp = tbxSender.Text;
            try
            {
                if (sTmp.Length > 3 && sTmp.Substring(0, 3) == "16#")
                {
                    sTmp = sTmp.Substring(3, sTmp.Length - 3);
                    // Convert.ToInt64 with base 16 reads up to 16 hex digits as two's complement,
                    // so "16#FFFFFFFFFFFFFFFF" gives "-1". More digits than that throw, and the
                    // stripped text is returned by the catch block.
                    Int64 n = Convert.ToInt64(sTmp, 16);
                    sTmp = n.ToString();
                }
                // Runs after the "16#" branch. A decimal result from that branch never starts with
                // "0x", so at most one conversion applies.
                if (sTmp.Length > 2 && sTmp.Substring(0, 2) == "0x")
                {
                    sTmp = sTmp.Substring(2, sTmp.Length - 2);
                    sTmp = Convert.ToInt64(sTmp, 16).ToString();
                    tbxSender.Text = sTmp;
                }
                return sTmp;
            }
            catch (Exception)
            {
                return sTmp;
            }
            
        }

        /// <summary>
        /// String overload that handles only the "0x" prefix and never touches a control. "0x10"
        /// gives "16", and a failed parse returns the text with the prefix removed.
        /// </summary>
        public static string CheckHexValue(string sValue)
        {
            try
            {
                if (sValue.Length > 2 && sValue.Substring(0, 2) == "0x")
                {
                    sValue = sValue.Substring(2, sValue.Length - 2);
                    sValue = Convert.ToInt64(sValue, 16).ToString();
                }
                return sValue;
            }
            catch (Exception)
            {
                return sValue;
            }

        }

        /// <summary>
        /// Parses a time literal such as "T#1h30m" into a TimeSpan, 01:30:00 here, by collecting
        /// digits and adding each amount when its unit letter (d, h, m, ms, s) arrives. xError is
        /// true when the text has no "t#" prefix, contains any other character, has a unit with no
        /// digits before it, overflows an int, or never completes a unit. In every error case the
        /// result is a zero TimeSpan.
        /// </summary>
        public static TimeSpan ElreViaTime_To_TimeSpan(string sElreViaTime, out bool xError)
        {
            TimeSpan tsTimeSpan = new TimeSpan(0);
            // Lower-casing first lets "T#5S" and "t#5s" parse the same way and lets the unit
            // switch test only lowercase letters.
            sElreViaTime = sElreViaTime.ToLower();
            xError = false;
            bool xReady = false;
            try
            {
                // The text must have more than three characters, so "T#5" is rejected even before
                // its missing unit is seen. Skipping this block leaves xReady false, which turns
                // into an error below.
                if (sElreViaTime.Length > 3 && sElreViaTime.Substring(0, 2).ToLower() == "t#")
                {
                    tsTimeSpan = new TimeSpan();
                    string sTmpNumber = string.Empty;

                    for (int i = 2; i < sElreViaTime.Length; i++)
                    {
                        switch (sElreViaTime[i])
                        {
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                // Digits accumulate until a unit letter arrives. "T#120s" collects
                                // "120" before 's' adds 120 seconds.
                                sTmpNumber += sElreViaTime[i];
                                break;
                            case 'd':   //Day
                                // Units can repeat and are simply added together, so "T#1d2d"
                                // gives three days.
                                tsTimeSpan = tsTimeSpan.Add(new TimeSpan(Convert.ToInt32(sTmpNumber), 0, 0, 0, 0));
                                sTmpNumber = string.Empty;
                                xReady = true;
                                break;
                            case 'h':   //hour
                                tsTimeSpan = tsTimeSpan.Add(new TimeSpan(0, Convert.ToInt32(sTmpNumber), 0, 0, 0));
                                sTmpNumber = string.Empty;
                                xReady = true;
                                break;
                            // An 'm' followed by 's' means milliseconds and the loop skips that
                            // 's', so "T#500ms" gives 500 ms. An 'm' followed by anything else, or
                            // at the very end, means minutes, so "T#1m5s" gives 65 seconds.
                            case 'm':   //min or ms
                                if (i < sElreViaTime.Length - 1)
                                {
                                    if (sElreViaTime[i + 1] == 's')    //ms
                                    {
                                        tsTimeSpan = tsTimeSpan.Add(new TimeSpan(0, 0, 0, 0, Convert.ToInt32(sTmpNumber)));
                                        i++;
                                    }
                                    else
                                    {
                                        tsTimeSpan = tsTimeSpan.Add(new TimeSpan(0, 0, Convert.ToInt32(sTmpNumber), 0, 0));
                                    }
                                    
                                }
                                else
                                {
                                    tsTimeSpan = tsTimeSpan.Add(new TimeSpan(0, 0, Convert.ToInt32(sTmpNumber), 0, 0));
                                }
                                
                                xReady = true;
                                sTmpNumber = string.Empty;
                                break;
                            case 's':   //sec
                                // After a unit, sTmpNumber is reset so the next amount starts
                                // fresh. A unit letter with no digits before it passes an empty
                                // string to Convert.ToInt32, which throws, and the catch block
                                // reports an error.
                                tsTimeSpan = tsTimeSpan.Add(new TimeSpan(0, 0, 0, Convert.ToInt32(sTmpNumber), 0));
                                xReady = true;
                                sTmpNumber = string.Empty;
                                break;
                            default:
                                // Any other character, such as '_', '.' or a space, ends parsing
                                // at once with an error.
                                xError = true;
                                return new TimeSpan();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Catches the FormatException from an empty digit group and the OverflowException
                // from an amount too large for an int or TimeSpan.
                xError = true;
                return new TimeSpan();
            }
            // Digits left after the last unit, as in "T#1s5", are ignored without error because a
            // unit has already completed. A literal made only of digits, such as "T#50", sets
            // xError.
            if (!xError)
                xError = !xReady;
            return tsTimeSpan;
        }

        /// <summary>
        /// Simple function to escape the '$' character of a string.
        /// A single '$' is doubled, "$$" stays as it is.
        ///    
        /// Inpu: string
        /// Output: escaped string
        /// </summary>
        public static string CheckString(string sInput)
        {
            // Copies the input one character at a time. A '$' followed by another '$' copies the
            // pair and skips past it, and a '$' followed by any other character gets a second '$'.
            // For example, "a$b" gives "a$$b" and "a$$b" stays "a$$b". Null or empty input returns
            // an empty string.
            string s = "";
            if (!string.IsNullOrEmpty(sInput))
            {
                for (int i = 0; i < sInput.Length; i++)
                {
                    s += sInput[i];
                    if (i < sInput.Length - 1)
                    {
                        if (sInput[i] == '$' && sInput[i + 1] == '$')
                        {
                            s += sInput[i++];
                        }
                        else if (sInput[i] == '$' && sInput[i + 1] != '$')
                        {
                            s += '$';
                        }
                    }
                }
                return s;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns enough spaces to pad sValue to the width iCount, for aligned text output. For
        /// example, "abc" with 10 gives seven spaces, and a value already at or beyond the width
        /// gives "". iCount minus the value length must not exceed the length of the blank literal,
        /// or Substring throws.
        /// </summary>
        public static string GetBlank(string sValue, int iCount)
        {
            string sBlanks = "                                                                                                           ";
            if ((iCount - sValue.Length) < 0)
                return "";
            return sBlanks.Substring(0, iCount - sValue.Length);
        }

        /// <summary>
        /// Turns an arbitrary name into a usable identifier. ASCII letters, digits, '_' and '.' are
        /// kept and most other characters are dropped, so "my-var" becomes "myvar". The result gets
        /// a leading "_" when the upper-cased raw input is a reserved word, or when the result
        /// starts with a digit. For example, "Int" gives "_Int" and "1abc" gives "_1abc".
        /// </summary>
        public static string CheckELREVIAKeyWords(string sValue)
        {
            string sResult = string.Empty;
            // Reserved words of the target PLC language. Matching is exact against the whole
            // upper-cased input, not a substring.
            List<string> ListOfKeyWords = new List<string>() { "ABS", "ACOS", "ACTION", "ADD", "ADR", "ADRINST", "AND", "ANDN", "ARRAY", "ASIN", "AT", "ATAN", "BITADR",
                        "BOOL", "BY", "BYTE", "CAL", "CALC", "CALCN", "CASE", "CONSTANT", "COS", "DATE", "DINT", "DIV", "DO", "DT", "DWORD", 
                        "ELSE", "ELSIF", "END_ACTION", "END_CASE", "END_FOR", "END_FUNCTION", "END_FUNCTION_BLOCK", "END_IF", "END_PROGRAM",
                        "END_REPEAT", "END_STRUCT", "END_TYPE", "END_VAR", "END_WHILE" , 
	"EQ", "EXIT", "EXP", "EXPT", "FALSE", "FOR", "FUNCTION", "FUNCTION_BLOCK", "GE", "GT", "IF", "INDEXOF", "INI", "INT", "JMP", "JMPC", "JMPCN", "LD", "LDN", "LE", "LIMIT", "LINT", "LN", "LOG", "LREAL", "LT", "LWORD", "MAX", "MIN", "MOD", "MOVE", "MUL", "MUX", "NE", "NOT", "OF", "OR", "ORN", "PERSISTENT", "POINTER", "PROGRAM", "R", "READ_ONLY", "READ_WRITE", "REAL", "REPEAT", "RET", "RETAIN", "RETC", "RETCN", "RETURN", "ROL", "ROR", "S", "SEL", "SHL", "SHR", "SIN", "SINT", "SIZEOF", "SQRT", "ST", "STN", "STRING", "STRUCT", "SUB", "TAN", "THEN", "TIME", "TO", "TOD", "TRUE", "TRUNC", "TYPE", "UDINT", "UINT", "ULINT", "UNTIL", "USINT", "VAR", "VAR_ACCESS", "VAR_CONFIG", "VAR_EXTERNAL", "VAR_GLOBAL", "VAR_IN_OUT", "VAR_INPUT", "VAR_OUTPUT", "WHILE", "WORD", "WSTRING", "XOR", "XORN" };

            int i = 0, x = 0;
            bool xPercent = false;
            // i counts input characters, including dropped ones. Percent mode is switched on only
            // by the first character, and the positional rules below rely on this count.
            foreach (char c in sValue)
            {
                x = c;
                // In percent mode each character is judged by its position. Positions 1 and 2 take
                // the address letters, digits are kept from position 3 on, and '.' from position 4
                // on, which keeps an address like "%IX16.1" whole.
                if (xPercent)
                {
                    //Percent Format %IX16.1
                    if (i == 1)
                    {
                        if (x == 73 || x <= 105 || x == 81 || x <= 113)
                        {
                            sResult += c;
                            i++;
                            continue;
                        }
                    }
                    if (i == 2)
                    {
                        if (x == 66 || x <= 98|| x == 87 || x <= 119 || x == 88 || x <= 120)
                        {
                            sResult += c;
                            i++;
                            continue;
                        }
                    }
                    if (i >= 3 && x >= 48 && x <= 57)
                    {
                        sResult += c;
                    }
                    else if( i >= 4 && x == 46)
                    {
                        sResult += c;
                    }
                }
                else if (x >= 48 && x <= 57) //'0'-'9'
                { 
                    sResult += c; 
                }
                else if (x >= 65 && x <= 90) //'A'-'Z'
                { 
                    sResult += c; 
                }
                else if (x == 95 || x == 46) //'_' + '.'
                { 
                    sResult += c; 
                }
                else if (x >= 97 && x <= 122) //'a'-'z'
                { 
                    sResult += c; 
                }
                else if (x >= 37 && i == 0)
                {
                    sResult += c;
                    xPercent = true;
                }
                else if (x == 91 || x ==93)
                {
                    // Square brackets are kept only after the first position and only when the
                    // input contains '['. Otherwise they are dropped like other punctuation.
                    if (i > 0 && sValue.Contains("[") && sValue.Contains("["))
                        sResult += c; 
                }

                i++;
            }

            // The keyword test uses the original input, not the filtered result, and the
            // comparison is case-insensitive because of ToUpper.
            if (ListOfKeyWords.Exists(s => s == sValue.ToUpper()))
                sResult   = "_" + sResult;
            else if (!string.IsNullOrEmpty(sResult) && IsNumeric(sResult.Substring(0, 1)))
                sResult   = "_" + sResult;

            return sResult;
        }

        /// <summary>
        /// Replaces every character that is not an ASCII letter, digit or '_' with '_'. A digit in
        /// the first position is replaced too. The output has one character for each input
        /// character, so "1a b.c" becomes "_a_b_c".
        /// </summary>
        public static string StringTrim(string sValue)
        {
            string sResult = string.Empty;
            int x = 0, i = 0;
            foreach (char c in sValue)
            {
                x = c;
                if (i != 0 && x >= 48 && x <= 57) //'0'-'9'
                { 
                    sResult += c; 
                }
                else if (x >= 65 && x <= 90) //'A'-'Z'
                {
                    sResult += c; 
                }
                else if (x == 95) //'_' 
                {
                    sResult += c; 
                }
                else if (x >= 97 && x <= 122) //'a'-'z'
                { 
                    sResult += c;
                }
                else
                {
                    sResult += "_";
                }
                i++;
            }
            return sResult;
        }

        #endregion

        #region DataConvert EnumTranslate

        /// <summary>
        /// Maps a basic type name, compared case-insensitively, to the client-side MMS type
        /// identifier with the "IEC61850C_" prefix. For example, "Int16U" gives the UINT identifier
        /// and "Dbpos" gives BITSTRING_CE. ENUM, STRUCT and every unlisted name fall back to the
        /// INT identifier.
        /// </summary>
        public static string GetMMSType(string sType)
        {
            string sRes = "";
            

            switch (sType.ToUpper())
            {
                case "BOOLEAN": sRes = "IEC61850C_MMS_TYPE_BOOLEAN"; break;

                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128" : sRes = "IEC61850C_MMS_TYPE_INT"; break;
                
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U" : sRes = "IEC61850C_MMS_TYPE_UINT"; break;

                case "FLOAT32":
                case "FLOAT64" : sRes = "IEC61850C_MMS_TYPE_FLOAT"; break;// REAL

                case "CHECK":
                case "QUALITY":
                case "OPTFLDS" :
                case "TRGOPS" : sRes = "IEC61850C_MMS_TYPE_BITSTRING"; break; //Bit-String(2)

                case "SPTACS" :
                case "CHRPERRS" :
                case "PERRS" :
                case "DBPOS":
                case "TCMD":
                case "SPACSSPVENUM":
                case "CHAPERRSSPVENUM":
                case "RSPERCTEENUM":
                case "RSPERTMSENUM":
                case "STVALASSENUM":
                    sRes = "IEC61850C_MMS_TYPE_BITSTRING_CE"; break;

                case "ENTRYTIME":
                case "TIMESTAMP" : sRes = "IEC61850C_MMS_TYPE_UTCTIME"; break;

                case "OBJREF":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255" : sRes = "IEC61850C_MMS_TYPE_VISSTRING"; break;

                // Both the "OCTED" and "OCTET" spellings are accepted and map to the same
                // octet-string identifier.
                case "OCTED64":
                case "OCTED255":
                case "OCTET64":
                case "OCTET255" : sRes = "IEC61850C_MMS_TYPE_OCTSTRING"; break;

                case "UNICODE255" : sRes = "IEC61850C_MMS_TYPE_MMSSTRING"; break;

                case "ENUM":
                case "STRUCT":
                case "CURRENCY":
                case "PHYCOMADDR":
                case "SVOPTFLDS":
                    sRes = sRes = "IEC61850C_MMS_TYPE_INT"; break;

                default: sRes = sRes = "IEC61850C_MMS_TYPE_INT"; break;

            }
            return sRes;
        }

        /// <summary>
        /// Server-side version of GetMMSType. It uses the "IEC61850_" prefix and adds a separate
        /// TOD mapping. The client version has no TOD case and sends TOD to INT through its default
        /// branch.
        /// </summary>
        public static string GetMMSTypeServer(string sType)
        {
            string sRes = "";


            switch (sType.ToUpper())
            {
                case "BOOLEAN": sRes = "IEC61850_MMS_TYPE_BOOLEAN"; break;

                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128": sRes = "IEC61850_MMS_TYPE_INT"; break;

                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U": sRes = "IEC61850_MMS_TYPE_UINT"; break;

                case "FLOAT32":
                case "FLOAT64": sRes = "IEC61850_MMS_TYPE_FLOAT"; break;// REAL

                case "CHECK":
                case "QUALITY":
                case "OPTFLDS":
                case "TRGOPS": sRes = "IEC61850_MMS_TYPE_BITSTRING"; break; //Bit-String(2)

                case "SPTACS":
                case "CHRPERRS":
                case "PERRS":
                case "DBPOS":
                case "TCMD" :
                case "SPACSSPVENUM" :
                case "CHAPERRSSPVENUM" :
                case "RSPERCTEENUM" :
                case "RSPERTMSENUM" :
                case "STVALASSENUM" :
                        sRes = "IEC61850_MMS_TYPE_BITSTRING_CE"; break;

                case "ENTRYTIME":
                case "TIMESTAMP": sRes = "IEC61850_MMS_TYPE_UTCTIME"; break;

                case "OBJREF":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255": sRes = "IEC61850_MMS_TYPE_VISSTRING"; break;

                case "OCTED64":
                case "OCTED255":
                case "OCTET64":
                case "OCTET255": sRes = "IEC61850_MMS_TYPE_OCTSTRING"; break;

                case "UNICODE255": sRes = "IEC61850_MMS_TYPE_MMSSTRING"; break;
                case "TOD" : sRes = "IEC61850_MMS_TYPE_TOD"; break;

                case "ENUM":
                case "STRUCT":
                case "CURRENCY":
                case "PHYCOMADDR":
                case "SVOPTFLDS":
                    sRes = sRes = "IEC61850_MMS_TYPE_INT"; break;

                default: sRes = sRes = "IEC61850_MMS_TYPE_INT"; break;

            }

            return sRes;
        }

        /// <summary>
        /// Builds the attribute type identifier used for client code. Null or empty input is
        /// returned unchanged, as is any name that already contains the custom-type marker. For a
        /// listed basic type the original spelling is appended, so "Int32" gives
        /// "tyIEC61850C_AT_Int32". Every other name, including ENUM and Dbpos, becomes the
        /// ENUMERATED identifier.
        /// </summary>
        public static string Get61850Type(string sType)
        {
            string sRes = "";

            if (string.IsNullOrEmpty(sType))
                return sType;

            if (sType.IndexOf("tyIEC61850C_AT_CustomType") != -1)
                return sType;

            switch (sType.ToUpper())
            {
                case "BOOLEAN": 
                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128" :
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U":
                case "FLOAT32":
                case "FLOAT64":
                case "QUALITY":
                case "TIMESTAMP": 
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255":
                case "OCTET64":
                case "OCTET255":
                case "ENTRYTIME":
                case "UNICODE255":
                case "CHECK":
                case "OBJREF":
                    sRes = "tyIEC61850C_AT_" + sType; 
                    break;

                default:
                    sRes = "tyIEC61850C_AT_ENUMERATED";
                    break;
            }
            return sRes;
        }

        /// <summary>
        /// Writes default Min and Max strings into cProp.Value according to its basic type,
        /// compared case-insensitively. A type without a case leaves Min and Max untouched, and a
        /// null Type throws. For VisString, Octet and Unicode types the pair holds length bounds
        /// starting at 0. TIMESTAMP gets time literals that ElreViaTime_To_TimeSpan can parse.
        /// </summary>
        public static void Set61850TypeDefaultRange(CProperty cProp)
        {
            switch (cProp.Value.Type.ToUpper())
            {
                case "BOOLEAN" :
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "1";
                    break;
                case "INT8":
                case "CHECK":
                case "ENUM":
                case "ENUMERATED":
                    // CHECK and both enum spellings share the signed 8-bit range -128 to 127.
                    cProp.Value.Min = ((sbyte)-128).ToString();
                    cProp.Value.Max = ((sbyte)127).ToString(); ;
                    break;
                case "INT16" :
                    cProp.Value.Min = ((Int16)(-32768)).ToString();
                    cProp.Value.Max = ((Int16)32767).ToString();
                    break;
                case "INT24" :
                    cProp.Value.Min = ((Int16)(-32768)).ToString();
                    cProp.Value.Max = ((Int16)32767).ToString();
                    break;
                case "INT32":
                    cProp.Value.Min = Int32.MinValue.ToString();
                    cProp.Value.Max = Int32.MaxValue.ToString();
                    break;
                case "INT64":
                    cProp.Value.Min = Int32.MinValue.ToString();
                    cProp.Value.Max = Int32.MaxValue.ToString();
                    break;
                case "INT128":
                    cProp.Value.Min = Int32.MinValue.ToString();
                    cProp.Value.Max = Int32.MaxValue.ToString();
                    break;
                case "INT8U":
                    cProp.Value.Min = ((byte)0).ToString();
                    cProp.Value.Max = ((byte)255).ToString();
                    break;
                case "INT16U":
                case "QUALITY" :
                    cProp.Value.Min = ((UInt16)0).ToString();
                    cProp.Value.Max = ((UInt16)65535).ToString();
                    break;
                case "INT24U":
                    cProp.Value.Min = ((UInt16)0).ToString();
                    cProp.Value.Max = ((UInt16)65535).ToString();
                    break;
                case "INT32U":
                    cProp.Value.Min = ((UInt32)0).ToString();
                    cProp.Value.Max = ((UInt32)UInt32.MaxValue).ToString();
                    break;
                case "FLOAT32":
                    // Single and Double limits are formatted with the current culture, so the
                    // decimal separator in these strings depends on the machine's settings.
                    cProp.Value.Min = Single.MinValue.ToString();
                    cProp.Value.Max = Single.MaxValue.ToString();
                    break;
                case "FLOAT64":
                    cProp.Value.Min = Double.MinValue.ToString();
                    cProp.Value.Max = Double.MaxValue.ToString();
                    break;
                case "VISSTRING32":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "32";
                    break;
                case "VISSTRING64":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "64";
                    break;
                case "VISSTRING65":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "65";
                    break;
                case "VISSTRING129":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "129";
                    break;
                case "VISSTRING255":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "255";
                    break;
                case "OCTET64":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "64";
                    break;
                case "OCTET255":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "255";
                    break;
                case "UNICODE255":
                    cProp.Value.Min = "0";
                    cProp.Value.Max = "1";
                    break;
                case "TIMESTAMP" :
                    // The TIMESTAMP range is stored as the time literals "t#0s" and "t#1d", not as
                    // numbers.
                    cProp.Value.Min = "t#0s";
                    cProp.Value.Max = "t#1d";
                    break;
                default: break;
            }
        }

        /// <summary>
        /// True only for the 25 basic type names listed, compared case-insensitively. Enum and
        /// struct names and the "OCTED" spelling give false. A null argument throws on ToUpper.
        /// </summary>
        public static bool Check61850Type(string sType)
        {
            switch (sType.ToUpper())
            {
                case "BOOLEAN":
                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128":
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U":
                case "FLOAT32":
                case "FLOAT64":
                case "QUALITY":
                case "TIMESTAMP":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255":
                case "OCTET64":
                case "OCTET255":
                case "ENTRYTIME":
                case "UNICODE255":
                case "OBJREF":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Listed basic types, including ENUM and QUALITY, get the "tyIEC61850_AT_" prefix with the
        /// caller's spelling kept. For any other name, C61850Model.ExitsEnum decides: a known enum
        /// gets the "ENUM61850_AT_" prefix, otherwise the same "tyIEC61850_AT_" prefix as a basic
        /// type is used.
        /// </summary>
        public static string GetDatapointTypeWithEnum(string sBasicType)
        {
            string sType = string.Empty;

            switch (sBasicType.ToUpper())
            {
                case "BOOLEAN":
                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128":
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U":
                case "FLOAT32":
                case "FLOAT64":
                case "ENTRYTIME":
                case "TIMESTAMP":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255":
                case "OCTED64":
                case "OCTED255":
                case "OCTET64":
                case "OCTET255":
                case "UNICODE255":
                case "ENUM":
                case "QUALITY":
                    sType = "tyIEC61850_AT_" + sBasicType;
                    break;
                default:
                    if (C61850Model.ExitsEnum(sBasicType))
                    {
                        sType = "ENUM61850_AT_" + sBasicType;
                        break;
                    }
                    sType = "tyIEC61850_AT_" + sBasicType;
                    break;
            }

            return sType;
        }

        /// <summary>
        /// Builds the target enum identifier for generated code. A "C" is inserted after
        /// "ENUM61850" for every role except Server, including None. The suffix comes from
        /// eCurrentTarget: 880 and IPC have their own suffixes, and every other family, including
        /// 872, gets the PFC200 suffix. For example, Client on IPC gives an identifier beginning
        /// "ENUM61850C_" and ending "_TARGET_IPC".
        /// </summary>
        public static string GetCurrentTagetEnumName(ENUM_61850_TARGET eTarget)
        {
            string sRes = string.Empty;
            if (eTarget != ENUM_61850_TARGET.Server)
                sRes = "C";

            if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_880)
            {
                return @"ENUM61850" + sRes + "_OBLERIO_TARGET_880";
            }
            else if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
            {
                return @"ENUM61850" + sRes + "_OBLERIO_TARGET_IPC";
            }
            else
            {
                return @"ENUM61850" + sRes + "_OBLERIO_TARGET_PFC200";
            }
        }
        #endregion

        #region ToolTip Tooltext

        /// <summary>
        /// Sets a node's tooltip from the model object in its Tag, choosing by exact runtime type,
        /// so a subclass of a listed type matches no branch and gets no tooltip. Lines are joined
        /// with "\n", and labels come from CLanguageModel for the current language. A null node or
        /// null Tag does nothing.
        /// </summary>
        public static void SetToolTipText_Server(TreeNode tnNode)
        {
            if (tnNode != null && tnNode.Tag != null)
            {
                if (tnNode.Tag.GetType() == typeof(CServer))
                {
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + ((CServer)tnNode.Tag).Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CLogicalDevice))
                {
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + ((CLogicalDevice)tnNode.Tag).Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CLogicalNode))
                {
                    CLogicalNode cLN = (CLogicalNode)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Text + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + cLN.Description;
                    tnNode.ToolTipText += "\n" + @"Standard: " + cLN.Standard;
                    // Prefix and instance are shown only when the node has properties and is not
                    // LLN0.
                    if (cLN.Properties.Count > 0)
                    {
                        if (!cLN.IsLLN0)
                            tnNode.ToolTipText += "\n" + @"Prefix: " + cLN.GetPropertyValueByName("LogicalNodePrefix") + "\n" + @"Instance: " + cLN.GetPropertyValueByName("LogicalNodeInstance");
                    }
                }
                else if (tnNode.Tag.GetType() == typeof(CDataObject))
                {
                    CDataObject cLN = (CDataObject)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + C61850Model.GetTextOfAbbreviation(cLN.Name) + "\n" + @"CDC: " + cLN.CDC;
                    tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_Option") + @": " + cLN.Option;
                    // An instance of 0 is left out of the tooltip.
                    if (cLN.Instance != 0)
                        tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_Instance") + @": " + cLN.Instance;
                }
                else if (tnNode.Tag.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cLN = (CDataAttribute)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + @"FC: " + cLN.FC;
                    tnNode.ToolTipText += "\n" + @"Type: " + cLN.BasicType;
                    // When the attribute has a Server_Attribute_TriggerOption property, its
                    // numeric value is used as an index into ENUM_TriggerOption. Otherwise the
                    // three flags are written without separators, so Dchg and Qchg set together
                    // give "DchgQchg".
                    if (cLN.Properties.Exists(x=>x.Name == "Server_Attribute_TriggerOption"))
                        tnNode.ToolTipText += "\n" + @"Trigger Option: " + CPropertyModel.GetEnumNameByIx("ENUM_TriggerOption", Convert.ToInt32( cLN.GetPropertyValueByName("Server_Attribute_TriggerOption")));
                    else
                        tnNode.ToolTipText += "\n" + @"Trigger Option: " + (cLN.TriggerOption.Dchg ? "Dchg" : "") + (cLN.TriggerOption.Dupd ? "Dupd" : "") + (cLN.TriggerOption.Qchg ? "Qchg" : "");
                    tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_Option") + ": " + cLN.Option;
                    tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_Access") + ": " + cLN.Access;
                    // Passes false so the server form of the type identifier, without the inserted
                    // "C", is shown.
                    tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_ElreviaType") + @": " + GetELREVIAType(cLN.BasicType, cLN.StructType, false);
                    if (!string.IsNullOrEmpty(cLN.StructType))
                        tnNode.ToolTipText += "\n" + @"Struct Type: " + cLN.StructType;
                }
                else if (tnNode.Tag.GetType() == typeof(CDataSet))
                {
                    CDataSet cDS = (CDataSet)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cDS.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + cDS.Description;
                }
                else if (tnNode.Tag.GetType() == typeof(CClientLN))
                {
                    CClientLN cLN = (CClientLN)tnNode.Tag;
                    tnNode.ToolTipText = @"IEDName: " + cLN.GetPropertyValueByName("IEDName") + "\n";
                    tnNode.ToolTipText += @"LDInst: " + cLN.GetPropertyValueByName("LDInst") + "\n";
                    tnNode.ToolTipText += @"LNPrefix: " + cLN.GetPropertyValueByName("LNPrefix") + "\n";
                    // The LNClass property is looked up with the edition appended to its name, so
                    // under E2 it reads "LNClassE2".
                    tnNode.ToolTipText += @"LNClass: " + cLN.GetPropertyValueByName("LNClass" + sServerEdition) + "\n";
                    tnNode.ToolTipText += @"LNInst: " + cLN.GetPropertyValueByName("LNInst");
                }
                else if (tnNode.Tag.GetType() == typeof(CReport))
                {
                    CReport cRpt = (CReport)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cRpt.GetPropertyValueByName("ReportName") + "\n";
                    tnNode.ToolTipText += CLanguageModel.GetText("sMsg_Description") + ": " + cRpt.GetPropertyValueByName("ReportDescription") + "\n";
                    tnNode.ToolTipText += "RptID" + ": " + cRpt.GetPropertyValueByName("ReportID") + "\n";
                    // The DataSet line is added only when the ReportDataSet property refers to an
                    // enum. The stored value is matched against each entry's ID as text, and an
                    // unmatched value gives an empty DataSet line.
                    if (cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum != null)
                    {
                        if (cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum.Entries.Exists(x => x.ID.ToString() == cRpt.GetPropertyValueByName("ReportDataSet")))
                            tnNode.ToolTipText += "DataSet: " + cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cRpt.GetPropertyValueByName("ReportDataSet")).Description + "\n";
                        else
                            tnNode.ToolTipText += "DataSet: " + "\n";
                    }
                    // Only the exact text "0" counts as not buffered. Any other stored value,
                    // including an empty one, shows as buffered.
                    tnNode.ToolTipText += CLanguageModel.GetText("sMsg_Buffered") + ": " + (cRpt.GetPropertyValueByName("ReportBuffered") == "0" ? CLanguageModel.GetText("sMsg_No") : CLanguageModel.GetText("sMsg_Yes"));

                }
                else if (tnNode.Tag.GetType() == typeof(CGoose))
                {
                    CGoose cGCB = (CGoose)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cGCB.Name + "\n" +
                                  CLanguageModel.GetText("sMsg_Description") + @": " + cGCB.Description + "\n" +
                                  "DataSet" + @": " + cGCB.DataSet + "\n" +
                                  "AppID" + @": " + cGCB.AppID;
                    // The tooltip text comes from the GOOSE properties. The data set description
                    // is resolved by ID as for reports, and no DataSet line is added when the
                    // property does not refer to an enum.
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cGCB.GetPropertyValueByName("GooseName") + "\n";
                    tnNode.ToolTipText += CLanguageModel.GetText("sMsg_Description") + @": " + cGCB.GetPropertyValueByName("GooseDescription") + "\n";
                    tnNode.ToolTipText += "GooseID: " + cGCB.GetPropertyValueByName("GooseID") + "\n";
                    if (cGCB.GetPropertyByName("GooseDataSet").Value.ReferencedEnum != null)
                    {
                        if (cGCB.GetPropertyByName("GooseDataSet").Value.ReferencedEnum.Entries.Exists(x => x.ID.ToString() == cGCB.GetPropertyValueByName("GooseDataSet")))
                            tnNode.ToolTipText += "DataSet: " + cGCB.GetPropertyByName("GooseDataSet").Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cGCB.GetPropertyValueByName("GooseDataSet")).Description;
                        else
                            tnNode.ToolTipText += "DataSet:";
                    }

                }
            }
        }


        /// <summary>
        /// Client-side tooltips. They are shorter than the server ones and read the objects' own
        /// fields instead of named properties. Functional constraint nodes are handled here, and
        /// the type identifier is built in its client form. Dispatch is again by exact runtime type
        /// of Tag, and a null node or Tag is ignored.
        /// </summary>
        public static void SetToolTipText_Client(TreeNode tnNode)
        {
            if (tnNode != null && tnNode.Tag != null)
            {
                if (tnNode.Tag.GetType() == typeof(CServer))
                {
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + ((CServer)tnNode.Tag).Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CLogicalDevice))
                {
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + ((CLogicalDevice)tnNode.Tag).Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CLogicalNode))
                {
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + ((CLogicalNode)tnNode.Tag).Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CDataObject))
                {
                    CDataObject cLN = (CDataObject)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + C61850Model.GetTextOfAbbreviation(cLN.Name) + "\n" + @"CDC: " + cLN.CDC;
                }
                else if (tnNode.Tag.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cLN = (CDataAttribute)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + @"FC: " + cLN.FC;
                    tnNode.ToolTipText += "\n" + @"Type: " + cLN.BasicType;
                    if (cLN.Properties.Exists(x => x.Name == "Server_Attribute_TriggerOption"))
                        tnNode.ToolTipText += "\n" + @"Trigger Option: " + CPropertyModel.GetEnumNameByIx("ENUM_TriggerOption", Convert.ToInt32(cLN.GetPropertyValueByName("Server_Attribute_TriggerOption")));
                    else
                        tnNode.ToolTipText += "\n" + @"Trigger Option: " + (cLN.TriggerOption.Dchg ? "Dchg" : "") + (cLN.TriggerOption.Dupd ? "Dupd" : "") + (cLN.TriggerOption.Qchg ? "Qchg" : "");
                    // Passes true so the identifier shown carries the client "C" marker.
                    tnNode.ToolTipText += "\n" + CLanguageModel.GetText("sMsg_ElreviaType") + @": " + GetELREVIAType(cLN.BasicType, cLN.StructType, true);
                    if (!string.IsNullOrEmpty(cLN.StructType))
                        tnNode.ToolTipText += "\n" + @"Struct Type: " + cLN.StructType;
                }
                else if (tnNode.Tag.GetType() == typeof(CFunctionConstraint))
                {
                    CFunctionConstraint cLN = (CFunctionConstraint)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name;
                }
                else if (tnNode.Tag.GetType() == typeof(CDataSet))
                {
                    CDataSet cLN = (CDataSet)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + cLN.Description;
                }
                else if (tnNode.Tag.GetType() == typeof(CReport))
                {
                    CReport cLN = (CReport)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + cLN.Description;
                    tnNode.ToolTipText += "\n" + "RptID: " + cLN.ReportID;
                    tnNode.ToolTipText += "\n" + "DataSet" + @": " + cLN.DataSet;
                }
                else if (tnNode.Tag.GetType() == typeof(CGoose))
                {
                    CGoose cLN = (CGoose)tnNode.Tag;
                    tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + @": " + cLN.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + @": " + cLN.Description;
                    tnNode.ToolTipText += "\n" + "DataSet" + @": " + cLN.DataSet;
                    tnNode.ToolTipText += "\n" + "GOOSE-ID" + ": " + cLN.AppID;
                }
            }
        }


        /// <summary>
        /// Returns a display string pairing a type identifier with its PLC type in brackets, such
        /// as "tyIEC61850_AT_INT16 (INT)". Null or empty sType gives an empty string. For the
        /// client form, the "C" is inserted at index 10, right after "tyIEC61850", which gives
        /// "tyIEC61850C_AT_INT16 (INT)".
        /// </summary>
        public static string GetELREVIAType(string sType, string sStructType, bool xClient)
        {
            string sRes = string.Empty;
            if (!string.IsNullOrEmpty(sType))
            {
                switch (sType.ToUpper())
                {
                    case "BOOLEAN":
                        sRes = "tyIEC61850_AT_BOOLEAN (BOOL)";
                        break;
                    case "INT8":
                        sRes = "tyIEC61850_AT_INT8 (SINT)";
                        break;
                    case "INT16":
                        sRes = "tyIEC61850_AT_INT16 (INT)";
                        break;
                    case "INT24":
                        sRes = "tyIEC61850_AT_INT24 (DINT)";
                        break;
                    case "INT32":
                        sRes = "tyIEC61850_AT_INT32 (DINT)";
                        break;
                    case "INT64":
                        // 64- and 128-bit integers are shown as DINT arrays of two and four
                        // elements.
                        sRes = "tyIEC61850_AT_INT64 (ARRAY[0..1] OF DINT)";
                        break;
                    case "INT128":
                        sRes = "tyIEC61850_AT_INT128 (ARRAY[0..3] OF DINT)";
                        break;
                    case "INT8U":
                        sRes = "tyIEC61850_AT_INT8U (USINT)";
                        break;
                    case "INT16U":
                        sRes = "tyIEC61850_AT_INT16U (UINT)";
                        break;
                    case "INT24U":
                        sRes = "tyIEC61850_AT_INT24U (UDINT)";
                        break;
                    case "INT32U":
                        sRes = "tyIEC61850_AT_INT32U (UDINT)";
                        break;
                    case "FLOAT32":
                        sRes = "tyIEC61850_AT_FLOAT32 (REAL)";
                        break;
                    case "FLOAT64":
                        sRes = "tyIEC61850_AT_FLOAT64 (LREAL)";
                        break;
                    case "CHECK":
                        sRes = "tyIEC61850_AT_Check (USINT)";
                        break;
                    case "QUALITY":
                        sRes = "tyIEC61850_AT_QUALITY (WORD)";
                        break;
                    case "ENTRYTIME":
                        sRes = "tyIEC61850_AT_EntryTime";
                        break;
                    case "TIMESTAMP":
                        sRes = "tyIEC61850_AT_TimeStamp";
                        break;
                    case "VISSTRING32":
                        sRes = "tyIEC61850_AT_VisSTRING32 (STRING(32))";
                        break;
                    case "VISSTRING64":
                        sRes = "tyIEC61850_AT_VisSTRING64 (STRING(64))";
                        break;
                    case "VISSTRING65":
                        sRes = "tyIEC61850_AT_VisSTRING65 (STRING(65))";
                        break;
                    case "VISSTRING129":
                        sRes = "tyIEC61850_AT_VisSTRING129 (STRING(129))";
                        break;
                    case "VISSTRING255":
                        sRes = "tyIEC61850_AT_VisSTRING255 (STRING(255))";
                        break;
                    case "OCTED64":
                        sRes = "tyIEC61850_AT_Octet64 (STRING(64))";
                        break;
                    case "OCTED255":
                        sRes = "tyIEC61850_AT_Octet255 (STRING(255))";
                        break;
                    case "OCTET64":
                        sRes = "tyIEC61850_AT_Octet64 (STRING(64))";
                        break;
                    case "OCTET255":
                        sRes = "tyIEC61850_AT_Octet255 (STRING(255))";
                        break;
                    // Names that are not basic types return early, so the index-10 insertion below
                    // never applies to them. The client form prefers sStructType over sType. The
                    // server form uses sStructType only when it is set and otherwise uses sType.
                    default:
                        if (xClient)
                        {
                            if (!string.IsNullOrEmpty(sStructType))
                                sRes = "ENUM61850C_AT_" + sStructType;
                            else
                            {
                                if (sType.ToLower() == "enum")
                                    sRes = "tyIEC61850_AT_ENUMERATED";
                                else
                                    sRes = "ENUM61850C_AT_" + sType;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(sStructType))
                                sRes = "ENUM61850_AT_" + sType;
                            else
                                sRes = "ENUM61850_AT_" + sStructType;
                        }
                        return sRes;
                }
                // Reached only for the basic types listed above.
                if (xClient)
                    sRes = sRes.Insert(10, "C");
            }

            return sRes;
        }



        #endregion

        /// <summary>
        /// Decides whether an object with this option code is added by default. It returns true for
        /// "M", "AC_CO_M", "AC_ST" and "AC_NSG_M", and for every code when xServerAddAllObjects is
        /// set. Every other listed code, and any unknown code, gives false.
        /// </summary>
        public static bool CheckCondition(string sOption)
        {
            if (sOption  == "M" || xServerAddAllObjects)
                return true;
            else if (sOption == "AC_CO_M")
                return true;
            else if (sOption == "AC_CO_SBOW_N_M")
                return false;
            else if (sOption == "AC_CO_SBOW_E_M")
                return false;
            else if (sOption == "AC_CO_TA_E_M")
                return false;
            else if (sOption == "GC_1")
                return false;
            else if (sOption == "GC_2")
                return false;
            else if (sOption == "GC_CON")
                return false;
            else if (sOption == "AC_LN0_M")
                return false;
            else if (sOption == "AC_LN0_EX")
                return false;
            else if (sOption == "AC_DLD_M")
                return false;
            else if (sOption == "AC_DLN_M")
                return false;
            else if (sOption == "AC_DLNDA_M")
                return false;
            else if (sOption == "AC_SCAV")
                return false;
            else if (sOption == "AC_ST")
                return true;
            else if (sOption == "AC_CO_M")
                return true;
            else if (sOption == "AC_CO_O")
                return false;
            else if (sOption == "AC_SG_M")
                return false;
            else if (sOption == "AC_SG_O")
                return false;
            else if (sOption == "AC_NSG_M")
                return true;
            else if (sOption == "AC_NSG_O")
                return false;
            else if (sOption == "AC_RMS_M")
                return false;
            return false;
        }

        /// <summary>
        /// Context-aware version for codes whose answer depends on the model. "GC_1" is allowed
        /// only while no element with that option exists yet. Under a CServer parent the project's
        /// logical nodes are searched. Under any other parent, the data attributes whose IDParent
        /// equals the parent's ID are searched. So the first GC_1 object is added and later ones
        /// are not, unless add-all is set.
        /// </summary>
        public static bool CheckCondition(string sOption, IBaseElement iParent, C61850Project cProject)
        {
            if (sOption == "GC_1" && !xServerAddAllObjects)
            {
                if (iParent is CServer)
                    return cProject.GetElementsByTypeT<CLogicalNode>(typeof(CLogicalNode)).Exists(x => x.Option == sOption) == false;
                else
                    return cProject.FindAll(x => x.GetType() == typeof(CDataAttribute) && x.IDParent == iParent.ID).Cast<CDataAttribute>().ToList().Exists(y => y.Option == sOption) == false; ;
            }
            else if (sOption == "AC_LN0_M" || sOption == "AC_LN0_EX" )
            {
                // For "AC_LN0_M" and "AC_LN0_EX" the element that cProject.GetParent returns for
                // iParent.IDParent must be a logical node named "LLN0". This branch ignores
                // xServerAddAllObjects.
                IBaseElement iPParent = cProject.GetParent(iParent.IDParent);
                return iPParent != null && iPParent is CLogicalNode && ((CLogicalNode)iPParent).Name == "LLN0";
            }    
            else
                return CheckCondition(sOption);
        }

        /// <summary>
        /// Mandatory objects ("M", "AC_CO_M", "AC_NSG_M") cannot be deleted, and with
        /// xServerAddAllObjects set nothing can be deleted. Every other code is deletable.
        /// </summary>
        public static bool CanDeleteObject(string sOption)
        {
            if (sOption == "M" || xServerAddAllObjects)
                return false;
            else if (sOption == "AC_CO_M")
                return false;
            else if (sOption == "AC_NSG_M")
                return false;
            else
                return true;
        }

        /// <summary>
        /// Only "AC_CO_TA_E_M" gives false. Every other code, listed or not, gives true.
        /// </summary>
        public static bool ObjectSupported(string sOption)
        {
            if (sOption == "M")
                return true;
            else if (sOption == "AC_CO_M")
                return true;
            else if (sOption == "AC_CO_SBO_N_M")
                return true;
            else if (sOption == "AC_CO_SBOW_N_M")
                return true;
            else if (sOption == "AC_CO_SBOW_E_M")
                return true;
            else if (sOption == "AC_CO_TA_E_M")
                return false;
            return true;

        }

        /// <summary>
        /// Only the codes "AC_SG_M" and "AC_SG_O" give false.
        /// </summary>
        public static bool CheckSupportCondition(string sOption)
        {
            if (sOption == "AC_SG_M" || sOption == "AC_SG_O")
                return false;
            return true;
        }

        public static bool IsIPAdress(string sValue)
        {
            return (Regex.IsMatch(sValue, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b") || sValue == "0.0.0.0");
        }

        /// <summary>
        /// Tests one bit with a shifted mask. GetBit(5, 2) checks 5 &amp; 4 and returns true, while
        /// GetBit(5, 1) checks 5 &amp; 2 and returns false. C# masks an int shift count to its low
        /// five bits, so nBit 32 tests bit 0 again.
        /// </summary>
        public static bool GetBit(int nField, int nBit)
        {
            int mask = 1;
            mask <<= nBit;
            return System.Convert.ToBoolean(nField & mask);
        }

        /// <summary>
        /// Win32 SendMessage, declared to pass a TVITEM by reference as lParam so the tree view can
        /// read the item description.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);
       
        /// <summary>
        /// Managed copy of the Win32 TVITEM structure. Sequential layout and this exact field order
        /// are required for the native control to read the fields at the right offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        /// <summary>
        /// Removes the checkbox from a single tree node. The mask tells the control to update only
        /// the state image bits, and state 0 selects no state image, so no checkbox is drawn.
        /// tnNode must already belong to a TreeView, because both its handle and the tree's handle
        /// are used.
        /// </summary>
        public static void HideCheckBox(TreeNode tnNode)
        {
            TVITEM tvItem = new TVITEM();
            tvItem.hItem = tnNode.Handle;
            tvItem.mask = TVIF_STATE;
            tvItem.stateMask = TVIS_STATEIMAGEMASK;
            tvItem.state = 0;
            SendMessage(tnNode.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref tvItem);
        }
        /// <summary>
        /// Tree view message constants. TV_FIRST + 63 is the Unicode set-item message, which
        /// matches CharSet.Auto marshaling lpszText as a wide string on current Windows.
        /// </summary>
        public const int TVIF_STATE = 0X8;
        public const int TVIS_STATEIMAGEMASK = 0XF000;
        public const int TV_FIRST = 0X1100;
        public const int TVM_SETITEM = (TV_FIRST + 63);

        #region DataGridView TextboxColumn

        /// <summary>
        /// Creates a styled text cell with its Tag and Value. The tooltip is set only when a
        /// non-empty text is given, so the cell's default tooltip is otherwise kept.
        /// </summary>
        public static DataGridViewTextBoxCell NewTextBoxCell(System.Drawing.Color colorBackColor, object Tag, object Value, string sTooltip = "")
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Tag = Tag;
            cell.Value = Value;
            cell.Style.BackColor = colorBackColor;
            if (!string.IsNullOrEmpty(sTooltip))
                cell.ToolTipText = sTooltip;
            return cell;
        }

        /// <summary>
        /// Checkbox cell aligned middle-left with the given back color. Value is stored as given,
        /// with no conversion to bool.
        /// </summary>
        public static DataGridViewCheckBoxCell NewCheckboxCell(System.Drawing.Color colorBackColor, object Tag, object Value)
        {
            DataGridViewCheckBoxCell cell = new DataGridViewCheckBoxCell();
            cell.Tag = Tag;
            cell.Value = Value;
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cell.Style.BackColor = colorBackColor;
            return cell;
        }

        /// <summary>
        /// Button cell centered with zero padding, so the button fills the cell. Its caption is the
        /// cell Value.
        /// </summary>
        public static DataGridViewButtonCell NewButtonCell(System.Drawing.Color colorBackColor, object Tag, object Value)
        {
            DataGridViewButtonCell cell = new DataGridViewButtonCell();
            cell.Tag = Tag;
            cell.Value = Value;
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cell.Style.BackColor = colorBackColor;
            cell.Style.Padding = new Padding(0);
            return cell;
        }

        #endregion

        #region DataGridView Columns
        /// <summary>
        /// Adds a button column with UseColumnTextForButtonValue off, so each button shows its own
        /// cell value instead of a shared caption. The column is given both a Name and a
        /// DataPropertyName equal to sColumnName.
        /// </summary>
        public static void CreateButtonColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewButtonColumn dgvButtonColumn = new DataGridViewButtonColumn();
            dgvButtonColumn.DataPropertyName = sColumnName;
            dgvButtonColumn.HeaderText = sColumnText;
            dgvButtonColumn.UseColumnTextForButtonValue = false;
            dgvButtonColumn.ValueType = typeof(string);
            dgvButtonColumn.Name = sColumnName;
            dgvButtonColumn.DefaultCellStyle.Font = ftCellFont;
            dgvButtonColumn.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
            dgvButtonColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvButtonColumn.Width = Width;
            dgvTarget.Columns.Add((DataGridViewColumn)dgvButtonColumn);
        }

        /// <summary>
        /// Adds a text column bound through DataPropertyName, with ValueType, ReadOnly and Tag
        /// taken from the arguments. The header font is set here as well as the cell font.
        /// </summary>
        public static void CreateTextColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType, object Tag)
        {
            DataGridViewTextBoxColumn dgvTextColumn = new DataGridViewTextBoxColumn();
            dgvTextColumn.HeaderText = sColumnText;
            dgvTextColumn.HeaderCell.Style.Font = ftCellFont;
            dgvTextColumn.DataPropertyName = sColumnName;
            dgvTextColumn.DefaultCellStyle.Font = ftCellFont;
            dgvTextColumn.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
            dgvTextColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dgvTextColumn.Width = Width;
            dgvTextColumn.ValueType = ColumnType;
            dgvTextColumn.Tag = Tag;
            dgvTextColumn.ReadOnly = xReadonly;
            dgvTarget.Columns.Add((DataGridViewColumn)dgvTextColumn);
        }

        /// <summary>
        /// The column's final ValueType is bool, because the later assignment replaces the earlier
        /// typeof(string).
        /// </summary>
        public static void CreateCheckboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, bool xReadonly, int Width, object Tag)
        {
            DataGridViewCheckBoxColumn dgvCheckboxColumn = new DataGridViewCheckBoxColumn();
            dgvCheckboxColumn.DataPropertyName = sColumnName;
            dgvCheckboxColumn.HeaderText = sColumnText;
            dgvCheckboxColumn.ValueType = typeof(string);
            dgvCheckboxColumn.Name = sColumnName;
            dgvCheckboxColumn.DefaultCellStyle.Font = ftCellFont;
            dgvCheckboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvCheckboxColumn.DefaultCellStyle.Padding = new Padding(6, 0, 6, 0);
            dgvCheckboxColumn.Width = Width;
            dgvCheckboxColumn.Tag = Tag;
            dgvCheckboxColumn.ReadOnly = xReadonly;

            dgvCheckboxColumn.ValueType = typeof(bool);
            dgvTarget.Columns.Add((DataGridViewColumn)dgvCheckboxColumn);
        }

        /// <summary>
        /// Adds a combo box column with no items or data source. The caller must fill its choices
        /// before values can be shown. The 30-pixel horizontal padding narrows the drop-down inside
        /// the cell.
        /// </summary>
        public static void CreateComboboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width, object Tag)
        {
            DataGridViewComboBoxColumn dgvComboboxColumn = new DataGridViewComboBoxColumn();
            dgvComboboxColumn.DataPropertyName = sColumnName;
            dgvComboboxColumn.HeaderText = sColumnText;
            dgvComboboxColumn.ValueType = typeof(string);
            dgvComboboxColumn.Name = sColumnName;
            dgvComboboxColumn.DefaultCellStyle.Padding = new Padding(30, 4, 30, 4);
            dgvComboboxColumn.DefaultCellStyle.Font = ftCellFont;
            dgvComboboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvComboboxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            dgvComboboxColumn.Width = Width;
            dgvComboboxColumn.Tag = Tag;
            dgvTarget.Columns.Add((DataGridViewColumn)dgvComboboxColumn);
        }

        /// <summary>
        /// Adds an image column named sColumnName. Its images come from the cell values, and no
        /// DataPropertyName is set.
        /// </summary>
        public static void CreateIconColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, System.Drawing.Icon icIcon, int Width, object Tag)
        {
            DataGridViewImageColumn dgvIconColumn = new DataGridViewImageColumn();
            dgvIconColumn.Name = sColumnName;
            dgvIconColumn.HeaderText = sColumnText;
            dgvIconColumn.DefaultCellStyle.Font = ftCellFont;
            dgvIconColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvIconColumn.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
            dgvIconColumn.Width = Width;
            dgvIconColumn.Tag = Tag;
            dgvTarget.Columns.Add((DataGridViewColumn)dgvIconColumn);
        }
        

        #endregion
        #region Fonts

        /// <summary>
        /// One Tahoma 8-point font instance shared by all columns created here. As a static field
        /// it is initialized before any static method of the class runs, so the column helpers
        /// never see it as null.
        /// </summary>
        private static System.Drawing.Font ftCellFont = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Regular);

        #endregion
    }
}
