namespace IEC61850Konfigurator
{
   partial class frmMain
   {
      /// <summary>
      /// Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
         this.tcTabControl = new System.Windows.Forms.TabControl();
         this.tpPageKonfigTree = new System.Windows.Forms.TabPage();
         this.tpDataSet = new System.Windows.Forms.TabPage();
         this.tpReporting = new System.Windows.Forms.TabPage();
         this.tpGoose = new System.Windows.Forms.TabPage();
         this.btnKonfigurationCancel = new System.Windows.Forms.Button();
         this.panelBottom = new System.Windows.Forms.Panel();
         this.btnKonfigurationOk = new System.Windows.Forms.Button();
         this.MainMenu = new System.Windows.Forms.MenuStrip();
         this.MenuItem1_Datei = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem1_Neu = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem1_Oeffnen = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem1_SpeichernUnter = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.MenuItem1_Beenden = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem2_Extras = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem2_Optionen = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem3_Hilfe = new System.Windows.Forms.ToolStripMenuItem();
         this.MenuItem3_Info = new System.Windows.Forms.ToolStripMenuItem();
         this.SaveProjectDialog = new System.Windows.Forms.SaveFileDialog();
         this.OpenProjectDialog = new System.Windows.Forms.OpenFileDialog();
         this.tsMain = new System.Windows.Forms.ToolStrip();
         this.tsbProject_New = new System.Windows.Forms.ToolStripButton();
         this.tsbProject_Open = new System.Windows.Forms.ToolStripButton();
         this.tsbProject_Save = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.tsbProject_Norm = new System.Windows.Forms.ToolStripComboBox();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.tsbProject_Sort = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
         this.tsbProject_Options = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.tsbProject_Info = new System.Windows.Forms.ToolStripButton();
         this.plBottomStatusPanel = new System.Windows.Forms.Panel();
         this.plOKCancel = new System.Windows.Forms.Panel();
         this.spSplitterBottom = new System.Windows.Forms.Splitter();
         this.uiMainKonfiguration = new IEC61850Konfigurator.Forms.uiTabMain();
         this.uiDataSet = new IEC61850Konfigurator.Forms.uiTabDataSet();
         this.uiReport = new IEC61850Konfigurator.Forms.uiTabReport();
         this.uiGoose = new IEC61850Konfigurator.Forms.uiTabGoose();
         this.uiStatus = new IEC61850Konfigurator.Forms.uiStatusLine();
         this.uiStatusPanel1 = new uiStatusPanel();
         this.tcTabControl.SuspendLayout();
         this.tpPageKonfigTree.SuspendLayout();
         this.tpDataSet.SuspendLayout();
         this.tpReporting.SuspendLayout();
         this.tpGoose.SuspendLayout();
         this.panelBottom.SuspendLayout();
         this.MainMenu.SuspendLayout();
         this.tsMain.SuspendLayout();
         this.plBottomStatusPanel.SuspendLayout();
         this.plOKCancel.SuspendLayout();
         this.SuspendLayout();
         // 
         // tcTabControl
         // 
         this.tcTabControl.Controls.Add(this.tpPageKonfigTree);
         this.tcTabControl.Controls.Add(this.tpDataSet);
         this.tcTabControl.Controls.Add(this.tpReporting);
         this.tcTabControl.Controls.Add(this.tpGoose);
         this.tcTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tcTabControl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.tcTabControl.HotTrack = true;
         this.tcTabControl.Location = new System.Drawing.Point(0, 49);
         this.tcTabControl.Name = "tcTabControl";
         this.tcTabControl.SelectedIndex = 0;
         this.tcTabControl.ShowToolTips = true;
         this.tcTabControl.Size = new System.Drawing.Size(1018, 625);
         this.tcTabControl.TabIndex = 15;
         this.tcTabControl.SelectedIndexChanged += new System.EventHandler(this.tcTabControl_SelectedIndexChanged);
         // 
         // tpPageKonfigTree
         // 
         this.tpPageKonfigTree.BackColor = System.Drawing.Color.Transparent;
         this.tpPageKonfigTree.Controls.Add(this.uiMainKonfiguration);
         this.tpPageKonfigTree.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.tpPageKonfigTree.Location = new System.Drawing.Point(4, 24);
         this.tpPageKonfigTree.Name = "tpPageKonfigTree";
         this.tpPageKonfigTree.Padding = new System.Windows.Forms.Padding(3);
         this.tpPageKonfigTree.Size = new System.Drawing.Size(1010, 597);
         this.tpPageKonfigTree.TabIndex = 0;
         this.tpPageKonfigTree.Text = "Konfiguration";
         this.tpPageKonfigTree.UseVisualStyleBackColor = true;
         // 
         // tpDataSet
         // 
         this.tpDataSet.BackColor = System.Drawing.Color.Transparent;
         this.tpDataSet.Controls.Add(this.uiDataSet);
         this.tpDataSet.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.tpDataSet.Location = new System.Drawing.Point(4, 24);
         this.tpDataSet.Name = "tpDataSet";
         this.tpDataSet.Padding = new System.Windows.Forms.Padding(3);
         this.tpDataSet.Size = new System.Drawing.Size(1010, 597);
         this.tpDataSet.TabIndex = 1;
         this.tpDataSet.Text = "DataSet         ";
         this.tpDataSet.UseVisualStyleBackColor = true;
         // 
         // tpReporting
         // 
         this.tpReporting.BackColor = System.Drawing.Color.Transparent;
         this.tpReporting.Controls.Add(this.uiReport);
         this.tpReporting.Location = new System.Drawing.Point(4, 24);
         this.tpReporting.Name = "tpReporting";
         this.tpReporting.Size = new System.Drawing.Size(1010, 597);
         this.tpReporting.TabIndex = 2;
         this.tpReporting.Text = "Reporting   ";
         this.tpReporting.UseVisualStyleBackColor = true;
         // 
         // tpGoose
         // 
         this.tpGoose.BackColor = System.Drawing.Color.Transparent;
         this.tpGoose.Controls.Add(this.uiGoose);
         this.tpGoose.Location = new System.Drawing.Point(4, 24);
         this.tpGoose.Name = "tpGoose";
         this.tpGoose.Size = new System.Drawing.Size(1010, 597);
         this.tpGoose.TabIndex = 3;
         this.tpGoose.Text = "GOOSE  ";
         this.tpGoose.UseVisualStyleBackColor = true;
         // 
         // btnKonfigurationCancel
         // 
         this.btnKonfigurationCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnKonfigurationCancel.Location = new System.Drawing.Point(6, 75);
         this.btnKonfigurationCancel.Name = "btnKonfigurationCancel";
         this.btnKonfigurationCancel.Size = new System.Drawing.Size(100, 23);
         this.btnKonfigurationCancel.TabIndex = 34;
         this.btnKonfigurationCancel.Text = "Cancel";
         this.btnKonfigurationCancel.UseVisualStyleBackColor = true;
         this.btnKonfigurationCancel.Click += new System.EventHandler(this.btnKonfigurationCancel_Click);
         // 
         // panelBottom
         // 
         this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
         this.panelBottom.Controls.Add(this.uiStatus);
         this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelBottom.Location = new System.Drawing.Point(0, 674);
         this.panelBottom.Name = "panelBottom";
         this.panelBottom.Size = new System.Drawing.Size(1018, 48);
         this.panelBottom.TabIndex = 16;
         // 
         // btnKonfigurationOk
         // 
         this.btnKonfigurationOk.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnKonfigurationOk.Location = new System.Drawing.Point(6, 50);
         this.btnKonfigurationOk.Name = "btnKonfigurationOk";
         this.btnKonfigurationOk.Size = new System.Drawing.Size(100, 23);
         this.btnKonfigurationOk.TabIndex = 33;
         this.btnKonfigurationOk.Text = "Ok";
         this.btnKonfigurationOk.UseVisualStyleBackColor = true;
         this.btnKonfigurationOk.Click += new System.EventHandler(this.btnKonfigurationOk_Click);
         // 
         // MainMenu
         // 
         this.MainMenu.BackColor = System.Drawing.Color.AliceBlue;
         this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem1_Datei,
            this.MenuItem2_Extras,
            this.MenuItem3_Hilfe});
         this.MainMenu.Location = new System.Drawing.Point(0, 0);
         this.MainMenu.Name = "MainMenu";
         this.MainMenu.Size = new System.Drawing.Size(1018, 24);
         this.MainMenu.TabIndex = 17;
         this.MainMenu.Text = "Menü";
         // 
         // MenuItem1_Datei
         // 
         this.MenuItem1_Datei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem1_Neu,
            this.MenuItem1_Oeffnen,
            this.MenuItem1_SpeichernUnter,
            this.toolStripSeparator1,
            this.MenuItem1_Beenden});
         this.MenuItem1_Datei.Name = "MenuItem1_Datei";
         this.MenuItem1_Datei.Size = new System.Drawing.Size(46, 20);
         this.MenuItem1_Datei.Text = "Datei";
         // 
         // MenuItem1_Neu
         // 
         this.MenuItem1_Neu.Name = "MenuItem1_Neu";
         this.MenuItem1_Neu.Size = new System.Drawing.Size(152, 22);
         this.MenuItem1_Neu.Text = "Neu";
         this.MenuItem1_Neu.Click += new System.EventHandler(this.MenuItem1_Neu_Click);
         // 
         // MenuItem1_Oeffnen
         // 
         this.MenuItem1_Oeffnen.Name = "MenuItem1_Oeffnen";
         this.MenuItem1_Oeffnen.Size = new System.Drawing.Size(152, 22);
         this.MenuItem1_Oeffnen.Text = "Öffnen";
         this.MenuItem1_Oeffnen.Click += new System.EventHandler(this.MenuItem1_Öffnen_Click);
         // 
         // MenuItem1_SpeichernUnter
         // 
         this.MenuItem1_SpeichernUnter.Name = "MenuItem1_SpeichernUnter";
         this.MenuItem1_SpeichernUnter.Size = new System.Drawing.Size(152, 22);
         this.MenuItem1_SpeichernUnter.Text = "Speichern als";
         this.MenuItem1_SpeichernUnter.Click += new System.EventHandler(this.MenuItem1_SpeichernUnter_Click);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
         // 
         // MenuItem1_Beenden
         // 
         this.MenuItem1_Beenden.Name = "MenuItem1_Beenden";
         this.MenuItem1_Beenden.Size = new System.Drawing.Size(152, 22);
         this.MenuItem1_Beenden.Text = "Beenden";
         this.MenuItem1_Beenden.Click += new System.EventHandler(this.MenuItem1_Beenden_Click);
         // 
         // MenuItem2_Extras
         // 
         this.MenuItem2_Extras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem2_Optionen});
         this.MenuItem2_Extras.Name = "MenuItem2_Extras";
         this.MenuItem2_Extras.Size = new System.Drawing.Size(49, 20);
         this.MenuItem2_Extras.Text = "Extras";
         // 
         // MenuItem2_Optionen
         // 
         this.MenuItem2_Optionen.Name = "MenuItem2_Optionen";
         this.MenuItem2_Optionen.Size = new System.Drawing.Size(124, 22);
         this.MenuItem2_Optionen.Text = "Optionen";
         this.MenuItem2_Optionen.Click += new System.EventHandler(this.MenuItem2_Optionen_Click);
         // 
         // MenuItem3_Hilfe
         // 
         this.MenuItem3_Hilfe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem3_Info});
         this.MenuItem3_Hilfe.Name = "MenuItem3_Hilfe";
         this.MenuItem3_Hilfe.Size = new System.Drawing.Size(44, 20);
         this.MenuItem3_Hilfe.Text = "Hilfe";
         // 
         // MenuItem3_Info
         // 
         this.MenuItem3_Info.Name = "MenuItem3_Info";
         this.MenuItem3_Info.Size = new System.Drawing.Size(95, 22);
         this.MenuItem3_Info.Text = "Info";
         this.MenuItem3_Info.Click += new System.EventHandler(this.MenuItem3_Info_Click);
         // 
         // SaveProjectDialog
         // 
         this.SaveProjectDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveProjectDialog_FileOk);
         // 
         // OpenProjectDialog
         // 
         this.OpenProjectDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenProjectDialog_FileOk);
         // 
         // tsMain
         // 
         this.tsMain.BackColor = System.Drawing.Color.AliceBlue;
         this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbProject_New,
            this.tsbProject_Open,
            this.tsbProject_Save,
            this.toolStripSeparator2,
            this.tsbProject_Norm,
            this.toolStripSeparator4,
            this.tsbProject_Sort,
            this.toolStripSeparator5,
            this.tsbProject_Options,
            this.toolStripSeparator3,
            this.tsbProject_Info});
         this.tsMain.Location = new System.Drawing.Point(0, 24);
         this.tsMain.Name = "tsMain";
         this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
         this.tsMain.Size = new System.Drawing.Size(1018, 25);
         this.tsMain.TabIndex = 19;
         this.tsMain.Text = "tsToolStrip";
         // 
         // tsbProject_New
         // 
         this.tsbProject_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_New.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_New;
         this.tsbProject_New.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_New.Name = "tsbProject_New";
         this.tsbProject_New.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_New.Text = "toolStripButton1";
         this.tsbProject_New.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // tsbProject_Open
         // 
         this.tsbProject_Open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_Open.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_Open;
         this.tsbProject_Open.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_Open.Name = "tsbProject_Open";
         this.tsbProject_Open.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_Open.Text = "toolStripButton2";
         this.tsbProject_Open.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // tsbProject_Save
         // 
         this.tsbProject_Save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_Save.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_Save;
         this.tsbProject_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_Save.Name = "tsbProject_Save";
         this.tsbProject_Save.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_Save.Text = "toolStripButton3";
         this.tsbProject_Save.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
         // 
         // tsbProject_Norm
         // 
         this.tsbProject_Norm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.tsbProject_Norm.Name = "tsbProject_Norm";
         this.tsbProject_Norm.Size = new System.Drawing.Size(121, 25);
         this.tsbProject_Norm.SelectedIndexChanged += new System.EventHandler(this.tsbProject_Norm_SelectedIndexChanged);
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
         // 
         // tsbProject_Sort
         // 
         this.tsbProject_Sort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_Sort.Enabled = false;
         this.tsbProject_Sort.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_Sort;
         this.tsbProject_Sort.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_Sort.Name = "tsbProject_Sort";
         this.tsbProject_Sort.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_Sort.Text = "Sort";
         this.tsbProject_Sort.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // toolStripSeparator5
         // 
         this.toolStripSeparator5.Name = "toolStripSeparator5";
         this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
         // 
         // tsbProject_Options
         // 
         this.tsbProject_Options.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_Options.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_Properties;
         this.tsbProject_Options.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_Options.Name = "tsbProject_Options";
         this.tsbProject_Options.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_Options.Text = "toolStripButton1";
         this.tsbProject_Options.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
         // 
         // tsbProject_Info
         // 
         this.tsbProject_Info.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.tsbProject_Info.Image = global::IEC61850Konfigurator.Properties.Resources.Toolbar_Info;
         this.tsbProject_Info.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.tsbProject_Info.Name = "tsbProject_Info";
         this.tsbProject_Info.Size = new System.Drawing.Size(23, 22);
         this.tsbProject_Info.Text = "toolStripButton2";
         this.tsbProject_Info.Click += new System.EventHandler(this.ToolStripIcon_Click);
         // 
         // plBottomStatusPanel
         // 
         this.plBottomStatusPanel.BackColor = System.Drawing.SystemColors.Control;
         this.plBottomStatusPanel.Controls.Add(this.uiStatusPanel1);
         this.plBottomStatusPanel.Controls.Add(this.plOKCancel);
         this.plBottomStatusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.plBottomStatusPanel.Location = new System.Drawing.Point(0, 732);
         this.plBottomStatusPanel.Name = "plBottomStatusPanel";
         this.plBottomStatusPanel.Size = new System.Drawing.Size(1018, 105);
         this.plBottomStatusPanel.TabIndex = 21;
         // 
         // plOKCancel
         // 
         this.plOKCancel.Controls.Add(this.btnKonfigurationOk);
         this.plOKCancel.Controls.Add(this.btnKonfigurationCancel);
         this.plOKCancel.Dock = System.Windows.Forms.DockStyle.Right;
         this.plOKCancel.Location = new System.Drawing.Point(908, 0);
         this.plOKCancel.Name = "plOKCancel";
         this.plOKCancel.Size = new System.Drawing.Size(110, 105);
         this.plOKCancel.TabIndex = 21;
         // 
         // spSplitterBottom
         // 
         this.spSplitterBottom.BackColor = System.Drawing.Color.Silver;
         this.spSplitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.spSplitterBottom.Location = new System.Drawing.Point(0, 722);
         this.spSplitterBottom.MinExtra = 500;
         this.spSplitterBottom.MinSize = 100;
         this.spSplitterBottom.Name = "spSplitterBottom";
         this.spSplitterBottom.Size = new System.Drawing.Size(1018, 10);
         this.spSplitterBottom.TabIndex = 22;
         this.spSplitterBottom.TabStop = false;
         // 
         // uiMainKonfiguration
         // 
         this.uiMainKonfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiMainKonfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.uiMainKonfiguration.Location = new System.Drawing.Point(3, 3);
         this.uiMainKonfiguration.Name = "uiMainKonfiguration";
         this.uiMainKonfiguration.Size = new System.Drawing.Size(1004, 591);
         this.uiMainKonfiguration.TabIndex = 1;
         // 
         // uiDataSet
         // 
         this.uiDataSet.AutoScroll = true;
         this.uiDataSet.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiDataSet.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.uiDataSet.Location = new System.Drawing.Point(3, 3);
         this.uiDataSet.Name = "uiDataSet";
         this.uiDataSet.Size = new System.Drawing.Size(1004, 591);
         this.uiDataSet.TabIndex = 0;
         // 
         // uiReport
         // 
         this.uiReport.AutoScroll = true;
         this.uiReport.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiReport.Font = new System.Drawing.Font("Arial", 9F);
         this.uiReport.Location = new System.Drawing.Point(0, 0);
         this.uiReport.Name = "uiReport";
         this.uiReport.Size = new System.Drawing.Size(1010, 597);
         this.uiReport.TabIndex = 0;
         // 
         // uiGoose
         // 
         this.uiGoose.AutoScroll = true;
         this.uiGoose.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiGoose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.uiGoose.Location = new System.Drawing.Point(0, 0);
         this.uiGoose.Name = "uiGoose";
         this.uiGoose.Size = new System.Drawing.Size(1010, 597);
         this.uiGoose.TabIndex = 0;
         // 
         // uiStatus
         // 
         this.uiStatus.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.uiStatus.Location = new System.Drawing.Point(0, 0);
         this.uiStatus.Name = "uiStatus";
         this.uiStatus.Size = new System.Drawing.Size(1018, 48);
         this.uiStatus.TabIndex = 35;
         // 
         // uiStatusPanel1
         // 
         this.uiStatusPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiStatusPanel1.Location = new System.Drawing.Point(0, 0);
         this.uiStatusPanel1.Name = "uiStatusPanel1";
         this.uiStatusPanel1.Size = new System.Drawing.Size(908, 105);
         this.uiStatusPanel1.TabIndex = 20;
         // 
         // frmMain
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.White;
         this.ClientSize = new System.Drawing.Size(1018, 837);
         this.Controls.Add(this.tcTabControl);
         this.Controls.Add(this.panelBottom);
         this.Controls.Add(this.spSplitterBottom);
         this.Controls.Add(this.tsMain);
         this.Controls.Add(this.MainMenu);
         this.Controls.Add(this.plBottomStatusPanel);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MainMenuStrip = this.MainMenu;
         this.MinimumSize = new System.Drawing.Size(1022, 726);
         this.Name = "frmMain";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "OBLERIO IEC61850 Konfigurator";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
         this.tcTabControl.ResumeLayout(false);
         this.tpPageKonfigTree.ResumeLayout(false);
         this.tpDataSet.ResumeLayout(false);
         this.tpReporting.ResumeLayout(false);
         this.tpGoose.ResumeLayout(false);
         this.panelBottom.ResumeLayout(false);
         this.MainMenu.ResumeLayout(false);
         this.MainMenu.PerformLayout();
         this.tsMain.ResumeLayout(false);
         this.tsMain.PerformLayout();
         this.plBottomStatusPanel.ResumeLayout(false);
         this.plOKCancel.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.TabControl tcTabControl;
      private System.Windows.Forms.TabPage tpPageKonfigTree;
      private System.Windows.Forms.TabPage tpDataSet;
      private System.Windows.Forms.TabPage tpReporting;
      private System.Windows.Forms.TabPage tpGoose;
      private System.Windows.Forms.Button btnKonfigurationCancel;
      private System.Windows.Forms.Panel panelBottom;
      private System.Windows.Forms.Button btnKonfigurationOk;
      private System.Windows.Forms.MenuStrip MainMenu;
      private System.Windows.Forms.ToolStripMenuItem MenuItem1_Datei;
      private System.Windows.Forms.ToolStripMenuItem MenuItem1_Neu;
      private System.Windows.Forms.ToolStripMenuItem MenuItem1_Oeffnen;
      private System.Windows.Forms.ToolStripMenuItem MenuItem1_SpeichernUnter;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripMenuItem MenuItem1_Beenden;
      private System.Windows.Forms.ToolStripMenuItem MenuItem2_Extras;
      private System.Windows.Forms.ToolStripMenuItem MenuItem2_Optionen;
      private System.Windows.Forms.ToolStripMenuItem MenuItem3_Hilfe;
      private System.Windows.Forms.ToolStripMenuItem MenuItem3_Info;
      private System.Windows.Forms.SaveFileDialog SaveProjectDialog;
      private System.Windows.Forms.OpenFileDialog OpenProjectDialog;
      private Forms.uiTabMain uiMainKonfiguration;
      private Forms.uiTabGoose uiGoose;
      private Forms.uiTabReport uiReport;
      private Forms.uiTabDataSet uiDataSet;
      private Forms.uiStatusLine uiStatus;
      private System.Windows.Forms.ToolStrip tsMain;
      private System.Windows.Forms.ToolStripButton tsbProject_New;
      private System.Windows.Forms.ToolStripButton tsbProject_Open;
      private System.Windows.Forms.ToolStripButton tsbProject_Save;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.ToolStripButton tsbProject_Options;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
      private System.Windows.Forms.ToolStripButton tsbProject_Info;
      private System.Windows.Forms.ToolStripComboBox tsbProject_Norm;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
      private System.Windows.Forms.Panel plBottomStatusPanel;
      private System.Windows.Forms.Panel plOKCancel;
      private System.Windows.Forms.Splitter spSplitterBottom;
      private uiStatusPanel uiStatusPanel1;
      private System.Windows.Forms.ToolStripButton tsbProject_Sort;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;


   }
}
