namespace IEC61850Konfigurator.Forms
{
    partial class uiStatusLine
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblBottomLablel7 = new System.Windows.Forms.Label();
            this.tbxBottomBox7 = new System.Windows.Forms.TextBox();
            this.lblBottomLablel6 = new System.Windows.Forms.Label();
            this.tbxBottomBox6 = new System.Windows.Forms.TextBox();
            this.lblBottomLablel5 = new System.Windows.Forms.Label();
            this.lblBottomLablel4 = new System.Windows.Forms.Label();
            this.lblBottomLablel3 = new System.Windows.Forms.Label();
            this.lblBottomLablel2 = new System.Windows.Forms.Label();
            this.lblBottomLablel1 = new System.Windows.Forms.Label();
            this.tbxBottomBox5 = new System.Windows.Forms.TextBox();
            this.tbxBottomBox4 = new System.Windows.Forms.TextBox();
            this.tbxBottomBox3 = new System.Windows.Forms.TextBox();
            this.tbxBottomBox2 = new System.Windows.Forms.TextBox();
            this.tbxBottomBox1 = new System.Windows.Forms.TextBox();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblBottomLablel7
            // 
            this.lblBottomLablel7.BackColor = System.Drawing.Color.Transparent;
            this.lblBottomLablel7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel7.Location = new System.Drawing.Point(758, 0);
            this.lblBottomLablel7.Name = "lblBottomLablel7";
            this.lblBottomLablel7.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel7.TabIndex = 63;
            this.lblBottomLablel7.Text = " ";
            this.lblBottomLablel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxBottomBox7
            // 
            this.tbxBottomBox7.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox7.Location = new System.Drawing.Point(758, 21);
            this.tbxBottomBox7.Name = "tbxBottomBox7";
            this.tbxBottomBox7.ReadOnly = true;
            this.tbxBottomBox7.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox7.TabIndex = 56;
            // 
            // lblBottomLablel6
            // 
            this.lblBottomLablel6.BackColor = System.Drawing.Color.Transparent;
            this.lblBottomLablel6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel6.Location = new System.Drawing.Point(632, 0);
            this.lblBottomLablel6.Name = "lblBottomLablel6";
            this.lblBottomLablel6.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel6.TabIndex = 62;
            this.lblBottomLablel6.Text = " ";
            this.lblBottomLablel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxBottomBox6
            // 
            this.tbxBottomBox6.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox6.Location = new System.Drawing.Point(632, 21);
            this.tbxBottomBox6.Name = "tbxBottomBox6";
            this.tbxBottomBox6.ReadOnly = true;
            this.tbxBottomBox6.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox6.TabIndex = 55;
            // 
            // lblBottomLablel5
            // 
            this.lblBottomLablel5.BackColor = System.Drawing.Color.Transparent;
            this.lblBottomLablel5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel5.Location = new System.Drawing.Point(506, 0);
            this.lblBottomLablel5.Name = "lblBottomLablel5";
            this.lblBottomLablel5.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel5.TabIndex = 61;
            this.lblBottomLablel5.Text = " ";
            this.lblBottomLablel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBottomLablel4
            // 
            this.lblBottomLablel4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel4.Location = new System.Drawing.Point(380, 0);
            this.lblBottomLablel4.Name = "lblBottomLablel4";
            this.lblBottomLablel4.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel4.TabIndex = 60;
            this.lblBottomLablel4.Text = " ";
            this.lblBottomLablel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBottomLablel3
            // 
            this.lblBottomLablel3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel3.Location = new System.Drawing.Point(254, 2);
            this.lblBottomLablel3.Name = "lblBottomLablel3";
            this.lblBottomLablel3.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel3.TabIndex = 59;
            this.lblBottomLablel3.Text = " ";
            this.lblBottomLablel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBottomLablel2
            // 
            this.lblBottomLablel2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel2.Location = new System.Drawing.Point(128, 0);
            this.lblBottomLablel2.Name = "lblBottomLablel2";
            this.lblBottomLablel2.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel2.TabIndex = 58;
            this.lblBottomLablel2.Text = " ";
            this.lblBottomLablel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBottomLablel1
            // 
            this.lblBottomLablel1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomLablel1.Location = new System.Drawing.Point(2, 0);
            this.lblBottomLablel1.Name = "lblBottomLablel1";
            this.lblBottomLablel1.Size = new System.Drawing.Size(120, 16);
            this.lblBottomLablel1.TabIndex = 57;
            this.lblBottomLablel1.Text = " ";
            this.lblBottomLablel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxBottomBox5
            // 
            this.tbxBottomBox5.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox5.Location = new System.Drawing.Point(506, 21);
            this.tbxBottomBox5.Name = "tbxBottomBox5";
            this.tbxBottomBox5.ReadOnly = true;
            this.tbxBottomBox5.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox5.TabIndex = 54;
            // 
            // tbxBottomBox4
            // 
            this.tbxBottomBox4.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox4.Location = new System.Drawing.Point(380, 21);
            this.tbxBottomBox4.Name = "tbxBottomBox4";
            this.tbxBottomBox4.ReadOnly = true;
            this.tbxBottomBox4.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox4.TabIndex = 53;
            // 
            // tbxBottomBox3
            // 
            this.tbxBottomBox3.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox3.Location = new System.Drawing.Point(254, 21);
            this.tbxBottomBox3.Name = "tbxBottomBox3";
            this.tbxBottomBox3.ReadOnly = true;
            this.tbxBottomBox3.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox3.TabIndex = 52;
            // 
            // tbxBottomBox2
            // 
            this.tbxBottomBox2.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox2.Location = new System.Drawing.Point(128, 21);
            this.tbxBottomBox2.Name = "tbxBottomBox2";
            this.tbxBottomBox2.ReadOnly = true;
            this.tbxBottomBox2.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox2.TabIndex = 51;
            // 
            // tbxBottomBox1
            // 
            this.tbxBottomBox1.BackColor = System.Drawing.Color.Gainsboro;
            this.tbxBottomBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxBottomBox1.Location = new System.Drawing.Point(2, 21);
            this.tbxBottomBox1.Name = "tbxBottomBox1";
            this.tbxBottomBox1.ReadOnly = true;
            this.tbxBottomBox1.Size = new System.Drawing.Size(120, 22);
            this.tbxBottomBox1.TabIndex = 50;
            // 
            // ttTooltip
            // 
            this.ttTooltip.AutoPopDelay = 5000;
            this.ttTooltip.InitialDelay = 5;
            this.ttTooltip.ReshowDelay = 10;
            // 
            // uiStatusLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblBottomLablel7);
            this.Controls.Add(this.tbxBottomBox7);
            this.Controls.Add(this.lblBottomLablel6);
            this.Controls.Add(this.tbxBottomBox6);
            this.Controls.Add(this.lblBottomLablel5);
            this.Controls.Add(this.lblBottomLablel4);
            this.Controls.Add(this.lblBottomLablel3);
            this.Controls.Add(this.lblBottomLablel2);
            this.Controls.Add(this.lblBottomLablel1);
            this.Controls.Add(this.tbxBottomBox5);
            this.Controls.Add(this.tbxBottomBox4);
            this.Controls.Add(this.tbxBottomBox3);
            this.Controls.Add(this.tbxBottomBox2);
            this.Controls.Add(this.tbxBottomBox1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "uiStatusLine";
            this.Size = new System.Drawing.Size(885, 47);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblBottomLablel7;
        private System.Windows.Forms.TextBox tbxBottomBox7;
        private System.Windows.Forms.Label lblBottomLablel6;
        private System.Windows.Forms.TextBox tbxBottomBox6;
        private System.Windows.Forms.Label lblBottomLablel5;
        private System.Windows.Forms.Label lblBottomLablel4;
        private System.Windows.Forms.Label lblBottomLablel3;
        private System.Windows.Forms.Label lblBottomLablel2;
        private System.Windows.Forms.Label lblBottomLablel1;
        private System.Windows.Forms.TextBox tbxBottomBox5;
        private System.Windows.Forms.TextBox tbxBottomBox4;
        private System.Windows.Forms.TextBox tbxBottomBox3;
        private System.Windows.Forms.TextBox tbxBottomBox2;
        private System.Windows.Forms.TextBox tbxBottomBox1;
        private System.Windows.Forms.ToolTip ttTooltip;
    }
}
