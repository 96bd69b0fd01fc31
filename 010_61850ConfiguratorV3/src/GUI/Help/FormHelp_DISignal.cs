/*
 * A fixed-size help dialog whose one label fills the client area; its title and text come from
 * CLanguageModel.
 */
#region ***** Includes *****
using System.Drawing;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
#endregion

namespace _61850ConfiguratorV3.GUI.Help
{
    /// <summary>
    /// Hilfe für die Vorverarbeitung digitaler Signale (Auswahl und Verzögerung)
    /// </summary>
    public class FormHelp_DISignal : Form
    {
        private Label lblHelpDISignal_Desc;

        public FormHelp_DISignal()
        {
            // This must run first: it creates the label and sets both Name values that the two
            // lookups below use.
            InitializeComponent();

            // As in FormHelp_Hysterese: the names are the translation keys.
            Text = CLanguageModel.GetText(Name);
            lblHelpDISignal_Desc.Text = CLanguageModel.GetText(lblHelpDISignal_Desc.Name);
        }

        private void InitializeComponent()
        {
            this.lblHelpDISignal_Desc = new Label();
            this.SuspendLayout();
            this.lblHelpDISignal_Desc.Dock = DockStyle.Fill;
            this.lblHelpDISignal_Desc.Font = new Font("Calibri", 12F);
            this.lblHelpDISignal_Desc.Name = "lblHelpDISignal_Desc";
            this.lblHelpDISignal_Desc.Padding = new Padding(12);
            this.ClientSize = new Size(600, 260);
            this.Controls.Add(this.lblHelpDISignal_Desc);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_DISignal";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
