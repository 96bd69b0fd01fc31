namespace _61850ConfiguratorV3.GUI
{
    partial class uiSubscriber
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uiSubscriber));
            this.dgvSubscriberDataList = new System.Windows.Forms.DataGridView();
            this.plTop = new System.Windows.Forms.Panel();
            this.chbxSubscriber_TATLFlag = new System.Windows.Forms.CheckBox();
            this.tbxSubscriber_TATLFlag = new System.Windows.Forms.TextBox();
            this.lblSubscriber_TATLFlag = new System.Windows.Forms.Label();
            this.btnSubscriber_CreateDefaultName = new System.Windows.Forms.Button();
            this.lblSubscriber_WorkDesc = new System.Windows.Forms.Label();
            this.lblSubscriber_WorkDescLabel = new System.Windows.Forms.Label();
            this.tbxSubscriber_DestMAC = new System.Windows.Forms.Label();
            this.tbxSubscriber_AppID = new System.Windows.Forms.Label();
            this.tbxSubscriber_ConfigRev = new System.Windows.Forms.Label();
            this.tbxSubscriber_Dataset = new System.Windows.Forms.Label();
            this.tbxSubscriber_GooseID = new System.Windows.Forms.Label();
            this.tbxSubscriber_Description = new System.Windows.Forms.Label();
            this.lblSubscriber_AppID = new System.Windows.Forms.Label();
            this.lblSubscriber_DestMAC = new System.Windows.Forms.Label();
            this.lblSubscriber_ConfigRev = new System.Windows.Forms.Label();
            this.lblSubscriber_Dataset = new System.Windows.Forms.Label();
            this.lblSubscriber_GooseID = new System.Windows.Forms.Label();
            this.lblSubscriber_Description = new System.Windows.Forms.Label();
            this.tbxSubscriber_Name = new System.Windows.Forms.TextBox();
            this.lblSubscriber_Name = new System.Windows.Forms.Label();
            this.btnSubscriberImport = new System.Windows.Forms.Button();
            this.btnSubscriberDelete = new System.Windows.Forms.Button();
            this.tvSubscriber = new System.Windows.Forms.TreeView();
            this.cmContextMenuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miContextMenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.panelTop1 = new System.Windows.Forms.Panel();
            this.lblHeader_Properties = new System.Windows.Forms.Label();
            this.lblHeader_Configuration = new System.Windows.Forms.Label();
            this.btnSubscriber_Check = new System.Windows.Forms.Button();
            this.btnSubscriber_UnCheck = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscriberDataList)).BeginInit();
            this.plTop.SuspendLayout();
            this.cmContextMenuTreeView.SuspendLayout();
            this.panelTop1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvSubscriberDataList
            // 
            this.dgvSubscriberDataList.AllowUserToAddRows = false;
            this.dgvSubscriberDataList.AllowUserToDeleteRows = false;
            this.dgvSubscriberDataList.BackgroundColor = System.Drawing.Color.White;
            this.dgvSubscriberDataList.ColumnHeadersHeight = 24;
            this.dgvSubscriberDataList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSubscriberDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSubscriberDataList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvSubscriberDataList.Location = new System.Drawing.Point(0, 288);
            this.dgvSubscriberDataList.Name = "dgvSubscriberDataList";
            this.dgvSubscriberDataList.RowHeadersVisible = false;
            this.dgvSubscriberDataList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvSubscriberDataList.Size = new System.Drawing.Size(905, 127);
            this.dgvSubscriberDataList.TabIndex = 0;
            this.dgvSubscriberDataList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSubscriberDataList_CellContentClick);
            this.dgvSubscriberDataList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSubscriberDataList_CellEndEdit);
            // 
            // plTop
            // 
            this.plTop.Controls.Add(this.chbxSubscriber_TATLFlag);
            this.plTop.Controls.Add(this.tbxSubscriber_TATLFlag);
            this.plTop.Controls.Add(this.lblSubscriber_TATLFlag);
            this.plTop.Controls.Add(this.btnSubscriber_CreateDefaultName);
            this.plTop.Controls.Add(this.lblSubscriber_WorkDesc);
            this.plTop.Controls.Add(this.lblSubscriber_WorkDescLabel);
            this.plTop.Controls.Add(this.tbxSubscriber_DestMAC);
            this.plTop.Controls.Add(this.tbxSubscriber_AppID);
            this.plTop.Controls.Add(this.tbxSubscriber_ConfigRev);
            this.plTop.Controls.Add(this.tbxSubscriber_Dataset);
            this.plTop.Controls.Add(this.tbxSubscriber_GooseID);
            this.plTop.Controls.Add(this.tbxSubscriber_Description);
            this.plTop.Controls.Add(this.lblSubscriber_AppID);
            this.plTop.Controls.Add(this.lblSubscriber_DestMAC);
            this.plTop.Controls.Add(this.lblSubscriber_ConfigRev);
            this.plTop.Controls.Add(this.lblSubscriber_Dataset);
            this.plTop.Controls.Add(this.lblSubscriber_GooseID);
            this.plTop.Controls.Add(this.lblSubscriber_Description);
            this.plTop.Controls.Add(this.tbxSubscriber_Name);
            this.plTop.Controls.Add(this.lblSubscriber_Name);
            this.plTop.Controls.Add(this.btnSubscriberImport);
            this.plTop.Controls.Add(this.btnSubscriberDelete);
            this.plTop.Controls.Add(this.tvSubscriber);
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.plTop.Location = new System.Drawing.Point(0, 25);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(905, 263);
            this.plTop.TabIndex = 1;
            // 
            // chbxSubscriber_TATLFlag
            // 
            this.chbxSubscriber_TATLFlag.Checked = true;
            this.chbxSubscriber_TATLFlag.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxSubscriber_TATLFlag.Location = new System.Drawing.Point(775, 184);
            this.chbxSubscriber_TATLFlag.Name = "chbxSubscriber_TATLFlag";
            this.chbxSubscriber_TATLFlag.Size = new System.Drawing.Size(171, 17);
            this.chbxSubscriber_TATLFlag.TabIndex = 33;
            this.chbxSubscriber_TATLFlag.Text = "#Automatisch deklarieren";
            this.chbxSubscriber_TATLFlag.UseVisualStyleBackColor = true;
            this.chbxSubscriber_TATLFlag.CheckedChanged += new System.EventHandler(this.chbxSubscriber_TATLFlag_CheckedChanged);
            // 
            // tbxSubscriber_TATLFlag
            // 
            this.tbxSubscriber_TATLFlag.Location = new System.Drawing.Point(655, 182);
            this.tbxSubscriber_TATLFlag.Name = "tbxSubscriber_TATLFlag";
            this.tbxSubscriber_TATLFlag.Size = new System.Drawing.Size(114, 21);
            this.tbxSubscriber_TATLFlag.TabIndex = 32;
            this.tbxSubscriber_TATLFlag.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxSubscriber_TATLFlag_KeyPress);
            this.tbxSubscriber_TATLFlag.Leave += new System.EventHandler(this.tbxSubscriber_TATLFlag_Leave);
            // 
            // lblSubscriber_TATLFlag
            // 
            this.lblSubscriber_TATLFlag.Location = new System.Drawing.Point(549, 181);
            this.lblSubscriber_TATLFlag.Name = "lblSubscriber_TATLFlag";
            this.lblSubscriber_TATLFlag.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_TATLFlag.TabIndex = 31;
            this.lblSubscriber_TATLFlag.Text = "#TATL Flag:";
            this.lblSubscriber_TATLFlag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSubscriber_CreateDefaultName
            // 
            this.btnSubscriber_CreateDefaultName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubscriber_CreateDefaultName.Location = new System.Drawing.Point(681, 230);
            this.btnSubscriber_CreateDefaultName.Name = "btnSubscriber_CreateDefaultName";
            this.btnSubscriber_CreateDefaultName.Size = new System.Drawing.Size(204, 23);
            this.btnSubscriber_CreateDefaultName.TabIndex = 30;
            this.btnSubscriber_CreateDefaultName.Text = "#Standard Variablen Name erzeugen";
            this.btnSubscriber_CreateDefaultName.UseVisualStyleBackColor = true;
            this.btnSubscriber_CreateDefaultName.Click += new System.EventHandler(this.Button_Click);
            // 
            // lblSubscriber_WorkDesc
            // 
            this.lblSubscriber_WorkDesc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSubscriber_WorkDesc.Location = new System.Drawing.Point(314, 7);
            this.lblSubscriber_WorkDesc.Name = "lblSubscriber_WorkDesc";
            this.lblSubscriber_WorkDesc.Size = new System.Drawing.Size(455, 60);
            this.lblSubscriber_WorkDesc.TabIndex = 29;
            this.lblSubscriber_WorkDesc.Text = resources.GetString("lblSubscriber_WorkDesc.Text");
            // 
            // lblSubscriber_WorkDescLabel
            // 
            this.lblSubscriber_WorkDescLabel.Location = new System.Drawing.Point(208, 7);
            this.lblSubscriber_WorkDescLabel.Name = "lblSubscriber_WorkDescLabel";
            this.lblSubscriber_WorkDescLabel.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_WorkDescLabel.TabIndex = 28;
            this.lblSubscriber_WorkDescLabel.Text = "#Arbeitsweise";
            this.lblSubscriber_WorkDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_DestMAC
            // 
            this.tbxSubscriber_DestMAC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_DestMAC.Location = new System.Drawing.Point(655, 74);
            this.tbxSubscriber_DestMAC.Name = "tbxSubscriber_DestMAC";
            this.tbxSubscriber_DestMAC.Size = new System.Drawing.Size(114, 21);
            this.tbxSubscriber_DestMAC.TabIndex = 25;
            this.tbxSubscriber_DestMAC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_AppID
            // 
            this.tbxSubscriber_AppID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_AppID.Location = new System.Drawing.Point(655, 101);
            this.tbxSubscriber_AppID.Name = "tbxSubscriber_AppID";
            this.tbxSubscriber_AppID.Size = new System.Drawing.Size(114, 21);
            this.tbxSubscriber_AppID.TabIndex = 24;
            this.tbxSubscriber_AppID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_ConfigRev
            // 
            this.tbxSubscriber_ConfigRev.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_ConfigRev.Location = new System.Drawing.Point(314, 182);
            this.tbxSubscriber_ConfigRev.Name = "tbxSubscriber_ConfigRev";
            this.tbxSubscriber_ConfigRev.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_ConfigRev.TabIndex = 23;
            this.tbxSubscriber_ConfigRev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_Dataset
            // 
            this.tbxSubscriber_Dataset.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_Dataset.Location = new System.Drawing.Point(314, 155);
            this.tbxSubscriber_Dataset.Name = "tbxSubscriber_Dataset";
            this.tbxSubscriber_Dataset.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Dataset.TabIndex = 22;
            this.tbxSubscriber_Dataset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_GooseID
            // 
            this.tbxSubscriber_GooseID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_GooseID.Location = new System.Drawing.Point(314, 128);
            this.tbxSubscriber_GooseID.Name = "tbxSubscriber_GooseID";
            this.tbxSubscriber_GooseID.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_GooseID.TabIndex = 21;
            this.tbxSubscriber_GooseID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_Description
            // 
            this.tbxSubscriber_Description.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbxSubscriber_Description.Location = new System.Drawing.Point(314, 101);
            this.tbxSubscriber_Description.Name = "tbxSubscriber_Description";
            this.tbxSubscriber_Description.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Description.TabIndex = 20;
            this.tbxSubscriber_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_AppID
            // 
            this.lblSubscriber_AppID.Location = new System.Drawing.Point(549, 101);
            this.lblSubscriber_AppID.Name = "lblSubscriber_AppID";
            this.lblSubscriber_AppID.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_AppID.TabIndex = 15;
            this.lblSubscriber_AppID.Text = "#APP ID";
            this.lblSubscriber_AppID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_DestMAC
            // 
            this.lblSubscriber_DestMAC.Location = new System.Drawing.Point(549, 74);
            this.lblSubscriber_DestMAC.Name = "lblSubscriber_DestMAC";
            this.lblSubscriber_DestMAC.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_DestMAC.TabIndex = 13;
            this.lblSubscriber_DestMAC.Text = "#Ziel MAC Adresse";
            this.lblSubscriber_DestMAC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_ConfigRev
            // 
            this.lblSubscriber_ConfigRev.Location = new System.Drawing.Point(208, 182);
            this.lblSubscriber_ConfigRev.Name = "lblSubscriber_ConfigRev";
            this.lblSubscriber_ConfigRev.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_ConfigRev.TabIndex = 11;
            this.lblSubscriber_ConfigRev.Text = "#ConfigRevision";
            this.lblSubscriber_ConfigRev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_Dataset
            // 
            this.lblSubscriber_Dataset.Location = new System.Drawing.Point(208, 155);
            this.lblSubscriber_Dataset.Name = "lblSubscriber_Dataset";
            this.lblSubscriber_Dataset.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Dataset.TabIndex = 9;
            this.lblSubscriber_Dataset.Text = "#Dataset";
            this.lblSubscriber_Dataset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_GooseID
            // 
            this.lblSubscriber_GooseID.Location = new System.Drawing.Point(208, 128);
            this.lblSubscriber_GooseID.Name = "lblSubscriber_GooseID";
            this.lblSubscriber_GooseID.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_GooseID.TabIndex = 7;
            this.lblSubscriber_GooseID.Text = "#GooseID";
            this.lblSubscriber_GooseID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubscriber_Description
            // 
            this.lblSubscriber_Description.Location = new System.Drawing.Point(208, 101);
            this.lblSubscriber_Description.Name = "lblSubscriber_Description";
            this.lblSubscriber_Description.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Description.TabIndex = 5;
            this.lblSubscriber_Description.Text = "#Beschreibung";
            this.lblSubscriber_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxSubscriber_Name
            // 
            this.tbxSubscriber_Name.Location = new System.Drawing.Point(314, 75);
            this.tbxSubscriber_Name.Name = "tbxSubscriber_Name";
            this.tbxSubscriber_Name.Size = new System.Drawing.Size(203, 21);
            this.tbxSubscriber_Name.TabIndex = 4;
            this.tbxSubscriber_Name.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbxSubscriber_Name_KeyUp);
            this.tbxSubscriber_Name.Leave += new System.EventHandler(this.tbxSubscriber_Name_Leave);
            // 
            // lblSubscriber_Name
            // 
            this.lblSubscriber_Name.Location = new System.Drawing.Point(208, 74);
            this.lblSubscriber_Name.Name = "lblSubscriber_Name";
            this.lblSubscriber_Name.Size = new System.Drawing.Size(100, 20);
            this.lblSubscriber_Name.TabIndex = 3;
            this.lblSubscriber_Name.Text = "#Name";
            this.lblSubscriber_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSubscriberImport
            // 
            this.btnSubscriberImport.Location = new System.Drawing.Point(107, 210);
            this.btnSubscriberImport.Name = "btnSubscriberImport";
            this.btnSubscriberImport.Size = new System.Drawing.Size(90, 23);
            this.btnSubscriberImport.TabIndex = 2;
            this.btnSubscriberImport.Text = "#Importieren";
            this.btnSubscriberImport.UseVisualStyleBackColor = true;
            this.btnSubscriberImport.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnSubscriberDelete
            // 
            this.btnSubscriberDelete.Location = new System.Drawing.Point(3, 210);
            this.btnSubscriberDelete.Name = "btnSubscriberDelete";
            this.btnSubscriberDelete.Size = new System.Drawing.Size(90, 23);
            this.btnSubscriberDelete.TabIndex = 1;
            this.btnSubscriberDelete.Text = "#Löschen";
            this.btnSubscriberDelete.UseVisualStyleBackColor = true;
            this.btnSubscriberDelete.Click += new System.EventHandler(this.Button_Click);
            // 
            // tvSubscriber
            // 
            this.tvSubscriber.ContextMenuStrip = this.cmContextMenuTreeView;
            this.tvSubscriber.FullRowSelect = true;
            this.tvSubscriber.HideSelection = false;
            this.tvSubscriber.Indent = 10;
            this.tvSubscriber.Location = new System.Drawing.Point(3, 7);
            this.tvSubscriber.Name = "tvSubscriber";
            this.tvSubscriber.ShowLines = false;
            this.tvSubscriber.ShowPlusMinus = false;
            this.tvSubscriber.ShowRootLines = false;
            this.tvSubscriber.Size = new System.Drawing.Size(194, 196);
            this.tvSubscriber.TabIndex = 0;
            this.tvSubscriber.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSubscriber_AfterSelect);
            this.tvSubscriber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvSubscriber_KeyUp);
            // 
            // cmContextMenuTreeView
            // 
            this.cmContextMenuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miContextMenuItem_Delete});
            this.cmContextMenuTreeView.Name = "cmContextMenuTreeView";
            this.cmContextMenuTreeView.Size = new System.Drawing.Size(126, 26);
            // 
            // miContextMenuItem_Delete
            // 
            this.miContextMenuItem_Delete.Image = global::_61850ConfiguratorV3.Properties.Resources.Icon_Erase;
            this.miContextMenuItem_Delete.Name = "miContextMenuItem_Delete";
            this.miContextMenuItem_Delete.Size = new System.Drawing.Size(125, 22);
            this.miContextMenuItem_Delete.Text = "#Löschen";
            this.miContextMenuItem_Delete.Visible = false;
            this.miContextMenuItem_Delete.Click += new System.EventHandler(this.miContextMenuItem_Delete_Click);
            // 
            // panelTop1
            // 
            this.panelTop1.BackColor = System.Drawing.Color.Silver;
            this.panelTop1.Controls.Add(this.lblHeader_Properties);
            this.panelTop1.Controls.Add(this.lblHeader_Configuration);
            this.panelTop1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop1.Location = new System.Drawing.Point(0, 0);
            this.panelTop1.Name = "panelTop1";
            this.panelTop1.Size = new System.Drawing.Size(905, 25);
            this.panelTop1.TabIndex = 31;
            // 
            // lblHeader_Properties
            // 
            this.lblHeader_Properties.Location = new System.Drawing.Point(208, 6);
            this.lblHeader_Properties.Name = "lblHeader_Properties";
            this.lblHeader_Properties.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Properties.TabIndex = 2;
            this.lblHeader_Properties.Text = "#Eigenschaften";
            // 
            // lblHeader_Configuration
            // 
            this.lblHeader_Configuration.Location = new System.Drawing.Point(3, 6);
            this.lblHeader_Configuration.Name = "lblHeader_Configuration";
            this.lblHeader_Configuration.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Configuration.TabIndex = 1;
            this.lblHeader_Configuration.Text = "#Konfiguration";
            // 
            // btnSubscriber_Check
            // 
            this.btnSubscriber_Check.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubscriber_Check.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.Icon_Checked;
            this.btnSubscriber_Check.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSubscriber_Check.Location = new System.Drawing.Point(841, 290);
            this.btnSubscriber_Check.Name = "btnSubscriber_Check";
            this.btnSubscriber_Check.Size = new System.Drawing.Size(21, 21);
            this.btnSubscriber_Check.TabIndex = 31;
            this.btnSubscriber_Check.UseVisualStyleBackColor = true;
            this.btnSubscriber_Check.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnSubscriber_UnCheck
            // 
            this.btnSubscriber_UnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubscriber_UnCheck.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.Icon_Unchecked;
            this.btnSubscriber_UnCheck.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSubscriber_UnCheck.Location = new System.Drawing.Point(864, 290);
            this.btnSubscriber_UnCheck.Name = "btnSubscriber_UnCheck";
            this.btnSubscriber_UnCheck.Size = new System.Drawing.Size(21, 21);
            this.btnSubscriber_UnCheck.TabIndex = 33;
            this.btnSubscriber_UnCheck.UseVisualStyleBackColor = true;
            this.btnSubscriber_UnCheck.Click += new System.EventHandler(this.Button_Click);
            // 
            // uiSubscriber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.btnSubscriber_UnCheck);
            this.Controls.Add(this.btnSubscriber_Check);
            this.Controls.Add(this.dgvSubscriberDataList);
            this.Controls.Add(this.plTop);
            this.Controls.Add(this.panelTop1);
            this.Name = "uiSubscriber";
            this.Size = new System.Drawing.Size(905, 415);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscriberDataList)).EndInit();
            this.plTop.ResumeLayout(false);
            this.plTop.PerformLayout();
            this.cmContextMenuTreeView.ResumeLayout(false);
            this.panelTop1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvSubscriberDataList;
        private System.Windows.Forms.Panel plTop;
        private System.Windows.Forms.Button btnSubscriberImport;
        private System.Windows.Forms.Button btnSubscriberDelete;
        private System.Windows.Forms.TreeView tvSubscriber;
        private System.Windows.Forms.TextBox tbxSubscriber_Name;
        private System.Windows.Forms.Label lblSubscriber_Name;
        private System.Windows.Forms.Label lblSubscriber_Description;
        private System.Windows.Forms.Label lblSubscriber_ConfigRev;
        private System.Windows.Forms.Label lblSubscriber_Dataset;
        private System.Windows.Forms.Label lblSubscriber_GooseID;
        private System.Windows.Forms.Label lblSubscriber_AppID;
        private System.Windows.Forms.Label lblSubscriber_DestMAC;
        private System.Windows.Forms.Label tbxSubscriber_ConfigRev;
        private System.Windows.Forms.Label tbxSubscriber_Dataset;
        private System.Windows.Forms.Label tbxSubscriber_GooseID;
        private System.Windows.Forms.Label tbxSubscriber_Description;
        private System.Windows.Forms.Label tbxSubscriber_DestMAC;
        private System.Windows.Forms.Label tbxSubscriber_AppID;
        private System.Windows.Forms.Label lblSubscriber_WorkDesc;
        private System.Windows.Forms.Label lblSubscriber_WorkDescLabel;
        private System.Windows.Forms.Panel panelTop1;
        private System.Windows.Forms.Label lblHeader_Properties;
        private System.Windows.Forms.Label lblHeader_Configuration;
        private System.Windows.Forms.Button btnSubscriber_CreateDefaultName;
        private System.Windows.Forms.Button btnSubscriber_Check;
        private System.Windows.Forms.Button btnSubscriber_UnCheck;
        private System.Windows.Forms.ToolTip ttTooltip;
        private System.Windows.Forms.TextBox tbxSubscriber_TATLFlag;
        private System.Windows.Forms.Label lblSubscriber_TATLFlag;
        private System.Windows.Forms.CheckBox chbxSubscriber_TATLFlag;
        private System.Windows.Forms.ContextMenuStrip cmContextMenuTreeView;
        private System.Windows.Forms.ToolStripMenuItem miContextMenuItem_Delete;
    }
}
