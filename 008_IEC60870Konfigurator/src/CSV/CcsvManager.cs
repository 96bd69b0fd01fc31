/*
 * Imports an IEC 60870 project by reading the version field from the file's first line and handing
 * the file to the matching parser; saving always uses the second parser. A version number below
 * 200 selects the first parser, and 200 or above selects the second.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.CSV
{
    class CcsvManager : ICSVObject
    {      
        CcsvParser _cCSVParser = new CcsvParser();
        CcsvParserV2 _cCSVParserV2 = new CcsvParserV2();        

        public CcsvManager()
        {
        }

        /// <summary>
        /// Importiert ein ausgewähltes IEC60870 Projekt
        /// </summary>
        /// <param name="sPath">Dateipfad</param>
        /// <param name="tnMainNode">Baumstruktur - IEC Configuration</param>
        /// <param name="cConfiguration">CConfiguration-Objekt</param>
        public void LoadProject(string sPath, TreeNode tnMainNode, IEC60870.CConfiguration cConfiguration)
        {
            // A missing file is skipped without any status message.
            if (File.Exists(sPath))
            {
                try
                {
                    ICSVObject cCSV = null;
                    StreamReader streamReader = new StreamReader(sPath);
                    string sLine = streamReader.ReadLine();
                    string[] sLineElements = sLine.Split(';');
                    streamReader.Close();
                                      
                    if (sLineElements.Length > 1)
                    {
                        // For example, "V2.0.1" becomes "201" and picks the second parser, while
                        // "V1.9" becomes 19 and picks the first.
                        int nVersionNr = CGlobal.StringToInt(sLineElements[1].Replace(".", "").Replace("V", ""));
                        if ((nVersionNr >= 0) && (nVersionNr < 200)) cCSV = _cCSVParser;
                        else if (nVersionNr >= 200) cCSV = _cCSVParserV2;
                    }
                    
                    // A negative version or a line without a semicolon leaves cCSV null; a line
                    // with more than two tab-separated fields then gets the tab-specific error.
                    if (cCSV != null) cCSV.LoadProject(sPath, tnMainNode, cConfiguration);
                    else if (sLine.Split('\t').Length > 2) CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportNotOk_Tab"), "", "");
                    else CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportNotOk_Err"), "", "");
                }
                catch (Exception cE)
                {
                    // An empty file also ends here, because ReadLine returns null and Split then
                    // throws.
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CSV_ImportNotOk"), cE.Message, "");
                }
            }
        }

        public void SaveProject(string sPath, TreeNode tnSelectedNode)
        {
            _cCSVParserV2.SaveProject(sPath, tnSelectedNode);
        }
    }
}
