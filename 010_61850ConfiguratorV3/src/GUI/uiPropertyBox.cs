/*
 * Builds a property editor at run time: ShowProperties turns a list of CProperty objects into
 * WinForms controls laid out on a grid in the top panel, and each control keeps its CProperty in
 * Tag while the property keeps the control in Control. Edits flow back through per-control
 * handlers. These write the new value into CProperty.Value, let the property react through
 * Event_PropertyChanged, rerun CheckForInvisible when it asks for it, and raise
 * PropertyChangedEvent when the stored value really changed (buttons raise it on every click).
 * Text input is checked by CheckNewTextboxValue against the property's type and Min/Max, with
 * failures marked through the error provider and remembered in ValueError. Hovering a control
 * shows its header and tooltip in the bottom panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Engine;
using System.Text.RegularExpressions;
using System.Globalization;
using _61850ConfiguratorV3.GUI.Controls;

namespace _61850ConfiguratorV3.GUI
{
    /// <summary>
    /// This User Control creates a set of Controls accordingly with the
    /// properties handed over in ShowProperties.
    /// The elements like textbox, dropdown, radiobutton, ... are placed in the top panel,
    /// the headline and description of the property under the mouse are shown in the bottom panel
    /// </summary>
    
    internal partial class uiPropertyBox : UserControl
    {
        #region Creating Variables and Arguments

        /// <summary>
        /// Row pitch in pixels: a Horizontal position of n places a control at Y = 9 + (n - 1) *
        /// 25, so row 1 sits at 9 and row 3 at 59.
        /// </summary>
        private const int C_ROW_HEIGHT = 25;
        /// <summary>
        /// The list passed to the latest ShowProperties call; its items are the same CProperty
        /// objects that the created controls hold in Tag.
        /// </summary>
        private List<CProperty> _lPropertyList;
        private DataGridView _dgvDataSet = new DataGridView();
        /// <summary>
        /// Set by CheckNewTextboxValue to the opposite of its result when it checks non-empty text,
        /// cleared by ShowProperties, and read by plTop_Enter to send focus back to the control
        /// that carries an error.
        /// </summary>
        public bool ValueError { get; set; }

        /// <summary>
        /// Handler signature for PropertyChangedEvent; besides the usual sender and arguments it
        /// passes the CProperty whose value was edited, so listeners do not have to read Tag
        /// themselves.
        /// </summary>
        public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);
        /// <summary>
        /// Raised after the new value is stored and after Event_PropertyChanged and any visibility
        /// refresh have run. The value handlers raise it only when the stored value differs from
        /// the old one; button clicks raise it every time.
        /// </summary>
        public event SenderHandler PropertyChangedEvent;


        
        #endregion

        #region uiPropertyGroup()
        public uiPropertyBox()
        {
            InitializeComponent();

            // The designer gives both labels placeholder text; they start empty and are filled
            // when the pointer moves over a control.
            lblDescription.Text = "";
            lblHeader.Text = "";
        }
        #endregion

        #region InitControlsInPropertyGroup()
        /// <summary>
        /// Creating the Controls in the plTop container accordingly to the articles in <paramref name="lProperties"/>.
        /// </summary>
        /// <param name="lProperties">List of the properties to show</param>
        /// <remarks>
        /// in "CreateControl" the check of the ComponentType can be used to add new controls
        /// </remarks>
        public void ShowProperties(List<CProperty> lProperties)
        {
            // A freshly shown list starts without a pending validation error, so plTop_Enter does
            // not pull focus to a control from an earlier list.
            ValueError = false;
            lblDescription.Text = string.Empty;
            lblHeader.Text = string.Empty;

            // Controls from the previous call stay in plTop until the end of this method. Clearing
            // their Tag marks them, because every control CreateControl adds gets a CProperty in
            // Tag, so anything still untagged afterwards is stale. It also keeps CheckForInvisible
            // and the hover handlers from treating the old controls as live properties.
            foreach (Control c in plTop.Controls)
                c.Tag = null;

            _lPropertyList = lProperties;
            // Scrolls back to the top before adding controls, so the computed grid locations are
            // not shifted by an old scroll offset of the auto-scrolling panel.
            plTop.AutoScrollPosition = new Point(0, 0);
            foreach (CProperty Prop in _lPropertyList)
            {
                // Each call adds one control, or two for TextBoxAD and CHelpButtonLabel, and
                // recurses into the property's SubProperties.
                CreateControl(Prop);
            }

            // Runs once after all properties exist, so visibility, z-order and read-only state
            // follow IsVisible and Readonly for the whole set.
            CheckForInvisible();

            // Removal goes through a separate list because plTop.Controls cannot be changed while
            // a foreach is enumerating it.
            List<Control> removeList = new List<Control>();

            foreach (Control c in plTop.Controls)
            {
                if (c.Tag == null)
                    removeList.Add(c);
            }

            foreach (Control c in removeList)
            {
                plTop.Controls.Remove(c);
            }
        }

        /// <summary>
        /// Looks up a child of plTop by its Name key. When none matches it returns a new,
        /// unattached Control instead of null, so the caller gets an object whose changes show
        /// nothing on screen.
        /// </summary>
        private Control GetControl(string sName)
        {
            if (plTop.Controls.IndexOfKey(sName) != -1)
                return (Control)plTop.Controls[plTop.Controls.IndexOfKey(sName)];
            else
                return new Control();
        }

        /// <summary>
        /// Creates the control or controls for one property, places them by its Position, links
        /// control and property through Tag and CProperty.Control, and hooks the change and hover
        /// handlers. It then repeats this for any SubProperties. ComponentType selects the branch;
        /// a type that matches none of them adds nothing, but its sub-properties are still
        /// processed.
        /// </summary>
        private void CreateControl(CProperty cProperty)
        {
            // One font object per call, shared by every control created for this property.
            Font objFont = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            Point ControlPoint = new Point();
            // Vertical is a 1-based column number with a 130 pixel pitch starting at X = 5, so
            // column 3 gives 5 + 2 * 130 = 265. A value of 0 switches to the raw pixel offset
            // VerticalPixel.
            if (cProperty.Position.Vertical != 0)
                ControlPoint.X = 5 + (cProperty.Position.Vertical - 1) * 130;
            else
                ControlPoint.X = cProperty.Position.VerticalPixel;

            // Horizontal is a 1-based row number, so row 2 gives Y = 9 + 25 = 34. A value of 0
            // means the raw pixel offset HorizontalPixel is used as Y instead.
            if (cProperty.Position.Horizontal != 0)
                ControlPoint.Y = 9 + (cProperty.Position.Horizontal - 1) * C_ROW_HEIGHT;
            else
                ControlPoint.Y = cProperty.Position.HorizontalPixel;

            // The name encodes the position, so X 265 and Y 34 give Property_H265_V34, and each
            // branch adds a type prefix such as tbxPB_. Two properties placed on the same spot get
            // the same name, and GetControl then finds the first of them.
            string sControlID = "Property_H" + ControlPoint.X.ToString() + "_V" + ControlPoint.Y.ToString();
            if (cProperty.ComponentType == typeof(Label))
            {
                sControlID = "lblPB_" + sControlID;
                Label lblTemp = new Label();
                lblTemp.Name = sControlID;
                lblTemp.Location = ControlPoint;
                lblTemp.Font = objFont;
                lblTemp.Height = 21;
                // The width spans Length columns at 120 pixels each plus 17 for each gap between
                // them, so Length 2 gives 240 + 17 = 257. A label shows the description text, not
                // the value.
                lblTemp.Width = 120 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17;
                lblTemp.Text = cProperty.Description.Text;
                lblTemp.TextAlign = cProperty.TextAlignment;
                lblTemp.Enabled = !cProperty.Readonly;
                lblTemp.Tag = cProperty;
                lblTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                plTop.Controls.Add(lblTemp); ;
                // CProperty.Control points at the created control, so code that holds the property
                // can reach its editor.
                cProperty.Control = lblTemp;
            }
            else if (cProperty.ComponentType == typeof(CheckBox))
            {
                sControlID = "chbxPB_" + sControlID;
                // A CXCheckBox is created here; the Checked and CheckedChanged members used below
                // belong to CheckBox, which Event_CheckboxChecked also casts the sender to.
                Controls.CXCheckBox cbTemp = new Controls.CXCheckBox();
                cbTemp.Name = sControlID;
                cbTemp.Location = ControlPoint;

                // With Length 0 or no description text, only a 30 by 23 box without caption is
                // drawn. Otherwise the description becomes the caption with the box on its right,
                // and Length 1 gives a width of 112.
                if (cProperty.Position.Length == 0 || String.IsNullOrEmpty(cProperty.Description.Text))
                    cbTemp.Size = new System.Drawing.Size(30, 23);
                else
                {
                    cbTemp.CheckAlign = ContentAlignment.MiddleRight;
                    cbTemp.Size = new System.Drawing.Size(112 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 23);
                    cbTemp.Text = cProperty.Description.Text;
                }

                cbTemp.TextAlign = cProperty.TextAlignment;
                cbTemp.Font = objFont;
                cbTemp.UseVisualStyleBackColor = true;

                // Any casing of true, or the text 1, counts as checked; anything else, including
                // 0, is unchecked. Checked is set before CheckedChanged is hooked, so this start
                // value does not run Event_CheckboxChecked.
                cbTemp.Checked = (cProperty.Value.Value.ToLower() == "true" || cProperty.Value.Value.ToLower() == "1");
                cbTemp.Enabled = !cProperty.Readonly;
                cbTemp.Tag = cProperty;
                cbTemp.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                cbTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                plTop.Controls.Add(cbTemp);
                cProperty.Control = cbTemp;
            }
            else if (cProperty.ComponentType == typeof(ComboBox))
            {
                // A ComboBox with Length 0 is skipped entirely: nothing is added and
                // cProperty.Control keeps whatever it held before.
                if (cProperty.Position.Length != 0)
                {
                    sControlID = "cobxPB_" + sControlID;
                    ComboBox objComboBox = new ComboBox();
                    objComboBox.Name = sControlID;
                    objComboBox.Location = ControlPoint;
                    objComboBox.Size = new System.Drawing.Size(112 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 22);
                    objComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    objComboBox.Font = objFont;
                    objComboBox.FormattingEnabled = true;
                    objComboBox.Enabled = !cProperty.Readonly;
                    objComboBox.Tag = cProperty;
                    // The index handler is attached before the default entry is chosen further
                    // down, so choosing that entry already runs Event_ComboboxIndexChanged.
                    objComboBox.SelectedIndexChanged += new EventHandler(Event_ComboboxIndexChanged);
                    objComboBox.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                    //bei den auto generierten datentypen ist ReferenceEnum NULL
                    if (cProperty.Value.ReferencedEnum == null)
                        cProperty.Value.ReferencedEnum = CPropertyModel.GetEnum(cProperty.Value.Type);

                    // Without an enum no items are added and no default is selected, which leaves
                    // an empty list.
                    if (cProperty.Value.ReferencedEnum != null)
                    {
                        foreach (CPropertyModel.CEnumItem cItem in cProperty.Value.ReferencedEnum.Entries)
                        {
                            // Entries with an InvisibleObjectName are conditional. The literal
                            // name false keeps the entry out in every case. Any other name is
                            // looked up as a property name on each element of
                            // CGlobal.cClientProject, and the first element whose property of that
                            // name has the value InvisibleCondition hides the entry. So name Mode
                            // with condition 2 hides the entry when some element has a property
                            // Mode with value 2, and shows it otherwise.
                            if (!String.IsNullOrEmpty(cItem.InvisibleObjectName))
                            {
                                bool adding = !(cItem.InvisibleObjectName == "false");

                                // The search stops at the first matching element; elements without
                                // such a property are passed over.
                                foreach (IBaseElement cElement in CGlobal.cClientProject)
                                {
                                    List<CProperty> lProp = cElement.Properties;
                                    CProperty cCompareProperty = lProp.Find(x => x.Name == cItem.InvisibleObjectName);
                                    if (cCompareProperty != null)
                                        if (cCompareProperty.Value.Value == cItem.InvisibleCondition)
                                        {
                                            adding = false;
                                            break;
                                        }
                                }

                                if (adding)
                                    objComboBox.Items.Add(cItem.Description);
                            }
                            else
                                objComboBox.Items.Add(cItem.Description);
                        }   // end foreach

                        // The stored value is the enum entry's ID as text. An empty value has
                        // nothing to match, so a message box names the combobox and nothing is
                        // selected.
                        if (String.IsNullOrEmpty(cProperty.Value.Value))
                            MessageBox.Show("Fehler, kein Default Wert der Combobox '" + cProperty.Name + "'");
                        else
                        {
                            // The entry lookup compares ID.ToString() with the stored text, so a
                            // stored 3 matches the entry whose ID is 3; with no match nothing is
                            // selected.
                            CPropertyModel.CEnumItem CItem = cProperty.Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cProperty.Value.Value);
                            if (CItem != null)
                            {
                                // Setting Text on a DropDownList selects the item with that text
                                // and raises SelectedIndexChanged. When the wanted entry was
                                // filtered out above, the first listed item is chosen instead, and
                                // through the index handler its index replaces the stored value.
                                if (objComboBox.Items.Contains(CItem.Description))
                                    objComboBox.Text = CItem.Description;
                                else
                                    objComboBox.Text = objComboBox.Items[0].ToString();
                            }
                        }
                    }                    

                    cProperty.Control = objComboBox;
                    plTop.Controls.Add(objComboBox);
                }
            }
            else if (cProperty.ComponentType == typeof(TextBox))
            {
                // Text boxes show the raw stored value and are only checked when the user leaves
                // them or presses Enter, through Event_TextboxLeave and CheckNewTextboxValue.
                sControlID = "tbxPB_" + sControlID;
                TextBox tbxTemp = new TextBox();
                tbxTemp.Location = ControlPoint;
                tbxTemp.Name = sControlID;
                // The width is 113 pixels per column plus 17 per gap, so Length 1 gives 113 and
                // Length 3 gives 373.
                tbxTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);
                tbxTemp.Font = objFont;
                tbxTemp.Text = cProperty.Value.Value;
                tbxTemp.Enabled = !cProperty.Readonly;
                tbxTemp.Tag = cProperty;
                tbxTemp.KeyPress += new KeyPressEventHandler(Event_TextboxKeyPress);
                tbxTemp.Leave += new EventHandler(Event_TextboxLeave);
                tbxTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                cProperty.Control = tbxTemp;
                plTop.Controls.Add(tbxTemp);
            }
            else if (cProperty.ComponentType == typeof(TextBoxReadOnly))
            {
                // The read-only variant stays enabled, so it can still be focused and hovered, and
                // uses ReadOnly instead. Event_TextboxLeave then skips it when Readonly is set,
                // and CheckForInvisible leaves its state alone.
                sControlID = "tbxroPB_" + sControlID;
                TextBoxReadOnly tbxTemp = new TextBoxReadOnly();
                tbxTemp.Location = ControlPoint;
                tbxTemp.Name = sControlID;
                tbxTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);
                tbxTemp.Font = objFont;
                tbxTemp.Text = cProperty.Value.Value;
                tbxTemp.ReadOnly = cProperty.Readonly;
                tbxTemp.Tag = cProperty;
                tbxTemp.KeyPress += new KeyPressEventHandler(Event_TextboxKeyPress);
                tbxTemp.Leave += new EventHandler(Event_TextboxLeave);
                tbxTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                
                cProperty.Control = tbxTemp;
                plTop.Controls.Add(tbxTemp);
            }
            else if (cProperty.ComponentType == typeof(TextBoxAD))
            {
                // TextBoxAD needs a non-zero Length; with 0 nothing is created, as with the
                // ComboBox.
                if (cProperty.Position.Length != 0)
                {
                    sControlID = "tbxadPB_" + sControlID;
                    TextBox tbxTemp = new TextBox();
                    tbxTemp.Location = ControlPoint;
                    tbxTemp.Name = sControlID;
                    // The text box gives up 20 pixels of its usual width, so Length 1 gives 93
                    // instead of 113, to leave room for the 20 pixel check box placed right after
                    // it.
                    tbxTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17 - 20, 20);
                    tbxTemp.Font = objFont;
                    tbxTemp.Text = cProperty.Value.Value;
                    tbxTemp.Enabled = !cProperty.Readonly;
                    tbxTemp.Tag = cProperty;                    
                    tbxTemp.KeyPress += new KeyPressEventHandler(Event_TextboxKeyPress);
                    tbxTemp.Leave += new EventHandler(Event_TextboxLeave);
                    tbxTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                    // This name is built on top of the text box name, so it reads
                    // chbxadPB_tbxadPB_Property_H..._V....
                    sControlID = "chbxadPB_" + sControlID;                    
                    Controls.CXCheckBox cbTemp = new Controls.CXCheckBox();
                    cbTemp.Name = sControlID;
                    cbTemp.Location = new Point(ControlPoint.X + tbxTemp.Size.Width, ControlPoint.Y);
                    cbTemp.CheckAlign = ContentAlignment.MiddleRight;
                    cbTemp.Size = new System.Drawing.Size(20, 23);
                    cbTemp.TextAlign = cProperty.TextAlignment;
                    cbTemp.Font = objFont;
                    cbTemp.UseVisualStyleBackColor = true;
                    // This check box shows AutoDeclareValue, not Value.Value.
                    // Event_CheckboxChecked tells it apart from plain check boxes because the
                    // property's ComponentType is TextBoxAD.
                    cbTemp.Checked = cProperty.Value.AutoDeclareValue;
                    cbTemp.Enabled = !cProperty.Readonly;
                    // Both controls share one CProperty in Tag, but only the text box becomes
                    // cProperty.Control.
                    cbTemp.Tag = cProperty;                    
                    cbTemp.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                    cbTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                    plTop.Controls.Add(cbTemp);
                    cProperty.Control = tbxTemp;
                    plTop.Controls.Add(tbxTemp);
                }
            }
            else if (cProperty.ComponentType == typeof(NumericUpDown))
            {
                sControlID = "numPB_" + sControlID;
                NumericUpDown numTemp = new NumericUpDown();
                numTemp.Location = ControlPoint;
                numTemp.Name = sControlID;
                numTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);
                numTemp.Font = objFont;

                // Minimum and Maximum are set before Value because NumericUpDown rejects a Value
                // outside its current range. Min and Max go through Convert.ToDecimal, so they
                // must be numeric text.
                numTemp.Minimum = System.Convert.ToDecimal(cProperty.Value.Min);
                numTemp.Maximum = System.Convert.ToDecimal(cProperty.Value.Max);

                // The stored value is clamped into range: with Min 0 and Max 10, a stored 15 gives
                // 10 and -3 gives 0. A non-numeric value leaves the control showing empty text.
                // ValueChanged is hooked afterwards, so this start value raises no event.
                if (CGlobal.IsNumeric(cProperty.Value.Value))
                    numTemp.Value = Math.Max(numTemp.Minimum, Math.Min(numTemp.Maximum, System.Convert.ToDecimal(cProperty.Value.Value)));
                else
                    numTemp.Text = string.Empty;

                numTemp.Enabled = !cProperty.Readonly;
                numTemp.Tag = cProperty;                
                numTemp.ValueChanged += new EventHandler(Event_NumericUpDownValueChanged);
                numTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                cProperty.Control = numTemp;
                plTop.Controls.Add(numTemp);
            }
            else if (cProperty.ComponentType == typeof(Button) || cProperty.ComponentType == typeof(CHelpButton) || cProperty.ComponentType == typeof(CHelpButtonLabel))
            {
                sControlID = "btnPB_" + sControlID;
                Button btnTemp = new Button();
                btnTemp.Location = ControlPoint;
                btnTemp.Name = sControlID;
                
                // Both help button types draw a 20 by 20 button with the system question icon and
                // no text. The labelled kind moves the button 94 pixels right of the grid point to
                // make room for its label.
                if(cProperty.ComponentType == typeof(CHelpButton) || cProperty.ComponentType == typeof(CHelpButtonLabel))
                {
                    if (cProperty.ComponentType == typeof(CHelpButtonLabel))
                        btnTemp.Location = new Point(ControlPoint.X + 94, ControlPoint.Y);

                    btnTemp.Size = new Size(20, 20);
                    btnTemp.Text = "";
                    btnTemp.BackgroundImage = System.Drawing.SystemIcons.Question.ToBitmap();
                    btnTemp.BackgroundImageLayout = ImageLayout.Zoom;
                }
                else
                {
                    // Plain buttons get the description as caption and the usual width of 113 plus
                    // 17 per gap, so Length 2 gives 243.
                    btnTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 22);
                    btnTemp.Font = objFont;
                    btnTemp.Text = cProperty.Description.Text;
                }

                btnTemp.Enabled = !cProperty.Readonly;
                btnTemp.Tag = cProperty;
                btnTemp.Click += new EventHandler(Event_ButtonClick);
                btnTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                cProperty.Control = btnTemp;
                plTop.Controls.Add(btnTemp);

                // The label for CHelpButtonLabel takes the original grid point to the left of the
                // shifted button. It shares the property in Tag, so hovering it shows the same
                // help, and it is not registered as cProperty.Control. Its name becomes
                // lblPB_btnPB_Property_H..._V....
                if (cProperty.ComponentType == typeof(CHelpButtonLabel))
                {
                    sControlID = "lblPB_" + sControlID;
                    Label lblTemp = new Label();
                    lblTemp.Name = sControlID;
                    lblTemp.Location = ControlPoint;
                    lblTemp.Font = objFont;
                    lblTemp.Height = 21;
                    // The width is 116 pixels per column plus 17 per gap, so Length 1 gives 116.
                    lblTemp.Width = 116 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17;
                    lblTemp.Text = cProperty.Description.Text;
                    lblTemp.TextAlign = cProperty.TextAlignment;
                    lblTemp.Enabled = !cProperty.Readonly;
                    lblTemp.Tag = cProperty;                    
                    lblTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                    plTop.Controls.Add(lblTemp); ;
                }
            }
            else if (cProperty.ComponentType == typeof(ListBox))
            {
                sControlID = "lbxPB_" + sControlID;
                ListBox lbxTemp = new ListBox();
                lbxTemp.Location = ControlPoint;
                lbxTemp.Name = sControlID;
                lbxTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);
                lbxTemp.Font = objFont;
                lbxTemp.Enabled = !cProperty.Readonly;
                lbxTemp.Tag = cProperty;                
                lbxTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);
                // The list box loads its enum by Type through CPropertyModel.GetEnum without using
                // ReferencedEnum, and selects the entry whose ID text equals the stored value. No
                // selection handler is attached here.
                CPropertyModel.CEnum cEnum = CPropertyModel.GetEnum(cProperty.Value.Type);
                if (cEnum != null)
                {
                    foreach (CPropertyModel.CEnumItem cItem in cEnum.Entries)
                        lbxTemp.Items.Add(cItem.Description);
                    lbxTemp.SelectedItem = cEnum.Entries.Find(x => x.ID.ToString() == cProperty.Value.Value).Description;
                }

                cProperty.Control = lbxTemp;
                plTop.Controls.Add(lbxTemp); ;
            }
            else if (cProperty.ComponentType == typeof(RadioButton))
            {
                sControlID = "rbtnPB_" + sControlID;
                RadioButton rbTemp = new RadioButton();
                rbTemp.Location = ControlPoint;
                rbTemp.Name = sControlID;
                rbTemp.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);
                rbTemp.Font = objFont;
                // Only a case-insensitive true checks the radio button; unlike the check box, 1
                // does not.
                rbTemp.Checked = cProperty.Value.Value.ToLower() == "true";
                rbTemp.Tag = cProperty;                
                rbTemp.Enabled = !cProperty.Readonly;
                // Radio buttons are hooked to the same change handler as the check boxes.
                rbTemp.CheckedChanged += new EventHandler(Event_CheckboxChecked);
                rbTemp.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                cProperty.Control = rbTemp;
                plTop.Controls.Add(rbTemp); ;
            }
            else if (cProperty.ComponentType == typeof(PictureBox))
            {
                // The PictureBox serves as a drawn separator. Without a description it is a 3
                // pixel high strip holding a plain line; with one it is a 20 pixel strip with the
                // description centred in the line.
                sControlID = "pbxPB_" + sControlID;
                PictureBox pbxPictureBox = new PictureBox();
                pbxPictureBox.Location = ControlPoint;
                pbxPictureBox.Name = sControlID;

                if (String.IsNullOrEmpty(cProperty.Description.Text))
                    pbxPictureBox.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 3);
                else
                    pbxPictureBox.Size = new System.Drawing.Size(113 * cProperty.Position.Length + (cProperty.Position.Length - 1) * 17, 20);

                pbxPictureBox.Font = objFont;
                pbxPictureBox.Enabled = !cProperty.Readonly;
                pbxPictureBox.Tag = cProperty;
                pbxPictureBox.MouseMove += new MouseEventHandler(Event_WFormMouseMove);

                cProperty.Control = pbxPictureBox;
                plTop.Controls.Add(pbxPictureBox);

                // Brought to the front so the drawn separator is not covered by other controls on
                // the same spot.
                pbxPictureBox.BringToFront();

                #region Create Picture for picture box

                // The bitmap has the box's size and is filled with the system control colour, so
                // it blends into the panel.
                Size pickSize = pbxPictureBox.Size;
                Bitmap image = new Bitmap(pickSize.Width, pbxPictureBox.Size.Height);
                Graphics graphics = Graphics.FromImage(image);
                graphics.Clear(SystemColors.Control);
                System.Drawing.Font drawFont = new System.Drawing.Font("Tahoma", 7.25F, FontStyle.Regular);
                if (cProperty.Description.Text.Length != 0)
                {
                    SizeF size = graphics.MeasureString(cProperty.Description.Text, drawFont);
                    // The two line pieces leave a gap around the text: one runs from 0 to halGap1
                    // and one from halGap2 to the right edge, both at two thirds of the height.
                    // With width 243, height 20 and text 60 wide, halGap1 = 121 - 60 + 15 = 76 and
                    // halGap2 = 121 + 60 - 15 = 166. The text is drawn from X 91 at Y 6, and the
                    // lines at Y 20 - 6 = 14.
                    int halGap1 = Convert.ToInt32((image.Width / 2) - size.Width + 15);
                    int halGap2 = Convert.ToInt32((image.Width / 2) + size.Width - 15);
                    graphics.DrawString(cProperty.Description.Text, drawFont, Brushes.DimGray, (image.Width / 2) - (size.Width / 2), image.Height / 3);
                    graphics.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, image.Height - image.Height / 3, halGap1, image.Height - image.Height / 3);
                    graphics.DrawLine(new Pen(new SolidBrush(Color.Silver)), halGap2, image.Height - image.Height / 3, image.Width, image.Height - image.Height / 3);
                }
                else
                {
                    // Without text, a single line runs across the full width, at Y 3 - 1 = 2 for
                    // the 3 pixel strip.
                    graphics.DrawLine(new Pen(new SolidBrush(Color.Silver)), 0, image.Height - image.Height / 3, image.Width, image.Height - image.Height / 3);
                }
                pbxPictureBox.Image = image;

                #endregion
            }

            //Vertikal hinzugefügte Eigenschaften:
            if (cProperty.SubProperties != null)
            {
                // Sub-properties go into the columns to the right on the same row. The n-th one
                // gets a copy of this property's Position with Vertical raised by n, so a parent
                // in column 2 puts its sub-properties in columns 3, 4 and so on.
                int i = 1;
                foreach (CProperty oSubProperty in cProperty.SubProperties)
                {
                    // Cloning gives each sub-property its own Position, so raising Vertical moves
                    // neither the parent nor the siblings; any Position the sub-property held
                    // before is replaced. A parent in pixel mode (Vertical 0) puts its
                    // sub-properties into columns 1, 2 and so on.
                    oSubProperty.Position = (CProperty.CPropPosition)cProperty.Position.Clone();
                    oSubProperty.Position.Vertical = oSubProperty.Position.Vertical + i++;

                    // Because of the recursion, a sub-property's own SubProperties continue to the
                    // right of its column.
                    CreateControl(oSubProperty);
                }
            }
        }

        /// <summary>
        /// Applies IsVisible and Readonly from each tagged control's property; untagged controls
        /// are left alone. Visible controls are brought to the front, so they, and not hidden
        /// controls on the same grid spot, lie on top.
        /// </summary>
        private void CheckForInvisible()
        {
            foreach(Control c in plTop.Controls)
            {
                if (c.Tag != null)
                {
                    c.Visible = ((CProperty)c.Tag).IsVisible;
                    if (c.Visible)
                        c.BringToFront();
                    
                    // The type test is an exact runtime type match, not an inheritance test. A
                    // matching CheckBox stays enabled, so hover help still works, and only
                    // AutoCheck stops clicks. TextBoxReadOnly keeps the ReadOnly it got at
                    // creation, and every other control is enabled or disabled.
                    if (c.GetType() == typeof(CheckBox))
                        ((CheckBox)c).AutoCheck = !((CProperty)c.Tag).Readonly;
                    else if (c.GetType() == typeof(TextBoxReadOnly))
                    { }
                    else
                        c.Enabled = !((CProperty)c.Tag).Readonly;
                }
            }
        }

        /// <summary>
        /// Commits a text box edit when focus leaves the box or Enter is pressed, and only for
        /// enabled, writable boxes that carry a property. An invalid value is not stored, but
        /// Event_PropertyChanged still runs. A valid value is stored, and PropertyChangedEvent
        /// fires only if the text differed from the old value.
        /// </summary>
        private void Event_TextboxLeave(object sender, EventArgs e)
        {
            bool blnChanged = false;
            TextBox tbxSender = (TextBox)sender;
            if(tbxSender.Tag != null && tbxSender.Enabled && !tbxSender.ReadOnly)
            {
                CProperty myProperty = (CProperty)tbxSender.Tag;
                if (myProperty != null)
                {
                    // CheckNewTextboxValue may rewrite the text first, for example by stripping
                    // leading zeros from an IP or clamping a float, so the comparison and the
                    // stored value both use the rewritten text.
                    if (CheckNewTextboxValue(tbxSender, myProperty))
                    {
                        blnChanged = (myProperty.Value.Value != tbxSender.Text);
                        myProperty.Value.Value = tbxSender.Text;
                    }

                    // When the property reports that its change affects others, the visibility and
                    // read-only state of all controls are refreshed.
                    if(myProperty.Event_PropertyChanged(sender, e))
                        CheckForInvisible();

                    if (PropertyChangedEvent != null)
                        if(blnChanged)
                            PropertyChangedEvent(sender, e, myProperty);
                }
            }
        }

        private void Event_TextboxKeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox tbxSender = (TextBox)sender;
            CProperty myProperty = (CProperty)tbxSender.Tag;

            // Character 13 is the Enter key; it commits the text through the same path as leaving
            // the box, while focus stays in the box.
            if(e.KeyChar == 13)
                Event_TextboxLeave(sender, e);
        }

        /// <summary>
        /// Turns the chosen entry text back into its enum index, stores that index as text, and
        /// notifies like the other handlers. It also runs while CreateControl sets the default
        /// entry.
        /// </summary>
        private void Event_ComboboxIndexChanged(object sender, EventArgs e)
        {
            ComboBox cboxSender = (ComboBox)sender;
            bool blnChanged = false;
            CProperty myProperty = (CProperty)cboxSender.Tag;

            if (myProperty.Value.ReferencedEnum != null)
            {
                // With a referenced enum the index is looked up in that enum; otherwise only the
                // text and Type are passed to GetEnumIndex. The lookup runs twice, once for the
                // change test and once for storing.
                blnChanged = myProperty.Value.Value != CPropertyModel.GetEnumIndex(myProperty.Value.ReferencedEnum, cboxSender.Text, myProperty.Value.Type).ToString();
                myProperty.Value.Value = CPropertyModel.GetEnumIndex(myProperty.Value.ReferencedEnum, cboxSender.Text, myProperty.Value.Type).ToString();
            }
            else
            {
                blnChanged = myProperty.Value.Value != CPropertyModel.GetEnumIndex(cboxSender.Text, myProperty.Value.Type).ToString();
                myProperty.Value.Value = CPropertyModel.GetEnumIndex(cboxSender.Text, myProperty.Value.Type).ToString();
            }
                
            if (myProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();

            if (PropertyChangedEvent != null)
                if(blnChanged)
                    PropertyChangedEvent(sender, e, myProperty);
        }

        /// <summary>
        /// Hooked to check boxes, to the TextBoxAD box and to radio buttons. A CheckBox property
        /// stores 1 or 0, since Convert.ToInt16 turns true into 1 and false into 0, while a
        /// TextBoxAD property stores the state in AutoDeclareValue. For any other ComponentType
        /// nothing is stored, blnChanged stays false, and only Event_PropertyChanged runs.
        /// </summary>
        private void Event_CheckboxChecked(object sender, EventArgs e)
        {
            bool blnChanged = false;
            CheckBox cbSender = (CheckBox)sender;
            CProperty myProperty = (CProperty)cbSender.Tag;

            if(myProperty.ComponentType == typeof(CheckBox))
            {
                blnChanged = myProperty.Value.Value != Convert.ToInt16(cbSender.Checked).ToString();
                myProperty.Value.Value = Convert.ToInt16(cbSender.Checked).ToString();
            }
            else if(myProperty.ComponentType == typeof(TextBoxAD))
            {
                blnChanged = myProperty.Value.AutoDeclareValue != cbSender.Checked;
                myProperty.Value.AutoDeclareValue = cbSender.Checked;
            }

            if (myProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();

            if (PropertyChangedEvent != null)
                if (blnChanged)
                    PropertyChangedEvent(sender, e, myProperty);
        }

        /// <summary>
        /// Shows the hovered property's Description.Text as the header and its Description.Tooltip
        /// as the description in the bottom panel. The labels are only assigned when one of them
        /// differs, so moving within one control does not reset the texts on every mouse event.
        /// </summary>
        private void Event_WFormMouseMove(object sender, MouseEventArgs e)
        {            
            Control c = (Control)sender;

            if (c.Tag != null)
            {
                if( lblDescription.Text != ((CProperty)c.Tag).Description.Tooltip ||
                    lblHeader.Text != ((CProperty)c.Tag).Description.Text)
                {
                    lblDescription.Text = ((CProperty)c.Tag).Description.Tooltip;
                    lblHeader.Text = ((CProperty)c.Tag).Description.Text;
                }
            }
        }

        /// <summary>
        /// Mouse moves that reach the panel itself look up the child under the pointer and show its
        /// help as well. This happens only for properties whose IsVisible is set, so a hidden
        /// control on that spot does not replace the texts.
        /// </summary>
        private void plTop_MouseMove(object sender, MouseEventArgs e)
        {
            Control c = plTop.GetChildAtPoint(e.Location);

            if (c != null)
                if (c.Tag != null)
                    if (((CProperty)c.Tag).IsVisible)
                    {
                        lblDescription.Text = ((CProperty)c.Tag).Description.Tooltip;
                        lblHeader.Text = ((CProperty)c.Tag).Description.Text;
                    }
        }

        /// <summary>
        /// Buttons carry no value: a click only runs Event_PropertyChanged, refreshes visibility if
        /// asked, and always raises PropertyChangedEvent.
        /// </summary>
        private void Event_ButtonClick(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            CProperty myProperty = (CProperty)btn.Tag;

            if (myProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();

            if (PropertyChangedEvent != null)                
                    PropertyChangedEvent(sender, e, myProperty);          
        }

        /// <summary>
        /// Stores the new number as text from decimal.ToString and notifies only on a real change;
        /// arrow clicks and typing both arrive here through ValueChanged.
        /// </summary>
        private void Event_NumericUpDownValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numSender = (NumericUpDown)sender;
            CProperty myProperty = (CProperty)numSender.Tag;

            bool blnChanged = myProperty.Value.Value != numSender.Value.ToString();
            myProperty.Value.Value = numSender.Value.ToString();

            if (myProperty.Event_PropertyChanged(sender, e))
                CheckForInvisible();

            if (PropertyChangedEvent != null)
                if (blnChanged)
                    PropertyChangedEvent(sender, e, myProperty);
        }

        /// <summary>
        /// Validates, and partly normalises, a box's text against its property and returns whether
        /// the text may be stored. Empty text returns early with true, except for OBJECTNAME with a
        /// Min other than 0, which marks the box and returns false; these early returns leave
        /// ValueError and other boxes' marks untouched. Non-empty text is checked either as a
        /// variable name (Varname) or by the upper-cased Value.Type, and the end of the method
        /// updates the error provider and ValueError.
        /// </summary>
        private bool CheckNewTextboxValue(TextBox tbxSender, CProperty cProperty)
        {
            bool blnReturn = false;
            string error = "";
            string errStr = "";

            if (cProperty != null && !String.IsNullOrEmpty(tbxSender.Text))
            {
                #region Variablen Werte
                // For variable names, the text is first replaced by the result of
                // CGlobal.CheckELREVIAKeyWords and then scanned character by character. i only
                // counts accepted characters, so i > 0 means "not the first character".
                if (cProperty.Value.Varname)
                {
                    bool industrial = false;
                    int i = 0;

                    blnReturn = true;
                    tbxSender.Text = CGlobal.CheckELREVIAKeyWords(tbxSender.Text);
                    // Letters and underscores are allowed anywhere; digits, dots and square
                    // brackets only after the first character; a percent sign only as the first
                    // character, where it marks a direct address. Any other character fails the
                    // name. If the keyword check leaves them unchanged, Motor_1 passes, 1Motor
                    // fails, and %IW3 passes and is marked.
                    foreach (char cValue in tbxSender.Text)
                    {
                        if ((cValue >= 'A' && cValue <= 'Z') || (cValue >= 'a' && cValue <= 'z'))
                        {
                            i++;
                        }
                        else if ((i > 0) && (cValue >= '0' && cValue <= '9'))
                        {
                            i++;
                        }
                        else if (cValue == '_')
                        {
                            i++;
                        }
                        else if ((i > 0) && cValue == '.')						// repeated '.' shall be found by ElreVia
                        {
                            i++;
                        }
                        else if ((i == 0) && cValue == '%')
                        {
                            industrial = true;
                            i++;
                        }
                        else if ((i > 0) && (cValue == '[' || cValue == ']'))
                        {
                            i++;
                        }
                        else
                        {
                            blnReturn = false;
                            break;
                        }
                    }

                    // Brackets must appear both or not at all, so a[1 fails and a[1] passes.
                    if (tbxSender.Text.IndexOf("[") != -1 && tbxSender.Text.IndexOf("]") == -1 ||
                        tbxSender.Text.IndexOf("[") == -1 && tbxSender.Text.IndexOf("]") != -1)
                        blnReturn = false;

                    if (!blnReturn)
                        error = CLanguageModel.GetText("sMsg_VariableNameError");

                    if (!String.IsNullOrEmpty(cProperty.Value.Type))
                    {
                        // For a percent address, the third character names the size, and
                        // Value.Type must fit it. X needs BOOLEAN; B needs INT8 or INT8U; W needs
                        // INT16, INT16U, QUALITY or ENUM; D needs INT32, INT32U or FLOAT32. Other
                        // letters are not checked, so %IW3 on an INT32 property fails with the
                        // type error.
                        if (industrial)
                        {
                            if (blnReturn && tbxSender.Text.Length >= 3)
                            {
                                switch (tbxSender.Text.Substring(2, 1).ToUpper())
                                {
                                    case "X":
                                        if (cProperty.Value.Type.ToUpper() != "BOOLEAN")
                                            error = CLanguageModel.GetText("sMsg_VariableTypeError"); break;
                                    case "B":
                                        if ((cProperty.Value.Type.ToUpper() != "INT8") && (cProperty.Value.Type.ToUpper() != "INT8U"))
                                            error = CLanguageModel.GetText("sMsg_VariableTypeError"); break;
                                    case "W":
                                        if ((cProperty.Value.Type.ToUpper() != "INT16") && (cProperty.Value.Type.ToUpper() != "INT16U")
                                            && (cProperty.Value.Type.ToUpper() != "QUALITY") && (cProperty.Value.Type.ToUpper() != "ENUM"))
                                            error = CLanguageModel.GetText("sMsg_VariableTypeError"); break;
                                    case "D":
                                        if ((cProperty.Value.Type.ToUpper() != "INT32") && (cProperty.Value.Type.ToUpper() != "INT32U")
                                            && (cProperty.Value.Type.ToUpper() != "FLOAT32"))
                                            error = CLanguageModel.GetText("sMsg_VariableTypeError"); break;
                                }

                                blnReturn = string.IsNullOrEmpty(error);
                            }
                        }
                    }
                #endregion
                }
                else
                {
                #region specific Propterty-data-types                
                    // Each case sets blnReturn and, on failure, an error text. Value.Type is
                    // compared upper-cased, so its spelling case in the data does not matter.
                    switch (cProperty.Value.Type.ToUpper())
                    {
                        case "IP":
                            // Accepts four dot-separated numbers from 0 to 255, each written with
                            // one to three digits, or exactly *.*.*.*. More than three dots always
                            // fails.
                            blnReturn = System.Text.RegularExpressions.Regex.IsMatch(tbxSender.Text, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b") || (tbxSender.Text == "*.*.*.*");
                            if(tbxSender.Text.ToCharArray().Count(x => (x == '.')) > 3)
                                blnReturn = false;

                            if(!blnReturn)
                                error = CLanguageModel.GetText("sMsg_IPStringError");
                            else
                                tbxSender.Text = Regex.Replace(tbxSender.Text, "0*([0-9]+)", "${1}");
                            break;
                        case "PROCESSVAR_IB":
                        case "PROCESSVAR_QB":
                            // The text must start with the prefix that matches the type, %IB for
                            // PROCESSVAR_IB and %QB for PROCESSVAR_QB. The rest after those three
                            // characters must pass CGlobal.IsNumeric and contain no dot or comma.
                            // So %IB12 passes for PROCESSVAR_IB, while %QB12 and %IB1.5 fail.
                            if (tbxSender.Text.StartsWith("%IB") || tbxSender.Text.StartsWith("%QB"))
                            {
                                blnReturn = true;
                                // Is expected process var type equal to textbox address declaration IB or QB.
                                if ((tbxSender.Text.StartsWith("%IB")) && (cProperty.Value.Type.ToUpper() == "PROCESSVAR_QB"))
                                    blnReturn = false;
                                else if ((tbxSender.Text.StartsWith("%QB")) && (cProperty.Value.Type.ToUpper() == "PROCESSVAR_IB"))
                                    blnReturn = false;
                                // Is quantity declaration number
                                else if (!CGlobal.IsNumeric(tbxSender.Text.Remove(0, 3)) || tbxSender.Text.Contains(".") || tbxSender.Text.Contains(","))
                                    blnReturn = false;

                                if (blnReturn)
                                    break;
                                else
                                    error = CLanguageModel.GetText("sMsg_ProcessTypeError");
                            }
                            else
                                error = CLanguageModel.GetText("sMsg_ProcessTypeError");
                            break;
                        case "MAC":
                            // Six two-character groups joined by dashes: the first four are fixed
                            // as 01-0C-CD-01, the fifth is 00 or 01, and the last is any hex pair.
                            // The fixed letters must be upper case, so 01-0C-CD-01-00-1F passes
                            // and 01-0C-CD-01-02-00 fails.
                            string pattern = "^[0][1]-[0][C]-[C][D]-[0][1]-[0][0-1]-[0-9a-fA-F][0-9a-fA-F]$";
                            blnReturn = System.Text.RegularExpressions.Regex.IsMatch(tbxSender.Text, pattern);                            
                            if (!blnReturn)
                                error = CLanguageModel.GetText("sMsg_MACStringError");
                            break;
                        case "HEXWORD":
                            UInt32 int32_Txtbx = 0;
                            UInt32 int32_MinValue = 0;
                            UInt32 int32_MaxValue = 0;
                            // Text, Min and Max each pass through CGlobal.CheckHexValue before
                            // being read as unsigned 32-bit numbers; any conversion error makes
                            // the value invalid.
                            string hexstr = CGlobal.CheckHexValue(tbxSender.Text);
                            try
                            {
                                int32_Txtbx = Convert.ToUInt32(hexstr);
                                int32_MinValue = Convert.ToUInt32(CGlobal.CheckHexValue(cProperty.Value.Min));
                                int32_MaxValue = Convert.ToUInt32(CGlobal.CheckHexValue(cProperty.Value.Max));
                                blnReturn = ((int32_Txtbx >= int32_MinValue) && (int32_Txtbx <= int32_MaxValue));

                                // For the property named GooseAppID, the Min/Max test is replaced
                                // by two allowed bands, the hex literals 0x000 to 0x3FFF and
                                // 0x8000 to 0xBFFF, run through the same conversion. A value in
                                // the gap between them fails.
                                if (cProperty.Name == "GooseAppID")
                                {
                                    UInt32 unitTesting = Convert.ToUInt32(CGlobal.CheckHexValue("0x000"));
                                    UInt32 unitTesting2 = Convert.ToUInt32(CGlobal.CheckHexValue("0x3FFF"));
                                    UInt32 normalOperation = Convert.ToUInt32(CGlobal.CheckHexValue("0x8000"));
                                    UInt32 normalOperation2 = Convert.ToUInt32(CGlobal.CheckHexValue("0xBFFF"));
                                    
                                    blnReturn = ((int32_Txtbx >= unitTesting) && (int32_Txtbx <= unitTesting2) || 
                                                 (int32_Txtbx >= normalOperation) && (int32_Txtbx <= normalOperation2));
                                }
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                // The value error text is built from two language entries, with
                                // ###1 replaced by the type, ###2 by Min and ###3 by Max; the
                                // numeric cases below build it the same way.
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "BOOLEAN":                            
                            // The output of TryParse becomes the result directly, and a text it
                            // cannot parse leaves it false; the message then lists True and False
                            // as the bounds.
                            bool.TryParse(tbxSender.Text, out blnReturn);
                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", true.ToString());
                                errStr = errStr.Replace("###3", false.ToString());
                                error = errStr;
                            }
                            break;
                        case "INT8U":
                        case "BYTE":
                            byte byte_Txtbx = 0;
                            byte byte_MinValue = 0;
                            byte byte_MaxValue = 0;
                            // The overload that takes the box itself is used here and in the
                            // integer cases below.
                            string hexstring = CGlobal.CheckHexValue(tbxSender);

                            if (hexstring.Length > 0)
                            {
                                // When the property allows it, a converted text starting with # is
                                // accepted as is, without any range test.
                                if ((hexstring[0] == '#') && cProperty.Value.HashAccepted)
                                {
                                    blnReturn = true;
                                    break;
                                }
                            }                                        
                            
                            try
                            {
                                // Text, Min and Max are read as bytes, so anything outside 0 to
                                // 255, or anything not a number, ends in the catch and fails.
                                byte_Txtbx = Convert.ToByte(hexstring);
                                byte_MinValue = Convert.ToByte(cProperty.Value.Min);
                                byte_MaxValue = Convert.ToByte(cProperty.Value.Max);
                                blnReturn = ((byte_Txtbx >= byte_MinValue) && (byte_Txtbx <= byte_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "UINT":
                        case "WORD":
                        case "DWORD":
                        case "UDINT":
                        case "INT16U":
                        case "INT32U":
                        case "QUALITY":
                            // All these types share one unsigned 32-bit range test. With Min 0 and
                            // Max 65535, a converted value of 70000 fails the range, and text that
                            // does not convert fails too.
                            UInt32 uint32_Txtbx = 0;
                            UInt32 uint32_MinValue = 0;
                            UInt32 uint32_MaxValue = 0;
                            string hexstr2 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                uint32_Txtbx = Convert.ToUInt32(hexstr2);
                                uint32_MinValue = Convert.ToUInt32(cProperty.Value.Min);
                                uint32_MaxValue = Convert.ToUInt32(cProperty.Value.Max);
                                blnReturn = ((uint32_Txtbx >= uint32_MinValue) && (uint32_Txtbx <= uint32_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "INT64U":
                        case "INT128U":
                            // INT128U is tested with 64-bit unsigned numbers as well.
                            UInt64 int64_Txtbx = 0;
                            UInt64 int64_MinValue = 0;
                            UInt64 int64_MaxValue = 0;
                            string hexstring2 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                int64_Txtbx = Convert.ToUInt64(hexstring2);
                                int64_MinValue = Convert.ToUInt64(cProperty.Value.Min);
                                int64_MaxValue = Convert.ToUInt64(cProperty.Value.Max);
                                blnReturn = ((int64_Txtbx >= int64_MinValue) && (int64_Txtbx <= int64_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "INT8":
                        case "ENUM":
                        case "CHECK":
                            // ENUM and CHECK values are treated as signed bytes, -128 to 127,
                            // before the Min/Max test.
                            SByte sbyte_Txtbx = 0;
                            SByte sbyte_MinValue = 0;
                            SByte sbyte_MaxValue = 0;
                            string hexstr4 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                sbyte_Txtbx = Convert.ToSByte(hexstr4);
                                sbyte_MinValue = Convert.ToSByte(cProperty.Value.Min);
                                sbyte_MaxValue = Convert.ToSByte(cProperty.Value.Max);
                                blnReturn = ((sbyte_Txtbx >= sbyte_MinValue) && (sbyte_Txtbx <= sbyte_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "INT":
                        case "INT16":
                            // The test uses 16-bit signed numbers, so a converted 40000 fails the
                            // conversion even if Max were set higher.
                            Int16 int16_Txtbx = 0;
                            Int16 int16_MinValue = 0;
                            Int16 int16_MaxValue = 0;
                            string hexstr5 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                int16_Txtbx = Convert.ToInt16(hexstr5);
                                int16_MinValue = Convert.ToInt16(cProperty.Value.Min);
                                int16_MaxValue = Convert.ToInt16(cProperty.Value.Max);
                                blnReturn = ((int16_Txtbx >= int16_MinValue) && (int16_Txtbx <= int16_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "DINT":
                        case "INT24":
                        case "INT32":
                            // INT24 is tested in the 32-bit signed range; only Min and Max narrow
                            // it further.
                            Int32 int32_Txtbx2 = 0;
                            Int32 int32_MinValue2 = 0;
                            Int32 int32_MaxValue2 = 0;
                            string hexstr6 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                int32_Txtbx2 = Convert.ToInt32(hexstr6);
                                int32_MinValue2 = Convert.ToInt32(cProperty.Value.Min);
                                int32_MaxValue2 = Convert.ToInt32(cProperty.Value.Max);
                                blnReturn = ((int32_Txtbx2 >= int32_MinValue2) && (int32_Txtbx2 <= int32_MaxValue2));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "INT64":
                        case "INT128":
                            // INT128 is tested with 64-bit signed numbers.
                            Int64 int64_Txtbx2 = 0;
                            Int64 int64_MinValue2 = 0;
                            Int64 int64_MaxValue2 = 0;
                            string hexstr7 = CGlobal.CheckHexValue(tbxSender);

                            try
                            {
                                int64_Txtbx2 = Convert.ToInt64(hexstr7);
                                int64_MinValue2 = Convert.ToInt64(cProperty.Value.Min);
                                int64_MaxValue2 = Convert.ToInt64(cProperty.Value.Max);
                                blnReturn = ((int64_Txtbx2 >= int64_MinValue2) && (int64_Txtbx2 <= int64_MaxValue2));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "REAL":
                        case "FLOAT32":
                            Single single_Txtbx = 0;
                            Single single_MinValue = 0;
                            Single single_MaxValue = 0;
                            try
                            {
                                // At most one dot is allowed, counted before commas become dots.
                                // Text, Min and Max are then read with the en culture, so 1,5 is
                                // read as 1.5. Values outside Min/Max are not rejected but
                                // replaced in the box by the bound: with Min 0 and Max 100, 150
                                // becomes 100, and the clamped text is then stored.
                                if (tbxSender.Text.Count(f => f == '.') <= 1)   // ignore string with several '.'
                                {
                                    single_Txtbx = Convert.ToSingle(tbxSender.Text.Replace(",", "."), new CultureInfo("en"));
                                    single_MinValue = Convert.ToSingle(cProperty.Value.Min.Replace(",", "."), new CultureInfo("en"));
                                    single_MaxValue = Convert.ToSingle(cProperty.Value.Max.Replace(",", "."), new CultureInfo("en"));

                                    if (single_Txtbx < single_MinValue)
                                        tbxSender.Text = single_MinValue.ToString();
                                    else if (single_Txtbx > single_MaxValue)
                                        tbxSender.Text = single_MaxValue.ToString();

                                    blnReturn = true;
                                }
                                else
                                {
                                    blnReturn = false;
                                }
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "LREAL":
                        case "FLOAT64":
                            Double double_Txtbx = 0;
                            Double double_MinValue = 0;
                            Double double_MaxValue = 0;
                            try
                            {
                                // Unlike FLOAT32, doubles are read with the current culture, and
                                // out-of-range values are rejected rather than clamped.
                                double_Txtbx = Convert.ToDouble(tbxSender.Text);
                                double_MinValue = Convert.ToDouble(cProperty.Value.Min);
                                double_MaxValue = Convert.ToDouble(cProperty.Value.Max);
                                blnReturn = ((double_Txtbx >= double_MinValue) && (double_Txtbx <= double_MaxValue));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                error = errStr;
                            }
                            break;
                        case "VISSTRING32":
                        case "VISSTRING64":
                        case "VISSTRING65":
                        case "VISSTRING129":
                        case "VISSTRING255":
                        case "OCTET64":
                        case "OCTET255":
                        case "STRING":

                            // String types only limit the length to Max characters, and Max must
                            // be integer text or the value fails; the characters themselves are
                            // not checked.
                            int string_Txtbx = 0;

                            try
                            {
                                string_Txtbx = Convert.ToInt32(cProperty.Value.Max);
                                blnReturn = tbxSender.Text.Length <= (Convert.ToInt32(cProperty.Value.Max));
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                error = CLanguageModel.GetText("sMsg_StringError").Replace("###", cProperty.Value.Max);
                            }
                            break;
                        case "CURRENCY":
                        case "VISSTRING3":
                            try
                            {
                                // A fixed limit of three characters, independent of Min and Max.
                                blnReturn = tbxSender.Text.Length <= 3;
                            }
                            catch { blnReturn = false; }

                            if (!blnReturn)
                            {
                                error = CLanguageModel.GetText("sMsg_StringError").Replace("###", "3");
                            }
                            break;
                        case "OBJECTNAME":
                            // Object names need a length between Min and Max inclusive, and may
                            // then hold only letters, underscores and, after the first character,
                            // digits. With Max 8, Feeder_2 passes while 2Feeder and Feed-2 fail. A
                            // length failure leaves the switch at once with the range message.
                            int lengthMax = 0;
                            int lengthMin = 0;

                            try
                            {
                                lengthMax = Convert.ToInt32(cProperty.Value.Max);
                                lengthMin = Convert.ToInt32(cProperty.Value.Min);
                                blnReturn = (tbxSender.Text.Length <= lengthMax) && (tbxSender.Text.Length >= lengthMin);
                                if (!blnReturn)
                                {
                                    errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                    errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                    errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                    error = errStr;
                                    break;
                                }

                                int i = 0;

                                foreach (char cValue in tbxSender.Text)
                                {
                                    if ((cValue >= 'A' && cValue <= 'Z') || (cValue >= 'a' && cValue <= 'z'))
                                    {
                                        i++;
                                    }
                                    else if ((i > 0) && (cValue >= '0' && cValue <= '9'))
                                    {
                                        i++;
                                    }
                                    else if (cValue == '_')
                                    {
                                        i++;
                                    }
                                    else
                                    {
                                        blnReturn = false;
                                        break;
                                    }
                                }

                                if (!blnReturn)
                                    error = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", cProperty.Value.Max);
                            }
                            catch { error = CLanguageModel.GetText("sMsg_ObjectNameError").Replace("###", cProperty.Value.Max); }
                            break;
                        case "TIME":
                        case "TIMESTAMP":
                        #region Time Values
                            // Time values are written as t# followed by pairs of number and unit;
                            // Min and Max go through the same CGlobal.ElreViaTime_To_TimeSpan
                            // conversion as the text.
                            bool errInMinTime = false, errInMaxTime = false;
                            TimeSpan timespanMin = CGlobal.ElreViaTime_To_TimeSpan(cProperty.Value.Min, out errInMinTime);
                            TimeSpan timespanMax = CGlobal.ElreViaTime_To_TimeSpan(cProperty.Value.Max, out errInMaxTime);
                            blnReturn = true;
       
                            // value must be greater than 3 to contain unit
                            if (tbxSender.Text.Length <= 3)
                            {
                                blnReturn = false;
                            }
                            else if (tbxSender.Text.Substring(0, 2).ToLower() != "t#")                           
                            {
                                blnReturn = false;
                            }
                            else
                            {
                                // A small state machine runs from the third character on: a digit
                                // sets timeState to 1, and a unit h, m, s or d is accepted only
                                // right after a digit and resets it to 0. ms counts as one unit,
                                // and units must be lower case. So T#1h30m and t#250ms pass, t#h5
                                // and t#5hh fail, and t#15 without a unit passes this scan.
                                int timeState = 0;
                                char charLetter;
                                for (int i = 2; i < tbxSender.Text.Length; i++)
                                {
                                    charLetter = tbxSender.Text[i];                                                                
                                    
                                    if ((timeState == 1) && ((charLetter == 'h') || (charLetter == 'm') || (charLetter == 's') || (charLetter == 'd')))
                                    {
                                        // The look-ahead only runs when a next character exists,
                                        // so an m at the very end is accepted on its own.
                                        if (i <= tbxSender.Text.Length - 2)
                                            if ((charLetter == 'm') && (tbxSender.Text[i + 1] == 's'))
                                                i++;

                                        timeState = 0;
                                    }
                                    else if (charLetter >= '0' && charLetter <= '9')
                                    {
                                        timeState = 1;
                                    }
                                    else
                                    {
                                        blnReturn = false;
                                        break;
                                    }
                                }
                            }

                            if (blnReturn)
                            {
                                // The text is converted and compared with both bounds inclusively,
                                // so a span equal to Max still passes and one above it fails. A
                                // conversion error reported through errInMaxTime also fails the
                                // value. Both failure paths leave the switch with the range
                                // message.
                                TimeSpan timespanTxtbx = CGlobal.ElreViaTime_To_TimeSpan(tbxSender.Text, out errInMaxTime);
                                int isGreaterThanMin = timespanTxtbx.CompareTo(timespanMin);
                                int isLowerThanMax = timespanTxtbx.CompareTo(timespanMax);
                                blnReturn = (isGreaterThanMin == 1 | isGreaterThanMin == 0) && (isLowerThanMax == -1 | isLowerThanMax == 0);

                                if (blnReturn && !errInMaxTime)
                                    break;
                                else
                                {
                                    errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                                    errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                                    errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                                    error = errStr;
                                    if (errInMaxTime)
                                        blnReturn = false;
                                    break;
                                }
                            }

                            // Reached only when the format scan failed; this message names the
                            // type instead of the range.
                            if (!blnReturn)
                            {
                                error = CLanguageModel.GetText("sMsg_ValueErrorType").Replace("###1", cProperty.Value.Type);
                                break;
                            }
                        #endregion
                            break;
                        default:
                            // Types not listed above are always rejected with a not-supported
                            // message.
                            error = CLanguageModel.GetText("sMsg_ValueTypeNotSup").Replace("###1", cProperty.Value.Type);
                            blnReturn = false;
                            break;
                    }
                    #endregion
                }
            } // if null
            else if (cProperty != null && String.IsNullOrEmpty(tbxSender.Text) && !String.IsNullOrEmpty(cProperty.Value.Type))
            {
                // For empty text, only OBJECTNAME with a Min other than 0 is refused; all other
                // types accept empty text and return true right away.
                if (cProperty.Value.Type.ToUpper() == "OBJECTNAME" && cProperty.Value.Min != "0")
                {
                    errStr = CLanguageModel.GetText("sMsg_ValueError") + "\n" + CLanguageModel.GetText("sMsg_ValueErrorDescription").Replace("###1", cProperty.Value.Type);
                    errStr = errStr.Replace("###2", cProperty.Value.Min.ToString());
                    errStr = errStr.Replace("###3", cProperty.Value.Max.ToString());
                    error = errStr;
                    epErrorProvider.SetError(tbxSender, error);
                    return false;
                }
                return true;
            }
            else
                return true;

            // Clear removes the error marks from every control on this provider, so afterwards
            // only the box just checked can show one.
            epErrorProvider.Clear();
            if (!blnReturn)
            {
                // A failing box takes focus back, so the user cannot move on without seeing the
                // mark; Select is skipped when the box already has focus.
                if (!tbxSender.Focused)
                    tbxSender.Select();
                
                epErrorProvider.SetError(tbxSender, error);
            }

            // ValueError reflects only this latest non-empty check.
            ValueError = !blnReturn;
            return blnReturn;
        }

        /// <summary>
        /// When the panel gets focus while a check has failed, focus goes to the first child that
        /// still has an error text, in plTop.Controls order.
        /// </summary>
        private void plTop_Enter(object sender, EventArgs e)
        {
            if (ValueError)
            {
                foreach (Control c in plTop.Controls)
                {
                    if (!String.IsNullOrEmpty(epErrorProvider.GetError(c)))
                    {
                        c.Focus();
                        break;
                    }
                }
            }
        }

        #endregion
    }



}
