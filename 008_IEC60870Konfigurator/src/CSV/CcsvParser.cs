/*
 * Exports the child points of a selected server or client connection tree node to a
 * semicolon-separated text file, and imports such a file back as new child nodes. SaveProject
 * writes a version line naming the node's class and culture, then a header line, then one row per
 * child, reading each field through GetCSVPropertyValueByName and formatting numbers with
 * SetValueByCulture. LoadProject reads the version line to choose the column layout, builds one
 * point node per row and fills its properties through the SetObjectValue, SetAddress and SetPara
 * helpers, which look properties up by their XML name. Several columns stand for a group of
 * alternative property names: export concatenates the group, and import writes the one value into
 * every member the node has. When the user chooses to replace, new rows are appended first and the
 * old nodes are removed only at the end, and RestoreNodes undoes a failed import.
 */
using IEC60870_Konfigurator.CSV;
using IEC60870_Konfigurator.IEC60870;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.CSV
{
    /// <summary>
    /// Implements ICSVObject for the configurator tree. It holds no state beyond the version
    /// constant, so each call works only on the nodes and path passed to it.
    /// </summary>
    class CcsvParser : ICSVObject
    {
        /// <summary>
        /// Written as the second field of the first line of every export.
        /// </summary>
        const string C_VERSION = "V1.0.3";

        #region Interface Implementation

        /// <summary>
        /// Writes the children of tnSelectedNode to sPath, with CheckNode deciding whether the node
        /// may be exported. Every outcome, including an exception, ends in a status message rather
        /// than a thrown error.
        /// </summary>
        public void SaveProject(string sPath, TreeNode tnSelectedNode)
        {
            try
            {
                // Only server and client connection nodes pass. For any other node no file is
                // opened, and the error message in the else branch is shown.
                if (this.CheckNode(tnSelectedNode))
                {
                    // append is false, so an existing file at sPath is overwritten, and the text
                    // is written as UTF-8.
                    StreamWriter sr = new StreamWriter(sPath, false, Encoding.UTF8);
                    sr.Flush();

                    string sCulture = System.Globalization.CultureInfo.CurrentCulture.Name;
                    // The first line has four fields, for example Version;V1.0.3;CServer104;de-DE.
                    // LoadProject takes the third field to pick the import branch and the optional
                    // fourth as the culture name.
                    sr.WriteLine("Version;" + CcsvParser.C_VERSION + ";" + tnSelectedNode.GetType().Name + ";" + sCulture);
                    // A 103 client connection uses its own 33-column layout. Every other accepted
                    // node, whether a server or a 101/104 connection, shares the 25-column layout
                    // of the else branch.
                    if (tnSelectedNode.GetType() == typeof(CClientConnection103))
                    {
                        // This column order must match the sSplit indexes 0 to 32 in the
                        // CClientConnection103 branch of LoadProject.
                        sr.WriteLine("Type;FuncType;InfoNumber;DPI;ObjectTime_CP32;SIN;RET;FAN;SCL;Execute;CtlState;DCO;RII;MEACount;MEA1;MEA2;MEA3;MEA4;MEA5;MEA6;MEA7;MEA8;MEA9;MEA10;MEA11;MEA12;MEA13;MEA14;MEA15;MEA16;MEA17;MEA18;Comment");
                        foreach (ITreeNode cNode in tnSelectedNode.Nodes)
                        {
                            //Child-Objekte
                            sr.Write(this.GetObjectID(cNode) + ";");
                            // Each field goes through SetValueByCulture, so a numeric value with a
                            // decimal separator is rewritten in CGlobal.gCurrentCulture before it
                            // is written.
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Functiontype")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("InfoNumber")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("DPI")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("ObjectTime_CP32")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("SIN")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("RET")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("FAN")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("SCL")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Execute")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("CtlState")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("DCO")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("RII")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEACount")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA1")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA2")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA3")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA4")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA5")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA6")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA7")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA8")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA9")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA10")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA11")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA12")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA13")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA14")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA15")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA16")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA17")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("MEA18")) + ";");

                            // Semicolons in the comment are turned into commas so the comment
                            // cannot add columns. The row ends with a semicolon before the
                            // newline, so splitting it on import yields one trailing empty
                            // element, 34 in all for this layout.
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Comment").Replace(";", ",")) + ";\n");
                        }
                    }
                    else
                    {
                        // Index map used by LoadProject: 0 is the ID, 1 to 3 the addresses, 4
                        // RepeatTime, 5 Hysterese, 6 and 7 the values, 8 to 12 the quality bits,
                        // 13 Offset, 14 Divisor, 15 to 21 the link and client fields, 22 the time
                        // select, 23 the time stamp and 24 the Comment. A row splits into 26
                        // elements, counting the trailing empty one.
                        sr.WriteLine("Type;Adr1;Adr2;Adr3;RepeatTime;Hysterese;Val1;Val2;OV;BL;SB;NT;IV;Offset;Divisor;Verbindungsausfall;NewIECMessage;HrkAdrClient;TimeStampVar;ExecuteClient;ElapsedTimeClient;CounterQualityClient;ExternTimeSelectC;ExternTimeStamp;Comment");
                        foreach (ITreeNode cNode in tnSelectedNode.Nodes)
                        {
                            //Child-Objekte
                            sr.Write(this.GetObjectID(cNode) + ";");
                            // The address is exported as three separate parts. On import,
                            // SetAddress also accepts a single '#'-prefixed combined value in the
                            // first column.
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("InfoObjAdr1")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("InfoObjAdr2")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("InfoObjAdr3")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("RepeatTime")) + ";");
                            // Hysterese and HystereseReal share one column, and GetHysteresisValue
                            // concatenates their values with commas turned into dots.
                            sr.Write(this.SetValueByCulture(this.GetHysteresisValue(cNode)) + ";");
                            // Val1 and Val2 hold the concatenation of the alternative object value
                            // properties collected by GetObjectValue and GetObjectValue2.
                            sr.Write(this.SetValueByCulture(this.GetObjectValue(cNode)) + ";");
                            sr.Write(this.SetValueByCulture(this.GetObjectValue2(cNode)) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("OV")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("BL")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("SB")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("NT")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("IV")) + ";");
                            // Offset and Divisor come from GetPara1 and GetPara2, which join the
                            // Normierung, Skalierung and Real variants.
                            sr.Write(this.SetValueByCulture(this.GetPara1(cNode)) + ";");
                            sr.Write(this.SetValueByCulture(this.GetPara2(cNode)) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("LinkFailure")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("NewValue")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("HrkAdrClient")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Timestamp")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Execute")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("ElapsedTime")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Quality")) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("ObjectTime_Select")) + ";");
                            // The time stamp column joins ObjectTime_Var_CP56 and ObjectTime_CP56.
                            // Import writes it back to ObjectTime_Var_CP56 for servers and to
                            // ObjectTime_CP56 for client connections.
                            sr.Write(this.SetValueByCulture(this.GetTimeStampValue(cNode)) + ";");
                            sr.Write(this.SetValueByCulture(cNode.GetCSVPropertyValueByName("Comment").Replace(";", ",")) + ";\n");
                        }
                    }
                    // The writer is closed before the success message, so the file is complete
                    // when the status is shown.
                    sr.Close();
                    string sNewPath = sPath.Substring(sPath.LastIndexOf("\\") + 1, sPath.Length - sPath.LastIndexOf("\\") - 1);
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ExportOk"), sNewPath, "");

                }
                else
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSVExportError"), "", "");
                }
            }
            catch (Exception eException) { CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ExportNotOk"), eException.Message, ""); }
        }

        /// <summary>
        /// Imports rows from sPath as new children of tnMainNode, after asking the user whether to
        /// add to or replace the existing children. The column layout follows the node type and the
        /// class named in the file's first line.
        /// </summary>
        public void LoadProject(string sPath, TreeNode tnMainNode, CConfiguration cConfiguration)
        {
            // -1 means nothing is to be replaced, which makes RestoreNodes do nothing. A replace
            // sets it to the child count before import, and both the error paths and the catch
            // pass it to RestoreNodes so that only the appended rows are removed.
            int iOldCount = -1;
            try
            {
                string[] sSplit;
                string sObjectClass = "";
                // Only the five server and client connection types can receive points, and
                // anything else is rejected before the dialog is shown.
                if (tnMainNode.GetType() != typeof(CServer104) && tnMainNode.GetType() != typeof(CServer101) && tnMainNode.GetType() != typeof(CClientConnection104) && tnMainNode.GetType() != typeof(CClientConnection103) && tnMainNode.GetType() != typeof(CClientConnection101))
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSVImportError"), "", "");
                    return;
                }

                // Only Cancel ends the import here. Any result other than Yes, No or Cancel falls
                // through and behaves like adding.
                FormMessageBox fdlg = new FormMessageBox();
                DialogResult result = fdlg.ShowDialog();

                if (result == DialogResult.Yes)
                {
                    //hinzufügen
                }
                else if (result == DialogResult.No)
                {
                    // "No" means replace. The existing points are removed only after the whole
                    // file has been imported, so a failed import leaves them in place.
                    iOldCount = tnMainNode.Nodes.Count;
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }

                //Weitere Schritte
                StreamReader sr = new StreamReader(sPath);
                // sSplit[2] is the class name written by SaveProject, for example
                // CClientConnection104. A first line with fewer than three fields throws and ends
                // in the catch.
                sSplit = sr.ReadLine().Split(';');
                sObjectClass = sSplit[2];
                // The culture field is optional, so a first line with only three fields is still
                // accepted.
                if (sSplit.Length >= 4)
                {
                    string sCulture = sSplit[3];
                }
                // The header line is skipped unread, so columns are matched by position only and
                // never by their names.
                sr.ReadLine(); //Kopfzeile überspringen
                while (!sr.EndOfStream)
                {
                    // Fields are taken by position. An index beyond the row length throws
                    // IndexOutOfRangeException, which the catch reports after undoing a replace.
                    sSplit = sr.ReadLine().Split(';');
                    // The receiving node's type picks the branch. The 101/104 branch and the
                    // server branch also require a matching class in the file, while the 103
                    // branch reads every row in its own layout without looking at the class.
                    if ((tnMainNode.GetType() == typeof(CClientConnection101)) || (tnMainNode.GetType() == typeof(CClientConnection104)))
                    {
                        // A 101 or 104 client connection accepts a file exported from either
                        // client connection type, because both use the same column layout. Server
                        // or 103 files are rejected. Rows already added stay in the tree unless the
                        // points are being replaced, and the reader is not closed on this return.
                        if ((sObjectClass == typeof(CClientConnection101).Name) || (sObjectClass == typeof(CClientConnection104).Name))
                        {
                            // Column 0 is the ID written by GetObjectID, and it is handed to the
                            // constructor.
                            CObjectClient tnNew = new CObjectClient("", tnMainNode, cConfiguration, sSplit[0]);
                            // Columns 1 to 3 are the address parts; see SetAddress for the '#'
                            // form.
                            this.SetAddress(tnNew, sSplit[1], sSplit[2], sSplit[3]);
                            this.SetObjectValue(tnNew, "RepeatTime", sSplit[4]);

                            // The same column fills both hysteresis properties, the Real one with
                            // commas turned into dots. SetObjectValue skips any property the node
                            // lacks.
                            this.SetObjectValue(tnNew, "Hysterese", sSplit[5]);
                            this.SetObjectValue(tnNew, "HystereseReal", sSplit[5].Replace(",", "."));

                            // One column is written into every alternative value property. For
                            // example, a value of 1 goes to SPI, DPI1, VTI and the rest, and only
                            // those present on the new node are set.
                            this.SetObjectValue(tnNew, sSplit[6]); //Objektwert SPI..u.s.w.
                            this.SetObjectValue2(tnNew, sSplit[7]); //Objektwert für DPI2.. u.s.w
                            this.SetObjectValue(tnNew, "OV", sSplit[8]);
                            this.SetObjectValue(tnNew, "BL", sSplit[9]);
                            this.SetObjectValue(tnNew, "SB", sSplit[10]);
                            this.SetObjectValue(tnNew, "NT", sSplit[11]);
                            this.SetObjectValue(tnNew, "IV", sSplit[12]);
                            // Rows are checked by length before the optional columns are read, so
                            // shorter rows still import their first 13 fields. A full export row
                            // has 26 elements and passes every check.
                            if (sSplit.Length >= 15)
                            {
                                this.SetPara1(tnNew, sSplit[13]); //Objektwert für NormierungOffset, SkalierungOffset, RealOffset
                                this.SetPara2(tnNew, sSplit[14]); //Objektwert für NorDiv.., SkalierungDiv... RealDiv..
                            }

                            // Columns 15 to 21 are read only from rows with at least 23 elements.
                            if (sSplit.Length >= 23)
                            {
                                this.SetObjectValue(tnNew, "LinkFailure", sSplit[15]);
                                this.SetObjectValue(tnNew, "NewValue", sSplit[16]);
                                this.SetObjectValue(tnNew, "HrkAdrClient", sSplit[17]);
                                this.SetObjectValue(tnNew, "Timestamp", sSplit[18]);
                                this.SetObjectValue(tnNew, "Execute", sSplit[19]);
                                this.SetObjectValue(tnNew, "ElapsedTime", sSplit[20]);
                                this.SetObjectValue(tnNew, "Quality", sSplit[21]);
                            }

                            // Columns 22 and 23 need at least 24 elements, and column 23 goes to
                            // ObjectTime_CP56.
                            if (sSplit.Length >= 24)
                            {
                                this.SetObjectValue(tnNew, string.Empty, sSplit[22]); //Select
                                this.SetObjectValue(tnNew, "ObjectTime_CP56", sSplit[23]);
                            }

                            // Index 24 is the comment, the last real column of this layout.
                            if (sSplit.Length >= 25)
                            {
                                this.SetObjectValue(tnNew, "Comment", sSplit[24]);
                            }

                            // SetTreeNodeText runs once all properties are set. The node is then
                            // appended after any existing children, which keeps the removal by
                            // count at the end valid.
                            tnNew.SetTreeNodeText();
                            tnMainNode.Nodes.Add(tnNew);
                        }
                        else
                        {
                            // A file of the wrong class removes the rows appended so far when
                            // replacing. When adding, rows already imported stay in the tree.
                            this.RestoreNodes(tnMainNode, iOldCount);
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportClassError"), sObjectClass, "");
                            return;
                        }
                    }
                    else if (tnMainNode.GetType() == typeof(CClientConnection103))
                    {
                        // 103 rows have no length checks. Indexes 0 to 32 are read directly,
                        // matching the 33 columns SaveProject writes for this node type.
                        CObjectClient103 tnNew103 = new CObjectClient103("", tnMainNode, cConfiguration, sSplit[0]);
                        this.SetObjectValue(tnNew103, "Functiontype", sSplit[1]);
                        this.SetObjectValue(tnNew103, "InfoNumber", sSplit[2]);
                        this.SetObjectValue(tnNew103, "DPI", sSplit[3]);
                        this.SetObjectValue(tnNew103, "ObjectTime_CP32", sSplit[4]);
                        this.SetObjectValue(tnNew103, "SIN", sSplit[5]);
                        this.SetObjectValue(tnNew103, "RET", sSplit[6]);
                        this.SetObjectValue(tnNew103, "FAN", sSplit[7]);
                        this.SetObjectValue(tnNew103, "SCL", sSplit[8]);
                        this.SetObjectValue(tnNew103, "Execute", sSplit[9]);
                        this.SetObjectValue(tnNew103, "CtlState", sSplit[10]);
                        this.SetObjectValue(tnNew103, "DCO", sSplit[11]);
                        this.SetObjectValue(tnNew103, "RII", sSplit[12]);
                        this.SetObjectValue(tnNew103, "MEACount", sSplit[13]);
                        // MEACount is set and its change handler is run once more before the MEA1
                        // to MEA18 values are assigned, so those values are written after the
                        // count has been applied.
                        CProperty cPropCount = tnNew103.Properties.Find(x => x.gtyXMLSave.sName == "MEACount");
                        if (cPropCount != null)
                            cPropCount.Event_PropertyChanged(null, null);
                        this.SetObjectValue(tnNew103, "MEA1", sSplit[14]);
                        this.SetObjectValue(tnNew103, "MEA2", sSplit[15]);
                        this.SetObjectValue(tnNew103, "MEA3", sSplit[16]);
                        this.SetObjectValue(tnNew103, "MEA4", sSplit[17]);
                        this.SetObjectValue(tnNew103, "MEA5", sSplit[18]);
                        this.SetObjectValue(tnNew103, "MEA6", sSplit[19]);
                        this.SetObjectValue(tnNew103, "MEA7", sSplit[20]);
                        this.SetObjectValue(tnNew103, "MEA8", sSplit[21]);
                        this.SetObjectValue(tnNew103, "MEA9", sSplit[22]);
                        this.SetObjectValue(tnNew103, "MEA10", sSplit[23]);
                        this.SetObjectValue(tnNew103, "MEA11", sSplit[24]);
                        this.SetObjectValue(tnNew103, "MEA12", sSplit[25]);
                        this.SetObjectValue(tnNew103, "MEA13", sSplit[26]);
                        this.SetObjectValue(tnNew103, "MEA14", sSplit[27]);
                        this.SetObjectValue(tnNew103, "MEA15", sSplit[28]);
                        this.SetObjectValue(tnNew103, "MEA16", sSplit[29]);
                        this.SetObjectValue(tnNew103, "MEA17", sSplit[30]);
                        this.SetObjectValue(tnNew103, "MEA18", sSplit[31]);
                        // Index 32 is the comment, the last column of the 103 layout.
                        this.SetObjectValue(tnNew103, "Comment", sSplit[32]);
                        tnNew103.SetTreeNodeText();
                        tnMainNode.Nodes.Add(tnNew103);
                    }
                    else if (sObjectClass == typeof(CServer104).Name || sObjectClass == typeof(CServer101).Name) //Server
                    {
                        CObjectServer tnChildNew = new CObjectServer("", tnMainNode, cConfiguration, sSplit[0]);
                        this.SetAddress(tnChildNew, sSplit[1], sSplit[2], sSplit[3]);
                        this.SetObjectValue(tnChildNew, "RepeatTime", sSplit[4]);

                        this.SetObjectValue(tnChildNew, "Hysterese", sSplit[5]);
                        this.SetObjectValue(tnChildNew, "HystereseReal", sSplit[5].Replace(",", "."));

                        this.SetObjectValue(tnChildNew, sSplit[6]);
                        this.SetObjectValue2(tnChildNew, sSplit[7]);
                        this.SetObjectValue(tnChildNew, "OV", sSplit[8]);
                        this.SetObjectValue(tnChildNew, "BL", sSplit[9]);
                        this.SetObjectValue(tnChildNew, "SB", sSplit[10]);
                        this.SetObjectValue(tnChildNew, "NT", sSplit[11]);
                        this.SetObjectValue(tnChildNew, "IV", sSplit[12]);
                        if (sSplit.Length >= 15)
                        {
                            // Unlike the client branch, commas in the offset and divisor are
                            // turned into dots here, before SetPara1 and SetPara2 normalise them
                            // again.
                            this.SetPara1(tnChildNew, sSplit[13].Replace(",", "."));
                            this.SetPara2(tnChildNew, sSplit[14].Replace(",", "."));
                        }

                        // Servers read columns 15 to 18 from rows of at least 20 elements, and
                        // columns 19 to 21 are left unread for servers.
                        if (sSplit.Length >= 20)
                        {
                            this.SetObjectValue(tnChildNew, "LinkFailure", sSplit[15]);
                            this.SetObjectValue(tnChildNew, "NewValue", sSplit[16]);
                            this.SetObjectValue(tnChildNew, "HrkAdrClient", sSplit[17]);
                            this.SetObjectValue(tnChildNew, "Timestamp", sSplit[18]);
                        }

                        if (sSplit.Length >= 24)
                        {
                            // Column 22 sets ObjectTime_Select and column 23 sets
                            // ObjectTime_Var_CP56.
                            this.SetObjectValue(tnChildNew, "ObjectTime_Select", sSplit[22]); //Select
                            this.SetObjectValue(tnChildNew, "ObjectTime_Var_CP56", sSplit[23]);
                        }

                        if (sSplit.Length >= 25)
                        {
                            this.SetObjectValue(tnChildNew, "Comment", sSplit[24]);
                        }

                        tnChildNew.SetTreeNodeText();
                        tnMainNode.Nodes.Add(tnChildNew);
                    }

                    else
                    {
                        // Any other class in the file, for example a 103 export loaded into a
                        // server, stops the import and shows the class in the message.
                        this.RestoreNodes(tnMainNode, iOldCount);
                        CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportClassError"), sObjectClass, "");
                        return;
                    }
                }
                // The reader is closed, and then in replace mode the first iOldCount children,
                // which are the old ones, are removed.
                sr.Close();
                // For example, 5 old children plus 3 imported rows give 8 nodes, and removing
                // index 0 five times leaves the 3 imported ones.
                for (int i = 0; i < iOldCount; i++)
                    tnMainNode.Nodes.RemoveAt(0);
                // Reset so that an exception from here on does not make the catch cut the tree
                // back by a stale count. With 2 old and 5 new rows, a count of 2 would remove
                // three of the five imported nodes.
                iOldCount = -1;
                string sNewPath = sPath.Substring(sPath.LastIndexOf("\\") + 1, sPath.Length - sPath.LastIndexOf("\\") - 1);
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportOk"), sNewPath, "");
            }
            catch (Exception eException) { this.RestoreNodes(tnMainNode, iOldCount); CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportNotOk"), eException.Message, ""); }
        }
        #endregion
        #region CSV - Methods

        /// <summary>
        /// Überprüft die Zulässigkeit des selektierten Knotens
        /// </summary>
        /// <param name="tnSelectedNode">Der selektierte Knoten</param>
        /// <returns>true, falls der selektierte Knoten in CSV geschrieben werden darf</returns>
        bool CheckNode(TreeNode tnSelectedNode)
        {
            // A null selection cannot be exported.
            if (tnSelectedNode == null) { return false; }

            // Server nodes carry exportable points directly.
            if (tnSelectedNode.GetType() == typeof(CServer104)) { return true; }
            if (tnSelectedNode.GetType() == typeof(CServer101)) { return true; }

            // Client root nodes are refused, and so are the point objects further down.
            if (tnSelectedNode.GetType() == typeof(CClient104)) { return false; }
            if (tnSelectedNode.GetType() == typeof(CClient101)) { return false; }

            // The 101 and 104 client connections share the 25-column layout in SaveProject.
            if (tnSelectedNode.GetType() == typeof(CClientConnection104)) { return true; }
            if (tnSelectedNode.GetType() == typeof(CClientConnection101)) { return true; }

            if (tnSelectedNode.GetType() == typeof(CObjectServer)) { return false; }
            if (tnSelectedNode.GetType() == typeof(CObjectClient)) { return false; }

            // The 103 client root is refused, while its connection is accepted and exported in the
            // 103 layout.
            if (tnSelectedNode.GetType() == typeof(CClient103)) { return false; }
            if (tnSelectedNode.GetType() == typeof(CClientConnection103)) { return true; }

            // Any other node type, including the 103 point objects, is refused.
            return false;
        }

        /// <summary>
        /// Bestimmt rekursiv das selektierte Konfig-Objekt
        /// </summary>
        /// <param name="tcNodes">Aktuelle Nodes</param>
        /// <returns>Das selektierte CServer- oder CClientConnection-Objekt</returns>
        TreeNode GetConfig(TreeNodeCollection tcNodes)
        {
            // Walks the nodes in order and returns the first selected server or client connection.
            // Client roots are searched recursively, and their result is returned only when found;
            // otherwise the scan moves on to the next sibling.
            foreach (TreeNode tn in tcNodes)
            {
                if (tn.GetType() == typeof(CServer104))
                {
                    if (tn.IsSelected)
                        return tn;
                }
                else if (tn.GetType() == typeof(CServer101))
                {
                    if (tn.IsSelected)
                        return tn;
                }
                else if (tn.GetType() == typeof(CClient104))
                {
                    TreeNode tnCCB = this.GetConfig(tn.Nodes);
                    if (tnCCB != null)
                        return tnCCB;
                }
                else if (tn.GetType() == typeof(CClient101))
                {
                    TreeNode tnCCB = this.GetConfig(tn.Nodes);
                    if (tnCCB != null)
                        return tnCCB;
                }
                else if (tn.GetType() == typeof(CClientConnection104))
                {
                    if (tn.IsSelected)
                        return tn;
                }
                else if (tn.GetType() == typeof(CClientConnection101))
                {
                    if (tn.IsSelected)
                        return tn;
                }
                else if (tn.GetType() == typeof(CObjectServer))
                {
                    // A point object ends the search of this collection with null, leaving any
                    // later siblings unvisited.
                    return null;
                }
                else if (tn.GetType() == typeof(CObjectClient))
                {
                    return null;
                }

                else
                {
                    // Any other node type, such as a 103 node, returns whatever the search of its
                    // children gives, even null, so siblings after it are not examined.
                    return this.GetConfig(tn.Nodes);
                }
            }
            // An empty collection, or one without a selected match, yields null.
            return null;
        }

        /// <summary>
        /// Gibt für das aktuelle Objekt-Node dessen ID-Wert zurück
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <returns>ID-Wert</returns>
        string GetObjectID(ITreeNode iNode)
        {

            // Only the three point types carry an ID. The value becomes column 0 of every row and
            // is passed back to the point constructor on import.
            if (iNode.GetType() == typeof(CObjectServer))
            {
                CObjectServer oObject = (CObjectServer)iNode;
                return (oObject.GetNodeID());
            }

            else if (iNode.GetType() == typeof(CObjectClient))
            {
                CObjectClient oObject = (CObjectClient)iNode;
                return (oObject.GetNodeID());
            }
            else if (iNode.GetType() == typeof(CObjectClient103))
            {
                CObjectClient103 oObject = (CObjectClient103)iNode;
                return (oObject.GetNodeID());
            }

            // Any other node type yields an empty ID.
            return "";
        }

        /// <summary>
        /// Gibt für das aktuelle Objekt-Node dessen ObjektWert-Wert zurück
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <returns>ObjektWert-Wert</returns>
        string GetObjectValue(ITreeNode iNode)
        {
            // Builds the Val1 column by concatenating the CSV values of all alternative value
            // properties. SetObjectValue(iNode, sValue) spreads the column back over the same
            // names.
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("SPI");
            sRet += iNode.GetCSVPropertyValueByName("DPI1");
            sRet += iNode.GetCSVPropertyValueByName("VTI");
            sRet += iNode.GetCSVPropertyValueByName("NVA_INT");
            sRet += iNode.GetCSVPropertyValueByName("SVA");
            // The float value has its commas turned into dots before SaveProject passes the column
            // through SetValueByCulture.
            sRet += iNode.GetCSVPropertyValueByName("IEE754").Replace(",", ".");
            sRet += iNode.GetCSVPropertyValueByName("SCS");
            sRet += iNode.GetCSVPropertyValueByName("DCS0");
            sRet += iNode.GetCSVPropertyValueByName("RCdec");
            sRet += iNode.GetCSVPropertyValueByName("BSI");
            sRet += iNode.GetCSVPropertyValueByName("BCR");
            return sRet;
        }

        /// <summary>
        /// Gibt für das aktuelle Objekt-Node dessen Hysterese-Wert zurück
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <returns>Hysterese-Wert</returns>
        string GetHysteresisValue(ITreeNode iNode)
        {
            // Joins Hysterese and HystereseReal with commas turned into dots, and import writes
            // the column into both names.
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("Hysterese").Replace(",", ".");
            sRet += iNode.GetCSVPropertyValueByName("HystereseReal").Replace(",", ".");
            return sRet;
        }

        /// <summary>
        /// Gibt für das aktuelle Objekt-Node dessen Zeitstempel-Wert zurück
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <returns>Zeitstempel-Wert</returns>
        string GetTimeStampValue(ITreeNode iNode)
        {
            // Joins both time stamp properties into column 23.
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("ObjectTime_Var_CP56");
            sRet += iNode.GetCSVPropertyValueByName("ObjectTime_CP56");
            return sRet;
        }

        /// <summary>
        /// Gibt für das aktuelle CObject-Node dessen ObjektWert-2-Wert zurück
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <returns>ObjektWert-2-Wert</returns>
        string GetObjectValue2(ITreeNode iNode)
        {
            // Builds Val2 from DPI2, DCS1 and RCinc, and SetObjectValue2 writes the column back
            // into all three.
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("DPI2");
            sRet += iNode.GetCSVPropertyValueByName("DCS1");
            sRet += iNode.GetCSVPropertyValueByName("RCinc");
            return sRet;
        }

        /// <summary>
        /// Builds the Offset column from the three offset variants, the Real one with commas turned
        /// into dots. SetPara1 is its import counterpart.
        /// </summary>
        string GetPara1(ITreeNode iNode)
        {
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("NormierungOffset");
            sRet += iNode.GetCSVPropertyValueByName("SkalierungOffset");
            sRet += iNode.GetCSVPropertyValueByName("RealOffset").Replace(",", ".");
            return sRet;
        }

        /// <summary>
        /// Builds the Divisor column the same way, and SetPara2 writes it back to all three divisor
        /// names.
        /// </summary>
        string GetPara2(ITreeNode iNode)
        {
            string sRet = "";
            sRet += iNode.GetCSVPropertyValueByName("NormierungDivisor");
            sRet += iNode.GetCSVPropertyValueByName("SkalierungDivisor");
            sRet += iNode.GetCSVPropertyValueByName("RealFaktor").Replace(",", ".");
            return sRet;
        }

        /// <summary>
        /// Setzt die Adressen-Werte aus der CSV-Datei
        /// </summary>
        /// <param name="oIObject">GUI-Element mit interface ITreeNode</param>
        /// <param name="sAdr1">Adresse 1, mit '#' als Gesamtadresse</param>
        /// <param name="sAdr2">Adresse 2</param>
        /// <param name="sAdr3">Adresse 3</param>
        void SetAddress(object oIObject, string sAdr1, string sAdr2, string sAdr3)
        {
            // Sets InfoObjAdr1 to InfoObjAdr3 either from three separate columns or, when the
            // first column starts with '#', from one combined number split into bytes.
            bool AdrHex = false;
            UInt32 Adr1 = 0;
            UInt32 Adr2 = 0;
            UInt32 Adr3 = 0;
            // An empty first column leaves all three address properties unset, whatever the other
            // two columns hold.
            if (sAdr1.Length > 0)
            {
                if (sAdr1[0] == '#')
                {
                    sAdr1 = sAdr1.Remove(0, 1);
                    try
                    {
                        // A combined value that Convert.ToUInt32 cannot parse, including one
                        // beyond the UInt32 range, falls back to 0xFFFFFF, which splits into 255
                        // for each part.
                        Adr1 = System.Convert.ToUInt32(sAdr1);
                    }
                    catch (Exception) { Adr1 = 0xFFFFFF; }
                    // Bits 8 to 15 become part 2 and bits 16 to 23 part 3, and bits above 23 are
                    // dropped. For example, #66051 is 0x010203, giving part 1 = 3, part 2 = 2 and
                    // part 3 = 1.
                    Adr2 = (Adr1 & 0xFF00) >> 8;
                    Adr3 = (Adr1 & 0xFF0000) >> 16;
                    AdrHex = true;
                }
                if (AdrHex == true)
                {
                    // Part 1 keeps only the low byte of the combined number.
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr1", (Adr1 & 0xFF).ToString());
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr2", Adr2.ToString());
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr3", Adr3.ToString());
                }
                else
                {
                    // Without '#', the three strings are stored unconverted.
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr1", sAdr1);
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr2", sAdr2);
                    this.SetObjectValue((ITreeNode)oIObject, "InfoObjAdr3", sAdr3);
                }
            }
        }

        /// <summary>
        /// Setzt Werte im aktuellen CClientConnection- oder Objekt-Node aus der CSV-Datei, speziell.
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <param name="sPropName">Bezeichnung des Wertes</param>
        /// <param name="sValue">Wert</param>
        void SetObjectValue(ITreeNode iNode, string sPropName, string sValue)
        {
            // Looks the property up by its XML save name. When the node has no property of that
            // name, the value is discarded, so callers can offer names a node does not have.
            CProperty cProp = iNode.Properties.Find(x => x.gtyXMLSave.sName == sPropName);
            if (cProp != null)
            {
                // A trailing [x] or [o], in any letter case, sets the automatic declaration flag:
                // [x] means true and [o] false. The three characters are removed before the value
                // is stored.
                if (sValue.ToLower().EndsWith("[x]") || sValue.ToLower().EndsWith("[o]"))
                {
                    bool bAutoCreate = sValue.ToLower().EndsWith("[x]");
                    sValue = sValue.Remove(sValue.Length - 3, 3);
                    // Properties with their own auto-declare flag take the setting directly.
                    if (cProp.gxAutoDeclareProp)
                    {
                        cProp.gxAutoDeclareValue = bAutoCreate;
                    }
                    else
                    {
                        // Otherwise the setting goes to a visible VarAutoCreate property at the
                        // same horizontal position, if one exists.
                        CProperty cPropDeclare = iNode.Properties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor & x.gtyXMLSave.sName == "VarAutoCreate"
                                                                            & x.gtyXMLSave.sName == "VarAutoCreate" & x.gxVisible);
                        if (cPropDeclare != null)
                        {
                            // Stored as the text True or False produced by bool.ToString.
                            cPropDeclare.gtyValue.sValue = bAutoCreate.ToString();
                        }
                    }
                }
            }

            // Normalisation runs after the suffix is removed, so 2,5[x] is stored as 2.5 with
            // auto-declare set.
            sValue = this.SetVarByCulture(sValue);
            if (cProp != null)
            {
                // The value is stored first and the change handler is called afterwards, with null
                // sender and arguments.
                cProp.gtyValue.sValue = sValue;
                cProp.Event_PropertyChanged(null, null);
            }
        }

        /// <summary>
        /// Setzt Werte im aktuellen CClientConnection- oder Objekt-Node aus der CSV-Datei, speziell für ObjektWert.
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <param name="sValue">Wert</param>
        void SetObjectValue(ITreeNode iNode, string sValue)
        {
            // Normalised once here. A value still carrying an [x] or [o] suffix is left unchanged
            // because it contains '[', and it is normalised again in the three-argument overload
            // after the suffix is stripped.
            sValue = this.SetVarByCulture(sValue);
            // The same value is offered to every value property, and only those present on the
            // node receive it.
            this.SetObjectValue(iNode, "SPI", sValue);
            this.SetObjectValue(iNode, "DPI1", sValue);
            this.SetObjectValue(iNode, "VTI", sValue);
            this.SetObjectValue(iNode, "NVA_INT", sValue);
            this.SetObjectValue(iNode, "SVA", sValue);
            this.SetObjectValue(iNode, "IEE754", sValue);
            this.SetObjectValue(iNode, "SCS", sValue);
            this.SetObjectValue(iNode, "DCS0", sValue);
            this.SetObjectValue(iNode, "RCdec", sValue);
            this.SetObjectValue(iNode, "BSI", sValue);
            this.SetObjectValue(iNode, "BCR", sValue);
        }

        /// <summary>
        /// Setzt Werte im aktuellen CClientConnection- oder Objekt-Node aus der CSV-Datei, speziell für ObjektWert2.
        /// </summary>
        /// <param name="iNode">das aktuelle Node</param>
        /// <param name="sValue">Wert</param>
        void SetObjectValue2(ITreeNode iNode, string sValue)
        {
            // Writes the Val2 column into DPI2, DCS1 and RCinc, whichever of them the node has.
            sValue = this.SetVarByCulture(sValue);
            this.SetObjectValue(iNode, "DPI2", sValue);
            this.SetObjectValue(iNode, "DCS1", sValue);
            this.SetObjectValue(iNode, "RCinc", sValue);
        }

        /// <summary>
        /// Writes the Offset column into whichever of the three offset variants the node has.
        /// </summary>
        void SetPara1(ITreeNode iNode, string sValue)
        {
            sValue = this.SetVarByCulture(sValue);
            this.SetObjectValue(iNode, "NormierungOffset", sValue);
            this.SetObjectValue(iNode, "SkalierungOffset", sValue);
            this.SetObjectValue(iNode, "RealOffset", sValue);
        }

        /// <summary>
        /// Writes the Divisor column into the Normierung, Skalierung and Real divisor variants.
        /// </summary>
        void SetPara2(ITreeNode iNode, string sValue)
        {
            sValue = this.SetVarByCulture(sValue);
            this.SetObjectValue(iNode, "NormierungDivisor", sValue);
            this.SetObjectValue(iNode, "SkalierungDivisor", sValue);
            this.SetObjectValue(iNode, "RealFaktor", sValue);
        }
        /// <summary>
        /// Wandelt Float-Zahlen mit , oder . in der Konfigurationsdatei in die CurrentCulture der vorhandenen System-OS um
        /// </summary>
        /// <param name="sValue">Eingelesener Wert</param>
        /// <returns>Float mit den passenden Zeichen für Komma und Punkt</returns>
        string SetValueByCulture(string sValue)
        {
            // Only values that CGlobal.IsNumeric accepts are touched, and other text is returned
            // unchanged.
            if (CGlobal.IsNumeric(sValue))
            {
                // Values without '.' or ',' are returned as they are, so integers keep their form.
                if (sValue.IndexOf(".") != -1 || sValue.IndexOf(",") != -1)
                {
                    // Commas become dots and the value is parsed with '.' as the decimal
                    // separator, so 1,5 and 1.5 both read as 1.5.
                    sValue = sValue.Replace(",", ".");
                    NumberFormatInfo ni = new NumberFormatInfo();
                    ni.NumberGroupSeparator = ",";
                    ni.NumberDecimalSeparator = ".";


                    double dblTarget = 0;
                    // If TryParse with the current culture fails, the dot form is returned as it
                    // is. Otherwise the number is parsed again with the format ni.
                    if (double.TryParse(sValue, out dblTarget))
                    {
                        dblTarget = Double.Parse(sValue, ni);
                        // Formatted with CGlobal.gCurrentCulture, so 1.5 is written with that
                        // culture's decimal separator.
                        sValue = dblTarget.ToString(CGlobal.gCurrentCulture);
                    }

                    return sValue;
                }
                return sValue;
            }
            return sValue;
        }

        /// <summary>
        /// Turns commas into dots on import unless the value contains '['. So 1,5 becomes 1.5,
        /// while a value with a bracket suffix is left for the three-argument SetObjectValue to
        /// strip first.
        /// </summary>
        string SetVarByCulture(string sValue)
        {
            if (sValue.IndexOf("[") == -1)
            {
                sValue = sValue.Replace(",", ".");
            }
            return sValue;
        }

        /// <summary>
        /// Entfernt beim Ersetzen die neu importierten Knoten, die vorhandenen bleiben erhalten
        /// </summary>
        private void RestoreNodes(TreeNode tnMainNode, int iOldCount)
        {
            // -1, the add mode, leaves the tree untouched, so a failed add keeps the rows imported
            // so far.
            if (iOldCount < 0) { return; }
            // Removes every child from index iOldCount onward, which are the rows appended by this
            // import. With 5 old and 2 new children, index 5 is removed twice.
            while (tnMainNode.Nodes.Count > iOldCount)
                tnMainNode.Nodes.RemoveAt(iOldCount);
        }
        #endregion Methods
    }
}
