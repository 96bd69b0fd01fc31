/*
 * Exports and imports the information objects below one server or client connection node as
 * semicolon-separated text. SaveProject takes as columns every saved property name found on any
 * child object, in order of first appearance. It writes a version line with the format tag, the
 * node's class name and the culture, then a header line, then one row per object: its ID followed
 * by one value per column. LoadProject reads such a file into the selected node. It checks that
 * the file's node class maps to the same object class, asks whether to add or replace, creates
 * each object from its row ID and sets the values by column name through SetObjectValue. Failures
 * are reported as status messages instead of being thrown.
 */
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
    /// CSV format V2: after the version line the header names the saved properties of the objects
    /// (their XMLSave names), each row is the object ID followed by the values. Columns are found by
    /// name, so the file keeps every property of every object type. Variables carry their
    /// auto-declare flag as "[x]"/"[o]" as in V1.
    /// </summary>
    class CcsvParserV2 : ICSVObject
    {
        const string C_VERSION = "V2.0.0";

        #region Interface Implementation

        public void SaveProject(string sPath, TreeNode tnSelectedNode)
        {
            try
            {
                // Only server and client connection nodes map to an object class, so an export
                // from any other node stops here with an error message.
                if (GetObjectClass(tnSelectedNode) == "")
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSVExportError"), "", "");
                    return;
                }

                // A property that is saved on any object becomes a column, and each name appears
                // once. Objects of different kinds can therefore share one file.
                List<string> lColumns = new List<string>();
                foreach (ITreeNode cNode in tnSelectedNode.Nodes)
                {
                    foreach (CProperty cProp in cNode.Properties)
                    {
                        if (cProp.gtyXMLSave.xSave && !lColumns.Contains(cProp.gtyXMLSave.sName))
                            lColumns.Add(cProp.gtyXMLSave.sName);
                    }
                }

                using (StreamWriter sw = new StreamWriter(sPath, false, Encoding.UTF8))
                {
                    // Field 2 of this line, the node class name such as "CServer104", is read back
                    // on import to check that the target fits.
                    sw.WriteLine("Version;" + C_VERSION + ";" + tnSelectedNode.GetType().Name + ";" + CultureInfo.CurrentCulture.Name);
                    sw.WriteLine("Type;" + string.Join(";", lColumns));
                    foreach (ITreeNode cNode in tnSelectedNode.Nodes)
                    {
                        // Each row starts with the object ID, so column 0 of a row lines up with
                        // the "Type" cell of the header, and the import creates the object from
                        // it.
                        StringBuilder sbLine = new StringBuilder(GetObjectID(cNode));
                        foreach (string sColumn in lColumns)
                            sbLine.Append(";" + cNode.GetCSVPropertyValueByName(sColumn).Replace(";", ","));
                        sw.WriteLine(sbLine.ToString());
                    }
                }
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ExportOk"), Path.GetFileName(sPath.Replace("\\", "/")), "");
            }
            catch (Exception eException) { CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ExportNotOk"), eException.Message, ""); }
        }

        public void LoadProject(string sPath, TreeNode tnMainNode, CConfiguration cConfiguration)
        {
            try
            {
                string sObjectClass = GetObjectClass(tnMainNode);
                if (sObjectClass == "")
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSVImportError"), "", "");
                    return;
                }

                // A file with fewer than two lines makes the index below throw, and the catch at
                // the end reports it as a failed import.
                string[] aLines = File.ReadAllLines(sPath);
                string sFileClass = aLines[0].Split(';')[2];
                // The objects of the file must be of the class that the selected node holds
                if (GetObjectClass(sFileClass) != sObjectClass)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportClassError"), sFileClass, "");
                    return;
                }

                // Cancel aborts the import and No clears the existing objects first. Any other
                // result keeps them and appends the rows after them.
                DialogResult result = new FormMessageBox().ShowDialog();
                if (result == DialogResult.Cancel)
                    return;
                // "No" means replace
                if (result == DialogResult.No)
                    tnMainNode.Nodes.Clear();

                string[] aColumns = aLines[1].Split(';');
                for (int i = 2; i < aLines.Length; i++)
                {
                    string[] aValues = aLines[i].Split(';');
                    CTreeBase cNew = CreateObject(sObjectClass, tnMainNode, cConfiguration, aValues[0]);
                    // Unknown object IDs are left out
                    if (cNew == null || cNew.Properties.Count == 0)
                        continue;

                    // The loop stops at the shorter of header and row. Missing trailing values
                    // leave the properties that the object had after creation, and surplus values
                    // are ignored.
                    for (int c = 1; c < aColumns.Length && c < aValues.Length; c++)
                        SetObjectValue(cNew, aColumns[c], aValues[c]);

                    // The tree text is set only after all values are in, so it shows the imported
                    // values and not the defaults.
                    if (cNew is CObjectServer) ((CObjectServer)cNew).SetTreeNodeText();
                    else if (cNew is CObjectClient) ((CObjectClient)cNew).SetTreeNodeText();
                    else ((CObjectClient103)cNew).SetTreeNodeText();
                    tnMainNode.Nodes.Add(cNew);
                }
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportOk"), Path.GetFileName(sPath.Replace("\\", "/")), "");
            }
            catch (Exception eException) { CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportNotOk"), eException.Message, ""); }
        }
        #endregion

        #region CSV - Methods

        /// <summary>
        /// Class of the objects below a server or connection (node or its class name), "" for others.
        /// </summary>
        static string GetObjectClass(object oNodeOrClass)
        {
            // Accepts either a node or a class name, as LoadProject passes the name read from the
            // file. Null yields "", the same result as an unsupported class.
            string sClass = (oNodeOrClass is string) ? (string)oNodeOrClass : (oNodeOrClass == null ? "" : oNodeOrClass.GetType().Name);
            if (sClass == typeof(CServer101).Name || sClass == typeof(CServer104).Name) return typeof(CObjectServer).Name;
            if (sClass == typeof(CClientConnection101).Name || sClass == typeof(CClientConnection104).Name) return typeof(CObjectClient).Name;
            if (sClass == typeof(CClientConnection103).Name) return typeof(CObjectClient103).Name;
            return "";
        }

        /// <summary>
        /// Returns null for any other class name, and LoadProject skips rows that give null.
        /// </summary>
        static CTreeBase CreateObject(string sObjectClass, TreeNode tnParent, CConfiguration cConfiguration, string sID)
        {
            if (sObjectClass == typeof(CObjectServer).Name) return new CObjectServer("", tnParent, cConfiguration, sID);
            if (sObjectClass == typeof(CObjectClient).Name) return new CObjectClient("", tnParent, cConfiguration, sID);
            if (sObjectClass == typeof(CObjectClient103).Name) return new CObjectClient103("", tnParent, cConfiguration, sID);
            return null;
        }

        static string GetObjectID(ITreeNode iNode)
        {
            if (iNode is CObjectServer) return ((CObjectServer)iNode).GetNodeID();
            if (iNode is CObjectClient) return ((CObjectClient)iNode).GetNodeID();
            if (iNode is CObjectClient103) return ((CObjectClient103)iNode).GetNodeID();
            return "";
        }

        /// <summary>
        /// Sets one value; a trailing "[x]"/"[o]" sets the auto-declare flag of a variable.
        /// </summary>
        static void SetObjectValue(ITreeNode iNode, string sPropName, string sValue)
        {
            // Columns are matched by the XML save name, so a column that no property of this
            // object carries is skipped.
            CProperty cProp = iNode.Properties.Find(x => x.gtyXMLSave.sName == sPropName);
            if (cProp == null)
                return;
            // For example, "1234[X]" ends in "[x]" after lowering, which sets the flag to true and
            // leaves the value "1234". The suffix is matched regardless of case.
            if (sValue.ToLower().EndsWith("[x]") || sValue.ToLower().EndsWith("[o]"))
            {
                bool xAutoCreate = sValue.ToLower().EndsWith("[x]");
                sValue = sValue.Remove(sValue.Length - 3, 3);
                // If the property itself carries the auto-declare flag, the flag is stored on it.
                // Otherwise it goes to the visible "VarAutoCreate" property in the same horizontal
                // position, as the text "True" or "False".
                if (cProp.gxAutoDeclareProp)
                    cProp.gxAutoDeclareValue = xAutoCreate;
                else
                {
                    CProperty cPropDeclare = iNode.Properties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor && x.gtyXMLSave.sName == "VarAutoCreate" && x.gxVisible);
                    if (cPropDeclare != null)
                        cPropDeclare.gtyValue.sValue = xAutoCreate.ToString();
                }
            }
            cProp.gtyValue.sValue = sValue;
            // The change event is raised with null sender and arguments, so the work that runs on
            // an edit also runs for imported values.
            cProp.Event_PropertyChanged(null, null);
        }
        #endregion
    }
}
