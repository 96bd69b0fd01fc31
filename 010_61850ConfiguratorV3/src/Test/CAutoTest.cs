/*
 * Runs automated end-to-end tests for each selected test case. It imports the case's SCL file into
 * the global client project and picks elements to map according to TestIndex. It then runs the
 * plausibility check, exports the project and has ELREVIA create, retarget, import, compile, save
 * and close a project through the remote command interface. The verdict comes from the log line
 * containing "Warnung(en)". StartELREVIA must run first, because it sets the executable path that
 * OpenSelectedProject uses and the process that Close shuts down. Progress and case status go back
 * to the caller through the two delegates.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;

using _61850ConfiguratorV3.Objects;
using _61850ConfiguratorV3.General;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Engine.CodeGenerator;

using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;

using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3.Test
{

    /// <summary>
    /// Runs the selected test cases one after another against the configurator and the ELREVIA V2.3
    /// remote interface.
    /// </summary>
    class CAutoTest
    {
        /// <summary>
        /// Declaration of the methodpointer type used to update a test case in the grid
        /// </summary>
        /// <param name="cTestCase">test case to update</param>
        public delegate void DelegateUpdateDGV(CTestCase cTestCase);

        /// <summary>
        /// Declaration of the methodpointer type used to report test progress to the GUI
        /// </summary>
        /// <param name="cParameter">progress information</param>
        public delegate void DelegateUpdateGUIAsync(CGUIUpdate cParameter);

        /// <summary>
        /// Shared by MainTest, ParentWndProc and Close, so every command and every opened event go
        /// through this one instance.
        /// </summary>
        CelreviaInterface _cElreviaInterface = new CelreviaInterface();

        /// <summary>
        /// Holds the full path of Elrevia.exe, not a folder. It is empty until StartELREVIA runs,
        /// so OpenSelectedProject depends on StartELREVIA having been called.
        /// </summary>
        string _sElreViaFolder = "";

        /// <summary>
        /// Created once and handed to both the plausibility check and the code generator for every
        /// test case.
        /// </summary>
        uiStatusBox _uiStatusBox = new uiStatusBox();
        
        /// <summary>
        /// Set only by StartELREVIA and null before that; Close relies on its catch block for that
        /// case.
        /// </summary>
        Process _pElrevia ;

        public void StartELREVIA()
        {
            // The command file is rewritten on every start, so ELREVIA always opens with queries
            // suppressed and a new empty project.
            string sTempFile = Path.GetTempPath() + "CMD.cmd";
            StreamWriter cStreamWrter = new StreamWriter(sTempFile);

            cStreamWrter.WriteLine("query off ok");
            cStreamWrter.WriteLine("file new");
            cStreamWrter.Flush();
            cStreamWrter.Close();

            // Major version 6 or higher selects the 32-bit Program Files folder; older versions
            // use ProgramFiles.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }

            _sElreViaFolder += @"\3S Software\ElreVia V2.3\Elrevia.exe";

            ProcessStartInfo pElreViatart = new ProcessStartInfo();
            pElreViatart.FileName = _sElreViaFolder;
            // Starts in remote mode and passes the command file written above through /cmd. The
            // path is quoted so a temp folder containing spaces still works.
            pElreViatart.Arguments = "-remote /show icon /query off ok /cmd \"" + sTempFile + "\"";

            pElreViatart.WindowStyle = ProcessWindowStyle.Hidden;

            _pElrevia = Process.Start(pElreViatart);

        }

        /// <summary>
        /// Must be called from the owning form's window procedure; without it the opened event from
        /// ELREVIA is never raised.
        /// </summary>
        public void ParentWndProc(ref Message msg)
        {
            // Only messages whose id equals the interface's RemoteMessage are turned into an
            // opened event; all others are ignored here.
            if ((long)_cElreviaInterface.RemoteMessage == msg.Msg)
            {
                // Raise an event.
                ElreViaV23OpenedEventArgs cEvt = new ElreViaV23OpenedEventArgs(_cElreviaInterface.ObjGuid, msg);
                _cElreviaInterface.OnElreViaV23Opened(this, cEvt);
            }

        }


        public void OpenSelectedProject(DataGridViewSelectedRowCollection rRows)
        {
            // Only the first selected row is used, and its Tag must hold a CTestCase.
            if (rRows!=null && rRows.Count > 0)
            {
                // This is the same path MainTest saves to: TargetFolder\Name.log with the
                // extension changed to .pro.
                string sFullPath = ((CTestCase)rRows[0].Tag).TargetFolder + "\\" + ((CTestCase)rRows[0].Tag).Name + ".pro";
                if (File.Exists(sFullPath))
                {
                    // Starts a separate, maximized ELREVIA instance for viewing. If the project
                    // file does not exist, nothing happens.
                    ProcessStartInfo pElreViatart = new ProcessStartInfo()
                    {
                        FileName = _sElreViaFolder,
                        Arguments = "-remote /show icon /query off ok /file open \"" + sFullPath + "\"",
                        WindowStyle = ProcessWindowStyle.Maximized
                    };
                    Process.Start(pElreViatart);
                }
            }
        }

        /// <summary>
        /// Each selected test case goes through import, selection, plausibility check, export,
        /// ELREVIA create, target, import, compile, save and close. Steps stop at the first failure
        /// and the case is marked Error.
        /// </summary>
        public void MainTest(List<CTestCase> lListOfTestCases, DelegateUpdateDGV dlgUpdateDGV, DelegateUpdateGUIAsync dlgUpdateGUI)
        {
            int iCnt = 1;

            bool bResult = false;

            string sExportFile;

            foreach (CTestCase sTestCase in lListOfTestCases)
            {
                if (sTestCase.Selected)
                {
                    // The step counter restarts at 1 for each case, so progress numbers are per
                    // case.
                    iCnt = 1;
                    // The export file is written by the code generator below and then imported
                    // into ELREVIA by path.
                    sExportFile = sTestCase.TargetFolder + "\\" + sTestCase.Name + ".exp";

                    // Imported elements are appended to the global project, so it must be emptied
                    // first or elements of the previous case would remain.
                    CGlobal.cClientProject.Clear();

                    sTestCase.Result = CTestCase.ENUM_STATUS.Busy;
                    dlgUpdateDGV.Invoke(sTestCase);

                    dlgUpdateGUI.Invoke(new CGUIUpdate("Konfigurator: Projektdatei einlesen", sTestCase.Name, iCnt++));

                    CsclImport cSclImport = new CsclImport();

                    bResult = cSclImport.Import(sTestCase.Path, CGlobal.ENUM_61850_TARGET.Client);

                    // A true result from Import is handled as failure. The first entry of
                    // MessageList becomes the description, and the case ends after step 2.
                    if (bResult)
                    {
                        sTestCase.Description = "Fehler beim Import der SCL Datei: " + cSclImport.MessageList[0].sMessage;
                        sTestCase.Result = CTestCase.ENUM_STATUS.Error;
                        dlgUpdateDGV.Invoke(sTestCase);
                        dlgUpdateGUI.Invoke(new CGUIUpdate("Result: Test abgeschlossen", sTestCase.Name, iCnt++));
                    }
                    else
                    {
                        // EditTestCase selects and names elements in CGlobal.cClientProject, so
                        // the imported elements are copied there first.
                        foreach (IBaseElement cBaseElement in cSclImport.ImportedProject)
                        {
                            CGlobal.cClientProject.Add(cBaseElement);
                        }
                        Thread.Sleep(10);
                        dlgUpdateGUI.Invoke(new CGUIUpdate("Konfigurator: Data Object selektieren", sTestCase.Name, iCnt++));
                        EditTestCase(sTestCase);
                        Thread.Sleep(10);

                        CPlausibilityCheck cPlausibillityCheck = new CPlausibilityCheck();
                        if (!cPlausibillityCheck.Check(_uiStatusBox))
                        {
                            sTestCase.Description = "Fehler beim Plausibility Check";
                            sTestCase.Result = CTestCase.ENUM_STATUS.Error;
                            // Skips the seven step numbers of the export and ELREVIA steps so the
                            // final step keeps the same number as on success. Example: reading is
                            // 1, selecting is 2, the counter then is 3, plus 7 gives 10, the same
                            // number the result step has after a full run.
                            iCnt += 7;
                            dlgUpdateDGV.Invoke(sTestCase);
                            dlgUpdateGUI.Invoke(new CGUIUpdate("Result: Test abgeschlossen", sTestCase.Name, iCnt++));
                        }
                        else
                        {
                            dlgUpdateGUI.Invoke(new CGUIUpdate("Konfigurator: Exportdatei erstellen", sTestCase.Name, iCnt++));
                            CCodeGenerator cCodeGenerator = new CCodeGenerator();
                            cCodeGenerator.uiStatusBoxMain = _uiStatusBox;
                            cCodeGenerator.GenerateCode(sExportFile);
                            Thread.Sleep(10);
                            // Each ELREVIA step below is given this log path; it is read back
                            // afterwards to find the warning and error summary.
                            string sCommandFile = sTestCase.TargetFolder + "\\" + sTestCase.Name + ".log";
                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: Neues Projekt erzeugen", sTestCase.Name, iCnt++));
                            // Every command list starts with "query off ok", so ELREVIA is asked
                            // to suppress queries for each separate call.
                            _cElreviaInterface.ExecuteCommand(sCommandFile, new string[] { "query off ok", "file new" });

                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: TargetID ändern", sTestCase.Name, iCnt++));
                            _cElreviaInterface.ExecuteCommand(sCommandFile, new string[] { "query off ok" , "target " + sTestCase.TargetID });
                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: Projekt importieren", sTestCase.Name, iCnt++));
                            _cElreviaInterface.ExecuteCommand(sCommandFile, new string[] { "query off ok", "project import \"" + sExportFile + "\"" });
                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: Compile", sTestCase.Name, iCnt++));
                            _cElreviaInterface.ExecuteCommand(sCommandFile, new string[] { "query off ok", "project compile" });
                            Thread.Sleep(10);

                            if (File.Exists(sCommandFile))
                            {
                                StreamReader cReader = new StreamReader(sCommandFile);
                                List<string> cListOfLines = new List<string>();
                                while (!cReader.EndOfStream)
                                {
                                    cListOfLines.Add(cReader.ReadLine());
                                }
                                cReader.Close();

                                // Find returns null when no line contains "Warnung(en)", leaving
                                // the description null.
                                sTestCase.Description = cListOfLines.Find(x => x.IndexOf("Warnung(en)") != -1);
                            }

                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: Projekt speichern", sTestCase.Name, iCnt++));
                            // The project path is the log path with the extension ".pro".
                            _cElreviaInterface.ExecuteCommand2(sCommandFile, new string[] { "query off ok", "file saveas \"" + Path.ChangeExtension(sCommandFile, ".pro") + "\"" });
                            dlgUpdateGUI.Invoke(new CGUIUpdate("ELREVIA: Projekt schließen", sTestCase.Name, iCnt++));
                            // The close step is given the relative path Command.log rather than
                            // sCommandFile.
                            _cElreviaInterface.ExecuteCommand2("Command.log", new string[] { "query off ok", "file close" });
                            Thread.Sleep(10);

                            // The log is read again after the save and replaces the description
                            // set after compile. If the file is missing, the error text set below
                            // can never match the success pattern.
                            if (File.Exists(sCommandFile))
                            {
                                StreamReader cReader = new StreamReader(sCommandFile);
                                List<string> cListOfLines = new List<string>();
                                while (!cReader.EndOfStream)
                                {
                                    cListOfLines.Add(cReader.ReadLine());
                                }
                                sTestCase.Description = cListOfLines.Find(x => x.IndexOf("Warnung(en)") != -1);
                                cReader.Close();
                            }
                            else
                            {
                                sTestCase.Description = "Fehler, konnte Logging der Datei '" + sCommandFile + "' nicht laden.";
                            }

                            // Success needs a summary containing "0 Fehler" at the start or after
                            // a non-digit. Example: "0 Fehler, 2 Warnung(en)" passes. "10 Fehler"
                            // fails because the 0 follows the digit 1. A null description fails.
                            sTestCase.Result = sTestCase.Description != null && Regex.IsMatch(sTestCase.Description, @"(^|\D)0 Fehler") ? CTestCase.ENUM_STATUS.Success : CTestCase.ENUM_STATUS.Error;
                            dlgUpdateDGV.Invoke(sTestCase);
                            dlgUpdateGUI.Invoke(new CGUIUpdate("Result: Test abgeschlossen", sTestCase.Name, iCnt++));
                            Thread.Sleep(10);
                        }
                    }
                }
            }
            // A null update is sent once after the loop, even when no case was selected.
            dlgUpdateGUI.Invoke(null);
        }

        /// <summary>
        /// Selects the elements that the export will map for the chosen test kind and gives them
        /// event variable names. It then names the object variables of every leaf attribute.
        /// </summary>
        private void EditTestCase(CTestCase cTestCase)
        {
            string sNameObject = "_AttributeVar_";
            string sEvents = "_EventVar_";
            int iCnt = 0;
            int iSelectedCnt = 0;

            // Clears every selection, including ones left over from the previous case.
            foreach (IBaseElement cEle in CGlobal.cClientProject)
            {
                cEle.Checked = false;
            }
            
            
            // TestIndex 0 to 3 choose the element kinds. Any other value selects nothing but still
            // names the attribute variables below.
            if (cTestCase.TestIndex == 0)
            {
                foreach (IBaseElement cEle in CGlobal.cClientProject.FindAll(x => x is CGoose))
                {
                    cEle.Checked = true;
                    cEle.Event_NodeChecked(true, false);

                    // iCnt is shared by all loops, so names stay unique. Example: the first GOOSE
                    // gets _EventVar_0000 and _EventVar_0001, the next gets 0002 and 0003, and the
                    // reports continue from there.
                    cEle.SetProperty(@"GooseReadVariable", sEvents + (iCnt++).ToString("X4"));
                    cEle.SetProperty(@"GooseWriteVariable", sEvents + (iCnt++).ToString("X4"));
                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
                foreach (IBaseElement cEle in CGlobal.cClientProject.FindAll(x => x is CReport))
                {
                    cEle.Checked = true;
                    cEle.Event_NodeChecked(true, false);

                    cEle.SetProperty(@"ReportReadVariable", sEvents + (iCnt++).ToString("X4"));
                    cEle.SetProperty(@"ReportWriteVariable", sEvents + (iCnt++).ToString("X4"));
                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
                foreach (IBaseElement cEle in CGlobal.cClientProject.GetElementsByType(typeof(CFunctionConstraint)))
                {
                    cEle.Checked = true;
                    cEle.Event_NodeChecked(true, false);

                    cEle.SetProperty(@"ReadVariable", sEvents + (iCnt++).ToString("X4"));
                    cEle.SetProperty(@"WriteVariable", sEvents + (iCnt++).ToString("X4"));
                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
            }
            else if (cTestCase.TestIndex == 1)
            {
                foreach (IBaseElement cEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataObject)))
                {
                    cEle.Checked = true;
                    cEle.Event_NodeChecked(true, false);

                    cEle.SetProperty(@"ReadVariable", sEvents + (iCnt++).ToString("X4"));
                    cEle.SetProperty(@"WriteVariable", sEvents + (iCnt++).ToString("X4"));

                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
            }
            else if (cTestCase.TestIndex == 2)
            {
                foreach (IBaseElement cEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataAttribute)))
                {
                    cEle.Checked = true;
                    cEle.Event_NodeChecked(true, false);

                    cEle.SetProperty(@"ReadVariable", sEvents + (iCnt++).ToString("X4"));
                    cEle.SetProperty(@"WriteVariable", sEvents + (iCnt++).ToString("X4"));
                    DeselectArrayStructItems(cEle);
                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
            }
            else if (cTestCase.TestIndex == 3)
            {
                Random cRnd = new Random();
                // Matches exact types only, so subclasses of these three types are not included.
                List<IBaseElement> cListOfFC_DO_DA = CGlobal.cClientProject.FindAll(x => x.GetType() == typeof(CFunctionConstraint) || x.GetType() == typeof(CDataObject) || x.GetType() == typeof(CDataAttribute));

                // Makes one random pick per ten candidates. Example: 250 candidates give 25 picks.
                // An element may be picked more than once, and each pick gives it new variable
                // names.
                for (int i = 0; i < (cListOfFC_DO_DA.Count / 10); i++)
                {
                    IBaseElement ele = cListOfFC_DO_DA[cRnd.Next(cListOfFC_DO_DA.Count - 1)];
                    ele.Checked = true;
                    ele.Event_NodeChecked(true, false);

                    ele.SetProperty(@"ReadVariable", sEvents + (iCnt++).ToString("X4"));
                    ele.SetProperty(@"WriteVariable", sEvents + (iCnt++).ToString("X4"));
                    DeselectArrayStructItems(ele);
                    if (CheckSelectCount(cTestCase, iSelectedCnt++)) { break; }
                }
            }

            // Uses a separate counter from the event names, so object variables start again at
            // _AttributeVar_0000.
            int iCnt2 = 0;
            foreach (IBaseElement cEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataAttribute)))
            {
                // Only attributes with no sub-elements get object variables, whether or not they
                // were selected above.
                if (!CGlobal.cClientProject.HaveSubElements(cEle.ID)){
                    cEle.SetProperty(@"ObjectVariable", sNameObject + (iCnt2++).ToString("X4"));
                    cEle.SetProperty(@"ObjectVariableWrite", sNameObject + (iCnt2++).ToString("X4"));
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain while each parent is a CDataAttribute and collects those
        /// parents. The element is unchecked if any of them is an ArrayIx. This unchecks only the
        /// Checked flag after Event_NodeChecked has already run.
        /// </summary>
        private void DeselectArrayStructItems(IBaseElement iEle)
        {
            List<CDataAttribute> cListOfArrayStruct = new List<CDataAttribute>();
            Guid IDParent = iEle.IDParent;
            while (true)
            {
                IBaseElement cEle = CGlobal.cClientProject.GetParent(IDParent);
                if (cEle.GetType()==typeof(CDataAttribute))
                {
                    cListOfArrayStruct.Add(cEle as CDataAttribute);
                    IDParent = cEle.IDParent;
                }
                else
                {
                    break;
                }
            }

            if (cListOfArrayStruct.Exists(x => x.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx))
            {
                iEle.Checked = false;
            }
        }

        /// <summary>
        /// Receives the count before the increment. Example: the ESE limit returns true when 401 is
        /// passed, so a loop stops after its 402nd element; for other targets it stops after the
        /// 802nd.
        /// </summary>
        private bool CheckSelectCount(CTestCase cTestCase, int iCnt)
        {
            if (cTestCase.Target == CTestCase.ENUM_TARGET.ESE)
            {
                if (iCnt > 400)
                {
                    return true;
                }
            }
            else
            {
                if (iCnt > 800)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Errors while closing are ignored, including when ELREVIA was never started.
        /// </summary>
        public void Close()
        {
            try
            {
                _pElrevia.CloseMainWindow();
                // Sends the close command after asking the main window to close. Its log goes to
                // the relative path Command.log.
                _cElreviaInterface.ExecuteCommand2("Command.log", new string[] { "query off ok", "file close" });
            }
            catch (Exception)
            {
            }
        }
    }


}
