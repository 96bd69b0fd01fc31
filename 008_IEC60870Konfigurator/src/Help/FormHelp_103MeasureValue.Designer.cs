namespace IEC60870_Konfigurator.Help
{
    partial class FormHelp_103MeasureValue
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_103MeasureValue));
            this.plFill = new System.Windows.Forms.Panel();
            this.lblFormHelp_103MeasureValue_MV3 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_MV2 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_MV1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_Scaled1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_Scaled = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_Unscaled1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_Unscaled = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_NoScaling1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103MeasureValue_NoScaling = new System.Windows.Forms.Label();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.plFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // plFill
            // 
            this.plFill.BackColor = System.Drawing.Color.White;
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_MV3);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_MV2);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_MV1);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_Scaled1);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_Scaled);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_Unscaled1);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_Unscaled);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_NoScaling1);
            this.plFill.Controls.Add(this.lblFormHelp_103MeasureValue_NoScaling);
            this.plFill.Controls.Add(this.pbHelp);
            this.plFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plFill.Location = new System.Drawing.Point(0, 0);
            this.plFill.Name = "plFill";
            this.plFill.Size = new System.Drawing.Size(731, 457);
            this.plFill.TabIndex = 15;
            // 
            // lblFormHelp_103MeasureValue_MV3
            // 
            this.lblFormHelp_103MeasureValue_MV3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(244)))));
            this.lblFormHelp_103MeasureValue_MV3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormHelp_103MeasureValue_MV3.Location = new System.Drawing.Point(27, 379);
            this.lblFormHelp_103MeasureValue_MV3.Name = "lblFormHelp_103MeasureValue_MV3";
            this.lblFormHelp_103MeasureValue_MV3.Size = new System.Drawing.Size(386, 23);
            this.lblFormHelp_103MeasureValue_MV3.TabIndex = 24;
            this.lblFormHelp_103MeasureValue_MV3.Text = "#MESSWERT";
            this.lblFormHelp_103MeasureValue_MV3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_103MeasureValue_MV2
            // 
            this.lblFormHelp_103MeasureValue_MV2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(244)))));
            this.lblFormHelp_103MeasureValue_MV2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormHelp_103MeasureValue_MV2.Location = new System.Drawing.Point(27, 235);
            this.lblFormHelp_103MeasureValue_MV2.Name = "lblFormHelp_103MeasureValue_MV2";
            this.lblFormHelp_103MeasureValue_MV2.Size = new System.Drawing.Size(386, 23);
            this.lblFormHelp_103MeasureValue_MV2.TabIndex = 23;
            this.lblFormHelp_103MeasureValue_MV2.Text = "#MESSWERT";
            this.lblFormHelp_103MeasureValue_MV2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_103MeasureValue_MV1
            // 
            this.lblFormHelp_103MeasureValue_MV1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(244)))));
            this.lblFormHelp_103MeasureValue_MV1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormHelp_103MeasureValue_MV1.Location = new System.Drawing.Point(27, 109);
            this.lblFormHelp_103MeasureValue_MV1.Name = "lblFormHelp_103MeasureValue_MV1";
            this.lblFormHelp_103MeasureValue_MV1.Size = new System.Drawing.Size(475, 23);
            this.lblFormHelp_103MeasureValue_MV1.TabIndex = 22;
            this.lblFormHelp_103MeasureValue_MV1.Text = "#MESSWERT";
            this.lblFormHelp_103MeasureValue_MV1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_103MeasureValue_Scaled1
            // 
            this.lblFormHelp_103MeasureValue_Scaled1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_Scaled1.Location = new System.Drawing.Point(22, 294);
            this.lblFormHelp_103MeasureValue_Scaled1.Name = "lblFormHelp_103MeasureValue_Scaled1";
            this.lblFormHelp_103MeasureValue_Scaled1.Size = new System.Drawing.Size(706, 63);
            this.lblFormHelp_103MeasureValue_Scaled1.TabIndex = 21;
            this.lblFormHelp_103MeasureValue_Scaled1.Text = "Der ";
            this.lblFormHelp_103MeasureValue_Scaled1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103MeasureValue_Scaled
            // 
            this.lblFormHelp_103MeasureValue_Scaled.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_Scaled.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormHelp_103MeasureValue_Scaled.Location = new System.Drawing.Point(22, 276);
            this.lblFormHelp_103MeasureValue_Scaled.Name = "lblFormHelp_103MeasureValue_Scaled";
            this.lblFormHelp_103MeasureValue_Scaled.Size = new System.Drawing.Size(169, 21);
            this.lblFormHelp_103MeasureValue_Scaled.TabIndex = 20;
            this.lblFormHelp_103MeasureValue_Scaled.Text = "#Skaliert";
            this.lblFormHelp_103MeasureValue_Scaled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103MeasureValue_Unscaled1
            // 
            this.lblFormHelp_103MeasureValue_Unscaled1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_Unscaled1.Location = new System.Drawing.Point(22, 172);
            this.lblFormHelp_103MeasureValue_Unscaled1.Name = "lblFormHelp_103MeasureValue_Unscaled1";
            this.lblFormHelp_103MeasureValue_Unscaled1.Size = new System.Drawing.Size(706, 42);
            this.lblFormHelp_103MeasureValue_Unscaled1.TabIndex = 19;
            this.lblFormHelp_103MeasureValue_Unscaled1.Text = "#Der Messwert wird unskaliert  (INT) mit Qualitätsbit ER (Gültigkeit)  und OV (Üb" +
    "erlauf) interpretiert.";
            this.lblFormHelp_103MeasureValue_Unscaled1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103MeasureValue_Unscaled
            // 
            this.lblFormHelp_103MeasureValue_Unscaled.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_Unscaled.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormHelp_103MeasureValue_Unscaled.Location = new System.Drawing.Point(23, 154);
            this.lblFormHelp_103MeasureValue_Unscaled.Name = "lblFormHelp_103MeasureValue_Unscaled";
            this.lblFormHelp_103MeasureValue_Unscaled.Size = new System.Drawing.Size(169, 21);
            this.lblFormHelp_103MeasureValue_Unscaled.TabIndex = 18;
            this.lblFormHelp_103MeasureValue_Unscaled.Text = "#Unskaliert";
            this.lblFormHelp_103MeasureValue_Unscaled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103MeasureValue_NoScaling1
            // 
            this.lblFormHelp_103MeasureValue_NoScaling1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_NoScaling1.Location = new System.Drawing.Point(22, 47);
            this.lblFormHelp_103MeasureValue_NoScaling1.Name = "lblFormHelp_103MeasureValue_NoScaling1";
            this.lblFormHelp_103MeasureValue_NoScaling1.Size = new System.Drawing.Size(568, 40);
            this.lblFormHelp_103MeasureValue_NoScaling1.TabIndex = 17;
            this.lblFormHelp_103MeasureValue_NoScaling1.Text = "#Der Messwert wird als Rohwert (WORD) \r\ninterpretiert.";
            this.lblFormHelp_103MeasureValue_NoScaling1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103MeasureValue_NoScaling
            // 
            this.lblFormHelp_103MeasureValue_NoScaling.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103MeasureValue_NoScaling.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormHelp_103MeasureValue_NoScaling.Location = new System.Drawing.Point(23, 28);
            this.lblFormHelp_103MeasureValue_NoScaling.Name = "lblFormHelp_103MeasureValue_NoScaling";
            this.lblFormHelp_103MeasureValue_NoScaling.Size = new System.Drawing.Size(169, 21);
            this.lblFormHelp_103MeasureValue_NoScaling.TabIndex = 16;
            this.lblFormHelp_103MeasureValue_NoScaling.Text = "#Keine Skalierung";
            this.lblFormHelp_103MeasureValue_NoScaling.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = System.Drawing.Color.White;
            this.pbHelp.BackgroundImage = global::IEC60870_Konfigurator.Properties.Resources.Messwert103;
            this.pbHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbHelp.InitialImage = null;
            this.pbHelp.Location = new System.Drawing.Point(-3, 83);
            this.pbHelp.Margin = new System.Windows.Forms.Padding(4);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(536, 326);
            this.pbHelp.TabIndex = 14;
            this.pbHelp.TabStop = false;
            // 
            // FormHelp_103MeasureValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 457);
            this.Controls.Add(this.plFill);
            this.Font = new System.Drawing.Font("Calibri", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_103MeasureValue";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "#Optionen für die Messwertverarbeitung  ";
            this.plFill.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.Panel plFill;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_Scaled1;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_Scaled;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_Unscaled1;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_Unscaled;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_NoScaling1;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_NoScaling;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_MV3;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_MV2;
        private System.Windows.Forms.Label lblFormHelp_103MeasureValue_MV1;
    }
}
