/*
 * Shows a fixed help dialog for scaling: the caller's message and Y-axis text fill the designer
 * labels, the title and X-axis text come from ClanguageModel, and xAI selects the input or output
 * picture and axis labels.
 */
using System.Windows.Forms;

namespace DNP3Konfigurator
{
    public partial class FormHelp_Scaling : Form
    {
        public FormHelp_Scaling( string sMessage, string sScalingY, bool xAI )
        {
            InitializeComponent();
            //Title setzen
            this.Text = ClanguageModel.GetText( this.Name );
            //Textbeschreibung
            lblDescription.Text = sMessage;
            //Werte für Y-Achse
            lblPhyValue.Text = sScalingY;
            //What is X
            lblDNP3Value.Text = ClanguageModel.GetText( "sMsgScaling_X" );

            if ( xAI == true )
            {
                pbScaling.BackgroundImage = Properties.Resources.Hilfe_Skalierung_AI;
            }
            else
            {
                pbScaling.BackgroundImage = Properties.Resources.Hilfe_Skalierung_AO;
            }

            // For the output picture, the zero label is hidden and the designer's degree limits
            // are replaced by the 0 and 3000 (min−1) texts, so the labels match that picture.
            if ( xAI == false )
            {
                lblAI_0.Visible = false;
                lblDNP3ValueMin.Text = "0 (min−1)";
                lblDNP3ValueMax.Text = "3000 (min−1)";
            }
        }
    }
}
