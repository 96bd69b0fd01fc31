/*
 * Shows a fixed-size info dialog: one label whose text is assembled from CGlobal version, XML
 * description and target values, plus an OK button. The title comes from the program description
 * texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IEC61850Konfigurator
{
   /// <summary>
   /// Info dialog: program version and date, versions of the two XML descriptions and the target.
   /// </summary>
   public class FormInfo : Form
   {
      public Label lblInfo_Text = new Label();
      private Button btnInfo_OK = new Button();

      public FormInfo()
      {
         lblInfo_Text.Name = "lblInfo_Text";
         lblInfo_Text.Location = new Point(12, 12);
         lblInfo_Text.Size = new Size(380, 110);
         // The text is built once in the constructor, so values set in CGlobal after the form is
         // created do not appear.
         lblInfo_Text.Text = CGlobal.gsVendor + CGlobal.C_PROGRAM_NAME + "\r\n\r\n"
                           + "Version: " + CGlobal.C_VERSION + "\r\n"
                           + "Date: " + CGlobal.C_VERSION_DATE + "\r\n"
                           + "XML device description: " + CGlobal.gsXMLDevDescVersion + "\r\n"
                           + "XML program configuration: " + CGlobal.gsXMLPrgConfigVersion + "\r\n"
                           + "Target: " + CGlobal.gsTargetName + " (" + CGlobal.GetTargetEnum() + ")";
         Controls.Add(lblInfo_Text);

         btnInfo_OK.Text = "OK";
         btnInfo_OK.Location = new Point(302, 130);
         btnInfo_OK.Size = new Size(90, 25);
         // DialogResult.OK closes the form when it is shown as a dialog, and AcceptButton lets
         // Enter press it.
         btnInfo_OK.DialogResult = DialogResult.OK;
         Controls.Add(btnInfo_OK);

         AcceptButton = btnInfo_OK;
         ClientSize = new Size(404, 167);
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         Text = CXMLPrgDescription.GetElementText("MenuItem3_Info");
      }
   }
}
