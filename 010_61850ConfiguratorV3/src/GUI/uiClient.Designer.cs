using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3.GUI
{
    partial class uiClient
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
            this.lblHeader_PollingCapacityVal = new System.Windows.Forms.Label();
            this.pbCapacity = new _61850ConfiguratorV3.GUI.Controls.ProgressBarEx();
            this.lblHeader_PollingCapacity = new System.Windows.Forms.Label();
            this.lblHeader_Properties = new System.Windows.Forms.Label();
            this.lblHeader_Configuration = new System.Windows.Forms.Label();
            this.splitterMiddle = new System.Windows.Forms.Splitter();
            this.cmContextMenuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miContextMenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.miContextMenuItem_StripUnusedData = new System.Windows.Forms.ToolStripMenuItem();
            this.miContextMenuItem_AddRemovedData = new System.Windows.Forms.ToolStripMenuItem();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.uiPropertyBox = new uiPropertyBox();
            this.tvProject = new _61850ConfiguratorV3.GUI.Controls.TreeViewEx();
            this.plTop.SuspendLayout();
            this.cmContextMenuTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // plTop
            // 
            this.plTop.BackColor = System.Drawing.Color.Silver;
            this.plTop.Controls.Add(this.lblHeader_PollingCapacityVal);
            this.plTop.Controls.Add(this.pbCapacity);
            this.plTop.Controls.Add(this.lblHeader_PollingCapacity);
            this.plTop.Controls.Add(this.lblHeader_Properties);
            this.plTop.Controls.Add(this.lblHeader_Configuration);
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(862, 25);
            this.plTop.TabIndex = 12;
            // 
            // lblHeader_PollingCapacityVal
            // 
            this.lblHeader_PollingCapacityVal.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHeader_PollingCapacityVal.Location = new System.Drawing.Point(380, 6);
            this.lblHeader_PollingCapacityVal.Name = "lblHeader_PollingCapacityVal";
            this.lblHeader_PollingCapacityVal.Size = new System.Drawing.Size(40, 13);
            this.lblHeader_PollingCapacityVal.TabIndex = 5;
            this.lblHeader_PollingCapacityVal.Text = "0/32";
            // 
            // pbCapacity
            // 
            this.pbCapacity.Location = new System.Drawing.Point(271, 6);
            this.pbCapacity.Maximum = 32;
            this.pbCapacity.Name = "pbCapacity";
            this.pbCapacity.Size = new System.Drawing.Size(107, 16);
            this.pbCapacity.Step = 1;
            this.pbCapacity.TabIndex = 4;
            // 
            // lblHeader_PollingCapacity
            // 
            this.lblHeader_PollingCapacity.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHeader_PollingCapacity.Location = new System.Drawing.Point(165, 6);
            this.lblHeader_PollingCapacity.Name = "lblHeader_PollingCapacity";
            this.lblHeader_PollingCapacity.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_PollingCapacity.TabIndex = 3;
            this.lblHeader_PollingCapacity.Text = "#Polling Kapazität";
            // 
            // lblHeader_Properties
            // 
            this.lblHeader_Properties.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHeader_Properties.Location = new System.Drawing.Point(564, 6);
            this.lblHeader_Properties.Name = "lblHeader_Properties";
            this.lblHeader_Properties.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Properties.TabIndex = 2;
            this.lblHeader_Properties.Text = "#Eigenschaften";
            // 
            // lblHeader_Configuration
            // 
            this.lblHeader_Configuration.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader_Configuration.Location = new System.Drawing.Point(3, 6);
            this.lblHeader_Configuration.Name = "lblHeader_Configuration";
            this.lblHeader_Configuration.Size = new System.Drawing.Size(100, 14);
            this.lblHeader_Configuration.TabIndex = 1;
            this.lblHeader_Configuration.Text = "#Konfiguration";
            // 
            // splitterMiddle
            // 
            this.splitterMiddle.BackColor = System.Drawing.Color.Silver;
            this.splitterMiddle.Location = new System.Drawing.Point(549, 25);
            this.splitterMiddle.MinExtra = 200;
            this.splitterMiddle.MinSize = 420;
            this.splitterMiddle.Name = "splitterMiddle";
            this.splitterMiddle.Size = new System.Drawing.Size(10, 503);
            this.splitterMiddle.TabIndex = 11;
            this.splitterMiddle.TabStop = false;
            this.splitterMiddle.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMiddle_SplitterMoved);
            // 
            // cmContextMenuTreeView
            // 
            this.cmContextMenuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miContextMenuItem_Delete,
            this.miContextMenuItem_StripUnusedData,
            this.miContextMenuItem_AddRemovedData});
            this.cmContextMenuTreeView.Name = "cmContextMenuTreeView";
            this.cmContextMenuTreeView.Size = new System.Drawing.Size(238, 70);
            // 
            // miContextMenuItem_Delete
            // 
            this.miContextMenuItem_Delete.Image = _61850ConfiguratorV3.Properties.Resources.Icon_Erase;
            this.miContextMenuItem_Delete.Name = "miContextMenuItem_Delete";
            this.miContextMenuItem_Delete.Size = new System.Drawing.Size(237, 22);
            this.miContextMenuItem_Delete.Text = "#Löschen";
            this.miContextMenuItem_Delete.Visible = false;
            this.miContextMenuItem_Delete.Click += new System.EventHandler(this.miContextMenuItem_Click);
            // 
            // miContextMenuItem_StripUnusedData
            // 
            this.miContextMenuItem_StripUnusedData.Image = _61850ConfiguratorV3.Properties.Resources.Icon_Erase;
            this.miContextMenuItem_StripUnusedData.Name = "miContextMenuItem_StripUnusedData";
            this.miContextMenuItem_StripUnusedData.Size = new System.Drawing.Size(237, 22);
            this.miContextMenuItem_StripUnusedData.Text = "#Ungenutzte Knoten löschen";
            this.miContextMenuItem_StripUnusedData.Visible = false;
            this.miContextMenuItem_StripUnusedData.Click += new System.EventHandler(this.miContextMenuItem_Click);
            // 
            // miContextMenuItem_AddRemovedData
            // 
            this.miContextMenuItem_AddRemovedData.Image = _61850ConfiguratorV3.Properties.Resources.Icon_Update;
            this.miContextMenuItem_AddRemovedData.Name = "miContextMenuItem_AddRemovedData";
            this.miContextMenuItem_AddRemovedData.Size = new System.Drawing.Size(237, 22);
            this.miContextMenuItem_AddRemovedData.Text = "#Gelöschte Knoten hinzufügen";
            this.miContextMenuItem_AddRemovedData.Visible = false;
            this.miContextMenuItem_AddRemovedData.Click += new System.EventHandler(this.miContextMenuItem_Click);
            // 
            // ttTooltip
            // 
            this.ttTooltip.AutoPopDelay = 10000;
            this.ttTooltip.InitialDelay = 500;
            this.ttTooltip.ReshowDelay = 100;
            // 
            // uiPropertyBox
            // 
            this.uiPropertyBox.AutoScroll = true;
            this.uiPropertyBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uiPropertyBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPropertyBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPropertyBox.Location = new System.Drawing.Point(559, 25);
            this.uiPropertyBox.Name = "uiPropertyBox";
            this.uiPropertyBox.Size = new System.Drawing.Size(303, 503);
            this.uiPropertyBox.TabIndex = 13;
            this.uiPropertyBox.ValueError = false;
            // 
            // tvProject
            // 
            this.tvProject.CheckBoxes = true;
            this.tvProject.ContextMenuStrip = this.cmContextMenuTreeView;
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvProject.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvProject.HideSelection = false;
            this.tvProject.Indent = 24;
            this.tvProject.ItemHeight = 22;
            this.tvProject.Location = new System.Drawing.Point(0, 25);
            this.tvProject.Name = "tvProject";
            this.tvProject.ShowNodeToolTips = true;
            this.tvProject.Size = new System.Drawing.Size(549, 503);
            this.tvProject.TabIndex = 10;
            this.tvProject.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvProject_BeforeCheck);
            this.tvProject.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterCheck);
            this.tvProject.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvProject_BeforeExpand);
            this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
            this.tvProject.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvProject_KeyUp);
            // 
            // uiClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiPropertyBox);
            this.Controls.Add(this.splitterMiddle);
            this.Controls.Add(this.tvProject);
            this.Controls.Add(this.plTop);
            this.Name = "uiClient";
            this.Size = new System.Drawing.Size(862, 528);
            this.plTop.ResumeLayout(false);
            this.cmContextMenuTreeView.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private uiPropertyBox uiPropertyBox;
        private _61850ConfiguratorV3.GUI.Controls.TreeViewEx tvProject;
        private System.Windows.Forms.Panel plTop;
        private System.Windows.Forms.Label lblHeader_PollingCapacityVal;
        private _61850ConfiguratorV3.GUI.Controls.ProgressBarEx pbCapacity;
        private System.Windows.Forms.Label lblHeader_PollingCapacity;
        private System.Windows.Forms.Label lblHeader_Properties;
        private System.Windows.Forms.Label lblHeader_Configuration;
        private System.Windows.Forms.Splitter splitterMiddle;
        private System.Windows.Forms.ContextMenuStrip cmContextMenuTreeView;
        private System.Windows.Forms.ToolStripMenuItem miContextMenuItem_Delete;
        private System.Windows.Forms.ToolTip ttTooltip;
        private System.Windows.Forms.ToolStripMenuItem miContextMenuItem_StripUnusedData;
        private System.Windows.Forms.ToolStripMenuItem miContextMenuItem_AddRemovedData;
    }
}
