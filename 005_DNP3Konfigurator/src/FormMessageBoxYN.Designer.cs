namespace DNP3Konfigurator
{
    partial class FormMessageBoxYN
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
            this.lblFormMessageBoxYN_Main = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.plButton = new System.Windows.Forms.Panel();
            this.btnFormMessageBoxYN_Middle = new System.Windows.Forms.Button();
            this.btnFormMessageBoxYN_Right = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.plButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFormMessageBoxYN_Main
            // 
            this.lblFormMessageBoxYN_Main.BackColor = System.Drawing.Color.White;
            this.lblFormMessageBoxYN_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFormMessageBoxYN_Main.Location = new System.Drawing.Point(0, 0);
            this.lblFormMessageBoxYN_Main.Name = "lblFormMessageBoxYN_Main";
            this.lblFormMessageBoxYN_Main.Size = new System.Drawing.Size(180, 72);
            this.lblFormMessageBoxYN_Main.TabIndex = 6;
            this.lblFormMessageBoxYN_Main.Text = "Text";
            this.lblFormMessageBoxYN_Main.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.Color.White;
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbIcon.Location = new System.Drawing.Point(180, 0);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(54, 72);
            this.pbIcon.TabIndex = 7;
            this.pbIcon.TabStop = false;
            // 
            // plButton
            // 
            this.plButton.Controls.Add(this.btnFormMessageBoxYN_Middle);
            this.plButton.Controls.Add(this.btnFormMessageBoxYN_Right);
            this.plButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plButton.Location = new System.Drawing.Point(0, 72);
            this.plButton.Name = "plButton";
            this.plButton.Size = new System.Drawing.Size(234, 37);
            this.plButton.TabIndex = 8;
            // 
            // btnFormMessageBoxYN_Middle
            // 
            this.btnFormMessageBoxYN_Middle.Location = new System.Drawing.Point(31, 7);
            this.btnFormMessageBoxYN_Middle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormMessageBoxYN_Middle.Name = "btnFormMessageBoxYN_Middle";
            this.btnFormMessageBoxYN_Middle.Size = new System.Drawing.Size(79, 26);
            this.btnFormMessageBoxYN_Middle.TabIndex = 3;
            this.btnFormMessageBoxYN_Middle.Text = "Middle";
            this.btnFormMessageBoxYN_Middle.UseVisualStyleBackColor = true;
            this.btnFormMessageBoxYN_Middle.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnFormMessageBoxYN_Right
            // 
            this.btnFormMessageBoxYN_Right.Location = new System.Drawing.Point(125, 7);
            this.btnFormMessageBoxYN_Right.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormMessageBoxYN_Right.Name = "btnFormMessageBoxYN_Right";
            this.btnFormMessageBoxYN_Right.Size = new System.Drawing.Size(79, 26);
            this.btnFormMessageBoxYN_Right.TabIndex = 1;
            this.btnFormMessageBoxYN_Right.Text = "Right";
            this.btnFormMessageBoxYN_Right.UseVisualStyleBackColor = true;
            this.btnFormMessageBoxYN_Right.Click += new System.EventHandler(this.Button_Click);
            // 
            // FormMessageBoxYN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(234, 109);
            this.Controls.Add(this.lblFormMessageBoxYN_Main);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.plButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageBoxYN";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormMessageBox";
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.plButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblFormMessageBoxYN_Main;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Panel plButton;
        private System.Windows.Forms.Button btnFormMessageBoxYN_Middle;
        private System.Windows.Forms.Button btnFormMessageBoxYN_Right;
    }
}
