/*
 * A translated three-button question dialog: the constructor builds the controls, swaps their
 * texts for language-model entries and shows the system information icon, and one shared click
 * handler maps the left, middle and right buttons to Yes, No and Cancel before closing, so the
 * caller reads the choice from DialogResult.
 */
using System;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
	public partial class FormMessageBox : Form
    {
        public FormMessageBox()
        {
            // Must run before SetLanguage, which looks up texts by the control names this assigns.
            InitializeComponent();
            //Language
            SetLanguage();

            pbIcon.BackgroundImage = System.Drawing.SystemIcons.Information.ToBitmap();
        }
        //Sprache
        private void SetLanguage()
        {
            //Übersetze Meldungsfenster
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            lblFormMessageBox_Main.Text = CGlobal.cLanguageModel.GetElementText(lblFormMessageBox_Main.Name);
            btnFormMessageBox_Left.Text = CGlobal.cLanguageModel.GetElementText(btnFormMessageBox_Left.Name);
            btnFormMessageBox_Middle.Text = CGlobal.cLanguageModel.GetElementText(btnFormMessageBox_Middle.Name);
            // The right button reuses the "btnMain_Cancel" text rather than an entry keyed by its
            // own name.
            btnFormMessageBox_Right.Text = CGlobal.cLanguageModel.GetElementText("btnMain_Cancel");
        }
        //Button wurde gedrückt
        private void Button_Click(object sender, EventArgs e)
        {
            // The sender is compared by reference to tell the three buttons apart.
            if (sender == btnFormMessageBox_Left)
            {
                DialogResult = System.Windows.Forms.DialogResult.Yes;
            }
            else if (sender == btnFormMessageBox_Middle)
            {
                DialogResult = System.Windows.Forms.DialogResult.No;
            }
            else if (sender == btnFormMessageBox_Right)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            Close();
        }
	}
}
