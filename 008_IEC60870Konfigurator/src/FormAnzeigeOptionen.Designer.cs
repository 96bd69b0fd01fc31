namespace IEC60870_Konfigurator
{
    partial class FormAnzeigeOptionen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAnzeigeOptionen));
            this.btnFormAnzeigeOptionen_Cancel = new System.Windows.Forms.Button();
            this.btnFormAnzeigeOptionen_Ok = new System.Windows.Forms.Button();
            this.grpBoxAnzeigeOptionen = new System.Windows.Forms.GroupBox();
            this.chkBoxAnzeigeOptionenKommentar = new System.Windows.Forms.CheckBox();
            this.chkBoxAnzeigeOptionenByteAdr = new System.Windows.Forms.CheckBox();
            this.chkBoxAnzeigeOptionenDezimalAdr = new System.Windows.Forms.CheckBox();
            this.grpBoxAnzeigeOptionen.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnFormAnzeigeOptionen_Cancel
            // 
            this.btnFormAnzeigeOptionen_Cancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFormAnzeigeOptionen_Cancel.Location = new System.Drawing.Point(12, 131);
            this.btnFormAnzeigeOptionen_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormAnzeigeOptionen_Cancel.Name = "btnFormAnzeigeOptionen_Cancel";
            this.btnFormAnzeigeOptionen_Cancel.Size = new System.Drawing.Size(95, 28);
            this.btnFormAnzeigeOptionen_Cancel.TabIndex = 64;
            this.btnFormAnzeigeOptionen_Cancel.Text = "#Abbrechen";
            this.btnFormAnzeigeOptionen_Cancel.UseVisualStyleBackColor = true;
            this.btnFormAnzeigeOptionen_Cancel.Click += new System.EventHandler(this.btnFormAnzeigeOptionen_Cancel_Click);
            // 
            // btnFormAnzeigeOptionen_Ok
            // 
            this.btnFormAnzeigeOptionen_Ok.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFormAnzeigeOptionen_Ok.Location = new System.Drawing.Point(287, 131);
            this.btnFormAnzeigeOptionen_Ok.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFormAnzeigeOptionen_Ok.Name = "btnFormAnzeigeOptionen_Ok";
            this.btnFormAnzeigeOptionen_Ok.Size = new System.Drawing.Size(95, 28);
            this.btnFormAnzeigeOptionen_Ok.TabIndex = 63;
            this.btnFormAnzeigeOptionen_Ok.Text = "#Ok";
            this.btnFormAnzeigeOptionen_Ok.UseVisualStyleBackColor = true;
            this.btnFormAnzeigeOptionen_Ok.Click += new System.EventHandler(this.btnFormAnzeigeOptionen_Ok_Click);
            // 
            // grpBoxAnzeigeOptionen
            // 
            this.grpBoxAnzeigeOptionen.Controls.Add(this.chkBoxAnzeigeOptionenKommentar);
            this.grpBoxAnzeigeOptionen.Controls.Add(this.chkBoxAnzeigeOptionenByteAdr);
            this.grpBoxAnzeigeOptionen.Controls.Add(this.chkBoxAnzeigeOptionenDezimalAdr);
            this.grpBoxAnzeigeOptionen.Location = new System.Drawing.Point(12, 12);
            this.grpBoxAnzeigeOptionen.Name = "grpBoxAnzeigeOptionen";
            this.grpBoxAnzeigeOptionen.Size = new System.Drawing.Size(370, 108);
            this.grpBoxAnzeigeOptionen.TabIndex = 65;
            this.grpBoxAnzeigeOptionen.TabStop = false;
            this.grpBoxAnzeigeOptionen.Text = "#Optionen";
            // 
            // chkBoxAnzeigeOptionenKommentar
            // 
            this.chkBoxAnzeigeOptionenKommentar.AutoSize = true;
            this.chkBoxAnzeigeOptionenKommentar.Location = new System.Drawing.Point(6, 77);
            this.chkBoxAnzeigeOptionenKommentar.Name = "chkBoxAnzeigeOptionenKommentar";
            this.chkBoxAnzeigeOptionenKommentar.Size = new System.Drawing.Size(175, 20);
            this.chkBoxAnzeigeOptionenKommentar.TabIndex = 2;
            this.chkBoxAnzeigeOptionenKommentar.Text = "#Anzeige von Kommentar";
            this.chkBoxAnzeigeOptionenKommentar.UseVisualStyleBackColor = true;
            // 
            // chkBoxAnzeigeOptionenByteAdr
            // 
            this.chkBoxAnzeigeOptionenByteAdr.AutoSize = true;
            this.chkBoxAnzeigeOptionenByteAdr.Location = new System.Drawing.Point(6, 51);
            this.chkBoxAnzeigeOptionenByteAdr.Name = "chkBoxAnzeigeOptionenByteAdr";
            this.chkBoxAnzeigeOptionenByteAdr.Size = new System.Drawing.Size(206, 20);
            this.chkBoxAnzeigeOptionenByteAdr.TabIndex = 1;
            this.chkBoxAnzeigeOptionenByteAdr.Text = "#Anzeige der Adresse in Bytes";
            this.chkBoxAnzeigeOptionenByteAdr.UseVisualStyleBackColor = true;
            // 
            // chkBoxAnzeigeOptionenDezimalAdr
            // 
            this.chkBoxAnzeigeOptionenDezimalAdr.AutoSize = true;
            this.chkBoxAnzeigeOptionenDezimalAdr.Location = new System.Drawing.Point(7, 25);
            this.chkBoxAnzeigeOptionenDezimalAdr.Name = "chkBoxAnzeigeOptionenDezimalAdr";
            this.chkBoxAnzeigeOptionenDezimalAdr.Size = new System.Drawing.Size(266, 20);
            this.chkBoxAnzeigeOptionenDezimalAdr.TabIndex = 0;
            this.chkBoxAnzeigeOptionenDezimalAdr.Text = "#Anzeige der Adresse im dezimaler Form";
            this.chkBoxAnzeigeOptionenDezimalAdr.UseVisualStyleBackColor = true;
            // 
            // FormAnzeigeOptionen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(394, 172);
            this.Controls.Add(this.grpBoxAnzeigeOptionen);
            this.Controls.Add(this.btnFormAnzeigeOptionen_Cancel);
            this.Controls.Add(this.btnFormAnzeigeOptionen_Ok);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAnzeigeOptionen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "#FormAnzeigeOptionen";
            this.Load += new System.EventHandler(this.FormAnzeigeOptionen_Load);
            this.grpBoxAnzeigeOptionen.ResumeLayout(false);
            this.grpBoxAnzeigeOptionen.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnFormAnzeigeOptionen_Cancel;
        private System.Windows.Forms.Button btnFormAnzeigeOptionen_Ok;
        private System.Windows.Forms.GroupBox grpBoxAnzeigeOptionen;
        private System.Windows.Forms.CheckBox chkBoxAnzeigeOptionenKommentar;
        private System.Windows.Forms.CheckBox chkBoxAnzeigeOptionenByteAdr;
        private System.Windows.Forms.CheckBox chkBoxAnzeigeOptionenDezimalAdr;
    }
}
