/*
 * Shows status messages in a three-column grid, newest first, with a running number, a type icon
 * and the text. Callers use either SetNewStatusMsg overload, which builds a stcMsgListEntry and
 * raises EventNewStatusMessage. The control subscribes to that event itself and uses Invoke to run
 * UpdateDataGridview on the UI thread, which inserts the row and stores the entry in the row Tag.
 * Double-clicking a row reads that Tag back to select a tree node or show a form, then raises
 * ShowNode. Init runs on Load and builds the columns and the context menu, which clears the grid
 * or saves it as a semicolon-separated file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.GUI.UserInterface
{
    public class uiStatusBox : UserControl
    {
        public event ShowNodeEventHandler ShowNode;
        public event NewStatusMessageEventHandler EventNewStatusMessage;

        /// <summary>
        /// Number shown in the first column of the next message. It starts at 1, rises by one per
        /// added row and is reset to 1 whenever the rows are cleared. After three messages the rows
        /// read 3, 2, 1 from the top, and the next one gets 4.
        /// </summary>
        private int _nDataGridIx = 1;

        ContextMenuStrip _cmsContextMenu = new ContextMenuStrip();
        ToolStripMenuItem _tsmiDelete = new ToolStripMenuItem();
        ToolStripMenuItem _tsmiSaveAs = new ToolStripMenuItem();

        /// <summary>
        /// Tree view whose SelectedNode is set when a double-clicked entry carries a TreeNode, so
        /// the host must assign it before such a row is double-clicked.
        /// </summary>
        public TreeView tnTreeviewRef;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvStatus;
        private System.Windows.Forms.ToolStrip tsStatusline;
        private System.Windows.Forms.ToolStripLabel tsLabel_Meldungen;

        public delegate void ShowNodeEventHandler(Guid ID);
        public delegate void NewStatusMessageEventHandler(stcMsgListEntry tyNewMsg);

        public enum ENUM_MSG_TYPE
        {
            ENUM_MSG_ERROR = 0x00,
            ENUM_MSG_WARNING = 0x01,
            ENUM_MSG_INFO = 0x02,
        }

        /// <summary>
        /// Entry kept as the Tag of each grid row; oSelectObject is what a double-click acts on,
        /// and ID is passed on through ShowNode.
        /// </summary>
        public struct stcMsgListEntry
        {
            public ENUM_MSG_TYPE eType;
            public Guid ID { get; set; }
            public string sMessage;
            public Object oSelectObject;
        }

       

        #region Constructor
        public uiStatusBox()
        {
            InitializeComponent();
            // Because the control subscribes to its own event, the event is never null after
            // construction, and every message reaches the grid before or after any outside
            // subscribers.
            this.EventNewStatusMessage += uiStatusBox_EventNewStatusMessage;
        }
        #endregion

        #region Callback Functions
        /// <summary>
        /// Is called when a new Status is send
        /// </summary>
        /// <param name="tyNewMsg"></param>
        void uiStatusBox_EventNewStatusMessage(stcMsgListEntry tyNewMsg)
        {
            // Wraps UpdateDataGridview so it can be marshalled with Invoke.
            NewStatusMessageEventHandler deg = new NewStatusMessageEventHandler(this.UpdateDataGridview);

            try
            {
                // Invoke runs the update on the UI thread and blocks the caller until the row
                // exists, so worker threads can report. If Invoke throws, for example before the
                // control's handle is created, the message is discarded by the empty catch.
                this.Invoke(deg, tyNewMsg);
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Control-Methods
        // --------------------------------------------------------------------------
        // Control-Methods
        // --------------------------------------------------------------------------
        private void uiStatusLine_Load(object sender, EventArgs e)
        {
            Init();
        }

        private void Init()
        {
            CreateDataGridView();
            tsLabel_Meldungen.Text = CLanguageModel.GetText("tsLabel_Meldungen");

            _tsmiDelete.Name = "DeleteToolStripMenuItem";
            _tsmiDelete.Size = new System.Drawing.Size(152, 22);
            _tsmiDelete.Text = CLanguageModel.GetText("sMsg_Delete");
            // Both menu items share one handler, which tells them apart by comparing the sender.
            _tsmiDelete.Click += new EventHandler(ToolStripMenuItem_Click);

            _tsmiSaveAs.Name = "SaveAsToolStripMenuItem";
            _tsmiSaveAs.Size = new System.Drawing.Size(152, 22);
            _tsmiSaveAs.Text = CLanguageModel.GetText("sMsg_Save");
            _tsmiSaveAs.Click += new EventHandler(ToolStripMenuItem_Click);
            
            _cmsContextMenu.Items.Add(_tsmiDelete);
            _cmsContextMenu.Items.Add(_tsmiSaveAs);
            dgvStatus.ContextMenuStrip = _cmsContextMenu;
        }
        #endregion

        #region Event Gui-Function

        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == _tsmiDelete)
            {
                // Resets the counter along with the rows, the same as ClearTable.
                _nDataGridIx = 1;
                dgvStatus.Rows.Clear();
            }
            else if (sender == _tsmiSaveAs)
            {
                SaveFileDialog sD = new SaveFileDialog();
                sD.Filter = CLanguageModel.GetText("sMsg_FilterCSV") + " (*.csv*)|*.csv";      

                if (sD.ShowDialog() == DialogResult.OK)
                {
                    StreamWriter stream = new StreamWriter(sD.FileName);

                    // Runs from the last row to the first. Since new rows are inserted at the top,
                    // the file lists messages oldest first: grid rows 3, 2, 1 are written as 1, 2,
                    // 3.
                    for (int i = dgvStatus.Rows.Count - 1; i >= 0; i--)
                    {
                        // Writes number;type;text per line. The type comes from the Tag that
                        // UpdateDataGridview set on the icon bitmap ("Info", "Warning" or
                        // "Error").
                        stream.WriteLine(dgvStatus.Rows[i].Cells[0].FormattedValue + ";" + ((Bitmap)dgvStatus.Rows[i].Cells[1].FormattedValue).Tag.ToString() + ";" + dgvStatus.Rows[i].Cells[2].FormattedValue);
                    }

                    stream.Close();
                }
            }
        }

        void UpdateDataGridview(stcMsgListEntry tyNewMessage)
        {
            List<object[]> rows = new List<object[]>();
            Object[] rows2 = new Object[3];

            rows2[0] = _nDataGridIx;

            if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_INFO)
            {
                // The Tag on the bitmap is what the save routine reads back as the message type
                // text.
                rows2[1] = _61850ConfiguratorV3.Properties.Resources.icon_info;
                ((Bitmap)rows2[1]).Tag = "Info";
            }
            else if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_WARNING)
            {
                rows2[1] = _61850ConfiguratorV3.Properties.Resources.icon_warning;
                ((Bitmap)rows2[1]).Tag = "Warning";
            }
            else if (tyNewMessage.eType == ENUM_MSG_TYPE.ENUM_MSG_ERROR)
            {
                rows2[1] = _61850ConfiguratorV3.Properties.Resources.icon_error;
                ((Bitmap)rows2[1]).Tag = "Error";
            }

            rows2[2] = tyNewMessage.sMessage;
            rows.Add(rows2);

            _nDataGridIx = _nDataGridIx + 1;

            // Inserting at index 0 keeps the newest message on top. The whole entry goes into the
            // row Tag so a double-click can recover its ID and select object.
            dgvStatus.Rows.Insert(0, rows2);
            dgvStatus.Rows[0].Height = 26;
            dgvStatus.Rows[0].Tag = tyNewMessage;
        }

        /// <summary>
        /// Rows and columns are cleared first, so calling this again does not duplicate columns. It
        /// builds the number column (int, width 40), the icon column (width 30) and the description
        /// column (width 700).
        /// </summary>
        void CreateDataGridView()
        {
            dgvStatus.Rows.Clear();
            dgvStatus.Columns.Clear();

           CGlobal.CreateTextColumn(dgvStatus, "Column1", "", true, 40, typeof(int),  null);
           CGlobal.CreateIconColumn(dgvStatus, "Column2" , "", null, 30, null);
           CGlobal.CreateTextColumn(dgvStatus, "Column3", CLanguageModel.GetText("sMsg_Description"), true, 700, typeof(string),  null);

           // Lets the description column take all remaining width.
           dgvStatus.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        public void ClearTable()
        {
            _nDataGridIx = 1;
            dgvStatus.Rows.Clear();
        }


        #endregion // End Event-Function Gui

        #region Event-Functions
        /// <summary>
        /// Open Option depend on CellSelected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvStatus_DoubleClick(object sender, EventArgs e)
        {
            if (dgvStatus.CurrentCell != null)
            {
                if (dgvStatus.CurrentCell.RowIndex != -1)
                {
                    if (dgvStatus.CurrentCell.RowIndex != -1)
                    {
                        if (dgvStatus.Rows[dgvStatus.CurrentCell.RowIndex].Tag != null)
                        {
                            // Unboxes the entry stored by UpdateDataGridview.
                            stcMsgListEntry tyEntry = (stcMsgListEntry)dgvStatus.Rows[dgvStatus.CurrentCell.RowIndex].Tag;

                            if (tyEntry.oSelectObject != null)
                            {
                                // A TreeNode is selected in tnTreeviewRef; a Form is shown
                                // modally, so this handler waits until that dialog closes.
                                if (tyEntry.oSelectObject is System.Windows.Forms.TreeNode)
                                {
                                    tnTreeviewRef.SelectedNode = (TreeNode)tyEntry.oSelectObject;
                                }
                                else if (tyEntry.oSelectObject is System.Windows.Forms.Form)
                                {
                                    ((Form)tyEntry.oSelectObject).ShowDialog();
                                }
                            }

                            // ShowNode is raised for every tagged row, even when no select object
                            // was found, and then the ID may be Guid.Empty.
                            if (ShowNode != null)
                            {
                                ShowNode(tyEntry.ID);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region private class
        /// <summary>
        /// Class to find TreeNodes later, with out saveing a reference
        /// </summary>
        private class CTreeNodeRef
        {
            /// <summary>
            /// Integer hash kept together with a TreeNode reference.
            /// </summary>
            public int HashCode { get; set; }
            public TreeNode TreeNodeRef { get; set; }

            public CTreeNodeRef(int nHash,TreeNode tnNodeRef)
            {
                HashCode = nHash;
                TreeNodeRef = tnNodeRef;
            }
        }
        #endregion

        #region Public Functionality

        /// <summary>
        /// Replaces the placeholders ###1 to ###3 with the optional texts. They default to empty,
        /// so unused placeholders vanish: "Node ###1 missing" with "A" gives "Node A missing". A
        /// null sMessage throws on Replace.
        /// </summary>
        public void SetNewStatusMsg(Guid ID, ENUM_MSG_TYPE eType, string sMessage,string xReplaceText1 = "", string xReplaceText2 = "", string xReplaceText3 = "")
        {
            stcMsgListEntry tyMsgEntry = new stcMsgListEntry();

            tyMsgEntry.eType = eType;
            tyMsgEntry.ID = ID;
            tyMsgEntry.sMessage = sMessage;

            tyMsgEntry.sMessage = tyMsgEntry.sMessage.Replace("###1",xReplaceText1);
            tyMsgEntry.sMessage = tyMsgEntry.sMessage.Replace("###2",xReplaceText2);
            tyMsgEntry.sMessage = tyMsgEntry.sMessage.Replace("###3", xReplaceText3);
             
            tyMsgEntry.oSelectObject = null;


            // Guid.Empty means no project element, so the lookup is skipped and the entry has no
            // select object.
            if (ID != Guid.Empty)
            {
                // try to get the to the ID referenced object
                IEC61850.Class.Basic.IBaseElement cRef = CGlobal.cClientProject.GetElementById(ID);

                // When the ID is unknown to the project, the entry keeps a null select object and
                // a double-click only raises ShowNode.
                if (cRef != null)
                {
                    // get the refrence node (normaly TreeNode)
                    tyMsgEntry.oSelectObject = cRef.ReferenceNode;
                }
            }

            if (this.EventNewStatusMessage != null)
            {
                this.EventNewStatusMessage(tyMsgEntry);
            }
        }


        /// <summary>
        /// Takes the select object directly instead of looking it up by ID. Only ###1 and ###2 are
        /// replaced, so a ###3 stays in the text.
        /// </summary>
        public void SetNewStatusMsg(Guid ID, ENUM_MSG_TYPE eType,Object oSelectObject, string sMessage,string xReplaceText1 = "", string xReplaceText2 = "")
        {
            stcMsgListEntry tyMsgEntry = new stcMsgListEntry();

            tyMsgEntry.eType = eType;
            tyMsgEntry.ID = ID;
            tyMsgEntry.sMessage = sMessage;

            tyMsgEntry.sMessage = tyMsgEntry.sMessage.Replace("###1",xReplaceText1);
            tyMsgEntry.sMessage = tyMsgEntry.sMessage.Replace("###2",xReplaceText2);

            tyMsgEntry.oSelectObject = oSelectObject;

            if (this.EventNewStatusMessage != null)
            {
             this.EventNewStatusMessage(tyMsgEntry);
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid is docked to fill, read-only, selects whole rows and has no
        /// row headers. This method wires the DoubleClick and Load handlers, so Init runs when the
        /// control loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uiStatusBox));
            this.dgvStatus = new System.Windows.Forms.DataGridView();
            this.tsStatusline = new System.Windows.Forms.ToolStrip();
            this.tsLabel_Meldungen = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).BeginInit();
            this.tsStatusline.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvStatus
            // 
            this.dgvStatus.AllowUserToAddRows = false;
            this.dgvStatus.AllowUserToDeleteRows = false;
            this.dgvStatus.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvStatus.BackgroundColor = System.Drawing.Color.White;
            this.dgvStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStatus.GridColor = System.Drawing.Color.Gray;
            this.dgvStatus.Location = new System.Drawing.Point(0, 25);
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersVisible = false;
            this.dgvStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvStatus.Size = new System.Drawing.Size(615, 110);
            this.dgvStatus.TabIndex = 4;
            this.dgvStatus.DoubleClick += new System.EventHandler(this.dgvStatus_DoubleClick);
            // 
            // tsStatusline
            // 
            this.tsStatusline.BackColor = System.Drawing.SystemColors.Control;
            this.tsStatusline.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsStatusline.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLabel_Meldungen});
            this.tsStatusline.Location = new System.Drawing.Point(0, 0);
            this.tsStatusline.Name = "tsStatusline";
            this.tsStatusline.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsStatusline.Size = new System.Drawing.Size(615, 25);
            this.tsStatusline.TabIndex = 5;
            this.tsStatusline.Text = "toolStrip1";
            // 
            // tsLabel_Meldungen
            // 
            this.tsLabel_Meldungen.AutoSize = false;
            this.tsLabel_Meldungen.BackColor = System.Drawing.Color.Transparent;
            this.tsLabel_Meldungen.Image = ((System.Drawing.Image)(resources.GetObject("tsLabel_Meldungen.Image")));
            this.tsLabel_Meldungen.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsLabel_Meldungen.LinkVisited = true;
            this.tsLabel_Meldungen.Name = "tsLabel_Meldungen";
            this.tsLabel_Meldungen.Size = new System.Drawing.Size(100, 22);
            this.tsLabel_Meldungen.Text = "Meldungen";
            // 
            // uiStatusBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvStatus);
            this.Controls.Add(this.tsStatusline);
            this.Name = "uiStatusBox";
            this.Size = new System.Drawing.Size(615, 135);
            this.Load += new System.EventHandler(this.uiStatusLine_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).EndInit();
            this.tsStatusline.ResumeLayout(false);
            this.tsStatusline.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Properties

        #endregion
    }
}
