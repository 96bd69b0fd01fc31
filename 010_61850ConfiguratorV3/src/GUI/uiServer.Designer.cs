namespace _61850ConfiguratorV3.GUI
{
    partial class uiServer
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
            this.plTop = new System.Windows.Forms.Panel();
            this.btnServer_DSEntryDown = new System.Windows.Forms.Button();
            this.lblHeader_Configuration = new System.Windows.Forms.Label();
            this.btnServer_DSEntryUp = new System.Windows.Forms.Button();
            this.lblHeader_Properties = new System.Windows.Forms.Label();
            this.lblHeader_Choose = new System.Windows.Forms.Label();
            this.plBottom = new System.Windows.Forms.Panel();
            this.plLeft = new System.Windows.Forms.Panel();
            this.tvChoosing = new System.Windows.Forms.TreeView();
            this.plRight = new System.Windows.Forms.Panel();
            this.splitterMiddle = new System.Windows.Forms.Splitter();
            this.tvProject = new System.Windows.Forms.TreeView();
            this.plFill = new System.Windows.Forms.Panel();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.btnServer_Remove = new System.Windows.Forms.Button();
            this.btnServer_Add = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.uiPropertyBox = new uiPropertyBox();
            this.plTop.SuspendLayout();
            this.plLeft.SuspendLayout();
            this.plRight.SuspendLayout();
            this.plFill.SuspendLayout();
            this.SuspendLayout();
            // 
            // plTop
            // 
            this.plTop.BackColor = System.Drawing.Color.Silver;
            this.plTop.Controls.Add(this.btnServer_DSEntryDown);
            this.plTop.Controls.Add(this.lblHeader_Configuration);
            this.plTop.Controls.Add(this.btnServer_DSEntryUp);
            this.plTop.Controls.Add(this.lblHeader_Properties);
            this.plTop.Controls.Add(this.lblHeader_Choose);
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(862, 25);
            this.plTop.TabIndex = 0;
            // 
            // btnServer_DSEntryDown
            // 
            this.btnServer_DSEntryDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnServer_DSEntryDown.Font = new System.Drawing.Font("Wingdings 3", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnServer_DSEntryDown.Location = new System.Drawing.Point(478, 2);
            this.btnServer_DSEntryDown.Name = "btnServer_DSEntryDown";
            this.btnServer_DSEntryDown.Size = new System.Drawing.Size(21, 21);
            this.btnServer_DSEntryDown.TabIndex = 126;
            this.btnServer_DSEntryDown.UseVisualStyleBackColor = true;
            this.btnServer_DSEntryDown.Visible = false;
            this.btnServer_DSEntryDown.Click += new System.EventHandler(this.Button_Click);
            // 
            // lblHeader_Configuration
            // 
            this.lblHeader_Configuration.Location = new System.Drawing.Point(269, 6);
            this.lblHeader_Configuration.Name = "lblHeader_Configuration";
            this.lblHeader_Configuration.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Configuration.TabIndex = 5;
            this.lblHeader_Configuration.Text = "#Konfiguration";
            // 
            // btnServer_DSEntryUp
            // 
            this.btnServer_DSEntryUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnServer_DSEntryUp.Font = new System.Drawing.Font("Wingdings 3", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnServer_DSEntryUp.Location = new System.Drawing.Point(500, 2);
            this.btnServer_DSEntryUp.Name = "btnServer_DSEntryUp";
            this.btnServer_DSEntryUp.Size = new System.Drawing.Size(21, 21);
            this.btnServer_DSEntryUp.TabIndex = 125;
            this.btnServer_DSEntryUp.UseVisualStyleBackColor = true;
            this.btnServer_DSEntryUp.Visible = false;
            this.btnServer_DSEntryUp.Click += new System.EventHandler(this.Button_Click);
            // 
            // lblHeader_Properties
            // 
            this.lblHeader_Properties.Location = new System.Drawing.Point(564, 6);
            this.lblHeader_Properties.Name = "lblHeader_Properties";
            this.lblHeader_Properties.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Properties.TabIndex = 4;
            this.lblHeader_Properties.Text = "#Eigenschaften";
            // 
            // lblHeader_Choose
            // 
            this.lblHeader_Choose.Location = new System.Drawing.Point(3, 6);
            this.lblHeader_Choose.Name = "lblHeader_Choose";
            this.lblHeader_Choose.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Choose.TabIndex = 3;
            this.lblHeader_Choose.Text = "#Auswahl";
            // 
            // plBottom
            // 
            this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plBottom.Location = new System.Drawing.Point(0, 493);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(862, 35);
            this.plBottom.TabIndex = 1;
            this.plBottom.Visible = false;
            // 
            // plLeft
            // 
            this.plLeft.Controls.Add(this.tvChoosing);
            this.plLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.plLeft.Location = new System.Drawing.Point(0, 25);
            this.plLeft.Name = "plLeft";
            this.plLeft.Size = new System.Drawing.Size(223, 468);
            this.plLeft.TabIndex = 2;
            // 
            // tvChoosing
            // 
            this.tvChoosing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvChoosing.HideSelection = false;
            this.tvChoosing.Location = new System.Drawing.Point(0, 0);
            this.tvChoosing.Name = "tvChoosing";
            this.tvChoosing.ShowNodeToolTips = true;
            this.tvChoosing.Size = new System.Drawing.Size(223, 468);
            this.tvChoosing.TabIndex = 0;
            this.tvChoosing.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvChoosing_BeforeExpand);
            this.tvChoosing.DoubleClick += new System.EventHandler(this.Button_Click);
            // 
            // plRight
            // 
            this.plRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plRight.Controls.Add(this.uiPropertyBox);
            this.plRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plRight.Location = new System.Drawing.Point(559, 25);
            this.plRight.Name = "plRight";
            this.plRight.Size = new System.Drawing.Size(303, 468);
            this.plRight.TabIndex = 3;
            // 
            // splitterMiddle
            // 
            this.splitterMiddle.BackColor = System.Drawing.SystemColors.Control;
            this.splitterMiddle.Location = new System.Drawing.Point(223, 25);
            this.splitterMiddle.MinExtra = 100;
            this.splitterMiddle.MinSize = 150;
            this.splitterMiddle.Name = "splitterMiddle";
            this.splitterMiddle.Size = new System.Drawing.Size(42, 468);
            this.splitterMiddle.TabIndex = 4;
            this.splitterMiddle.TabStop = false;
            this.splitterMiddle.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMiddle_SplitterMoved);
            // 
            // tvProject
            // 
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProject.HideSelection = false;
            this.tvProject.Location = new System.Drawing.Point(0, 0);
            this.tvProject.Name = "tvProject";
            this.tvProject.ShowNodeToolTips = true;
            this.tvProject.Size = new System.Drawing.Size(284, 468);
            this.tvProject.TabIndex = 0;
            this.tvProject.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvProject_BeforeExpand);
            this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
            this.tvProject.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvProject_KeyUp);
            // 
            // plFill
            // 
            this.plFill.Controls.Add(this.tvProject);
            this.plFill.Dock = System.Windows.Forms.DockStyle.Left;
            this.plFill.Location = new System.Drawing.Point(265, 25);
            this.plFill.Name = "plFill";
            this.plFill.Size = new System.Drawing.Size(284, 468);
            this.plFill.TabIndex = 5;
            // 
            // splitterRight
            // 
            this.splitterRight.BackColor = System.Drawing.Color.Silver;
            this.splitterRight.Location = new System.Drawing.Point(549, 25);
            this.splitterRight.MinExtra = 200;
            this.splitterRight.MinSize = 200;
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.Size = new System.Drawing.Size(10, 468);
            this.splitterRight.TabIndex = 6;
            this.splitterRight.TabStop = false;
            this.splitterRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMiddle_SplitterMoved);
            // 
            // btnServer_Remove
            // 
            this.btnServer_Remove.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.Icon_Erase;
            this.btnServer_Remove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnServer_Remove.Location = new System.Drawing.Point(229, 165);
            this.btnServer_Remove.Name = "btnServer_Remove";
            this.btnServer_Remove.Size = new System.Drawing.Size(29, 29);
            this.btnServer_Remove.TabIndex = 8;
            this.btnServer_Remove.UseVisualStyleBackColor = true;
            this.btnServer_Remove.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnServer_Add
            // 
            this.btnServer_Add.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.Icon_Add1;
            this.btnServer_Add.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnServer_Add.Location = new System.Drawing.Point(229, 130);
            this.btnServer_Add.Name = "btnServer_Add";
            this.btnServer_Add.Size = new System.Drawing.Size(29, 29);
            this.btnServer_Add.TabIndex = 7;
            this.btnServer_Add.UseVisualStyleBackColor = true;
            this.btnServer_Add.Click += new System.EventHandler(this.Button_Click);
            // 
            // uiPropertyBox
            // 
            this.uiPropertyBox.AutoScroll = true;
            this.uiPropertyBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPropertyBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPropertyBox.Location = new System.Drawing.Point(0, 0);
            this.uiPropertyBox.Name = "uiPropertyBox";
            this.uiPropertyBox.Size = new System.Drawing.Size(301, 466);
            this.uiPropertyBox.TabIndex = 0;
            this.uiPropertyBox.ValueError = false;
            // 
            // uiServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.btnServer_Remove);
            this.Controls.Add(this.btnServer_Add);
            this.Controls.Add(this.plRight);
            this.Controls.Add(this.splitterRight);
            this.Controls.Add(this.plFill);
            this.Controls.Add(this.splitterMiddle);
            this.Controls.Add(this.plLeft);
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.plTop);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "uiServer";
            this.Size = new System.Drawing.Size(862, 528);
            this.plTop.ResumeLayout(false);
            this.plLeft.ResumeLayout(false);
            this.plRight.ResumeLayout(false);
            this.plFill.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel plTop;
        private System.Windows.Forms.Panel plBottom;
        private System.Windows.Forms.Panel plLeft;
        private System.Windows.Forms.Panel plRight;
        private System.Windows.Forms.Label lblHeader_Properties;
        private System.Windows.Forms.Label lblHeader_Choose;
        private System.Windows.Forms.Splitter splitterMiddle;
        private uiPropertyBox uiPropertyBox;
        private System.Windows.Forms.TreeView tvProject;
        private System.Windows.Forms.Panel plFill;
        private System.Windows.Forms.Splitter splitterRight;
        private System.Windows.Forms.Label lblHeader_Configuration;
        private System.Windows.Forms.TreeView tvChoosing;
        private System.Windows.Forms.Button btnServer_Add;
        private System.Windows.Forms.Button btnServer_Remove;
        private System.Windows.Forms.Button btnServer_DSEntryDown;
        private System.Windows.Forms.Button btnServer_DSEntryUp;
        private System.Windows.Forms.ToolTip ttTooltip;
    }
}
