namespace _61850ConfiguratorV3
{
	partial class MainForm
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

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.ilTreeNode = new System.Windows.Forms.ImageList(this.components);
			this.msMainMenu = new System.Windows.Forms.MenuStrip();
			this.miMenuItem1_File = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem1_New = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.miMenuItem1_Open = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem1_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miMenuItem1_Close = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem2_Project = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem2_Options = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem2_CleanUp = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem2_HTMLReport = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem3_Help = new System.Windows.Forms.ToolStripMenuItem();
			this.miMenuItem3_HelpEntry = new System.Windows.Forms.ToolStripMenuItem();
			this.tssHelp = new System.Windows.Forms.ToolStripSeparator();
			this.miMenuItem3_Info = new System.Windows.Forms.ToolStripMenuItem();
			this.tsIconMainMenu = new System.Windows.Forms.ToolStrip();
			this.tsNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsOpen = new System.Windows.Forms.ToolStripButton();
			this.tsSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsTreeExpandChecked = new System.Windows.Forms.ToolStripButton();
			this.tsTreeExpand = new System.Windows.Forms.ToolStripButton();
			this.tsTreeCollapse = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.tsTreeVarAutoGen = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsServerBrowse = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.tsServerUpdate = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tsCobxServerStandard = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.tsInfo = new System.Windows.Forms.ToolStripButton();
			this.tcTabControl = new System.Windows.Forms.TabControl();
			this.tpServer = new System.Windows.Forms.TabPage();
			this.uiServer = new _61850ConfiguratorV3.GUI.uiServer();
			this.tpClient = new System.Windows.Forms.TabPage();
			this.uiClient = new _61850ConfiguratorV3.GUI.uiClient();
			this.tpSubscriber = new System.Windows.Forms.TabPage();
			this.uiSubscriber = new _61850ConfiguratorV3.GUI.uiSubscriber();
			this.plBottom = new System.Windows.Forms.Panel();
			this.uiStatusBoxMain = new _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox();
			this.plOKCancel = new System.Windows.Forms.Panel();
			this.btnMain_Cancel = new System.Windows.Forms.Button();
			this.btnMain_Ok = new System.Windows.Forms.Button();
			this.splitterBottom = new System.Windows.Forms.Splitter();
			this.msMainMenu.SuspendLayout();
			this.tsIconMainMenu.SuspendLayout();
			this.tcTabControl.SuspendLayout();
			this.tpServer.SuspendLayout();
			this.tpClient.SuspendLayout();
			this.tpSubscriber.SuspendLayout();
			this.plBottom.SuspendLayout();
			this.plOKCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilTreeNode
			// 
			this.ilTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeNode.ImageStream")));
			this.ilTreeNode.TransparentColor = System.Drawing.Color.Transparent;
			this.ilTreeNode.Images.SetKeyName(0, "Section_Server.bmp");
			this.ilTreeNode.Images.SetKeyName(1, "Section_LD.gif");
			this.ilTreeNode.Images.SetKeyName(2, "Section_LN.gif");
			this.ilTreeNode.Images.SetKeyName(3, "Section_DO.gif");
			this.ilTreeNode.Images.SetKeyName(4, "Section_DA.gif");
			this.ilTreeNode.Images.SetKeyName(5, "Section_DADO.gif");
			this.ilTreeNode.Images.SetKeyName(6, "Section_FC.gif");
			this.ilTreeNode.Images.SetKeyName(7, "Section_DS.gif");
			this.ilTreeNode.Images.SetKeyName(8, "Section_GCB.gif");
			this.ilTreeNode.Images.SetKeyName(9, "Section_RCB.gif");
			this.ilTreeNode.Images.SetKeyName(10, "Icon_Folder.gif");
			this.ilTreeNode.Images.SetKeyName(11, "Section_ClientLN.gif");
			this.ilTreeNode.Images.SetKeyName(12, "Section_IEDName.png");
			this.ilTreeNode.Images.SetKeyName(13, "Section_DynDS.gif");
			this.ilTreeNode.Images.SetKeyName(14, "Section_ExtRef.gif");
			// 
			// msMainMenu
			// 
			this.msMainMenu.GripMargin = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.msMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miMenuItem1_File,
			this.miMenuItem2_Project,
			this.miMenuItem3_Help});
			this.msMainMenu.Location = new System.Drawing.Point(0, 0);
			this.msMainMenu.Name = "msMainMenu";
			this.msMainMenu.Size = new System.Drawing.Size(1008, 24);
			this.msMainMenu.TabIndex = 2;
			this.msMainMenu.Text = "menuStrip1";
			// 
			// miMenuItem1_File
			// 
			this.miMenuItem1_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miMenuItem1_New,
			this.toolStripSeparator3,
			this.miMenuItem1_Open,
			this.miMenuItem1_SaveAs,
			this.toolStripSeparator2,
			this.miMenuItem1_Close});
			this.miMenuItem1_File.Name = "miMenuItem1_File";
			this.miMenuItem1_File.Size = new System.Drawing.Size(53, 20);
			this.miMenuItem1_File.Text = "#Datei";
			// 
			// miMenuItem1_New
			// 
			this.miMenuItem1_New.Name = "miMenuItem1_New";
			this.miMenuItem1_New.Size = new System.Drawing.Size(142, 22);
			this.miMenuItem1_New.Text = "#Neu";
			this.miMenuItem1_New.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(139, 6);
			// 
			// miMenuItem1_Open
			// 
			this.miMenuItem1_Open.Name = "miMenuItem1_Open";
			this.miMenuItem1_Open.Size = new System.Drawing.Size(142, 22);
			this.miMenuItem1_Open.Text = "#Öffnen...";
			this.miMenuItem1_Open.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// miMenuItem1_SaveAs
			// 
			this.miMenuItem1_SaveAs.Name = "miMenuItem1_SaveAs";
			this.miMenuItem1_SaveAs.Size = new System.Drawing.Size(142, 22);
			this.miMenuItem1_SaveAs.Text = "#Speichern...";
			this.miMenuItem1_SaveAs.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(139, 6);
			// 
			// miMenuItem1_Close
			// 
			this.miMenuItem1_Close.Name = "miMenuItem1_Close";
			this.miMenuItem1_Close.Size = new System.Drawing.Size(142, 22);
			this.miMenuItem1_Close.Text = "#Beenden";
			this.miMenuItem1_Close.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// miMenuItem2_Project
			// 
			this.miMenuItem2_Project.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miMenuItem2_Options,
			this.miMenuItem2_CleanUp,
			this.miMenuItem2_HTMLReport});
			this.miMenuItem2_Project.Name = "miMenuItem2_Project";
			this.miMenuItem2_Project.Size = new System.Drawing.Size(63, 20);
			this.miMenuItem2_Project.Text = "#Projekt";
			// 
			// miMenuItem2_Options
			// 
			this.miMenuItem2_Options.Name = "miMenuItem2_Options";
			this.miMenuItem2_Options.Size = new System.Drawing.Size(203, 22);
			this.miMenuItem2_Options.Text = "#Optionen";
			this.miMenuItem2_Options.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// miMenuItem2_CleanUp
			// 
			this.miMenuItem2_CleanUp.Name = "miMenuItem2_CleanUp";
			this.miMenuItem2_CleanUp.Size = new System.Drawing.Size(203, 22);
			this.miMenuItem2_CleanUp.Text = "#Aufräumen";
			this.miMenuItem2_CleanUp.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// miMenuItem2_HTMLReport
			// 
			this.miMenuItem2_HTMLReport.Name = "miMenuItem2_HTMLReport";
			this.miMenuItem2_HTMLReport.Size = new System.Drawing.Size(203, 22);
			this.miMenuItem2_HTMLReport.Text = "#HTML Report erzeugen";
			this.miMenuItem2_HTMLReport.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// miMenuItem3_Help
			// 
			this.miMenuItem3_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miMenuItem3_HelpEntry,
			this.tssHelp,
			this.miMenuItem3_Info});
			this.miMenuItem3_Help.Name = "miMenuItem3_Help";
			this.miMenuItem3_Help.Size = new System.Drawing.Size(51, 20);
			this.miMenuItem3_Help.Text = "#Hilfe";
			// 
			// miMenuItem3_HelpEntry
			// 
			this.miMenuItem3_HelpEntry.Name = "miMenuItem3_HelpEntry";
			this.miMenuItem3_HelpEntry.Size = new System.Drawing.Size(106, 22);
			this.miMenuItem3_HelpEntry.Text = "#Hilfe";
			this.miMenuItem3_HelpEntry.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tssHelp
			// 
			this.tssHelp.Name = "tssHelp";
			this.tssHelp.Size = new System.Drawing.Size(103, 6);
			// 
			// miMenuItem3_Info
			// 
			this.miMenuItem3_Info.Name = "miMenuItem3_Info";
			this.miMenuItem3_Info.Size = new System.Drawing.Size(106, 22);
			this.miMenuItem3_Info.Text = "#Info";
			this.miMenuItem3_Info.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tsIconMainMenu
			// 
			this.tsIconMainMenu.AutoSize = false;
			this.tsIconMainMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsIconMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsNew,
			this.toolStripSeparator4,
			this.tsOpen,
			this.tsSave,
			this.toolStripSeparator5,
			this.tsTreeExpandChecked,
			this.tsTreeExpand,
			this.tsTreeCollapse,
			this.toolStripSeparator9,
			this.tsTreeVarAutoGen,
			this.toolStripSeparator1,
			this.tsServerBrowse,
			this.toolStripSeparator7,
			this.tsServerUpdate,
			this.toolStripSeparator6,
			this.tsCobxServerStandard,
			this.toolStripSeparator8,
			this.tsInfo});
			this.tsIconMainMenu.Location = new System.Drawing.Point(0, 24);
			this.tsIconMainMenu.Name = "tsIconMainMenu";
			this.tsIconMainMenu.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
			this.tsIconMainMenu.Size = new System.Drawing.Size(1008, 26);
			this.tsIconMainMenu.TabIndex = 3;
			// 
			// tsNew
			// 
			this.tsNew.AutoSize = false;
			this.tsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsNew.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_New;
			this.tsNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsNew.Name = "tsNew";
			this.tsNew.Size = new System.Drawing.Size(23, 23);
			this.tsNew.Text = "toolStripButton1";
			this.tsNew.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 26);
			// 
			// tsOpen
			// 
			this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsOpen.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_Open;
			this.tsOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsOpen.Name = "tsOpen";
			this.tsOpen.Size = new System.Drawing.Size(23, 23);
			this.tsOpen.Text = "toolStripButton1";
			this.tsOpen.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tsSave
			// 
			this.tsSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsSave.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_Save;
			this.tsSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsSave.Name = "tsSave";
			this.tsSave.Size = new System.Drawing.Size(23, 23);
			this.tsSave.Text = "toolStripButton1";
			this.tsSave.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 26);
			// 
			// tsTreeExpandChecked
			// 
			this.tsTreeExpandChecked.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsTreeExpandChecked.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_TreeExpandChecked;
			this.tsTreeExpandChecked.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsTreeExpandChecked.Name = "tsTreeExpandChecked";
			this.tsTreeExpandChecked.Size = new System.Drawing.Size(23, 23);
			this.tsTreeExpandChecked.Text = "toolStripButton1";
			this.tsTreeExpandChecked.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tsTreeExpand
			// 
			this.tsTreeExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsTreeExpand.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_TreeExpand;
			this.tsTreeExpand.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsTreeExpand.Name = "tsTreeExpand";
			this.tsTreeExpand.Size = new System.Drawing.Size(23, 23);
			this.tsTreeExpand.Text = "toolStripButton1";
			this.tsTreeExpand.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tsTreeCollapse
			// 
			this.tsTreeCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsTreeCollapse.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_TreeCollapse;
			this.tsTreeCollapse.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsTreeCollapse.Name = "tsTreeCollapse";
			this.tsTreeCollapse.Size = new System.Drawing.Size(23, 23);
			this.tsTreeCollapse.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(6, 26);
			// 
			// tsTreeVarAutoGen
			// 
			this.tsTreeVarAutoGen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsTreeVarAutoGen.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_TreeVarGen;
			this.tsTreeVarAutoGen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsTreeVarAutoGen.Name = "tsTreeVarAutoGen";
			this.tsTreeVarAutoGen.Size = new System.Drawing.Size(23, 23);
			this.tsTreeVarAutoGen.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
			// 
			// tsServerBrowse
			// 
			this.tsServerBrowse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsServerBrowse.Image = global::_61850ConfiguratorV3.Properties.Resources.Icon_Find;
			this.tsServerBrowse.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsServerBrowse.Name = "tsServerBrowse";
			this.tsServerBrowse.Size = new System.Drawing.Size(23, 23);
			this.tsServerBrowse.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 26);
			// 
			// tsServerUpdate
			// 
			this.tsServerUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsServerUpdate.Image = global::_61850ConfiguratorV3.Properties.Resources.Icon_Update;
			this.tsServerUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsServerUpdate.Name = "tsServerUpdate";
			this.tsServerUpdate.Size = new System.Drawing.Size(23, 23);
			this.tsServerUpdate.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 26);
			// 
			// tsCobxServerStandard
			// 
			this.tsCobxServerStandard.AutoCompleteCustomSource.AddRange(new string[] {
			"IEC61850-7-4 E1",
			"IEC61850-7-4 E2"});
			this.tsCobxServerStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tsCobxServerStandard.Items.AddRange(new object[] {
			"IEC61850-7-4 E1",
			"IEC61850-7-4 E2"});
			this.tsCobxServerStandard.Name = "tsCobxServerStandard";
			this.tsCobxServerStandard.Size = new System.Drawing.Size(121, 26);
			this.tsCobxServerStandard.SelectedIndexChanged += new System.EventHandler(this.MenuItem_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 26);
			// 
			// tsInfo
			// 
			this.tsInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsInfo.Image = global::_61850ConfiguratorV3.Properties.Resources.Toolbar_Info;
			this.tsInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsInfo.Name = "tsInfo";
			this.tsInfo.Size = new System.Drawing.Size(23, 23);
			this.tsInfo.Text = "toolStripButton3";
			this.tsInfo.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// tcTabControl
			// 
			this.tcTabControl.Controls.Add(this.tpServer);
			this.tcTabControl.Controls.Add(this.tpClient);
			this.tcTabControl.Controls.Add(this.tpSubscriber);
			this.tcTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcTabControl.Location = new System.Drawing.Point(0, 50);
			this.tcTabControl.Name = "tcTabControl";
			this.tcTabControl.SelectedIndex = 0;
			this.tcTabControl.Size = new System.Drawing.Size(1008, 619);
			this.tcTabControl.TabIndex = 5;
			this.tcTabControl.SelectedIndexChanged += new System.EventHandler(this.tcTabControl_SelectedIndexChanged);
			// 
			// tpServer
			// 
			this.tpServer.BackColor = System.Drawing.SystemColors.Control;
			this.tpServer.Controls.Add(this.uiServer);
			this.tpServer.Location = new System.Drawing.Point(4, 22);
			this.tpServer.Name = "tpServer";
			this.tpServer.Padding = new System.Windows.Forms.Padding(3);
			this.tpServer.Size = new System.Drawing.Size(1000, 593);
			this.tpServer.TabIndex = 0;
			this.tpServer.Text = "#Server          ";
			// 
			// uiServer
			// 
			this.uiServer.AutoScroll = true;
			this.uiServer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiServer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.uiServer.Location = new System.Drawing.Point(3, 3);
			this.uiServer.Name = "uiServer";
			this.uiServer.Size = new System.Drawing.Size(994, 587);
			this.uiServer.TabIndex = 0;
			// 
			// tpClient
			// 
			this.tpClient.BackColor = System.Drawing.SystemColors.Control;
			this.tpClient.Controls.Add(this.uiClient);
			this.tpClient.Location = new System.Drawing.Point(4, 22);
			this.tpClient.Name = "tpClient";
			this.tpClient.Padding = new System.Windows.Forms.Padding(3);
			this.tpClient.Size = new System.Drawing.Size(1000, 593);
			this.tpClient.TabIndex = 1;
			this.tpClient.Text = "#Client         ";
			// 
			// uiClient
			// 
			this.uiClient.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiClient.Location = new System.Drawing.Point(3, 3);
			this.uiClient.Name = "uiClient";
			this.uiClient.Size = new System.Drawing.Size(994, 587);
			this.uiClient.TabIndex = 0;
			// 
			// tpSubscriber
			// 
			this.tpSubscriber.BackColor = System.Drawing.SystemColors.Control;
			this.tpSubscriber.Controls.Add(this.uiSubscriber);
			this.tpSubscriber.Location = new System.Drawing.Point(4, 22);
			this.tpSubscriber.Name = "tpSubscriber";
			this.tpSubscriber.Padding = new System.Windows.Forms.Padding(3);
			this.tpSubscriber.Size = new System.Drawing.Size(1000, 593);
			this.tpSubscriber.TabIndex = 2;
			this.tpSubscriber.Text = "#Subscriber  ";
			// 
			// uiSubscriber
			// 
			this.uiSubscriber.AutoScroll = true;
			this.uiSubscriber.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiSubscriber.Location = new System.Drawing.Point(3, 3);
			this.uiSubscriber.Name = "uiSubscriber";
			this.uiSubscriber.Size = new System.Drawing.Size(994, 587);
			this.uiSubscriber.TabIndex = 0;
			// 
			// plBottom
			// 
			this.plBottom.Controls.Add(this.uiStatusBoxMain);
			this.plBottom.Controls.Add(this.plOKCancel);
			this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plBottom.Location = new System.Drawing.Point(0, 679);
			this.plBottom.Name = "plBottom";
			this.plBottom.Size = new System.Drawing.Size(1008, 94);
			this.plBottom.TabIndex = 6;
			// 
			// uiStatusBoxMain
			// 
			this.uiStatusBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiStatusBoxMain.Location = new System.Drawing.Point(0, 0);
			this.uiStatusBoxMain.Name = "uiStatusBoxMain";
			this.uiStatusBoxMain.Size = new System.Drawing.Size(903, 94);
			this.uiStatusBoxMain.TabIndex = 4;
			// 
			// plOKCancel
			// 
			this.plOKCancel.Controls.Add(this.btnMain_Cancel);
			this.plOKCancel.Controls.Add(this.btnMain_Ok);
			this.plOKCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.plOKCancel.Location = new System.Drawing.Point(903, 0);
			this.plOKCancel.Name = "plOKCancel";
			this.plOKCancel.Size = new System.Drawing.Size(105, 94);
			this.plOKCancel.TabIndex = 5;
			// 
			// btnMain_Cancel
			// 
			this.btnMain_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnMain_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.btnMain_Cancel.Location = new System.Drawing.Point(6, 60);
			this.btnMain_Cancel.Name = "btnMain_Cancel";
			this.btnMain_Cancel.Size = new System.Drawing.Size(95, 28);
			this.btnMain_Cancel.TabIndex = 5;
			this.btnMain_Cancel.Text = "#Abbrechen";
			this.btnMain_Cancel.UseVisualStyleBackColor = true;
			this.btnMain_Cancel.Click += new System.EventHandler(this.Button_Click);
			// 
			// btnMain_Ok
			// 
			this.btnMain_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnMain_Ok.Enabled = false;
			this.btnMain_Ok.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.btnMain_Ok.Location = new System.Drawing.Point(5, 26);
			this.btnMain_Ok.Name = "btnMain_Ok";
			this.btnMain_Ok.Size = new System.Drawing.Size(95, 28);
			this.btnMain_Ok.TabIndex = 4;
			this.btnMain_Ok.Text = "#Ok";
			this.btnMain_Ok.UseVisualStyleBackColor = true;
			this.btnMain_Ok.Click += new System.EventHandler(this.Button_Click);
			// 
			// splitterBottom
			// 
			this.splitterBottom.BackColor = System.Drawing.Color.Silver;
			this.splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterBottom.Location = new System.Drawing.Point(0, 669);
			this.splitterBottom.MinExtra = 300;
			this.splitterBottom.MinSize = 100;
			this.splitterBottom.Name = "splitterBottom";
			this.splitterBottom.Size = new System.Drawing.Size(1008, 10);
			this.splitterBottom.TabIndex = 7;
			this.splitterBottom.TabStop = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 773);
			this.Controls.Add(this.tcTabControl);
			this.Controls.Add(this.tsIconMainMenu);
			this.Controls.Add(this.msMainMenu);
			this.Controls.Add(this.splitterBottom);
			this.Controls.Add(this.plBottom);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.msMainMenu;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "#IEC 61850 Client Konfigurator";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.msMainMenu.ResumeLayout(false);
			this.msMainMenu.PerformLayout();
			this.tsIconMainMenu.ResumeLayout(false);
			this.tsIconMainMenu.PerformLayout();
			this.tcTabControl.ResumeLayout(false);
			this.tpServer.ResumeLayout(false);
			this.tpClient.ResumeLayout(false);
			this.tpSubscriber.ResumeLayout(false);
			this.plBottom.ResumeLayout(false);
			this.plOKCancel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.ImageList ilTreeNode;
		private System.Windows.Forms.MenuStrip msMainMenu;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem1_File;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem1_New;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Open;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem1_SaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Close;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem3_Help;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem3_Info;
		private System.Windows.Forms.ToolStrip tsIconMainMenu;
		private System.Windows.Forms.ToolStripButton tsNew;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton tsOpen;
		private System.Windows.Forms.ToolStripButton tsSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton tsInfo;
		private System.Windows.Forms.ToolStripButton tsTreeExpand;
		private System.Windows.Forms.ToolStripButton tsTreeCollapse;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripButton tsTreeExpandChecked;
		private _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBoxMain;
		private System.Windows.Forms.TabControl tcTabControl;
		private System.Windows.Forms.TabPage tpServer;
		private System.Windows.Forms.TabPage tpClient;
		private System.Windows.Forms.TabPage tpSubscriber;
		private _61850ConfiguratorV3.GUI.uiClient uiClient;
		private _61850ConfiguratorV3.GUI.uiSubscriber uiSubscriber;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem2_Project;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem2_Options;
		private _61850ConfiguratorV3.GUI.uiServer uiServer;
		private System.Windows.Forms.ToolStripComboBox tsCobxServerStandard;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsServerBrowse;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.Panel plBottom;
		private System.Windows.Forms.Panel plOKCancel;
		private System.Windows.Forms.Button btnMain_Cancel;
		private System.Windows.Forms.Button btnMain_Ok;
		private System.Windows.Forms.Splitter splitterBottom;
		private System.Windows.Forms.ToolStripButton tsServerUpdate;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem2_CleanUp;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem3_HelpEntry;
		private System.Windows.Forms.ToolStripSeparator tssHelp;
		private System.Windows.Forms.ToolStripButton tsTreeVarAutoGen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem miMenuItem2_HTMLReport;
	}
}
