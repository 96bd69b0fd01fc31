/*
 * Turns a list of CProperty objects into a grid of WinForms controls inside the scrollable top
 * panel and keeps the two in step. ShowProperties hands each property to CreateControl, which
 * places and builds one control per property, recursing into sub-properties. It links each pair
 * through the control's Tag and the property's Control field. The event handlers write user edits
 * back into Value.Value as strings and run the property's own change hook. When that hook returns
 * true, CheckForInvisible re-applies visibility and read-only state, and the handlers raise
 * PropertyChangedEvent. Text boxes are validated on leave by CheckNewTextboxValue, and hovering a
 * control shows its help text in the bottom area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.GUI.Controls;

namespace DNP3Konfigurator.UserInterface
{
    /// <summary>
    /// Its state is the last displayed list, the generated child controls of plTop and ValueError;
    /// each ShowProperties call rebuilds the whole panel from the new list.
    /// </summary>
    internal class uiFormPropertyBox : UserControl
    {
        #region ' Declaration '

        /// <summary>
        /// Holds the list from the latest ShowProperties call; the controls reach their own
        /// property through Tag, not through this list.
        /// </summary>
        List<CProperty> _lPropertyList;

        /// <summary>
        /// Signature of PropertyChangedEvent: the raising control, the original event args and the
        /// affected property, which is null when the event comes from a key press.
        /// </summary>
        public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);

        /// <summary>
        /// Raised after a text box leave, a combobox selection, a checkbox or radio toggle, a
        /// numeric change, and on every key press in a text box; button clicks do not raise it, and
        /// subscribers must accept a null property.
        /// </summary>
        public event SenderHandler PropertyChangedEvent;

        /// <summary>
        /// Designer container; it owns the error provider and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Splitter splitterMiddle;
        private Panel plBottom;
        private Label lblDescription;
        private Label lblHeader;
        private ErrorProvider epErrorProvider;
        /// <summary>
        /// Scrollable area that receives every generated control; its child list is also what
        /// ShowProperties sweeps to drop the controls of the previous call.
        /// </summary>
        private Panel plTop;
        #endregion

        /// <summary>
        /// Only CheckNewTextboxValue sets it, so it reflects the last validated text box, not the
        /// panel as a whole.
        /// </summary>
        public bool ValueError { get; set; }

        public uiFormPropertyBox()
        {
            InitializeComponent();

            // Clears the designer placeholder texts so the help area stays blank until a control
            // is hovered.
            lblDescription.Text = "";
            lblHeader.Text = "";
        }

        /// <summary>
        /// Gives the top panel all the height except the splitter and a fixed 110 pixels for the
        /// help area; with the designer height of 550 and the 10-pixel splitter this yields 430.
        /// plTop is docked to the top, so resizing this control alone does not change its height.
        /// </summary>
        public void SetSize()
        {
            plTop.Size = new Size(plTop.Width, Height - (110 + splitterMiddle.Height));
        }

        #region ' Public Functions '


        public void ShowProperties(List<CProperty> lPropertyList)
        {
            // The help labels are cleared because the controls they described are about to be
            // replaced.
            lblDescription.Text = string.Empty; lblHeader.Text = string.Empty;

            // Marks every existing child as stale by clearing its Tag; CreateControl tags each
            // control it adds, so after the rebuild any child still without a Tag belongs to the
            // previous list.
            foreach (Control control in plTop.Controls)
            {
                control.Tag = null;
            }

            // Scrolling back to the top first makes the absolute Locations computed in
            // CreateControl count from the content origin; in a scrolled AutoScroll panel a new
            // child's Location is taken relative to the visible area.
            plTop.VerticalScroll.Value = 0;

            _lPropertyList = lPropertyList;

            foreach (CProperty cProperty in _lPropertyList)
            {
                CreateControl(cProperty);
            }
            // Runs before the stale controls are removed; it skips untagged children, so the old
            // controls are not touched.
            CheckForInvisible();

            {
                // Stale controls are gathered into a separate list before removal, so
                // plTop.Controls is not changed while it is being enumerated.
                var lOldControls = new List<Control>();
                foreach (Control control in plTop.Controls)
                {
                    if (control.Tag == null)
                        lOldControls.Add(control);
                }

                foreach (Control control in lOldControls)
                    plTop.Controls.Remove(control);
            }
        }
        #endregion

        #region ' Private Functions '


        /// <summary>
        /// Looks a child of plTop up by the name built in CreateControl. When no child has that
        /// name it returns a new, detached Control rather than null, so callers need no null check.
        /// IndexOfKey compares names case-insensitively and returns the first match, so two
        /// properties at the same point resolve to the earlier one.
        /// </summary>
        private Control GetControl(string sName)
        {

            if (plTop.Controls.IndexOfKey(sName) != -1)
            {
                return plTop.Controls[plTop.Controls.IndexOfKey(sName)];
            }
            else
            {
                return new Control();
            }
        }

        /// <summary>
        /// Builds one control for a property, places it, wires its handlers, adds it to plTop and
        /// stores it in cProperty.Control, then repeats this for each sub-property. The branch is
        /// chosen by exact equality on ComponentType, so a type not listed below produces no
        /// control, although its sub-properties are still created.
        /// </summary>
        private void CreateControl(CProperty cProperty)
        {
            #region ' Variables '
            // One font object per call, shared by the controls created in this call.
            Font fontDefault = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Point pPoint = new Point();
            string sName; // Name for PropertyWindow Control
            #endregion

            #region ' CReate Controls '

            #region ' Vertical '
            // Vertical picks a 1-based column, 130 pixels apart, and Horizontal picks a 1-based
            // row, 25 pixels apart; a zero in either falls back to the raw pixel value. Column 3
            // gives X = 5 + 2 * 130 = 265.
            if (cProperty.Position.Vertical != 0)
            {
                pPoint.X = 5 + ((cProperty.Position.Vertical - 1) * 130); // 130 Horiz size for one cProperty
            }
            else
            {
                pPoint.X = cProperty.Position.VerticalPixel;
            }
            #endregion

            #region ' Horizontal '
            // Row 2 gives Y = 9 + 1 * 25 = 34.
            if (cProperty.Position.Horizontal != 0)
            {
                pPoint.Y = 9 + ((cProperty.Position.Horizontal - 1) * 25); // 25 Vert size for one line
            }
            else
            {
                pPoint.Y = cProperty.Position.HorizontalPixel;
            }
            #endregion

            // The name carries X after H and Y after V, so column 3, row 2 yields
            // Property_H265_V34, and each branch then prepends its own prefix. Properties at the
            // same point get the same name.
            sName = "Property_H" + pPoint.X.ToString() + "_V" + pPoint.Y.ToString();

            if (cProperty.ComponentType == typeof(Label))
            {
                sName = "lblPB_" + sName;

                var lblProperty = new Label();
                lblProperty.Name = sName;
                lblProperty.Location = pPoint;
                lblProperty.Font = fontDefault;
                lblProperty.Height = 21;

                // Spans Length columns of 116 pixels plus 17-pixel gaps, so Length 2 gives 116 * 2
                // + 17 = 249; Length 0 switches to the explicit LengthPixel.
                if (cProperty.Position.Length != 0)
                    lblProperty.Width = (116 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17);
                else
                    lblProperty.Width = cProperty.Position.LengthPixel;

                lblProperty.Text = cProperty.Description.Text;
                lblProperty.TextAlign = cProperty.TextAlignment;
                lblProperty.Enabled = !cProperty.Readonly;
                // Every control added to plTop gets its property as Tag; the stale sweep in
                // ShowProperties, CheckForInvisible and the hover handlers all depend on it.
                lblProperty.Tag = cProperty;
                lblProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                plTop.Controls.Add(lblProperty);
                cProperty.Control = lblProperty;
            }
            else if (cProperty.ComponentType == typeof(CheckBox))
            {
                sName = "chbxPB_" + sName;

                var chbxProperty = new CXCheckBox();
                chbxProperty.Name = sName;
                chbxProperty.Location = pPoint;
                // Without a length or caption the check box shrinks to a bare 20 x 23 box.
                // Otherwise the caption sits left and the box right, over 112 * Length + 17 *
                // (Length - 1) pixels, which is 241 for Length 2.
                if (cProperty.Position.Length == 0 || string.IsNullOrEmpty(cProperty.Description.Text))
                {
                    chbxProperty.Size = new Size(20, 23);
                }
                else
                {
                    chbxProperty.CheckAlign = ContentAlignment.MiddleRight;
                    chbxProperty.Size = new Size((112 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 23);
                    chbxProperty.Text = cProperty.Description.Text;
                }
                chbxProperty.TextAlign = cProperty.TextAlignment;
                chbxProperty.Font = fontDefault;
                chbxProperty.UseVisualStyleBackColor = true;
                // A case-insensitive "true" or "1" counts as checked, and Event_CheckboxChecked
                // stores "1" or "0", so a toggled value reads back correctly. Checked is set
                // before CheckedChanged is attached, so building the control neither writes the
                // value back nor raises events.
                chbxProperty.Checked = cProperty.Value.Value.ToLower() == "true" || cProperty.Value.Value.ToLower() == "1";
                // A read-only check box stays enabled but ignores clicks through AutoCheck;
                // CheckForInvisible later also disables CXCheckBox instances.
                chbxProperty.AutoCheck = !cProperty.Readonly;
                chbxProperty.Tag = cProperty;
                chbxProperty.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                chbxProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                plTop.Controls.Add(chbxProperty);
                cProperty.Control = chbxProperty;
            }
            else if (cProperty.ComponentType == typeof(ComboBox))
            {
                sName = "cobxPB_" + sName;

                var cobxProperty = new ComboBox();
                cobxProperty.Name = sName;
                cobxProperty.Location = pPoint;
                // Length 0 yields a width of 112 * 0 - 17 here, so the next line replaces it with
                // LengthPixel.
                cobxProperty.Size = new Size((112 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 22);
                if (cProperty.Position.Length == 0)
                    cobxProperty.Width = cProperty.Position.LengthPixel;
                // DropDownList keeps the text to one of the item descriptions, which is what
                // Event_ComboboxIndexChanged hands to CpropertyModel.GetEnumIndex.
                cobxProperty.DropDownStyle = ComboBoxStyle.DropDownList;
                cobxProperty.Font = fontDefault;
                cobxProperty.FormattingEnabled = true;
                cobxProperty.Enabled = !cProperty.Readonly;
                cobxProperty.Tag = cProperty;
                // Attached before the initial text is set below, so any SelectedIndexChanged
                // raised by that assignment already reaches Event_ComboboxIndexChanged.
                cobxProperty.SelectedIndexChanged += new EventHandler(Event_ComboboxIndexChanged);
                cobxProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                // Items come from the enum named by the value's type; with no such enum the
                // combobox stays empty and no selection is made.
                CpropertyModel.CEnum cEnum = CpropertyModel.GetEnum(cProperty.Value.Type);

                if (cEnum != null)
                {
                    foreach (CpropertyModel.CEnumItem cItem in cEnum.Entries)
                    {
                        // An entry with InvisibleObjectName is listed only when that name is not
                        // "false" and no project element has a property of that name whose value
                        // equals InvisibleCondition. The first match stops the search. Entries
                        // without the name are always listed.
                        if (!string.IsNullOrEmpty(cItem.InvisibleObjectName))
                        {
                            bool bInvisible = (cItem.InvisibleObjectName != "false");

                            // If is Condition
                            foreach (IBaseConfElement cConfElement in Cglobal.DNP3Project)
                            {
                                List<CProperty> lProperties = cConfElement.Properties;
                                CProperty cObject = lProperties.Find(x => x.Name == cItem.InvisibleObjectName);
                                if (cObject != null && cObject.Value.Value == cItem.InvisibleCondition)
                                {
                                    bInvisible = false;
                                    break;
                                }

                            }

                            // bInvisible still being true means no matching condition was found,
                            // and only then is the entry added.
                            if (bInvisible)
                            {
                                cobxProperty.Items.Add(cItem.Description);
                            }

                        }
                        else
                        {
                            cobxProperty.Items.Add(cItem.Description);
                        }

                    }

                    // An empty stored value only shows a message box and leaves the combobox
                    // without a selection.
                    if (string.IsNullOrEmpty(cProperty.Value.Value))
                    {
                        MessageBox.Show("Fehler, kein Default Wert der Combobox '" + cProperty.Name + "'");
                    }
                    else
                    {
                        // Get Description by ID
                        CpropertyModel.CEnumItem cEnumItem = cEnum.Entries.Find(x => x.ID.ToString() == cProperty.Value.Value);
                        // An ID with no matching entry falls back to the enum's first entry; for
                        // example, a stored "7" with entries whose IDs run 0 to 3 selects the
                        // first entry's description.
                        if (cEnumItem == null)
                            cEnumItem = cEnum.Entries.FirstOrDefault();

                        if (cEnumItem != null)
                        {
                            // The chosen entry may have been filtered out above; in that case the
                            // first listed item is shown instead.
                            if (cobxProperty.Items.Contains(cEnumItem.Description))
                            {
                                cobxProperty.Text = cEnumItem.Description;
                            }
                            else
                            {
                                cobxProperty.Text = cobxProperty.Items[0].ToString();
                            }
                        }
                    }
                }

                cProperty.Control = cobxProperty;
                plTop.Controls.Add(cobxProperty);
            }
            else if (cProperty.ComponentType == typeof(TextBox))
            {
                sName = "tbxPB_" + sName;

                var tbxProperty = new TextBox();
                tbxProperty.Location = pPoint;
                tbxProperty.Name = sName;
                // 113 * Length + 17 * (Length - 1), so Length 2 gives 243 pixels; Length 0 falls
                // back to LengthPixel on the next line.
                tbxProperty.Size = new Size((113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 20);
                if (cProperty.Position.Length == 0)
                    tbxProperty.Width = cProperty.Position.LengthPixel;
                tbxProperty.Font = fontDefault;
                // Text is filled before TextChanged is hooked, so loading the value does not call
                // Event_PropertyTextChanged.
                tbxProperty.Text = cProperty.Value.Value;
                tbxProperty.Enabled = !cProperty.Readonly;
                tbxProperty.Tag = cProperty;
                // Pressing Enter in the box runs the same commit as leaving it; see
                // Event_TextboxKeyPress.
                tbxProperty.KeyPress += new KeyPressEventHandler(Event_TextboxKeyPress);
                tbxProperty.Leave += new EventHandler(Event_TextboxLeave);
                tbxProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                tbxProperty.TextChanged += new EventHandler(Event_Textbox_TextChanged);

                // A small "..." button docked to the right edge inside the text box, created
                // hidden. Event_TextboxLeave hides it again through Controls[0], so it must remain
                // the text box's first child.
                Button BtnVarSelect = new Button();
                // btnVarSelect
                BtnVarSelect.Dock = DockStyle.Right;

                BtnVarSelect.Name = "btnVarSelect";
                BtnVarSelect.Text = "...";
                BtnVarSelect.Font = new Font("Tahoma", 6.0F, FontStyle.Bold);

                BtnVarSelect.Width = 22;

                tbxProperty.Controls.Add(BtnVarSelect);
                BtnVarSelect.BringToFront();
                BtnVarSelect.Focus();
                BtnVarSelect.Visible = false;
                BtnVarSelect.Dock = DockStyle.Right;
                BtnVarSelect.Margin = new Padding(0);
                BtnVarSelect.Cursor = Cursors.Arrow;

                cProperty.Control = tbxProperty;
                plTop.Controls.Add(tbxProperty);
            }
            else if (cProperty.ComponentType == typeof(NumericUpDown))
            {
                sName = "numPB_" + sName;

                var numProperty = new NumericUpDown();
                numProperty.Location = pPoint;
                numProperty.Name = sName;
                numProperty.Size = new Size((113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 20);
                if (cProperty.Position.Length == 0)
                    numProperty.Width = cProperty.Position.LengthPixel;
                numProperty.Font = fontDefault;
                // Min and Max are strings converted with Convert.ToDecimal, which parses them in
                // the current culture.
                numProperty.Minimum = Convert.ToDecimal(cProperty.Value.Min);
                numProperty.Maximum = Convert.ToDecimal(cProperty.Value.Max);
                // The stored value is clamped into the range and the result is written back to the
                // property, so Min 0, Max 100 and a stored "150" give 100 and store "100". This
                // happens before ValueChanged is attached, so it raises no event.
                numProperty.Value = Math.Max(numProperty.Minimum, Math.Min(numProperty.Maximum, Convert.ToDecimal(cProperty.Value.Value)));

                cProperty.Value.Value = numProperty.Value.ToString();
                numProperty.Enabled = !cProperty.Readonly;
                numProperty.Tag = cProperty;
                numProperty.ValueChanged += new EventHandler(Event_NumericUpDownValueChanged);
                numProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                // MouseEnter reuses the hover display with null event args, which
                // Event_WFormMouseMove never reads.
                numProperty.MouseEnter += new EventHandler(Event_WFormMouseEnter);
                cProperty.Control = numProperty;
                plTop.Controls.Add(numProperty);
            }
            else if (cProperty.ComponentType == typeof(Button) || cProperty.ComponentType == typeof(CpropertyModel.CHelpButton) || cProperty.ComponentType == typeof(CpropertyModel.CHelpButtonLabel))
            {
                sName = "btnPB_" + sName;
                var btnProperty = new Button();
                btnProperty.Location = pPoint;
                btnProperty.Name = sName;
                // Both help-button types show a 20 x 20 question-mark icon instead of text; the
                // labelled variant moves the button 94 pixels right and leaves the original point
                // for a caption label.
                if (cProperty.ComponentType == typeof(CpropertyModel.CHelpButton) || cProperty.ComponentType == typeof(CpropertyModel.CHelpButtonLabel))
                {
                    if (cProperty.ComponentType == typeof(CpropertyModel.CHelpButtonLabel))
                        btnProperty.Location = new Point(pPoint.X + 94, pPoint.Y);
                    btnProperty.Size = new Size(20, 20);
                    btnProperty.Text = "";
                    btnProperty.BackgroundImage = SystemIcons.Question.ToBitmap();
                    btnProperty.BackgroundImageLayout = ImageLayout.Zoom;
                }
                else
                {
                    btnProperty.Size = new Size((113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 20);
                    if (cProperty.Position.Length == 0)
                        btnProperty.Width = cProperty.Position.LengthPixel;
                    btnProperty.Font = fontDefault;
                    btnProperty.Text = cProperty.Description.Text;
                }

                btnProperty.Enabled = !cProperty.Readonly;
                btnProperty.Tag = cProperty;
                btnProperty.Click += new EventHandler(Event_ButtonClick);
                btnProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                cProperty.Control = btnProperty;
                plTop.Controls.Add(btnProperty);

                // The caption label gets the same Tag, so hovering it also shows the property's
                // help. Its name gains a second prefix, giving lblPB_btnPB_ followed by the
                // position part.
                if (cProperty.ComponentType == typeof(CpropertyModel.CHelpButtonLabel))
                {
                    sName = "lblPB_" + sName;
                    var lblDescription = new Label();
                    lblDescription.Name = sName;
                    lblDescription.Location = pPoint;
                    lblDescription.Font = fontDefault;
                    lblDescription.Height = 21;
                    lblDescription.Width = 116 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17;
                    lblDescription.Text = cProperty.Description.Text;
                    lblDescription.TextAlign = cProperty.TextAlignment;
                    lblDescription.Enabled = !cProperty.Readonly;
                    lblDescription.Tag = cProperty;
                    lblDescription.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                    plTop.Controls.Add(lblDescription);
                }
            }
            else if (cProperty.ComponentType == typeof(ListBox))
            {
                sName = "lbxPB_" + sName;

                var lbxProperty = new ListBox();
                lbxProperty.Location = pPoint;
                lbxProperty.Name = sName;
                // Every enum entry is listed here, with none of the combobox's visibility
                // filtering; the list box gets no change handler, and its selection is only set
                // from the stored value.
                lbxProperty.Size = new Size((113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 20);
                lbxProperty.Font = fontDefault;
                lbxProperty.Enabled = !cProperty.Readonly;
                lbxProperty.Tag = cProperty;
                lbxProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                CpropertyModel.CEnum cEnum = CpropertyModel.GetEnum(cProperty.Value.Type);

                if (cEnum != null)
                {
                    foreach (CpropertyModel.CEnumItem cItem in cEnum.Entries)
                    {
                        lbxProperty.Items.Add(cItem.Description);

                    }
                    // A stored value that matches no entry ID leaves nothing selected.
                    lbxProperty.SelectedItem = cEnum.Entries.Find(x => x.ID.ToString() == cProperty.Value.Value)?.Description;
                }

                cProperty.Control = lbxProperty;
                plTop.Controls.Add(lbxProperty);
            }
            else if (cProperty.ComponentType == typeof(RadioButton))
            {
                sName = "rbtnPB_" + sName;

                var rbtnProperty = new RadioButton();
                rbtnProperty.Location = pPoint;
                rbtnProperty.Name = sName;
                rbtnProperty.Size = new Size((113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17), 20);
                rbtnProperty.Font = fontDefault;
                // Checked is set before CheckedChanged is attached, so loading the value raises no
                // event; toggling goes through Event_CheckboxChecked, which the check boxes share.
                rbtnProperty.Checked = cProperty.Value.Value.ToLower() == "true";
                rbtnProperty.Tag = cProperty;
                rbtnProperty.Enabled = !cProperty.Readonly;
                rbtnProperty.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                rbtnProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                cProperty.Control = rbtnProperty;
                plTop.Controls.Add(rbtnProperty);
            }
            else if (cProperty.ComponentType == typeof(PictureBox))
            {
                // Drawn as a separator: 3 pixels high for a bare line and 20 pixels when a caption
                // is centred in it. Its width follows 113 * Length + 17 * (Length - 1), or
                // LengthPixel for Length 0.
                int iWidth = (113 * cProperty.Position.Length) + ((cProperty.Position.Length - 1) * 17);
                sName = "pbxPB_" + sName;

                var pbxProperty = new PictureBox();
                pbxProperty.Location = pPoint;
                pbxProperty.Name = sName;
                if (cProperty.Position.Length == 0)
                    iWidth = cProperty.Position.LengthPixel;
                if (string.IsNullOrEmpty(cProperty.Description.Text))
                {
                    pbxProperty.Size = new Size(iWidth, 3);
                }
                else
                {
                    pbxProperty.Size = new Size(iWidth, 20);
                }

                pbxProperty.Font = fontDefault;
                pbxProperty.Enabled = !cProperty.Readonly;
                pbxProperty.Tag = cProperty;
                pbxProperty.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                cProperty.Control = pbxProperty;
                plTop.Controls.Add(pbxProperty);
                // Brought to the front so a separator overlapping neighbouring controls is drawn
                // above them.
                pbxProperty.BringToFront();

                // For a 243 x 20 box and a caption 60 pixels wide, the text starts at 121 - 30 =
                // 91 with y = 20 / 3 = 6. The line runs at y = 20 - 6 = 14, from 0 to 121 - 60 +
                // 15 = 76 and again from 121 + 60 - 15 = 166 to 243, leaving the caption between
                // the two halves.
                var bitmapPictureBox = new Bitmap(pbxProperty.Size.Width, pbxProperty.Size.Height);
                Graphics grPictureBox = Graphics.FromImage(bitmapPictureBox);
                grPictureBox.Clear(SystemColors.Control);
                var fontDescription = new Font("Tahoma", 7.25f, FontStyle.Regular);
                if (cProperty.Description.Text.Length != 0)
                {
                    SizeF sizeStr = grPictureBox.MeasureString(cProperty.Description.Text, fontDescription);
                    int iLine1_Width = Convert.ToInt32((bitmapPictureBox.Width / 2) - sizeStr.Width + 15);
                    int iLine2_Start = Convert.ToInt32((bitmapPictureBox.Width / 2) + sizeStr.Width - 15);
                    grPictureBox.DrawString(cProperty.Description.Text, fontDescription, Brushes.DimGray, (bitmapPictureBox.Width) / 2 - sizeStr.Width / 2, bitmapPictureBox.Height / 3);

                    grPictureBox.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, bitmapPictureBox.Height - bitmapPictureBox.Height / 3, iLine1_Width, bitmapPictureBox.Height - bitmapPictureBox.Height / 3);
                    grPictureBox.DrawLine(new Pen(new SolidBrush(Color.Silver)), iLine2_Start, bitmapPictureBox.Height - bitmapPictureBox.Height / 3, bitmapPictureBox.Width, bitmapPictureBox.Height - bitmapPictureBox.Height / 3);
                }
                else
                {
                    // On a 3-pixel box without a caption, the line sits at y = 3 - 1 = 2 across
                    // the full width.
                    grPictureBox.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, bitmapPictureBox.Height - bitmapPictureBox.Height / 3, bitmapPictureBox.Width, bitmapPictureBox.Height - bitmapPictureBox.Height / 3);
                }
                pbxProperty.Image = bitmapPictureBox;
            }
            #endregion

            #region ' Create SubProperties '
            // Each sub-property gets a copy of its parent's position moved 1, 2, 3 ... columns
            // right, replacing any position it had, while the parent's own Position stays
            // unchanged. A parent in column 1 puts two sub-properties in columns 2 and 3, at X =
            // 135 and 265. A pixel-positioned parent with Vertical 0 puts them in columns 1, 2 and
            // so on, and the recursion covers deeper levels.
            if (cProperty.SubProperties != null)
            {
                int iVertPos = 1;
                foreach (CProperty cSubProperty in cProperty.SubProperties)
                {
                    cSubProperty.Position = (CProperty.CPropPosition)cProperty.Position.Clone();
                    cSubProperty.Position.Vertical += iVertPos++;
                    CreateControl(cSubProperty);
                }
            }
            #endregion

        }

        /// <summary>
        /// Re-applies each property's IsVisible and Readonly flags to every control that carries
        /// it, leaving untagged controls alone. A plain CheckBox only loses AutoCheck, a CXCheckBox
        /// loses both AutoCheck and Enabled, and every other type is enabled or disabled. The type
        /// test is exact, so other CheckBox subclasses take the last branch.
        /// </summary>
        private void CheckForInvisible()
        {
            foreach (Control cntr in plTop.Controls)
            {
                if (cntr.Tag != null)
                {
                    cntr.Visible = ((CProperty)cntr.Tag).IsVisible;

                    if (cntr.GetType() == typeof(CheckBox))
                    {
                        ((CheckBox)cntr).AutoCheck = !((CProperty)cntr.Tag).Readonly;
                    }
                    else if (cntr.GetType() == typeof(CXCheckBox))
                    {
                        ((CheckBox)cntr).AutoCheck = !((CProperty)cntr.Tag).Readonly;
                        cntr.Enabled = !((CProperty)cntr.Tag).Readonly;
                    }
                    else
                    {
                        cntr.Enabled = !((CProperty)cntr.Tag).Readonly;
                    }
                }
            }
        }
        #endregion

        #region ' Events '
        #region ' Enable Event_TextBoxChange '
        /// <summary>
        /// Commits a text box. The value is written to the property only when CheckNewTextboxValue
        /// accepts the text, but the property's change hook and PropertyChangedEvent run either
        /// way. A clamped number reaches the property in its clamped form, because the check
        /// rewrites the text before it is copied.
        /// </summary>
        private void Event_TextboxLeave(object sender, System.EventArgs e)
        {
            TextBox tbxSender = (TextBox)sender;
            if (tbxSender.Tag != null)
            {
                var cProperty = (CProperty)tbxSender.Tag;
                if (cProperty != null)
                {
                    if (CheckNewTextboxValue(tbxSender, cProperty))
                    {
                        cProperty.Value.Value = tbxSender.Text;
                    }
                    if (cProperty.Event_PropertyChanged(sender, e))
                        CheckForInvisible();
                    if (PropertyChangedEvent != null)
                        PropertyChangedEvent(sender, e, cProperty);

                    // Afterwards the shared intellisense list is refreshed and the "..." button
                    // created in CreateControl is hidden again.
                    Cglobal.UpdateIntellisenseList();
                    ((TextBox)sender).Controls[0].Visible = false;
                }
            }
        }

        /// <summary>
        /// Enter triggers the full leave logic without moving focus. Every key, Enter included,
        /// then raises PropertyChangedEvent with a null property, so Enter raises it twice, first
        /// with the property and then with null.
        /// </summary>
        private void Event_TextboxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Event_TextboxLeave(sender, e);
            }
            if (this.PropertyChangedEvent != null)
                PropertyChangedEvent(sender, e, null);
        }

        /// <summary>
        /// Maps the selected description back through CpropertyModel.GetEnumIndex and stores the
        /// result as a string. It then runs the change hook and, when that returns true,
        /// CheckForInvisible, so controls that depend on this value can appear or disappear.
        /// </summary>
        private void Event_ComboboxIndexChanged(object sender, System.EventArgs e)
        {
            var cmbxSender = (ComboBox)sender;
            var cProperty = (CProperty)cmbxSender.Tag;

            cProperty.Value.Value = CpropertyModel.GetEnumIndex(cmbxSender.Text, cProperty.Value.Type).ToString();
            if (cProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();
            if (this.PropertyChangedEvent != null)
                PropertyChangedEvent(sender, e, cProperty);
        }

        private void Event_CheckboxChecked(object sender, System.EventArgs e)
        {
            var chbxSender = (Control)sender;
            var cProperty = (CProperty)chbxSender.Tag;

            // Serves check boxes and radio buttons alike; Convert.ToInt16 on the bool stores "1"
            // for checked and "0" for unchecked.
            cProperty.Value.Value = System.Convert.ToInt16(sender is RadioButton ? ((RadioButton)sender).Checked : ((CheckBox)sender).Checked).ToString();
            if (cProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();

            // The intellisense list is refreshed before subscribers are notified.
            Cglobal.UpdateIntellisenseList();

            if (this.PropertyChangedEvent != null)
                PropertyChangedEvent(sender, e, cProperty);
        }
        #endregion

        /// <summary>
        /// Shows the hovered property's tooltip in the description label and its caption in the
        /// header. Disabled controls do not raise their own mouse events, so plTop_MouseMove covers
        /// them.
        /// </summary>
        private void Event_WFormMouseMove(object sender, MouseEventArgs e)
        {
            Control ctrlSender = (Control)sender;

            if (ctrlSender.Tag != null)
            {
                var cPropertySender = (CProperty)(ctrlSender.Tag);
                if (cPropertySender != null)
                {
                    lblDescription.Text = cPropertySender.Description.Tooltip;
                    lblHeader.Text = cPropertySender.Description.Text;
                }
            }
        }

        private void Event_WFormMouseEnter(object sender, System.EventArgs e)
        {
            Event_WFormMouseMove(sender, null);
        }

        /// <summary>
        /// Handles movement over the panel itself, including the area over disabled children.
        /// GetChildAtPoint without skip flags can also return hidden children, so a hidden property
        /// blanks the help labels instead of describing an invisible control. Over empty space the
        /// labels keep their previous text.
        /// </summary>
        private void plTop_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctrlSender = plTop.GetChildAtPoint(e.Location);

            if (ctrlSender != null && ctrlSender.Tag != null)
            {

                if (((CProperty)ctrlSender.Tag).IsVisible)
                {
                    lblDescription.Text = ((CProperty)ctrlSender.Tag).Description.Tooltip;
                    lblHeader.Text = ((CProperty)ctrlSender.Tag).Description.Text;
                }
                else
                {
                    lblDescription.Text = string.Empty;
                    lblHeader.Text = string.Empty;
                }
            }

        }

        /// <summary>
        /// Buttons only run the property's change hook and re-apply visibility; they do not raise
        /// PropertyChangedEvent.
        /// </summary>
        private void Event_ButtonClick(object sender, EventArgs e)
        {
            var btnSender = (Button)sender;
            var cProperty = (CProperty)btnSender.Tag;

            // Set Events
            if (cProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();
        }

        /// <summary>
        /// A typed comma or point is turned into a whole number: "12,7" becomes "12.7", parses as
        /// 12.7 with the English culture and is floored to "12". After that the control's Value is
        /// stored as a string, and the usual hook and event follow.
        /// </summary>
        private void Event_NumericUpDownValueChanged(object sender, EventArgs e)
        {
            var nudNumeric_up_down = (NumericUpDown)sender;

            if (nudNumeric_up_down.Text.Contains(",") || nudNumeric_up_down.Text.Contains("."))
            {
                // Check if Point or Comma has been typed in
                string sText = nudNumeric_up_down.Text.Replace(",", ".");
                nudNumeric_up_down.Text = "";
                var fNumber = Convert.ToDecimal(sText, new CultureInfo("en"));
                nudNumeric_up_down.Text = Math.Floor(fNumber).ToString();
            }

            CProperty cProperty = (CProperty)(nudNumeric_up_down.Tag);
            cProperty.Value.Value = nudNumeric_up_down.Value.ToString();
            if (cProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();
            if (this.PropertyChangedEvent != null)
                PropertyChangedEvent(sender, e, cProperty);
        }

        /// <summary>
        /// Forwards each text change to the property's own handler without validation; the value
        /// itself is only committed in Event_TextboxLeave.
        /// </summary>
        private void Event_Textbox_TextChanged(object sender, EventArgs e)
        {
            var tbxSender = (TextBox)sender;
            if (tbxSender.Tag != null)
            {
                var cProperty = (CProperty)tbxSender.Tag;
                if (cProperty != null)
                {
                    cProperty.Event_PropertyTextChanged(sender, e);
                }
            }
        }
        /// <summary>
        /// Validates the text box text against the property's rules and returns whether it is
        /// acceptable. Numeric text that parses but lies outside Min..Max is clamped in the text
        /// box and still counts as valid; unparsable text, or a Min or Max that does not parse,
        /// fails. The method also sets the error icon and ValueError, and a null property is
        /// accepted without any check.
        /// </summary>
        private bool CheckNewTextboxValue(TextBox tbxSender, CProperty cProperty)
        {
            #region ' Variables '
            bool bCheck = false;
            string sMessage = "";
            string sErrorMessage = "";
            #endregion

            if (cProperty != null)
            {
                #region ' Variable Check '
                // For variable names, letters and '_' are allowed anywhere, while digits, '.' and
                // brackets are allowed only after the first character and '%' only as the first.
                // "%IX0.1" and "Motor_1[2]" pass, and "1abc" fails at the digit. An empty text
                // passes because the loop never runs.
                if (cProperty.Value.Varname)
                {
                    // Check Variable Name
                    int iStartPosition = 0;
                    bCheck = true;
                    foreach (char chrCurrentChar in tbxSender.Text)
                    {
                        if (chrCurrentChar >= 'A' & chrCurrentChar <= 'Z')
                        {
                            iStartPosition += 1;
                        }
                        else if (chrCurrentChar >= 'a' & chrCurrentChar <= 'z')
                        {
                            iStartPosition += 1;
                        }
                        else if (iStartPosition != 0 & (chrCurrentChar >= '0' & chrCurrentChar <= '9'))
                        {
                            iStartPosition += 1;
                        }
                        else if (chrCurrentChar == '_')
                        {
                            iStartPosition += 1;
                        }
                        else if (iStartPosition != 0 & chrCurrentChar == '.')
                        {
                            iStartPosition += 1; // Point only if not first char
                        }
                        else if (iStartPosition == 0 & chrCurrentChar == '%') // Location Variable First Char
                        {
                            iStartPosition += 1;
                        }
                        else if (iStartPosition != 0 & (chrCurrentChar == '[' || chrCurrentChar == ']')) // Array Index
                        {
                            iStartPosition += 1;
                        }
                        else
                        {
                            bCheck = false;
                            break;
                        }
                    }

                    // Check if only one side of the array is set
                    if ((tbxSender.Text.IndexOf("[") != -1 && tbxSender.Text.IndexOf("]") == -1)
                        || (tbxSender.Text.IndexOf("[") == -1 && tbxSender.Text.IndexOf("]") != -1))
                    {
                        bCheck = false;
                    }

                    if (!bCheck)
                        sMessage = ClanguageModel.GetText("sMsg_VariableNameError");
                }
                else
                {
                    // Check Value
                    switch (cProperty.Value.Type.ToUpper())
                    {
                        case "IP":
                            var r = new Regex(@"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
                            bCheck = r.IsMatch(tbxSender.Text) || tbxSender.Text == "*.*.*.*";
                            if (!bCheck)
                                sMessage = ClanguageModel.GetText("sMsg_IPStringError");
                            break;
                        case "BYTE":
                            byte iBYTE = 0;
                            byte iBYTE_Min = 0;
                            byte iBYTE_Max = 0;

                            // Check if it is Hex, if so convert back
                            string sValueHex = Cglobal.CheckHexValue(tbxSender);

                            // With HashAccepted, text that starts with '#' after
                            // Cglobal.CheckHexValue is accepted with no range check.
                            if (sValueHex.Length >= 1 && sValueHex[0] == '#' && cProperty.Value.HashAccepted)
                            {
                                // Hashed Value
                                bCheck = true;
                            }
                            else
                            {
                                try
                                {
                                    // Convert.ToByte throws for non-numeric text and for values
                                    // outside 0..255, so "300" fails outright. A value that is a
                                    // valid byte but outside Min..Max is clamped: Min 10, Max 20
                                    // and "25" rewrite the text to "20" and still pass.
                                    iBYTE = System.Convert.ToByte(sValueHex);
                                    iBYTE_Min = System.Convert.ToByte(cProperty.Value.Min);
                                    iBYTE_Max = System.Convert.ToByte(cProperty.Value.Max);
                                    bCheck = true;
                                    if (iBYTE < iBYTE_Min)
                                    {
                                        tbxSender.Text = iBYTE_Min.ToString();
                                    }
                                    else if (iBYTE > iBYTE_Max)
                                    {
                                        tbxSender.Text = iBYTE_Max.ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    bCheck = false;
                                }
                            }

                            if (!bCheck)
                            {
                                // The description text has ###1, ###2 and ###3 replaced by the
                                // type, Min and Max; every numeric type below builds the same
                                // message.
                                sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                sMessage = sErrorMessage;
                            }

                            break;
                        // These four type names share the unsigned 32-bit range 0..4294967295, so
                        // a negative entry overflows and fails.
                        case "UINT":
                        case "WORD":
                        case "DWORD":
                        case "UDINT":

                            uint iUINT;
                            uint iUINT_Min;
                            uint iUINT_Max;

                            iUINT = 0;
                            iUINT_Min = 0;
                            iUINT_Max = 0;

                            // Check if it is Hex, if so convert back
                            string sValueHex1 = Cglobal.CheckHexValue(tbxSender);

                            try
                            {
                                iUINT = Convert.ToUInt32(sValueHex1);
                                iUINT_Min = Convert.ToUInt32(cProperty.Value.Min);
                                iUINT_Max = Convert.ToUInt32(cProperty.Value.Max);
                                bCheck = true;
                                if (iUINT < iUINT_Min)
                                {
                                    tbxSender.Text = iUINT_Min.ToString();
                                }
                                else if (iUINT > iUINT_Max)
                                {
                                    tbxSender.Text = iUINT_Max.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                bCheck = false;
                            }
                            if (!bCheck)
                            {
                                sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                sMessage = sErrorMessage;
                            }
                            break;
                        // INT uses the signed 16-bit range -32768..32767, so "40000" overflows and
                        // fails; clamping then works as for BYTE.
                        case "INT":
                            Int16 iINT;
                            Int16 iINT_Min;
                            Int16 iINT_Max;

                            iINT = 0;
                            iINT_Min = 0;
                            iINT_Max = 0;

                            // Check if it is Hex, if so convert back
                            string sValueHex2 = Cglobal.CheckHexValue(tbxSender);

                            try
                            {
                                iINT = Convert.ToInt16(sValueHex2);
                                iINT_Min = Convert.ToInt16(cProperty.Value.Min);
                                iINT_Max = Convert.ToInt16(cProperty.Value.Max);
                                bCheck = true;
                                if (iINT < iINT_Min)
                                {
                                    tbxSender.Text = iINT_Min.ToString();
                                }
                                else if (iINT > iINT_Max)
                                {
                                    tbxSender.Text = iINT_Max.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                bCheck = false;
                            }
                            if (!bCheck)
                            {
                                sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                sMessage = sErrorMessage;
                            }
                            break;
                        // DINT uses the signed 32-bit range, with the same clamping.
                        case "DINT":
                            int iDINT;
                            int iDINT_Min;
                            int iDINT_Max;

                            iDINT = 0;
                            iDINT_Min = 0;
                            iDINT_Max = 0;

                            // Check if it is Hex, if so convert back
                            string sValueHex3 = Cglobal.CheckHexValue(tbxSender);

                            try
                            {
                                iDINT = Convert.ToInt32(sValueHex3);
                                iDINT_Min = Convert.ToInt32(cProperty.Value.Min);
                                iDINT_Max = Convert.ToInt32(cProperty.Value.Max);
                                bCheck = true;
                                if (iDINT < iDINT_Min)
                                {
                                    tbxSender.Text = iDINT_Min.ToString();
                                }
                                else if (iDINT > iDINT_Max)
                                {
                                    tbxSender.Text = iDINT_Max.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                bCheck = false;
                            }
                            if (!bCheck)
                            {
                                sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                sMessage = sErrorMessage;
                            }
                            break;
                        case "REAL":
                            float fREAL;
                            float fREAL_Min;
                            float fREAL_Max;

                            fREAL = 0.0f;
                            fREAL_Min = 0.0f;
                            fREAL_Max = 0.0f;

                            try
                            {
                                // Commas become points and the English culture is used, so "1,5"
                                // and "1.5" both read as 1.5 whatever the system culture; a
                                // clamped value is written back with float.ToString in the current
                                // culture.
                                fREAL = Convert.ToSingle(tbxSender.Text.Replace(",", "."), new CultureInfo("en"));
                                fREAL_Min = Convert.ToSingle(cProperty.Value.Min.Replace(",", "."), new CultureInfo("en"));
                                fREAL_Max = Convert.ToSingle(cProperty.Value.Max.Replace(",", "."), new CultureInfo("en"));
                                bCheck = true;
                                if (fREAL < fREAL_Min)
                                {
                                    tbxSender.Text = fREAL_Min.ToString();
                                }
                                else if (fREAL > fREAL_Max)
                                {
                                    tbxSender.Text = fREAL_Max.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                bCheck = false;
                            }

                            if (!bCheck)
                            {
                                sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                sMessage = sErrorMessage;
                            }
                            break;
                        case "STRING":
                            int iSizeString;

                            try
                            {
                                // The text is valid when its length is at most Max, and the
                                // message puts Max in place of ###; a Max that is not a number
                                // makes the check fail.
                                iSizeString = Convert.ToInt32(cProperty.Value.Max);
                                bCheck = tbxSender.Text.Length <= iSizeString;
                            }
                            catch (Exception ex)
                            {
                                bCheck = false;
                            }

                            if (!bCheck)
                                sMessage = ClanguageModel.GetText("sMsg_StringError").Replace("###", cProperty.Value.Max);
                            break;
                        case "TIME":
                            // Min and Max are converted first, before the text itself is examined.
                            TimeSpan ts_Min = Cglobal.ElreViaTime_To_TimeSpan(cProperty.Value.Min);
                            TimeSpan ts_Max = Cglobal.ElreViaTime_To_TimeSpan(cProperty.Value.Max);

                            int iLast = 0;
                            bCheck = true;
                            // The text must be longer than three characters and start with "t#" in
                            // any case, followed by runs of digits that each end in a lowercase
                            // unit d, h, m, s or ms. "T#1h30m" and "T#5ms" pass, while "T#h5"
                            // fails because a unit needs a digit before it. A text ending in
                            // digits, such as "T#10", passes this scan.
                            if (tbxSender.Text.Length > 3)
                            {
                                if (tbxSender.Text.Substring(0, 2).ToLower() != "t#")
                                {
                                    bCheck = false;
                                }
                                else
                                {
                                    for (int i = 2; i < tbxSender.Text.Length; i++)
                                    {
                                        char chrCurrent = tbxSender.Text[i];
                                        if (iLast == 1 && (chrCurrent == 'd' || chrCurrent == 'h' || chrCurrent == 'm' || chrCurrent == 's'))
                                        {
                                            //Special case
                                            if (i <= (tbxSender.Text.Length - 2))
                                            {
                                                // For "T#5ms" the 'm' at index 3 is followed by 's',
                                                // so the index skips the 's' and both letters count
                                                // as one unit; an 'm' with no following character is
                                                // taken as minutes.
                                                if (chrCurrent == 'm' && tbxSender.Text[i + 1] == 's')
                                                {
                                                    i += 1;
                                                }
                                            }
                                            iLast = 0;
                                        }
                                        else if (chrCurrent >= '0' & chrCurrent <= '9')
                                        {
                                            iLast = 1;
                                        }
                                        else
                                        {
                                            bCheck = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                bCheck = false;
                            }

                            if (bCheck)
                            {
                                // A well-formed time is converted and must lie between Min and Max
                                // inclusive; TimeSpan.CompareTo returns -1, 0 or 1, so the test
                                // reads ts_Min <= value <= ts_Max. A format error gets the
                                // separate sMsg_ValueErrorType message instead.
                                TimeSpan ts_akt = Cglobal.ElreViaTime_To_TimeSpan(tbxSender.Text);

                                int minCheck = ts_akt.CompareTo(ts_Min);
                                int maxCheck = ts_akt.CompareTo(ts_Max);

                                bCheck = ((minCheck == 1 || minCheck == 0) && (maxCheck == -1 || maxCheck == 0));

                                if (!bCheck)
                                {
                                    sErrorMessage = ClanguageModel.GetText("sMsg_ValueError") + "\n" + ClanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                    sErrorMessage = sErrorMessage.Replace("###2", cProperty.Value.Min.ToString());
                                    sErrorMessage = sErrorMessage.Replace("###3", cProperty.Value.Max.ToString());
                                    sMessage = sErrorMessage;
                                }
                            }
                            else
                            {
                                if (!bCheck)
                                    sMessage = ClanguageModel.GetText("sMsg_ValueErrorType").Replace("###1", cProperty.Value.Type);
                            }
                            break;
                        // Types not listed here are accepted without any check.
                        default:
                            bCheck = true;
                            break;
                    }
                }
                #endregion

                #region ' Check Error '

                // The single error provider is cleared first, which removes an icon left on any
                // text box. On failure the icon is set on this box and focus is moved back to it.
                epErrorProvider.Clear();
                if (!bCheck)
                {
                    tbxSender.Select();
                    epErrorProvider.SetError(tbxSender, sMessage);
                }
                #endregion

                this.ValueError = !bCheck;

                // Return
                return bCheck;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region ' Designer '

        /// <summary>
        /// Disposes the designer container, and with it the error provider, before the base class
        /// disposes the child controls.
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
        /// Sets up the designer layout: a scrollable plTop docked to the top for the generated
        /// controls, a 10-pixel silver splitter under it, and plBottom filling the rest, with the
        /// bold header above the description label. Controls are added bottom-first because docking
        /// is laid out from the last added control, so plTop takes the top edge before the
        /// splitter. plTop's MouseMove is wired here to plTop_MouseMove.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plTop = new Panel();
            this.splitterMiddle = new Splitter();
            this.plBottom = new Panel();
            this.lblDescription = new Label();
            this.lblHeader = new Label();
            this.epErrorProvider = new ErrorProvider(this.components);
            this.plBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).BeginInit();
            this.SuspendLayout();
            // plTop
            this.plTop.AutoScroll = true;
            this.plTop.Dock = DockStyle.Top;
            this.plTop.Location = new Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new Size(444, 433);
            this.plTop.TabIndex = 0;
            this.plTop.MouseMove += new MouseEventHandler(this.plTop_MouseMove);
            // splitterMiddle
            this.splitterMiddle.BackColor = Color.Silver;
            this.splitterMiddle.Dock = DockStyle.Top;
            this.splitterMiddle.Location = new Point(0, 433);
            this.splitterMiddle.Name = "splitterMiddle";
            this.splitterMiddle.Size = new Size(444, 10);
            this.splitterMiddle.TabIndex = 1;
            this.splitterMiddle.TabStop = false;
            // plBottom
            this.plBottom.AutoScroll = true;
            this.plBottom.Controls.Add(this.lblDescription);
            this.plBottom.Controls.Add(this.lblHeader);
            this.plBottom.Dock = DockStyle.Fill;
            this.plBottom.Location = new Point(0, 443);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new Size(444, 107);
            this.plBottom.TabIndex = 2;
            // lblDescription
            this.lblDescription.Dock = DockStyle.Fill;
            this.lblDescription.Location = new Point(0, 19);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(444, 88);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Description";
            // lblHeader
            this.lblHeader.Dock = DockStyle.Top;
            this.lblHeader.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(444, 19);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Header";
            this.lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            // epErrorProvider
            this.epErrorProvider.ContainerControl = this;
            this.epErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // uiFormPropertyBox
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.splitterMiddle);
            this.Controls.Add(this.plTop);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "uiFormPropertyBox";
            this.Size = new Size(444, 550);
            this.plBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
