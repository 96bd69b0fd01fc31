namespace _61850ConfiguratorV3.Test.Server
{
    partial class FormTest
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTest));
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.dgvProject = new System.Windows.Forms.DataGridView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsProject = new System.Windows.Forms.ToolStripTextBox();
            this.tsStatus = new System.Windows.Forms.ToolStripTextBox();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsbCreateXML = new System.Windows.Forms.ToolStripButton();
            this.tsMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMenu
            // 
            this.tsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpen,
            this.tsbStart,
            this.tsbCreateXML});
            this.tsMenu.Location = new System.Drawing.Point(0, 0);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(812, C_ROW_HEIGHT);
            this.tsMenu.TabIndex = 0;
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpen.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_Open;
            this.tsbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Size = new System.Drawing.Size(23, 22);
            this.tsbOpen.Text = "Open";
            this.tsbOpen.Click += new System.EventHandler(this.Icon_Click);
            // 
            // tsbStart
            // 
            this.tsbStart.BackColor = System.Drawing.Color.LightGray;
            this.tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbStart.Image = ((System.Drawing.Image)(resources.GetObject("tsbStart.Image")));
            this.tsbStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStart.Name = "tsbStart";
            this.tsbStart.Size = new System.Drawing.Size(47, 22);
            this.tsbStart.Text = "  Start  ";
            this.tsbStart.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.tsbStart.Click += new System.EventHandler(this.Icon_Click);
            // 
            // dgvProject
            // 
            this.dgvProject.AllowUserToAddRows = false;
            this.dgvProject.AllowUserToDeleteRows = false;
            this.dgvProject.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProject.Location = new System.Drawing.Point(0, C_ROW_HEIGHT);
            this.dgvProject.Name = "dgvProject";
            this.dgvProject.ReadOnly = true;
            this.dgvProject.RowHeadersVisible = false;
            this.dgvProject.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProject.Size = new System.Drawing.Size(812, 388);
            this.dgvProject.TabIndex = 4;
            this.dgvProject.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProject_CellContentDoubleClick);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProject,
            this.tsStatus,
            this.tsProgress});
            this.toolStrip2.Location = new System.Drawing.Point(0, 413);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(812, C_ROW_HEIGHT);
            this.toolStrip2.TabIndex = 5;
            // 
            // tsProject
            // 
            this.tsProject.AutoSize = false;
            this.tsProject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tsProject.Name = "tsProject";
            this.tsProject.ReadOnly = true;
            this.tsProject.Size = new System.Drawing.Size(200, 23);
            // 
            // tsStatus
            // 
            this.tsStatus.AutoSize = false;
            this.tsStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.ReadOnly = true;
            this.tsStatus.Size = new System.Drawing.Size(300, 23);
            // 
            // tsProgress
            // 
            this.tsProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsProgress.AutoSize = false;
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 22);
            // 
            // tsbCreateXML
            // 
            this.tsbCreateXML.BackColor = System.Drawing.Color.LightGray;
            this.tsbCreateXML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCreateXML.Image = ((System.Drawing.Image)(resources.GetObject("tsbCreateXML.Image")));
            this.tsbCreateXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCreateXML.Name = "tsbCreateXML";
            this.tsbCreateXML.Size = new System.Drawing.Size(141, 22);
            this.tsbCreateXML.Text = "  XML Dateien erzeugen  ";
            this.tsbCreateXML.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.tsbCreateXML.Click += new System.EventHandler(this.Icon_Click);
            // 
            // FormTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 438);
            this.Controls.Add(this.dgvProject);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.tsMenu);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTest";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Server Test";
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMenu;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripButton tsbStart;
        private System.Windows.Forms.DataGridView dgvProject;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripTextBox tsProject;
        private System.Windows.Forms.ToolStripTextBox tsStatus;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripButton tsbCreateXML;

    }
}
