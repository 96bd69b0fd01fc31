/*
 * Modal dialog that lets the user pick one subscriber data entry from the global subscriber
 * project, optionally limited to one basic type. The constructor localizes the texts, builds the
 * grid columns and lists the root elements in the tree, then selects the last root. Selecting a
 * node collects the CSubscriberEntry items under that element, applies BasicTypeFilter, fills the
 * grid through UpdateDGV and, for a GOOSE element, shows its communication details.
 * SubscriberEntry is the shared selection state: UpdateDGV sets it to the first row, and a cell
 * click replaces it. OK closes with DialogResult.OK only when it is non-null, so the caller reads
 * SubscriberEntry after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.IEC61850.Class.Basic;



namespace _61850ConfiguratorV3.GUI
{
    public class FormAddExtRef : Form
    {
        /// <summary>
        /// Shared height for the grid rows, the top header strip and the items label in the
        /// designer layout.
        /// </summary>
        private const int C_ROW_HEIGHT = 25;

        /// <summary>
        /// Entry handed back to the caller; null whenever the grid is empty, which turns OK into
        /// Cancel.
        /// </summary>
        internal CSubscriberEntry SubscriberEntry { get; private set; }

        // :VERTR:2278:
        internal string BasicTypeFilter { get; set; }


        /// <summary>
        /// InitializeComponent must run first because every following line uses designer controls,
        /// and CreateDGV must precede ShowConfiguration because selecting a node fills the grid
        /// columns.
        /// </summary>
        public FormAddExtRef()
        {
            InitializeComponent();

            // Stays empty unless the filtering constructor supplies a type to show.
            lblFormAddExtRef_SubscriberItems.Text = string.Empty;

            btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
            btnCancel.Text = CLanguageModel.GetText("sMsg_Cancel");
            Text = CLanguageModel.GetText(Name);

            // Element ImageIndex values from the project are looked up in this shared list, so
            // nodes show the matching icons.
            tvSubscriber.ImageList = CGlobal.ilMainImageList;

            lblSubscriber_Name.Text = CLanguageModel.GetText("sMsg_Name");
            lblSubscriber_Description.Text = CLanguageModel.GetText("sMsg_Description");
            lblSubscriber_GooseID.Text = CLanguageModel.GetText(lblSubscriber_GooseID.Name);
            lblSubscriber_Dataset.Text = CLanguageModel.GetText(lblSubscriber_Dataset.Name);
            lblSubscriber_ConfigRev.Text = CLanguageModel.GetText(lblSubscriber_ConfigRev.Name);
            lblSubscriber_DestMAC.Text = CLanguageModel.GetText(lblSubscriber_DestMAC.Name);
            lblSubscriber_AppID.Text = CLanguageModel.GetText(lblSubscriber_AppID.Name);

            lblFormAddExtRef_Configuration.Text = CLanguageModel.GetText(lblFormAddExtRef_Configuration.Name);
            lblFormAddExtRef_Properties.Text = CLanguageModel.GetText(lblFormAddExtRef_Properties.Name);

            CreateDGV();
            ShowConfiguration();
        }


        // :VERTR:2278:
        internal FormAddExtRef(string sBasicTypeFilter)
            : this()
        {
            BasicTypeFilter = sBasicTypeFilter;
            if (!string.IsNullOrEmpty(BasicTypeFilter))
            {
                // The localized text holds the placeholder "###1", which is replaced by the
                // filter, e.g. "###1" becomes "BOOLEAN" when that filter is given.
                lblFormAddExtRef_SubscriberItems.Text = CLanguageModel.GetText(lblFormAddExtRef_SubscriberItems.Name).Replace("###1", BasicTypeFilter);
            }
        }


        /// <summary>
        /// Four columns in a fixed order that UpdateDGV relies on: running number (50), reference
        /// name (300), data type (100) and variable name (300).
        /// </summary>
        private void CreateDGV()
        {
            dgvSubscriberDataList.Columns.Clear();
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column1", CLanguageModel.GetText("dgvSubscriberDataList_Column1"), true, 50, typeof(int), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column2", CLanguageModel.GetText("dgvSubscriberDataList_Column2"), true, 300, typeof(string), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column3", CLanguageModel.GetText("dgvSubscriberDataList_Column3"), true, 100, typeof(string), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column4", CLanguageModel.GetText("dgvSubscriberDataList_Column4"), true, 300, typeof(string), null);
            // The last column absorbs the remaining width so the grid spans the full panel.
            dgvSubscriberDataList.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }


        /// <summary>
        /// Rebuilds the grid from scratch; each row keeps its entry in Tag, which the first-row
        /// default and the cell click read back.
        /// </summary>
        private void UpdateDGV(List<CSubscriberEntry> ListOfSubEntries)
        {


            dgvSubscriberDataList.Rows.Clear();
            Int32 iIndex = 1;

            // Numbering counts only the rows actually shown: entries A, one with empty DataType,
            // then B get the numbers 1 and 2.
            foreach (CSubscriberEntry oSubscriberEntry in ListOfSubEntries)
            {
                // :WORKAROUND: wir sortieren Datenpunkte mit leerem DataType aus
                if (string.IsNullOrEmpty(oSubscriberEntry.DataType))
                {
                    continue;
                }



                // Rows.Add returns the index of the new row, used to address its cells below.
                Int32 iRow = dgvSubscriberDataList.Rows.Add(new DataGridViewRow());

                List<DataGridViewCell> ListOfDataGridViewCells = new List<DataGridViewCell>();
                ListOfDataGridViewCells.Add(CGlobal.NewTextBoxCell(Color.White, oSubscriberEntry, (iIndex++).ToString(), string.Empty));
                ListOfDataGridViewCells.Add(CGlobal.NewTextBoxCell(Color.White, oSubscriberEntry, oSubscriberEntry.ReferenceName, string.Empty));
                ListOfDataGridViewCells.Add(CGlobal.NewTextBoxCell(Color.White, oSubscriberEntry, oSubscriberEntry.DataType, string.Empty));
                ListOfDataGridViewCells.Add(CGlobal.NewTextBoxCell(Color.White, oSubscriberEntry, oSubscriberEntry.Varname, string.Empty));
                Int32 index = 0;
                foreach (DataGridViewCell item in ListOfDataGridViewCells)
                {
                    // Cells are assigned by position, so the order of the list must match the
                    // column order from CreateDGV.
                    dgvSubscriberDataList.Rows[iRow].Cells[index] = item;

                    dgvSubscriberDataList.Rows[iRow].Tag = oSubscriberEntry;
                    dgvSubscriberDataList.Rows[iRow].Height = C_ROW_HEIGHT;
                    index++;
                }
            }

            // After each refill the first row becomes the default selection, so OK works without a
            // click.
            if (dgvSubscriberDataList.Rows.Count > 0)
            {
                SubscriberEntry = dgvSubscriberDataList.Rows[0].Tag as CSubscriberEntry;
            }
            else
            {
                SubscriberEntry = null;
            }
        }


        /// <summary>
        /// Only root elements (IDParent equal to Guid.Empty) become nodes, without child nodes;
        /// nodes are appended, not cleared, so each call adds the roots again.
        /// </summary>
        public void ShowConfiguration()
        {
            List<IBaseElement> listOfTopObjs = CGlobal.cSubscriberProject.FindAll(x => x.IDParent == Guid.Empty);
            foreach (IBaseElement item in listOfTopObjs)
            {
                TreeNode tn = new TreeNode(item.Name);
                tn.Tag = item;
                tn.ImageIndex = item.ImageIndex;
                tn.SelectedImageIndex = item.ImageIndex;
                tvSubscriber.Nodes.Add(tn);
            }
            if (tvSubscriber.Nodes.Count > 0)
            {
                tvSubscriber.SelectedNode = tvSubscriber.Nodes[tvSubscriber.Nodes.Count - 1];
                // The handler is called directly so that the grid and the details are filled for
                // the preselected last node.
                tvSubscriber_AfterSelect(tvSubscriber, new TreeViewEventArgs(tvSubscriber.SelectedNode));
            }
        }


        /// <summary>
        /// Handles both buttons and tells them apart by sender.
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
                // A caller that checks for DialogResult.OK can therefore rely on SubscriberEntry
                // being non-null.
                if (SubscriberEntry == null)
                {
                    // Hinweis: Der ausgewählte Eintrag kann nicht als externe Referenz verwendet werden.
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                Close();
            }
        }


        // :VERTR:2278:
        private void tvSubscriber_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvSubscriber.SelectedNode != null)
            {
                List<CSubscriberEntry> ListOfSubscriberEntries;
                // The element is fetched again from the project by the ID in the node tag; if it
                // is no longer found, neither the grid nor the details change.
                IBaseElement be = CGlobal.cSubscriberProject.GetElementById(((IBaseElement)tvSubscriber.SelectedNode.Tag).ID);
                if (be != null)
                {
                    // 1. Subject zur Sicht auf alle möglichen Daten
                    ListOfSubscriberEntries = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>(typeof(CSubscriberEntry), be);
                    // 2. PrimitiveType Filter über alle Datenpunkte 
                    //    mögliche Werte BOOLEAN, INT32, INT128, FLOAT32, 

                    // :VERTR:2278:BEGIN
                    List<CSubscriberEntry> ListOfSubscriberEntriesFiltered = new List<CSubscriberEntry>();
                    // An entry passes if its DataType equals the filter, its EnumType equals the
                    // filter, or its EnumType equals the filter plus "Kind", e.g. filter "ABC"
                    // also keeps EnumType "ABCKind".
                    if (!string.IsNullOrEmpty(BasicTypeFilter))
                    {
                        foreach (CSubscriberEntry oSubscriberEntry in ListOfSubscriberEntries)
                        {
                            if (oSubscriberEntry.DataType == BasicTypeFilter)
                            {
                                ListOfSubscriberEntriesFiltered.Add(oSubscriberEntry);
                            }
                            else if (oSubscriberEntry.EnumType == BasicTypeFilter)
                            {
                                ListOfSubscriberEntriesFiltered.Add(oSubscriberEntry);
                            }
                            else if (oSubscriberEntry.EnumType == BasicTypeFilter + "Kind")
                            {
                                ListOfSubscriberEntriesFiltered.Add(oSubscriberEntry);
                            }
                        }
                    }
                    else
                    {
                        // Without a filter the collected list is passed on unchanged.
                        ListOfSubscriberEntriesFiltered = ListOfSubscriberEntries;
                    }
                    // :VERTR:2278:END

                    // Das sind Goose Entries
                    UpdateDGV(ListOfSubscriberEntriesFiltered);

                    // Anzeigen der zu bearbeitenden Subscriber
                    if (be.GetType() == typeof(CGoose))
                    {
                        CGoose oGoose = (CGoose)be;
                        // Find yields the first address parameter of that type or null; a missing
                        // one is shown as empty text.
                        CPType apID = oGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID);
                        CPType MAC = oGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address);

                        string szGoose_ApID = apID == null ? string.Empty : apID.Value.ToString();
                        string szGoose_MAC = MAC == null ? string.Empty : MAC.Value.ToString();

                        tbxSubscriber_Name.Text = oGoose.Name;
                        tbxSubscriber_Description.Text = oGoose.Description;
                        // The GooseID label shows the AppID property, whereas the APP ID label
                        // below shows the APPID address parameter.
                        tbxSubscriber_GooseID.Text = oGoose.AppID;
                        tbxSubscriber_Dataset.Text = oGoose.DataSet;
                        tbxSubscriber_ConfigRev.Text = oGoose.ConfigRevision;
                        tbxSubscriber_DestMAC.Text = szGoose_MAC;
                        tbxSubscriber_AppID.Text = szGoose_ApID;
                    }
                }
            }
            else
            {
                // With no node selected the grid and all detail labels are cleared;
                // SubscriberEntry itself is left as it was.
                dgvSubscriberDataList.Rows.Clear();
                tbxSubscriber_Name.Text = string.Empty;
                tbxSubscriber_Description.Text = string.Empty;
                tbxSubscriber_GooseID.Text = string.Empty;
                tbxSubscriber_Dataset.Text = string.Empty;
                tbxSubscriber_ConfigRev.Text = string.Empty;
                tbxSubscriber_DestMAC.Text = string.Empty;
                tbxSubscriber_AppID.Text = string.Empty;
            }

        }

        private void dgvSubscriberDataList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 means a header cell was clicked, which must not change the selection.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                if (dgvSubscriberDataList.Rows[e.RowIndex].Tag != null)
                {
                    // Tags are set by UpdateDGV, so a row always maps back to the entry it
                    // displays.
                    SubscriberEntry = dgvSubscriberDataList.Rows[e.RowIndex].Tag as CSubscriberEntry;
                }
            }
        } //======================================


        /// <summary>
        /// Releases the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAddExtRef));
            this.plBottom = new Panel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.plMiddle = new Panel();
            this.dgvSubscriberDataList = new DataGridView();
            this.plTop = new Panel();
            this.tbxSubscriber_Name = new Label();
            this.lblFormAddExtRef_SubscriberItems = new Label();
            this.tbxSubscriber_DestMAC = new Label();
            this.tbxSubscriber_AppID = new Label();
            this.lblSubscriber_AppID = new Label();
            this.lblSubscriber_DestMAC = new Label();
            this.tbxSubscriber_ConfigRev = new Label();
            this.tbxSubscriber_Dataset = new Label();
            this.tbxSubscriber_GooseID = new Label();
            this.tbxSubscriber_Description = new Label();
            this.lblSubscriber_ConfigRev = new Label();
            this.lblSubscriber_Dataset = new Label();
            this.lblSubscriber_GooseID = new Label();
            this.lblSubscriber_Description = new Label();
            this.lblSubscriber_Name = new Label();
            this.tvSubscriber = new TreeView();
            this.panelTop1 = new Panel();
            this.lblFormAddExtRef_Properties = new Label();
            this.lblFormAddExtRef_Configuration = new Label();
            this.plBottom.SuspendLayout();
            this.plMiddle.SuspendLayout();
            ((ISupportInitialize)(this.dgvSubscriberDataList)).BeginInit();
            this.plTop.SuspendLayout();
            this.panelTop1.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBottom
            // 
            this.plBottom.Controls.Add(this.btnOk);
            this.plBottom.Controls.Add(this.btnCancel);
            this.plBottom.Dock = DockStyle.Bottom;
            this.plBottom.Location = new System.Drawing.Point(0, 448);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(770, 37);
            this.plBottom.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Right))));
            this.btnOk.Location = new System.Drawing.Point(611, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "#Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Right))));
            this.btnCancel.Location = new System.Drawing.Point(692, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "#Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // plMiddle
            // 
            this.plMiddle.Controls.Add(this.dgvSubscriberDataList);
            this.plMiddle.Dock = DockStyle.Fill;
            this.plMiddle.Location = new System.Drawing.Point(0, 292);
            this.plMiddle.Name = "plMiddle";
            this.plMiddle.Size = new System.Drawing.Size(770, 156);
            this.plMiddle.TabIndex = 10;
            // 
            // dgvSubscriberDataList
            // 
            this.dgvSubscriberDataList.AllowUserToAddRows = false;
            this.dgvSubscriberDataList.AllowUserToDeleteRows = false;
            this.dgvSubscriberDataList.BackgroundColor = System.Drawing.Color.White;
            this.dgvSubscriberDataList.ColumnHeadersHeight = 24;
            this.dgvSubscriberDataList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSubscriberDataList.Dock = DockStyle.Fill;
            this.dgvSubscriberDataList.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgvSubscriberDataList.Location = new System.Drawing.Point(0, 0);
            this.dgvSubscriberDataList.MultiSelect = false;
            this.dgvSubscriberDataList.Name = "dgvSubscriberDataList";
            this.dgvSubscriberDataList.RowHeadersVisible = false;
            this.dgvSubscriberDataList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvSubscriberDataList.Size = new System.Drawing.Size(770, 156);
            this.dgvSubscriberDataList.TabIndex = 1;
            this.dgvSubscriberDataList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSubscriberDataList_CellClick);
            // 
            // plTop
            // 
            this.plTop.Controls.Add(this.tbxSubscriber_Name);
            this.plTop.Controls.Add(this.lblFormAddExtRef_SubscriberItems);
            this.plTop.Controls.Add(this.tbxSubscriber_DestMAC);
            this.plTop.Controls.Add(this.tbxSubscriber_AppID);
            this.plTop.Controls.Add(this.lblSubscriber_AppID);
            this.plTop.Controls.Add(this.lblSubscriber_DestMAC);
            this.plTop.Controls.Add(this.tbxSubscriber_ConfigRev);
            this.plTop.Controls.Add(this.tbxSubscriber_Dataset);
            this.plTop.Controls.Add(this.tbxSubscriber_GooseID);
            this.plTop.Controls.Add(this.tbxSubscriber_Description);
            this.plTop.Controls.Add(this.lblSubscriber_ConfigRev);
            this.plTop.Controls.Add(this.lblSubscriber_Dataset);
            this.plTop.Controls.Add(this.lblSubscriber_GooseID);
            this.plTop.Controls.Add(this.lblSubscriber_Description);
            this.plTop.Controls.Add(this.lblSubscriber_Name);
            this.plTop.Controls.Add(this.tvSubscriber);
            this.plTop.Dock = DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, C_ROW_HEIGHT);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(770, 267);
            this.plTop.TabIndex = 11;
            // 
            // tbxSubscriber_Name
            // 
            this.tbxSubscriber_Name.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_Name.Location = new System.Drawing.Point(356, 11);
            this.tbxSubscriber_Name.Name = "tbxSubscriber_Name";
            this.tbxSubscriber_Name.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Name.TabIndex = 39;
            this.tbxSubscriber_Name.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormAddExtRef_SubscriberItems
            // 
            this.lblFormAddExtRef_SubscriberItems.BackColor = System.Drawing.Color.Silver;
            this.lblFormAddExtRef_SubscriberItems.Dock = DockStyle.Bottom;
            this.lblFormAddExtRef_SubscriberItems.Location = new System.Drawing.Point(0, 242);
            this.lblFormAddExtRef_SubscriberItems.Name = "lblFormAddExtRef_SubscriberItems";
            this.lblFormAddExtRef_SubscriberItems.Size = new System.Drawing.Size(770, C_ROW_HEIGHT);
            this.lblFormAddExtRef_SubscriberItems.TabIndex = 38;
            this.lblFormAddExtRef_SubscriberItems.Text = "#Subscriber Items";
            this.lblFormAddExtRef_SubscriberItems.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_DestMAC
            // 
            this.tbxSubscriber_DestMAC.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_DestMAC.Location = new System.Drawing.Point(356, 148);
            this.tbxSubscriber_DestMAC.Name = "tbxSubscriber_DestMAC";
            this.tbxSubscriber_DestMAC.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_DestMAC.TabIndex = 37;
            this.tbxSubscriber_DestMAC.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_AppID
            // 
            this.tbxSubscriber_AppID.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_AppID.Location = new System.Drawing.Point(356, 175);
            this.tbxSubscriber_AppID.Name = "tbxSubscriber_AppID";
            this.tbxSubscriber_AppID.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_AppID.TabIndex = 36;
            this.tbxSubscriber_AppID.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_AppID
            // 
            this.lblSubscriber_AppID.Location = new System.Drawing.Point(250, 175);
            this.lblSubscriber_AppID.Name = "lblSubscriber_AppID";
            this.lblSubscriber_AppID.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_AppID.TabIndex = 35;
            this.lblSubscriber_AppID.Text = "#APP ID";
            this.lblSubscriber_AppID.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_DestMAC
            // 
            this.lblSubscriber_DestMAC.Location = new System.Drawing.Point(250, 148);
            this.lblSubscriber_DestMAC.Name = "lblSubscriber_DestMAC";
            this.lblSubscriber_DestMAC.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_DestMAC.TabIndex = 34;
            this.lblSubscriber_DestMAC.Text = "#Ziel MAC Adresse";
            this.lblSubscriber_DestMAC.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_ConfigRev
            // 
            this.tbxSubscriber_ConfigRev.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_ConfigRev.Location = new System.Drawing.Point(356, 119);
            this.tbxSubscriber_ConfigRev.Name = "tbxSubscriber_ConfigRev";
            this.tbxSubscriber_ConfigRev.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_ConfigRev.TabIndex = 33;
            this.tbxSubscriber_ConfigRev.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_Dataset
            // 
            this.tbxSubscriber_Dataset.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_Dataset.Location = new System.Drawing.Point(356, 92);
            this.tbxSubscriber_Dataset.Name = "tbxSubscriber_Dataset";
            this.tbxSubscriber_Dataset.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Dataset.TabIndex = 32;
            this.tbxSubscriber_Dataset.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_GooseID
            // 
            this.tbxSubscriber_GooseID.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_GooseID.Location = new System.Drawing.Point(356, 65);
            this.tbxSubscriber_GooseID.Name = "tbxSubscriber_GooseID";
            this.tbxSubscriber_GooseID.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_GooseID.TabIndex = 31;
            this.tbxSubscriber_GooseID.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_Description
            // 
            this.tbxSubscriber_Description.BorderStyle = BorderStyle.Fixed3D;
            this.tbxSubscriber_Description.Location = new System.Drawing.Point(356, 38);
            this.tbxSubscriber_Description.Name = "tbxSubscriber_Description";
            this.tbxSubscriber_Description.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Description.TabIndex = 30;
            this.tbxSubscriber_Description.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_ConfigRev
            // 
            this.lblSubscriber_ConfigRev.Location = new System.Drawing.Point(250, 119);
            this.lblSubscriber_ConfigRev.Name = "lblSubscriber_ConfigRev";
            this.lblSubscriber_ConfigRev.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_ConfigRev.TabIndex = 29;
            this.lblSubscriber_ConfigRev.Text = "#ConfigRevision";
            this.lblSubscriber_ConfigRev.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_Dataset
            // 
            this.lblSubscriber_Dataset.Location = new System.Drawing.Point(250, 92);
            this.lblSubscriber_Dataset.Name = "lblSubscriber_Dataset";
            this.lblSubscriber_Dataset.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Dataset.TabIndex = 28;
            this.lblSubscriber_Dataset.Text = "#Dataset";
            this.lblSubscriber_Dataset.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_GooseID
            // 
            this.lblSubscriber_GooseID.Location = new System.Drawing.Point(250, 65);
            this.lblSubscriber_GooseID.Name = "lblSubscriber_GooseID";
            this.lblSubscriber_GooseID.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_GooseID.TabIndex = 27;
            this.lblSubscriber_GooseID.Text = "#GooseID";
            this.lblSubscriber_GooseID.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_Description
            // 
            this.lblSubscriber_Description.Location = new System.Drawing.Point(250, 38);
            this.lblSubscriber_Description.Name = "lblSubscriber_Description";
            this.lblSubscriber_Description.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Description.TabIndex = 26;
            this.lblSubscriber_Description.Text = "#Beschreibung";
            this.lblSubscriber_Description.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_Name
            // 
            this.lblSubscriber_Name.Location = new System.Drawing.Point(250, 11);
            this.lblSubscriber_Name.Name = "lblSubscriber_Name";
            this.lblSubscriber_Name.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Name.TabIndex = 24;
            this.lblSubscriber_Name.Text = "#Name";
            this.lblSubscriber_Name.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tvSubscriber
            // 
            this.tvSubscriber.FullRowSelect = true;
            this.tvSubscriber.HideSelection = false;
            this.tvSubscriber.Indent = 10;
            this.tvSubscriber.Location = new System.Drawing.Point(3, 6);
            this.tvSubscriber.Name = "tvSubscriber";
            this.tvSubscriber.ShowLines = false;
            this.tvSubscriber.ShowPlusMinus = false;
            this.tvSubscriber.ShowRootLines = false;
            this.tvSubscriber.Size = new System.Drawing.Size(232, 218);
            this.tvSubscriber.TabIndex = 1;
            this.tvSubscriber.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSubscriber_AfterSelect);
            // 
            // panelTop1
            // 
            this.panelTop1.BackColor = System.Drawing.Color.Silver;
            this.panelTop1.Controls.Add(this.lblFormAddExtRef_Properties);
            this.panelTop1.Controls.Add(this.lblFormAddExtRef_Configuration);
            this.panelTop1.Dock = DockStyle.Top;
            this.panelTop1.Location = new System.Drawing.Point(0, 0);
            this.panelTop1.Name = "panelTop1";
            this.panelTop1.Size = new System.Drawing.Size(770, C_ROW_HEIGHT);
            this.panelTop1.TabIndex = 32;
            // 
            // lblFormAddExtRef_Properties
            // 
            this.lblFormAddExtRef_Properties.Location = new System.Drawing.Point(250, 6);
            this.lblFormAddExtRef_Properties.Name = "lblFormAddExtRef_Properties";
            this.lblFormAddExtRef_Properties.Size = new System.Drawing.Size(100, 14);
            this.lblFormAddExtRef_Properties.TabIndex = 2;
            this.lblFormAddExtRef_Properties.Text = "#Eigenschaften";
            // 
            // lblFormAddExtRef_Configuration
            // 
            this.lblFormAddExtRef_Configuration.Location = new System.Drawing.Point(3, 6);
            this.lblFormAddExtRef_Configuration.Name = "lblFormAddExtRef_Configuration";
            this.lblFormAddExtRef_Configuration.Size = new System.Drawing.Size(232, 14);
            this.lblFormAddExtRef_Configuration.TabIndex = 1;
            this.lblFormAddExtRef_Configuration.Text = "#Konfiguration";
            // 
            // FormAddExtRef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 485);
            this.Controls.Add(this.plMiddle);
            this.Controls.Add(this.plTop);
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.panelTop1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddExtRef";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "#FormInput_Subscriber";
            this.plBottom.ResumeLayout(false);
            this.plMiddle.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvSubscriberDataList)).EndInit();
            this.plTop.ResumeLayout(false);
            this.panelTop1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        #region ::local Variables::

        private IContainer components;
        private Panel plBottom;
        private Button btnOk;
        private Button btnCancel;
        private Panel plMiddle;
        private DataGridView dgvSubscriberDataList;
        private Panel plTop;
        private TreeView tvSubscriber;
        /// <summary>
        /// The tbxSubscriber_ fields are Labels, so the GOOSE details are shown read-only.
        /// </summary>
        private Label tbxSubscriber_ConfigRev;
        private Label tbxSubscriber_Dataset;
        private Label tbxSubscriber_GooseID;
        private Label tbxSubscriber_Description;
        private Label lblSubscriber_ConfigRev;
        private Label lblSubscriber_Dataset;
        private Label lblSubscriber_GooseID;
        private Label lblSubscriber_Description;
        private Label lblSubscriber_Name;
        private Label tbxSubscriber_DestMAC;
        private Label tbxSubscriber_AppID;
        private Label lblSubscriber_AppID;
        private Label lblSubscriber_DestMAC;
        private Label lblFormAddExtRef_SubscriberItems;
        private Panel panelTop1;
        private Label lblFormAddExtRef_Properties;
        private Label lblFormAddExtRef_Configuration;
        private Label tbxSubscriber_Name;

        #endregion
    }
}
