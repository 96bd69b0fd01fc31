/*
 * Runs the configurator's jobs end to end against the real main window. Each test gets a FormMain
 * from UiThread.Run, drives menus, context menus and the property box, and checks the result in
 * Cglobal.DNP3Project, the tree, the status box or the files written. UiThread's answers for
 * dialogs are set up before the click that opens the dialog. Private controls and handlers are
 * reached by reflection through Field, Click and ContextClick. Two tests also start the program as
 * its own process under mono, once with a command file and once driven through a pipe tool. The
 * assembly runs its tests one at a time, since they all share one project and one window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.GUI;
using DNP3Konfigurator.GUI.Help;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DNP3Konfigurator.Tests
{
    /// <summary>
    /// One test per job of the configurator, driven through the main window.
    /// </summary>
    public class JobTests
    {
        static T Elem<T>() where T : class, IBaseConfElement
        {
            // Returns the first element of type T, or null when there is none. The tests use null
            // to check that something was not added or is gone.
            return Cglobal.DNP3Project.OfType<T>().FirstOrDefault();
        }

        static List<T> All<T>()
        {
            return Cglobal.DNP3Project.OfType<T>().ToList();
        }

        static object Field(object o, string sName)
        {
            // Reads a private instance field by name. With a wrong name, GetField returns null and
            // the GetValue call throws.
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Clicks a menu item, toolbar button or context menu entry of the main window.
        /// </summary>
        static void Click(FormMain f, string sItem)
        {
            // The handler shared by menu, toolbar and context items is called with the item as the
            // sender, and the item is found by its field name.
            f.GetType().GetMethod("MenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new[] { Field(f, sItem), EventArgs.Empty });
        }

        /// <summary>
        /// Right-clicks the element's node (the mouse over it, button down and up as the tree gets them)
        /// and clicks the item of the context menu that opens.
        /// </summary>
        static void ContextClick(FormMain f, IBaseConfElement elem, string sItem)
        {
            // A point 5 pixels inside the node's bounds lands on the node itself.
            Point p = elem.ReferenceNode.Bounds.Location + new Size(5, 5);
            // The mouse pointer is put on the same spot, in screen coordinates, as it would be for
            // a real right click.
            Cursor.Position = f.tvProject.PointToScreen(p);
            // wParam is 2 (MK_RBUTTON) on button down and 0 on button up. lParam packs the client
            // point with Y in the high word and X in the low word, so the point (5, 20) becomes 20
            // << 16 | 5.
            foreach (int iMsg in new[] { 0x204, 0x205 })   // WM_RBUTTONDOWN, WM_RBUTTONUP
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f.tvProject, new object[] { Message.Create(f.tvProject.Handle, iMsg, (IntPtr)(iMsg == 0x204 ? 2 : 0), (IntPtr)(p.Y << 16 | p.X)) });
            // The right click must have selected the node before the menu is used.
            Assert.Same(elem.ReferenceNode, f.tvProject.SelectedNode);
            ToolStripItem miItem = (ToolStripItem)Field(f, sItem);
            // The menu shows only the entries that fit the node; if the item is hidden, the test
            // fails with the item's name as the message.
            Assert.True(miItem.Visible, sItem);
            miItem.PerformClick();
            // The menu is closed, so the next right click opens it afresh.
            f.tvProject.ContextMenuStrip.Close();
        }

        static List<string> Messages(FormMain f)
        {
            DataGridView dgv = (DataGridView)Field(f.uiStatusBoxMain, "dgvStatus");
            // Column 2 of the status grid holds the message text.
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToList();
        }

        /// <summary>
        /// Serial server and one data point per group: the smallest project that passes the check.
        /// </summary>
        static void SmallProject(FormMain f)
        {
            f.AddServer(typeof(CServerSerial));
            foreach (Type t in new[] { typeof(CGrpBinaryInput), typeof(CGrpDoubleBinInput), typeof(CGrpBinaryOutput),
                                       typeof(CGrpCounter), typeof(CGrpAnalogInput), typeof(CGrpAnalogOutput) })
            {
                // Each group is found by its exact type, and one data point is added to it.
                f.AddObject(Cglobal.DNP3Project.Find(x => x.GetType() == t));
            }
        }

        [Fact]
        public void Job01_NewProject_HasLinkAndApplicationLayerWithSixGroups()
        {
            UiThread.Run(f =>
            {
                f.AddServer(typeof(CServerSerial));
                // The question that New asks is answered by its middle button, set up before the
                // click.
                UiThread.OnNext<FormMessageBoxYN>(x => ((Button)Field(x, "btnFormMessageBoxYN_Middle")).PerformClick());
                Click(f, "tsNew");
                // After New, the server added first is gone.
                Assert.Null(Elem<CServerSerial>());
                TreeNode tnRoot = f.tvProject.Nodes[0];
                Assert.IsType<CConfiguration>(tnRoot.Tag);
                // The root holds exactly the link layer and the application layer, in that order.
                Assert.Equal(new[] { typeof(CLinkLayer), typeof(CApplLayer) }, tnRoot.Nodes.Cast<TreeNode>().Select(n => n.Tag.GetType()));
                Assert.Equal(new[] { "Binary inputs", "Double bit inputs", "Binary outputs", "Counters", "Analog inputs", "Analog outputs" },
                             tnRoot.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Each element points back to its own tree node.
                Assert.Same(tnRoot, ((IBaseConfElement)tnRoot.Tag).ReferenceNode);
            });
        }

        [Fact]
        public void Job02_SaveAndOpen_RoundTripsServersPointsAndValues()
        {
            UiThread.Run(f =>
            {
                string sFile = Path.Combine(TestDir.Create(), "project.xml");
                SmallProject(f);
                // "5" is a stored baud rate code, not a rate; Job03 shows that 19200 is stored as
                // "4".
                Elem<CServerSerial>().SetPropertyValueByName("Baudrate", "5");
                Elem<CBinaryInput>().SetPropertyValueByName("DatapointName", "Breaker 1");
                // The file dialog answer is set before the menu click opens the dialog.
                UiThread.AnswerFileDialog(sFile);
                Click(f, "miMenuItem1_SaveAs");
                // On failure the message shows the UI log.
                Assert.True(File.Exists(sFile), string.Join("|", UiThread.Log));

                // NewProject is called directly, so the open below has to bring back everything
                // that was saved.
                f.NewProject();
                Assert.Null(Elem<CServerSerial>());
                UiThread.AnswerFileDialog(sFile);
                Click(f, "tsOpen");

                Assert.Equal("5", Elem<CServerSerial>().GetPropertyValueByName("Baudrate"));
                Assert.Equal("Breaker 1", Elem<CBinaryInput>().GetPropertyValueByName("DatapointName"));
                // Six data points come back, one per group.
                Assert.Equal(6, Cglobal.DNP3Project.Count(x => x is IObject));
                Assert.Equal(sFile, f.sProjectPath);
                // Opening rebuilds the link from each point to its tree node.
                Assert.NotNull(Elem<CBinaryInput>().ReferenceNode);
            });
        }

        [Fact]
        public void Job03_PropertyBox_EditsValuesAndOpensHelpAndParameterDialogs()
        {
            UiThread.Run(f =>
            {
                CServerSerial cSerial = (CServerSerial)f.AddServer(typeof(CServerSerial));
                ComboBox cbxBaud = (ComboBox)cSerial.GetPropertyByName("Baudrate").Control;
                cbxBaud.SelectedItem = "19200";
                // Choosing "19200" in the combo box stores "4", the item's code, not its text.
                Assert.Equal("4", cSerial.GetPropertyValueByName("Baudrate"));

                // CloseNext is set up before the help button is clicked, and its result is read
                // afterwards; a non-null result means the window came up.
                var fHelp = UiThread.CloseNext<FormHelp_Unsolicited>();
                ((Button)cSerial.GetPropertyByName("Unsolicited_Help").Control).PerformClick();
                Assert.NotNull(fHelp());

                CAnalogInput cAI = (CAnalogInput)f.AddObject(Elem<CGrpAnalogInput>());
                ((CheckBox)cAI.GetPropertyByName("AnalogInput_ProcessVar_Label").Control).Checked = true;
                var fScaling = UiThread.CloseNext<FormHelp_Scaling>();
                ((Button)cAI.GetPropertyByName("AnalogInput_Scaling_Help").Control).PerformClick();
                Assert.NotNull(fScaling());

                f.tvProject.SelectedNode = f.tvProject.Nodes[0];
                CConfiguration cConf = Elem<CConfiguration>();
                ((CheckBox)cConf.GetPropertyByName("SecAuth").Control).Checked = true;
                // Checking SecAuth makes its dialog button visible.
                Assert.True(cConf.GetPropertyByName("SecAuth_Dlg").IsVisible);
                var fSecAuth = UiThread.CloseNext<FormAdditionalParameter>();
                ((Button)cConf.GetPropertyByName("SecAuth_Dlg").Control).PerformClick();
                Assert.NotNull(fSecAuth());
                // SecAuthVar is edited through a combo box.
                Assert.IsType<ComboBox>(cConf.GetPropertyByName("SecAuthVar").Control);

                // a refused value, then another node: the error mark shows and the program goes on
                TextBox tbxTask = (TextBox)cConf.GetPropertyByName("TaskTime").Control;
                // The box is focused, given text, and then left, so the value it holds is checked.
                tbxTask.Focus();
                tbxTask.Text = "abc";
                f.tvProject.Focus();
                // The refused text leaves an error on the text box in the error provider.
                Assert.NotEmpty(((ErrorProvider)Field(f.uiPropertyBox, "epErrorProvider")).GetError(tbxTask));
                f.tvProject.SelectedNode = cSerial.ReferenceNode;
                // About a second of message pumping after the node change, so the work queued by
                // the switch runs inside the test.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            });
        }

        [Fact]
        public void Job04_AddServersAndPoints_WithinLimits_DeleteRenumbers()
        {
            UiThread.Run(f =>
            {
                // The Ethernet server is added through the context menu of the link layer.
                ContextClick(f, Elem<CLinkLayer>(), "miContext_AddEthernet");
                Assert.NotNull(Elem<CServerEthernet>());
                // A second Ethernet server is refused: AddServer returns null.
                Assert.Null(f.AddServer(typeof(CServerEthernet)));
                for (int i = 0; i < 3; i++)
                    ContextClick(f, Elem<CLinkLayer>(), "miContext_AddSerial");
                Assert.Equal(3, All<CServerSerial>().Count);
                Assert.Null(f.AddServer(typeof(CServerSerial)));   // Ethernet with one client + 3 serial = 4 connectors

                IBaseConfElement cGroup = Elem<CGrpBinaryInput>();
                for (int i = 0; i < 3; i++)
                {
                    ContextClick(f, cGroup, "miContext_AddObject");
                }
                List<CBinaryInput> lPoints = All<CBinaryInput>();
                // New points get the indexes 0, 1 and 2, in order.
                Assert.Equal(new[] { 0, 1, 2 }, lPoints.Select(x => x.Index));

                ContextClick(f, lPoints[0], "miContext_Delete");
                // Deleting index 0 renumbers the rest: the old 1 and 2 become 0 and 1.
                Assert.Equal(new[] { 0, 1 }, All<CBinaryInput>().Select(x => x.Index));
                Assert.Equal(2, cGroup.ReferenceNode.Nodes.Count);
                // Node texts start with the three-digit index, so the first reads [000].
                Assert.StartsWith("[000]", cGroup.ReferenceNode.Nodes[0].Text);

                // Counters are filled straight into the model up to C_MAX_OBJECTS, without going
                // through the UI; the next add through the form must be refused.
                for (int i = All<CCounter>().Count; i < Cglobal.C_MAX_OBJECTS; i++)
                    Cglobal.DNP3Project.AddObjectToGroup(typeof(CGrpCounter), new CCounter());
                Assert.Null(f.AddObject(Elem<CGrpCounter>()));
            });
        }

        [Fact]
        public void Job05_PlausibilityCheck_ShowsMessages_DoubleClickSelectsNode_DeleteClears()
        {
            UiThread.Run(f =>
            {
                f.AddServer(typeof(CServerSerial));
                // Two serial servers with their default settings both use COM port 2, which the
                // check reports.
                f.AddServer(typeof(CServerSerial));
                Click(f, "tsCheck");

                List<string> lMessages = Messages(f);
                Assert.Contains("There is no data point.", lMessages);
                Assert.Contains("COM port 2 is used more than once.", lMessages);

                f.tvProject.SelectedNode = f.tvProject.Nodes[0];
                DataGridView dgv = (DataGridView)Field(f.uiStatusBoxMain, "dgvStatus");
                // The current cell is put on the row of the duplicate port message, column 2.
                dgv.CurrentCell = dgv.Rows[lMessages.IndexOf("COM port 2 is used more than once.")].Cells[2];
                // The double-click handler is called by reflection, and it must select the server
                // node the message belongs to.
                f.uiStatusBoxMain.GetType().GetMethod("dgvStatus_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f.uiStatusBoxMain, new object[] { dgv, EventArgs.Empty });
                Assert.IsType<CServerSerial>(f.tvProject.SelectedNode.Tag);

                string sCsv = Path.Combine(TestDir.Create(), "messages.csv");
                UiThread.AnswerFileDialog(sCsv);
                ((ToolStripMenuItem)Field(f.uiStatusBoxMain, "_tsmiSaveAs")).PerformClick();
                // In the saved CSV, severity and text are joined by a semicolon.
                Assert.Contains("Error;There is no data point.", File.ReadAllText(sCsv));

                ((ToolStripMenuItem)Field(f.uiStatusBoxMain, "_tsmiDelete")).PerformClick();
                // Delete empties the status box.
                Assert.Empty(Messages(f));
            });
        }

        [Fact]
        public void Job06_GenerateCode_WritesExpWithEmbeddedProject()
        {
            UiThread.Run(f =>
            {
                string sExp = Path.Combine(TestDir.Create(), "DNP3.exp");
                SmallProject(f);
                UiThread.AnswerFileDialog(sExp);
                Click(f, "tsCodeGen");
                Assert.True(File.Exists(sExp), string.Join("|", UiThread.Log));

                string sCode = File.ReadAllText(sExp);
                // The generated file must hold the main program, a one-element array for group 1,
                // the serial block on COM 2 at 9600 baud, the call of the first app link, and the
                // embedded project description.
                Assert.Contains("PROGRAM prgDNP3_Main", sCode);
                Assert.Contains("aGr001                          : ARRAY[0..0] OF fbDNP3_Gr001", sCode);
                Assert.Contains("fbCom := (COMPORT := 2, BAUDRATE := BAUD_9600", sCode);
                Assert.Contains("gafbDNP3_AppLink[1]();", sCode);
                Assert.Contains("</DNP3ProjectDescription>", sCode);
                Assert.Contains("uDA_MaxBinI_Index\t\t\t:= 7,", sCode);   // the binary input's eight points, not the double bit input
                // The file ends with END_FUNCTION once trailing whitespace is trimmed.
                Assert.EndsWith("END_FUNCTION", sCode.TrimEnd());

                // the IDE hands the .exp back: the project is read from it again
                f.NewProject();
                // ReadExpProject returns true and brings back the six points from the embedded
                // description.
                Assert.True(f.ReadExpProject(sExp));
                Assert.Equal(6, Cglobal.DNP3Project.Count(x => x is IObject));
            });
        }

        [Fact]
        public void Job07_VariableNames_AreGeneratedForTheSelectedGroup()
        {
            UiThread.Run(f =>
            {
                IBaseConfElement cGroup = Elem<CGrpBinaryInput>();
                f.AddObject(cGroup);
                f.AddObject(cGroup);
                f.tvProject.SelectedNode = cGroup.ReferenceNode;
                Click(f, "tsTreeVarGen");

                // The names are built from BI, the three-digit index and a suffix: BI_000_Status
                // and BI_001_Status.
                Assert.Equal(new[] { "BI_000_Status", "BI_001_Status" }, All<CBinaryInput>().Select(x => x.GetPropertyValueByName("BinaryInput_Var_Bit0")));
                // The online input of the second point is named BI_001_Online.
                Assert.Equal("BI_001_Online", All<CBinaryInput>()[1].GetPropertyValueByName("inpQuInput_Online"));
                // The group node's text shows the generated name.
                Assert.Contains("BI_000_Status", cGroup.ReferenceNode.Text);
            });
        }

        [Fact]
        public void Job08_CsvExportAndImport_OfAGroup()
        {
            UiThread.Run(f =>
            {
                string sCsv = Path.Combine(TestDir.Create(), "ai.csv");
                IBaseConfElement cGroup = Elem<CGrpAnalogInput>();
                // AddObject returns the new point, so its property is set straight away: the first
                // point gets a name and the second gets var type 3.
                f.AddObject(cGroup).SetPropertyValueByName("DatapointName", "Temperature");
                f.AddObject(cGroup).SetPropertyValueByName("AnalogInput_VarType", "3");
                f.tvProject.SelectedNode = cGroup.ReferenceNode;
                UiThread.AnswerFileDialog(sCsv);
                Click(f, "miMenuItem2_CsvExport");
                // The file starts with a version line.
                Assert.StartsWith("Version;2.0.0;", File.ReadLines(sCsv).First());

                f.NewProject();
                // The fresh project holds one analog input before the import.
                f.AddObject(Elem<CGrpAnalogInput>());
                UiThread.AnswerFileDialog(sCsv);
                // The import's question is answered before the import click.
                UiThread.OnNext<FormMessageBox>(x => ((Button)Field(x, "btnFormMessageBox_Left")).PerformClick());   // replace
                Click(f, "miMenuItem2_CsvImport");
                List<CAnalogInput> lAI = All<CAnalogInput>();
                // The import leaves two points, not three: the point that was there before is
                // replaced.
                Assert.Equal(2, lAI.Count);
                Assert.Equal("Temperature", lAI[0].GetPropertyValueByName("DatapointName"));
                Assert.Equal("3", lAI[1].GetPropertyValueByName("AnalogInput_VarType"));
                // The tree shows the same two points.
                Assert.Equal(2, Elem<CGrpAnalogInput>().ReferenceNode.Nodes.Count);
            });
        }

        [Fact]
        public void Job09_DeviceProfile_ExportAndImport()
        {
            UiThread.Run(f =>
            {
                string sXml = Path.Combine(TestDir.Create(), "profile.xml");
                SmallProject(f);
                Elem<CConfiguration>().SetPropertyValueByName("UserOutstationName", "Station 7");
                Elem<CBinaryInput>().SetPropertyValueByName("DatapointName", "Door");
                Elem<CGrpBinaryInput>().SetPropertyValueByName("BIGrpVariationStatic", "1");
                // The log is cleared, so only the export's messages are compared.
                UiThread.Log.Clear();
                UiThread.AnswerFileDialog(sXml);
                Click(f, "miMenuItem2_DevProfileExport");
                Assert.Equal(new[] { "File profile.xml written." }, UiThread.Log);   // no schema warnings

                f.NewProject();
                UiThread.AnswerFileDialog(sXml);
                Click(f, "miMenuItem2_DevProfileImport");
                // The log is not cleared between the steps, so the import must add nothing to it.
                Assert.Equal(new[] { "File profile.xml written." }, UiThread.Log);
                Assert.Equal("Station 7", Elem<CConfiguration>().GetPropertyValueByName("UserOutstationName"));
                Assert.Equal("t#0s", Elem<CConfiguration>().GetPropertyValueByName("TimeSync"));   // exported as "never"
                Assert.Equal("Door", Elem<CBinaryInput>().GetPropertyValueByName("DatapointName"));
                Assert.Equal("1", Elem<CGrpBinaryInput>().GetPropertyValueByName("BIGrpVariationStatic"));
                Assert.NotNull(Elem<CServerSerial>());
                // On failure the message lists the element types and the XML that was written.
                Assert.True(6 == Cglobal.DNP3Project.Count(x => x is IObject), string.Join("|", Cglobal.DNP3Project.Select(x => x.GetType().Name)) + File.ReadAllText(sXml));
            });
        }

        [Fact]
        public void Job10_AutomationFile_ImportsGeneratesCodeAndCloses()
        {
            // One fresh folder holds the project, the output and the command file, and it is also
            // the child program's TMPDIR.
            string sDir = TestDir.Create();
            string sProject = Path.Combine(sDir, "project.xml");
            string sExp = Path.Combine(sDir, "out.exp");
            UiThread.Run(f =>
            {
                SmallProject(f);
                // SaveProject writes the project without a dialog.
                f.SaveProject(sProject);
            });
            // The command file holds one command per line, with its argument after "|": set the
            // target, import the project, generate code, close.
            File.WriteAllLines(Path.Combine(sDir, "cmd.txt"), new[] { "settarget|oblerio_ipc", "import|" + sProject, "generatecode|" + sExp, "close" });

            string sExe = Path.Combine(ProgramDir(), "DNP3Konfigurator.exe");
            // The program runs under mono with "en" and "CMD:" followed by the command file path.
            // Its output is redirected so that it can appear in the failure message.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + sExe + "\" en CMD:" + Path.Combine(sDir, "cmd.txt")) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            psi.EnvironmentVariables["TMPDIR"] = sDir;
            using (Process p = Process.Start(psi))
            {
                // The child gets one minute to run the commands and exit.
                Assert.True(p.WaitForExit(60000), "program did not close");
                Assert.True(File.Exists(sExp), p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd());
            }
            string sCode = File.ReadAllText(sExp);
            // The generated code carries the target set in the command file.
            Assert.Contains("C_DNP3_TARGET", sCode);
            Assert.Contains("ENUMDNP3_TARGET_IPC", sCode);
        }

        static string ProgramDir()
        {
            // the program from its own output folder, where its config redirects System.Resources.Extensions
            // and maps the pipe calls to libwin32.so
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../005_DNP3Konfigurator/bin/Debug/net48"));
        }

        static string Run(string sExe, string sArgs, string sTempDir)
        {
            ProcessStartInfo psi = new ProcessStartInfo(sExe, sArgs) { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["TMPDIR"] = sTempDir;
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before waiting, so a full pipe cannot stall
                // the child while the test waits for it.
                string sOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Null characters and line breaks around the answer are trimmed.
                return sOut.Trim('\0', '\n', '\r');
            }
        }

        [Fact]
        public void Job11_IdePipe_StatusGencodeOpenClose()
        {
            string sDir = TestDir.Create();
            string sProject = Path.Combine(sDir, "project.xml");
            UiThread.Run(f =>
            {
                SmallProject(f);
                f.SaveProject(sProject);
            });
            // The program starts with a language, a project file and a station name, and stays
            // open for the pipe.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramDir(), "DNP3Konfigurator.exe") + "\" en \"" + sProject + "\" Station1") { UseShellExecute = false };
            psi.EnvironmentVariables["TMPDIR"] = sDir;
            using (Process p = Process.Start(psi))
            {
                // The pipe tool sits next to the program.
                string sPipe = Path.Combine(ProgramDir(), "ElreViaPipe");
                try
                {
                    // gencode is acknowledged with "ack". Status then answers "codeda", and the
                    // code file lies in the TMPDIR folder.
                    Assert.Equal("ack", Run(sPipe, "DNP3Pipe gencode", sDir));
                    Assert.Equal("codeda", Run(sPipe, "DNP3Pipe status", sDir));
                    Assert.Contains("</DNP3ProjectDescription>", File.ReadAllText(Path.Combine(sDir, "DNP3.exp")));
                    // Open with a folder and close both answer "ok", and close ends the program.
                    Assert.Equal("ok", Run(sPipe, "DNP3Pipe open " + sDir, sDir));
                    Assert.Equal("ok", Run(sPipe, "DNP3Pipe close", sDir));
                    Assert.True(p.WaitForExit(20000), "program did not close");
                }
                finally
                {
                    // A program still running after a failed assert is killed, so it does not
                    // outlive the test.
                    if (!p.HasExited) p.Kill();
                }
            }
        }

        [Fact]
        public void Job11_TargetSettings_FromTheIde_SetTheTarget()
        {
            UiThread.Run(f =>
            {
                string sProject = Path.Combine(TestDir.Create(), "project.xml");
                f.SaveProject(sProject);
                // The settings file goes into the program's temp directory under a fixed name.
                string sFile = Cglobal.sTempDirectory + @"\TargetSettings.xml";
                File.WriteAllText(sFile, "<target-settings><configuration-id>11990</configuration-id></target-settings>");
                // ReadTarget reads the file before the project is opened.
                Cglobal.ReadTarget();
                f.OpenProject(sProject);   // as at the start with a project file
                // The configuration id in the file must select the 87x target, whose event buffer
                // size has a maximum of 8000.
                Assert.Equal(Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_87x, Cglobal.eCurrentTarget);
                Assert.Equal("8000", Elem<CConfiguration>().GetPropertyByName("EventBufferSize").Value.Max);
                // The settings file is deleted after it is read.
                Assert.False(File.Exists(sFile));
            });
        }

        [Fact]
        public void Job12_InfoBoxShowsLogo_HelpEntryOnlyWithPdf()
        {
            UiThread.Run(f =>
            {
                // ShowInfo(false) returns the info window, and using disposes it afterwards.
                using (Form fInfo = f.ShowInfo(false))
                {
                    Assert.NotNull(fInfo.Controls.OfType<PictureBox>().Single().Image);
                    Assert.Contains("DNP3 Configurator", fInfo.Controls.OfType<Label>().Single().Text);
                }
                ToolStripMenuItem miHelp = (ToolStripMenuItem)Field(f, "miMenuItem3_HelpEntry");
                // Without the help PDF, the help entry is not available.
                Assert.False(miHelp.Available);
            });
        }
    }
}
