/*
 * Lets the user browse an IEC 61850 server: the IP is checked and pinged, then C61850Browser
 * connects and fills its cProject, and its JobDone event is passed to the UI thread, where
 * GUIUpdate builds the tree. The tree loads lazily: SetTreeNode adds one level, with an empty
 * placeholder under any element that has sub-elements, and BeforeExpand swaps the placeholder for
 * the real children. When exactly one logical device was browsed, the server and LD names appear
 * as two adjoining text boxes with a splitter between them. Keystrokes or dragging the splitter
 * move single characters across that boundary, and each change is written into the model elements,
 * data set entries and tree nodes. Ok hands the browsed project to the caller through
 * BrowsedProject, and Save exports it as an SCL file.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;

using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL.Client;

namespace _61850ConfiguratorV3.Browsing
{
    public partial class FormBrowse : Form
    {
        /// <summary>
        /// Single browser used by every handler; its cProject holds the browsed elements that the
        /// tree, the name editing, Ok and Save all read, and it is cleared before each new browse.
        /// </summary>
        private C61850Browser _c61850Browser = new C61850Browser();

        /// <summary>
        /// Assigned only when Ok is clicked; the caller reads it after the dialog closes.
        /// </summary>
        internal C61850Project BrowsedProject { get; set; }
        /// <summary>
        /// Press point on the splitter label, in the label's own coordinates; MouseMove compares
        /// against it to decide whether the pointer moved far enough and in which direction.
        /// </summary>
        private Point MouseDownLocation = new Point();

        public FormBrowse()
        {
            // Must run first, because the lines below read control Name values as language keys
            // and set properties on the created controls.
            InitializeComponent();
            tvProject.ImageList = CGlobal.ilMainImageList;


            lblBrowse_ServerIP.Text = CLanguageModel.GetText(lblBrowse_ServerIP.Name);
            btnBrowse_Browse.Text = CLanguageModel.GetText(btnBrowse_Browse.Name);

            btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
            btnCancel.Text = CLanguageModel.GetText("sMsg_Cancel");
            btnSCLSave.Text = CLanguageModel.GetText("sMsg_Save");
            this.Text = CLanguageModel.GetText(this.Name);

            lblBrowse_ServerLDName.Text = CLanguageModel.GetText(lblBrowse_ServerLDName.Name);
            // The label and both name boxes share one tooltip key, so all three show the same
            // hint.
            ttTooltip.SetToolTip(lblBrowse_ServerLDName, CLanguageModel.GetToolTip(lblBrowse_ServerLDName.Name));
            ttTooltip.SetToolTip(tbxBrowsing_LDName, CLanguageModel.GetToolTip(lblBrowse_ServerLDName.Name));
            ttTooltip.SetToolTip(tbxBrowsing_ServerName, CLanguageModel.GetToolTip(lblBrowse_ServerLDName.Name));

            lblBrowse_Authentication.Text = CLanguageModel.GetText(lblBrowse_Authentication.Name);
            ttTooltip.SetToolTip(lblBrowse_Authentication, CLanguageModel.GetToolTip(lblBrowse_Authentication.Name));
            ttTooltip.SetToolTip(chbxBrowse_Authentication, CLanguageModel.GetToolTip(lblBrowse_Authentication.Name));
            ttTooltip.SetToolTip(tbxBrowse_AuthenticationString, CLanguageModel.GetToolTip(lblBrowse_Authentication.Name));



            // The handler passes each result to the UI thread with Invoke, so that GUIUpdate may
            // touch controls.
            _c61850Browser.JobDone += new C61850Browser.JobDoneEventHandler(Event_c61850Manager_JobDone);
            _c61850Browser.uiStatusBox = uiStatusBox;

            // These are static fields, so the protocol layers report into the status box of the
            // most recently constructed FormBrowse.
            Engine.OSI.CISO8327.uiStatusBox = uiStatusBox;
            Engine.OSI.CISO8650.uiStatusBox = uiStatusBox;
            Engine.OSI.CISO8823.uiStatusBox = uiStatusBox;
            Engine.OSI.CISO8073.uiStatusBox = uiStatusBox;
            Engine.CASN1.uiStatusBox = uiStatusBox;

            // The name editors stay hidden until a browse returns exactly one logical device.
            tbxBrowsing_ServerName.Visible = false;
            lblSplitter.Visible = false;
            tbxBrowsing_LDName.Visible = false;
            lblBrowse_ServerLDName.Visible = false;

            // Setting Checked raises CheckedChanged when the value differs from the designer
            // default, which enables the authentication text box to match.
            chbxBrowse_Authentication.Checked = CIniFile.Browsing_AuthEna;
            tbxBrowse_AuthenticationString.Text = CIniFile.Browsing_AuthString;

            foreach (string sIPAddress in CIniFile.ListOfIPs)
            {
                cobxBrowse_ServerIP.Items.Add(sIPAddress);
            }
            // A stored index outside the item range throws, and the exception is ignored, leaving
            // the combo box with its designer text; a valid index raises SelectedIndexChanged,
            // which writes the same index back.
            try
            {
                cobxBrowse_ServerIP.SelectedIndex = CIniFile.SelectedServerIndex;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until GUIUpdate has finished on the UI thread.
        /// </summary>
        private void Event_c61850Manager_JobDone(object oObject)
        {
            C61850Browser.JobDoneEventHandler d = new C61850Browser.JobDoneEventHandler(GUIUpdate);
            this.Invoke(d, new object[] { (oObject) });
            return;
        }

        /// <summary>
        /// Acts only when the payload is a bool, and either value leads to the same rebuild;
        /// payloads of any other type are ignored.
        /// </summary>
        private void GUIUpdate(object oObject)
        {
            if (oObject.GetType() == typeof(bool))
            {
                Cursor = Cursors.WaitCursor;

                tvProject.Nodes.Clear();
                tvProject.Nodes.Clear();



                // Drawing is suspended while nodes are added and resumed by EndUpdate below.
                tvProject.BeginUpdate();

                // With no server element no node is added and no done message appears, yet the
                // buttons below are still enabled again.
                CServer iCServer = _c61850Browser.cProject.GetServer();
                if (iCServer != null)
                {
                    // The root node gets its direct children here; Expand then raises
                    // BeforeExpand, which clears and rebuilds that same first level.
                    TreeNode tnNode = CreateTreeNode(iCServer);
                    tvProject.Nodes.Add(tnNode);
                    SetTreeNode(tnNode, iCServer.ID, _c61850Browser.cProject);
                    tvProject.SelectedNode = tvProject.Nodes[0];
                    tvProject.SelectedNode.Expand();

                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_Done"), "", "", "");
                }

                tvProject.EndUpdate();

                // Berechtigt den Browse Button
                btnBrowse_Browse.Enabled = true;
                // These buttons were disabled when the browse started.
                btnOk.Enabled = true;
                btnSCLSave.Enabled = true;
                btnOk.Select();


                // Server und LD BeNames
                if (_c61850Browser.cProject.Count(x => x.GetType() == typeof(CLogicalDevice)) == 1)
                {
                    // Shown only when the project holds exactly one CLogicalDevice; with none or
                    // several, the name editors stay hidden.
                    tbxBrowsing_ServerName.Visible = true;
                    lblBrowse_ServerLDName.Visible = true;

                    lblSplitter.Visible = true;
                    tbxBrowsing_LDName.Visible = true;

                    // Find returns the first element of each type, which is the only logical
                    // device under the check above.
                    tbxBrowsing_ServerName.Text = _c61850Browser.cProject.Find(x => x.GetType() == typeof(CServer)).Name;
                    tbxBrowsing_LDName.Text = _c61850Browser.cProject.Find(x => x.GetType() == typeof(CLogicalDevice)).Name;


                    // Each box is sized to its measured text so that the two read as one name.
                    // With the server box at X 425 and 100 px wide, the 5 px splitter goes to 526
                    // and the LD box to 532.
                    Size ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_ServerName.Text, this.tbxBrowsing_ServerName.Font);
                    tbxBrowsing_ServerName.Width = ServerNameSize.Width;

                    ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_LDName.Text, this.tbxBrowsing_LDName.Font);
                    tbxBrowsing_LDName.Width = ServerNameSize.Width;

                    tbxBrowsing_LDName.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 7, this.tbxBrowsing_LDName.Location.Y);
                    lblSplitter.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 1, lblSplitter.Location.Y);
                }

                Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Shared by all four buttons and chosen by comparing the sender.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            // Cancel
            if (sender == btnCancel)
            {
                // The caller sees Abort, not Cancel.
                DialogResult = DialogResult.Abort;
                Close();
            }

            // Ok
            else if (sender == btnOk)
            {
                // Hands the browser's cProject to the caller through BrowsedProject.
                BrowsedProject = _c61850Browser.cProject;
                DialogResult = DialogResult.OK;

                // Authentication settings are written only on Ok; Cancel and closing the window
                // leave them unchanged.
                CIniFile.Browsing_AuthEna = chbxBrowse_Authentication.Checked;
                CIniFile.Browsing_AuthString = tbxBrowse_AuthenticationString.Text;
                
                Close();
            }

            // Browse
            else if (sender == btnBrowse_Browse)
            {
                // Test of IP string
                if (CheckIP(cobxBrowse_ServerIP))
                {
                    // Results of the previous browse are removed before the new one starts.
                    tvProject.Nodes.Clear();
                    _c61850Browser.cProject.Clear();

                    lblBrowse_ServerLDName.Visible = false;
                    tbxBrowsing_ServerName.Visible = false;

                    lblSplitter.Visible = false;
                    tbxBrowsing_LDName.Visible = false;
                    
                    // An IP not in the history is appended, and once the list goes past 10 entries
                    // the oldest at index 0 is dropped, so at most 10 remain; the combo items are
                    // then rebuilt. An IP already known leaves the order unchanged.
                    if (!CIniFile.ListOfIPs.Exists(x => x == cobxBrowse_ServerIP.Text))
                    {
                        cobxBrowse_ServerIP.Items.Clear();
                        CIniFile.ListOfIPs.Add(cobxBrowse_ServerIP.Text);

                        if (CIniFile.ListOfIPs.Count > 10)
                        {
                            CIniFile.ListOfIPs.RemoveAt(0);
                        }

                        // List der IPAdressen neu aufbauen
                        foreach (string sIPAddress in CIniFile.ListOfIPs)
                        {
                            cobxBrowse_ServerIP.Items.Add(sIPAddress);
                        }
                    }

                    // A reply within 200 ms is required before any connect is attempted.
                    Ping pingSender = new Ping();

                    try
                    {
                        //Server Validation
                        String pucIPAddress;
                        pucIPAddress = Regex.Replace(cobxBrowse_ServerIP.Text, "0*([0-9]+)", "${1}");

                        int intTimeOut = 200;
                        // If Send throws, for example on the "*.*.*.*" text that CheckIP accepts,
                        // the catch below shows the same not-available message.
                        if (pingSender.Send(pucIPAddress, intTimeOut).Status == IPStatus.Success == true)
                        {
                            // The authentication string is passed only when the checkbox is
                            // ticked, otherwise an empty string.
                            _c61850Browser.Connect(cobxBrowse_ServerIP.Text, "Server", (chbxBrowse_Authentication.Checked ? tbxBrowse_AuthenticationString.Text : String.Empty));
                            _c61850Browser.GetNameList();

                            // Sperrt den Browse Button
                            btnBrowse_Browse.Enabled = false;
                            // GUIUpdate re-enables these when JobDone reports a result; until then
                            // only Cancel is usable.
                            btnOk.Enabled = false;
                            btnSCLSave.Enabled = false;
                            btnCancel.Select();
                        }
                        else
                        {
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_ServerNotAvailable"), cobxBrowse_ServerIP.Text, "", "");
                        }
                    }
                    catch (Exception)
                    {
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_ServerNotAvailable"), cobxBrowse_ServerIP.Text, "", "");
                    }
                }
            }

            // Save as SCL
            else if (sender == btnSCLSave)
            {
                // Save as Dialog
                SaveFileDialog sfdSaveFile = new SaveFileDialog();
                // Filter starts empty, so the result is two entries, "ICD text (*.icd)|*.icd|CID
                // text (*.cid)|*.cid".
                sfdSaveFile.Filter += CLanguageModel.GetText("sMsg_FilterICD") + " (*.icd)|*.icd";
                sfdSaveFile.Filter += "|" + CLanguageModel.GetText("sMsg_FilterCID") + " (*.cid)|*.cid";

                // The dialog opens only when the project holds more than one element; otherwise
                // the click does nothing.
                if (_c61850Browser.cProject.Count > 1)
                {


                    if (sfdSaveFile.ShowDialog() == DialogResult.OK)
                    {
                        FileInfo fiFileInfo = new FileInfo(sfdSaveFile.FileName);

                        // The check ignores case; a file with any other extension is not exported
                        // and gets no message.
                        if (fiFileInfo.Extension.ToLower() == ".icd" || fiFileInfo.Extension.ToLower() == ".cid")
                        {
                            CsclExport cSclExport = new CsclExport();
                            cSclExport.uiStatusBoxMain = uiStatusBox;
                            // The first project element is passed as the second argument.
                            cSclExport.Export(_c61850Browser.cProject, _c61850Browser.cProject[0], sfdSaveFile.FileName);

                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_SCL_ExportOk"), fiFileInfo.Name, "", "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links node and element both ways, Tag to the element and ReferenceNode to the node, so
        /// later renames can reach the node; unlike SetTreeNode, it copies no Checked state and
        /// adds no placeholder.
        /// </summary>
        private TreeNode CreateTreeNode(IBaseElement iElem)
        {
            TreeNode tnChildNode = new TreeNode();
            tnChildNode.Text = iElem.Text;
            tnChildNode.Tag = iElem;
            tnChildNode.ImageIndex = iElem.ImageIndex;
            tnChildNode.SelectedImageIndex = iElem.ImageIndex;

            iElem.ReferenceNode = tnChildNode;

            return tnChildNode;
        }

        /// <summary>
        /// Adds, in project order, every element whose IDParent equals guidParent; each one that
        /// has sub-elements gets an empty placeholder child, so the tree shows an expand marker
        /// while the real children wait for BeforeExpand.
        /// </summary>
        private void SetTreeNode(TreeNode tnParent, Guid guidParent, C61850Project cProject)
        {
            List<IBaseElement> tempList = cProject.Where(x => x.IDParent == guidParent).ToList();
            foreach (IBaseElement iBaseElement in tempList)
            {
                TreeNode tnChildNode = new TreeNode();

                tnChildNode.Text = iBaseElement.Text;
                tnChildNode.Tag = iBaseElement;
                tnChildNode.ImageIndex = iBaseElement.ImageIndex;
                tnChildNode.SelectedImageIndex = iBaseElement.ImageIndex;
                // Checked is copied only when true; new nodes start unchecked.
                if (iBaseElement.Checked)
                {
                    tnChildNode.Checked = iBaseElement.Checked;
                }


                // Points the element at its new node, replacing any node it was linked to before.
                iBaseElement.ReferenceNode = tnChildNode;

                tnParent.Nodes.Add(tnChildNode);

                // TreeNode hat Kinder
                if (cProject.HaveSubElements(iBaseElement.ID))
                {
                    tnChildNode.Nodes.Add(new TreeNode());
                }
            }
        }

        /// <summary>
        /// Runs on every close (Ok, Cancel or the window button) and stops the browser's thread.
        /// </summary>
        private void FormBrowse_FormClosing(object sender, FormClosingEventArgs e)
        {
            _c61850Browser.ThreadAbort();
        }

        private bool CheckIP(ComboBox cobxIP)
        {
            bool bIP_IsValid;
            bIP_IsValid = Regex.IsMatch(cobxIP.Text, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
            if (cobxIP.Text == "*.*.*.*")
            {
                bIP_IsValid = true;
            }

            if (bIP_IsValid == false)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_IPBrowsing").Replace("###1", cobxIP.Text), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                cobxIP.Select();
            }
            return bIP_IsValid;
        }
        /// <summary>
        /// Valid names have 1 to 30 characters made of ASCII letters, underscores, and digits
        /// anywhere but first. intIndex counts the characters accepted so far, so "1LD" fails,
        /// while "LD1" and "_1" pass.
        /// </summary>
        private void tbxBrowse_ServerName_Leave(object sender, EventArgs e)
        {
            TextBox tbxSender = sender as TextBox;
            string sMessage = "";
            bool bOK = false;

            int intMaxLen = 30;
            int intMinLen = 1;

            try
            {
                bOK = ((tbxSender.Text.Length <= intMaxLen) && (tbxSender.Text.Length >= intMinLen));
                if (bOK == false)
                {
                    // ###1 becomes the name label, ###2 the minimum and ###3 the maximum length.
                    sMessage = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", "OBJECTNAME");
                    sMessage = sMessage.Replace("###2", intMinLen.ToString());
                    sMessage = sMessage.Replace("###3", intMaxLen.ToString());
                }
                else
                {
                    int intIndex = 0;
                    foreach (char chrChar in tbxSender.Text)
                    {
                        if ((chrChar >= 'A' && chrChar <= 'Z') || (chrChar >= 'a' && chrChar <= 'z'))
                        {
                            intIndex++;
                            continue;
                        }
                        if ((intIndex != 0) && (chrChar >= '0' && chrChar <= '9'))
                        {
                            intIndex++;
                            continue;
                        }
                        if (chrChar == '_')
                        {
                            intIndex++;
                            continue;
                        }
                        bOK = false;
                        break;
                    }
                    if (!bOK)
                    {
                        sMessage = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", intMaxLen.ToString());
                    }
                }
            }
            catch
            {
                // Any exception during the check ends as a failed name with the object-name
                // message.
                sMessage = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", intMaxLen.ToString());
            }

            if (!bOK)
            {
                MessageBox.Show(sMessage, CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbxSender.Select();
            }
        }

        private void tbxBrowse_ServerName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) runs the same name check.
            if (e.KeyChar == 13)
            {
                tbxBrowse_ServerName_Leave(sender, e);
            }
        }

        private void cobxBrowse_ServerIP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Persists the choice so the next dialog reselects it in the constructor.
            CIniFile.SelectedServerIndex = cobxBrowse_ServerIP.SelectedIndex;
        }

        /// <summary>
        /// The typed text is not kept: each key release moves one character across the server/LD
        /// boundary, and both boxes are then overwritten from the model. Delete or Backspace in the
        /// LD box moves the first LD character to the server name, and in the server box moves the
        /// last server character to the LD; any other key moves the other way. Starting from
        /// "ABC"/"DEF", Backspace in the LD box gives "ABCD"/"EF".
        /// </summary>
        private void tbxBrowsing_ServerName_KeyUp(object sender, KeyEventArgs e)
        {
            // These boxes are visible only when exactly one logical device was browsed, which
            // GUIUpdate checks.
            CLogicalDevice cLDevice = (CLogicalDevice)_c61850Browser.cProject.Find(x => x.GetType() == typeof(CLogicalDevice));
            CServer cServer = (CServer)_c61850Browser.cProject.Find(x => x.GetType() == typeof(CServer));

            if ((cLDevice.Name.Length >= 1) && (cServer.Name.Length >= 1))
            {
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    // Vom LDName zum Servername
                    if (sender == tbxBrowsing_LDName && cLDevice.Name.Length > 1)
                    {
                        // Each move needs at least two characters on the giving side, so neither
                        // name can become empty.
                        cServer.Name += cLDevice.Name.Substring(0, 1);
                        cLDevice.Name = cLDevice.Name.Remove(0, 1);
                    }

                    // Vom ServerName zum LDName
                    else if (sender == tbxBrowsing_ServerName && cServer.Name.Length > 1)
                    {
                        cLDevice.Name = cServer.Name.Substring((cServer.Name.Length - 1), 1) + cLDevice.Name;
                        cServer.Name = cServer.Name.Remove((cServer.Name.Length - 1), 1);
                    }
                }
                else
                {
                    if (sender == tbxBrowsing_LDName && cServer.Name.Length > 1)
                    {
                        // Vom Servername zum LDName
                        cLDevice.Name = cServer.Name.Substring((cServer.Name.Length - 1), 1) + cLDevice.Name;
                        cServer.Name = cServer.Name.Remove((cServer.Name.Length - 1), 1);
                    }

                    else if (sender == tbxBrowsing_ServerName && cLDevice.Name.Length > 1)
                    {
                        // Vom LDName zum Servername
                        cServer.Name += cLDevice.Name.Substring(0, 1);
                        cLDevice.Name = cLDevice.Name.Remove(0, 1);
                    }
                }
            }

            // TreeNode BeName aktualisieren
            cLDevice.Text = cLDevice.Name;
            cServer.Text = cServer.Name;

            tbxBrowsing_ServerName.Text = cServer.Name;
            tbxBrowsing_LDName.Text = cLDevice.Name;

            // Only LogicalDeviceInstance is updated here; SplitterMoved also rebuilds the entries'
            // names and node texts.
            List<CDataSetEntry> tempList = _c61850Browser.cProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry));
            foreach (CDataSetEntry iCDataSetEntry in tempList)
            {
                iCDataSetEntry.LogicalDeviceInstance = cLDevice.Name;
            }

            // Rename the tree nodes that CreateTreeNode or SetTreeNode linked through
            // ReferenceNode.
            cLDevice.ReferenceNode.Text = cLDevice.Text;
            cServer.ReferenceNode.Text = cServer.Text;


            // Textbox anpassen
            Size ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_ServerName.Text, this.tbxBrowsing_ServerName.Font);
            // The boxes are resized and repositioned with the same 7 px and 1 px offsets as in
            // GUIUpdate.
            tbxBrowsing_ServerName.Width = ServerNameSize.Width;

            ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_LDName.Text, this.tbxBrowsing_LDName.Font);
            tbxBrowsing_LDName.Width = ServerNameSize.Width;

            tbxBrowsing_LDName.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 7, this.tbxBrowsing_LDName.Location.Y);
            lblSplitter.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 1, lblSplitter.Location.Y);


            // Cursor an die Trennstelle
            if (sender == tbxBrowsing_LDName)
            {
                // Puts the caret at the split point: the start of the LD box, or the end of the
                // server box.
                tbxBrowsing_LDName.SelectionStart = (0);
            }
            else if (sender == tbxBrowsing_ServerName)
            {
                tbxBrowsing_ServerName.SelectionStart = (tbxBrowsing_ServerName.Text.Length);
            }
        }

        private void lblSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            // Reacts only while the left button is held and the pointer is more than 5 px from the
            // press point; each qualifying move event shifts one character, and a move to the
            // right passes true.
            if (e.Button == MouseButtons.Left && e.X != MouseDownLocation.X && Math.Abs(e.X - MouseDownLocation.X) > 5)
            {
                SplitterMoved(e.X > MouseDownLocation.X);
            }
        }

        private void lblSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            // Recorded on each press so the drag threshold is measured from there.
            MouseDownLocation = e.Location;
        }

        /// <summary>
        /// When xLeft is true, the first LD character is appended to the server name, so
        /// "ABC"/"DEF" becomes "ABCD"/"EF"; when false, the last server character is prepended to
        /// the LD, giving "AB"/"CDEF". Each side keeps at least one character.
        /// </summary>
        private void SplitterMoved(bool xLeft)
        {
            // Many data set entry nodes may be renamed, so drawing is held until EndUpdate at the
            // end.
            tvProject.BeginUpdate();
            CLogicalDevice cLDevice = (CLogicalDevice)_c61850Browser.cProject.Find(x => x.GetType() == typeof(CLogicalDevice));
            CServer cServer = (CServer)_c61850Browser.cProject.Find(x => x.GetType() == typeof(CServer));

            //Servername+IED-Name
            if (xLeft && cLDevice.Name.Length > 1)
            {
                // Vom LDName zum Servername
                cServer.Name += cLDevice.Name.Substring(0, 1);
                cLDevice.Name = cLDevice.Name.Remove(0, 1);
            }

            //IED-Name+Servername
            else if (!xLeft && cServer.Name.Length > 1)
            {
                // Vom ServerName zum LDName
                cLDevice.Name = cServer.Name.Substring((cServer.Name.Length - 1), 1) + cLDevice.Name;
                cServer.Name = cServer.Name.Remove((cServer.Name.Length - 1), 1);
            }

            // TreeNode BeName aktualisieren
            cLDevice.Text = cLDevice.Name;
            cServer.Text = cServer.Name;
            // This keeps the ServerELREVIAName property equal to the new server name.
            cServer.SetProperty("ServerELREVIAName", cServer.Name);


            tbxBrowsing_ServerName.Text = cServer.Name;
            tbxBrowsing_LDName.Text = cLDevice.Name;

            List<CDataSetEntry> tempList = _c61850Browser.cProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry));
            foreach (CDataSetEntry iCDataSetEntry in tempList)
            {
                iCDataSetEntry.LogicalDeviceInstance = cLDevice.Name;
                // Names are rebuilt only for entries whose referenced element has a CLogicalNode
                // parent; the rest keep their old Name and Text.
                CLogicalNode LogicalNode = _c61850Browser.cProject.GetParentByType(iCDataSetEntry.ReferenceElement.ID, typeof(CLogicalNode)) as CLogicalNode;

                if (LogicalNode != null)
                {
                    // LD "EF", node text "MMXU1", FC "MX", DOName "A" and an empty DAName give
                    // "EF/MMXU1.MX.A".
                    iCDataSetEntry.Name = iCDataSetEntry.LogicalDeviceInstance + "/" + LogicalNode.Text + "." + iCDataSetEntry.FC;
                    iCDataSetEntry.Name += String.IsNullOrEmpty(iCDataSetEntry.DOName) ? String.Empty : "." + iCDataSetEntry.DOName;
                    iCDataSetEntry.Name += String.IsNullOrEmpty(iCDataSetEntry.DAName) ? String.Empty : "." + iCDataSetEntry.DAName;
                    iCDataSetEntry.Text = iCDataSetEntry.Name;
                }

                // Nur wenn schon aufgebaut ist
                if (iCDataSetEntry.ReferenceNode != null)
                {
                    // Entries under branches not yet expanded have no node; SetTreeNode reads the
                    // updated Text when their branch is expanded.
                    iCDataSetEntry.ReferenceNode.Text = iCDataSetEntry.Text;
                }
            }

            // Nur wenn schon aufgebaut ist
            if (cLDevice.ReferenceNode != null)
            {
                // Both nodes are renamed whenever the LD node exists.
                cLDevice.ReferenceNode.Text = cLDevice.Text;
                cServer.ReferenceNode.Text = cServer.Text;
            }

            // Textbox anpassen
            Size ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_ServerName.Text, this.tbxBrowsing_ServerName.Font);
            // Same resizing and placement as in GUIUpdate, so the splitter stays in the gap
            // between the two boxes.
            tbxBrowsing_ServerName.Width = ServerNameSize.Width;

            ServerNameSize = TextRenderer.MeasureText(tbxBrowsing_LDName.Text, this.tbxBrowsing_LDName.Font);
            tbxBrowsing_LDName.Width = ServerNameSize.Width;

            tbxBrowsing_LDName.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 7, this.tbxBrowsing_LDName.Location.Y);
            lblSplitter.Location = new Point(tbxBrowsing_ServerName.Location.X + tbxBrowsing_ServerName.Width + 1, lblSplitter.Location.Y);

            tvProject.EndUpdate();
        }

        private void chbxBrowse_Authentication_CheckedChanged(object sender, EventArgs e)
        {
            // The typed string is kept while unchecked, but Browse then connects with an empty
            // string.
            tbxBrowse_AuthenticationString.Enabled = chbxBrowse_Authentication.Checked;
        }

        private void tbxBrowse_AuthenticationString_TextChanged(object sender, EventArgs e)
        {
            // Warns on each change while the text is longer than 230 characters; the text itself
            // is left as typed.
            if (tbxBrowse_AuthenticationString.TextLength > 230)
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_StringError").Replace("###", "230"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region TreeView with IEC61850Project

        /// <summary>
        /// Clears the expanded node's children, whether the placeholder or earlier nodes, and loads
        /// one level from the project, so each expansion rebuilds that level and relinks each
        /// child's ReferenceNode to a new node.
        /// </summary>
        private void tvProject_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.Nodes.Clear();

                // Daten ins TreeView holen
                if (e.Node.Tag != null)
                {
                    SetTreeNode(e.Node, ((IBaseElement)e.Node.Tag).ID, _c61850Browser.cProject);
                }
            }
        }

        #endregion
    }
}
