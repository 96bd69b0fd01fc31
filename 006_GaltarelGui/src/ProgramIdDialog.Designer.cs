namespace Galtarel.Gui
{
    partial class ProgramIdDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramIdDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.manufacturerLabel = new System.Windows.Forms.Label();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.deviceClassLabel = new System.Windows.Forms.Label();
            this.usageLabel = new System.Windows.Forms.Label();
            this.communicationChannelLabel = new System.Windows.Forms.Label();
            this.programIdLabel = new System.Windows.Forms.Label();
            this.manufacturerComboBox = new System.Windows.Forms.ComboBox();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.deviceClassComboBox = new System.Windows.Forms.ComboBox();
            this.usageComboBox = new System.Windows.Forms.ComboBox();
            this.communicationChannelComboBox = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.modelNumberLabel = new System.Windows.Forms.Label();
            this.modelNumberTextBox = new System.Windows.Forms.TextBox();
            this.certifiedInterfaceCheckBox = new System.Windows.Forms.CheckBox();
            this.programIdTextBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.manufacturerLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.categoryLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.deviceClassLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.usageLabel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.communicationChannelLabel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.programIdLabel, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.manufacturerComboBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.categoryComboBox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.deviceClassComboBox, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.usageComboBox, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.communicationChannelComboBox, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.certifiedInterfaceCheckBox, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.programIdTextBox, 0, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // manufacturerLabel
            // 
            resources.ApplyResources(this.manufacturerLabel, "manufacturerLabel");
            this.manufacturerLabel.Name = "manufacturerLabel";
            // 
            // categoryLabel
            // 
            resources.ApplyResources(this.categoryLabel, "categoryLabel");
            this.categoryLabel.Name = "categoryLabel";
            // 
            // deviceClassLabel
            // 
            resources.ApplyResources(this.deviceClassLabel, "deviceClassLabel");
            this.deviceClassLabel.Name = "deviceClassLabel";
            // 
            // usageLabel
            // 
            resources.ApplyResources(this.usageLabel, "usageLabel");
            this.usageLabel.Name = "usageLabel";
            // 
            // communicationChannelLabel
            // 
            resources.ApplyResources(this.communicationChannelLabel, "communicationChannelLabel");
            this.communicationChannelLabel.Name = "communicationChannelLabel";
            // 
            // programIdLabel
            // 
            resources.ApplyResources(this.programIdLabel, "programIdLabel");
            this.programIdLabel.Name = "programIdLabel";
            // 
            // manufacturerComboBox
            // 
            this.manufacturerComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.manufacturerComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.manufacturerComboBox, "manufacturerComboBox");
            this.manufacturerComboBox.FormattingEnabled = true;
            this.manufacturerComboBox.Name = "manufacturerComboBox";
            this.manufacturerComboBox.SelectedIndexChanged += new System.EventHandler(this.manufacturerComboBox_SelectedIndexChanged);
            this.manufacturerComboBox.Leave += new System.EventHandler(this.manufacturerComboBox_Leave);
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.categoryComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.categoryComboBox, "categoryComboBox");
            this.categoryComboBox.FormattingEnabled = true;
            this.categoryComboBox.Name = "categoryComboBox";
            this.categoryComboBox.SelectedIndexChanged += new System.EventHandler(this.categoryComboBox_SelectedIndexChanged);
            // 
            // deviceClassComboBox
            // 
            this.deviceClassComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.deviceClassComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.deviceClassComboBox, "deviceClassComboBox");
            this.deviceClassComboBox.FormattingEnabled = true;
            this.deviceClassComboBox.Name = "deviceClassComboBox";
            this.deviceClassComboBox.SelectedIndexChanged += new System.EventHandler(this.deviceClassComboBox_SelectedIndexChanged);
            this.deviceClassComboBox.Leave += new System.EventHandler(this.deviceClassComboBox_Leave);
            // 
            // usageComboBox
            // 
            this.usageComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.usageComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.usageComboBox, "usageComboBox");
            this.usageComboBox.FormattingEnabled = true;
            this.usageComboBox.Name = "usageComboBox";
            this.usageComboBox.SelectedIndexChanged += new System.EventHandler(this.usageComboBox_SelectedIndexChanged);
            this.usageComboBox.Leave += new System.EventHandler(this.usageComboBox_Leave);
            // 
            // communicationChannelComboBox
            // 
            this.communicationChannelComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.communicationChannelComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.communicationChannelComboBox, "communicationChannelComboBox");
            this.communicationChannelComboBox.FormattingEnabled = true;
            this.communicationChannelComboBox.Name = "communicationChannelComboBox";
            this.communicationChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.communicationChannelComboBox_SelectedIndexChanged);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.modelNumberLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.modelNumberTextBox, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // modelNumberLabel
            // 
            resources.ApplyResources(this.modelNumberLabel, "modelNumberLabel");
            this.modelNumberLabel.Name = "modelNumberLabel";
            // 
            // modelNumberTextBox
            // 
            resources.ApplyResources(this.modelNumberTextBox, "modelNumberTextBox");
            this.modelNumberTextBox.Name = "modelNumberTextBox";
            this.modelNumberTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.modelNumberTextBox_KeyDown);
            this.modelNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.modelNumberTextBox_KeyPress);
            this.modelNumberTextBox.Leave += new System.EventHandler(this.modelNumberTextBox_Leave);
            // 
            // certifiedInterfaceCheckBox
            // 
            resources.ApplyResources(this.certifiedInterfaceCheckBox, "certifiedInterfaceCheckBox");
            this.certifiedInterfaceCheckBox.Name = "certifiedInterfaceCheckBox";
            this.certifiedInterfaceCheckBox.UseVisualStyleBackColor = true;
            this.certifiedInterfaceCheckBox.CheckedChanged += new System.EventHandler(this.certifiedInterfaceCheckBox_CheckedChanged);
            // 
            // programIdTextBox
            // 
            resources.ApplyResources(this.programIdTextBox, "programIdTextBox");
            this.programIdTextBox.Name = "programIdTextBox";
            this.programIdTextBox.Leave += new System.EventHandler(this.programIdTextBox_Leave);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ProgramIdDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgramIdDialog";
            this.ShowIcon = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label manufacturerLabel;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.Label deviceClassLabel;
        private System.Windows.Forms.Label usageLabel;
        private System.Windows.Forms.Label communicationChannelLabel;
        private System.Windows.Forms.Label programIdLabel;
        private System.Windows.Forms.ComboBox manufacturerComboBox;
        private System.Windows.Forms.ComboBox categoryComboBox;
        private System.Windows.Forms.ComboBox deviceClassComboBox;
        private System.Windows.Forms.ComboBox usageComboBox;
        private System.Windows.Forms.ComboBox communicationChannelComboBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label modelNumberLabel;
        private System.Windows.Forms.TextBox modelNumberTextBox;
        private System.Windows.Forms.CheckBox certifiedInterfaceCheckBox;
        private System.Windows.Forms.TextBox programIdTextBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
    }
}
