/*
 * Holds program-wide static state and helpers: fixed constants, the current project in
 * DNP3Project, the selected target system and the per-target limits in ListOfTargetSettings.
 * ReadTarget sets eCurrentTarget, first from the name of the program's base directory and then, if
 * the file is present, from a configuration ID in TargetSettings.xml in the temp folder. It then
 * copies that target's event limit into the project's CConfiguration entry, so it has to run after
 * the project is filled for the limit to reach it. GetDefaultTaskPrio, GetTargetEnum and
 * GetConnectorCount read the same static fields later on. The remaining methods convert hex,
 * padded and t# time strings, map enum codes to constant names and build DataGridView columns that
 * share one font.
 */
using System;
using DNP3Konfigurator.Data.DNP3;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DNP3Konfigurator.Data.DNP3.Basic;
using System.Globalization;
using System.Threading;
using System.Drawing;

/// <summary>
/// Global Namespace für Projekt
/// </summary>
namespace DNP3Konfigurator
{
    /// <summary>
    /// Globale Klasse für alle globalen values  
    /// </summary>
    static class Cglobal
    {
        #region GUID:
        /// <summary>
        /// Projekt ID für die Ablage von benötigten Daten im TEMP-Ordner
        /// </summary>
        public const string C_PRG_GUID = "2E95F948-76C4-45EF-B854-A1BFFEC0A4D1";
        /// <summary>
        /// XML Property File zum Ablegen von Programm Einstellungen
        /// </summary>
        public const string C_PROPERTY_FILE = "DNP3Properties.xml";

        /// <summary>
        /// Hilfedatei als "letzte Instanz" verwenden, falls keine angelegt wurde
        /// </summary>
        public const string C_HELP_FILENAME = "\\WAGODNP3Help_";
        #endregion

        #region Export-File:
        /// <summary>
        /// Dateiname für assoziierte Dateien im Projekt Ordner
        /// </summary>
        public const string C_ELREVIA_EXP_FILE = "\\DNP3.exp";  //Datei in ELREVIA fürs Export der Adressen

        #endregion
        #region "const strings";

        /// <summary>
        /// String für TAB-Charakter
        /// </summary>
        public const string C_TAB = "\t";
        /// <summary>
        /// String für Neue Zeile
        /// </summary>
        public const string C_CR = "\r\n";

        /// <summary>
        /// This fixed limit differs from the per-target iMaxObjects values in ListOfTargetSettings,
        /// which are 512 or 1024.
        /// </summary>
        public const int C_MAX_OBJECTS = 255;

        #endregion

        #region Globale Werte (Programmweit)
        /// <summary>
        /// Start-Up Parameter als Absoluter Pfad auf das DNP3-Projekt, UNC für Netzwerk Pfad nicht enthalten
        /// </summary>
        public static string sStartUp_ProjectPath = string.Empty;

        /// <summary>
        /// Variable setzen wenn das Programm aus ECockpit heraus und im ElreVia-Modus ausgeführt wird
        /// </summary>
        public static bool xECockpitProject = false;

        /// <summary>
        /// Variable setzen um Modus im Programm zu ändern:
        /// Focus with: Wird per Startparameter gesetzt, damit wird nicht mehr neu erkannt ob ElreVia geöffnet ist oder nicht
        /// Refresh USBNotification-: Wird per Startparameter gesetzt, damit wird ein Überschreiben verhindert, wenn die
        /// "Focus"-Erkennung nicht funktioniert hat
        /// </summary>
        public static string sAutomationMode = "";
        #endregion

        #region ImageList
        /// <summary>
        /// Globale Instanz für Imagelist mit den Images fuer das Projekt-Explorer-Baumdiagramm
        /// Imagelist wird auch an die Messages vergeben
        /// </summary>
        public static ImageList ilMainImageList = null;
        #endregion

