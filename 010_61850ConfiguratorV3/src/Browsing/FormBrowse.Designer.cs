namespace _61850ConfiguratorV3.Browsing
{
    partial class FormBrowse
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBrowse));
            this.plBottom = new System.Windows.Forms.Panel();
            this.btnSCLSave = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.plBottom1 = new System.Windows.Forms.Panel();
            this.uiStatusBox = new _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox();
            this.plTop = new System.Windows.Forms.Panel();
            this.tbxBrowse_AuthenticationString = new System.Windows.Forms.TextBox();
            this.lblBrowse_Authentication = new System.Windows.Forms.Label();
            this.chbxBrowse_Authentication = new System.Windows.Forms.CheckBox();
            this.lblSplitter = new System.Windows.Forms.Label();
            this.lblBrowse_ServerLDName = new System.Windows.Forms.Label();
            this.tbxBrowsing_LDName = new System.Windows.Forms.TextBox();
            this.tbxBrowsing_ServerName = new System.Windows.Forms.TextBox();
            this.cobxBrowse_ServerIP = new System.Windows.Forms.ComboBox();
            this.btnBrowse_Browse = new System.Windows.Forms.Button();
            this.lblBrowse_ServerIP = new System.Windows.Forms.Label();
            this.tvProject = new System.Windows.Forms.TreeView();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.plBottom.SuspendLayout();
            this.plBottom1.SuspendLayout();
            this.plTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBottom
            // 
            this.plBottom.Controls.Add(this.btnSCLSave);
            this.plBottom.Controls.Add(this.btnOk);
            this.plBottom.Controls.Add(this.btnCancel);
            this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plBottom.Location = new System.Drawing.Point(0, 553);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(836, 37);
            this.plBottom.TabIndex = 4;
            // 
            // btnSCLSave
            // 
            this.btnSCLSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSCLSave.Location = new System.Drawing.Point(101, 6);
            this.btnSCLSave.Name = "btnSCLSave";
            this.btnSCLSave.Size = new System.Drawing.Size(86, 23);
            this.btnSCLSave.TabIndex = 3;
            this.btnSCLSave.Text = "#Speichern";
            this.btnSCLSave.UseVisualStyleBackColor = true;
            this.btnSCLSave.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(677, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "#Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(758, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "#Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // plBottom1
            // 
            this.plBottom1.Controls.Add(this.uiStatusBox);
            this.plBottom1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plBottom1.Location = new System.Drawing.Point(0, 395);
            this.plBottom1.Name = "plBottom1";
            this.plBottom1.Size = new System.Drawing.Size(836, 158);
            this.plBottom1.TabIndex = 5;
            // 
            // uiStatusBox
            // 
            this.uiStatusBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiStatusBox.Location = new System.Drawing.Point(0, 0);
            this.uiStatusBox.Name = "uiStatusBox";
            this.uiStatusBox.Size = new System.Drawing.Size(836, 158);
            this.uiStatusBox.TabIndex = 0;
            // 
            // plTop
            // 
            this.plTop.Controls.Add(this.tbxBrowse_AuthenticationString);
            this.plTop.Controls.Add(this.lblBrowse_Authentication);
            this.plTop.Controls.Add(this.chbxBrowse_Authentication);
            this.plTop.Controls.Add(this.lblSplitter);
            this.plTop.Controls.Add(this.lblBrowse_ServerLDName);
            this.plTop.Controls.Add(this.tbxBrowsing_LDName);
            this.plTop.Controls.Add(this.tbxBrowsing_ServerName);
            this.plTop.Controls.Add(this.cobxBrowse_ServerIP);
            this.plTop.Controls.Add(this.btnBrowse_Browse);
            this.plTop.Controls.Add(this.lblBrowse_ServerIP);
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(836, 55);
            this.plTop.TabIndex = 6;
            // 
            // tbxBrowse_AuthenticationString
            // 
            this.tbxBrowse_AuthenticationString.Enabled = false;
            this.tbxBrowse_AuthenticationString.Location = new System.Drawing.Point(117, 31);
            this.tbxBrowse_AuthenticationString.Name = "tbxBrowse_AuthenticationString";
            this.tbxBrowse_AuthenticationString.Size = new System.Drawing.Size(250, 21);
            this.tbxBrowse_AuthenticationString.TabIndex = 16;
            this.tbxBrowse_AuthenticationString.TextChanged += new System.EventHandler(this.tbxBrowse_AuthenticationString_TextChanged);
            // 
            // lblBrowse_Authentication
            // 
            this.lblBrowse_Authentication.Location = new System.Drawing.Point(3, 30);
            this.lblBrowse_Authentication.Name = "lblBrowse_Authentication";
            this.lblBrowse_Authentication.Size = new System.Drawing.Size(92, 23);
            this.lblBrowse_Authentication.TabIndex = 15;
            this.lblBrowse_Authentication.Text = "#Authentication";
            this.lblBrowse_Authentication.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbxBrowse_Authentication
            // 
            this.chbxBrowse_Authentication.AutoSize = true;
            this.chbxBrowse_Authentication.Location = new System.Drawing.Point(101, 35);
            this.chbxBrowse_Authentication.Name = "chbxBrowse_Authentication";
            this.chbxBrowse_Authentication.Size = new System.Drawing.Size(15, 14);
            this.chbxBrowse_Authentication.TabIndex = 14;
            this.chbxBrowse_Authentication.UseVisualStyleBackColor = true;
            this.chbxBrowse_Authentication.CheckedChanged += new System.EventHandler(this.chbxBrowse_Authentication_CheckedChanged);
            // 
            // lblSplitter
            // 
            this.lblSplitter.BackColor = System.Drawing.Color.Silver;
            this.lblSplitter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSplitter.Location = new System.Drawing.Point(581, 5);
            this.lblSplitter.Name = "lblSplitter";
            this.lblSplitter.Size = new System.Drawing.Size(5, 23);
            this.lblSplitter.TabIndex = 13;
            this.lblSplitter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSplitter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSplitter_MouseDown);
            this.lblSplitter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSplitter_MouseMove);
            // 
            // lblBrowse_ServerLDName
            // 
            this.lblBrowse_ServerLDName.Location = new System.Drawing.Point(292, 2);
            this.lblBrowse_ServerLDName.Name = "lblBrowse_ServerLDName";
            this.lblBrowse_ServerLDName.Size = new System.Drawing.Size(134, 23);
            this.lblBrowse_ServerLDName.TabIndex = 12;
            this.lblBrowse_ServerLDName.Text = "#Server / LD Name:";
            this.lblBrowse_ServerLDName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxBrowsing_LDName
            // 
            this.tbxBrowsing_LDName.BackColor = System.Drawing.Color.Yellow;
            this.tbxBrowsing_LDName.Location = new System.Drawing.Point(587, 5);
            this.tbxBrowsing_LDName.Name = "tbxBrowsing_LDName";
            this.tbxBrowsing_LDName.Size = new System.Drawing.Size(81, 21);
            this.tbxBrowsing_LDName.TabIndex = 11;
            this.tbxBrowsing_LDName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbxBrowsing_ServerName_KeyUp);
            // 
            // tbxBrowsing_ServerName
            // 
            this.tbxBrowsing_ServerName.BackColor = System.Drawing.Color.Yellow;
            this.tbxBrowsing_ServerName.Location = new System.Drawing.Point(425, 5);
            this.tbxBrowsing_ServerName.Name = "tbxBrowsing_ServerName";
            this.tbxBrowsing_ServerName.Size = new System.Drawing.Size(155, 21);
            this.tbxBrowsing_ServerName.TabIndex = 10;
            this.tbxBrowsing_ServerName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbxBrowsing_ServerName_KeyUp);
            // 
            // cobxBrowse_ServerIP
            // 
            this.cobxBrowse_ServerIP.FormattingEnabled = true;
            this.cobxBrowse_ServerIP.Location = new System.Drawing.Point(117, 7);
            this.cobxBrowse_ServerIP.Name = "cobxBrowse_ServerIP";
            this.cobxBrowse_ServerIP.Size = new System.Drawing.Size(111, 21);
            this.cobxBrowse_ServerIP.TabIndex = 9;
            this.cobxBrowse_ServerIP.Text = "192.168.123.122";
            this.cobxBrowse_ServerIP.SelectedIndexChanged += new System.EventHandler(this.cobxBrowse_ServerIP_SelectedIndexChanged);
            // 
            // btnBrowse_Browse
            // 
            this.btnBrowse_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse_Browse.Location = new System.Drawing.Point(758, 2);
            this.btnBrowse_Browse.Name = "btnBrowse_Browse";
            this.btnBrowse_Browse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse_Browse.TabIndex = 8;
            this.btnBrowse_Browse.Text = "#Browse";
            this.btnBrowse_Browse.UseVisualStyleBackColor = true;
            this.btnBrowse_Browse.Click += new System.EventHandler(this.Button_Click);
            // 
            // lblBrowse_ServerIP
            // 
            this.lblBrowse_ServerIP.Location = new System.Drawing.Point(3, 6);
            this.lblBrowse_ServerIP.Name = "lblBrowse_ServerIP";
            this.lblBrowse_ServerIP.Size = new System.Drawing.Size(108, 23);
            this.lblBrowse_ServerIP.TabIndex = 1;
            this.lblBrowse_ServerIP.Text = "#Server IP";
            this.lblBrowse_ServerIP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tvProject
            // 
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProject.Location = new System.Drawing.Point(0, 55);
            this.tvProject.Name = "tvProject";
            this.tvProject.ShowNodeToolTips = true;
            this.tvProject.Size = new System.Drawing.Size(836, 340);
            this.tvProject.TabIndex = 7;
            this.tvProject.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvProject_BeforeExpand);
            // 
            // FormBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 590);
            this.Controls.Add(this.tvProject);
            this.Controls.Add(this.plTop);
            this.Controls.Add(this.plBottom1);
            this.Controls.Add(this.plBottom);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBrowse";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "#Server Browsing";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBrowse_FormClosing);
            this.plBottom.ResumeLayout(false);
            this.plBottom1.ResumeLayout(false);
            this.plTop.ResumeLayout(false);
            this.plTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel plBottom;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel plBottom1;
        internal _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox;
        private System.Windows.Forms.Panel plTop;
        private System.Windows.Forms.TreeView tvProject;
        private System.Windows.Forms.Label lblBrowse_ServerIP;
        private System.Windows.Forms.Button btnBrowse_Browse;
        private System.Windows.Forms.ComboBox cobxBrowse_ServerIP;
        private System.Windows.Forms.Button btnSCLSave;
        private System.Windows.Forms.TextBox tbxBrowsing_LDName;
        private System.Windows.Forms.TextBox tbxBrowsing_ServerName;
        private System.Windows.Forms.Label lblBrowse_ServerLDName;
        private System.Windows.Forms.ToolTip ttTooltip;
        private System.Windows.Forms.Label lblSplitter;
        private System.Windows.Forms.TextBox tbxBrowse_AuthenticationString;
        private System.Windows.Forms.Label lblBrowse_Authentication;
        private System.Windows.Forms.CheckBox chbxBrowse_Authentication;
    }
}
