namespace _61850ConfiguratorV3.Test.Client
{
    partial class FormTest
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

    		  private System.Windows.Forms.DataGridView dgvProject;
    		  private System.Windows.Forms.ToolStrip toolStrip1;
    		  private System.Windows.Forms.ToolStripButton tsSCLOpen;
    		  private System.Windows.Forms.ToolStrip toolStrip2;
    		  private System.Windows.Forms.ToolStripTextBox tsProject;
    		  private System.Windows.Forms.ToolStripTextBox tsStatus;
    		  private System.Windows.Forms.ToolStripProgressBar tsProgress;
    		  private System.Windows.Forms.ToolStripButton tsStart;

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
            this.dgvProject = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsSCLOpen = new System.Windows.Forms.ToolStripButton();
            this.tsStart = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsProject = new System.Windows.Forms.ToolStripTextBox();
            this.tsStatus = new System.Windows.Forms.ToolStripTextBox();    		  
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvProject
            // 
            this.dgvProject.AllowUserToAddRows = false;
            this.dgvProject.AllowUserToDeleteRows = false;
            this.dgvProject.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProject.Location = new System.Drawing.Point(0, 25);
            this.dgvProject.Name = "dgvProject";
            this.dgvProject.ReadOnly = true;
            this.dgvProject.RowHeadersVisible = false;
            this.dgvProject.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProject.Size = new System.Drawing.Size(853, 357);
            this.dgvProject.TabIndex = 0;
            this.dgvProject.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProject_CellContentDoubleClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSCLOpen,
            this.tsStart});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(853, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "tsMainMenu";
            // 
            // tsSCLOpen
            // 
            this.tsSCLOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSCLOpen.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_Open;
            this.tsSCLOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSCLOpen.Name = "tsSCLOpen";
            this.tsSCLOpen.Size = new System.Drawing.Size(23, 22);
            this.tsSCLOpen.Text = "SCL Dateien einlesen...";
            this.tsSCLOpen.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // tsStart
            // 
            this.tsStart.BackColor = System.Drawing.Color.Silver;
            this.tsStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStart.Image = ((System.Drawing.Image)(resources.GetObject("tsStart.Image")));
            this.tsStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(47, 22);
            this.tsStart.Text = "  Start  ";
            this.tsStart.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.tsStart.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProject,
            this.tsStatus,
            this.tsProgress});
            this.toolStrip2.Location = new System.Drawing.Point(0, 382);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(853, 25);
            this.toolStrip2.TabIndex = 3;            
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
            // FormTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(853, 407);
            this.Controls.Add(this.dgvProject);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.toolStrip1);            
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTest";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormTest";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTest_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
