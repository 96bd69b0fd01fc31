namespace IEC60870_Konfigurator.Help
{
    partial class FormHelp_Archive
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_Archive));
            this.lblFormHelp_Archive_Description = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_AddDescription = new System.Windows.Forms.Label();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.lblFormHelp_Archive_Averange = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Averange1 = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Min = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Max = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Integral = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Integral1 = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Max1 = new System.Windows.Forms.Label();
            this.lblFormHelp_Archive_Min1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFormHelp_Archive_Description
            // 
            this.lblFormHelp_Archive_Description.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFormHelp_Archive_Description.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblFormHelp_Archive_Description.Location = new System.Drawing.Point(0, 0);
            this.lblFormHelp_Archive_Description.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormHelp_Archive_Description.Name = "lblFormHelp_Archive_Description";
            this.lblFormHelp_Archive_Description.Size = new System.Drawing.Size(871, 42);
            this.lblFormHelp_Archive_Description.TabIndex = 10;
            this.lblFormHelp_Archive_Description.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_Archive_AddDescription
            // 
            this.lblFormHelp_Archive_AddDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblFormHelp_Archive_AddDescription.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblFormHelp_Archive_AddDescription.Location = new System.Drawing.Point(0, 423);
            this.lblFormHelp_Archive_AddDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormHelp_Archive_AddDescription.Name = "lblFormHelp_Archive_AddDescription";
            this.lblFormHelp_Archive_AddDescription.Size = new System.Drawing.Size(871, 42);
            this.lblFormHelp_Archive_AddDescription.TabIndex = 11;
            this.lblFormHelp_Archive_AddDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = System.Drawing.Color.White;
            this.pbHelp.BackgroundImage = global::IEC60870_Konfigurator.Properties.Resources.Archive;
            this.pbHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbHelp.InitialImage = null;
            this.pbHelp.Location = new System.Drawing.Point(0, 42);
            this.pbHelp.Margin = new System.Windows.Forms.Padding(4);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(871, 381);
            this.pbHelp.TabIndex = 12;
            this.pbHelp.TabStop = false;
            // 
            // lblFormHelp_Archive_Averange
            // 
            this.lblFormHelp_Archive_Averange.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Averange.Location = new System.Drawing.Point(260, 296);
            this.lblFormHelp_Archive_Averange.Name = "lblFormHelp_Archive_Averange";
            this.lblFormHelp_Archive_Averange.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Averange.TabIndex = 13;
            this.lblFormHelp_Archive_Averange.Text = "#Mittelwert";
            this.lblFormHelp_Archive_Averange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Averange1
            // 
            this.lblFormHelp_Archive_Averange1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Averange1.Location = new System.Drawing.Point(559, 296);
            this.lblFormHelp_Archive_Averange1.Name = "lblFormHelp_Archive_Averange1";
            this.lblFormHelp_Archive_Averange1.Size = new System.Drawing.Size(91, 25);
            this.lblFormHelp_Archive_Averange1.TabIndex = 14;
            this.lblFormHelp_Archive_Averange1.Text = "#Mittelwert";
            this.lblFormHelp_Archive_Averange1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Min
            // 
            this.lblFormHelp_Archive_Min.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Min.Location = new System.Drawing.Point(260, 325);
            this.lblFormHelp_Archive_Min.Name = "lblFormHelp_Archive_Min";
            this.lblFormHelp_Archive_Min.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Min.TabIndex = 15;
            this.lblFormHelp_Archive_Min.Text = "#Minimum";
            this.lblFormHelp_Archive_Min.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Max
            // 
            this.lblFormHelp_Archive_Max.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Max.Location = new System.Drawing.Point(260, 355);
            this.lblFormHelp_Archive_Max.Name = "lblFormHelp_Archive_Max";
            this.lblFormHelp_Archive_Max.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Max.TabIndex = 16;
            this.lblFormHelp_Archive_Max.Text = "#Maximum";
            this.lblFormHelp_Archive_Max.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Integral
            // 
            this.lblFormHelp_Archive_Integral.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Integral.Location = new System.Drawing.Point(260, 387);
            this.lblFormHelp_Archive_Integral.Name = "lblFormHelp_Archive_Integral";
            this.lblFormHelp_Archive_Integral.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Integral.TabIndex = 17;
            this.lblFormHelp_Archive_Integral.Text = "#Integral";
            this.lblFormHelp_Archive_Integral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Integral1
            // 
            this.lblFormHelp_Archive_Integral1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Integral1.Location = new System.Drawing.Point(560, 387);
            this.lblFormHelp_Archive_Integral1.Name = "lblFormHelp_Archive_Integral1";
            this.lblFormHelp_Archive_Integral1.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Integral1.TabIndex = 20;
            this.lblFormHelp_Archive_Integral1.Text = "#Integral";
            this.lblFormHelp_Archive_Integral1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Max1
            // 
            this.lblFormHelp_Archive_Max1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Max1.Location = new System.Drawing.Point(560, 355);
            this.lblFormHelp_Archive_Max1.Name = "lblFormHelp_Archive_Max1";
            this.lblFormHelp_Archive_Max1.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Max1.TabIndex = 19;
            this.lblFormHelp_Archive_Max1.Text = "#Maximum";
            this.lblFormHelp_Archive_Max1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Archive_Min1
            // 
            this.lblFormHelp_Archive_Min1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_Archive_Min1.Location = new System.Drawing.Point(560, 325);
            this.lblFormHelp_Archive_Min1.Name = "lblFormHelp_Archive_Min1";
            this.lblFormHelp_Archive_Min1.Size = new System.Drawing.Size(90, 25);
            this.lblFormHelp_Archive_Min1.TabIndex = 18;
            this.lblFormHelp_Archive_Min1.Text = "#Minimum";
            this.lblFormHelp_Archive_Min1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormHelp_Archive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(871, 465);
            this.Controls.Add(this.lblFormHelp_Archive_Integral1);
            this.Controls.Add(this.lblFormHelp_Archive_Max1);
            this.Controls.Add(this.lblFormHelp_Archive_Min1);
            this.Controls.Add(this.lblFormHelp_Archive_Integral);
            this.Controls.Add(this.lblFormHelp_Archive_Max);
            this.Controls.Add(this.lblFormHelp_Archive_Min);
            this.Controls.Add(this.lblFormHelp_Archive_Averange1);
            this.Controls.Add(this.lblFormHelp_Archive_Averange);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lblFormHelp_Archive_AddDescription);
            this.Controls.Add(this.lblFormHelp_Archive_Description);
            this.Font = new System.Drawing.Font("Calibri", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Archive";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_Archive";
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblFormHelp_Archive_Description;
        private System.Windows.Forms.Label lblFormHelp_Archive_AddDescription;
        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.Label lblFormHelp_Archive_Averange;
        private System.Windows.Forms.Label lblFormHelp_Archive_Averange1;
        private System.Windows.Forms.Label lblFormHelp_Archive_Min;
        private System.Windows.Forms.Label lblFormHelp_Archive_Max;
        private System.Windows.Forms.Label lblFormHelp_Archive_Integral;
        private System.Windows.Forms.Label lblFormHelp_Archive_Integral1;
        private System.Windows.Forms.Label lblFormHelp_Archive_Max1;
        private System.Windows.Forms.Label lblFormHelp_Archive_Min1;

    }
}
