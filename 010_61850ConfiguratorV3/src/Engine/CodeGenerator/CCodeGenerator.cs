/*
 * Writes one generated structured-text export file for the project configured in CGlobal, then
 * puts a header in front of it listing objects that should be removed. GenerateCode clears the
 * current generated-object lists, and the server, client and subscriber generators refill them
 * while they write into one shared StreamWriter. The sections go in a fixed order: server code,
 * client code and data types, subscriber code, then the shared tasks, libraries and
 * visualisations, and last the global variable list. After the writer is closed, the POU, DUT and
 * VISU names from the previous run are compared with the current ones. The names that are gone are
 * written into a header, and WriteToFile places that header at the start of the file. Generate_GVL
 * also serialises the whole project as XML into a comment block and keeps that XML in ProjectXML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL;
using System.IO;
using System.Xml;
using _61850ConfiguratorV3.Engine.CodeGenerator.Server;

namespace _61850ConfiguratorV3.Engine.CodeGenerator
{
    class CCodeGenerator
    {
        /// <summary>
        /// The client generator does more than client code: it also writes the tasks, libraries and
        /// visualisations used when only a subscriber project exists.
        /// </summary>
        private CCodeGeneratorClient _cClientCodeGen = new CCodeGeneratorClient();
        private CCodeGeneratorSubs _cCodeGeneratorSubs = new CCodeGeneratorSubs();
        private CCodeGeneratorServer _cCodeGeneratorServer = new CCodeGeneratorServer();

        const string C_GVL_NAME = "IEC61850C_Generated_GVL";
        const string C_TAB = "\t";

        /// <summary>
        /// Handed to the client generator at the start of every GenerateCode call, so it must be
        /// assigned before that call.
        /// </summary>
        public _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBoxMain;

        //Public Ressources
        public string ProjectXML { get; set; }

        /// <summary>
        /// Code generation.
        /// </summary>
        public void GenerateCode(string sPath)
        {
            // The file is overwritten, not appended. UTF8Encoding.Default resolves to the
            // inherited static Encoding.Default, which is the same encoding WriteToFile uses to
            // read and rewrite the file.
            StreamWriter swCodeGen = new StreamWriter(sPath, false, UTF8Encoding.Default);

            // The generators add names to these lists during this run. They are then compared with
            // the last run's lists to find objects that no longer exist.
            CGlobal.ElreviaGeneratedObject.ListOfDUTs.Clear();
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Clear();
            CGlobal.ElreviaGeneratedObject.ListOfVISUs.Clear();

            _cClientCodeGen.uiStatusBoxMain = uiStatusBoxMain;

            // Server output needs more than one entry in cServerProject, while client and
            // subscriber output each need just one entry.
            if (CGlobal.cServerProject.Count > 1)
            {
                _cCodeGeneratorServer.Generate_ServerCode(swCodeGen);
                _cCodeGeneratorServer.Generate_Task(swCodeGen);
                _cCodeGeneratorServer.Generate_Libraries(swCodeGen);
            }

            if (CGlobal.cClientProject.Count > 0)
            {
                _cClientCodeGen.Generate_ServerCode(swCodeGen);

                //Data Types
                _cClientCodeGen.Generate_DUTs(swCodeGen);

               
            }

            if (CGlobal.cSubscriberProject.Count > 0)
            {
                _cCodeGeneratorSubs.Generate_SubscriberCode(swCodeGen);
            }

            // Tasks, libraries and both visualisation sets are written once when either a client
            // or a subscriber project exists, so they are not duplicated when both exist.
            if (CGlobal.cClientProject.Count > 0 || CGlobal.cSubscriberProject.Count > 0)
            {
                _cClientCodeGen.Generate_Tasks(swCodeGen);
                _cClientCodeGen.Generate_Libraries(swCodeGen);

                _cClientCodeGen.Generate_Visu(swCodeGen);

                _cCodeGeneratorSubs.Generate_Visu(swCodeGen);
            }

            //GVL
            if (CGlobal.cClientProject.Count > 0 || CGlobal.cSubscriberProject.Count > 0 || CGlobal.cServerProject.Count > 1)
            {
                Generate_GVL(swCodeGen);
            }

            // The writer has to be closed before WriteToFile copies the file and reopens the same
            // path for writing.
            swCodeGen.Close();

            //*** file updatter
            string sFiletoDelMessage = string.Empty;

            // Each section lists the names found in the previous run's list but not in the current
            // one, each prefixed with ";". For example, previous POUs A and B with current POUs B
            // and C give the single line ";A" between the FB markers.
            sFiletoDelMessage += ";FBToDelete_START\r\n";
            foreach (string sName in CGlobal.LastElreviaGeneratedObject.ListOfPOUs)
            {
                if (!CGlobal.ElreviaGeneratedObject.ListOfPOUs.Contains(sName))
                {
                    sFiletoDelMessage += ";" + sName + "\r\n";
                }
            }
            sFiletoDelMessage += ";FBToDelete_END\r\n";
            sFiletoDelMessage += "\r\n";
            sFiletoDelMessage += ";DUTToDelete_START\r\n";
            foreach (string sName in CGlobal.LastElreviaGeneratedObject.ListOfDUTs)
            {
                if (!CGlobal.ElreviaGeneratedObject.ListOfDUTs.Contains(sName))
                {
                    sFiletoDelMessage += ";" + sName + "\r\n";
                }
            }
            sFiletoDelMessage += ";DUTToDelete_END\r\n";
            sFiletoDelMessage += "\r\n";
            sFiletoDelMessage += ";VISUToDelete_START\r\n";
            foreach (string sName in CGlobal.LastElreviaGeneratedObject.ListOfVISUs)
            {
                if (!CGlobal.ElreviaGeneratedObject.ListOfVISUs.Contains(sName))
                {
                    sFiletoDelMessage += ";" + sName + "\r\n";
                }
            }
            sFiletoDelMessage += ";VISUToDelete_END\r\n";

            if (sFiletoDelMessage == null)
                sFiletoDelMessage = "";

            // The header can only be built after generation has filled the current lists, so it is
            // placed in front of the finished file rather than written first.
            WriteToFile(new FileInfo(sPath), sFiletoDelMessage);


        }

        /// <summary>
        /// Prepends pData to the existing content of fiFile, using a temporary copy as the source
        /// for the old text.
        /// </summary>
        private void WriteToFile(FileInfo fiFile, string pData)
        {

            // The copy holds the old content while the original path is truncated and rewritten as
            // pData followed by that content.
            FileInfo fiTempFile = fiFile.CopyTo(Path.GetTempFileName(), true);
            using (StreamReader srTemp = new StreamReader(fiTempFile.OpenRead(), Encoding.Default))
            {
                // FileMode.Create truncates the original file. The reader and writer both use
                // Encoding.Default, so the old text is written back in the encoding it was read
                // with.
                using (StreamWriter swReal = new StreamWriter(File.Open(fiFile.FullName, FileMode.Create), Encoding.Default))
                {
                    swReal.Write(pData);
                    swReal.Write(srTemp.ReadToEnd());
                    swReal.Flush();
                }
            }

            // The temporary copy is deleted only after both streams are disposed, because the
            // reader keeps it open until then.
            fiTempFile.Delete();
        }


        #region Private Code Generation for Server


        /// <summary>
        /// Writes the global variable list object: its header, the socket variable, constants and
        /// then variables from the server and the client/subscriber generators, the embedded
        /// project XML, and the closing object markers.
        /// </summary>
        private void Generate_GVL(StreamWriter swCodeWriter)
        {

            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @GLOBAL_VARIABLE_LIST := '" + C_GVL_NAME + "' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* Generated on: " + System.DateTime.Now.ToString() + " *)");
            swCodeWriter.WriteLine("(* IEC 61850 Workbench version: 3.2.9 - 2017-11-02 *)");
            swCodeWriter.WriteLine("VAR_GLOBAL");
            swCodeWriter.WriteLine(C_TAB + "gnIEC61850_RawSocket\t                : DINT := SOCKET_INVALID;");
            
            swCodeWriter.WriteLine("END_VAR");

            // All constant blocks are written before any variable block, and within each group the
            // server comes before client/subscriber, with the same conditions as in GenerateCode.
            if (CGlobal.cServerProject.Count > 1)
            {
                _cCodeGeneratorServer.Generate_GVL_Constants(swCodeWriter);
            }

            if (CGlobal.cClientProject.Count > 0 || CGlobal.cSubscriberProject.Count > 0)
            {
                _cClientCodeGen.Generate_GVL_Constants(swCodeWriter);
            }

            if (CGlobal.cServerProject.Count > 1)
            {
                _cCodeGeneratorServer.Generate_GVL_Vars(swCodeWriter);
            }

            if (CGlobal.cClientProject.Count > 0 || CGlobal.cSubscriberProject.Count > 0)
            {
                _cClientCodeGen.Generate_GVL_Vars(swCodeWriter);
            }

            // The full project is serialised here and embedded inside a structured-text comment
            // block after the variable sections. The same XML is stored in ProjectXML at the end.
            CXmlManager cXmlManager = new CXmlManager();

            XmlDocument xdDoc = cXmlManager.SaveProject(null);

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Beginn of CFG export please do not delete or change");

            // The XML is turned into UTF-8 bytes, and those bytes are decoded with the default
            // encoding, which the writer also uses. As a result, the UTF-8 byte sequence of the
            // XML is what lands in the file.
            byte[] bEncUnicode = System.Text.Encoding.Unicode.GetBytes(xdDoc.InnerXml);
            byte[] bEncConvert = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, bEncUnicode);
            string strString = System.Text.Encoding.Default.GetString(bEncConvert);
            
            swCodeWriter.Write(strString);

            
            swCodeWriter.WriteLine("*)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @OBJECT_END := '" + C_GVL_NAME + "' *)");
            swCodeWriter.WriteLine("(* @CONNECTIONS := " + C_GVL_NAME);
            swCodeWriter.WriteLine("FILENAME : ''");
            swCodeWriter.WriteLine("FILETIME : 0");
            swCodeWriter.WriteLine("EXPORT : 0");
            swCodeWriter.WriteLine("NUMOFCONNECTIONS : 0");
            swCodeWriter.WriteLine("*)");
            swCodeWriter.WriteLine("");

            ProjectXML = xdDoc.InnerXml;
            
        }
        #endregion
    }
}
