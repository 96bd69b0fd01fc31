/*
 * Runs a batch of configuration commands from the automation file named by
 * Cglobal.sAutomationMode, if that file exists. RemoteControl reads every line into a list and
 * hands it to Interpreter. Interpreter refreshes the target through Cglobal.ReadTarget and then
 * executes the lines strictly in order, each being a command and an optional argument separated by
 * '|'. Commands act on shared global project state, so an import must come before any generatecode
 * that should use it. The close command reports the end of the batch to subscribers of the static
 * NewState event.
 */
using DNP3Konfigurator.Data;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace DNP3Konfigurator
{
    class CremoteControl
    {
        public delegate void NewStateEventHandler(CDataExchange.ENUM_PIPE_RX_STATE RxPipeState);

        /// <summary>
        /// Static, so subscribers need no instance; within this class it is raised only by the
        /// close command, with the CLOSE state.
        /// </summary>
        public static event NewStateEventHandler NewState;

        public static void RemoteControl()
        {
            if (File.Exists(Cglobal.sAutomationMode))
            {
                // The reader stays open while Interpreter runs all commands and is closed only
                // after that.
                StreamReader file = new StreamReader(Cglobal.sAutomationMode);
                List<string> lCmdList = new List<string>();
                while (!file.EndOfStream)
                {
                    lCmdList.Add(file.ReadLine());
                }
                Interpreter(lCmdList);
                file.Close();
            }
        }

        private static void Interpreter(List<string> lCmdList)
        {
            Cglobal.ReadTarget();
            foreach (string cmd in lCmdList)
            {
                // The first field is the command, compared case-insensitively, and the second is
                // its argument. A blank line gives one empty field, which matches no case and is
                // skipped, as are unknown commands.
                string[] cmdsplit = cmd.Split('|');

                switch (cmdsplit[0].ToLower())
                {
                    case "settarget":
                        // Without an argument, or with a target name that matches none of the
                        // cases, the current target is left as it was.
                        if (cmdsplit.Length > 1)
                        {
                            switch (cmdsplit[1].ToLower())
                            {
                                case "oblerio_ipc":
                                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                                    break;
                                case "oblerio_880":
                                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_88x;
                                    break;
                                case "oblerio_872":
                                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_87x;
                                    break;
                                case "oblerio_pfc200":
                                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case "importfolder":
                        if (cmdsplit.Length > 1 && Directory.Exists(cmdsplit[1]))
                        {
                            List<string> lFiles = Directory.GetFiles(cmdsplit[1]).ToList();
                            // Keeps files whose path contains the case-sensitive text ".xml"
                            // anywhere.
                            List<string> lFilesXml = lFiles.FindAll(x => (x.IndexOf(".xml") != -1));
                            foreach (var file in lFilesXml)
                            {
                                XmlDocument xmltemp = new XmlDocument();
                                xmltemp.Load(file);
                                CxmlManager imp = new CxmlManager();
                                // Import and generation alternate per file, so each output
                                // reflects the file just read; for example folder/a.xml produces
                                // folder/a.exp.
                                imp.ReadProject(xmltemp);

                                CCodeGenerator codegen = new CCodeGenerator();
                                codegen.GenerateCode(Path.ChangeExtension(file, "exp"));

                            }
                        }
                        break;
                    case "import":
                        if (cmdsplit.Length > 1 && File.Exists(cmdsplit[1]))
                        {
                            XmlDocument xmltemp = new XmlDocument();
                            // This only loads the project; no code is written until a later
                            // generatecode line.
                            xmltemp.Load(cmdsplit[1]);
                            CxmlManager imp = new CxmlManager();
                            imp.ReadProject(xmltemp);
                        }
                        break;
                    case "generatecode":
                        if (cmdsplit.Length > 1)
                        {
                            CCodeGenerator codegen = new CCodeGenerator();
                            codegen.GenerateCode(cmdsplit[1]);
                        }
                        break;
                    case "close":
                        if (NewState != null)
                        {
                            NewState(CDataExchange.ENUM_PIPE_RX_STATE.CLOSE);
                        }

                        break;
                    default:
                        break;
                }
            }
        }
    }
}
