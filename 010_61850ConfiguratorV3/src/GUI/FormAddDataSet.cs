/*
 * Builds a modal WinForms dialog for creating or editing a dynamic data set. The left tree shows
 * the project elements below a given root element, loading each level only when it is expanded.
 * Elements the user picks are turned into data set entries by the CDynDataSet_ViewModel and listed
 * in the right tree. The name, type, behavior and status-variable fields write straight into the
 * view model's DataSet as they change. Only OK touches CGlobal.cClientProject: it checks that the
 * name is unique, replaces the stored entries and refreshes the data set choice of the affected
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;
using System.Drawing;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.GUI
{
    public class FormAddDataSet : Form
    {

        /// <summary>
        /// The field initializer runs before the constructor body, so there is always a view model
        /// for a fresh data set; the constructor replaces it when an existing CDynDataSet is
        /// edited.
        /// </summary>
        CDynDataSet_ViewModel _cDynDataSet_VM = new CDynDataSet_ViewModel(CGlobal.cClientProject);

        /// <summary>
        /// Root of the left tree; also the base for the path lookup in Expand_DataSetEntryNode and
        /// the start of the CServer lookup when adding items.
        /// </summary>
        IBaseElement _iParentElement;

        /// <summary>
        /// iParent chooses the mode: a CFolderDataSet means a new data set filed under that folder,
        /// a CDynDataSet means editing that data set and its entries; any other type leaves the new
        /// data set's IDParent as the view model set it. sParentLN and iParentElement only fill the
        /// read-only LD/LN boxes and the left tree.
        /// </summary>
        internal FormAddDataSet(string sParentLN, IBaseElement iParentElement, IBaseElement iParent)
        {
            // Must come first, because every control field stays null until InitializeComponent
            // creates it.
            InitializeComponent();
            // Assigned before ShowConfiguration, which reads it to build the left tree's root
            // node.
            this._iParentElement = iParentElement;

            //ImageList

            this.tvProject.ImageList = CGlobal.ilMainImageList;
            this.tvDataSet.ImageList = CGlobal.ilMainImageList;

            // Each label's caption is looked up with the control's own Name as the key, so
            // renaming a control changes which text it gets.
            this.lblFromAddDataSet_Project.Text = CLanguageModel.GetText(this.lblFromAddDataSet_Project.Name);
            this.lblFromAddDataSet_NewDataSet.Text = CLanguageModel.GetText(this.lblFromAddDataSet_NewDataSet.Name);
            this.lblFromAddDataSet_DataSetName.Text = CLanguageModel.GetText(this.lblFromAddDataSet_DataSetName.Name);
            this.lblFromAddDataSet_Typ.Text = CLanguageModel.GetText(this.lblFromAddDataSet_Typ.Name);
            this.lblFromAddDataSet_LD.Text = CLanguageModel.GetText(this.lblFromAddDataSet_LD.Name);
            this.lblFromAddDataSet_LN.Text = CLanguageModel.GetText(this.lblFromAddDataSet_LN.Name);
            this.lblFromAddDataSet_Behavior.Text = CLanguageModel.GetText(this.lblFromAddDataSet_Behavior.Name);
            this.lblFromAddDataSet_StatusVar.Text = CLanguageModel.GetText(this.lblFromAddDataSet_StatusVar.Name);
            this.btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
            this.btnCancel.Text = CLanguageModel.GetText("sMsg_Cancel");
            this.Text = CLanguageModel.GetText(this.Name);

            // Fills the left tree before the data set node is built; the two trees do not depend
            // on each other here.
            ShowConfiguration();

            //DataSet
            TreeNode DataSetNode = new TreeNode();
            // Built from the default view model's data set; in the edit branch the view model is
            // swapped and only Text is refreshed from the edited data set.
            DataSetNode.Text = _cDynDataSet_VM.DataSet.Text;
            DataSetNode.Tag = _cDynDataSet_VM.DataSet;
            DataSetNode.ImageIndex = _cDynDataSet_VM.DataSet.ImageIndex;
            DataSetNode.SelectedImageIndex = _cDynDataSet_VM.DataSet.ImageIndex;

            //Wenn DataSetOrdner als Parent eingetragen wird
            if (iParent is CFolderDataSet)
            {
                // A new data set is hung under the folder it was created from; the OK uniqueness
                // check starts from this IDParent.
                _cDynDataSet_VM.DataSet.IDParent = iParent.ID;
            }

            else if (iParent is CDynDataSet)
            {
                // Edit mode wraps the existing data set, and its entries from ListOfDataSetEntries
                // become child nodes of the root node.
                _cDynDataSet_VM = new CDynDataSet_ViewModel(CGlobal.cClientProject, iParent as CDynDataSet);
                DataSetNode.Text = _cDynDataSet_VM.DataSet.Text;

                // BeginUpdate/EndUpdate suppress repainting while the entry nodes are added one by
                // one.
                tvDataSet.BeginUpdate();

                foreach (IBaseElement iEntries in _cDynDataSet_VM.ListOfDataSetEntries)
                {
                    TreeNode Node = new TreeNode();
                    Node.Text = iEntries.Text;
                    Node.Tag = iEntries;
                    Node.ImageIndex = iEntries.ImageIndex;
                    Node.SelectedImageIndex = iEntries.ImageIndex;

                    DataSetNode.Nodes.Add(Node);
                }

                DataSetNode.Expand();
                tvDataSet.EndUpdate();
            }

            #region Combobox und Textfelder befüllen

            this.tbxFromAddDataSet_LD.Text = iParentElement.Name;
            this.tbxFromAddDataSet_LN.Text = sParentLN;

            //DataSetBehavior
            foreach (CPropertyModel.CEnumItem itemDataSetBehavior in CPropertyModel.GetEnum("ENUM_DynDataSetBehavior").Entries)
            {
                this.cobxFromAddDataSet_Behavior.Items.Add(itemDataSetBehavior.Description);
            }
            // Behavior is used directly as a list index, so the order of ENUM_DynDataSetBehavior
            // entries must match the stored Behavior values; a value outside the list throws.
            // Because the event is already wired, this assignment also runs the Behavior handler,
            // which writes the same value back.
            this.cobxFromAddDataSet_Behavior.SelectedIndex = _cDynDataSet_VM.DataSet.Behavior;

            //NonPersistent

            foreach (CPropertyModel.CEnumItem itemDataSetTyp in CPropertyModel.GetEnum("ENUM_DynDataSetType").Entries)
            {
                this.cobxFromAddDataSet_DataSetTyp.Items.Add(itemDataSetTyp.Description);
            }
            // Index 0 means persistent and 1 means non-persistent. The combo starts at -1, so this
            // assignment always raises SelectedIndexChanged, which sets NonPersistent again and
            // the Behavior combo's visibility.
            this.cobxFromAddDataSet_DataSetTyp.SelectedIndex = (_cDynDataSet_VM.DataSet.NonPersistent ? 1 : 0);

            #endregion

            // The root node is added last and is the only top-level node, so it is Nodes[0], which
            // the Add button and the name validation rely on.
            this.tvDataSet.Nodes.Add(DataSetNode);
            this.tbxFromAddDataSet_DataSetName.Text = DataSetNode.Text;
            this.tbxFromAddDataSet_StatusVar.Text = _cDynDataSet_VM.DataSet.Variable;
            this.chbxFromAddDataSet_StatusVarAD.Checked = _cDynDataSet_VM.DataSet.VariableAD;
            this.cobxFromAddDataSet_Behavior.Visible = !_cDynDataSet_VM.DataSet.NonPersistent;
        }

        #region TreeView

        #region Linke TreeView

        /// <summary>
        /// Creates the single root node for _iParentElement and loads only its direct children;
        /// deeper levels load in tvProject_BeforeExpand.
        /// </summary>
        private void ShowConfiguration()
        {
            TreeNode Node = new TreeNode(_iParentElement.Text);
            Node.Tag = _iParentElement;
            Node.ImageIndex = _iParentElement.ImageIndex;
            Node.SelectedImageIndex = _iParentElement.ImageIndex;
            Node.Expand();
            this.tvProject.Nodes.Add(Node);

            SetTreeNode(Node, _iParentElement.ID);
        }

        /// <summary>
        /// Adds one tree node for each project element whose IDParent equals guidParent, except the
        /// six types in lstDiscardObjects. Each element's ReferenceNode is pointed at its new node,
        /// which Expand_DataSetEntryNode later selects. An element with sub-elements gets an empty
        /// dummy child so the tree shows an expand glyph; BeforeExpand clears it.
        /// </summary>
        private void SetTreeNode(TreeNode tnParent, Guid guidParent)
        {
            List<Type> lstDiscardObjects = new List<Type> { typeof(CFolderDataSet), typeof(CFolderGoose), typeof(CFolderReport), typeof(CGoose), typeof(CDataSet), typeof(CReport) };
            // Scans the whole project list on every call, so the cost grows with project size, not
            // with the number of children.
            List<IBaseElement> lstChildNodes = (from x in CGlobal.cClientProject where x.IDParent == guidParent select x).ToList();

            foreach (IBaseElement iElement in lstChildNodes)
            {
                // GetType() is an exact match, so a class derived from a listed type is not
                // filtered out.
                if (!lstDiscardObjects.Contains(iElement.GetType()))
                {
                    TreeNode Node = new TreeNode();
                    Node.Text = iElement.Text;
                    Node.Tag = iElement;
                    Node.ImageIndex = iElement.ImageIndex;
                    Node.SelectedImageIndex = iElement.ImageIndex;
                    // Overwritten every time a level is rebuilt, so ReferenceNode always points at
                    // the most recently created node for that element.
                    iElement.ReferenceNode = Node;
                    tnParent.Nodes.Add(Node);

                    if (CGlobal.cClientProject.HaveSubElements(iElement.ID))
                        Node.Nodes.Add(new TreeNode());
                }
            }
        }

        /// <summary>
        /// Each expansion throws away the current children (the dummy or an earlier load) and
        /// reloads them, so the expanded state of deeper levels is lost. A node without a Tag stays
        /// empty.
        /// </summary>
        private void tvProject_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.Nodes.Clear();
                if (e.Node.Tag != null)
                    SetTreeNode(e.Node, (e.Node.Tag as IBaseElement).ID);
            }
        }

        /// <summary>
        /// Keeps the Add/Remove buttons 6 px right of the splitter's left edge; with the splitter
        /// at X=296 they land at X=302, as in the designer layout. Setting the type combo to -1 and
        /// back raises SelectedIndexChanged twice and so re-applies the Behavior combo's visibility
        /// for the current type.
        /// </summary>
        private void splitterMiddle_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Point p1 = this.btnItem_Add.Location;
            Point p2 = this.btnItem_Remove.Location;

            p1.X = 6 + this.splitterMiddle.Location.X;
            p2.X = 6 + this.splitterMiddle.Location.X;

            this.btnItem_Add.Location = p1;
            this.btnItem_Remove.Location = p2;

            //ändert den anzuzeigenden Controller
            int iSelectedTyp = this.cobxFromAddDataSet_DataSetTyp.SelectedIndex;
            this.cobxFromAddDataSet_DataSetTyp.SelectedIndex = -1;
            this.cobxFromAddDataSet_DataSetTyp.SelectedIndex = iSelectedTyp;
        }
        #endregion

        #region OK - Cancel - Add - Remove Button
        /// <summary>
        /// Shared Click handler for OK, Cancel, Add and Remove; the sender decides the action.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            #region Ok - Cancel Button
            if (sender == this.btnOk)
            {
                //Prüfen ob DataSetName schon in einem Logial-Device vorkommt
                IBaseElement dStartingElement = CGlobal.cClientProject.GetParent(_cDynDataSet_VM.DataSet.IDParent);
                // Candidates for a name clash are the elements GetChildNodes returns for the
                // element that GetParent gives for the data set's IDParent.
                List<IBaseElement> lstChildNodes = CGlobal.cClientProject.GetChildNodes(dStartingElement.ID);
                // Names are compared case-insensitively, and the data set's own ID is excluded, so
                // editing without renaming passes. When an edited data set is already in the
                // project, its old entries (IDParent equal to its ID) are removed before the
                // current list is added, so entries are not duplicated.
                if (!lstChildNodes.Exists(x => x.Name.ToLower() == _cDynDataSet_VM.DataSet.Name.ToLower() && x.ID != _cDynDataSet_VM.DataSet.ID))
                {

                    //Nur Beim ändern der DataSet
                    if (CGlobal.cClientProject.Contains(_cDynDataSet_VM.DataSet))
                        CGlobal.cClientProject.RemoveAll(x => x.IDParent == _cDynDataSet_VM.DataSet.ID);//Alle DataSetEntries die das ändernde DataSet als Parent haben werden gelöscht

                    //Übergabe der DataSetEntries an die Project-Liste
                    CGlobal.cClientProject.AddRange(_cDynDataSet_VM.ListOfDataSetEntries);

                    //Choice Auf der Report setzen
                    IBaseElement cLDParent = (IBaseElement)CGlobal.cClientProject.GetParentByType(_cDynDataSet_VM.DataSet.ID, typeof(CLogicalNode));
                    // Every CReport found below the CLogicalNode ancestor of the data set is told
                    // to rebuild its data set choice, because the set of data sets has changed.
                    foreach (CReport cReport in CGlobal.cClientProject.GetElementsByTypeT<CReport>(typeof(CReport), cLDParent))
                    {
                        cReport.UpdateDataSetChoice(CGlobal.cClientProject);
                    }

                    // The dialog closes only on success; on a clash it stays open with all edits
                    // kept.
                    this.Close();//schließt das Formular
                }
                else
                {
                    // "###1" in the localized message is replaced by the clashing name.
                    MessageBox.Show(CLanguageModel.GetText("sMsg_PCheckDSName").Replace("###1", _cDynDataSet_VM.DataSet.Name), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            else if (sender == this.btnCancel) this.Close();//schließt das Formular

            #endregion
            else { if (sender == this.btnItem_Add)
                //DatenItem wird an den DataSet angehängt
                {
                    // Add needs a selected left node; the server that owns the root element is
                    // passed to AddItem along with the selected element.
                    if (this.tvProject.SelectedNode != null)
                    {

                        CServer pServer = (CServer)CGlobal.cClientProject.GetParentByType(_iParentElement.ID, typeof(CServer));
                        //erstellt eine DataSetEntry (IBaseElement) aus dem selectierten Knoten aus der ProjectTreeView
                        IBaseElement iDataSetEntry = _cDynDataSet_VM.AddItem(this.tvProject.SelectedNode.Tag as IBaseElement, pServer);
                        // A null result means the view model created no entry, and the right tree
                        // is left unchanged.
                        if (iDataSetEntry != null)
                        {
                            this.tvDataSet.BeginUpdate();
                            TreeNode Node = new TreeNode();
                            Node.Text = iDataSetEntry.Text;
                            Node.Tag = iDataSetEntry;
                            Node.ImageIndex = iDataSetEntry.ImageIndex;
                            Node.SelectedImageIndex = iDataSetEntry.ImageIndex;
                            // New entries always go under the data set root node, never under
                            // another entry.
                            this.tvDataSet.Nodes[0].Nodes.Add(Node);
                            this.tvDataSet.Nodes[0].Expand();
                            this.tvDataSet.EndUpdate();
                        }
                    }
                }
                else if (sender == this.btnItem_Remove)
                //DatenItem wird von den DataSet entfernt
                {
                    // The tree node is removed only when RemoveItem reports success, so the tree
                    // and the view model's list stay in step.
                    if (this.tvDataSet.SelectedNode != null)
                    {
                        if (_cDynDataSet_VM.RemoveItem(this.tvDataSet.SelectedNode.Tag as IBaseElement))//IBaseElement wird aus DataSet und Projekt entfernt
                        {
                            this.tvDataSet.SelectedNode.Remove();
                        }
                    }
                } }
        }
        #endregion

        #region Textboxen
        /// <summary>
        /// Validates the name when the box loses focus or Enter is pressed. It must be 1 to 64
        /// characters of ASCII letters, digits and underscores, and must not start with a digit:
        /// "_1A" passes, while "1A" and "A-B" fail. On failure a message is shown, focus returns to
        /// the box and the model is not changed. On success Name, Text and the root node's caption
        /// are all updated.
        /// </summary>
        private void tbxFromAddDataSet_DataSetName_Leave(object sender, EventArgs e)
        {
            bool bCheckValue = false;
            int iUsingMaxLength = 64;
            int iUsingMinLength = 1;
            string sMessage = string.Empty;
            int iCheckAlphaIndex = 0;

            //Prüfen- Länge der DataSetName muss zwischen 1 bis 64 Zeichen lang sein
            try
            {
                // An empty name fails here with the length message that carries the limits 1 and
                // 64.
                bCheckValue = (this.tbxFromAddDataSet_DataSetName.Text.Length <= iUsingMaxLength) && (this.tbxFromAddDataSet_DataSetName.Text.Length >= iUsingMinLength);
                if (!bCheckValue)
                {
                    //Fehlermeldung
                    sMessage = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", "OBJECTNAME");
                    sMessage = sMessage.Replace("###2", iUsingMinLength.ToString());
                    sMessage = sMessage.Replace("###3", iUsingMaxLength.ToString());
                }
                else
                {
                    //Check chars
                    //erlaubt sind UPERCASE, LOWERCASE, NUMBERS und UNDERLINE
                    char cActCharacter;
                    for (int ichar = 0; ichar < this.tbxFromAddDataSet_DataSetName.Text.Length; ichar++)
                    {
                        cActCharacter = this.tbxFromAddDataSet_DataSetName.Text[ichar];
                        // iCheckAlphaIndex counts characters already accepted; since every
                        // accepted character increments it, the digit branch only rejects a digit
                        // in first position. Letters outside A–Z and a–z fall through to the
                        // reject branch.
                        if ((cActCharacter >= 'A' & cActCharacter <= 'Z') | (cActCharacter >= 'a' & cActCharacter <= 'z'))
                        {
                            iCheckAlphaIndex++;
                        }
                        else if ((iCheckAlphaIndex != 0) && cActCharacter >= '0' & cActCharacter <= '9')
                        {
                            iCheckAlphaIndex++;
                        }
                        else if (cActCharacter == '_')
                        {
                            iCheckAlphaIndex++;
                        }
                        else
                        {
                            // The first bad character ends the scan and produces the object-name
                            // message instead of the length message.
                            bCheckValue = false;
                            break;
                        }
                    }

                    //Fehlermeldung
                    if (!bCheckValue)
                    {
                        //Fehlermeldung
                        sMessage = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", iUsingMaxLength.ToString());
                    }
                }
            }
            catch
            {
                // Any exception during the check is reported as an invalid name.
                sMessage = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", iUsingMaxLength.ToString());
                bCheckValue = false;
            }

            //Nachricht ausgeben
            if (!bCheckValue)
            {
                MessageBox.Show(sMessage, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Select puts the cursor back in the name box so the user can correct the value.
                this.tbxFromAddDataSet_DataSetName.Select();
                return;
            }
            else
            {
                //Wert übernehmen
                this._cDynDataSet_VM.DataSet.Name = this.tbxFromAddDataSet_DataSetName.Text;
                this._cDynDataSet_VM.DataSet.Text = this.tbxFromAddDataSet_DataSetName.Text;
                this.tvDataSet.Nodes[0].Text = this._cDynDataSet_VM.DataSet.Name;
            }
        }
        private void tbxFromAddDataSet_DataSetName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Enter runs the same validation directly, so it can run again when focus later
                // leaves the box.
                tbxFromAddDataSet_DataSetName_Leave(sender, e);
            }
        }

        private void tvProject_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on a project node acts like the Add button.
            Button_Click(this.btnItem_Add, e);
        }
        #endregion

        private void tvDataSet_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only entries whose ReferenceNode is still null cause the left tree to be expanded to
            // the element the entry refers to; other nodes leave the left tree as it is.
            if (tvDataSet.SelectedNode.Tag != null && tvDataSet.SelectedNode.Tag is CDataSetEntry)
            {
                CDataSetEntry cDataSetEntry = (CDataSetEntry)tvDataSet.SelectedNode.Tag;
                //nach der referenzierten DatensatzElemente (Expand TreeView) suchen
                if (cDataSetEntry.ReferenceNode == null)
                {
                    Expand_DataSetEntryNode(cDataSetEntry.ReferenceElement);
                }
            }
        }

        /// <summary>
        /// Gets the elements between the referenced element and _iParentElement from GetParentNodes
        /// and reverses them so the walk goes top-down. At each level it finds the node whose Tag
        /// is that element, reloads its children and descends. When a level yields no match, the
        /// next element is searched in the same collection. Finally the node that SetTreeNode
        /// stored in ReferenceNode is selected.
        /// </summary>
        private void Expand_DataSetEntryNode(IBaseElement iRefNode)
        {
            TreeNode tnTempParentNode = null;
            //Liste die die Nodes zwischen referenz Node und Basis Node enthält
            List<IBaseElement> lstParentNodes = CGlobal.cClientProject.GetParentNodes(iRefNode.ID, this._iParentElement.ID);
            //Listen einträge reversen
            lstParentNodes.Reverse();

            //Expand TreeView und Dataset Node iRefNode und iBaseNode + dazwischen
            TreeNodeCollection tnCollection = tvProject.Nodes;
            foreach (IBaseElement iElement in lstParentNodes)
            {
                tnTempParentNode = null;
                foreach (TreeNode tnNode in tnCollection)
                {
                    // Tags are compared by reference, so only the same object instance matches.
                    if (tnNode.Tag == iElement)
                    {
                        tnTempParentNode = tnNode;
                        break;
                    }
                }

                //Expand TreeView
                if (tnTempParentNode != null)
                {
                    // Calling the handler directly loads the children even where Expand is skipped
                    // (the target node) or raises no BeforeExpand, so the next level can be
                    // searched.
                    this.tvProject_BeforeExpand(this.tvProject, new TreeViewCancelEventArgs(tnTempParentNode, false, TreeViewAction.Expand));
                    // Ancestors are expanded so the target is visible, but the target itself stays
                    // collapsed.
                    if (tnTempParentNode != iRefNode.ReferenceNode)
                        tnTempParentNode.Expand();
                    tnCollection = tnTempParentNode.Nodes;//Nächste Collection
                }
            }


            //focus auf projekt 
            if (iRefNode != null)
                this.tvProject.SelectedNode = iRefNode.ReferenceNode;

        }
        #endregion

        /// <summary>
        /// Only index 1 counts as non-persistent; 0 and -1 both mean persistent, and the Behavior
        /// combo is shown only for persistent data sets.
        /// </summary>
        private void cobxFromAddDataSet_DataSetTyp_SelectedIndexChanged(object sender, EventArgs e)
        {
            //setzt das NonPersistent Feld - Updated Inhalt von Behavior
            this._cDynDataSet_VM.DataSet.NonPersistent = (this.cobxFromAddDataSet_DataSetTyp.SelectedIndex == 1);
            this.cobxFromAddDataSet_Behavior.Visible = !this._cDynDataSet_VM.DataSet.NonPersistent;
        }

        private void cobxFromAddDataSet_Behavior_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The raw list index is stored as Behavior, the same mapping the constructor uses when
            // it reads the value back.
            this._cDynDataSet_VM.DataSet.Behavior = this.cobxFromAddDataSet_Behavior.SelectedIndex;
        }

        private void cobxFromAddDataSet_Behavior_MouseHover(object sender, EventArgs e)
        {
            // The tooltip text is keyed by the Behavior label's name and stays up for 30000 ms;
            // the label's hover handler shows the same text.
            this.ttTooltip.Show(CLanguageModel.GetToolTip(this.lblFromAddDataSet_Behavior.Name), this.cobxFromAddDataSet_Behavior, 30000);
        }

        private void lblFromAddDataSet_Behavior_MouseHover(object sender, EventArgs e)
        {
            this.ttTooltip.Show(CLanguageModel.GetToolTip(this.lblFromAddDataSet_Behavior.Name), this.lblFromAddDataSet_Behavior, 30000);
        }

        /// <summary>
        /// Cleans the status variable instead of rejecting it. The text first goes through
        /// CGlobal.CheckELREVIAKeyWords, then only allowed characters are kept: letters and
        /// underscores anywhere, digits, '.', '[' and ']' only after a character has been kept. For
        /// example "1a.b[2]#" becomes "a.b[2]". The loop stops once the result is longer than 80,
        /// so at most 81 characters remain.
        /// </summary>
        private void tbxFromAddDataSet_BehaviorVar_Leave(object sender, EventArgs e)
        {
            int iCheckingIndex = 0;
            bool bCheck = true;
            string sTemp = this.tbxFromAddDataSet_StatusVar.Text;

            // The box is emptied and rebuilt character by character from the filtered string.
            this.tbxFromAddDataSet_StatusVar.Text = string.Empty;

            char cChar;
            string sTemp2 = CGlobal.CheckELREVIAKeyWords(sTemp);
            for (int iTemp1 = 0; iTemp1 < sTemp2.Length; iTemp1++)
            {
                cChar = sTemp2[iTemp1];
                bCheck = true;
                if ((cChar >= 'A' & cChar <= 'Z') | (cChar >= 'a' & cChar <= 'z'))
                {
                    iCheckingIndex++;
                }
                else if ((iCheckingIndex != 0) && cChar >= '0' & cChar <= '9')
                {
                    iCheckingIndex++;
                }
                else if (cChar == '_')
                {
                    iCheckingIndex++;
                }
                else if ((iCheckingIndex != 0) && cChar == '.')
                {
                    iCheckingIndex++;
                }
                else if ((iCheckingIndex != 0) && (cChar == '[' || cChar == ']'))
                {
                    iCheckingIndex++;
                }
                else
                {
                    bCheck = false;
                }

                if (bCheck)
                {
                    this.tbxFromAddDataSet_StatusVar.Text += cChar;
                }
                if (this.tbxFromAddDataSet_StatusVar.Text.Length > 80)
                {
                    break;
                }
            }
            // Only the filtered text reaches the model, so the model and the box always show the
            // same value.
            this._cDynDataSet_VM.DataSet.Variable = this.tbxFromAddDataSet_StatusVar.Text;
        }

        private void tbxFromAddDataSet_BehaviorVar_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Enter applies the filter at once without leaving the box.
                tbxFromAddDataSet_BehaviorVar_Leave(sender, e);
            }
        }

        private void chbxFromAddDataSet_StatusVarAD_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox writes through to the model on every change; nothing is held back until
            // OK.
            this._cDynDataSet_VM.DataSet.VariableAD = this.chbxFromAddDataSet_StatusVarAD.Checked;
        }

        #region Designer

        /// <summary>
        /// Container that owns ttTooltip, the only component created with it, and disposes it in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel plBottom;
        private Button btnOk;
        private Button btnCancel;
        private Label lblFromAddDataSet_Project;
        private Panel plLeft;
        private TreeView tvProject;
        private Panel plRight;
        private Splitter splitterMiddle;
        private Button btnItem_Remove;
        private Button btnItem_Add;
        private TreeView tvDataSet;
        private Panel plTop;
        private Label lblFromAddDataSet_DataSetName;
        private TextBox tbxFromAddDataSet_DataSetName;
        private ComboBox cobxFromAddDataSet_DataSetTyp;
        private TextBox tbxFromAddDataSet_LN;
        private Label lblFromAddDataSet_LN;
        private TextBox tbxFromAddDataSet_LD;
        private Label lblFromAddDataSet_LD;
        private Label lblFromAddDataSet_Typ;
        private Label lblFromAddDataSet_NewDataSet;
        private ComboBox cobxFromAddDataSet_Behavior;
        private Label lblFromAddDataSet_Behavior;
        private ToolTip ttTooltip;
        private TextBox tbxFromAddDataSet_StatusVar;
        private CheckBox chbxFromAddDataSet_StatusVarAD;
        private Label lblFromAddDataSet_StatusVar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, wires every event handler used above and lays out the form. The
        /// constructor overwrites the "#"-prefixed captions with CLanguageModel lookups. The
        /// Add/Remove buttons are placed straight on the form over the splitter's area, which is
        /// why the splitter handler moves them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddDataSet));
            this.plBottom = new Panel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.lblFromAddDataSet_Project = new Label();
            this.plLeft = new Panel();
            this.tvProject = new TreeView();
            this.plRight = new Panel();
            this.tvDataSet = new TreeView();
            this.plTop = new Panel();
            this.chbxFromAddDataSet_StatusVarAD = new CheckBox();
            this.lblFromAddDataSet_StatusVar = new Label();
            this.tbxFromAddDataSet_StatusVar = new TextBox();
            this.cobxFromAddDataSet_Behavior = new ComboBox();
            this.lblFromAddDataSet_Behavior = new Label();
            this.lblFromAddDataSet_NewDataSet = new Label();
            this.cobxFromAddDataSet_DataSetTyp = new ComboBox();
            this.tbxFromAddDataSet_LN = new TextBox();
            this.lblFromAddDataSet_LN = new Label();
            this.tbxFromAddDataSet_LD = new TextBox();
            this.lblFromAddDataSet_LD = new Label();
            this.lblFromAddDataSet_Typ = new Label();
            this.tbxFromAddDataSet_DataSetName = new TextBox();
            this.lblFromAddDataSet_DataSetName = new Label();
            this.splitterMiddle = new Splitter();
            this.btnItem_Remove = new Button();
            this.btnItem_Add = new Button();
            this.ttTooltip = new ToolTip(this.components);
            this.plBottom.SuspendLayout();
            this.plLeft.SuspendLayout();
            this.plRight.SuspendLayout();
            this.plTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBottom
            // 
            this.plBottom.Controls.Add(this.btnOk);
            this.plBottom.Controls.Add(this.btnCancel);
            this.plBottom.Dock = DockStyle.Bottom;
            this.plBottom.Location = new Point(0, 562);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new Size(699, 37);
            this.plBottom.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(540, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "#Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.Button_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(621, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "#Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.Button_Click);
            // 
            // lblFromAddDataSet_Project
            // 
            this.lblFromAddDataSet_Project.BackColor = Color.Silver;
            this.lblFromAddDataSet_Project.Dock = DockStyle.Top;
            this.lblFromAddDataSet_Project.Location = new Point(0, 0);
            this.lblFromAddDataSet_Project.Name = "lblFromAddDataSet_Project";
            this.lblFromAddDataSet_Project.Size = new Size(294, 18);
            this.lblFromAddDataSet_Project.TabIndex = 10;
            this.lblFromAddDataSet_Project.Text = "#Aktuelles Projekt";
            this.lblFromAddDataSet_Project.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // plLeft
            // 
            this.plLeft.BorderStyle = BorderStyle.FixedSingle;
            this.plLeft.Controls.Add(this.tvProject);
            this.plLeft.Controls.Add(this.lblFromAddDataSet_Project);
            this.plLeft.Dock = DockStyle.Left;
            this.plLeft.Location = new Point(0, 0);
            this.plLeft.Name = "plLeft";
            this.plLeft.Size = new Size(296, 562);
            this.plLeft.TabIndex = 11;
            // 
            // tvProject
            // 
            this.tvProject.Dock = DockStyle.Fill;
            this.tvProject.HideSelection = false;
            this.tvProject.Location = new Point(0, 18);
            this.tvProject.Name = "tvProject";
            this.tvProject.Size = new Size(294, 542);
            this.tvProject.TabIndex = 11;
            this.tvProject.BeforeExpand += new TreeViewCancelEventHandler(this.tvProject_BeforeExpand);
            this.tvProject.DoubleClick += new EventHandler(this.tvProject_DoubleClick);
            // 
            // plRight
            // 
            this.plRight.BorderStyle = BorderStyle.FixedSingle;
            this.plRight.Controls.Add(this.tvDataSet);
            this.plRight.Controls.Add(this.plTop);
            this.plRight.Dock = DockStyle.Fill;
            this.plRight.Location = new Point(338, 0);
            this.plRight.Name = "plRight";
            this.plRight.Size = new Size(361, 562);
            this.plRight.TabIndex = 12;
            // 
            // tvDataSet
            // 
            this.tvDataSet.Dock = DockStyle.Fill;
            this.tvDataSet.HideSelection = false;
            this.tvDataSet.Location = new Point(0, 188);
            this.tvDataSet.Name = "tvDataSet";
            this.tvDataSet.Size = new Size(359, 372);
            this.tvDataSet.TabIndex = 12;
            this.tvDataSet.AfterSelect += new TreeViewEventHandler(this.tvDataSet_AfterSelect);
            // 
            // plTop
            // 
            this.plTop.Controls.Add(this.chbxFromAddDataSet_StatusVarAD);
            this.plTop.Controls.Add(this.lblFromAddDataSet_StatusVar);
            this.plTop.Controls.Add(this.tbxFromAddDataSet_StatusVar);
            this.plTop.Controls.Add(this.cobxFromAddDataSet_Behavior);
            this.plTop.Controls.Add(this.lblFromAddDataSet_Behavior);
            this.plTop.Controls.Add(this.lblFromAddDataSet_NewDataSet);
            this.plTop.Controls.Add(this.cobxFromAddDataSet_DataSetTyp);
            this.plTop.Controls.Add(this.tbxFromAddDataSet_LN);
            this.plTop.Controls.Add(this.lblFromAddDataSet_LN);
            this.plTop.Controls.Add(this.tbxFromAddDataSet_LD);
            this.plTop.Controls.Add(this.lblFromAddDataSet_LD);
            this.plTop.Controls.Add(this.lblFromAddDataSet_Typ);
            this.plTop.Controls.Add(this.tbxFromAddDataSet_DataSetName);
            this.plTop.Controls.Add(this.lblFromAddDataSet_DataSetName);
            this.plTop.Dock = DockStyle.Top;
            this.plTop.Location = new Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new Size(359, 188);
            this.plTop.TabIndex = 0;
            // 
            // chbxFromAddDataSet_StatusVarAD
            // 
            this.chbxFromAddDataSet_StatusVarAD.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbxFromAddDataSet_StatusVarAD.CheckAlign = ContentAlignment.MiddleRight;
            this.chbxFromAddDataSet_StatusVarAD.Location = new Point(334, 84);
            this.chbxFromAddDataSet_StatusVarAD.Name = "chbxFromAddDataSet_StatusVarAD";
            this.chbxFromAddDataSet_StatusVarAD.Size = new Size(14, 19);
            this.chbxFromAddDataSet_StatusVarAD.TabIndex = 16;
            this.chbxFromAddDataSet_StatusVarAD.UseVisualStyleBackColor = true;
            this.chbxFromAddDataSet_StatusVarAD.CheckedChanged += new EventHandler(this.chbxFromAddDataSet_StatusVarAD_CheckedChanged);
            // 
            // lblFromAddDataSet_StatusVar
            // 
            this.lblFromAddDataSet_StatusVar.Location = new Point(17, 82);
            this.lblFromAddDataSet_StatusVar.Name = "lblFromAddDataSet_StatusVar";
            this.lblFromAddDataSet_StatusVar.Size = new Size(88, 18);
            this.lblFromAddDataSet_StatusVar.TabIndex = 15;
            this.lblFromAddDataSet_StatusVar.Text = "#Status Variable";
            this.lblFromAddDataSet_StatusVar.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxFromAddDataSet_StatusVar
            // 
            this.tbxFromAddDataSet_StatusVar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxFromAddDataSet_StatusVar.Location = new Point(111, 82);
            this.tbxFromAddDataSet_StatusVar.Name = "tbxFromAddDataSet_StatusVar";
            this.tbxFromAddDataSet_StatusVar.Size = new Size(217, 21);
            this.tbxFromAddDataSet_StatusVar.TabIndex = 14;
            this.tbxFromAddDataSet_StatusVar.KeyPress += new KeyPressEventHandler(this.tbxFromAddDataSet_BehaviorVar_KeyPress);
            this.tbxFromAddDataSet_StatusVar.Leave += new EventHandler(this.tbxFromAddDataSet_BehaviorVar_Leave);
            // 
            // cobxFromAddDataSet_Behavior
            // 
            this.cobxFromAddDataSet_Behavior.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cobxFromAddDataSet_Behavior.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cobxFromAddDataSet_Behavior.FormattingEnabled = true;
            this.cobxFromAddDataSet_Behavior.Location = new Point(111, 55);
            this.cobxFromAddDataSet_Behavior.Name = "cobxFromAddDataSet_Behavior";
            this.cobxFromAddDataSet_Behavior.Size = new Size(245, 21);
            this.cobxFromAddDataSet_Behavior.TabIndex = 12;
            this.cobxFromAddDataSet_Behavior.SelectedIndexChanged += new EventHandler(this.cobxFromAddDataSet_Behavior_SelectedIndexChanged);
            this.cobxFromAddDataSet_Behavior.MouseHover += new EventHandler(this.cobxFromAddDataSet_Behavior_MouseHover);
            // 
            // lblFromAddDataSet_Behavior
            // 
            this.lblFromAddDataSet_Behavior.Location = new Point(17, 54);
            this.lblFromAddDataSet_Behavior.Name = "lblFromAddDataSet_Behavior";
            this.lblFromAddDataSet_Behavior.Size = new Size(88, 18);
            this.lblFromAddDataSet_Behavior.TabIndex = 13;
            this.lblFromAddDataSet_Behavior.Text = "#Verhalten";
            this.lblFromAddDataSet_Behavior.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFromAddDataSet_Behavior.MouseHover += new EventHandler(this.lblFromAddDataSet_Behavior_MouseHover);
            // 
            // lblFromAddDataSet_NewDataSet
            // 
            this.lblFromAddDataSet_NewDataSet.BackColor = Color.Silver;
            this.lblFromAddDataSet_NewDataSet.Dock = DockStyle.Top;
            this.lblFromAddDataSet_NewDataSet.Location = new Point(0, 0);
            this.lblFromAddDataSet_NewDataSet.Name = "lblFromAddDataSet_NewDataSet";
            this.lblFromAddDataSet_NewDataSet.Size = new Size(359, 18);
            this.lblFromAddDataSet_NewDataSet.TabIndex = 11;
            this.lblFromAddDataSet_NewDataSet.Text = "#DataSet";
            this.lblFromAddDataSet_NewDataSet.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cobxFromAddDataSet_DataSetTyp
            // 
            this.cobxFromAddDataSet_DataSetTyp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cobxFromAddDataSet_DataSetTyp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cobxFromAddDataSet_DataSetTyp.FormattingEnabled = true;
            this.cobxFromAddDataSet_DataSetTyp.Location = new Point(111, 109);
            this.cobxFromAddDataSet_DataSetTyp.Name = "cobxFromAddDataSet_DataSetTyp";
            this.cobxFromAddDataSet_DataSetTyp.Size = new Size(245, 21);
            this.cobxFromAddDataSet_DataSetTyp.TabIndex = 3;
            this.cobxFromAddDataSet_DataSetTyp.SelectedIndexChanged += new EventHandler(this.cobxFromAddDataSet_DataSetTyp_SelectedIndexChanged);
            // 
            // tbxFromAddDataSet_LN
            // 
            this.tbxFromAddDataSet_LN.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxFromAddDataSet_LN.Enabled = false;
            this.tbxFromAddDataSet_LN.Location = new Point(111, 163);
            this.tbxFromAddDataSet_LN.Name = "tbxFromAddDataSet_LN";
            this.tbxFromAddDataSet_LN.Size = new Size(245, 21);
            this.tbxFromAddDataSet_LN.TabIndex = 5;
            // 
            // lblFromAddDataSet_LN
            // 
            this.lblFromAddDataSet_LN.Location = new Point(17, 163);
            this.lblFromAddDataSet_LN.Name = "lblFromAddDataSet_LN";
            this.lblFromAddDataSet_LN.Size = new Size(88, 18);
            this.lblFromAddDataSet_LN.TabIndex = 7;
            this.lblFromAddDataSet_LN.Text = "#Logical Node";
            this.lblFromAddDataSet_LN.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxFromAddDataSet_LD
            // 
            this.tbxFromAddDataSet_LD.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxFromAddDataSet_LD.Enabled = false;
            this.tbxFromAddDataSet_LD.Location = new Point(111, 136);
            this.tbxFromAddDataSet_LD.Name = "tbxFromAddDataSet_LD";
            this.tbxFromAddDataSet_LD.Size = new Size(245, 21);
            this.tbxFromAddDataSet_LD.TabIndex = 4;
            // 
            // lblFromAddDataSet_LD
            // 
            this.lblFromAddDataSet_LD.Location = new Point(17, 136);
            this.lblFromAddDataSet_LD.Name = "lblFromAddDataSet_LD";
            this.lblFromAddDataSet_LD.Size = new Size(88, 18);
            this.lblFromAddDataSet_LD.TabIndex = 5;
            this.lblFromAddDataSet_LD.Text = "#Logical Device";
            this.lblFromAddDataSet_LD.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFromAddDataSet_Typ
            // 
            this.lblFromAddDataSet_Typ.Location = new Point(17, 108);
            this.lblFromAddDataSet_Typ.Name = "lblFromAddDataSet_Typ";
            this.lblFromAddDataSet_Typ.Size = new Size(88, 18);
            this.lblFromAddDataSet_Typ.TabIndex = 3;
            this.lblFromAddDataSet_Typ.Text = "#Typ";
            this.lblFromAddDataSet_Typ.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxFromAddDataSet_DataSetName
            // 
            this.tbxFromAddDataSet_DataSetName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbxFromAddDataSet_DataSetName.Location = new Point(111, 28);
            this.tbxFromAddDataSet_DataSetName.Name = "tbxFromAddDataSet_DataSetName";
            this.tbxFromAddDataSet_DataSetName.Size = new Size(245, 21);
            this.tbxFromAddDataSet_DataSetName.TabIndex = 2;
            this.tbxFromAddDataSet_DataSetName.KeyPress += new KeyPressEventHandler(this.tbxFromAddDataSet_DataSetName_KeyPress);
            this.tbxFromAddDataSet_DataSetName.Leave += new EventHandler(this.tbxFromAddDataSet_DataSetName_Leave);
            // 
            // lblFromAddDataSet_DataSetName
            // 
            this.lblFromAddDataSet_DataSetName.Location = new Point(17, 28);
            this.lblFromAddDataSet_DataSetName.Name = "lblFromAddDataSet_DataSetName";
            this.lblFromAddDataSet_DataSetName.Size = new Size(88, 18);
            this.lblFromAddDataSet_DataSetName.TabIndex = 0;
            this.lblFromAddDataSet_DataSetName.Text = "#Name";
            this.lblFromAddDataSet_DataSetName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // splitterMiddle
            // 
            this.splitterMiddle.BackColor = SystemColors.Control;
            this.splitterMiddle.Location = new Point(296, 0);
            this.splitterMiddle.MinExtra = 250;
            this.splitterMiddle.MinSize = 250;
            this.splitterMiddle.Name = "splitterMiddle";
            this.splitterMiddle.Size = new Size(42, 562);
            this.splitterMiddle.TabIndex = 13;
            this.splitterMiddle.TabStop = false;
            this.splitterMiddle.SplitterMoved += new SplitterEventHandler(this.splitterMiddle_SplitterMoved);
            // 
            // btnItem_Remove
            // 
            this.btnItem_Remove.BackgroundImage = _61850ConfiguratorV3.Properties.Resources.Icon_Erase;
            this.btnItem_Remove.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnItem_Remove.Location = new Point(302, 195);
            this.btnItem_Remove.Name = "btnItem_Remove";
            this.btnItem_Remove.Size = new Size(29, 29);
            this.btnItem_Remove.TabIndex = 15;
            this.btnItem_Remove.UseVisualStyleBackColor = true;
            this.btnItem_Remove.Click += new EventHandler(this.Button_Click);
            // 
            // btnItem_Add
            // 
            this.btnItem_Add.BackgroundImage = _61850ConfiguratorV3.Properties.Resources.Icon_Add1;
            this.btnItem_Add.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnItem_Add.Location = new Point(302, 160);
            this.btnItem_Add.Name = "btnItem_Add";
            this.btnItem_Add.Size = new Size(29, 29);
            this.btnItem_Add.TabIndex = 14;
            this.btnItem_Add.UseVisualStyleBackColor = true;
            this.btnItem_Add.Click += new EventHandler(this.Button_Click);
            // 
            // ttTooltip
            // 
            this.ttTooltip.AutoPopDelay = 60000;
            this.ttTooltip.InitialDelay = 500;
            this.ttTooltip.ReshowDelay = 100;
            // 
            // FormAddDataSet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(699, 599);
            this.Controls.Add(this.btnItem_Remove);
            this.Controls.Add(this.btnItem_Add);
            this.Controls.Add(this.plRight);
            this.Controls.Add(this.splitterMiddle);
            this.Controls.Add(this.plLeft);
            this.Controls.Add(this.plBottom);
            this.Font = new Font("Tahoma", 8.25F);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(550, 538);
            this.Name = "FormAddDataSet";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "#DataSet hinzufügen";
            this.plBottom.ResumeLayout(false);
            this.plLeft.ResumeLayout(false);
            this.plRight.ResumeLayout(false);
            this.plTop.ResumeLayout(false);
            this.plTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
