/*
 * Shows a list of CProperty settings as a fixed grid of reusable Windows Forms controls and writes
 * user edits back into those properties. The constructor builds every possible control for 23 rows
 * and four columns up front, stacked on the same spots. ShowProperties then picks, sizes and shows
 * the one control each property asks for, and hides the rest. Control names encode the grid cell,
 * and _slPropertyListRef maps those names back to a property, so the shared event handlers can
 * tell which property a control edits. Text input is checked against the property's type and range
 * before it is stored, and hovering a mapped control shows that property's label and description
 * in the bottom panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using IEC60870_Konfigurator.IEC60870;
using IEC60870_Konfigurator.Configuration;
using System.Xml.Serialization;

namespace IEC60870_Konfigurator
{
    public class PropertyBox : UserControl
    {
        /// <summary>
        /// Maps a grid control's Name to the property it shows in the current display. It is
        /// rebuilt on each ShowProperties call, and every event handler ignores controls whose name
        /// is not in it. A "textboxad" or "helpbuttonlabel" property owns two keys.
        /// </summary>
        SortedList<string, CProperty> _slPropertyListRef = new SortedList<string, CProperty>();
        /// <summary>
        /// The list last passed to ShowProperties; the handlers redraw from it after a change and
        /// pass it to the input assistant.
        /// </summary>
        List<CProperty> _lPropertyList = new List<CProperty>();
        /// <summary>
        /// Offset of the row numbers this box covers: SetWForms shows only properties whose sHor
        /// lies between this value and this value plus 99, and SetControlNames rewrites the control
        /// names to match.
        /// </summary>
        int _nHorStartIndex = 0;

        private System.ComponentModel.IContainer components = null;
        private Panel plTop;
        private Splitter spDown;
        private Panel plBottom;
        private Label lblDescriptionHeader;
        private Label lblDescription;
        /// <summary>
        /// Shows the message of a rejected text input next to the property's control.
        /// </summary>
        private ErrorProvider epErrorProvider;

        /// <summary>
        /// One entry per grid control, with a flag that marks whether the current ShowProperties
        /// pass used it. Because this is a struct, an entry read from _lUsedControls is a copy, so
        /// every change has to be stored back by index.
        /// </summary>
        struct stcControl
        {
            public Control cRef;
            public bool xUse;
        }
        /// <summary>
        /// Filled once in the constructor with every control in plTop, in the order they were
        /// added.
        /// </summary>
        List<stcControl> _lUsedControls = new List<stcControl>();

        public PropertyBox()
        {
            InitializeComponent();

            // CreateComponents must run before the loop below so the list captures all grid
            // controls; a control added to plTop after this point is not tracked and
            // ControlListEnd never hides it.
            CreateComponents();

            stcControl structCControl = new stcControl();
            foreach (Control cControlA in plTop.Controls)
            {
                structCControl = new stcControl();
                structCControl.cRef = cControlA;
                _lUsedControls.Add(structCControl);

            }          

        }

        /// <summary>
        /// Builds the fixed control grid. In each of 23 rows and four columns it places eight
        /// controls of different kinds at nearly the same point, and each row gets one extra button
        /// in a fifth column. Every control is named prefix + "_H" + (i+1) + "_V" + (j+1); the Get
        /// methods rebuild this name from a property's position to find the control again. All
        /// controls share one MouseMove handler for the description panel.
        /// </summary>
        private void CreateComponents()
        {
            Font fFont = new Font("Arial", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));


            // i is the row index carried in the "_H" part of the names and sets the y offset; j is
            // the column carried in "_V" and sets x. Row 3, column 2 (i 2, j 1) puts its label at
            // (134, 59) and names its textbox "tbxPB_Property_H3_V2".
            for (int i = 0; i < 23; i++)//Vertikal
            {
                for (int j = 0; j < 5; j++)//Horizontal
                {
                    if (j < 4)
                    {
                        // Plain label, filled by "label" and "helpbuttonlabel" properties.
                        Label lblLabel = new Label();
                        lblLabel.Name = "lblPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        lblLabel.Location = new System.Drawing.Point(4 + j * 130, 9 + i * 25);
                        lblLabel.Font = fFont;
                        lblLabel.Height = 21;
                        lblLabel.Width = 116;
                        lblLabel.Text = "";
                        lblLabel.Padding = new Padding(0, 3, 0, 0);
                        lblLabel.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(lblLabel);

                        // Checkbox used by "checkbox" and "checkboxlabel" properties; its
                        // CheckedChanged feeds Event_CheckboxChecked.
                        CheckBox cbxCheckbox = new CheckBox();
                        cbxCheckbox.Name = "chbxPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        cbxCheckbox.Location = new System.Drawing.Point(3 + j * 130, 7 + i * 25);
                        cbxCheckbox.Size = new System.Drawing.Size(50, 23);
                        cbxCheckbox.Font = fFont;
                        cbxCheckbox.UseVisualStyleBackColor = true;
                        cbxCheckbox.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                        cbxCheckbox.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(cbxCheckbox);

                        // The "chbxad" checkbox sits at x 110 + 130·j, to the right of a shortened
                        // textbox, and belongs to "textboxad" properties.
                        CheckBox cbxCheckboxAD = new CheckBox();
                        cbxCheckboxAD.Name = "chbxadPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        cbxCheckboxAD.Location = new System.Drawing.Point(110 + j * 130, 9 + i * 25);
                        cbxCheckboxAD.Size = new System.Drawing.Size(50, 23);
                        cbxCheckboxAD.Font = fFont;
                        cbxCheckboxAD.UseVisualStyleBackColor = true;
                        cbxCheckboxAD.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                        cbxCheckboxAD.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(cbxCheckboxAD);

                        // DropDownList style means the user can only pick one of the enum
                        // descriptions that SetWForms loads.
                        ComboBox lCombobox = new ComboBox();
                        lCombobox.Name = "cobxPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        lCombobox.Location = new System.Drawing.Point(5 + j * 130, 9 + i * 25);
                        lCombobox.Size = new System.Drawing.Size(113, 20);
                        lCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
                        lCombobox.Font = fFont;
                        lCombobox.FormattingEnabled = true;
                        lCombobox.SelectedIndexChanged += new EventHandler(Event_ComboboxIndexChanged);
                        lCombobox.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(lCombobox);

                        // Each text box commits on Leave or Enter and opens the input assistant on
                        // F2.
                        TextBox tbxText = new TextBox();
                        tbxText.Location = new System.Drawing.Point(5 + j * 130, 9 + i * 25);
                        tbxText.Name = "tbxPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        tbxText.Size = new System.Drawing.Size(113, 22);
                        tbxText.Font = fFont;
                        tbxText.KeyPress += new KeyPressEventHandler(Event_TextboxKeyPress);
                        tbxText.KeyUp += new KeyEventHandler(Event_TextboxKeyUp);
                        tbxText.Leave += new EventHandler(Event_TextboxLeave);
                        tbxText.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(tbxText);

                        // Full-cell button used by "helpbutton" properties.
                        Button bHelpButton = new Button();
                        bHelpButton.Location = new System.Drawing.Point(5 + j * 130, 9 + i * 25);
                        bHelpButton.Name = "btnPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        bHelpButton.Size = new System.Drawing.Size(113, 20);
                        bHelpButton.Font = fFont;
                        bHelpButton.Click += new EventHandler(Event_ButtonPress);
                        bHelpButton.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(bHelpButton);

                        // Second button at the right edge of the cell (x 106 + 130·j), used by
                        // "helpbuttonlabel" next to its label.
                        Button bHelpButton1 = new Button();
                        bHelpButton1.Location = new System.Drawing.Point(106 + j * 130, 9 + i * 25);
                        bHelpButton1.Name = "hbtn_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        bHelpButton1.Size = new System.Drawing.Size(113, 20);
                        bHelpButton1.Font = fFont;
                        bHelpButton1.Click += new EventHandler(Event_ButtonPress);
                        bHelpButton1.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        this.plTop.Controls.Add(bHelpButton1);

                        // Picture box on which SetWForms draws a separator line with an optional
                        // caption.
                        PictureBox pbSeparator = new PictureBox();
                        pbSeparator.Location = new System.Drawing.Point(5 + j * 130, 9 + i * 25);
                        pbSeparator.Name = "pbPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        pbSeparator.Size = new System.Drawing.Size(113, 20);
                        pbSeparator.Font = fFont;
                        pbSeparator.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                        pbSeparator.BringToFront();

                        this.plTop.Controls.Add(pbSeparator);
                    }
                    else
                    {

                        // The fifth column holds only this button, at a fixed x of 105 for every
                        // row; a property with sVer "5" reaches it through GetButton.
                        Button bHelpButton2 = new Button();
                        bHelpButton2.Location = new System.Drawing.Point(5 + 100, 9 + i * 25);
                        bHelpButton2.Name = "btnPB_Property_H" + (i + 1).ToString() + "_V" + (j + 1).ToString();
                        bHelpButton2.Size = new System.Drawing.Size(113, 20);
                        bHelpButton2.Font = fFont;
                        bHelpButton2.Click += new EventHandler(Event_ButtonPress);
                        bHelpButton2.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                        bHelpButton2.BringToFront();
                        this.plTop.Controls.Add(bHelpButton2);
                    }
                }
            }


        }

        /// <summary>
        /// Sets the height of the grid panel; the docked splitter and the description panel below
        /// take the remaining space.
        /// </summary>
        public void SetHeight(int iHeight)
        {
            plTop.Height = iHeight;
        }


        /// <summary>
        /// Setting this renames the grid controls at once, so it must be set before ShowProperties
        /// runs for that offset. SetWForms also reads the getter for its row filter.
        /// </summary>
        public int HorStartIndex
        {
            get
            {
                return _nHorStartIndex;
            }
            set
            {
                _nHorStartIndex = value;
                SetControlNames();
            }
        }

        private void CheckComponents_()
        {
            foreach (Control cControl in plTop.Controls)
            {
                cControl.Visible = false;
                //Wenn Textbox zu breit auf 120

                if (cControl.Width > 120)
                {
                    cControl.Width = 120;
                }
            }
        }


        /// <summary>
        /// First step of a display pass. It clears every use flag and returns controls that an
        /// earlier pass widened beyond 120 to their default width, so a cell reused by a property
        /// of another kind or length starts from the standard size.
        /// </summary>
        private void ControlListStart()
        {
            for (int i = 0; i < _lUsedControls.Count; i++)
            {
                
                    stcControl structCControl = _lUsedControls[i];
                    structCControl.xUse = false;

                    
                    //Wenn Textbox zu breit auf 113
                    if (structCControl.cRef.Width > 120)
                    {
                            // A textbox widened to 380 for sLen "3" drops back to 113 here. A
                            // checkboxlabel at 112 keeps its width, because only widths above 120
                            // are reset.
                            if (structCControl.cRef is Label)
                            {
                                structCControl.cRef.Width = 116;
                            }
                            else if (structCControl.cRef is CheckBox)
                            {
                                structCControl.cRef.Width = 50;
                            }
                            else if (structCControl.cRef is ComboBox)
                            {
                                structCControl.cRef.Width = 112;
                            }
                            else if ((structCControl.cRef is TextBox) | (structCControl.cRef is Button) | (structCControl.cRef is PictureBox))
                            {
                                structCControl.cRef.Width = 113;
                            }
                    }
                     // Writes the changed copy back; without this the cleared flag would be lost.
                     _lUsedControls[i] = structCControl;
                
            }
        }

        /// <summary>
        /// Last step of a display pass: hides every control that SetWForms did not mark, so cells
        /// left over from the previous property list disappear. Marked controls keep the Visible
        /// value SetWForms gave them.
        /// </summary>
        private void ControlListEnd()
        {
            foreach (stcControl sctControlA in _lUsedControls)
            {
                if (!sctControlA.xUse)
                {
                    sctControlA.cRef.Visible = false;
                }
            }
        }

        /// <summary>
        /// Marks a control as used in this pass. Find returns a copy, or a default entry when the
        /// control is not in the list, such as a fresh control from a Get method that found no
        /// match. In that case IndexOf gives -1 and nothing is stored.
        /// </summary>
        private void ControlListSet(Control cControl)
        {
            stcControl sctControlA = _lUsedControls.Find(x => x.cRef == cControl);
            int iIndex = _lUsedControls.IndexOf(sctControlA);
            sctControlA.xUse = true;

            if (iIndex != -1)
            { 
                _lUsedControls[iIndex] = sctControlA;
            }
        }

        /// <summary>
        /// Inserts digits of HorStartIndex after "_H" in every grid control's name, so a row number
        /// i+1 becomes a number in the offset range. Single-digit rows get HorStartIndex / 10 and
        /// two-digit rows get HorStartIndex / 100. With HorStartIndex 100, "lblPB_Property_H1_V1"
        /// becomes "lblPB_Property_H101_V1" and "..._H12_V1" becomes "..._H112_V1". With
        /// HorStartIndex 0 the names are left alone.
        /// </summary>
        private void SetControlNames()
        {
            foreach (Control cControlA in plTop.Controls)
            {
                if (HorStartIndex != 0)
                {
                    if (cControlA.GetType() == typeof(Label))
                    {
                        if (cControlA.Name.Length == 20)  //lblPB_Property_H1_V1
                        {
                            cControlA.Name = cControlA.Name.Insert(16, (HorStartIndex / 10).ToString());
                        }
                        else
                        {
                            cControlA.Name = cControlA.Name.Insert(16, (HorStartIndex / 100).ToString());
                        }
                    }
                    else if (cControlA.GetType() == typeof(TextBox))
                    {
                        if (cControlA.Name.Length == 20) //tbxPB_Property_H1_V1
                        {
                            cControlA.Name = cControlA.Name.Insert(16, (HorStartIndex / 10).ToString());
                        }
                        else
                        {
                            cControlA.Name = cControlA.Name.Insert(16, (HorStartIndex / 100).ToString());
                        }
                    }
                    else if (cControlA.GetType() == typeof(ComboBox))
                    {
                        // The "cobx" prefix is one character longer than "lbl" and "tbx", so the
                        // insert point and the single-digit length both move up by one.
                        if (cControlA.Name.Length == 21) //cobxPB_Property_H1_V1
                        {
                            cControlA.Name = cControlA.Name.Insert(17, (HorStartIndex / 10).ToString());
                        }
                        else
                        {
                            cControlA.Name = cControlA.Name.Insert(17, (HorStartIndex / 100).ToString());
                        }
                    }
                    else if (cControlA.GetType() == typeof(CheckBox) || cControlA.GetType() == typeof(PictureBox)
                        || cControlA.GetType() == typeof(Button))
                    {
                        // Prefixes such as "chbx"/"chbxad", "pb" and "btnPB"/"hbtn_" differ in
                        // length, so the index after "_H" is taken from the name.
                        int iInsert = cControlA.Name.IndexOf("_H") + 2;
                        if (cControlA.Name.Length == iInsert + 4) //chbxPB_Property_H1_V1
                        {
                            cControlA.Name = cControlA.Name.Insert(iInsert, (HorStartIndex / 10).ToString());
                        }
                        else
                        {
                            cControlA.Name = cControlA.Name.Insert(iInsert, (HorStartIndex / 100).ToString());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Redraws the box for a property list in three steps that must run in this order:
        /// ControlListStart resets flags and widths, SetWForms fills one cell per visible property,
        /// and ControlListEnd hides everything left unused. Passing null hides every control. The
        /// description panel stays empty until the mouse moves over a control again.
        /// </summary>
        public void ShowProperties(List<CProperty> lProperties)
        {
            // A new map for each pass drops the names from the previous list, so the event
            // handlers ignore cells that no longer belong to a property.
            _slPropertyListRef = new SortedList<string, CProperty>();
            _lPropertyList = lProperties;

            ControlListStart();

            if (lProperties != null)
            {
                foreach (CProperty cProperty in lProperties)
                {
                    SetWForms(cProperty);
                }
            }

            ControlListEnd();
            lblDescriptionHeader.Text = "";
            lblDescription.Text = "";
        }

        /// <summary>
        /// Places one property into the grid. The kind of control comes from gsWForm
        /// (case-insensitive), the cell from gtyPosition.sHor and sVer, and the width from sLen.
        /// Each branch fetches the cell's control by name, applies read-only state, value and
        /// width, registers the name in _slPropertyListRef, stores the control in gWindowsFormRef
        /// and marks it used. An unknown gsWForm leaves the grid unchanged. A name already
        /// registered in this pass shows a message and keeps the first property.
        /// </summary>
        private void SetWForms(CProperty cProperty)
        {
            Label lblLabel;
            Font lblFont;
            TextBox tbxText;
            CheckBox cbxCheckbox;
            ComboBox lCombo;
            CPropertyModel.CEnum enumEnum;

            Button btnHelpButton, btnButton;
            PictureBox pbSeparator;
            Bitmap bSeparator;
            Graphics gGraph;
            Font fFont;

            lblFont = new Font("Tahoma", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                            Convert.ToByte(0));   //normale Schriftart
            if (cProperty.gxVisible == false)    //Wenn nicht zu sehen, returne
            {
                return;
            }

            // Skips properties outside this box's row range: with HorStartIndex 100, sHor "150" is
            // shown while "200" and "99" are not. sHor must be numeric, because Convert.ToInt32
            // throws on anything else.
            if (Convert.ToInt32(cProperty.gtyPosition.sHor) > HorStartIndex + 99 || Convert.ToInt32(cProperty.gtyPosition.sHor) < HorStartIndex)
            {
                return;
            }

            if (cProperty.gsWForm.ToLower() == "label")
            {
                // The label shows the text for CGlobal.sCurrentLanguage, or nothing when that
                // language has no description.
                lblLabel = GetLabel(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                lblLabel.Enabled = !cProperty.gxReadonly;

                if (cProperty.gslDescription.ContainsKey(CGlobal.sCurrentLanguage))
                {
                    lblLabel.Text = cProperty.gslDescription[CGlobal.sCurrentLanguage].sLabel;
                }
                else
                {
                    lblLabel.Text = "";
                }

                // sLen widens the control over neighbouring cells: "2" gives 250, "3" gives 380
                // and "4" gives 489 pixels, against a column pitch of 130. Any other value keeps
                // the width left by ControlListStart.
                if (cProperty.gtyPosition.sLen == "2")
                {
                    lblLabel.Width = 250;
                }
                else if (cProperty.gtyPosition.sLen == "3")
                {
                    lblLabel.Width = 380;
                }
                else if (cProperty.gtyPosition.sLen == "4")
                {
                    lblLabel.Width = 489;
                }

                lblLabel.Visible = true;

                // The control name, not the property, is the key, so the handlers can look the
                // property up from the sender.
                if (!_slPropertyListRef.ContainsKey(lblLabel.Name))
                {
                    _slPropertyListRef.Add(lblLabel.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = lblLabel;   //in CProperty der Pointer auf Windows Form gesetzt

                ControlListSet(lblLabel);



                return;
            }
            else if (cProperty.gsWForm.ToLower() == "textbox")
            {
                tbxText = GetTextBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                tbxText.Enabled = !cProperty.gxReadonly;
                tbxText.Text = cProperty.gtyValue.sValue;
                tbxText.Visible = true;

                if (cProperty.gtyPosition.sLen == "1")    //Normale Textbreite
                {
                    tbxText.Width = 113;
                }
                else if (cProperty.gtyPosition.sLen == "2")   //Verdoppeln
                {
                    tbxText.Width = 250;
                }
                else if (cProperty.gtyPosition.sLen == "3")   //Dreifach
                {
                    tbxText.Width = 380;
                }
                else if (cProperty.gtyPosition.sLen == "4")   //vierfach
                {
                    tbxText.Width = 489;
                }

                if (!_slPropertyListRef.ContainsKey(tbxText.Name))
                {
                    _slPropertyListRef.Add(tbxText.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = tbxText;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(tbxText);

                return;
            }
            else if (cProperty.gsWForm.ToLower() == "textboxad")
            {
                // "textboxad" shares the cell between a textbox shortened to 100 pixels and the AD
                // checkbox to its right; both controls map to the same property.
                tbxText = GetTextBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);

                tbxText.Enabled = !cProperty.gxReadonly;
                tbxText.Text = cProperty.gtyValue.sValue;
                tbxText.Visible = true;
                // This fixed size overrides ControlListStart's width. sLen then widens the box
                // less than a plain textbox (220, 350, 450) to leave room for the checkbox.
                tbxText.Size = new System.Drawing.Size(100, 20);

                if (cProperty.gtyPosition.sLen == "2")   //Verdoppeln
                {
                    tbxText.Width = 220;
                }
                else if (cProperty.gtyPosition.sLen == "3")   //Dreifach
                {
                    tbxText.Width = 350;
                }
                else if (cProperty.gtyPosition.sLen == "4")   //vierfach
                {
                    tbxText.Width = 450;
                }

                if (!_slPropertyListRef.ContainsKey(tbxText.Name))
                {
                    _slPropertyListRef.Add(tbxText.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = tbxText;   //in CProperty der Pointer auf Windows Form gesetzt

                ControlListSet(tbxText);


                cbxCheckbox = GetCheckBoxAD(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                cbxCheckbox.Enabled = !cProperty.gxReadonly;
                cbxCheckbox.Visible = true;
                // Thirteen pixels leave room for just the check mark.
                cbxCheckbox.Size = new System.Drawing.Size(13, 20);

                cbxCheckbox.Checked = cProperty.gxAutoDeclareValue;


                if (!_slPropertyListRef.ContainsKey(cbxCheckbox.Name))
                {
                    _slPropertyListRef.Add(cbxCheckbox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                // gWindowsFormRef ends on the checkbox, and that is the control
                // CheckNewTextboxValue marks when the textbox input is rejected.
                cProperty.gWindowsFormRef = cbxCheckbox;   //in CProperty der Pointer auf Windows Form gesetzt

                ControlListSet(cbxCheckbox);


                return;
            }
            else if (cProperty.gsWForm.ToLower() == "checkbox")
            {
                // GetCheckBox resets the text, the width to 50 and the layout to left-to-right, so
                // a cell used as "checkboxlabel" in an earlier pass shows as a plain box again.
                cbxCheckbox = GetCheckBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                cbxCheckbox.Enabled = !cProperty.gxReadonly;
                cbxCheckbox.Visible = true;
                // This matches "True" as well as "true"; Event_CheckboxChecked stores
                // bool.ToString(), which gives "True". The CheckedChanged raised by this
                // assignment finds no entry in _slPropertyListRef yet, because the name is added
                // only below, so nothing is written back.
                cbxCheckbox.Checked = cProperty.gtyValue.sValue.ToLower() == "true";

                if (!_slPropertyListRef.ContainsKey(cbxCheckbox.Name))
                {
                    _slPropertyListRef.Add(cbxCheckbox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = cbxCheckbox;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(cbxCheckbox);


                return;
            }
            else if (cProperty.gsWForm.ToLower() == "checkboxlabel")
            {
                cbxCheckbox = GetCheckBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                cbxCheckbox.Enabled = !cProperty.gxReadonly;
                cbxCheckbox.Visible = true;
                if (cProperty.gslDescription.ContainsKey(CGlobal.sCurrentLanguage))
                {
                    cbxCheckbox.Text = cProperty.gslDescription[CGlobal.sCurrentLanguage].sLabel;
                }
                else
                {
                    cbxCheckbox.Text = "";
                }
                cbxCheckbox.Width = 112;

                // RightToLeft puts the caption on the left and the box on the right of the
                // 112-pixel cell.
                cbxCheckbox.RightToLeft = RightToLeft.Yes;
                cbxCheckbox.TextAlign = ContentAlignment.MiddleRight;


                cbxCheckbox.Checked = cProperty.gtyValue.sValue.ToLower() == "true";

                if (!_slPropertyListRef.ContainsKey(cbxCheckbox.Name))
                {
                    _slPropertyListRef.Add(cbxCheckbox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = cbxCheckbox;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(cbxCheckbox);


                return;
            }
            else if (cProperty.gsWForm.ToLower() == "combobox")
            {
                lCombo = GetComboBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                lCombo.Enabled = !cProperty.gxReadonly;
                lCombo.Visible = true;

                // Items are cleared before loading so entries from a property shown in this cell
                // in an earlier pass do not remain.
                lCombo.Items.Clear();

                if (cProperty.gtyPosition.sLen == "2")   //Verdoppeln
                {
                    lCombo.Width = 250;
                }

                else if (cProperty.gtyPosition.sLen == "3")   //Dreifach
                {
                    lCombo.Width = 380;
                }

                else if (cProperty.gtyPosition.sLen == "4")   //vierfach
                {
                    lCombo.Width = 489;
                }

                // The list comes from the enum named by gtyValue.sType in CGlobal.cPropertyModel.
                // Each item shows its Description, while the stored value is the item's ID.
                enumEnum = CGlobal.cPropertyModel.GetEnums(cProperty.gtyValue.sType);
                foreach (CPropertyModel.CEnumItem cEnumItemA in enumEnum.Entries)
                {
                    lCombo.Items.Add(cEnumItemA.Description);
                }

                if (string.IsNullOrEmpty(cProperty.gtyValue.sType))
                {
                    MessageBox.Show("Fehler, kein Default Wert der Combobox '" + cProperty.gtyXMLSave.sName + "'");
                }
                else
                {
                    // The stored value is an ID as text, so "2" selects the entry whose ID is 2,
                    // by its description. Setting Text raises SelectedIndexChanged, but the
                    // combobox name is registered only afterwards, so Event_ComboboxIndexChanged
                    // does nothing during this pass.
                    CPropertyModel.CEnumItem lVT = enumEnum.Entries.Find(x => x.ID.ToString() == cProperty.gtyValue.sValue); //Aktueller-
                    
                    if (lVT != null)  //Wenn im Enum vorhanden
                    {
                        if (lCombo.Items.Contains(lVT.Description))
                        {
                            lCombo.Text = lVT.Description;
                        }
                        else
                        {
                            lCombo.Text = lCombo.Items[0].ToString();
                        }
                    }
                    else //Nicht Vorhanden
                    {
                        // When no enum ID matches, only the message is shown and the cleared list
                        // keeps no selection.
                        MessageBox.Show("DEBUG:\nDefault Value not valid: " + cProperty.gtyXMLSave.sName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                if (!_slPropertyListRef.ContainsKey(lCombo.Name))
                {
                    _slPropertyListRef.Add(lCombo.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = lCombo;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(lCombo);

                return;
            }
            else if (cProperty.gsWForm.ToLower() == "helpbutton")
            {

                // The new Button is replaced at once by the cell's grid button; only the grid
                // button is shown.
                btnHelpButton = new Button();
                btnHelpButton = GetButton(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                btnHelpButton.Enabled = !cProperty.gxReadonly;
                btnHelpButton.Text = cProperty.gtyValue.sValue;
                btnHelpButton.Visible = true;
                // The button shrinks to a 20-pixel square with the system question icon. Its text
                // is cleared after being set from the value, so only the icon shows.
                btnHelpButton.Size = new System.Drawing.Size(20, 20);
                btnHelpButton.Text = "";
                btnHelpButton.BackgroundImage = SystemIcons.Question.ToBitmap();
                btnHelpButton.BackgroundImageLayout = ImageLayout.Zoom;
                btnHelpButton.BringToFront();
                if (!_slPropertyListRef.ContainsKey(btnHelpButton.Name))
                {
                    _slPropertyListRef.Add(btnHelpButton.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = btnHelpButton;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(btnHelpButton);
                return;
            }

            else if (cProperty.gsWForm.ToLower() == "helpbuttonlabel")
            {
                //Label
                lblLabel = GetLabel(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                // "helpbuttonlabel" shows both the label and the "hbtn" button of the same cell.
                // Both names map to the property, so hovering either shows its description and a
                // click on the button reaches Event_PropertyChanged. gWindowsFormRef ends on the
                // button.
                lblLabel.Enabled = !cProperty.gxReadonly;
                if (cProperty.gslDescription.ContainsKey(CGlobal.sCurrentLanguage))
                {
                    lblLabel.Text = cProperty.gslDescription[CGlobal.sCurrentLanguage].sLabel;
                }
                else
                {
                    lblLabel.Text = "";
                }

                if (cProperty.gtyPosition.sLen == "2")
                {
                    lblLabel.Width = 250;
                }
                else if (cProperty.gtyPosition.sLen == "3")
                {
                    lblLabel.Width = 380;
                }
                else if (cProperty.gtyPosition.sLen == "4")
                {
                    lblLabel.Width = 489;
                }

                lblLabel.Visible = true;

                if (!_slPropertyListRef.ContainsKey(lblLabel.Name))
                {
                    _slPropertyListRef.Add(lblLabel.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = lblLabel;   //in CProperty der Pointer auf Windows Form gesetzt

                ControlListSet(lblLabel);

                //Helpbutton
                btnHelpButton = new Button();
                // The "hbtn" button sits at x 106 + 130·j, at the right end of the label's cell,
                // and BringToFront keeps it above a label widened by sLen.
                btnHelpButton = GetHelpButton(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                btnHelpButton.Enabled = !cProperty.gxReadonly;
                btnHelpButton.Text = cProperty.gtyValue.sValue;
                btnHelpButton.Visible = true;
                btnHelpButton.Size = new System.Drawing.Size(20, 20);
                btnHelpButton.Text = "";
                btnHelpButton.BackgroundImage = SystemIcons.Question.ToBitmap();
                btnHelpButton.BackgroundImageLayout = ImageLayout.Zoom;
                btnHelpButton.BringToFront();
                if (!_slPropertyListRef.ContainsKey(btnHelpButton.Name))
                {
                    _slPropertyListRef.Add(btnHelpButton.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }
                cProperty.gWindowsFormRef = btnHelpButton;   //in CProperty der Pointer auf Windows Form gesetzt
                ControlListSet(btnHelpButton);
                return;
            }


            else if (cProperty.gsWForm.ToLower() == "separator")
            {
                pbSeparator = GetSeparator(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);


                if (string.IsNullOrEmpty(cProperty.gslDescription[CGlobal.sCurrentLanguage].sDescription))
                {
                    // The width spans sLen cells: 113 per cell plus 17 per gap, so sLen 1 gives
                    // 113 and sLen 3 gives 3·113 + 2·17 = 373. The height is 3 pixels for a bare
                    // line and 20 when there is a caption. sLen must be numeric here.
                    pbSeparator.Size = new System.Drawing.Size(113 * Convert.ToInt32(cProperty.gtyPosition.sLen) + (Convert.ToInt32(cProperty.gtyPosition.sLen) - 1) * 17, 3);
                }
                else
                {
                    pbSeparator.Size = new System.Drawing.Size(113 * Convert.ToInt32(cProperty.gtyPosition.sLen) + (Convert.ToInt32(cProperty.gtyPosition.sLen) - 1) * 17, 20);
                }
                pbSeparator.Font = lblFont;
                pbSeparator.Visible = true;
                pbSeparator.Enabled = !cProperty.gxReadonly;
                pbSeparator.Tag = cProperty;
                pbSeparator.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                cProperty.gWindowsFormRef = pbSeparator;

                pbSeparator.BringToFront();
                ControlListSet(pbSeparator);

                // The separator is drawn into a bitmap the size of the control, filled with the
                // control background colour so only the line and caption stand out.
                Size sSize = pbSeparator.Size;
                bSeparator = new System.Drawing.Bitmap(sSize.Width, pbSeparator.Size.Height);
                gGraph = Graphics.FromImage(bSeparator);
                gGraph.Clear(SystemColors.Control);
                fFont = new Font("Tahoma", 7.25F, FontStyle.Regular);

                if (cProperty.gslDescription[CGlobal.sCurrentLanguage].sDescription.Length > 0)
                {
                    // calculate text size
                    SizeF size = gGraph.MeasureString(cProperty.gslDescription[CGlobal.sCurrentLanguage].sDescription, fFont);

                    // leftX and rightX stop the two line halves short of the caption. With a
                    // 243-pixel bitmap and a 60-pixel caption, the centre is 121, leftX = 121 − 60
                    // + 15 = 76 and rightX = 121 + 60 − 15 = 166, while the text runs from about
                    // 91 to 151.
                    int leftX = Convert.ToInt32((bSeparator.Width / 2) - size.Width + 15);
                    int rightX = Convert.ToInt32((bSeparator.Width / 2) + size.Width - 15);

                    // The caption is centred horizontally and starts a third of the way down; the
                    // lines run two thirds down, at y 14 for a height of 20.
                    gGraph.DrawString(cProperty.gslDescription[CGlobal.sCurrentLanguage].sDescription, fFont, Brushes.DimGray,
                        (bSeparator.Width / 2) - size.Width / 2, bSeparator.Height / 3);

                    gGraph.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, bSeparator.Height - bSeparator.Height / 3,
                        leftX, bSeparator.Height - bSeparator.Height / 3);
                    gGraph.DrawLine(new Pen(new SolidBrush(Color.Silver)), rightX, bSeparator.Height - bSeparator.Height / 3,
                            bSeparator.Width, bSeparator.Height - bSeparator.Height / 3);
                }
                else
                {
                    // Without a caption, one line spans the full width at y 2 of the 3-pixel
                    // bitmap.
                    gGraph.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, bSeparator.Height - bSeparator.Height / 3,
                        bSeparator.Width, bSeparator.Height - bSeparator.Height / 3);

                }

                pbSeparator.Image = bSeparator;	//Eintragen.




                if (!_slPropertyListRef.ContainsKey(pbSeparator.Name))
                {
                    _slPropertyListRef.Add(pbSeparator.Name, cProperty);
                    return;
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }

                return;
            }
        }

        /// <summary>
        /// Looks the name up among plTop's direct children only. If nothing matches, a new Label
        /// that sits on no panel is returned, so the caller's settings have no visible effect and
        /// ControlListSet finds nothing to mark.
        /// </summary>
        private Label GetLabel(string sHor, string sVer)
        {
            string sName = "lblPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (Label)ccLabel[0];

            }
            else
            {
                return new Label();
            }
        }

        /// <summary>
        /// Same lookup as GetLabel, for the "tbx" text box of a cell.
        /// </summary>
        private TextBox GetTextBox(string sHor, string sVer)
        {
            string sName = "tbxPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (TextBox)ccLabel[0];
            }
            else
            {
                return new TextBox();
            }
        }

        /// <summary>
        /// Same lookup for the "chbxad" checkbox that belongs to "textboxad" cells.
        /// </summary>
        private CheckBox GetCheckBoxAD(string sHor, string sVer)
        {
            string sName = "chbxadPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (CheckBox)ccLabel[0];
            }
            else
            {
                return new CheckBox();
            }
        }
        /// <summary>
        /// Besides the lookup, this resets the checkbox to the plain layout (empty text, width 50,
        /// left-to-right), because the same control also serves "checkboxlabel" cells, which change
        /// all three.
        /// </summary>
        private CheckBox GetCheckBox(string sHor, string sVer)
        {
            CheckBox lbl;
            string sName = "chbxPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);
            if (ccLabel.Length > 0)
            {
                lbl = (CheckBox)ccLabel[0];
                lbl.Text = "";
                lbl.Width = 50;
                lbl.RightToLeft = RightToLeft.No;
                lbl.TextAlign = ContentAlignment.MiddleRight;
                return lbl;
            }
            else
            {
                return new CheckBox();
            }
        }
        /// <summary>
        /// Same lookup for the cell's combobox.
        /// </summary>
        private ComboBox GetComboBox(string sHor, string sVer)
        {
            string sName = "cobxPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (ComboBox)ccLabel[0];
            }
            else
            {
                return new ComboBox();
            }
        }

        /// <summary>
        /// Same lookup for the full-cell "btnPB" button; with sVer "5" it returns the row's single
        /// fifth-column button.
        /// </summary>
        private Button GetButton(string sHor, string sVer)
        {
            string sName = "btnPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (Button)ccLabel[0];
            }
            else
            {
                return new Button();
            }
        }

        /// <summary>
        /// Same lookup for the "hbtn" button at the right edge of a cell.
        /// </summary>
        private Button GetHelpButton(string sHor, string sVer)
        {
            string sName = "hbtn_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (Button)ccLabel[0];
            }
            else
            {
                return new Button();
            }
        }

        /// <summary>
        /// Same lookup for the separator picture box of a cell.
        /// </summary>
        private PictureBox GetSeparator(string sHor, string sVer)
        {
            string sName = "pbPB_Property_H" + sHor + "_V" + sVer;

            Control[] ccLabel = this.plTop.Controls.Find(sName, false);

            if (ccLabel.Length > 0)
            {
                return (PictureBox)ccLabel[0];
            }
            else
            {
                return new PictureBox();
            }
        }

        #region EVENTS

        /// <summary>
        /// Commits a text box. The text is copied into gtyValue.sValue only when the name belongs
        /// to a shown property and CheckNewTextboxValue accepts it; the property is then notified
        /// and the project marked changed. Rejected text stays in the box without being stored.
        /// </summary>
        private void Event_TextboxLeave(object sender, EventArgs e)
        {

            TextBox tbxSender = (TextBox)sender;

            if (_slPropertyListRef.ContainsKey(tbxSender.Name) && this.CheckNewTextboxValue(tbxSender, _slPropertyListRef[tbxSender.Name]))
            {

                // The text is stored as typed, except where CheckHexValue has already rewritten a
                // "0x" value into decimal.
                _slPropertyListRef[tbxSender.Name].gtyValue.sValue = tbxSender.Text;
                _slPropertyListRef[tbxSender.Name].Event_PropertyChanged(sender, e);
                CGlobal.ProjectChanged();


            }
        }

        /// <summary>
        /// Enter commits through the same path as leaving the box, so a value can be applied while
        /// the text box keeps focus.
        /// </summary>
        private void Event_TextboxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.Event_TextboxLeave(sender, e);


            }
        }

        /// <summary>
        /// F2 opens the input assistant with the full property list and this text box as its
        /// target.
        /// </summary>
        private void Event_TextboxKeyUp(object sender, KeyEventArgs e)
        {
            //Event für F2 "Input Assistant"
            if (e.KeyCode == Keys.F2)
            {


                CInputAssistant frmInputAssistant = new CInputAssistant();
                frmInputAssistant.Show(this, _lPropertyList,sender);

            }
        }

        /// <summary>
        /// Translates the chosen description back into the enum index for the property's sType and
        /// stores it as text, the same form SetWForms reads back as an ID. When
        /// Event_PropertyChanged returns true, the whole box is redrawn from _lPropertyList, and
        /// Select then puts focus back on this combobox.
        /// </summary>
        private void Event_ComboboxIndexChanged(object sender, EventArgs e)
        {

            ComboBox cbxSender = (ComboBox)sender;   //Übergebenes Objekt umwandeln
            if (_slPropertyListRef.ContainsKey(cbxSender.Name))
            {
                //Porperty updaten
                _slPropertyListRef[cbxSender.Name].gtyValue.sValue = CGlobal.cPropertyModel.GetEnumIndex(cbxSender.Text, _slPropertyListRef[cbxSender.Name].gtyValue.sType).ToString();

                // The redraw rebuilds every cell, including this combobox, from the current
                // property values.
                if (_slPropertyListRef[cbxSender.Name].Event_PropertyChanged(sender, e))
                {    //Wenn change erfolgreich = true
                    //PropertyBox neu zeichnen
                    ShowProperties(_lPropertyList);
                }

                cbxSender.Select();
                CGlobal.ProjectChanged();


            }

        }

        /// <summary>
        /// gxAutoDeclareProp decides where the state goes. It goes into gxAutoDeclareValue, which
        /// the AD checkbox of a "textboxad" property shows, or as "True"/"False" into the value,
        /// which SetWForms reads case-insensitively. Redraw and focus follow the same rule as in
        /// the combobox handler.
        /// </summary>
        private void Event_CheckboxChecked(object sender, EventArgs e)
        {
            CheckBox cbxSender = (CheckBox)sender;   //Übergebenes Objekt umwandeln

            if (_slPropertyListRef.ContainsKey(cbxSender.Name))	//wenn in Liste vorhanden
            {
                if (_slPropertyListRef[cbxSender.Name].gxAutoDeclareProp == true)
                {
                    _slPropertyListRef[cbxSender.Name].gxAutoDeclareValue = cbxSender.Checked;
                }
                else
                {
                    _slPropertyListRef[cbxSender.Name].gtyValue.sValue = cbxSender.Checked.ToString();
                }
                if (_slPropertyListRef[cbxSender.Name].Event_PropertyChanged(sender, e) == true)
                {    //Wenn change erfolgreich = true
                    //PropertyBox neu zeichnen
                    ShowProperties(_lPropertyList);
                }

                cbxSender.Select();
                CGlobal.ProjectChanged();
            }
        }

        /// <summary>
        /// Buttons hold no value; a click only notifies the mapped property.
        /// </summary>
        private void Event_ButtonPress(object sender, EventArgs e)
        {
            Button bHelpButtonSender = (Button)sender;			//Übergebenes Objekt umwandeln

            if (_slPropertyListRef.ContainsKey(bHelpButtonSender.Name))	//wenn in Liste vorhanden
            {
                _slPropertyListRef[bHelpButtonSender.Name].Event_PropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Shows the hovered control's property in the description panel. The name is taken by
        /// exact type, so any other sender gives an empty name and clears the panel. Text is
        /// assigned only when it differs, so frequent mouse-move events do not reassign identical
        /// text. The help link address is cleared on every move.
        /// </summary>
        void Event_WFormMouseMove(object sender, MouseEventArgs e)
        {
            string sSender = "";
            if (sender.GetType() == typeof(CheckBox))
            {
                CheckBox cbxCheckBox = (CheckBox)sender;
                sSender = cbxCheckBox.Name;
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                TextBox tbxTextBox = (TextBox)sender;
                sSender = tbxTextBox.Name;
            }
            else if (sender.GetType() == typeof(Label))
            {
                Label lblLabel = (Label)sender;
                sSender = lblLabel.Name;
            }
            else if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox cbxComboBox = (ComboBox)sender;
                sSender = cbxComboBox.Name;
            }
            else if (sender.GetType() == typeof(Button))
            {
                Button btnButton = (Button)sender;
                sSender = btnButton.Name;
            }
            else if (sender.GetType() == typeof(PictureBox))
            {
                PictureBox pbPictureBox = (PictureBox)sender;
                sSender = pbPictureBox.Name;
            }

            CGlobal.gsHelpLinkAdr = "";

            // A name missing from the map, such as a hidden cell or the empty name, clears both
            // labels.
            if (_slPropertyListRef.ContainsKey(sSender))
            {
                if (_slPropertyListRef[sSender].gslDescription.ContainsKey(CGlobal.sCurrentLanguage))
                {
                    if (lblDescriptionHeader.Text != _slPropertyListRef[sSender].gslDescription[CGlobal.sCurrentLanguage].sLabel)
                    {
                        lblDescriptionHeader.Text = _slPropertyListRef[sSender].gslDescription[CGlobal.sCurrentLanguage].sLabel;
                    }
                    //lbl para description"
                    if (lblDescription.Text != _slPropertyListRef[sSender].gslDescription[CGlobal.sCurrentLanguage].sDescription)
                    {
                        lblDescription.Text = _slPropertyListRef[sSender].gslDescription[CGlobal.sCurrentLanguage].sDescription;
                    }
                }
                else
                {
                    //lbl para header
                    lblDescriptionHeader.Text = "";
                    //lbl para description"
                    lblDescription.Text = "";
                }

            }
            else
            {
                //lbl para header
                lblDescriptionHeader.Text = "";
                //lbl para description"
                lblDescription.Text = "";
            }
        }

        #endregion


        /// <summary>
        /// Prüft, ob der Bereich im Textfeld valide ist
        /// </summary>
        private bool CheckNewTextboxValue(TextBox tbxSender, CProperty cProperty)
        {
            // Validates a text box against its property and reports the result both as the return
            // value and through epErrorProvider. Variable-name properties (xVarname) get a
            // character check. Other properties are checked by gtyValue.sType, and types not
            // listed are accepted as they are. A parse failure of the input, min or max counts as
            // invalid.
            bool plausible = false;
            string sValueError = ""; //Message
            string Errormessage = "";

            if (cProperty.gtyValue.xVarname)
            {
                // Scans characters in order; iState counts accepted characters, so iState 0 means
                // "at the start". ASCII letters and '_' may appear anywhere and '%' only first.
                // Digits, '.' and brackets are allowed only after the start, and ',' only while
                // the last bracket seen was '['. "%MW10" and "arr[1,2]" pass; "1abc" fails on the
                // leading digit and "a,b" on the comma. Empty text passes.
                int iState = 0;
                plausible = true;
                bool next = false;
                foreach (char asciiCode in tbxSender.Text)
                {
                    if (((asciiCode >= 0x41) && (asciiCode <= 0x5a)) || ((asciiCode >= 0x61) && (asciiCode <= 0x7a)))
                    {
                        iState++; //Letter
                    }
                    else if ((iState != 0) && ((asciiCode >= 0x30) && (asciiCode <= 0x39)))
                    {
                        iState++; //Number
                    }
                    else if (asciiCode == '_')
                    {
                        iState++; //Underscore is allowed
                    }
                    else if ((iState != 0) && (asciiCode == '.'))
                    {
                        iState++; //dot is allowed
                    }
                    else if ((iState == 0) && (asciiCode == '%'))
                    {
                        //percent symbol (Byte) for Variable is allowed
                        iState++;
                    }
                    else if (iState != 0 && (asciiCode == '[' || asciiCode == ']'))
                    {
                        next = (asciiCode == '[');
                        iState++;
                    }
                    else if (iState != 0 && asciiCode == ',' && next)
                    {
                        iState++;
                    }
                    else
                    { //Kein Gültiges Zeichen --> Nok
                        plausible = false;
                        break;
                    }

                }

                // Text with only one of '[' and ']' fails, so "arr[1" is rejected even though each
                // of its characters passed.
                if (tbxSender.Text.IndexOf("[") != -1 && tbxSender.Text.IndexOf("]") == -1 || tbxSender.Text.IndexOf("[") == -1 && tbxSender.Text.IndexOf("]") != -1)
                {
                    plausible = false;
                }


                if (!plausible)
                {
                    Errormessage = CGlobal.cLanguageModel.GetElementText("sMsg_VariableNameError");
                }
            }
            else
            {

                switch (cProperty.gtyValue.sType.ToUpper())
                {
                    case "IP":

                        // Accepts four dot-separated numbers, each from 0 to 255; a part of 256 or
                        // a missing part fails.
                        plausible = System.Text.RegularExpressions.Regex.IsMatch(tbxSender.Text, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");

                        if (!plausible)
                        {
                            Errormessage = CGlobal.cLanguageModel.GetElementText("sMsg_IPStringError");
                        }
                        break;

                    case "BYTE":

                        byte biCheckValue = 0;	//Die zu Prüfende Varialble
                        byte biMin = 0;			//UValue
                        byte biMax = 0;			//OValue
                        try
                        {

                            // Hex input is converted to decimal first, so with min 0 and max 100,
                            // "16#64" becomes "100" and passes, while "16#65" (101) fails.
                            string sInput1 = CheckHexValue(tbxSender);//Hex Umwandlung

                            // A value starting with '#' is accepted without a range check when
                            // xHashAccepted is set; the break leaves the switch with plausible
                            // true. Otherwise Convert.ToByte throws on it and the input is
                            // rejected.
                            if (sInput1.Length >= 1 && sInput1[0] == '#')
                            {//Wenn Wert mit #ff.. eingegeben wurde

                                if (cProperty.gtyValue.xHashAccepted)
                                {//Wenn # gewollt ist
                                    plausible = true;
                                    break;	//Returne OK
                                }
                            }

                            // Values outside 0..255 make Convert.ToByte throw, and the catch turns
                            // that into invalid input.
                            biCheckValue = Convert.ToByte(sInput1);	//Umwandeln von String input und von Hex
                            biMin = Convert.ToByte(cProperty.gtyValue.sMin);			 //Prüfvariable gesetzt
                            biMax = Convert.ToByte(cProperty.gtyValue.sMax);			 //Prüfvariable gesetzt

                            plausible = (biCheckValue >= biMin) && (biCheckValue <= biMax); //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            // The message template gets the type in "###1", the minimum in "###2"
                            // and the maximum in "###3".
                            sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                            CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                            sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                            sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                            Errormessage = sValueError;
                        }
                        break;

                    // The four unsigned types share one 32-bit unsigned check; a negative input
                    // makes Convert.ToUInt32 throw and is rejected.
                    case "UINT":
                    case "WORD":
                    case "DWORD":
                    case "UDINT":
                        uint uiCheckValue = 0;	//Die zu Prüfende Varialble
                        uint uiMin = 0;			//UValue
                        uint uiMax = 0;			//OValue
                        try
                        {
                            string sInput1 = CheckHexValue(tbxSender);//Hex Umwandlung

                            uiCheckValue = Convert.ToUInt32(sInput1);	//Umwandeln von String input und von Hex
                            uiMin = Convert.ToUInt32(cProperty.gtyValue.sMin);			 //Prüfvariable gesetzt
                            uiMax = Convert.ToUInt32(cProperty.gtyValue.sMax);			 //Prüfvariable gesetzt

                            plausible = (uiCheckValue >= uiMin) && (uiCheckValue <= uiMax); //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                            CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                            sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                            sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                            Errormessage = sValueError;
                        }
                        break;

                    // INT uses the 16-bit signed range, so "40000" fails on overflow before the
                    // min/max test.
                    case "INT":
                        short iiCheckValue = 0;	//Die zu Prüfende Varialble
                        short iMin = 0;			//UValue
                        short iMax = 0;			//OValue
                        try
                        {
                            string sInput1 = CheckHexValue(tbxSender);//Hex Umwandlung

                            iiCheckValue = Convert.ToInt16(sInput1);	//Umwandeln von String input und von Hex
                            iMin = Convert.ToInt16(cProperty.gtyValue.sMin);			 //Prüfvariable gesetzt
                            iMax = Convert.ToInt16(cProperty.gtyValue.sMax);			 //Prüfvariable gesetzt

                            plausible = (iiCheckValue >= iMin) && (iiCheckValue <= iMax); //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                            CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                            sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                            sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                            Errormessage = sValueError;
                        }
                        break;

                    // DINT is checked in the 32-bit signed range with the same pattern.
                    case "DINT":
                        int diCheckValue = 0;	//Die zu Prüfende Varialble
                        int diMin = 0;			//UValue
                        int diMax = 0;			//OValue
                        try
                        {
                            string sInput1 = CheckHexValue(tbxSender);//Hex Umwandlung
                            diCheckValue = Convert.ToInt32(sInput1);	//Umwandeln von String input und von Hex
                            diMin = Convert.ToInt32(cProperty.gtyValue.sMin);			 //Prüfvariable gesetzt
                            diMax = Convert.ToInt32(cProperty.gtyValue.sMax);			 //Prüfvariable gesetzt

                            plausible = (diCheckValue >= diMin) && (diCheckValue <= diMax); //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                            CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                            sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                            sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                            Errormessage = sValueError;
                        }
                        break;

                    case "REAL":
                        float fiCheckValue = 0;	//Die zu Prüfende Varialble
                        float fMin = 0;			//UValue
                        float fMax = 0;			//OValue
                        try
                        {
                            // REAL skips hex conversion. Commas are turned into dots and the text
                            // is parsed with English culture, so "1,5" and "1.5" both read as 1.5.
                            fiCheckValue = Convert.ToSingle(tbxSender.Text.Replace(",", "."), new System.Globalization.CultureInfo("en"));	//Umwandeln von String input
                            fMin = Convert.ToSingle(cProperty.gtyValue.sMin.Replace(",", "."), new System.Globalization.CultureInfo("en"));			 //Prüfvariable gesetzt
                            fMax = Convert.ToSingle(cProperty.gtyValue.sMax.Replace(",", "."), new System.Globalization.CultureInfo("en"));			 //Prüfvariable gesetzt

                            plausible = (fiCheckValue >= fMin) && (fiCheckValue <= fMax); //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                            CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                            sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                            sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                            Errormessage = sValueError;
                        }
                        break;

                    case "STRING":
                        int diStrLength = 0;	//Die zu Prüfende Varialble

                        try
                        {

                            // STRING only limits the length: sMax is the longest allowed text, and
                            // a non-numeric sMax makes every input invalid.
                            diStrLength = Convert.ToInt32(cProperty.gtyValue.sMax);			 //Prüfvariable gesetzt

                            plausible = tbxSender.Text.Length <= diStrLength; //Wert Prüfen
                        }
                        catch
                        {
                            plausible = false;
                        }

                        if (!plausible)
                        {
                            Errormessage = CGlobal.cLanguageModel.GetElementText("sMsg_StringError").Replace("###", cProperty.gtyValue.sMax);
                        }
                        break;

                    case "TIME":

                        TimeSpan Min = CGlobal.ElreViaTime_To_TimeSpan(cProperty.gtyValue.sMin);
                        TimeSpan Max = CGlobal.ElreViaTime_To_TimeSpan(cProperty.gtyValue.sMax);

                        int dtg = 0;

                        plausible = true;

                        // TIME text must start with "t#" in either case and have more than three
                        // characters. After that, each run of digits must be followed by one unit:
                        // d, h, m, s or ms. "T#1h30m" and "t#5ms" pass, while "t#h5" fails because
                        // a unit needs a digit before it. dtg is 1 while the last character was a
                        // digit.
                        if (tbxSender.Text.Length <= 3)
                        {//Time muss t# enthalten
                            plausible = false;
                        }
                        else if (tbxSender.Text.Substring(0, 2).ToLower() != "t#")
                        {
                            plausible = false;
                        }
                        else
                        {
                            for (int iCount = 2; iCount < tbxSender.Text.Length; iCount++)
                            {
                                char sChar = tbxSender.Text[iCount];

                                if (dtg == 1 && (sChar == 'd' || sChar == 'h'
                                   || sChar == 'm' || sChar == 's'))
                                { //Einheit prüfen
                                    if (iCount <= tbxSender.Text.Length - 2 && sChar == 'm' && tbxSender.Text[iCount + 1] == 's')
                                    {
                                        iCount++;
                                    }
                                    dtg = 0;
                                }
                                else if (sChar >= '0' && sChar <= '9')
                                { //Zahl prüfen
                                    dtg = 1;
                                }
                                else
                                {
                                    plausible = false;
                                    break;
                                }
                            }
                        }


                        //Test OK
                        if (plausible == true)
                        {
                            // The parsed time must lie between sMin and sMax, which are parsed the
                            // same way. A property saved as "RepeatTime" must also have a zero
                            // millisecond part, so "t#1s500ms" is rejected there with its own
                            // message.
                            TimeSpan Act = CGlobal.ElreViaTime_To_TimeSpan(tbxSender.Text);

                            if (Act.CompareTo(Min) >= 0 && Act.CompareTo(Max) <= 0)
                            {    //Test für Bereichsüberschreitung
                                if (cProperty.gtyXMLSave.sName == "RepeatTime" && Act.Milliseconds != 0)
                                {
                                    Errormessage = CGlobal.cLanguageModel.GetElementText("sMsg_RepeatTimeError").Replace("###1", cProperty.gslDescription[CGlobal.sCurrentLanguage].sLabel);
                                    plausible = false;
                                }
                            }
                            else
                            {
                                plausible = false;
                                sValueError = CGlobal.cLanguageModel.GetElementText("sMsg_ValueError") + "\n" +
                                CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorDescription").Replace("###1", cProperty.gtyValue.sType);
                                sValueError = sValueError.Replace("###2", cProperty.gtyValue.sMin.ToString());
                                sValueError = sValueError.Replace("###3", cProperty.gtyValue.sMax.ToString());
                                Errormessage = sValueError;
                            }
                        }
                        else
                        {
                            // Syntax errors get a type message instead of the range message.
                            Errormessage = CGlobal.cLanguageModel.GetElementText("sMsg_ValueErrorType").Replace("###1", cProperty.gtyValue.sType);
                        }
                        break;

                    default:
                        plausible = true;
                        break;
                }
            }


            // The provider is cleared first so only the latest checked box shows an error icon. On
            // failure, focus returns to the text box and the icon attaches to gWindowsFormRef.
            epErrorProvider.Clear(); //Error Provider zurücksetzen

            if (!plausible)
            {	//Wir NOK --> Fehler
                //Eingabe wiederholen!

                tbxSender.Select();

                epErrorProvider.SetError(cProperty.gWindowsFormRef, Errormessage);
            }

            return plausible;
        }

        /// <summary>
        /// Testet, ob der eingegebene Wert Hexadezimal ist (16#)
        /// </summary>
        private string CheckHexValue(TextBox tbxSender)
        {
            // Turns "16#..." or "0x..." hexadecimal input into a decimal string for the numeric
            // checks, so "16#FF" becomes "255"; other text is returned unchanged. Only the "0x"
            // form also rewrites the text box, so "0x1A" shows as "26" afterwards. If the hex
            // digits do not parse, the text without its prefix is returned, and the caller's
            // conversion then fails on it.
            string sCheckValue = tbxSender.Text;
            //Prüfung auf Hex bzw. Umwandlung

            try
            {
                // The length test requires digits after the prefix, so "16#" alone is returned as
                // it is.
                if (sCheckValue.Length > 3 && sCheckValue.Substring(0, 3) == "16#")
                {//Wenn Wert mit 16# eingegeben wurde

                    sCheckValue = sCheckValue.Substring(3, sCheckValue.Length - 3);

                    long z = Convert.ToInt64(sCheckValue, 16);

                    sCheckValue = z.ToString();	//String output mit gültiger Zahl
                }

                if (sCheckValue.Length > 2 && sCheckValue.Substring(0, 2) == "0x")
                {//Wenn Wert mit 0x

                    sCheckValue = sCheckValue.Substring(2, sCheckValue.Length - 2);

                    long z = Convert.ToInt64(sCheckValue, 16);

                    sCheckValue = z.ToString();	//String output mit gültiger Zahl

                    tbxSender.Text = sCheckValue;

                }
                return sCheckValue;
            }
            catch (Exception)
            {
                return sCheckValue;
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container, which holds the error provider, before the base control
        /// disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: plTop holds the scrolling grid, the splitter lets the user drag the
        /// border, and plBottom shows the hovered property's header and description. plTop is added
        /// last, so under docking it takes the top edge first, the splitter docks under it, and
        /// plBottom fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plTop = new System.Windows.Forms.Panel();
            this.spDown = new System.Windows.Forms.Splitter();
            this.plBottom = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblDescriptionHeader = new System.Windows.Forms.Label();
            this.epErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.plBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // plTop
            // 
            this.plTop.AutoScroll = true;
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(506, 413);
            this.plTop.TabIndex = 77;
            // 
            // spDown
            // 
            this.spDown.BackColor = System.Drawing.Color.Silver;
            this.spDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.spDown.Location = new System.Drawing.Point(0, 413);
            this.spDown.Name = "spDown";
            this.spDown.Size = new System.Drawing.Size(506, 10);
            this.spDown.TabIndex = 78;
            this.spDown.TabStop = false;
            // 
            // plBottom
            // 
            this.plBottom.AutoScroll = true;
            this.plBottom.Controls.Add(this.lblDescription);
            this.plBottom.Controls.Add(this.lblDescriptionHeader);
            this.plBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plBottom.Location = new System.Drawing.Point(0, 423);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(506, 128);
            this.plBottom.TabIndex = 79;
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(0, 21);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(506, 107);
            this.lblDescription.TabIndex = 54;
            this.lblDescription.Text = "Description";
            // 
            // lblDescriptionHeader
            // 
            this.lblDescriptionHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescriptionHeader.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescriptionHeader.Location = new System.Drawing.Point(0, 0);
            this.lblDescriptionHeader.Name = "lblDescriptionHeader";
            this.lblDescriptionHeader.Size = new System.Drawing.Size(506, 21);
            this.lblDescriptionHeader.TabIndex = 74;
            this.lblDescriptionHeader.Text = "Header";
            this.lblDescriptionHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // epErrorProvider
            // 
            this.epErrorProvider.ContainerControl = this;
            // 
            // PropertyBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.spDown);
            this.Controls.Add(this.plTop);
            this.Name = "PropertyBox";
            this.Size = new System.Drawing.Size(506, 551);
            this.plBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }


    }
}
