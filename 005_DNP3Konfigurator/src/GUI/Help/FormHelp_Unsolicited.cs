/*
 * Shows a fixed, read-only help table in a dialog. InitializeComponent builds a docked grid with
 * wrapping, padded cells and no row headers. The constructor then sets a localized title, and
 * CreateDataGridView adds five text columns and six rows whose texts mostly come from
 * ClanguageModel.GetText keys. The two Tahoma fonts are shared by the column builders, one for
 * cells and one for headers. Selection is cleared whenever it changes, so the grid works as a
 * display only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DNP3Konfigurator.GUI.Help
{
    public class FormHelp_Unsolicited : System.Windows.Forms.Form
    {
        #region Member

        /// <summary>
        /// Regular font given to the body cells of every column these helpers create.
        /// </summary>
        Font ftCellFont = new Font("Tahoma", 8.25f, FontStyle.Regular);
        /// <summary>
        /// Bold font used only for the header cells of columns made by CreateTextColumn.
        /// </summary>
        Font ftCellFontHeader = new Font("Tahoma", 8.25f, FontStyle.Bold);


        #endregion Member

        #region Constructor, InitializeComponent(), Clean up any resources()

        public FormHelp_Unsolicited()
        {
            // Must run first: it creates dgvUnsolicited and sets this.Name, and both lines below
            // depend on them.
            InitializeComponent();
            // The form's Name, set to "FormHelp_Unsolicited" by the designer code, doubles as the
            // text key for the window title.
            this.Text = ClanguageModel.GetText(this.Name);
            CreateDataGridView();

            // Copies the grid's current height to the form's outer Height; from the designer
            // layout that value is 524.
            this.Height = dgvUnsolicited.Height;
        }

        #endregion Constructor, InitializeComponent(), Clean up any resources()

        #region Local functions

        private void CreateDataGridView()
        {
            // Clearing rows before columns leaves the grid empty, so running this again does not
            // duplicate columns or rows.
            dgvUnsolicited.Rows.Clear();
            dgvUnsolicited.Columns.Clear();

            dgvUnsolicited.ColumnHeadersDefaultCellStyle.BackColor = Color.LightGray;
            // Without this the header BackColor set above is ignored, because visual styles draw
            // the headers instead.
            dgvUnsolicited.EnableHeadersVisualStyles = false;

            // Four fixed 110-pixel centred columns are followed by a left-aligned text column, and
            // all five headers are localized.
            CreateTextColumn(dgvUnsolicited, "Column1", ClanguageModel.GetText("lblFormHelp_Unsolicited_ColumnNo1"), true, 110, typeof(string), DataGridViewContentAlignment.MiddleCenter);
            CreateTextColumn(dgvUnsolicited, "Column2", ClanguageModel.GetText("lblFormHelp_Unsolicited_ColumnNo2"), true, 110, typeof(string), DataGridViewContentAlignment.MiddleCenter);
            CreateTextColumn(dgvUnsolicited, "Column3", ClanguageModel.GetText("lblFormHelp_Unsolicited_ColumnNo3"), true, 110, typeof(string), DataGridViewContentAlignment.MiddleCenter);
            CreateTextColumn(dgvUnsolicited, "Column4", ClanguageModel.GetText("lblFormHelp_Unsolicited_ColumnNo4"), true, 110, typeof(string), DataGridViewContentAlignment.MiddleCenter);
            CreateTextColumn(dgvUnsolicited, "Column5", ClanguageModel.GetText("lblFormHelp_Unsolicited_ColumnNo5"), true, 120, typeof(string), DataGridViewContentAlignment.MiddleLeft);
            // The fifth column fills the remaining width, roughly 819 - 4 * 110 pixels, so its
            // 120-pixel Width is overridden.
            dgvUnsolicited.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;


            // Row contents are passed in column order, five values per row; the first cell is a
            // localized label and the last is a localized explanation.
            dgvUnsolicited.Rows.Add
                (new object[] 
                    { 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Disabled"),
                    "XXX", 
                    "XXX", 
                    "XXX", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row1Col5") 
                    }
                );

            // Rows after the first are labelled A to E; the middle cells hold literal conditions
            // such as "> 0" and "> 0s", which are not localized.
            dgvUnsolicited.Rows.Add
            (new object[] 
                    { 
                    "A",
                    "> 0", 
                    "XXX", 
                    "XXX", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row2Col5") 
                    }
            );

            dgvUnsolicited.Rows.Add
            (new object[] 
                    { 
                    "B",
                    "XXX", 
                    "> 0s", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Retriggert"), 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row3Col5") 
                    }
            );

            dgvUnsolicited.Rows.Add
            (new object[] 
                    { 
                    "C",
                    "> 0", 
                    "> 0s", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Retriggert"), 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row4Col5") 
                    }
            );

            dgvUnsolicited.Rows.Add
            (new object[] 
                    { 
                    "D",
                    "XXX", 
                    "> 0s", 
                    "XXX", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row5Col5") 
                    }
            );

            dgvUnsolicited.Rows.Add
            (new object[] 
                    { 
                    "E",
                    "> 0", 
                    "> 0s", 
                    "XXX", 
                    ClanguageModel.GetText("lblFormHelp_Unsolicited_Row6Col5") 
                    }
            );

            // The indices 0 to 5 rely on exactly six rows having been added above. Taller rows
            // give the wrapped text in the fill column room to show.
            dgvUnsolicited.Rows[0].Height = 30;
            dgvUnsolicited.Rows[1].Height = 50;
            // Rows 1, 3 and 5 get a WhiteSmoke background, so every second row is shaded.
            dgvUnsolicited.Rows[1].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dgvUnsolicited.Rows[2].Height = 90;
            dgvUnsolicited.Rows[3].Height = 90;
            dgvUnsolicited.Rows[3].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dgvUnsolicited.Rows[4].Height = 90;
            dgvUnsolicited.Rows[5].Height = 90;
            dgvUnsolicited.Rows[5].DefaultCellStyle.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Adds a button column whose button text comes from each cell's value, since
        /// UseColumnTextForButtonValue is false.
        /// </summary>
        private void CreateButtonColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewButtonColumn dataGridViewColumn = new DataGridViewButtonColumn();
            dataGridViewColumn.DataPropertyName = sColumnName;
            dataGridViewColumn.HeaderText = sColumnText;
            dataGridViewColumn.UseColumnTextForButtonValue = false;
            dataGridViewColumn.ValueType = typeof(System.String);
            dataGridViewColumn.Name = sColumnName;
            dataGridViewColumn.DefaultCellStyle.Font = ftCellFont;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewColumn.Width = Width;
            dgvTarget.Columns.Add(dataGridViewColumn);
        }

        /// <summary>
        /// Builds a non-sortable text column with the given width, value type and cell alignment;
        /// headers are always centred and bold.
        /// </summary>
        private void CreateTextColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType, DataGridViewContentAlignment Alignment)
        {
            DataGridViewTextBoxColumn dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.HeaderText = sColumnText;
            dataGridViewColumn.HeaderCell.Style.Font = ftCellFontHeader;
            dataGridViewColumn.DataPropertyName = sColumnName;
            dataGridViewColumn.DefaultCellStyle.Font = ftCellFont;

            dataGridViewColumn.DefaultCellStyle.Alignment = Alignment;
            dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            dataGridViewColumn.Width = Width;
            dataGridViewColumn.ValueType = ColumnType;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // The read-only flag is only kept in Tag; editing is blocked by the grid's own
            // ReadOnly setting.
            dataGridViewColumn.Tag = xReadonly;
            dgvTarget.Columns.Add(dataGridViewColumn);
        }

        /// <summary>
        /// Adds a sortable checkbox column that uses the regular cell font.
        /// </summary>
        private void CreateCheckboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewCheckBoxColumn dataGridViewColumn = new DataGridViewCheckBoxColumn();

            dataGridViewColumn.DataPropertyName = sColumnName;
            dataGridViewColumn.HeaderText = sColumnText;
            dataGridViewColumn.ValueType = typeof(System.String);
            dataGridViewColumn.Name = sColumnName;
            dataGridViewColumn.DefaultCellStyle.Font = ftCellFont;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewColumn.Width = Width;
            dgvTarget.Columns.Add(dataGridViewColumn);
        }

        /// <summary>
        /// Adds a sortable combo-box column that is drawn as a full combo box in every cell.
        /// </summary>
        private void CreateComboboxColumn(DataGridView dgvTarget, string sColumnName, string sColumnText, int Width)
        {
            DataGridViewComboBoxColumn dataGridViewColumn = new DataGridViewComboBoxColumn();

            dataGridViewColumn.DataPropertyName = sColumnName;
            dataGridViewColumn.HeaderText = sColumnText;
            dataGridViewColumn.ValueType = typeof(System.String);
            dataGridViewColumn.Name = sColumnName;
            dataGridViewColumn.DefaultCellStyle.Font = ftCellFont;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            dataGridViewColumn.Width = Width;
            dgvTarget.Columns.Add(dataGridViewColumn);
        }

        #endregion Local functions

        #region Event handling

        /// <summary>
        /// Because the selection is cleared on every change, no cell stays highlighted and the
        /// table reads like static text.
        /// </summary>
        private void dgvUnsolicited_SelectionChanged(object sender, EventArgs e)
        {
            dgvUnsolicited.ClearSelection();
        }
        #endregion Event handling

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer code creates it, and it creates none here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_Unsolicited));
            this.dgvUnsolicited = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUnsolicited)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvUnsolicited
            // 
            this.dgvUnsolicited.AllowUserToAddRows = false;
            this.dgvUnsolicited.AllowUserToDeleteRows = false;
            this.dgvUnsolicited.AllowUserToResizeColumns = false;
            this.dgvUnsolicited.AllowUserToResizeRows = false;
            this.dgvUnsolicited.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(5);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvUnsolicited.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvUnsolicited.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvUnsolicited.Location = new System.Drawing.Point(0, 0);
            this.dgvUnsolicited.MultiSelect = false;
            this.dgvUnsolicited.Name = "dgvUnsolicited";
            this.dgvUnsolicited.ReadOnly = true;
            this.dgvUnsolicited.RowHeadersVisible = false;
            this.dgvUnsolicited.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvUnsolicited.RowTemplate.Height = 20;
            this.dgvUnsolicited.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvUnsolicited.Size = new System.Drawing.Size(819, 524);
            this.dgvUnsolicited.TabIndex = 0;
            this.dgvUnsolicited.SelectionChanged += new System.EventHandler(this.dgvUnsolicited_SelectionChanged);
            // 
            // FormHelp_Unsolicited
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 524);
            this.Controls.Add(this.dgvUnsolicited);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Unsolicited";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_Unsolicited";
            ((System.ComponentModel.ISupportInitialize)(this.dgvUnsolicited)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        #region declarations

        /// <summary>
        /// Designer container that Dispose releases when it is present.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent and filled by CreateDataGridView.
        /// </summary>
        private DataGridView dgvUnsolicited;
        #endregion declarations
    }
}
