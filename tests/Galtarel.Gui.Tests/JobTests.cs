using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Galtarel.Gui.Tests
{
    /// <summary>
    /// The control's jobs as a host and a user run them: the control is shown in the host stand-in,
    /// which answers its GsMessages as the IDE does; the test selects, types and clicks.
    /// </summary>
    public class JobTests : IDisposable
    {
        private readonly ElreViaHost.HostForm form;
        private readonly MainControl control;
        /// <summary>
        /// Filled by Answer with each command text the control sends to the host; the generation
        /// test looks for the library command here.
        /// </summary>
        private readonly List<string> commands = new List<string>();
        // Generating stores the XIF folder for the user; the user's own folder is put back afterwards.
        private const string SavePathKey = "HKEY_CURRENT_USER\\Software\\OBLERIO Software\\Galtarel";
        /// <summary>
        /// Read once when the test instance is created. GetValue gives null when the key itself is
        /// missing and "" when only the value is missing, and Dispose writes "" in place of null.
        /// </summary>
        private readonly object savedPath = Registry.GetValue(SavePathKey, "SavePath", "");

        public JobTests()
        {
            HostConfiguration.UseStandInCatalogue();
            form = new ElreViaHost.HostForm(9, "");
            control = form.Control;
            // The handler is attached before Show, so messages sent while the control first
            // appears are recorded too.
            control.GsMessageReceived += (s, e) => Answer(e.Message);
            form.Show();
            // Pumps the queued window messages so the shown control has settled before a test
            // touches it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            Registry.SetValue(SavePathKey, "SavePath", savedPath ?? "");
        }

        private void Answer(GsMessage message)
        {
            // RawData's type is not named here, so the command text is read from its szCommand
            // field by reflection. Messages of every other type are ignored.
            if (message.Type == GsMessageType.GsExecuteCommand)
                commands.Add((string)message.RawData.GetType().GetField("szCommand").GetValue(message.RawData));
        }

        private T Get<T>(string name)
        {
            // Reads a private instance field of MainControl by name. A wrong name makes GetField
            // return null, and the chained call then throws.
            return (T)typeof(MainControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        private object Call(string name, params object[] args)
        {
            // The method overload is chosen by the runtime types of the arguments, so every
            // argument must be non-null. Tests pass themselves as sender, which fits a parameter
            // of type object.
            return typeof(MainControl).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(control, args);
        }

        private static object Prop(object o, string name)
        {
            // Public or non-public instance property, looked up on the runtime type of o.
            return o.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Flattens a tree depth-first with each parent before its children, so searches reach
            // nested catalogue entries.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        private static Control At(Control parent, Point screen)
        {
            var child = parent.GetChildAtPoint(parent.PointToClient(screen), GetChildAtPointSkip.Invisible);
            // Walks down through the visible children under a screen point and returns the deepest
            // one. It returns the parent itself when no child lies there, which is how a test
            // checks that nothing covers a control.
            return child == null ? parent : At(child, screen);
        }

        private LonInterface Interface { get { return (LonInterface)Prop(control, "LonInterface"); } }

        private NetworkVariable AddTemperatureToVirtualBlock()
        {
            var interfaceTree = Get<TreeView>("interfaceTreeView");
            // Selecting the top-level Virtual block makes it the target of the move button.
            interfaceTree.SelectedNode = interfaceTree.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Virtual"));
            var resources = Get<TreeView>("resourceTreeView");
            resources.SelectedNode = All(resources.Nodes).First(n => n.Text.StartsWith("SNVT_temp_f"));
            Get<Button>("moveRightButton").PerformClick();
            // Single() assumes the Virtual block held no network variable before this call.
            return Interface.LonMarkObjects.Single(o => o.Name.StartsWith("Virtual")).NetworkVariables.Single();
        }

        [Fact]
        public void BrowsesCatalogueWithFilter()
        {
            // Catalogue entries show their name with a number in parentheses.
            Assert.Contains(All(Get<TreeView>("resourceTreeView").Nodes), n => n.Text == "SFPTnodeObject (0)");
            Get<TextBox>("filterTextBox").Text = "obj_req";
            // Filtering fills a separate tree; the text "obj_req" must leave exactly one top-level
            // entry.
            var shown = Get<TreeView>("filteredResourceTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
            Assert.Equal(new[] { "SNVT_obj_request (92)" }, shown);
        }

        [Fact]
        public void AddsRenamesAndRemovesNetworkVariableWithWarning()
        {
            var nv = AddTemperatureToVirtualBlock();
            Assert.Equal("SNVT_temp_f", nv.TemplateName);

            var interfaceTree = Get<TreeView>("interfaceTreeView");
            interfaceTree.SelectedNode = All(interfaceTree.Nodes).First(n => Prop(n, "Object") == nv);
            Get<TextBox>("coNameTextBox").Text = "nvoTemperatureOfTheRoom";
            // The new name is asserted only after the selection has moved away from the edited
            // node.
            interfaceTree.SelectedNode = interfaceTree.Nodes[0];
            Assert.Equal("nvoTemperatureOfTheRoom", nv.Name);

            // The timer tick is run by hand so the warnings are built at once instead of after a
            // wait. The click on the label then shows the list.
            Call("warningsTimer_Tick", this, EventArgs.Empty);
            Call("warningLabel_Click", this, EventArgs.Empty);
            var warnings = Get<ListView>("warningsList");
            Assert.True(warnings.Visible);
            // The long new name must produce exactly one NameTooLongWarning.
            var item = warnings.Items.Cast<ListViewItem>().Single(i => i.Tag is NameTooLongWarning);
            item.Selected = true;
            // Activating the warning must select the tree node of the variable it refers to.
            Call("warningsList_ItemActivate", this, EventArgs.Empty);
            Assert.Same(nv, Prop(interfaceTree.SelectedNode, "Object"));

            // With the variable node still selected, moving left removes it from the block.
            Get<Button>("moveLeftButton").PerformClick();
            Assert.Empty(Interface.LonMarkObjects.Single(o => o.Name.StartsWith("Virtual")).NetworkVariables);
        }

        [Fact]
        public void DragsPropertyOntoVariableOfItsBlock()
        {
            var nv = AddTemperatureToVirtualBlock();
            var tree = Get<TreeView>("interfaceTreeView");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Virtual"));
            var resources = Get<TreeView>("resourceTreeView");
            // Adds SCPTmaxSendTime to the selected Virtual block; the new property node then
            // becomes the selected node that is dragged.
            resources.SelectedNode = All(resources.Nodes).First(n => n.Text.StartsWith("SCPTmaxSendTime"));
            Get<Button>("moveRightButton").PerformClick();
            var target = All(tree.Nodes).First(n => Prop(n, "Object") == nv);
            // EnsureVisible scrolls the target into view so its Bounds give a point inside the
            // tree.
            target.EnsureVisible();
            var at = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            // DragEventArgs carries screen coordinates, so the point 2 px inside the target is
            // converted first. The drop handler is called directly with the selected node as the
            // data.
            Call("interfaceTreeView_DragDrop", tree, new DragEventArgs(new DataObject(tree.SelectedNode), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Single(Interface.LonMarkObjects.Single(o => o.Name.StartsWith("Virtual")).ConfigurationProperties);
        }

        [Fact]
        public void EditsDefaultValueOfConfigurationProperty()
        {
            var tree = Get<TreeView>("interfaceTreeView");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Virtual"));
            var resources = Get<TreeView>("resourceTreeView");
            resources.SelectedNode = All(resources.Nodes).First(n => n.Text.StartsWith("SCPTmaxSendTime"));
            Get<Button>("moveRightButton").PerformClick();
            var cp = (ConfigurationProperty)Prop(tree.SelectedNode, "Object");
            // Lets the property panel finish its layout, so the position checks below see the
            // final places of the boxes.
            Application.DoEvents();
            // "Implement as NV" and the six flags are shown, nothing covers them, and they can be ticked.
            foreach (var box in Get<TableLayoutPanel>("cpPropertiesTopPanel").Controls.Cast<CheckBox>())
            {
                Assert.True(box.Visible);
                // Hit-testing the centre of each box from the form must return the box itself, so
                // no other control lies over it.
                Assert.Same(box, At(form, box.PointToScreen(new Point(box.Width / 2, box.Height / 2))));
                box.Checked = true;
            }
            // The ticks are asserted after the selection moves to another node.
            tree.SelectedNode = tree.Nodes[0];
            Assert.True(cp.ImplementAsNv);
            // Every flag of CpRestrictionFlags must now be set in Restrictions.
            Assert.All(Enum.GetValues(typeof(CpRestrictionFlags)).Cast<CpRestrictionFlags>(), f => Assert.Equal(f, cp.Restrictions & f));

            // The default-value lines are rebuilt from the catalogue type with an element count of
            // 1, giving the dialog exactly one editor.
            cp.UpdateDefaultValueLines((ResourceData.NetworkVariableType)Prop(resources.SelectedNode, "ResourceObject"), null, 1);
            using (var dialog = new SelectDefaultValueDialog { ConfigurationProperty = cp })
            {
                // The dialog's private editor list pairs each default-value line with its input
                // control.
                var editors = (List<KeyValuePair<DefaultValueLine, Control>>)typeof(SelectDefaultValueDialog).GetField("editors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                editors.Single().Value.Text = "12.5";
                Assert.True(dialog.Apply());
            }
            // The text 12.5 entered in the editor must end up as the stored value 125, compared to
            // six decimal places.
            Assert.Equal(125d, Convert.ToDouble(cp.DefaultValues[0].Lines.Single().Value), 6);
        }

        [Fact]
        public void AddsOptionalPropertyFromContextMenuAndGeneratesItsCode()
        {
            var tree = Get<TreeView>("interfaceTreeView");
            // The right-click handler is called directly on the first top-level node, which fills
            // the context menu for that object.
            Call("interfaceTreeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Right, 1, 5, 5));
            // The optional property nciMaxSendT must be offered and enabled.
            var item = Get<ToolStripMenuItem>("addOptionalCpMenuItem").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "nciMaxSendT");
            Assert.True(item.Enabled);
            item.PerformClick();
            Get<ContextMenuStrip>("interfaceContextMenu").Close();
            // After the click the property belongs to the nvoStatus variable of the first object.
            var status = Interface.LonMarkObjects[0].NetworkVariables.Single(nv => nv.Name == "nvoStatus");
            Assert.Equal("nciMaxSendT", status.ConfigurationProperties.Single().Name);

            // A unique temporary folder keeps the generated files apart, and the finally block
            // deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "galtarel-cp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Get<TextBox>("xifLocationTextBox").Text = dir;
                Get<TextBox>("moduleNumberTextBox").Text = "2";
                Get<Button>("generateCodeButton").PerformClick();
                // The host must have imported exactly one code text, and it calls the update
                // function with module number 2.
                Assert.Contains("FuDoCpUpdate_Module_2(ADR(abNew), ADR(abOld), 2, wCpStartIndex", form.Imported.Single());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ExportsAndImportsInterface()
        {
            AddTemperatureToVirtualBlock();
            string xml = Interface.ToXml();
            // A second control built from the normal host configuration reads the exported XML.
            using (var other = new MainControl(9, HostConfiguration.Build()))
            {
                // GenerateInterface is called with the XML and false, the same call used to reload
                // a saved file.
                typeof(MainControl).GetMethod("GenerateInterface", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(other, new object[] { xml, false });
                var imported = (LonInterface)Prop(other, "LonInterface");
                Assert.Equal("SNVT_temp_f", imported.LonMarkObjects.Single(o => o.Name.StartsWith("Virtual")).NetworkVariables.Single().TemplateName);
            }
        }

        [Fact]
        public void ReadsDefaultValuesOfOlderSavedFile()
        {
            var tree = Get<TreeView>("interfaceTreeView");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Virtual"));
            var resources = Get<TreeView>("resourceTreeView");
            resources.SelectedNode = All(resources.Nodes).First(n => n.Text.StartsWith("SCPTmaxSendTime"));
            // The catalogue type is taken before the move button changes the selection; it is
            // needed to rebuild the lines later.
            var cpt = (ResourceData.NetworkVariableType)Prop(resources.SelectedNode, "ResourceObject");
            Get<Button>("moveRightButton").PerformClick();
            ((ConfigurationProperty)Prop(tree.SelectedNode, "Object")).DefaultValues[0].Lines.Single().Value = 42L;
            string xml = Interface.ToXml();
            // The current format writes no DefaultValue element at all.
            Assert.DoesNotContain("<DefaultValue>", xml);
            Assert.DoesNotContain("<DefaultValue />", xml);
            // Older files kept the lines in DefaultValue nodes instead of DefaultValues containers.
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<DefaultValues>.*?(<DefaultValueLine .*?/>).*?</DefaultValues>", "<DefaultValue>$1</DefaultValue>", System.Text.RegularExpressions.RegexOptions.Singleline);
            Call("GenerateInterface", xml, false);
            // After reloading, the line is written back in the current format with its value of
            // 42.
            Assert.Contains("<DefaultValueLine ValueString=\"42\"", Interface.ToXml());
            var cp = Interface.LonMarkObjects.Single(o => o.Name.StartsWith("Virtual")).ConfigurationProperties.Single();
            // Rebuilding the lines with the interface's element count must keep the value read
            // from the older format.
            cp.UpdateDefaultValueLines(cpt, null, Interface.GetCpElementCount(cp));
            Assert.Equal(42L, cp.DefaultValues.Single().Lines.Single().Value);
        }

        [Fact]
        public void GeneratesXifAndPlcCode()
        {
            string dir = Path.Combine(Path.GetTempPath(), "galtarel-gen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Generating also stores this folder in the user's registry value, which Dispose
                // restores.
                Get<TextBox>("xifLocationTextBox").Text = dir;
                Get<TextBox>("xifNameTextBox").Text = "Room";
                Get<TextBox>("sdStringCommentTextBox").Text = "Room controller";
                Get<TextBox>("moduleNumberTextBox").Text = "3";
                Get<Button>("generateCodeButton").PerformClick();

                var xif = who.LonMark.Xif.File.Load(Path.Combine(dir, "Room.xif"));
                // The variables must appear in the XIF in this order.
                Assert.Equal(new[] { "nviRequest", "nvoStatus", "nviFileReq", "nvoFileStat", "nviFilePos" }, xif.NvSections.Select(s => s.Name));
                // The comment typed by the user ends the self-documentation line after a
                // semicolon.
                Assert.EndsWith(";Room controller", xif.Header.SelfDocumentationLine.Value);
                Assert.Contains("library add LON_01.lib", commands);
                string code = form.Imported.Single();
                Assert.Contains("FUNCTION_BLOCK Module_3_SFPTnodeObject", code);
                Assert.Contains("abInterface_Module_3", code);
                Assert.Contains("InData_LON AT %IW100", code);

                // The user adds a line to the imported program in the IDE; a second run reads it and merges.
                form.Objects["0:Module_3_PRG"] = form.Objects["0:Module_3_PRG"].Replace("END_PROGRAM", "myCounter := myCounter + 1;\nEND_PROGRAM");
                Get<Button>("generateCodeButton").PerformClick();
                string merged = form.Objects["0:Module_3_PRG"];
                Assert.Contains("myCounter := myCounter + 1;", merged);
                // The merged program keeps the user's line as well as the generated instance
                // declarations.
                Assert.Contains("LonMaster : Module_3_LonMaster;", merged);
                Assert.Contains("SFPTnodeObject : Module_3_SFPTnodeObject;", merged);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DownloadButtonFollowsRegisteredProgram()
        {
            // Without a registered download program, the button stays hidden.
            Assert.False(Get<Button>("downloadViaLonButton").Visible);
            const string key = "HKEY_CLASSES_ROOT\\CLSID\\{62959702-EB22-4FC1-AAC7-007CCEB6953C}\\LocalServer32";
            string marker = Path.GetTempFileName();
            string script = marker + ".sh";
            // A shell script that writes a marker file stands in for the download program and is
            // made executable.
            File.WriteAllText(script, "#!/bin/sh\necho downloaded > " + marker + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            // The script path is set as the default value of the LocalServer32 key.
            Registry.SetValue(key, "", script);
            try
            {
                using (var hosted = new Form())
                using (var other = new MainControl(9, HostConfiguration.Build()))
                {
                    hosted.Controls.Add(other);
                    hosted.Show();
                    var button = (Button)typeof(MainControl).GetField("downloadViaLonButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(other);
                    Assert.True(button.Visible);
                    button.PerformClick();
                }
                // The marker is read after the control is disposed; its content proves the script
                // ran.
                Assert.Equal("downloaded", File.ReadAllText(marker).Trim());
            }
            finally
            {
                // Removing the whole key tree and both files leaves no registration for other
                // tests.
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{62959702-EB22-4FC1-AAC7-007CCEB6953C}", false);
                File.Delete(script);
                File.Delete(marker);
            }
        }
    }
}
