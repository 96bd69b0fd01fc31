namespace DNP3Konfigurator
{
    partial class FormMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.msMainMenu = new System.Windows.Forms.MenuStrip();
            this.miMenuItem1_File = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_New = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_Project = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_Check = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_CodeGen = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_TreeVarGen = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_CsvExport = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_CsvImport = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_DevProfileExport = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem2_DevProfileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem3_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem3_HelpEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem3_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.tsIconMainMenu = new System.Windows.Forms.ToolStrip();
            this.tsNew = new System.Windows.Forms.ToolStripButton();
            this.tsOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.tsCheck = new System.Windows.Forms.ToolStripButton();
            this.tsCodeGen = new System.Windows.Forms.ToolStripButton();
            this.tsTreeVarGen = new System.Windows.Forms.ToolStripButton();
            this.tsInfo = new System.Windows.Forms.ToolStripButton();
            this.cmsTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miContext_AddEthernet = new System.Windows.Forms.ToolStripMenuItem();
            this.miContext_AddSerial = new System.Windows.Forms.ToolStripMenuItem();
            this.miContext_AddObject = new System.Windows.Forms.ToolStripMenuItem();
            this.miContext_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.ilTreeNode = new System.Windows.Forms.ImageList(this.components);
            this.tvProject = new System.Windows.Forms.TreeView();
            this.splitterTree = new System.Windows.Forms.Splitter();
            this.uiPropertyBox = new DNP3Konfigurator.UserInterface.uiFormPropertyBox();
            this.splitterStatus = new System.Windows.Forms.Splitter();
            this.uiStatusBoxMain = new DNP3Konfigurator.UserInterface.uiStatusBox();
            this.plButtons = new System.Windows.Forms.Panel();
            this.btnMain_Ok = new System.Windows.Forms.Button();
            this.btnMain_Cancel = new System.Windows.Forms.Button();
            this.msMainMenu.SuspendLayout();
            this.tsIconMainMenu.SuspendLayout();
            this.cmsTree.SuspendLayout();
            this.plButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMainMenu
            // 
            this.msMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem1_File,
            this.miMenuItem2_Project,
            this.miMenuItem3_Help});
            this.msMainMenu.Name = "msMainMenu";
            this.miMenuItem1_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem1_New,
            this.miMenuItem1_Open,
            this.miMenuItem1_Save,
            this.miMenuItem1_SaveAs,
            new System.Windows.Forms.ToolStripSeparator(),
            this.miMenuItem1_Close});
            this.miMenuItem1_File.Name = "miMenuItem1_File";
            this.miMenuItem1_New.Name = "miMenuItem1_New";
            this.miMenuItem1_New.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_New;
            this.miMenuItem1_New.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem1_Open.Name = "miMenuItem1_Open";
            this.miMenuItem1_Open.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Open;
            this.miMenuItem1_Open.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem1_Save.Name = "miMenuItem1_Save";
            this.miMenuItem1_Save.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Save;
            this.miMenuItem1_Save.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem1_SaveAs.Name = "miMenuItem1_SaveAs";
            this.miMenuItem1_SaveAs.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem1_Close.Name = "miMenuItem1_Close";
            this.miMenuItem1_Close.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_Project.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem2_Check,
            this.miMenuItem2_CodeGen,
            this.miMenuItem2_TreeVarGen,
            new System.Windows.Forms.ToolStripSeparator(),
            this.miMenuItem2_CsvExport,
            this.miMenuItem2_CsvImport,
            new System.Windows.Forms.ToolStripSeparator(),
            this.miMenuItem2_DevProfileExport,
            this.miMenuItem2_DevProfileImport});
            this.miMenuItem2_Project.Name = "miMenuItem2_Project";
            this.miMenuItem2_Check.Name = "miMenuItem2_Check";
            this.miMenuItem2_Check.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Check;
            this.miMenuItem2_Check.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_CodeGen.Name = "miMenuItem2_CodeGen";
            this.miMenuItem2_CodeGen.Image = global::DNP3Konfigurator.Properties.Resources.CodeGen;
            this.miMenuItem2_CodeGen.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_TreeVarGen.Name = "miMenuItem2_TreeVarGen";
            this.miMenuItem2_TreeVarGen.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_TreeVarGen;
            this.miMenuItem2_TreeVarGen.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_CsvExport.Name = "miMenuItem2_CsvExport";
            this.miMenuItem2_CsvExport.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Sort;
            this.miMenuItem2_CsvExport.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_CsvImport.Name = "miMenuItem2_CsvImport";
            this.miMenuItem2_CsvImport.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_DevProfileExport.Name = "miMenuItem2_DevProfileExport";
            this.miMenuItem2_DevProfileExport.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Properties;
            this.miMenuItem2_DevProfileExport.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem2_DevProfileImport.Name = "miMenuItem2_DevProfileImport";
            this.miMenuItem2_DevProfileImport.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem3_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem3_HelpEntry,
            this.miMenuItem3_Info});
            this.miMenuItem3_Help.Name = "miMenuItem3_Help";
            this.miMenuItem3_HelpEntry.Name = "miMenuItem3_HelpEntry";
            this.miMenuItem3_HelpEntry.Click += new System.EventHandler(this.MenuItem_Click);
            this.miMenuItem3_Info.Name = "miMenuItem3_Info";
            this.miMenuItem3_Info.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Info;
            this.miMenuItem3_Info.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // tsIconMainMenu
            // 
            this.tsIconMainMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsIconMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNew,
            this.tsOpen,
            this.tsSave,
            new System.Windows.Forms.ToolStripSeparator(),
            this.tsCheck,
            this.tsCodeGen,
            this.tsTreeVarGen,
            new System.Windows.Forms.ToolStripSeparator(),
            this.tsInfo});
            this.tsIconMainMenu.Name = "tsIconMainMenu";
            this.tsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsNew.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_New;
            this.tsNew.Name = "tsNew";
            this.tsNew.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsOpen.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Open;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSave.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Save;
            this.tsSave.Name = "tsSave";
            this.tsSave.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsCheck.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Check;
            this.tsCheck.Name = "tsCheck";
            this.tsCheck.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsCodeGen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsCodeGen.Image = global::DNP3Konfigurator.Properties.Resources.CodeGen;
            this.tsCodeGen.Name = "tsCodeGen";
            this.tsCodeGen.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsTreeVarGen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsTreeVarGen.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_TreeVarGen;
            this.tsTreeVarGen.Name = "tsTreeVarGen";
            this.tsTreeVarGen.Click += new System.EventHandler(this.MenuItem_Click);
            this.tsInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsInfo.Image = global::DNP3Konfigurator.Properties.Resources.Toolbar_Info;
            this.tsInfo.Name = "tsInfo";
            this.tsInfo.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // cmsTree
            // 
            this.cmsTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miContext_AddEthernet,
            this.miContext_AddSerial,
            this.miContext_AddObject,
            this.miContext_Delete});
            this.cmsTree.Name = "cmsTree";
            this.cmsTree.Opening += new System.ComponentModel.CancelEventHandler(this.cmsTree_Opening);
            this.miContext_AddEthernet.Name = "miContext_AddEthernet";
            this.miContext_AddEthernet.Click += new System.EventHandler(this.MenuItem_Click);
            this.miContext_AddSerial.Name = "miContext_AddSerial";
            this.miContext_AddSerial.Click += new System.EventHandler(this.MenuItem_Click);
            this.miContext_AddObject.Name = "miContext_AddObject";
            this.miContext_AddObject.Click += new System.EventHandler(this.MenuItem_Click);
            this.miContext_Delete.Name = "miContext_Delete";
            this.miContext_Delete.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ilTreeNode
            // 
            this.ilTreeNode.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilTreeNode.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // tvProject
            // 
            this.tvProject.ContextMenuStrip = this.cmsTree;
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvProject.HideSelection = false;
            this.tvProject.ImageList = this.ilTreeNode;
            this.tvProject.Name = "tvProject";
            this.tvProject.Size = new System.Drawing.Size(300, 400);
            this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
            this.tvProject.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProject_NodeMouseClick);
            // 
            // splitterTree
            // 
            this.splitterTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitterTree.Name = "splitterTree";
            // 
            // uiPropertyBox
            // 
            this.uiPropertyBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPropertyBox.Name = "uiPropertyBox";
            // 
            // splitterStatus
            // 
            this.splitterStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterStatus.Name = "splitterStatus";
            // 
            // uiStatusBoxMain
            // 
            this.uiStatusBoxMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uiStatusBoxMain.Name = "uiStatusBoxMain";
            this.uiStatusBoxMain.Size = new System.Drawing.Size(900, 150);
            // 
            // plButtons
            // 
            this.plButtons.Controls.Add(this.btnMain_Ok);
            this.plButtons.Controls.Add(this.btnMain_Cancel);
            this.plButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plButtons.Name = "plButtons";
            this.plButtons.Size = new System.Drawing.Size(900, 36);
            this.btnMain_Ok.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMain_Ok.Location = new System.Drawing.Point(712, 6);
            this.btnMain_Ok.Name = "btnMain_Ok";
            this.btnMain_Ok.Size = new System.Drawing.Size(85, 24);
            this.btnMain_Ok.Click += new System.EventHandler(this.Button_Click);
            this.btnMain_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMain_Cancel.Location = new System.Drawing.Point(805, 6);
            this.btnMain_Cancel.Name = "btnMain_Cancel";
            this.btnMain_Cancel.Size = new System.Drawing.Size(85, 24);
            this.btnMain_Cancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.Controls.Add(this.uiPropertyBox);
            this.Controls.Add(this.splitterTree);
            this.Controls.Add(this.tvProject);
            this.Controls.Add(this.splitterStatus);
            this.Controls.Add(this.uiStatusBoxMain);
            this.Controls.Add(this.plButtons);
            this.Controls.Add(this.tsIconMainMenu);
            this.Controls.Add(this.msMainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.msMainMenu;
            this.Name = "FormMain";
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.msMainMenu.ResumeLayout(false);
            this.msMainMenu.PerformLayout();
            this.tsIconMainMenu.ResumeLayout(false);
            this.tsIconMainMenu.PerformLayout();
            this.cmsTree.ResumeLayout(false);
            this.plButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip msMainMenu;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_File;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_New;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Open;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Save;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_SaveAs;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Close;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_Project;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_Check;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_CodeGen;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_TreeVarGen;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_CsvExport;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_CsvImport;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_DevProfileExport;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem2_DevProfileImport;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem3_Help;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem3_HelpEntry;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem3_Info;
        private System.Windows.Forms.ToolStrip tsIconMainMenu;
        private System.Windows.Forms.ToolStripButton tsNew;
        private System.Windows.Forms.ToolStripButton tsOpen;
        private System.Windows.Forms.ToolStripButton tsSave;
        private System.Windows.Forms.ToolStripButton tsCheck;
        private System.Windows.Forms.ToolStripButton tsCodeGen;
        private System.Windows.Forms.ToolStripButton tsTreeVarGen;
        private System.Windows.Forms.ToolStripButton tsInfo;
        private System.Windows.Forms.ContextMenuStrip cmsTree;
        private System.Windows.Forms.ToolStripMenuItem miContext_AddEthernet;
        private System.Windows.Forms.ToolStripMenuItem miContext_AddSerial;
        private System.Windows.Forms.ToolStripMenuItem miContext_AddObject;
        private System.Windows.Forms.ToolStripMenuItem miContext_Delete;
        private System.Windows.Forms.ImageList ilTreeNode;
        internal System.Windows.Forms.TreeView tvProject;
        private System.Windows.Forms.Splitter splitterTree;
        internal DNP3Konfigurator.UserInterface.uiFormPropertyBox uiPropertyBox;
        private System.Windows.Forms.Splitter splitterStatus;
        internal DNP3Konfigurator.UserInterface.uiStatusBox uiStatusBoxMain;
        private System.Windows.Forms.Panel plButtons;
        internal System.Windows.Forms.Button btnMain_Ok;
        internal System.Windows.Forms.Button btnMain_Cancel;
    }
}
