/*
 * Shows a fixed help dialog about archive values: an image between a top and a bottom description,
 * with all visible texts taken from the global language model. The title and both descriptions are
 * looked up by control name; the eight caption labels over the image, two columns of four, use
 * fixed message keys instead.
 */
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public partial class FormHelp_Archive : Form
    {
        public FormHelp_Archive()
        {
            // Creates the labels first; the assignments below would otherwise hit null controls.
            InitializeComponent();

            //Texte an die aktuelle Sprache anpassen
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            this.lblFormHelp_Archive_Description.Text = CGlobal.cLanguageModel.GetElementText(this.lblFormHelp_Archive_Description. Name);
            this.lblFormHelp_Archive_AddDescription.Text = CGlobal.cLanguageModel.GetElementText(this.lblFormHelp_Archive_AddDescription.Name);
            // Each key feeds both columns, so the labels of a pair always show the same caption.
            this.lblFormHelp_Archive_Averange.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Averange");
            this.lblFormHelp_Archive_Averange1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Averange");
            this.lblFormHelp_Archive_Min.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Minimum");
            this.lblFormHelp_Archive_Min1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Minimum");
            this.lblFormHelp_Archive_Max.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Maximum");
            this.lblFormHelp_Archive_Max1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Maximum");
            this.lblFormHelp_Archive_Integral.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Integral");
            this.lblFormHelp_Archive_Integral1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Integral");
        }
    }
}
