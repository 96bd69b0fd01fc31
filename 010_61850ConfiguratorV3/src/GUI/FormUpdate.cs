/*
 * Compares the client project's subtree under SelectedServer with a second project and shows the
 * differences as one colored tree. On OK it replaces the selected server with the servers of that
 * project. The second project comes from FormBrowse or from an SCL import through FormImport.
 * Either way it lands in _cImportedProject and Compare runs. CheckNode walks the imported elements
 * and looks up each one by path in the client project. AddDeletedNodes then walks the client
 * subtree and appends what was not matched. The node lists, counters and dataset-entry list they
 * fill are what the Show buttons and CopyAllNewNodes read, so CopyAllNewNodes depends on the last
 * Compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Browsing;

namespace _61850ConfiguratorV3.GUI
{
  public partial class FormUpdate : Form
  {
    /// <summary>
    /// Green nodes from CheckNode, one per imported element with no client counterpart; ShowAdded
    /// expands the path to each.
    /// </summary>
    private List<TreeNode> _ListOfAddedNodes = new List<TreeNode>();
    /// <summary>
    /// Red nodes from AddDeletedNodes. For a dynamic dataset it holds the dataset's own node once
    /// per missing entry, not the entry nodes.
    /// </summary>
    private List<TreeNode> _ListOfRemovedNodes = new List<TreeNode>();
    /// <summary>
    /// Blue nodes whose report, GOOSE or dataset content differs; its Count also serves as the
    /// changed total in Compare and CopyAllNewNodes.
    /// </summary>
    private List<TreeNode> _ListOfChangedNodes = new List<TreeNode>();
    /// <summary>
    /// Client dynamic-dataset entries whose object GetDSObject cannot find in the imported project;
    /// CopyDynDS removes them from the client project on OK.
    /// </summary>
    private List<IBaseElement> _ListOfDynDSEntriesToRemove = new List<IBaseElement>();
    private List<Tuple<IBaseElement, IBaseElement>> _ListOfEqualNodes = new List<Tuple<IBaseElement, IBaseElement>>();

    /// <summary>
    /// Null until Browse or SCL import sets it; with null, Compare only clears the tree and reports
    /// no difference.
    /// </summary>
    private C61850Project _cImportedProject;
    /// <summary>
    /// Each element not found in the client project adds one, including every descendant of an
    /// added element that CheckNode visits.
    /// </summary>
    private int _iCntObjectsAdd;
    /// <summary>
    /// Counts every red element, so a removed element with three unmatched children adds four, plus
    /// one per missing dynamic-dataset entry.
    /// </summary>
    private int _iCntObjectsRemoved;
    /// <summary>
    /// Must be set before the form loads, because Load, Compare, CheckNode and CopyAllNewNodes all
    /// dereference it; it is the root of the comparison and is deleted on OK.
    /// </summary>
    internal IBaseElement SelectedServer { get; set; }

    /// <summary>
    /// Replaces the designer's placeholder texts with translations looked up by each control's
    /// Name. OK, Cancel and the caption use shared keys or the form's Name.
    /// </summary>
    public FormUpdate()
    {
      this.InitializeComponent();

      _iCntObjectsAdd = 0;
      _iCntObjectsRemoved = 0;
      this.tvProject.ImageList = CGlobal.ilMainImageList;

      this.lblUpdate_CompareProject.Text = CLanguageModel.GetText(this.lblUpdate_CompareProject.Name);
      this.btnUpdate_Browse.Text = CLanguageModel.GetText(this.btnUpdate_Browse.Name);
      this.btnUpdate_SCLImport.Text = CLanguageModel.GetText(this.btnUpdate_SCLImport.Name);
      this.lblUpdate_Projekt.Text = CLanguageModel.GetText(this.lblUpdate_Projekt.Name);
      this.lblUpdate_Black.Text = CLanguageModel.GetText(this.lblUpdate_Black.Name);
      this.lblUpdate_Green.Text = CLanguageModel.GetText(this.lblUpdate_Green.Name);
      this.lblUpdate_Red.Text = CLanguageModel.GetText(this.lblUpdate_Red.Name);
      this.lblUpdate_Blue.Text = CLanguageModel.GetText(this.lblUpdate_Blue.Name);
      this.lblUpdate_ObjectChanged.Text = CLanguageModel.GetText(this.lblUpdate_ObjectChanged.Name);
      this.lblUpdate_ObjectAdd.Text = CLanguageModel.GetText(this.lblUpdate_ObjectAdd.Name);
      this.lblUpdate_ObjectRemove.Text = CLanguageModel.GetText(this.lblUpdate_ObjectRemove.Name);
      this.lblUpdate_ObjectChange.Text = CLanguageModel.GetText(this.lblUpdate_ObjectChange.Name);
      this.btnUpdate_ShowAdded.Text = CLanguageModel.GetText(this.btnUpdate_ShowAdded.Name);
      this.btnUpdate_ShowRemoved.Text = CLanguageModel.GetText(this.btnUpdate_ShowRemoved.Name);
      this.btnUpdate_ShowChanged.Text = CLanguageModel.GetText(this.btnUpdate_ShowChanged.Name);

      this.btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
      this.btnCancel.Text = CLanguageModel.GetText("sMsg_Cancel");

      Text = CLanguageModel.GetText(Name);
    }

    /// <summary>
    /// One handler for all buttons, dispatching on sender.
    /// </summary>
    private void Button_Click(object sender, EventArgs e)
    {
      if (sender == btnCancel)
      {
        DialogResult = DialogResult.Cancel;
        Close();
      }
      else if (sender == btnOk)
      {
        DialogResult = DialogResult.OK;
        // The wait cursor covers the copy; DialogResult is OK even when nothing differs, in which
        // case CopyAllNewNodes does nothing.
        Cursor = Cursors.WaitCursor;
        CopyAllNewNodes();
        Close();
      } 
      else if (sender == btnUpdate_Browse)
      {
        FormBrowse f = new FormBrowse();
        f.ShowDialog(this);
        // BrowsedProject is taken whatever the browse dialog returned; a null result makes Compare
        // show an empty tree with the no-difference message.
        _cImportedProject = f.BrowsedProject;
        Compare();
      }
      else if (sender == btnUpdate_SCLImport)
      {
        OpenFileDialog dialog = new OpenFileDialog();
        // The filter is empty at this point, so the result is one "label (patterns)|patterns" pair
        // covering the four SCL extensions.
        dialog.Filter = dialog.Filter + CLanguageModel.GetText("sMsg_FilterSCL") + " (*.icd,*.scd,*.ssd,*.cid)|*.icd;*.scd;*.ssd;*.cid";
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          CAsyncLoadSave cAsyncLoadSave = new CAsyncLoadSave();
          cAsyncLoadSave.LoadSCL_ClientOverview(uiStatusBox, dialog.FileName, this);

          // The loaded client description goes to FormImport. ShowConfiguration gets true when the
          // load was not valid. Only a confirmed import replaces _cImportedProject.
          FormImport formImport = new FormImport(CGlobal.ENUM_61850_TARGET.None, cAsyncLoadSave.SCLImportClient, dialog.FileName);
          formImport.ShowConfiguration(!cAsyncLoadSave.LoadValid);
          if (formImport.ShowDialog() == DialogResult.OK)
          {
            foreach (uiStatusBox.stcMsgListEntry cEntry in formImport.MessageList)
            {
              uiStatusBox.SetNewStatusMsg(cEntry.ID, cEntry.eType, cEntry.oSelectObject, cEntry.sMessage, "", "");
            }
            _cImportedProject = formImport.ImportedProject;
            Compare();
          }
          Cursor = Cursors.Default;
        }
      }
      else if (sender == btnUpdate_ShowAdded)
      {
        // Each Show button collapses the whole tree, then opens only the branches holding the
        // listed nodes; an empty list leaves the tree untouched.
        if (_ListOfAddedNodes.Count > 0)
        {
          tvProject.CollapseAll();
          foreach(TreeNode tNode in _ListOfAddedNodes)
          {
            NodeExand(tNode);
          }
        }
      }
      else if (sender == btnUpdate_ShowRemoved)
      {
        if (_ListOfRemovedNodes.Count > 0)
        {
          tvProject.CollapseAll();
          foreach(TreeNode tNode in _ListOfRemovedNodes)
          {
            NodeExand(tNode);
          }
        }
      }
      else if (sender == btnUpdate_ShowChanged)
      {
        if (_ListOfChangedNodes.Count > 0)
        {
          tvProject.CollapseAll();
          foreach(TreeNode tNode in _ListOfChangedNodes)
          {
            NodeExand(tNode);
          }
        }
      }
    }

    /// <summary>
    /// Recurses to the root first, so expansion runs top-down; the node itself is expanded too,
    /// which reveals its children.
    /// </summary>
    private void NodeExand(TreeNode tnNode)
    {
      if (tnNode.Parent != null)
      {
        NodeExand(tnNode.Parent);
      }
      tnNode.Expand();
    }

    /// <summary>
    /// Plain, uncolored view of the current project under SelectedServer, expanded two levels;
    /// shown before any comparison.
    /// </summary>
    private void ShowConfiguration(C61850Project cProject, TreeView tvTreeView)
    {
      tvTreeView.Nodes.Clear();
      TreeNode tnNode = tvTreeView.Nodes.Add(SelectedServer.Text);
      tnNode.Tag = SelectedServer;
      tnNode.ImageIndex = SelectedServer.ImageIndex;
      tnNode.SelectedImageIndex = SelectedServer.ImageIndex;
      // Links the element to its node; Compare later overwrites these links with nodes of the
      // colored tree.
      SelectedServer.ReferenceNode = tnNode;
      SetTreeNode(cProject, tnNode, SelectedServer.ID);
      tnNode.Expand();
      foreach (TreeNode Node in tnNode.Nodes)
      {
        Node.Expand();
      }
      tvProject.SelectedNode = tnNode;
    }

    /// <summary>
    /// Recursive by IDParent. Each level scans the whole project with Where, so cost grows with
    /// elements times tree nodes.
    /// </summary>
    private void SetTreeNode(C61850Project cProject, TreeNode tnParent, Guid guidParent)
    {
      List<IBaseElement> ListOfSubNodes = cProject.Where(x => x.IDParent == guidParent).ToList();
      foreach (IBaseElement cObject in ListOfSubNodes)
      {
        TreeNode tnNode = new TreeNode();
        tnNode.Text = cObject.Text;
        tnNode.Tag = cObject;
        tnNode.ImageIndex = cObject.ImageIndex;
        tnNode.SelectedImageIndex = cObject.ImageIndex;
        cObject.ReferenceNode = tnNode;
        tnParent.Nodes.Add(tnNode);
        SetTreeNode(cProject, tnNode, cObject.ID);
      }
    }

    private void FormUpdate_Load(object sender, EventArgs e)
    {
      // Shows the current configuration until a comparison replaces it.
      ShowConfiguration(CGlobal.cClientProject, tvProject); 
    }

    /// <summary>
    /// Rebuilds all comparison state from scratch, so repeated comparisons do not accumulate nodes
    /// or counts.
    /// </summary>
    private void Compare()
    {
      _iCntObjectsAdd = 0;
      _iCntObjectsRemoved = 0;
      _ListOfEqualNodes = new List<Tuple<IBaseElement, IBaseElement>>();
      _ListOfAddedNodes = new List<TreeNode>();
      _ListOfRemovedNodes = new List<TreeNode>();
      _ListOfChangedNodes = new List<TreeNode>();
      _ListOfDynDSEntriesToRemove = new List<IBaseElement>();
      uiStatusBox.ClearTable();
      tvProject.Nodes.Clear();

      if (_cImportedProject != null)
      {
        // Every server of the imported project is walked, not only one matching SelectedServer.
        List<IBaseElement> cServerList = _cImportedProject.GetElementsByType(typeof(CServer));
        List<IBaseElement> ListOfFoundNodes = new List<IBaseElement>();
        foreach (IBaseElement cServer in cServerList)
        {
          // ListOfFoundNodes collects the matched client elements so the second pass can tell
          // which client elements have no imported counterpart.
          CheckNode(tvProject.Nodes, cServer, ListOfFoundNodes);
        }
        // Second pass starts at SelectedServer in the root collection and appends red nodes under
        // the matching existing nodes.
        AddDeletedNodes(ListOfFoundNodes, tvProject.Nodes, SelectedServer.ID);
      }
      if (_iCntObjectsAdd > 0)
      {
        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_Update_AddCount"), _iCntObjectsAdd.ToString(), "", "");
      }
      if (_iCntObjectsRemoved > 0)
      {
        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_UpdateRemoveCount"), _iCntObjectsRemoved.ToString(), "", "");
      }
      if (_ListOfChangedNodes.Count > 0)
      {
        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_UpdateChangedCount"), _ListOfChangedNodes.Count.ToString(), "", "");
      }
      if (_iCntObjectsRemoved == 0 && _iCntObjectsAdd == 0 && _ListOfChangedNodes.Count == 0)
      {
        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_UpdateFinishNoDiff"), "", "", "");
      }
      // The finish message is always added, after any count messages or the no-difference message.
      uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_UpdateFinish"), "", "", "");

      // Opens the first two levels of every root and selects the first root.
      if (tvProject.Nodes.Count > 0)
      {
        foreach (TreeNode tNode in tvProject.Nodes)
        {
          tNode.Expand();
          foreach (TreeNode tn in tNode.Nodes)
          {
            tn.Expand();
          }
        }
        tvProject.SelectedNode = tvProject.Nodes[0];
      }
    }

    /// <summary>
    /// Walks the client subtree rooted at ID. Dynamic datasets always get a black node, and each
    /// entry is checked against the imported project. An unmatched element gets a red node, and all
    /// its children are walked under it. A matched element's children are walked under the existing
    /// node built by CheckNode.
    /// </summary>
    private void AddDeletedNodes(List<IBaseElement> ListOfFoundNodes, TreeNodeCollection tnParent, Guid ID)
    {
      IBaseElement iElement = CGlobal.cClientProject.GetElementById(ID);
      if (iElement is CDynDataSet)
      {
        TreeNode tnNode = SetTreeNode(tnParent, iElement, System.Drawing.Color.Black);
        List<CDataSetEntry> ListOfEntries = CGlobal.cClientProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry), CGlobal.cClientProject.GetElementById(ID));
        foreach (CDataSetEntry cDSEntry in ListOfEntries)
        {
          // An entry whose object is missing in the imported project is shown red and queued for
          // removal. Other entries are shown black, so the dataset node lists all of them.
          if (cDSEntry.GetDSObject(_cImportedProject) == null)
          {
            _iCntObjectsRemoved++;
            SetTreeNode(tnNode.Nodes, cDSEntry, System.Drawing.Color.Red);
            _ListOfRemovedNodes.Add(tnNode);
            _ListOfDynDSEntriesToRemove.Add(cDSEntry);
          }
          else
          {
            SetTreeNode(tnNode.Nodes, cDSEntry, System.Drawing.Color.Black);
          }
        }
      }
      else
      {
        if (!ListOfFoundNodes.Exists(x => x == iElement))
        {
          _iCntObjectsRemoved++;
          TreeNode tnNode = SetTreeNode(tnParent, iElement, System.Drawing.Color.Red);
          _ListOfRemovedNodes.Add(tnNode);
          // Children of a red node are each checked again; found ones find no sibling in the empty
          // red subtree and are skipped, unfound ones turn red and are counted.
          List<IBaseElement> ListOfChildNodes = CGlobal.cClientProject.Where(x => x.IDParent == ID).ToList();
          foreach (IBaseElement oChild in ListOfChildNodes)
          {
            AddDeletedNodes(ListOfFoundNodes, tnNode.Nodes, oChild.ID);
          }
        }
        else
        {
          TreeNode tnNode = null;
          foreach (TreeNode tNode in tnParent)
          {
            // Matches the client element's Name against node Text, which CheckNode set from the
            // imported element's Text. If they differ, this subtree is not searched for removals.
            if (iElement.Name == tNode.Text)
            {
              tnNode = tNode;
              break;
            }
          }
          if (tnNode != null)
          {
            List<IBaseElement> ListOfChildNodes = CGlobal.cClientProject.Where(x => x.IDParent == ID).ToList();
            foreach (IBaseElement oChild in ListOfChildNodes)
            {
              AddDeletedNodes(ListOfFoundNodes, tnNode.Nodes, oChild.ID);
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles one imported element and then recurses into its imported children. Its path,
    /// reversed, is resolved in the client project under SelectedServer. A hit is compared and
    /// drawn black or blue. A miss is drawn green and counted. Children go under the new node
    /// whatever color it got.
    /// </summary>
    private void CheckNode(TreeNodeCollection tnParent, IBaseElement iElement, List<IBaseElement> ListOfFoundNodes)
    {
      TreeNode tnNode = null;
      List<string> ListOfPathNames = _cImportedProject.GetFullPath(iElement.ID);
      ListOfPathNames.Reverse();
      IBaseElement iFoundElement =  CGlobal.cClientProject.GetElementByPath(ListOfPathNames, SelectedServer);
      if (iFoundElement != null) // existing element is found
      {
        // Propertieslist change check below
        bool xPropertiesListChanged = false;
        bool xDSListChanged = false;
        if (iElement is CReport)
        {
          xPropertiesListChanged = CompareReport(iElement, iFoundElement);
        }
        else if (iElement is CGoose)
        {
          xPropertiesListChanged = CompareGoose(iElement, iFoundElement);
        }
        else if (iElement is CDataSet)
        {
          xDSListChanged = CompareDS(iElement, iFoundElement);
        }
        // Blue marks a changed report, GOOSE or dataset; every other matched element is black.
        tnNode = SetTreeNode(tnParent, iElement, xPropertiesListChanged || xDSListChanged ? System.Drawing.Color.DodgerBlue : System.Drawing.Color.Black);
        if (xPropertiesListChanged || xDSListChanged)
        {
          _ListOfChangedNodes.Add(tnNode);
        }
        ListOfFoundNodes.Add(iFoundElement);
        // The imported element takes over the client's PropType, Checked flag and properties, so
        // client-side settings survive the replacement on OK.
        iElement.PropType = iFoundElement.PropType;
        iElement.Checked = iFoundElement.Checked;
        CopyProperties(xPropertiesListChanged, iElement, iFoundElement);
      }
      else
      {
        tnNode = SetTreeNode(tnParent, iElement, System.Drawing.Color.Green);
        _ListOfAddedNodes.Add(tnNode);
        ++_iCntObjectsAdd;
      }
      List<IBaseElement> ListOfChildNodes = _cImportedProject.GetChildNodes(iElement.ID);
      foreach (IBaseElement iChild in ListOfChildNodes)
      {
        CheckNode(tnNode.Nodes, iChild, ListOfFoundNodes);
      }
    }

    /// <summary>
    /// Compares a fixed set of report properties of the imported element against the client
    /// element, returning true at the first difference. A value "0" or "1" becomes "False" or
    /// "True" first. So "1" against "True" is equal, but "true" against "True" still differs
    /// because the comparison is case-sensitive. InstanceCount is compared last.
    /// </summary>
    private bool CompareReport(IBaseElement iElement, IBaseElement iFoundElement)
    {
      // check report changes
      List<string> ListOfStdProps = new List<string>(new string[] {"ReportClientID", 
        "ReportClientBufferTime", "ReportClientIntegrityPeriod", "ReportClientBuffered", "ReportClientConfigRevision", 
        "ReportClientDataSet", "ReportClientTrgOptions_Dchg", "ReportClientTrgOptions_Qchg", "ReportClientTrgOptions_Dupd",
        "ReportClientTrgOptions_IntPrd", "ReportClientSendOptions_ConfigRev", "ReportClientSendOptions_DataReference", 
        "ReportClientSendOptions_DataSetName", "ReportClientSendOptions_ReasonForIncl", "ReportClientSendOptions_SeqNum",
        "ReportClientSendOptions_TimeStamp", "ReportClientSendOptions_EntryID", "ReportClientSendOptions_BufOvfl"});
      foreach (string sProp in ListOfStdProps)
      {
        string sOldProp = iElement.GetPropertyValueByName(sProp).ToUpper() == "0" ? "False" : iElement.GetPropertyValueByName(sProp);
        sOldProp = iElement.GetPropertyValueByName(sProp).ToUpper() == "1" ? "True" : sOldProp;
        string sNewProp = iFoundElement.GetPropertyValueByName(sProp).ToUpper() == "0" ? "False" : iFoundElement.GetPropertyValueByName(sProp);
        sNewProp = iFoundElement.GetPropertyValueByName(sProp).ToUpper() == "1" ? "True" : sNewProp;
        if (String.Compare(sOldProp, sNewProp) != 0)
        {
          return true;
        }
      }
      if (((CReport)iElement).InstanceCount != ((CReport)iFoundElement).InstanceCount)
      {
       return true;
      }
      return false;
    }

    /// <summary>
    /// Plain case-sensitive string comparison of the listed GOOSE properties with no normalization,
    /// so "0" against "False" counts as a change.
    /// </summary>
    private bool CompareGoose(IBaseElement iElement, IBaseElement iFoundElement)
    {
      List<string> ListOfStdProps = new List<string>(new string[] {"GooseClientID",
        "GooseClientConfigRevision", "GooseClientDataSet", "GooseClientDestMAC", "GooseClientAppID", 
        "GooseClientVLAN", "GooseClientVLANID", "GooseClientVLANPrio"});
      foreach (string sProp in ListOfStdProps)
      {
        if (String.Compare(iElement.GetPropertyValueByName(sProp), iFoundElement.GetPropertyValueByName(sProp)) != 0)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Compares all descendants by Name, pair by pair, in the order GetAllChildNodes returns them.
    /// A different count is a change, and so is a reordering: [A,B] against [B,A] returns true.
    /// </summary>
    private bool CompareDS(IBaseElement iElement, IBaseElement iFoundElement)
    {
      // different entry parameter in datasets
      List<IBaseElement> ListOfOldEntries = _cImportedProject.GetAllChildNodes(iElement.ID);
      List<IBaseElement> ListOfNewEntries = CGlobal.cClientProject.GetAllChildNodes(iFoundElement.ID);
      if (ListOfOldEntries.Count == ListOfNewEntries.Count)
      {
        for(int i = 0; i < ListOfOldEntries.Count; i++)
        {
          if (ListOfOldEntries[i].Name != ListOfNewEntries[i].Name)
          {
            return true;
          }
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Unchanged elements get clones of all client properties, replacing the imported ones. For
    /// dataset entries InternalPropCnt is copied as well. Changed elements keep the imported values
    /// and take over only the listed client-side settings and the ReportInstance read-only flag.
    /// Property events are registered again at the end because the property objects may have been
    /// replaced.
    /// </summary>
    private void CopyProperties( bool xPropChanged, IBaseElement iElement, IBaseElement iFoundElement)
    {
      List<string> ListOfStdProps = new List<string>(new string[] { "FunctionBlockName",
        "ReportReadVariable", "ReportWriteVariable", "ReportReadAfterWrite",
        "GooseReadVariable", "GooseWriteVariable", "GooseReadAfterWrite", "ServerIP", "ServerEnable", "KeepAliveTime",
        "AuthenticationString", "AuthenticationStringVariable"});

      if (!xPropChanged)
      {
        iElement.Properties.Clear();
        foreach (CProperty cItem in iFoundElement.Properties)
        {
          iElement.Properties.Add(cItem.Clone() as CProperty);
        }
        if (iElement is CDataSetEntry)
        {
          ((CDataSetEntry)iElement).InternalPropCnt = ((CDataSetEntry)iFoundElement).InternalPropCnt;
        }
      }
      else
      {
        // copy a few attributes when client project is already configured...
        foreach(string sItem in ListOfStdProps)
        {
          CProperty cProperty = iFoundElement.GetPropertyByName(sItem);
          if (cProperty != null)
          {
            // Only names present in both elements are replaced, and at the same index, so property
            // order is kept.
            int x = iElement.Properties.FindIndex(delegate(CProperty p) { return p.Name == sItem; });
            if (x != -1)
            {
              iElement.Properties.RemoveAt(x);
              iElement.Properties.Insert(x, cProperty.Clone() as CProperty);
            }
          }
        }
        // ... and take over the readonly state of the report instance
        CProperty cProp = iFoundElement.GetPropertyByName("ReportInstance");
        if (cProp != null)
        {
          iElement.Properties.Find(delegate(CProperty p) { return p.Name == "ReportInstance"; }).Readonly = cProp.Readonly;
        }
      }
      iElement.RegisterPropertyEvents();
    }

    /// <summary>
    /// Adds a colored node and points the element's ReferenceNode at it, for imported and client
    /// elements alike.
    /// </summary>
    private TreeNode SetTreeNode(TreeNodeCollection tnParent, IBaseElement iElement, System.Drawing.Color cTextColor)
    {
      TreeNode tnNode = new TreeNode();
      tnNode.Text = iElement.Text;
      tnNode.Tag = iElement;
      tnNode.ImageIndex = iElement.ImageIndex;
      tnNode.ForeColor = cTextColor;
      tnNode.SelectedImageIndex = iElement.ImageIndex;
      iElement.ReferenceNode = tnNode;
      tnParent.Add(tnNode);
      return tnNode;
    }

  /// <summary>
  /// Applied on OK and a no-op when Compare found no difference. Each imported root goes in at the
  /// selected server's position and its descendants are copied. Dynamic datasets are moved, then
  /// the old server is deleted. Finally the texts of checked elements and their descendants are
  /// refreshed.
  /// </summary>
  private void CopyAllNewNodes()
    {
      if (_iCntObjectsRemoved > 0 || _iCntObjectsAdd > 0 || _ListOfChangedNodes.Count > 0)
      {
        // The index is taken once and incremented. With the server at index 3 and two imported
        // roots, they land at 3 and 4 and the old server moves to 5.
        int iClientServerIndex = CGlobal.cClientProject.IndexOf(SelectedServer);
        // Roots are elements without a parent; each is a candidate server.
        List<IBaseElement> ListOfServers = _cImportedProject.FindAll(delegate(IBaseElement x) { return x.IDParent == Guid.Empty; });
        foreach (IBaseElement oServer in ListOfServers)
        {
          // The selected server is still in the project here but is replaced, so it does not count
          // toward the limit of 20. With 19 other servers, one root is inserted and the next is
          // rejected together with its subtree.
          if (CGlobal.cClientProject.Count(delegate(IBaseElement x) { return x.GetType() == typeof(CServer) && x != SelectedServer; }) < CGlobal.C_MAX_SERVER_CNT)
          {
            CGlobal.cClientProject.Insert(iClientServerIndex++, oServer);
            CopyNode(oServer.ID);
          }
          else
          {
            // The placeholder in the message text is replaced with the limit.
            MessageBox.Show(CLanguageModel.GetText("sMsg_Check_MaxConnection").Replace("###1", CGlobal.C_MAX_SERVER_CNT.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
        // Runs while SelectedServer still exists, because CopyDynDS searches under it and
        // re-parents its dynamic datasets before the old server is deleted.
        CopyDynDS();
        CGlobal.cClientProject.DeleteConfElement(SelectedServer.ID, true);
        // Checked was copied from the client elements in CheckNode, so this covers the flagged
        // elements of the merged project.
        List<IBaseElement> ElementsWithFault = CGlobal.cClientProject.FindAll(delegate(IBaseElement x) { return x.Checked; });
        foreach (IBaseElement iItem in ElementsWithFault)
        {
          List<IBaseElement> ListOfElementsToCheck = new List<IBaseElement>();
          // Only data attributes, data objects, function constraints and datasets are refreshed,
          // together with all their descendants.
          if (iItem is CDataAttribute || iItem is CDataObject || iItem is CFunctionConstraint || iItem is CDataSet)
          {
            // update text property
            if (iItem is CDataAttribute)
            {
              ((CDataAttribute)iItem).SetText_Client(CGlobal.cClientProject);
            }
            else if (iItem is CDataObject)
            {
              ((CDataObject)iItem).SetText_Client(CGlobal.cClientProject);
            }
            // update fault info in treeview
            if (iItem.ReferenceNode != null)
            {
              iItem.ReferenceNode.Text = iItem.Text;
            }
            // get parent fc
            IBaseElement xNode = CGlobal.cClientProject.GetParentByType(iItem.ID, typeof(CFunctionConstraint));
            if (xNode != null)
            {
              CGlobal.cClientProject.GetParentNodes(iItem.ID, xNode.ID);
            }
            // get child nodes recursively and update their text
            ListOfElementsToCheck.AddRange(CGlobal.cClientProject.GetAllChildNodes(iItem.ID));
            foreach (IBaseElement iChild in ListOfElementsToCheck)
            {
              if (iChild is CDataAttribute)
              {
                ((CDataAttribute)iChild).SetText_Client(CGlobal.cClientProject);
              }
              else if (iChild is CDataObject)
              {
                ((CDataObject)iChild).SetText_Client(CGlobal.cClientProject);
              }
              else if (iChild is CDataSetEntry)
              {
                ((CDataSetEntry)iChild).SetText_Client(CGlobal.cClientProject);
              }
              if (iChild.ReferenceNode != null)
              {
                iChild.ReferenceNode.Text = iChild.Text;
              }
            }
          }
        }
      }
    }

  /// <summary>
  /// Appends descendants depth-first, each parent before its children; unlike the roots they go to
  /// the end of the client project.
  /// </summary>
  private void CopyNode(Guid ID)
    {
      List<IBaseElement> ListOfNodes = _cImportedProject.FindAll(delegate(IBaseElement x) { return x.IDParent == ID; });
      foreach (IBaseElement iElement in ListOfNodes)
      {
        CGlobal.cClientProject.Add(iElement);
        CopyNode(iElement.ID);
      }
    }

    /// <summary>
    /// Each dynamic dataset under SelectedServer is matched by its parent's path in the imported
    /// project and moved under that element; unmatched ones stay where they are. The queued dataset
    /// entries are then removed.
    /// </summary>
    private void CopyDynDS()
    {
      List<CDynDataSet> ListOfDynDS = CGlobal.cClientProject.GetElementsByTypeT<CDynDataSet>(typeof(CDynDataSet), SelectedServer);
      foreach(CDynDataSet cDynDS in ListOfDynDS)
      {
        // Reversed as in CheckNode before resolving against the imported project.
        List<string> ListOfPathNames = CGlobal.cClientProject.GetFullPath(cDynDS.IDParent);
        ListOfPathNames.Reverse();
        IBaseElement iElement = _cImportedProject.GetElementByPath(ListOfPathNames, SelectedServer);
        if (iElement != null)
        {
          CGlobal.cClientProject.Remove(cDynDS);
          CGlobal.cClientProject.AddElement(iElement.ID, cDynDS);
        }
      }
      foreach (IBaseElement item in _ListOfDynDSEntriesToRemove)
      {
        CGlobal.cClientProject.Remove(item);
      }
    }
  }
}
