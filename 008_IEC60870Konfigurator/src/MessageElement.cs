/*
 * A WinForms user control that shows a toolbar with a warning label above a read-only message
 * grid. The constructor first builds the designer controls, then replaces the grid's columns with
 * an icon column, a number column and a description column whose header text comes from the
 * language model. It then fills the grid with placeholder rows. The column helpers each add one
 * configured column to the same grid, and all but the image helper share the monospaced cell font.
 */
#region "using"

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IEC60870_Konfigurator.Misc;

#endregion

namespace IEC60870_Konfigurator
{
    public class MessageElement: UserControl
    {
        #region "Variablen"

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripLabel lblWarnungen;
        private ToolStripSeparator toolStripSeparator1;
        private DataGridView dgvMessage;

        /// <summary>
        /// Shared by every text, button, checkbox and combobox column, so one change restyles them
        /// all.
        /// </summary>
        private Font ftCellFont = new Font("Courier New", 8.0f, FontStyle.Regular);

        #endregion "Variablen"

        #region "Initialization"

        public MessageElement()
        {
            // This call is required by the Windows.Forms designer.
            InitializeComponent();

            // InitializeComponent must run first because it creates dgvMessage and lblWarnungen,
            // which these calls use. Columns must exist before UpdateDataGridview adds its
            // three-value rows.
            CreateDataGridView();
            UpdateDataGridview();
        }

        #endregion

        #region "DataGridview Zeug"

        private void CreateDataGridView()
        {
            // Rows are cleared before columns, so the grid is empty before columns go. Calling
            // this again rebuilds the three columns instead of adding duplicates.
            dgvMessage.Rows.Clear();
            dgvMessage.Columns.Clear();

            CreateImageColumn("Column0", "", 40, GlobalRecources.warning);            
            CreateTextColumn("Column1", "Nr", true, 40, typeof(System.String));
            CreateTextColumn("Column2", CGlobal.cLanguageModel.GetElementText("sMsg_Description"), false, 200, typeof(System.String));
            // Index 2 is the description column, the third one added, so it takes the width left
            // after the two 40-pixel columns.
            dgvMessage.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            lblWarnungen.Text = CGlobal.cLanguageModel.GetElementText("");
        }


        private void UpdateDataGridview()
        {
            // Each row is an array whose positions match the three columns. Index 0 is left null
            // for the image column.
            List<Object[]> l = new List<Object[]>();

            // Two passes give rows numbered "0" and "1", each with an empty description.
            for (int i = 0; i < 2; i++)
            {
                object[] oRow = new object[3];

                oRow[1] = (i).ToString();
                oRow[2] = "";
                l.Add(oRow);
            }

            // Existing rows are cleared first, so a repeated call replaces the rows instead of
            // appending to them.
            dgvMessage.Rows.Clear();
            foreach (object[] oRow in l)
            {
                dgvMessage.Rows.Add(oRow);
            }

        }

        private void CreateImageColumn(string sColumnName, string sColumnText, int Width, Bitmap bmpIcon)
        {
            DataGridViewImageColumn column = new DataGridViewImageColumn();
            column.DataPropertyName = sColumnName;
            column.Image = bmpIcon;
            column.Name = sColumnName;
            column.HeaderText = sColumnText;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            column.Width = Width;

            dgvMessage.Columns.Add(column);
        }

        private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewButtonColumn button = new DataGridViewButtonColumn();

            button.DataPropertyName = sColumnName;
            button.HeaderText = sColumnText;
            button.UseColumnTextForButtonValue = false;
            button.ValueType = typeof(System.String);
            button.Name = sColumnName;
            button.DefaultCellStyle.Font = ftCellFont;
            button.SortMode = DataGridViewColumnSortMode.Automatic;
            button.Width = Width;

            dgvMessage.Columns.Add(button);

        }


        /// <summary>
        /// The readonly flag is kept only in Tag, not in the column's ReadOnly property. The whole
        /// grid is read-only through InitializeComponent.
        /// </summary>
        private void CreateTextColumn(string sColumnName, string sColumnText, Boolean xReadonly, int Width, System.Type ColumnType)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();

