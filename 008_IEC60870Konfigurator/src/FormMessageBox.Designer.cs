using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
	public partial class FormMessageBox : System.Windows.Forms.Form
	{
        //Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        //Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.lblFormMessageBox_Main = new System.Windows.Forms.Label();
            this.btnFormMessageBox_Right = new System.Windows.Forms.Button();
            this.btnFormMessageBox_Left = new System.Windows.Forms.Button();
            this.btnFormMessageBox_Middle = new System.Windows.Forms.Button();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.plButton = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.plButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFormMessageBox_Main
            // 
            this.lblFormMessageBox_Main.BackColor = System.Drawing.Color.White;
            this.lblFormMessageBox_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFormMessageBox_Main.Location = new System.Drawing.Point(0, 0);
            this.lblFormMessageBox_Main.Name = "lblFormMessageBox_Main";
            this.lblFormMessageBox_Main.Size = new System.Drawing.Size(237, 62);
            this.lblFormMessageBox_Main.TabIndex = 0;
            this.lblFormMessageBox_Main.Text = "Text";
            this.lblFormMessageBox_Main.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnFormMessageBox_Right
            // 
            this.btnFormMessageBox_Right.Location = new System.Drawing.Point(200, 7);
            this.btnFormMessageBox_Right.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormMessageBox_Right.Name = "btnFormMessageBox_Right";
            this.btnFormMessageBox_Right.Size = new System.Drawing.Size(79, 26);
            this.btnFormMessageBox_Right.TabIndex = 1;
            this.btnFormMessageBox_Right.Text = "Right";
            this.btnFormMessageBox_Right.UseVisualStyleBackColor = true;
            this.btnFormMessageBox_Right.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnFormMessageBox_Left
            // 
            this.btnFormMessageBox_Left.Location = new System.Drawing.Point(12, 7);
            this.btnFormMessageBox_Left.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormMessageBox_Left.Name = "btnFormMessageBox_Left";
            this.btnFormMessageBox_Left.Size = new System.Drawing.Size(79, 26);
            this.btnFormMessageBox_Left.TabIndex = 2;
            this.btnFormMessageBox_Left.Text = "Lefft";
            this.btnFormMessageBox_Left.UseVisualStyleBackColor = true;
            this.btnFormMessageBox_Left.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnFormMessageBox_Middle
            // 
            this.btnFormMessageBox_Middle.Location = new System.Drawing.Point(106, 7);
            this.btnFormMessageBox_Middle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormMessageBox_Middle.Name = "btnFormMessageBox_Middle";
            this.btnFormMessageBox_Middle.Size = new System.Drawing.Size(79, 26);
            this.btnFormMessageBox_Middle.TabIndex = 3;
            this.btnFormMessageBox_Middle.Text = "Middle";
            this.btnFormMessageBox_Middle.UseVisualStyleBackColor = true;
            this.btnFormMessageBox_Middle.Click += new System.EventHandler(this.Button_Click);
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.Color.White;
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbIcon.Location = new System.Drawing.Point(237, 0);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(54, 62);
            this.pbIcon.TabIndex = 4;
            this.pbIcon.TabStop = false;
            // 
            // plButton
            // 
            this.plButton.Controls.Add(this.btnFormMessageBox_Middle);
            this.plButton.Controls.Add(this.btnFormMessageBox_Right);
            this.plButton.Controls.Add(this.btnFormMessageBox_Left);
            this.plButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plButton.Location = new System.Drawing.Point(0, 62);
            this.plButton.Name = "plButton";
            this.plButton.Size = new System.Drawing.Size(291, 37);
            this.plButton.TabIndex = 5;
            // 
            // FormMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(291, 99);
            this.Controls.Add(this.lblFormMessageBox_Main);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.plButton);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormMessageBox";
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.plButton.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		private Label lblFormMessageBox_Main;
		private Button btnFormMessageBox_Right;
		private Button btnFormMessageBox_Left;
		private Button btnFormMessageBox_Middle;
		private PictureBox pbIcon;
		private Panel plButton;
	}
}
