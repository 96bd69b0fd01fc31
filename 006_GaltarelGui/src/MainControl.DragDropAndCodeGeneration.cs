/*
 * Handles the interface tree's drag and drop, a few detail-view actions and the pipeline that
 * checks the LonInterface model and turns it into output. Resources dropped from the profile tree
 * are passed to AddResource with an insertion index. Objects dragged inside this tree are moved in
 * both the model's lists and the tree's node collections, so the two keep the same order.
 * GenerateCode runs the basic rule checks under _resourceLoadLock, then XIF generation, the binary
 * configuration and code generation, and stops after the first stage that leaves entries in
 * _warnings. The same _warnings list fills the warnings list view, which a timer keeps refreshing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using Galtarel.Gui.Properties;
using Galtarel.Gui.Configuration;
using Galtarel.Gui.ResourceData;
using System.Diagnostics;
using Microsoft.Win32;
using Galtarel.Gui.Configuration.Lca;

using FunctionalProfile = Galtarel.Gui.ResourceData.FunctionalProfile;
using NetworkVariableType = Galtarel.Gui.ResourceData.NetworkVariableType;

namespace Galtarel.Gui
{
    public partial class MainControl : UserControl
    {
        #region eventhandler

        #region lonmark configuration tree view

        /// <summary>
        /// Handles two kinds of drop. A resource node from the profile tree becomes a new object
        /// through AddResource. A LonMarkObject, NV or CP node dragged from this tree is reordered
        /// inside its own parent. The target node is found by turning the screen coordinates in e
        /// into tree client coordinates.
        /// </summary>
        void interfaceTreeView_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ResourceTreeNode)) || e.Data.GetDataPresent(typeof(FilteredResourceTreeNode)))
            {
                var rTreeNode = e.Data.GetData(typeof(ResourceTreeNode)) as ResourceTreeNode;

                // workaround: filterd tree view shows correct DragDrop Image if listener not over treeview, but uses different datatype
                if (rTreeNode == null)
                {
                    // The assignment compiles only because FilteredResourceTreeNode converts to
                    // ResourceTreeNode, so both drop sources then follow the same path.
                    rTreeNode = e.Data.GetData(typeof(FilteredResourceTreeNode)) as FilteredResourceTreeNode;
                }

                // insertAfter keeps -1, and is passed on unchanged, when the drop lands on empty
                // space or the resource and target match none of the cases below.
                if (rTreeNode != null)
                {
                    // dropped item from profile resource
                    int insertAfter = -1;
                    var p = new Point();
                    p = ((TreeView)(sender)).PointToClient(new Point(e.X, e.Y));
                    // GetNodeAt gives null over empty space, and the as-cast gives null for any
                    // other node type, so ctn may be null when AddResource is called.
                    var ctn = ((TreeView)(sender)).GetNodeAt(p) as InterfaceTreeNode;

                    if (ctn != null)
                    {
                        var fp = rTreeNode.ResourceObject as FunctionalProfile;
                        var ntype = rTreeNode.ResourceObject as NetworkVariableType;
                        // get object which the current node belongs to
                        var ctnObject = ctn.Object as LonMarkObject;                // the node itself
                        var ctnNvObject = ctn.Object as NetworkVariable;            // a networkvariable belongs to this or a lonmakobject
                        var ctnCpObject = ctn.Object as ConfigurationProperty;      // a cp, belongs to a networkvariable or a lonmarkobject

                        // drop FP on LonMarkObject
                        if (fp != null)
                        {
                            // A functional profile always goes after the top-level LonMarkObject
                            // that holds the target. Each branch climbs to that object's node and
                            // takes the next slot, e.g. any target inside the object at index 2
                            // gives 3.
                            if (ctnObject != null) insertAfter = ctn.Index + 1;
                            if (ctnNvObject != null) insertAfter = ctn.Parent.Index + 1;
                            if (ctnCpObject != null)
                            {
                                // FindParent on the CP tells whether its node sits one level
                                // (under the object) or two levels (under an NV) below the top.
                                var parent = LonInterface.FindParent(ctnCpObject);
                                if (parent != null)
                                {
                                    if (parent is NetworkVariable) insertAfter = ctn.Parent.Parent.Index + 1; // CP on NV in LO
                                    else insertAfter = ctn.Parent.Index + 1; //CP on LO
                                }
                            }
                        }

                        // drop nv on functional block
                        if (ntype != null && rTreeNode.IsCp == false)
                        {
                            // An NV goes right after the target NV, or after the NV that owns a
                            // target CP. A CP directly under an object leaves -1.
                            if (ctnNvObject != null) insertAfter = ctn.Index + 1;
                            if (ctnCpObject != null)
                            {
                                var parent = LonInterface.FindParent(ctnCpObject);
                                if (parent != null)
                                {
                                    if (parent is NetworkVariable)
                                        insertAfter = ctn.Parent.Index + 1;
                                }
                            }
                        }

                        // drop cp on lonmarkobject
                        if (ntype != null && rTreeNode.IsCp && ctnCpObject != null)
                        {
                            var parent = LonInterface.FindParent(ctnCpObject);
                            // Under a LonMarkObject the child nodes list the NVs first and the CPs
                            // after them, so subtracting the NV count turns the tree index into a
                            // slot in the CP list. Example: with 3 NVs, the target CP node at
                            // index 4 (CP list index 1) gives 4 - 3 + 1 = 2.
                            if ((parent is LonMarkObject))
                                insertAfter = ctn.Index - ((LonMarkObject)parent).NetworkVariables.Count + 1;
                            else
                                insertAfter = ctn.Index + 1;
                        }
                    }

                    // Called for every resource drop, even when no target node was found.
                    AddResource(rTreeNode, ctn, insertAfter);

                }

            }

            else if (e.Data.GetDataPresent(typeof(LonMarkObjectTreeNode)) || e.Data.GetDataPresent(typeof(NvTreeNode)) || e.Data.GetDataPresent(typeof(CpTreeNode)))
            {
                // A drag within the tree. Only the data format that was actually dragged returns a
                // node. The other GetData calls give null, so at most one of lmo, nv and cp is set
                // here.
                LonMarkObject lmo = null;
                NetworkVariable nv = null;
                ConfigurationProperty cp = null;

                var dragLmoNode = e.Data.GetData(typeof(LonMarkObjectTreeNode)) as LonMarkObjectTreeNode;
                var dragNvNode = e.Data.GetData(typeof(NvTreeNode)) as NvTreeNode;
                var dragCpNode = e.Data.GetData(typeof(CpTreeNode)) as CpTreeNode;

                if (dragLmoNode != null)
                {
                    lmo = dragLmoNode.Object as LonMarkObject;
                }

                if (dragNvNode != null)
                {
                    nv = dragNvNode.Object as NetworkVariable;
                }

                if (dragCpNode != null)
                {
                    cp = dragCpNode.Object as ConfigurationProperty;
                }

                if (lmo != null || nv != null || cp != null)
                {
                    var p = new Point();
                    p = ((TreeView)(sender)).PointToClient(new Point(e.X, e.Y));
                    var dropCt = (((TreeView)(sender)).GetNodeAt(p) as InterfaceTreeNode);

                    if (dropCt != null)
                    {
                        // Climbing to the root means a drop on any NV or CP inside another object
                        // counts as a drop on that object.
                        TreeNode dropLmoNode = dropCt;
                        while (dropLmoNode.Parent != null) dropLmoNode = dropLmoNode.Parent;
                        if (lmo != null && dropLmoNode != dragLmoNode)
                        {

                            // The dragged object always lands just before the target. This index
                            // is used on the list before the tree node is removed, so dropping
                            // below the dragged node needs -1. Example: A B C D, drag B (1) onto D
                            // (3): remove gives A C D, insert at 3-1=2 gives A C B D. The tree
                            // below gets the same order because dropLmoNode.Index has already shifted
                            // after Nodes.RemoveAt.
                            var switchIndex = (((dropLmoNode.Index) > (dragLmoNode.Index)) ? -1 : 0); //0:before, -1:after
                            LonInterface.LonMarkObjects.RemoveAt(dragLmoNode.Index);
                            LonInterface.LonMarkObjects.Insert(dropLmoNode.Index + switchIndex, lmo);
                            // The node must be removed before it is inserted again, because a
                            // TreeNode cannot belong to two places in a tree collection.
                            interfaceTreeView.Nodes.RemoveAt(dragLmoNode.Index);
                            interfaceTreeView.Nodes.Insert(dropLmoNode.Index, dragLmoNode); 
                            interfaceTreeView.SelectedNode = dragLmoNode;

                        }
                        // The NV moves only inside the LonMarkObject that owns it. dropCt.Index is
                        // read as a position among its siblings.
                        if (nv != null && dropCt != dragNvNode)
                        {
                            var lmoNode = dragNvNode.Parent as LonMarkObjectTreeNode;
                            if (lmoNode != null)
                            {
                                var lmo2 = lmoNode.Object as LonMarkObject;
                                if (lmo2 != null)
                                {
                                    // The target slot is clamped to the last NV. A drop on a CP
                                    // node, which sits after all NVs, therefore puts the NV last.
                                    // Example: with 3 NVs, a drop on node index 4 gives changIndex
                                    // 2.
                                    var nvCount = lmo2.NetworkVariables.Count;
                                    var changIndex = dropCt.Index;
                                    if (nvCount - 1 < dropCt.Index)
                                        changIndex = nvCount - 1;
                                    lmo2.NetworkVariables.RemoveAt(dragNvNode.Index);
                                    lmo2.NetworkVariables.Insert(changIndex, nv);
                                    // The parent's top-level index is read before removal, so the
                                    // node can be removed from the right collection and put back.
                                    var lmoIndex = dragNvNode.Parent.Index; 
                                    interfaceTreeView.Nodes[lmoIndex].Nodes.RemoveAt(dragNvNode.Index);
                                    interfaceTreeView.Nodes[lmoIndex].Nodes.Insert(changIndex, dragNvNode);
                                    interfaceTreeView.SelectedNode = dragNvNode;
                                }
                            }        
                        }

                        // The CP moves among its siblings. The node's Parent type decides whether
                        // it belongs directly to an object or to an NV.
                        if (cp != null && dropCt != dragCpNode)
                        {

                            LonMarkObject parentLmo = null;
                            NetworkVariable parentNv = null;
                            if (dragCpNode.Parent is LonMarkObjectTreeNode)
                            {
                                var lmoNode = dragCpNode.Parent as LonMarkObjectTreeNode;
                                if (lmoNode != null)
                                {
                                    parentLmo = lmoNode.Object as LonMarkObject;
                                }
                            }
                            if (dragCpNode.Parent is NvTreeNode)
                            {
                                var nvNode = dragCpNode.Parent as NvTreeNode;
                                if (nvNode != null)
                                {
                                    parentNv = nvNode.Object as NetworkVariable;
                                }
                            }
                            var nvCount = 0;


                            if (parentLmo != null)
                            {
                                nvCount = parentLmo.NetworkVariables.Count;  // CPs nach NVs einreihen
                                // Keeps the slot inside the CP region of the children. Example:
                                // with 2 NVs and 3 CPs the CP nodes are at 2..4. A drop on NV
                                // index 0 gives 2, and index 6 gives 4. The list index is the tree
                                // index minus nvCount, so a dragged CP at node 3 is CP list entry
                                // 1.
                                var changIndex = dropCt.Index;
                                if (changIndex < nvCount)
                                    changIndex = nvCount;
                                else if (changIndex >= nvCount + parentLmo.ConfigurationProperties.Count)
                                    changIndex = nvCount + parentLmo.ConfigurationProperties.Count - 1;
                                parentLmo.ConfigurationProperties.RemoveAt((dragCpNode.Index)-nvCount);
                                parentLmo.ConfigurationProperties.Insert((changIndex-nvCount), cp);

                                var lmoIndex = dragCpNode.Parent.Index; 
                                interfaceTreeView.Nodes[lmoIndex].Nodes.RemoveAt(dragCpNode.Index);
                                interfaceTreeView.Nodes[lmoIndex].Nodes.Insert(changIndex, dragCpNode);
                                interfaceTreeView.SelectedNode = dragCpNode;
                            }
                            if (parentNv != null)
                            {
                                // An NV's children are only CPs, so tree index and list index are
                                // the same here.
                                var changIndex = dropCt.Index;
                                parentNv.ConfigurationProperties.RemoveAt(dragCpNode.Index);
                                parentNv.ConfigurationProperties.Insert(changIndex, cp);

                                // The grandparent index picks the top-level object, and the parent
                                // index picks the NV inside it.
                                var lmoIndex = dragCpNode.Parent.Parent.Index; 
                                var nvIndex = dragCpNode.Parent.Index; 
                                interfaceTreeView.Nodes[lmoIndex].Nodes[nvIndex].Nodes.RemoveAt(dragCpNode.Index);
                                interfaceTreeView.Nodes[lmoIndex].Nodes[nvIndex].Nodes.Insert(changIndex, dragCpNode);
                                interfaceTreeView.SelectedNode = dragCpNode;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// ExpandAll on each root also opens every descendant.
        /// </summary>
        private void expandAllMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in interfaceTreeView.Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>
        /// Passing false collapses the child nodes as well, so expanding a root later shows only
        /// its first level.
        /// </summary>
        private void collapseAllMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in interfaceTreeView.Nodes)
            {
                node.Collapse(false);
            }
        }
        #endregion

        #region Properties NvDetailView

        /// <summary>
        /// Turning the flag on is refused when the CP is longer than 31 bytes or the name is longer
        /// than 16 characters. Unchecking the box raises this handler again with Checked false,
        /// which reaches the else branch and stores false. Assumes CurrentObject is a
        /// ConfigurationProperty.
        /// </summary>
        private void cpImplementAsNvCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (cpImplementAsNvCheckBox.Checked && ((ConfigurationProperty)CurrentObject).ByteSize > 31)
            {
                MessageBox.Show(Resources.CpForNvSizeToLong, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cpImplementAsNvCheckBox.Checked = false;
            }
            else if (cpImplementAsNvCheckBox.Checked && coNameTextBox.Text.Length > 16)
            {
                MessageBox.Show(Resources.NvNameTooLong_Text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cpImplementAsNvCheckBox.Checked = false;
            }
            else
            {
                ((ConfigurationProperty)CurrentObject).ImplementAsNv = cpImplementAsNvCheckBox.Checked;
                CurrentObjectNode.RefreshVisuals();
            }
        }

        /// <summary>
        /// Reads the default value of regKeyPath under HKEY_CLASSES_ROOT. A missing key (null
        /// regCommand) or a value that is not a string throws inside the try, and the method then
        /// returns null.
        /// </summary>
        private string GetLnsPlugInPath()
        {

            string lnsPlugInCommand = null;
            try
            {
                RegistryKey regCommand = Registry.ClassesRoot.OpenSubKey(regKeyPath);
                lnsPlugInCommand = (string)regCommand.GetValue(""); // /Default is ""
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            return lnsPlugInCommand;
        }


        /// <summary>
        /// Checks that the registry entry exists and names an existing file, then starts it.
        /// WaitForExit blocks this UI thread until the started process ends.
        /// </summary>
        private void downloadViaLonButton_Click(object sender, EventArgs e)
        {
            var plugInCommand = GetLnsPlugInPath();
            if (string.IsNullOrEmpty(plugInCommand))
            {
                MessageBox.Show(Resources.MainControl_MsgBoxRegKeyNotFound, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!System.IO.File.Exists(plugInCommand))
            {
                MessageBox.Show(string.Format(Resources.MainControl_MsgBoxFileNotFound, plugInCommand), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                var proc = new Process();
                proc.StartInfo.FileName = plugInCommand;
                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resources.ErrorStartingLnsPlugin_Text, ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps GeneratorWarning entries and replaces all other warnings with a new rule pass.
        /// Returns true only when the list is empty afterwards, so kept generator warnings also
        /// make it fail.
        /// </summary>
        private bool CheckBasicRules()
        {
            _warnings.RemoveAll(w => !(w is GeneratorWarning));
            _warnings.AddRange(GetBasicRuleWarnings());
            UpdateWarnings();
            return _warnings.Count <= 0;
        }

        /// <summary>
        /// Puts all LonMarkObjects, NVs and CPs of the interface in one sequence and collects their
        /// Validate results. The Cast to IValidatable throws if any element does not implement it.
        /// The query is lazy and runs when AddRange enumerates it.
        /// </summary>
        private IEnumerable<Warning> GetBasicRuleWarnings()
        {
            return LonInterface.LonMarkObjects.Cast<ConfigurableObject>()
                    .Concat(LonInterface.NetworkVariables)
                    .Concat(LonInterface.ConfigurationProperties)
                    .Cast<Validation.IValidatable>()
                    .SelectMany(v => v.Validate());
        }

        /// <summary>
        /// Formats the bytes as tab-indented 0xNN values, 16 per line. i counts from 1, so i &lt;=
        /// Length - 1 is false only for the last byte, which gets no trailing comma.
        /// </summary>
        private void OutputDebugData(Byte[] data)
        {
            var sb = new StringBuilder();
            var i = 1;
            sb.Append("\t");
            foreach (Byte b in data)
            {
                sb.AppendFormat("0x{0:X2}", b);
                sb.Append((i <= data.Length - 1) ? ", " : "");
                sb.Append(((i % 16) == 0) ? Environment.NewLine + "\t" : "");
                i++;
            }
            sb.AppendLine();
            var filename = LonInterface.XifName + ".xif";
        }

        /// <summary>
        /// With checksOnly true, the checks, XIF generation and binary build run, but code
        /// generation is skipped. After each stage a non-empty _warnings returns false with that
        /// stage's errorText.
        /// </summary>
        private bool GenerateCode(bool checksOnly)
        {
            string errorText = "";
            try
            {
                // Cleared first, because CheckBasicRules keeps GeneratorWarning entries and would
                // otherwise carry them over from an earlier run.
                _warnings.Clear();

                // The same lock as warningsTimer_Tick, so the timer's rule pass cannot change
                // _warnings during this one.
                lock (_resourceLoadLock)
                {
                    if (!CheckBasicRules())
                    {
                        errorText = Resources.MainControl_GenerateCode_ErrorBasicRules;
                        return false;
                    }
                }

                LonInterface.GenerateXif();
                if (_warnings.Count > 0)
                {
                    errorText = Resources.MainControl_GenerateCode_ErrorXif;
                    return false;
                }

                var config = new ConfigurationRoot(LonInterface);
                var data = config.AsByteArray;
                if (_warnings.Count > 0)
                {
                    errorText = Resources.MainControl_GenerateCode_ErrorBinary;
                    return false;
                }


                if (!checksOnly)
                {
                    new CodeGenerator(GsCommunicator, LonInterface).Generate(data);
                    OutputDebugData(data);
                    if (_warnings.Count > 0)
                    {
                        errorText = Resources.MainControl_GenerateCode_ErrorCode;
                        return false;
                    }
                }
                return true;
            }
            finally
            {
                // Runs on every return and on exceptions. A true result implies _warnings is
                // empty, so the message appears only on failure. If an exception leaves warnings
                // behind, errorText is still empty.
                if (_warnings.Count > 0)
                {
                    UpdateWarnings();
                    ExpandWarnings();
                    MessageBox.Show(
                        string.Format(Resources.MainControl_GenerateCode_Error, errorText),
                        Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Needs a remote connection handle, a numeric module number and an existing save folder.
        /// It then copies the form fields into LonInterface before generating.
        /// </summary>
        private void generateCodeButton_Click(object sender, EventArgs e)
        {
            if (ElreViaHandle == IntPtr.Zero)
            {
                MessageBox.Show(Resources.MainControl_MsgBoxNoRemoteConnection, Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Writes any pending detail-view edits into the current object before the checks read
            // the model.
            ApplyProperties();
            var moduleNumber = 0;
            if (string.IsNullOrEmpty(moduleNumberTextBox.Text) || !int.TryParse(moduleNumberTextBox.Text, out moduleNumber))
            {
                MessageBox.Show(Resources.MainControl_MsgBoxInvalidModuleNumber, Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(xifLocationTextBox.Text) || !Directory.Exists(xifLocationTextBox.Text))
            {
                MessageBox.Show(Resources.MainControl_MsgBoxInvalidSavePath, Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The path is stored and then read back through ReadSavePath for XifSavePath.
            WriteSavePath(xifLocationTextBox.Text);

            LonInterface.ProgramId = programIdTextBox.Text;
            int fwVersion;
            // If the label does not parse, fwVersion is left at 0.
            int.TryParse(fwVersionLabel.Text, out fwVersion);
            LonInterface.NeuronFirmwareVersion = fwVersion;
            LonInterface.SelfDocumentationComment = sdStringCommentTextBox.Text;
            LonInterface.XifName = xifNameTextBox.Text;
            LonInterface.XifSavePath = ReadSavePath();
            LonInterface.ModuleNumber = moduleNumber;

            GenerateCode(false);
        }

        /// <summary>
        /// Picks the apply routine by the runtime type of CurrentObject. For any other type, or
        /// null, it does nothing.
        /// </summary>
        private void ApplyProperties()
        {
            if (CurrentObject is LonMarkObject)
            {
                ApplyCommonProperties(CurrentObject);
                return;
            }
            if (CurrentObject is NetworkVariable)
            {
                ApplyNvProperties((NetworkVariable)CurrentObject);
                return;
            }

            if (CurrentObject is ConfigurationProperty)
                ApplyCpProperties(((ConfigurationProperty)CurrentObject));
        }

        #endregion


        #endregion


        #region Other Code

        /// <summary>
        /// Created on first use. The message event is wired once, at creation, and is forwarded
        /// through OnGsMessageReceived.
        /// </summary>
        GsCommunicator GsCommunicator {
            get {
                if (gscom == null)
                {
					gscom = new GsCommunicator();
                    gscom.GsMessageReceived += (s, e) => OnGsMessageReceived(e.Message);
                }
				
                return gscom;
            }
        }

        public event EventHandler<GsMessageEventArgs> GsMessageReceived
        {
            // Subscriptions are stored in gsMessageHandler, which OnGsMessageReceived raises.
            add { gsMessageHandler += value; }
            remove { gsMessageHandler -= value; }
        }

        protected void OnGsMessageReceived(GsMessage msg)
        {
            // gsMessageHandler is null while nobody is subscribed.
            if (gsMessageHandler != null)
            {
                gsMessageHandler(this, new GsMessageEventArgs { Message = msg });
            }
        }


        /// <summary>
        /// An exact type check, so subclasses of ConfigurationProperty do not open the
        /// default-value dialog on double-click.
        /// </summary>
        private void interfaceTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (CurrentObject == null)
                return;
            if (CurrentObject.GetType() == typeof(ConfigurationProperty))
                cpSelectDefaultValueButton_Click(sender, e);
        }

        /// <summary>
        /// The description column takes the width the other columns leave. Example: client width
        /// 500 with other columns of 120 and 80 gives 300.
        /// </summary>
        private void warningsList_SizeChanged(object sender, EventArgs e)
        {
            warningDescriptionHeader.Width = warningsList.ClientSize.Width -
                warningsList.Columns.OfType<ColumnHeader>().Where(x => x != warningDescriptionHeader).
                               Select(x => x.Width).Sum();
        }

        /// <summary>
        /// Rebuilds the list from _warnings. Each item's Tag holds its warning for
        /// warningsList_ItemActivate. An empty list hides both the list and the label.
        /// </summary>
        private void UpdateWarnings()
        {
            warningsList.Items.Clear();
            warningsList.Items.AddRange(
                _warnings.Select(w =>
                                     {
                                         var item = new ListViewItem(new[] { w.Text, w.AppliesToText });
                                         item.Tag = w;
                                         return item;
                                     }
                    ).ToArray());
            if (warningsList.Items.Count == 0)
            {
                CollapseWarnings();
                warningLabel.Visible = false;
            }
            else
            {
                warningLabel.Visible = true;
            }
        }

        private void CollapseWarnings()
        {
            warningsList.Visible = false;
        }

        private void ExpandWarnings()
        {
            warningsList.Visible = true;
        }

        /// <summary>
        /// With no items this always collapses, so the list never opens empty.
        /// </summary>
        private void ToggleWarnings()
        {
            if (warningsList.Visible || warningsList.Items.Count <= 0)
                CollapseWarnings();
            else
                ExpandWarnings();
        }

        private void warningLabel_Click(object sender, EventArgs e)
        {
            ToggleWarnings();
        }

        /// <summary>
        /// Selects the tree node whose Object is the warning's target. If no node matches, nothing
        /// happens. Warnings that apply to no object show their solution text, or a general note
        /// when there is none.
        /// </summary>
        private void warningsList_ItemActivate(object sender, EventArgs e)
        {
            var selectedItem = warningsList.SelectedItems.OfType<ListViewItem>().FirstOrDefault();
            if (selectedItem != null)
            {
                var warning = selectedItem.Tag as Warning;
                if (warning != null)
                {
                    if (warning.AppliesTo != null)
                    {
                        var node = GetInterfaceTreeNodes(interfaceTreeView.Nodes).FirstOrDefault(n => (n.Object == warning.AppliesTo));
                        if (node != null)
                        {
                            interfaceTreeView.SelectedNode = node;

                        }
                    }
                    else
                    {
                        MessageBox.Show(string.IsNullOrEmpty(warning.Solution) ? "The error applies to the whole interface." : warning.Solution, Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }


        /// <summary>
        /// Skipped until resources are loaded and while the list has focus, because CheckBasicRules
        /// rebuilds the items and would drop the user's selection.
        /// </summary>
        private void warningsTimer_Tick(object sender, EventArgs e)
        {

            if (!resourcesLoaded || warningsList.Focused)
                return;
            lock (_resourceLoadLock)
                CheckBasicRules();
        }

        private void nvInheritsComboBox_LostFocus(object sender, EventArgs e)
        {
            ValidateNvInheritEntry();
        }

        /// <summary>
        /// Text typed without picking an item is matched to an item name, ignoring case. With no
        /// match, SelectedItem stays null. The Cast throws if Items holds anything other than
        /// NvComboBoxItem.
        /// </summary>
        private void ValidateNvInheritEntry()
        {
            if (nvInheritsComboBox.SelectedItem == null)
            {
                var typeName = nvInheritsComboBox.Text;
                nvInheritsComboBox.SelectedItem =
                    nvInheritsComboBox.Items.Cast<NvComboBoxItem>().
                        FirstOrDefault(x => x.Name.Equals(typeName, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Disposes the designer components container only on an explicit dispose, then lets the
        /// base control release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
