namespace _61850ConfiguratorV3.GUI
{
	partial class FormImport
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImport));
			this.plBottom = new System.Windows.Forms.Panel();
			this.uiStatusBox1 = new _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox();
			this.plFill = new System.Windows.Forms.Panel();
			this.tvProject = new _61850ConfiguratorV3.GUI.Controls.TreeViewEx();
			this.lblSCLImportHeader = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.plBottom1 = new System.Windows.Forms.Panel();
			this.lblEdition = new System.Windows.Forms.Label();
			this.splitterMiddle = new System.Windows.Forms.Splitter();
			this.plBottom.SuspendLayout();
			this.plFill.SuspendLayout();
			this.plBottom1.SuspendLayout();
			this.SuspendLayout();
			// 
			// plBottom
			// 
			this.plBottom.Controls.Add(this.uiStatusBox1);
			this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plBottom.Location = new System.Drawing.Point(0, 370);
			this.plBottom.Name = "plBottom";
			this.plBottom.Size = new System.Drawing.Size(677, 169);
			this.plBottom.TabIndex = 0;
			// 
			// uiStatusBox1
			// 
			this.uiStatusBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiStatusBox1.Location = new System.Drawing.Point(0, 0);
			this.uiStatusBox1.Name = "uiStatusBox1";
			this.uiStatusBox1.Size = new System.Drawing.Size(677, 169);
			this.uiStatusBox1.TabIndex = 0;
			// 
			// plFill
			// 
			this.plFill.Controls.Add(this.tvProject);
			this.plFill.Controls.Add(this.lblSCLImportHeader);
			this.plFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plFill.Location = new System.Drawing.Point(0, 0);
			this.plFill.Name = "plFill";
			this.plFill.Size = new System.Drawing.Size(677, 360);
			this.plFill.TabIndex = 1;
			// 
			// tvProject
			// 
			this.tvProject.CheckBoxes = true;
			this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvProject.Location = new System.Drawing.Point(0, 13);
			this.tvProject.Name = "tvProject";
			this.tvProject.ShowNodeToolTips = true;
			this.tvProject.Size = new System.Drawing.Size(677, 347);
			this.tvProject.TabIndex = 3;
			this.tvProject.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterCheck);
			// 
			// lblSCLImportHeader
			// 
			this.lblSCLImportHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSCLImportHeader.Location = new System.Drawing.Point(0, 0);
			this.lblSCLImportHeader.Name = "lblSCLImportHeader";
			this.lblSCLImportHeader.Size = new System.Drawing.Size(677, 13);
			this.lblSCLImportHeader.TabIndex = 10;
			this.lblSCLImportHeader.Text = "Bitte selektieren Sie einen oder mehrere Server";
			this.lblSCLImportHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(599, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.Button_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(518, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.Button_Click);
			// 
			// plBottom1
			// 
			this.plBottom1.Controls.Add(this.lblEdition);
			this.plBottom1.Controls.Add(this.btnOk);
			this.plBottom1.Controls.Add(this.btnCancel);
			this.plBottom1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plBottom1.Location = new System.Drawing.Point(0, 539);
			this.plBottom1.Name = "plBottom1";
			this.plBottom1.Size = new System.Drawing.Size(677, 37);
			this.plBottom1.TabIndex = 3;
			// 
			// lblEdition
			// 
			this.lblEdition.Location = new System.Drawing.Point(12, 13);
			this.lblEdition.Name = "lblEdition";
			this.lblEdition.Size = new System.Drawing.Size(114, 15);
			this.lblEdition.TabIndex = 3;
			this.lblEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitterMiddle
			// 
			this.splitterMiddle.BackColor = System.Drawing.Color.Silver;
			this.splitterMiddle.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterMiddle.Location = new System.Drawing.Point(0, 360);
			this.splitterMiddle.MinExtra = 100;
			this.splitterMiddle.MinSize = 100;
			this.splitterMiddle.Name = "splitterMiddle";
			this.splitterMiddle.Size = new System.Drawing.Size(677, 10);
			this.splitterMiddle.TabIndex = 4;
			this.splitterMiddle.TabStop = false;
			// 
			// FormImport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(677, 576);
			this.Controls.Add(this.plFill);
			this.Controls.Add(this.splitterMiddle);
			this.Controls.Add(this.plBottom);
			this.Controls.Add(this.plBottom1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(618, 591);
			this.Name = "FormImport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SCL Import";
			this.Load += new System.EventHandler(this.FormImport_Load);
			this.plBottom.ResumeLayout(false);
			this.plFill.ResumeLayout(false);
			this.plBottom1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel plBottom;
		private System.Windows.Forms.Panel plFill;
		private System.Windows.Forms.Label lblSCLImportHeader;
		private _61850ConfiguratorV3.GUI.Controls.TreeViewEx tvProject;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Panel plBottom1;
		internal _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox1;
		private System.Windows.Forms.Label lblEdition;
		private System.Windows.Forms.Splitter splitterMiddle;
	}
}
