namespace IEC60870_Konfigurator.Help
{
    partial class FormHelp_103Feedback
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_103Feedback));
            this.lblFormHelp_103Feedback_Description = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Descriptio1 = new System.Windows.Forms.Label();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.lblFormHelp_103Feedback_ProDevice = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Client = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Status = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Busy1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Done = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Busy2 = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_TimeOff = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Busy3 = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Error1 = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_PosFeedback = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_Delay = new System.Windows.Forms.Label();
            this.lblFormHelp_103Feedback_NegFeedback = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFormHelp_103Feedback_Description
            // 
            this.lblFormHelp_103Feedback_Description.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFormHelp_103Feedback_Description.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblFormHelp_103Feedback_Description.Location = new System.Drawing.Point(0, 0);
            this.lblFormHelp_103Feedback_Description.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormHelp_103Feedback_Description.Name = "lblFormHelp_103Feedback_Description";
            this.lblFormHelp_103Feedback_Description.Size = new System.Drawing.Size(739, 42);
            this.lblFormHelp_103Feedback_Description.TabIndex = 11;
            this.lblFormHelp_103Feedback_Description.Text = "###";
            this.lblFormHelp_103Feedback_Description.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_103Feedback_Descriptio1
            // 
            this.lblFormHelp_103Feedback_Descriptio1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Descriptio1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblFormHelp_103Feedback_Descriptio1.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblFormHelp_103Feedback_Descriptio1.Location = new System.Drawing.Point(0, 568);
            this.lblFormHelp_103Feedback_Descriptio1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormHelp_103Feedback_Descriptio1.Name = "lblFormHelp_103Feedback_Descriptio1";
            this.lblFormHelp_103Feedback_Descriptio1.Size = new System.Drawing.Size(739, 42);
            this.lblFormHelp_103Feedback_Descriptio1.TabIndex = 12;
            this.lblFormHelp_103Feedback_Descriptio1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = System.Drawing.Color.White;
            this.pbHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbHelp.BackgroundImage")));
            this.pbHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbHelp.InitialImage = null;
            this.pbHelp.Location = new System.Drawing.Point(0, 42);
            this.pbHelp.Margin = new System.Windows.Forms.Padding(4);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(739, 526);
            this.pbHelp.TabIndex = 13;
            this.pbHelp.TabStop = false;
            // 
            // lblFormHelp_103Feedback_ProDevice
            // 
            this.lblFormHelp_103Feedback_ProDevice.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_ProDevice.Location = new System.Drawing.Point(282, 71);
            this.lblFormHelp_103Feedback_ProDevice.Name = "lblFormHelp_103Feedback_ProDevice";
            this.lblFormHelp_103Feedback_ProDevice.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_ProDevice.TabIndex = 14;
            this.lblFormHelp_103Feedback_ProDevice.Text = "#Schutzgerät";
            this.lblFormHelp_103Feedback_ProDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Client
            // 
            this.lblFormHelp_103Feedback_Client.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Client.Location = new System.Drawing.Point(78, 71);
            this.lblFormHelp_103Feedback_Client.Name = "lblFormHelp_103Feedback_Client";
            this.lblFormHelp_103Feedback_Client.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Client.TabIndex = 15;
            this.lblFormHelp_103Feedback_Client.Text = "Client";
            this.lblFormHelp_103Feedback_Client.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Status
            // 
            this.lblFormHelp_103Feedback_Status.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Status.Location = new System.Drawing.Point(410, 71);
            this.lblFormHelp_103Feedback_Status.Name = "lblFormHelp_103Feedback_Status";
            this.lblFormHelp_103Feedback_Status.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Status.TabIndex = 16;
            this.lblFormHelp_103Feedback_Status.Text = "Status";
            this.lblFormHelp_103Feedback_Status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Busy1
            // 
            this.lblFormHelp_103Feedback_Busy1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Busy1.Location = new System.Drawing.Point(410, 127);
            this.lblFormHelp_103Feedback_Busy1.Name = "lblFormHelp_103Feedback_Busy1";
            this.lblFormHelp_103Feedback_Busy1.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Busy1.TabIndex = 17;
            this.lblFormHelp_103Feedback_Busy1.Text = "BUSY";
            this.lblFormHelp_103Feedback_Busy1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Done
            // 
            this.lblFormHelp_103Feedback_Done.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Done.Location = new System.Drawing.Point(410, 239);
            this.lblFormHelp_103Feedback_Done.Name = "lblFormHelp_103Feedback_Done";
            this.lblFormHelp_103Feedback_Done.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Done.TabIndex = 18;
            this.lblFormHelp_103Feedback_Done.Text = "DONE";
            this.lblFormHelp_103Feedback_Done.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Busy2
            // 
            this.lblFormHelp_103Feedback_Busy2.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Busy2.Location = new System.Drawing.Point(410, 301);
            this.lblFormHelp_103Feedback_Busy2.Name = "lblFormHelp_103Feedback_Busy2";
            this.lblFormHelp_103Feedback_Busy2.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Busy2.TabIndex = 19;
            this.lblFormHelp_103Feedback_Busy2.Text = "BUSY";
            this.lblFormHelp_103Feedback_Busy2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_TimeOff
            // 
            this.lblFormHelp_103Feedback_TimeOff.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_TimeOff.Location = new System.Drawing.Point(410, 357);
            this.lblFormHelp_103Feedback_TimeOff.Name = "lblFormHelp_103Feedback_TimeOff";
            this.lblFormHelp_103Feedback_TimeOff.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_TimeOff.TabIndex = 20;
            this.lblFormHelp_103Feedback_TimeOff.Text = "TIME OFF";
            this.lblFormHelp_103Feedback_TimeOff.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Busy3
            // 
            this.lblFormHelp_103Feedback_Busy3.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Busy3.Location = new System.Drawing.Point(410, 424);
            this.lblFormHelp_103Feedback_Busy3.Name = "lblFormHelp_103Feedback_Busy3";
            this.lblFormHelp_103Feedback_Busy3.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Busy3.TabIndex = 21;
            this.lblFormHelp_103Feedback_Busy3.Text = "BUSY";
            this.lblFormHelp_103Feedback_Busy3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Error1
            // 
            this.lblFormHelp_103Feedback_Error1.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Error1.Location = new System.Drawing.Point(410, 518);
            this.lblFormHelp_103Feedback_Error1.Name = "lblFormHelp_103Feedback_Error1";
            this.lblFormHelp_103Feedback_Error1.Size = new System.Drawing.Size(110, 21);
            this.lblFormHelp_103Feedback_Error1.TabIndex = 22;
            this.lblFormHelp_103Feedback_Error1.Text = "ERROR";
            this.lblFormHelp_103Feedback_Error1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_PosFeedback
            // 
            this.lblFormHelp_103Feedback_PosFeedback.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_PosFeedback.ForeColor = System.Drawing.Color.Red;
            this.lblFormHelp_103Feedback_PosFeedback.Location = new System.Drawing.Point(206, 240);
            this.lblFormHelp_103Feedback_PosFeedback.Name = "lblFormHelp_103Feedback_PosFeedback";
            this.lblFormHelp_103Feedback_PosFeedback.Size = new System.Drawing.Size(186, 46);
            this.lblFormHelp_103Feedback_PosFeedback.TabIndex = 23;
            this.lblFormHelp_103Feedback_PosFeedback.Text = "#Positive Rückmeldung mit Übertragungsursache 20";
            this.lblFormHelp_103Feedback_PosFeedback.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_Delay
            // 
            this.lblFormHelp_103Feedback_Delay.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_Delay.ForeColor = System.Drawing.Color.Red;
            this.lblFormHelp_103Feedback_Delay.Location = new System.Drawing.Point(77, 367);
            this.lblFormHelp_103Feedback_Delay.Name = "lblFormHelp_103Feedback_Delay";
            this.lblFormHelp_103Feedback_Delay.Size = new System.Drawing.Size(213, 22);
            this.lblFormHelp_103Feedback_Delay.TabIndex = 24;
            this.lblFormHelp_103Feedback_Delay.Text = "#Bestätigung erfolgt verzögert";
            this.lblFormHelp_103Feedback_Delay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_103Feedback_NegFeedback
            // 
            this.lblFormHelp_103Feedback_NegFeedback.BackColor = System.Drawing.Color.White;
            this.lblFormHelp_103Feedback_NegFeedback.ForeColor = System.Drawing.Color.Red;
            this.lblFormHelp_103Feedback_NegFeedback.Location = new System.Drawing.Point(184, 541);
            this.lblFormHelp_103Feedback_NegFeedback.Name = "lblFormHelp_103Feedback_NegFeedback";
            this.lblFormHelp_103Feedback_NegFeedback.Size = new System.Drawing.Size(208, 46);
            this.lblFormHelp_103Feedback_NegFeedback.TabIndex = 25;
            this.lblFormHelp_103Feedback_NegFeedback.Text = "#Negative Rückmeldung mit Übertragungsursache 21";
            this.lblFormHelp_103Feedback_NegFeedback.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormHelp_103Feedback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(739, 610);
            this.Controls.Add(this.lblFormHelp_103Feedback_NegFeedback);
            this.Controls.Add(this.lblFormHelp_103Feedback_Delay);
            this.Controls.Add(this.lblFormHelp_103Feedback_PosFeedback);
            this.Controls.Add(this.lblFormHelp_103Feedback_Error1);
            this.Controls.Add(this.lblFormHelp_103Feedback_Busy3);
            this.Controls.Add(this.lblFormHelp_103Feedback_TimeOff);
            this.Controls.Add(this.lblFormHelp_103Feedback_Busy2);
            this.Controls.Add(this.lblFormHelp_103Feedback_Done);
            this.Controls.Add(this.lblFormHelp_103Feedback_Busy1);
            this.Controls.Add(this.lblFormHelp_103Feedback_Status);
            this.Controls.Add(this.lblFormHelp_103Feedback_Client);
            this.Controls.Add(this.lblFormHelp_103Feedback_ProDevice);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lblFormHelp_103Feedback_Descriptio1);
            this.Controls.Add(this.lblFormHelp_103Feedback_Description);
            this.Font = new System.Drawing.Font("Calibri", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_103Feedback";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_103Feedback";
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblFormHelp_103Feedback_Description;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Descriptio1;
        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_ProDevice;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Client;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Status;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Busy1;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Done;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Busy2;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_TimeOff;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Busy3;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Error1;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_PosFeedback;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_Delay;
        private System.Windows.Forms.Label lblFormHelp_103Feedback_NegFeedback;
    }
}
