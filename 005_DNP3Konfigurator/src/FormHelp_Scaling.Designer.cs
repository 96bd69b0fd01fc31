namespace DNP3Konfigurator
{
    partial class FormHelp_Scaling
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_Scaling));
            this.lblPhyValue = new System.Windows.Forms.Label();
            this.lblInputMax = new System.Windows.Forms.Label();
            this.lblInputMin = new System.Windows.Forms.Label();
            this.lblDNP3ValueMin = new System.Windows.Forms.Label();
            this.lblDNP3ValueMax = new System.Windows.Forms.Label();
            this.lblDNP3Value = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pbScaling = new System.Windows.Forms.PictureBox();
            this.lblAI_0 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbScaling)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPhyValue
            // 
            this.lblPhyValue.AutoSize = true;
            this.lblPhyValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhyValue.Location = new System.Drawing.Point(7, 113);
            this.lblPhyValue.Name = "lblPhyValue";
            this.lblPhyValue.Size = new System.Drawing.Size(141, 13);
            this.lblPhyValue.TabIndex = 1;
            this.lblPhyValue.Text = "Phy. Input Wert z.B. %IW0";
            // 
            // lblInputMax
            // 
            this.lblInputMax.AutoSize = true;
            this.lblInputMax.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputMax.Location = new System.Drawing.Point(62, 155);
            this.lblInputMax.Name = "lblInputMax";
            this.lblInputMax.Size = new System.Drawing.Size(37, 13);
            this.lblInputMax.TabIndex = 2;
            this.lblInputMax.Text = "32767";
            // 
            // lblInputMin
            // 
            this.lblInputMin.AutoSize = true;
            this.lblInputMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInputMin.Location = new System.Drawing.Point(68, 255);
            this.lblInputMin.Name = "lblInputMin";
            this.lblInputMin.Size = new System.Drawing.Size(31, 13);
            this.lblInputMin.TabIndex = 3;
            this.lblInputMin.Text = "4096";
            // 
            // lblDNP3ValueMin
            // 
            this.lblDNP3ValueMin.AutoSize = true;
            this.lblDNP3ValueMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3ValueMin.Location = new System.Drawing.Point(103, 300);
            this.lblDNP3ValueMin.Name = "lblDNP3ValueMin";
            this.lblDNP3ValueMin.Size = new System.Drawing.Size(28, 13);
            this.lblDNP3ValueMin.TabIndex = 4;
            this.lblDNP3ValueMin.Text = "-20°";
            // 
            // lblDNP3ValueMax
            // 
            this.lblDNP3ValueMax.AutoSize = true;
            this.lblDNP3ValueMax.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3ValueMax.Location = new System.Drawing.Point(313, 300);
            this.lblDNP3ValueMax.Name = "lblDNP3ValueMax";
            this.lblDNP3ValueMax.Size = new System.Drawing.Size(32, 13);
            this.lblDNP3ValueMax.TabIndex = 5;
            this.lblDNP3ValueMax.Text = "+60°";
            // 
            // lblDNP3Value
            // 
            this.lblDNP3Value.AutoSize = true;
            this.lblDNP3Value.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3Value.Location = new System.Drawing.Point(386, 300);
            this.lblDNP3Value.Name = "lblDNP3Value";
            this.lblDNP3Value.Size = new System.Drawing.Size(60, 13);
            this.lblDNP3Value.TabIndex = 6;
            this.lblDNP3Value.Text = "DNP3 Wert";
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(470, 105);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbScaling
            // 
            this.pbScaling.BackgroundImage = global::DNP3Konfigurator.Properties.Resources.Hilfe_Skalierung_AO;
            this.pbScaling.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbScaling.Location = new System.Drawing.Point(84, 121);
            this.pbScaling.Name = "pbScaling";
            this.pbScaling.Size = new System.Drawing.Size(329, 219);
            this.pbScaling.TabIndex = 0;
            this.pbScaling.TabStop = false;
            // 
            // lblAI_0
            // 
            this.lblAI_0.AutoSize = true;
            this.lblAI_0.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAI_0.Location = new System.Drawing.Point(179, 300);
            this.lblAI_0.Name = "lblAI_0";
            this.lblAI_0.Size = new System.Drawing.Size(18, 13);
            this.lblAI_0.TabIndex = 9;
            this.lblAI_0.Text = "0°";
            // 
            // FormHelp_Scaling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 349);
            this.Controls.Add(this.lblAI_0);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDNP3Value);
            this.Controls.Add(this.lblDNP3ValueMax);
            this.Controls.Add(this.lblDNP3ValueMin);
            this.Controls.Add(this.lblInputMin);
            this.Controls.Add(this.lblInputMax);
            this.Controls.Add(this.lblPhyValue);
            this.Controls.Add(this.pbScaling);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Scaling";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            ((System.ComponentModel.ISupportInitialize)(this.pbScaling)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbScaling;
        private System.Windows.Forms.Label lblPhyValue;
        private System.Windows.Forms.Label lblInputMax;
        private System.Windows.Forms.Label lblInputMin;
        private System.Windows.Forms.Label lblDNP3ValueMin;
        private System.Windows.Forms.Label lblDNP3ValueMax;
        private System.Windows.Forms.Label lblDNP3Value;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblAI_0;
    }
}