            column.HeaderText = sColumnText;
            column.HeaderCell.Style.Font = ftCellFont;
            column.DataPropertyName = sColumnName;
            column.DefaultCellStyle.Font = ftCellFont;
            column.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;            

            column.Width = Width;
            column.ValueType = ColumnType;
            column.Tag = xReadonly;

            dgvMessage.Columns.Add(column);
        }

        private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewCheckBoxColumn CheckboxCol = new DataGridViewCheckBoxColumn();
            CheckboxCol.DataPropertyName = sColumnName;
            CheckboxCol.HeaderText = sColumnText;
            CheckboxCol.ValueType = typeof(System.String);
            CheckboxCol.Name = sColumnName;
            CheckboxCol.DefaultCellStyle.Font = ftCellFont;

            CheckboxCol.SortMode = DataGridViewColumnSortMode.Automatic;
            CheckboxCol.Width = Width;

            dgvMessage.Columns.Add(CheckboxCol);

        }


        private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewComboBoxColumn Col = new DataGridViewComboBoxColumn();
            Col.DataPropertyName = sColumnName;
            Col.HeaderText = sColumnText;
            Col.ValueType = typeof(string);
            Col.Name = sColumnName;
            Col.DefaultCellStyle.Font = ftCellFont;
            Col.SortMode = DataGridViewColumnSortMode.Automatic;
            Col.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            Col.Width = Width;
            dgvMessage.Columns.Add(Col);

        }

        #endregion

        #region "Designer"

        /// <summary>
        /// The components container is disposed only when disposing is true and it is not null. The
        /// base class then releases the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the toolbar and grid are configured. The toolbar is added
        /// after the grid, so WinForms docks it first at the top, and the grid, docked Fill, takes
        /// the remaining 120 pixels of the 145-pixel control.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            toolStrip1 = new ToolStrip();
            lblWarnungen = new ToolStripLabel();
            toolStripSeparator1 = new ToolStripSeparator();
            dgvMessage = new DataGridView();
            toolStrip1.SuspendLayout();
            ((ISupportInitialize)dgvMessage).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { lblWarnungen, toolStripSeparator1 });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(1003, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // lblWarnungen
            // 
            lblWarnungen.ActiveLinkColor = Color.Black;
            lblWarnungen.BackColor = Color.NavajoWhite;
            lblWarnungen.Image = GlobalRecources.warning;
            lblWarnungen.IsLink = true;
            lblWarnungen.LinkBehavior = LinkBehavior.NeverUnderline;
            lblWarnungen.LinkVisited = true;
            lblWarnungen.Name = "lblWarnungen";
            lblWarnungen.Size = new Size(85, 22);
            lblWarnungen.Text = "Warnungen";
            lblWarnungen.VisitedLinkColor = Color.Black;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            // 
            // dgvMessage
            // 
            dgvMessage.AllowUserToAddRows = false;
            dgvMessage.AllowUserToDeleteRows = false;
            dgvMessage.AllowUserToResizeColumns = false;
            dgvMessage.AllowUserToResizeRows = false;
            dgvMessage.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.HighlightText;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dgvMessage.DefaultCellStyle = cellStyle;
            dgvMessage.Dock = DockStyle.Fill;
            dgvMessage.Location = new Point(0, 25);
            dgvMessage.MultiSelect = false;
            dgvMessage.Name = "dgvMessage";
            dgvMessage.ReadOnly = true;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = SystemColors.HighlightText;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgvMessage.RowHeadersDefaultCellStyle = rowHeaderStyle;
            dgvMessage.RowHeadersVisible = false;
            dgvMessage.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMessage.Size = new Size(1003, 120);
            dgvMessage.TabIndex = 1;
            // 
            // MessageElement
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(dgvMessage);
            this.Controls.Add(toolStrip1);
            this.Name = "MessageElement";
            this.Size = new Size(1003, 145);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ((ISupportInitialize)dgvMessage).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