        /// <summary>
        /// Betriebssystem Sprache
        /// </summary>
        public static string sCurrentLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// Aktuelles Verzeichnis
        /// </summary>
        public static string sCurrentDirectory = Thread.GetDomain().BaseDirectory;
        
        /// <summary>
        /// Temporäres Verzeichnis für die "Sicherheitsdateien" des Addons
        /// </summary>
        public static string sTempDirectory = Path.GetTempPath();
        
        /// <summary>
        /// Name des aktuellen Projektes
        /// </summary>
        public static string sCurrentProjectName = "";                

        /// <summary>
        /// Zielsystem
        /// </summary>
        public static string sTargetName = "75x-xxx";

        /// <summary>
        /// Ziel auf welche Konfiguration ausgelegt ist
        /// </summary>
        public static ENUM_TARGET_SYSTEM eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;

        /// <summary>
        /// RegisterEvents appends every property whose Value.Varname is true. Nothing in this class
        /// removes entries from the list.
        /// </summary>
        public static List<CProperty> ListOfVariableProp = new List<CProperty>(); 
        
        public static List<string> ListOfVariableNames = new List<string>(); 

        #region globale Datensammlung
        /// <summary>
        /// Entries are located by exact runtime type through Find and FindAll, for example the
        /// CConfiguration entry in ReadTarget and the server entries in GetConnectorCount.
        /// Subclasses of those types are therefore not matched.
        /// </summary>
        public static Cdnp3Project DNP3Project = new Cdnp3Project();
                #endregion

                #region Target Settings
        /// <summary>
        /// For the Target Values and Settings
        /// </summary>
        public struct stcTargetSetting
        {
            public ENUM_TARGET_SYSTEM eTarget;
            public int iMaxConnectors;
            public int iMaxObjects;
            public int iMaxEvents;
            public string sTag;
        }
        /// <summary>
        /// ReadTarget takes the entry whose eTarget equals eCurrentTarget. Each of the four enum
        /// members appears exactly once. Because stcTargetSetting is a struct, Find returns a copy,
        /// so changing cTrg there would not change this list.
        /// </summary>
        public static List<stcTargetSetting> ListOfTargetSettings = new List<stcTargetSetting>()
        {
                new stcTargetSetting()
                {
                    eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_88x,
                    iMaxConnectors = 4,
                    iMaxEvents = 8000,
                    iMaxObjects = 512,
                    sTag = "88x"
                },

                new stcTargetSetting()
                {
                    eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_87x,
                    iMaxConnectors = 4,
                    iMaxEvents = 8000,
                    iMaxObjects = 512,
                    sTag = "87x"
                },

                new stcTargetSetting()
                {
                   eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC,
                    iMaxConnectors = 4,
                    iMaxEvents = 32000,
                    iMaxObjects = 1024,
                    sTag = "IPC"
                },

                new stcTargetSetting()
                {
                   eTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200,
                    iMaxConnectors = 4,
                    iMaxEvents = 32000,
                    iMaxObjects = 1024,
                    sTag = "PFC200"
                }
        };
        /// <summary>
        /// Zielsystem
        /// </summary>
        public enum ENUM_TARGET_SYSTEM
        {
            /// <summary>
            /// These numeric values matter wherever a default struct shows up:
            /// default(stcTargetSetting).eTarget is 0, which is the 87x member.
            /// </summary>
            ENUM_TARGET_87x = 0,        // 87x 
            ENUM_TARGET_88x = 1,        // 88x
            ENUM_TARGET_IPC = 2,        // IPC,
            ENUM_TARGET_PFC200 = 3      // PFC200
        }   
        #endregion
        
        /// <summary>
        /// This single Font instance is assigned to every column the Create*Column helpers build,
        /// so all of those columns share it.
        /// </summary>
        static Font ftCellFont = new Font("Arial", 8, FontStyle.Regular);
        /// <summary>
        /// Datennstruktur für die Rückgabe von Task-properties
        /// </summary>
        public class CTaskProp
        {
            /// <summary>
            /// GetDefaultTaskPrio never sets Interval, so it stays null in the objects that method
            /// returns.
            /// </summary>
            public string Interval { get; set; }
            public int Priority { get; set; }
            public int Min { get; set; }
            public int Max { get; set; }
            public ENUM_TARGET_SYSTEM Target { get; set; }
        }

