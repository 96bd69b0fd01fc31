/*
 * Builds a fixed-size help dialog holding one label that fills the client area with padding. The
 * window title and the label text are both looked up in the language model by control name, so the
 * form carries no text of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    /// <summary>
    /// Help for the signal preprocessing of digital inputs (SignalPreprocess_Help), like FormHelp_Hysterese.
    /// </summary>
    public class FormHelp_DISignal : Form
    {
        private Label lblHelpDISignal_Desc;

        public FormHelp_DISignal()
        {
            this.lblHelpDISignal_Desc = new Label();
            // This name is the key for the text lookup at the end of the constructor, so it must
            // match an entry in the language model.
            this.lblHelpDISignal_Desc.Name = "lblHelpDISignal_Desc";
            this.lblHelpDISignal_Desc.Dock = DockStyle.Fill;
            this.lblHelpDISignal_Desc.Font = new Font("Calibri", 12F);
            this.lblHelpDISignal_Desc.Padding = new Padding(12);
            this.Controls.Add(this.lblHelpDISignal_Desc);
            this.ClientSize = new Size(640, 320);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // The form's Name is likewise the key for its title text.
            this.Name = "FormHelp_DISignal";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Icon = CGlobal.GetMyIcon();

            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            this.lblHelpDISignal_Desc.Text = CGlobal.cLanguageModel.GetElementText(this.lblHelpDISignal_Desc.Name);
        }
    }
}
