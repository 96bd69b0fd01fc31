/*
 * Lets the user set three display options that are kept in static CIniFile settings. Load fills
 * every text by looking up the control's Name and sets the check boxes from CIniFile. Ok writes
 * the states back and sets DialogResult.OK before closing. Cancel closes without writing, so any
 * changes are dropped.
 */
using System;
using System.Windows.Forms;


namespace IEC60870_Konfigurator
{
    public partial class FormAnzeigeOptionen : Form
    {

        public FormAnzeigeOptionen()
        {
            InitializeComponent();

        }

        private void FormAnzeigeOptionen_Load(object sender, EventArgs e)
        {
            // The lookup key is the control's Name, so renaming a control in the designer changes
            // which text it gets.
            btnFormAnzeigeOptionen_Ok.Text = CGlobal.cLanguageModel.GetElementText(btnFormAnzeigeOptionen_Ok.Name);
            btnFormAnzeigeOptionen_Cancel.Text = CGlobal.cLanguageModel.GetElementText(btnFormAnzeigeOptionen_Cancel.Name);
            grpBoxAnzeigeOptionen.Text = CGlobal.cLanguageModel.GetElementText(grpBoxAnzeigeOptionen.Name);
            chkBoxAnzeigeOptionenByteAdr.Text = CGlobal.cLanguageModel.GetElementText(chkBoxAnzeigeOptionenByteAdr.Name);
            chkBoxAnzeigeOptionenDezimalAdr.Text = CGlobal.cLanguageModel.GetElementText(chkBoxAnzeigeOptionenDezimalAdr.Name);
            chkBoxAnzeigeOptionenKommentar.Text = CGlobal.cLanguageModel.GetElementText(chkBoxAnzeigeOptionenKommentar.Name);
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);



            // Read on each Load, so a reopened dialog shows the stored values rather than clicks
            // that were cancelled.
            chkBoxAnzeigeOptionenDezimalAdr.Checked = CIniFile.TreeViewDezimalAdr;
            chkBoxAnzeigeOptionenByteAdr.Checked = CIniFile.TreeViewByteAdr;
            chkBoxAnzeigeOptionenKommentar.Checked = CIniFile.TreeViewComment;

        }

        private void btnFormAnzeigeOptionen_Ok_Click(object sender, EventArgs e)
        {
            CIniFile.TreeViewDezimalAdr = chkBoxAnzeigeOptionenDezimalAdr.Checked;
            CIniFile.TreeViewByteAdr = chkBoxAnzeigeOptionenByteAdr.Checked;
            CIniFile.TreeViewComment = chkBoxAnzeigeOptionenKommentar.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnFormAnzeigeOptionen_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }


    }
}
