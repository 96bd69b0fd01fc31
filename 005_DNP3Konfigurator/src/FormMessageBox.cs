/*
 * Three-button dialog with an information icon. The title, message and left and middle button
 * texts are looked up in ClanguageModel by control name, and the right button reuses the shared
 * cancel text. Each click turns into a DialogResult and closes the form, so callers read the
 * choice from ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DNP3Konfigurator
{
    public partial class FormMessageBox : Form
    {

        public FormMessageBox()
        {
            InitializeComponent();
            // SetLanguage has to run after InitializeComponent, because it reads the Name values
            // the designer assigns to the controls.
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
            lblFormMessageBox_Main.Text = ClanguageModel.GetText(lblFormMessageBox_Main.Name);

            btnFormMessageBox_Left.Text = ClanguageModel.GetText(btnFormMessageBox_Left.Name);

            btnFormMessageBox_Middle.Text = ClanguageModel.GetText(btnFormMessageBox_Middle.Name);
            //Cancel
            btnFormMessageBox_Right.Text = ClanguageModel.GetText("btnMain_Cancel");

        }
        #region Button Events
        /// <summary>
        /// All three buttons are wired to this handler: left gives Yes, middle gives No and right
        /// gives Cancel, and then the form closes.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if ( sender == btnFormMessageBox_Left )
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if ( sender == btnFormMessageBox_Middle )
            {
                this.DialogResult = DialogResult.No;
            }
            else if ( sender == btnFormMessageBox_Right )
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }
        #endregion

    }
}
