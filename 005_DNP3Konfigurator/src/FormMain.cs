/*
 * Edits a DNP3 configuration project held in Cglobal.DNP3Project through a tree, a property box
 * and a status box, and saves it as XML, exports and imports CSV and device profiles, and
 * generates code from it. Init loads the models and target settings, then opens the start-up
 * project or creates a default one. ShowProject rebuilds the whole tree: each node's Tag holds its
 * element and each element's ReferenceNode points back to its node, and the add and delete methods
 * rely on that link. Menu, toolbar and context-menu clicks all go through MenuItem_Click. When a
 * project name is given, pipe states and the OK/Cancel buttons tie the window to the calling
 * program: an .exp file is read in, code is generated, or the window closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DNP3Konfigurator.Data.Configuration;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.Data.Misc;
using DNP3Konfigurator.UserInterface;

namespace DNP3Konfigurator
{
    /// <summary>
    /// Main window: project tree (node Tag = element), property box of the selected element and the
    /// status box. OK/Cancel are shown only when the IDE started the program (project name given).
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Data point type that belongs to each group.
        /// </summary>
        static readonly Dictionary<Type, Type> _dGroupObjects = new Dictionary<Type, Type>()
        {
            { typeof(CGrpBinaryInput), typeof(CBinaryInput) },
            { typeof(CGrpDoubleBinInput), typeof(CDoubleBinInput) },
            { typeof(CGrpBinaryOutput), typeof(CBinaryOutput) },
            { typeof(CGrpCounter), typeof(CCounter) },
            { typeof(CGrpAnalogInput), typeof(CAnalogInput) },
            { typeof(CGrpAnalogOutput), typeof(CAnalogOutput) }
        };

        /// <summary>
        /// Path of the project file last opened or saved; Save writes there.
        /// </summary>
        internal string sProjectPath = string.Empty;

        /// <summary>
        /// Set once in Init from whether a project name was given. It decides whether the OK/Cancel
        /// panel is visible and whether the pipe handler is attached here and detached in
        /// FormClosing.
        /// </summary>
        private bool _xIdeMode;
        /// <summary>
        /// Set in FormMain_Shown; CDataExchange_NewState waits for it because Control.Invoke needs
        /// the window handle to exist.
        /// </summary>
        private bool _xWindowHandleCreated = false;

        public FormMain()
        {
            InitializeComponent();
            // Must run after InitializeComponent because it uses the designer's controls, such as
            // ilTreeNode, tvProject and the menu items.
            Init();
        }

        #region Init
        private void Init()
        {
            // Each key gets an empty 16x16 bitmap, added in this order, and the list is then
            // shared through Cglobal; tree nodes take their ImageIndex values from the elements.
            foreach (string sKey in new[] { "Configuration", "ServerEthernet", "ServerSerial", "LinkLayer", "ApplLayer",
                                            "GrpBI.png", "GrpDI.png", "GrpBO.png", "GrpCnt.png", "GrpAI.png", "GrpAO.png" })
            {
                ilTreeNode.Images.Add(sKey, new Bitmap(16, 16));
            }
            Cglobal.ilMainImageList = ilTreeNode;

            // Both reads happen before a project is opened or created; OpenProject and the add
            // methods look up the current target in Cglobal.ListOfTargetSettings.
            CpropertyModel.ReadPropertyModel();
            Cglobal.ReadTarget();

            // Gives the status box a reference to the tree.
            uiStatusBox.tnTreeviewRef = tvProject;

            // OpenProject and the default branch both end in ShowProject, so the tree is filled
            // either way.
            if (File.Exists(Cglobal.sStartUp_ProjectPath))
            {
                OpenProject(Cglobal.sStartUp_ProjectPath);
            }
            else
            {
                Cglobal.DNP3Project.CreateDefaultConfiguration();
                ShowProject();
            }

            // Decided after the project is loaded; only a non-empty project name turns on IDE
            // mode.
            _xIdeMode = !string.IsNullOrEmpty(Cglobal.sCurrentProjectName);
            plButtons.Visible = _xIdeMode;

            // The help entry is shown only where the help PDF for the current language exists.
            if (!File.Exists(GetHelpFile()))
            {
                miMenuItem3_HelpEntry.Visible = false;
            }

            uiPropertyBox.PropertyChangedEvent += uiPropertyBox_PropertyChangedEvent;
            // Remote-control states call PipeState directly on the raising thread, while pipe
            // states go through CDataExchange_NewState and Invoke.
            CremoteControl.NewState += PipeState;

            SetLanguage();

            if (_xIdeMode)
            {
                // The handler is attached before Init is called, so it is already in place while
                // Init runs.
                CDataExchange.NewState += CDataExchange_NewState;
                CDataExchange.Init();
            }
        }

        /// <summary>
        /// Each text is looked up with the control's Name as the key. For example, with project
        /// name "Plc1" the title becomes the form's text followed by " - Plc1"; without a name
        /// there is no suffix.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = ClanguageModel.GetText(Name) + (string.IsNullOrEmpty(Cglobal.sCurrentProjectName) ? string.Empty : " - " + Cglobal.sCurrentProjectName);

            foreach (ToolStripMenuItem miItem in new[] { miMenuItem1_File, miMenuItem1_New, miMenuItem1_Open, miMenuItem1_Save, miMenuItem1_SaveAs, miMenuItem1_Close,
                                                          miMenuItem2_Project, miMenuItem2_Check, miMenuItem2_CodeGen, miMenuItem2_TreeVarGen, miMenuItem2_CsvExport,
                                                          miMenuItem2_CsvImport, miMenuItem2_DevProfileExport, miMenuItem2_DevProfileImport,
                                                          miMenuItem3_Help, miMenuItem3_HelpEntry, miMenuItem3_Info,
                                                          miContext_AddEthernet, miContext_AddSerial, miContext_AddObject, miContext_Delete })
            {
                miItem.Text = ClanguageModel.GetText(miItem.Name);
            }

            // Toolbar buttons reuse the texts of the matching menu items, so both always show the
            // same wording.
            tsNew.Text = miMenuItem1_New.Text;
            tsOpen.Text = miMenuItem1_Open.Text;
            tsSave.Text = miMenuItem1_Save.Text;
            tsCheck.Text = miMenuItem2_Check.Text;
            tsCodeGen.Text = miMenuItem2_CodeGen.Text;
            tsTreeVarGen.Text = miMenuItem2_TreeVarGen.Text;
            tsInfo.Text = miMenuItem3_Info.Text;

            btnMain_Ok.Text = ClanguageModel.GetText(btnMain_Ok.Name);
            btnMain_Cancel.Text = ClanguageModel.GetText(btnMain_Cancel.Name);
        }

        private string GetHelpFile()
        {
            // The parts are joined without separators, e.g. language "EN" gives directory +
            // C_HELP_FILENAME + "EN.pdf".
            return Cglobal.sCurrentDirectory + Cglobal.C_HELP_FILENAME + Cglobal.sCurrentLanguage + ".pdf";
        }
        #endregion

        #region Tree
        /// <summary>
        /// Rebuilds the tree from Cglobal.DNP3Project and selects the root.
        /// </summary>
        internal void ShowProject()
        {
            // BeginUpdate/EndUpdate stop redrawing while the whole tree is cleared and rebuilt;
            // old nodes are dropped and AddNodes reassigns every element's ReferenceNode.
            tvProject.BeginUpdate();
            tvProject.Nodes.Clear();
            AddNodes(tvProject.Nodes, Guid.Empty);
            tvProject.ExpandAll();
            tvProject.EndUpdate();

            // Selecting the first root node raises AfterSelect, so the property box shows that
            // element.
            if (tvProject.Nodes.Count > 0)
            {
                tvProject.SelectedNode = tvProject.Nodes[0];
            }
        }

        /// <summary>
        /// Builds the tree depth-first: children come from GetSubBaseNodes for the given parent ID,
        /// and the method recurses with each element's ID. Both directions of the node/element link
        /// are set here.
        /// </summary>
        private void AddNodes(TreeNodeCollection tnNodes, Guid IDParent)
        {
            foreach (IBaseConfElement elem in Cglobal.DNP3Project.GetSubBaseNodes(IDParent))
            {
                TreeNode node = tnNodes.Add(elem.NodeDescription);
                node.Tag = elem;
                node.ImageIndex = node.SelectedImageIndex = elem.ImageIndex;
                elem.ReferenceNode = node;
                AddNodes(node.Nodes, elem.ID);
            }
        }

        /// <summary>
        /// If the tag is not an IBaseConfElement, the property box keeps whatever it showed before.
        /// </summary>
        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            IBaseConfElement elem = e.Node.Tag as IBaseConfElement;
            if (elem != null)
            {
                // Properties in a frame belong to the dialog of the button of that name.
                uiPropertyBox.ShowProperties(elem.Properties.FindAll(x => string.IsNullOrEmpty(x.Position.Frame)));
            }
        }

        private void tvProject_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click selects the node the context menu works on.
            tvProject.SelectedNode = e.Node;
        }

        /// <summary>
        /// Only the selected node is refreshed, so this assumes the changed property belongs to the
        /// selected element.
        /// </summary>
        private void uiPropertyBox_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // A changed number of Ethernet clients or a new variable name changes the node texts.
            if (cRaiseProperty != null && tvProject.SelectedNode != null)
            {
                tvProject.SelectedNode.Text = ((IBaseConfElement)tvProject.SelectedNode.Tag).NodeDescription;
            }
        }

        /// <summary>
        /// A link layer offers Ethernet and serial servers, a group found in _dGroupObjects offers
        /// a data point, and data points and servers can be deleted. The menu is cancelled when
        /// none of these applies. Available is read instead of Visible because Visible returns
        /// false while the menu itself is not shown yet. AddSerial is not checked because it always
        /// has the same condition as AddEthernet.
        /// </summary>
        private void cmsTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Mono opens the menu before NodeMouseClick selects the node: the menu is for the node under the mouse.
            TreeNode tnNode = tvProject.GetNodeAt(tvProject.PointToClient(Cursor.Position)) ?? tvProject.SelectedNode;
            IBaseConfElement elem = tnNode == null ? null : tnNode.Tag as IBaseConfElement;

            miContext_AddEthernet.Visible = elem is CLinkLayer;
            miContext_AddSerial.Visible = elem is CLinkLayer;
            miContext_AddObject.Visible = elem != null && _dGroupObjects.ContainsKey(elem.GetType());
            miContext_Delete.Visible = elem is IObject || elem is CServerEthernet || elem is CServerSerial;
            e.Cancel = !(miContext_AddEthernet.Available || miContext_AddObject.Available || miContext_Delete.Available);
        }

        /// <summary>
        /// Adds an Ethernet (only one per project) or serial server below the link layer while the
        /// target has connectors left.
        /// </summary>
        internal IBaseConfElement AddServer(Type tServer)
        {
            // List.Find returns the default value of the element type if no target setting matches
            // the current target.
            Cglobal.stcTargetSetting cTarget = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);
            // A second Ethernet server is refused whatever the count. Otherwise, with
            // iMaxConnectors 4 and GetConnectorCount() already 4, the error names 4 and nothing is
            // added.
            if ((tServer == typeof(CServerEthernet) && Cglobal.DNP3Project.Exists(x => x is CServerEthernet))
                || Cglobal.GetConnectorCount() >= cTarget.iMaxConnectors)
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_PCheck_MaxConnection"), cTarget.iMaxConnectors.ToString());
                return null;
            }
            // The server type needs a public parameterless constructor for
            // Activator.CreateInstance.
            IBaseConfElement elem = (IBaseConfElement)Activator.CreateInstance(tServer);
            Cglobal.DNP3Project.AddObjectLinkLayer(elem);
            // The tree is rebuilt from the project, and the new node is then found through the
            // ReferenceNode that AddNodes just set.
            ShowProject();
            tvProject.SelectedNode = elem.ReferenceNode;
            return elem;
        }

        /// <summary>
        /// Adds a data point to the group while the group has fewer than C_MAX_OBJECTS and the
        /// project fewer than the target's maximum.
        /// </summary>
        internal IBaseConfElement AddObject(IBaseConfElement itfGroup)
        {
            // Two limits: C_MAX_OBJECTS counts only this exact data point type, and iMaxObjects
            // counts all IObject elements in the project. Reaching either one refuses the add, and
            // the message shows both limits.
            Type tObject = _dGroupObjects[itfGroup.GetType()];
            Cglobal.stcTargetSetting cTarget = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);
            if (Cglobal.DNP3Project.Count(x => x.GetType() == tObject) >= Cglobal.C_MAX_OBJECTS
                || Cglobal.DNP3Project.Count(x => x is IObject) >= cTarget.iMaxObjects)
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_MaxObjects"), Cglobal.C_MAX_OBJECTS.ToString(), cTarget.iMaxObjects.ToString());
                return null;
            }
            IBaseConfElement elem = (IBaseConfElement)Activator.CreateInstance(tObject);
            Cglobal.DNP3Project.AddObjectToGroup(itfGroup.GetType(), elem);
            // The node is added as the last child of the group's node instead of rebuilding the
            // tree, with the same Tag, image and back-link set as AddNodes sets them.
            TreeNode node = itfGroup.ReferenceNode.Nodes.Add(elem.NodeDescription);
            node.Tag = elem;
            node.ImageIndex = node.SelectedImageIndex = elem.ImageIndex;
            elem.ReferenceNode = node;
            // The group's SetText is called after the change, as in DeleteElement.
            itfGroup.SetText();
            tvProject.SelectedNode = node;
            return elem;
        }

        /// <summary>
        /// Deletes a server or data point; the remaining data points of that type are numbered
        /// again from 0.
        /// </summary>
        internal void DeleteElement(IBaseConfElement elem)
        {
            // The parent is looked up before the element is removed from the project.
            IBaseConfElement itfParent = Cglobal.DNP3Project.GetParent(elem.IDParent);
            Cglobal.DNP3Project.DeleteConfElement(elem.ID);
            // An element without a tree node is still removed from the project.
            if (elem.ReferenceNode != null)
            {
                elem.ReferenceNode.Remove();
            }
            if (elem is IObject)
            {
                // Only data points of the exact same type are renumbered, in project order. For
                // example, deleting index 1 of 0, 1, 2 leaves two points indexed 0 and 1.
                int iIndex = 0;
                foreach (IObject itfObject in Cglobal.DNP3Project.Where(x => x.GetType() == elem.GetType()).Cast<IObject>())
                {
                    itfObject.UpdateIndex(iIndex++);
                }
                itfParent.SetText();
            }
        }
        #endregion

        #region Project files
        /// <summary>
        /// Clearing the path makes the next Save ask for a file name.
        /// </summary>
        internal void NewProject()
        {
            Cglobal.DNP3Project.CreateDefaultConfiguration();
            sProjectPath = string.Empty;
            ShowProject();
        }

        /// <summary>
        /// XmlDocument.Load throws on a missing file or invalid XML, and that exception reaches the
        /// caller. The tree is rebuilt even when ReadProject fails, and sProjectPath then keeps its
        /// old value.
        /// </summary>
        internal bool OpenProject(string sPath)
        {
            XmlDocument docProject = new XmlDocument();
            docProject.Load(sPath);
            CxmlManager cXmlManager = new CxmlManager();
            bool xOk = cXmlManager.ReadProject(docProject);
            if (xOk)
            {
                sProjectPath = sPath;
                Cglobal.stcTargetSetting cTarget = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);
                ((CConfiguration)Cglobal.DNP3Project.Find(x => x is CConfiguration)).GetPropertyByName("EventBufferSize").Value.Max = cTarget.iMaxEvents.ToString();
            }
            ShowProject();
            return xOk;
        }

        /// <summary>
        /// A null document returns false without a message from this method. The path is updated
        /// only after XmlDocument.Save returns.
        /// </summary>
        internal bool SaveProject(string sPath)
        {
            XmlDocument docProject = new CxmlManager().SaveProject();
            if (docProject == null)
            {
                return false;
            }
            docProject.Save(sPath);
            sProjectPath = sPath;
            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_XML_ExportOk"), Path.GetFileName(sPath));
            return true;
        }

        /// <summary>
        /// Runs the plausibility check; its messages go to the status box.
        /// </summary>
        internal bool CheckProject()
        {
            // The status table is cleared first, so only the messages of this check are shown.
            uiStatusBox.ClearTableAll();
            bool xOk = new CPlausibilityCheck().Check();
            if (xOk)
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_PCheck_Ok"));
            }
            return xOk;
        }

        /// <summary>
        /// Code is written only when the check passes; otherwise the check's messages stay in the
        /// status box and nothing is written.
        /// </summary>
        internal bool GenerateCode(string sPath)
        {
            if (!CheckProject())
            {
                return false;
            }
            new CCodeGenerator().GenerateCode(sPath);
            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_CodeGenOk"), Path.GetFileName(sPath));
            return true;
        }

        /// <summary>
        /// Names are generated starting from the selected element. The AfterSelect handler is then
        /// called by hand so the property box shows the new values; node texts are not refreshed
        /// here.
        /// </summary>
        internal void GenerateVariableNames()
        {
            if (tvProject.SelectedNode != null)
            {
                new CVariableAutoGenerator().Generate((IBaseConfElement)tvProject.SelectedNode.Tag);
                tvProject_AfterSelect(tvProject, new TreeViewEventArgs(tvProject.SelectedNode));
            }
        }

        internal bool ExportCsv(string sPath)
        {
            // The selected node is passed as it is and may be null.
            return new CcsvManager().Export(tvProject.SelectedNode, sPath);
        }

        internal bool ImportCsv(string sPath, bool xOverwrite)
        {
            // The tree is rebuilt whatever the result, so a partial import is also shown.
            bool xOk = new CcsvManager().Import(sPath, xOverwrite);
            ShowProject();
            return xOk;
        }

        internal bool ExportDeviceProfile(string sPath)
        {
            // A non-empty returned string is the error text and means failure.
            string sError = new CxmlDeviceProfile().Save(sPath);
            if (!string.IsNullOrEmpty(sError))
            {
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, ClanguageModel.GetText("sMsg_XML_ExportNotOk"), sError);
                return false;
            }
            uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_XML_ExportOk"), Path.GetFileName(sPath));
            return true;
        }

        internal bool ImportDeviceProfile(string sPath)
        {
            XmlDocument docProfile = new XmlDocument();
            // As in OpenProject, Load exceptions are not caught here.
            docProfile.Load(sPath);
            bool xOk = new CxmlDeviceProfile().Read(docProfile);
            ShowProject();
            return xOk;
        }

        /// <summary>
        /// For example, filter text "XML" and extension "xml" give "XML (*.xml)|*.xml". Null means
        /// the dialog was not confirmed, and callers then do nothing.
        /// </summary>
        private string AskFile(FileDialog dlgFile, string sFilterKey, string sExtension)
        {
            dlgFile.Filter = ClanguageModel.GetText(sFilterKey) + " (*." + sExtension + ")|*." + sExtension;
            return dlgFile.ShowDialog(this) == DialogResult.OK ? dlgFile.FileName : null;
        }
        #endregion

        #region Menu
        /// <summary>
        /// One handler serves the menu, the toolbar and the context menu, and dispatches on the
        /// sender. The order of the branches matters: Save with a known path is handled before the
        /// Save/Save As dialog branch, so Save only asks for a file when sProjectPath is empty.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            string sPath;
            IBaseConfElement elem = tvProject.SelectedNode == null ? null : tvProject.SelectedNode.Tag as IBaseConfElement;

            if (sender == miMenuItem1_New || sender == tsNew)
            {
                // A new project replaces the current one only after the Yes/No box is answered
                // with Yes.
                if (new FormMessageBoxYN().ShowDialog(this) == DialogResult.Yes)
                {
                    NewProject();
                }
            }
            else if (sender == miMenuItem1_Open || sender == tsOpen)
            {
                if ((sPath = AskFile(new OpenFileDialog(), "sMsg_FilterXML", "xml")) != null)
                {
                    OpenProject(sPath);
                }
            }
            else if ((sender == miMenuItem1_Save || sender == tsSave) && !string.IsNullOrEmpty(sProjectPath))
            {
                SaveProject(sProjectPath);
            }
            else if (sender == miMenuItem1_Save || sender == tsSave || sender == miMenuItem1_SaveAs)
            {
                if ((sPath = AskFile(new SaveFileDialog(), "sMsg_FilterXML", "xml")) != null)
                {
                    SaveProject(sPath);
                }
            }
            else if (sender == miMenuItem1_Close)
            {
                Close();
            }
            else if (sender == miMenuItem2_Check || sender == tsCheck)
            {
                CheckProject();
            }
            else if (sender == miMenuItem2_CodeGen || sender == tsCodeGen)
            {
                if ((sPath = AskFile(new SaveFileDialog(), "sMsg_FilterEXP", "exp")) != null)
                {
                    GenerateCode(sPath);
                }
            }
            else if (sender == miMenuItem2_TreeVarGen || sender == tsTreeVarGen)
            {
                GenerateVariableNames();
            }
            else if (sender == miMenuItem2_CsvExport)
            {
                if ((sPath = AskFile(new SaveFileDialog(), "sMsg_FilterCSV", "csv")) != null)
                {
                    ExportCsv(sPath);
                }
            }
            else if (sender == miMenuItem2_CsvImport)
            {
                if ((sPath = AskFile(new OpenFileDialog(), "sMsg_FilterCSV", "csv")) != null)
                {
                    // Yes overwrites the data points of the imported groups, No appends to them.
                    DialogResult eResult = new FormMessageBox().ShowDialog(this);
                    // Cancel aborts the import; Yes and No both import and only choose overwrite
                    // or append.
                    if (eResult != DialogResult.Cancel)
                    {
                        ImportCsv(sPath, eResult == DialogResult.Yes);
                    }
                }
            }
            else if (sender == miMenuItem2_DevProfileExport)
            {
                if ((sPath = AskFile(new SaveFileDialog(), "sMsg_FilterXML", "xml")) != null)
                {
                    ExportDeviceProfile(sPath);
                }
            }
            else if (sender == miMenuItem2_DevProfileImport)
            {
                if ((sPath = AskFile(new OpenFileDialog(), "sMsg_FilterXML", "xml")) != null)
                {
                    ImportDeviceProfile(sPath);
                }
            }
            else if (sender == miMenuItem3_HelpEntry)
            {
                // Failures starting the PDF viewer are ignored.
                try
                {
                    // The "Open" verb hands the PDF to whatever program the shell associates with
                    // it.
                    Process.Start(new ProcessStartInfo(GetHelpFile()) { Verb = "Open" });
                }
                catch (Exception)
                {
                }
            }
            else if (sender == miMenuItem3_Info || sender == tsInfo)
            {
                ShowInfo();
            }
            else if (sender == miContext_AddEthernet)
            {
                AddServer(typeof(CServerEthernet));
            }
            else if (sender == miContext_AddSerial)
            {
                AddServer(typeof(CServerSerial));
            }
            else if (sender == miContext_AddObject && elem != null)
            {
                AddObject(elem);
            }
            else if (sender == miContext_Delete && elem != null)
            {
                DeleteElement(elem);
            }
        }

        /// <summary>
        /// Info box: logo, program name and version.
        /// </summary>
        internal Form ShowInfo(bool xModal = true)
        {
            Form dlgInfo = new Form() { Text = miMenuItem3_Info.Text, ClientSize = new Size(320, 150), FormBorderStyle = FormBorderStyle.FixedDialog,
                                        MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
            dlgInfo.Controls.Add(new PictureBox() { Image = Properties.Resources.oblerio_logo, Location = new Point(10, 10), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });
            dlgInfo.Controls.Add(new Label() { Text = ClanguageModel.GetText(Name) + "\n" + ClanguageModel.GetText("sMsg_Version") + " " + Application.ProductVersion + "\n" + CpropertyModel._sPropertyFileVersion,
                                               Location = new Point(85, 10), Size = new Size(225, 80) });
            Button btnOk = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(225, 115) };
            dlgInfo.Controls.Add(btnOk);
            dlgInfo.AcceptButton = btnOk;
            if (xModal)
            {
                dlgInfo.ShowDialog(this);
            }
            return dlgInfo;
        }
        #endregion

        #region Remote control and IDE pipe
        /// <summary>
        /// From here on, pipe states may be invoked onto this window. In automation mode the
        /// remote-control run starts once the window is shown, and the tree is then rebuilt to show
        /// what it changed.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            _xWindowHandleCreated = true;

            if (!string.IsNullOrEmpty(Cglobal.sAutomationMode))
            {
                CremoteControl.RemoteControl();
                ShowProject();
            }
        }

        /// <summary>
        /// Blocks the raising thread in 10 ms steps until FormMain_Shown has run, then runs
        /// PipeState on the UI thread with a synchronous Invoke.
        /// </summary>
        private void CDataExchange_NewState(CDataExchange.ENUM_PIPE_RX_STATE RxPipeState)
        {
            // wait for window creation complete
            while (!_xWindowHandleCreated) { System.Threading.Thread.Sleep(10); }

            this.Invoke(new CDataExchange.NewStateEventHandler(PipeState), new object[] { RxPipeState });
        }

        /// <summary>
        /// Runs on the UI thread, either through Invoke or directly from CremoteControl. States
        /// other than these three are ignored.
        /// </summary>
        internal void PipeState(CDataExchange.ENUM_PIPE_RX_STATE RxPipeState)
        {
            if (RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.CLOSE)
            {
                // Close is queued with BeginInvoke, so it runs after PipeState returns and an
                // Invoke caller is released first.
                BeginInvoke(new Action(Close));
            }
            else if (RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.READ_FILE)
            {
                ReadExpProject(Cglobal.sTempDirectory + Cglobal.C_ELREVIA_EXP_FILE);
            }
            else if (RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.REMOTE_OK)
            {
                // A remote OK behaves exactly like clicking the OK button.
                Button_Click(btnMain_Ok, null);
            }
        }

        /// <summary>
        /// Reads the project XML that the code generator embedded in the .exp file.
        /// </summary>
        internal bool ReadExpProject(string sExpFile)
        {
            // The XML is cut from the first "<?xml" up to and including the first closing project
            // tag. For example, iStart 100 and iEnd 900 with the 25-character tag give a substring
            // of length 825, covering characters 100 to 924. A missing file or missing markers
            // return false without rebuilding the tree.
            if (!File.Exists(sExpFile))
            {
                return false;
            }
            string sText = File.ReadAllText(sExpFile);
            int iStart = sText.IndexOf("<?xml");
            int iEnd = sText.IndexOf("</DNP3ProjectDescription>");
            if (iStart < 0 || iEnd < iStart)
            {
                return false;
            }
            XmlDocument docProject = new XmlDocument();
            docProject.LoadXml(sText.Substring(iStart, iEnd - iStart + "</DNP3ProjectDescription>".Length));
            bool xOk = new CxmlManager().ReadProject(docProject);
            ShowProject();
            return xOk;
        }

        /// <summary>
        /// OK generates code into the temporary .exp path and reports CODE_DA only when the check
        /// and generation succeed, so a failed check keeps the window open with its messages.
        /// Cancel sends ABORT over a connected pipe and closes the window directly only when there
        /// is none.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if (sender == btnMain_Ok)
            {
                if (GenerateCode(Cglobal.sTempDirectory + Cglobal.C_ELREVIA_EXP_FILE))
                {
                    CDataExchange.SetState(CDataExchange.ENUM_PIPE_TX_STATE.CODE_DA);
                }
            }
            else if (sender == btnMain_Cancel)
            {
                if (CDataExchange.Connected)
                {
                    CDataExchange.SetState(CDataExchange.ENUM_PIPE_TX_STATE.ABORT);
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// The form detaches from both static events so they stop calling a closed window; the pipe
        /// handler is detached only in IDE mode, where Init attached it.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            CremoteControl.NewState -= PipeState;
            if (_xIdeMode)
            {
                CDataExchange.NewState -= CDataExchange_NewState;
            }
        }
        #endregion
    }
}
