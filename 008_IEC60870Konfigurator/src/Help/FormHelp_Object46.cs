/*
 * Shows a fixed-size legend dialog for a timing picture stored in the form's resources. A bottom
 * panel pairs bold Q0, Q1, I0, I1, T1, T2 and T3 symbol labels with description labels, and a
 * time-unit caption sits at the picture's lower right. The constructor swaps the designer's German
 * defaults for language-model texts keyed by each control's Name. The symbol labels and
 * lblDNP3Value keep their designer text, and lblDescription stays empty.
 */
using IEC60870_Konfigurator.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public class FormHelp_Object46 : Form
    {
        private IContainer components;

        private Label lblDNP3Value;
        private Label lblDescription;
        private PictureBox pbHelp;
        private Panel panel1;
        private Label lblHelp_Legend;
        private Label lblHelp_T3;
        private Label lblHelp_Desc_T3;
        private Label lblHelp_T2;
        private Label lblHelp_Desc_T2;
        private Label lblHelp_T1;
        private Label lblHelp_Desc_T1;
        private Label lblHelp_I1;
        private Label lblHelp_Desc_I1;
        private Label lblHelp_I0;
        private Label lblHelp_Desc_I0;
        private Label lblHelp_Q1;
        private Label lblHelp_Desc_Q1;
        private Label lblHelp_Q0;
        private Label lblHelp_Desc_Q0;
        private Label lblHelp_UnitTime;

        public FormHelp_Object46()
        {
            InitializeComponent();

            // The Name is "FormHelp_Object46", so this lookup replaces the designer title
            // "FormHelp_Scaling".
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            lblHelp_Legend.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Legend.Name);
            lblHelp_Desc_Q0.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_Q0.Name);
            lblHelp_Desc_Q1.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_Q1.Name);
            lblHelp_Desc_I0.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_I0.Name);
            lblHelp_Desc_I1.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_I1.Name);
            lblHelp_Desc_T1.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_T1.Name);
            lblHelp_Desc_T2.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_T2.Name);
            lblHelp_Desc_T3.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_Desc_T3.Name);
            // This caption is added to Controls before pbHelp, so it stays in front of the docked
            // picture. Its top-right anchor keeps it at the picture's lower right.
            lblHelp_UnitTime.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_UnitTime.Name);
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so this null check stops Dispose from
            // throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows the reverse of add order. The bottom panel (129 px) and the top
        /// description (29 px) dock first, and pbHelp fills the remaining 834×428 area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_Object46));
            this.lblDNP3Value = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblHelp_T3 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_T3 = new System.Windows.Forms.Label();
            this.lblHelp_T2 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_T2 = new System.Windows.Forms.Label();
            this.lblHelp_T1 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_T1 = new System.Windows.Forms.Label();
            this.lblHelp_I1 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_I1 = new System.Windows.Forms.Label();
            this.lblHelp_I0 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_I0 = new System.Windows.Forms.Label();
            this.lblHelp_Q1 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_Q1 = new System.Windows.Forms.Label();
            this.lblHelp_Q0 = new System.Windows.Forms.Label();
            this.lblHelp_Desc_Q0 = new System.Windows.Forms.Label();
            this.lblHelp_Legend = new System.Windows.Forms.Label();
            this.lblHelp_UnitTime = new System.Windows.Forms.Label();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDNP3Value
            // 
            this.lblDNP3Value.AutoSize = true;
            this.lblDNP3Value.BackColor = System.Drawing.Color.White;
            this.lblDNP3Value.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3Value.Location = new System.Drawing.Point(176, 16);
            this.lblDNP3Value.Name = "lblDNP3Value";
            this.lblDNP3Value.Size = new System.Drawing.Size(93, 13);
            this.lblDNP3Value.TabIndex = 6;
            this.lblDNP3Value.Text = "Nachsteuerzeit 2s";
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(834, 29);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblHelp_T3);
            this.panel1.Controls.Add(this.lblHelp_Desc_T3);
            this.panel1.Controls.Add(this.lblHelp_T2);
            this.panel1.Controls.Add(this.lblHelp_Desc_T2);
            this.panel1.Controls.Add(this.lblHelp_T1);
            this.panel1.Controls.Add(this.lblHelp_Desc_T1);
            this.panel1.Controls.Add(this.lblHelp_I1);
            this.panel1.Controls.Add(this.lblHelp_Desc_I1);
            this.panel1.Controls.Add(this.lblHelp_I0);
            this.panel1.Controls.Add(this.lblHelp_Desc_I0);
            this.panel1.Controls.Add(this.lblHelp_Q1);
            this.panel1.Controls.Add(this.lblHelp_Desc_Q1);
            this.panel1.Controls.Add(this.lblHelp_Q0);
            this.panel1.Controls.Add(this.lblHelp_Desc_Q0);
            this.panel1.Controls.Add(this.lblHelp_Legend);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 457);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(834, 129);
            this.panel1.TabIndex = 10;
            // 
            // lblHelp_T3
            // 
            this.lblHelp_T3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_T3.Location = new System.Drawing.Point(445, 72);
            this.lblHelp_T3.Name = "lblHelp_T3";
            this.lblHelp_T3.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_T3.TabIndex = 14;
            this.lblHelp_T3.Text = "T3:";
            this.lblHelp_T3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_T3
            // 
            this.lblHelp_Desc_T3.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_T3.Location = new System.Drawing.Point(485, 72);
            this.lblHelp_Desc_T3.Name = "lblHelp_Desc_T3";
            this.lblHelp_Desc_T3.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_T3.TabIndex = 13;
            this.lblHelp_Desc_T3.Text = "Nachhaltezeit";
            this.lblHelp_Desc_T3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_T2
            // 
            this.lblHelp_T2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_T2.Location = new System.Drawing.Point(445, 49);
            this.lblHelp_T2.Name = "lblHelp_T2";
            this.lblHelp_T2.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_T2.TabIndex = 12;
            this.lblHelp_T2.Text = "T2:";
            this.lblHelp_T2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_T2
            // 
            this.lblHelp_Desc_T2.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_T2.Location = new System.Drawing.Point(485, 49);
            this.lblHelp_Desc_T2.Name = "lblHelp_Desc_T2";
            this.lblHelp_Desc_T2.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_T2.TabIndex = 11;
            this.lblHelp_Desc_T2.Text = "Ausführungszeit";
            this.lblHelp_Desc_T2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_T1
            // 
            this.lblHelp_T1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_T1.Location = new System.Drawing.Point(445, 26);
            this.lblHelp_T1.Name = "lblHelp_T1";
            this.lblHelp_T1.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_T1.TabIndex = 10;
            this.lblHelp_T1.Text = "T1:";
            this.lblHelp_T1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_T1
            // 
            this.lblHelp_Desc_T1.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_T1.Location = new System.Drawing.Point(485, 26);
            this.lblHelp_Desc_T1.Name = "lblHelp_Desc_T1";
            this.lblHelp_Desc_T1.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_T1.TabIndex = 9;
            this.lblHelp_Desc_T1.Text = "Überwachungszeit";
            this.lblHelp_Desc_T1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_I1
            // 
            this.lblHelp_I1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_I1.Location = new System.Drawing.Point(12, 95);
            this.lblHelp_I1.Name = "lblHelp_I1";
            this.lblHelp_I1.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_I1.TabIndex = 8;
            this.lblHelp_I1.Text = "I1:";
            this.lblHelp_I1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_I1
            // 
            this.lblHelp_Desc_I1.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_I1.Location = new System.Drawing.Point(52, 95);
            this.lblHelp_Desc_I1.Name = "lblHelp_Desc_I1";
            this.lblHelp_Desc_I1.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_I1.TabIndex = 7;
            this.lblHelp_Desc_I1.Text = "EIN-Meldung vom Rückmeldungsobjekt";
            this.lblHelp_Desc_I1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_I0
            // 
            this.lblHelp_I0.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_I0.Location = new System.Drawing.Point(12, 72);
            this.lblHelp_I0.Name = "lblHelp_I0";
            this.lblHelp_I0.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_I0.TabIndex = 6;
            this.lblHelp_I0.Text = "I0:";
            this.lblHelp_I0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_I0
            // 
            this.lblHelp_Desc_I0.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_I0.Location = new System.Drawing.Point(52, 72);
            this.lblHelp_Desc_I0.Name = "lblHelp_Desc_I0";
            this.lblHelp_Desc_I0.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_I0.TabIndex = 5;
            this.lblHelp_Desc_I0.Text = "AUS-Meldung vom Rückmeldungsobjekt";
            this.lblHelp_Desc_I0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Q1
            // 
            this.lblHelp_Q1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_Q1.Location = new System.Drawing.Point(12, 49);
            this.lblHelp_Q1.Name = "lblHelp_Q1";
            this.lblHelp_Q1.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_Q1.TabIndex = 4;
            this.lblHelp_Q1.Text = "Q1:";
            this.lblHelp_Q1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_Q1
            // 
            this.lblHelp_Desc_Q1.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_Q1.Location = new System.Drawing.Point(52, 49);
            this.lblHelp_Desc_Q1.Name = "lblHelp_Desc_Q1";
            this.lblHelp_Desc_Q1.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_Q1.TabIndex = 3;
            this.lblHelp_Desc_Q1.Text = "EIN-Zustand vom Befehlsobjekt";
            this.lblHelp_Desc_Q1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Q0
            // 
            this.lblHelp_Q0.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_Q0.Location = new System.Drawing.Point(12, 26);
            this.lblHelp_Q0.Name = "lblHelp_Q0";
            this.lblHelp_Q0.Size = new System.Drawing.Size(34, 23);
            this.lblHelp_Q0.TabIndex = 2;
            this.lblHelp_Q0.Text = "Q0:";
            this.lblHelp_Q0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Desc_Q0
            // 
            this.lblHelp_Desc_Q0.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_Desc_Q0.Location = new System.Drawing.Point(52, 26);
            this.lblHelp_Desc_Q0.Name = "lblHelp_Desc_Q0";
            this.lblHelp_Desc_Q0.Size = new System.Drawing.Size(268, 23);
            this.lblHelp_Desc_Q0.TabIndex = 1;
            this.lblHelp_Desc_Q0.Text = "AUS-Zustand vom Befehlsobjekt";
            this.lblHelp_Desc_Q0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_Legend
            // 
            this.lblHelp_Legend.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp_Legend.Location = new System.Drawing.Point(3, 3);
            this.lblHelp_Legend.Name = "lblHelp_Legend";
            this.lblHelp_Legend.Size = new System.Drawing.Size(100, 23);
            this.lblHelp_Legend.TabIndex = 0;
            this.lblHelp_Legend.Text = "Legende:";
            this.lblHelp_Legend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHelp_UnitTime
            // 
            this.lblHelp_UnitTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHelp_UnitTime.BackColor = System.Drawing.Color.White;
            this.lblHelp_UnitTime.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHelp_UnitTime.Location = new System.Drawing.Point(760, 431);
            this.lblHelp_UnitTime.Name = "lblHelp_UnitTime";
            this.lblHelp_UnitTime.Size = new System.Drawing.Size(78, 23);
            this.lblHelp_UnitTime.TabIndex = 9;
            this.lblHelp_UnitTime.Text = "Zeit [sek]";
            this.lblHelp_UnitTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = System.Drawing.Color.White;
            this.pbHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbHelp.BackgroundImage")));
            this.pbHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbHelp.Location = new System.Drawing.Point(0, 29);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(834, 428);
            this.pbHelp.TabIndex = 9;
            this.pbHelp.TabStop = false;
            // 
            // FormHelp_Object46
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 586);
            this.Controls.Add(this.lblHelp_UnitTime);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDNP3Value);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Object46";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
