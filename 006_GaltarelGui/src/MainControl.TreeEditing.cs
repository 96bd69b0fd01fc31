/*
 * Handles editing of the interface tree and the property fields beside it. Right-click menus add
 * optional profile members or remove objects. Move and drag handlers reorder objects, and each
 * change is made both in the LonInterface model lists and in the tree's node collections so the
 * two stay in step. Name handlers keep network variable and configuration property names unique
 * across the whole interface. Text box handlers filter keystrokes and normalise text when focus
 * leaves, including rebuilding the program ID as colon-separated hex byte pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galtarel.Gui.Properties;
using who.LonMark.Xif;
using Galtarel.Gui.ResourceData;
using NvtType = JalriRia.NvtType;

namespace Galtarel.Gui
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// On right-click, builds and shows the context menu for the clicked node. Functional block
        /// nodes, other than the virtual block, get menus of the optional members from their
        /// functional profile. Member nodes get only the remove item.
        /// </summary>
        private void interfaceTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Selects the clicked node first, since the menu handlers act on the current
                // selection rather than on the node under the mouse.
                interfaceTreeView.SelectedNode = e.Node;
                // The optional-member menus start hidden and are made visible only in the
                // functional block branch, so member nodes never show stale entries.
                addOptionalNvMenuItem.Visible = false;
                addOptionalCpMenuItem.Visible = false;
                var lmot = e.Node as LonMarkObjectTreeNode;
                if (lmot != null && lmot.LonMarkObject != VirtualFunctionalBlockTreeNode.Object)
                {
                    // Cleared on every right-click because the entries depend on the profile of
                    // the block that was clicked.
                    addOptionalNvMenuItem.DropDownItems.Clear();
                    addOptionalCpMenuItem.DropDownItems.Clear();

                    // The profile is looked up by the block's template name; a null result means
                    // no loaded resource file defines it.
                    FunctionalProfile fp = FindResource(lmot.LonMarkObject.TemplateName, null) as FunctionalProfile; 
                    var lmo = lmot.Object as LonMarkObject;

                    if (fp != null)
                    {
                        addOptionalNvMenuItem.DropDownItems.AddRange
                        (
                            (
                                from nv in fp.NetworkVariables
                                select new ToolStripMenuItem(nv.ProgrammaticName, null, (s, e2) => { AddResource(nv, lmot, -1, false); RefreshDelayed(); })
                                {
                                    // A profile member already on the block is shown but disabled,
                                    // matched by comparing each existing member's OriginalName
                                    // with the profile's ProgrammaticName.
                                    Enabled = !lmo.NetworkVariables.Any(nv2 => nv2.OriginalName == nv.ProgrammaticName)
                                }
                            )
                            .ToArray()
                        );
                        // Each configuration property item, when clicked, adds that property to
                        // the block and then schedules a delayed refresh.
                        addOptionalCpMenuItem.DropDownItems.AddRange
                        (
                            (
                                from cp in fp.ConfigurationProperties
                                select new ToolStripMenuItem(cp.ProgrammaticName, null, (s, e2) => { AddResource(cp, lmot, -1, false); RefreshDelayed(); })
                                {
                                    // Disabled if the property is already on the block itself or
                                    // on any of its network variables, so a property cannot be
                                    // added a second time at either level.
                                    Enabled = !lmo.ConfigurationProperties.Any(cp2 => cp2.OriginalName == cp.ProgrammaticName) && !lmo.NetworkVariables.SelectMany(nv2 => nv2.ConfigurationProperties).Any(cp2 => cp2.OriginalName == cp.ProgrammaticName)
                                }
                            )
                            .ToArray()
                        );
                    }
                    else
                    {
                        // With no profile, each menu holds a single item that shows the not-found
                        // error, so the user still gets an explanation.
                        ToolStripMenuItem[] menus = { addOptionalNvMenuItem, addOptionalCpMenuItem };
                        foreach (ToolStripMenuItem menu in menus)
                        {
                            menu.DropDownItems.Add(new ToolStripMenuItem(Resources.lmrfNotFound_Title, null, (s, e2) => MessageBox.Show(Resources.lmrfNotFound_Text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                        }
                    }

                    addOptionalNvMenuItem.Visible = true;
                    addOptionalCpMenuItem.Visible = true;
                    // Locked or mandatory blocks cannot be removed; the click handler checks the
                    // same rule again.
                    removeInterfaceMenuItem.Enabled = !lmo.IsLocked && !lmo.IsMandatory;

                    interfaceContextMenu.Show(interfaceTreeView, e.X, e.Y);
                }
                else
                {
                    // Only member nodes get a menu here; other nodes, such as the node object, get
                    // no menu at all.
                    var mtn = e.Node as MemberTreeNode;
                    if (mtn != null)
                    {
                        var co = mtn.Object;
                        // A member node with no object behind it keeps the remove item disabled.
                        removeInterfaceMenuItem.Enabled = co != null && !co.IsLocked && !co.IsMandatory;
                        interfaceContextMenu.Show(interfaceTreeView, e.X, e.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Schedules one tree refresh 100 ms later. The timer is created on first use and then
        /// reused. Calls made before it ticks lead to a single Refresh, because the tick handler
        /// stops the timer.
        /// </summary>
        private void RefreshDelayed()
        {
            if (_refresh == null)
            {
                _refresh = new Timer()
                {
                    Enabled = false,
                    Interval = 100
                };

                _refresh.Tick += _refresh_Tick;
            }

            _refresh.Start();
        }

        /// <summary>
        /// Stops the timer before refreshing, so each scheduled refresh runs once.
        /// </summary>
        private void _refresh_Tick(object sender, EventArgs e)
        {
            _refresh.Stop();
            Refresh();
        }

        /// <summary>
        /// Removes the selected object from its owning model list and its node from the tree. The
        /// owner is found from the parent node: a functional block for its network variables and
        /// properties, a network variable for its properties, or the interface root for functional
        /// blocks.
        /// </summary>
        private void removeInterfaceMenuItem_Click(object sender, EventArgs e)
        {
            var co = CurrentObject;

            if (co != null)
            {
                // Repeats the menu's enable rule, so mandatory or locked objects are never removed
                // even if this handler is reached some other way.
                if (co.IsMandatory || co.IsLocked)
                {
                    return;
                }

                var nv = co as NetworkVariable;
                var cp = co as ConfigurationProperty;

                //if it has a parent LonMarkObjectTreeNode, it's a member
                var parentLmot = CurrentObjectNode.Parent as LonMarkObjectTreeNode;
                var parentNvt = CurrentObjectNode.Parent as NvTreeNode;
                if (parentLmot != null)
                {
                    if (nv != null)
                    {
                        parentLmot.LonMarkObject.NetworkVariables.Remove(nv);
                        parentLmot.Nodes.Remove(CurrentObjectNode);
                    }
                    else if (cp != null)
                    {
                        parentLmot.LonMarkObject.ConfigurationProperties.Remove(cp);
                        parentLmot.Nodes.Remove(CurrentObjectNode);
                    }
                }
                else if (parentNvt != null)
                {
                    // Under a network variable node, only configuration properties are removed;
                    // any other object type is left alone.
                    if (cp != null)
                    {
                        (parentNvt.Object as NetworkVariable).ConfigurationProperties.Remove(cp);
                        parentNvt.Nodes.Remove(CurrentObjectNode);
                    }
                }
                else
                {
                    // A node with neither kind of parent is a top-level functional block, so it is
                    // removed from the interface list and from the tree's root nodes.
                    var lmo = co as LonMarkObject;
                    if (lmo != null)
                    {
                        LonInterface.LonMarkObjects.Remove(lmo);
                        interfaceTreeView.Nodes.Remove(CurrentObjectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the default value dialog for the selected configuration property. Before that, it
        /// sizes the property's default value lines to its type, its parent network variable and
        /// its element count. The label is refreshed only if the dialog returns OK.
        /// </summary>
        private void cpSelectDefaultValueButton_Click(object sender, EventArgs e)
        {
            var cp = CurrentObject as ConfigurationProperty;

            var nvt = cp.GetNvtType(LonInterface.Catalog);

            NetworkVariable nv;
            // The out parameter receives the network variable the property belongs to, if any; it
            // stays null for properties attached directly to a functional block.
            var lmoIndex = LonInterface.GetParentLmoIndex(cp, out nv);

            //if the type is inheritable, and it inherits from another parameter type, check that the target of the inheritance exists
            if (nvt.IsInheritable && nv != null && nv.TemplateIdentifier == null && (nv.Inherits == null ))
            {
                // The dialog would have no base type to build lines from, so it is not opened.
                MessageBox.Show("No type assigned to the parent network variable.");
                return;
            }

            cp.UpdateDefaultValueLines(nvt, nv, LonInterface.GetCpElementCount(cp));

            using (var sdvd = new SelectDefaultValueDialog() { ConfigurationProperty = cp })
            {
                if (sdvd.ShowDialog() == DialogResult.OK)
                {
                    UpdateCpDefaultValueLabel(cp);
                }
            }
        }

        /// <summary>
        /// Builds the default value label text. Each element's values are wrapped in braces, and
        /// elements are separated by new lines. With two elements holding 5 and 7, the result is
        /// "[0]: { 5 }" and "[1]: { 7 }" on separate lines. With a single element the index prefix
        /// is omitted. Zero elements yield an empty label.
        /// </summary>
        private void UpdateCpDefaultValueLabel(ConfigurationProperty cp)
        {
            int elements = LonInterface.GetCpElementCount(cp);

            var sb = new StringBuilder();
            for (int i = 0; i < elements; i++)
            {
                //if the property is a constant, there is no index in the label
                if (elements != 1)
                {
                    sb.Append(string.Format("[{0}]: ", i));
                }

                sb.Append("{ ");

                // Relies on DefaultValues holding at least as many entries as the element count.
                foreach (var line in cp.DefaultValues[i].Lines)
                {
                    switch (line.BaseType)
                    {
                        // Double floats append the raw value rather than the scaled one.
                        case NvtType.NVT_TYPE_DOUBLE_FLOAT:
                            try
                            {
                                sb.Append(line.Value);
                                sb.Append(" ");
                            }
                            catch { }
                            break;
                        case NvtType.NVT_TYPE_REFERENCE:
                            try
                            {
                                // A raw value of zero appends nothing for scaled lines. Other
                                // values are followed by a space, as in the numeric cases.
                                if (line.Value.ToString() != "0")
                                {
                                    sb.Append(line.ScaledValue);
                                    sb.Append(" ");
                                }
                            }
                            catch { }
                            break;
                        // All integer, bitfield and single float kinds append the scaled value
                        // followed by a space.
                        case NvtType.NVT_TYPE_BITF: //fall through
                        case NvtType.NVT_TYPE_SIGNED_SHORT:
                        case NvtType.NVT_TYPE_SIGNED_LONG:
                        case NvtType.NVT_TYPE_SIGNED_QUAD:
                        case NvtType.NVT_TYPE_UNSIGNED_SHORT:
                        case NvtType.NVT_TYPE_UNSIGNED_LONG:
                        case NvtType.NVT_TYPE_UNSIGNED_QUAD:
                        case NvtType.NVT_TYPE_SIGNED_CHAR:
                        case NvtType.NVT_TYPE_UNSIGNED_CHAR:
                        case NvtType.NVT_TYPE_FLOAT:
                            try
                            {
                                sb.Append(line.ScaledValue);
                                sb.Append(" ");
                            }
                            catch { }
                            break;
                        // Arrays and enums add no text, so such an element shows as "{ }".
                        case NvtType.NVT_TYPE_ARRAY:
                            //fall through
                        case NvtType.NVT_TYPE_ENUM:
                        default:
                            break;
                    }
                }

                // Makes sure exactly one space sits before the closing brace. After an element
                // with no values the text already ends in the space from "{ ", so none is added.
                if (sb.ToString().ElementAt(sb.Length - 1) != ' ')
                {
                    sb.Append(" ");
                }

                sb.Append("}");

                if (i != elements - 1)
                {
                    sb.Append(Environment.NewLine);
                }
            }

            // The tooltip repeats the full text, which stays readable when the label is too narrow
            // for multi-line values.
            cpDefaultValueLabel.Text = sb.ToString();
            toolTips.SetToolTip(cpDefaultValueLabel, sb.ToString());
        }

        private void nvDirectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var nv = CurrentObject as NetworkVariable;
            // The chosen direction is stored even when no network variable is selected.
            _lastNvDirection = (Direction)(TranslatedEnumValue<Direction>)nvDirectionComboBox.SelectedItem;
            if (nv != null && _lastNvDirection != nv.Direction)
            {
                // Applies the new direction only when it differs from the variable's current one,
                // which avoids redundant updates when the panel itself sets the combo box.
                ApplyNvProperties(nv);

                //refresh the property panel to show / hide cp stuff
                UpdateNvPropertyPanel(nv);
            }
        }

        /// <summary>
        /// Returns true when any network variable, or any configuration property at block or
        /// variable level, already uses the name. The object passed as except is compared by
        /// reference and skipped, so an object does not collide with its own name.
        /// </summary>
        private bool DoesNameExist(string name, ConfigurableObject except)
        {
            return LonInterface.LonMarkObjects.SelectMany(x => x.NetworkVariables).Any(n => (except == null || n != except) && n.Name == name)
                || LonInterface.LonMarkObjects.SelectMany(x => x.ConfigurationProperties).Concat(LonInterface.LonMarkObjects.SelectMany(x => x.NetworkVariables).SelectMany(x => x.ConfigurationProperties)).Any(c => (except == null || c != except) && c.Name == name);
        }

        /// <summary>
        /// Appends an increasing counter until the name is unused: "nvoTemp" is tried first, then
        /// "nvoTemp1", "nvoTemp2" and so on. Every object counts, since no exception is passed.
        /// </summary>
        private string GetUniqueNvName(string baseName)
        {
            string name;
            int i = 0;
            do
            {
                name = baseName + (i == 0 ? "" : i.ToString());
                i++;
            } while (DoesNameExist(name, null));
            return name;
        }

        /// <summary>
        /// Same search as the single-argument overload, except that the given object's own name
        /// does not count as taken.
        /// </summary>
        private string GetUniqueNvName(string baseName, ConfigurableObject except)
        {
            string name;
            int i = 0;
            do
            {
                name = baseName + (i == 0 ? "" : i.ToString());
                i++;
            } while (DoesNameExist(name, except));
            return name;
        }

        /// <summary>
        /// Functional block names are checked only against other blocks, not against members, using
        /// the same counter scheme.
        /// </summary>
        private string GetUniqueLmoName(string baseName)
        {
            string name;
            int i = 0;
            do
            {
                name = baseName + (i == 0 ? "" : i.ToString());
                i++;
            } while (LonInterface.LonMarkObjects.Any(x => x.Name == name));
            return name;
        }

        private void coNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Commits the edited name when the name box loses focus. Empty text restores the current
        /// name. A colliding member name is made unique, and a colliding block name is reverted.
        /// The tree node text is then updated to match.
        /// </summary>
        private void coNameTextBox_LostFocus(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(coNameTextBox.Text))
            {
                //revert the coNameTextBox.Text to the current CurrentObject.Name
                coNameTextBox.Text = CurrentObject == null ? "" : CurrentObject.Name;
                return;
            }

            var nv = CurrentObject as NetworkVariable;
            var lmo = CurrentObject as LonMarkObject;
            var cp = CurrentObject as ConfigurationProperty;

            if (nv != null || cp != null)
            {
                var co = nv == null ? (ConfigurableObject)cp : (ConfigurableObject)nv;
                if (DoesNameExist(coNameTextBox.Text, co))
                {
                    // The overload without an exception is used, so the object's own current name
                    // also counts as taken while choosing the replacement.
                    coNameTextBox.Text = GetUniqueNvName(coNameTextBox.Text);
                }
            }
            else if (lmo != null)
            {
                // The check includes the block being edited, so re-entering its own name just
                // writes the same name back.
                if (LonInterface.LonMarkObjects.Any(x => x.Name == coNameTextBox.Text))
                {
                    coNameTextBox.Text = CurrentObject.Name;
                }
            }

            CurrentObject.Name = coNameTextBox.Text;
            CurrentObjectNode.Text = CurrentObject.DisplayName;
        }

        /// <summary>
        /// Control characters are allowed so that keys such as Backspace still work in the KeyPress
        /// filter.
        /// </summary>
        bool IsProgramIdChar(char c)
        {
            return (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f') || (c >= '0' && c <= '9') || char.IsControl(c) || c == ':';
        }

        private void programIdTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !IsProgramIdChar(e.KeyChar);
            // Lowercase hex digits are uppercased as they are typed.
            e.KeyChar = char.ToUpperInvariant(e.KeyChar);
        }

        /// <summary>
        /// Rewrites the program ID as eight colon-separated two-digit hex bytes, 23 characters in
        /// all. Disallowed characters are dropped. Zero padding is appended so that short input is
        /// filled out. A one-digit group is left-padded, and an empty group becomes "00". For
        /// example "1:23" gives "01:23:00:00:00:00:00:00".
        /// </summary>
        private void programIdTextBox_LostFocus(object sender, EventArgs e)
        {
            var piSource = programIdTextBox.Text.Where(c => IsProgramIdChar(c)).Concat(":" + new string('0', 23));

            var sb = new StringBuilder();

            var prevc = new char[2];
            
            int i = 0;
            // True at the start and after a colon that ended a group. Another colon in that state
            // marks an empty group and emits "00:", while a colon right after a full pair is only
            // a separator and is skipped.
            var skipColon = true;
            foreach (var c in piSource)
            {
                if (i == 0)
                {
                    if (c == ':')
                    {
                        if (skipColon)
                        {
                            sb.Append("00:");
                        }
                        skipColon = true;
                    }
                    else
                    {
                        i++;
                        prevc[0] = c;
                        skipColon = false;
                    }
                    
                    continue;
                }
                if (i == 1)
                {
                    if (c == ':')
                    {
                        // A single digit closed by a colon becomes a zero-padded byte, for example
                        // 'A' then ':' gives "0A:".
                        sb.AppendFormat("0{0}:", prevc[0]);
                        i = 0;
                        prevc[0] = '0';
                        skipColon = true;
                    }
                    else
                    {
                        // Two digits in a row form a byte even without a colon, so "ABCD" becomes
                        // "AB:CD:".
                        sb.AppendFormat("{0}{1}:", prevc[0], c);
                        i = 0;
                        prevc[0] = '0';
                        skipColon = false;
                    }
                    continue;
                }
            }

            // Cuts the text to eight groups and drops the trailing colon, since eight "XX:" groups
            // are 24 characters.
            if (sb.Length > 23)
            {
                sb.Remove(23, sb.Length - 23);
            }

            programIdTextBox.Text = sb.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Rejects characters that are illegal in Windows file names and any character that does
        /// not survive conversion to ASCII.
        /// </summary>
        private bool IsInvalidTemplateNameChar(char c)
        {
            var illegalChars = new[] { '<', '>', '?', '"', ':', '|', '\\', '/', '*' };
            return illegalChars.Contains(c) || String.IsNullOrEmpty(StripNonAscii(c.ToString()));
        }

        /// <summary>
        /// Converts the text to ASCII with an empty replacement fallback, so each non-ASCII
        /// character is dropped rather than replaced with '?'.
        /// </summary>
        private string StripNonAscii(string s)
        {
            Encoding ascii = Encoding.GetEncoding(Encoding.ASCII.CodePage, new EncoderReplacementFallback(String.Empty), new DecoderExceptionFallback());
            return Encoding.ASCII.GetString(Encoding.Convert(Encoding.UTF8, ascii, Encoding.UTF8.GetBytes(s)));
        }

        private void xifNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = IsInvalidTemplateNameChar(e.KeyChar);
        }

        /// <summary>
        /// Filters the whole text again on focus loss, which covers pasted text that the KeyPress
        /// filter never saw.
        /// </summary>
        private void xifNameTextBox_LostFocus(object sender, EventArgs e)
        {
            xifNameTextBox.Text = StripNonAscii(new string(xifNameTextBox.Text.Where(c => !IsInvalidTemplateNameChar(c)).ToArray()));
        }

        private void sdStringCommentTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks any typed character that is not ASCII.
            e.Handled = string.IsNullOrEmpty(StripNonAscii(e.KeyChar.ToString()));
        }

        private void sdStringCommentTextBox_LostFocus(object sender, EventArgs e)
        {
            sdStringCommentTextBox.Text = StripNonAscii(sdStringCommentTextBox.Text);
        }

        /// <summary>
        /// A value that does not parse, or is below 1, is replaced by the interface's module
        /// number, or cleared if that is not positive. Valid values are left as typed.
        /// </summary>
        private void moduleNumberTextBox_LostFocus(object sender, EventArgs e)
        {
            int i = 0, j = LonInterface.ModuleNumber;
            int.TryParse(moduleNumberTextBox.Text, out i);

            if (i < 1)
            {
                moduleNumberTextBox.Text = (j > 0 ? j.ToString() : "");
            }
        }

        /// <summary>
        /// Moves the selected object one place up or down in its model list, then moves its tree
        /// node to match. CanMove gives the list and the offset between list indexes and node
        /// indexes among the siblings. For example, with index 2 and offset 1, moving up puts the
        /// object at list index 1 and moves node 3 to position 2.
        /// </summary>
        private void DoMoveUpDown(bool up)
        {
            bool canUp, canDown;
            IList list;
            int offset;
            CanMove(out canUp, out canDown, out list, out offset);

            if ((up && canUp) || (!up && canDown))
            {
                int d = up ? -1 : 1;

                int index = list.IndexOf(CurrentObject);

                //remove the object from the list, then move it
                list.RemoveAt(index);
                list.Insert(index + d, CurrentObject);

                //now move the node in the tree
                var siblings = CurrentObjectNode.Parent != null ? CurrentObjectNode.Parent.Nodes : interfaceTreeView.Nodes;

                var n = siblings[index + offset];

                //move the node
                siblings.RemoveAt(index + offset);
                siblings.Insert(index + d + offset, n);

                // Reselects the moved node, since removing it from the collection clears the
                // selection.
                this.interfaceTreeView.SelectedNode = n;
            }
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            DoMoveUpDown(true);
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            DoMoveUpDown(false);
        }

        /// <summary>
        /// The updatingCommonProperties flag stops these handlers from writing back while the panel
        /// is being filled from the model.
        /// </summary>
        private void coElementCountCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!updatingCommonProperties)
            {
                coElementCountUpDown.Enabled = coElementCountCheckBox.Checked;
                ApplyCommonProperties(CurrentObject);
            }
        }

        private void coElementCountUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingCommonProperties)
            {
                ApplyCommonProperties(CurrentObject);
            }
        }

        /// <summary>
        /// Resource nodes can always be dragged. Interface nodes can be dragged except the node
        /// object and the virtual functional block, which stay fixed.
        /// </summary>
        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var resourceNode = e.Item as ResourceTreeNode;
            var interfaceNode = e.Item as InterfaceTreeNode;
            if (resourceNode != null)
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
            else if (interfaceNode != null)
            {
                if (interfaceNode.Object != NodeObjectTreeNode.Object && interfaceNode.Object != VirtualFunctionalBlockTreeNode.Object)
                {
                    DoDragDrop(e.Item, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Accepts every drag on entry; DragOver then narrows the effect to the drops that are
        /// allowed.
        /// </summary>
        private void interfaceTreeView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Allows a drop for resource nodes anywhere, for a network variable or configuration
        /// property only onto a sibling node of the same kind under the same parent, and for a
        /// functional block onto another block node other than the node object.
        /// </summary>
        private void interfaceTreeView_DragOver(object sender, DragEventArgs e)
        {
            var retVal = false;
            
            if (e.Data.GetDataPresent(typeof(ResourceTreeNode)) || e.Data.GetDataPresent(typeof(FilteredResourceTreeNode)))
            {
                retVal = true;
            }
            else
            {
                var pt = new Point();
                // Drag coordinates are in screen space and must be converted to the tree's client
                // space before hitting the node under the cursor.
                pt = (sender as TreeView).PointToClient(new Point(e.X, e.Y));
                var interfaceTreeNode = (sender as TreeView).GetNodeAt(pt) as InterfaceTreeNode;

                if (e.Data.GetDataPresent(typeof(NvTreeNode)) || e.Data.GetDataPresent(typeof(CpTreeNode)))
                {
                    var nvt = e.Data.GetData(typeof(NvTreeNode)) as NvTreeNode;

                    if (nvt != null)
                    {
                        if (interfaceTreeNode != null && interfaceTreeNode.Parent == nvt.Parent && interfaceTreeNode is NvTreeNode)
                        {
                            retVal = true;
                        }
                    }
                    else
                    {
                        var cpt = e.Data.GetData(typeof(CpTreeNode)) as CpTreeNode;
                        if (cpt != null)
                        {
                            if (interfaceTreeNode != null && interfaceTreeNode.Parent == cpt.Parent && interfaceTreeNode is CpTreeNode)
                            {
                                retVal = true;
                            }
                        }
                    }
                }

                if (e.Data.GetDataPresent(typeof(LonMarkObjectTreeNode)))
                {
                    //drop the LonMarkObject onto an LMO node anywhere but the node object
                    if (interfaceTreeNode != null && interfaceTreeNode != NodeObjectTreeNode && interfaceTreeNode.Object is LonMarkObject)
                    {
                        retVal = true;
                    }
                }
            }

            // Any case not matched above shows the no-drop cursor.
            e.Effect = retVal ? DragDropEffects.Move : DragDropEffects.None;
        }
    }
}