        /// <summary>
        /// Wandelt Hex-Eingaben (16# bzw. 0x) aus der TextBox in einen Dezimalstring um
        /// </summary>
        /// <param name="tbxSender"></param>
        /// <returns></returns>
        public static string CheckHexValue(TextBox tbxSender)
        {
            // The 16# branch returns the decimal string but leaves the text box as it is. Only the
            // 0x branch writes its result back to tbxSender.Text.
            string sText = tbxSender.Text;
            // When the digits are not valid hex, Convert.ToInt64 throws and the catch returns the
            // text with its prefix already removed. For example, "16#ZZ" returns "ZZ".
            try
            {
                // The check Length > 3 requires at least one digit after the prefix, so "16#" on
                // its own passes through unchanged. For example, "16#FF" becomes "255".
                if (sText.Length > 3 && sText.Substring(0, 3) == "16#")
                {
                    sText = sText.Substring(3, sText.Length - 3);
                    sText = Convert.ToInt64(sText, 16).ToString();
                }
                // This runs after the 16# check, but a decimal result from that branch can never
                // start with "0x", so at most one conversion happens. The prefix match is
                // case-sensitive: "0x1A" becomes "26", while "0X1A" is returned unchanged.
                if (sText.Length > 2 && sText.Substring(0, 2) == "0x")
                {
                    sText = sText.Substring(2, sText.Length - 2);
                    sText = Convert.ToInt64(sText, 16).ToString();
                    tbxSender.Text = sText;
                }
            }
            catch (Exception)
            {
            }
            return sText;
        }

        /// <summary>
        /// Liefert je nach Zielsystem die Default-Parameter zurück
        /// </summary>
        /// <returns></returns>
        public static CTaskProp GetDefaultTaskPrio()
        {
            // The list is rebuilt on every call. In each entry, the default Priority lies between
            // Min and Max, for example 25 within 3..29 and 11 within 1..15.
            List<CTaskProp> retVal = new List<CTaskProp>();

            retVal.Add(new CTaskProp() { Priority = 25, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_87x });

            retVal.Add(new CTaskProp() { Priority = 25, Min = 3, Max = 29, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_88x });

            retVal.Add(new CTaskProp() { Priority = 25, Min = 1, Max = 30, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 });

            retVal.Add(new CTaskProp() { Priority = 11, Min = 1, Max = 15, Target = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC });
            
            // All four enum members have an entry here. Find returns null only if eCurrentTarget
            // holds a value outside the enum.
            return retVal.Find(x => x.Target == eCurrentTarget);            
        }

