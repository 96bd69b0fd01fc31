/*
 * Lets the user insert several copies of the selected client object next to it in the
 * configuration tree. The constructor builds the controls, applies localized texts, then Init
 * copies the selected node's name and InfoNumber into the dialog. On Ok, Button_Click creates as
 * many new nodes as the count spinner shows under the selected node's parent, each with a
 * consecutive info number. Cancel only closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
    public partial class FormMultiObject103 : Form
    {
        private const uint C_MAX_INFOOBJ_COUNT = 1000;

        private TreeView _tvKonfigRef;

        public FormMultiObject103(TreeView tvRef)
        {
            InitializeComponent();
            SetLanguage();

            _tvKonfigRef = tvRef;

            // Init reads _tvKonfigRef, so the tree reference must be stored before this call.
            Init();
        }


        private void Init()
        {
            if (_tvKonfigRef != null)
            {
                // This is an exact type match, so subclasses are not picked up; for any other
                // selection the designer defaults stay (name label text, count 10, start 255).
                if (_tvKonfigRef.SelectedNode.GetType() == typeof(IEC60870.CObjectClient103))
                {
                    IEC60870.CObjectClient103 cTempNode = (IEC60870.CObjectClient103)_tvKonfigRef.SelectedNode;
                    lblObjectName.Text = cTempNode.sNodeName;

                    IEC60870.CProperty cProp = cTempNode.Properties.Find(x => x.gtyXMLSave.sName == "InfoNumber");

                    // The spinner's Maximum is 255 and its Minimum defaults to 0, so the stored
                    // value must fall in that range.
                    tbxTotal.Value = Convert.ToInt32(cProp.gtyValue.sValue);
                }
            }
        }


        private void SetLanguage()
        {
            this.Text = CGlobal.cLanguageModel.GetElementText("FormMultiObject");


            /// strings
            lblFormMultiObject103_StartInfoNr.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject103_StartInfoNr.Name);
            ttTooltip.SetToolTip(lblFormMultiObject103_StartInfoNr, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject103_StartInfoNr.Name));

            lblFormMultiObject_Type.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_Type.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_Type, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_Type.Name));

            lblFormMultiObject_Count.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_Count.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_Count, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_Count.Name));

            btnMain_Cancel.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Cancel.Name);
            ttTooltip.SetToolTip(btnMain_Cancel, CGlobal.cLanguageModel.GetElementToolTip(btnMain_Cancel.Name));

            btnMain_Ok.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Ok.Name);
            ttTooltip.SetToolTip(btnMain_Ok, CGlobal.cLanguageModel.GetElementToolTip(btnMain_Ok.Name));

            // The start-number spinner reuses its label's tooltip text.
            ttTooltip.SetToolTip(tbxTotal, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject103_StartInfoNr.Name));




        }


        private void Button_Click(object sender, EventArgs e)
        {
            uint uiCounter = 0;
            uint uiStartInfoNr = Convert.ToUInt32(tbxTotal.Value);


            if (sender == btnMain_Ok)
            {
                if (_tvKonfigRef != null)
                {
                    /// Kopierenschleife mit neuer Info Nr. 
                    for (uint i = 0; i < tbxCount.Value; i++)
                    {
                        IEC60870.CObjectClient103 cNew = new IEC60870.CObjectClient103(
                            lblObjectName.Text,
                            _tvKonfigRef.SelectedNode.Parent,
                            (IEC60870.CConfiguration)_tvKonfigRef.Nodes[0],
                            "");


                        // Counts up from the start number; with start 250 and count 10 this gives
                        // 250 through 259.
                        uiCounter = uiStartInfoNr + i;

                        IEC60870.CProperty cTempProp = cNew.Properties.Find(y => y.gtyXMLSave.sName == "InfoNumber");
                        // Masking keeps only the low byte, so 256 through 259 are stored as 0
                        // through 3.
                        cTempProp.gtyValue.sValue = (uiCounter & 0xFF).ToString();

                        cNew.SetTreeNodeText();

                        // Appending to the parent makes each copy a sibling placed after the
                        // existing children.
                        _tvKonfigRef.SelectedNode.Parent.Nodes.Add(cNew);
                    }
                }
            }


            // Both buttons close the form without setting a DialogResult.
            Close();
        }
    }
}
