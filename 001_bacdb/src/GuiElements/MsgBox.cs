using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BACnetModel;
using log4net;

namespace bacdb.GuiElements
{
    /// <summary>
    /// This encapsulated MessageBox displays a header and a message, with preferably two buttons.
    /// All strings are localized.
    /// </summary>
    public class MsgBox : Form
    {
        /// <summary>
        /// Required for text box line counting
        /// </summary>
        private const long EM_GETLINECOUNT = 0xba;
        /// <summary>
        /// EM_GETLINECOUNT takes no parameters, so both wParam and lParam are passed as zero.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern IntPtr SendMessageA(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// log4net logger member.
        /// </summary>
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(MsgBox));
        /// <summary>
        /// set this property to an instance of a window you'd like to become this messagebox' parent window.
        /// </summary>
        public static IWin32Window ParentWin = null;

        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private TextBox m_tbHeader;
        private TextBox m_tbText;
        private FlowLayoutPanel m_flButtons;
        private Button button1;
        private Button button3;
        private TableLayoutPanel m_tableLayout;
        private MsgBox.DataSet m_dataSet;
        private int m_retVal;

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components is null unless the designer code created it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MsgBox));
            this.splitContainer1 = new SplitContainer();
            this.m_tableLayout = new TableLayoutPanel();
            this.m_tbText = new TextBox();
            this.m_tbHeader = new TextBox();
            this.m_flButtons = new FlowLayoutPanel();
            this.button1 = new Button();
            this.button3 = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.m_tableLayout.SuspendLayout();
            this.m_flButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainer1
            //
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = SystemColors.Window;
            this.splitContainer1.Panel1.Controls.Add(this.m_tableLayout);
            this.splitContainer1.Panel1.Controls.Add(this.m_tbHeader);
            this.splitContainer1.Panel2.Controls.Add(this.m_flButtons);
            //
            // m_tableLayout
            //
            resources.ApplyResources(this.m_tableLayout, "m_tableLayout");
            this.m_tableLayout.Controls.Add(this.m_tbText, 0, 0);
            this.m_tableLayout.Name = "m_tableLayout";
            //
            // m_tbText
            //
            this.m_tbText.BackColor = SystemColors.Window;
            this.m_tbText.BorderStyle = BorderStyle.None;
            this.m_tableLayout.SetColumnSpan(this.m_tbText, 2);
            this.m_tbText.Cursor = Cursors.IBeam;
            resources.ApplyResources(this.m_tbText, "m_tbText");
            this.m_tbText.Name = "m_tbText";
            this.m_tbText.ReadOnly = true;
            //
            // m_tbHeader
            //
            resources.ApplyResources(this.m_tbHeader, "m_tbHeader");
            this.m_tbHeader.BackColor = SystemColors.Window;
            this.m_tbHeader.BorderStyle = BorderStyle.None;
            this.m_tbHeader.ForeColor = Color.RoyalBlue;
            this.m_tbHeader.Name = "m_tbHeader";
            this.m_tbHeader.ReadOnly = true;
            //
            // m_flButtons
            //
            resources.ApplyResources(this.m_flButtons, "m_flButtons");
            this.m_flButtons.Controls.Add(this.button1);
            this.m_flButtons.Controls.Add(this.button3);
            this.m_flButtons.Name = "m_flButtons";
            //
            // button1
            //
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            //
            // button3
            //
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            //
            // MsgBox
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.MsgBox_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.m_tableLayout.ResumeLayout(false);
            this.m_tableLayout.PerformLayout();
            this.m_flButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MsgBox()
        {
            _log_auto.Info("public MsgBox()");
            InitializeComponent();
        }
        #endregion
        #region Properties
        /// <summary>
        /// The value for the button, that was clicked on last.
        /// </summary>
        public int ReturnValue
        {
            // This stays 0 when the dialog is closed without a button, e.g. from the title bar.
            // That equals CANCEL, NO and CLOSEBUTTON.
            get { return this.m_retVal; }
            internal set { this.m_retVal = value; }
        }
        /// <summary>
        /// If data has been passed to the Show() method, it's returned here.
        /// </summary>
        public DataSet Data
        {
            get { return this.m_dataSet; }
        }
        #endregion
        #region Class ButtonSet
        /// <summary>
        /// This class provides a button by button mechanic.
        /// Use AddButton to fill it with buttons.<br />
        /// 1. The text is used for the button.<br />
        /// 2. The value is a return value, that you can use to identify the button in your code,
        ///    so you don't have to compare localized strings.<br />
        /// 3. Programmer options are used to preselect special behaviour.
        /// </summary>
        /// <remarks>
        /// This class is taking away the need of using switch (ret_value) and comparing strings.
        /// </remarks>
        public class ButtonSet
        {
            #region preefind buttonsets
            /// <summary>
            /// Default MsgBox ButtonSet object with a single OK button.
            /// </summary>
            /// <remarks>
            /// Use this readonly object, if you are implementing your own OK/Cancel handlers,
            /// otherwise use the Show() method directly.
            /// 
            /// Code sample:<br />
            /// <code>MsgBox.ButtonSet bs = MsgBox.ButtonSet.Ok;</code>
            /// </remarks>
            public readonly static MsgBox.ButtonSet Ok;
            /// <summary>
            /// Default MsgBox ButtonSet object with OK and Cancel buttons.
            /// </summary>
            /// <remarks>
            /// Use this readonly object, if you are implementing your own OK/Cancel handlers,
            /// otherwise use the Show() method directly.
            /// 
            /// Code sample:<br />
            /// <code>MsgBox.ButtonSet bs = MsgBox.ButtonSet.OKCancel;</code>
            /// </remarks>
            public readonly static MsgBox.ButtonSet OKCancel;
            public readonly static MsgBox.ButtonSet YesNo;
            #endregion // preefind buttonsets

            #region members
            /// <summary>
            /// buttonset for ButtonSet.
            /// </summary>
            private Dictionary<int, Button> m_buttonset = new Dictionary<int, Button>();
            private Button m_btnAccept;
            private Button m_btnCancel;
            #endregion // members

            /// <summary>
            /// This is the AcceptButton
            /// </summary>
            public Button AcceptButton
            {
                get { return this.m_btnAccept; }
            }
            /// <summary>
            /// This is the CancelButton
            /// </summary>
            public Button CancelButton
            {
                get { return this.m_btnCancel; }
            }

            /// <summary>
            /// Options are used to alter the way the buttonset/buttons are handled and displayed.
            /// </summary>
            public enum E_BTNOPTS
            {
                /// <summary>
                /// NONE.
                /// </summary>
                NONE = 0,
                /// <summary>
                /// ENTEROK.
                /// </summary>
                ENTEROK = 1,
                /// <summary>
                /// CLOSECANCEL.
                /// </summary>
                CLOSECANCEL = 2,
            };

            /// <summary>
            /// Static Constructor
            /// </summary>
            static ButtonSet() // init readonly buttonsets
            {
                // The buttons are added Cancel (or No) first, then OK (or Yes). Show adds them to
                // the flow panel in the order GetButtons returns them.
                ButtonSet.Ok = new ButtonSet();
                ButtonSet.Ok.AddOKButton();

                ButtonSet.OKCancel = new ButtonSet();
                ButtonSet.OKCancel.AddCancelButton();
                ButtonSet.OKCancel.AddOKButton();

                ButtonSet.YesNo = new ButtonSet();
                // Escape gives NO (0) and Enter gives YES (1).
                ButtonSet.YesNo.AddButton(bacdb.Properties.MiscStrings.No, ResultSet.NO, E_BTNOPTS.CLOSECANCEL);
                ButtonSet.YesNo.AddButton(bacdb.Properties.MiscStrings.Yes, ResultSet.YES, E_BTNOPTS.ENTEROK);
            }

            /// <summary>
            /// Adds a button to the buttonset.
            /// </summary>
            /// <param name="text">The text is the button label.</param>
            /// <param name="retValue">Valid values are 0 and higher.</param>
            /// <param name="flags">See MsgBox.ButtonSet.E_BTNOPTS</param>
            public void AddButton(string text, int retValue, E_BTNOPTS flags)
            {
                // This rejects a null or empty label and the return value -1.
                if (text == null || text.Length == 0 || retValue == -1)
                {
                    throw new OblerioInvalidValueException("text cannot be null or empty, retValue must be >= 0");
                }
                Button b = new Button();
                b.Text = text;
                b.Tag = retValue;
                b.AutoSize = true;
                // Dictionary.Add throws on a duplicate key, so each return value can appear only
                // once per set.
                this.m_buttonset.Add(retValue, b);
                // ENTEROK wins when both flags are set. A later button with the same flag replaces
                // the earlier accept or cancel button.
                if ((flags & E_BTNOPTS.ENTEROK) > 0) {
                    this.m_btnAccept = b;
                }
                else if ((flags & E_BTNOPTS.CLOSECANCEL) > 0) {
                    this.m_btnCancel = b;
                }
            }

            /// <summary>
            /// Adds a button to the buttonset, with retValue and flags default.
            /// See AddButton.
            /// </summary>
            /// <param name="text">String for Button.Text</param>
            /// <param name="retValue">value for Button.Tag</param>
            /// <see cref="AddButton"/>
            public void AddButton(string text, int retValue)
            {
                AddButton(text, retValue, E_BTNOPTS.NONE);
            }
            /// <summary>
            /// Adds a cancel button to the buttonset/buttons.
            /// Uses ResultSet.CANCEL, CLOSECANCEL.
            /// </summary>
            public void AddCancelButton()
            {
                AddButton(bacdb.Properties.MiscStrings.Cancel, ResultSet.CANCEL, E_BTNOPTS.CLOSECANCEL);
            }
            /// <summary>
            /// Adds a OK button to the buttonset/buttons.
            /// Uses ResultSet.OK, ENTEROK.
            /// </summary>
            public void AddOKButton()
            {
                AddButton(bacdb.Properties.MiscStrings.OK, ResultSet.OK, E_BTNOPTS.ENTEROK);
            }
            /// <summary>
            /// Removes a button from the buttonset.
            /// </summary>
            /// <param name="retValue"></param>
            /// <returns></returns>
            public bool RemoveButton(int retValue)
            {
                // Only the dictionary entry is removed; AcceptButton and CancelButton keep their
                // references.
                return this.m_buttonset.Remove(retValue);
            }
            /// <summary>
            /// Simple accessor for the buttons in the buttonset if need be.
            /// </summary>
            /// <returns></returns>
            public Dictionary<int, Button>.ValueCollection GetButtons()
            {
                return this.m_buttonset.Values;
            }
            /// <summary>
            /// Contructor
            /// </summary>
            public ButtonSet()
            {
            }
            /// <summary>
            /// Constructor.
            /// Adds a Cancel and OK button to the ButtonSet.
            /// Uses default values.
            /// </summary>
            /// <param name="acceptButt">Text for the OK button</param>
            /// <param name="cancelButt">Text for the Cancel button</param>
            /// <see cref="AddButton(string,int,E_BTNOPTS)"/>
            public ButtonSet(string acceptButt, string cancelButt)
            {
                // Cancel is added before OK, as in the preset OKCancel set.
                AddButton(cancelButt, ResultSet.CANCEL, E_BTNOPTS.CLOSECANCEL);
                AddButton(acceptButt, ResultSet.OK, E_BTNOPTS.ENTEROK);
            }
            /// <summary>
            /// Adds one button per text, with return values counting up from 0.
            /// </summary>
            /// <param name="paramlist"></param>
            public ButtonSet(params string[] paramlist)
            {
                // Return values follow the argument order. For example, ("Save", "Discard",
                // "Back") gives 0, 1 and 2. No accept or cancel button is set, and 0 is also what
                // closing the window returns.
                int i = 0;
                foreach (string s in paramlist) {
                    this.AddButton(s, i++);
                }
            }
        }
        #endregion // ButtonSet
        #region Class IconSet
        public class IconSet
        {
            #region preset icons
            /// <summary>
            /// Ask Icon
            /// </summary>
            /// <remarks>
            /// This is only a dummy.<br />
            /// Not implemented yet.
            /// </remarks>
            public static MsgBox.IconSet Ask;
            /// <summary>
            /// Information Icon
            /// </summary>
            /// <remarks>
            /// This is only a dummy.<br />
            /// Not implemented yet.
            /// </remarks>
            public static MsgBox.IconSet Info;
            /// <summary>
            /// Warning Icon
            /// </summary>
            /// <remarks>
            /// This is only a dummy.<br />
            /// Not implemented yet.
            /// </remarks>
            public static MsgBox.IconSet Warning;
            #endregion // preset icons
            public IconSet()
            {
            }
        }
        #endregion // IconSet
        #region Class DataSet
       
        /// <summary>
        /// This holds input bundles in the order they are added and enumerates them in that order.
        /// </summary>
        public class DataSet : IEnumerable<DataSet.InputBundle>
        {
            /// <summary>
            /// This returns whether inputStr is acceptable and may set msg to a text for the user.
            /// </summary>
            public delegate bool CheckDataDelegate(string inputStr, ref string msg);

            public class InputBundle
            {
                public CheckDataDelegate DataChecker;
                public bool IsMandatory;
                public string Name;

                public string Value {
                    get { return this.m_value; }
                }

                private readonly string m_value = string.Empty;
            }

            private readonly List<InputBundle> m_ibundles = new List<InputBundle>();

            public DataSet(params InputBundle[] inputbundles)
            {
                foreach (InputBundle ib in inputbundles) {
                    this.m_ibundles.Add(ib);
                }
            }
#region IEnumerable<InputBundle> Members
            public IEnumerator<InputBundle> GetEnumerator()
            {
                return this.m_ibundles.GetEnumerator();
            }
#endregion IEnumerable<InputBundle> Members
            #region IEnumerable Members
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.m_ibundles.GetEnumerator();
            }
