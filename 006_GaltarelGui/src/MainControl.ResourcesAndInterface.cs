/*
 * Loads a LON interface and a resource catalog into this control, lets the user browse, filter and
 * edit them, and writes the edited interface back into the project's parameter XML.
 * GenerateInterface parses a stored configuration into LonInterface, fills the header fields, then
 * calls LoadResources, which builds the three-level resource tree and the LmrfFiles lists that
 * FindResource, CreateInterface and AddLonMarkObject later search. Selecting an interface tree
 * node first applies the open property panel to the previously selected object, then shows the
 * panel for the new one. GetAppliedXml works the other way: it copies control values into
 * LonInterface, stores its compressed XML as hex chunks in blob parameters, and returns the
 * configuration document as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Galtarel.Gui.Properties;
using Galtarel.Gui.ResourceData;
using FileType = JalriRia.FileType;
using Catalog = Galtarel.Gui.ResourceData.Catalog;
using File = Galtarel.Gui.ResourceData.File;
using Nv = Galtarel.Gui.ResourceData.NetworkVariable;

namespace Galtarel.Gui
{
    public partial class MainControl : UserControl
    {
        private void GenerateInterface(string configuration, bool overrideModuleNumber)
        {
            // The whole rebuild runs under _resourceLoadLock, so the interface swap, the resource
            // reload and the tree fill are not interleaved with another holder of the same lock.
            lock (_resourceLoadLock)
            {
                // An empty or null configuration keeps the current LonInterface; a non-empty one
                // replaces it through the setter, which also subscribes to the new instance's
                // warnings.
                if (!String.IsNullOrEmpty(configuration))
                    LonInterface = LonInterface.FromXml(configuration); 

                programIdTextBox.Text = LonInterface.ProgramId;
                xifNameTextBox.Text = LonInterface.XifName;
                sdStringCommentTextBox.Text = LonInterface.SelfDocumentationComment;
                fwVersionLabel.Text = LonInterface.NeuronFirmwareVersion.ToString();
                // The module number box is only overwritten when the caller asks for it and the
                // stored number is positive, so a zero from the configuration never clears a value
                // the user already has.
                if (LonInterface.ModuleNumber > 0 && overrideModuleNumber)
                    moduleNumberTextBox.Text = LonInterface.ModuleNumber.ToString();

                // The interface tree is filled and the basic rules are checked only when the
                // catalog loaded; on failure the tree keeps its previous content.
                if (LoadResources())
                {
                    FillInterface();
                    CheckBasicRules();
                }
            }
        }

        public string GetAppliedXml()
        {
            // Pending edits in the open property panel are applied before the header fields are
            // copied, so they are part of the serialized XML.
            ApplyProperties();
            LonInterface.ProgramId = programIdTextBox.Text;
            LonInterface.XifName = xifNameTextBox.Text;
            LonInterface.SelfDocumentationComment = sdStringCommentTextBox.Text;
            int moduleNumber = 0;
            // TryParse leaves 0 when the text is empty or not a number, so an invalid module
            // number is stored as 0 rather than raising an error.
            int.TryParse(moduleNumberTextBox.Text, out moduleNumber);
            LonInterface.ModuleNumber = moduleNumber;
            int nfirmwareVersion;
            int.TryParse(fwVersionLabel.Text, out nfirmwareVersion);
            LonInterface.NeuronFirmwareVersion = nfirmwareVersion;

            WriteSavePath(xifLocationTextBox.Text);

            BlobString = LonInterface.ToXml();
            using (var ms = new MemoryStream())
            {
                // The GZip and writer streams are disposed before ms.ToArray, which flushes the
                // compressed data into the memory stream; reading it inside this using block could
                // yield incomplete output.
                using (var zipStream = new GZipStream(ms, CompressionMode.Compress))
                using (var sw = new StreamWriter(zipStream))
                    sw.Write(BlobString);
                BlobString = ms.ToArray().ToHexString();
            }
            // The hex string has two characters per compressed byte, so it must fit in
            // BlobBlockCount slots of BlobPerBlockLength characters each; when it is longer the
            // message is shown and no chunk is written, so the slots keep their earlier content.
            if (BlobString.Length > BlobBlockCount * BlobPerBlockLength)
            {
                MessageBox.Show("Not enough space in project file for LON interface configuration.");
                BlobString = null;
            }

            if (BlobString != null)
            {
                var blobBlockIndex = 0;
                // Splits the hex string into BlobPerBlockLength-sized slices. For example, with a
                // block length of 100 and a string of 250 characters, slices start at 0, 100 and
                // 200, go to slots FirstBlobIndex+0, +1 and +2, and the last is 50 characters
                // long.
                for (var i = 0; i < BlobString.Length; i += BlobPerBlockLength)
                {
                    var csBlob = BlobString.Substring(i, Math.Min(BlobPerBlockLength, BlobString.Length - i));
                    SetParameterValue(ParameterList, BlobParameterId, (FirstBlobIndex + i / BlobPerBlockLength).ToString(), csBlob);
                    blobBlockIndex = i / BlobPerBlockLength;
                }
                // Every slot after the last written one is set to "." so chunks from an earlier,
                // longer blob are overwritten; in the example above slots 3 up to BlobBlockCount-1
                // get ".".
                for (var i = blobBlockIndex + 1; i < BlobBlockCount; i++)
                    SetParameterValue(ParameterList, BlobParameterId, (FirstBlobIndex + i).ToString(), ".");
            }

            // The XML declaration is prepended by hand to the text of configurationDocument after
            // the blob parameters have been written.
            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + configurationDocument.ToString();
        }

        /// <summary>
        /// Returns the value element of the first entry whose parameter-id equals id; when no entry
        /// matches it falls back to DefaultParameterValues, and when that has no key either it
        /// returns a fixed message string instead of throwing.
        /// </summary>
        private string GetParameterValue(IEnumerable<XElement> list, string id)
        {
            var cp = list.FirstOrDefault(x => x.Attribute("parameter-id").Value == id);
            return cp != null
                ? cp.Element("value").Value
                : (DefaultParameterValues.TryGetValue(id, out var val)
                    ? val
                    : "Something really bad happened.");
        }

        private void SetParameterValue(IEnumerable<XElement> list, string id, string value)
        {
            // Passing a null parent index makes the overload below match an entry by parameter-id
            // alone.
            SetParameterValue(list, id, null, value);
        }

        private void SetParameterValue(IEnumerable<XElement> list, string id, string parentIndex, string value)
        {
            // When parentIndex is given, an entry must also match on index-in-parent, which is how
            // the separate blob slots sharing one parameter-id are told apart; if nothing matches,
            // the call changes nothing and reports nothing.
            var cp = list.FirstOrDefault(x => x.Attribute("parameter-id").Value == id && (parentIndex != null ? x.Attribute("index-in-parent").Value == parentIndex : true));
            if (cp != null)
                cp.Element("value").Value = value;
        }

        private void programIdButton_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current program ID and the text box is only updated when
            // the user confirms with OK.
            using (var dialog = new ProgramIdDialog())
            {
                dialog.ProgramId = programIdTextBox.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                    programIdTextBox.Text = dialog.ProgramId;
            }
        }

        private void xifLocationButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { ShowNewFolderButton = true, Description = Resources.xifFileNameDialog_Title })
            {
                // The current location is used as the starting folder only if it still exists on
                // disk.
                if (Directory.Exists(xifLocationTextBox.Text))
                    dialog.SelectedPath = xifLocationTextBox.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    xifLocationTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Builds the resource tree from the catalog and returns false if anything in the load
        /// throws. The tree has exactly three levels, file name, then an "FPTs", "NVTs" or "CPTs"
        /// section, then ResourceTreeNode leaves, and FilterResources depends on that depth.
        /// </summary>
        public bool LoadResources()
        {
            // The progress bar is stretched across the parent and centred vertically while the
            // tree is hidden, so it is the only thing visible during the load.
            resourceProgressBar.Left = 0;
            resourceProgressBar.Width = resourceProgressBar.Parent.ClientSize.Width;
            resourceProgressBar.Top = resourceProgressBar.Parent.ClientSize.Height / 2 - resourceProgressBar.Height / 2;
            resourceProgressBar.Value = 0;
            resourceProgressBar.Visible = true;
            resourceTreeView.Hide();
            try
            {
                resourceTreeView.BeginUpdate();
                resourceTreeView.Nodes.Clear();
                Catalog catalog;
                using (var api = new JalriRia.Catalog())
                {
                    // Build catalog from both sources
                    catalog = new Galtarel.Gui.ResourceData.Catalog(api);
                    // The live catalog from the resource API is merged with the catalog stored in
                    // the interface, and the merged result replaces the stored one for later
                    // saves.
                    catalog.Merge(LonInterface.Catalog);

                    // And save for later
                    LonInterface.Catalog = catalog;
                }
                // Only functional profile and type files are kept, grouped by file name without
                // extension. This is a deferred query, so each use below (AddRange, Count,
                // foreach) runs the grouping again over catalog.Files.
                var fileGroups = catalog.Files
                    .Where(file => file.FileType == FileType.Fpt ||
                                   file.FileType == FileType.Type)
                    .GroupBy(x => System.IO.Path.GetFileNameWithoutExtension(x.Path));
                // The group named "STANDARD" feeds StandardLmrfFiles, which CreateInterface
                // searches for the node object template; AddRange appends to whatever both lists
                // already hold.
                StandardLmrfFiles.AddRange(fileGroups.Where(x => x.Key == "STANDARD").SelectMany(x => x));
                LmrfFiles.AddRange(fileGroups.SelectMany(x => x));
                // One progress step per file group, so the bar reaches its maximum after the last
                // group is added.
                resourceProgressBar.Maximum = fileGroups.Count();
                var j = 1;
                foreach (var group in fileGroups)
                {
                    var interfaceRepositoryNode = resourceTreeView.Nodes.Add(group.Key);
                    foreach (var resource in group)
                    {
                        // A group can hold several files, and each file with profiles adds its own
                        // "FPTs" section, so one group may show the same section label more than
                        // once.
                        if (resource.FunctionalProfiles.Count > 0)
                        {
                            var functionalProfileTemplatesNode = interfaceRepositoryNode.Nodes.Add("FPTs");
                            foreach (var functionalProfile in resource.FunctionalProfiles.OrderBy(x => x.ProgrammaticName))
                            {
                                functionalProfileTemplatesNode.Nodes.Add(new ResourceTreeNode(functionalProfile, functionalProfile.ProgrammaticName + " (" + functionalProfile.Key + ")"));
                            }
                        }
                        if (resource.NetworkVariableTypes.Count > 0)
                        {
                            var interfaceMemberTypesNode = interfaceRepositoryNode.Nodes.Add("NVTs");
                            foreach (var networkVariableType in resource.NetworkVariableTypes.OrderBy(x => x.ProgrammaticName))
                            {
                                interfaceMemberTypesNode.Nodes.Add(new ResourceTreeNode(networkVariableType, networkVariableType.ProgrammaticName + " (" + networkVariableType.Index + ")"));
                            }
                        }
                        if (resource.ConfigurationPropertyTypes.Count > 0)
                        {
                            var configurationPropertyTypesNode = interfaceRepositoryNode.Nodes.Add("CPTs");
                            foreach (var configurationPropertyType in resource.ConfigurationPropertyTypes.OrderBy(x => x.ProgrammaticName))
                            {
                                // Configuration property type nodes are the only ones created with
                                // the extra true argument.
                                configurationPropertyTypesNode.Nodes.Add(new ResourceTreeNode(configurationPropertyType, configurationPropertyType.ProgrammaticName + " (" + configurationPropertyType.Index + ")", true));
                            }
                        }
                    }
                    resourceProgressBar.Value = j++;
                }
                // The first combo entry wraps null, giving an option for no inherited type ahead
                // of every network variable type sorted by programmatic name.
                nvInheritsComboBox.Items.Add(new NvComboBoxItem(null));
                nvInheritsComboBox.Items.AddRange(catalog.Files.SelectMany(f => f.NetworkVariableTypes).OrderBy(nvt => nvt.ProgrammaticName).Select(nvt => new NvComboBoxItem(nvt)).Cast<Object>().ToArray());
            }
            catch (Exception)
            {
                // The error box appears only for the first failed load; later failures disable the
                // same buttons silently.
                if (!_loadResError)
                    MessageBox.Show(Resources.MainControl_MsgBoxLoadResourceError, Utils.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                _loadResError = true;
                generateCodeButton.Enabled = false;
                importInterfaceButton.Enabled = false;
                exportInterfaceButton.Enabled = false;
                return false;
            }
            finally
            {
                // This runs on success and on failure, so the tree is shown again and
                // resourcesLoaded becomes true even when the load returned false.
                resourceTreeView.EndUpdate();
                resourceTreeView.Show();
                resourceProgressBar.Visible = false;
                resourcesLoaded = true;
            }
            return true;
        }

        private void FilterResources(string filter)
        {
            // An empty filter just hides the filtered view, so the full resource tree underneath
            // is visible again.
            if (String.IsNullOrEmpty(filter))
            {
                filteredResourceTreeView.Hide();
                return;
            }

            filteredResourceTreeView.BeginUpdate();
            try
            {
                filteredResourceTreeView.Nodes.Clear();
                // Walks the three fixed tree levels and keeps each leaf whose SearchString
                // contains the filter, ignoring case; for example "temp" matches a leaf whose
                // search text holds "SNVT_Temp".
                var matchingNodes =
                   from interfaceRepoNode in resourceTreeView.Nodes.Cast<TreeNode>()
                   from typeSectionNode in interfaceRepoNode.Nodes.Cast<TreeNode>()
                   from resourceNode in typeSectionNode.Nodes.OfType<ResourceTreeNode>()
                   where resourceNode.SearchString.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0
                   select new FilteredResourceTreeNode(resourceNode, filter);
                foreach (var node in matchingNodes)
                    filteredResourceTreeView.Nodes.Add(node);
            }
            finally
            {
                // Get ready to show results.
                filteredResourceTreeView.EndUpdate();

                // show the filtered resource tree view
                filteredResourceTreeView.Show();
            }
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            // Filtering starts at two characters, or at one character when it is a digit. For
            // example "a" leaves the previous result unchanged, while "7" and "ab" both filter.
            if (filterTextBox.Text.Length >= 2 ||
                (filterTextBox.Text.Length == 1 && char.IsDigit(filterTextBox.Text[0])))
            {
                FilterResources(filterTextBox.Text);
            }
            else if (filterTextBox.Text.Length == 0)
            {
                FilterResources(null);
            }
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            filterTextBox.Text = "";
        }

        private void filteredResourceTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The node text is drawn in three runs: the text before the match, the match itself in
            // bold, and the rest. For example, text "SNVT_temp (39)" with FilterIndex 5 and
            // FilterLength 4 gives "SNVT_", "temp" and " (39)".
            if (e.Node is FilteredResourceTreeNode matchNode)
            {
                var matchedPart = matchNode.Text.Substring(0, matchNode.FilterIndex);
                var filterPart = matchNode.Text.Substring(matchNode.FilterIndex, matchNode.FilterLength);
                var rest = matchNode.Text.Substring(matchNode.FilterIndex + matchNode.FilterLength);

                // Work around a bug in the .net framework. 
                var unused = e.State;
                unused = e.State; // Seems non-sensical, but helps as a breakpoint.
                // focused is true while the left or right mouse button is held down; during that
                // time the text is drawn in the normal colour.
                var focused = (MouseButtons & MouseButtons.Left) != 0 ||
                           (MouseButtons & MouseButtons.Right) != 0;
                // End workaround
                var color = (e.State & TreeNodeStates.Focused) != 0 &&
                            (e.State & TreeNodeStates.Selected) != 0 &&
                            !focused
                    ? SystemColors.HighlightText
                    : SystemColors.WindowText;

                // Draw unmatched part
                TextRenderer.DrawText(
                    e.Graphics, matchedPart, SystemFonts.DefaultFont, e.Bounds.Location, color,
                    TextFormatFlags.NoPadding);

                // Each run starts where the previous one ended: its measured width (with
                // NoPadding, matching the draw call) moves the bounds right and shrinks them by
                // the same amount.
                var size = TextRenderer.MeasureText(e.Graphics, matchedPart, SystemFonts.DefaultFont, e.Bounds.Size, TextFormatFlags.NoPadding);
                var bounds = e.Bounds;
                bounds.X += size.Width;
                bounds.Width -= size.Width;

                // Draw matching part
                using (var font = new Font(SystemFonts.DefaultFont, FontStyle.Bold))
                {
                    TextRenderer.DrawText(
                        e.Graphics, filterPart, font, bounds.Location, color, TextFormatFlags.NoPadding);
                    size = TextRenderer.MeasureText(e.Graphics, filterPart, font, bounds.Size, TextFormatFlags.NoPadding);
                }
                bounds.X += size.Width;
                bounds.Width -= size.Width;

                // Draw remainder
                TextRenderer.DrawText(
                    e.Graphics, rest, SystemFonts.DefaultFont, bounds.Location, color, TextFormatFlags.NoPadding);
            }
            else if (e.Node is ResourceTreeNode resourceNode)
            {
                // Use default coloring for other nodes.
                e.Graphics.DrawString(resourceNode.Text, SystemFonts.DefaultFont, SystemBrushes.WindowText, e.Bounds.Location);
            } else
            {
                // Just use default rendering if not a resourceTreeNode.
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// Searches LmrfFiles, restricted to files whose name without extension equals fileName
        /// when one is given, and returns the first functional profile whose programmatic name
        /// matches, or null. Only functional profiles are searched.
        /// </summary>
        private object FindResource(string name, string fileName)
        {
            var files = !String.IsNullOrEmpty(fileName)
                ? LmrfFiles.Where(f => System.IO.Path.GetFileNameWithoutExtension(f.Path) == fileName)
                : LmrfFiles.AsEnumerable();

            var profile = files.SelectMany(f => f.FunctionalProfiles.Where(fp => fp.ProgrammaticName == name))
                .FirstOrDefault();
            if (profile != null)
                return profile;

            return null;
        }
        private FunctionalProfile FindFpTemplate(string name)
        {
            // A null file name searches every loaded file.
            return FindResource(name, null) as FunctionalProfile;
        }

        private void CreateInterface()
        {
            // Only an empty interface gets the defaults, so the node object is added at index 0
            // and the virtual functional block at index 1. First throws if StandardLmrfFiles holds
            // no functional profile file.
            if (LonInterface.LonMarkObjects.Count == 0)
            {
                // create node device object (dev.mgmt.38B8)
                var nodeObjTemplate =
                    StandardLmrfFiles.Where(f => f.FileType == FileType.Fpt)
                        .First()
                        .FunctionalProfiles
                        .Where(fpt => fpt.ProgrammaticName == "SFPTnodeObject")
                        .FirstOrDefault();
                LonInterface.LonMarkObjects.Add(new LonMarkObject(nodeObjTemplate));

                // create virtual functional block (sys.virt.38B9)
                LonInterface.LonMarkObjects.Add(LonMarkObject.CreateVirtualFunctionalBlock());
            }
        }

        private void FillInterface()
        {
            interfaceTreeView.BeginUpdate();
            interfaceTreeView.Nodes.Clear();
            // One top-level node is made per LonMarkObject, in list order, and RebuildTreeNode
            // then fills in each node's children.
            interfaceTreeView.Nodes.AddRange(this.LonInterface.LonMarkObjects.Select(x => new LonMarkObjectTreeNode(x)).ToArray<TreeNode>());
            foreach (var treeNode in interfaceTreeView.Nodes)
                RebuildTreeNode(treeNode as InterfaceTreeNode);
            interfaceTreeView.EndUpdate();
        }

        private void interfaceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The panel still holds the edits for the previously selected object, so they are
            // applied and its node caption refreshed before CurrentObject is replaced; doing this
            // after the switch would apply them to the newly selected object.
            if (CurrentObject != null)
            {
                var nv = CurrentObject as NetworkVariable;
                var cp = CurrentObject as ConfigurationProperty;
                var lmo = CurrentObject as LonMarkObject;
                if (nv != null)
                {
                    ApplyNvProperties(nv);
                    CurrentObjectNode.Text = nv.DisplayName;
                }
                else if (cp != null)
                {
                    ApplyCpProperties(cp);
                    CurrentObjectNode.Text = cp.DisplayName;
                }
                else if (lmo != null)
                {
                    ApplyCommonProperties(lmo);
                    CurrentObjectNode.Text = lmo.DisplayName;
                }
            }

            var node = e.Node as InterfaceTreeNode;
            CurrentObject = node != null ? node.Object : null;
            CurrentObjectNode = e.Node as InterfaceTreeNode;
            var nvNode = node as NvTreeNode;
            var cpNode = node as CpTreeNode;
            var lmoNode = node as LonMarkObjectTreeNode;
            // The network variable and configuration property panels are shown or hidden by node
            // type; a functional block node only refreshes the common panel and changes no panel
            // visibility here.
            if (nvNode != null)
            {
                var nv = nvNode.Object as NetworkVariable;
                if (nv != null)
                    UpdateNvPropertyPanel(nv);
                nvPropertyPanel.Show();
            }
            else
                nvPropertyPanel.Hide();
            if (cpNode != null)
            {
                var cp = cpNode.Object as ConfigurationProperty;
                if (cp != null)
                    UpdateCpPropertyPanel(cp);
                cpPropertyPanel.Show();
            }
            else
                cpPropertyPanel.Hide();
            if (lmoNode != null)
            {
                var obj = lmoNode.Object as LonMarkObject;
                if (obj != null)
                    UpdateCommonPropertyPanel(obj);
            }
            UpdateButtons();
        }

        private ConfigurableObject CurrentObject { get; set; }
        private InterfaceTreeNode CurrentObjectNode { get; set; }

            /// <summary>
            /// Assigning a different instance subscribes to its NewWarning event so warnings are
            /// collected in _warnings; assigning the same instance again adds no second handler.
            /// </summary>
            private LonInterface LonInterface
        {
            get { return _lonInterface; }
            set {
                if (!ReferenceEquals(value, _lonInterface))
                {
                    this._lonInterface = value;
                    this.LonInterface.NewWarning += (object s, WarningEventArgs e) => 
                    {
                        _warnings.Add(e.Warning);
                    };
                }
            }
        }

        private LonMarkObject AddLonMarkObject(FunctionalProfile fpt)
    {
        // An index of -1 is clamped by the overload below to the last existing position.
        return AddLonMarkObject(fpt, -1);
    }

        /// <summary>
        /// Inserts a new functional block built from the profile and returns it, or returns null
        /// for the node object profile, of which the interface keeps only one.
        /// </summary>
        private LonMarkObject AddLonMarkObject(FunctionalProfile fpt, int index)
        {
            // we need only one node object (dev.mgmt.38B8)
            if (fpt.ProgrammaticName == "SFPTnodeObject")
                return null;

            var lmo = new LonMarkObject(fpt);
            lmo.Name = GetUniqueLmoName(lmo.Name);
            // An out-of-range index becomes Count-1, so the new block goes before the last object.
            // For example, with the node object and the virtual block present, Count is 2, index
            // becomes 1, and the virtual block stays last.
            if (index < 0 || index > LonInterface.LonMarkObjects.Count - 1)
                index = LonInterface.LonMarkObjects.Count - 1;
            // Gives every network variable, every block-level configuration property and every
            // property owned by a network variable a name not yet in use before the block joins
            // the interface.
            foreach (var ob in lmo.NetworkVariables.Cast<ConfigurableObject>().Concat(lmo.ConfigurationProperties).Concat(lmo.NetworkVariables.SelectMany(x => x.ConfigurationProperties)))
                ob.Name = GetUniqueNvName(ob.Name);
            LonInterface.LonMarkObjects.Insert(index, lmo);
            return lmo;
        }

        private NetworkVariable AddNetworkVariable(LonMarkObject lmo, Nv nvt)
        {
            // The new variable is renamed to a unique name and returned in every case, but is
            // added to the block only when no existing variable shares its original name and the
            // block has a template in the catalog.
            var nv = new NetworkVariable(nvt);
            nv.Name = GetUniqueNvName(nv.Name);
            if (!lmo.NetworkVariables.Any(x => x.OriginalName == nv.OriginalName))
            {
                var template = ResourceApiHelpers.GetTemplate(LonInterface.Catalog, lmo);
                if (template != null)
                    lmo.NetworkVariables.Add(nv);
            }
            return nv;
        }

    }
}
