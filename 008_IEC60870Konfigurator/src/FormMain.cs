/*
 * Main window built fully in code: a configuration tree whose root CConfiguration is Nodes[0], a
 * property box for the selected node, and a status line. Each menu and context-menu entry calls a
 * parameterless job that asks for a path through AskPath and then calls the internal overload
 * taking that path. The pipe timer uses those overloads too. Tree edits call
 * CGlobal.ProjectChanged, and the title is rebuilt by SetTitle, which is subscribed to
 * CGlobal.ProjectChangedEvent and also called after new, open and save. A 100 ms timer polls the
 * receive state of the pipe data exchange and closes the window, generates code or reloads the
 * project on request. _lLastFBNames keeps the ElreVia names from the last open or generation and
 * is handed to the code generator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IEC60870_Konfigurator.Configuration;
using IEC60870_Konfigurator.CSV;
using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator
{
    /// <summary>
    /// Main window "IEC60870": tree of the configuration, PropertyBox of the selected node and the status
    /// line; menus for the jobs. Polls the pipe states of CDataExchange when started by ElreVia.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Appended to CGlobal.sDLLTempPath, so the leading backslash separates folder and file
        /// name.
        /// </summary>
        private const string C_EXP_FILE = @"\IEC60870.exp";

        internal TreeView tvKonfig = new TreeView();
        internal PropertyBox pbProperties = new PropertyBox();
        internal uiStatusLine uiStatus = new uiStatusLine();
        private SplitContainer scLeft = new SplitContainer();
        private SplitContainer scRight = new SplitContainer();
        private MenuStrip msMain = new MenuStrip();
        private ContextMenuStrip cmsTree = new ContextMenuStrip();
        private Timer tPipeTimer = new Timer();
        private CDataExchange _cDataExchange;
        /// <summary>
        /// Filled from the loaded or generated tree and passed to CCodeGenerator.GenerateCode.
        /// NewProject clears it.
        /// </summary>
        private List<string> _lLastFBNames = new List<string>();

        public FormMain()
        {
            this.Name = "IEC60870";
            // These settings are read before NewProject further down creates the first
            // configuration node.
            CGlobal.InitVendorList();
            CGlobal.cPropertyModel.ReadPropertyFile();
            CGlobal.ReadTarget();
            CIniFile.ReadIni();
            this.Icon = CGlobal.GetMyIcon();

            // blank placeholders for the node images 0 (configuration) to 4 (feedback object) the nodes set
            ImageList ilTree = new ImageList();
            for (int i = 0; i <= 4; i++)
                ilTree.Images.Add(new Bitmap(16, 16));
            tvKonfig.ImageList = ilTree;
            tvKonfig.Dock = DockStyle.Fill;
            tvKonfig.HideSelection = false;
            tvKonfig.ShowNodeToolTips = true;
            tvKonfig.ContextMenuStrip = cmsTree;
            // Every node in the tree is cast to ITreeNode here, so every node class added to the
            // tree must implement it.
            tvKonfig.AfterSelect += (s, e) => pbProperties.ShowProperties(((ITreeNode)e.Node).Properties);
            // A right click first selects the node under the mouse, so the context menu and the
            // jobs it starts work on the clicked node.
            tvKonfig.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) tvKonfig.SelectedNode = e.Node; };
            cmsTree.Opening += Event_ContextMenuOpening;

            pbProperties.Dock = DockStyle.Fill;
            uiStatus.Dock = DockStyle.Fill;
            uiStatus.tnTreeviewRef = tvKonfig;
            // Mono draws no cell text where the padding of the status cells leaves less than a line
            foreach (DataGridView dgv in uiStatus.Controls.OfType<DataGridView>())
                dgv.RowTemplate.Height = 30;

            scRight.Dock = DockStyle.Fill;
            scRight.Orientation = Orientation.Horizontal;
            scRight.Panel1.Controls.Add(scLeft);
            scRight.Panel2.Controls.Add(uiStatus);
            scLeft.Dock = DockStyle.Fill;
            scLeft.Panel1.Controls.Add(tvKonfig);
            scLeft.Panel2.Controls.Add(pbProperties);

            AddMenu("MenuMain_File",
                AddItem("MenuMain_New", (s, e) => NewProject()),
                AddItem("MenuMain_Open", (s, e) => OpenProject()),
                AddItem("MenuMain_SaveAs", (s, e) => SaveProject()),
                AddItem("MenuMain_ImportElreVia", (s, e) => ImportElreVia()),
                AddItem("MenuMain_GenerateCode", (s, e) => GenerateCode(null)),
                AddItem("MenuMain_HTML", (s, e) => CreateHTML()),
                AddItem("MenuMain_Exit", (s, e) => Close()));
            AddMenu("MenuMain_Edit",
                AddItem("MenuMain_AddObject", (s, e) => AddObject()),
                AddItem("MenuMain_AddMultiObject", (s, e) => AddMultiObject()),
                AddItem("MenuMain_Delete", (s, e) => DeleteNode()),
                AddItem("MenuMain_CSVExport", (s, e) => CSVExport()),
                AddItem("MenuMain_CSVImport", (s, e) => CSVImport()),
                AddItem("MenuMain_Check", (s, e) => CheckProject()));
            AddMenu("MenuMain_View", AddItem("MenuMain_Options", (s, e) => ShowOptions()));
            AddMenu("MenuMain_Help", AddItem("MenuMain_Info", (s, e) => new FormInfo().ShowDialog(this)));

            Controls.Add(scRight);
            Controls.Add(msMain);
            MainMenuStrip = msMain;

            // The stored size is used only if both sides exceed 200 pixels. Otherwise the window
            // opens at 1000 x 760.
            Size = (CIniFile.MainFormSize.Width > 200 && CIniFile.MainFormSize.Height > 200) ? CIniFile.MainFormSize : new Size(1000, 760);
            StartPosition = FormStartPosition.CenterScreen;
            // Stored splitter positions above 50 are used. Otherwise the tree gets 300 pixels and
            // the status line about 200, so a client height of 720 puts the horizontal splitter at
            // 520.
            Load += (s, e) =>
            {
                scLeft.SplitterDistance = CIniFile.TreeViewLeftSplitterPos > 50 ? CIniFile.TreeViewLeftSplitterPos : 300;
                scRight.SplitterDistance = CIniFile.TreeViewRightSplitterPos > 50 ? CIniFile.TreeViewRightSplitterPos : ClientSize.Height - 200;
            };
            FormClosing += Event_FormClosing;

            CGlobal.ProjectChangedEvent += SetTitle;
            CGlobal.NewStatusMessage += Event_NewStatusMessage;

            // The tree always has a root before any menu can run, since Configuration and several
            // jobs read Nodes[0].
            NewProject();

            // ElreVia starts the tool with a project name and talks to it through the pipe, once the window runs
            Shown += (s, e) =>
            {
                // A non-empty project name means the tool was started with a project. The send
                // state is set to BUSY before the pipe exchange object is created.
                if (CGlobal.sCurrentProjectName != "")
                {
                    CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
                    _cDataExchange = new CDataExchange();
                }
            };
            tPipeTimer.Interval = 100;
            tPipeTimer.Tick += Event_PipeTimer;
            tPipeTimer.Start();
        }

        #region Menus
        private void AddMenu(string sName, params ToolStripItem[] aItems)
        {
            // The item Name keeps the language key, while the Text shows the translation.
            ToolStripMenuItem tsmi = new ToolStripMenuItem(GetText(sName)) { Name = sName };
            tsmi.DropDownItems.AddRange(aItems);
            msMain.Items.Add(tsmi);
        }

        private ToolStripMenuItem AddItem(string sName, EventHandler ehClick)
        {
            return new ToolStripMenuItem(GetText(sName), null, ehClick) { Name = sName };
        }

        private static string GetText(string sName)
        {
            string sText = CGlobal.cLanguageModel.GetElementText(sName);
            // A key without text in the language file is shown as the key itself, for example
            // "MenuMain_New".
            return sText != "" ? sText : sName;
        }

        /// <summary>
        /// Offers what may be added below the selected node.
        /// </summary>
        private void Event_ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is rebuilt on every opening, so it always matches the current selection.
            cmsTree.Items.Clear();
            TreeNode tnSel = tvKonfig.SelectedNode;
            if (tnSel is CConfiguration)
            {
                foreach (string sStation in new string[] { CGlobal.C_NODENAME_Server101, CGlobal.C_NODENAME_Server104, CGlobal.C_NODENAME_Client101, CGlobal.C_NODENAME_Client103, CGlobal.C_NODENAME_Client104 })
                {
                    string sName = sStation;
                    cmsTree.Items.Add(GetText("MenuMain_Add") + " " + sName, null, (s, ev) => AddStation(sName));
                }
            }
            else if (tnSel is CClient101 || tnSel is CClient103 || tnSel is CClient104)
            {
                cmsTree.Items.Add(GetText("MenuMain_AddConnection"), null, (s, ev) => AddConnection());
            }
            else if (tnSel != null && GetObjectClass(tnSel) != "")
            {
                cmsTree.Items.Add(GetText("MenuMain_AddObject"), null, (s, ev) => AddObject());
            }
            // On an object node, AddObject and AddMultiObject work on the object's parent list.
            if (tnSel is CObjectServer || tnSel is CObjectClient || tnSel is CObjectClient103)
            {
                cmsTree.Items.Add(GetText("MenuMain_AddObject"), null, (s, ev) => AddObject());
                cmsTree.Items.Add(GetText("MenuMain_AddMultiObject"), null, (s, ev) => AddMultiObject());
            }
            if (tnSel != null && !(tnSel is CConfiguration))
                cmsTree.Items.Add(GetText("MenuMain_Delete"), null, (s, ev) => DeleteNode());
            // An empty menu cancels the opening, so nothing pops up for a node with no actions.
            e.Cancel = cmsTree.Items.Count == 0;
        }
        #endregion

        #region Jobs
        internal CConfiguration Configuration
        {
            // Null while the tree is empty. Otherwise the root node cast to CConfiguration.
            get { return tvKonfig.Nodes.Count > 0 ? (CConfiguration)tvKonfig.Nodes[0] : null; }
        }

        internal void NewProject()
        {
            tvKonfig.Nodes.Clear();
            // The root name depends on the current language: the German name for "de", the English
            // one for any other language.
            CConfiguration cConfig = new CConfiguration(CGlobal.sCurrentLanguage == "de" ? CGlobal.C_NODENAME_CONFIG : CGlobal.C_NODENAME_CONFIG_EN);
            cConfig.SetTaskPriority();
            tvKonfig.Nodes.Add(cConfig);
            tvKonfig.SelectedNode = cConfig;
            _lLastFBNames.Clear();
            CGlobal.xProjectWasChanged = false;
            SetTitle();
        }

        /// <summary>
        /// Adds a station (Server101/104, Client101/103/104) below the configuration.
        /// </summary>
        internal CTreeBase AddStation(string sName)
        {
            CTreeBase cNew = null;
            // A name that matches no station leaves cNew null, and AddNode then returns null
            // without changing the tree.
            if (sName == CGlobal.C_NODENAME_Server101) cNew = new CServer101(sName);
            else if (sName == CGlobal.C_NODENAME_Server104) cNew = new CServer104(sName);
            else if (sName == CGlobal.C_NODENAME_Client101) cNew = new CClient101(sName);
            else if (sName == CGlobal.C_NODENAME_Client103) cNew = new CClient103(sName);
            else if (sName == CGlobal.C_NODENAME_Client104) cNew = new CClient104(sName);
            return AddNode(Configuration, cNew);
        }

        /// <summary>
        /// Adds a connection below the selected client.
        /// </summary>
        internal CTreeBase AddConnection()
        {
            TreeNode tnClient = tvKonfig.SelectedNode;
            CTreeBase cNew = null;
            if (tnClient is CClient101) cNew = new CClientConnection101(CGlobal.C_NODENAME_ClientConnection101, tnClient);
            else if (tnClient is CClient103) cNew = new CClientConnection103(CGlobal.C_NODENAME_ClientConnection103, tnClient);
            else if (tnClient is CClient104) cNew = new CClientConnection104(CGlobal.C_NODENAME_ClientConnection104, tnClient);
            return AddNode(tnClient, cNew);
        }

        private CTreeBase AddNode(TreeNode tnParent, CTreeBase cNew)
        {
            // Null parent or node returns null with no change, so callers can pass unmatched
            // results straight through.
            if (tnParent == null || cNew == null)
                return null;
            tnParent.Nodes.Add(cNew);
            // The node keeps its icon when selected, because the selected image is set to its
            // normal image.
            cNew.SelectedImageIndex = cNew.ImageIndex;
            tnParent.Expand();
            // The new node becomes the selection, so the property box shows it at once through
            // AfterSelect.
            tvKonfig.SelectedNode = cNew;
            CGlobal.ProjectChanged();
            return cNew;
        }

        /// <summary>
        /// Class of the information objects below a station/connection, "" where none may be added.
        /// </summary>
        internal static string GetObjectClass(TreeNode tnParent)
        {
            if (tnParent is CServer101 || tnParent is CServer104) return typeof(CObjectServer).Name;
            if (tnParent is CClientConnection101 || tnParent is CClientConnection104) return typeof(CObjectClient).Name;
            if (tnParent is CClientConnection103) return typeof(CObjectClient103).Name;
            return "";
        }

        /// <summary>
        /// Creates one information object of the name below tnParent.
        /// </summary>
        internal CTreeBase AddObject(TreeNode tnParent, string sObjectName)
        {
            // A parent without an object class leaves cNew null, so nothing is added.
            string sClass = GetObjectClass(tnParent);
            CTreeBase cNew = null;
            if (sClass == typeof(CObjectServer).Name) cNew = new CObjectServer(sObjectName, tnParent, Configuration);
            else if (sClass == typeof(CObjectClient).Name) cNew = new CObjectClient(sObjectName, tnParent, Configuration);
            else if (sClass == typeof(CObjectClient103).Name) cNew = new CObjectClient103(sObjectName, tnParent, Configuration);
            return AddNode(tnParent, cNew);
        }

        private void AddObject()
        {
            TreeNode tnParent = tvKonfig.SelectedNode;
            // With an object selected, the new object is added beside it under the same station or
            // connection.
            if (tnParent is CObjectServer || tnParent is CObjectClient || tnParent is CObjectClient103)
                tnParent = tnParent.Parent;
            string sClass = tnParent == null ? "" : GetObjectClass(tnParent);
            if (sClass == "")
                return;
            FormNewObject dlg = new FormNewObject(sClass);
            if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedObject != null)
                AddObject(tnParent, dlg.SelectedObject);
        }

        private void AddMultiObject()
        {
            TreeNode tnSel = tvKonfig.SelectedNode;
            // The number of siblings is stored before the dialog, which adds the objects to the
            // tree itself.
            int nCount = tnSel == null || tnSel.Parent == null ? 0 : tnSel.Parent.Nodes.Count;
            if (tnSel is CObjectClient103)
                new FormMultiObject103(tvKonfig).ShowDialog(this);
            else if (tnSel is CObjectServer || tnSel is CObjectClient)
                new FormMultiObject(tvKonfig).ShowDialog(this);
            else
                return;
            // The project counts as changed only if the number of siblings differs afterwards, for
            // example 12 before and 20 after.
            if (tnSel.Parent.Nodes.Count != nCount)
                CGlobal.ProjectChanged();
        }

        internal void DeleteNode()
        {
            TreeNode tnSel = tvKonfig.SelectedNode;
            // The configuration root cannot be deleted, so the tree always keeps its Nodes[0].
            if (tnSel == null || tnSel is CConfiguration)
                return;
            tnSel.Remove();
            CGlobal.ProjectChanged();
        }

        internal void SaveProject(string sPath)
        {
            new CXMLManager().SaveProject(sPath, tvKonfig.Nodes);
            // After a save the project counts as unchanged, so the title loses its " *".
            CGlobal.xProjectWasChanged = false;
            SetTitle();
        }

        /// <summary>
        /// Opens a project XML or the XML embedded in an .exp file.
        /// </summary>
        internal void OpenProject(string sPath)
        {
            new CXMLManager().LoadProjectFile(sPath, tvKonfig.Nodes, true);
            // A load that leaves the tree empty is replaced by a new project, so the Nodes[0]
            // accesses below always find a root.
            if (tvKonfig.Nodes.Count == 0)
                NewProject();
            // The ElreVia names of the opened project are taken as the starting point for the next
            // code generation.
            _lLastFBNames = new CCodeGenerator().GetElreViaNames(tvKonfig.Nodes[0]);
            tvKonfig.ExpandAll();
            tvKonfig.SelectedNode = tvKonfig.Nodes[0];
            CGlobal.xProjectWasChanged = false;
            SetTitle();
        }

        internal void ImportElreVia(string sPath)
        {
            // Unlike OpenProject, an import marks the project as changed, because the tree now
            // differs from any saved file.
            CXMLPareserElreVia.ParseXMLFile(sPath, tvKonfig.Nodes);
            if (tvKonfig.Nodes.Count == 0)
                NewProject();
            tvKonfig.ExpandAll();
            tvKonfig.SelectedNode = tvKonfig.Nodes[0];
            CGlobal.ProjectChanged();
        }

        internal int CheckProject()
        {
            // The whole tree is checked from the root, and the number of faults decides between an
            // info and an error message.
            int nFaults = new CPlausibilityCheck().CheckTree(tvKonfig.Nodes[0]);
            CGlobal.SetNewStatusMsg(nFaults == 0 ? CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO : CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_Result"), nFaults.ToString());
            return nFaults;
        }

        /// <summary>
        /// Generates the .exp file (sPath null: into the temp folder of ElreVia, for the pipe).
        /// Only for a permitted vendor and a plausible tree.
        /// </summary>
        internal bool GenerateCode(string sPath)
        {
            // The checks run in order: vendor, then plausibility, then path. A failure at any step
            // returns false before anything is written.
            if (!CGlobal.CheckVendor())
            {
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_VendorError"));
                return false;
            }
            if (CheckProject() != 0)
                return false;
            // Only when no path was given and no project name is set is the user asked for a file.
            // With a project name, a null path reaches the generator as "".
            if (sPath == null && CGlobal.sCurrentProjectName == "")
            {
                SaveFileDialog dlg = new SaveFileDialog() { Filter = "EXP (*.exp)|*.exp", FileName = "IEC60870.exp" };
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return false;
                sPath = dlg.FileName;
            }
            if (!new CCodeGenerator().GenerateCode(tvKonfig.Nodes, _lLastFBNames, sPath ?? ""))
            {
                // The message shows the given path or, if there is none, the file in the ElreVia
                // temp folder.
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_CodeNotGenerated"), sPath ?? CGlobal.sDLLTempPath + C_EXP_FILE);
                return false;
            }
            // After a successful generation, the names are read again from the tree, ready for the
            // next generation.
            _lLastFBNames = new CCodeGenerator().GetElreViaNames(tvKonfig.Nodes[0]);
            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_CodeGenerated"), sPath ?? CGlobal.sDLLTempPath + C_EXP_FILE);
            return true;
        }

        internal void CreateHTML(string sPath)
        {
            new ChtmlCreator().CraeteHTML(sPath, tvKonfig.Nodes);
        }

        internal void CSVExport(string sPath)
        {
            // Works on the selected node. The CSV classes check whether it is a server or client
            // connection.
            new CcsvManager().SaveProject(sPath, tvKonfig.SelectedNode);
        }

        internal void CSVImport(string sPath)
        {
            new CcsvManager().LoadProject(sPath, tvKonfig.SelectedNode, Configuration);
            // The selected node is expanded so the imported objects are visible.
            tvKonfig.SelectedNode.Expand();
            CGlobal.ProjectChanged();
        }

        /// <summary>
        /// The tree texts follow the display options (kept in the ini file).
        /// </summary>
        internal void RefreshNodeTexts(TreeNodeCollection tcNodes)
        {
            // Walks the whole tree recursively and updates the text of every information object,
            // while stations and connections keep theirs.
            foreach (TreeNode tn in tcNodes)
            {
                if (tn is CObjectServer) ((CObjectServer)tn).SetTreeNodeText();
                else if (tn is CObjectClient) ((CObjectClient)tn).SetTreeNodeText();
                else if (tn is CObjectClient103) ((CObjectClient103)tn).SetTreeNodeText();
                RefreshNodeTexts(tn.Nodes);
            }
        }

        private void ShowOptions()
        {
            if (new FormAnzeigeOptionen().ShowDialog(this) == DialogResult.OK)
            {
                // The options are written to the ini file before the texts are refreshed, which
                // then follow the new options.
                CIniFile.WriteIni();
                RefreshNodeTexts(tvKonfig.Nodes);
            }
        }

        private string AskPath(FileDialog dlg, string sFilter)
        {
            dlg.Filter = sFilter;
            // Returns null on cancel, and every caller skips its job in that case.
            return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
        }

        private void OpenProject()
        {
            string sPath = AskPath(new OpenFileDialog(), "XML/EXP (*.xml;*.exp)|*.xml;*.exp|*.*|*.*");
            if (sPath != null) OpenProject(sPath);
        }

        private void SaveProject()
        {
            string sPath = AskPath(new SaveFileDialog(), "XML (*.xml)|*.xml");
            if (sPath != null) SaveProject(sPath);
        }

        private void ImportElreVia()
        {
            string sPath = AskPath(new OpenFileDialog(), "XML (*.xml)|*.xml");
            if (sPath != null) ImportElreVia(sPath);
        }

        private void CreateHTML()
        {
            string sPath = AskPath(new SaveFileDialog(), "HTML (*.html)|*.html");
            if (sPath != null) CreateHTML(sPath);
        }

        private void CSVExport()
        {
            string sPath = AskPath(new SaveFileDialog(), "CSV (*.csv)|*.csv");
            if (sPath != null) CSVExport(sPath);
        }

        private void CSVImport()
        {
            string sPath = AskPath(new OpenFileDialog(), "CSV (*.csv)|*.csv");
            if (sPath != null) CSVImport(sPath);
        }
        #endregion

        #region Events
        private void SetTitle()
        {
            // For example, without a language text and with project "Plant" and unsaved changes,
            // the title reads "IEC60870 - Plant *".
            Text = GetText(this.Name) + (CGlobal.sCurrentProjectName != "" ? " - " + CGlobal.sCurrentProjectName : "") + (CGlobal.xProjectWasChanged ? " *" : "");
        }

        /// <summary>
        /// Errors bring the status line into view.
        /// </summary>
        private void Event_NewStatusMessage(CGlobal.stcMsgListEntry tyNewMsg)
        {
            // Only error messages open a collapsed status line. Info messages leave it collapsed.
            if (tyNewMsg.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR && scRight.Panel2Collapsed)
                scRight.Panel2Collapsed = false;
        }

        /// <summary>
        /// Acts on what ElreVia asked through the pipe (like 009's frmMain).
        /// </summary>
        private void Event_PipeTimer(object sender, EventArgs e)
        {
            // Each branch resets the receive state to IDLE before acting, so a request is handled
            // once even though the timer keeps ticking.
            if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.CLOSE)
            {
                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
                Close();
            }
            else if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.REMOTE_OK)
            {
                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
                // The send state becomes CODE only when the .exp file was written, so the pipe
                // reports code only after a successful generation.
                if (GenerateCode(CGlobal.sDLLTempPath + C_EXP_FILE))
                    CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.CODE;
            }
            else if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.READ_FILE)
            {
                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
                // Target and ini are read again, and the .exp in the temp folder is opened if
                // present, before the task priority is set on the current configuration.
                CGlobal.ReadTarget();
                CIniFile.ReadIni();
                if (File.Exists(CGlobal.sDLLTempPath + C_EXP_FILE))
                    OpenProject(CGlobal.sDLLTempPath + C_EXP_FILE);
                if (Configuration != null)
                    Configuration.SetTaskPriority();
            }
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Window size and splitter positions are saved so the next start restores them.
            CIniFile.MainFormSize = Size;
            CIniFile.TreeViewLeftSplitterPos = scLeft.SplitterDistance;
            CIniFile.TreeViewRightSplitterPos = scRight.SplitterDistance;
            CIniFile.WriteIni();
            // The send state CLOSE tells the pipe side that the window is closing.
            CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.CLOSE;
        }
        #endregion
    }
}
