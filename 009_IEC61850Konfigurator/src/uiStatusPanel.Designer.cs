namespace IEC61850Konfigurator
{
    partial class uiStatusPanel
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uiStatusPanel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsStatusline = new System.Windows.Forms.ToolStrip();
            this.tsLabel_Meldungen = new System.Windows.Forms.ToolStripLabel();
            this.dgvStatus = new System.Windows.Forms.DataGridView();
            this.tsStatusline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).BeginInit();
            this.SuspendLayout();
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
            this.tsStatusline.TabIndex = 2;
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
            // dgvStatus
            // 
            this.dgvStatus.AllowUserToAddRows = false;
            this.dgvStatus.AllowUserToDeleteRows = false;
            this.dgvStatus.BackgroundColor = System.Drawing.Color.White;
            this.dgvStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStatus.GridColor = System.Drawing.SystemColors.Control;
            this.dgvStatus.Location = new System.Drawing.Point(0, 25);
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersVisible = false;
            this.dgvStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvStatus.Size = new System.Drawing.Size(615, 110);
            this.dgvStatus.TabIndex = 3;
            this.dgvStatus.DoubleClick += new System.EventHandler(this.dgvStatus_DoubleClick);
            // 
            // uiStatusPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvStatus);
            this.Controls.Add(this.tsStatusline);
            this.Name = "uiStatusLine";
            this.Size = new System.Drawing.Size(615, 135);
            this.tsStatusline.ResumeLayout(false);
            this.tsStatusline.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripLabel tsLabel_Meldungen;
        private System.Windows.Forms.ToolStrip tsStatusline;
        private System.Windows.Forms.DataGridView dgvStatus;

    }
}
