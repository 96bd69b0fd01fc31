/*
 * Shows the shared client project (CGlobal.cClientProject) as a tree on the left and the
 * properties of the selected element in uiPropertyBox on the right. Menu commands, the tree's
 * context menu and the Delete key all go through MenuItem_Click; these commands change the project
 * and then rebuild the tree with ShowConfiguration. Each tree node and its element point at each
 * other: node.Tag holds the element and element.ReferenceNode holds the node. Children are built
 * one level at a time by SetTreeNode, and BeforeExpand rebuilds them on every expansion. Check
 * changes are copied to the elements and passed on to children, and the checked elements under the
 * current server are counted against C_MAX_SERVER_CNT in pbCapacity. Init must run before any
 * command that writes to the status box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Browsing;

namespace _61850ConfiguratorV3.GUI
{
    public partial class uiClient : UserControl
    {
        /// <summary>
        /// Commands handled by MenuItem_Click, which tests them in a chain of else-if branches; a
        /// member that has no branch there has no effect when passed in.
        /// </summary>
        public enum ENUM_MENU_COMMAND
        {
            New = 0,
            Open,
            Save,
            Node_Delete,
            Node_Expand,
            Node_Collapse,
            Node_Collapse_All,
            NodeSel_Expand,
            GenerateCode,
            Change_Language,
            Change_Target,
            Browsing,
            CleanUp,
            Update,
            RemoveNodes,
            GenerateVarNames
        }
        #region Public Members

        /// <summary>
        /// InitializeComponent must come first because the two tree fonts below are built from
        /// tvProject.Font, which the designer code sets.
        /// </summary>
        public uiClient()
        {
            InitializeComponent();

            // Both fonts are created once and shared. SetNodeFont gives every node one of these
            // two instances instead of creating a new font for each node.
            _fTreeFontBold = new Font(tvProject.Font, FontStyle.Bold);
            _fTreeFontRegular = new Font(tvProject.Font, FontStyle.Regular);

            // Every edit made in the property box arrives at Event_PropertyChangedEvent, which
            // marks the project as changed and reacts to certain property names.
            uiPropertyBox.PropertyChangedEvent += new uiPropertyBox.SenderHandler(Event_PropertyChangedEvent);
        }

        /// <summary>
        /// Closing is allowed only while the property box does not report a value error.
        /// </summary>
        public bool CanClose { get { return !uiPropertyBox.ValueError; } }

        /// <summary>
        /// Must be called once before ShowConfiguration or any command that writes a status
        /// message, because _uiStatusBox stays null until this point. It also resizes the capacity
        /// bar to the real server limit in place of the designer's fixed 32.
        /// </summary>
        public void Init(_61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox)
        {
            pbCapacity.Maximum = (byte)CGlobal.C_MAX_SERVER_CNT;
            tvProject.ImageList = _61850ConfiguratorV3.CGlobal.ilMainImageList;

            // The status box keeps a reference to this tree so it can work with the same nodes.
            uiStatusBox.tnTreeviewRef = tvProject;

            _uiStatusBox = uiStatusBox;

            SetLanguage();
        }

        /// <summary>
        /// Central dispatcher for commands from the menu, the context menu and the Delete key. Most
        /// branches read only the current tree selection or the project, so sender and e may be
        /// null, as tvProject_KeyUp passes them.
        /// </summary>
        public void MenuItem_Click(object sender, EventArgs e, ENUM_MENU_COMMAND eCmd)
        {
            #region Command : Delete Node
            if (eCmd == ENUM_MENU_COMMAND.Node_Delete)
            {
                // Only nodes whose element is exactly a CServer can be deleted; subclasses fail
                // the GetType comparison. Any other selection, or none, makes this command do
                // nothing.
                if (tvProject.SelectedNode != null && tvProject.SelectedNode.Tag != null && tvProject.SelectedNode.Tag.GetType() == typeof(CServer))
                {
                    // The confirmation text has the server name put in at the ###1 placeholder.
                    if (MessageBox.Show
                    (CLanguageModel.GetText("sMsg_DeleteServer").Replace("###1", (tvProject.SelectedNode.Tag as IBaseElement).Name), CLanguageModel.GetText("sMsg_Delete"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The name is saved before the element is removed so it can still be used
                        // in the status message afterwards.
                        string sName = (tvProject.SelectedNode.Tag as IBaseElement).Name;

                        // Repainting is held back during the delete and the full rebuild so the
                        // tree does not flicker while it is emptied and filled again.
                        tvProject.BeginUpdate();
                        CGlobal.cClientProject.DeleteConfElement((tvProject.SelectedNode.Tag as IBaseElement).ID, true);
                        // The whole tree is rebuilt from the project, and the property box is then
                        // emptied because the element it showed no longer exists.
                        ShowConfiguration();
                        uiPropertyBox.ShowProperties(new List<CProperty>());
                        tvProject.EndUpdate();

                        _uiStatusBox.SetNewStatusMsg(Guid.Empty, _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_ServerDelete"), sName, "", "");
                    }
                }
            }
            #endregion
            #region Command : Expand Node
            else if (eCmd == ENUM_MENU_COMMAND.Node_Expand)
            {
                if (tvProject.SelectedNode != null)
                {
                    // ExpandAll opens the whole subtree. Each level it opens runs BeforeExpand,
                    // which swaps the dummy child for the real children before going deeper.
                    tvProject.SelectedNode.ExpandAll();
                }
            }
            #endregion
            #region Command : Expand All Selected Node
            else if (eCmd == ENUM_MENU_COMMAND.NodeSel_Expand)
            {
                // Collects the checked elements of the whole project, not just those under the
                // selected node, so every checked element becomes visible.
                List<IBaseElement> sel = CGlobal.cClientProject.FindAll(x => x.Checked == true);

                tvProject.BeginUpdate();
                foreach (IBaseElement cNode in sel)
                {
                    // Expands the chain of ancestors of each checked element so the element's node
                    // can be seen.
                    Tree_ParentExpand(cNode);
                }
                tvProject.EndUpdate();
            }
            #endregion
            #region Command : Collapse All Nodes
            else if (eCmd == ENUM_MENU_COMMAND.Node_Collapse_All)
            {
                // Only the top-level server nodes are collapsed. When a node is opened again,
                // BeforeExpand rebuilds its children.
                foreach (TreeNode tnNode in tvProject.Nodes)
                {
                    tnNode.Collapse();
                }
            }
            #endregion
            #region Command : Collapse Node
            else if (eCmd == ENUM_MENU_COMMAND.Node_Collapse)
            {
                if (tvProject.SelectedNode != null)
                {
                    tvProject.SelectedNode.Collapse();
                }
            }
            #endregion
            #region Command : Change Language
            else if (eCmd == ENUM_MENU_COMMAND.Change_Language)
            {
                // Set Language
                SetLanguage();
                // The property model is read again after the texts are switched to the new
                // language.
                CPropertyModel.ReadPropertyModel();
            }
            #endregion
            #region Command : Change Target
            else if (eCmd == ENUM_MENU_COMMAND.Change_Target)
            {
                // A target change only refreshes the texts of this control.
                SetLanguage();
            }
            #endregion
            #region Command : Browsing
            else if (eCmd == ENUM_MENU_COMMAND.Browsing)
            {
                // The project is imported from the browse dialog only when the user confirms with
                // OK.
                _61850ConfiguratorV3.Browsing.FormBrowse oFormBrowse = new _61850ConfiguratorV3.Browsing.FormBrowse();

                if (oFormBrowse.ShowDialog(this) == DialogResult.OK)
                {
                    // The wait cursor stays on through the import and the rebuild. The tree is
                    // rebuilt whenever the dialog returns OK, even when nothing was imported.
                    this.Cursor = Cursors.WaitCursor;
                    // Imports
                    if (oFormBrowse.BrowsedProject.Count > 1)
                    {
                        // The import needs the browsed root plus at least one child, and is
                        // refused once the number of exact CServer elements has reached the limit.
                        // For example, with a limit of 32, a project holding 32 servers shows the
                        // error below.
                        if (CGlobal.cClientProject.Count(x => x.GetType() == typeof(_61850ConfiguratorV3.IEC61850.Class.CServer)) < CGlobal.C_MAX_SERVER_CNT)
                        {
                            // Element 0 of the browsed project is treated as its root server. It
                            // is added first, and CopyNode then adds its descendants underneath
                            // it.
                            CGlobal.cClientProject.Add(oFormBrowse.BrowsedProject[0]);
                        
                            CopyNode(oFormBrowse.BrowsedProject[0].ID, oFormBrowse.BrowsedProject);

                            _uiStatusBox.SetNewStatusMsg(Guid.Empty, _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_BrowseServerImportDone"), oFormBrowse.BrowsedProject[0].Name, "", "");
                        }
                        else
                        {
                            // The error text has the server limit put in at the ###1 placeholder.
                            MessageBox.Show(CLanguageModel.GetText("sMsg_Check_MaxConnection").Replace("###1", CGlobal.C_MAX_SERVER_CNT.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    // Aktualisieren
                    ShowConfiguration();
                    this.Cursor = Cursors.Default;
                }
            }
            #endregion
            #region Command : CleanUp
            else if (eCmd == ENUM_MENU_COMMAND.CleanUp)
            {
                // After confirmation, the unchecked data below every server is removed from the
                // client project.
                if (MessageBox.Show(CLanguageModel.GetText("sMsg_ProjectCleanUp"), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    this.Cursor = Cursors.WaitCursor;
                
                    // Aufräumen der nicht referenzierten Container => Workaround: Da dies rein im
                    // Client-Projekt gelöscht wird, nicht am Server!
                    List<IBaseElement> lstServer = CGlobal.cClientProject.GetElementsByType(typeof(CServer));

                    // RemoveUnchecked starts from each server's ID, so every server subtree is
                    // pruned. Its boolean result is ignored here, while RemoveNodes uses it to
                    // show a warning.
                    foreach (IBaseElement iServer in lstServer)
                    {
                        CGlobal.cClientProject.RemoveUnchecked(iServer.ID);
                    }
                
                    // Aktualisieren
                    ShowConfiguration();
                
                    this.Cursor = Cursors.Default;
                }
            }
            #endregion
            #region Command : Update
            else if (eCmd == ENUM_MENU_COMMAND.Update)
            {
                // An empty project makes Update do nothing, without any message.
                if (CGlobal.cClientProject.Count > 0)
                {
                    // Goes from the selected node up to its server, so Update always works on a
                    // whole server whatever node is selected below it.
                    IBaseElement iEle = GetSelectedNode();

                    if (iEle != null)
                    {
                        // The update dialog is given the server. The tree is rebuilt only when the
                        // dialog closes with OK.
                        FormUpdate sUpdate = new FormUpdate();
                        sUpdate.SelectedServer = iEle;

                        if (sUpdate.ShowDialog() == DialogResult.OK)
                        {
                            ShowConfiguration();
                        }
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_Update_SelServer"), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            #endregion
            #region Command : Remove Nodes
            else if (eCmd == ENUM_MENU_COMMAND.RemoveNodes)
            {
                // Works like CleanUp, with the same confirmation text, but prunes only below the
                // selected element.
                if (MessageBox.Show(CLanguageModel.GetText("sMsg_ProjectCleanUp"), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    this.Cursor = Cursors.WaitCursor;

                    // Needs a selected node. The context menu item that sends this command becomes
                    // visible only after AfterSelect has run for a selection.
                    _61850ConfiguratorV3.IEC61850.Class.Basic.IBaseElement iEle = tvProject.SelectedNode.Tag as _61850ConfiguratorV3.IEC61850.Class.Basic.IBaseElement;
                    // A true result from RemoveUnchecked makes this code show an extra warning
                    // after the removal.
                    if (CGlobal.cClientProject.RemoveUnchecked(iEle.ID))
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_DeleteObjectWarning"), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    ShowConfiguration();
                    // The element's node is selected again after the rebuild. This raises
                    // AfterSelect, which fills the property box and recalculates the capacity.
                    tvProject.SelectedNode = iEle.ReferenceNode;

                    this.Cursor = Cursors.Default;
                }
            }
            #endregion
            #region Command : Generate Variable Names
            else if (eCmd == ENUM_MENU_COMMAND.GenerateVarNames)
            {
                // Fills in missing read and write variable names for the selected element and what
                // lies below it, then refreshes the property box and the node texts. Names already
                // present are left as they are.
                if (tvProject.SelectedNode != null && tvProject.SelectedNode.Tag != null)
                {
                    IBaseElement iEle = tvProject.SelectedNode.Tag as IBaseElement;
                    // Collects the CDataAttribute elements below the selection and adds the
                    // selection itself when it is a data attribute.
                    List<CDataAttribute> lstDA = CGlobal.cClientProject.GetElementsByTypeT<_61850ConfiguratorV3.IEC61850.Class.CDataAttribute>(typeof(_61850ConfiguratorV3.IEC61850.Class.CDataAttribute), iEle);

                    if (iEle is CDataAttribute)
                    {
                        lstDA.Add((iEle as CDataAttribute));
                    }
                    
                    // Only leaf attributes, those without sub-elements, get variable names.
                    lstDA.RemoveAll(x => CGlobal.cClientProject.HaveSubElements(x.ID));

                    foreach (CDataAttribute item in lstDA)
                    {
                        if (item.Properties.Exists(x => x.Name == "ObjectVariable"))
                        {
                            if (string.IsNullOrEmpty(item.GetPropertyValueByName("ObjectVariable")))
                            {
                                // The read name is the path from GetPathOfVarnames, joined with
                                // "_" and stopping at the CServer, followed by "_Read". For
                                // example, a path of A_B gives A_B_Read. The write name below uses
                                // "_Write" in the same way.
                                item.SetProperty("ObjectVariable", CGlobal.cClientProject.GetPathOfVarnames(item.ID, "_", typeof(CServer)) + "_" + "Read");
                            }
                        }
                        if (item.Properties.Exists(x => x.Name == "ObjectVariableWrite"))
                        {
                            if (string.IsNullOrEmpty(item.GetPropertyValueByName("ObjectVariableWrite")))
                            {
                                item.SetProperty("ObjectVariableWrite", CGlobal.cClientProject.GetPathOfVarnames(item.ID, "_", typeof(CServer)) + "_" + "Write");
                            }
                        }
                    }

                    // Dataset entries are handled apart from attributes because their names come
                    // from the entry reference, not from the tree path.
                    List<CDataSetEntry> lstDSE = CGlobal.cClientProject.GetElementsByTypeT<_61850ConfiguratorV3.IEC61850.Class.CDataSetEntry>(typeof(_61850ConfiguratorV3.IEC61850.Class.CDataSetEntry), iEle);
                    // Eigenen Check ausführen!
                    if (iEle is CDataSetEntry)
                    {
                        lstDSE.Add((iEle as CDataSetEntry));
                    }

                    foreach (var item in lstDSE)
                    {
                        if (item.Properties.Exists(x => x.Name == "DataSetEntry"))
                        {
                            // The prefix is the name of the entry's parent plus the DataSetEntry
                            // value with "/" and "." changed to "_". For example, parent DS1 and
                            // entry LD0/LLN0.Mod give DS1_LD0_LLN0_Mod.
                            string sDSPrefix = CGlobal.cClientProject.GetParent(item.IDParent).Name + "_" + item.GetPropertyValueByName("DataSetEntry").Replace("/", "_").Replace(".", "_");
                            
                            // An entry may carry several ObjectVariable properties. Each empty one
                            // is paired with the ObjectVariablePath property at the same
                            // horizontal position, so such a path property must exist for Find to
                            // return a value. For example, prefix DS1_LD0_LLN0_Mod and path
                            // stVal.q give DS1_LD0_LLN0_Mod_stVal_q.
                            foreach (var cProp in item.Properties.FindAll(x => x.Name == "ObjectVariable"))
                            {
                                if (string.IsNullOrEmpty(cProp.Value.Value))
                                {
                                    cProp.Value.Value = sDSPrefix + "_" + item.Properties.Find(x => x.Name == "ObjectVariablePath" && x.Position.Horizontal == cProp.Position.Horizontal).Value.Value.Replace(".", "_");
                                }
                            }
                        }
                    }

                    // Shows the new names at once in the property box.
                    uiPropertyBox.ShowProperties(iEle.Properties);
                    List<IBaseElement> lstEle = new List<IBaseElement>();
                    // The elements whose node text needs a refresh depend on the selected type.
                    // For containers it is all descendants. For a data object it is the object and
                    // its descendants. For an attribute it is the attribute, its ancestors up to
                    // the enclosing CDataObject, and its descendants. For a dataset entry it is
                    // only the entry. For any other type the list stays empty.
                    if (iEle is CServer || iEle is CLogicalDevice || iEle is CLogicalNode || iEle is CFunctionConstraint || iEle is CDataSet || iEle is CFolderDataSet)
                    {
                        lstEle = CGlobal.cClientProject.GetAllChildNodes(iEle.ID);
                    }
                    else if (iEle is CDataObject)
                    {
                        lstEle.Add(iEle);
                        lstEle.AddRange(CGlobal.cClientProject.GetAllChildNodes(iEle.ID));
                    }
                    else if (iEle is CDataAttribute)
                    {
                        // An attribute is expected to have a CDataObject ancestor, because
                        // iParent.ID is read without a null check.
                        IBaseElement iParent = CGlobal.cClientProject.GetParentByType(iEle.ID, typeof(CDataObject));

                        lstEle.Add(iEle);
                        lstEle.AddRange(CGlobal.cClientProject.GetParentNodes(iEle.ID, iParent.ID));
                        lstEle.AddRange(CGlobal.cClientProject.GetAllChildNodes(iEle.ID));
                    }
                    else if (iEle is CDataSetEntry)
                    {
                        lstEle.Add(iEle);
                    }

                    // SetText_Client recalculates each element's Text from the project. The text
                    // is then copied into the tree only for elements whose node has been built.
                    foreach (var cEle in lstEle)
                    {
                        if (cEle is _61850ConfiguratorV3.IEC61850.Class.CDataAttribute)
                        {
                            (cEle as _61850ConfiguratorV3.IEC61850.Class.CDataAttribute).SetText_Client(CGlobal.cClientProject);
                        }
                        else if (cEle is _61850ConfiguratorV3.IEC61850.Class.CDataObject)
                        {
                            (cEle as _61850ConfiguratorV3.IEC61850.Class.CDataObject).SetText_Client(CGlobal.cClientProject);
                        }
                        else if (cEle is CDataSetEntry)
                        {
                            (cEle as CDataSetEntry).SetText_Client(CGlobal.cClientProject);
                        }
                        if (cEle.ReferenceNode != null)
                        {
                            cEle.ReferenceNode.Text = cEle.Text;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Copies an element's descendants depth-first from the given project into the client
        /// project. Each child is added before its own children, so a parent is always present
        /// before its children. For root R with children A and B, where A has child C, the caller
        /// adds R and this method then adds A, C, B.
        /// </summary>
        private void CopyNode(Guid ID, C61850Project cProject)
        {
            // Each call scans the whole source project for the direct children of ID.
            List<IBaseElement> lstElement = cProject.FindAll(x => x.IDParent == ID);

            foreach (IBaseElement iEle in lstElement)
            {
                CGlobal.cClientProject.Add(iEle);

                CopyNode(iEle.ID, cProject);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the project. It builds the visible servers and their first level
        /// of children, expands every server and finally selects a node so the property box and the
        /// capacity display are filled again.
        /// </summary>
        public void ShowConfiguration()
        {
            // The capacity display is reset to zero here. The real count comes back when the
            // selection made at the end raises AfterSelect.
            pbCapacity.Value = 0;
            lblHeader_PollingCapacityVal.Text = "0/" + CGlobal.C_MAX_SERVER_CNT;

            tvProject.BeginUpdate();

            // Init um Checkbox-Bugfix zu umgehen => Code lässt die Checkboxen erst erscheinen, wenn
            //                                       der Baum das erste mal aufgebaut wird.
            if (CGlobal.cClientProject.Count > 0)
            {
                // This only happens when the project holds data. The helper node is removed again
                // by the Clear that follows.
                TreeNode tnH = new TreeNode();
                tvProject.Nodes.Add(tnH);
                CGlobal.HideCheckBox(tnH);
            }
            tvProject.SelectedNode = null;
            tvProject.Nodes.Clear();

            // Suche die zeigbaren Server-Objecte
            var lstServer = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
            // Root elements are those with an empty parent ID. Only those that are exactly CServer
            // with ServerType Default get a node; any other root element stays in the project
            // without a tree node.
            foreach (var cServer in lstServer)
            {
                if (cServer.GetType() == typeof(CServer) && (cServer as CServer).ServerType == _61850ConfiguratorV3.IEC61850.SCL.ENUM_SERVER_TYPE.Default)
                {
                    // The node text is the server text followed by its ServerELREVIAName in
                    // brackets, e.g. "Srv1   [IED1]".
                    TreeNode tnParent = tvProject.Nodes.Add((cServer as CServer).Text + "   [" + (cServer as CServer).GetPropertyValueByName("ServerELREVIAName") + "]");
                    // The two-way link set here, Tag plus ReferenceNode, is what the selection,
                    // check and expand handlers rely on to move between elements and nodes.
                    tnParent.Tag = cServer;
                    tnParent.ImageIndex = cServer.ImageIndex;
                    tnParent.SelectedImageIndex = cServer.ImageIndex;
                    cServer.ReferenceNode = tnParent;

                    // Server nodes never show a checkbox.
                    CGlobal.HideCheckBox(tnParent);

                    // Only the direct children are built now; deeper levels are built when their
                    // parent is expanded.
                    SetTreeNode(tnParent, cServer.ID);
                }
            }

            // Adds up the descendant counts of the checked elements and stops once the running
            // total passes 9000. For example, checked elements with 5000 and 4500 descendants stop
            // the loop at 9500.
            var lstChecked = CGlobal.cClientProject.FindAll(x => x.Checked == true);
            int iAggregatedNodeCapacity = 0;
            foreach (var cEle in lstChecked)
            {
                iAggregatedNodeCapacity += CGlobal.cClientProject.GetAllChildNodes(cEle.ID).Count;
                if (iAggregatedNodeCapacity > 9000)
                {
                    break;
                }
            }

            tvProject.EndUpdate();

            // Expand all Server
            var server = CGlobal.cClientProject.FindAll(x => x.GetType() == typeof(CServer));
            // Expanding each server raises BeforeExpand, which rebuilds its children once more.
            foreach (var cServer in server)
            {
                cServer.ReferenceNode.Expand();
            }

            if (lstServer.Count > 0)
            {
                // The node of the last root element is selected, which raises AfterSelect for that
                // server.
                tvProject.SelectedNode = lstServer.Last().ReferenceNode;
            }
        }

        /// <summary>
        /// Empties only the display and resets the capacity; the project data is left untouched.
        /// </summary>
        public void Clear()
        {
            pbCapacity.Value = 0;
            lblHeader_PollingCapacityVal.Text = "0/" + CGlobal.C_MAX_SERVER_CNT;

            tvProject.Nodes.Clear();

            uiPropertyBox.ShowProperties(new List<CProperty>());
        }

        /// <summary>
        /// Returns the CServer ancestor of the selected element, or null when nothing is selected.
        /// Update relies on this to always work on a whole server.
        /// </summary>
        internal IBaseElement GetSelectedNode()
        {
            if (tvProject.SelectedNode != null)
            {
                return CGlobal.cClientProject.GetParentByType(((IBaseElement)tvProject.SelectedNode.Tag).ID, typeof(CServer));
            }
            return null;
        }

        #endregion

        #region Private Members
        private readonly Font _fTreeFontBold;
        private readonly Font _fTreeFontRegular;
        /// <summary>
        /// This is a Byte constant, so the language requires C_MAX_SERVER_CNT to be a constant in
        /// the range 0 to 255.
        /// </summary>
        private const Byte C_MAX_SELECT = CGlobal.C_MAX_SERVER_CNT;
        /// <summary>
        /// This class only ever sets the flag to true, on any property edit or check change;
        /// clearing it is up to callers.
        /// </summary>
        public bool ProjectChanged;
        /// <summary>
        /// Stays null until Init is called.
        /// </summary>
        private _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox _uiStatusBox;
        #endregion

        /// <summary>
        /// Reacts to edits from the property box according to the property's name: adding, editing
        /// or deleting dynamic datasets, changing a report's dataset, or renaming variables. A null
        /// property is ignored, and any other non-null property only sets ProjectChanged.
        /// </summary>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty != null)
            {
                ProjectChanged = true;

                if (cRaiseProperty.Name == "DynDataSetAdd" || cRaiseProperty.Name == "DynDataSetEdit")
                {
                    if (cRaiseProperty.iOwner != null)
                    {
                        // Hol dir das Server-Objekt, wenn dessen Support aktiviert ist.
                        CServer cServer = (CServer)CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CServer));
                        // Wenn hinzugefügt werden soll, muss gesagt werden, dass der Service nichtunterstützt wird.
                        if (cRaiseProperty.Name == "DynDataSetAdd")
                        {
                            // Es muss auch geprüft werden, ob der Server überhaupt Dynamische DataSets unterstützt.
                            if (!cServer.DynDSSupport)
                            {
                                // Adding is refused when the owning server does not support
                                // dynamic datasets.
                                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_DynDSSup"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                                return;
                            }

                            // Prüfen, ob der Horizontale Vektor für die möglichen DynDS noch nicht überschritten wird.
                            if (cServer.DynDSMaxDS > 0 && CGlobal.cClientProject.GetElementsByTypeT<_61850ConfiguratorV3.IEC61850.Class.CDynDataSet>(typeof(_61850ConfiguratorV3.IEC61850.Class.CDynDataSet), cServer).Count >= cServer.DynDSMaxDS)
                            {

                                // A DynDSMaxDS of 0 means no limit. Otherwise adding stops once
                                // the server already holds that many CDynDataSet elements. For
                                // example, with a maximum of 4 and 4 present, the error is shown.
                                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_DynDSCnt").Replace("###1", cServer.DynDSMaxDS.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                                return;
                            }
                        }

                        // Looks up the ancestors the dialog needs: the logical node name, the
                        // server, and the dataset folder that is refreshed afterwards.
                        IBaseElement iLN = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CLogicalNode));
                        IBaseElement iLD = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CLogicalDevice));
                        IBaseElement iDO = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CServer));
                        IBaseElement iDFolder = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CFolderDataSet));

                        FormAddDataSet fDSet = new FormAddDataSet(iLN.Name, iDO, cRaiseProperty.iOwner);
                        // The dialog is modal, so the tree refresh below runs only after it
                        // closes.
                        fDSet.ShowDialog();

                        // The folder's children are rebuilt by calling the expand handler
                        // directly, so a new dataset shows up without collapsing the folder. This
                        // runs before the selection so that ReferenceNode of the rebuilt children
                        // points at the new nodes.
                        tvProject_BeforeExpand(tvProject, new TreeViewCancelEventArgs(iDFolder.ReferenceNode, false, TreeViewAction.ByMouse));
                        tvProject.SelectedNode = cRaiseProperty.iOwner.ReferenceNode;
                        Tree_ParentExpand(iDFolder);
                    }
                }
                else if (cRaiseProperty.Name == "ReportClientDataSet" && cRaiseProperty.iOwner != null)
                {
                    // Workaround, um bei einer Änderung des ClientDatasets einen Auto-Check 
                    // des entsprechenden Datasets auszulösen=> includeAllDataSets kann sogar 
                    // False sein, aber Werte lesen => "Dropping of (non-referenced) DataSets...".

                    // Ermittle das aktuelle FolderDatenset
                    IBaseElement iParent = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CLogicalNode));
                    // Only applies when the owner is a CReport below a logical node. The dataset
                    // folder is looked for directly under that logical node.
                    if (iParent != null && cRaiseProperty.iOwner as CReport != null)
                    {
                        CReport cRep = cRaiseProperty.iOwner as CReport;
                        IBaseElement iDSFolder = CGlobal.cClientProject.Find(x => x.IDParent == iParent.ID && x.GetType() == typeof(CFolderDataSet));

                        if (iDSFolder != null)
                        {
                            string sDSName = cRep.DataSet;

                            if (!string.IsNullOrEmpty(sDSName))
                            {
                                if (sDSName.Contains("$"))
                                {
                                    // A dataset reference with "$" is cut down to the part after
                                    // the last "$". For example, LD0/LLN0$DS1 becomes DS1, which
                                    // is then matched against the names in the folder.
                                    sDSName = (cRaiseProperty.iOwner as CReport).DataSet.Remove(0, 1 + (cRaiseProperty.iOwner as CReport).DataSet.LastIndexOf("$"));
                                }

                                CBaseClass cDSItem = CGlobal.cClientProject.Find(x => x.IDParent == iDSFolder.ID && x.Name == sDSName) as CBaseClass;

                                if (cDSItem != null)
                                {
                                    bool bChecked = cDSItem.Checked;

                                    if (cDSItem.ReferenceNode != null)
                                    {
                                        // Setting Checked on the node raises this tree's
                                        // BeforeCheck and AfterCheck handlers as well. The element
                                        // itself is then marked as checked on the next lines in
                                        // every case.
                                        cDSItem.ReferenceNode.Checked = true;
                                    }
                                    cDSItem.Event_NodeChecked(true, false);
                                    cDSItem.Checked = true;

                                    // A polling time of zero is set only when the dataset was not
                                    // checked before, so a polling time that is already set is
                                    // kept.
                                    if (!bChecked)
                                    {
                                        // Polling-Time auf 0 [s]
                                        cDSItem.SetProperty("PollingTime", "t#0s");
                                    }

                                    // The return leaves the handler at once, after showing the
                                    // report's properties again.
                                    uiPropertyBox.ShowProperties(cRaiseProperty.iOwner.Properties);
                                    return;
                                }
                            }
                        }
                    }
                }
                // User hat einen Löschvorgang ausgelöst - bestätigen.
                else if (cRaiseProperty.Name == "DynDataSetDelete" && cRaiseProperty.iOwner != null)
                {
                    // After confirmation, the dynamic dataset's direct children are removed first,
                    // then the dataset itself. The children of its parent are then rebuilt in the
                    // tree.
                    if (MessageBox.Show(CLanguageModel.GetText("sMsg_DeleteDynDS").Replace("###1", cRaiseProperty.iOwner.Name), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        IBaseElement IDS = CGlobal.cClientProject.GetParent(cRaiseProperty.iOwner.IDParent);

                        CGlobal.cClientProject.RemoveAll(x => x.IDParent == cRaiseProperty.iOwner.ID);
                        CGlobal.cClientProject.Remove(cRaiseProperty.iOwner);

                        tvProject_BeforeExpand(tvProject, new TreeViewCancelEventArgs(IDS.ReferenceNode, false, TreeViewAction.ByMouse));
                        // AfterSelect takes the element from tvProject.SelectedNode, not from its
                        // arguments, so it refreshes the property box for whatever node is
                        // selected after the rebuild.
                        tvProject_AfterSelect(tvProject, null);
                    }
                }
                // Namensänderung in den Propertys der Objekte...mit anzeigen...muss refresht werden!
                else if (cRaiseProperty.Name == "ObjectVariable" || cRaiseProperty.Name == "ObjectVariableWrite"
                      || cRaiseProperty.Name == "ReadVariable" || cRaiseProperty.Name == "WriteVariable")
                {
                    // Node texts are refreshed only when the change came from a TextBox. How much
                    // is refreshed depends on the owner's type: an attribute together with its
                    // ancestors up to the CDataObject, a data object alone, or a dataset entry
                    // alone.
                    if (sender as TextBox != null)
                    {
                        if (cRaiseProperty.iOwner as CDataAttribute != null)
                        {
                            tvProject.BeginUpdate();

                            CDataAttribute cEle = cRaiseProperty.iOwner as _61850ConfiguratorV3.IEC61850.Class.CDataAttribute;

                            cEle.SetText_Client(CGlobal.cClientProject);
                            if (cRaiseProperty.iOwner.ReferenceNode != null)
                            {
                                cRaiseProperty.iOwner.ReferenceNode.Text = cEle.Text;
                            }

                            // Auch das Parent muss aktualisiert werden?! => FC gefunden.
                            IBaseElement iParent = CGlobal.cClientProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CDataObject));

                            // Die nachstehenden Nodes und den Baum auch anpassen
                            foreach (var cEleLoop in CGlobal.cClientProject.GetParentNodes(cRaiseProperty.iOwner.ID, iParent.ID))
                            {
                                // Each ancestor gets a new text so that names shown on parent
                                // nodes follow the change.
                                if (cEleLoop is CDataAttribute)
                                {
                                    (cEleLoop as _61850ConfiguratorV3.IEC61850.Class.CDataAttribute).SetText_Client(CGlobal.cClientProject);
                                }
                                else if (cEleLoop is CDataObject)
                                {
                                    (cEleLoop as _61850ConfiguratorV3.IEC61850.Class.CDataObject).SetText_Client(CGlobal.cClientProject);
                                }
                                if (cEleLoop.ReferenceNode != null)
                                {
                                    cEleLoop.ReferenceNode.Text = cEleLoop.Text;
                                }
                            }
                            tvProject.EndUpdate();
                        }
                        else if (cRaiseProperty.iOwner as CDataObject != null)
                        {
                            tvProject.BeginUpdate();

                            CDataObject cEle = cRaiseProperty.iOwner as _61850ConfiguratorV3.IEC61850.Class.CDataObject;
                            cEle.SetText_Client(CGlobal.cClientProject);
                            if (cRaiseProperty.iOwner.ReferenceNode != null)
                            {
                                cRaiseProperty.iOwner.ReferenceNode.Text = cEle.Text;
                            }

                            tvProject.EndUpdate();
                        }
                        else if (cRaiseProperty.iOwner as _61850ConfiguratorV3.IEC61850.Class.CDataSetEntry != null)
                        {
                            tvProject.BeginUpdate();

                            CDataSetEntry cEle = cRaiseProperty.iOwner as _61850ConfiguratorV3.IEC61850.Class.CDataSetEntry;
                            cEle.SetText_Client(CGlobal.cClientProject);
                            if (cRaiseProperty.iOwner.ReferenceNode != null)
                            {
                                cRaiseProperty.iOwner.ReferenceNode.Text = cEle.Text;
                            }

                            tvProject.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Texts and tooltips are looked up by each control's Name used as the key; the delete item
        /// uses the fixed key sMsg_Delete. The capacity bar shares the tooltip of its label.
        /// </summary>
        private void SetLanguage()
        {
            miContextMenuItem_Delete.Text = CLanguageModel.GetText("sMsg_Delete");

            lblHeader_Configuration.Text = CLanguageModel.GetText(lblHeader_Configuration.Name);
            lblHeader_Properties.Text = CLanguageModel.GetText(lblHeader_Properties.Name);
            lblHeader_PollingCapacity.Text = CLanguageModel.GetText(lblHeader_PollingCapacity.Name);
            ttTooltip.SetToolTip(lblHeader_PollingCapacity, CLanguageModel.GetToolTip(lblHeader_PollingCapacity.Name));
            ttTooltip.SetToolTip(pbCapacity, CLanguageModel.GetToolTip(lblHeader_PollingCapacity.Name));

            miContextMenuItem_StripUnusedData.Text = CLanguageModel.GetText(miContextMenuItem_StripUnusedData.Name);
            miContextMenuItem_StripUnusedData.ToolTipText = CLanguageModel.GetToolTip(miContextMenuItem_StripUnusedData.Name);
            miContextMenuItem_AddRemovedData.Text = CLanguageModel.GetText(miContextMenuItem_AddRemovedData.Name);
            miContextMenuItem_AddRemovedData.ToolTipText = CLanguageModel.GetToolTip(miContextMenuItem_AddRemovedData.Name);
        }

        private void splitterMiddle_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Label
            Point pHeader = lblHeader_Properties.Location;
            // The properties header follows the splitter at 15 pixels to its right and keeps its Y
            // position. For example, a splitter at X 549 places the label at 564, the same place
            // the designer uses.
            pHeader.X = 11 + splitterMiddle.Location.X + 4;
            lblHeader_Properties.Location = pHeader;
        }

        /// <summary>
        /// Fills the property box for the selected element and sets which context menu items are
        /// visible. It then counts the checked elements below the same server and shows that count
        /// on the capacity bar and label.
        /// </summary>
        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The element is read from the tree's current selection, not from e, so this handler
            // also works when it is called directly with null arguments.
            IBaseElement iEle = (IBaseElement)tvProject.SelectedNode.Tag;

            uiPropertyBox.ShowProperties(iEle.Properties);

            // Delete is offered only for exact CServer nodes. Stripping is offered only for
            // elements that have sub-elements and are not CDataSet or CDynDataSet.
            miContextMenuItem_Delete.Visible = iEle.GetType() == typeof(CServer);
            miContextMenuItem_AddRemovedData.Visible = iEle != null ? true : false;
            miContextMenuItem_StripUnusedData.Visible = iEle != null ? true : false;
            if (iEle != null)
            {
                if (!CGlobal.cClientProject.HaveSubElements(iEle.ID))
                {
                    miContextMenuItem_StripUnusedData.Visible = false;
                }
                // Bei DataSet-Elementen darf diese Funktion nicht aktiv sein => Vernichtet die Dataset-Einträge
                else if (iEle.GetType() == typeof(CDataSet) || iEle.GetType() == typeof(CDynDataSet))
                {
                    miContextMenuItem_StripUnusedData.Visible = false;
                }
            }
            
            // Capacity...
            int iVal = 0;
            
            // Um die Funktion verwenden zu können, muss ein CSever als nadächst höheres Parent ermittelt werden.
            List<IBaseElement> lstChecked = CGlobal.cClientProject.FindAll(x => x.Checked == true);
            // Checked elements are counted when their CServer ancestor is the same instance as the
            // selected element's server. For example, 3 checked elements under this server and 5
            // under another show as 3/32 when the limit is 32.
            IBaseElement iServer = CGlobal.cClientProject.GetParentByType(iEle.ID, typeof(_61850ConfiguratorV3.IEC61850.Class.CServer));
            if (iServer != null)
            {
                // Anzahl der angeklickten Nodes ermitteln...
                foreach (var ele in lstChecked)
                {
                    if (CGlobal.cClientProject.GetParentByType(ele.ID, typeof(_61850ConfiguratorV3.IEC61850.Class.CServer)) == iServer)
                    {
                        iVal++;
                    }
                }

                // Aus der Enumeration rausfiltern...
                if (iVal > CGlobal.C_MAX_SERVER_CNT)
                {
                    // Above the limit, the bar is fixed at the maximum and the element is
                    // unchecked. Clearing the node's checkbox is posted to run after this handler
                    // finishes; the label keeps its previous text.
                    pbCapacity.Value = CGlobal.C_MAX_SERVER_CNT;
                    pbCapacity._Brush = Brushes.Red;

                    iEle.Checked = false;
                    MouseEventHandler evMouseUp = new MouseEventHandler(TreeView_MouseUpAsync);
                    BeginInvoke(evMouseUp, e.Node, null);
                }
                else
                {
                    pbCapacity._Brush = Brushes.LimeGreen;
                    pbCapacity.Value = iVal;
                    lblHeader_PollingCapacityVal.Text = iVal.ToString() + "/" + CGlobal.C_MAX_SERVER_CNT;
                }

                // The bar turns red at or above the limit and is green below it. For example, with
                // a limit of 32, a count of 32 shows 32/32 in red.
                pbCapacity._Brush = iVal >= CGlobal.C_MAX_SERVER_CNT ? Brushes.Red : Brushes.LimeGreen;
            }
        }

        /// <summary>
        /// Key code 46 is Keys.Delete, so both tests match the same key. Delete therefore sends
        /// Node_Delete, which still asks for confirmation and acts only on servers.
        /// </summary>
        private void tvProject_KeyUp(object sender, KeyEventArgs e)
        {
            // Bestätigen...
            if (e.KeyValue == 46 || e.KeyCode == Keys.Delete)
            {
                MenuItem_Click(sender, null, ENUM_MENU_COMMAND.Node_Delete);
            }
        }

        /// <summary>
        /// Prüft, ob die <see cref="pbCapacity"/> bereits einen Wert von 32 erreicht hat.
        /// </summary>
        /// <param name="sender">Die Instanz, welche diese Methode aufruft.</param>
        /// <param name="e">Der <see cref="TreeViewCancelEventArgs"/> mit den Informationen des aufgerufenen Events.</param>
        private void tvProject_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // The bar holds the count last calculated in AfterSelect or AfterCheck. At the limit
            // only new checks are cancelled, and a checked node can still be unchecked.
            if (pbCapacity.Value >= CGlobal.C_MAX_SERVER_CNT)
            {
                if (!e.Node.Checked)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Dataset anklicken und Referenzen anschauen!
                if (e.Node.Tag != null && e.Node.Tag.GetType() == typeof(CDataSet))
                {
                    IBaseElement _cbE = e.Node.Tag as IBaseElement;
                    // An exact CDataSet node cannot change its check state while one of its
                    // entries has an unresolved reference. The test runs both when checking and
                    // when unchecking.
                    if (CheckDatasetReferences(_cbE, e.Node.Checked))
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_SelectDataset"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the node's new check state into its element and updates the bold fonts. It also
        /// auto-checks a report's dataset, passes the change on to children, recounts the capacity,
        /// refreshes node texts after an uncheck and finally shows the element's properties again.
        /// </summary>
        private void tvProject_AfterCheck(object sender, TreeViewEventArgs e)
        {
            ProjectChanged = true;
            if (e.Node.Tag != null)
            {
                IBaseElement iEle = e.Node.Tag as IBaseElement;
                // The parent state is read first because it is passed on to SetNodeFont and
                // Event_NodeChecked below.
                bool bParentChecked = CGlobal.cClientProject.ParentChecked(iEle.IDParent);
                int iVal = 0;

                iEle.Checked = e.Node.Checked;

                // Checked Innerhalb Pollingtabelle ändern
                tvProject.BeginUpdate();
                // A node is bold when it or its parent is checked, and SetNodeFont carries this
                // down through the loaded children.
                SetNodeFont(e.Node, (bParentChecked || e.Node.Checked));
                tvProject.EndUpdate();
                
                // Wenn der CReport gecheckt wird, muss das entsprechende Dataset ebenfalls gepolled werden.
                if (e.Node.Tag != null && e.Node.Tag.GetType() == typeof(CReport) && e.Node.Checked)
                {
                    // Ermittle das aktuelle FolderDatenset
                    IBaseElement iParent = CGlobal.cClientProject.GetParentByType((e.Node.Tag as _61850ConfiguratorV3.IEC61850.Class.CReport).ID, typeof(CLogicalNode));
                    if (iParent != null)
                    {
                        // A checked report pulls its dataset in for polling. The dataset is found
                        // the same way as in the ReportClientDataSet handler, and this branch only
                        // runs for a check, never for an uncheck.
                        IBaseElement iDSFolder = CGlobal.cClientProject.Find(x => x.IDParent == iParent.ID && x.GetType() == typeof(CFolderDataSet));

                        if (iDSFolder != null)
                        {
                            string sDSName = (e.Node.Tag as _61850ConfiguratorV3.IEC61850.Class.CReport).DataSet;

                            if (!string.IsNullOrEmpty(sDSName))
                            {
                                if (sDSName.Contains("$"))
                                {
                                    sDSName = (e.Node.Tag as _61850ConfiguratorV3.IEC61850.Class.CReport).DataSet.Remove(0, 1 + (e.Node.Tag as _61850ConfiguratorV3.IEC61850.Class.CReport).DataSet.LastIndexOf("$"));
                                }

                                CBaseClass cDSItem = CGlobal.cClientProject.Find(x => x.IDParent == iDSFolder.ID && x.Name == sDSName) as CBaseClass;

                                if (cDSItem != null)
                                {
                                    bool bChecked = cDSItem.Checked;

                                    if (cDSItem.ReferenceNode != null)
                                    {
                                        cDSItem.ReferenceNode.Checked = e.Node.Checked;
                                    }
                                    // The dataset's check is passed on to its own children before
                                    // its flag is set.
                                    cDSItem.Event_NodeChecked(true, false);
                                    cDSItem.Checked = e.Node.Checked;

                                    if (!bChecked)
                                    {
                                        // Polling-Time auf 0 [s]
                                        cDSItem.SetProperty("PollingTime", "t#0s");
                                    }
                                }
                            }
                        }
                    }
                }

                // Checked Event auslösen => Kinder müssen Check auch durchführen!.
                if (e.Node.Tag != null)
                {
                    (e.Node.Tag as IBaseElement).Event_NodeChecked(e.Node.Checked, bParentChecked);
                }

                var lstChecked = CGlobal.cClientProject.FindAll(x => x.Checked == true);
                // The recount works as in AfterSelect: checked elements below the same CServer
                // instance.
                IBaseElement iServer = CGlobal.cClientProject.GetParentByType(iEle.ID, typeof(_61850ConfiguratorV3.IEC61850.Class.CServer));
                if (iServer != null)
                {
                    // Anzahl der angeklickten Nodes ermitteln...
                    foreach (var ele in lstChecked)
                    {
                        if (CGlobal.cClientProject.GetParentByType(ele.ID, typeof(_61850ConfiguratorV3.IEC61850.Class.CServer)) == iServer)
                        {
                            iVal++;
                        }
                    }

                    // Aus der Enumeration rausfiltern...
                    if (iVal > CGlobal.C_MAX_SERVER_CNT)
                    {
                        pbCapacity.Value = CGlobal.C_MAX_SERVER_CNT;

                        // The element is unchecked at once. The node's checkbox is cleared later
                        // through the posted call, and that uncheck raises AfterCheck again, which
                        // counts once more.
                        iEle.Checked = false;
                        MouseEventHandler evMouseUp = new MouseEventHandler(TreeView_MouseUpAsync);
                        BeginInvoke(evMouseUp, e.Node, null);
                    }
                    else
                    {
                        pbCapacity.Value = iVal;
                        lblHeader_PollingCapacityVal.Text = iVal.ToString() + "/" + CGlobal.C_MAX_SERVER_CNT;
                    }

                    pbCapacity._Brush = iVal >= CGlobal.C_MAX_SERVER_CNT ? Brushes.Red : Brushes.LimeGreen;
                }

                #region Update Text...and Client Properties
                // Node texts are refreshed only after an uncheck, and only for data attributes,
                // data objects, function constraints and datasets.
                if (!iEle.Checked)
                {
                    if (iEle is _61850ConfiguratorV3.IEC61850.Class.CDataAttribute || iEle is _61850ConfiguratorV3.IEC61850.Class.CDataObject ||
                        iEle is _61850ConfiguratorV3.IEC61850.Class.CFunctionConstraint || iEle is _61850ConfiguratorV3.IEC61850.Class.CDataSet)
                    {
                        List<IBaseElement> lstNodes = new List<IBaseElement>();
                        if (iEle is _61850ConfiguratorV3.IEC61850.Class.CDataAttribute)
                        {
                            (iEle as _61850ConfiguratorV3.IEC61850.Class.CDataAttribute).SetText_Client(CGlobal.cClientProject);
                        }
                        else if (iEle is _61850ConfiguratorV3.IEC61850.Class.CDataObject)
                        {
                            (iEle as _61850ConfiguratorV3.IEC61850.Class.CDataObject).SetText_Client(CGlobal.cClientProject);
                        }
                        if (iEle.ReferenceNode != null)
                        {
                            iEle.ReferenceNode.Text = iEle.Text;
                        }

                        // Auch das Parent muss aktualisiert werden?! => FC gefunden.
                        IBaseElement iParent = CGlobal.cClientProject.GetParentByType(iEle.ID, typeof(CFunctionConstraint));
                        // Without a CFunctionConstraint ancestor the list starts empty, so only
                        // the descendants are refreshed.
                        if (iParent != null)
                        {
                            lstNodes = CGlobal.cClientProject.GetParentNodes(iEle.ID, iParent.ID);
                        }

                        lstNodes.AddRange(CGlobal.cClientProject.GetAllChildNodes(iEle.ID));

                        // Die nachstehenden Nodes und den Baum auch anpassen
                        foreach (var cEleLoop in lstNodes)
                        {
                            if (cEleLoop is _61850ConfiguratorV3.IEC61850.Class.CDataAttribute)
                            {
                                (cEleLoop as _61850ConfiguratorV3.IEC61850.Class.CDataAttribute).SetText_Client(CGlobal.cClientProject);
                            }
                            else if (cEleLoop is _61850ConfiguratorV3.IEC61850.Class.CDataObject)
                            {
                                (cEleLoop as _61850ConfiguratorV3.IEC61850.Class.CDataObject).SetText_Client(CGlobal.cClientProject);
                            }
                            else if (cEleLoop is CDataSetEntry)
                            {
                                (cEleLoop as CDataSetEntry).SetText_Client(CGlobal.cClientProject);
                            }

                            if (cEleLoop.ReferenceNode != null)
                            {
                                cEleLoop.ReferenceNode.Text = cEleLoop.Text;
                            }
                        }
                    }
                }
                #endregion

                // Wenn der Eintrag geändert wird => Properties nachziehen...
                uiPropertyBox.ShowProperties(((IBaseElement)e.Node.Tag).Properties);
            }
        }

        /// <summary>
        /// Sets the font recursively over the loaded nodes. A child is bold when its parent is bold
        /// or when it is checked itself. For example, under a checked parent the whole loaded
        /// subtree is bold, while under an unchecked parent only checked children and their
        /// subtrees are bold.
        /// </summary>
        private void SetNodeFont(TreeNode tnNode, bool xChecked)
        {
            tnNode.NodeFont = xChecked ? _fTreeFontBold : _fTreeFontRegular;
            // => Workaround: Handler in TreeView => Recalculate der TextSize
            tnNode.Text = tnNode.Text;

            foreach (TreeNode tnChild in tnNode.Nodes)
            {
                SetNodeFont(tnChild, (xChecked || tnChild.Checked) ? true : false);
            }
        }

        /// <summary>
        /// Has the MouseEventHandler signature so it can be posted with BeginInvoke. The node
        /// arrives as sender, and unchecking it raises AfterCheck.
        /// </summary>
        private void TreeView_MouseUpAsync(object sender, MouseEventArgs e)
        {
            if (sender is TreeNode)
            {
                (sender as TreeNode).Checked = false;
            }
        }

        /// <summary>
        /// Expands the ancestors of an element, starting at the top level, so that the element's
        /// node becomes visible; the element itself is not expanded.
        /// </summary>
        private void Tree_ParentExpand(IBaseElement iEle)
        {
            TreeNode tnParent = null;

            // The ancestors are collected from the element's parent upwards. After the reverse,
            // the list has to begin with an element that has a top-level node.
            List<IBaseElement> lstElements = CGlobal.cClientProject.GetParentNodes(iEle.IDParent, Guid.Empty);

            // Umdrehen der Liste...
            lstElements.Reverse();
            
            // Starte beim "Nullten" Element...
            TreeNodeCollection tnNodes = tvProject.Nodes;
            foreach (var ele in lstElements)
            {
                tnParent = null;
                // Nodes are matched by reference to the element in their Tag. Every ancestor must
                // have a node at its level, because tnParent is used without a null check.
                foreach (TreeNode tnLoop in tnNodes)
                {
                    // Tag must have the instance...
                    if (tnLoop.Tag == ele)
                    {
                        tnParent = tnLoop;
                        break;
                    }
                }

                // Ausklappen...
                tnParent.Expand();

                // Referenz übernehmen!
                tnNodes = tnParent.Nodes;
            }
        }

        /// <summary>
        /// Returns true at the first CDataSetEntry below the dataset whose ReferenceElement is null
        /// or not part of the client project. It returns false when every entry passes or when
        /// there are no entries.
        /// </summary>
        private bool CheckDatasetReferences(IBaseElement iElem, bool xChecked)
        {
            IBaseElement cbERef = null;

            // Erste Ebene...
            var lstFirstLevel = CGlobal.cClientProject.GetAllChildNodes(iElem.ID);
            foreach (var ele in lstFirstLevel)
            {
                if (ele is CDataSetEntry)
                {
                    cbERef = (ele as CDataSetEntry).ReferenceElement;
                    if (cbERef == null)
                    {
                        return true;
                    }
                    else
                    {
                        if (!CGlobal.cClientProject.Contains(cbERef))
                        {
                            return true;
                        }

                        // zweite Ebene...
                        var lstSecondLevel = CGlobal.cClientProject.GetAllChildNodes(cbERef.ID);
                        foreach (var ele2 in lstSecondLevel)
                        {
                            if (!CGlobal.cClientProject.Contains(cbERef))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one level of child nodes for the elements whose parent ID matches, in the order
        /// they appear in the project, and links each node and element both ways.
        /// </summary>
        private void SetTreeNode(TreeNode tnParent, Guid guidParent)
        {
            List<IBaseElement> lstItem = CGlobal.cClientProject.Where(x => x.IDParent == guidParent).ToList();

            foreach (IBaseElement cItem in lstItem)
            {
                TreeNode tnNode = new TreeNode();
                tnNode.Text = cItem.Text;
                tnNode.Tag = cItem;
                tnNode.ImageIndex = cItem.ImageIndex;
                tnNode.SelectedImageIndex = cItem.ImageIndex;

                CGlobal.SetToolTipText_Client(tnNode);

                // Only a true state is copied, since a new node starts unchecked. Checked is set
                // before the node is added to the tree, so no BeforeCheck or AfterCheck handler
                // runs during the build.
                if (cItem.Checked)
                {
                    tnNode.Checked = cItem.Checked;
                }
                cItem.ReferenceNode = tnNode;
                tnParent.Nodes.Add(tnNode);

                // Types not listed in C_LIST_OF_CHECKED_NODE get no checkbox.
                if (!CGlobal.C_LIST_OF_CHECKED_NODE.Contains(cItem.GetType()))
                {
                    CGlobal.HideCheckBox(tnNode);
                }

                // The font follows the element's own check or that of its parent, matching the
                // rule in AfterCheck.
                SetNodeFont(tnNode, (cItem.Checked || CGlobal.cClientProject.ParentChecked(cItem.IDParent)));

                // Wenn der Node noch Footer hat, den markieren für ein anschaubares Zeichen => RecursivSubNode
                if (CGlobal.cClientProject.HaveSubElements(cItem.ID))
                {
                    // The empty child makes the expand glyph appear. BeforeExpand removes it and
                    // builds the real children.
                    tnNode.Nodes.Add(new TreeNode()); // Dummy
                }
            }
        }



        /// <summary>
        /// Behandelt das Klick-Ereignis des Delete-Kontextmenü-Eintrags.
        /// </summary>
        /// <param name="sender">Die Kontextmenü-Eintrag-Instanz, welche dieses Ereignis aufgerufen hat.</param>
        /// <param name="e">Empfängt die Werte des Klick-Ereignisses im Kontextmenü-Eintrag.</param>
        private void miContextMenuItem_Click(object sender, EventArgs e)
        {
            // Sends each context menu item to its command: Delete to Node_Delete, strip to
            // RemoveNodes, add removed to Update.
            if (sender == miContextMenuItem_Delete)
            {
                MenuItem_Click(sender, e, ENUM_MENU_COMMAND.Node_Delete);
            }
            else if (sender == miContextMenuItem_StripUnusedData)
            {
                MenuItem_Click(sender, e, ENUM_MENU_COMMAND.RemoveNodes);
            }
            else if (sender == miContextMenuItem_AddRemovedData)
            {
                MenuItem_Click(sender, e, ENUM_MENU_COMMAND.Update);
            }
        }

        /// <summary>
        /// Throws away and rebuilds a node's children on every expansion, so the tree always shows
        /// the current project. The dataset handlers also call it directly to refresh a folder.
        /// Expanded states below this node are lost, and each child's ReferenceNode points at its
        /// new node.
        /// </summary>
        private void tvProject_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.Nodes.Clear();

                // New Load data...
                if (e.Node.Tag != null)
                {
                    SetTreeNode(e.Node, (e.Node.Tag as IBaseElement).ID);
                }
            }
        }
    }
}
