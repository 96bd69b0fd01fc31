namespace IEC61850Konfigurator.Forms
{
    partial class uiTabDataSet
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uiTabDataSet));
            this.btnDataSet_EntryDown = new System.Windows.Forms.Button();
            this.btnDataSet_EntryUp = new System.Windows.Forms.Button();
            this.lblDataSet_Static = new System.Windows.Forms.Label();
            this.lblDataSet_Dynamic = new System.Windows.Forms.Label();
            this.tbxDataSet_DynamicCount = new System.Windows.Forms.TextBox();
            this.btnDataSet_ToLeft = new System.Windows.Forms.Button();
            this.btnDataSet_ToRight = new System.Windows.Forms.Button();
            this.lblDataSet_Name = new System.Windows.Forms.Label();
            this.tbxDataSet_Name = new System.Windows.Forms.TextBox();
            this.btnDataSet_Loeschen = new System.Windows.Forms.Button();
            this.btnDataSet_Neu = new System.Windows.Forms.Button();
            this.lbxDSDataSets = new System.Windows.Forms.ListBox();
            this.tvDSDataSet = new System.Windows.Forms.TreeView();
            this.tvDSKonigTreeView = new System.Windows.Forms.TreeView();
            this.ilTreeNode = new System.Windows.Forms.ImageList(this.components);
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnDataSet_EntryDown
            // 
            this.btnDataSet_EntryDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDataSet_EntryDown.Font = new System.Drawing.Font("Wingdings 3", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnDataSet_EntryDown.Location = new System.Drawing.Point(470, 408);
            this.btnDataSet_EntryDown.Name = "btnDataSet_EntryDown";
            this.btnDataSet_EntryDown.Size = new System.Drawing.Size(25, 27);
            this.btnDataSet_EntryDown.TabIndex = 124;
            this.btnDataSet_EntryDown.Text = "q";
            this.btnDataSet_EntryDown.UseVisualStyleBackColor = true;
            this.btnDataSet_EntryDown.Click += new System.EventHandler(this.btnDataSet_EntryDown_Click);
            // 
            // btnDataSet_EntryUp
            // 
            this.btnDataSet_EntryUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDataSet_EntryUp.Font = new System.Drawing.Font("Wingdings 3", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnDataSet_EntryUp.Location = new System.Drawing.Point(470, 375);
            this.btnDataSet_EntryUp.Name = "btnDataSet_EntryUp";
            this.btnDataSet_EntryUp.Size = new System.Drawing.Size(25, 27);
            this.btnDataSet_EntryUp.TabIndex = 123;
            this.btnDataSet_EntryUp.Text = "p";
            this.btnDataSet_EntryUp.UseVisualStyleBackColor = true;
            this.btnDataSet_EntryUp.Click += new System.EventHandler(this.btnDataSet_EntryUp_Click);
            // 
            // lblDataSet_Static
            // 
            this.lblDataSet_Static.AutoSize = true;
            this.lblDataSet_Static.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDataSet_Static.Location = new System.Drawing.Point(500, 39);
            this.lblDataSet_Static.Name = "lblDataSet_Static";
            this.lblDataSet_Static.Size = new System.Drawing.Size(70, 16);
            this.lblDataSet_Static.TabIndex = 113;
            this.lblDataSet_Static.Text = "DataSets: ";
            // 
            // lblDataSet_Dynamic
            // 
            this.lblDataSet_Dynamic.AutoSize = true;
            this.lblDataSet_Dynamic.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDataSet_Dynamic.Location = new System.Drawing.Point(500, 12);
            this.lblDataSet_Dynamic.Name = "lblDataSet_Dynamic";
            this.lblDataSet_Dynamic.Size = new System.Drawing.Size(192, 16);
            this.lblDataSet_Dynamic.TabIndex = 112;
            this.lblDataSet_Dynamic.Text = "Anzahl dynamischer DataSets: ";
            // 
            // tbxDataSet_DynamicCount
            // 
            this.tbxDataSet_DynamicCount.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxDataSet_DynamicCount.Location = new System.Drawing.Point(705, 9);
            this.tbxDataSet_DynamicCount.Name = "tbxDataSet_DynamicCount";
            this.tbxDataSet_DynamicCount.Size = new System.Drawing.Size(95, 22);
            this.tbxDataSet_DynamicCount.TabIndex = 117;
            this.tbxDataSet_DynamicCount.Text = "2";
            this.tbxDataSet_DynamicCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxDataSet_DynamicCount_KeyDown);
            this.tbxDataSet_DynamicCount.Leave += new System.EventHandler(this.tbxDataSet_DynamicCount_Leave);
            // 
            // btnDataSet_ToLeft
            // 
            this.btnDataSet_ToLeft.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDataSet_ToLeft.Location = new System.Drawing.Point(419, 240);
            this.btnDataSet_ToLeft.Name = "btnDataSet_ToLeft";
            this.btnDataSet_ToLeft.Size = new System.Drawing.Size(58, 25);
            this.btnDataSet_ToLeft.TabIndex = 116;
            this.btnDataSet_ToLeft.Text = "<<";
            this.btnDataSet_ToLeft.UseVisualStyleBackColor = true;
            this.btnDataSet_ToLeft.Click += new System.EventHandler(this.btnDataSet_ToLeft_Click);
            // 
            // btnDataSet_ToRight
            // 
            this.btnDataSet_ToRight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDataSet_ToRight.Location = new System.Drawing.Point(419, 209);
            this.btnDataSet_ToRight.Name = "btnDataSet_ToRight";
            this.btnDataSet_ToRight.Size = new System.Drawing.Size(58, 25);
            this.btnDataSet_ToRight.TabIndex = 115;
            this.btnDataSet_ToRight.Text = ">>";
            this.btnDataSet_ToRight.UseVisualStyleBackColor = true;
            this.btnDataSet_ToRight.Click += new System.EventHandler(this.btnDataSet_ToRight_Click);
            // 
            // lblDataSet_Name
            // 
            this.lblDataSet_Name.AutoSize = true;
            this.lblDataSet_Name.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDataSet_Name.Location = new System.Drawing.Point(727, 169);
            this.lblDataSet_Name.Name = "lblDataSet_Name";
            this.lblDataSet_Name.Size = new System.Drawing.Size(50, 16);
            this.lblDataSet_Name.TabIndex = 111;
            this.lblDataSet_Name.Text = "Name: ";
            // 
            // tbxDataSet_Name
            // 
            this.tbxDataSet_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxDataSet_Name.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxDataSet_Name.Location = new System.Drawing.Point(802, 166);
            this.tbxDataSet_Name.Name = "tbxDataSet_Name";
            this.tbxDataSet_Name.Size = new System.Drawing.Size(195, 22);
            this.tbxDataSet_Name.TabIndex = 121;
            this.tbxDataSet_Name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxDataSet_Name_KeyPress);
            this.tbxDataSet_Name.Leave += new System.EventHandler(this.tbxDataSet_Name_Leave);
            // 
            // btnDataSet_Loeschen
            // 
            this.btnDataSet_Loeschen.Location = new System.Drawing.Point(578, 166);
            this.btnDataSet_Loeschen.Name = "btnDataSet_Loeschen";
            this.btnDataSet_Loeschen.Size = new System.Drawing.Size(67, 25);
            this.btnDataSet_Loeschen.TabIndex = 120;
            this.btnDataSet_Loeschen.Text = "Löschen";
            this.btnDataSet_Loeschen.UseVisualStyleBackColor = true;
            this.btnDataSet_Loeschen.Click += new System.EventHandler(this.btnDataSet_Loeschen_Click);
            // 
            // btnDataSet_Neu
            // 
            this.btnDataSet_Neu.Location = new System.Drawing.Point(501, 166);
            this.btnDataSet_Neu.Name = "btnDataSet_Neu";
            this.btnDataSet_Neu.Size = new System.Drawing.Size(67, 25);
            this.btnDataSet_Neu.TabIndex = 119;
            this.btnDataSet_Neu.Text = "Neu";
            this.btnDataSet_Neu.UseVisualStyleBackColor = true;
            this.btnDataSet_Neu.Click += new System.EventHandler(this.btnDataSet_Neu_Click);
            // 
            // lbxDSDataSets
            // 
            this.lbxDSDataSets.FormattingEnabled = true;
            this.lbxDSDataSets.ItemHeight = 15;
            this.lbxDSDataSets.Location = new System.Drawing.Point(501, 60);
            this.lbxDSDataSets.Name = "lbxDSDataSets";
            this.lbxDSDataSets.Size = new System.Drawing.Size(496, 94);
            this.lbxDSDataSets.TabIndex = 118;
            this.lbxDSDataSets.SelectedIndexChanged += new System.EventHandler(this.lbxDSDataSets_SelectedIndexChanged);
            this.lbxDSDataSets.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxDSDataSets_KeyDown);
            // 
            // tvDSDataSet
            // 
            this.tvDSDataSet.AllowDrop = true;
            this.tvDSDataSet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvDSDataSet.HideSelection = false;
            this.tvDSDataSet.Location = new System.Drawing.Point(501, 206);
            this.tvDSDataSet.Name = "tvDSDataSet";
            this.tvDSDataSet.Size = new System.Drawing.Size(496, 370);
            this.tvDSDataSet.TabIndex = 122;
            this.tvDSDataSet.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDSDataSet_AfterSelect);
            this.tvDSDataSet.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvDSDataSet_DragDrop);
            this.tvDSDataSet.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvDSDataSet_DragEnter);
            this.tvDSDataSet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvDSDataSet_KeyDown);
            // 
            // tvDSKonigTreeView
            // 
            this.tvDSKonigTreeView.AllowDrop = true;
            this.tvDSKonigTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvDSKonigTreeView.HideSelection = false;
            this.tvDSKonigTreeView.ImageIndex = 0;
            this.tvDSKonigTreeView.ImageList = this.ilTreeNode;
            this.tvDSKonigTreeView.Location = new System.Drawing.Point(0, 0);
            this.tvDSKonigTreeView.Name = "tvDSKonigTreeView";
            this.tvDSKonigTreeView.SelectedImageIndex = 0;
            this.tvDSKonigTreeView.Size = new System.Drawing.Size(399, 576);
            this.tvDSKonigTreeView.TabIndex = 114;
            this.tvDSKonigTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvDSKonigTreeView_ItemDrag);
            this.tvDSKonigTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDSKonigTreeView_AfterSelect);
            this.tvDSKonigTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvDSKonigTreeView_DragEnter);
            this.tvDSKonigTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tvDSKonigTreeView_MouseDoubleClick);
            // 
            // ilTreeNode
            // 
            this.ilTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeNode.ImageStream")));
            this.ilTreeNode.TransparentColor = System.Drawing.Color.White;
            this.ilTreeNode.Images.SetKeyName(0, "Section_Server.bmp");
            this.ilTreeNode.Images.SetKeyName(1, "Section_LD.bmp");
            this.ilTreeNode.Images.SetKeyName(2, "Section_LN.bmp");
            this.ilTreeNode.Images.SetKeyName(3, "Section_DO.bmp");
            this.ilTreeNode.Images.SetKeyName(4, "Section_DA.bmp");
            this.ilTreeNode.Images.SetKeyName(5, "Section_DADO.bmp");
            this.ilTreeNode.Images.SetKeyName(6, "Section_FC.bmp");
            // 
            // ttTooltip
            // 
            this.ttTooltip.AutoPopDelay = 5000;
            this.ttTooltip.InitialDelay = 5;
            this.ttTooltip.ReshowDelay = 10;
            // 
            // uiTabDataSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDataSet_EntryDown);
            this.Controls.Add(this.btnDataSet_EntryUp);
            this.Controls.Add(this.lblDataSet_Static);
            this.Controls.Add(this.lblDataSet_Dynamic);
            this.Controls.Add(this.tbxDataSet_DynamicCount);
            this.Controls.Add(this.btnDataSet_ToLeft);
            this.Controls.Add(this.btnDataSet_ToRight);
            this.Controls.Add(this.lblDataSet_Name);
            this.Controls.Add(this.tbxDataSet_Name);
            this.Controls.Add(this.btnDataSet_Loeschen);
            this.Controls.Add(this.btnDataSet_Neu);
            this.Controls.Add(this.lbxDSDataSets);
            this.Controls.Add(this.tvDSDataSet);
            this.Controls.Add(this.tvDSKonigTreeView);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "uiTabDataSet";
            this.Size = new System.Drawing.Size(1000, 576);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnDataSet_EntryDown;
        private System.Windows.Forms.Button btnDataSet_EntryUp;
        private System.Windows.Forms.Label lblDataSet_Static;
        private System.Windows.Forms.Label lblDataSet_Dynamic;
        internal System.Windows.Forms.TextBox tbxDataSet_DynamicCount;
        private System.Windows.Forms.Button btnDataSet_ToLeft;
        private System.Windows.Forms.Button btnDataSet_ToRight;
        private System.Windows.Forms.Label lblDataSet_Name;
        private System.Windows.Forms.TextBox tbxDataSet_Name;
        private System.Windows.Forms.Button btnDataSet_Loeschen;
        private System.Windows.Forms.Button btnDataSet_Neu;
        private System.Windows.Forms.ListBox lbxDSDataSets;
        private System.Windows.Forms.TreeView tvDSDataSet;
        private System.Windows.Forms.ToolTip ttTooltip;
        public System.Windows.Forms.TreeView tvDSKonigTreeView;
        private System.Windows.Forms.ImageList ilTreeNode;
    }
}