        /// <summary>
        /// Wandelt ElreVia-Zeitdarstellung t#-format in eine .Net Timespan
        /// </summary>
        /// <param name="sElreViaTime"></param>
        /// <returns></returns>
        public static TimeSpan ElreViaTime_To_TimeSpan(string sElreViaTime)
        {
            // The input is lowercased before the try block, so "T#1H" parses like "t#1h". A null
            // argument throws at that point instead of returning zero.
            TimeSpan retVal = new TimeSpan(0);

            //Alles Lower
            sElreViaTime = sElreViaTime.ToLower();

            try
            {
                // Inputs of length 3 or less, such as "t#5", and strings without the t# prefix
                // skip parsing and return TimeSpan zero.
                if (sElreViaTime.Length > 3 && sElreViaTime.Substring(0, 2).ToLower() == "t#")
                {
                    retVal = TimeSpan.Zero;
                    string sTempNumber = string.Empty;

                    // Digits are collected in sTempNumber until a unit letter arrives. That letter
                    // adds the collected number in its unit and clears the buffer. For example,
                    // "t#1h30m" adds 1 hour, then 30 minutes, giving 01:30:00.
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
                                sTempNumber += sElreViaTime[i];
                                break;

                            case 'd':
                                // The day, hour, minute, second and millisecond parts are each
                                // added to the running total, so a repeated unit accumulates. For
                                // example, "t#5s5s" gives 10 seconds.
                                retVal = retVal.Add(new TimeSpan(Convert.ToInt32(sTempNumber), 0, 0, 0, 0));
                                sTempNumber = string.Empty;
                                break;

                            case 'h':

                                retVal = retVal.Add(new TimeSpan(0, Convert.ToInt32(sTempNumber), 0, 0, 0));
                                sTempNumber = string.Empty;
                                break;

                            case 'm':

                                // An 'm' is read as milliseconds only when an 's' follows it
                                // directly. Otherwise it means minutes, including when it is the
                                // last character.
                                if (i < sElreViaTime.Length - 1)
                                {
                                    if (sElreViaTime[i + 1] == 's')
                                    {
                                        //Millisekunden
                                        retVal = retVal.Add(new TimeSpan(0, 0, 0, 0, Convert.ToInt32(sTempNumber)));
                                        // This skips the 's' of "ms" so that the 's' case does not
                                        // fire on it. For example, "t#250ms" gives 250
                                        // milliseconds rather than failing on an empty number.
                                        i++;
                                    }
                                    else
                                    {
                                        retVal = retVal.Add(new TimeSpan(0, 0, Convert.ToInt32(sTempNumber), 0, 0));
                                    }
                                }
                                else
                                {
                                    retVal = retVal.Add(new TimeSpan(0, 0, Convert.ToInt32(sTempNumber), 0, 0));
                                }

                                sTempNumber = string.Empty;
                                break;

                            case 's':

                                retVal = retVal.Add(new TimeSpan(0, 0, 0, Convert.ToInt32(sTempNumber), 0));
                                sTempNumber = string.Empty;
                                break;

                            // Any other character, such as a space, '_' or '.', makes the whole
                            // result zero rather than a partial sum. For example, "t#1.5s" returns
                            // zero.
                            default:

                                return new TimeSpan(0);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A unit letter with no digits before it makes Convert.ToInt32("") throw, as does
                // a number too large for int. Both cases end here with zero.
                return new TimeSpan(0);
            }
            // Digits left in sTempNumber without a following unit are dropped. For example,
            // "t#1h5" returns exactly one hour.
            return retVal;
        }

        /// <summary>
        /// Kompletter Intellisensedatensatz aufbereitet
        /// </summary>
        /// 
        public static void UpdateIntellisenseList()
        {
        }

        /// <summary>
        /// Walks the property tree depth-first. Calling it twice on the same properties appends
        /// them to ListOfVariableProp again and subscribes the handler a second time, since neither
        /// step checks for existing entries.
        /// </summary>
        public static void RegisterEvents(List<CProperty> lProperties, CTreeBase cBaseClass)
        {
            foreach (CProperty item in lProperties)
            {
                if (item.Value.Varname)
                    ListOfVariableProp.Add(item);

                // The visibility check runs for each property before its change handler is
                // attached.
                cBaseClass.CheckPropertyForInvisible(item);
                item.PropertyChangedEvent += new CProperty.SenderHandler(cBaseClass.Event_PropertyChanged);

                //Event auch für SubProperties registrieren
                if (item.SubProperties != null)
                {
                    // Sub-properties get the same cBaseClass handler, so a change at any depth
                    // reaches the Event_PropertyChanged method of the same object.
                    RegisterEvents(item.SubProperties, cBaseClass);
                }
            }
        }

        /// <summary>
        /// Konvertiert einen ElreVia Ja/nein zu true/false
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static string ConvertToBoolean(string sValue)
        {
            // Maps "0" to "false" and "1" to "true", lowercasing the Boolean.ToString output. Any
            // other value, such as "true" or "", is returned unchanged.
            if (sValue == "0")
                return false.ToString().ToLower();
            else
                if (sValue == "1")
                    return true.ToString().ToLower();
                else
                    return sValue;
        }

        /// <summary>
        /// The target is reset to a default on every call. That default is the 88x target for a
        /// base directory named "IEC60870", PFC200 for one named "RS", and IPC otherwise.
        /// </summary>
        public static void ReadTarget()
        {
            string sFile = sTempDirectory + @"\TargetSettings.xml";
            // DirectoryInfo.Name yields the last path segment of the base directory, and the
            // comparison is case-sensitive.
            string sDirName = new DirectoryInfo(Thread.GetDomain().BaseDirectory).Name;
            if (sDirName == "IEC60870")
                eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_88x;
            else
                if (sDirName == "RS")
                    eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                else
                    eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;

            // Without the settings file, the method returns here, so the EventBufferSize update at
            // the end is skipped and only the directory default applies.
            if (!File.Exists(sFile))
                return;

            //1.) Prüfen ob TargetSettings File vorhanden ist --> Ansonsten von ElreVia angereichert (Nicht bei Script-Version)                                                                            
            //   Datei kommt von ELREVIA
            try
            {
                //File from ELREVIA exists -> Laden
                XmlDocument cDocRoot = new XmlDocument();
                // A load or parse error jumps to the empty catch before File.Delete is reached.
                // The file then stays in place and the directory default remains.
                cDocRoot.Load(sFile);
                string sTargetConfigID = "";

                // Only the document's top-level nodes are checked for "target-settings", and names
                // are compared case-insensitively. The break takes the first configuration-id
                // child and ignores any later ones.
                foreach (XmlNode item in cDocRoot.ChildNodes)
                {
                    if (item.Name.ToLower() == "target-settings".ToLower())
                    {
                        //Element 1. Ebene "target-settings"
                        foreach (XmlNode subitems in item.ChildNodes)
                        {
                            if (subitems.Name.ToLower() == "configuration-id".ToLower())
                            {
                                sTargetConfigID = subitems.InnerText;
                                break;
                            }
                        }
                    }
                }

                //Not in scriptversion
                File.Delete(sFile);

                //2.) File vorhanden, Daten für Debug-Modul auswerten
                if (sTargetConfigID != "")
                {
                    // The file is deleted right after it is read, so a second call finds no file
                    // and falls back to the directory-based target.
                    switch (sTargetConfigID)
                    {
                        // Each known ID sets both a display name and a target family. An ID that
                        // matches no case leaves the directory default in eCurrentTarget and
                        // leaves sTargetName at its previous value.
                        case "11991":
                            sTargetName = "0750-0872-0020-0000";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_87x;
                            break;
                        case "11990":
                            sTargetName = "0750-0872-0000-0000";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_87x;
                            break;
                        case "11983":
                            sTargetName = "0750-0872-0000-0000";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_87x;
                            break;

                        case "11937":
                            sTargetName = "0758-0870-0000-0130";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;
                        case "11940":
                            sTargetName = "0758-0870-0000-0131";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;
                        case "11939":
                            sTargetName = "0758-0875-0000-0130";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;
                        case "11941":
                            sTargetName = "0758-0875-0000-0131";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;
                        case "11948":
                            sTargetName = "0758-0874-0000-0130";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;
                        case "11949":
                            sTargetName = "0758-0874-0000-0131";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                            break;


                        case "11981":
                            sTargetName = "0750-0880-0025-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_88x;
                            break;
                        case "11979":
                            sTargetName = "0750-0880/0025-0002";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_88x;
                            break;
                        case "11960":
                            sTargetName = "0750-8202-0000-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11961":
                            sTargetName = "0750-8202-0000-0002";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11968":
                            sTargetName = "0750-8206/0025-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11969":
                            sTargetName = "0750-8206/0025-0002";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11970":
                            sTargetName = "0750-8207/0025-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11950":
                            sTargetName = "0750-8202-0025-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11951":
                            sTargetName = "0750-8202-0025-0002";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
                        case "11957":
                            sTargetName = "0750-8208/0025-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38500":
                            sTargetName = "0750-8210/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38502":
                            sTargetName = "0750-8211/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38505":
                            sTargetName = "0750-8212/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38506":
                            sTargetName = "0750-8212/xxxx-0002";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38510":
                            sTargetName = "0750-8216/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38512":
                            sTargetName = "0750-8217/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;

                        case "38514":
                            sTargetName = "0750-8218/xxxx-0001";
                            eCurrentTarget = ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                            break;
					}
                }
			} catch (Exception) {
				
			}

            // All four enum members have an entry, so the lookup finds real limits. For example,
            // PFC200 yields iMaxEvents 32000.
            stcTargetSetting cTrg = ListOfTargetSettings.Find(x => x.eTarget == eCurrentTarget);

            // An empty project is skipped. Otherwise the first CConfiguration entry's
            // EventBufferSize maximum is set to the target's event limit as a string.
            if (DNP3Project.Count > 0)
            {
                (DNP3Project.Find(x => x.GetType() == typeof(CConfiguration)) as CConfiguration).GetPropertyByName("EventBufferSize").Value.Max = cTrg.iMaxEvents.ToString();
            }
        }

        /// <summary>
        /// Any value other than 88x, 87x or IPC falls through to the PFC200 constant name.
        /// </summary>
        public static string GetTargetEnum()
        {
            if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_88x)
                return "ENUMDNP3_TARGET_88x";
            else
                if (eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_87x)
                    return "ENUMDNP3_TARGET_87x";
                else if(eCurrentTarget == ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                    return "ENUMDNP3_TARGET_IPC";
                else
                    return "ENUMDNP3_TARGET_PFC200";
        }
        /// <summary>
        /// Convert.ToString of a null argument yields an empty string, which does not parse, so
        /// null counts as not numeric.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            // Use like IsNumeric(txtVal.Text)    
            // NumberStyles.Any with invariant culture accepts signs, thousands separators and
            // currency symbols. For example "1,000" counts as numeric even though Convert.ToInt64
            // in GetHexString2Byte would reject it.
            return Double.TryParse(Convert.ToString(Expression),
                           NumberStyles.Any, NumberFormatInfo.InvariantInfo,
                           out double retNum);
        }

