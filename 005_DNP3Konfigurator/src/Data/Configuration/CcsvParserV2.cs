/*
 * Writes DNP3 parameter objects to a semicolon-separated file and reads such files back into the
 * project. Export writes a version line, then one table per exported group: a type line with the
 * element type and the group type, a line of property names, a line of captions, and one value row
 * per element. A Varname property whose AutoDeclare partner exists gets the partner's state
 * appended as "[x]" or "[o]" to its value. Import skips the version line and hands the reader to a
 * state machine in LoadTable that finds each table, checks its columns, creates one object per row
 * and sets its values through SetObjectValue and CheckValue. Every fault is reported as a status
 * message and not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.UserInterface;

using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.Data;
using DNP3Konfigurator.Data.DNP3.Basic;



namespace DNP3Konfigurator.Data.Configuration
{
    class CcsvParserV2 : ICSVObject
    {
        /// <summary>
        /// Written into the first line by Export; Import reads that line and discards it without
        /// checking the version.
        /// </summary>
        private const string C_VERSION = "2.0.0";

        /// <summary>
        /// Exportiert die übergebene Node (Signalgruppe/FB-Instanz) in eine CSV-Datei. Sind mehr als eine Node übergeben, wird nur die erste erfasst.
        /// </summary>
        /// <param name="tnSelNode">Zu exportierende Node</param>
        /// <param name="sPath">Zielpfad der zu erzeugenden Datei</param>
        /// <returns>Wurde die Datei erfolgreich geschrieben</returns>
        public bool Export(TreeNode tnSelNode, string sPath)
        {
            // A selected object whose type lies in the DNP3.Group namespace is exported as one
            // table of its own.
            List<Type> lFunktionsTypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList() where t.Namespace == "DNP3Konfigurator.Data.DNP3.Group" select t).ToList();
            bool xExport = false;

            try
            {
                // A null node or a node without children writes no file and returns false without
                // any message.
                if ((tnSelNode != null) && (tnSelNode.Nodes.Count > 0))
                {
                    // The file is overwritten, not appended; UTF8Encoding.UTF8 also writes a byte
                    // order mark, which the StreamReader in Import detects.
                    StreamWriter swStreamWriter = new StreamWriter(sPath, false, UTF8Encoding.UTF8);

                    // The third field is the type name of the TreeNode itself, not of its Tag
                    // object.
                    swStreamWriter.WriteLine("Version" + ";" + C_VERSION + ";" + tnSelNode.GetType().Name + ";" + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss"));

                    // A Tag that is not a CTreeBase yields null here; the GetType call further
                    // down then throws, and the catch reports the export as failed.
                    CTreeBase cSelObject = tnSelNode.Tag as DNP3.Basic.CTreeBase;
                    if (cSelObject is DNP3.CApplLayer)
                    {
                        // For an application layer each child that has sub-elements becomes its
                        // own table, so several tables follow one after another in the file.
                        foreach (DNP3.Basic.CTreeBase cObject in Cglobal.DNP3Project.GetAllChildNodes(cSelObject.ID))
                        {
                            if (Cglobal.DNP3Project.HaveSubElements(cObject.ID))
                            {
                                CreateTable(cObject, swStreamWriter);
                            }
                        }
                    }
                    else if(lFunktionsTypes.Exists(x => x == cSelObject.GetType()))
                    {
                        CreateTable(cSelObject, swStreamWriter);
                    }

                    swStreamWriter.Flush();
                    swStreamWriter.Close();

                    // Only set once the file is closed, so any exception before that point makes
                    // Export return false.
                    xExport = true;

                    UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_CSV_ExportOk"), Path.GetFileName(sPath), "", "");
                }
            }
            catch (Exception ex)
            {
                UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_XML_ExportNotOk"), ex.Message, "", "");
            }

            return xExport;
        }
		
        /// <summary>
        /// Erstellt die Tabelle bzw. die Spalten und Zeilen in der CSV-Datei
        /// </summary>
        /// <param name="cObject">Zu exportierendes Object</param>
        /// <param name="swStreamWriter">Zugriff auf die CSV-Datei</param>
        private void CreateTable(CTreeBase cObject, StreamWriter swStreamWriter)
        {
            // The two blank lines separate tables; on import a blank row ends the value rows and
            // sends LoadTable back to searching for the next type line.
            swStreamWriter.WriteLine(string.Empty);
            swStreamWriter.WriteLine(string.Empty);
            // Field order is element type, then group type, which is the order LoadTable checks
            // against the DataObject and Group namespaces; a group without children throws here,
            // and the catch in Export reports it.
            swStreamWriter.WriteLine(Cglobal.DNP3Project.GetAllChildNodes(cObject.ID)[0].GetType().Name + ";" + cObject.GetType().Name); //erste Zeile: Objekt/Paramterstruktur-Name
            string sCaptionLine = string.Empty;
            string sNameLine = string.Empty;
            //Spaltenüberschriften erstellen
            foreach (CProperty cProp in Cglobal.DNP3Project.GetAllChildNodes(cObject.ID)[0].Properties)
            {
                // Labels, pictures and buttons hold no data, and AutoDeclare properties get no
                // column of their own because their state travels as a suffix on the Varname
                // value.
                if ((cProp.ComponentType != typeof(System.Windows.Forms.Label)) &&
                    (cProp.ComponentType != typeof(System.Windows.Forms.PictureBox)) &&
                    (cProp.ComponentType != typeof(System.Windows.Forms.Button)) &&
                    (!cProp.Value.AutoDeclare))
                {
                    sCaptionLine = sCaptionLine + (string.IsNullOrEmpty(sCaptionLine) ? string.Empty : ";") + cProp.Description.Text; // Zeichenkette für die Überschrift
                    sNameLine = sNameLine + (string.IsNullOrEmpty(sNameLine) ? string.Empty : ";") + cProp.Name; // Zeichenkette für die interne Beschreibung = Name der Property
                }
            }
            // Names come before captions; LoadTable uses the names line to map columns and skips
            // the captions line.
            swStreamWriter.WriteLine(sNameLine);
            swStreamWriter.WriteLine(sCaptionLine);
            //Werte auslesen
            string sValueLine = null;
            // The same filter as for the header keeps each value in the column of its property
            // name.
            foreach (CTreeBase tnObject in Cglobal.DNP3Project.GetAllChildNodes(cObject.ID))
            {
                sValueLine = null;
                foreach (CProperty cProp in tnObject.Properties)
                {
                    if ((cProp.ComponentType != typeof(System.Windows.Forms.Label)) &&
                        (cProp.ComponentType != typeof(System.Windows.Forms.PictureBox)) &&
                        (cProp.ComponentType != typeof(System.Windows.Forms.Button)) &&
                        (!cProp.Value.AutoDeclare))
                    {
                        // Starting from null means the first value gets no leading separator, even
                        // when it is empty; e.g. a Varname value "Var1" whose AutoDeclare partner
                        // holds "1" is written as "Var1[x]".
                        sValueLine = sValueLine + (sValueLine == null ? string.Empty : ";") + cProp.Value.Value + GetAutoDeclareValue(cProp, tnObject); // Zeichenkette für die Werten += Gegebenen Wert der Objekte ++ GetAutoDeclareValue (siehe gleichnamige Methode)
                    }
                }
                swStreamWriter.WriteLine(sValueLine);
            }
        }

        /// <summary>
        /// Wenn eine Property AutoDeclare ist, wird yes oder no eingefügt in der Spalte
        /// </summary>
        /// <param name="cProp">Welche Property untersucht wird</param>
        /// <param name="tnObject">Das angegebene Objekt/welche Parameterstruktur wird untersucht</param>
        /// <returns>Gibt einen leeren String, oder yes ([x]), oder no ([o])</returns>
        private string GetAutoDeclareValue(CProperty cProp, CTreeBase tnObject)
        {
            // Non-Varname properties, and Varname properties without a partner, get no suffix at
            // all.
            string sAutoDeclareValue = string.Empty;

            // Wenn der Watert in der Spalte VarName ist true dann
            if (cProp.Value.Varname)
            {
                // findet die AutoDeclare-Property, die auf diese Property verweist
                var cPropAutoDecRef = tnObject.Properties.Find(x => x.AutoDecRefObject == cProp.Name && x.Value.AutoDeclare);
                if (cPropAutoDecRef != null)
                {
                    // setzet yes or no je nach Wert, Wenn Yes dann sAutoDeclareValue = [x], wenn no dann sAutoDeclareValue = [o]
                    sAutoDeclareValue = (cPropAutoDecRef.Value.Value == "1") ? "[x]" : "[o]";
                }
            }
            return sAutoDeclareValue;
        }

        /// <summary>
        /// Lädt die CSV-Datei und gibt Fehler im Log aus
        /// </summary>
        /// <param name="sPath">Pfad der CSV-Datei</param>
        /// <param name="xOverwrite">Overwritrite</param>
        public bool Import(string sPath, bool xOverwrite)
        {
            try
            {
                StreamReader sReader = new StreamReader(sPath);

                // The version line is read and thrown away, so files of any version are parsed the
                // same way.
                sReader.ReadLine(); //Versionsnummer auslesen

                // LoadTable may stop before the end of the file; the lines after that point are
                // never read.
                LoadTable(sReader, xOverwrite);

                sReader.Close();
            }
            catch (Exception ex)
            {
                // Any exception, for example a missing file, is only reported here; Import returns
                // true anyway.
                UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_CSV_ImportNotOk"), ex.Message, "", "");
            }
            return true;
        }

        /// <summary>
        /// Lädt die Tabellen der CSV-Datei
        /// Synopsis: 1. Zeile: Objekttyp; Gruppentyp
        /// 2. Zeile: Namen der Properties
        /// 3. Zeile: Beschreibung (wird übersprungen)
        /// Folgende Zeilen: Werte, bis zu einer leeren Zeile
        /// </summary>
        /// <param name="srReader">Zugriff auf die CSV-Datei</param>
        /// <param name="xOverwrite">Overwritrite</param>
        private void LoadTable(StreamReader srReader, bool xOverwrite)
        {
            // Type names in a table's type line are resolved against these two namespaces by
            // simple name, so a name outside them is not found.
            List<Type> lDataModeltypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList() where t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject" select t).ToList();
            List<Type> lFunktionsTypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList() where t.Namespace == "DNP3Konfigurator.Data.DNP3.Group" select t).ToList();

            List<string> lPropertyList = new List<string>();
            List<string> lTypeList = new List<string>();

            // States: 0 searches for a type line, 1 reads property names, 2 skips captions, 3
            // reads value rows, and 99 stops the whole import.
            int iState = 0;
            string sCsvLine = null;
            while (!srReader.EndOfStream)
            {
                sCsvLine = srReader.ReadLine();

                switch (iState)
                {
                    case 0: // Uberschrift
                        // Blank lines and lines whose first two fields do not name a DataObject
                        // type and a Group type are skipped, which also skips anything between
                        // tables.
                        if (!string.IsNullOrEmpty(sCsvLine))
                        {
                            lTypeList = sCsvLine.Split(new char[] { ';' }).ToList();
                            if (lDataModeltypes.Exists(x => x.Name == lTypeList[0]))
                            {
                                if (lFunktionsTypes.Exists(x => x.Name == lTypeList[1]))
                                {
                                    iState++;
                                }
                            }
                        }
                        break;

                    // A blank line directly after the type line ends the whole import, not just
                    // this table.
                    case 1: // Struktre name & Parameter struktur name
                        if (!string.IsNullOrEmpty(sCsvLine))
                        {
                            lPropertyList = sCsvLine.Split(new char[] { ';' }).ToList();
                            Type tDataModelType = lDataModeltypes.Find(x => x.Name == lTypeList[0]);
                            Type tDataModelDataType = lFunktionsTypes.Find(x => x.Name == lTypeList[1]);
                            // This instance is only used to check the column names and is never
                            // added to the project.
                            CTreeBase cDMod = (CTreeBase) Activator.CreateInstance(tDataModelType);

                            if (xOverwrite)
                            {
                                // With overwrite, existing elements of this element type are
                                // deleted once per table, before its rows are added.
                                Cglobal.DNP3Project.DeleteElementsByType(tDataModelType);
                            }

                            //Properties werden geprüft
                            foreach (string sItem in lPropertyList)
                            {
                                // An unknown column only raises a warning; its values are later
                                // dropped because SetObjectValue finds no property of that name.
                                if (!cDMod.Properties.Exists(x => x.Name == sItem))
                                {
                                    UserInterface.uiStatusBox.SetNewStatusMsg(
                                        UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING,
                                        ClanguageModel.GetText("sMsg_CSV_ImportPropertyError"),
                                        sItem, lTypeList[0], "");
                                }
                            }
                            iState++;
                        }
                        else
                        {
                            iState = 99;
                        }
                        break;

                    case 2: // Beschreibung (Hilfstext)
                        if (!string.IsNullOrEmpty(sCsvLine))
                        {
                            // The captions line is skipped unread, so its contents do not matter
                            // as long as it is not blank.
                            iState++; //Hilfsbeschreibungszeile überspringen...
                        }
                        else
                        {
                            iState = 99;
                        }
                        break;

                    case 3: // Werte
                        // A line of nothing but semicolons counts as blank, e.g. ";;;" closes the
                        // table just like an empty line.
                        if (!string.IsNullOrEmpty(sCsvLine) && !string.IsNullOrEmpty(sCsvLine.Replace(";",string.Empty)))
                        {
                            Type tDataModelType = lDataModeltypes.Find(x => x.Name == lTypeList[0]);
                            Type tDataModelDataType = lFunktionsTypes.Find(x => x.Name == lTypeList[1]);
                            //Parameter Objekt wird hier geholt
                            CTreeBase cObj = (CTreeBase) Activator.CreateInstance(tDataModelType);
                            // The new object is added to its group before its values are set, so a
                            // row with the wrong column count still adds an object with its
                            // default values.
                            Cglobal.DNP3Project.AddObjectToGroup(tDataModelDataType, cObj);
                            List<string> lDataModelProperties = sCsvLine.Split(new char[] { ';' }).ToList();

                            //Überprüfung ob CSV DatenLinie auch richtig viel Spalten hat wie der CSV Überschrift linie
                            if (lDataModelProperties.Count == lPropertyList.Count)
                            {
                                for (int i = 0; i < lDataModelProperties.Count; i++)
                                {
                                    //Parameter Werte der Properties werden Objekt zugewiesen
                                    SetObjectValue(cObj, lPropertyList[i], lDataModelProperties[i]);
                                }
                            }
                            else
                            {
                                UserInterface.uiStatusBox.SetNewStatusMsg(
                                    UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING,
                                    ClanguageModel.GetText("sMsg_CSV_ImportColumnCntError"),
                                    lTypeList[1], "", "");
                            }
                        }
                        else
                        {
                            // After the last row the parser searches for the next table's type
                            // line again.
                            iState = 0;
                        }
                        break;

                    default:
                        break;
                }

                // Only states 1 and 2 can set 99, which happens when a table header is cut short
                // by a blank line.
                if (iState >= 99) // Wird keine Kondition erfüllt wird die Methode beendet
                {
                    return;
                }
            }
        }

		/// <summary>
        /// Überprüft die Werte ob ein Varname oder Autodecl Property besteht, und eventuell andere Fehlermeldungen im Log ausgibt
        /// </summary>
        /// <param name="cObj">Das Object/Function-Block/Parameterstruktur welche überprüfet wird</param>
        /// <param name="sPropName">Welche Properties/Spaltenname sich in dem Object befindet</param>
        /// <param name="sValue">Welche Werten In das entsprechende Property gespeichert werden sollen</param>
        private void SetObjectValue(CTreeBase cObj, string sPropName, string sValue)
        {
            bool xAutoDeclareValue;
 
            // A column name without a matching property leaves cProp null, and the value is then
            // ignored.
            CProperty cProp = cObj.Properties.Find(x => x.Name == sPropName);
            if (cProp != null)
            {
                // The suffix check ignores case; e.g. "Var1[X]" sets the partner to "1" and leaves
                // "Var1" as the value.
                if (sValue.ToLower().EndsWith("[x]") || sValue.ToLower().EndsWith("[o]")) //Autodeclare
                {
                    xAutoDeclareValue = sValue.ToLower().EndsWith("[x]");
                    sValue = sValue.Remove(sValue.Length - 3, 3);
                    // Unlike Export, this search does not require the partner's AutoDeclare flag,
                    // and the partner is set even when cProp is read-only.
                    var cPropAutoDecRef = cObj.Properties.Find(x => x.AutoDecRefObject == cProp.Name);
                    if (cPropAutoDecRef != null)
                    {
                        cPropAutoDecRef.Value.Value = xAutoDeclareValue ? "1" : "0";
                    }
                }
            }

            //Autodeclare hat keinen entsprechenden cProp
            if ((cProp != null) && (!cProp.Readonly))
            {
                // Commas are swapped for dots only when no bracket is left in the value; e.g.
                // "1,5" becomes "1.5".
                if (sValue.IndexOf("[") == -1) //Prüfung, ob Autodeclare
                {
                    sValue = sValue.Replace(",", "."); //evtl. falsch übernommene Trennzeichen austauschen (kommt vor, da in der CSV-Datei auch Kommatas verwendet werden)
                }

                // Varname values are stored without any format or range check.
                if (cProp.Value.Varname)
                {
                    cProp.Value.Value = sValue;
                    // The change event is raised after each stored value, both here and for a
                    // checked value.
                    cProp.Event_PropertyChanged(null, null);
                }
                else if (CheckValue(cProp, sValue))
                {
                    cProp.Value.Value = sValue;
                    cProp.Event_PropertyChanged(null, null);
                }
                else
                {
                    // A value that fails CheckValue is reported and the property keeps its
                    // previous value.
                    UserInterface.uiStatusBox.SetNewStatusMsg(
                        UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING,
                        ClanguageModel.GetText("sMsg_CSV_ImportValueError"),
                        sValue, cProp.Name, "");
                }
            }
        }

		
        /// <summary>
        /// Prüft den Wert eines cProp hinsichtlich Format und maximal möglicher Ausprägung.
        /// </summary>
        /// <param name="cProperty">Zu prüfende Property</param>
        /// <param name="sValue">Zu prüfender Wert</param>
        /// <returns>Ist der Wert gültig</returns>
        private bool CheckValue(CProperty cProperty, string sValue)
        {
            // An empty or null value passes for every type.
            bool xCheck = true;

            if (!string.IsNullOrEmpty(sValue))
            {
                // The type name is uppercased, so the case it is stored in does not matter.
                switch (cProperty.Value.Type.ToUpper())
                {
                    case "IP":
                        // Accepts four dot-separated decimal numbers from 0 to 255.
                        xCheck = Regex.IsMatch(sValue, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
                        break;

                    case "BYTE":
                        byte bValue = 0, bMin = 0, bMax = 0;
                        // With HashAccepted, a value starting with '#' passes without any parsing
                        // or range check.
                        if (sValue.Length >= 1 && sValue[0] == '#' && cProperty.Value.HashAccepted)
                        {
                            xCheck = true;
                            break;
                        }
                        try
                        {
                            // A value that does not parse or that overflows, e.g. "300" for a
                            // byte, throws, and the catch turns that into false; bounds that do
                            // not parse fail the same way.
                            bValue = Convert.ToByte(sValue);
                            bMin = Convert.ToByte(cProperty.Value.Min);
                            bMax = Convert.ToByte(cProperty.Value.Max);
                            xCheck = ((bValue >= bMin) && (bValue <= bMax));
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "UINT":
                    case "WORD":
                    case "DWORD":
                    case "UDINT":
                        uint uiValue = 0, uiMin = 0, uiMax = 0;
                        try
                        {
                            // Unsigned 32-bit parsing, so a negative value such as "-1" overflows
                            // and is rejected.
                            uiValue = Convert.ToUInt32(sValue);
                            uiMin = Convert.ToUInt32(cProperty.Value.Min);
                            uiMax = Convert.ToUInt32(cProperty.Value.Max);
                            xCheck = ((uiValue >= uiMin) && (uiValue <= uiMax));
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "INT":
                        short iValue = 0, iMin = 0, iMax = 0;
                        try
                        {
                            // Parsed as a 16-bit value, so e.g. "40000" overflows and fails even
                            // when Max is larger.
                            iValue = Convert.ToInt16(sValue);
                            iMin = Convert.ToInt16(cProperty.Value.Min);
                            iMax = Convert.ToInt16(cProperty.Value.Max);
                            xCheck = ((iValue >= iMin) && (iValue <= iMax));
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "DINT":
                        int diValue = 0, diMin = 0, diMax = 0;
                        try
                        {
                            diValue = Convert.ToInt32(sValue);
                            diMin = Convert.ToInt32(cProperty.Value.Min);
                            diMax = Convert.ToInt32(cProperty.Value.Max);
                            xCheck = ((diValue >= diMin) && (diValue <= diMax));
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "REAL":
                        float fValue = 0, fMin = 0, fMax = 0;
                        try
                        {
                            // Comma becomes dot and the English culture is used for value and
                            // bounds, so "2,5" checks as 2.5 against the range, both ends
                            // included.
                            fValue = Convert.ToSingle(sValue.Replace(",", "."), new CultureInfo("en"));
                            fMin = Convert.ToSingle(cProperty.Value.Min.Replace(",", "."), new CultureInfo("en"));
                            fMax = Convert.ToSingle(cProperty.Value.Max.Replace(",", "."), new CultureInfo("en"));
                            xCheck = ((fValue >= fMin) && (fValue <= fMax));
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "STRING":
                        int iLen = 0;
                        try
                        {
                            // For STRING, Max is the longest allowed length, e.g. "abc" against
                            // Max "2" fails.
                            iLen = Convert.ToInt32(cProperty.Value.Max);
                            xCheck = (sValue.Length <= iLen);
                        }
                        catch
                        {
                            xCheck = false;
                        }
                        break;

                    case "TIME":
                        // The bounds are converted before the syntax check, so an unusable Min or
                        // Max affects every TIME value.
                        TimeSpan tMin = Cglobal.ElreViaTime_To_TimeSpan(cProperty.Value.Min);
                        TimeSpan tMax = Cglobal.ElreViaTime_To_TimeSpan(cProperty.Value.Max);

                        int iState = 0;
                        char ch;
                        xCheck = true;

                        // The shortest value accepted is four characters, e.g. "t#5s"; only the
                        // "t#" prefix ignores case, while unit letters must be lowercase.
                        if (sValue.Length <= 3)
                            xCheck = false;
                        else
                        {
                            if (sValue.Substring(0, 2).ToLower() != "t#") xCheck = false;
                            else
                            {
                                // Digits and unit letters alternate, and a unit letter is only
                                // allowed right after a digit; e.g. "t#1h30m" passes, while "t#h1"
                                // fails at the 'h'.
                                for (int i = 2; i < sValue.Length; ++i)
                                {
                                    ch = sValue[i];
                                    if (iState == 1 && (ch == 'd' || ch == 'h' || ch == 'm' || ch == 's'))
                                    {
                                        // An "ms" pair is read as a single unit, so "t#500ms"
                                        // passes; a trailing number without a unit, such as
                                        // "t#15", also passes this loop.
                                        if (i <= (sValue.Length - 2) && ch == 'm' && sValue[i + 1] == 's')
                                            ++i;
                                        iState = 0;
                                    }
                                    else if (ch >= '0' && ch <= '9')
                                    {
                                        iState = 1;
                                    }
                                    else
                                    {
                                        xCheck = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (xCheck == false) break;

                        TimeSpan tValue = Cglobal.ElreViaTime_To_TimeSpan(sValue);
                        int iMinComp = tValue.CompareTo(tMin);
                        int iMaxComp = tValue.CompareTo(tMax);
                        // TimeSpan.CompareTo returns -1, 0 or 1, so both range limits are
                        // inclusive.
                        xCheck = (iMinComp == 1 || iMinComp == 0) && (iMaxComp == -1 || iMaxComp == 0);
                        break;

                    default:
                        // Types not named above are accepted without any check.
                        xCheck = true;
                        break;
                }
            }
            return xCheck;
        }
    }
}
