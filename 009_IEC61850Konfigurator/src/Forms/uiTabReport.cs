/*
 * Edits IEC 61850 report control blocks held in CGlobal.glReportBlock through a list box and a set
 * of detail controls. List box rows match the list by index, and _iLastReportListIx remembers
 * which block the controls show. On every selection change the controls are first written back
 * into that block and then filled from the newly selected one, with trigger options and optional
 * fields packed as bit masks. Adding, deleting and renaming keep list and list box in step and
 * mark the project changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IEC61850Konfigurator.Forms
{
    /// <summary>
    /// Reporting tab: the report control blocks in CGlobal.glReportBlock. The list box and the list
    /// are kept in the same order, like the GOOSE tab.
    /// </summary>
    public class uiTabReport : UserControl
    {
        private ListBox lbxReport_List;
        private Button btnReport_Neu;
        private Button btnReport_Loeschen;
        private GroupBox gpReport_General;
        private GroupBox gpReport_TrgOpt;
        private GroupBox gpReport_OptFields;
        private Label lblReport_Name;
        private Label lblReport_Description;
        private Label lblReport_DataSet;
        private Label lblReport_IntgPd;
        private Label lblReport_BufferTime;
        private Label lblReport_ConfigRev;
        private TextBox tbxReport_Name;
        private TextBox tbxReport_Description;
        private ComboBox cbxReport_DataSet;
        private TextBox tbxReport_IntgPd;
        private TextBox tbxReport_BufferTime;
        private TextBox tbxReport_ConfigRev;
        private CheckBox chbxReport_Buffered;
        private CheckBox chbxReport_Enabled;
        private ToolTip ttTooltip = new ToolTip();

        // bit n (from 1) of nTrgOpt and nOptFields, in the order of CreportBlock
        private static readonly string[] C_TRGOPT = { "dchg", "qchg", "dupd", "period", "gi" };
        /// <summary>
        /// Nine fields use bits 1 to 9, so the largest mask is 1022 and bit 0 always stays clear.
        /// </summary>
        private static readonly string[] C_OPTFIELDS = { "seqNum", "timeStamp", "reasonCode", "dataSet", "dataRef", "bufOvfl", "entryID", "configRef", "segmentation" };
        /// <summary>
        /// Filled in InitializeComponent in the order of the name arrays, so checkbox i maps to bit
        /// i + 1 in both directions.
        /// </summary>
        private CheckBox[] _aTrgOpt = new CheckBox[C_TRGOPT.Length];
        private CheckBox[] _aOptFields = new CheckBox[C_OPTFIELDS.Length];

        /// <summary>
        /// Index of the block whose values the controls show, or -1; reset whenever the list is
        /// rebuilt (see uiTabGoose).
        /// </summary>
        private int _iLastReportListIx = -1;

        public uiTabReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds every control in code and attaches the handlers; optional fields sit in rows of
        /// five, e.g. index 7 (configRef) lands in column 2 at x 278 and row 1 at y 65.
        /// </summary>
        private void InitializeComponent()
        {
            lbxReport_List = new ListBox();
            lbxReport_List.Name = "lbxReport_List";
            lbxReport_List.Location = new Point(3, 3);
            lbxReport_List.Size = new Size(269, 214);
            lbxReport_List.SelectedIndexChanged += new EventHandler(lbxReport_List_SelectedIndexChanged);
            btnReport_Neu = NewButton("btnReport_Neu", "Neu", 3);
            btnReport_Neu.Click += new EventHandler(btnReport_Neu_Click);
            btnReport_Loeschen = NewButton("btnReport_Loeschen", "Löschen", 76);
            btnReport_Loeschen.Click += new EventHandler(btnReport_Loeschen_Click);

            gpReport_General = NewGroup("gpReport_General", "Allgemein", 1, 190);
            lblReport_Name = NewLabel(gpReport_General, "lblReport_Name", "Name:", 18, 27);
            tbxReport_Name = NewTextBox(gpReport_General, "tbxReport_Name", 171, 24);
            tbxReport_Name.Leave += new EventHandler(tbxReport_Name_Leave);
            lblReport_Description = NewLabel(gpReport_General, "lblReport_Description", "Description:", 18, 62);
            tbxReport_Description = NewTextBox(gpReport_General, "tbxReport_Description", 171, 59);
            lblReport_DataSet = NewLabel(gpReport_General, "lblReport_DataSet", "Data Set:", 18, 97);
            cbxReport_DataSet = new ComboBox();
            cbxReport_DataSet.Name = "cbxReport_DataSet";
            cbxReport_DataSet.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxReport_DataSet.Location = new Point(171, 94);
            cbxReport_DataSet.Size = new Size(138, 24);
            gpReport_General.Controls.Add(cbxReport_DataSet);
            chbxReport_Buffered = NewCheckBox(gpReport_General, "chbxReport_Buffered", "Buffered", 18, 132);
            chbxReport_Enabled = NewCheckBox(gpReport_General, "chbxReport_Enabled", "Enabled", 171, 132);
            lblReport_IntgPd = NewLabel(gpReport_General, "lblReport_IntgPd", "Integrity period:", 379, 27);
            tbxReport_IntgPd = NewTextBox(gpReport_General, "tbxReport_IntgPd", 530, 24);
            tbxReport_IntgPd.Leave += new EventHandler(tbxReport_Number_Leave);
            lblReport_BufferTime = NewLabel(gpReport_General, "lblReport_BufferTime", "Buffer time:", 379, 62);
            tbxReport_BufferTime = NewTextBox(gpReport_General, "tbxReport_BufferTime", 530, 59);
            tbxReport_BufferTime.Leave += new EventHandler(tbxReport_Number_Leave);
            lblReport_ConfigRev = NewLabel(gpReport_General, "lblReport_ConfigRev", "Config. revision:", 379, 97);
            tbxReport_ConfigRev = NewTextBox(gpReport_General, "tbxReport_ConfigRev", 530, 94);
            tbxReport_ConfigRev.Leave += new EventHandler(tbxReport_Number_Leave);

            gpReport_TrgOpt = NewGroup("gpReport_TrgOpt", "Trigger options", 200, 80);
            for (int i = 0; i < C_TRGOPT.Length; i++)
                _aTrgOpt[i] = NewCheckBox(gpReport_TrgOpt, "chbxReport_TrgOpt_" + C_TRGOPT[i], C_TRGOPT[i], 18 + i * 130, 30);

            gpReport_OptFields = NewGroup("gpReport_OptFields", "Optional fields", 290, 110);
            for (int i = 0; i < C_OPTFIELDS.Length; i++)
                _aOptFields[i] = NewCheckBox(gpReport_OptFields, "chbxReport_OptFields_" + C_OPTFIELDS[i], C_OPTFIELDS[i], 18 + (i % 5) * 130, 30 + (i / 5) * 35);

            Controls.Add(lbxReport_List);
            Controls.Add(btnReport_Neu);
            Controls.Add(btnReport_Loeschen);
            Controls.Add(gpReport_General);
            Controls.Add(gpReport_TrgOpt);
            Controls.Add(gpReport_OptFields);
            Font = new Font("Arial", 9F);
            Name = "uiTabReport";
            Size = new Size(984, 550);
        }

        /// <summary>
        /// All buttons sit in one row at y 224 under the list box; only the x position differs.
        /// </summary>
        private Button NewButton(string sName, string sText, int nX)
        {
            Button btn = new Button();
            btn.Name = sName;
            btn.Text = sText;
            btn.Location = new Point(nX, 224);
            btn.Size = new Size(67, 25);
            return btn;
        }

        /// <summary>
        /// Groups share x 299 and width 681 to the right of the list; callers stack them by y and
        /// height.
        /// </summary>
        private GroupBox NewGroup(string sName, string sText, int nY, int nHeight)
        {
            GroupBox gp = new GroupBox();
            gp.Name = sName;
            gp.Text = sText;
            gp.Location = new Point(299, nY);
            gp.Size = new Size(681, nHeight);
            return gp;
        }

        private Label NewLabel(GroupBox gp, string sName, string sText, int nX, int nY)
        {
            Label lbl = new Label();
            lbl.Name = sName;
            lbl.Text = sText;
            lbl.AutoSize = true;
            lbl.Location = new Point(nX, nY);
            gp.Controls.Add(lbl);
            return lbl;
        }

        private TextBox NewTextBox(GroupBox gp, string sName, int nX, int nY)
        {
            TextBox tbx = new TextBox();
            tbx.Name = sName;
            tbx.Location = new Point(nX, nY);
            tbx.Size = new Size(138, 22);
            gp.Controls.Add(tbx);
            return tbx;
        }

        /// <summary>
        /// Every checkbox made here marks the project changed whenever its state changes.
        /// </summary>
        private CheckBox NewCheckBox(GroupBox gp, string sName, string sText, int nX, int nY)
        {
            CheckBox chbx = new CheckBox();
            chbx.Name = sName;
            chbx.Text = sText;
            chbx.Location = new Point(nX, nY);
            chbx.Size = new Size(125, 20);
            chbx.CheckedChanged += new EventHandler(Report_Changed);
            gp.Controls.Add(chbx);
            return chbx;
        }

        /// <summary>
        /// Refills the choices from the data set full names; GetReportParameters selects by exact
        /// match against these names.
        /// </summary>
        public void SetDataSetRefBox()
        {
            cbxReport_DataSet.Items.Clear();
            foreach (CdataSet clsDataSet in CGlobal.glDataSet)
                cbxReport_DataSet.Items.Add(clsDataSet.sFullName);
        }

        /// <summary>
        /// Saves the controls into the block shown last, then shows the selected block.
        /// </summary>
        public void ChangeReportParameters()
        {
            // The controls are saved into the previous block before the new one is loaded; the
            // reverse order would copy the new block's values into the old one. The range check
            // skips the save after the list has shrunk.
            if (lbxReport_List.SelectedIndex != -1 && CGlobal.glReportBlock.Count > 0)
            {
                if (_iLastReportListIx != -1 && _iLastReportListIx < CGlobal.glReportBlock.Count)
                    SetReportParameters(CGlobal.glReportBlock[_iLastReportListIx]);

                _iLastReportListIx = lbxReport_List.SelectedIndex;
                GetReportParameters(CGlobal.glReportBlock[lbxReport_List.SelectedIndex]);
            }
        }

        /// <summary>
        /// Resetting the index to -1 before setting SelectedIndex lets the selection event load
        /// block 0 without writing the cleared controls into any block.
        /// </summary>
        public void InitReportTab()
        {
            ClearReportBoxes();
            _iLastReportListIx = -1;

            lbxReport_List.Items.Clear();
            foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                lbxReport_List.Items.Add(clsReportBlock.sName);

            if (CGlobal.glReportBlock.Count > 0)
                lbxReport_List.SelectedIndex = 0;
        }

        /// <summary>
        /// Rewrites every block that used the old data set name, then refills the combo box;
        /// refilling drops the selection, so the shown block's data set is selected again and a
        /// later save keeps it.
        /// </summary>
        public void UpdateDataSetNamesInRCB(string sOldDSName, string sNewName)
        {
            foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
            {
                if (clsReportBlock.sDataSet == sOldDSName)
                    clsReportBlock.sDataSet = sNewName;
            }

            SetDataSetRefBox();
            if (_iLastReportListIx != -1 && _iLastReportListIx < CGlobal.glReportBlock.Count)
                cbxReport_DataSet.Text = CGlobal.glReportBlock[_iLastReportListIx].sDataSet;
        }

        private void ClearReportBoxes()
        {
            tbxReport_Name.Text = "";
            tbxReport_Description.Text = "";
            cbxReport_DataSet.SelectedIndex = -1;
            tbxReport_IntgPd.Text = "";
            tbxReport_BufferTime.Text = "";
            tbxReport_ConfigRev.Text = "";
            chbxReport_Buffered.Checked = false;
            chbxReport_Enabled.Checked = false;
            foreach (CheckBox chbx in _aTrgOpt)
                chbx.Checked = false;
            foreach (CheckBox chbx in _aOptFields)
                chbx.Checked = false;
        }

        /// <summary>
        /// Writes the controls back into a block; with no data set selected, sDataSet becomes the
        /// combo box's empty text.
        /// </summary>
        private void SetReportParameters(CreportBlock clsReportBlock)
        {
            clsReportBlock.sName = tbxReport_Name.Text;
            clsReportBlock.sDescription = tbxReport_Description.Text;
            clsReportBlock.sDataSet = cbxReport_DataSet.Text;
            clsReportBlock.sIntgPd = tbxReport_IntgPd.Text;
            clsReportBlock.sBufferTime = tbxReport_BufferTime.Text;
            clsReportBlock.sConfigRev = tbxReport_ConfigRev.Text;
            clsReportBlock.xBuffered = chbxReport_Buffered.Checked;
            clsReportBlock.xEnabled = chbxReport_Enabled.Checked;
            clsReportBlock.nTrgOpt = GetBits(_aTrgOpt);
            clsReportBlock.nOptFields = GetBits(_aOptFields);
        }

        private void GetReportParameters(CreportBlock clsReportBlock)
        {
            tbxReport_Name.Text = clsReportBlock.sName;
            tbxReport_Description.Text = clsReportBlock.sDescription;
            // IndexOf gives -1 for a name not in the list, which leaves the combo box with no
            // selection.
            cbxReport_DataSet.SelectedIndex = cbxReport_DataSet.Items.IndexOf(clsReportBlock.sDataSet);
            tbxReport_IntgPd.Text = clsReportBlock.sIntgPd;
            tbxReport_BufferTime.Text = clsReportBlock.sBufferTime;
            tbxReport_ConfigRev.Text = clsReportBlock.sConfigRev;
            chbxReport_Buffered.Checked = clsReportBlock.xBuffered;
            chbxReport_Enabled.Checked = clsReportBlock.xEnabled;
            // Checkbox i is checked when bit i + 1 is set, e.g. nTrgOpt 34 checks dchg (bit 1) and
            // gi (bit 5).
            for (int i = 0; i < _aTrgOpt.Length; i++)
                _aTrgOpt[i].Checked = (clsReportBlock.nTrgOpt & (1 << (i + 1))) != 0;
            for (int i = 0; i < _aOptFields.Length; i++)
                _aOptFields[i].Checked = (clsReportBlock.nOptFields & (1 << (i + 1))) != 0;
        }

        /// <summary>
        /// Packs the boxes into a mask, box i into bit i + 1: dchg and gi checked give 2 + 32 = 34,
        /// none checked gives 0.
        /// </summary>
        private int GetBits(CheckBox[] aBoxes)
        {
            int nField = 0;
            for (int i = 0; i < aBoxes.Length; i++)
            {
                if (aBoxes[i].Checked)
                    nField |= 1 << (i + 1);
            }
            return nField;
        }

        private void btnReport_Neu_Click(object sender, EventArgs e)
        {
            // At most C_MAX_REPORTS blocks; beyond that, an error naming the limit in place of
            // ###1 is shown.
            if (CGlobal.glReportBlock.Count < CGlobal.C_MAX_REPORTS)
            {
                // Saves the shown block before the new one is added and selected.
                ChangeReportParameters();
                // lowest unused suffix, as for the GOOSE blocks
                string sName = "";
                // Tries RCB_0, RCB_1 and so on and takes the first unused name, so with RCB_0 and
                // RCB_2 present it picks RCB_1.
                int x = 0;
                do
                {
                    sName = "RCB_" + x;
                    x++;
                }
                while (CGlobal.glReportBlock.Exists(C => C.sName == sName));

                CreportBlock clsReportBlock = new CreportBlock(sName);
                CGlobal.glReportBlock.Add(clsReportBlock);
                lbxReport_List.Items.Add(sName);
                // Selecting the new row raises the selection event, which loads the new block into
                // the controls.
                lbxReport_List.SelectedIndex = lbxReport_List.Items.Count - 1;
                CGlobal.ProjectChanged = true;
            }
            else
            {
                MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_MaxReports").Replace("###1", CGlobal.C_MAX_REPORTS.ToString()), CXMLPrgDescription.GetElementText("sMsg_Caution"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnReport_Loeschen_Click(object sender, EventArgs e)
        {
            if (lbxReport_List.SelectedIndex != -1 && CGlobal.glReportBlock.Count > 0)
            {
                // The list box index is used directly on the list, which relies on both being in
                // the same order.
                CGlobal.glReportBlock.RemoveAt(lbxReport_List.SelectedIndex);
                // Rebuilding resets the shown index so the deleted block's control values are not
                // written into the block that moved up into its place; the last block is then
                // selected.
                InitReportTab();
                if (CGlobal.glReportBlock.Count > 0)
                    lbxReport_List.SelectedIndex = lbxReport_List.Items.Count - 1;
                CGlobal.ProjectChanged = true;
            }
        }

        private void lbxReport_List_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeReportParameters();
        }

        private void tbxReport_Name_Leave(object sender, EventArgs e)
        {
            // Nothing is renamed while no block is shown.
            if (_iLastReportListIx == -1 || _iLastReportListIx >= CGlobal.glReportBlock.Count)
                return;

            CreportBlock clsReportBlock = CGlobal.glReportBlock[_iLastReportListIx];
            // a name must be valid and unique, else the stored name comes back
            if (tbxReport_Name.Text != clsReportBlock.sName)
            {
                // A new name is rejected if the value check fails, if it is empty, or if another
                // block already uses it; the stored name is then put back.
                if (!CGlobal.CheckNewTextboxValue(tbxReport_Name, CGlobal.ENUM_VALUE_CHECK.ENUM_VC_STRING, 32) || tbxReport_Name.Text == "" ||
                    CGlobal.glReportBlock.Exists(C => C.sName == tbxReport_Name.Text))
                {
                    tbxReport_Name.Text = clsReportBlock.sName;
                    return;
                }

                clsReportBlock.sName = tbxReport_Name.Text;
                // The list box row at the same index is renamed to keep it in step with the list.
                lbxReport_List.Items[_iLastReportListIx] = clsReportBlock.sName;
            }
        }

        private void tbxReport_Number_Leave(object sender, EventArgs e)
        {
            // The numeric text boxes are checked against the range 0 to uint.MaxValue, and only
            // while any block exists.
            if (CGlobal.glReportBlock.Count > 0)
                CGlobal.CheckNewTextboxValue((TextBox)sender, 0, uint.MaxValue);
        }

        private void Report_Changed(object sender, EventArgs e)
        {
            CGlobal.ProjectChanged = true;
        }

        public void SetLanguage()
        {
            // Only these controls are translated, so the option checkboxes keep their option
            // names; an empty lookup keeps the current text, while the tooltip is always set.
            foreach (Control cControl in new Control[] { btnReport_Neu, btnReport_Loeschen, gpReport_General, gpReport_TrgOpt, gpReport_OptFields,
                                                         lblReport_Name, lblReport_Description, lblReport_DataSet, lblReport_IntgPd,
                                                         lblReport_BufferTime, lblReport_ConfigRev, chbxReport_Buffered, chbxReport_Enabled })
            {
                string sText = CXMLPrgDescription.GetElementText(cControl.Name);
                if (!string.IsNullOrEmpty(sText))
                    cControl.Text = sText;
                ttTooltip.SetToolTip(cControl, CXMLPrgDescription.GetElementToolTip(cControl.Name));
            }
        }
    }
}
