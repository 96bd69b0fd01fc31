#region ***** Includes *****
using System;
using System.Drawing;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
#endregion

namespace _61850ConfiguratorV3.GUI
{
    /// <summary>
    /// Modal progress window shown while a worker thread loads or saves. The worker reports its
    /// step through SetStatus and closes the window through Invoke, possibly before ShowDialog.
    /// </summary>
    public class FormLoad : Form
    {
        private Label lblFormLoadSave_Text;
        private Label lblFormLoadSave_Status;
        private ProgressBar pbFormLoadSave;

        /// <summary>
        /// true: the window says it loads, false: it says it saves.
        /// </summary>
        public bool TextLoad
        {
            set { lblFormLoadSave_Text.Text = CLanguageModel.GetText(value ? "lblFormLoadSave_Load" : "lblFormLoadSave_Save"); }
        }

        public FormLoad()
        {
            InitializeComponent();
            // The handle exists from here on, so the worker may Invoke before ShowDialog runs.
            CreateHandle();
        }

        /// <summary>
        /// Shows the current step; callable from any thread.
        /// </summary>
        public void SetStatus(string sStatus)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), sStatus);
                return;
            }
            lblFormLoadSave_Status.Text = sStatus;
        }

        private void InitializeComponent()
        {
            this.lblFormLoadSave_Text = new Label();
            this.lblFormLoadSave_Status = new Label();
            this.pbFormLoadSave = new ProgressBar();
            this.SuspendLayout();
            this.lblFormLoadSave_Text.Font = new Font("Calibri", 12F, FontStyle.Bold);
            this.lblFormLoadSave_Text.Location = new Point(12, 9);
            this.lblFormLoadSave_Text.Name = "lblFormLoadSave_Text";
            this.lblFormLoadSave_Text.Size = new Size(376, 24);
            this.lblFormLoadSave_Status.Location = new Point(12, 36);
            this.lblFormLoadSave_Status.Name = "lblFormLoadSave_Status";
            this.lblFormLoadSave_Status.Size = new Size(376, 20);
            this.pbFormLoadSave.Location = new Point(12, 62);
            this.pbFormLoadSave.Name = "pbFormLoadSave";
            this.pbFormLoadSave.Size = new Size(376, 18);
            this.pbFormLoadSave.Style = ProgressBarStyle.Marquee;
            this.ClientSize = new Size(400, 92);
            this.ControlBox = false;
            this.Controls.Add(this.lblFormLoadSave_Text);
            this.Controls.Add(this.lblFormLoadSave_Status);
            this.Controls.Add(this.pbFormLoadSave);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormLoad";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
