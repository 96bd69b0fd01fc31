/*
 * Shows the Hysterese picture filling the dialog, with white labels placed over it at fixed
 * positions. Once the controls are built, the title and every label sitting directly on the form
 * get their text from the language model, keyed by control Name, so the designer texts are
 * overwritten.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public class FormHelp_Hysterese : Form
    {
        private IContainer components;
        private Label lblDNP3Value;
        private Label lblDescription;
        private PictureBox pbHelp;
        private Label lblHelpHysterese_MV;
        private Label lblHelpHysterese_Hys;
        private Label lblHelpHysterese_Integ;
        private Label lblHelpHysterese_Desc;
        private Label lblHelpHysterese_Trans;

        public FormHelp_Hysterese()
        {
            InitializeComponent();

            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);

            // Only the form's direct children are visited, and the exact-type test skips Label
            // subclasses. lblDNP3Value and lblDescription are looked up too.
            foreach (Control control in this.Controls)
            {
                if (control.GetType() == typeof(Label))
                {
                    control.Text = CGlobal.cLanguageModel.GetElementText(control.Name);
                }
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelp_Hysterese));
            this.lblDNP3Value = new Label();
            this.lblDescription = new Label();
            this.pbHelp = new PictureBox();
            this.lblHelpHysterese_MV = new Label();
            this.lblHelpHysterese_Hys = new Label();
            this.lblHelpHysterese_Integ = new Label();
            this.lblHelpHysterese_Desc = new Label();
            this.lblHelpHysterese_Trans = new Label();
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
            this.lblDescription.Dock = DockStyle.Top;
            this.lblDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(1025, 75);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.TextAlign = ContentAlignment.TopCenter;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = Color.White;
            this.pbHelp.BackgroundImage = IEC60870_Konfigurator.Properties.Resources.Hysterese;
            this.pbHelp.BackgroundImageLayout = ImageLayout.Zoom;
            this.pbHelp.Dock = DockStyle.Fill;
            this.pbHelp.Location = new Point(0, 75);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new Size(1025, 556);
            this.pbHelp.TabIndex = 9;
            this.pbHelp.TabStop = false;
            // 
            // lblHelpHysterese_MV
            // 
            this.lblHelpHysterese_MV.BackColor = Color.White;
            this.lblHelpHysterese_MV.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_MV.Location = new Point(122, 81);
            this.lblHelpHysterese_MV.Name = "lblHelpHysterese_MV";
            this.lblHelpHysterese_MV.Size = new Size(129, 20);
            this.lblHelpHysterese_MV.TabIndex = 4;
            this.lblHelpHysterese_MV.Text = "#Messwert: 512";
            this.lblHelpHysterese_MV.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Hys
            // 
            this.lblHelpHysterese_Hys.BackColor = Color.White;
            this.lblHelpHysterese_Hys.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Hys.Location = new Point(125, 422);
            this.lblHelpHysterese_Hys.Name = "lblHelpHysterese_Hys";
            this.lblHelpHysterese_Hys.Size = new Size(129, 20);
            this.lblHelpHysterese_Hys.TabIndex = 11;
            this.lblHelpHysterese_Hys.Text = "#Hysterese: 750";
            this.lblHelpHysterese_Hys.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Integ
            // 
            this.lblHelpHysterese_Integ.BackColor = Color.White;
            this.lblHelpHysterese_Integ.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Integ.Location = new Point(260, 422);
            this.lblHelpHysterese_Integ.Name = "lblHelpHysterese_Integ";
            this.lblHelpHysterese_Integ.Size = new Size(215, 20);
            this.lblHelpHysterese_Integ.TabIndex = 12;
            this.lblHelpHysterese_Integ.Text = "#Integral der Abweichung: 131";
            this.lblHelpHysterese_Integ.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Desc
            // 
            this.lblHelpHysterese_Desc.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Desc.Location = new Point(12, 9);
            this.lblHelpHysterese_Desc.Name = "lblHelpHysterese_Desc";
            this.lblHelpHysterese_Desc.Size = new Size(786, 57);
            this.lblHelpHysterese_Desc.TabIndex = 14;
            this.lblHelpHysterese_Desc.Text = resources.GetString("lblHelpHysterese_Desc.Text");
            this.lblHelpHysterese_Desc.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Trans
            // 
            this.lblHelpHysterese_Trans.BackColor = Color.White;
            this.lblHelpHysterese_Trans.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Trans.Location = new Point(484, 611);
            this.lblHelpHysterese_Trans.Name = "lblHelpHysterese_Trans";
            this.lblHelpHysterese_Trans.Size = new Size(215, 20);
            this.lblHelpHysterese_Trans.TabIndex = 15;
            this.lblHelpHysterese_Trans.Text = "#spontane Übertragung";
            this.lblHelpHysterese_Trans.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormHelp_Hysterese
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1025, 631);
            this.Controls.Add(this.lblHelpHysterese_Trans);
            this.Controls.Add(this.lblHelpHysterese_Desc);
            this.Controls.Add(this.lblHelpHysterese_Integ);
            this.Controls.Add(this.lblHelpHysterese_Hys);
            this.Controls.Add(this.lblHelpHysterese_MV);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDNP3Value);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Hysterese";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            ((ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
