/*
 * Edits the priority and interval of the Client, Server and Subscriber tasks, the client default
 * polling time and the server's private SCL flag, all of which are held in CGlobal. The
 * constructor builds the controls. Init then localizes the captions, fits the stored priorities
 * into each task's range and copies the global values into the controls. Edits stay in the
 * controls until OK. btnOk_Click requires three distinct priorities, writes everything back, and
 * can push a changed polling time into the client elements. CheckTime validates the time boxes
 * when they lose focus or when Enter is pressed.
 */
using System;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.GUI
{
    public class FormOptions : Form
    {
        /// <summary>
        /// Container that owns ttTooltip, so the tooltip is released when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TextBox tbxFormParameter_ClientInterval;
        private Label lblFormParameter_Client;
        private NumericUpDown numFormParameter_ClientPrio;
        private Label lblFormParameter_Priority;
        private Label lblFormParameter_Intervall;
        private NumericUpDown numFormParameter_ServerPrio;
        private TextBox tbxFormParameter_ServerInterval;
        private Label lblFormParameter_Server;
        private NumericUpDown numFormParameter_SubscriberPrio;
        private TextBox tbxFormParameter_SubscInterval;
        private Label lblFormParameter_Subscriber;
        private Label lblFormParameter_Task;
        private Button btnOk;
        private Button btnFormParameter_DefaultPara;
        private ToolTip ttTooltip;
        private Label lblFormParameter_DefaultPollingTime;
        private TextBox tbxFormParameter_DefaultPollingTime;
        /// <summary>
        /// panel1 and panel2 are one-pixel black lines that separate the header row and the label
        /// column of the task grid.
        /// </summary>
        private Panel panel1;
        private Panel panel2;
        private GroupBox gbFormParameter_Client;
        private GroupBox gbFormParameter_Server;
        private CheckBox chbxFormParameter_SCLPrivateTag;

        /// <summary>
        /// InitializeComponent must run first, because Init reads and overwrites the controls it
        /// creates.
        /// </summary>
        public FormOptions()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Initialisiert die Form
        /// </summary>
        private void Init()
        {
            // On the 872 target, only the Server row and the server group stay editable. The
            // client and subscriber controls still show the stored values but are greyed out.
            if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
            {
                numFormParameter_ClientPrio.Enabled =
                    numFormParameter_SubscriberPrio.Enabled =
                    tbxFormParameter_ClientInterval.Enabled =
                    tbxFormParameter_SubscInterval.Enabled =
                    tbxFormParameter_DefaultPollingTime.Enabled =
                    gbFormParameter_Client.Enabled = false;
            }

            // Beschriftung laden
            lblFormParameter_Task.Text = CLanguageModel.GetText(lblFormParameter_Task.Name);
            lblFormParameter_Intervall.Text = CLanguageModel.GetText(lblFormParameter_Intervall.Name);
            lblFormParameter_Priority.Text = CLanguageModel.GetText(lblFormParameter_Priority.Name);
            lblFormParameter_Server.Text = CLanguageModel.GetText("sMsg_Server");
            lblFormParameter_Subscriber.Text = CLanguageModel.GetText("sMsg_Subscriber");
            lblFormParameter_Client.Text = CLanguageModel.GetText("sMsg_Client");
            gbFormParameter_Client.Text = CLanguageModel.GetText("sMsg_Client");
            gbFormParameter_Server.Text = CLanguageModel.GetText("sMsg_Server");
            chbxFormParameter_SCLPrivateTag.Text = CLanguageModel.GetText(chbxFormParameter_SCLPrivateTag.Name);
            ttTooltip.SetToolTip(chbxFormParameter_SCLPrivateTag, CLanguageModel.GetToolTip(chbxFormParameter_SCLPrivateTag.Name));
            btnFormParameter_DefaultPara.Text = CLanguageModel.GetText(btnFormParameter_DefaultPara.Name);
            ttTooltip.SetToolTip(btnFormParameter_DefaultPara, CLanguageModel.GetToolTip(btnFormParameter_DefaultPara.Name));
            lblFormParameter_DefaultPollingTime.Text = CLanguageModel.GetText(lblFormParameter_DefaultPollingTime.Name);
            ttTooltip.SetToolTip(lblFormParameter_DefaultPollingTime, CLanguageModel.GetToolTip(lblFormParameter_DefaultPollingTime.Name));
            this.Text = CLanguageModel.GetText(this.Name);
            btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
            // Focus starts on OK, so pressing Enter clicks it instead of typing into a time box.
            btnOk.Select();

            // Prios setzen
            numFormParameter_ClientPrio.Minimum = CGlobal.GetDefaultTaskPrio("Client").Min;
            // Each task's range comes from GetDefaultTaskPrio and replaces the designer ranges of
            // 1..15 and 0..15.
            numFormParameter_ServerPrio.Minimum = CGlobal.GetDefaultTaskPrio("Server").Min;
            numFormParameter_SubscriberPrio.Minimum = CGlobal.GetDefaultTaskPrio("Subscriber").Min;
            numFormParameter_ClientPrio.Maximum = CGlobal.GetDefaultTaskPrio("Client").Max;
            numFormParameter_ServerPrio.Maximum = CGlobal.GetDefaultTaskPrio("Server").Max;
            numFormParameter_SubscriberPrio.Maximum = CGlobal.GetDefaultTaskPrio("Subscriber").Max;
            // A stored priority above the new maximum is replaced by the task default before the
            // spinner receives it, because NumericUpDown.Value throws when set beyond Maximum.
            // Init expects ListOfTasks to hold tasks named Client, Server and Subscriber.
            if ((decimal)CGlobal.ListOfTasks.Find(x => x.Name == "Client").Priority > numFormParameter_ClientPrio.Maximum)
                CGlobal.ListOfTasks.Find(x => x.Name == "Client").Priority = CGlobal.GetDefaultTaskPrio("Client").Priority;
            if ((decimal)CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority > numFormParameter_ServerPrio.Maximum)
                CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority = CGlobal.GetDefaultTaskPrio("Server").Priority;
            if ((decimal)CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Priority > numFormParameter_SubscriberPrio.Maximum)
                CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Priority = CGlobal.GetDefaultTaskPrio("Subscriber").Priority;
            // Setting Value can raise ValueChanged, so numFormParameter_ValueChanged already sets
            // OK's enabled state while the form loads.
            numFormParameter_ClientPrio.Value = CGlobal.ListOfTasks.Find(x => x.Name == "Client").Priority;
            numFormParameter_ServerPrio.Value = CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority;
            numFormParameter_SubscriberPrio.Value = CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Priority;

            // Intervalle setzen
            tbxFormParameter_ClientInterval.Text = CGlobal.ListOfTasks.Find(x => x.Name == "Client").Interval;
            // Intervals are copied as stored text and are not checked here. CheckTime runs only
            // when a box is left.
            tbxFormParameter_ServerInterval.Text = CGlobal.ListOfTasks.Find(x => x.Name == "Server").Interval;
            tbxFormParameter_SubscInterval.Text = CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Interval;

            // Polling Time setzen
            tbxFormParameter_DefaultPollingTime.Text = CGlobal.sClientDefaultPollingTime;

            // Private SCL Tags setzen
            chbxFormParameter_SCLPrivateTag.Checked = CGlobal.cServerProject.GetServer().SCLPrivateTagEnable;
        }

        /// <summary>
        /// speichert die Einstellungen im sender
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The OK button and the default button are both wired to this handler, so the sender
            // selects the branch.
            if (sender == btnOk)
            {
                // The priorities must all differ: 12, 11, 10 is saved, while 12, 12, 10 shows
                // sMsg_TaskValueDiff and keeps the dialog open. numFormParameter_ValueChanged
                // normally disables OK in that case already.
                if (numFormParameter_ClientPrio.Value != numFormParameter_ServerPrio.Value &&
                    numFormParameter_ClientPrio.Value != numFormParameter_SubscriberPrio.Value &&
                    numFormParameter_ServerPrio.Value != numFormParameter_SubscriberPrio.Value)
                {
                    // Private SCL Tags setzen
                    CGlobal.cServerProject.GetServer().SCLPrivateTagEnable = chbxFormParameter_SCLPrivateTag.Checked;

                    // Prios setzen
                    CGlobal.ListOfTasks.Find(x => x.Name == "Client").Priority = (int)numFormParameter_ClientPrio.Value;
                    CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority = (int)numFormParameter_ServerPrio.Value;
                    CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Priority = (int)numFormParameter_SubscriberPrio.Value;

                    // Intervalle setzen
                    CGlobal.ListOfTasks.Find(x => x.Name == "Client").Interval = tbxFormParameter_ClientInterval.Text;
                    // Interval texts are saved exactly as they appear in the boxes. Whether they
                    // are valid depends on the Leave checks that ran earlier.
                    CGlobal.ListOfTasks.Find(x => x.Name == "Server").Interval = tbxFormParameter_ServerInterval.Text;
                    CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber").Interval = tbxFormParameter_SubscInterval.Text;

                    // Polling Time setzen
                    if (CGlobal.sClientDefaultPollingTime != tbxFormParameter_DefaultPollingTime.Text)
                    {
                        // The user is asked only when the polling time changed. Yes overwrites the
                        // PollingTime property of every client project element that has one. No
                        // leaves the existing elements untouched.
                        if (MessageBox.Show(CLanguageModel.GetText("sMsg_AssumeNewPollingTime"), CLanguageModel.GetText("sMsg_Info"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            foreach (IBaseElement dInfo in CGlobal.cClientProject)
                            {
                                if (dInfo.Properties.Exists(x => x.Name == "PollingTime"))
                                {
                                    dInfo.Properties.Find(x => x.Name == "PollingTime").Value.Value = tbxFormParameter_DefaultPollingTime.Text;
                                }
                            }
                        }
                    }
					// The new default is stored whatever the answer, and Close runs only on this
					// successful path.
					CGlobal.sClientDefaultPollingTime = tbxFormParameter_DefaultPollingTime.Text;
                    Close();
                }
                else
                {
                    MessageBox.Show(CLanguageModel.GetText("sMsg_TaskValueDiff"), CLanguageModel.GetText("sMsg_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else if (sender == btnFormParameter_DefaultPara)
            {
                // Only the controls are reset, and nothing reaches CGlobal until OK. Changing the
                // priorities raises ValueChanged, which re-enables OK.
                numFormParameter_ClientPrio.Value = CGlobal.GetDefaultTaskPrio("Client").Priority;
                numFormParameter_ServerPrio.Value = CGlobal.GetDefaultTaskPrio("Server").Priority;
                numFormParameter_SubscriberPrio.Value = CGlobal.GetDefaultTaskPrio("Subscriber").Priority;
                tbxFormParameter_ClientInterval.Text = "T#20ms";
                tbxFormParameter_ServerInterval.Text = "T#20ms";
                tbxFormParameter_SubscInterval.Text = "T#20ms";
                tbxFormParameter_DefaultPollingTime.Text = "T#5s";
                chbxFormParameter_SCLPrivateTag.Checked = false;
            }
        }

        /// <summary>
        /// Checks that the text is a ElreVia time literal and lies within sMin..sMax inclusive, and
        /// shows an error if not. The text must be longer than three characters and start with "t#"
        /// in either case. Each unit d, h, m, s or ms must follow at least one digit. "T#20ms" and
        /// "t#1h30m" pass, while "T#5" (too short) and "T#ms" (unit without digits) fail.
        /// </summary>
        private bool CheckTime(TextBox tbxSender, string sMin, string sMax)
        {
            // bOffset is an out flag from the conversion. Only the value set by converting the
            // text matters, because it overwrites the flags from the two limit conversions.
            bool bOffset = false;
            TimeSpan compMin, compMax, timeVal;

            compMin = CGlobal.ElreViaTime_To_TimeSpan(sMin, out bOffset);
            compMax = CGlobal.ElreViaTime_To_TimeSpan(sMax, out bOffset);

            // minDigit is 1 after a digit and 0 after a unit, so a unit is accepted only directly
            // after a run of digits.
            int minDigit = 0;
            bool bCorrectSyntax = true;
            if (tbxSender.Text.Length <= 3)
                bCorrectSyntax = false;
            else
            {
                // The prefix is compared in lower case, so "T#" and "t#" both pass. The units in
                // the loop, however, must be lower case, so "T#20MS" fails.
                if (tbxSender.Text.Substring(0, 2).ToLower() != "t#")
                    bCorrectSyntax = false;
                else
                    for (int i = 2; i < tbxSender.Text.Length; i++)
                    {
                        char c = tbxSender.Text[i];
                        if ((minDigit == 1) & (c == 'd' | c == 'h' | c == 'm' | c == 's'))
                        {
                            // An 'm' followed by 's' is read as the unit ms and the 's' is
                            // skipped. Without the skip, "t#1ms" would reach 's' with minDigit at
                            // 0 and fail.
                            if ((i <= tbxSender.Text.Length - 2) && (c == 'm') & tbxSender.Text[i + 1] == 's')
                            { i++; }
                            minDigit = 0;
                        }
                        else
                            if (c >= '0' & c <= '9')
                            minDigit = 1;
                        else
                        {
                            // Any other character, such as a space, '.' or '_', marks the text
                            // invalid and stops the scan.
                            bCorrectSyntax = false;
                            break;
                        }
                    }
            }

            // A trailing run of digits without a unit, as in "T#20", passes the scan, and the
            // conversion and range check then decide.
            if (bCorrectSyntax)
            {
                timeVal = CGlobal.ElreViaTime_To_TimeSpan(tbxSender.Text, out bOffset);

                int iMinCheck = timeVal.CompareTo(compMin);
                int iMaxCheck = timeVal.CompareTo(compMax);
                // TimeSpan.CompareTo returns -1, 0 or 1, so this test means min <= value <= max.
                bCorrectSyntax = ((iMinCheck == 1) | (iMinCheck == 0)) && ((iMaxCheck == -1) | (iMaxCheck == 0));
                // An out-of-range value or a set bOffset shows the range message, with ###1
                // replaced by "Time" and ###2 and ###3 by the limits.
                if (!bCorrectSyntax | bOffset)
                {
                    string sError = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", "Time");
                    sError = sError.Replace("###2", sMin);
                    sError = sError.Replace("###3", sMax);
                    // Focus returns to the box so the user can correct the entry right away.
                    tbxSender.Select();
                    MessageBox.Show(sError, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                tbxSender.Select();
                MessageBox.Show(CLanguageModel.GetText("sMsg_ValueErrorType").Replace("###1", "Time"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The callers ignore this result, and the box keeps its text either way.
            return bCorrectSyntax;
        }

        /// <summary>
        /// InitializeComponent wires all three interval boxes to this handler, so every interval
        /// must lie between 1 ms and 10 s.
        /// </summary>
        private void tbxFormParameter_ClientInterval_Leave(object sender, EventArgs e)
        {
            CheckTime((TextBox)sender, "t#1ms", "t#10s");
        }

        private void tbxFormParameter_ClientInterval_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (char 13) runs the same check without leaving the box. The null EventArgs is
            // never read.
            if (e.KeyChar == Convert.ToChar(13))
                tbxFormParameter_ClientInterval_Leave(sender, null);
        }

        private void numFormParameter_ValueChanged(object sender, EventArgs e)
        {
            // Keeps OK disabled while any two priorities are equal, matching the check in
            // btnOk_Click.
            btnOk.Enabled =
            numFormParameter_ClientPrio.Value != numFormParameter_SubscriberPrio.Value &&
            numFormParameter_ClientPrio.Value != numFormParameter_ServerPrio.Value &&
            numFormParameter_ServerPrio.Value != numFormParameter_SubscriberPrio.Value;
        }

        private void tbxFormParameter_DefaultPollingTime_Leave(object sender, EventArgs e)
        {
            // The polling time accepts values from 0 s up to 255 h.
            CheckTime((TextBox)sender, "t#0s", "t#255h");
        }

        private void tbxFormParameter_DefaultPollingTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(13))
                tbxFormParameter_DefaultPollingTime_Leave(sender, null);
        }

        /// <summary>
        /// Disposing components also disposes ttTooltip, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The "#" captions are placeholders that Init replaces with localized
        /// texts, and Init also overwrites the priority ranges set here. All three interval boxes
        /// share the client interval handlers, while the polling time box has its own handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
            this.tbxFormParameter_ClientInterval = new System.Windows.Forms.TextBox();
            this.lblFormParameter_Client = new System.Windows.Forms.Label();
            this.numFormParameter_ClientPrio = new System.Windows.Forms.NumericUpDown();
            this.lblFormParameter_Priority = new System.Windows.Forms.Label();
            this.lblFormParameter_Intervall = new System.Windows.Forms.Label();
            this.numFormParameter_ServerPrio = new System.Windows.Forms.NumericUpDown();
            this.tbxFormParameter_ServerInterval = new System.Windows.Forms.TextBox();
            this.lblFormParameter_Server = new System.Windows.Forms.Label();
            this.numFormParameter_SubscriberPrio = new System.Windows.Forms.NumericUpDown();
            this.tbxFormParameter_SubscInterval = new System.Windows.Forms.TextBox();
            this.lblFormParameter_Subscriber = new System.Windows.Forms.Label();
            this.lblFormParameter_Task = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnFormParameter_DefaultPara = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.lblFormParameter_DefaultPollingTime = new System.Windows.Forms.Label();
            this.tbxFormParameter_DefaultPollingTime = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbFormParameter_Client = new System.Windows.Forms.GroupBox();
            this.gbFormParameter_Server = new System.Windows.Forms.GroupBox();
            this.chbxFormParameter_SCLPrivateTag = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_ClientPrio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_ServerPrio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_SubscriberPrio)).BeginInit();
            this.gbFormParameter_Client.SuspendLayout();
            this.gbFormParameter_Server.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbxFormParameter_ClientInterval
            // 
            this.tbxFormParameter_ClientInterval.Location = new System.Drawing.Point(205, 45);
            this.tbxFormParameter_ClientInterval.Name = "tbxFormParameter_ClientInterval";
            this.tbxFormParameter_ClientInterval.Size = new System.Drawing.Size(82, 21);
            this.tbxFormParameter_ClientInterval.TabIndex = 1;
            this.tbxFormParameter_ClientInterval.Text = "T#20ms";
            this.tbxFormParameter_ClientInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFormParameter_ClientInterval_KeyPress);
            this.tbxFormParameter_ClientInterval.Leave += new System.EventHandler(this.tbxFormParameter_ClientInterval_Leave);
            // 
            // lblFormParameter_Client
            // 
            this.lblFormParameter_Client.Location = new System.Drawing.Point(12, 44);
            this.lblFormParameter_Client.Name = "lblFormParameter_Client";
            this.lblFormParameter_Client.Size = new System.Drawing.Size(80, 20);
            this.lblFormParameter_Client.TabIndex = 5;
            this.lblFormParameter_Client.Text = "#Client";
            this.lblFormParameter_Client.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numFormParameter_ClientPrio
            // 
            this.numFormParameter_ClientPrio.Location = new System.Drawing.Point(118, 45);
            this.numFormParameter_ClientPrio.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.numFormParameter_ClientPrio.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFormParameter_ClientPrio.Name = "numFormParameter_ClientPrio";
            this.numFormParameter_ClientPrio.Size = new System.Drawing.Size(58, 21);
            this.numFormParameter_ClientPrio.TabIndex = 0;
            this.numFormParameter_ClientPrio.Value = new decimal(new int[] { 12, 0, 0, 0 });
            this.numFormParameter_ClientPrio.ValueChanged += new System.EventHandler(this.numFormParameter_ValueChanged);
            // 
            // lblFormParameter_Priority
            // 
            this.lblFormParameter_Priority.Location = new System.Drawing.Point(115, 21);
            this.lblFormParameter_Priority.Name = "lblFormParameter_Priority";
            this.lblFormParameter_Priority.Size = new System.Drawing.Size(61, 20);
            this.lblFormParameter_Priority.TabIndex = 8;
            this.lblFormParameter_Priority.Text = "#Priorität";
            this.lblFormParameter_Priority.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormParameter_Intervall
            // 
            this.lblFormParameter_Intervall.Location = new System.Drawing.Point(211, 21);
            this.lblFormParameter_Intervall.Name = "lblFormParameter_Intervall";
            this.lblFormParameter_Intervall.Size = new System.Drawing.Size(61, 20);
            this.lblFormParameter_Intervall.TabIndex = 9;
            this.lblFormParameter_Intervall.Text = "#Intervall";
            this.lblFormParameter_Intervall.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numFormParameter_ServerPrio
            // 
            this.numFormParameter_ServerPrio.Location = new System.Drawing.Point(118, 99);
            this.numFormParameter_ServerPrio.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.numFormParameter_ServerPrio.Name = "numFormParameter_ServerPrio";
            this.numFormParameter_ServerPrio.Size = new System.Drawing.Size(58, 21);
            this.numFormParameter_ServerPrio.TabIndex = 4;
            this.numFormParameter_ServerPrio.Value = new decimal(new int[] { 11, 0, 0, 0 });
            this.numFormParameter_ServerPrio.ValueChanged += new System.EventHandler(this.numFormParameter_ValueChanged);
            // 
            // tbxFormParameter_ServerInterval
            // 
            this.tbxFormParameter_ServerInterval.Location = new System.Drawing.Point(205, 99);
            this.tbxFormParameter_ServerInterval.Name = "tbxFormParameter_ServerInterval";
            this.tbxFormParameter_ServerInterval.Size = new System.Drawing.Size(82, 21);
            this.tbxFormParameter_ServerInterval.TabIndex = 5;
            this.tbxFormParameter_ServerInterval.Text = "T#20ms";
            this.tbxFormParameter_ServerInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFormParameter_ClientInterval_KeyPress);
            this.tbxFormParameter_ServerInterval.Leave += new System.EventHandler(this.tbxFormParameter_ClientInterval_Leave);
            // 
            // lblFormParameter_Server
            // 
            this.lblFormParameter_Server.Location = new System.Drawing.Point(12, 97);
            this.lblFormParameter_Server.Name = "lblFormParameter_Server";
            this.lblFormParameter_Server.Size = new System.Drawing.Size(80, 20);
            this.lblFormParameter_Server.TabIndex = 10;
            this.lblFormParameter_Server.Text = "#Server";
            this.lblFormParameter_Server.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numFormParameter_SubscriberPrio
            // 
            this.numFormParameter_SubscriberPrio.Location = new System.Drawing.Point(118, 72);
            this.numFormParameter_SubscriberPrio.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.numFormParameter_SubscriberPrio.Name = "numFormParameter_SubscriberPrio";
            this.numFormParameter_SubscriberPrio.Size = new System.Drawing.Size(58, 21);
            this.numFormParameter_SubscriberPrio.TabIndex = 2;
            this.numFormParameter_SubscriberPrio.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numFormParameter_SubscriberPrio.ValueChanged += new System.EventHandler(this.numFormParameter_ValueChanged);
            // 
            // tbxFormParameter_SubscInterval
            // 
            this.tbxFormParameter_SubscInterval.Location = new System.Drawing.Point(205, 72);
            this.tbxFormParameter_SubscInterval.Name = "tbxFormParameter_SubscInterval";
            this.tbxFormParameter_SubscInterval.Size = new System.Drawing.Size(82, 21);
            this.tbxFormParameter_SubscInterval.TabIndex = 3;
            this.tbxFormParameter_SubscInterval.Text = "T#20ms";
            this.tbxFormParameter_SubscInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFormParameter_ClientInterval_KeyPress);
            this.tbxFormParameter_SubscInterval.Leave += new System.EventHandler(this.tbxFormParameter_ClientInterval_Leave);
            // 
            // lblFormParameter_Subscriber
            // 
            this.lblFormParameter_Subscriber.Location = new System.Drawing.Point(12, 70);
            this.lblFormParameter_Subscriber.Name = "lblFormParameter_Subscriber";
            this.lblFormParameter_Subscriber.Size = new System.Drawing.Size(80, 20);
            this.lblFormParameter_Subscriber.TabIndex = 13;
            this.lblFormParameter_Subscriber.Text = "#Subscriber";
            this.lblFormParameter_Subscriber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormParameter_Task
            // 
            this.lblFormParameter_Task.Location = new System.Drawing.Point(10, 21);
            this.lblFormParameter_Task.Name = "lblFormParameter_Task";
            this.lblFormParameter_Task.Size = new System.Drawing.Size(93, 20);
            this.lblFormParameter_Task.TabIndex = 16;
            this.lblFormParameter_Task.Text = "#Task Definition";
            this.lblFormParameter_Task.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(217, 289);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(82, 23);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "#Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnFormParameter_DefaultPara
            // 
            this.btnFormParameter_DefaultPara.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFormParameter_DefaultPara.Location = new System.Drawing.Point(24, 289);
            this.btnFormParameter_DefaultPara.Name = "btnFormParameter_DefaultPara";
            this.btnFormParameter_DefaultPara.Size = new System.Drawing.Size(130, 23);
            this.btnFormParameter_DefaultPara.TabIndex = 7;
            this.btnFormParameter_DefaultPara.Text = "#Default Konfiguration";
            this.btnFormParameter_DefaultPara.UseVisualStyleBackColor = true;
            this.btnFormParameter_DefaultPara.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblFormParameter_DefaultPollingTime
            // 
            this.lblFormParameter_DefaultPollingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFormParameter_DefaultPollingTime.Location = new System.Drawing.Point(6, 17);
            this.lblFormParameter_DefaultPollingTime.Name = "lblFormParameter_DefaultPollingTime";
            this.lblFormParameter_DefaultPollingTime.Size = new System.Drawing.Size(187, 20);
            this.lblFormParameter_DefaultPollingTime.TabIndex = 20;
            this.lblFormParameter_DefaultPollingTime.Text = "#Default Polling Time:";
            this.lblFormParameter_DefaultPollingTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxFormParameter_DefaultPollingTime
            // 
            this.tbxFormParameter_DefaultPollingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxFormParameter_DefaultPollingTime.Location = new System.Drawing.Point(221, 20);
            this.tbxFormParameter_DefaultPollingTime.Name = "tbxFormParameter_DefaultPollingTime";
            this.tbxFormParameter_DefaultPollingTime.Size = new System.Drawing.Size(82, 21);
            this.tbxFormParameter_DefaultPollingTime.TabIndex = 6;
            this.tbxFormParameter_DefaultPollingTime.Text = "T#5s";
            this.tbxFormParameter_DefaultPollingTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFormParameter_DefaultPollingTime_KeyPress);
            this.tbxFormParameter_DefaultPollingTime.Leave += new System.EventHandler(this.tbxFormParameter_DefaultPollingTime_Leave);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(12, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(281, 1);
            this.panel1.TabIndex = 22;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Location = new System.Drawing.Point(101, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1, 102);
            this.panel2.TabIndex = 23;
            // 
            // gbFormParameter_Client
            // 
            this.gbFormParameter_Client.Controls.Add(this.lblFormParameter_DefaultPollingTime);
            this.gbFormParameter_Client.Controls.Add(this.tbxFormParameter_DefaultPollingTime);
            this.gbFormParameter_Client.Location = new System.Drawing.Point(2, 155);
            this.gbFormParameter_Client.Name = "gbFormParameter_Client";
            this.gbFormParameter_Client.Size = new System.Drawing.Size(309, 48);
            this.gbFormParameter_Client.TabIndex = 24;
            this.gbFormParameter_Client.TabStop = false;
            this.gbFormParameter_Client.Text = "#Client";
            // 
            // gbFormParameter_Server
            // 
            this.gbFormParameter_Server.Controls.Add(this.chbxFormParameter_SCLPrivateTag);
            this.gbFormParameter_Server.Location = new System.Drawing.Point(2, 212);
            this.gbFormParameter_Server.Name = "gbFormParameter_Server";
            this.gbFormParameter_Server.Size = new System.Drawing.Size(309, 48);
            this.gbFormParameter_Server.TabIndex = 25;
            this.gbFormParameter_Server.TabStop = false;
            this.gbFormParameter_Server.Text = "#Server";
            // 
            // chbxFormParameter_SCLPrivateTag
            // 
            this.chbxFormParameter_SCLPrivateTag.Location = new System.Drawing.Point(6, 20);
            this.chbxFormParameter_SCLPrivateTag.Name = "chbxFormParameter_SCLPrivateTag";
            this.chbxFormParameter_SCLPrivateTag.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbxFormParameter_SCLPrivateTag.Size = new System.Drawing.Size(232, 22);
            this.chbxFormParameter_SCLPrivateTag.TabIndex = 21;
            this.chbxFormParameter_SCLPrivateTag.Text = "#Aktivierung des privaten SCL Bereichs";
            this.chbxFormParameter_SCLPrivateTag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chbxFormParameter_SCLPrivateTag.UseVisualStyleBackColor = true;
            // 
            // FormOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 319);
            this.Controls.Add(this.gbFormParameter_Server);
            this.Controls.Add(this.gbFormParameter_Client);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnFormParameter_DefaultPara);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblFormParameter_Task);
            this.Controls.Add(this.numFormParameter_SubscriberPrio);
            this.Controls.Add(this.tbxFormParameter_SubscInterval);
            this.Controls.Add(this.lblFormParameter_Subscriber);
            this.Controls.Add(this.numFormParameter_ServerPrio);
            this.Controls.Add(this.tbxFormParameter_ServerInterval);
            this.Controls.Add(this.lblFormParameter_Server);
            this.Controls.Add(this.lblFormParameter_Intervall);
            this.Controls.Add(this.lblFormParameter_Priority);
            this.Controls.Add(this.numFormParameter_ClientPrio);
            this.Controls.Add(this.tbxFormParameter_ClientInterval);
            this.Controls.Add(this.lblFormParameter_Client);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "#FormParameter";
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_ClientPrio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_ServerPrio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFormParameter_SubscriberPrio)).EndInit();
            this.gbFormParameter_Client.ResumeLayout(false);
            this.gbFormParameter_Client.PerformLayout();
            this.gbFormParameter_Server.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
