/*
 * Shows a fixed-size help dialog with a hysteresis diagram image, overlay value labels and a
 * description panel at the top. After the designer layout is built, the constructor replaces the
 * window title and every Label's text with strings looked up by control name through
 * CLanguageModel.
 */
#region ***** Includes *****
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
#endregion

namespace _61850ConfiguratorV3.GUI.Help
{
    /// <summary>
    /// Hilfe für die Hysterese-Berechnung
    /// </summary>
    public class FormHelp_Hysterese : Form
    {
        #region "Fields"

        private IContainer components;
        private PictureBox pbHelp;
        private Label lblHelpHysterese_MV;
        private Label lblHelpHysterese_Hys;
        private Label lblHelpHysterese_Integ;
        private Label lblHelpHysterese_Desc;
        private Label lblHelpHysterese_Trans;
        private Panel plTop;

        #endregion

       #region "Initializer"

        /// <summary>
        /// Inits the <see cref="FormHelp_Hysterese"/> class.
        /// </summary>
        public FormHelp_Hysterese()
        {
            // Must run first so the controls and their Name values exist before any text is looked
            // up.
            InitializeComponent();

            // Name is "FormHelp_Hysterese" at this point, so this lookup overrides the designer
            // title.
            Text = CLanguageModel.GetText(Name);
            GetControls(this);
        }

        #endregion

        #region "Controlemethods"

        /// <summary>
        /// Fills the text by the ID-Name into the control
        /// </summary>
        /// <param name="cMainCtl">The c main CTL.</param>
        private void GetControls(Control cMainCtl)
        {
            foreach (Control c in cMainCtl.Controls)
            {
                // Exact type match, so only plain Labels are translated and other controls keep
                // their text.
                if (c.GetType() == typeof(Label))
                {
                    c.Text = CLanguageModel.GetText(c.Name);
                }

                // Recursion reaches nested controls, such as the description label inside plTop.
                GetControls(c);
            }
        }
        #endregion

        #region "Designer"

        /// <summary>
        /// Releases the used resources.
        /// </summary>
        /// <param name="disposing">true, if managed resources are to be released.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout of the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelp_Hysterese));
            this.pbHelp = new PictureBox();
            this.lblHelpHysterese_MV = new Label();
            this.lblHelpHysterese_Hys = new Label();
            this.lblHelpHysterese_Integ = new Label();
            this.lblHelpHysterese_Desc = new Label();
            this.lblHelpHysterese_Trans = new Label();
            this.plTop = new Panel();
            ((ISupportInitialize)(this.pbHelp)).BeginInit();
            this.plTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = Color.White;
            this.pbHelp.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.Hysterese;
            this.pbHelp.BackgroundImageLayout = ImageLayout.Zoom;
            this.pbHelp.Dock = DockStyle.Fill;
            this.pbHelp.Location = new Point(0, 89);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new Size(1025, 542);
            this.pbHelp.TabIndex = 9;
            this.pbHelp.TabStop = false;
            // 
            // lblHelpHysterese_MV
            // 
            this.lblHelpHysterese_MV.BackColor = Color.White;
            this.lblHelpHysterese_MV.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_MV.Location = new Point(131, 93);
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
            this.lblHelpHysterese_Hys.Location = new Point(132, 426);
            this.lblHelpHysterese_Hys.Name = "lblHelpHysterese_Hys";
            this.lblHelpHysterese_Hys.Size = new Size(125, 20);
            this.lblHelpHysterese_Hys.TabIndex = 11;
            this.lblHelpHysterese_Hys.Text = "#Hysterese: 750";
            this.lblHelpHysterese_Hys.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Integ
            // 
            this.lblHelpHysterese_Integ.BackColor = Color.White;
            this.lblHelpHysterese_Integ.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Integ.Location = new Point(268, 426);
            this.lblHelpHysterese_Integ.Name = "lblHelpHysterese_Integ";
            this.lblHelpHysterese_Integ.Size = new Size(206, 20);
            this.lblHelpHysterese_Integ.TabIndex = 12;
            this.lblHelpHysterese_Integ.Text = "#Integral der Abweichung: 131";
            this.lblHelpHysterese_Integ.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHelpHysterese_Desc
            // 
            this.lblHelpHysterese_Desc.Font = new Font("Calibri", 12F);
            this.lblHelpHysterese_Desc.Location = new Point(12, 0);
            this.lblHelpHysterese_Desc.Name = "lblHelpHysterese_Desc";
            this.lblHelpHysterese_Desc.Size = new Size(992, 86);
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
            this.lblHelpHysterese_Trans.Text = "#Report";
            this.lblHelpHysterese_Trans.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // plTop
            // 
            this.plTop.Controls.Add(this.lblHelpHysterese_Desc);
            this.plTop.Dock = DockStyle.Top;
            this.plTop.Location = new Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new Size(1025, 89);
            this.plTop.TabIndex = 16;
            // 
            // FormHelp_Hysterese
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1025, 631);
            this.Controls.Add(this.lblHelpHysterese_Trans);
            this.Controls.Add(this.lblHelpHysterese_Integ);
            this.Controls.Add(this.lblHelpHysterese_Hys);
            this.Controls.Add(this.lblHelpHysterese_MV);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.plTop);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Hysterese";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            ((ISupportInitialize)(this.pbHelp)).EndInit();
            this.plTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
