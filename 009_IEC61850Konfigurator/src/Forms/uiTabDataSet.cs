/*
 * Keeps the global list CGlobal.glDataSet editable: lbxDSDataSets shows each set's sFullName in
 * the same order as that list, so every handler uses lbxDSDataSets.SelectedIndex directly as the
 * index into CGlobal.glDataSet, and any insert or removal must change both together. Entries are
 * added to the selected set from the configuration tree tvDSKonigTreeView by drag-and-drop,
 * double-click or the ">>" button, and removed again with Delete, Backspace or "<<". TreeViewSort
 * rebuilds the configuration tree so that attributes under each logical node are grouped by their
 * sFC value, then lets every data set check its entries against the new nodes. Changes are
 * reported to the host through the events TreeNodeSelected, DataSetNameChanged and DataSetChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using IEC61850Konfigurator;

namespace IEC61850Konfigurator.Forms
{
    public partial class uiTabDataSet : UserControl
    {
        //Delegate-Funktion zur Übergabe des Node-Typs und des ausgewählten Knotens
        //z.B. zur Anzeige des kontextsensitiven Pop-Up-Menüs beim rechten Mausklick
        public delegate void TreeNodeSelectedEventHandler(string sNodeType, TreeNode tnSelectedNode);
        /// <summary>
        /// Raised from tvDSKonigTreeView_AfterSelect with the runtime type name of the selected
        /// node (e.g. "CdataObject") and the node itself, whenever someone has subscribed.
        /// </summary>
        public event TreeNodeSelectedEventHandler TreeNodeSelected;

        /// <summary>
        /// Rename passes the old and the new sFullName; deleting a set used by a report block
        /// passes that block's sDataSet as old name and an empty string as new name.
        /// </summary>
        public delegate void DataSetNameChangedEventHandler(string sOldName, string sNewName);
        public event DataSetNameChangedEventHandler DataSetNameChanged;

        /// <summary>
        /// Receives the sFullName of the selected set after entries were dropped, added by
        /// double-click or removed.
        /// </summary>
        public delegate void DataSetChangedEventHandler(string sDataSetName);
        public event DataSetChangedEventHandler DataSetChanged;

        /// <summary>
        /// Last node selected in tvDSKonigTreeView, written only by tvDSKonigTreeView_AfterSelect;
        /// it is null until the first selection, and the double-click and "&gt;&gt;" paths read it.
        /// </summary>
        TreeNode gtnDSCurrentNode;

        public uiTabDataSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refills the tab from the global state; the name box and the entry tree are cleared first
        /// so nothing of a previous project stays visible when the list turns out empty.
        /// </summary>
        public void InitDataSetTab()
        {
            tbxDataSet_DynamicCount.Text = CGlobal.gsDynamicDSSize;
            lbxDSDataSets.Items.Clear();
            foreach (CdataSet clsDataSetTemp in CGlobal.glDataSet)
            {
                // Added in list order, which keeps list index and CGlobal.glDataSet index the
                // same.
                lbxDSDataSets.Items.Add(clsDataSetTemp.sFullName);
            }
            tbxDataSet_Name.Text = "";
            tvDSDataSet.Nodes.Clear();
            if (lbxDSDataSets.Items.Count != 0)
            {
                // Setting the index raises lbxDSDataSets_SelectedIndexChanged, which draws the
                // first set's entries and puts its sName into the name box; with an empty list
                // both stay blank.
                lbxDSDataSets.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Redraws the entries of the selected set for callers outside the control, the same step
        /// the list's selection handler takes; nothing happens without a selection.
        /// </summary>
        public void ShowSelectedNode()
        {
            if ((lbxDSDataSets.SelectedIndex != -1) & (CGlobal.glDataSet != null))
            {
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].ShowAllNodes(tvDSDataSet);
            }
        }

        /// <summary>
        /// Appends a new set named with the lowest free number, then adds its sFullName at the end
        /// of the list so both lists stay aligned; the new entry is not selected.
        /// </summary>
        private void btnDataSet_Neu_Click(object sender, EventArgs e)
        {
            String sNodeName = "";
            Boolean bNameFound = true;
            int nCount = 0;

            // Tries DataSet_0, DataSet_1, ... against every sName until one is unused; with
            // DataSet_0 and DataSet_2 present, 0 is taken, 1 is free, so the loop ends with
            // "DataSet_1".
            while (bNameFound)
            {
                sNodeName = "DataSet_" + nCount;
                bNameFound = false;
                foreach (CdataSet clsTemp in CGlobal.glDataSet)
                {
                    if (sNodeName == clsTemp.sName)
                    {
                        bNameFound = true;
                        break;
                    }
                }

                // Counted up on every pass, including the one that found a free name, so the loop
                // always moves on and ends as soon as a name is free.
                nCount += 1;
            }

            CdataSet clsDataSetNode = new CdataSet(sNodeName);

            CGlobal.glDataSet.Add(clsDataSetNode);
            lbxDSDataSets.Items.Add(clsDataSetNode.sFullName);
            CGlobal.ProjectChanged = true;
        }

        /// <summary>
        /// Deletes the selected set after checking report blocks that refer to it; nTemp keeps the
        /// old position so a neighbour can be selected afterwards.
        /// </summary>
        private void btnDataSet_Loeschen_Click(object sender, EventArgs e)
        {
            DialogResult Result;
            String sMsgText = "";
            int nTemp = lbxDSDataSets.SelectedIndex;

            if (lbxDSDataSets.SelectedIndex != -1)
            {
                //prüfe ob DataSet in einem ReportCtrlBlock verwendet wird
                foreach (CreportBlock clsReportCtrlBlock in CGlobal.glReportBlock)
                {
                    // Report blocks refer to a set by the list text, which is the set's sFullName,
                    // not its sName.
                    if(clsReportCtrlBlock.sDataSet == lbxDSDataSets.SelectedItem.ToString())
                    {
                        sMsgText = CXMLPrgDescription.GetElementText("sMsg_DeleteDataSet");
                        // The "###" placeholder in the localized text is replaced by the report
                        // block's name.
                        sMsgText = sMsgText.Replace("###", clsReportCtrlBlock.sName);

                        Result = MessageBox.Show(sMsgText, CXMLPrgDescription.GetElementText("sMsg_Caution"), 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        // Answering No for any one block cancels the whole delete, also for blocks
                        // already confirmed before it.
                        if(Result == DialogResult.No)
                        {
                            return;
                        }
                        else if (Result == DialogResult.Yes)
                        {
                            // The empty new name tells the listener that the block loses its data
                            // set reference.
                            DataSetNameChanged(clsReportCtrlBlock.sDataSet, "");
                        }
                    }
                }

                // Removed at the list index, then the list box is rebuilt from CGlobal.glDataSet
                // so it matches the shortened list.
                CGlobal.glDataSet.RemoveAt(lbxDSDataSets.SelectedIndex);
                lbxDSDataSets.Items.Clear();
                foreach (CdataSet clsDataSetTemp in CGlobal.glDataSet)
                {
                    lbxDSDataSets.Items.Add(clsDataSetTemp.sFullName);
                }
                tvDSDataSet.Nodes.Clear();
                tbxDataSet_Name.Text = "";
                // Keeps the same position so the next set moves into place; with three sets and
                // index 2 deleted, the count is 2, so 2 is not below it and index 1 is selected;
                // an emptied list gets -1, i.e. no selection.
                if (nTemp < lbxDSDataSets.Items.Count)
                {
                    lbxDSDataSets.SelectedIndex = nTemp;
                }
                else
                {
                    lbxDSDataSets.SelectedIndex = lbxDSDataSets.Items.Count - 1;
                }

                CGlobal.ProjectChanged = true;
            }
        }

        private void lbxDSDataSets_KeyDown(object sender, KeyEventArgs e)
        {
            // Key values 46 and 8 are Keys.Delete and Keys.Back; the delete handler does not read
            // its EventArgs, so null is passed.
            if ((e.KeyValue == 46) || (e.KeyValue == 8))
            {
                btnDataSet_Loeschen_Click(sender, null);
            }
        }

        /// <summary>
        /// Shows the move cursor only when the dragged data holds a CdataObject or CdataAttribute;
        /// any other data is refused.
        /// </summary>
        private void tvDSKonigTreeView_DragEnter(object sender, DragEventArgs e)
        {
            if ((e.Data.GetDataPresent(typeof(CdataObject))) || (e.Data.GetDataPresent(typeof(CdataAttribute))))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Same filter as on the configuration tree, so only data objects and attributes can be
        /// dropped into the entry tree.
        /// </summary>
        private void tvDSDataSet_DragEnter(object sender, DragEventArgs e)
        {
            if ((e.Data.GetDataPresent(typeof(CdataObject))) || (e.Data.GetDataPresent(typeof(CdataAttribute))))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Only a left-button drag starts; the node itself is handed to DoDragDrop, so the data is
        /// stored under the node's runtime type, which is what GetDataPresent(typeof(CdataObject))
        /// and typeof(CdataAttribute) look for.
        /// </summary>
        private void tvDSKonigTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DoDragDrop(e.Item, DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Adds the dropped node to the selected set through the set's DropNewTreeNode and then
        /// refreshes list text and listeners.
        /// </summary>
        private void tvDSDataSet_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode tnMovedNode = new TreeNode();
            CdataAttribute GSENode;

            if (e.Data.GetDataPresent(typeof(CdataObject)))
            {
                tnMovedNode = (TreeNode)e.Data.GetData(typeof(CdataObject));
                foreach (TreeNode tnLeaf in tnMovedNode.Nodes)
                {
                    // A data object with any child shown with image 5 (the "Section_DADO.bmp" key
                    // of ilTreeNode) is refused without change, the same rule the double-click
                    // path applies.
                    if (tnLeaf.ImageIndex == 5)
                    {
                        return;
                    }
                }
            }
            else if (e.Data.GetDataPresent(typeof(CdataAttribute)))
            {
                GSENode = (CdataAttribute)e.Data.GetData(typeof(CdataAttribute));
                // CdataAttribute is used directly as a TreeNode, so no unpacking is needed for
                // attributes.
                tnMovedNode = GSENode;
            }

            // Without a selected set the drop changes nothing, and ProjectChanged stays as it was.
            if (lbxDSDataSets.SelectedIndex != -1)
            {
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].DropNewTreeNode(tvDSDataSet, tnMovedNode);
                // The list line is rewritten with the set's sFullName as it stands after the drop.
                lbxDSDataSets.Items[lbxDSDataSets.SelectedIndex] = 
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName;
                if (DataSetChanged != null)
                {
                    DataSetChanged(CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName);
                }
                CGlobal.ProjectChanged = true;
            }

            // EnsureVisible runs on every top-level entry in turn, so the last entry, where new
            // ones usually end up, is the one left scrolled into view.
            foreach (TreeNode tnTemp in tvDSDataSet.Nodes)
            {
                tnTemp.EnsureVisible();
            }
        }

        /// <summary>
        /// Draws the chosen set's entries and shows its sName for editing; on index -1 only the
        /// name box is cleared, so callers clear tvDSDataSet themselves.
        /// </summary>
        private void lbxDSDataSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((lbxDSDataSets.SelectedIndex != -1) & (CGlobal.glDataSet != null))
            {
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].ShowAllNodes(tvDSDataSet);
            }
            if (lbxDSDataSets.SelectedIndex != -1)
            {
                tbxDataSet_Name.Text = CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sName;
            }
            else
            {
                tbxDataSet_Name.Text = "";
            }
        }

        /// <summary>
        /// Jumps from a data set entry to the configuration node it came from.
        /// </summary>
        private void tvDSDataSet_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Requires every node in tvDSDataSet to be a CdataSetEntry.
            CdataSetEntry clsDataSetEntryNode = (CdataSetEntry)e.Node;
            tvDSKonigTreeView.BeginUpdate();
            // Collapsing the first root first means only the path to the referenced node is open
            // afterwards, since setting SelectedNode expands its parents and scrolls it into view.
            tvDSKonigTreeView.Nodes[0].Collapse();
            // This selection raises tvDSKonigTreeView_AfterSelect, so gtnDSCurrentNode and the
            // TreeNodeSelected listeners follow the jump.
            tvDSKonigTreeView.SelectedNode = clsDataSetEntryNode.tnSourceNodeRef;
            // BeginUpdate and EndUpdate around the collapse and select avoid repainting the tree
            // between the two steps.
            tvDSKonigTreeView.EndUpdate();
        }

        /// <summary>
        /// Adds the last selected configuration node to the selected set; also called by the
        /// "&gt;&gt;" button with null arguments, which this method does not read.
        /// </summary>
        private void tvDSKonigTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Compared by short type name, so only CdataAttribute and CdataObject nodes pass; e.g.
            // ClogicalNode nodes or the plain TreeNode FC groups made by TreeViewSort are ignored.
            if (gtnDSCurrentNode.GetType().Name == typeof(CdataAttribute).Name || gtnDSCurrentNode.GetType().Name == typeof(CdataObject).Name)
            {
                /*Leaf Nodes des DO-Knotens nur einmalig in die Liste eintragen*/
                if (gtnDSCurrentNode.GetType().Name == typeof(CdataObject).Name)
                {
                    foreach (TreeNode tnLeaf in gtnDSCurrentNode.Nodes)
                    {
                        if (tnLeaf.ImageIndex == 5)
                        {
                            return; //abbruch falls bereits vorhanden
                        }
                    }
                }

                // Mirrors the drop path: DropNewTreeNode, list text update, then DataSetChanged.
                if (lbxDSDataSets.SelectedIndex != -1)
                {
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].DropNewTreeNode(tvDSDataSet, gtnDSCurrentNode);
                    lbxDSDataSets.Items[lbxDSDataSets.SelectedIndex] = CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName;
                    if (DataSetChanged != null)
                    {
                        DataSetChanged(CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName);
                    }
                }

                foreach (TreeNode tnTemp in tvDSDataSet.Nodes)
                {
                    tnTemp.EnsureVisible();
                }

                // Set for any accepted object or attribute, even when no set was selected and
                // nothing was added.
                CGlobal.ProjectChanged = true;
            }
        }
        
        /// <summary>
        /// Remembers the node for the double-click and "&gt;&gt;" paths before telling listeners.
        /// </summary>
        private void tvDSKonigTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            gtnDSCurrentNode = e.Node;
            if (TreeNodeSelected != null)
            {
                TreeNodeSelected(e.Node.GetType().Name, e.Node);
            }
            
        }

        /// <summary>
        /// Enter commits the name the same way as leaving the box.
        /// </summary>
        private void tbxDataSet_Name_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                tbxDataSet_Name_Leave(null, null);
            }
        }

        /// <summary>
        /// Renames the selected set from the name box, after validation and a uniqueness check.
        /// </summary>
        private void tbxDataSet_Name_Leave(object sender, EventArgs e)
        {
            String sOldFullName;

            // CheckNewTextboxValue with ENUM_VC_STRING and the limit argument 32 decides whether
            // the text is accepted; a false result leaves the set unchanged.
            if (CGlobal.CheckNewTextboxValue(tbxDataSet_Name, CGlobal.ENUM_VALUE_CHECK.ENUM_VC_STRING, 32) == false)
            {
                return;
            }

            // Any set whose sName equals the text stops the rename, the selected set included, so
            // leaving the box with the unchanged name does nothing; typing an existing name such
            // as DataSet_0 for DataSet_1 also just returns and leaves the text in the box.
            foreach (CdataSet clsDataSetTemp in CGlobal.glDataSet)
            {
                if(tbxDataSet_Name.Text == clsDataSetTemp.sName)
                {
                    return;
                }
            }

            if (lbxDSDataSets.SelectedIndex != -1)
            {
                // The old full name is kept before Rename so listeners get both the old and the
                // new value.
                sOldFullName = CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName;
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].Rename(tbxDataSet_Name.Text);
                lbxDSDataSets.Items[lbxDSDataSets.SelectedIndex] = CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName;

                if (DataSetNameChanged != null)
                {
                    DataSetNameChanged(sOldFullName, CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName);
                }
            }
        }

        /// <summary>
        /// Delete or Backspace on a selected entry removes it from the selected set.
        /// </summary>
        private void tvDSDataSet_KeyDown(object sender, KeyEventArgs e)
        {
            if(((e.KeyValue == 46) || (e.KeyValue == 8)) && (tvDSDataSet.SelectedNode != null))
            {
                // The position comes from tvDSDataSet.SelectedNode, so it is read while the
                // selection still points at the entry to be removed; glGooseRxNameList is
                // addressed by the same position as the entry nodes.
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].glGooseRxNameList.RemoveAt(tvDSDataSet.SelectedNode.Index); //muss vorm RemoveNode stehen!!
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].RemoveNode(tvDSDataSet);
                if (DataSetChanged != null)
                {
                    DataSetChanged(CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName);
                }
            }
        }

        /// <summary>
        /// Reuses the double-click path; an exception, e.g. when no configuration node has been
        /// selected yet and gtnDSCurrentNode is null, is swallowed and nothing is added.
        /// </summary>
        private void btnDataSet_ToRight_Click(object sender, EventArgs e)
        {
            try
            {
                tvDSKonigTreeView_MouseDoubleClick(null, null);
            }
            catch
            {
            
            }
        }

        /// <summary>
        /// Same removal as the Delete key; with no entry or no set selected the accesses throw and
        /// the catch leaves everything as it was.
        /// </summary>
        private void btnDataSet_ToLeft_Click(object sender, EventArgs e)
        {
            try
            {
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].glGooseRxNameList.RemoveAt(tvDSDataSet.SelectedNode.Index); //muss vorm RemoveNode stehen!!
                CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].RemoveNode(tvDSDataSet);
                if(DataSetChanged != null)
                {
                    DataSetChanged(CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].sFullName);
                }
            }
            catch
            {
            
            }
        }

        /// <summary>
        /// Key value 13 is Enter; the KeyEventArgs is passed on as the EventArgs the Leave handler
        /// expects.
        /// </summary>
        private void tbxDataSet_DynamicCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13)
            {
                tbxDataSet_DynamicCount_Leave(sender, e);
            }
        }

        /// <summary>
        /// Checks the count box with check kind 0 and limit 50u; sender must be the TextBox, which
        /// holds for both the Leave event and the Enter path.
        /// </summary>
        private void tbxDataSet_DynamicCount_Leave(object sender, EventArgs e)
        {
            CGlobal.CheckNewTextboxValue((TextBox)sender, 0, 50u);
        }

        /// <summary>
        /// Sortiert beim Öffnen des Dialogs die guten alten iec61850 KonigTreeView-Knoten in einer neuen List,
        /// falls keine alte GSE-Struktur importiert wurde.
        /// </summary>
        /// <param name="xSortbyFC">sortiert wird grundsätzlich nach funktionaler Gruppe - diese Einstellung kann nicht hier sondern
        /// ausschliesslich in den Projekteinstellungen geändert werden</param>
        /// <param name="tvAuswahl">Die zu Sortierenden NodesDie Original Nodes</param>
        public void TreeViewSort(Boolean xSortbyFC, TreeView tvAuswahl)
        {
            // The regrouped tree is built in a detached TreeView and only moved into
            // tvDSKonigTreeView at the end; tvAuswahl itself is only read.
            TreeView tvSortiert = new TreeView();
            TreeNode tnTreeMotherNew, tnTreeFCNew;
            int nLevel1 = 0, nLevel2= 0, nLevel3 = 0, nLevel4 = 0;//LD, LN, DO, Value-Knoten-Level - zum Sortieren wichtig
            TreeNode[] aTreeArray;

            /*erzeuge die neue IEC61850 KonigTreeView-Baumstruktur*/
            tnTreeMotherNew = (TreeNode)tvAuswahl.Nodes[0].Clone();//Root
            // Only the first root is cloned, with its whole subtree, so the new tree starts as a
            // copy and each logical node's children are then replaced.
            tvSortiert.Nodes.Add(tnTreeMotherNew);
            
            try
            {
                // With xSortbyFC false the copy is installed unchanged.
                if (xSortbyFC)
                {
                    CdataAttribute clsNewDataAttribute;
                    CdataObject clsNewDataObject;
                    ClogicalNode dlNode, dlNodeNew;

                    foreach (TreeNode dLDNode in tvAuswahl.Nodes)
                    {
                        // The expanded state of the first three levels is copied from the original
                        // to the matching new node, found by the same index path.
                        if (dLDNode.IsExpanded) tvSortiert.Nodes[nLevel1].Expand();
                        nLevel2 = 0;
                        // Indexes nLevel1..nLevel3 walk both trees in step, so the node at index
                        // path [l1][l2][l3] in the copy is the counterpart of tnLNOld.
                        foreach (TreeNode dLNodeOld in tvAuswahl.Nodes[nLevel1].Nodes)
                        {
                            if (dLNodeOld.IsExpanded) tvSortiert.Nodes[nLevel1].Nodes[nLevel2].Expand();
                            nLevel3 = 0;
                            foreach (TreeNode tnLNOld in tvAuswahl.Nodes[nLevel1].Nodes[nLevel2].Nodes)
                            {
                                //Über jeden LN des Originalbaums ...
                                if (tnLNOld.IsExpanded) tvSortiert.Nodes[nLevel1].Nodes[nLevel2].Nodes[nLevel3].Expand();
                                // Nodes at the third level must be ClogicalNode; the counterpart
                                // in the copy is reused as the new logical node.
                                tnTreeFCNew = tvSortiert.Nodes[nLevel1].Nodes[nLevel2].Nodes[nLevel3];

                                //Überschreibe den alten Originalbaumknoten (LN) mit der Node-Struktur für den funktionale Struktur
                                dlNodeNew = (ClogicalNode)tnTreeFCNew;
                                dlNode = (ClogicalNode)tnLNOld;
                                // The copied values are written back explicitly before the
                                // children are discarded.
                                dlNodeNew.sName = dlNode.sName;
                                dlNodeNew.sGroup = dlNode.sGroup;
                                dlNodeNew.sPraefix = dlNode.sPraefix;
                                dlNodeNew.sType = dlNode.sType;
                                dlNodeNew.sNorm = dlNode.sNorm;
                                dlNodeNew.sEdition = dlNode.sEdition;
                                dlNodeNew.sDescription = dlNode.sDescription;
                                dlNodeNew.nInstanz = dlNode.nInstanz;
                                // The logical node's old data object children are dropped; the FC
                                // groups built below replace them.
                                tnTreeFCNew.Nodes.Clear();

                                //Hole jeden LNs des Originalbaums bis auf die Value(Attribut)-Ebene herunter
                                nLevel4 = 0;
                                // Each child of the logical node is treated as a CdataObject and
                                // each of its children as a CdataAttribute, which
                                // DSTreeView_SortNewAttribute files under an FC group.
                                foreach (TreeNode tnLNLeaf in tvAuswahl.Nodes[nLevel1].Nodes[nLevel2].Nodes[nLevel3].Nodes) //bis zur DO-Node
                                {
                                    foreach (TreeNode tnDALeaf in tvAuswahl.Nodes[nLevel1].Nodes[nLevel2].Nodes[nLevel3].Nodes[nLevel4].Nodes) //bis zur Attribut-Node
                                    {
                                        //sortiere bei beim Öffnen des Dialogs die alten KonigTreeView-Knoten in die neue Node-Boom-Sortierung
                                        clsNewDataAttribute = (CdataAttribute)tnDALeaf;
                                        clsNewDataObject = (CdataObject)tnLNLeaf;
                                        DSTreeView_SortNewAttribute(clsNewDataAttribute, clsNewDataObject, tnTreeFCNew);
                                    }
                                    nLevel4++;
                                }
                                nLevel3++;
                            }
                            nLevel2++;
                        }
                        nLevel1++;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception above ends the regrouping at that point; what was built until then is
            // still installed.
            tvDSKonigTreeView.Nodes.Clear();
            
            {
                // The nodes go through an array and are removed from tvSortiert before AddRange,
                // because a TreeNode cannot belong to two trees at once.
                aTreeArray = new TreeNode[tvSortiert.Nodes.Count];
                tvSortiert.Nodes.CopyTo(aTreeArray, 0);
                tvSortiert.Nodes.Clear();
                tvDSKonigTreeView.Nodes.AddRange(aTreeArray);

                /*Prüft die DataSets auf Referenzen*/
                foreach (CdataSet dsDataSet in CGlobal.glDataSet)
                {
                    // Runs after the new nodes are in tvDSKonigTreeView, since each set gets that
                    // tree along with tvDSDataSet and the nodes it knew before have been replaced.
                    dsDataSet.CheckDataSetEntriesForRefNodes(tvDSKonigTreeView, tvDSDataSet);
                }
            }
        }

        /// <summary>
        /// sortiert beim Öffnen des Dialogs TreeView Knoten in eine neue LN-Struktur 
        /// in Abhängigkeit vom GOOSE-Namen um
        /// hier 1. Verzweigung bei sFC = "" - dann Annahme, dass es vom Daten Objekt
        /// subDOs gibt - z.B. Mod.Oper.ctVal
        /// </summary>
        /// <param name="clsDataAttribute">durchsuchte Attribut-Knoten-Node</param>
        /// <param name="clsDataObject">durchsuchter Objekt-Knoten-Node</param>
        /// <param name="tnNewLogicalNode">der aktuell zu befüllende LN-Node in der aktuell gewünschten Struktur</param>
        private void DSTreeView_SortNewAttribute(CdataAttribute clsDataAttribute, 
            CdataObject clsDataObject, TreeNode tnNewLogicalNode)
        {
            // The initial objects are placeholders; every branch below replaces them with a found
            // or new node before use.
            Boolean bFCOld = false;
            Boolean bDONew = false;
            TreeNode tnFCNew = new TreeNode();
            CdataObject clsNewObject = new CdataObject();
            CdataAttribute clsNewAttribute = new CdataAttribute();

            // An empty sFC means the attribute itself carries no FC, so its children are filed one
            // level deeper through DSTreeView_SortNewSubAttribute.
            if (clsDataAttribute.sFC == "")
            {
                //es GibtsUntergeordnete SubAttributes in der FC-Struktur, 
                //gehe diese auch noch durch ...
                foreach (TreeNode triDataAttribute in clsDataAttribute.Nodes)
                {
                    DSTreeView_SortNewSubAttribute((CdataAttribute)triDataAttribute, clsDataObject, tnNewLogicalNode);
                }
            }
            else
            {
                //suche im FC-Knoten des neuen LN, ob FC des Attributs existiert
                foreach (TreeNode tnFC in tnNewLogicalNode.Nodes)
                {
                    // FC groups are matched by node text; e.g. an attribute stVal with sFC "ST"
                    // under DO Pos creates "ST" once, and a later attribute q with "ST" reuses it.
                    if (tnFC.Text == clsDataAttribute.sFC)
                    {
                        tnFCNew = tnFC;
                        bFCOld = true;
                        break;
                    }
                }

                if (bFCOld == false)
                {
                    //FC des Datenattribut neu anlegen
                    tnFCNew = new TreeNode(clsDataAttribute.sFC);
                    // Image 6 is the "Section_FC.bmp" key of ilTreeNode.
                    tnFCNew.ImageIndex = 6;
                    tnFCNew.SelectedImageIndex = 6;
                    tnNewLogicalNode.Nodes.Add(tnFCNew);
                }

                //suche im FC-Knoten des neuen LN ...
                foreach (TreeNode tnDONew in tnFCNew.Nodes)
                {
                    // Only CdataObject nodes are ever added under FC groups in this file, so the
                    // cast holds; objects are matched by sFullName.
                    CdataObject clsNewtemp = (CdataObject)tnDONew;
                    if (clsNewtemp.sFullName == clsDataObject.sFullName)
                    {
                        clsNewObject = clsNewtemp;
                        bDONew = true;
                        break;
                    }
                }

                if (bDONew == false)
                {
                    // The clone's children are cleared so only regrouped attributes for this FC
                    // end up under it; the listed values are then copied from the source object.
                    clsNewObject = (CdataObject)clsDataObject.Clone();
                    clsNewObject.Nodes.Clear();
                    clsNewObject.nInstanz = clsDataObject.nInstanz;
                    clsNewObject.nSortIx = clsDataObject.nSortIx;
                    clsNewObject.sCDC = clsDataObject.sCDC;
                    clsNewObject.sDescription = clsDataObject.sDescription;
                    clsNewObject.sFullName = clsDataObject.sFullName;
                    clsNewObject.sName = clsDataObject.sName;
                    clsNewObject.sOption = clsDataObject.sOption;
                    clsNewObject.sSCLInstanz = clsDataObject.sSCLInstanz;

                    tnFCNew.Nodes.Add(clsNewObject);
                }

                // Each accepted attribute is appended as a CloneMe copy; in the example, stVal and
                // q both end up under the one Pos copy below "ST".
                clsNewAttribute = (CdataAttribute)clsDataAttribute.CloneMe();

                clsNewObject.Nodes.Add(clsNewAttribute);
            }
        }

        /// <summary>
        /// sortiert beim Öffnen des Dialogs TreeView Knoten in eine neue LN-Struktur 
        /// in Abhängigkeit vom GOOSE-Namen um
        /// hier 2. Verzweigung bei sFC = "" - dann Annahme, dass es vom SubAttribut 
        /// subDOs gibt - z.B. Mod.Oper.Ctl.stVal
        /// </summary>
        /// <param name="clsDataAttribute">durchsuchte Sub-Attribut-Knoten-Node</param>
        /// <param name="clsDataObject">durchsuchter Objekt-Knoten-Node</param>
        /// <param name="tnNewLogicalNode">der aktuell zu befüllende LN-Node in der aktuell gewünschten Struktur</param>
        private void DSTreeView_SortNewSubAttribute(CdataAttribute clsDataAttribute, 
            CdataObject clsDataObject, TreeNode tnNewLogicalNode)
        {
            // Handles a child attribute whose parent has no FC; the result path is FC group, data
            // object copy, parent attribute copy, child copy.
            Boolean bFCOld = false;
            Boolean bNewDO = false;
            Boolean bNewDA = false;
            TreeNode tnFCNew = new TreeNode();
            CdataObject clsNewObject = new CdataObject();
            CdataAttribute clsNewDataAttribute1 = new CdataAttribute();
            CdataAttribute clsNewDataAttribute2 = new CdataAttribute();
            // The parent is the FC-less attribute this node was reached from and is cast to
            // CdataAttribute.
            CdataAttribute clsOldDataAttribute = (CdataAttribute)clsDataAttribute.Parent;

            // If this child has no FC either, its own children are handled one level deeper by
            // DSTreeView_SortNewSub1Attribute.
            if (clsDataAttribute.sFC == "")
            {
                //es GibtsUntergeordnete SubAttributes in der FC-Struktur, 
                //gehe diese auch noch durch ...
                foreach (TreeNode triDataAttribute in clsDataAttribute.Nodes)
                {
                    DSTreeView_SortNewSub1Attribute((CdataAttribute)triDataAttribute, clsDataObject, tnNewLogicalNode);
                }
            }
            else
            {
                //suche im FC-Knoten des neuen LN, ob FC des Attributs existiert
                foreach (TreeNode tnFC in tnNewLogicalNode.Nodes)
                {
                    if (tnFC.Text == clsDataAttribute.sFC)
                    {
                        tnFCNew = tnFC;
                        bFCOld = true;
                        break;
                    }
                }

                // A new FC group can hold no data object yet, so the object, parent and child
                // copies are all created without lookups.
                if (bFCOld == false)
                {
                    //FC des Datenattribut neu anlegen
                    tnFCNew = new TreeNode(clsDataAttribute.sFC);
                    tnFCNew.ImageIndex = 6;
                    tnFCNew.SelectedImageIndex = 6;
                    tnNewLogicalNode.Nodes.Add(tnFCNew);

                    //Objektknoten einfügen
                    clsNewObject = (CdataObject)clsDataObject.Clone();
                    clsNewObject.Nodes.Clear();
                    clsNewObject.nInstanz = clsDataObject.nInstanz;
                    clsNewObject.nSortIx = clsDataObject.nSortIx;
                    clsNewObject.sCDC = clsDataObject.sCDC;
                    clsNewObject.sDescription = clsDataObject.sDescription;
                    clsNewObject.sFullName = clsDataObject.sFullName;
                    clsNewObject.sName = clsDataObject.sName;
                    clsNewObject.sOption = clsDataObject.sOption;
                    clsNewObject.sSCLInstanz = clsDataObject.sSCLInstanz;

                    tnFCNew.Nodes.Add(clsNewObject);

                    //DAName Attributknoten einfügen
                    clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute.CloneMe();
                    // The parent copy is emptied so only children that share this FC are added
                    // under it.
                    clsNewDataAttribute1.Nodes.Clear();

                    clsNewObject.Nodes.Add(clsNewDataAttribute1);

                    //DADA Attributknoten einfügen
                    clsNewDataAttribute2 = (CdataAttribute)clsDataAttribute.CloneMe();

                    clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute2);
                }
                else
                {
                    // With an existing FC group the data object is looked up by sFullName first
                    // and created only if missing.
                    foreach (CdataObject tnDONew in tnFCNew.Nodes)
                    {
                        if (tnDONew.sFullName == clsDataObject.sFullName)
                        {
                            clsNewObject = tnDONew;
                            bNewDO = true;
                            break;
                        }
                    }

                    // A missing object means its parent attribute cannot exist below it either, so
                    // both are created along with the child.
                    if (bNewDO == false)
                    {
                        //Objektknoten einfügen
                        clsNewObject = (CdataObject)clsDataObject.Clone();
                        clsNewObject.Nodes.Clear();
                        clsNewObject.nInstanz = clsDataObject.nInstanz;
                        clsNewObject.nSortIx = clsDataObject.nSortIx;
                        clsNewObject.sCDC = clsDataObject.sCDC;
                        clsNewObject.sDescription = clsDataObject.sDescription;
                        clsNewObject.sFullName = clsDataObject.sFullName;
                        clsNewObject.sName = clsDataObject.sName;
                        clsNewObject.sOption = clsDataObject.sOption;
                        clsNewObject.sSCLInstanz = clsDataObject.sSCLInstanz;

                        tnFCNew.Nodes.Add(clsNewObject);

                        //DAName Attributknoten einfügen
                        clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute.CloneMe();
                        clsNewDataAttribute1.Nodes.Clear();
                        
                        clsNewObject.Nodes.Add(clsNewDataAttribute1);

                        //DADA Attributknoten einfügen
                        clsNewDataAttribute2 = (CdataAttribute)clsDataAttribute.CloneMe();
                        clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute2);
                        
                    }
                    else
                    {
                        //beim 3. Überprüfungslevel muss erst das AUnterObjekt überprüft werden, 
                        //ob es schon existiert, da dieser Knoten noch nicht neu angelegt wurde
                        foreach (CdataAttribute tnDANameNew in clsNewObject.Nodes)
                        {
                            if (tnDANameNew.sName == clsOldDataAttribute.sName)
                            {
                                clsNewDataAttribute1 = tnDANameNew;
                                bNewDA = true;
                                break;
                            }
                        }

                        if (bNewDA == false)
                        {
                            //DAName Attributknoten einfügen
                            clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute.CloneMe();
                            clsNewDataAttribute1.Nodes.Clear();
                            clsNewObject.Nodes.Add(clsNewDataAttribute1);

                            //DADA Attributknoten einfügen
                            clsNewDataAttribute2 = (CdataAttribute)clsDataAttribute.CloneMe();
                            clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute2);
                        }
                        else
                        {
                            clsNewDataAttribute2 = (CdataAttribute)clsDataAttribute.CloneMe();
                            clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// sortiert beim Öffnen des Dialogs TreeView Knoten in eine neue LN-Struktur 
        /// in Abhängigkeit vom GOOSE-Namen um
        /// hier 3. Verzweigung bei sFC = "" - dann Annahme, dass es vom SubAttribut 
        /// subDOs gibt - z.B. Mod.Oper.Ctl.ctVal.stVal
        /// </summary>
        /// <param name="clsDataAttribute">durchsuchte Sub1-Attribut-Knoten-Node</param>
        /// <param name="clsDataObject">durchsuchter Objekt-Knoten-Node</param>
        /// <param name="tnNewLogicalNode">der aktuell zu befüllende LN-Node in der aktuell gewünschten Struktur</param>
        private void DSTreeView_SortNewSub1Attribute(CdataAttribute clsDataAttribute, 
            CdataObject clsDataObject, TreeNode tnNewLogicalNode)
        {
            // Handles the third attribute level, building FC group, data object copy, grandparent
            // copy, parent copy and leaf, and reusing each level already present; sFC is not
            // tested for emptiness here, so the attribute is grouped under a node whose text is
            // its sFC whatever that is.
            Boolean bFCOld = false;
            Boolean bNewDO = false;
            Boolean bNewDADA = false;
            Boolean bNewDANameOld = false;
            TreeNode tnFCNew = new TreeNode();
            CdataObject clsNewObject = new CdataObject();
            CdataAttribute clsNewDataAttribute1 = new CdataAttribute();
            CdataAttribute clsNewDataAttribute2 = new CdataAttribute();
            CdataAttribute clsNewDataAttribute3 = new CdataAttribute();
            CdataAttribute clsOldDataAttribute1 = (CdataAttribute)clsDataAttribute.Parent;
            // Parent and grandparent are both cast to CdataAttribute, which holds for calls coming
            // from DSTreeView_SortNewSubAttribute.
            CdataAttribute clsOldDataAttribute2 = (CdataAttribute)clsDataAttribute.Parent.Parent;

            //suche im FC-Knoten des neuen LN, ob FC des Attributs existiert
            foreach (TreeNode tnFC in tnNewLogicalNode.Nodes)
            {
                if (tnFC.Text == clsDataAttribute.sFC)
                {
                    tnFCNew = tnFC;
                    bFCOld = true;
                    break;
                }
            }

            // A new FC group is filled with the whole chain at once since nothing below it can
            // exist.
            if (bFCOld == false)
            {
                //FC des Datenattribut neu anlegen
                tnFCNew = new TreeNode(clsDataAttribute.sFC);
                tnFCNew.ImageIndex = 6;
                tnFCNew.SelectedImageIndex = 6;
                tnNewLogicalNode.Nodes.Add(tnFCNew);

                //Objektknoten einfügen
                clsNewObject = (CdataObject)clsDataObject.Clone();
                clsNewObject.Nodes.Clear();
                clsNewObject.nInstanz = clsDataObject.nInstanz;
                clsNewObject.nSortIx = clsDataObject.nSortIx;
                clsNewObject.sCDC = clsDataObject.sCDC;
                clsNewObject.sDescription = clsDataObject.sDescription;
                clsNewObject.sFullName = clsDataObject.sFullName;
                clsNewObject.sName = clsDataObject.sName;
                clsNewObject.sOption = clsDataObject.sOption;
                clsNewObject.sSCLInstanz = clsDataObject.sSCLInstanz;

                tnFCNew.Nodes.Add(clsNewObject);

                //DAName Attributknoten, DADA einfügen
                clsNewDataAttribute2 = (CdataAttribute)clsOldDataAttribute2.CloneMe();
                // Copies of parents are emptied before use so they only collect children of this
                // FC.
                clsNewDataAttribute2.Nodes.Clear();

                clsNewObject.Nodes.Add(clsNewDataAttribute2);

                clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute1.CloneMe();
                clsNewDataAttribute1.Nodes.Clear();

                clsNewDataAttribute2.Nodes.Add(clsNewDataAttribute1);

                //BTVal Attributknoten einfügen
                clsNewDataAttribute3 = (CdataAttribute)clsDataAttribute.CloneMe();

                clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute3);
            }
            else
            {
                // The chain is then searched level by level: object by sFullName, grandparent by
                // sName within the object, parent by sName within the grandparent; the first
                // missing level and everything below it are created.
                foreach (CdataObject tnDONew in tnFCNew.Nodes)
                {
                    if (tnDONew.sFullName == clsDataObject.sFullName)
                    {
                        clsNewObject = tnDONew;
                        bNewDO = true;
                        break;
                    }
                }

                if (bNewDO == false)
                {
                    //Objektknoten einfügen
                    clsNewObject = (CdataObject)clsDataObject.Clone();
                    clsNewObject.Nodes.Clear();
                    clsNewObject.nInstanz = clsDataObject.nInstanz;
                    clsNewObject.nSortIx = clsDataObject.nSortIx;
                    clsNewObject.sCDC = clsDataObject.sCDC;
                    clsNewObject.sDescription = clsDataObject.sDescription;
                    clsNewObject.sFullName = clsDataObject.sFullName;
                    clsNewObject.sName = clsDataObject.sName;
                    clsNewObject.sOption = clsDataObject.sOption;
                    clsNewObject.sSCLInstanz = clsDataObject.sSCLInstanz;

                    tnFCNew.Nodes.Add(clsNewObject);

                    //DAName Attributknoten, DADA einfügen
                    clsNewDataAttribute2 = (CdataAttribute)clsOldDataAttribute2.CloneMe();
                    clsNewDataAttribute2.Nodes.Clear();

                    clsNewObject.Nodes.Add(clsNewDataAttribute2);

                    clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute1.CloneMe();
                    clsNewDataAttribute1.Nodes.Clear();

                    clsNewDataAttribute2.Nodes.Add(clsNewDataAttribute1);

                    //BTVal Attributknoten einfügen
                    clsNewDataAttribute3 = (CdataAttribute)clsDataAttribute.CloneMe();

                    clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute3);
                }
                else
                {
                    //beim 3. Überprüfungslevel muss erst das AUnterObjekt überprüft werden, 
                    //ob es schon existiert, da dieser Knoten noch nicht neu angelegt wurde
                    foreach (CdataAttribute tnDANameNew in clsNewObject.Nodes)
                    {
                        if (tnDANameNew.sName == clsOldDataAttribute2.sName)
                        {
                            clsNewDataAttribute2 = tnDANameNew;
                            bNewDANameOld = true;
                            break;
                        }
                    }

                    if (bNewDANameOld == false)
                    {
                        clsNewDataAttribute2 = (CdataAttribute)clsOldDataAttribute2.CloneMe();
                        clsNewDataAttribute2.Nodes.Clear();
                        clsNewObject.Nodes.Add(clsNewDataAttribute2);

                        //DADA Attributknoten einfügen
                        clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute1.CloneMe();
                        clsNewDataAttribute1.Nodes.Clear();
                        clsNewDataAttribute2.Nodes.Add(clsNewDataAttribute1);

                        //BTVal Attributknoten einfügen
                        clsNewDataAttribute3 = (CdataAttribute)clsDataAttribute.CloneMe();

                        clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute3);
                    }
                    else
                    {
                        foreach (CdataAttribute tnDANameNew in clsNewDataAttribute2.Nodes)
                        {
                            if (tnDANameNew.sName == clsOldDataAttribute1.sName)
                            {
                                clsNewDataAttribute1 = tnDANameNew;
                                bNewDADA = true;
                                break;
                            }
                        }

                        if (bNewDADA == false)
                        {
                            clsNewDataAttribute1 = (CdataAttribute)clsOldDataAttribute1.CloneMe();
                            clsNewDataAttribute1.Nodes.Clear();
                            clsNewDataAttribute2.Nodes.Add(clsNewDataAttribute1);

                            //BTVal Attributknoten einfügen
                            clsNewDataAttribute3 = (CdataAttribute)clsDataAttribute.CloneMe();

                            clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute3);
                        }
                        else
                        {
                            clsNewDataAttribute3 = (CdataAttribute)clsDataAttribute.CloneMe();
                            clsNewDataAttribute1.Nodes.Add(clsNewDataAttribute3);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the selected entry with the one above it in gaDataSetEntries, then redraws; the
        /// first entry cannot move up.
        /// </summary>
        private void btnDataSet_EntryUp_Click(object sender, EventArgs e)
        {
            TreeNode SelectedNode;
            CdataSetEntry DataSet;

            if ((tvDSDataSet.SelectedNode != null) && (tvDSDataSet.SelectedNode.Index != -1))
            {
                if ((lbxDSDataSets.SelectedIndex != -1) && (tvDSDataSet.SelectedNode.Index != 0) && (CGlobal.glDataSet != null))
                {
                    SelectedNode = tvDSDataSet.SelectedNode;
                    // Example with A, B, C and C selected at index 2: B at index 1 is taken and
                    // removed, giving A, C, and inserted at 2, giving A, C, B.
                    DataSet = (CdataSetEntry)CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries[tvDSDataSet.SelectedNode.Index - 1];
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries.RemoveAt(tvDSDataSet.SelectedNode.Index - 1);
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries.Insert(tvDSDataSet.SelectedNode.Index, DataSet);

                    // The list order changed only in gaDataSetEntries, so the tree is redrawn from
                    // it and the node object held before the redraw is set as selection again.
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].ShowAllNodes(tvDSDataSet);
                    tvDSDataSet.SelectedNode = SelectedNode;
                }
                // Focus goes back to the entry tree even when the move was refused, so keyboard
                // delete and further moves act on it.
                tvDSDataSet.Select();
            }
        }

        /// <summary>
        /// Swaps the selected entry with the one below it; the last entry cannot move down.
        /// </summary>
        private void btnDataSet_EntryDown_Click(object sender, EventArgs e)
        {
            TreeNode SelectedNode;
            CdataSetEntry DataSet;

            if ((tvDSDataSet.SelectedNode != null) && (tvDSDataSet.SelectedNode.Index != -1))
            {
                if ((lbxDSDataSets.SelectedIndex != -1) && (tvDSDataSet.SelectedNode.Index < tvDSDataSet.Nodes.Count - 1) && (CGlobal.glDataSet != null))
                {
                    SelectedNode = tvDSDataSet.SelectedNode;
                    // Example with A, B, C and A selected at index 0: B at index 1 is taken and
                    // removed, giving A, C, and inserted at 0, giving B, A, C.
                    DataSet = (CdataSetEntry)CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries[tvDSDataSet.SelectedNode.Index + 1];
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries.RemoveAt(tvDSDataSet.SelectedNode.Index + 1);
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].gaDataSetEntries.Insert(tvDSDataSet.SelectedNode.Index, DataSet);
                    CGlobal.glDataSet[lbxDSDataSets.SelectedIndex].ShowAllNodes(tvDSDataSet);
                    tvDSDataSet.SelectedNode = SelectedNode;
                }
                tvDSDataSet.Select();
            }
        }

        /// <summary>
        /// Loads texts and tooltips by element key from CXMLPrgDescription; controls not named here
        /// keep the texts set in InitializeComponent.
        /// </summary>
        public void SetLanguage()
        {
            btnDataSet_Neu.Text = CXMLPrgDescription.GetElementText("btnDataSet_Neu");
            ttTooltip.SetToolTip(btnDataSet_Neu, CXMLPrgDescription.GetElementToolTip("btnDataSet_Neu"));

            btnDataSet_Loeschen.Text = CXMLPrgDescription.GetElementText("btnDataSet_Loeschen");
            ttTooltip.SetToolTip(btnDataSet_Loeschen, CXMLPrgDescription.GetElementToolTip("btnDataSet_Loeschen"));

            // The count box uses the tooltip of the label key "lblDataSet_Dynamic", so label and
            // box show the same hint.
            ttTooltip.SetToolTip(tbxDataSet_DynamicCount, CXMLPrgDescription.GetElementToolTip("lblDataSet_Dynamic"));
            lblDataSet_Dynamic.Text = CXMLPrgDescription.GetElementText("lblDataSet_Dynamic");
            ttTooltip.SetToolTip(lblDataSet_Dynamic, CXMLPrgDescription.GetElementToolTip("lblDataSet_Dynamic"));

            lblDataSet_Static.Text = CXMLPrgDescription.GetElementText("lblDataSet_Static");
            ttTooltip.SetToolTip(lblDataSet_Static, CXMLPrgDescription.GetElementToolTip("lblDataSet_Static"));
        }
    }
}