        /// <summary>
        /// Pads a single digit with one leading zero, so 7 becomes "07". Values of two or more
        /// characters, including "-5" and "123", are returned unchanged.
        /// </summary>
        public static string ToString_Len2(int iVal)
        {
            string sV = iVal.ToString();
            string retVal = sV;
            retVal = sV.Length == 1 ? "0" + sV : retVal;
            retVal = (sV.Length == 2) ? sV : retVal;
            return retVal;
        }

        /// <summary>
        /// 7 becomes "007" and 42 becomes "042". Three or more characters are returned unchanged.
        /// </summary>
        public static string ToString_Len3(int iVal)
        {
            string sV = iVal.ToString();
            string retVal = sV;
            retVal = sV.Length == 1 ? "00" + sV : retVal;
            retVal = sV.Length == 2 ? "0" + sV : retVal;
            return retVal;
        }

        /// <summary>
        /// Pads a one-character string, for example a single hex digit "A" becomes "0A". An empty
        /// string or a longer one is returned as is.
        /// </summary>
        public static string ToString_Len2(string sInput)
        {
            string retVal = sInput;
            retVal = sInput.Length == 1 ? "0" + sInput : retVal;
            retVal = sInput.Length == 2 ? sInput : retVal;
            return retVal;            
        }
                
