/*
 * Two-button version of the information dialog. The title, message and middle-button text come
 * from ClanguageModel by control name, and the right button uses the shared cancel text. The
 * clicked button becomes the DialogResult before the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DNP3Konfigurator
{
    public partial class FormMessageBoxYN : Form
    {

        public FormMessageBoxYN()
        {
            InitializeComponent();
            SetLanguage();
            pbIcon.BackgroundImage = SystemIcons.Information.ToBitmap();

        }
        /// <summary>
        /// Texte in der Sprache setzen
        /// </summary>
        private void SetLanguage()
        {
            //Form
            this.Text = ClanguageModel.GetText(this.Name);

            //Message
            lblFormMessageBoxYN_Main.Text = ClanguageModel.GetText(lblFormMessageBoxYN_Main.Name);

            btnFormMessageBoxYN_Middle.Text = ClanguageModel.GetText(btnFormMessageBoxYN_Middle.Name);
            //Cancel
            btnFormMessageBoxYN_Right.Text = ClanguageModel.GetText("btnMain_Cancel");

        }
        #region Button Events
        /// <summary>
        /// Both buttons share this handler: middle gives Yes and right gives Cancel, so No is never
        /// returned and a caller only needs to test for Yes.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if ( sender == btnFormMessageBoxYN_Middle )
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if ( sender == btnFormMessageBoxYN_Right )
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }
        #endregion

    }
}
