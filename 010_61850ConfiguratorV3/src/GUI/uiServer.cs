/*
 * Edits the server side of the project held in CGlobal.cServerProject through two trees and a
 * property box. The project tree (tvProject) shows the model; selecting a node fills the choose
 * tree (tvChoosing) with what may be added under it and shows its properties. The Add button or a
 * double-click hands the chosen Tag and the selected element to the view model's NodeAdd, then
 * inserts the returned element at its sorted place. Trees load lazily: a node whose element has
 * children gets an empty placeholder child, and BeforeExpand replaces it with one freshly built
 * level. Each TreeNode.Tag holds its element and each element's ReferenceNode points back at its
 * latest node. Init must run once before use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.GUI
{
    public partial class uiServer : UserControl
    {
        /// <summary>
        /// True only while the property box reports no pending value error, so a caller can hold
        /// off closing until an invalid entry is corrected.
        /// </summary>
        public bool CanClose
        {
            get { return (!uiPropertyBox.ValueError); }
        }

        /// <summary>
        /// Set to true by every button action and every property edit; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool ProjectChanged = false;
        /// <summary>
        /// Carries out model changes (add, remove, move, reference removal) and raises
        /// UpdateTree/UpdateNode so the matching tree nodes here can be rebuilt or retitled.
        /// </summary>
        private CServer_ViewModel _cViewModel = new CServer_ViewModel();

        public uiServer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wires the view-model and property-box events, shares the global image list with both
        /// trees, appends a new root CServer to the global project, builds the project tree,
        /// applies language texts and draws the two arrow images. Each call adds the handlers again
        /// and appends another CServer, so it belongs right after construction.
        /// </summary>
        public void Init()
        {
            _cViewModel.UpdateTree += new CServer_ViewModel.UpdateTreeEventHandler(Event_cViewModel_UpdateTree);
            _cViewModel.UpdateNode += new CServer_ViewModel.UpdateTreeEventHandler(Event_cViewModel_UpdateNode);

            tvProject.ImageList = CGlobal.ilMainImageList;
            tvChoosing.ImageList = CGlobal.ilMainImageList; ;

            uiPropertyBox.PropertyChangedEvent += new uiPropertyBox.SenderHandler(Event_PropertyChangedEvent);

            // The server must be in the project before ShowConfiguration runs, because that method
            // only displays root elements of type CServer.
            CServer iNode = new CServer();
            iNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            CGlobal.cServerProject.Add(iNode);

            ShowConfiguration();
            tvProject.SelectedNode = tvProject.Nodes[0];
            SetLanguage();

            // DSEntry-Up-Button
            Bitmap bmp = new Bitmap(btnServer_DSEntryUp.Size.Width, btnServer_DSEntryUp.Size.Height);
            // Draws a filled upward triangle onto a bitmap the size of the button. For the 21x21
            // designer size the points are (1,20), (10,1) and (20,20), since 21 / 2 is 10 in
            // integer division.
            Graphics g = Graphics.FromImage(bmp);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.FillPolygon(new SolidBrush(Color.Black), new Point[]{ new Point(1, btnServer_DSEntryUp.Size.Height - 1),
                                                                    new Point(btnServer_DSEntryUp.Size.Width / 2 , 1),
                                                                    new Point(btnServer_DSEntryUp.Size.Width -1, btnServer_DSEntryUp.Size.Height -1)});
            btnServer_DSEntryUp.BackgroundImage = bmp;

            // DSEntry-UDown-Button
            bmp = new Bitmap(btnServer_DSEntryDown.Size.Width, btnServer_DSEntryDown.Size.Height);
            g = null;
            g = Graphics.FromImage(bmp);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Same approach with the apex at the bottom: for 21x21 the points are (1,1), (20,1)
            // and (10,20), giving a downward arrow.
            g.FillPolygon(new SolidBrush(Color.Black), new Point[]{ new Point(1, 1),
                                                                    new Point(btnServer_DSEntryDown.Size.Width -1, 1),
                                                                    new Point(btnServer_DSEntryDown.Size.Width / 2 , btnServer_DSEntryDown.Size.Height -1)});
            btnServer_DSEntryDown.BackgroundImage = bmp;
        }

        /// <summary>
        /// Opens the project tree down to the element with the given ID and selects it. The
        /// ancestor chain between the element and the first root is reversed so the walk starts at
        /// the top level; at each level the node whose Tag is that ancestor is searched only among
        /// the children of the node found one level above.
        /// </summary>
        public void ExpandNode(Guid ID)
        {
            C61850Project cProject = CGlobal.cServerProject;
            IBaseElement iElem = cProject.GetElementById(ID);
            TreeNode tnCurr = null;
            // The root used as the stop point is the first element with an empty IDParent; if the
            // project has none, FirstOrDefault yields null and reading its ID throws.
            List<IBaseElement> iNodes = cProject.GetParentNodes(iElem.ID, cProject.FirstOrDefault(x => x.IDParent == Guid.Empty).ID);

            iNodes.Reverse();

            TreeNodeCollection treeNodes = tvProject.Nodes;
            foreach (IBaseElement iNode in iNodes)
            {
                tnCurr = null;
                foreach (TreeNode tnNode in treeNodes)
                {
                    if (tnNode.Tag == iNode)
                    {
                        tnCurr = tnNode;
                        break;
                    }
                }

                if (tnCurr != null)
                {
                    // The BeforeExpand handler is called directly so the real children replace the
                    // placeholder before the next level is searched, without relying on Expand to
                    // raise BeforeExpand. The rebuild also resets each child's ReferenceNode to
                    // the new nodes.
                    tvProject_BeforeExpand(tvProject, new TreeViewCancelEventArgs(tnCurr,false,TreeViewAction.Expand) );
                    // The target's own node is left collapsed; only the nodes above it are opened.
                    if (tnCurr != iElem.ReferenceNode) tnCurr.Expand();
                    treeNodes = tnCurr.Nodes;                    
                }
            }

            if (iElem != null)
                tvProject.SelectedNode = iElem.ReferenceNode;

        }

        /// <summary>
        /// Removes every CExtRef in the project one at a time through the view model, which also
        /// handles their tree nodes.
        /// </summary>
        public void ClearExtRefNodes()
        {
            List<CExtRef> cRefList = CGlobal.cServerProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef));

            foreach (CExtRef iRef in cRefList)
            {
                _cViewModel.NodeRemove_ExtRef(iRef);
            }
        }

        /// <summary>
        /// Runs commands from the shared menu; sender and e are not used, only eCmd selects the
        /// action.
        /// </summary>
        public void MenuItem_Click(object sender, EventArgs e, uiClient.ENUM_MENU_COMMAND eCmd)
        {
            switch (eCmd)
            {
                case uiClient.ENUM_MENU_COMMAND.Node_Expand:
                    if (tvProject.SelectedNode != null)
                        tvProject.SelectedNode.ExpandAll();
                    break;

                case uiClient.ENUM_MENU_COMMAND.Node_Collapse:
                    if (tvProject.SelectedNode != null)
                        tvProject.SelectedNode.Collapse();
                    break;
                // Reveals every data attribute mapped to a variable. RemoveAll first drops
                // attributes that lack a Server_ObjectVariable property altogether; the loop then
                // skips those whose value is empty, and Tree_ParentExpand opens the ancestors of
                // the rest.
                case uiClient.ENUM_MENU_COMMAND.NodeSel_Expand:
                    List<CDataAttribute> objectVariables = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute));
                    objectVariables.RemoveAll(  x => !(x.Properties.Exists(y => y.Name == "Server_ObjectVariable"))  );

                    foreach (CDataAttribute dataA in objectVariables)
                    {
                        if ( !string.IsNullOrEmpty(dataA.GetPropertyValueByName("Server_ObjectVariable")) )
                            Tree_ParentExpand(dataA);
                    }
                    break;

                case uiClient.ENUM_MENU_COMMAND.Change_Language:
                    SetLanguage();
                    // The property model is read again after a language change, in addition to
                    // refreshing this control's own texts.
                    CPropertyModel.ReadPropertyModel();
                    break;

                case uiClient.ENUM_MENU_COMMAND.Change_Target:
                    SetLanguage();
                    break;

                // Gives every leaf data attribute at or below the selected node that has an empty
                // Server_ObjectVariable a generated name, then refreshes the property box and the
                // displayed texts of the affected nodes. This command reads tvProject.SelectedNode
                // without a null check, so it needs a selected node.
                case uiClient.ENUM_MENU_COMMAND.GenerateVarNames:
                    IBaseElement iSelectedNode = tvProject.SelectedNode.Tag as IBaseElement;                    
                    List<CDataAttribute> cAttributes = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), iSelectedNode);

                    if (iSelectedNode is CDataAttribute)
                        cAttributes.Add((CDataAttribute)iSelectedNode);

                    // Only attributes without sub-elements receive a name; structured attributes
                    // are left out.
                    cAttributes.RemoveAll(x => (CGlobal.cServerProject.HaveSubElements(x.ID)));
                    foreach (CDataAttribute cDataAtt in cAttributes)
                    {
                        if (cDataAtt.Properties.Exists(x => x.Name == "Server_ObjectVariable"))
                            if (string.IsNullOrEmpty(cDataAtt.GetPropertyValueByName("Server_ObjectVariable")))
                            {
                                // The "_"-joined path gets the FC inserted before its second
                                // underscore. If the path came back as "LD1_GGIO1_Ind1_stVal" with
                                // FC "ST", the first "_" is at 3, the second at 9, and the result
                                // is "LD1_GGIO1_ST_Ind1_stVal". A path with fewer than two
                                // underscores makes the inner IndexOf return -1, and Insert
                                // throws.
                                string varName = CGlobal.cServerProject.GetPathOfVarnames(cDataAtt.ID, "_", typeof(CServer));
                                varName = varName.Insert(varName.IndexOf("_", varName.IndexOf("_") + 1), "_" + cDataAtt.FC);
                                cDataAtt.SetProperty("Server_ObjectVariable", varName);
                            }
                    }

                    uiPropertyBox.ShowProperties(iSelectedNode.Properties);

                    // Picks the elements whose display text must be recomputed: all descendants
                    // for a server, logical device or logical node; the data object and its
                    // descendants; or, for an attribute, itself, the chain up to its data object
                    // and its descendants.
                    List<IBaseElement> iNodes = new List<IBaseElement>();
                    if (iSelectedNode is CServer || iSelectedNode is CLogicalDevice || iSelectedNode is CLogicalNode)
                        iNodes = CGlobal.cServerProject.GetAllChildNodes(iSelectedNode.ID);
                    else if (iSelectedNode is CDataObject)
                    {
                        iNodes.Add(iSelectedNode);
                        iNodes.AddRange(CGlobal.cServerProject.GetAllChildNodes(iSelectedNode.ID));
                    }
                    else if (iSelectedNode is CDataAttribute)
                     {
                        IBaseElement iDataObject = CGlobal.cServerProject.GetParentByType(iSelectedNode.ID, typeof(CDataObject));
                        iNodes.Add(iSelectedNode);

                        //Get FC-Node (only Link)
                        iNodes.AddRange(CGlobal.cServerProject.GetParentNodes(iSelectedNode.ID, iDataObject.ID));
                        iNodes.AddRange(CGlobal.cServerProject.GetAllChildNodes(iSelectedNode.ID));
                     }

                    foreach (IBaseElement iEle in iNodes)
                    {
                        if (iEle is CDataAttribute)
                            ((CDataAttribute)iEle).SetText_Server(CGlobal.cServerProject);
                        else if (iEle is CDataObject)
                            ((CDataObject)iEle).SetText_Server(CGlobal.cServerProject);

                        // Only elements currently shown in the tree have a ReferenceNode to
                        // retitle; the rest get their new text when their level is next built.
                        if (iEle.ReferenceNode != null)
                            iEle.ReferenceNode.Text = iEle.Text;
                     }
                    break;
            }
        }

        /// <summary>
        /// Empties both trees and the property box, then appends a new root CServer and rebuilds.
        /// Elements already in CGlobal.cServerProject are not removed here, and ShowConfiguration
        /// shows every CServer root, so any server left in the project would appear beside the new
        /// one.
        /// </summary>
        public void Clear()
        {
            tvChoosing.Nodes.Clear();
            tvProject.Nodes.Clear();
            uiPropertyBox.ShowProperties(new List<CProperty>());
            CServer iNode = new CServer();
            iNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            CGlobal.cServerProject.Add(iNode);
            ShowConfiguration();
            tvProject.SelectedNode = tvProject.Nodes[0];
        }    

        /// <summary>
        /// Rebuilds the project tree from scratch with one node per root CServer and its first
        /// level of children; deeper levels load on expand. Nodes[0] throws when the project has no
        /// CServer root. The view-model event registrations run after the tree is built.
        /// </summary>
        internal void ShowConfiguration()
        {
            tvProject.Nodes.Clear();
            tvProject.BeginUpdate();

            List<IBaseElement> iBaseElements = CGlobal.cServerProject.FindAll(x => x.IDParent == Guid.Empty );

            foreach(IBaseElement iElement in iBaseElements)
            {
                if (iElement.GetType() == typeof(CServer))
                {
                    TreeNode tnNode = CreateTreeNode(iElement);
                    tvProject.Nodes.Add(tnNode);
                    SetTreeNode(tnNode, iElement.ID, CGlobal.cServerProject);
                }
            }
            tvProject.SelectedNode = tvProject.Nodes[0];            
            tvProject.EndUpdate();

            _cViewModel.RegisterArrayEvent(CGlobal.cServerProject);
            _cViewModel.RegisterAttributePropChangeEvent(CGlobal.cServerProject);
        }

        /// <summary>
        /// General form used for the choose tree: shows every root element of any type from the
        /// given project, fills one level under each, then selects and expands the first. It throws
        /// when the project has no root element.
        /// </summary>
        internal void ShowConfiguration(C61850Project cProject, TreeView tvTarget)
        {
            tvTarget.Nodes.Clear();
            tvTarget.BeginUpdate();

            List<IBaseElement> iBaseElements = cProject.FindAll(x => x.IDParent == Guid.Empty);

            foreach (IBaseElement iElement in iBaseElements)
            {                
               TreeNode tnNode = CreateTreeNode(iElement);
               tvTarget.Nodes.Add(tnNode);
               SetTreeNode(tnNode, iElement.ID, cProject);               
            }

            tvTarget.SelectedNode = tvTarget.Nodes[0];
            tvTarget.SelectedNode.Expand();
            tvTarget.EndUpdate();
        }

        /// <summary>
        /// Any property edit marks the project changed; the owner's tooltip is rebuilt only when
        /// the property has an owner that is currently shown in the tree.
        /// </summary>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            ProjectChanged = true;

            if (cRaiseProperty != null && cRaiseProperty.iOwner != null && cRaiseProperty.iOwner.ReferenceNode != null)
                CGlobal.SetToolTipText_Server(cRaiseProperty.iOwner.ReferenceNode);
        }

        /// <summary>
        /// Each header label's text is looked up with the control's own Name as key, so renaming a
        /// label in the designer changes which text it receives.
        /// </summary>
        private void SetLanguage()
        {
            lblHeader_Choose.Text = CLanguageModel.GetText(lblHeader_Choose.Name);
            lblHeader_Configuration.Text = CLanguageModel.GetText(lblHeader_Configuration.Name);
            lblHeader_Properties.Text = CLanguageModel.GetText(lblHeader_Properties.Name);

            ttTooltip.SetToolTip(btnServer_DSEntryDown, CLanguageModel.GetText("sMsg_DSEntryShiftDown"));
            ttTooltip.SetToolTip(btnServer_DSEntryUp, CLanguageModel.GetText("sMsg_DSEntryShiftUp"));
        }

        /// <summary>
        /// Expands every ancestor of the element from the top down, starting at its parent, so the
        /// element itself stays collapsed. Unlike ExpandNode it neither calls the BeforeExpand
        /// handler itself nor checks for a missing match, so each ancestor must be found among the
        /// children present after the previous Expand.
        /// </summary>
        private void Tree_ParentExpand(IBaseElement iEle)
        {
            if (iEle == null)
                return;

            TreeNode tnParentNode = null;
            List<IBaseElement> iNodes = CGlobal.cServerProject.GetParentNodes(iEle.IDParent, Guid.Empty);

            iNodes.Reverse();

            TreeNodeCollection treeNodes = tvProject.Nodes;
            foreach (IBaseElement iNode in iNodes)
            {
                tnParentNode = null;
                foreach (TreeNode tnNode in treeNodes)
                {
                    if (tnNode.Tag == iNode)
                    {
                        tnParentNode = tnNode;
                        break;
                    }
                }

                tnParentNode.Expand();
                treeNodes = tnParentNode.Nodes;
            }
        }

        /// <summary>
        /// Fills the choose tree with the candidates that may be added under the selected project
        /// element. Types are compared exactly with GetType, so a subclass matches none of the
        /// branches. It also sets whether the two reorder arrows show: only for data set entries
        /// and for logical nodes other than LLN0.
        /// </summary>
        private void CreateChooseTree(IBaseElement iSelectedNode)
        {
            if (iSelectedNode == null)
                return;

            // Button visible
            btnServer_DSEntryDown.Visible = (iSelectedNode.GetType() == typeof(CDataSetEntry) || iSelectedNode.GetType() == typeof(CLogicalNode));
            btnServer_DSEntryUp.Visible = (iSelectedNode.GetType() == typeof(CDataSetEntry) || iSelectedNode.GetType() == typeof(CLogicalNode));

            // Button visible - Exception 
            if (iSelectedNode.GetType() == typeof(CLogicalNode))
            {
                btnServer_DSEntryDown.Visible = !(((CLogicalNode)iSelectedNode).IsLLN0);
                btnServer_DSEntryUp.Visible = !(((CLogicalNode)iSelectedNode).IsLLN0);
            }


            tvChoosing.Nodes.Clear();

            //LD d => Server
            if (iSelectedNode.GetType() == typeof(CServer))
            {
                CLogicalDevice iNodeClone = new CLogicalDevice();
                tvChoosing.Nodes.Add(CreateTreeNode(iNodeClone));
            }
            
            //LN d LD
            else if (iSelectedNode.GetType() == typeof(CLogicalDevice))
            {
                // Logical nodes are grouped under untagged header nodes whose icon is taken from
                // the group's first entry. An empty group list would throw here. Because the
                // headers have no Tag, pressing Add on one does nothing.
                SortedList<string, List<CLogicalNode>> lstLogicalNodesGroup = C61850Model.GetLogicalNodesGroupSort();

                foreach (KeyValuePair<string, List<CLogicalNode>> keyValueLN in lstLogicalNodesGroup)
                {
                    TreeNode tnGroup = new TreeNode(keyValueLN.Key);
                    tnGroup.ImageIndex = keyValueLN.Value[0].ImageIndex;
                    tnGroup.SelectedImageIndex = tnGroup.ImageIndex;

                    tvChoosing.Nodes.Add(tnGroup);

                    foreach (CLogicalNode iCloneNode in keyValueLN.Value)
                    {
                        TreeNode tnNode = CreateTreeNode(iCloneNode);
                        tnGroup.Nodes.Add(tnNode);
                        CGlobal.SetToolTipText_Server(tnNode);
                    }
                }
            }
            //DO d LN
            else if (iSelectedNode.GetType() == typeof(CLogicalNode))
            {
                // The selected logical node's Edition is set from the global server edition before
                // the model is queried, so the offered data objects follow the current edition
                // setting.
                CLogicalNode iLN = iSelectedNode as CLogicalNode;
                iLN.Edition = CGlobal.sServerEdition;

                List<CDataObject> iDataObjects = C61850Model.GetDataObjects(iLN);

                foreach (CDataObject iCloneNode in iDataObjects)
                {
                    TreeNode tnNode = CreateTreeNode(iCloneNode);
                    CGlobal.SetToolTipText_Server(tnNode);
                    tvChoosing.Nodes.Add(tnNode);
                }
            }
            //DA d DO
            else if (iSelectedNode.GetType() == typeof(CDataObject))
            {
                // Attributes are grouped by functional constraint. Unlike the LD headers, each FC
                // header carries a CFunctionConstraint Tag, so pressing Add on a header passes
                // that object to NodeAdd. A conditional-type attribute takes the data object's
                // EnumName as its BasicType when one is set.
                CDataObject iDO = iSelectedNode as CDataObject;

                SortedList<string, List<CDataAttribute>> lstDataAttributes = C61850Model.GetDataAttributesFCSort(iDO.CDC);

                foreach (KeyValuePair<string, List<CDataAttribute>> keyValueFC in lstDataAttributes)
                {
                    CFunctionConstraint cFC = new CFunctionConstraint();
                    cFC.Name = keyValueFC.Key;
                    TreeNode tnGroup = new TreeNode(cFC.Name);
                    tnGroup.ImageIndex = cFC.ImageIndex;
                    tnGroup.SelectedImageIndex = cFC.ImageIndex;
                    tnGroup.Tag = cFC;
                    tvChoosing.Nodes.Add(tnGroup);

                    foreach (CDataAttribute iCloneNode in keyValueFC.Value)
                    {
                        iCloneNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

                        if (!string.IsNullOrEmpty(((CDataObject)iSelectedNode).EnumName) && iCloneNode.ConditionalType)
                            iCloneNode.BasicType = ((CDataObject)iSelectedNode).EnumName;

                        iCloneNode.SetText_Server(CGlobal.cServerProject);

                        TreeNode tnNode = CreateTreeNode(iCloneNode);
                        tnGroup.Nodes.Add(tnNode);
                        CGlobal.SetToolTipText_Server(tnNode);
                    }
                }
            }
            //DA d DA
            else if (iSelectedNode.GetType() == typeof(CDataAttribute))
            {
                CDataAttribute iDA = iSelectedNode as CDataAttribute;

                // An attribute flagged IsCDC offers its children grouped by FC, like a data
                // object. Any other non-array attribute offers its plain sub-attributes, each
                // inheriting the parent's FC; arrays offer nothing.
                if (iDA.IsCDC)
                {
                    SortedList<string, List<CDataAttribute>> lstDataAttributes = C61850Model.GetDataAttributesFCSort(iDA.BasicType);

                    foreach (KeyValuePair<string, List<CDataAttribute>> keyValueFC in lstDataAttributes)
                    {
                        CFunctionConstraint cFC = new CFunctionConstraint();
                        cFC.Name = keyValueFC.Key;
                        TreeNode tnGroup = new TreeNode(cFC.Name);
                        tnGroup.ImageIndex = cFC.ImageIndex;
                        tnGroup.SelectedImageIndex = cFC.ImageIndex;
                        tnGroup.Tag = cFC;
                        tvChoosing.Nodes.Add(tnGroup);

                        foreach (CDataAttribute iCloneNode in keyValueFC.Value)
                        {                            
                            iCloneNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                            iCloneNode.SetText_Server(CGlobal.cServerProject);

                            TreeNode tnNode = CreateTreeNode(iCloneNode);
                            tnGroup.Nodes.Add(tnNode);
                            CGlobal.SetToolTipText_Server(tnNode);
                        }
                    }
                }
                else
                {
                    if (iDA.AttributeType != CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
                    {
                        List<CDataAttribute> iDataAttributes = C61850Model.GetDataAttributes(iDA.BasicType).Cast<CDataAttribute>().ToList();

                        foreach (CDataAttribute iCloneNode in iDataAttributes)
                        {
                            // Candidates for which CheckCondition on their Option returns true are
                            // left out of the list.
                            if (!CGlobal.CheckCondition(iCloneNode.Option))
                            {
                                iCloneNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                iCloneNode.FC = iDA.FC;
                                iCloneNode.SetText_Server(CGlobal.cServerProject);

                                TreeNode tnNode = CreateTreeNode(iCloneNode);
                                tvChoosing.Nodes.Add(tnNode);
                                CGlobal.SetToolTipText_Server(tnNode);
                            }
                        }
                    }
                }
            }
            // Client LN
            else if (iSelectedNode.GetType() == typeof(CReport))
            {
                // Refills the shared ENUM_DataSetEntries enum with the names of the data sets in
                // the "DataSets" folder under the report's logical node, numbered from 0 in folder
                // order, and binds the report's ReportDataSet property to it. With data sets DS1
                // and DS2 the entries become (0, DS1) and (1, DS2). The same enum is cleared and
                // refilled whenever a report or GOOSE block is selected.
                IBaseElement iLLN0 = CGlobal.cServerProject.GetParentByType(iSelectedNode.ID, typeof(CLogicalNode));

                IBaseElement iFolder = CGlobal.cServerProject.Find(x => x.IDParent == iLLN0.ID && x.Name == "DataSets");

                if (iFolder != null)
                {
                    List<IBaseElement> iNodes = CGlobal.cServerProject.GetChildNodes(iFolder.ID);
                    CPropertyModel.CEnum gd_Enum = CPropertyModel.GetEnum("ENUM_DataSetEntries");
                    gd_Enum.Entries.Clear();

                    int i = 0;
                    foreach (IBaseElement iNode in iNodes)
                        gd_Enum.Entries.Add(new CPropertyModel.CEnumItem(i++, iNode.Name));

                    iSelectedNode.GetPropertyByName("ReportDataSet").Value.ReferencedEnum = gd_Enum;
                }

                CClientLN iClientLN = new CClientLN();
                tvChoosing.Nodes.Add(CreateTreeNode(iClientLN));
            }
            else if (iSelectedNode.GetType() == typeof(CGoose))
            {
                IBaseElement parentNode = CGlobal.cServerProject.GetParentByType(iSelectedNode.ID, typeof(CLogicalNode));

                IBaseElement dsFolder = CGlobal.cServerProject.Find(x => x.IDParent == parentNode.ID && x.Name == "DataSets");

                if (dsFolder != null)
                {
                    List<IBaseElement> nodes = CGlobal.cServerProject.GetChildNodes(dsFolder.ID);
                    CPropertyModel.CEnum gd_Enum = CPropertyModel.GetEnum("ENUM_DataSetEntries");
                    gd_Enum.Entries.Clear();

                    int i = 0;
                    foreach (IBaseElement node in nodes)
                    {
                        gd_Enum.Entries.Add(new CPropertyModel.CEnumItem(i++, node.Name));
                    }

                   iSelectedNode.GetPropertyByName("GooseDataSet").Value.ReferencedEnum = gd_Enum;
                }

                // The IED name choice is offered only when the server edition is E2.
                if(CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {    
                    CIEDNameGoose iedName = new CIEDNameGoose();
                    tvChoosing.Nodes.Add(CreateTreeNode(iedName));
                }
            }
            // DataSets
            else if (iSelectedNode.GetType() == typeof(CDataSet))
            {
                // The FC-sorted copy cServerProjectFCSort is rebuilt from the current project on
                // every selection, and each of its logical devices becomes a root of the choose
                // tree with one level loaded and expanded. CreateTreeNode points those copied
                // elements' ReferenceNode at choose-tree nodes, which SetTreeNode then fills.
                CModelSort cSort = new CModelSort();
                cSort.SortConfigurationByFC(CGlobal.cServerProjectFCSort, CGlobal.cServerProject);                

                List<IBaseElement> lstServerProject = CGlobal.cServerProjectFCSort.FindAll(x => x is CLogicalDevice);
                foreach (IBaseElement iLogicalDevice in lstServerProject)
                {
                    TreeNode tvNode = CreateTreeNode(iLogicalDevice);
                    tvChoosing.Nodes.Add(tvNode);
                    SetTreeNode(iLogicalDevice.ReferenceNode, iLogicalDevice.ID, CGlobal.cServerProjectFCSort);
                    iLogicalDevice.ReferenceNode.Expand();
                }
            }
            // DataSetEntry
            else if (iSelectedNode.GetType() == typeof(CDataSetEntry))
            {
                // After rebuilding the sorted copy, the choose tree shows all of its roots and is
                // opened down to the element this entry refers to, so that element appears
                // selected.
                CModelSort cSort = new CModelSort();
                cSort.SortConfigurationByFC(CGlobal.cServerProjectFCSort, CGlobal.cServerProject);

                ShowConfiguration(CGlobal.cServerProjectFCSort, tvChoosing);
                IBaseElement iRefNode = ((CDataSetEntry)iSelectedNode).GetDSObject(CGlobal.cServerProjectFCSort);

                if (iRefNode != null)
                    Expand_DataSetEntryNode(iRefNode);
            }
            else if (iSelectedNode.GetType() == typeof(CFolderDataSet))
            {
                // Folder nodes offer one new template element with a fixed name; its Text is set
                // by hand so the choose node shows that name.
                CDataSet cDataSet = new CDataSet();
                cDataSet.Name = "DataSet";
                cDataSet.Text = cDataSet.Name;

                TreeNode tvNode = CreateTreeNode(cDataSet);
                tvChoosing.Nodes.Add(tvNode);
                
            }
            else if (iSelectedNode.GetType() == typeof(CFolderReport))
            {
                CReport cReport = new CReport();
                cReport.Name = "ReportBlock";
                cReport.Text = cReport.Name;

                TreeNode tvNode = CreateTreeNode(cReport);
                tvChoosing.Nodes.Add(tvNode);                
            }
            else if (iSelectedNode.GetType() == typeof(CFolderGoose))
            {
                CGoose cGoose = new CGoose();
                cGoose.Name = "GooseBlock";
                cGoose.Text = cGoose.Name;

                TreeNode tvNode = CreateTreeNode(cGoose);
                tvChoosing.Nodes.Add(tvNode);
               
            }
            else if (iSelectedNode.GetType() == typeof(CFolderInput))
            {
                CExtRef CExtRef = new CExtRef();
                tvChoosing.Nodes.Add(CreateTreeNode(CExtRef));
            }
        }

        /// <summary>
        /// Recursively clones each referenced sub-attribute, loads its server properties, gives it
        /// the FC of cParent (passed unchanged to every depth) and adds it beneath tnParentNode,
        /// depth-first. Recursion stops at attributes whose SubAttributesRef is empty.
        /// </summary>
        private void AddSubAttribute(CDataAttribute cNode, CDataAttribute cParent, TreeNode tnParentNode)
        {
            if (cNode.SubAttributesRef.Count > 0)
            {
                foreach (CDataAttribute iSubNode in cNode.SubAttributesRef)
                {
                    CDataAttribute iCNode = iSubNode.Clone() as CDataAttribute;
                    iCNode.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    iCNode.FC = cParent.FC;
                    iCNode.SetText_Server(CGlobal.cServerProject);

                    TreeNode tnNode = CreateTreeNode(iCNode);
                    tnParentNode.Nodes.Add(tnNode);
                    CGlobal.SetToolTipText_Server(tnNode);

                    AddSubAttribute(iCNode, cParent, tnNode);
                }
            }
        }

        /// <summary>
        /// Same walk as ExpandNode, but over the FC-sorted copy and the choose tree. The direct
        /// call to tvChoosing_BeforeExpand only rebuilds children while the selected project node
        /// is a DataSet or DataSetEntry, which holds here because this is reached from the
        /// DataSetEntry branch.
        /// </summary>
        private void Expand_DataSetEntryNode(IBaseElement iRefNode)
        {
            TreeNode tnCurr = null;
            List<IBaseElement> iNodes = CGlobal.cServerProjectFCSort.GetParentNodes(iRefNode.ID, CGlobal.cServerProjectFCSort.FirstOrDefault(x => x.IDParent == Guid.Empty).ID);

            iNodes.Reverse();

            TreeNodeCollection treeNodes = tvChoosing.Nodes;
            foreach (IBaseElement iNode in iNodes)
            {
                tnCurr = null;
                foreach (TreeNode tnNode in treeNodes)
                {
                    if (tnNode.Tag == iNode)
                    {
                        tnCurr = tnNode;
                        break;
                    }
                }

                if (tnCurr != null)
                {
                    tvChoosing_BeforeExpand(tvChoosing, new TreeViewCancelEventArgs(tnCurr, false, TreeViewAction.Expand));
                    if (tnCurr != iRefNode.ReferenceNode) tnCurr.Expand();
                    treeNodes = tnCurr.Nodes;
                }
            }

            if (iRefNode != null)
                tvChoosing.SelectedNode = iRefNode.ReferenceNode;
        }

        /// <summary>
        /// Recomputes the FB name of every data attribute that GetElementsByTypeT returns for the
        /// given element, using the server target.
        /// </summary>
        private void UpdateFBName(IBaseElement iElement)
        {
            List<CDataAttribute> cAttributes = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), iElement);

            foreach (CDataAttribute iCAttribute in cAttributes)
            {
                iCAttribute.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);                
            }
        }

        #region Events

        /// <summary>
        /// One handler serves Add, Remove, both reorder arrows and double-click in the choose tree;
        /// the sender selects the action. ProjectChanged is set first, even when the action then
        /// does nothing.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            ProjectChanged = true;

            if (sender == btnServer_Add || sender == tvChoosing)
            {
                if (tvChoosing.SelectedNode != null && tvProject.SelectedNode != null)
                    if (tvProject.SelectedNode.Tag != null && tvChoosing.SelectedNode.Tag != null)
                    {
                        // The raw choose Tag, which may be an element template or an FC header
                        // object, goes to NodeAdd together with the target element; a null result
                        // means nothing was added and the tree is left alone.
                        IBaseElement CCloneNode = _cViewModel.NodeAdd(tvChoosing.SelectedNode.Tag, (IBaseElement)tvProject.SelectedNode.Tag);

                        if (CCloneNode != null)
                        {
                            AddTreeNode(tvProject.SelectedNode, CCloneNode);

                            tvProject.BeginUpdate();
                            tvProject.SelectedNode.Expand();
                            tvProject.EndUpdate();
                        }
                    }
            }
            else if (sender == btnServer_Remove)
            {
                if (tvProject.SelectedNode != null)
                {
                    List<IBaseElement> coll_ReUpdate = new List<IBaseElement>();
                    bool remove = true;
                    
                    // When the view model's NodeRemove_Checked reports true, the user is asked
                    // first, with the element's Text put in place of ###1; answering anything but
                    // Yes cancels.
                    if (_cViewModel.NodeRemove_Checked((IBaseElement)tvProject.SelectedNode.Tag))
                    {
                        if (MessageBox.Show(CLanguageModel.GetText("sMsg_RefNode_Remove").Replace("###1", ((IBaseElement)tvProject.SelectedNode.Tag).Text), CLanguageModel.GetText("sMsg_Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            remove = false;
                    }

                    // Nodes.Count also counts the placeholder child, so a collapsed node with
                    // unloaded children still gets this second prompt. It is asked only if removal
                    // is still on and CanRemove allows it; otherwise remove keeps its earlier
                    // value.
                    if (tvProject.SelectedNode.Nodes.Count > 0)
                        if (remove && _cViewModel.CanRemove((IBaseElement)tvProject.SelectedNode.Tag))
                            remove = (MessageBox.Show(CLanguageModel.GetText("sMsg_DeleteObject").Replace("###1",((IBaseElement)tvProject.SelectedNode.Tag).Name), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);

                    if (remove)
                    {  
                        IBaseElement cDataObject = CGlobal.cServerProject.GetParentByType(((IBaseElement)tvProject.SelectedNode.Tag).ID, typeof(CDataObject));
                        // The chain from the element up to its data object is collected before
                        // NodeRemove, while the element is still in the project, so those
                        // ancestors' texts can be recomputed once it is gone.
                        if(cDataObject != null) coll_ReUpdate = CGlobal.cServerProject.GetParentNodes(((IBaseElement)tvProject.SelectedNode.Tag).ID, cDataObject.ID);

                        if (_cViewModel.NodeRemove((IBaseElement)tvProject.SelectedNode.Tag))
                        {  
                            tvProject.BeginUpdate();
                            tvProject.SelectedNode.Remove();   // Mono's Nodes.Remove only finds root nodes
                            tvProject.EndUpdate();

                            foreach (IBaseElement iEle in coll_ReUpdate)
                            {
                                if (iEle is CDataAttribute)
                                    ((CDataAttribute)iEle).SetText_Server(CGlobal.cServerProject);
                                else if (iEle is CDataObject)
                                    ((CDataObject)iEle).SetText_Server(CGlobal.cServerProject);

                                if (iEle.ReferenceNode != null)
                                    iEle.ReferenceNode.Text = iEle.Text;
                            }                        
                        }
                    }
                    
                }
            }
            else if (sender == btnServer_DSEntryDown)
            {
                // Moves the entry one place down by removing its node and inserting a fresh one,
                // then mirrors the move in the model. At index 2 of 5 children, aktIndex is 3;
                // after removal 4 remain, and inserting at 3 puts it after its former next
                // sibling. The last child is not moved.
                int aktIndex = tvProject.SelectedNode.Index + 1;
                IBaseElement cRef = tvProject.SelectedNode.Tag as IBaseElement;
                TreeNode tnParent = tvProject.SelectedNode.Parent;
                                
                if (tvProject.SelectedNode.Index < tvProject.SelectedNode.Parent.Nodes.Count - 1)
                {
                    tvProject.BeginUpdate();
                    tvProject.SelectedNode.Remove();
                    TreeNode tnAdd = CreateTreeNode(cRef);
                    tnParent.Nodes.Insert(aktIndex, tnAdd);
                    // Setting the selection raises AfterSelect, which refreshes the choose tree
                    // and property box for the moved element.
                    tvProject.SelectedNode = tnAdd;
                    tvProject.EndUpdate();
                    _cViewModel.ObjectMove_Down(cRef);
                    
                    // The fresh node has lost the old subtree, so a placeholder is added when the
                    // element has sub-elements, letting it be expanded and reloaded.
                    if (CGlobal.cServerProject.HaveSubElements(cRef.ID))
                        tnAdd.Nodes.Add(new TreeNode());
                }
            }
            else if (sender == btnServer_DSEntryUp)
            {
                // Moves the node one place up the same way. A data set entry may reach index 0,
                // but a logical node moves only from index 2 or higher, so the child at index 0 is
                // never displaced by a logical node: at index 2, aktIndex is 1.
                int aktIndex = tvProject.SelectedNode.Index - 1;
                IBaseElement cRef = tvProject.SelectedNode.Tag as IBaseElement;
                TreeNode tnParent = tvProject.SelectedNode.Parent;
                                
                if (((tvProject.SelectedNode.Index > 0) && (cRef is CDataSetEntry)) || ((tvProject.SelectedNode.Index > 1) && (cRef is CLogicalNode)))
                {
                    tvProject.BeginUpdate();
                    tvProject.SelectedNode.Remove();
                    TreeNode tnAdd = CreateTreeNode(cRef);
                    tnParent.Nodes.Insert(aktIndex, tnAdd);
                    tvProject.SelectedNode = tnAdd;
                    tvProject.EndUpdate();                    
                    _cViewModel.ObjectMove_Up(cRef);
                    
                    if (CGlobal.cServerProject.HaveSubElements(cRef.ID))
                        tnAdd.Nodes.Add(new TreeNode());
                }
            }
        }

        /// <summary>
        /// Placeholder nodes have no Tag, so selecting one changes nothing.
        /// </summary>
        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvProject.SelectedNode.Tag != null)
            {
                IBaseElement iElement = (IBaseElement)tvProject.SelectedNode.Tag;
                CreateChooseTree(iElement);
                uiPropertyBox.ShowProperties(iElement.Properties);
            }
        }

        /// <summary>
        /// Every expand discards the node's current children and builds one fresh level from the
        /// project. Previously opened grandchildren come back collapsed, and every child's
        /// ReferenceNode now points at the new nodes.
        /// </summary>
        private void tvProject_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.Nodes.Clear();
                if (e.Node.Tag != null)
                    SetTreeNode(e.Node, ((IBaseElement)e.Node.Tag).ID, CGlobal.cServerProject);
            }
        }

        /// <summary>
        /// The choose tree is rebuilt on expand only while the project selection is a DataSet or
        /// DataSetEntry, because only then does it show the lazily loaded FC-sorted copy; other
        /// choose trees are built in full up front.
        /// </summary>
        private void tvChoosing_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null && tvProject.SelectedNode != null)
                if (tvProject.SelectedNode.Tag.GetType() == typeof(CDataSet) || tvProject.SelectedNode.Tag.GetType() == typeof(CDataSetEntry))
                {
                    e.Node.Nodes.Clear();
                    SetTreeNode(e.Node, ((IBaseElement)e.Node.Tag).ID, CGlobal.cServerProjectFCSort);
                }
        }
          
        /// <summary>
        /// Keeps header labels and buttons aligned with both splitters. With splitterMiddle at
        /// X=223 the configuration label lands at 269 and the add/remove buttons at 229; with
        /// splitterRight at 549 the properties label lands at 564, the down arrow at 564-86=478 and
        /// the up arrow at 564-64=500, matching the designer positions.
        /// </summary>
        private void splitterMiddle_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (sender == splitterMiddle)
            {
                Point loc = lblHeader_Configuration.Location;
                loc.X = 46 + splitterMiddle.Location.X;
                lblHeader_Configuration.Location = loc;

                Point btnAdd = btnServer_Add.Location;
                Point btnRemove = btnServer_Remove.Location;
                btnAdd.X = 6 + splitterMiddle.Location.X;
                btnRemove.X = 6 + splitterMiddle.Location.X;
                btnServer_Add.Location = btnAdd;
                btnServer_Remove.Location = btnRemove;

                loc = lblHeader_Properties.Location;
                loc.X = 15 + splitterRight.Location.X;
                lblHeader_Properties.Location = loc;

                loc = lblHeader_Properties.Location;
                loc.X = loc.X - 86;
                loc.Y = 2;
                btnServer_DSEntryDown.Location = loc;

                loc = lblHeader_Properties.Location;
                loc.X = loc.X - 64;
                loc.Y = 2;
                btnServer_DSEntryUp.Location = loc;

            }
            else if (sender == splitterRight)
            {
                Point loc = lblHeader_Properties.Location;
                loc.X = 15 + splitterRight.Location.X;
                lblHeader_Properties.Location = loc;

                loc = lblHeader_Properties.Location;
                loc.X = loc.X - 86;
                loc.Y = 2;
                btnServer_DSEntryDown.Location = loc;

                loc = lblHeader_Properties.Location;
                loc.X = loc.X - 64;
                loc.Y = 2;
                btnServer_DSEntryUp.Location = loc;
            }
        }

        private void tvProject_KeyUp(object sender, KeyEventArgs e)
        {
            // Key value 46 is the same key as Keys.Delete. Delete acts as the Remove button; the
            // null EventArgs is fine because Button_Click does not read it.
            if (e.KeyValue == 46 || e.KeyCode == Keys.Delete)
            {
                Button_Click(btnServer_Remove, null);
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Builds a project node for a newly added element and inserts it where its type requires,
        /// then adds a placeholder if the element already has children. The element's ReferenceNode
        /// is set to the new node before insertion.
        /// </summary>
        private void AddTreeNode(TreeNode tnParent, IBaseElement iElement)
        {
            tvProject.BeginUpdate();
            TreeNode tvNode = new TreeNode();
            tvNode.Text = iElement.Text;
            tvNode.Tag = iElement;
            tvNode.ImageIndex = iElement.ImageIndex;
            tvNode.SelectedImageIndex = iElement.ImageIndex;
            CGlobal.SetToolTipText_Server(tvNode);
            if (iElement.Checked) tvNode.Checked = iElement.Checked;
            iElement.ReferenceNode = tvNode;
            int index = 0;

            //-- Add the child to their parents like it is defined in the schemes    

            if (iElement is CLogicalNode)
            {
                // A logical node goes right after the last sibling LN with the same name; with
                // none, index stays at Count and the node is appended. If the last same-name LN is
                // at index 3, the new one lands at 4.
                index = tnParent.Nodes.Count;
                foreach (TreeNode tvCheckNode in tnParent.Nodes)
                {
                    if ((tvCheckNode.Tag != null) && (tvCheckNode.Tag.GetType() == typeof(CLogicalNode)) && (((CLogicalNode)tvCheckNode.Tag).Name == iElement.Name))
                        index = tvCheckNode.Index;
                }
                tnParent.Nodes.Insert(Math.Min(index + 1, tnParent.Nodes.Count), tvNode); // clamped as WinForms does; Mono throws past Count
            }
            else if (iElement is CDataAttribute)
            {
                // index starts at 0 and ends one past the last attribute sibling whose Position is
                // not greater than the new one's, or that has the same name. With attribute
                // positions 1, 3 and 5 at indices 0 to 2 and a new Position of 4, index becomes 2,
                // between 3 and 5. Siblings of other types are ignored.
                foreach (TreeNode tvCheckNode in tnParent.Nodes)
                {
                    if (tvCheckNode.Tag != null && tvCheckNode.Tag.GetType() == typeof(CDataAttribute))
                    {
                        if (((CDataAttribute)tvCheckNode.Tag).Position <= ((CDataAttribute)iElement).Position)
                            index = tvCheckNode.Index + 1;
                        else if (((CDataAttribute)tvCheckNode.Tag).Name == iElement.Name)
                            index = tvCheckNode.Index + 1;
                    }
                }
                tnParent.Nodes.Insert(index, tvNode);

               
            }
            else if (iElement is CDataObject)
            {
                // Same ordering for data objects but starting from Count: with positions 2, 4 and
                // 6 at indices 0 to 2 and a new Position of 5, index becomes 1 and the node is
                // inserted at 2. If no data object sibling qualifies, the node is appended.
                index = tnParent.Nodes.Count;
                foreach (TreeNode tvCheckNode in tnParent.Nodes)
                {
                    if (tvCheckNode.Tag != null && tvCheckNode.Tag.GetType() == typeof(CDataObject))
                    {
                        if (((CDataObject)tvCheckNode.Tag).Position <= ((CDataObject)iElement).Position)
                            index = tvCheckNode.Index;
                        else if (((CDataObject)tvCheckNode.Tag).Name == iElement.Name)
                            index = tvCheckNode.Index;
                    }
                }
                tnParent.Nodes.Insert(Math.Min(index + 1, tnParent.Nodes.Count), tvNode); // clamped as WinForms does; Mono throws past Count
            }
            else if (tnParent.Tag is CDataSetEntry)
            {
                // Under a data set entry the new node becomes the entry's sibling, appended to the
                // entry's parent.
                tnParent.Parent.Nodes.Add(tvNode);
            }
            else
            {
                tnParent.Nodes.Add(tvNode);
            }

            if (CGlobal.cServerProject.HaveSubElements(iElement.ID))
                tvNode.Nodes.Add(new TreeNode());

            tvProject.EndUpdate();
        }

        /// <summary>
        /// Adds one level: each element whose IDParent equals guidParent, in project order, under
        /// tnParent, with a placeholder for those that have children. It does not clear tnParent
        /// first; callers clear it when rebuilding.
        /// </summary>
        private void SetTreeNode(TreeNode tnParent, Guid guidParent, C61850Project cProject)
        {
            List<IBaseElement> iNodes = cProject.Where(x => x.IDParent == guidParent).ToList();

            foreach (IBaseElement iNode in iNodes)
            {
                TreeNode tvNode = new TreeNode();
                tvNode.Text = iNode.Text;
                tvNode.Tag = iNode;
                tvNode.ImageIndex = iNode.ImageIndex;
                tvNode.SelectedImageIndex = iNode.ImageIndex;
                if (iNode.Checked) tvNode.Checked = iNode.Checked;
                iNode.ReferenceNode = tvNode;

                tnParent.Nodes.Add(tvNode);

                CGlobal.SetToolTipText_Server(tvNode);

                if (cProject.HaveSubElements(iNode.ID))
                    tvNode.Nodes.Add(new TreeNode());
            }
        }

        /// <summary>
        /// Makes a bare node with no tooltip, check state or placeholder, and repoints the
        /// element's ReferenceNode at it, including for choose-tree templates and FC-sorted copies.
        /// </summary>
        private TreeNode CreateTreeNode(IBaseElement iElem)
        {
            TreeNode tvNode = new TreeNode();
            tvNode.Text = iElem.Text;
            tvNode.Tag = iElem;
            tvNode.ImageIndex = iElem.ImageIndex;
            tvNode.SelectedImageIndex = iElem.ImageIndex;
            iElem.ReferenceNode = tvNode;

            return tvNode;
        }
        #endregion

        #region Events

        /// <summary>
        /// Reloads one level under the element's node when the view model reports a structural
        /// change; elements without a tree node are ignored.
        /// </summary>
        private void Event_cViewModel_UpdateTree(IBaseElement iElement)
        {
            if (iElement.ReferenceNode != null)
            {
                iElement.ReferenceNode.Nodes.Clear();
                SetTreeNode(iElement.ReferenceNode, iElement.ID, CGlobal.cServerProject);
            }
        }

        /// <summary>
        /// Retitles the element's node and shows that element's properties in the property box,
        /// whether or not it is the selected node.
        /// </summary>
        private void Event_cViewModel_UpdateNode(IBaseElement iElement)
        {
            if (iElement.ReferenceNode != null)
            {
                iElement.ReferenceNode.Text = iElement.Text;
                uiPropertyBox.ShowProperties(iElement.Properties);
            }
        }
        #endregion
    }
}