        /// <summary>
        /// Left-pads up to four characters: 5 becomes "0005" and 123 becomes "0123". Five or more
        /// characters are left unchanged.
        /// </summary>
        public static string ToString_Len4(int iVal)
        {
            string sV = iVal.ToString();
            string retVal = sV;

            retVal = sV.Length == 1 ? "000" + sV : retVal;
            retVal = sV.Length == 2 ? "00" + sV : retVal;
            retVal = sV.Length == 3 ? "0" + sV : retVal;
            return retVal;
        }                        
        
        /// <summary>
        /// Used by the GetHexString overloads to bring hex digits to at least four characters. For
        /// example, "FF" becomes "00FF", while "11170" keeps its five characters.
        /// </summary>
        public static string ToString_Len4(string sInput)
        {
            string retVal = sInput;
            retVal = sInput.Length == 1 ? "000" + sInput : retVal;
            retVal = sInput.Length == 2 ? "00" + sInput : retVal;
            retVal = sInput.Length == 3 ? "0" + sInput : retVal;
            return retVal;
        }

        /// <summary>
        /// Wandelt den Dezimalstring in den Hex String um
        /// </summary>
        /// <param name="sValue">String mit Dezimalzahl</param>
        /// <returns>Hex String</returns>
        public static string GetHexString(string sValue)
        {
            // Parses the decimal text as a 64-bit integer and formats it as uppercase hex: "255"
            // becomes "FF", then "00FF". Non-numeric text throws a FormatException here, because
            // this overload has no IsNumeric guard.
            return ToString_Len4(Convert.ToInt64(sValue).ToString("X"));            
        }
        public static string GetHexString2Byte(string sValue)
        {
            // Text that IsNumeric rejects yields "00". "10" becomes "A" and then "0A", while "300"
            // becomes "12C" and keeps all three digits.
            if (IsNumeric(sValue))
                return ToString_Len2(Convert.ToInt64(sValue).ToString("X"));
            else
                return "00";
        }
        /// <summary>
        /// 10 becomes "A" and then "000A". Negative values produce the full eight-digit
        /// two's-complement form, for example -1 becomes "FFFFFFFF".
        /// </summary>
        public static string GetHexString(int nValue)
        {
            return ToString_Len4(nValue.ToString("X"));
        }
        public static int GetConnectorCount()
        {
            int iConnectors;
            // Each CServerSerial entry counts as one connector.
            iConnectors = DNP3Project.FindAll(x => x.GetType() == typeof(CServerSerial)).Count;

            //Ethernetverbindung 
            CServerEthernet cEthernet = (CServerEthernet)DNP3Project.Find(x => x.GetType() == typeof(CServerEthernet));
            // Only the first CServerEthernet entry is considered. For example, two serial servers
            // plus an Ethernet server with 3 client connections give 2 + 1 + 3 = 6.
            if (cEthernet != null)
            {
                //+1 weil die Anzahl der Clients bei "TCPClients" definiert ist und dazwischen immer ein 0 Channel eingetragen wird 
                iConnectors += 1 + Convert.ToInt16(cEthernet.GetPropertyValueByName("ClientConnections"));
            }

            // Without an Ethernet server, the result is just the serial count, which is zero for
            // an empty project.
            return iConnectors;
        }

