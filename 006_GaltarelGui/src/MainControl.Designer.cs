namespace Galtarel.Gui
{
	partial class MainControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galtarel.Gui.MainControl));
		    this.deviceConfigurationLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.deviceTemplateLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.xifLocationButton = new System.Windows.Forms.Button();
		    this.xifLocationTextBox = new System.Windows.Forms.TextBox();
		    this.xifNameLabel = new System.Windows.Forms.Label();
		    this.xifLocationLabel = new System.Windows.Forms.Label();
		    this.sdStringCommentLabel = new System.Windows.Forms.Label();
		    this.xifNameTextBox = new System.Windows.Forms.TextBox();
		    this.sdStringCommentTextBox = new System.Windows.Forms.TextBox();
		    this.programIdLabel = new System.Windows.Forms.Label();
		    this.programIdTextBox = new System.Windows.Forms.TextBox();
		    this.programIdButton = new System.Windows.Forms.Button();
		    this.fwVersionCaptionLabel = new System.Windows.Forms.Label();
		    this.fwVersionLabel = new System.Windows.Forms.Label();
		    this.programIdLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		    this.firstRowLayoutPanel = new System.Windows.Forms.Panel();
		    this.neuronFirmwareLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.moduleNumberLabel = new System.Windows.Forms.Label();
		    this.moduleNumberTextBox = new System.Windows.Forms.TextBox();
		    this.configureInterfaceGroupBox = new System.Windows.Forms.GroupBox();
		    this.configureInterfaceLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.propertyPanel = new System.Windows.Forms.Panel();
		    this.cpPropertyPanel = new System.Windows.Forms.Panel();
		    this.cpDefaultValueGroupBox = new System.Windows.Forms.GroupBox();
		    this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		    this.cpSelectDefaultValueButton = new System.Windows.Forms.Button();
		    this.cpDefaultValueLabel = new System.Windows.Forms.Label();
		    this.cpPropertiesTopPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.cpFlagResetRequiredCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpFlagManufacturingOnlyCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpFlagFbDisabledCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpFlagDeviceSpecificCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpFlagDeviceOfflineCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpImplementAsNvCheckBox = new System.Windows.Forms.CheckBox();
		    this.cpFlagConstantCheckBox = new System.Windows.Forms.CheckBox();
		    this.nvPropertyPanel = new System.Windows.Forms.Panel();
		    this.nvPropertyBottomPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.nvServiceComboBox = new System.Windows.Forms.ComboBox();
		    this.nvModificatorComboBox = new System.Windows.Forms.ComboBox();
		    this.nvPriorityCheckBox = new System.Windows.Forms.CheckBox();
		    this.nvDirectionComboBox = new System.Windows.Forms.ComboBox();
		    this.nvModificatorCaptionLabel = new System.Windows.Forms.Label();
		    this.nvDirectionCaptionLabel = new System.Windows.Forms.Label();
		    this.nvServiceCaptionLabel = new System.Windows.Forms.Label();
		    this.commonPropertyPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.coNameTextBox = new System.Windows.Forms.TextBox();
		    this.coElementCountCheckBox = new System.Windows.Forms.CheckBox();
		    this.coElementCountUpDown = new System.Windows.Forms.NumericUpDown();
		    this.coTemplateNameLabel = new System.Windows.Forms.Label();
		    this.nvInheritsComboBox = new System.Windows.Forms.ComboBox();
		    this.resourceLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.filterTextBox = new System.Windows.Forms.TextBox();
		    this.clearFilterButton = new System.Windows.Forms.Button();
		    this.resourcePanel = new System.Windows.Forms.Panel();
		    this.filteredResourceTreeView = new System.Windows.Forms.TreeView();
		    this.resourceProgressBar = new System.Windows.Forms.ProgressBar();
		    this.resourceTreeView = new System.Windows.Forms.TreeView();
		    this.moveButtonsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.moveUpButton = new System.Windows.Forms.Button();
		    this.moveRightButton = new System.Windows.Forms.Button();
		    this.moveLeftButton = new System.Windows.Forms.Button();
		    this.moveDownButton = new System.Windows.Forms.Button();
		    this.interfaceTreeView = new System.Windows.Forms.TreeView();
		    this.bottomBarLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		    this.downloadViaLonButton = new System.Windows.Forms.Button();
		    this.generateCodeButton = new System.Windows.Forms.Button();
		    this.versionLabel = new System.Windows.Forms.Label();
		    this.warningLabel = new System.Windows.Forms.Label();
		    this.importInterfaceButton = new System.Windows.Forms.Button();
		    this.exportInterfaceButton = new System.Windows.Forms.Button();
		    this.interfaceContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.addOptionalNvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.addOptionalCpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.removeInterfaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		    this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.warningsList = new System.Windows.Forms.ListView();
		    this.warningDescriptionHeader = new System.Windows.Forms.ColumnHeader();
		    this.warningElementHeader = new System.Windows.Forms.ColumnHeader();
		    this.warningsTimer = new System.Windows.Forms.Timer(this.components);
		    this.toolTips = new System.Windows.Forms.ToolTip(this.components);
		    this.deviceConfigurationLayoutPanel.SuspendLayout();
		    this.deviceTemplateLayoutPanel.SuspendLayout();
		    this.programIdLayoutPanel.SuspendLayout();
		    this.firstRowLayoutPanel.SuspendLayout();
		    this.neuronFirmwareLayoutPanel.SuspendLayout();
		    this.configureInterfaceGroupBox.SuspendLayout();
		    this.configureInterfaceLayoutPanel.SuspendLayout();
		    this.propertyPanel.SuspendLayout();
		    this.cpPropertyPanel.SuspendLayout();
		    this.cpDefaultValueGroupBox.SuspendLayout();
		    this.tableLayoutPanel1.SuspendLayout();
		    this.cpPropertiesTopPanel.SuspendLayout();
		    this.nvPropertyPanel.SuspendLayout();
		    this.nvPropertyBottomPanel.SuspendLayout();
		    this.commonPropertyPanel.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.coElementCountUpDown)).BeginInit();
		    this.resourceLayoutPanel.SuspendLayout();
		    this.resourcePanel.SuspendLayout();
		    this.moveButtonsLayoutPanel.SuspendLayout();
		    this.bottomBarLayoutPanel.SuspendLayout();
		    this.interfaceContextMenu.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // deviceConfigurationLayoutPanel
		    // 
		    resources.ApplyResources(this.deviceConfigurationLayoutPanel, "deviceConfigurationLayoutPanel");
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.deviceTemplateLayoutPanel, 1, 1);
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.xifNameLabel, 0, 0);
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.xifLocationLabel, 0, 1);
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.sdStringCommentLabel, 0, 2);
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.xifNameTextBox, 1, 0);
		    this.deviceConfigurationLayoutPanel.Controls.Add(this.sdStringCommentTextBox, 1, 2);
		    this.deviceConfigurationLayoutPanel.Name = "deviceConfigurationLayoutPanel";
		    // 
		    // deviceTemplateLayoutPanel
		    // 
		    resources.ApplyResources(this.deviceTemplateLayoutPanel, "deviceTemplateLayoutPanel");
		    this.deviceTemplateLayoutPanel.Controls.Add(this.xifLocationButton, 1, 0);
		    this.deviceTemplateLayoutPanel.Controls.Add(this.xifLocationTextBox, 0, 0);
		    this.deviceTemplateLayoutPanel.Name = "deviceTemplateLayoutPanel";
		    // 
		    // xifLocationButton
		    // 
		    resources.ApplyResources(this.xifLocationButton, "xifLocationButton");
		    this.xifLocationButton.Name = "xifLocationButton";
		    this.xifLocationButton.UseVisualStyleBackColor = true;
		    this.xifLocationButton.Click += new System.EventHandler(this.xifLocationButton_Click);
		    // 
		    // xifLocationTextBox
		    // 
		    resources.ApplyResources(this.xifLocationTextBox, "xifLocationTextBox");
		    this.xifLocationTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
		    this.xifLocationTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
		    this.xifLocationTextBox.Name = "xifLocationTextBox";
		    // 
		    // xifNameLabel
		    // 
		    resources.ApplyResources(this.xifNameLabel, "xifNameLabel");
		    this.xifNameLabel.Name = "xifNameLabel";
		    // 
		    // xifLocationLabel
		    // 
		    resources.ApplyResources(this.xifLocationLabel, "xifLocationLabel");
		    this.xifLocationLabel.Name = "xifLocationLabel";
		    // 
		    // sdStringCommentLabel
		    // 
		    resources.ApplyResources(this.sdStringCommentLabel, "sdStringCommentLabel");
		    this.sdStringCommentLabel.Name = "sdStringCommentLabel";
		    // 
		    // xifNameTextBox
		    // 
		    resources.ApplyResources(this.xifNameTextBox, "xifNameTextBox");
		    this.xifNameTextBox.Name = "xifNameTextBox";
		    this.xifNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.xifNameTextBox_KeyPress);
		    // 
		    // sdStringCommentTextBox
		    // 
		    resources.ApplyResources(this.sdStringCommentTextBox, "sdStringCommentTextBox");
		    this.sdStringCommentTextBox.Name = "sdStringCommentTextBox";
		    this.sdStringCommentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sdStringCommentTextBox_KeyPress);
		    // 
		    // programIdLabel
		    // 
		    resources.ApplyResources(this.programIdLabel, "programIdLabel");
		    this.programIdLabel.Name = "programIdLabel";
		    // 
		    // programIdTextBox
		    // 
		    resources.ApplyResources(this.programIdTextBox, "programIdTextBox");
		    this.programIdTextBox.Name = "programIdTextBox";
		    this.programIdTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.programIdTextBox_KeyPress);
		    // 
		    // programIdButton
		    // 
		    resources.ApplyResources(this.programIdButton, "programIdButton");
		    this.programIdButton.Name = "programIdButton";
		    this.programIdButton.UseVisualStyleBackColor = true;
		    this.programIdButton.Click += new System.EventHandler(this.programIdButton_Click);
		    // 
		    // fwVersionCaptionLabel
		    // 
		    resources.ApplyResources(this.fwVersionCaptionLabel, "fwVersionCaptionLabel");
		    this.fwVersionCaptionLabel.Name = "fwVersionCaptionLabel";
		    // 
		    // fwVersionLabel
		    // 
		    resources.ApplyResources(this.fwVersionLabel, "fwVersionLabel");
		    this.fwVersionLabel.Name = "fwVersionLabel";
		    // 
		    // programIdLayoutPanel
		    // 
		    resources.ApplyResources(this.programIdLayoutPanel, "programIdLayoutPanel");
		    this.programIdLayoutPanel.Controls.Add(this.programIdLabel);
		    this.programIdLayoutPanel.Controls.Add(this.programIdTextBox);
		    this.programIdLayoutPanel.Controls.Add(this.programIdButton);
		    this.programIdLayoutPanel.Name = "programIdLayoutPanel";
		    // 
		    // firstRowLayoutPanel
		    // 
		    resources.ApplyResources(this.firstRowLayoutPanel, "firstRowLayoutPanel");
		    this.firstRowLayoutPanel.Controls.Add(this.programIdLayoutPanel);
		    this.firstRowLayoutPanel.Controls.Add(this.neuronFirmwareLayoutPanel);
		    this.firstRowLayoutPanel.Name = "firstRowLayoutPanel";
		    // 
		    // neuronFirmwareLayoutPanel
		    // 
		    resources.ApplyResources(this.neuronFirmwareLayoutPanel, "neuronFirmwareLayoutPanel");
		    this.neuronFirmwareLayoutPanel.Controls.Add(this.fwVersionLabel, 1, 0);
		    this.neuronFirmwareLayoutPanel.Controls.Add(this.fwVersionCaptionLabel, 0, 0);
		    this.neuronFirmwareLayoutPanel.Controls.Add(this.moduleNumberLabel, 2, 0);
		    this.neuronFirmwareLayoutPanel.Controls.Add(this.moduleNumberTextBox, 3, 0);
		    this.neuronFirmwareLayoutPanel.Name = "neuronFirmwareLayoutPanel";
		    // 
		    // moduleNumberLabel
		    // 
		    resources.ApplyResources(this.moduleNumberLabel, "moduleNumberLabel");
		    this.moduleNumberLabel.Name = "moduleNumberLabel";
		    // 
		    // moduleNumberTextBox
		    // 
		    resources.ApplyResources(this.moduleNumberTextBox, "moduleNumberTextBox");
		    this.moduleNumberTextBox.Name = "moduleNumberTextBox";
		    // 
		    // configureInterfaceGroupBox
		    // 
		    this.configureInterfaceGroupBox.Controls.Add(this.configureInterfaceLayoutPanel);
		    resources.ApplyResources(this.configureInterfaceGroupBox, "configureInterfaceGroupBox");
		    this.configureInterfaceGroupBox.Name = "configureInterfaceGroupBox";
		    this.configureInterfaceGroupBox.TabStop = false;
		    // 
		    // configureInterfaceLayoutPanel
		    // 
		    resources.ApplyResources(this.configureInterfaceLayoutPanel, "configureInterfaceLayoutPanel");
		    this.configureInterfaceLayoutPanel.Controls.Add(this.propertyPanel, 3, 0);
		    this.configureInterfaceLayoutPanel.Controls.Add(this.resourceLayoutPanel, 0, 0);
		    this.configureInterfaceLayoutPanel.Controls.Add(this.moveButtonsLayoutPanel, 1, 0);
		    this.configureInterfaceLayoutPanel.Controls.Add(this.interfaceTreeView, 2, 0);
		    this.configureInterfaceLayoutPanel.Name = "configureInterfaceLayoutPanel";
		    // 
		    // propertyPanel
		    // 
		    this.propertyPanel.Controls.Add(this.cpPropertyPanel);
		    this.propertyPanel.Controls.Add(this.nvPropertyPanel);
		    this.propertyPanel.Controls.Add(this.commonPropertyPanel);
		    resources.ApplyResources(this.propertyPanel, "propertyPanel");
		    this.propertyPanel.Name = "propertyPanel";
		    // 
		    // cpPropertyPanel
		    // 
		    this.cpPropertyPanel.Controls.Add(this.cpDefaultValueGroupBox);
		    this.cpPropertyPanel.Controls.Add(this.cpPropertiesTopPanel);
		    resources.ApplyResources(this.cpPropertyPanel, "cpPropertyPanel");
		    this.cpPropertyPanel.Name = "cpPropertyPanel";
		    // 
		    // cpDefaultValueGroupBox
		    // 
		    resources.ApplyResources(this.cpDefaultValueGroupBox, "cpDefaultValueGroupBox");
		    this.cpDefaultValueGroupBox.Controls.Add(this.tableLayoutPanel1);
		    this.cpDefaultValueGroupBox.Name = "cpDefaultValueGroupBox";
		    this.cpDefaultValueGroupBox.TabStop = false;
		    // 
		    // tableLayoutPanel1
		    // 
		    resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
		    this.tableLayoutPanel1.Controls.Add(this.cpSelectDefaultValueButton, 0, 0);
		    this.tableLayoutPanel1.Controls.Add(this.cpDefaultValueLabel, 0, 0);
		    this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		    // 
		    // cpSelectDefaultValueButton
		    // 
		    resources.ApplyResources(this.cpSelectDefaultValueButton, "cpSelectDefaultValueButton");
		    this.cpSelectDefaultValueButton.Name = "cpSelectDefaultValueButton";
		    this.cpSelectDefaultValueButton.UseVisualStyleBackColor = true;
		    this.cpSelectDefaultValueButton.Click += new System.EventHandler(this.cpSelectDefaultValueButton_Click);
		    // 
		    // cpDefaultValueLabel
		    // 
		    resources.ApplyResources(this.cpDefaultValueLabel, "cpDefaultValueLabel");
		    this.cpDefaultValueLabel.AutoEllipsis = true;
		    this.cpDefaultValueLabel.Name = "cpDefaultValueLabel";
		    // 
		    // cpPropertiesTopPanel
		    // 
		    resources.ApplyResources(this.cpPropertiesTopPanel, "cpPropertiesTopPanel");
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagResetRequiredCheckBox, 0, 7);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagManufacturingOnlyCheckBox, 0, 6);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagFbDisabledCheckBox, 0, 5);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagDeviceSpecificCheckBox, 0, 4);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagDeviceOfflineCheckBox, 0, 3);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpImplementAsNvCheckBox, 0, 0);
		    this.cpPropertiesTopPanel.Controls.Add(this.cpFlagConstantCheckBox, 0, 2);
		    this.cpPropertiesTopPanel.Name = "cpPropertiesTopPanel";
		    // 
		    // cpFlagResetRequiredCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagResetRequiredCheckBox, "cpFlagResetRequiredCheckBox");
		    this.cpFlagResetRequiredCheckBox.Name = "cpFlagResetRequiredCheckBox";
		    this.cpFlagResetRequiredCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // cpFlagManufacturingOnlyCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagManufacturingOnlyCheckBox, "cpFlagManufacturingOnlyCheckBox");
		    this.cpFlagManufacturingOnlyCheckBox.Name = "cpFlagManufacturingOnlyCheckBox";
		    this.cpFlagManufacturingOnlyCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // cpFlagFbDisabledCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagFbDisabledCheckBox, "cpFlagFbDisabledCheckBox");
		    this.cpFlagFbDisabledCheckBox.Name = "cpFlagFbDisabledCheckBox";
		    this.cpFlagFbDisabledCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // cpFlagDeviceSpecificCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagDeviceSpecificCheckBox, "cpFlagDeviceSpecificCheckBox");
		    this.cpFlagDeviceSpecificCheckBox.Name = "cpFlagDeviceSpecificCheckBox";
		    this.cpFlagDeviceSpecificCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // cpFlagDeviceOfflineCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagDeviceOfflineCheckBox, "cpFlagDeviceOfflineCheckBox");
		    this.cpFlagDeviceOfflineCheckBox.Name = "cpFlagDeviceOfflineCheckBox";
		    this.cpFlagDeviceOfflineCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // cpImplementAsNvCheckBox
		    // 
		    resources.ApplyResources(this.cpImplementAsNvCheckBox, "cpImplementAsNvCheckBox");
		    this.cpImplementAsNvCheckBox.Name = "cpImplementAsNvCheckBox";
		    this.cpImplementAsNvCheckBox.UseVisualStyleBackColor = true;
		    this.cpImplementAsNvCheckBox.CheckedChanged += new System.EventHandler(this.cpImplementAsNvCheckBox_CheckedChanged);
		    // 
		    // cpFlagConstantCheckBox
		    // 
		    resources.ApplyResources(this.cpFlagConstantCheckBox, "cpFlagConstantCheckBox");
		    this.cpFlagConstantCheckBox.Name = "cpFlagConstantCheckBox";
		    this.cpFlagConstantCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // nvPropertyPanel
		    // 
		    this.nvPropertyPanel.Controls.Add(this.nvPropertyBottomPanel);
		    resources.ApplyResources(this.nvPropertyPanel, "nvPropertyPanel");
		    this.nvPropertyPanel.Name = "nvPropertyPanel";
		    // 
		    // nvPropertyBottomPanel
		    // 
		    resources.ApplyResources(this.nvPropertyBottomPanel, "nvPropertyBottomPanel");
		    this.nvPropertyBottomPanel.Controls.Add(this.nvServiceComboBox, 0, 2);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvModificatorComboBox, 1, 3);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvPriorityCheckBox, 0, 4);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvDirectionComboBox, 1, 0);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvModificatorCaptionLabel, 0, 3);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvDirectionCaptionLabel, 0, 0);
		    this.nvPropertyBottomPanel.Controls.Add(this.nvServiceCaptionLabel, 0, 1);
		    this.nvPropertyBottomPanel.Name = "nvPropertyBottomPanel";
		    this.nvPropertyBottomPanel.SetColumnSpan(this.nvServiceComboBox, 2);
		    resources.ApplyResources(this.nvServiceComboBox, "nvServiceComboBox");
		    this.nvServiceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.nvServiceComboBox.FormattingEnabled = true;
		    this.nvServiceComboBox.Name = "nvServiceComboBox";
		    // 
		    // nvModificatorComboBox
		    // 
		    resources.ApplyResources(this.nvModificatorComboBox, "nvModificatorComboBox");
		    this.nvModificatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.nvModificatorComboBox.FormattingEnabled = true;
		    this.nvModificatorComboBox.Name = "nvModificatorComboBox";
		    // 
		    // nvPriorityCheckBox
		    // 
		    resources.ApplyResources(this.nvPriorityCheckBox, "nvPriorityCheckBox");
		    this.nvPropertyBottomPanel.SetColumnSpan(this.nvPriorityCheckBox, 2);
		    this.nvPriorityCheckBox.Name = "nvPriorityCheckBox";
		    this.nvPriorityCheckBox.UseVisualStyleBackColor = true;
		    // 
		    // nvDirectionComboBox
		    // 
		    resources.ApplyResources(this.nvDirectionComboBox, "nvDirectionComboBox");
		    this.nvDirectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.nvDirectionComboBox.FormattingEnabled = true;
		    this.nvDirectionComboBox.Name = "nvDirectionComboBox";
		    this.nvDirectionComboBox.SelectedIndexChanged += new System.EventHandler(this.nvDirectionComboBox_SelectedIndexChanged);
		    // 
		    // nvModificatorCaptionLabel
		    // 
		    resources.ApplyResources(this.nvModificatorCaptionLabel, "nvModificatorCaptionLabel");
		    this.nvModificatorCaptionLabel.Name = "nvModificatorCaptionLabel";
		    // 
		    // nvDirectionCaptionLabel
		    // 
		    resources.ApplyResources(this.nvDirectionCaptionLabel, "nvDirectionCaptionLabel");
		    this.nvDirectionCaptionLabel.Name = "nvDirectionCaptionLabel";
		    // 
		    // nvServiceCaptionLabel
		    // 
		    resources.ApplyResources(this.nvServiceCaptionLabel, "nvServiceCaptionLabel");
		    this.nvServiceCaptionLabel.Name = "nvServiceCaptionLabel";
		    // 
		    // commonPropertyPanel
		    // 
		    resources.ApplyResources(this.commonPropertyPanel, "commonPropertyPanel");
		    this.commonPropertyPanel.Controls.Add(this.coNameTextBox, 0, 0);
		    this.commonPropertyPanel.Controls.Add(this.coElementCountCheckBox, 0, 3);
		    this.commonPropertyPanel.Controls.Add(this.coElementCountUpDown, 1, 3);
		    this.commonPropertyPanel.Controls.Add(this.coTemplateNameLabel, 0, 2);
		    this.commonPropertyPanel.Controls.Add(this.nvInheritsComboBox, 0, 1);
		    this.commonPropertyPanel.Name = "commonPropertyPanel";
		    this.commonPropertyPanel.SetColumnSpan(this.coNameTextBox, 2);
		    // 
		    // coNameTextBox
		    // 
		    resources.ApplyResources(this.coNameTextBox, "coNameTextBox");
		    this.coNameTextBox.Name = "coNameTextBox";
		    this.coNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.coNameTextBox_KeyPress);
		    // 
		    // coElementCountCheckBox
		    // 
		    resources.ApplyResources(this.coElementCountCheckBox, "coElementCountCheckBox");
		    this.coElementCountCheckBox.Name = "coElementCountCheckBox";
		    this.coElementCountCheckBox.UseVisualStyleBackColor = true;
		    this.coElementCountCheckBox.CheckedChanged += new System.EventHandler(this.coElementCountCheckBox_CheckedChanged);
		    // 
		    // coElementCountUpDown
		    // 
		    resources.ApplyResources(this.coElementCountUpDown, "coElementCountUpDown");
		    this.coElementCountUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
		    this.coElementCountUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		    this.coElementCountUpDown.Name = "coElementCountUpDown";
		    this.coElementCountUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		    this.coElementCountUpDown.ValueChanged += new System.EventHandler(this.coElementCountUpDown_ValueChanged);
		    // 
		    // coTemplateNameLabel
		    // 
		    resources.ApplyResources(this.coTemplateNameLabel, "coTemplateNameLabel");
		    this.commonPropertyPanel.SetColumnSpan(this.coTemplateNameLabel, 2);
		    this.coTemplateNameLabel.Name = "coTemplateNameLabel";
		    // 
		    // nvInheritsComboBox
		    // 
		    this.nvInheritsComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
		    this.nvInheritsComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
		    this.commonPropertyPanel.SetColumnSpan(this.nvInheritsComboBox, 2);
		    this.nvInheritsComboBox.FormattingEnabled = true;
		    resources.ApplyResources(this.nvInheritsComboBox, "nvInheritsComboBox");
		    this.nvInheritsComboBox.Name = "nvInheritsComboBox";
		    this.nvInheritsComboBox.LostFocus += new System.EventHandler(this.nvInheritsComboBox_LostFocus);
		    // 
		    // resourceLayoutPanel
		    // 
		    resources.ApplyResources(this.resourceLayoutPanel, "resourceLayoutPanel");
		    this.resourceLayoutPanel.Controls.Add(this.filterTextBox, 0, 0);
		    this.resourceLayoutPanel.Controls.Add(this.clearFilterButton, 1, 0);
		    this.resourceLayoutPanel.Controls.Add(this.resourcePanel, 0, 1);
		    this.resourceLayoutPanel.Name = "resourceLayoutPanel";
		    // 
		    // filterTextBox
		    // 
		    resources.ApplyResources(this.filterTextBox, "filterTextBox");
		    this.filterTextBox.Name = "filterTextBox";
		    this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
		    // 
		    // clearFilterButton
		    // 
		    resources.ApplyResources(this.clearFilterButton, "clearFilterButton");
		    this.clearFilterButton.Image = global::Galtarel.Gui.Properties.Resources.Close;
		    this.clearFilterButton.Name = "clearFilterButton";
		    this.clearFilterButton.UseVisualStyleBackColor = true;
		    this.clearFilterButton.Click += new System.EventHandler(this.clearFilterButton_Click);
		    // 
		    // resourcePanel
		    // 
		    this.resourceLayoutPanel.SetColumnSpan(this.resourcePanel, 2);
		    this.resourcePanel.Controls.Add(this.filteredResourceTreeView);
		    this.resourcePanel.Controls.Add(this.resourceProgressBar);
		    this.resourcePanel.Controls.Add(this.resourceTreeView);
		    resources.ApplyResources(this.resourcePanel, "resourcePanel");
		    this.resourcePanel.Name = "resourcePanel";
		    // 
		    // filteredResourceTreeView
		    // 
		    resources.ApplyResources(this.filteredResourceTreeView, "filteredResourceTreeView");
		    this.filteredResourceTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
		    this.filteredResourceTreeView.HideSelection = false;
		    this.filteredResourceTreeView.Name = "filteredResourceTreeView";
		    this.filteredResourceTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.filteredResourceTreeView_DrawNode);
		    this.filteredResourceTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
		    this.filteredResourceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.filteredResourceTreeView_AfterSelect);
		    this.filteredResourceTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.filteredResourceTreeView_NodeMouseDoubleClick);
		    // 
		    // resourceProgressBar
		    // 
		    resources.ApplyResources(this.resourceProgressBar, "resourceProgressBar");
		    this.resourceProgressBar.Name = "resourceProgressBar";
		    this.resourceProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
		    // 
		    // resourceTreeView
		    // 
		    resources.ApplyResources(this.resourceTreeView, "resourceTreeView");
		    this.resourceTreeView.HideSelection = false;
		    this.resourceTreeView.Name = "resourceTreeView";
		    this.resourceTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.filteredResourceTreeView_DrawNode);
		    this.resourceTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
		    this.resourceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.resourceTreeView_AfterSelect);
		    this.resourceTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.filteredResourceTreeView_NodeMouseDoubleClick);
		    // 
		    // moveButtonsLayoutPanel
		    // 
		    resources.ApplyResources(this.moveButtonsLayoutPanel, "moveButtonsLayoutPanel");
		    this.moveButtonsLayoutPanel.Controls.Add(this.moveUpButton, 0, 0);
		    this.moveButtonsLayoutPanel.Controls.Add(this.moveRightButton, 0, 1);
		    this.moveButtonsLayoutPanel.Controls.Add(this.moveLeftButton, 0, 2);
		    this.moveButtonsLayoutPanel.Controls.Add(this.moveDownButton, 0, 3);
		    this.moveButtonsLayoutPanel.Name = "moveButtonsLayoutPanel";
		    // 
		    // moveUpButton
		    // 
		    resources.ApplyResources(this.moveUpButton, "moveUpButton");
		    this.moveUpButton.Image = global::Galtarel.Gui.Properties.Resources.ArrowUp;
		    this.moveUpButton.Name = "moveUpButton";
		    this.moveUpButton.UseVisualStyleBackColor = true;
		    this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
		    // 
		    // moveRightButton
		    // 
		    resources.ApplyResources(this.moveRightButton, "moveRightButton");
		    this.moveRightButton.Image = global::Galtarel.Gui.Properties.Resources.ArrowRight;
		    this.moveRightButton.Name = "moveRightButton";
		    this.moveRightButton.UseVisualStyleBackColor = true;
		    this.moveRightButton.Click += new System.EventHandler(this.moveRightButton_Click);
		    // 
		    // moveLeftButton
		    // 
		    resources.ApplyResources(this.moveLeftButton, "moveLeftButton");
		    this.moveLeftButton.Image = global::Galtarel.Gui.Properties.Resources.ArrowLeft;
		    this.moveLeftButton.Name = "moveLeftButton";
		    this.moveLeftButton.UseVisualStyleBackColor = true;
		    this.moveLeftButton.Click += new System.EventHandler(this.moveLeftButton_Click);
		    // 
		    // moveDownButton
		    // 
		    resources.ApplyResources(this.moveDownButton, "moveDownButton");
		    this.moveDownButton.Image = global::Galtarel.Gui.Properties.Resources.ArrowDown;
		    this.moveDownButton.Name = "moveDownButton";
		    this.moveDownButton.UseVisualStyleBackColor = true;
		    this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
		    // 
		    // interfaceTreeView
		    // 
		    this.interfaceTreeView.AllowDrop = true;
		    resources.ApplyResources(this.interfaceTreeView, "interfaceTreeView");
		    this.interfaceTreeView.HideSelection = false;
		    this.interfaceTreeView.Name = "interfaceTreeView";
		    this.interfaceTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
		    this.interfaceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.interfaceTreeView_AfterSelect);
		    this.interfaceTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.interfaceTreeView_NodeMouseClick);
		    this.interfaceTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.interfaceTreeView_NodeMouseDoubleClick);
		    this.interfaceTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.interfaceTreeView_DragDrop);
		    this.interfaceTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.interfaceTreeView_DragEnter);
		    this.interfaceTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.interfaceTreeView_DragOver);
		    // 
		    // bottomBarLayoutPanel
		    // 
		    resources.ApplyResources(this.bottomBarLayoutPanel, "bottomBarLayoutPanel");
		    this.bottomBarLayoutPanel.Controls.Add(this.downloadViaLonButton, 5, 0);
		    this.bottomBarLayoutPanel.Controls.Add(this.generateCodeButton, 0, 0);
		    this.bottomBarLayoutPanel.Controls.Add(this.versionLabel, 4, 0);
		    this.bottomBarLayoutPanel.Controls.Add(this.warningLabel, 3, 0);
		    this.bottomBarLayoutPanel.Controls.Add(this.importInterfaceButton, 1, 0);
		    this.bottomBarLayoutPanel.Controls.Add(this.exportInterfaceButton, 2, 0);
		    this.bottomBarLayoutPanel.Name = "bottomBarLayoutPanel";
		    // 
		    // downloadViaLonButton
		    // 
		    resources.ApplyResources(this.downloadViaLonButton, "downloadViaLonButton");
		    this.downloadViaLonButton.Name = "downloadViaLonButton";
		    this.downloadViaLonButton.UseVisualStyleBackColor = true;
		    this.downloadViaLonButton.Click += new System.EventHandler(this.downloadViaLonButton_Click);
		    // 
		    // generateCodeButton
		    // 
		    resources.ApplyResources(this.generateCodeButton, "generateCodeButton");
		    this.generateCodeButton.Name = "generateCodeButton";
		    this.generateCodeButton.UseVisualStyleBackColor = true;
		    this.generateCodeButton.Click += new System.EventHandler(this.generateCodeButton_Click);
		    // 
		    // versionLabel
		    // 
		    resources.ApplyResources(this.versionLabel, "versionLabel");
		    this.versionLabel.Name = "versionLabel";
		    // 
		    // warningLabel
		    // 
		    resources.ApplyResources(this.warningLabel, "warningLabel");
		    this.warningLabel.Image = global::Galtarel.Gui.Properties.Resources.Warning24;
		    this.warningLabel.Name = "warningLabel";
		    this.warningLabel.Click += new System.EventHandler(this.warningLabel_Click);
		    // 
		    // importInterfaceButton
		    // 
		    resources.ApplyResources(this.importInterfaceButton, "importInterfaceButton");
		    this.importInterfaceButton.Name = "importInterfaceButton";
		    this.importInterfaceButton.UseVisualStyleBackColor = true;
		    this.importInterfaceButton.Click += new System.EventHandler(this.importInterfaceButton_Click);
		    // 
		    // exportInterfaceButton
		    // 
		    resources.ApplyResources(this.exportInterfaceButton, "exportInterfaceButton");
		    this.exportInterfaceButton.Name = "exportInterfaceButton";
		    this.exportInterfaceButton.UseVisualStyleBackColor = true;
		    this.exportInterfaceButton.Click += new System.EventHandler(this.exportInterfaceButton_Click);
		    // 
		    // interfaceContextMenu
		    // 
		    this.interfaceContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addOptionalNvMenuItem,
            this.addOptionalCpMenuItem,
            this.removeInterfaceMenuItem,
            this.toolStripSeparator1,
            this.expandAllMenuItem,
            this.collapseAllMenuItem});
		    this.interfaceContextMenu.Name = "interfaceContextMenu";
		    resources.ApplyResources(this.interfaceContextMenu, "interfaceContextMenu");
		    // 
		    // addOptionalNvMenuItem
		    // 
		    this.addOptionalNvMenuItem.Name = "addOptionalNvMenuItem";
		    resources.ApplyResources(this.addOptionalNvMenuItem, "addOptionalNvMenuItem");
		    // 
		    // addOptionalCpMenuItem
		    // 
		    this.addOptionalCpMenuItem.Name = "addOptionalCpMenuItem";
		    resources.ApplyResources(this.addOptionalCpMenuItem, "addOptionalCpMenuItem");
		    // 
		    // removeInterfaceMenuItem
		    // 
		    this.removeInterfaceMenuItem.Name = "removeInterfaceMenuItem";
		    resources.ApplyResources(this.removeInterfaceMenuItem, "removeInterfaceMenuItem");
		    this.removeInterfaceMenuItem.Click += new System.EventHandler(this.removeInterfaceMenuItem_Click);
		    // 
		    // toolStripSeparator1
		    // 
		    this.toolStripSeparator1.Name = "toolStripSeparator1";
		    resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
		    // 
		    // expandAllMenuItem
		    // 
		    this.expandAllMenuItem.Name = "expandAllMenuItem";
		    resources.ApplyResources(this.expandAllMenuItem, "expandAllMenuItem");
		    this.expandAllMenuItem.Click += new System.EventHandler(this.expandAllMenuItem_Click);
		    // 
		    // collapseAllMenuItem
		    // 
		    this.collapseAllMenuItem.Name = "collapseAllMenuItem";
		    resources.ApplyResources(this.collapseAllMenuItem, "collapseAllMenuItem");
		    this.collapseAllMenuItem.Click += new System.EventHandler(this.collapseAllMenuItem_Click);
		    // 
		    // warningsList
		    // 
		    this.warningsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.warningDescriptionHeader,
            this.warningElementHeader});
		    resources.ApplyResources(this.warningsList, "warningsList");
		    this.warningsList.FullRowSelect = true;
		    this.warningsList.GridLines = true;
		    this.warningsList.MultiSelect = false;
		    this.warningsList.Name = "warningsList";
		    this.warningsList.ShowItemToolTips = true;
		    this.warningsList.UseCompatibleStateImageBehavior = false;
		    this.warningsList.View = System.Windows.Forms.View.Details;
		    this.warningsList.ItemActivate += new System.EventHandler(this.warningsList_ItemActivate);
		    this.warningsList.SizeChanged += new System.EventHandler(this.warningsList_SizeChanged);
		    // 
		    // warningDescriptionHeader
		    // 
		    resources.ApplyResources(this.warningDescriptionHeader, "warningDescriptionHeader");
		    // 
		    // warningElementHeader
		    // 
		    resources.ApplyResources(this.warningElementHeader, "warningElementHeader");
		    // 
		    // warningsTimer
		    // 
		    this.warningsTimer.Interval = 1000;
		    this.warningsTimer.Tick += new System.EventHandler(this.warningsTimer_Tick);
		    // 
		    // $this
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.configureInterfaceGroupBox);
		    this.Controls.Add(this.deviceConfigurationLayoutPanel);
		    this.Controls.Add(this.firstRowLayoutPanel);
		    this.Controls.Add(this.bottomBarLayoutPanel);
		    this.Controls.Add(this.warningsList);
		    this.Name = "MainControl";
		    this.deviceConfigurationLayoutPanel.ResumeLayout(false);
		    this.deviceConfigurationLayoutPanel.PerformLayout();
		    this.deviceTemplateLayoutPanel.ResumeLayout(false);
		    this.deviceTemplateLayoutPanel.PerformLayout();
		    this.programIdLayoutPanel.ResumeLayout(false);
		    this.programIdLayoutPanel.PerformLayout();
		    this.firstRowLayoutPanel.ResumeLayout(false);
		    this.firstRowLayoutPanel.PerformLayout();
		    this.neuronFirmwareLayoutPanel.ResumeLayout(false);
		    this.neuronFirmwareLayoutPanel.PerformLayout();
		    this.configureInterfaceGroupBox.ResumeLayout(false);
		    this.configureInterfaceLayoutPanel.ResumeLayout(false);
		    this.configureInterfaceLayoutPanel.PerformLayout();
		    this.propertyPanel.ResumeLayout(false);
		    this.propertyPanel.PerformLayout();
		    this.cpPropertyPanel.ResumeLayout(false);
		    this.cpPropertyPanel.PerformLayout();
		    this.cpDefaultValueGroupBox.ResumeLayout(false);
		    this.cpDefaultValueGroupBox.PerformLayout();
		    this.tableLayoutPanel1.ResumeLayout(false);
		    this.tableLayoutPanel1.PerformLayout();
		    this.cpPropertiesTopPanel.ResumeLayout(false);
		    this.cpPropertiesTopPanel.PerformLayout();
		    this.nvPropertyPanel.ResumeLayout(false);
		    this.nvPropertyPanel.PerformLayout();
		    this.nvPropertyBottomPanel.ResumeLayout(false);
		    this.nvPropertyBottomPanel.PerformLayout();
		    this.commonPropertyPanel.ResumeLayout(false);
		    this.commonPropertyPanel.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.coElementCountUpDown)).EndInit();
		    this.resourceLayoutPanel.ResumeLayout(false);
		    this.resourceLayoutPanel.PerformLayout();
		    this.resourcePanel.ResumeLayout(false);
		    this.moveButtonsLayoutPanel.ResumeLayout(false);
		    this.moveButtonsLayoutPanel.PerformLayout();
		    this.bottomBarLayoutPanel.ResumeLayout(false);
		    this.bottomBarLayoutPanel.PerformLayout();
		    this.interfaceContextMenu.ResumeLayout(false);
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}

		#endregion
		
	}
}
