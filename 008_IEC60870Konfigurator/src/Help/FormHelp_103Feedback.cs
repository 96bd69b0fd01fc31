/*
 * Shows a fixed help picture with labels placed over it; the constructor replaces all their texts
 * with localized ones.
 */
using System;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public partial class FormHelp_103Feedback : Form
    {




        public FormHelp_103Feedback()
        {

            InitializeComponent();

            // Runs after InitializeComponent, which creates the labels. The title and the
            // explanatory labels are looked up by their own Name.
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            lblFormHelp_103Feedback_Description.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_103Feedback_Description.Name);
            lblFormHelp_103Feedback_PosFeedback.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_103Feedback_PosFeedback.Name);
            lblFormHelp_103Feedback_Delay.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_103Feedback_Delay.Name);
            lblFormHelp_103Feedback_NegFeedback.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_103Feedback_NegFeedback.Name);

            // Client and Status use shared message keys rather than the label names, so these
            // texts do not depend on this form's control names.
            lblFormHelp_103Feedback_Client.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Client");
            lblFormHelp_103Feedback_ProDevice.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_103Feedback_ProDevice.Name);
            lblFormHelp_103Feedback_Status.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Status");

            // The three BUSY labels sit at different points in the picture but share one key, so
            // they always show the same text.
            lblFormHelp_103Feedback_Busy1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Busy");
            lblFormHelp_103Feedback_Busy2.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Busy");
            lblFormHelp_103Feedback_Busy3.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Busy");
            lblFormHelp_103Feedback_Done.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Done");
            lblFormHelp_103Feedback_TimeOff.Text = CGlobal.cLanguageModel.GetElementText("sMsg_TimeOff");
            // Upper-cased so it reads in capitals whatever case the translated text has.
            lblFormHelp_103Feedback_Error1.Text = CGlobal.cLanguageModel.GetElementText("sMsg_ErrorUpper").ToUpper();
        }
    }
}