        public static string GetDNP3EnumDatatype(string sEnumValue)
        {
            // Codes "0" to "3" map to data type constant names. Any other code, including null,
            // gives the UNKNOWN constant instead of a default.
            switch (sEnumValue)
            {
                case "0":
                    return "C_DNP3_DATA_TYP_01BIT";
                case "1":
                    return "C_DNP3_DATA_TYP_32BIT";
                case "2":
                    return "C_DNP3_DATA_TYP_16BIT";
                case "3":
                    return "C_DNP3_DATA_TYP_REAL";
                default:
                    return "C_DNP3_DATA_TYP_UNKNOWN";
            }
        }

        public static string GetDNP3EnumComType(string sEnumValue)
        {
            // Unknown codes fall back to NO_FLOW_CONTROL, the same result as "0".
            switch (sEnumValue)
            {
                case "0":
                    return "NO_FLOW_CONTROL";
                case "1":
                    return "XON_XOFF";
                case "2":
                    return "RTS_CTS";
                default:
                    return "NO_FLOW_CONTROL";
            }    
        }
                
        public static string GetDNP3EnumClass(string sEnumValue)
        {
            // Unknown codes fall back to the class 0 constant, the same result as "0".
            switch (sEnumValue)
            {
                case "0":
                    return "C_DNP3_EV_CLASS_0";
                case "1":
                    return "C_DNP3_EV_CLASS_1";
                case "2":
                    return "C_DNP3_EV_CLASS_2";
                case "3":
                    return "C_DNP3_EV_CLASS_3";
                default:
                    return "C_DNP3_EV_CLASS_0";
            }
        }

