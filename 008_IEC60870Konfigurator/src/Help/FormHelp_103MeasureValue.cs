/*
 * Shows a fixed help dialog on measured-value options and replaces its designer texts with
 * language-model entries, looked up by each control's Name.
 */
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public partial class FormHelp_103MeasureValue : Form
    {
        public FormHelp_103MeasureValue()
        {
            // Must run first: it creates the controls whose names and texts are read and
            // overwritten below.
            InitializeComponent();

            //Texte an die aktuelle Sprache anpassen
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            foreach (System.Windows.Forms.Control cElement in plFill.Controls)
            {
                // Exact type match, so only plain Labels directly inside plFill are translated;
                // the picture box is left as it is.
                if (cElement.GetType() == typeof(System.Windows.Forms.Label))
                {
                    cElement.Text = CGlobal.cLanguageModel.GetElementText(cElement.Name);
                }
            }

            this.lblFormHelp_103MeasureValue_MV1.Text = CGlobal.cLanguageModel.GetElementText(this.lblFormHelp_103MeasureValue_MV1.Name);
            this.lblFormHelp_103MeasureValue_MV2.Text = CGlobal.cLanguageModel.GetElementText(this.lblFormHelp_103MeasureValue_MV2.Name);
            this.lblFormHelp_103MeasureValue_MV3.Text = CGlobal.cLanguageModel.GetElementText(this.lblFormHelp_103MeasureValue_MV3.Name);

        }
    }
}
