namespace DNP3Konfigurator
{
    partial class FormMessageBox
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
            if ( disposing && (components != null) )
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
            this.lblFormMessageBox_Main = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.plButton = new System.Windows.Forms.Panel();
            this.btnFormMessageBox_Middle = new System.Windows.Forms.Button();
            this.btnFormMessageBox_Right = new System.Windows.Forms.Button();
            this.btnFormMessageBox_Left = new System.Windows.Forms.Button();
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
            this.lblFormMessageBox_Main.TabIndex = 6;
            this.lblFormMessageBox_Main.Text = "Text";
            this.lblFormMessageBox_Main.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.Color.White;
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbIcon.Location = new System.Drawing.Point(237, 0);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(54, 62);
            this.pbIcon.TabIndex = 7;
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
            this.plButton.TabIndex = 8;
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
            // FormMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(291, 99);
            this.Controls.Add(this.lblFormMessageBox_Main);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.plButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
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

        #endregion

        private System.Windows.Forms.Label lblFormMessageBox_Main;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Panel plButton;
        private System.Windows.Forms.Button btnFormMessageBox_Middle;
        private System.Windows.Forms.Button btnFormMessageBox_Right;
        private System.Windows.Forms.Button btnFormMessageBox_Left;
    }
}
