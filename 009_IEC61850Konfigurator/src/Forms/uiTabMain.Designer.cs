namespace IEC61850Konfigurator.Forms
    {
    partial class uiTabMain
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

        #region Component Designer generated code

        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uiTabMain));
            this.splitterProperty = new System.Windows.Forms.Splitter();
            this.tvAuswahlTreeView = new System.Windows.Forms.TreeView();
            this.ilTreeNode = new System.Windows.Forms.ImageList(this.components);
            this.btnKonfig_ToLeft = new System.Windows.Forms.Button();
            this.btnKonfig_ToRight = new System.Windows.Forms.Button();
            this.splitterTreeView = new System.Windows.Forms.Splitter();
            this.tvKonfigTreeView = new System.Windows.Forms.TreeView();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.plTopRight = new System.Windows.Forms.Panel();
            this.pbFormMain_Properties = new PropertyBox();
            this.plTopRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterProperty
            // 
            this.splitterProperty.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterProperty.Location = new System.Drawing.Point(355, 205);
            this.splitterProperty.MinExtra = 90;
            this.splitterProperty.MinSize = 240;
            this.splitterProperty.Name = "splitterProperty";
            this.splitterProperty.Size = new System.Drawing.Size(502, 9);
            this.splitterProperty.TabIndex = 56;
            this.splitterProperty.TabStop = false;
            // 
            // tvAuswahlTreeView
            // 
            this.tvAuswahlTreeView.AllowDrop = true;
            this.tvAuswahlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAuswahlTreeView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvAuswahlTreeView.HideSelection = false;
            this.tvAuswahlTreeView.ImageIndex = 0;
            this.tvAuswahlTreeView.ImageList = this.ilTreeNode;
            this.tvAuswahlTreeView.Location = new System.Drawing.Point(0, 0);
            this.tvAuswahlTreeView.Name = "tvAuswahlTreeView";
            this.tvAuswahlTreeView.SelectedImageIndex = 0;
            this.tvAuswahlTreeView.Size = new System.Drawing.Size(502, 205);
            this.tvAuswahlTreeView.TabIndex = 60;
            this.tvAuswahlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AuswahlTreeView_AfterSelect);
            this.tvAuswahlTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.KonfigTreeView_DragDrop);
            this.tvAuswahlTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.KonfigTreeView_DragEnter);
            this.tvAuswahlTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AuswahlTreeView_KeyDown);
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
            // btnKonfig_ToLeft
            // 
            this.btnKonfig_ToLeft.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKonfig_ToLeft.Location = new System.Drawing.Point(300, 50);
            this.btnKonfig_ToLeft.Name = "btnKonfig_ToLeft";
            this.btnKonfig_ToLeft.Size = new System.Drawing.Size(50, 22);
            this.btnKonfig_ToLeft.TabIndex = 58;
            this.btnKonfig_ToLeft.Text = "<<";
            this.btnKonfig_ToLeft.UseVisualStyleBackColor = true;
            this.btnKonfig_ToLeft.Click += new System.EventHandler(this.btnKonfig_ToLeft_Click);
            // 
            // btnKonfig_ToRight
            // 
            this.btnKonfig_ToRight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKonfig_ToRight.Location = new System.Drawing.Point(300, 23);
            this.btnKonfig_ToRight.Name = "btnKonfig_ToRight";
            this.btnKonfig_ToRight.Size = new System.Drawing.Size(50, 22);
            this.btnKonfig_ToRight.TabIndex = 57;
            this.btnKonfig_ToRight.Text = ">>";
            this.btnKonfig_ToRight.UseVisualStyleBackColor = true;
            this.btnKonfig_ToRight.Click += new System.EventHandler(this.btnKonfig_ToRight_Click);
            // 
            // splitterTreeView
            // 
            this.splitterTreeView.BackColor = System.Drawing.SystemColors.Control;
            this.splitterTreeView.Location = new System.Drawing.Point(292, 0);
            this.splitterTreeView.MinExtra = 500;
            this.splitterTreeView.MinSize = 200;
            this.splitterTreeView.Name = "splitterTreeView";
            this.splitterTreeView.Size = new System.Drawing.Size(63, 538);
            this.splitterTreeView.TabIndex = 55;
            this.splitterTreeView.TabStop = false;
            this.splitterTreeView.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterTreeView_SplitterMoved);
            // 
            // tvKonfigTreeView
            // 
            this.tvKonfigTreeView.AllowDrop = true;
            this.tvKonfigTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvKonfigTreeView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvKonfigTreeView.HideSelection = false;
            this.tvKonfigTreeView.ImageIndex = 0;
            this.tvKonfigTreeView.ImageList = this.ilTreeNode;
            this.tvKonfigTreeView.Location = new System.Drawing.Point(0, 0);
            this.tvKonfigTreeView.Name = "tvKonfigTreeView";
            this.tvKonfigTreeView.SelectedImageIndex = 0;
            this.tvKonfigTreeView.ShowNodeToolTips = true;
            this.tvKonfigTreeView.Size = new System.Drawing.Size(292, 538);
            this.tvKonfigTreeView.TabIndex = 59;
            this.tvKonfigTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.AuswahlTreeView_ItemDrag);
            this.tvKonfigTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvKonfigTreeView_AfterSelect);
            this.tvKonfigTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.AuswahlTreeView_DragEnter);
            this.tvKonfigTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tvKonfigTreeView_MouseDoubleClick);
            // 
            // ttTooltip
            // 
            this.ttTooltip.AutoPopDelay = 5000;
            this.ttTooltip.InitialDelay = 5;
            this.ttTooltip.ReshowDelay = 10;
            // 
            // plTopRight
            // 
            this.plTopRight.Controls.Add(this.tvAuswahlTreeView);
            this.plTopRight.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTopRight.Location = new System.Drawing.Point(355, 0);
            this.plTopRight.Name = "plTopRight";
            this.plTopRight.Size = new System.Drawing.Size(502, 205);
            this.plTopRight.TabIndex = 62;
            // 
            // pbFormMain_Properties
            // 
            this.pbFormMain_Properties.AutoScroll = true;
            this.pbFormMain_Properties.BackColor = System.Drawing.SystemColors.Control;
            this.pbFormMain_Properties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbFormMain_Properties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbFormMain_Properties.Font = new System.Drawing.Font("Arial", 9.75F);
            this.pbFormMain_Properties.Location = new System.Drawing.Point(355, 214);
            this.pbFormMain_Properties.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pbFormMain_Properties.Name = "pbFormMain_Properties";
            this.pbFormMain_Properties.Size = new System.Drawing.Size(502, 324);
            this.pbFormMain_Properties.TabIndex = 61;
            // 
            // uiTabMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbFormMain_Properties);
            this.Controls.Add(this.splitterProperty);
            this.Controls.Add(this.btnKonfig_ToLeft);
            this.Controls.Add(this.btnKonfig_ToRight);
            this.Controls.Add(this.plTopRight);
            this.Controls.Add(this.splitterTreeView);
            this.Controls.Add(this.tvKonfigTreeView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "uiTabMain";
            this.Size = new System.Drawing.Size(857, 538);
            this.plTopRight.ResumeLayout(false);
            this.ResumeLayout(false);
            }

        #endregion

        private System.Windows.Forms.Splitter splitterProperty;
        private System.Windows.Forms.Splitter splitterTreeView;
        private System.Windows.Forms.ToolTip ttTooltip;
        public System.Windows.Forms.TreeView tvAuswahlTreeView;
        private System.Windows.Forms.ImageList ilTreeNode;
        public System.Windows.Forms.TreeView tvKonfigTreeView;
        public System.Windows.Forms.Button btnKonfig_ToLeft;
        public System.Windows.Forms.Button btnKonfig_ToRight;
        public System.Windows.Forms.Panel plTopRight;
        public PropertyBox pbFormMain_Properties;
        }
    }
