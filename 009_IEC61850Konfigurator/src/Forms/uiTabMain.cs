/*
 * Builds the main editing tab, where a tree of server, logical devices, logical nodes, data
 * objects and data attributes is put together in tvAuswahlTreeView (right) from choices listed in
 * tvKonfigTreeView (left). Selecting a node on the right shows its properties in the property box
 * and refills the left tree with the entries that node can take, drawn from CXML61850Description.
 * A left entry is copied under the selected right node by double-click, the ">>" button or drag
 * and drop; each of these ends in User_CopyNode, which checks duplicates and limits, builds the
 * node in CreateNewNode and then renumbers instances. The "<<" button, Delete and Backspace remove
 * the selected right node. Every handler shares the selection fields gtnCurrentAuswahlNodeR,
 * gtnCurrentKonfigNodeL and gnCurrentKonfigTreeLevel, property edits carry renamed devices and
 * logical nodes into CGlobal.glDataSet, and InitMainTab has to run first because it hooks the
 * property box and creates the server root.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using IEC61850Konfigurator;


namespace IEC61850Konfigurator.Forms
    {
    public partial class uiTabMain : UserControl
        {

        /// <summary>
        /// Raised with the node just selected in either tree view. From the right tree it is raised
        /// only when the type dispatch finishes without an exception; from the left tree it is
        /// always raised.
        /// </summary>
        public delegate void TreeNodeSelectedEventHandler(TreeNode tnSelectedNode);//Delegate Declaration
        public event TreeNodeSelectedEventHandler TreeNodeSelected = null;

        /// <summary>
        /// Raised with the old and new name when a logical device is renamed, and also by
        /// LogicalNode_NameChanged when a logical node's prefix or index changes, so a handler gets
        /// both kinds of rename.
        /// </summary>
        public delegate void DeviceNameChangedEventHandler(string sOldName, string sNewName);//Delegate Declaration
        public event DeviceNameChangedEventHandler DeviceNameChanged = null;

        /// <summary>
        /// Scratch instances. CreateNewNode assigns a fresh object to them before each use, and
        /// InitMainTab replaces gclsServer, so the initial objects are never shown in a tree.
        /// </summary>
        CServer gclsServer = new CServer();
        ClogicalDevice gclslogicalDevice = new ClogicalDevice();
        ClogicalNode gclslogicalNode = new ClogicalNode();
        CdataObject gclsdataObject = new CdataObject();
        CdataAttribute gclsdataAttribute = new CdataAttribute();

        public uiTabMain()
            {
            InitializeComponent();
            }

        #region ###################### uiTabMain #############################
        /// <summary>
        /// Level of the node last selected in tvAuswahlTreeView, stored together with
        /// gtnCurrentAuswahlNodeR. User_CopyNode only copies when the current target node is still
        /// at this level, which keeps a copy tied to the node whose selection last filled the left
        /// tree.
        /// </summary>
        private int gnCurrentKonfigTreeLevel;


        /// <summary>
        /// Current selected TreeNode in tvAuswahlTreeView TreeView 
        /// </summary>
        private TreeNode gtnCurrentAuswahlNodeR;

        /// <summary>
        /// Current selected Node in tvKonfigTreeView TreeView 
        /// </summary>
        private TreeNode gtnCurrentKonfigNodeL;


        /// <summary>
        /// TreeView1 (tvAuswahlTreeView) selected Datatreenode.
        /// Show its Properties in pbFormMain_Properties control.
        /// </summary>
        private void AuswahlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
 

            // Both selection fields are stored before the type dispatch, so drop and copy handlers
            // see the new selection even when a later branch throws.
            gnCurrentKonfigTreeLevel = e.Node.Level;
            gtnCurrentAuswahlNodeR = e.Node;

            // The dispatch compares the short runtime type name, so only the exact classes named
            // below are handled. A derived class would match no branch, and the left tree would
            // keep its old content.
            Type type = e.Node.GetType();
            try
                {
                if (type.Name == "CServer")
                    {
                    CServer cServer = (CServer)gtnCurrentAuswahlNodeR;
                    pbFormMain_Properties.ShowProperties(cServer.lProperties, gtnCurrentAuswahlNodeR);

            // With the server selected, the left tree offers one placeholder logical device whose
            // Text "LogicalDevice" becomes the name of the device created on copy.
            tvKonfigTreeView.Nodes.Clear();
            ClogicalDevice cLogicalD = new ClogicalDevice();
            cLogicalD.Text = "LogicalDevice";
            tvKonfigTreeView.Nodes.Add(cLogicalD);

            }
                else if (type.Name == "ClogicalDevice")
                    {
                    ClogicalDevice logicalDev = (ClogicalDevice)gtnCurrentAuswahlNodeR;

                    pbFormMain_Properties.ShowProperties(logicalDev.lProperties, gtnCurrentAuswahlNodeR);

                    // With a logical device selected, the left tree lists the catalogue logical
                    // nodes grouped by their group name.
                    CreateChoose_LogicalNode(ref tvKonfigTreeView);
                    }
                else if (type.Name == "ClogicalNode")
                    {
                    ClogicalNode logicalNode = (ClogicalNode)gtnCurrentAuswahlNodeR;

                    pbFormMain_Properties.ShowProperties(logicalNode.lProperties, gtnCurrentAuswahlNodeR);

                    // With a logical node selected, the left tree lists the data objects that the
                    // catalogue defines for that node's sName.
                    CreateChoose_DataObjects(ref tvKonfigTreeView, logicalNode.sName);

                    }
                else if (type.Name == "CdataObject")
                    {
                    CdataObject dataObject = (CdataObject)gtnCurrentAuswahlNodeR;

                    pbFormMain_Properties.ShowProperties(dataObject.lProperties, gtnCurrentAuswahlNodeR);

                    // With a data object selected, its sCDC selects the common data class, and the
                    // left tree shows that class's attributes grouped under FC nodes. An unknown
                    // class leaves the left tree empty.
                    CXML61850Description.CdesCommonDataClass cXMLCDC = CXML61850Description.GetCDC(dataObject.sCDC);
                    CreateMainNode(ref tvKonfigTreeView, cXMLCDC);

                    }
                else if (type.Name == "CdataAttribute")
                    {
                    CdataAttribute dataAttribute = (CdataAttribute)gtnCurrentAuswahlNodeR;

                    pbFormMain_Properties.ShowProperties(dataAttribute.lProperties, gtnCurrentAuswahlNodeR);

                    // An attribute without a functional constraint stands for a nested type, and
                    // its sType names the class whose attributes are offered. An attribute that
                    // has an FC is a leaf, so nothing is offered.
                    if (dataAttribute.sFC == "")
                        {
                        CXML61850Description.CdesCommonDataClass cXMLCDC = CXML61850Description.GetCDC(dataAttribute.sType);
                        CreateMainNode(ref tvKonfigTreeView, cXMLCDC);
                        }
                    else
                        {
                        tvKonfigTreeView.Nodes.Clear();
                        }
                    }
                // Exceptions from the branches above are swallowed. When one occurs, this event is
                // not raised for the selection.
                if (TreeNodeSelected != null)
                    TreeNodeSelected(e.Node);//Fire the Event
                }
            catch (Exception)
                {
                } // catch
            }

        /// <summary>
        /// Each call adds one more PropertyChanged subscription, after which a single property edit
        /// runs the handler that many times. The server root is recreated and replaces the whole
        /// right tree.
        /// </summary>
        public void InitMainTab()
            {
            pbFormMain_Properties.PropertyChanged += new PropertyBox.PropertyChangedEventHandler(pbFormMain_Properties_PropertyChanged);

            gclsServer = new CServer();

            // Server name comes from the default value of the sServerName property. When that
            // property is absent, both Text and sName fall back to "Server".
            CiecClassProperty serverName = gclsServer.lProperties.Find(x => x.gtyXMLSave.sName == "sServerName");

            if (serverName != null)
                {
                gclsServer.Text = serverName.gtyValue.sDefault;
                gclsServer.sName = serverName.gtyValue.sDefault;
                }
            else
                {
                gclsServer.Text = "Server";
                gclsServer.sName = "Server";
                }

            tvAuswahlTreeView.Nodes.Clear();
            tvAuswahlTreeView.Nodes.Add(gclsServer);
            // Selecting the root raises AfterSelect, which shows the server properties and puts
            // the logical device placeholder into the left tree.
            tvAuswahlTreeView.SelectedNode = tvAuswahlTreeView.Nodes[0];
            }

        public void SelectConfigNode()
            {
            // Expects the first root node of the right tree to be a CServer; the cast throws
            // otherwise. The properties are shown with the current right selection passed as the
            // owning node.
            CServer server = (CServer)tvAuswahlTreeView.Nodes[0];
            if (server.lProperties != null)
                {
                pbFormMain_Properties.ShowProperties(server.lProperties, gtnCurrentAuswahlNodeR);
                }

            tvAuswahlTreeView.SelectedNode = tvAuswahlTreeView.Nodes[0];
            }

        /// <summary>
        /// Starts the dragging of a selected Node
        /// and allows dragover on every control and some formats
        /// </summary>
        private void AuswahlTreeView_ItemDrag(object sender, ItemDragEventArgs e)
            {
            //Move the dragged node when the left mouse button is used.
            if (e.Button == MouseButtons.Left)
                {
                // The dragged item is placed in the data object under a format named after its
                // runtime type, which is why the DragEnter and drop handlers test each node class
                // separately.
                this.DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }

        /// <summary>
        /// allows dragover on some control formats
        /// </summary>
        private void AuswahlTreeView_DragEnter(object sender, DragEventArgs e)
            {
            // Drags over the left tree are accepted for plain nodes, attributes and data objects.
            // The non-short-circuit | evaluates every test, with the same result as ||.
            if ((e.Data.GetDataPresent(typeof(TreeNode)))
              | (e.Data.GetDataPresent(typeof(CdataAttribute)))
              | (e.Data.GetDataPresent(typeof(CdataObject))))
                {
                e.Effect = DragDropEffects.Move;
                }
            else
                {
                e.Effect = DragDropEffects.None;
                }
            }


        /// <summary>
        /// allows dragover on some control formats
        /// </summary>
        private void KonfigTreeView_DragEnter(object sender, DragEventArgs e)
            {
            // Drags over the right tree also accept logical devices and logical nodes, because
            // left entries at the server and device levels are of those types.
            if ((e.Data.GetDataPresent(typeof(TreeNode)))
              | (e.Data.GetDataPresent(typeof(CdataAttribute)))
              | (e.Data.GetDataPresent(typeof(CdataObject)))
              | (e.Data.GetDataPresent(typeof(ClogicalDevice)))
              | (e.Data.GetDataPresent(typeof(ClogicalNode))))
                {
                e.Effect = DragDropEffects.Move;
                }
            else
                {
                e.Effect = DragDropEffects.None;
                }
            }


        /// <summary>
        /// KonfigTreeView_DragDrop allowes copying of every known Node to the KonfigTreeView.
        /// </summary>
        private void KonfigTreeView_DragDrop(object sender, DragEventArgs e)
            {
            // Placeholder that stays an empty node when none of the listed formats is present, so
            // User_CopyNode still receives a node.
            TreeNode thisNode = new TreeNode();

            // https://technet.microsoft.com/de-de/library/ms194898(v=vs.100).aspx
            // Retrieving the Dragged Data https://msdn.microsoft.com/en-us/library/6cfd6a98(v=vs.90).aspx
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode")) // https://msdn.microsoft.com/de-de/library/system.windows.forms.datadataobject(v=vs.90).aspx
                {
                // The string formats equal the classes' full type names, so each test matches the
                // typeof check used in the DragEnter handlers.
                thisNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                }
            else if (e.Data.GetDataPresent("IEC61850Konfigurator.CdataAttribute")) // System.Type.FullName propery
                {
                thisNode = e.Data.GetData(typeof(CdataAttribute)) as TreeNode;
                }
            else if (e.Data.GetDataPresent("IEC61850Konfigurator.CdataObject")) // System.Type.Name propery
                {
                thisNode = e.Data.GetData(typeof(CdataObject)) as TreeNode;
                }
            else if (e.Data.GetDataPresent("IEC61850Konfigurator.ClogicalDevice")) // System.Type.Name propery
                {
                thisNode = e.Data.GetData(typeof(ClogicalDevice)) as TreeNode;
                }
            else if (e.Data.GetDataPresent("IEC61850Konfigurator.ClogicalNode")) // System.Type.Name propery
                {
                thisNode = e.Data.GetData(typeof(ClogicalNode)) as TreeNode;
                }

            // https://support.microsoft.com/en-us/kb/314945
            Point pt = tvAuswahlTreeView.PointToClient(new Point(e.X, e.Y));
            // Screen coordinates of the drop are converted to client coordinates of the right tree
            // to find the node under the cursor.
            TreeNode DropNode = tvAuswahlTreeView.GetNodeAt(pt);

            // A drop only counts on a node whose Text equals the current right selection. Dropping
            // on empty space or on a differently named node does nothing, and a same-named node at
            // another level is then rejected by the level check in User_CopyNode.
            if ((DropNode == null) || (gtnCurrentAuswahlNodeR.Text != DropNode.Text))
                {
                return;
                }
            gtnCurrentAuswahlNodeR = DropNode;

            // The copy target is gtnCurrentAuswahlNodeR, which was just set to the drop node.
            User_CopyNode(thisNode);
            }

        /// <summary>
        /// Copying of every known Node to the KonfigTreeView.
        /// </summary>
        private void User_CopyNode(TreeNode sourceNode)
            {
            // The project is marked as changed before any check, so a copy that is refused below
            // still sets the flag.
            CGlobal.ProjectChanged = true;

            if ((gtnCurrentAuswahlNodeR != null) && (gnCurrentKonfigTreeLevel == gtnCurrentAuswahlNodeR.Level))
                {
                string sCurrentNodeTypName = gtnCurrentAuswahlNodeR.GetType().Name;
                // A data object or attribute target accepts only attributes that pass
                // CheckNewDataObject: no name clash with existing children and no nesting under a
                // named attribute.
                if ((sCurrentNodeTypName == "CdataObject") | (sCurrentNodeTypName == "CdataAttribute"))
                    {
                    if (CheckNewDataObject(sourceNode) == false)
                        return;
                    }
                else if (sCurrentNodeTypName == "ClogicalDevice")
                    {
                    // A logical device target refuses a source whose Text equals the Text of one
                    // of its existing children.
                    foreach (TreeNode node in gtnCurrentAuswahlNodeR.Nodes)
                        {
                        if (node.Text == sourceNode.Text)
                            {
                            return;
                            }
                        }
                    }
                else if (sCurrentNodeTypName == "CServer")
                    {
                    // A server holds at most one logical device. Once it has any child, further
                    // copies are ignored.
                    if (gtnCurrentAuswahlNodeR.Nodes.Count >= 1)
                        {
                        return;
                        }
                    }
                else if (sCurrentNodeTypName == "ClogicalNode")
                    {
                    // The loop body runs once per existing child, so an empty logical node accepts
                    // any data object. Example: children "Mod" and "Beh", edition "E2" and a
                    // selected left data object with sName "Beh" returns here. In "E1", any
                    // non-instantiatable data object is refused once the node has a child.
                    foreach (TreeNode node in gtnCurrentAuswahlNodeR.Nodes)
                        {
                        // The cast uses the left-tree selection, not sourceNode, and it throws
                        // when that selection is not a data object.
                        CdataObject cDataObj = (CdataObject)gtnCurrentKonfigNodeL;

                        if ((CGlobal.gsCurrentEdition == "E1") && (cDataObj.xIsInstantiatable == false)) return;

                        if ((CGlobal.gsCurrentEdition == "E2") && (cDataObj.sName == node.Text)) return;
                        }
                    }

                // At device level the left tree's level 0 holds only group nodes, so a group is
                // never inserted and only its level 1 children become logical nodes.
                if ((sourceNode.Level == 0) & (gtnCurrentAuswahlNodeR.Level == 1))
                    { // keine LN in LN einhängen
                    return;
                    }

                // Builds the new node and attaches it under the target. Returns null when nothing
                // was added, which skips the index step below.
                object newKonfigNode = CreateNewNode(gtnCurrentAuswahlNodeR, sourceNode);

                if ((newKonfigNode != null) && (newKonfigNode.GetType() == typeof(ClogicalNode)))
                    {
                    // A new logical node gets the lowest instance number not yet used by logical
                    // nodes of the same name.
                    AddLogicalNode_CreateIndex((ClogicalNode)newKonfigNode);
                    }

                if ((sCurrentNodeTypName == "ClogicalDevice")
                  | (sCurrentNodeTypName == "CServer"))
                    {
                    CheckLNInstanzen();
                    }
                else if (sCurrentNodeTypName == "ClogicalNode")
                    {
                    // Renumbering runs before sorting. The stable sort keeps same-named data
                    // objects in their numbered order.
                    CheckDOInstanzen();
                    SortDOinLogicalNode();
                    }
                tvAuswahlTreeView.Invalidate();
                // Expands the target so the new child is visible.
                gtnCurrentAuswahlNodeR.Expand();
                }
            }

        /// <summary>
        /// Creating the ne wKonfigNode
        /// </summary>
        private object CreateNewNode(TreeNode ZielNode, TreeNode DropNode)
            {
            object newKonfigNode = null;
            // The branch depends on the type of gtnCurrentAuswahlNodeR. User_CopyNode passes that
            // same node as ZielNode.
            string sCurrentNodeTypName = gtnCurrentAuswahlNodeR.GetType().Name;
            if (sCurrentNodeTypName == "CServer")
                {
                gclslogicalDevice = new ClogicalDevice();
                // The device takes the dropped entry's Text, which for the placeholder is
                // "LogicalDevice".
                gclslogicalDevice.Text = DropNode.Text;
                gclslogicalDevice.sName = DropNode.Text;

                // Create Properties for clsLogicalDevice
                if (gclslogicalDevice.lProperties != null)
                    {
                    // The name is written into the property at index 0, so the device's property
                    // list must hold the name property first.
                    CiecClassProperty devName = gclslogicalDevice.lProperties[0];
                    devName.gtyValue.sValue = DropNode.Text;
                    }
                // Add to config tree
                ZielNode.Nodes.Add(gclslogicalDevice);

                // Every new device gets LLN0 and then LPHD as its first two children.
                // TreeView_SortLN relies on this order and skips those two positions.
                gclslogicalNode = new ClogicalNode();
                gclslogicalNode.SetNewLogicalNode("LLN0", true);
                gclslogicalDevice.Nodes.Add(gclslogicalNode);

                gclslogicalNode = new ClogicalNode();
                gclslogicalNode.SetNewLogicalNode("LPHD", true);
                CiecClassProperty LNIndex = gclslogicalNode.lProperties.Find(x => x.gtyXMLSave.sName == "sLNIndex");
                if (LNIndex != null) LNIndex.gtyValue.sValue = "1";

                // The LPHD node is numbered here directly, so its Text becomes sName + nInstanz,
                // for example "LPHD" + 1 = "LPHD1".
                gclslogicalNode.nInstanz = 1;
                gclslogicalNode.Text = gclslogicalNode.sName + gclslogicalNode.nInstanz;
                gclslogicalDevice.Nodes.Add(gclslogicalNode);

                newKonfigNode = gclslogicalDevice;
                }
            else if (sCurrentNodeTypName == "ClogicalDevice")
                {
                // Only leaf entries create a node. A group entry has children and leaves
                // newKonfigNode null. The cast holds because every entry under a device-level left
                // tree is a ClogicalNode.
                if (DropNode.Nodes.Count == 0)
                    {
                    ClogicalNode DropLogicalNode = (ClogicalNode)DropNode;

                    gclslogicalNode = new ClogicalNode();
                    // The text is set from sName alone. The catalogue text with the full name in
                    // braces is not copied, and AddLogicalNode_CreateIndex later appends prefix
                    // and instance number.
                    gclslogicalNode.Text = DropLogicalNode.sName;
                    gclslogicalNode.sName = DropLogicalNode.sName;
                    ZielNode.Nodes.Add(gclslogicalNode);

                    gclslogicalNode.SetNewLogicalNode();
                    newKonfigNode = gclslogicalNode;
                    }
                }
            else if (sCurrentNodeTypName == "ClogicalNode")
                {
                // At logical node level a dropped level 1 entry is refused, matching the group
                // check in User_CopyNode.
                if (DropNode.Level == 1)
                    { // keine LN in LN einhängen
                    return null;
                    }

                gclsdataObject = new CdataObject();
                // The data object is built from the left-tree selection gtnCurrentKonfigNodeL, not
                // from DropNode, so a drag copies whatever is selected on the left.
                gclsdataObject.SetNewDataObject(gtnCurrentKonfigNodeL);

                ZielNode.Nodes.Add(gclsdataObject);
                newKonfigNode = gclsdataObject;
                }
            else if ((sCurrentNodeTypName == "CdataObject")
              | (sCurrentNodeTypName == "CdataAttribute")
              )
                { // at least DataObject CDC attributes
                try
                    {
                    // Level 1 means an attribute inside an FC group, so its FC group is used.
                    // Level 0 is either an FC group or an attribute that has no FC.
                    TreeNode tnObject = new TreeNode();
                    if (DropNode.Level == 1)
                        {
                        tnObject = DropNode.Parent;
                        }
                    else if (DropNode.Level == 0)
                        {
                        tnObject = DropNode;
                        }

                    if (tnObject != null)
                        {
                        CdataAttribute cDatAttri = (CdataAttribute)tnObject;

                        // The sName test separates attributes set up by SetNewAttribute from the
                        // FC group nodes, which get no sName here. A lone attribute without FC is
                        // copied as one node.
                        if (((cDatAttri.sFC == "")) && (DropNode.Level == 0) && (cDatAttri.sName != null)) // Datatype CDC attribute
                            {
                            gclsdataAttribute = new CdataAttribute();
                            gclsdataAttribute.SetNewAttribute(cDatAttri.sName, cDatAttri.sFC, cDatAttri.sType,
                              cDatAttri.sAltType, cDatAttri.sOption, cDatAttri.nValueAccess,
                              cDatAttri.sTrgOpt, cDatAttri.sAccess, cDatAttri.xAltTypeEnable, cDatAttri.sIntValue);
                            ZielNode.Nodes.Add(gclsdataAttribute);
                            newKonfigNode = gclsdataAttribute;
                            }
                        else
                            {
                            // Otherwise every attribute of the FC group is copied, each labelled
                            // "(FC)Name" before SetNewAttribute runs. For example, FC "ST" and
                            // Text "stVal" give "(ST)stVal".
                            foreach (TreeNode node in tnObject.Nodes)
                                {
                                CdataAttribute cDataAttribut = (CdataAttribute)node;

                                gclsdataAttribute = new CdataAttribute();
                                gclsdataAttribute.Text = "(" + cDataAttribut.sFC + ")" + cDataAttribut.Text;
                                gclsdataAttribute.SetNewAttribute(cDataAttribut.sName, cDataAttribut.sFC, cDataAttribut.sType,
                                  cDataAttribut.sAltType, cDataAttribut.sOption, cDataAttribut.nValueAccess,
                                  cDataAttribut.sTrgOpt, cDataAttribut.sAccess, cDataAttribut.xAltTypeEnable, cDataAttribut.sIntValue);
                                ZielNode.Nodes.Add(gclsdataAttribute);

                                // The returned node is the last attribute copied. It stays null
                                // when the group has no children or an exception is swallowed
                                // below.
                                newKonfigNode = gclsdataAttribute;
                                }
                            }
                        }

                    }
                catch
                    {
                    }
                }

            return newKonfigNode;
            } // CreateNewNode

        private void AddLogicalNode_CreateIndex(ClogicalNode cNewNode)
            {
            // Collects same-named logical nodes of a device and takes the smallest free instance
            // number from 1 upward. The method returns at the first free number, so the first
            // device visited decides. Example: XCBR1 and XCBR3 present, so a new XCBR becomes
            // XCBR2.
            foreach (CServer cServer in tvAuswahlTreeView.Nodes)
                {
                foreach (ClogicalDevice cLogicalDevice in cServer.Nodes)
                    {
                    List<ClogicalNode> sFindedLogicalNodes = new List<ClogicalNode>();

                    foreach (ClogicalNode cNode in cLogicalDevice.Nodes)
                        {
                        if (cNode.sName == cNewNode.sName)
                            sFindedLogicalNodes.Add(cNode);
                        }

                    for (int i = 1; i < 65000; i++)
                        {
                        ClogicalNode cIndexNode = sFindedLogicalNodes.Find(x => x.nInstanz == i);
                        if (cIndexNode == null)
                            {
                            cNewNode.nInstanz = i;
                            // Text is prefix + name + instance, for example "" + "XCBR" + 2 =
                            // "XCBR2", and the sLNIndex property is kept in step.
                            cNewNode.Text = cNewNode.sPraefix + cNewNode.sName + cNewNode.nInstanz;

                            CiecClassProperty LNIndex = cNewNode.lProperties.Find(x => x.gtyXMLSave.sName == "sLNIndex");
                            if (LNIndex != null)
                                LNIndex.gtyValue.sValue = cNewNode.nInstanz.ToString();
                            return;
                            }
                        }
                    }
                }
            }



        public void CheckLNInstanzen()
            {
            }

        /// <summary>
        /// Check if DataObject is instantiatable and increase the InstanceIndex. 
        /// </summary>
        private void CheckDOInstanzen()
            {
            // Picks the list to number: the siblings when the current node holds attributes (it is
            // a data object), or the children when it holds data objects (it is a logical node).
            // Any other content, or no children, returns at once.
            TreeNodeCollection clsTreeN = null;

            if (gtnCurrentAuswahlNodeR.Nodes.Count == 0) return;

            if (gtnCurrentAuswahlNodeR.Nodes[0].GetType() == typeof(CdataAttribute))
                {
                clsTreeN = gtnCurrentAuswahlNodeR.Parent.Nodes;
                }
            else if (gtnCurrentAuswahlNodeR.Nodes[0].GetType() == typeof(CdataObject))
                {
                clsTreeN = gtnCurrentAuswahlNodeR.Nodes;
                }
            else
                {
                return;
                }

            try
                {
                List<CInstanzClass> cInstanzList = new List<CInstanzClass>();

                //Max. Instanz ermitteln
                foreach (CdataObject clsDataObject in clsTreeN)
                    {
                    if (clsDataObject.xIsInstantiatable)
                        {
                        CInstanzClass cInstanz = cInstanzList.Find(x => x.Name == clsDataObject.sName);

                        if (cInstanz == null)
                            {
                            cInstanz = new CInstanzClass();
                            cInstanz.Name = clsDataObject.sName;
                            cInstanz.MaxInstanz += 1;
                            cInstanz.Index = 1;
                            cInstanzList.Add(cInstanz);
                            }
                        else
                            {
                            cInstanz.MaxInstanz += 1;
                            }
                        }
                    }

                // Die Instanz vom ersten Node starten lassen und bis zum letzten Node weiter zählen
                if (CGlobal.gsCurrentEdition == "E2")
                    {
                    foreach (CdataObject clsDataObject in clsTreeN)
                        {
                        CInstanzClass cInstanz = cInstanzList.Find(x => x.Name == clsDataObject.sName);
                        if (cInstanz != null)
                            {
                            clsDataObject.sFullName = clsDataObject.sName + cInstanz.Index.ToString();
                            clsDataObject.nInstanz = cInstanz.Index++;
                            clsDataObject.Text = clsDataObject.sFullName;
                            }
                        }
                    }
                else
                    {
                    //Instanzindex bestimmen
                    foreach (CdataObject clsDataObject in clsTreeN)
                        {
                        CInstanzClass cInstanz = cInstanzList.Find(x => x.Name == clsDataObject.sName);

                        if (cInstanz != null)
                            {
                            if (cInstanz.MaxInstanz > 1)
                                {
                                clsDataObject.sFullName = clsDataObject.sName + cInstanz.Index.ToString();
                                clsDataObject.nInstanz = cInstanz.Index++;
                                }
                            else
                                {
                                // Index nicht anhängen, wenn es nur eine einzige Instanz in einem Node gibt.
                                clsDataObject.sFullName = clsDataObject.sName;
                                clsDataObject.nInstanz = 0;
                                }
                            clsDataObject.Text = clsDataObject.sFullName;
                            }
                        } // foreach
                    }
                // Change also the Logical Node Nametext
                TreeNodeLNZusatztext();
                }
            catch (Exception)
                {
                } // catch
            }


        /// <summary>
        /// die Reihenfolge in der TreeView muss die Reihenfolge der verwendeten Instanzen haben.
        /// /// //Sortieren von per drag drop eingefügten DO, z.B. für die Erstellung von GOOSE/Datasets
        /// </summary>
        private void SortDOinLogicalNode()
            {
            // The children are copied out, cleared and added back in nSortIx order. OrderBy is
            // stable, so equal sort indexes keep their current, already numbered order.
            tvAuswahlTreeView.BeginUpdate();

            CdataObject[] arrDOs = new CdataObject[gtnCurrentAuswahlNodeR.Nodes.Count];
            // CopyTo into a CdataObject array runs before Clear and outside the try, so a child of
            // another type throws here while the children are still in place.
            gtnCurrentAuswahlNodeR.Nodes.CopyTo(arrDOs, 0);
            gtnCurrentAuswahlNodeR.Nodes.Clear();

            try
                {
                var sortedDOs = arrDOs.OrderBy(CdataObject => CdataObject.nSortIx);
                foreach (CdataObject cDO in sortedDOs)
                    {
                    gtnCurrentAuswahlNodeR.Nodes.Add(cDO);
                    }
                }
            catch
                {
                }
            tvAuswahlTreeView.EndUpdate();
            }

        /// <summary>
        /// Buts not least: the addition of new AddNode
        /// </summary>
        private void tvKonfigTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
            {
            TreeNode newNode = new TreeNode();
            // Double-click acts on the stored left selection, not on the clicked point. With
            // nothing selected, GetType throws.
            Type type = gtnCurrentKonfigNodeL.GetType();

            // Every branch assigns the same node reference and the casts only confirm its type. An
            // unlisted type leaves the empty placeholder node.
            if (type.FullName == "System.Windows.Forms.TreeNode")
                {
                newNode = gtnCurrentKonfigNodeL;
                }
            else if (type.FullName == "IEC61850Konfigurator.CdataAttribute")
                {
                newNode = (CdataAttribute)gtnCurrentKonfigNodeL;
                }
            else if (type.FullName == "IEC61850Konfigurator.CdataObject")
                {
                newNode = (CdataObject)gtnCurrentKonfigNodeL;
                }
            else if (type.FullName == "IEC61850Konfigurator.ClogicalDevice")
                {
                newNode = (ClogicalDevice)gtnCurrentKonfigNodeL;
                }
            else if (type.FullName == "IEC61850Konfigurator.ClogicalNode")
                {
                newNode = (ClogicalNode)gtnCurrentKonfigNodeL;
                }

            User_CopyNode(newNode);
            }

        /// <summary>
        /// tvKonfigTreeView TreeView: check the TreeNode enumaration type for the colored marker symbol 
        /// </summary>
        private void tvKonfigTreeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
            Type type = e.Node.GetType();
            // Stores the left selection used by double-click, the ">>" button and data object
            // creation.
            gtnCurrentKonfigNodeL = e.Node;

            try
                {
                if (type.Name == "CServer")
                    {
                    CServer server = (CServer)e.Node;
                    // The node's ImageIndex becomes the tree view's SelectedImageIndex, so the
                    // selected entry keeps the icon of its kind.
                    tvKonfigTreeView.SelectedImageIndex = server.ImageIndex;
                    }
                else if (type.Name == "ClogicalDevice")// instanceof
                    {
                    ClogicalDevice logicalDev = (ClogicalDevice)e.Node;
                    tvKonfigTreeView.SelectedImageIndex = logicalDev.ImageIndex;
                    }
                else if (type.Name == "ClogicalNode")// instanceof
                    {
                    ClogicalNode logicalNode = (ClogicalNode)e.Node;
                    tvKonfigTreeView.SelectedImageIndex = logicalNode.ImageIndex;
                    }
                else if (type.Name == "CdataObject")
                    {
                    CdataObject dataObject = (CdataObject)e.Node;
                    tvKonfigTreeView.SelectedImageIndex = dataObject.ImageIndex;
                    }
                else if (type.Name == "CdataAttribute")
                    {
                    CdataAttribute dataAttribute = (CdataAttribute)e.Node;
                    tvKonfigTreeView.SelectedImageIndex = dataAttribute.ImageIndex;
                    }
                }
            catch
                {
                }
            // Raised outside the try, so it fires even when the image update throws.
            if (TreeNodeSelected != null)
                TreeNodeSelected(e.Node);//Fire the Event
            }// tvKonfigTreeView_AfterSelect


        private void AuswahlTreeView_KeyDown(object sender, KeyEventArgs e)
            {
            // Key values 46 and 8 are Delete and Backspace. Both run the same removal as the "<<"
            // button.
            if (e.KeyValue == 46 /*Del*/ | e.KeyValue == 8 /*BS*/) btnKonfig_ToLeft_Click(null, null);
            }

        /// <summary>
        /// by mouse click
        /// </summary>
        private void btnKonfig_ToRight_Click(object sender, EventArgs e)
            {
            try
                {
                // Uses the double-click path. Its exceptions, such as the one for an empty left
                // selection, are swallowed here.
                tvKonfigTreeView_MouseDoubleClick(null, null);
                }
            catch
                {
                }
            }

        /// <summary>
        /// by mouse click
        /// </summary>
        private void btnKonfig_ToLeft_Click(object sender, EventArgs e)
            {
            try
                {
                // Removal rules: the server is never removed, a logical device always can be, LLN0
                // and LPHD cannot, and data objects or attributes whose sOption is "M" cannot.
                tvAuswahlTreeView.BeginUpdate();

                CGlobal.ProjectChanged = true;

                if (gtnCurrentAuswahlNodeR.GetType().Name != "CServer")
                    {
                    bool xRemoveNode = false;
                    if (gtnCurrentAuswahlNodeR.GetType().Name == "ClogicalDevice")
                        {
                        xRemoveNode = true;
                        }
                    else if (gtnCurrentAuswahlNodeR.GetType().Name == "ClogicalNode")
                        {
                        ClogicalNode cLogicalNode = (ClogicalNode)gtnCurrentAuswahlNodeR;

                        xRemoveNode = ((cLogicalNode.sName != "LLN0") & (cLogicalNode.sName != "LPHD"));
                        }
                    else if (gtnCurrentAuswahlNodeR.GetType().Name == "CdataObject")
                        {
                        CdataObject cObject = (CdataObject)gtnCurrentAuswahlNodeR;

                        xRemoveNode = (cObject.sOption != "M");
                        }
                    else if (gtnCurrentAuswahlNodeR.GetType().Name == "CdataAttribute")
                        {
                        CdataAttribute cObject = (CdataAttribute)gtnCurrentAuswahlNodeR;

                        xRemoveNode = (cObject.sOption != "M");
                        }

                    // The rules are checked against gtnCurrentAuswahlNodeR, but the removal uses
                    // the tree's SelectedNode. AfterSelect keeps the two equal.
                    if (xRemoveNode == true) tvAuswahlTreeView.SelectedNode.Remove();
                    }
                tvAuswahlTreeView.EndUpdate();
                // Renumbers data objects based on the node gtnCurrentAuswahlNodeR holds after the
                // removal.
                CheckDOInstanzen();
                }
            catch
                {
                } // catch
            }

        /// <summary>
        /// Logical Node Namen übersetzen und Zusatztext hinzufügen.
        /// </summary>
        public void TreeViewZusatztext()
            {
            // Walks server, device, logical node and data object and refreshes the additional text
            // of each data object and of data objects directly below it. Each typed foreach casts
            // its node, so every level must hold only the expected class.
            tvAuswahlTreeView.BeginUpdate();

            foreach (CServer cServer in tvAuswahlTreeView.Nodes)
                {
                foreach (ClogicalDevice cLogicalDevice in cServer.Nodes)
                    {
                    foreach (ClogicalNode cLogicalNode in cLogicalDevice.Nodes)
                        {
                        foreach (CdataObject cDataObject in cLogicalNode.Nodes)
                            {
                            cDataObject.GetZusatztext();

                            foreach (TreeNode tnNode in cDataObject.Nodes)
                                {
                                if (tnNode.GetType().Name == "CdataObject")
                                    {
                                    CdataObject cObject = (CdataObject)tnNode;
                                    cObject.GetZusatztext();
                                    }
                                }
                            }
                        }
                    }
                }
            tvAuswahlTreeView.EndUpdate();
            }

        /// <summary>
        /// Wahl: Server-, LogicalDevice-, oder LogicalNode- Name geändert
        /// </summary>
        private void pbFormMain_Properties_PropertyChanged(object sender, EventArgs e, CiecClassProperty cRaiseProperty)
            {
            TextBox textBoxSender = null;

            // Only text box edits change names or array lengths. Edits from other controls skip to
            // the final additional-text refresh.
            if (sender.GetType().Name == "TextBox")
                {
                textBoxSender = (TextBox)sender;
                }

            if (textBoxSender != null)
                {
                if (cRaiseProperty.gtyXMLSave.sName == "sServerName")
                    {
                    // Namenszuweisung im fernen Baum
                    tvAuswahlTreeView.SelectedNode.Text = textBoxSender.Text;
                    }
                else
                    {
                    if (cRaiseProperty.gtyXMLSave.sName == "sDeviceName")
                        {
                        ClogicalDevice cLogicalDevice = (ClogicalDevice)tvAuswahlTreeView.SelectedNode;
                        // The device's sName takes the property value, while the data set entries
                        // use the text box text.
                        cLogicalDevice.sName = cRaiseProperty.gtyValue.sValue;

                        // The old name is read from the node Text before that Text is changed at
                        // the end of this branch.
                        string sOldDevName = tvAuswahlTreeView.SelectedNode.Text;

                        foreach (CdataSet cDataSet in CGlobal.glDataSet)
                            {
                            foreach (CdataSetEntry cEntry in cDataSet.gaDataSetEntries)
                                {
                                if (cEntry.sLogicalDeviceName == sOldDevName)
                                    {
                                    cEntry.sLogicalDeviceName = textBoxSender.Text;
                                    // Replace substitutes every occurrence of the old name. For
                                    // example, "LD0" renamed to "PROT" turns "LD0/XCBR1.Pos" into
                                    // "PROT/XCBR1.Pos".
                                    cEntry.sReferenceName = cEntry.sReferenceName.Replace(sOldDevName, textBoxSender.Text);
                                    cEntry.Text = cEntry.sReferenceName;
                                    }
                                }
                            foreach (CgooseBlock.CGooseSubscriberNameList cGSN in cDataSet.glGooseRxNameList)
                                {
                                // Subscriber reference names are rewritten for every data set, not
                                // only for entries whose device name matched.
                                cGSN.sReferenceName = cGSN.sReferenceName.Replace(sOldDevName, textBoxSender.Text);
                                }
                            }

                        if (DeviceNameChanged != null)
                            this.DeviceNameChanged(sOldDevName, textBoxSender.Text);

                        tvAuswahlTreeView.SelectedNode.Text = textBoxSender.Text;
                        }//if (cRaiseProperty.gtyXMLSave.sName == "sDeviceName")
                    else if (cRaiseProperty.gtyXMLSave.sName == "sLNPraefix")
                        {
                        ClogicalNode cLogicalNode = (ClogicalNode)tvAuswahlTreeView.SelectedNode;
                        cLogicalNode.sPraefix = textBoxSender.Text;
                        // The full name is passed before the node Text changes, because
                        // LogicalNode_NameChanged reads the old name from that Text. Example:
                        // prefix "Q1", name "XCBR", instance 1 gives "Q1XCBR1".
                        LogicalNode_NameChanged(cLogicalNode.sPraefix + cLogicalNode.sName + Convert.ToString(cLogicalNode.nInstanz));
                        tvAuswahlTreeView.SelectedNode.Text = cLogicalNode.sPraefix + cLogicalNode.sName + Convert.ToString(cLogicalNode.nInstanz);
                        }
                    else if (cRaiseProperty.gtyXMLSave.sName == "sLNIndex")
                        {
                        ClogicalNode cLogicalNode = (ClogicalNode)tvAuswahlTreeView.SelectedNode;
                        // TryParse writes 0 into nInstanz when the text is not an integer, so
                        // "abc" gives a name ending in 0.
                        Int32.TryParse(textBoxSender.Text, out cLogicalNode.nInstanz);
                        LogicalNode_NameChanged(cLogicalNode.sPraefix + cLogicalNode.sName + Convert.ToString(cLogicalNode.nInstanz));
                        tvAuswahlTreeView.SelectedNode.Text = cLogicalNode.sPraefix + cLogicalNode.sName + Convert.ToString(cLogicalNode.nInstanz);
                        }
                    }
                // For an attribute marked "ARRAYIX", every text box edit passes the new value to
                // CGlobal.ChangeArrayLen.
                if (gtnCurrentAuswahlNodeR.GetType().Name == "CdataAttribute")
                    {
                    CdataAttribute cDatAttri = (CdataAttribute)gtnCurrentAuswahlNodeR;
                    if (cDatAttri.aTypeAttributes != null)
                        if ((cDatAttri.aTypeAttributes.Length > 0) && (cDatAttri.aTypeAttributes[0] == "ARRAYIX"))
                            CGlobal.ChangeArrayLen(cRaiseProperty.gtyValue.sValue, cDatAttri);
                    }
                }// if (textBoxSender != null)

            // Runs for every property change and refreshes the additional text of the nearest data
            // object above the current node.
            TreeNodeDOZusatztext();
            }//pbFormMain_Properties_PropertyChanged

        /// <summary>
        /// Ändert Benutzers Namenszuweisung mit seinem eigenen Textbox.
        /// </summary>
        private void LogicalNode_NameChanged(string sNewName)
            {
            // Requires the selected right node to be a ClogicalNode whose Text still holds the old
            // name.
            ClogicalNode cLogicalNode = (ClogicalNode)tvAuswahlTreeView.SelectedNode;

            string sOldName = tvAuswahlTreeView.SelectedNode.Text;

            foreach (CdataSet cDataSet in CGlobal.glDataSet)
                {
                // Ändert nur in den DataSets, aber nicht in den Subscriber Listlen, 
                // da man hier meist eigene Namenzuweisungen, ohne Default Logical Node Name, eintragen wird.
                foreach (CdataSetEntry cEntry in cDataSet.gaDataSetEntries)
                    {
                    // Only entries whose logical node name equals the old name exactly are
                    // updated. Their prefix and instance fields are refreshed from the node.
                    if (cEntry.sLogicalNodeName == sOldName)
                        {
                        cEntry.sLogicalNodeName = sNewName;
                        cEntry.sReferenceName = cEntry.sReferenceName.Replace(sOldName, sNewName);
                        cEntry.Text = cEntry.sReferenceName;
                        cEntry.sLNPrefix = cLogicalNode.sPraefix;
                        cEntry.sLNInstanz = cLogicalNode.nInstanz.ToString();
                        }
                    }// foreach (CdataSetEntry cEntry in gaDataSetEntries)

                // Ändert in den Subscriber Listen die LogicalNode Namen
                foreach (CgooseBlock.CGooseSubscriberNameList cGSN in cDataSet.glGooseRxNameList)
                    {
                    // Subscriber names are rewritten by substring replacement in every data set.
                    cGSN.sReferenceName = cGSN.sReferenceName.Replace(sOldName, sNewName);
                    }
                }

            // Reuses the device rename event for logical node names.
            if (DeviceNameChanged != null)
                this.DeviceNameChanged(sOldName, sNewName);
            }




        /// <summary>
        /// Logical Node Namen übersetzen und Zusatztext hinzufügen.
        /// </summary>
        private void TreeNodeLNZusatztext()
            {
            tvAuswahlTreeView.BeginUpdate();

            // Acts only when the current node is a logical node. After numbering the siblings of a
            // data object, nothing is refreshed here.
            if (gtnCurrentAuswahlNodeR.GetType().Name == "ClogicalNode")
                {
                foreach (TreeNode tnNode in gtnCurrentAuswahlNodeR.Nodes)
                    {
                    if (tnNode.GetType().Name == "CdataObject")
                        {
                        CdataObject cDataO = (CdataObject)tnNode;
                        cDataO.GetZusatztext();
                        }
                    }
                }
            tvAuswahlTreeView.EndUpdate();
            }

        /// <summary>
        /// DO's die in anderen DO's hinterlegt sind... suchen und Zusatztext angeben.
        /// </summary>
        private void TreeNodeDOZusatztext()
            {
            tvAuswahlTreeView.BeginUpdate();

            // Uses the nearest data object above the current node, never the node itself. For a
            // logical node there is none, and nothing happens.
            CdataObject cNODO = FindNextDOinNode(gtnCurrentAuswahlNodeR);
            if (cNODO != null)
                {
                cNODO.GetZusatztext();
                }

            tvAuswahlTreeView.EndUpdate();
            }

        private CdataObject FindNextDOinNode(TreeNode tnMainNode)
            {
            // Climbs parents recursively until it finds a CdataObject or passes the root. Example:
            // an attribute below a data object returns that data object.
            if (tnMainNode.Parent != null)
                {
                string sNodeType = tnMainNode.Parent.GetType().Name;
                if (sNodeType == "CdataObject")
                    {
                    return (CdataObject)tnMainNode.Parent;
                    }
                else
                    {
                    return FindNextDOinNode(tnMainNode.Parent);
                    }
                }
            return null;
            }


        // Fügt die NeueIitems dem bestehende Item hinzu, wenn noch nicht vorhanden.
        private void AddComboboxText(string[] aNewItems, ComboBox cbxCombobox)
            {
            // Adds each new string not yet among the items. Because additions are visible to later
            // checks, a value repeated in aNewItems is added once. Every existing item is cast to
            // string.
            bool xfind;
            foreach (string sName in aNewItems)
                {
                xfind = true;
                foreach (object oItems in cbxCombobox.Items)
                    {
                    string sItems = (string)oItems;
                    if (sItems == sName)
                        {
                        xfind = false;
                        break;
                        }
                    }
                if (xfind == true)
                    {
                    cbxCombobox.Items.Add(sName);
                    }
                }//for
            }


        /// <summary>
        /// Logical Nodes, nach Gruppen geordnet, in das Konfig-Treeview Control zuweisen.
        /// </summary>
        private void CreateChoose_LogicalNode(ref TreeView tvChoosereeView)
            {
            List<string> slChooseGroup = new List<string>();
            // The tree is cleared before BeginUpdate. The catalogue is filtered by current
            // edition, enabled flag and current norm.
            tvChoosereeView.Nodes.Clear();
            tvChoosereeView.BeginUpdate();
            var LNodes = CXML61850Description.LogicalNodeList.FindAll(x => x.Edition == CGlobal.gsCurrentEdition && x.Enable == true && x.Norm == CGlobal.gsCurrentNorm);

            // For norm "IEC61850-7-4" with edition "E1", enabled "IEC61400" entries of the same
            // edition are added.
            if (CGlobal.gsCurrentNorm == "IEC61850-7-4" && CGlobal.gsCurrentEdition == "E1")
                {
                LNodes.AddRange(CXML61850Description.LogicalNodeList.FindAll(x => x.Edition == CGlobal.gsCurrentEdition && x.Enable == true && x.Norm == "IEC61400"));
                }

            if (LNodes != null)
                {
                // Group namen in Liste
                foreach (CXML61850Description.CdesLogicalNode cLNode in LNodes)
                    {
                    // Group names are collected in first-seen order without duplicates, and the
                    // "[Lxxx]-System" group is excluded.
                    string sGroup = slChooseGroup.Find(x => x == cLNode.Group);
                    if ((sGroup == null) && (cLNode.Group != "[Lxxx]-System"))
                        {
                        slChooseGroup.Add(cLNode.Group);
                        }
                    }

                foreach (string sGroup in slChooseGroup)
                    {
                    ClogicalNode cClogicalNode = new ClogicalNode();
                    cClogicalNode.Text = sGroup;


                    int nindx = tvChoosereeView.Nodes.Add(cClogicalNode);
                    TreeNode tnNode = tvChoosereeView.Nodes[nindx];

                    // Logical Nodes Anzeigen
                    var ResultLNodes = LNodes.FindAll(x => x.Group == sGroup);
                    foreach (CXML61850Description.CdesLogicalNode LNode in ResultLNodes)
                        {
                        // LLN0 and LPHD are left out because CreateNewNode adds them to every new
                        // device. The entry's sName holds the bare name used on copy, while Text
                        // adds the full name in braces.
                        if ((LNode.Name != "LLN0") && (LNode.Name != "LPHD"))
                            {
                            ClogicalNode cNewNode = new ClogicalNode();
                            cNewNode.sName = LNode.Name;
                            cNewNode.Text = LNode.Name + "      {" + LNode.FullName + "}";
                            tnNode.Nodes.Add(cNewNode);
                            }
                        }
                    }
                }
            // Sort orders groups and their children by text once. Sorted is then reset, so later
            // additions are not placed in sorted order.
            tvChoosereeView.Sort();
            tvChoosereeView.Sorted = false;

            tvChoosereeView.EndUpdate();
            }


        private void CreateChoose_DataObjects(ref TreeView tvChoosereeView, string sLogicalNodeName)
            {
            tvChoosereeView.Nodes.Clear();
            tvChoosereeView.BeginUpdate();

            CXML61850Description.CdesLogicalNode cXMLLN = CXML61850Description.GetLogicalNode(sLogicalNodeName);

            if (cXMLLN != null)
                {
                foreach (CXML61850Description.CdesDataObject cXMLDO in cXMLLN.DataObjects)
                    {
                    CdataObject cClogicalDO = new CdataObject();
                    // Each catalogue data object of the named logical node becomes one entry. An
                    // unknown name leaves the tree empty.
                    cClogicalDO.SetNewDataObject(sLogicalNodeName, cXMLDO, false, true);

                    tvChoosereeView.Nodes.Add(cClogicalDO);
                    }
                }
            tvChoosereeView.EndUpdate();
            }

        private void CreateMainNode(ref TreeView TreeView, CXML61850Description.CdesCommonDataClass cCDC)
            {
            // Clearing before the null check leaves the left tree empty for an unknown class.
            TreeView.Nodes.Clear();

            if (cCDC == null) return;

            TreeView.BeginUpdate();

            CreateMainNodeAttributes(ref TreeView, cCDC);

            TreeView.EndUpdate();
            }
       


        private void CreateMainNodeAttributes(ref TreeView TreeView, CXML61850Description.CdesCommonDataClass cCDC)
            {
            CdataAttribute treeViewNode;
            bool xFind;
            int nFCCounter = 0;
            bool XaltTypeEnable = false;

            foreach (CXML61850Description.CdesDataAttribute cCDCDA in cCDC.Attributes)
                {
                // Only an FC equal to the exact text "SG|SE" is skipped.
                if (cCDCDA.FC == "SG|SE") continue;     // DataAttribute, nothing 
                treeViewNode = new CdataAttribute();
                treeViewNode.Text = cCDCDA.Name;

                // The alternative-type flag is taken from the selected data object. When an
                // attribute is selected, the value from the previous pass stays, starting at
                // false.
                if (gtnCurrentAuswahlNodeR.GetType().Name == "CdataObject")
                    {
                    CdataObject cDataobj = (CdataObject)gtnCurrentAuswahlNodeR;
                    XaltTypeEnable = cDataobj.xAltTypeEnable;
                    }
                treeViewNode.SetNewAttribute(cCDCDA.Name, cCDCDA.FC, cCDCDA.AttributeType, cCDCDA.AttributeAltType, cCDCDA.Option, (int)cCDCDA.ValueAccess, cCDCDA.TriggerOption, cCDCDA.AccessTypInfo, XaltTypeEnable, cCDCDA.InitValue);

                // ggf.eigenen FC-Knoten erzeugen - bei multipel vorhandenen Daten
                xFind = true;
                // Looks for an existing FC group node at root level whose Text equals this
                // attribute's FC.
                foreach (TreeNode tnNode in TreeView.Nodes)
                    {
                    if (tnNode.Text == treeViewNode.sFC)
                        {
                        xFind = false;
                        break;
                        }
                    }

                if (xFind == true)
                    {
                    CdataAttribute clsMainNode = new CdataAttribute();
                    clsMainNode.Text = treeViewNode.sFC;

                    // Group nodes use image 6, the FC icon of the image list.
                    clsMainNode.SelectedImageIndex = 6;
                    clsMainNode.ImageIndex = 6;

                    // A group node is created for an empty FC too, but it is never added, so
                    // attributes without FC sit at root level.
                    if (treeViewNode.sFC != "")
                        {
                        TreeView.Nodes.Add(clsMainNode);
                        }

                    var FC = CXML61850Description.GetFCDescription(treeViewNode.sFC);

                    // The tooltip goes to the root node at position nFCCounter, which counts FC
                    // descriptions found so far. This relies on root positions following the order
                    // in which FC groups were added.
                    if (FC != null)
                        {
                        TreeView.Nodes[nFCCounter].ToolTipText = FC.Description;
                        nFCCounter++;
                        }

                    } // if (xFind == true)

                if (treeViewNode.sFC == "")
                    {
                    TreeView.Nodes.Add(treeViewNode);
                    }
                else
                    {
                    foreach (TreeNode tnNode in TreeView.Nodes)
                        {
                        if (tnNode.Text == treeViewNode.sFC)
                            {
                            // An "AC_LN0_EX" attribute is left out when the selected data object
                            // belongs to a logical node other than LLN0. With an attribute
                            // selected, its parent is a data object, so the attribute is kept.
                            if ((gtnCurrentAuswahlNodeR.Parent.GetType() == typeof(ClogicalNode))
                              && ((ClogicalNode)gtnCurrentAuswahlNodeR.Parent).sName != "LLN0"
                              && treeViewNode.sOption == "AC_LN0_EX")
                                {
                                break;
                                }

                            tnNode.Nodes.Add(treeViewNode);
                            break;
                            }
                        }
                    }
                // Runs once per attribute, so the tree ends fully expanded.
                TreeView.ExpandAll();
                }
            }


        /// <summary>
        /// UNIT/VALUE DomainName Prüfung steuert via gframeOptions.chbxfrmOptions_Debug alle verfügbaren DO's
        /// </summary>
        private bool CheckConditionDO(string sOption)
            {
            // True for option "M" or "PICS_SUBST", or whenever the "select all DO" debug option is
            // checked. The | operator evaluates the checkbox each time.
            if ((sOption == "M") | CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDO.Checked == true | sOption == "PICS_SUBST")
                return true;
            else
                return false;
            }

        /// <summary>
        /// UNIT/VALUE DomainName Prüfung steuert via gframeOptions.chbxfrmOptions_Debug alle verfügbaren DA's
        /// </summary>
        private bool CkeckConditionDA(string sOption)
            {
            // True for "M" or "AC_NSG_M", or whenever the "select all DA" debug option is checked.
            if (((sOption == "M") | (sOption == "AC_NSG_M")) | CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDA.Checked == true)
                return true;
            else
                return false;
            }


        /// <summary>
        /// if without () then FCDA LD0/CSWI1.PosRs  
        /// then datset and goose
        /// after and: if not present in the destination, then only trustworthy. 
        /// </summary>
        private bool CheckNewDataObject(TreeNode tnSourceNode)
            {
            int x = 0;

            // Only attribute nodes can be added to a data object or attribute. Every existing
            // child of the target is cast to CdataAttribute.
            if (tnSourceNode.GetType().Name != "CdataAttribute") return false;

            CdataAttribute cDestNode = (CdataAttribute)tnSourceNode;

            // Name doppelt?
            foreach (TreeNode node in gtnCurrentAuswahlNodeR.Nodes)
                {
                CdataAttribute cDataAttribute = (CdataAttribute)node;

                if (cDataAttribute.sName == cDestNode.sName)
                    {
                    return false;
                    }
                }

            // Attribute checken wenn attribute im Datatype CDC vorhanden sind
            if ((cDestNode.Nodes.Count != 0) & (gtnCurrentKonfigNodeL.Level == 0))
                {
                string sCurrentDataName = "";
                // Datentyp  CDC Attribut z.B: (DEL.0.0.0.0) ST 6+1
                for (x = 0; x < cDestNode.Nodes.Count; x++)
                    {
                    if (cDestNode.Nodes[x].GetType().Name == "CdataAttribute")
                        {
                        CdataAttribute cAddNode = (CdataAttribute)cDestNode.Nodes[x];
                        // A child that is not an attribute keeps the name found on the previous
                        // pass.
                        sCurrentDataName = cAddNode.sName;
                        }

                    foreach (CdataAttribute node in gtnCurrentAuswahlNodeR.Nodes)
                        {
                        if (node.sName == sCurrentDataName)
                            {
                            return false;
                            }
                        }// foreach (CdataAttribute node in gtnCurrentAuswahlNodeR.Nodes)
                    } // for (x = 0; x < cDestNode.Nodes.Count; x++)
                } //if ((cDestNode.Nodes.Count != 0) & (gtnCurrentKonfigNodeL.Level == 0))

            // Check Attributes in atypisches Datenobjekt (Parent != null)
            if (tnSourceNode.Parent != null)
                {
                // An attribute under a named parent is refused. Children of FC group nodes pass
                // because those groups have no sName.
                CdataAttribute cDest = (CdataAttribute)tnSourceNode.Parent;
                if (cDest.sName != null)
                    {
                    return false;
                    }
                }

            return true;
            }//CheckNewDataObject


        /// <summary>
        /// the user sorting for a Text (string) value
        /// </summary>
        public void TreeView_SortLN()
            {
            int i;
            int x;

            TreeNode node;
            TreeNode DestNode;

            // Sorts each device of the first server by natural text order. Positions 0 and 1 hold
            // LLN0 and LPHD and stay in place.
            foreach (ClogicalDevice clsLD in tvAuswahlTreeView.Nodes[0].Nodes)
                {
                // LLN0 und LPHD werden ignoriert
                for (i = 2; i < clsLD.Nodes.Count; i++)
                    {
                    for (x = i + 1; x < clsLD.Nodes.Count; x++)
                        {
                        // Exchange sort: whenever a later node sorts before position i, the two
                        // swap, and the new node at i is compared onward.
                        if (Compare(clsLD.Nodes[i].Text, clsLD.Nodes[x].Text) > 0)
                            {
                            // Node austauschen
                            node = clsLD.Nodes[i];
                            DestNode = clsLD.Nodes[x];
                            // After removing index i, the former x sits at x-1. Example i=2, x=4:
                            // remove 2, remove 3, insert DestNode at 2, then insert node at 4,
                            // which swaps the two.
                            clsLD.Nodes.RemoveAt(i);    // Listeneintrag neu anlegen wegen Text-Update!
                            clsLD.Nodes.RemoveAt(x - 1);
                            clsLD.Nodes.Insert(i, DestNode);
                            clsLD.Nodes.Insert(x, node);
                            }
                        }
                    }
                }//foreach (ClogicalDevice clsLD in tvAuswahlTreeView.Nodes[0].Nodes)
            }//TreeView_SortLN


        private int Compare(string x, string y)
            {
            // http://stackoverflow.com/questions/248603/natural-sort-order-in-c-sharp

            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(?<=\D)(?=\d)|(?<=\d)(?=\D)", System.Text.RegularExpressions.RegexOptions.Compiled);

            // Lowercased so the order ignores case. When one string is a prefix of the other, the
            // shorter sorts first, so "xcbr1" comes before "xcbr10".
            x = x.ToLower();
            y = y.ToLower();

            if (String.Compare(x, 0, y, 0, Math.Min(x.Length, y.Length)) == 0)
                {
                if (x.Length == y.Length) return 0;
                return x.Length < y.Length ? -1 : 1;
                }
            // Splits at each digit/non-digit boundary and compares part by part. Example: "xcbr2"
            // against "xcbr10" gives ["xcbr","2"] and ["xcbr","10"], and 2 < 10 gives -1. With
            // equal leading parts, fewer parts sort first.
            var a = r.Split(x);
            var b = r.Split(y);
            int i = 0;
            while ((i < a.Length) && (i < b.Length))
                {
                int r2 = PartCompare(a[i], b[i]);
                if (r2 != 0) return r2;
                i++;
                }
            return a.Length.CompareTo(b.Length);
            }

        private int PartCompare(string x, string y)
            {
            int a, b;
            // Numeric compare when both parts parse as int. Digit runs beyond the int range fail
            // to parse and fall back to string comparison.
            if (int.TryParse(x, out a) && int.TryParse(y, out b))
                return a.CompareTo(b);
            return x.CompareTo(y);
            }


        /// <summary>
        /// Instanz-Klasse
        /// Es kann bei gleicher Node im Treeview deren Instanzindex ermittelt werden.
        /// </summary>
        class CInstanzClass
            {
            /// <summary>
            /// Dataname in der TreeView Anwjendung
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Hier wird die Gesamtanzahl der DataObjekte eingetragen, bevor die Instanz 1 übergeben wird.
            /// Wird zum Einstellen des Indexwertes beim FullName benötigt.
            /// </summary>
            public int MaxInstanz { get; set; }
            /// <summary>
            /// Nächster zu vergebender Instanzindex, wird hoch gezählt.
            /// </summary>
            public int Index { get; set; }
            }


        private void splitterTreeView_SplitterMoved(object sender, SplitterEventArgs e)
            {
            // Point is a struct, so the location is copied, changed and assigned back. Both
            // buttons keep their Y and sit 8 pixels right of the splitter's left edge, for example
            // 292 + 8 = 300.
            Point btnLocationLeft = btnKonfig_ToRight.Location;
            Point btnLocationRight = splitterTreeView.Location;
            btnLocationLeft.X = btnLocationRight.X + 8;
            btnKonfig_ToRight.Location = btnLocationLeft;

            btnLocationLeft = btnKonfig_ToLeft.Location;
            btnLocationLeft.X = splitterTreeView.Location.X + 8;
            btnKonfig_ToLeft.Location = btnLocationLeft;
            }// splitterTreeView_SplitterMoved


        #endregion


        }
    }
