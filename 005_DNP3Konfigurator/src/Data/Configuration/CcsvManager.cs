/*
 * Imports and exports configurations as CSV files through two parsers, one for older files and one
 * for version 2. Export always uses the version-2 parser. Import reads the file's first line,
 * takes a version number from its second semicolon-separated field, and passes the whole file to
 * the matching parser. Files whose version cannot be used produce an error in the status box.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DNP3Konfigurator.Data.Configuration;
using DNP3Konfigurator.UserInterface;
using System.Globalization;

namespace DNP3Konfigurator.Data.Configuration
{
    class CcsvManager : ICSVObject
    {
        private CcsvParser _cCSVParser = new CcsvParser();
        private CcsvParserV2 _cCSVParserV2 = new CcsvParserV2();


        public bool Export(TreeNode tnSelNode, string sPath)
        {
            return _cCSVParserV2.Export(tnSelNode, sPath);            
        }

        /// <summary>
        /// Returns true only when a parser ran and reported success. It returns false with no
        /// message when the file does not exist.
        /// </summary>
        public bool Import(string sPath, bool xOverwrite)
        {            
            bool bReturn = false;

            if (File.Exists(sPath))
            {
                try
                {
                    ICSVObject _cCSVObject = null;

                    //Read first line and check version and delimiter

                    StreamReader srReader = new StreamReader(sPath);
                    // For an empty file ReadLine returns null, so the Split throws; the catch
                    // below reports it as an import error.
                    string sFirstLine = srReader.ReadLine();
                    string[] sSplitArray = sFirstLine.Split(';');

                    srReader.Close();

                    if (sSplitArray.Length > 1)
                    {
                        //check version
                        int iVersion = this.StringToInt(sSplitArray[1].Replace(".", "").Replace("V", ""));
                        // The version field has its dots and V characters removed before parsing.
                        // For example, V1.5 gives 15 and selects the old parser, while V2.00 gives
                        // 200 and selects CcsvParserV2. A field that fails to parse becomes 0,
                        // which also selects the old parser. A negative result selects no parser.
                        if (iVersion >= 0 && iVersion < 200)
                        {
                            _cCSVObject = _cCSVParser;
                        }
                        else if (iVersion >= 200)
                        {
                            _cCSVObject = _cCSVParserV2;
                        }
                    }
                    if (_cCSVObject != null)
                    {
                        bReturn = _cCSVObject.Import(sPath, xOverwrite);
                    }
                    //Error : TAB-Seperated File
                    else if (sFirstLine.Split('\t').Length > 2)
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_CSV_ImportNotOk_Tab"), "", "", "");
                    }
                    else
                    {
                        uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_CSV_ImportNotOk_Err"), "", "", "");
                    }

                }
                catch (Exception ex)
                {
                    uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_CSV_ImportNotOk"), ex.Message, "", "");
                }
            }
            return bReturn;
        }

        private int StringToInt(Object Expression)
        {
            int iNum;
            // TryParse leaves 0 in iNum when parsing fails. NumberStyles.Any also accepts signs
            // and group separators with the invariant culture.
            Int32.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo, out iNum);

            return iNum;
        }
    }
}
