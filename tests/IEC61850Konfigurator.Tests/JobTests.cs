/*
 * Drives the IEC 61850 configurator's main window as a user would, one test per job, mostly by
 * PerformClick on buttons found by name and by reflection on private handlers and fields. The jobs
 * are a new project, tree editing and drag and drop, data sets, report and GOOSE blocks, saving
 * and opening XML and SCL, options and info, the pipe link to a separate configurator process, the
 * debug menu and the SCL round trip of a report block. The constructor shows a fresh frmMain and
 * runs its New handler, and the tests then read the global lists in static CGlobal. Add, All and
 * ProjectWithDataSet build fixtures, while Main and Project follow _fCurrent when a test uses a
 * window of its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IEC61850Konfigurator;
using IEC61850Konfigurator.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEC61850Konfigurator.Tests
{
    /// <summary>
    /// One test per job of the configurator, through the main window as the program joins it.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, made unique by the Guid and deleted recursively in
        /// Dispose.
        /// </summary>
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "iec61850test_" + Guid.NewGuid().ToString("N"));
        readonly frmMain _fMain;

        public JobTests()
        {
            Directory.CreateDirectory(_sDir);
            CGlobal.gsLanguage = "en";
            _fMain = new frmMain();
            // The window is shown because PerformClick only acts on a button that is visible and
            // enabled. The New handler then resets the project to its server node.
            _fMain.Show();
            Call(_fMain, "MenuItem1_Neu_Click", null, EventArgs.Empty);
        }

        public void Dispose()
        {
            // The changed flag is static and would otherwise carry over into the next test, which
            // shares CGlobal.
            CGlobal.gxProjectWasChanged = false;
            _fMain.Dispose();
            Directory.Delete(_sDir, true);
        }

        static object Field(object o, string sName)
        {
            // Public fields are included along with private ones, since the tests read both
            // designer controls and internal state. A missing name gives null and a
            // NullReferenceException here.
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static object Call(object o, string sMethod, params object[] aArgs)
        {
            // Invokes an instance method by name with the arguments as given. Handlers are called
            // with a null sender where the test has none to offer.
            return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, aArgs);
        }

        static T Find<T>(Control c, string sName) where T : Control
        {
            // Searches the whole control tree below c. Single throws unless exactly one control
            // has that name.
            return (T)c.Controls.Find(sName, true).Single();
        }

        /// <summary>
        /// When set, Main, Project and Add work on this window in place of _fMain; Job9 uses it for
        /// a second window.
        /// </summary>
        frmMain _fCurrent;
        uiTabMain Main { get { return (uiTabMain)Field(_fCurrent ?? _fMain, "uiMainKonfiguration"); } }
        TreeView Project { get { return Main.tvAuswahlTreeView; } }

        /// <summary>
        /// Selects the project node, then the catalogue entry whose text starts with sEntry, and clicks the arrow.
        /// </summary>
        TreeNode Add(TreeNode tnTarget, string sEntry)
        {
            Project.SelectedNode = tnTarget;
            // Searches the catalogue depth first over all levels and takes the first entry whose
            // text starts with sEntry. For example, "GGIO" picks the first GGIO entry.
            TreeNode tnEntry = All(Main.tvKonfigTreeView.Nodes).First(n => n.Text.StartsWith(sEntry));
            Main.tvKonfigTreeView.SelectedNode = tnEntry;
            // The arrow button copies the selected catalogue entry onto the selected project node.
            Find<Button>(Main, "btnKonfig_ToRight").PerformClick();
            // Returns the last node below tnTarget, at any depth, whose text starts with the
            // entry's first word or with "LD". That is the newest matching node, such as GGIO1
            // after the first GGIO.
            return All(tnTarget.Nodes).Last(n => n.Text.StartsWith(sEntry.Split(' ')[0]) || n.Text.StartsWith("LD"));
        }

        static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection tnc)
        {
            // Yields each node before its children, depth first, and only as far as the caller
            // enumerates.
            foreach (TreeNode n in tnc)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        [Fact]
        public void Job1_NewProject_ServerOnlyAndEmptyLists()
        {
            // A device and a report block are added first, so the New handler has something to
            // clear.
            Add(Project.Nodes[0], "LogicalDevice");
            CGlobal.glReportBlock.Add(new CreportBlock("RCB"));
            Call(_fMain, "MenuItem1_Neu_Click", null, EventArgs.Empty);
            Assert.Single(Project.Nodes);
            Assert.IsType<CServer>(Project.Nodes[0]);
            Assert.Equal("Server", Project.Nodes[0].Text);
            Assert.Empty(Project.Nodes[0].Nodes);
            Assert.Empty(CGlobal.glReportBlock);
        }

        [Fact]
        public void Job3_Configuration_AddRemoveProtectedEditSort()
        {
            // A new device comes with LLN0 and LPHD1. The first GGIO gets instance 1, and Ind
            // becomes a data object that has an stVal attribute.
            TreeNode tnLD = Add(Project.Nodes[0], "LogicalDevice");
            Assert.IsType<ClogicalDevice>(tnLD);
            Assert.Equal(new[] { "LLN0", "LPHD1" }, tnLD.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            TreeNode tnGGIO = Add(tnLD, "GGIO");
            Assert.Equal("GGIO1", tnGGIO.Text);
            TreeNode tnInd = Add(tnGGIO, "Ind");
            Assert.IsType<CdataObject>(tnInd);
            Assert.Contains(tnInd.Nodes.Cast<CdataAttribute>(), a => a.sName == "stVal");

            // LLN0 and a mandatory data object stay, an optional object and a node go
            Project.SelectedNode = tnLD.Nodes[0];
            Find<Button>(Main, "btnKonfig_ToLeft").PerformClick();
            Project.SelectedNode = tnGGIO.Nodes.Cast<CdataObject>().First(d => d.sName == "Mod");
            Find<Button>(Main, "btnKonfig_ToLeft").PerformClick();
            Project.SelectedNode = tnInd;
            Find<Button>(Main, "btnKonfig_ToLeft").PerformClick();
            Assert.Equal("LLN0", tnLD.Nodes[0].Text);
            Assert.Contains(tnGGIO.Nodes.Cast<CdataObject>(), d => d.sName == "Mod");
            Assert.DoesNotContain(tnGGIO.Nodes.Cast<CdataObject>(), d => d.sName == "Ind");

            // the device name is edited in the property box
            Project.SelectedNode = tnLD;
            PropertyBox pb = Find<PropertyBox>(Main, "pbFormMain_Properties");
            // For a selected device, the text box named tbxPB_Property_H1_V2 holds the device
            // name. Leaving it stores the text in the property saved as sDeviceName.
            TextBox tbx = Find<TextBox>(pb, "tbxPB_Property_H1_V2");
            tbx.Text = "Feeder";
            Call(pb, "Event_TextboxLeave", tbx, EventArgs.Empty);
            Assert.Equal("Feeder", ((ClogicalDevice)tnLD).lProperties.Find(p => p.gtyXMLSave.sName == "sDeviceName").gtyValue.sValue);

            // sort puts MMXU1 before XCBR1, behind LLN0 and LPHD1
            Add(tnLD, "XCBR");
            Add(tnLD, "MMXU");
            // Sorting keeps LLN0 and LPHD1 in front and orders the remaining nodes GGIO1, MMXU1,
            // XCBR1, though XCBR was added before MMXU.
            Main.TreeView_SortLN();
            Assert.Equal(new[] { "LLN0", "LPHD1", "GGIO1", "MMXU1", "XCBR1" }, tnLD.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }

        [Fact]
        public void Job3_DragLogicalNodeOntoSelectedDevice()
        {
            TreeNode tnLD = Add(Project.Nodes[0], "LogicalDevice");
            Project.SelectedNode = tnLD;
            TreeNode tnEntry = All(Main.tvKonfigTreeView.Nodes).First(n => n.Text.StartsWith("XCBR"));
            // DragEventArgs carries screen coordinates, so a point 2 pixels inside the device's
            // bounds is converted to the screen before the handlers look up the target node there.
            Point pt = Project.PointToScreen(new Point(tnLD.Bounds.X + 2, tnLD.Bounds.Y + 2));
            // The drag data is the catalogue node itself, with Copy and Move allowed. DragEnter
            // must choose Move, and DragDrop must then add XCBR1 to the device.
            DragEventArgs e = new DragEventArgs(new DataObject(tnEntry), 0, pt.X, pt.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            Call(Main, "KonfigTreeView_DragEnter", Project, e);
            Assert.Equal(DragDropEffects.Move, e.Effect);
            Call(Main, "KonfigTreeView_DragDrop", Project, e);
            Assert.Contains(tnLD.Nodes.Cast<TreeNode>(), n => n.Text == "XCBR1");
        }

        [Fact]
        public void Job3_ServerMaxClients_ShowsOneAllowedIPPerClient()
        {
            CServer srv = (CServer)Project.Nodes[0];
            Project.SelectedNode = srv;
            PropertyBox pb = Find<PropertyBox>(Main, "pbFormMain_Properties");
            // The box in row H4 holds the first allowed IP and the box in row H3 the client count.
            // A count of 3 must leave exactly the properties sAllowedIP_01 to sAllowedIP_03, with
            // the address typed before it kept.
            TextBox tbxIP = Find<TextBox>(pb, "tbxPB_Property_H4_V2");
            tbxIP.Text = "10.0.0.1";
            Call(pb, "Event_TextboxLeave", tbxIP, EventArgs.Empty);
            TextBox tbx = Find<TextBox>(pb, "tbxPB_Property_H3_V2");
            tbx.Text = "3";
            Call(pb, "Event_TextboxLeave", tbx, EventArgs.Empty);
            Assert.Equal(new[] { "sAllowedIP_01", "sAllowedIP_02", "sAllowedIP_03" },
                         srv.lProperties.Select(p => p.gtyXMLSave.sName).Where(n => n.StartsWith("sAllowedIP_0")).OrderBy(n => n).ToArray());
            // the address entered before keeps its value
            Assert.Equal("10.0.0.1", srv.lProperties.Find(p => p.gtyXMLSave.sName == "sAllowedIP_01").gtyValue.sValue);
        }

        /// <summary>
        /// A device with GGIO1.Ind1 and a data set DataSet_0 holding GGIO1.Ind1.stVal (DataSet tab as a user fills it).
        /// </summary>
        uiTabDataSet ProjectWithDataSet()
        {
            // The first Ind goes under a new GGIO. The node at index 2 of the device is that same
            // GGIO1, behind LLN0 and LPHD1, so the second Ind becomes Ind2.
            TreeNode tnLD = Add(Project.Nodes[0], "LogicalDevice");
            Add(Add(tnLD, "GGIO"), "Ind");
            Add(tnLD.Nodes[2], "Ind");
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 1;
            uiTabDataSet ds = (uiTabDataSet)Field(_fMain, "uiDataSet");
            Find<Button>(ds, "btnDataSet_Neu").PerformClick();
            Find<ListBox>(ds, "lbxDSDataSets").SelectedIndex = 0;
            TreeView tvSource = Find<TreeView>(ds, "tvDSKonigTreeView");
            foreach (string sDO in new[] { "Ind1", "Ind2" })
            {
                // For Ind1 and Ind2 in turn, the stVal attribute is found in the data set tab's
                // own copy of the tree and moved into the data set, giving two entries.
                tvSource.SelectedNode = All(tvSource.Nodes).First(n => n is CdataAttribute && ((CdataAttribute)n).sName == "stVal" && n.Parent.Text.StartsWith(sDO));
                Find<Button>(ds, "btnDataSet_ToRight").PerformClick();
            }
            return ds;
        }

        void SaveAs(string sFile)
        {
            ((SaveFileDialog)Field(_fMain, "SaveProjectDialog")).FileName = sFile;
            Call(_fMain, "SaveProjectDialog_FileOk", null, new System.ComponentModel.CancelEventArgs());
        }

        void Open(string sFile)
        {
            // Starts a new project first, so anything seen afterwards can only come from the file.
            Call(_fMain, "MenuItem1_Neu_Click", null, EventArgs.Empty);
            ((OpenFileDialog)Field(_fMain, "OpenProjectDialog")).FileName = sFile;
            Call(_fMain, "OpenProjectDialog_FileOk", null, new System.ComponentModel.CancelEventArgs());
        }

        [Fact]
        public void Job2_SaveAsAndOpen_XmlAndScl()
        {
            // A report block on the data set is added before saving, so that opening can show it
            // again.
            ProjectWithDataSet();
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 2;
            Find<Button>((uiTabReport)Field(_fMain, "uiReport"), "btnReport_Neu").PerformClick();
            Find<ComboBox>((uiTabReport)Field(_fMain, "uiReport"), "cbxReport_DataSet").SelectedIndex = 0;
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 0;
            string sXml = Path.Combine(_sDir, "prj.xml"), sIcd = Path.Combine(_sDir, "prj.icd");
            SaveAs(sXml);
            SaveAs(sIcd);

            Open(sXml);
            // The project name becomes the file name without its folder.
            Assert.Equal("prj.xml", CGlobal.gsProjectName);
            Assert.Equal(new[] { "LLN0", "LPHD1", "GGIO1" }, Project.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            // The data set comes back with 2 names in glGooseRxNameList, as many as the entries
            // moved into it, and the report block still refers to it by its full name.
            Assert.Equal(2, CGlobal.glDataSet.Single().glGooseRxNameList.Count);
            Assert.Equal("LLN0.DataSet_0", CGlobal.glReportBlock.Single().sDataSet);

            // the numbered data objects and the data set on them come back from the SCL file
            Open(sIcd);
            Assert.Equal(new[] { "Ind1", "Ind2" }, Project.Nodes[0].Nodes[0].Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text).Where(t => t.StartsWith("Ind")).ToArray());
            Assert.Equal(2, CGlobal.glDataSet.Single().gaDataSetEntries.Count);

            // an SCL file of version 3.0 selects edition 2
            File.WriteAllText(sIcd, File.ReadAllText(sIcd).Replace("<SCL ", "<SCL version=\"3.0\" "));
            Open(sIcd);
            Assert.Equal(1, CGlobal.gnCurrentNormEdition);
            Assert.Equal(CGlobal.C_EDITION_V2, CGlobal.gsCurrentEdition);
            Assert.Equal(new[] { "Ind1", "Ind2" }, Project.Nodes[0].Nodes[0].Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text).Where(t => t.StartsWith("Ind")).ToArray());
            Assert.Equal(2, CGlobal.glDataSet.Single().gaDataSetEntries.Count);
            Assert.Equal("LLN0.DataSet_0", CGlobal.glReportBlock.Single().sDataSet);
        }

        [Fact]
        public void Job4_DataSet_NewAddRenameMoveDelete()
        {
            uiTabDataSet ds = ProjectWithDataSet();
            TreeView tvDataSet = Find<TreeView>(ds, "tvDSDataSet");
            // Each moved attribute is one node of the data set tree, and the first holds Ind1.
            Assert.Equal(2, tvDataSet.Nodes.Count);
            Assert.Contains("Ind1", tvDataSet.Nodes[0].Text);

            // Moving the second entry up puts Ind2 first.
            tvDataSet.SelectedNode = tvDataSet.Nodes[1];
            Find<Button>(ds, "btnDataSet_EntryUp").PerformClick();
            Assert.Contains("Ind2", tvDataSet.Nodes[0].Text);

            TextBox tbxName = Find<TextBox>(ds, "tbxDataSet_Name");
            tbxName.Text = "Meas";
            // The leave handler renames the data set, and the full name is LLN0 followed by the
            // new name.
            Call(ds, "tbxDataSet_Name_Leave", null, null);
            Assert.Equal("LLN0.Meas", CGlobal.glDataSet[0].sFullName);

            // a prefix on GGIO1 renames every entry taken from it
            Project.SelectedNode = Project.Nodes[0].Nodes[0].Nodes[2];
            PropertyBox pb = Find<PropertyBox>(Main, "pbFormMain_Properties");
            TextBox tbxPrefix = Find<TextBox>(pb, "tbxPB_Property_H1_V2");
            tbxPrefix.Text = "P";
            Call(pb, "Event_TextboxLeave", tbxPrefix, EventArgs.Empty);
            Assert.All(CGlobal.glDataSet[0].gaDataSetEntries.Cast<CdataSetEntry>(), en => Assert.Equal("PGGIO1", en.sLogicalNodeName));

            // Deleting the only data set leaves the global list empty.
            Find<Button>(ds, "btnDataSet_Loeschen").PerformClick();
            Assert.Empty(CGlobal.glDataSet);
        }

        [Fact]
        public void Job5_Reporting_NewFieldsKeptPerBlock()
        {
            ProjectWithDataSet();
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 2;
            uiTabReport rp = (uiTabReport)Field(_fMain, "uiReport");
            // The report block made first is named RCB_0. The second New must leave the edited
            // data set, integrity period, buffered flag and trigger options stored in it and start
            // an unbuffered RCB_1.
            Find<Button>(rp, "btnReport_Neu").PerformClick();
            Find<ComboBox>(rp, "cbxReport_DataSet").SelectedIndex = 0;
            Find<TextBox>(rp, "tbxReport_IntgPd").Text = "1000";
            Find<CheckBox>(rp, "chbxReport_Buffered").Checked = true;
            Find<CheckBox>(rp, "chbxReport_TrgOpt_gi").Checked = false;
            Find<Button>(rp, "btnReport_Neu").PerformClick();
            Assert.Equal(new[] { "RCB_0", "RCB_1" }, CGlobal.glReportBlock.Select(r => r.sName).ToArray());
            CreportBlock rcb = CGlobal.glReportBlock[0];
            Assert.Equal("LLN0.DataSet_0", rcb.sDataSet);
            Assert.Equal("1000", rcb.sIntgPd);
            Assert.True(rcb.xBuffered);
            // With gi unchecked, the trigger options add up to 2 + 4 + 8 + 16 = 30.
            Assert.Equal(2 + 4 + 8 + 16, rcb.nTrgOpt);
            Assert.False(CGlobal.glReportBlock[1].xBuffered);

            // Selecting RCB_0 again must put its stored integrity period back into the text box.
            Find<ListBox>(rp, "lbxReport_List").SelectedIndex = 0;
            Assert.Equal("1000", Find<TextBox>(rp, "tbxReport_IntgPd").Text);
            // the new block took no data set from the one shown before it
            Assert.Equal("", CGlobal.glReportBlock[1].sDataSet);

            // the check names a data set used twice and a GOOSE reference that is too long
            CGlobal.glReportBlock[1].sDataSet = rcb.sDataSet;
            CGlobal.glGooseBlock.Add(new CgooseBlock { sName = new string('G', 40), sDataSet = "x" });
            CplausibilityCheck chk = new CplausibilityCheck(Project);
            Call(chk, "CheckDataSets", true);
            Call(chk, "CheckGoose", true);
            Assert.Equal("- Data set DataSet_0 is used by more than one report or GOOSE block.\r- GOOSE block " + new string('G', 40) + ": reference ServerLogicalDevice/LLN0.GO."
                         + new string('G', 40) + " is longer than 64 (edition 1) or 128 (edition 2) characters.\r", Field(chk, "_sMsgboxText"));
            // deleting the data set asks, naming the report block that uses it
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 1;
            // On tab 1 the delete button asks first, naming the block that uses the data set.
            // AnswerNo declines, so the data set stays.
            Assert.Equal("Data set is used by report block RCB_0. Delete it anyway?", AnswerNo(Find<Button>(_fMain, "btnDataSet_Loeschen").PerformClick));
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 2;
            // RCB_0 is the block selected in the list, so deleting leaves RCB_1.
            Find<Button>(rp, "btnReport_Loeschen").PerformClick();
            Assert.Equal("RCB_1", CGlobal.glReportBlock.Single().sName);
        }

        /// <summary>
        /// Clicks and answers the MessageBox it shows (Mono's MessageBoxForm) with No from a timer that ticks in its modal loop; returns its text.
        /// </summary>
        string AnswerNo(Action aClick)
        {
            // The box is Mono's own MessageBoxForm, found by type name, and its text is read from
            // the private field msgbox_text before it is answered No. The timer ticks every 100 ms
            // inside the box's modal loop and is disposed once the click returns.
            string sText = null;
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
                    // The timer keeps running after an answer, so any further box shown by the
                    // same click is answered No as well.
                    if (f != null) { sText = (string)Field(f, "msgbox_text"); f.DialogResult = DialogResult.No; }
                };
                t.Start();
                aClick();
            }
            return sText;
        }

        [Fact]
        public void Job6_Goose_BlockWithMacAppIdVlanTimes()
        {
            ProjectWithDataSet();
            ((TabControl)Field(_fMain, "tcTabControl")).SelectedIndex = 3;
            uiTabGoose gs = (uiTabGoose)Field(_fMain, "uiGoose");
            Find<Button>(gs, "btnGoose_Neu").PerformClick();
            ComboBox cbx = Find<ComboBox>(gs, "cbxGoose_DataSet");
            cbx.SelectedIndex = 0;
            // SelectionChangeCommitted is raised only by a user choice, not by setting
            // SelectedIndex, so the handler is called directly.
            Call(gs, "cbxGoose_DataSet_SelectionChangeCommitted", cbx, EventArgs.Empty);
            Find<TextBox>(gs, "tbxGoose_MAC").Text = "01-0C-CD-01-00-05";
            Find<TextBox>(gs, "tbxGoose_ApplID").Text = "4";
            Find<CheckBox>(gs, "chbxGoose_VLANActive").Checked = true;
            Find<TextBox>(gs, "tbxGoose_VLAN_ID").Text = "10";
            Find<TextBox>(gs, "tbxGoose_MinTime").Text = "4";
            Find<TextBox>(gs, "tbxGoose_MaxTime").Text = "2000";
            Find<CheckBox>(gs, "chbxGoose_Publisher").Checked = true;
            // ChangeGOOSEParameters copies the fields into the block. The checked publisher box
            // ends up as xEnabled, and the two data set entries as two subscriber names.
            gs.ChangeGOOSEParameters();
            CgooseBlock gcb = CGlobal.glGooseBlock.Single();
            Assert.Equal("GCB_0", gcb.sName);
            Assert.Equal("LLN0.DataSet_0", gcb.sDataSet);
            Assert.Equal("01-0C-CD-01-00-05", gcb.sMAC);
            Assert.Equal("4", gcb.sAppl_ID);
            Assert.True(gcb.xVLANActive);
            Assert.Equal("10", gcb.sVLAN_ID);
            Assert.Equal("2000", gcb.sMaxTime);
            Assert.True(gcb.xEnabled);
            Assert.Equal(2, gcb.glSubsNameList.Count);

            // a second block: both come back from the SCL file with their own addresses
            Find<Button>(gs, "btnGoose_Neu").PerformClick();
            Find<TextBox>(gs, "tbxGoose_MAC").Text = "01-0C-CD-01-00-06";
            Find<TextBox>(gs, "tbxGoose_ApplID").Text = "5";
            gs.ChangeGOOSEParameters();
            string sIcd = Path.Combine(_sDir, "prj.icd");
            SaveAs(sIcd);
            Open(sIcd);
            Assert.Equal(new[] { "01-0C-CD-01-00-05", "01-0C-CD-01-00-06" }, CGlobal.glGooseBlock.Select(x => x.sMAC).ToArray());
            Assert.Equal(new[] { "4", "5" }, CGlobal.glGooseBlock.Select(x => x.sAppl_ID).ToArray());
            Assert.Equal(new[] { true, false }, CGlobal.glGooseBlock.Select(x => x.xVLANActive).ToArray());
        }

        [Fact]
        public void Job7_OptionsShowTypeAndInfo()
        {
            TreeNode tnInd = Add(Add(Add(Project.Nodes[0], "LogicalDevice"), "GGIO"), "Ind");
            // gframeOptions is the global options form. Its OK handler must make attribute texts
            // show their type, so at least one attribute of Ind shows BOOLEAN.
            CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked = true;
            Call(CGlobal.gframeOptions, "btnfrmOptions_OK_Click", null, EventArgs.Empty);
            Assert.Contains(tnInd.Nodes.Cast<CdataAttribute>(), a => a.Text.Contains("BOOLEAN"));
            // Reset because the options form is global and its state would reach later tests.
            CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked = false;

            using (FormInfo fInfo = new FormInfo())
            {
                // The info text must name both the program version and the device description
                // version.
                Assert.Contains(CGlobal.C_VERSION, fInfo.lblInfo_Text.Text);
                Assert.Contains(CGlobal.gsXMLDevDescVersion, fInfo.lblInfo_Text.Text);
            }
        }

        /// <summary>
        /// Runs the IDE's end of the pipe (stubs/ElreViaPipe) with TMPDIR as the program's.
        /// </summary>
        string Pipe(string sCommand)
        {
            // Starts the stub with the pipe name and the command, with TMPDIR set to the test
            // folder as for the configurator, and returns its trimmed standard output.
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElreViaPipe"), "IEC61850Pipe " + sCommand)
            { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["TMPDIR"] = _sDir;
            using (Process p = Process.Start(psi))
            {
                // All output is read before waiting for exit, so the stub cannot block on a full
                // output pipe.
                string sOut = p.StandardOutput.ReadToEnd().Trim('\0', '\n', '\r', ' ');
                p.WaitForExit();
                return sOut;
            }
        }

        [Fact]
        public void Job8_OkThroughPipe_OpenGencodeStatusClose()
        {
            string sPrj = Path.Combine(_sDir, "prj");
            Directory.CreateDirectory(sPrj);
            ProjectWithDataSet();
            SaveAs(Path.Combine(_sDir, "prj.xml"));
            // The saved XML project is copied into the folder as IEC61850.exp, the file read on
            // open and overwritten by gencode.
            File.Copy(Path.Combine(_sDir, "prj.xml"), Path.Combine(sPrj, "IEC61850.exp"));

            // Started with the language only; the project folder arrives later through open.
            // MONO_IOMAP=all makes Mono resolve paths regardless of case and separator.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "IEC61850Konfigurator.exe en")
            { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            psi.EnvironmentVariables["TMPDIR"] = _sDir;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process pConfigurator = Process.Start(psi))
            {
                try
                {
                    Assert.Equal("ok", Pipe("open " + sPrj));
                    // Gives the configurator a second to load the project before the first
                    // gencode.
                    Thread.Sleep(1000);
                    Func<string> fGencode = () =>
                    {
                        // gencode must be acknowledged. Status is then polled every 200 ms, at
                        // most 50 times (about 10 s), and must end as code, after which the
                        // generated file is returned.
                        Assert.Equal("ack", Pipe("gencode"));
                        string sStatus = "";
                        for (int i = 0; i < 50 && sStatus != "code"; i++)
                        {
                            Thread.Sleep(200);
                            sStatus = Pipe("status");
                        }
                        Assert.Equal("code", sStatus);
                        return File.ReadAllText(Path.Combine(sPrj, "IEC61850.exp"));
                    };
                    // the project read from the folder was generated into <folder>\IEC61850.exp
                    string sCode = fGencode();
                    Assert.Contains("GGIO1", sCode);
                    Assert.Contains("TASK IEC61850Task1", sCode);
                    // Each generation must replace the file's content with program code, so no
                    // function block text from the copied project remains.
                    Assert.DoesNotContain("END_FUNCTIONBLOCK", sCode);
                    // a second generation in the same run writes the same lines but for the time it was generated
                    Assert.Equal(sCode.Split('\n').Where(l => !l.Contains("Generated")), fGencode().Split('\n').Where(l => !l.Contains("Generated")));
                    Assert.Equal("ok", Pipe("close"));
                    Assert.True(pConfigurator.WaitForExit(20000));
                }
                finally
                {
                    if (!pConfigurator.HasExited)
                        pConfigurator.Kill();
                }
            }
        }

        [Fact]
        public void Job9_DebugMenu_TestCodeWhenDebugTxtBesideProgram()
        {
            // A Debug.txt beside the program makes a window built now show a DEBUG menu. The file
            // is deleted in finally, and _fMain, built before the file existed, must not have that
            // menu.
            string sDebug = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Debug.txt");
            File.WriteAllText(sDebug, "");
            try
            {
                using (frmMain fDebug = new frmMain())
                {
                    fDebug.Show();
                    // Main, Project and Add now work on this window. The instance ends with the
                    // test, so _fCurrent is not reset.
                    _fCurrent = fDebug;
                    Call(fDebug, "MenuItem1_Neu_Click", null, EventArgs.Empty);
                    TreeNode tnLD = Add(Project.Nodes[0], "LogicalDevice");
                    // Two GGIO nodes, each with Ind1 to Ind3 followed by IntIn1 and IntIn2.
                    foreach (TreeNode tnGGIO in new[] { Add(tnLD, "GGIO"), Add(tnLD, "GGIO") })
                        foreach (string sDO in new[] { "Ind", "Ind", "Ind", "IntIn", "IntIn" })
                            Add(tnGGIO, sDO);
                    MenuStrip ms = (MenuStrip)Field(fDebug, "MainMenu");
                    ToolStripMenuItem miDebug = ms.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>().Single(m => m.Text == "DEBUG");
                    // The debug entry writes IEC61850.exp into sReadFilePath, here the test
                    // folder.
                    CGlobal.tyPipeDataExchange.sReadFilePath = _sDir;
                    miDebug.DropDownItems[0].PerformClick();
                    string[] asCode = File.ReadAllLines(Path.Combine(_sDir, "IEC61850.exp"));
                    Assert.Contains("PROGRAM IEC61850_PerformanceTest", asCode);
                    // Ind1 and IntIn1 of GGIO1 and GGIO2 all have stVal, q and t: each keeps its own array member
                    string[] asTargets = asCode.Where(l => l.StartsWith("atyTestArray[")).Select(l => l.Substring(0, l.IndexOf(" :="))).ToArray();
                    Assert.Equal(40, asTargets.Distinct().Count());
                    // Ind3 is the highest instance, though IntIn2 comes last
                    Assert.Contains("\tatyTestArray\t\t\t: ARRAY[1..3] OF tyTestStruct;", asCode);
                    // At least one stVal must be declared with the 32-bit integer type
                    // tyIEC61850_AT_INT32.
                    Assert.Contains(asCode, l => l.Contains("stVal") && l.EndsWith(": tyIEC61850_AT_INT32;"));
                    // Cleared so that disposing the debug window meets an unchanged project.
                    CGlobal.gxProjectWasChanged = false;
                }
            }
            finally
            {
                File.Delete(sDebug);
            }
            Assert.DoesNotContain(((MenuStrip)Field(_fMain, "MainMenu")).Items.Cast<ToolStripItem>(), m => m.Text == "DEBUG");
        }

        [Fact]
        public void ReportBlock_SclEdition2_KeepsTriggerAndOptionalFields()
        {
            // The edition is global. It is set to edition 2 for writing and reading, and the
            // earlier value is restored in finally.
            string sEdition = CGlobal.gsCurrentEdition;
            CGlobal.gsCurrentEdition = CGlobal.C_EDITION_V2;
            try
            {
                // Trigger options 2 + 32 = 34 and optional fields 2 + 64 = 66 must survive writing
                // to SCL and reading back into a fresh block, along with the data set.
                CreportBlock rcb = new CreportBlock("RCB") { sDataSet = "LLN0.DS1", nTrgOpt = 2 + 32, nOptFields = 2 + 64 };
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                using (System.Xml.XmlWriter w = System.Xml.XmlWriter.Create(sb))
                    rcb.SaveDataToSCL(w);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(sb.ToString());
                CreportBlock rcbRead = new CreportBlock("x");
                rcbRead.LoadDataFromSCL(doc.DocumentElement);
                Assert.Equal("LLN0.DS1", rcbRead.sDataSet);
                Assert.Equal(rcb.nTrgOpt, rcbRead.nTrgOpt);
                Assert.Equal(rcb.nOptFields, rcbRead.nOptFields);
            }
            finally
            {
                CGlobal.gsCurrentEdition = sEdition;
            }
        }
    }
}
