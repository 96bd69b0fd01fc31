using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>Start without a licence, the IDE's pipe commands, the client and subscriber tabs and the tools of the program.</summary>
    [Collection("CGlobal")]
    public class JobsLater
    {
        static string Run(string sFile, string sArgs, int iTimeout = 30000)
        {
            var psi = new ProcessStartInfo(sFile, sArgs) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string sOut = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(iTimeout));
                return sOut.Trim();
            }
        }

        [Fact]
        public void Start_WithoutLicence_ShowsTheMessageAndCloses()
        {
            // As the README starts it: language only, no mode argument, so no licence.
            var psi = new ProcessStartInfo("mono", "61850ConfiguratorV3.exe en")
            { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            // Its IDE pipe in a folder of its own, so it does not take over the pipe of this test process.
            psi.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t010_" + Guid.NewGuid().ToString("N"))).FullName;
            using (var p = Process.Start(psi))
            {
                try
                {
                    // The licence message box (title "Error") comes up; the program waits on it.
                    string sWindow = Run("timeout", "30 xdotool search --sync --name ^Error$").Split('\n').First();
                    Assert.NotEqual("", sWindow);
                    Assert.False(p.HasExited);
                    Run("xdotool", "windowfocus --sync " + sWindow);
                    Run("xdotool", "key Return");
                    // OK closes the program.
                    Assert.True(p.WaitForExit(20000));
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }
        }

        /// <summary>The IDE's end of the pipe; the window's messages are pumped meanwhile, as the pipe thread hands its commands to it.</summary>
        static string Pipe(string sCommand)
        {
            var psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElreViaPipe"), "IEC61850V3Pipe " + sCommand)
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!p.HasExited && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(p.HasExited);
                return p.StandardOutput.ReadToEnd().Trim();
            }
        }

        /// <summary>Client tab: opens the SCL file and takes its server into the client project (FormImport, OK).</summary>
        internal static void ClientFromScl(string sIcd = null)
        {
            MainForm form = App.Form;
            if (sIcd == null)
            {
                App.ServerWithGGIO();
                sIcd = App.Temp("client.icd");
                new CAsyncLoadSave().SaveSCL_Client(App.Status, sIcd, form);
            }
            CAsyncLoadSave cLoad = new CAsyncLoadSave();
            cLoad.LoadSCL_ClientOverview(App.Status, sIcd, form);
            FormImport formImport = new FormImport(CGlobal.ENUM_61850_TARGET.Client, cLoad.SCLImportClient, sIcd);
            formImport.ShowConfiguration(!cLoad.LoadValid);
            TreeView tv = App.Field<TreeView>(formImport, "tvProject");
            TreeNode tnServer = tv.Nodes.Cast<TreeNode>().First(x => x.Tag is CServer);
            tnServer.Checked = true;
            App.Call(formImport, "Button_Click", App.Field<Button>(formImport, "btnOk"), EventArgs.Empty);
            Assert.Contains(CGlobal.cClientProject, x => x is CServer);
        }

        [Fact]
        public void IdeGencode_GeneratesTheClientCodeAndAnswersCodeDa()
        {
            MainForm form = App.Form;
            // The server check asks for an LPHD in the server.
            CLogicalNode ggio = App.ServerWithGGIO();
            if (!CGlobal.cServerProject.Exists(x => x is CLogicalNode && ((CLogicalNode)x).Name == "LPHD"))
                App.AddOnServerTab(CGlobal.cServerProject.Find(x => x.ID == ggio.IDParent), tn => tn.Tag is CLogicalNode && ((CLogicalNode)tn.Tag).Name == "LPHD");
            // New on the client tab (below its Yes/No question): the client project starts empty.
            CGlobal.cClientProject.Clear();
            App.Field<uiClient>(form, "uiClient").Clear();
            // A server from an SCL file without an OSI-AP-Title: it keeps the default AP title.
            ClientFromScl(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Browse", "ied1.icd"));
            // The name the client program gets in the PLC, typed into the server's properties.
            CServer cServer = (CServer)CGlobal.cClientProject.Last(x => x is CServer);
            cServer.SetProperty("ServerELREVIAName", "IED1");
            string sKeptTemp = CGlobal.sTempDirectory;
            // The IDE's "open <dir>" names the folder of the export file.
            CGlobal.sTempDirectory = Directory.CreateDirectory(App.Temp("ide")).FullName;
            string sExp = Path.Combine(CGlobal.sTempDirectory, "IEC61850C.exp");
            var messages = new System.Collections.Generic.List<string>();
            App.Status.EventNewStatusMessage += m => messages.Add(m.eType + " " + m.sMessage);
            // A generation that dies on its thread leaves the progress window up: closed after 20 s, the test fails instead of waiting for ever.
            var tDead = new System.Windows.Forms.Timer { Interval = 20000 };
            tDead.Tick += (s, e) => { tDead.Stop(); Application.OpenForms.OfType<FormLoad>().ToList().ForEach(f => f.Close()); };
            try
            {
                tDead.Start();
                IntPtr h = form.Handle;
                App.Call(form, "MainForm_Shown", form, EventArgs.Empty);
                Assert.Equal("ack", Pipe("importok"));
                Assert.Equal("ack", Pipe("gencode"));
                // The pipe thread hands "gencode" to the window, which runs OK.
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!File.Exists(sExp) && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                Assert.True(File.Exists(sExp), string.Join("\n", messages));
                Assert.Equal("codeda", Pipe("status"));
                Assert.Equal("busy", Pipe("status"));
                string sText = File.ReadAllText(sExp);
                // The client program of the server, called from the client task, and the project itself.
                Assert.Contains("PROGRAM prgIEC61850C_IED1", sText);
                Assert.Contains("aAPTitle := 16#29, 16#01, 16#87, 16#67, 16#01, byAPTitleLen := 5,", sText);
                // Neither an enable nor a status variable: no empty binding in the call.
                Assert.Matches(@"fbConnectionManager\(sIPAddress := [^,]+, paRequestList := ADR\(aRequestList\), wRequestListCnt := C_MAX_REQUESTLIST\);", sText);
                Assert.Equal(sText.Split(new[] { "\nFUNCTION_BLOCK " }, StringSplitOptions.None).Length, sText.Split(new[] { "\nEND_FUNCTION_BLOCK" }, StringSplitOptions.None).Length);
                Assert.Matches(@"TASK IEC61850ClientTask[^\n]*\r?\n(.*\r?\n)*?prgIEC61850C_IED1\(\)", sText);
                Assert.Contains("<IEC61850CProjectDescription", sText);

                // The IDE opens the configurator on that folder again: the project comes back from the .exp.
                CGlobal.cClientProject.Clear();
                Assert.Equal("ok", Pipe("open " + CGlobal.sTempDirectory));
                until = DateTime.Now.AddSeconds(20);
                while (!CGlobal.cClientProject.Exists(x => x is CServer && x.GetPropertyValueByName("ServerELREVIAName") == "IED1") && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                Assert.Equal("IED1", CGlobal.cClientProject.First(x => x is CServer).GetPropertyValueByName("ServerELREVIAName"));
            }
            finally
            {
                tDead.Stop();
                CGlobal.sTempDirectory = sKeptTemp;
            }
        }

        [Fact]
        public void IdeCancel_AnswersAbortInsteadOfClosing()
        {
            MainForm form = App.Form;
            IntPtr h = form.Handle;
            App.Call(form, "MainForm_Shown", form, EventArgs.Empty);
            Assert.Equal("ack", Pipe("importok"));
            // Nothing changed since the last save: no question, and with the IDE connected Cancel leaves closing to it.
            App.Field<uiServer>(form, "uiServer").ProjectChanged = false;
            App.Field<uiClient>(form, "uiClient").ProjectChanged = false;
            App.Call(form, "Button_Click", App.Field<Button>(form, "btnMain_Cancel"), EventArgs.Empty);
            Assert.False(form.IsDisposed);
            Assert.Equal("abort", Pipe("status"));
        }

        [Fact]
        public void IdeClose_ClosesTheWindow()
        {
            MainForm form = App.Form;
            IntPtr h = form.Handle;
            App.Call(form, "MainForm_Shown", form, EventArgs.Empty);
            App.Field<uiServer>(form, "uiServer").ProjectChanged = false;
            App.Field<uiClient>(form, "uiClient").ProjectChanged = false;
            bool xClosed = false;
            form.FormClosed += (s, e) => xClosed = true;
            try
            {
                Assert.Equal("ok", Pipe("close"));
                DateTime until = DateTime.Now.AddSeconds(10);
                while (!xClosed && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(20); }
                Assert.True(xClosed);
            }
            finally
            {
                // The program ends after "close": the next test starts a new window and pipe, as the IDE starts the program again.
                CDataExchange.NewState -= (CDataExchange.NewStateEventHandler)Delegate.CreateDelegate(typeof(CDataExchange.NewStateEventHandler), form, "CDataExchange_NewState");
                typeof(CDataExchange).GetField("_eRxPipeState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .SetValue(null, CDataExchange.ENUM_PIPE_RX_STATE.IDLE);
                App.Forget();
            }
        }

        /// <summary>A new client project holding the server of the SCL file, shown on the client tab (in front).</summary>
        static CServer NewClientWithServer(MainForm form, string sIcd = null)
        {
            CGlobal.cClientProject.Clear();
            App.Field<uiClient>(form, "uiClient").Clear();
            ClientFromScl(sIcd);
            App.Field<uiClient>(form, "uiClient").ShowConfiguration();
            App.Field<TabControl>(form, "tcTabControl").SelectedTab = App.Field<TabPage>(form, "tpClient");
            return (CServer)CGlobal.cClientProject.Last(x => x is CServer);
        }

        static TreeNode SelectOnClientTab(MainForm form, IBaseElement iElement)
        {
            TreeView tv = App.Field<TreeView>(App.Field<uiClient>(form, "uiClient"), "tvProject");
            tv.SelectedNode = App.Find(tv.Nodes, tn => tn.Tag == iElement);
            Assert.NotNull(tv.SelectedNode);
            return tv.SelectedNode;
        }

        [Fact]
        public void AutoVariableNames_ClientTab_NamesTheCheckedAttributes()
        {
            MainForm form = App.Form;
            CServer cServer = NewClientWithServer(form);
            cServer.SetProperty("ServerELREVIAName", "S1");
            TreeNode tnServer = SelectOnClientTab(form, cServer);
            tnServer.ExpandAll();
            // The user ticks one attribute in the tree.
            TreeNode tnDA = App.Find(tnServer.Nodes, tn => tn.Tag is CDataAttribute && tn.Nodes.Count == 0);
            tnDA.Checked = true;
            CDataAttribute cDA = (CDataAttribute)tnDA.Tag;
            Assert.Equal("", cDA.GetPropertyValueByName("ObjectVariable"));
            SelectOnClientTab(form, cServer);
            App.Call(form, "MenuItem_Click", App.Field<ToolStripButton>(form, "tsTreeVarAutoGen"), EventArgs.Empty);
            Assert.Equal(CGlobal.cClientProject.GetPathOfVarnames(cDA.ID, "_", typeof(CServer)) + "_Read", cDA.GetPropertyValueByName("ObjectVariable"));
        }

        [Fact]
        public void TreeKeys_ExpandAndCollapseTheSelectedClientNode()
        {
            MainForm form = App.Form;
            CServer cServer = NewClientWithServer(form);
            TreeNode tn = SelectOnClientTab(form, cServer);
            App.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(Keys.Multiply));
            Assert.True(tn.IsExpanded);
            Assert.True(tn.Nodes.Cast<TreeNode>().All(x => x.Nodes.Count == 0 || x.IsExpanded));
            App.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(Keys.Divide));
            Assert.False(tn.IsExpanded);
        }

        [Fact]
        public void F11_ChecksTheProject_TwoServersOnOneAddress()
        {
            MainForm form = App.Form;
            NewClientWithServer(form);
            ClientFromScl();
            var messages = new System.Collections.Generic.List<string>();
            App.Status.EventNewStatusMessage += m => messages.Add(m.sMessage);
            App.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(Keys.F11));
            Assert.Contains(CLanguageModel.GetText("sMsg_PCheck_ServerIP").Replace("###1", "127.0.0.1"), messages);
            // OK on the failing check exports nothing and keeps the change flag, so closing still asks.
            uiClient ui = App.Field<uiClient>(form, "uiClient");
            ui.ProjectChanged = true;
            App.Call(form, "Button_Click", App.Field<Button>(form, "btnMain_Ok"), EventArgs.Empty);
            Assert.True(ui.ProjectChanged);
        }

        [Fact]
        public void CleanUp_KeepsOnlyTheCheckedPathsOfTheClient()
        {
            MainForm form = App.Form;
            CServer cServer = NewClientWithServer(form);
            CDataAttribute cKeep = CGlobal.cClientProject.OfType<CDataAttribute>().First();
            cKeep.Checked = true;
            int iBefore = CGlobal.cClientProject.Count;
            // The server selected, Clean-up answered Yes: the tree shows the pruned project.
            SelectOnClientTab(form, cServer);
            Func<bool> fAsked = JobsServer.AnswerBox(DialogResult.Yes);
            App.Call(form, "MenuItem_Click", App.Field<ToolStripMenuItem>(form, "miMenuItem2_CleanUp"), EventArgs.Empty);
            Assert.True(fAsked());
            Assert.Same(cServer, App.Field<TreeView>(App.Field<uiClient>(form, "uiClient"), "tvProject").Nodes.Cast<TreeNode>().Single().Tag);
            Assert.True(CGlobal.cClientProject.Count < iBefore);
            Assert.Contains(cKeep, CGlobal.cClientProject);
            Assert.Contains(CGlobal.cClientProject, x => x.ID == cKeep.IDParent);
        }

        [Fact]
        public void EditionCombo_SetsTheServerEdition()
        {
            MainForm form = App.Form;
            // An empty server project (only its root): the edition changes without a question.
            IBaseElement[] aKept = CGlobal.cServerProject.ToArray();
            string sKept = CGlobal.sServerEdition;
            ToolStripComboBox cobx = App.Field<ToolStripComboBox>(form, "tsCobxServerStandard");
            try
            {
                CGlobal.cServerProject.RemoveAll(x => x.IDParent != Guid.Empty);
                cobx.SelectedIndex = 1;
                Assert.Equal("E2", CGlobal.sServerEdition);
                cobx.SelectedIndex = 0;
                Assert.Equal("E1", CGlobal.sServerEdition);
            }
            finally
            {
                CGlobal.cServerProject.Clear();
                CGlobal.cServerProject.AddRange(aKept);
                CGlobal.sServerEdition = sKept;
                cobx.SelectedItem = CGlobal.GetEditionText();
            }
        }

        [Fact]
        public void Info_ShowsProgramVersionAndNodeCounts()
        {
            MainForm form = App.Form;
            using (FormInfo dlg = new FormInfo())
            {
                dlg.Show();
                Assert.Equal(CLanguageModel.GetText("MainForm"), App.Field<Label>(dlg, "lblFormInfo_PRGName").Text);
                Assert.NotEqual("", App.Field<Label>(dlg, "lblFormInfo_PRGVersion_Val").Text);
                Assert.Equal(CGlobal.cServerProject.Count.ToString(), App.Field<Label>(dlg, "lblFormInfo_ServerNodeCnt_Val").Text);
                Assert.Equal(CGlobal.cClientProject.Count.ToString(), App.Field<Label>(dlg, "lblFormInfo_ClientNodeCnt_Val").Text);
            }
        }

        [Fact]
        public void SubscriberTab_ImportGoose_DefaultNames_CheckUncheck_Delete()
        {
            MainForm form = App.Form;
            uiSubscriber ui = App.Field<uiSubscriber>(form, "uiSubscriber");
            ui.Clear();
            // Import: the SCL file read as the tab does after its file dialog, the GOOSE block picked in FormGooseImport.
            string sIcd = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Browse", "ied1.icd");
            var cImport = new _61850ConfiguratorV3.IEC61850.SCL.Client.CsclImport();
            bool xOk = cImport.Import(sIcd, CGlobal.ENUM_61850_TARGET.Subscriber, null);
            // The same IED with a router access point (its data sets stay out of the project) and a comment in an SDI reads without error.
            string sRouter = App.Temp("router.icd");
            File.WriteAllText(sRouter, File.ReadAllText(sIcd).Replace("<AccessPoint name=\"AP1\"", "<AccessPoint name=\"AP1\" router=\"true\"")
                .Replace("<Val>Test</Val></DAI></DOI>", "<Val>Test</Val></DAI><SDI name=\"x\"><!-- note --></SDI></DOI>"));
            Assert.False(new _61850ConfiguratorV3.IEC61850.SCL.Client.CsclImport().Import(sRouter, CGlobal.ENUM_61850_TARGET.Subscriber, null));
            // A data set entry without doName is reported as not found.
            File.WriteAllText(sRouter, File.ReadAllText(sIcd).Replace("doName=\"AnIn1\" ", ""));
            Assert.True(new _61850ConfiguratorV3.IEC61850.SCL.Client.CsclImport().Import(sRouter, CGlobal.ENUM_61850_TARGET.Subscriber, null));
            using (FormGooseImport dlg = new FormGooseImport())
            {
                dlg.cSCLImportClass = cImport;
                dlg.ShowConfiguration(xOk, "ied1.icd");
                dlg.Show();
                TreeView tv = App.Field<TreeView>(dlg, "tvProject");
                tv.SelectedNode = App.Find(tv.Nodes, tn => tn.Tag is CServer);
                App.Call(dlg, "tvProject_AfterSelect", tv, new TreeViewEventArgs(tv.SelectedNode));
                DataGridView dgv = App.Field<DataGridView>(dlg, "dgvGooseList");
                DataGridViewRow row = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Tag is CGoose);
                dgv.ClearSelection();
                row.Selected = true;
                App.Call(dlg, "Button_Click", App.Field<Button>(dlg, "btnOk"), EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                ui.CheckName(dlg.ListOfSelNodes);
            }
            ui.ShowConfiguration();
            CGoose cGoose = CGlobal.cSubscriberProject.OfType<CGoose>().Single();
            var lEntries = CGlobal.cSubscriberProject.OfType<CSubscriberEntry>().ToList();
            Assert.NotEmpty(lEntries);

            // The block chosen in the tree shows its entries; default names, then auto-declare on and off.
            TreeView tvSub = App.Field<TreeView>(ui, "tvSubscriber");
            tvSub.SelectedNode = App.Find(tvSub.Nodes, tn => tn.Tag is IBaseElement && ((IBaseElement)tn.Tag).ID == cGoose.ID);
            Assert.NotNull(tvSub.SelectedNode);
            App.Call(ui, "tvSubscriber_AfterSelect", tvSub, new TreeViewEventArgs(tvSub.SelectedNode));
            App.Call(ui, "Button_Click", App.Field<Button>(ui, "btnSubscriber_CreateDefaultName"), EventArgs.Empty);
            // Every referenced entry in the grid gets a name of its own.
            var lShown = App.Field<DataGridView>(ui, "dgvSubscriberDataList").Rows.Cast<DataGridViewRow>()
                .Where(r => !string.IsNullOrEmpty((string)r.Cells[1].Value)).Select(r => (CSubscriberEntry)r.Cells[3].Tag).ToList();
            Assert.NotEmpty(lShown);
            Assert.All(lShown, x => Assert.False(string.IsNullOrEmpty(x.Varname)));
            Assert.Equal(lShown.Count, lShown.Select(x => x.Varname).Distinct().Count());
            App.Call(ui, "Button_Click", App.Field<Button>(ui, "btnSubscriber_Check"), EventArgs.Empty);
            Assert.All(lShown, x => Assert.True(x.AutoDeclare));
            App.Call(ui, "Button_Click", App.Field<Button>(ui, "btnSubscriber_UnCheck"), EventArgs.Empty);
            Assert.All(lShown, x => Assert.False(x.AutoDeclare));

            // Delete (below its Yes/No question): the block goes with its entries.
            CGlobal.cSubscriberProject.DeleteConfElement(cGoose.ID, true);
            Assert.Empty(CGlobal.cSubscriberProject.OfType<CSubscriberEntry>());
            ui.Clear();
        }

        [Fact]
        public void ClientTab_CheckAttribute_ThenAddDynamicDataSet()
        {
            MainForm form = App.Form;
            // A server with data sets, reports and GOOSE (the browse tests' SCL file).
            CServer cServer = NewClientWithServer(form, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Browse", "ied1.icd"));
            TreeNode tnServer = SelectOnClientTab(form, cServer);
            tnServer.ExpandAll();
            // A tick in the tree selects the attribute for the client, with the properties of a selected one.
            TreeNode tnDA = App.Find(tnServer.Nodes, tn => tn.Tag is CDataAttribute && tn.Nodes.Count == 0);
            tnDA.Checked = true;
            Assert.True(((CDataAttribute)tnDA.Tag).Checked);
            Assert.Contains(((CDataAttribute)tnDA.Tag).Properties, x => x.Name == "ObjectVariable");

            // New dynamic data set in the data set folder of a node: name, one item, OK.
            CFolderDataSet cFolder = CGlobal.cClientProject.OfType<CFolderDataSet>().First(x => CGlobal.cClientProject.GetParentByType(x.ID, typeof(CServer)) == cServer);
            IBaseElement iLN = CGlobal.cClientProject.GetParentByType(cFolder.ID, typeof(CLogicalNode));
            using (FormAddDataSet dlg = new FormAddDataSet(iLN.Name, cServer, cFolder))
            {
                dlg.Show();
                App.Field<TextBox>(dlg, "tbxFromAddDataSet_DataSetName").Text = "DynDS1";
                App.Call(dlg, "tbxFromAddDataSet_DataSetName_Leave", dlg, EventArgs.Empty);
                TreeView tv = App.Field<TreeView>(dlg, "tvProject");
                tv.ExpandAll();
                tv.SelectedNode = App.Find(tv.Nodes, tn => tn.Tag is CDataObject);
                Assert.NotNull(tv.SelectedNode);
                App.Call(dlg, "Button_Click", App.Field<Button>(dlg, "btnItem_Add"), EventArgs.Empty);
                // Non-persistent chosen, then the middle splitter dragged: the choice stays.
                App.Field<ComboBox>(dlg, "cobxFromAddDataSet_DataSetTyp").SelectedIndex = 1;
                App.Call(dlg, "splitterMiddle_SplitterMoved", dlg, null);
                App.Call(dlg, "Button_Click", App.Field<Button>(dlg, "btnOk"), EventArgs.Empty);
            }
            CDynDataSet cDS = CGlobal.cClientProject.OfType<CDynDataSet>().Single(x => x.Name == "DynDS1");
            Assert.True(cDS.NonPersistent);
            Assert.Contains(CGlobal.cClientProject, x => x.IDParent == cDS.ID && x is CDataSetEntry);
        }
    }
}
