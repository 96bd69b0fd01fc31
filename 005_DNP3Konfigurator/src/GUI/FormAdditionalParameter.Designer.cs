namespace DNP3Konfigurator.GUI
{
    partial class FormAdditionalParameter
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdditionalParameter));
            this.uiPropertyBox = new DNP3Konfigurator.UserInterface.uiFormPropertyBox();
            this.plOKCancel = new System.Windows.Forms.Panel();
            this.btnFormAddtionalPara_SetDef = new System.Windows.Forms.Button();
            this.btnMain_Cancel = new System.Windows.Forms.Button();
            this.btnMain_Ok = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.plOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // plOKCancel
            // 
            this.plOKCancel.Controls.Add(this.btnFormAddtionalPara_SetDef);
            this.plOKCancel.Controls.Add(this.btnMain_Cancel);
            this.plOKCancel.Controls.Add(this.btnMain_Ok);
            this.plOKCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plOKCancel.Location = new System.Drawing.Point(0, 566);
            this.plOKCancel.Name = "plOKCancel";
            this.plOKCancel.Size = new System.Drawing.Size(600, 42);
            this.plOKCancel.TabIndex = 19;
            // 
            // btnFormAddtionalPara_SetDef
            // 
            this.btnFormAddtionalPara_SetDef.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFormAddtionalPara_SetDef.Location = new System.Drawing.Point(12, 6);
            this.btnFormAddtionalPara_SetDef.Name = "btnFormAddtionalPara_SetDef";
            this.btnFormAddtionalPara_SetDef.Size = new System.Drawing.Size(121, 28);
            this.btnFormAddtionalPara_SetDef.TabIndex = 6;
            this.btnFormAddtionalPara_SetDef.Text = "#Default";
            this.btnFormAddtionalPara_SetDef.UseVisualStyleBackColor = true;
            this.btnFormAddtionalPara_SetDef.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnMain_Cancel
            // 
            this.btnMain_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMain_Cancel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMain_Cancel.Location = new System.Drawing.Point(493, 6);
            this.btnMain_Cancel.Name = "btnMain_Cancel";
            this.btnMain_Cancel.Size = new System.Drawing.Size(95, 28);
            this.btnMain_Cancel.TabIndex = 5;
            this.btnMain_Cancel.Text = "#Abbrechen";
            this.btnMain_Cancel.UseVisualStyleBackColor = true;
            this.btnMain_Cancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnMain_Ok
            // 
            this.btnMain_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMain_Ok.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMain_Ok.Location = new System.Drawing.Point(392, 6);
            this.btnMain_Ok.Name = "btnMain_Ok";
            this.btnMain_Ok.Size = new System.Drawing.Size(95, 28);
            this.btnMain_Ok.TabIndex = 4;
            this.btnMain_Ok.Text = "Ok";
            this.btnMain_Ok.UseVisualStyleBackColor = true;
            this.btnMain_Ok.Click += new System.EventHandler(this.Button_Click);
            // 
            // uiPropertyBox
            // 
            this.uiPropertyBox.AutoScroll = true;
            this.uiPropertyBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uiPropertyBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiPropertyBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPropertyBox.Location = new System.Drawing.Point(0, 0);
            this.uiPropertyBox.Name = "uiPropertyBox";
            this.uiPropertyBox.Size = new System.Drawing.Size(600, 566);
            this.uiPropertyBox.TabIndex = 18;
            this.uiPropertyBox.ValueError = false;
            // 
            // FormAdditionalParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 608);
            this.Controls.Add(this.uiPropertyBox);
            this.Controls.Add(this.plOKCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(800, 800);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "FormAdditionalParameter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormModemParameter";
            this.plOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DNP3Konfigurator.UserInterface.uiFormPropertyBox uiPropertyBox;
        private System.Windows.Forms.Panel plOKCancel;
        private System.Windows.Forms.Button btnMain_Cancel;
        private System.Windows.Forms.Button btnMain_Ok;
        private System.Windows.Forms.Button btnFormAddtionalPara_SetDef;
        private System.Windows.Forms.ToolTip ttTooltip;

    }
}