#endregion IEnumerable Members
            public void AddBundle(InputBundle ib)
            {
                // AddBundle requires a name. Bundles passed to the constructor are added without
                // this check.
                if (ib == null || ib.Name == null || ib.Name.Length == 0)
                {
                    throw new OblerioInvalidValueException("invalid input bundle. need name.");
                }
                this.m_ibundles.Add(ib);
            }
        }
        #endregion // DataSet
        #region Class ResultSet
        
        /// <summary>
        /// Defines the known return values for pre-set buttonsetsobjects.
        /// </summary>
        public static class ResultSet
        {
            /// <summary>
            /// No.
            /// </summary>
            public readonly static int NO = 0;
            /// <summary>
            /// Yes.
            /// </summary>
            public readonly static int YES = 1;
            /// <summary>
            /// OK.
            /// </summary>
            public readonly static int OK = 1;
            /// <summary>
            /// Cancel.
            /// </summary>
            public readonly static int CANCEL = 0;
            /// <summary>
            /// Close.
            /// </summary>
            public readonly static int CLOSEBUTTON = 0;
        }
        #endregion // ResultSet
        /// <summary>
        /// This method queries the control
        /// to get the number of lines in the control (number of returns +1).<br />
        /// This is to do in real time, since the control might have just been
        /// given a new source text.
        /// </summary>
        /// <param name="tb">TextBox to query</param>
        /// <returns>number of lines = # of returns + 1</returns>
        public static long GetTextBoxLength(TextBox tb)
        {
            _log_auto.Info("public static long GetTextBoxLength(TextBox tb)");
            // The line count comes back in the IntPtr result.
            return (long) SendMessageA(tb.Handle, (uint) MsgBox.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
        }
        #region Show methods
        #region Full Show Method
        /// <summary>
        /// Shows the standard modal dialog window, which hides further app commands during execution.<br />
        /// program execution continues after the user has confirmed his decision with a button,
        /// by calling Close() or pressing the special key defined in CancelButton or AcceptButton.
        /// </summary>
        /// <param name="header">Defines a heading reguired for this method.</param>
        /// <param name="message">If no message is supplied, none is displayed.</param>
        /// <param name="buttons">Ready to use buttonset object, required for this method.</param>
        /// <param name="icons">Ready to use icons, defaults to null, which isnt supported yet.</param>
        /// <param name="data">DataSet data object, defaults to null, which disables data transfer.</param>
        /// <returns>The Button.Tag for the button you clicked or escaped.</returns>
        /// <remarks>The dialog stays open until a button is clicked or until the dialog box is closed with 
        /// the escape key.
        /// The passed DataSet is available through the Data property.</remarks>
        public static int Show(string header, string message, MsgBox.ButtonSet buttons, MsgBox.IconSet icons, MsgBox.DataSet data)
        {
            _log_auto.Info("IconSet icons, DataSet data)");
            // The message may be null, but the header and buttons may not.
            if (header == null || buttons == null)
            {
                throw new OblerioMissingValueException("header or buttons are missing");
            }
            MsgBox s = new MsgBox();
            s.Text = bacdb.Properties.MiscStrings.App;
            s.m_tbHeader.Text = header;
            // The selection is cleared so the read-only text does not show up highlighted.
            s.m_tbHeader.SelectionLength = 0;
            // A null message disables the text box and shows it empty, while an empty string keeps
            // it enabled.
            s.m_tbText.Enabled = message != null;
            s.m_tbText.Text = message ?? string.Empty;
            s.m_tbText.SelectionLength = 0;
            s.m_dataSet = data;
           
            // Each input bundle adds one row to the table layout.
            if (s.m_dataSet != null) {
                foreach (MsgBox.DataSet.InputBundle ib in s.m_dataSet) {
                    s.m_tableLayout.RowCount += 1;
                }
            }
            // This removes the designer's placeholder buttons, so only the ButtonSet's buttons are
            // shown.
            s.m_flButtons.Controls.Clear();
            foreach (Button b in buttons.GetButtons()) {
                b.Click += new EventHandler(s.BtnClickHandler);
                // A control has only one parent, so adding a button here takes it out of the panel
                // of any earlier dialog that showed the same ButtonSet.
                s.m_flButtons.Controls.Add(b);
            }
            // The form's CancelButton is clicked on Escape and its AcceptButton on Enter. Both go
            // through BtnClickHandler, so the key returns that button's Tag.
            if (buttons.CancelButton != null) {
                s.CancelButton = buttons.CancelButton;
            }
            if (buttons.AcceptButton != null) {
                s.AcceptButton = buttons.AcceptButton;
            }
            // Reading Handle creates the text box's window if needed. The count follows the lines
            // as the control currently lays them out and is at least 1.
            long line_count = GetTextBoxLength(s.m_tbText);
            // The extra height is capped at 20 lines, with 14 pixels per line past the fifth. For
            // example, 12 lines add (12 - 5) * 14 = 98 pixels, 30 lines count as 20 and add 210,
            // and 5 or fewer lines add nothing.
            int _str_h = line_count > 20 ? 20 : (int)line_count; // 20 lines max
            if (_str_h > 5){
                s.Size = new Size(s.Size.Width, s.Size.Height + ( _str_h - 5)*14);
            }
            // A minimized owner Form gives no visible area to centre on, so the screen is used. An
            // owner that is not a Form is always treated as usable.
            if (MsgBox.ParentWin == null || 
                (MsgBox.ParentWin is Form && ((Form)MsgBox.ParentWin).WindowState == FormWindowState.Minimized)) {

                s.StartPosition = FormStartPosition.CenterScreen;
            } else {
                s.StartPosition = FormStartPosition.CenterParent;
            }
            s.ShowDialog(MsgBox.ParentWin);
            // Show hands the same Button objects to every dialog that uses a ButtonSet, and the
            // static Ok, OKCancel and YesNo sets are shared across calls. Detaching here keeps a
            // later dialog's click from also running this closed form's handler. The removal
            // matches because delegates compare equal by target and method.
            foreach (Button b in buttons.GetButtons()) {
                b.Click -= new EventHandler(s.BtnClickHandler);
            }
            // This runs only after the modal dialog has closed.
            return s.ReturnValue;
        }
        #endregion
        #region Overloads
        /// <summary>
        /// Shows the standard modal dialog window, which hides further app commands during execution.<br />
        /// program execution continues after the user has confirmed his decision with a button,
        /// by calling Close() or pressing the special key defined in CancelButton or AcceptButton.
        /// </summary>
        /// <param name="header">Defines a heading reguired for this method.</param>
        /// <param name="message">If no message is supplied, none is displayed.</param>
        /// <param name="buttons">Ready to use buttonset object, required for this method.</param>
        /// <returns>The Button.Tag for the button you clicked or escaped.</returns>
        public static int Show(string header, string message, MsgBox.ButtonSet buttons)
        {
            _log_auto.Info("public static int Show(String header, String message, ButtonSet buttons)");
            return MsgBox.Show(header, message, buttons, null, null);
        }
        /// <summary>
        /// Shows the standard modal dialog window, which hides further app commands during execution.<br />
        /// program execution continues after the user has confirmed his decision with a button,
        /// by calling Close() or pressing the special key defined in CancelButton or AcceptButton.
        /// </summary>
        /// <param name="header">Defines a heading reguired for this method.</param>
        /// <param name="message">If no message is supplied, none is displayed.</param>
        /// <param name="buttons">Ready to use buttonset object, required for this method.</param>
        /// <param name="icons">Ready to use icons, defaults to null, which isnt supported yet.</param>
        /// <returns>The Button.Tag for the button you clicked or escaped.</returns>
        public static int Show(string header, string message, MsgBox.ButtonSet buttons, MsgBox.IconSet icons)
        {
            _log_auto.Info("public static int Show(String header, String message, ButtonSet buttons, IconSet icons)");
            return MsgBox.Show(header, message, buttons, icons, null);
        }
        /// <summary>
        /// Shows the standard modal dialog window, which hides further app commands during execution.<br />
        /// The default caption and a single OK button are provided.
        /// </summary>
        /// <param name="message">If no message is supplied, none is displayed.</param>
        /// <returns>The Button.Tag for the button you clicked or escaped.</returns>
        public static int Show(string message)
        {
            _log_auto.Info("public static int Show(String message)");
            // This uses the localized Info heading and the shared Ok set. Enter or the button
            // gives OK (1), and closing gives 0.
            return MsgBox.Show(bacdb.Properties.MiscStrings.Info, message, MsgBox.ButtonSet.Ok, null, null);
        }
        #endregion
        #endregion
        #region Callbacks
        /// <summary>
        /// This event handler sets the value of the button, which was clicked.
        /// The value is propagated further up, depending on the property ReturnValue,
        /// which is used in the Show() method.
        /// </summary>
        /// <param name="sender">The button, which is responsible for the click.</param>
        /// <param name="e">EventArgs</param>
        private void BtnClickHandler(object sender, EventArgs e)
        {
            _log_auto.Info("private void BtnClickHandler(object sender, EventArgs e)");
            // Tag always holds the boxed int set in AddButton, so the unboxing cast holds for
            // buttons from a ButtonSet. Close ends ShowDialog in Show.
            this.ReturnValue = (int) ((Button) sender).Tag;
            this.Close();
        }
        /// <summary>
        /// Clears the text selection and focuses a button once the dialog is shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MsgBox_Shown(object sender, EventArgs e)
        {
            _log_auto.Info("private void MsgBox_Shown(object sender, EventArgs e)");
            // The selection is cleared again once the form is visible, then focus moves to a
            // button rather than the text.
            this.m_tbText.SelectionLength = 0;
            this.FocusButton();
        }
        #endregion
        #region Utility
        /// <summary>
        /// Sets the focus to the accept button or the first button, if the former
        /// doesnt exist.
        /// </summary>
        private void FocusButton()
        {
            _log_auto.Info("private void FocusButton()");
            Control firstctrl = null;
            foreach (Control ctrl in this.m_flButtons.Controls)
            {
                if (firstctrl == null) {
                    firstctrl = ctrl;
                }
                // AcceptButton here is the form's property set in Show. When it is absent, the
                // first button in the panel keeps the focus.
                if (ctrl is Button && ctrl == AcceptButton) {
                    firstctrl = ctrl;
                    break;
                }
            }
            this.m_flButtons.Focus();
            // The panel can be empty if the ButtonSet has no buttons, so there may be no control
            // to focus.
            if (firstctrl != null) {
                firstctrl.Focus();
            }
        }
        #endregion
    }
}
