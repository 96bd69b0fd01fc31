/*
 * Shows the GroupTrigger picture in a fixed-size dialog, with a legend label in a bottom-docked
 * panel. Once the controls are built, the title and the legend text come from language-model
 * lookups keyed by control Name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public class FormHelp_GroupTrig : Form
    {
        private IContainer components;
        private Label lblDNP3Value;
        private Label lblDescription;
        private PictureBox pbHelp;
        private Panel panel1;
        private Label lblHelp_GroupTrig;

        public FormHelp_GroupTrig()
        {
            // Creates the controls and sets their Name values, which the lookups below use as
            // keys.
            InitializeComponent();

            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);

            // Labels
            lblHelp_GroupTrig.Text = CGlobal.cLanguageModel.GetElementText(lblHelp_GroupTrig.Name);
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelp_GroupTrig));
            this.lblDNP3Value = new Label();
            this.lblDescription = new Label();
            this.panel1 = new Panel();
            this.lblHelp_GroupTrig = new Label();
            this.pbHelp = new PictureBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDNP3Value
            // 
            this.lblDNP3Value.AutoSize = true;
            this.lblDNP3Value.BackColor = Color.White;
            this.lblDNP3Value.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3Value.Location = new Point(176, 16);
            this.lblDNP3Value.Name = "lblDNP3Value";
            this.lblDNP3Value.Size = new Size(93, 13);
            this.lblDNP3Value.TabIndex = 6;
            this.lblDNP3Value.Text = "Nachsteuerzeit 2s";
            // 
            // lblDescription
            // 
            this.lblDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(834, 29);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.TextAlign = ContentAlignment.TopCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblHelp_GroupTrig);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 457);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(834, 129);
            this.panel1.TabIndex = 10;
            // 
            // lblHelp_GroupTrig
            // 
            this.lblHelp_GroupTrig.AutoSize = true;
            this.lblHelp_GroupTrig.Font = new Font("Calibri", 12F);
            this.lblHelp_GroupTrig.Location = new Point(12, 13);
            this.lblHelp_GroupTrig.Name = "lblHelp_GroupTrig";
            this.lblHelp_GroupTrig.Size = new Size(68, 19);
            this.lblHelp_GroupTrig.TabIndex = 1;
            this.lblHelp_GroupTrig.Text = "Legende:";
            this.lblHelp_GroupTrig.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = Color.White;
            this.pbHelp.BackgroundImage = IEC60870_Konfigurator.Properties.Resources.GroupTrigger;
            this.pbHelp.BackgroundImageLayout = ImageLayout.Zoom;
            this.pbHelp.InitialImage = null;
            this.pbHelp.Location = new Point(0, 29);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new Size(834, 428);
            this.pbHelp.TabIndex = 9;
            this.pbHelp.TabStop = false;
            // 
            // FormHelp_GroupTrig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(834, 586);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDNP3Value);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_GroupTrig";
            this.RightToLeftLayout = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
