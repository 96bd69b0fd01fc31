/*
 * Dialog that lists the object names returned by CGlobal.cPropertyModel.GetObjectList for one
 * class and shows the description of the selected one underneath. The first entry is preselected.
 * OK closes the dialog through the OK button, the Enter key or a double-click on an entry. The
 * caller then reads SelectedObject, which is null only when the list is empty.
 */
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
    /// <summary>
    /// Dialog to choose one information object of a class (the objects of CPropertyModel.GetObjectList).
    /// </summary>
    public class FormNewObject : Form
    {
        internal ListBox lbxObjects = new ListBox();
        private Label lblDescription = new Label();

        public string SelectedObject
        {
            // Null when nothing is selected, which with the preselection below happens only for an
            // empty list.
            get { return (string)lbxObjects.SelectedItem; }
        }

        public FormNewObject(string sClass)
        {
            Name = "FormNewObject";
            Text = CGlobal.cLanguageModel.GetElementText(Name);
            Icon = CGlobal.GetMyIcon();
            ClientSize = new System.Drawing.Size(420, 420);
            StartPosition = FormStartPosition.CenterParent;

            lbxObjects.Dock = DockStyle.Fill;
            // Only the keys are listed, in the order of the returned dictionary.
            foreach (string sName in CGlobal.cPropertyModel.GetObjectList(sClass).Keys)
                lbxObjects.Items.Add(sName);
            lbxObjects.SelectedIndexChanged += (s, e) => lblDescription.Text = CGlobal.cPropertyModel.GetObjectDescription(SelectedObject);
            // A double-click closes the dialog with OK only when an entry is selected.
            lbxObjects.DoubleClick += (s, e) => { if (SelectedObject != null) DialogResult = DialogResult.OK; };

            lblDescription.Dock = DockStyle.Bottom;
            lblDescription.Height = 60;

            // With right-to-left flow, the first button added, Cancel, appears at the right edge
            // and OK to its left.
            FlowLayoutPanel plButtons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button btnMain_Cancel = new Button() { Name = "btnMain_Cancel", DialogResult = DialogResult.Cancel };
            Button btnMain_Ok = new Button() { Name = "btnMain_Ok", DialogResult = DialogResult.OK };
            btnMain_Cancel.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Cancel.Name);
            btnMain_Ok.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Ok.Name);
            plButtons.Controls.Add(btnMain_Cancel);
            plButtons.Controls.Add(btnMain_Ok);
            AcceptButton = btnMain_Ok;
            CancelButton = btnMain_Cancel;

            Controls.Add(lbxObjects);
            Controls.Add(lblDescription);
            Controls.Add(plButtons);
            // Preselecting the first entry also fills the description label through
            // SelectedIndexChanged.
            if (lbxObjects.Items.Count > 0)
                lbxObjects.SelectedIndex = 0;
        }
    }
}
