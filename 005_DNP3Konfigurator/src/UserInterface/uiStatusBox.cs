/*
 * Shows status messages in a grid inside a user control, one row per message with a running
 * number, a severity icon and the text, newest on top. The static SetNewStatusMsg methods fill the
 * placeholders and raise a static event. Every live box handles that event by invoking
 * UpdateDataGridview on its own UI thread, but only after its Load handler has built the columns.
 * Each row's hash code is stored with the object the message refers to, so a double-click can
 * select a tree node or open a form. ClearTable, ClearTableAll and the context menu reset the
 * numbering and that list, and the menu can also export the rows to a semicolon-separated file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Properties;

namespace DNP3Konfigurator.UserInterface
{
    public class uiStatusBox : UserControl
    {
        /// <summary>
        /// Static and shared by every status box; double-clicking a row sets SelectedNode on
        /// whatever TreeView this field holds when the click happens.
        /// </summary>
        public static TreeView tnTreeviewRef = new TreeView();

        #region Definitionen

        /// <summary>
        /// Each value chooses the icon and the Tag text ("Error", "Warning", "Info") that
        /// UpdateDataGridview puts in the second column.
        /// </summary>
        public enum ENUM_MSG_TYPE
        {
            ENUM_MSG_ERROR,
            ENUM_MSG_WARNING,
            ENUM_MSG_INFO
        }

        public delegate void NewStatusMessageEventHandler(stcMsgListEntry tyNewMsg);

        /// <summary>
        /// Static, so one raise reaches every box subscribed in its constructor; SetNewStatusMsg
        /// raises it on the caller's thread.
        /// </summary>
        public static event NewStatusMessageEventHandler EventNewStatusMessage;

        public delegate void EventHandlerClear();

        /// <summary>
        /// Raised by ClearTableAll; each subscribed box answers with ClearTable.
        /// </summary>
        public static event EventHandlerClear EventClearTable;

        # endregion Definitionen

        #region privater Member

        /// <summary>
        /// Set only after Init has run in the Load handler; messages that arrive before that are
        /// dropped and never shown.
        /// </summary>
        private bool _xInitDone;

        /// <summary>
        /// Number given to the next row; starts at 1, goes up by one per message and goes back to 1
        /// on every clear.
        /// </summary>
        private int _nDataGridIx = 1;

        private readonly ContextMenuStrip _cmsContextMenu = new ContextMenuStrip();
        private readonly ToolStripMenuItem _tsmiDelete = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _tsmiSaveAs = new ToolStripMenuItem();

        /// <summary>
        /// Pairs a grid row's hash code with the message's reference object; the double-click
        /// handler looks rows up by that hash.
        /// </summary>
        private readonly List<CTreeNodeRef> _tnNodeList = new List<CTreeNodeRef>();

        private readonly Font ftCellFont = new Font("Arial", 8, FontStyle.Regular);

        private IContainer components = null;
        private DataGridView dgvStatus;
        private ToolStrip tsStatusline;
        private ToolStripLabel tsLabel_Meldungen;

        #endregion privater Member    

        /// <summary>
        /// Holds one row-to-object link; SelectedObject may be null, and then a double-click does
        /// nothing.
        /// </summary>
        class CTreeNodeRef
        {
            public int HashCode { get; set; }
            public object SelectedObject { get; set; }

            public CTreeNodeRef(int nHash, object oSelectedObject)
            {
                HashCode = nHash;
                SelectedObject = oSelectedObject;
            }
        }

        /// <summary>
        /// Carries one message from SetNewStatusMsg to the event handlers; oSelectedObject is the
        /// target of a double-click jump.
        /// </summary>
        public struct stcMsgListEntry
        {
            public ENUM_MSG_TYPE eType;     //Nachrichtentyp
            public string sMessage;         //Nachricht
            public object oSelectedObject;  //Bezugsobjekt
        }

        public uiStatusBox()
        {
            InitializeComponent();
            // The events are static, so every status box that has not been disposed adds every message
            // and clears on every ClearTableAll call.
            EventNewStatusMessage += uiStatusBox_EventNewStatusMessage;
            // Both handlers are removed again in Dispose, because the static events would
            // otherwise keep calling this control.
            EventClearTable += uiStatusBox_Delete;
        }

        private void uiStatusBox_Delete()
        {
            ClearTable();
        }

        private void uiStatusBox_EventNewStatusMessage(stcMsgListEntry tyNewMsg)
        {
            var tDelegate = new NewStatusMessageEventHandler(UpdateDataGridview);
            if (_xInitDone)
            {
                // Invoke runs UpdateDataGridview on the thread that owns the control's handle, so
                // messages may be raised from any thread.
                Invoke(tDelegate, new object[] { tyNewMsg });
            }
        }

        /// <summary>
        ///     Initialisierung der Form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiStatusLine_Load(object sender, EventArgs e)
        {
            Init();
            // Set only after Init so that no message reaches the grid before its columns exist.
            _xInitDone = true;
        }


        private void Init()
        {
            // Must run first: the three columns are built here, and the save and update code
            // address them by index 0 to 2.
            CreateDataGridView();

            //Texte setzen
            tsLabel_Meldungen.Text = ClanguageModel.GetText("tsLabel_Meldungen");

            _tsmiDelete.Name = "DeleteToolStripMenuItem";
            _tsmiDelete.Size = new Size(152, 22);
            _tsmiDelete.Text = ClanguageModel.GetText("sMsg_Delete");
            _tsmiDelete.Click += ToolStripMenuItem_Click;

            _tsmiSaveAs.Name = "SaveAsToolStripMenuItem";
            _tsmiSaveAs.Size = new Size(152, 22);
            _tsmiSaveAs.Text = ClanguageModel.GetText("miMenuItem1_SaveAs");
            _tsmiSaveAs.Click += ToolStripMenuItem_Click;

            _cmsContextMenu.Items.Add(_tsmiDelete);
            _cmsContextMenu.Items.Add(_tsmiSaveAs);

            // The context menu only works on the grid, with Delete and Save As both handled by
            // ToolStripMenuItem_Click.
            dgvStatus.ContextMenuStrip = _cmsContextMenu;
        }

        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == _tsmiDelete)
            {
                // Same reset as ClearTable, but only for this box and not for the others.
                _nDataGridIx = 1;
                _tnNodeList.Clear();
                dgvStatus.Rows.Clear();
            }
            else if (sender == _tsmiSaveAs)
            {
                var saveDialog = new SaveFileDialog {Filter = ClanguageModel.GetText("sMsg_FilterCSV") + @" (*.csv*)|*.csv"};
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    var outputFile = new System.IO.StreamWriter(saveDialog.FileName);
                    // Rows are inserted at index 0, so walking from the last index up to 0 writes
                    // the oldest message first.
                    for (var dgvIx = dgvStatus.Rows.Count - 1; dgvIx >= 0; dgvIx--)
                    {
                        // Each line is number;severity;text, with the severity taken from the Tag
                        // that UpdateDataGridview set on the icon bitmap.
                        outputFile.WriteLine(dgvStatus.Rows[dgvIx].Cells[0].FormattedValue + ";" +
                                             ((Bitmap) dgvStatus.Rows[dgvIx].Cells[1].FormattedValue).Tag + ";" +
                                             dgvStatus.Rows[dgvIx].Cells[2].FormattedValue);
                    }
                    outputFile.Close();
                }
            }
        }


        private void UpdateDataGridview(stcMsgListEntry tyNewMessage)
        {
            var data = new List<object[]>();
            object[] lstInfo = new object[3];

            // Example: after three messages the rows read 3, 2, 1 from top to bottom and
            // _nDataGridIx is 4.
            lstInfo[0] = _nDataGridIx;
            if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_INFO)
            {
                lstInfo[1] = Resources.icon_info;
                ((Bitmap)lstInfo[1]).Tag = "Info";
            }
            else if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_WARNING)
            {
                lstInfo[1] = Resources.icon_warning;
                ((Bitmap)lstInfo[1]).Tag = "Warning";
            }
            else if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_ERROR)
            {
                lstInfo[1] = Resources.icon_error;
                ((Bitmap)lstInfo[1]).Tag = "Error";
            }
            lstInfo[2] = tyNewMessage.sMessage;
            data.Add(lstInfo);
            _nDataGridIx++;
            // Inserting at 0 keeps the newest message at the top, so after this call the new row
            // is at index 0.
            dgvStatus.Rows.Insert(0, lstInfo);

            //Ref zu TreeNode ablegen
            _tnNodeList.Add(new CTreeNodeRef(dgvStatus.Rows[0].GetHashCode(), tyNewMessage.oSelectedObject));
        }

        /// <summary>
        ///     DataGridView erzeugen
        /// </summary>
        private void CreateDataGridView()
        {
            dgvStatus.Rows.Clear();
            dgvStatus.Columns.Clear();

            // Column 0 holds the running number (int), column 1 the severity icon and column 2 the
            // text, which fills any width left over.
            CreateTextColumn("Column1", "", true, 40, typeof(int));
            CreateIconColumn("Column2", "", null, 30);
            CreateTextColumn("Column3", ClanguageModel.GetText("sMsg_Description"), true, 500, typeof(string));

            dgvStatus.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Adds a button column whose button shows the cell value rather than the column text.
        /// </summary>
        private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
        {
            var textCol = new DataGridViewButtonColumn
            {
                DataPropertyName = sColumnName,
                HeaderText = sColumnText,
                UseColumnTextForButtonValue = false,
                ValueType = typeof(string),
                Name = sColumnName,
                DefaultCellStyle = {Font = ftCellFont},
                SortMode = DataGridViewColumnSortMode.Automatic,
                Width = Width
            };
            dgvStatus.Columns.Add(textCol);
        }

        /// <summary>
        /// xReadonly goes only into the column's Tag; the grid itself is made read-only in
        /// InitializeComponent.
        /// </summary>
        private void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType)
        {
            var textCol = new DataGridViewTextBoxColumn
            {
                HeaderText = sColumnText,
                HeaderCell = {Style = {Font = ftCellFont}},
                DataPropertyName = sColumnName,
                DefaultCellStyle =
                {
                    Font = ftCellFont,
                    Padding = new Padding(6, 4, 6, 4),
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                Width = Width,
                ValueType = ColumnType,
                Tag = xReadonly
            };
            dgvStatus.Columns.Add(textCol);
        }

        /// <summary>
        ///     Erzeugt Checkbox in DataGridView.
        /// </summary>
        /// <param name="sColumnName"> Internal column name</param>
        /// <param name="sColumnText"> Column text (to 'display' text</param>
        /// <param name="Width"> Columnwidth</param>
        private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
        {
            // Unlike its name suggests, ValueType is set to string here.
            var chkBoxCol = new DataGridViewCheckBoxColumn
            {
                DataPropertyName = sColumnName,
                HeaderText = sColumnText,
                ValueType = typeof(string),
                Name = sColumnName,
                DefaultCellStyle = {Font = ftCellFont},
                SortMode = DataGridViewColumnSortMode.Automatic,
                Width = Width
            };

            dgvStatus.Columns.Add(chkBoxCol);
        }

        /// <summary>
        ///     Erzeugt Comboboxen in DataGridView.
        /// </summary>
        /// <param name="sColumnName"> Internal column name</param>
        /// <param name="sColumnText"> Column text (to 'display' text</param>
        /// <param name="Width"> Columnwidth</param>
        private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
        {
            var comboBoxColumn = new DataGridViewComboBoxColumn
            {
                DataPropertyName = sColumnName,
                HeaderText = sColumnText,
                ValueType = typeof(string),
                Name = sColumnName,
                DefaultCellStyle = {Font = ftCellFont},
                SortMode = DataGridViewColumnSortMode.Automatic,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                Width = Width
            };

            dgvStatus.Columns.Add(comboBoxColumn);
        }

        /// <summary>
        ///     Fügt Icon in eine DataGridView ein.
        /// </summary>
        /// <param name="sColumnName"> Interner Bezeichner für die Spalte</param>
        /// <param name="sColumnText"> Text in der Überschrift</param>
        /// <param name="icIcon"> Zu verwendendes Icon</param>
        /// <param name="Width">Breite für diese Spalte</param>
        private void CreateIconColumn(string sColumnName, string sColumnText, Icon icIcon, int Width)
        {
            // The image comes from each row's cell value, which UpdateDataGridview sets to the
            // severity bitmap.
            var iconColumn = new DataGridViewImageColumn
            {
                Name = sColumnName,
                HeaderText = sColumnText,
                DefaultCellStyle = {Font = ftCellFont},
                SortMode = DataGridViewColumnSortMode.Automatic,
                Width = Width
            };

            dgvStatus.Columns.Add(iconColumn);
        }

        /// <summary>
        ///     Inhalt DataGridview löschen
        /// </summary>
        public void ClearTable()
        {
            // Resets numbering to 1 and drops every row link together with the rows, so hashes and
            // rows stay in step.
            _nDataGridIx = 1;
            _tnNodeList.Clear();
            dgvStatus.Rows.Clear();
        }

        /// <summary>
        /// Clears every subscribed status box at once; nothing happens when no box is subscribed.
        /// </summary>
        public static void ClearTableAll()
        {
            if (EventClearTable != null)
            {
                //  Raises the event
                EventClearTable();
            }
        }

        private void dgvStatus_DoubleClick(object sender, EventArgs e)
        {
            CTreeNodeRef tyFoundRef;

            //Treenode anspringen
            if ((dgvStatus.CurrentCell != null) && (dgvStatus.CurrentCell.RowIndex != -1) &&
                (dgvStatus.CurrentCell.RowIndex < _tnNodeList.Count))
            {
                int nHash = dgvStatus.Rows[dgvStatus.CurrentCell.RowIndex].GetHashCode();
                tyFoundRef = _tnNodeList.Find(x => x.HashCode == nHash);

                if (tyFoundRef != null)
                {
                    // A TreeNode is selected as it is; a configuration element selects its
                    // ReferenceNode; a Form is opened modally; any other object, or null, is
                    // ignored.
                    if (tyFoundRef.SelectedObject is TreeNode)
                    {
                        tnTreeviewRef.SelectedNode = (TreeNode)tyFoundRef.SelectedObject;
                    }
                    else if (tyFoundRef.SelectedObject is IBaseConfElement)
                    {
                        tnTreeviewRef.SelectedNode = ((IBaseConfElement)tyFoundRef.SelectedObject).ReferenceNode;
                    }
                    else if (tyFoundRef.SelectedObject is Form)
                    {
                        ((Form)tyFoundRef.SelectedObject).ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Example: sMessage "Value ###1 too high" with xReplaceText1 "7" gives "Value 7 too high";
        /// placeholders without a text are removed, because each default is an empty string. A null
        /// sMessage throws at the first Replace.
        /// </summary>
        public static void SetNewStatusMsg(ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1 = "",
            string xReplaceText2 = "", string xReplaceText3 = "")
        {
            var tyNewMsgEntry = new stcMsgListEntry
            {
                eType = eType,
                sMessage = sMessage
            };
            tyNewMsgEntry.sMessage = tyNewMsgEntry.sMessage.Replace("###1", xReplaceText1);
            tyNewMsgEntry.sMessage = tyNewMsgEntry.sMessage.Replace("###2", xReplaceText2);
            tyNewMsgEntry.sMessage = tyNewMsgEntry.sMessage.Replace("###3", xReplaceText3);
            // With no reference object, a double-click on this row does nothing.
            tyNewMsgEntry.oSelectedObject = null;

            if (EventNewStatusMessage != null)
            {
                //  Raises the event (notifies all Listeners)
                EventNewStatusMessage(tyNewMsgEntry);
            }
        }

        /// <summary>
        /// Only ###1 and ###2 are replaced here; a ###3 in the text stays as it is.
        /// </summary>
        public static void SetNewStatusMsg(ENUM_MSG_TYPE eType, object oSelectedObject, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "")
        {
            var tyNewMsgEntry = new stcMsgListEntry
            {
                eType = eType,
                sMessage = sMessage
            };
            tyNewMsgEntry.sMessage = tyNewMsgEntry.sMessage.Replace("###1", xReplaceText1);
            tyNewMsgEntry.sMessage = tyNewMsgEntry.sMessage.Replace("###2", xReplaceText2);
            // The object stored with the row is what a double-click later selects or opens.
            tyNewMsgEntry.oSelectedObject = oSelectedObject;

            if (EventNewStatusMessage != null)
            {
                //  Raises the event (notifies all Listeners)
                EventNewStatusMessage(tyNewMsgEntry);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing first means the static events stop reaching this control before its
            // handles are released.
            EventNewStatusMessage -= uiStatusBox_EventNewStatusMessage;
            EventClearTable -= uiStatusBox_Delete;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a toolbar with the label at the top and the grid filling the rest.
        /// The grid is read-only, selects whole rows, hides row headers and has no user add or
        /// delete. This is also where the double-click and Load handlers are hooked up.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(uiStatusBox));
            this.dgvStatus = new DataGridView();
            this.tsStatusline = new ToolStrip();
            this.tsLabel_Meldungen = new ToolStripLabel();
            ((ISupportInitialize)(this.dgvStatus)).BeginInit();
            this.tsStatusline.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvStatus
            // 
            this.dgvStatus.AllowUserToAddRows = false;
            this.dgvStatus.AllowUserToDeleteRows = false;
            this.dgvStatus.BackgroundColor = Color.White;
            this.dgvStatus.BorderStyle = BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.ControlLight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvStatus.Dock = DockStyle.Fill;
            this.dgvStatus.GridColor = SystemColors.Control;
            this.dgvStatus.Location = new Point(0, 25);
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersVisible = false;
            this.dgvStatus.RowTemplate.Height = 24;
            this.dgvStatus.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvStatus.Size = new Size(615, 110);
            this.dgvStatus.TabIndex = 4;
            this.dgvStatus.DoubleClick += new EventHandler(this.dgvStatus_DoubleClick);
            // 
            // tsStatusline
            // 
            this.tsStatusline.BackColor = SystemColors.Control;
            this.tsStatusline.GripStyle = ToolStripGripStyle.Hidden;
            this.tsStatusline.Items.AddRange(new ToolStripItem[] {
            this.tsLabel_Meldungen});
            this.tsStatusline.Location = new Point(0, 0);
            this.tsStatusline.Name = "tsStatusline";
            this.tsStatusline.RenderMode = ToolStripRenderMode.Professional;
            this.tsStatusline.Size = new Size(615, 25);
            this.tsStatusline.TabIndex = 5;
            this.tsStatusline.Text = "toolStrip1";
            // 
            // tsLabel_Meldungen
            // 
            this.tsLabel_Meldungen.AutoSize = false;
            this.tsLabel_Meldungen.BackColor = Color.Transparent;
            this.tsLabel_Meldungen.Image = ((Image)(resources.GetObject("tsLabel_Meldungen.Image")));
            this.tsLabel_Meldungen.ImageTransparentColor = Color.Transparent;
            this.tsLabel_Meldungen.LinkVisited = true;
            this.tsLabel_Meldungen.Name = "tsLabel_Meldungen";
            this.tsLabel_Meldungen.Size = new Size(100, 22);
            this.tsLabel_Meldungen.Text = "Meldungen";
            // 
            // uiStatusBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgvStatus);
            this.Controls.Add(this.tsStatusline);
            this.Name = "uiStatusBox";
            this.Size = new Size(615, 135);
            this.Load += new EventHandler(this.uiStatusLine_Load);
            ((ISupportInitialize)(this.dgvStatus)).EndInit();
            this.tsStatusline.ResumeLayout(false);
            this.tsStatusline.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
