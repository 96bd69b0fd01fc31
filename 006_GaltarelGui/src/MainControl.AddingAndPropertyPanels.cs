/*
 * Builds and edits a LonMark interface model, in which LonMarkObjects own network variables (NVs)
 * and configuration properties (CPs) and NVs own CPs, from templates picked in a resource tree,
 * and keeps the interface tree view and property panels in step with that model. The move-right
 * button or a double-click calls AddResource, which works out the target owner from the selected
 * interface node and then calls one of the AddNetworkVariable / AddConfigurationProperty
 * overloads. It then calls RebuildTreeNode to recreate the affected tree nodes and selects the new
 * one. The Update*PropertyPanel methods copy an object's values into the panel controls, and the
 * Apply* methods write them back. CanMove and UpdateButtons work out which move buttons are
 * enabled for the current selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Galtarel.Gui.ResourceData;
using who.LonMark.Xif;
using ConfigurationProperty = Galtarel.Gui.ConfigurationProperty;
using DialogResult = System.Windows.Forms.DialogResult;
using FunctionalProfile = Galtarel.Gui.ResourceData.FunctionalProfile;
using LonMarkObject = Galtarel.Gui.LonMarkObject;
using Modificator = Galtarel.Gui.Modificator;
using NetworkVariable = Galtarel.Gui.NetworkVariable;
using NetworkVariableType = Galtarel.Gui.ResourceData.NetworkVariableType;

namespace Galtarel.Gui
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Adds a CP built from a catalog CP template. When the template has AppliesTo, the CP is
        /// attached to the owner's NV whose OriginalName matches. If no such NV exists, the user is
        /// asked whether to create it first. Without AppliesTo, the CP goes on the LonMarkObject
        /// itself. Returns null when the user declines or no functional profile template is found.
        /// </summary>
        private ConfigurationProperty AddConfigurationProperty(LonMarkObject lmo, ResourceData.ConfigurationProperty cpt)
        {
            if (cpt.AppliesTo != null)
            {
                var cp = new ConfigurationProperty(cpt);
                // The unique name only changes Name. The lookups below compare OriginalName, so
                // renaming does not affect duplicate detection.
                cp.Name = GetUniqueNvName(cp.Name);

                var nv = lmo.NetworkVariables.FirstOrDefault(n => n.OriginalName == cpt.AppliesTo.ProgrammaticName);
                if (nv != null)
                {
                    // A CP with the same OriginalName already on the NV is not added again, but
                    // the new cp is still returned to the caller.
                    if (!nv.ConfigurationProperties.Any(x => x.OriginalName == cpt.ProgrammaticName))
                        nv.ConfigurationProperties.Add(cp);
                }
                else
                {
                    var dialogRslt = MessageBox.Show(
                        string.Format(Properties.Resources.MainControl_MsgBoxNvForCpNotFound,
                            cpt.AppliesTo.ProgrammaticName, cp.OriginalName), Utils.GetProductName(),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Answering No leaves the model unchanged and returns null, so the caller does
                    // not rebuild the tree.
                    if (dialogRslt == DialogResult.No)
                        return null;

                    // Creates the missing NV from the AppliesTo template and then runs this method
                    // again, so the second pass can look up that NV and attach the CP to it.
                    AddNetworkVariable(lmo, cpt.AppliesTo);
                    return AddConfigurationProperty(lmo, cpt);
                }

                return cp;
            }

            // Object-level branch, used when the template names no NV to apply to.
            var cp2 = new ConfigurationProperty(cpt);
            cp2.Name = GetUniqueNvName(cp2.Name);

            // As with NV-level CPs, a duplicate OriginalName is skipped and cp2 is still returned.
            if (!lmo.ConfigurationProperties.Any(x => x.OriginalName == cp2.OriginalName))
            {
                // The returned template is used only as an existence check: the CP is added only
                // when the catalog has a functional profile template for this object.
                var fpt = ResourceApiHelpers.GetTemplate(LonInterface.Catalog, lmo);
                if (fpt != null)
                    lmo.ConfigurationProperties.Add(cp2);
                else
                {
                    // Reports the failure to the Trace listeners and returns null without touching
                    // the model.
                    Trace.Assert(false, "Could not find FPT where this CP belongs to.");
                    return null;
                }
            }

            return cp2;
        }

        /// <summary>
        /// An index of -1 means append at the end.
        /// </summary>
        private NetworkVariable AddNetworkVariable(LonMarkObject lmo, ResourceData.NetworkVariableType nvt)
        {
            return AddNetworkVariable(lmo, nvt, -1);
        }

        /// <summary>
        /// Creates an NV whose direction is taken from _lastNvDirection and gives it a unique name.
        /// A negative index or one past Count appends; 0..Count inserts. For example, with 3 NVs,
        /// index 5 appends as the fourth, while index 1 inserts before the current second NV.
        /// </summary>
        private NetworkVariable AddNetworkVariable(LonMarkObject lmo, ResourceData.NetworkVariableType nvt, int index)
        {
            var nv = new NetworkVariable(nvt, _lastNvDirection) {Name = GetUniqueNvName(nvt.ProgrammaticName)};

            if (index < 0 || index > lmo.NetworkVariables.Count)
                lmo.NetworkVariables.Add(nv);
            else
                lmo.NetworkVariables.Insert(index, nv);

            return nv;
        }

        /// <summary>
        /// An index of -1 appends the CP to the NV's list.
        /// </summary>
        private ConfigurationProperty AddConfigurationProperty(NetworkVariable nv, ResourceData.NetworkVariableType cpt)
        {
            return AddConfigurationProperty(nv, cpt, -1);
        }

        /// <summary>
        /// Uses the same index rules as AddNetworkVariable. The default value lines are computed
        /// after the CP is in the NV's list, using the element count that LonInterface reports for
        /// it.
        /// </summary>
        private ConfigurationProperty AddConfigurationProperty(NetworkVariable nv, ResourceData.NetworkVariableType cpt,
            int index)
        {
            var cp = new ConfigurationProperty(cpt) {Name = GetUniqueNvName(cpt.ProgrammaticName)};

            if (index < 0 || index > nv.ConfigurationProperties.Count)
                nv.ConfigurationProperties.Add(cp);
            else
                nv.ConfigurationProperties.Insert(index, cp);

            cp.UpdateDefaultValueLines(cpt, nv, LonInterface.GetCpElementCount(cp));
            return cp;
        }

        /// <summary>
        /// An index of -1 appends the CP to the object's own CP list.
        /// </summary>
        private ConfigurationProperty AddConfigurationProperty(LonMarkObject lmo, ResourceData.NetworkVariableType cpt)
        {
            return AddConfigurationProperty(lmo, cpt, -1);
        }

        /// <summary>
        /// Object-level variant. Unlike the NV-level overload, it does not compute default value
        /// lines.
        /// </summary>
        private ConfigurationProperty AddConfigurationProperty(LonMarkObject lmo, ResourceData.NetworkVariableType cpt,
            int index)
        {
            var cp = new ConfigurationProperty(cpt) {Name = GetUniqueNvName(cpt.ProgrammaticName)};

            if (index < 0 || index > lmo.ConfigurationProperties.Count)
                lmo.ConfigurationProperties.Add(cp);
            else
                lmo.ConfigurationProperties.Insert(index, cp);

            return cp;
        }

        /// <summary>
        /// Fills the controls shared by every object type. updatingCommonProperties is true while
        /// the controls are being set and is cleared in finally, even if a step throws, so other
        /// handlers can tell programmatic changes from user edits.
        /// </summary>
        private void UpdateCommonPropertyPanel(ConfigurableObject co)
        {
            try
            {
                updatingCommonProperties = true;

                coNameTextBox.Text = co.Name;
                // Names of NVs, and of CPs implemented as NVs, are capped at 16 characters; all
                // other names get 128.
                coNameTextBox.MaxLength = (co is NetworkVariable || co is ConfigurationProperty &&
                                           ((ConfigurationProperty) co).ImplementAsNv)
                    ? 16
                    : 128;
                coTemplateNameLabel.Text = co.TemplateName;
                // The name is read-only while the virtual functional block node is selected, and
                // the whole common panel is hidden for its object.
                coNameTextBox.Enabled = CurrentObjectNode != VirtualFunctionalBlockTreeNode;

                commonPropertyPanel.Visible = (co != VirtualFunctionalBlockTreeNode.Object);

                var parent = LonInterface.FindParent(co);
                var parentHasElementCount = parent != null && parent.ElementCount.HasValue;
                // Because this constant is false, the conditions below reduce to: element count is
                // editable only for unlocked, non-optional objects whose parent has no element
                // count. If the parent has one, its count is shown instead. For example, a parent
                // count of 4 shows 4, checked and disabled; no counts anywhere shows 1, unchecked.
                const bool cpImplementAsNv = false;
                coElementCountCheckBox.Enabled = coElementCountUpDown.Enabled = !co.IsLocked && !co.IsOptional &&
                                                                                (!parentHasElementCount ||
                                                                                 cpImplementAsNv);
                coElementCountUpDown.Value = (decimal) (parentHasElementCount && !cpImplementAsNv
                    ? (parent.ElementCount ?? 1)
                    : (co.ElementCount ?? 1));
                coElementCountCheckBox.Checked = parentHasElementCount && !cpImplementAsNv
                    ? parent.ElementCount.HasValue : co.ElementCount.HasValue;
                // The numeric control is usable only when the checkbox is both checked and
                // enabled.
                coElementCountUpDown.Enabled = coElementCountCheckBox.Checked && coElementCountCheckBox.Enabled;

                // CPs never edit element count through this panel, so ApplyCommonProperties also
                // leaves their count untouched.
                if (co is ConfigurationProperty)
                {
                    coElementCountCheckBox.Enabled = coElementCountUpDown.Enabled = false;
                }

                var nv = co as NetworkVariable;
                // The Inherits selector appears only for NVs without a TemplateIdentifier. Item 0
                // stands for "no inheritance".
                if (nv != null && nv.TemplateIdentifier == null)
                {
                    nvInheritsComboBox.Visible = true;
                    if (nv.Inherits == null)
                    {
                        nvInheritsComboBox.SelectedIndex = 0;
                    }
                    else
                    {
                        // Matches items by Identifier. If nothing matches, selected is null and
                        // the combo box ends up with no selection.
                        var selected = nvInheritsComboBox.Items.Cast<NvComboBoxItem>().Where(x => x.Identifier != null)
                                                                                  .FirstOrDefault(
                                                                                      x => x.Identifier.Equals(
                                                                                          nv.Inherits));
                        nvInheritsComboBox.SelectedItem = selected;
                    }
                }
                else
                {
                    nvInheritsComboBox.Visible = false;
                }
            }
            finally
            {
                updatingCommonProperties = false;
            }
        }

        /// <summary>
        /// Writes the name in every case. Element count is written only when its checkbox is
        /// enabled, which is false for CPs and for locked or optional objects.
        /// </summary>
        private void ApplyCommonProperties(ConfigurableObject co)
        {
            co.Name = coNameTextBox.Text;
            if (coElementCountCheckBox.Enabled)
            {
                // An unchecked box stores null, meaning no element count.
                co.ElementCount = coElementCountCheckBox.Checked ? (int?) coElementCountUpDown.Value : null;

                if (co is LonMarkObject)
                {
                    // if we going to set the elementcount to a new value for an lmo then the children should be updated
                    // because of elementcount update there could be changes to elementcount values for children
                    var lmo = co as LonMarkObject;
                    // Giving an object an element count clears the counts of all its NVs and CPs.
                    // This matches UpdateCommonPropertyPanel, which shows the parent's count and
                    // disables the children's controls while the parent has one.
                    if (co.ElementCount != null)
                    {
                        foreach (var child in lmo.NetworkVariables.Cast<ConfigurableObject>()
                                 .Concat(lmo.ConfigurationProperties.Cast<ConfigurableObject>()))
                        {
                            child.ElementCount = null;
                        }
                    }
                }
            }

            // Update visuals
            interfaceTreeView.BeginUpdate();
            // Every node in the interface tree is refreshed, not only the edited one, because an
            // object's change can alter how its children are displayed. BeginUpdate/EndUpdate
            // stops the tree from repainting once per node.
            foreach (var itn in GetInterfaceTreeNodes(interfaceTreeView.Nodes))
            {
                itn.RefreshVisuals();
            }

            interfaceTreeView.EndUpdate();
        }

        /// <summary>
        /// Fills the common controls first, then the NV-specific ones. Input NVs cannot set
        /// priority, service or modificator. Direction can be changed only if the NV is neither
        /// locked nor direction-locked.
        /// </summary>
        private void UpdateNvPropertyPanel(NetworkVariable nv)
        {
            UpdateCommonPropertyPanel(nv);

            var isInput = nv.Direction == Direction.Input;

            nvPriorityCheckBox.Enabled = !isInput;
            nvServiceComboBox.Enabled = nvServiceCaptionLabel.Enabled = !isInput;
            nvModificatorComboBox.Enabled = nvModificatorCaptionLabel.Enabled = !isInput;

            nvServiceComboBox.SelectedIndex = FindEnumIndex(nvServiceComboBox, nv.ServiceType);
            nvDirectionComboBox.SelectedIndex = FindEnumIndex(nvDirectionComboBox, nv.Direction);
            nvModificatorComboBox.SelectedIndex = FindEnumIndex(nvModificatorComboBox, nv.Modificator);
            nvDirectionComboBox.Enabled = nvDirectionCaptionLabel.Enabled = !nv.IsLocked && !nv.IsDirectionLocked;

            nvPriorityCheckBox.Checked = nv.IsPriority;
        }

        /// <summary>
        /// Linear search for the item holding value v. Every item must be a
        /// TranslatedEnumValue&lt;TEnum&gt;, or the foreach cast throws. Returns -1 when v is
        /// absent, which clears the combo box's selection.
        /// </summary>
        private int FindEnumIndex<TEnum>(ComboBox cb, TEnum v)
        {
            var i = 0;
            foreach (TranslatedEnumValue<TEnum> e in cb.Items)
            {
                if (e.Value.Equals(v))
                    return i;
                i++;
            }

            return -1;
        }

        /// <summary>
        /// ValidateNvInheritEntry runs before the selection is read. Inherits changes only when an
        /// NvComboBoxItem is selected; otherwise the previous value stays.
        /// </summary>
        private void ApplyNvProperties(NetworkVariable nv)
        {
            if (nvInheritsComboBox.Visible)
            {
                ValidateNvInheritEntry();
                var item = nvInheritsComboBox.SelectedItem as NvComboBoxItem;
                if (item != null)
                {
                    nv.Inherits = item.Identifier;
                }
            }
            // The explicit casts rely on TranslatedEnumValue's conversion to the underlying enum
            // value.
            nv.ServiceType = (ServiceType) ((TranslatedEnumValue<ServiceType>) nvServiceComboBox.SelectedItem);
            nv.Direction = (Direction) ((TranslatedEnumValue<Direction>) nvDirectionComboBox.SelectedItem);
            nv.Modificator = (Modificator) ((TranslatedEnumValue<Modificator>) nvModificatorComboBox.SelectedItem);
            nv.IsPriority = nvPriorityCheckBox.Checked;

            // Runs last, so the tree refresh inside it sees the NV fields written above.
            ApplyCommonProperties(nv);
        }

        /// <summary>
        /// Each flag checkbox is checked when its bit is set in Restrictions; for example,
        /// Constant|ResetRequired checks exactly those two boxes.
        /// </summary>
        private void UpdateCpPropertyPanel(ConfigurationProperty cp)
        {
            UpdateCommonPropertyPanel(cp);

            cpImplementAsNvCheckBox.Checked = cp.ImplementAsNv;

            // Flags
            cpFlagConstantCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.Constant) ==
                                             CpRestrictionFlags.Constant;
            cpFlagDeviceOfflineCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.DeviceOffline) ==
                                                  CpRestrictionFlags.DeviceOffline;
            cpFlagDeviceSpecificCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.DeviceSpecific) ==
                                                   CpRestrictionFlags.DeviceSpecific;
            cpFlagFbDisabledCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.FunctionBlockDisabled) ==
                                               CpRestrictionFlags.FunctionBlockDisabled;
            cpFlagManufacturingOnlyCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.ManufacturingOnly) ==
                                                      CpRestrictionFlags.ManufacturingOnly;
            cpFlagResetRequiredCheckBox.Checked = (cp.Restrictions & CpRestrictionFlags.ResetRequired) ==
                                                  CpRestrictionFlags.ResetRequired;

            UpdateCpDefaultValueLabel(cp);
        }

        private void ApplyCpProperties(ConfigurationProperty cp)
        {
            // The common values, including the tree refresh, are applied before ImplementAsNv and
            // Restrictions are written.
            ApplyCommonProperties(cp);
            cp.ImplementAsNv = cpImplementAsNvCheckBox.Checked;

            // Restrictions is rebuilt from the checkboxes rather than modified in place. It starts
            // from Constant or NoRestrictions and ORs in each checked flag; for example, checking
            // Constant and ResetRequired gives Constant|ResetRequired. Bits without a checkbox are
            // not carried over.
            cp.Restrictions = cpFlagConstantCheckBox.Checked ? CpRestrictionFlags.Constant : CpRestrictionFlags.NoRestrictions;
            cp.Restrictions = cp.Restrictions |
                              (cpFlagDeviceOfflineCheckBox.Checked ? CpRestrictionFlags.DeviceOffline : 0);
            cp.Restrictions = cp.Restrictions |
                              (cpFlagDeviceSpecificCheckBox.Checked ? CpRestrictionFlags.DeviceSpecific : 0);
            cp.Restrictions = cp.Restrictions |
                              (cpFlagFbDisabledCheckBox.Checked ? CpRestrictionFlags.FunctionBlockDisabled : 0);
            cp.Restrictions = cp.Restrictions |
                              (cpFlagManufacturingOnlyCheckBox.Checked ? CpRestrictionFlags.ManufacturingOnly : 0);
            cp.Restrictions = cp.Restrictions |
                              (cpFlagResetRequiredCheckBox.Checked ? CpRestrictionFlags.ResetRequired : 0);
        }


        /// <summary>
        /// Reports whether the current object can move up or down within its owning list and
        /// returns that list. offset is the number of tree nodes that come before the list's items
        /// inside the parent node. It is 0 except for object-level CPs.
        /// </summary>
        private void CanMove(out bool canMoveUp, out bool canMoveDown, out IList collection, out int offset)
        {
            collection = null;
            canMoveUp = false;
            canMoveDown = false;
            offset = 0;

            var nv = CurrentObject as NetworkVariable;
            if (nv != null)
            {
                // NVs are assumed to sit directly under their LonMarkObject's tree node.
                var lmo = CurrentObjectNode.ParentInterfaceTreeNode.Object as LonMarkObject;
                var index = lmo.NetworkVariables.IndexOf(nv);

                if (index > 0)
                    canMoveUp = true;
                if (index < lmo.NetworkVariables.Count - 1)
                    canMoveDown = true;

                collection = lmo.NetworkVariables;
            }
            else
            {
                var cp = CurrentObject as ConfigurationProperty;
                if (cp != null)
                {
                    var lmo = CurrentObjectNode.ParentInterfaceTreeNode.Object as LonMarkObject;
                    var parentNv = CurrentObjectNode.ParentInterfaceTreeNode.Object as NetworkVariable;

                    var cpList = lmo != null ? lmo.ConfigurationProperties : parentNv.ConfigurationProperties;

                    // RebuildTreeNode lists an object's NVs before its CPs, so an object-level
                    // CP's tree position equals its list index plus the NV count. For example,
                    // with 3 NVs, the CP at list index 1 is tree child 4.
                    if (parentNv == null && lmo != null)
                    {
                        offset = lmo.NetworkVariables.Count;
                    }

                    var index = cpList.IndexOf(cp);

                    if (index > 0)
                        canMoveUp = true;
                    if (index < cpList.Count - 1)
                        canMoveDown = true;

                    collection = cpList;
                }
                else
                {
                    var lmo = CurrentObject as LonMarkObject;
                    if (lmo != null)
                    {
                        // The node object and the virtual functional block cannot move, and the
                        // bounds keep the first and last list entries in place. For example, with
                        // 5 objects, index 1 cannot move up, index 3 cannot move down, and 2 can
                        // move both ways. The list is still returned for the fixed objects, with
                        // both flags false.
                        if (lmo != NodeObjectTreeNode.Object && lmo != VirtualFunctionalBlockTreeNode.Object)
                        {
                            var index = LonInterface.LonMarkObjects.IndexOf(lmo);
                            if (index > 1)
                                canMoveUp = true;
                            if (index < LonInterface.LonMarkObjects.Count - 2)
                                canMoveDown = true;
                        }

                        collection = LonInterface.LonMarkObjects;
                    }
                }
            }
        }

        /// <summary>
        /// Only the two move flags from CanMove are used here. Remove (left) is enabled for any
        /// unlocked current object; add (right) is enabled when a resource node is selected in the
        /// tree that is currently visible.
        /// </summary>
        private void UpdateButtons()
        {
            bool canmoveup, canMoveDown;
            IList col;
            int offset;

            CanMove(out canmoveup, out canMoveDown, out col, out offset);

            moveUpButton.Enabled = canmoveup;
            moveDownButton.Enabled = canMoveDown;
            moveLeftButton.Enabled = CurrentObject != null && !CurrentObject.IsLocked;

            var rtn = SelectedResourceTreeNode;
            moveRightButton.Enabled = rtn != null;
        }

        /// <summary>
        /// Turns off all four move buttons at once.
        /// </summary>
        private void DisableButtons()
        {
            moveUpButton.Enabled = moveDownButton.Enabled = moveLeftButton.Enabled = moveRightButton.Enabled = false;
        }


        /// <summary>
        /// An index of -1 appends.
        /// </summary>
        private void AddResource(ResourceTreeNode rtn, InterfaceTreeNode itn)
        {
            AddResource(rtn, itn, -1);
        }

        private void AddResource(ResourceTreeNode rtn, InterfaceTreeNode itn, int index)
        {
            // A null resource node does nothing. The node's IsCp flag decides whether a type
            // template becomes an NV or a CP.
            if (rtn != null)
                AddResource(rtn.ResourceObject, itn, index, rtn.IsCp);
        }

        /// <summary>
        /// Handles only catalog NV templates placed under a LonMarkObject. It returns the first NV
        /// whose Name equals the template's programmatic name, or null in every other case.
        /// </summary>
        private ConfigurableObject AddResource(object template, ConfigurableObject parent, int index)
        {
            var nv = template as ResourceData.NetworkVariable;
            if (nv != null)
            {
                var lmo = parent as LonMarkObject;
                if (lmo != null)
                {
                    lmo.NetworkVariables.Add(new NetworkVariable(nv));
                    return lmo.NetworkVariables.FirstOrDefault(x => x.Name == nv.ProgrammaticName);
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the resource's type. Functional profiles become new objects; NV types
        /// become an NV or CP depending on isCpt; catalog NVs and CPs are added to the
        /// LonMarkObject selected in the tree.
        /// </summary>
        private void AddResource(object resource, InterfaceTreeNode itn, int index, bool isCpt)
        {
            var fp = resource as ResourceData.FunctionalProfile;
            var nvt = resource as ResourceData.NetworkVariableType;
            var nv = resource as ResourceData.NetworkVariable;
            var cp = resource as ResourceData.ConfigurationProperty;

            if (fp != null)
            {
                // The new tree node is inserted at the object's position in LonMarkObjects so tree
                // order matches list order. It is then expanded, selected and filled with its
                // children.
                var lmo = AddLonMarkObject(fp, index);
                if (lmo != null)
                {
                    var lmotn = new LonMarkObjectTreeNode(lmo);
                    interfaceTreeView.Nodes.Insert(LonInterface.LonMarkObjects.IndexOf(lmo), lmotn);
                    lmotn.Expand();
                    interfaceTreeView.SelectedNode = lmotn;
                    RebuildTreeNode(lmotn);
                }
            }
            else if (nvt != null)
            {
                LonMarkObject lmo = null;
                NetworkVariable nvparent = null;

                if (itn != null)
                {
                    lmo = itn.Object as LonMarkObject;

                    if (lmo == null)
                    {
                        // For an NV, walk up from the selected node to the nearest LonMarkObject.
                        // For example, selecting a CP under an NV climbs CP → NV → object.
                        if (!isCpt)
                        {
                            do
                            {
                                itn = itn.Parent as InterfaceTreeNode;
                                if (itn != null && itn.Object is LonMarkObject)
                                {
                                    lmo = itn.Object as LonMarkObject;
                                    break;
                                }
                            } while (itn != null);
                        }
                        else
                        {
                            // For a CP, a selected CP is replaced by its parent, which may be a
                            // LonMarkObject or an NV, so the new CP becomes its sibling.
                            if (itn.Object is ConfigurationProperty)
                            {
                                itn = itn.Parent as InterfaceTreeNode;
                            }

                            lmo = itn.Object as LonMarkObject;
                            nvparent = itn.Object as NetworkVariable;
                        }
                    }
                }

                // With no selection, or no usable owner found, items go to the virtual functional
                // block.
                if (lmo == null && nvparent == null)
                {
                    lmo = VirtualFunctionalBlockTreeNode.Object as LonMarkObject;
                    itn = VirtualFunctionalBlockTreeNode;
                }

                if (!isCpt)
                {
                    // Create NV
                    var newNv = AddNetworkVariable(lmo, nvt, index);
                    // The owner's node is rebuilt and the new item's node is selected by comparing
                    // object references.
                    if (newNv != null)
                    {
                        RebuildTreeNode(itn);
                        interfaceTreeView.SelectedNode =
                            itn.Nodes.OfType<InterfaceTreeNode>().FirstOrDefault(node => node.Object == newNv);
                    }
                }
                else
                {
                    // Check if parent already has cpt
                    if (lmo != null)
                    {
                        // An owner may hold only one CP per template name; a second request
                        // returns without any change.
                        if (lmo.ConfigurationProperties.Any(x => x.TemplateName == nvt.ProgrammaticName))
                            return;
                    }
                    else
                    {
                        // Same check when the owner is an NV.
                        if (nvparent.ConfigurationProperties.Any(x => x.TemplateName == nvt.ProgrammaticName))
                            return;
                    }

                    // Create CP
                    var newCp = (lmo != null)
                        ? AddConfigurationProperty(lmo, nvt, index)
                        : AddConfigurationProperty(nvparent, nvt, index);

                    // Rebuilds the owner's node and selects the new CP, as for NVs.
                    if (newCp != null)
                    {
                        RebuildTreeNode(itn);
                        interfaceTreeView.SelectedNode =
                            itn.Nodes.OfType<InterfaceTreeNode>().FirstOrDefault(node => node.Object == newCp);
                    }
                }
            }
            else if (nv != null || cp != null)
            {
                // Create NV or CP as out of thin air, if IF contains at least one NV
                var lmo = itn.Object as LonMarkObject;
                // co stays null if the selected node's object is not a LonMarkObject or nothing
                // was added. The search below then looks for a node whose Object is null.
                ConfigurableObject co = null;

                if (nv != null)
                {
                    if (lmo != null)
                    {
                        // A catalog NV is added only under a LonMarkObject, and the tree is
                        // rebuilt only when something was returned.
                        co = AddNetworkVariable(lmo, nv);

                        if (co != null)
                            RebuildTreeNode(itn);
                    }
                }
                else if (cp != null && lmo != null)
                {
                    // Uses the AppliesTo-aware overload, which may prompt the user and may attach
                    // the CP to one of the object's NVs.
                    co = AddConfigurationProperty(lmo, cp);

                    if (co != null)
                        RebuildTreeNode(itn);
                }

                interfaceTreeView.SelectedNode = FindInterfaceTreeNode(itn.Nodes, co);
            }
        }

        /// <summary>
        /// Lazy depth-first pre-order walk: each node is yielded before its descendants, and
        /// non-InterfaceTreeNode nodes and their subtrees are skipped.
        /// </summary>
        private IEnumerable<InterfaceTreeNode> GetInterfaceTreeNodes(TreeNodeCollection nodes)
        {
            foreach (var node in nodes.OfType<InterfaceTreeNode>())
            {
                yield return node;
                foreach (var child in GetInterfaceTreeNodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Depth-first search by reference equality. Returns the first match in pre-order, or null.
        /// </summary>
        private InterfaceTreeNode FindInterfaceTreeNode(TreeNodeCollection nodes, ConfigurableObject co)
        {
            foreach (var itn in nodes.OfType<InterfaceTreeNode>())
            {
                if (itn.Object == co)
                    return itn;
                var itn2 = FindInterfaceTreeNode(itn.Nodes, co);
                if (itn2 != null)
                    return itn2;
            }

            return null;
        }

        /// <summary>
        /// Recreates the node's children from the model: an object's NVs then its CPs, or an NV's
        /// CPs. It then recurses so CP nodes under each NV are built too. The tree therefore drops
        /// any expansion or selection state it held below this node.
        /// </summary>
        private void RebuildTreeNode(InterfaceTreeNode itn)
        {
            if (itn == null)
                return;

            itn.Nodes.Clear();
            itn.Text = itn.Object.DisplayName;

            var lmo = itn.Object as LonMarkObject;
            var nv = itn.Object as NetworkVariable;

            if (lmo != null)
            {
                itn.Nodes.AddRange(lmo.NetworkVariables.Select(n => new NvTreeNode(n)).ToArray());
                itn.Nodes.AddRange(lmo.ConfigurationProperties.Select(c => new CpTreeNode(c)).ToArray());
            }
            else if (nv != null)
            {
                itn.Nodes.AddRange(nv.ConfigurationProperties.Select(c => new CpTreeNode(c)).ToArray());
            }

            // Recursive
            foreach (var node in itn.Nodes)
                RebuildTreeNode(node as InterfaceTreeNode);
        }

        /// <summary>
        /// Reads from whichever resource tree is visible. Returns null when the selected node is
        /// not a ResourceTreeNode.
        /// </summary>
        private ResourceTreeNode SelectedResourceTreeNode
        {
            get
            {
                return (filteredResourceTreeView.Visible ? filteredResourceTreeView.SelectedNode : resourceTreeView.SelectedNode) as
                    ResourceTreeNode;
            }
        }

        /// <summary>
        /// The first LonMarkObject node in the tree is taken as the node object.
        /// </summary>
        private LonMarkObjectTreeNode NodeObjectTreeNode
        {
            get { return interfaceTreeView.Nodes.OfType<LonMarkObjectTreeNode>().FirstOrDefault(); }
        }

        /// <summary>
        /// The virtual functional block is found by its name prefix; an object not named with
        /// "Virtual" at the start is not found.
        /// </summary>
        private LonMarkObjectTreeNode VirtualFunctionalBlockTreeNode
        {
            get
            {
                return interfaceTreeView.Nodes.OfType<LonMarkObjectTreeNode>()
                    .FirstOrDefault(x => x.LonMarkObject.Name.StartsWith("Virtual"));
            }
        }

        /// <summary>
        /// Changing the selection re-evaluates the add button.
        /// </summary>
        private void filteredResourceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Same re-evaluation for the unfiltered tree.
        /// </summary>
        private void resourceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateButtons();
        }


        /// <summary>
        /// Adds the selected resource relative to the current interface node, appending at the end.
        /// </summary>
        private void moveRightButton_Click(object sender, EventArgs e)
        {
            AddResource(SelectedResourceTreeNode, CurrentObjectNode);
        }

        private void moveLeftButton_Click(object sender, EventArgs e)
        {
            // Removing is delegated to the context menu's remove handler.
            removeInterfaceMenuItem_Click(sender, e);
        }

        private void filteredResourceTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double-click adds only when the add button would be enabled, and uses the clicked
            // node rather than the selected one.
            if (moveRightButton.Enabled)
                AddResource(e.Node as ResourceTreeNode, CurrentObjectNode);
        }
    }
}