        public static void CreateButtonColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewButtonColumn cTemp_Column = new DataGridViewButtonColumn();
            cTemp_Column.DataPropertyName = sColumnName;
            cTemp_Column.HeaderText = sColumnText;
            // With UseColumnTextForButtonValue set to false, each button shows its own cell value
            // instead of the header text.
            cTemp_Column.UseColumnTextForButtonValue = false;
            cTemp_Column.ValueType = typeof(string);
            cTemp_Column.Name = sColumnName;
            cTemp_Column.DefaultCellStyle.Font = ftCellFont;
            cTemp_Column.SortMode = DataGridViewColumnSortMode.Automatic;
            cTemp_Column.Width = Width;

            dgvTarget.Columns.Add(cTemp_Column);
        }

        /// <summary>
        /// Unlike the other three column helpers, this one sets no Name and no SortMode, and it
        /// styles the header font as well.
        /// </summary>
        public static void CreateTextColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType)
        {
            DataGridViewTextBoxColumn cTemp_Column = new DataGridViewTextBoxColumn();
            cTemp_Column.HeaderText = sColumnText;
            cTemp_Column.HeaderCell.Style.Font = ftCellFont;
            cTemp_Column.DataPropertyName = sColumnName;
            cTemp_Column.DefaultCellStyle.Font = ftCellFont;
            cTemp_Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cTemp_Column.Width = Width;
            cTemp_Column.ValueType = ColumnType;
            // The read-only flag only travels in Tag. The column's own ReadOnly property is left
            // untouched here.
            cTemp_Column.Tag = xReadonly;

            dgvTarget.Columns.Add(cTemp_Column);
        }

        public static void CreateCheckboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewCheckBoxColumn cTemp_Column = new DataGridViewCheckBoxColumn();
            cTemp_Column.DataPropertyName = sColumnName;
            cTemp_Column.HeaderText = sColumnText;
            // The value type is string even though the cells are check boxes, so the bound data is
            // expected as text.
            cTemp_Column.ValueType = typeof(string);
            cTemp_Column.Name = sColumnName;
            cTemp_Column.DefaultCellStyle.Font = ftCellFont;
            cTemp_Column.SortMode = DataGridViewColumnSortMode.Automatic;
            cTemp_Column.Width = Width;
            dgvTarget.Columns.Add(cTemp_Column);
        }

        public static void CreateComboboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            // No Items or DataSource is set here, so the drop-down list stays empty until the
            // caller fills it. DisplayStyle ComboBox keeps the drop-down button visible in every
            // cell.
            DataGridViewComboBoxColumn cTemp_Column = new DataGridViewComboBoxColumn();
            cTemp_Column.DataPropertyName = sColumnName;
            cTemp_Column.HeaderText = sColumnText;
            cTemp_Column.ValueType = typeof(string);
            cTemp_Column.Name = sColumnName;
            cTemp_Column.DefaultCellStyle.Font = ftCellFont;
            cTemp_Column.SortMode = DataGridViewColumnSortMode.Automatic;
            cTemp_Column.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            cTemp_Column.Width = Width;

            dgvTarget.Columns.Add(cTemp_Column);
        }
    }
}
