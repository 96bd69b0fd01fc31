/*
 * Builds an options dialog of eight check boxes stacked in one column, with an OK button below
 * them. The boxes are public so the caller can read and set their Checked state directly. Each
 * box's Name doubles as the key for its displayed label, which is looked up when the form loads.
 * Pressing OK raises TreeViewAddText and, through the button's DialogResult, ends a modal
 * ShowDialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IEC61850Konfigurator
{
   /// <summary>
   /// Options dialog. The check boxes are read by the tree nodes and the code generator and are
   /// kept in the ini file by CXMLManager.
   /// </summary>
   public class frmOptions : Form
   {
      /// <summary>
      /// Subscribers take no arguments and must read whatever they need from the public check boxes
      /// themselves.
      /// </summary>
      public delegate void TreeViewAddTextEventHandler();
      /// <summary>
      /// Raised on OK, so the configuration tree can redraw its additional texts.
      /// </summary>
      public event TreeViewAddTextEventHandler TreeViewAddText;

      /// <summary>
      /// Until Load runs, each box's Text is only its control name; the real label is fetched from
      /// the program description at that point.
      /// </summary>
      public CheckBox chbxfrmOptions_LShowFC = new CheckBox();
      public CheckBox chbxfrmOptions_ShowTypeAttribute = new CheckBox();
      public CheckBox chbxfrmOptions_ShowTrgOptAttribute = new CheckBox();
      public CheckBox chbxfrmOptions_ShowDescriptionDO = new CheckBox();
      public CheckBox chbxfrmOptions_PermanentEnableReports = new CheckBox();
      public CheckBox chbxfrmOptions_DebugSelectAllDO = new CheckBox();
      public CheckBox chbxfrmOptions_DebugSelectAllDA = new CheckBox();
      public CheckBox chbxfrmOptions_SCLPrivate = new CheckBox();
      private Button btnfrmOptions_OK = new Button();

      public frmOptions()
      {
         // The two arrays are paired by index: each box takes the string at the same position as
         // its Name and placeholder Text. Adding a box means extending both arrays in the same
         // order.
         CheckBox[] aBoxes = { chbxfrmOptions_LShowFC, chbxfrmOptions_ShowTypeAttribute, chbxfrmOptions_ShowTrgOptAttribute,
                               chbxfrmOptions_ShowDescriptionDO, chbxfrmOptions_PermanentEnableReports, chbxfrmOptions_DebugSelectAllDO,
                               chbxfrmOptions_DebugSelectAllDA, chbxfrmOptions_SCLPrivate };
         string[] aNames = { "chbxfrmOptions_LShowFC", "chbxfrmOptions_ShowTypeAttribute", "chbxfrmOptions_ShowTrgOptAttribute",
                             "chbxfrmOptions_ShowDescriptionDO", "chbxfrmOptions_PermanentEnableReports", "chbxfrmOptions_DebugSelectAllDO",
                             "chbxfrmOptions_DebugSelectAllDA", "chbxfrmOptions_SCLPrivate" };

         for (int i = 0; i < aBoxes.Length; i++)
         {
            aBoxes[i].Name = aNames[i];
            aBoxes[i].Text = aNames[i];
            // Rows are 26 pixels apart starting at y = 12; for example, the eighth box (i = 7)
            // sits at y = 12 + 7·26 = 194.
            aBoxes[i].Location = new Point(12, 12 + i * 26);
            aBoxes[i].Size = new Size(380, 22);
            Controls.Add(aBoxes[i]);
         }

         btnfrmOptions_OK.Name = "btnfrmOptions_OK";
         btnfrmOptions_OK.Text = "OK";
         // The button sits 8 pixels below the last row: 12 + 8·26 + 8 = 228.
         btnfrmOptions_OK.Location = new Point(300, 12 + aBoxes.Length * 26 + 8);
         btnfrmOptions_OK.Size = new Size(90, 25);
         // Because of this setting, a modal ShowDialog closes with OK without any code in the
         // click handler; AcceptButton makes Enter do the same.
         btnfrmOptions_OK.DialogResult = DialogResult.OK;
         btnfrmOptions_OK.Click += new EventHandler(btnfrmOptions_OK_Click);
         Controls.Add(btnfrmOptions_OK);

         AcceptButton = btnfrmOptions_OK;
         // The height follows the button: Bottom = 228 + 25 = 253, so the client area is 265
         // pixels high.
         ClientSize = new Size(404, btnfrmOptions_OK.Bottom + 12);
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         Name = "frmOptions";
         Load += new EventHandler(frmOptions_Load);
      }

      private void frmOptions_Load(object sender, EventArgs e)
      {
         // texts are read when shown, after the program description is loaded
         Text = CXMLPrgDescription.GetElementText("MenuItem2_Optionen");
         // Only check boxes are relabelled, so the OK button keeps its fixed text.
         foreach (Control cControl in Controls)
         {
            if (cControl is CheckBox)
               cControl.Text = CXMLPrgDescription.GetElementText(cControl.Name);
         }
      }

      private void btnfrmOptions_OK_Click(object sender, EventArgs e)
      {
         // The null check skips the call when nothing has subscribed. The event fires only on OK,
         // not when the dialog is closed another way.
         if (TreeViewAddText != null)
            TreeViewAddText();
      }
   }
}
