/*
 * Shows queued status messages in a read-only grid, newest on top, and lets a double-click select
 * the tree node tied to a message. Init builds three columns, starts a 100 ms timer whose tick
 * drains CGlobal.qlMessageList into rows, and adds a delete item to the grid's context menu. Each
 * inserted row's hash code is stored with the message's tree node, so a double-click finds that
 * node again and selects it in tnTreeviewRef. ClearTable and the delete menu reset the counter,
 * the lookup list and the rows together. Init has to run first, because the tick does nothing
 * while the grid has no columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

    namespace IEC61850Konfigurator
    {
        /// <summary>
        ///  Description:
        ///  -------------
        ///  uiStatusLine - Statusmeldungen
        /// </summary>

        public partial class uiStatusPanel : System.Windows.Forms.UserControl
        {

            #region PRIVATE MEMBERS
            /// <summary>
            /// Pairs a grid row's hash code with the tree node carried by that row's message, so a
            /// double-click can map a row back to its node.
            /// </summary>
            private class CTreeNodeRef
            {
                public int HashCode { get; set; }
                public TreeNode  TreeNodeRef { get; set; }

                public CTreeNodeRef(int nHash, TreeNode tnNodeRef)
                {
                    HashCode = nHash;
                    TreeNodeRef = tnNodeRef;
                }
            }

            /// <summary>
            /// Running number shown in the first column; it starts at 1 and goes back to 1 whenever
            /// the table is cleared.
            /// </summary>
            private int _nDataGridIx = 1;
            /// <summary>
            /// With System.Windows.Forms in scope this is the Forms timer, whose Tick runs on the
            /// UI thread, so the handler can change the grid directly.
            /// </summary>
            private Timer _TGUIUpdate = new Timer();
            private ContextMenuStrip _cmsContextMenu = new ContextMenuStrip();
            private ToolStripMenuItem _tsmiDelete = new ToolStripMenuItem();
            /// <summary>
            /// One entry per row inserted since the last clear, kept in insertion order, which is
            /// the reverse of the grid's top-to-bottom order.
            /// </summary>
            private List<CTreeNodeRef> _tnNodeList = new List<CTreeNodeRef>();
            #endregion

            /// <summary>
            /// Double-click changes the selection of whatever TreeView is assigned here; the
            /// initial instance is not added to any control in this class.
            /// </summary>
            public System.Windows.Forms.TreeView tnTreeviewRef = new TreeView();

            private bool _xInitDone = false;

            /// <summary>
            /// Shared by every column created below, for header and cell text.
            /// </summary>
            private Font ftCellFont = new Font("Arial", 8, FontStyle.Regular);

            #region CONSTRUCTOR
            /// <summary>
            /// Constructor
            /// </summary>
            public uiStatusPanel()
            {
                InitializeComponent();
            }
            #endregion


            #region METHODS

            public void Init()
            {
                // Columns are created first, so that the timer tick finds a non-empty column
                // collection and starts draining the queue.
                CreateDataGridView();

                // Init Strings
                tsLabel_Meldungen.Text = CXMLPrgDescription.GetElementText("tsLabel_Meldungen");

                // Init GUI-Update handler
                _TGUIUpdate.Enabled = true;
                // Queued messages appear in the grid at most about a tenth of a second after the
                // next tick.
                _TGUIUpdate.Interval = 100;
                _TGUIUpdate.Tick += new EventHandler(_TGUIUpdate_Tick);
                _TGUIUpdate.Start();

                // Create Contextmenu
                _tsmiDelete.Name = "DeleteToolStripMenuItem";
                _tsmiDelete.Size = new System.Drawing.Size(152, 22);
                _tsmiDelete.Text = CXMLPrgDescription.GetElementText("sMsg_Delete");
                _tsmiDelete.Click+=new EventHandler(DeleteToolStripMenuItem_Click);
                _cmsContextMenu.Items.Add(_tsmiDelete);
                // Assign Contextmenu to DataGridView
                dgvStatus.ContextMenuStrip = _cmsContextMenu;
            }

            void _TGUIUpdate_Tick(object sender, EventArgs e)
            {
                // Before CreateDataGridView has run, the grid has no columns, so messages stay
                // queued instead of being inserted into a grid without cells.
                if (dgvStatus.Columns.Count != 0)
                {
                    UpdateDataGridview();
                }
            }

            /// <summary>
            /// Same reset as ClearTable, reached through the context menu.
            /// </summary>
            private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
            {
                // Clear message window
                _nDataGridIx = 1;
                _tnNodeList.Clear();
                dgvStatus.Rows.Clear();
            }

            /// <summary>
            /// Dequeues every waiting entry and turns each into a row of number, type icon and
            /// message text inserted at index 0. Example: with the counter at 1 and three messages
            /// queued, rows 1, 2 and 3 are added, shown as 3, 2, 1 from the top, and the counter
            /// ends at 4.
            /// </summary>
            private void UpdateDataGridview()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IEC61850Konfigurator.uiStatusPanel));
                List<object[]> ltCells = new List<object[]>();

                while (CGlobal.qlMessageList.Count != 0)
                {
                    CGlobal.stcMsgListEntry state = CGlobal.qlMessageList.Dequeue();
                    object[] arrStrRow = new object[3];

                    arrStrRow[0] = _nDataGridIx;
                    // An entry whose type is none of info, warning or error leaves the icon cell
                    // null.
                    if (state.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO)
                        arrStrRow[1] = (resources.GetObject("icon_info") as Image);
                    else if (state.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_WARNING)
                        arrStrRow[1] = (resources.GetObject("warning") as Image);
                    else if (state.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR)
                        arrStrRow[1] = (resources.GetObject("icon-error") as Image);
                    arrStrRow[2] = state.sMessage;

                    ltCells.Add(arrStrRow);
                    // fortlaufender DataGridView-Index
                    _nDataGridIx++;

                    //Neue Zeile am Anfang hinzufügen
                    dgvStatus.Rows.Insert(0, arrStrRow);

                    // Rows[0] is the row just inserted, so its hash code is the key that
                    // dgvStatus_DoubleClick later looks up.
                    _tnNodeList.Add(new CTreeNodeRef(dgvStatus.Rows[0].GetHashCode(), state.tnNode));
                }
            }

            /// <summary>
            /// Column order is fixed: index 0 is the number, 1 the icon, 2 the text; the rows built
            /// in UpdateDataGridview rely on this order, and Columns[2] fills the remaining width.
            /// </summary>
            private void CreateDataGridView()
            {
                dgvStatus.Rows.Clear();
                dgvStatus.Columns.Clear();
                CreateTextColumn("Column1", "", true, 50, typeof(System.Int32));
                CreateIconColumn("Column2", "", null, 30);
                CreateTextColumn("Column3", CXMLPrgDescription.GetElementText("sMsg_Description"), true, 500, typeof(System.String));
                dgvStatus.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            /// <summary>
            /// Like the other Create methods, appends its column to the end of dgvStatus.Columns.
            /// </summary>
            private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
            {
                DataGridViewButtonColumn dgvBC = new DataGridViewButtonColumn();
                dgvBC.DataPropertyName = sColumnName;
                dgvBC.HeaderText = sColumnText;
                dgvBC.UseColumnTextForButtonValue = false;
                dgvBC.ValueType = typeof(System.String);
                dgvBC.Name = sColumnName;
                dgvBC.DefaultCellStyle.Font = ftCellFont;
                dgvBC.SortMode = DataGridViewColumnSortMode.Automatic;
                dgvBC.Width = Width;

                dgvStatus.Columns.Add(dgvBC);
            }

            /// <summary>
            /// The read-only flag is stored only in Tag; editing is blocked by the grid's own
            /// ReadOnly setting.
            /// </summary>
            private void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, System.Type ColumnType)
            {
                DataGridViewTextBoxColumn dgvTBC = new DataGridViewTextBoxColumn();

                dgvTBC.HeaderText = sColumnText;
                dgvTBC.HeaderCell.Style.Font = ftCellFont;
                dgvTBC.DataPropertyName = sColumnName;
                dgvTBC.DefaultCellStyle.Font = ftCellFont;
                dgvTBC.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
                dgvTBC.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgvTBC.Width = Width;
                dgvTBC.ValueType = ColumnType;
                dgvTBC.Tag = xReadonly;

                dgvStatus.Columns.Add(dgvTBC);
            }

            private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
            {
                DataGridViewCheckBoxColumn dgvCBC = new DataGridViewCheckBoxColumn();

                dgvCBC.DataPropertyName = sColumnName;
                dgvCBC.HeaderText = sColumnText;
                dgvCBC.ValueType = typeof(System.String);
                dgvCBC.Name = sColumnName;
                dgvCBC.DefaultCellStyle.Font = ftCellFont;
                dgvCBC.SortMode = DataGridViewColumnSortMode.Automatic;
                dgvCBC.Width = Width;

                dgvStatus.Columns.Add(dgvCBC);
            }

            private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
            {
                DataGridViewComboBoxColumn dgvCmBC = new DataGridViewComboBoxColumn();

                dgvCmBC.DataPropertyName = sColumnName;
                dgvCmBC.HeaderText = sColumnText;
                dgvCmBC.ValueType = typeof(System.String);
                dgvCmBC.Name = sColumnName;
                dgvCmBC.DefaultCellStyle.Font = ftCellFont;
                dgvCmBC.SortMode = DataGridViewColumnSortMode.Automatic;
                dgvCmBC.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                dgvCmBC.Width = Width;

                dgvStatus.Columns.Add(dgvCmBC);
            }

            /// <summary>
            /// Cell images come from the row values, here the icon chosen in UpdateDataGridview.
            /// </summary>
            private void CreateIconColumn(string sColumnName, string sColumnText, Icon icIcon, int Width)
            {
                DataGridViewImageColumn dgvIc = new DataGridViewImageColumn();

                dgvIc.Name = sColumnName;
                dgvIc.HeaderText = sColumnText;
                dgvIc.DefaultCellStyle.Font = ftCellFont;
                dgvIc.SortMode = DataGridViewColumnSortMode.Automatic;
                dgvIc.Width = Width;

                dgvStatus.Columns.Add(dgvIc);
            }

            /// <summary>
            /// Public form of the reset: the counter, the hash list and the rows are cleared
            /// together so that row lookups stay in step.
            /// </summary>
            public void ClearTable()
            {
                //Meldungsfenster löschen
                _nDataGridIx = 1;
                _tnNodeList.Clear();
                dgvStatus.Rows.Clear();
            }

            private void dgvStatus_DoubleClick(object sender, EventArgs e)
            {
                // Every row has exactly one list entry, so a row index below the list count points
                // at a row that was inserted since the last clear.
                if(dgvStatus.CurrentCell!=null
                   
                   && dgvStatus.CurrentCell.RowIndex != -1 && dgvStatus.CurrentCell.RowIndex < _tnNodeList.Count)
                {
                    //Hashcode aus Datagridview-Zeilenindex
                    int nHash = dgvStatus.Rows[dgvStatus.CurrentCell.RowIndex].GetHashCode();
                    //TreeNode anhand Hashcode suchen
                    CTreeNodeRef tmpTreeNodeRef = _tnNodeList.Find(delegate(CTreeNodeRef x) { return x.HashCode == nHash; });

                    // No match leaves the tree selection unchanged.
                    if(tmpTreeNodeRef!=null)
                    {
                        // Example: double-clicking the top row, which is the newest message,
                        // selects the tree node that came with that message.
                        tnTreeviewRef.SelectedNode = tmpTreeNodeRef.TreeNodeRef;
                    }
                }
            }
            #endregion
        }
    }
