/*
 * Shows a list of property descriptors as a fixed grid of prebuilt Windows Forms controls, chosen
 * by horizontal and vertical position strings, and adds trigger-option radio buttons when the
 * selected tree node is a CdataAttribute. The constructor records every direct child of plTop in
 * _lUsedControls and hides all of them except the header label. ShowProperties then runs three
 * passes in a fixed order: ControlListStart clears every "used" mark, SetWForms fills and marks
 * one control per property, and ControlListEnd hides every tracked control still unmarked.
 * _slPropertyListRef is rebuilt on each call and maps a control's name to the property shown in
 * it, so a second property aimed at the same control is reported. Subscriptions to PropertyChanged
 * are stored with a lock-free compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace IEC61850Konfigurator
{
    public partial class PropertyBox : UserControl
    {
        /// <summary>
        /// Holds the list given to the last ShowProperties call. The field is assigned that list
        /// itself, not a copy.
        /// </summary>
        private List<CiecClassProperty> _lPropertyList = new List<CiecClassProperty>();
        /// <summary>
        /// Keyed by control Name and pointing at the property shown in that control. It is replaced
        /// with an empty list at the start of each ShowProperties call, so duplicate detection in
        /// SetWForms only spans one call.
        /// </summary>
        private SortedList<string, CiecClassProperty> _slPropertyListRef = new SortedList<string, CiecClassProperty>();
        /// <summary>
        /// The node passed to the last ShowProperties call. Its runtime type name decides whether
        /// the trigger-option radio buttons are handled.
        /// </summary>
        private TreeNode _tnCurrentAuswahlNodeR;
        /// <summary>
        /// One entry per direct child of plTop, captured once in the constructor. The xUse flag is
        /// the per-call "shown" mark. ControlListStart and ControlListSet copy an entry, change
        /// xUse and store it back at the same index.
        /// </summary>
        private List<stcControl> _lUsedControls = new List<stcControl>();
        /// <summary>
        /// Backing delegate for the PropertyChanged event. The add and remove accessors swap it
        /// atomically.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEvent;

        /// <summary>
        /// Grid controls are named by row (H1 to H10) and column (V1 to V4). Column V1 has only
        /// labels, while columns V2 to V4 have a label, text box, combo box and check box at each
        /// cell.
        /// </summary>
        private TextBox tbxPB_Property_H1_V4;
        private TextBox tbxPB_Property_H1_V3;
        private TextBox tbxPB_Property_H1_V2;
        private Label lblPB_Properties;
        private Label lblPB_Property_H1_V1;
        private Label lblPB_Property_H1_V2;
        private Label lblPB_Property_H1_V3;
        private Label lblPB_Property_H1_V4;
        private Label lblPB_Property_H2_V4;
        private Label lblPB_Property_H2_V3;
        private Label lblPB_Property_H2_V2;
        private Label lblPB_Property_H2_V1;
        private Panel plTop;
        private Splitter spDown;
        private Panel plBottom;
        private Label lblDescriptionHeader;
        private Label lblDescription;
        private Label lblPB_Property_H9_V1;
        private Label lblPB_Property_H9_V2;
        private Label lblPB_Property_H9_V4;
        private Label lblPB_Property_H8_V1;
        private Label lblPB_Property_H8_V2;
        private Label lblPB_Property_H8_V3;
        private Label lblPB_Property_H8_V4;
        private Label lblPB_Property_H7_V1;
        private Label lblPB_Property_H7_V2;
        private Label lblPB_Property_H7_V3;
        private Label lblPB_Property_H7_V4;
        private Label lblPB_Property_H6_V1;
        private Label lblPB_Property_H6_V2;
        private Label lblPB_Property_H6_V3;
        private Label lblPB_Property_H6_V4;
        private Label lblPB_Property_H5_V1;
        private Label lblPB_Property_H5_V2;
        private Label lblPB_Property_H5_V3;
        private Label lblPB_Property_H5_V4;
        private Label lblPB_Property_H4_V1;
        private Label lblPB_Property_H4_V2;
        private Label lblPB_Property_H4_V3;
        private Label lblPB_Property_H4_V4;
        private Label lblPB_Property_H3_V1;
        private Label lblPB_Property_H3_V2;
        private Label lblPB_Property_H3_V3;
        private Label lblPB_Property_H3_V4;
        private TextBox tbxPB_Property_H9_V2;
        private TextBox tbxPB_Property_H9_V4;
        private TextBox tbxPB_Property_H8_V2;
        private TextBox tbxPB_Property_H8_V3;
        private TextBox tbxPB_Property_H8_V4;
        private TextBox tbxPB_Property_H7_V2;
        private TextBox tbxPB_Property_H7_V3;
        private TextBox tbxPB_Property_H7_V4;
        private TextBox tbxPB_Property_H6_V2;
        private TextBox tbxPB_Property_H6_V3;
        private TextBox tbxPB_Property_H6_V4;
        private TextBox tbxPB_Property_H5_V2;
        private TextBox tbxPB_Property_H5_V3;
        private TextBox tbxPB_Property_H5_V4;
        private TextBox tbxPB_Property_H4_V2;
        private TextBox tbxPB_Property_H4_V3;
        private TextBox tbxPB_Property_H4_V4;
        private TextBox tbxPB_Property_H3_V2;
        private TextBox tbxPB_Property_H3_V3;
        private TextBox tbxPB_Property_H3_V4;
        private TextBox tbxPB_Property_H2_V2;
        private TextBox tbxPB_Property_H2_V3;
        private TextBox tbxPB_Property_H2_V4;
        private ComboBox cobxPB_Property_H9_V4;
        private ComboBox cobxPB_Property_H9_V2;
        private ComboBox cobxPB_Property_H8_V4;
        private ComboBox cobxPB_Property_H8_V3;
        private ComboBox cobxPB_Property_H8_V2;
        private ComboBox cobxPB_Property_H7_V4;
        private ComboBox cobxPB_Property_H7_V3;
        private ComboBox cobxPB_Property_H7_V2;
        private ComboBox cobxPB_Property_H6_V4;
        private ComboBox cobxPB_Property_H6_V3;
        private ComboBox cobxPB_Property_H6_V2;
        private ComboBox cobxPB_Property_H5_V4;
        private ComboBox cobxPB_Property_H5_V3;
        private ComboBox cobxPB_Property_H5_V2;
        private ComboBox cobxPB_Property_H4_V4;
        private ComboBox cobxPB_Property_H4_V3;
        private ComboBox cobxPB_Property_H4_V2;
        private ComboBox cobxPB_Property_H3_V4;
        private ComboBox cobxPB_Property_H3_V3;
        private ComboBox cobxPB_Property_H3_V2;
        private ComboBox cobxPB_Property_H2_V4;
        private ComboBox cobxPB_Property_H2_V3;
        private ComboBox cobxPB_Property_H2_V2;
        private ComboBox cobxPB_Property_H1_V4;
        private ComboBox cobxPB_Property_H1_V3;
        private ComboBox cobxPB_Property_H1_V2;
        private CheckBox chbxPB_Property_H1_V2;
        private CheckBox chbxPB_Property_H9_V4;
        private CheckBox chbxPB_Property_H9_V2;
        private CheckBox chbxPB_Property_H8_V4;
        private CheckBox chbxPB_Property_H8_V3;
        private CheckBox chbxPB_Property_H8_V2;
        private CheckBox chbxPB_Property_H7_V4;
        private CheckBox chbxPB_Property_H7_V3;
        private CheckBox chbxPB_Property_H7_V2;
        private CheckBox chbxPB_Property_H6_V4;
        private CheckBox chbxPB_Property_H6_V3;
        private CheckBox chbxPB_Property_H6_V2;
        private CheckBox chbxPB_Property_H5_V4;
        private CheckBox chbxPB_Property_H5_V3;
        private CheckBox chbxPB_Property_H5_V2;
        private CheckBox chbxPB_Property_H4_V4;
        private CheckBox chbxPB_Property_H4_V3;
        private CheckBox chbxPB_Property_H4_V2;
        private CheckBox chbxPB_Property_H3_V4;
        private CheckBox chbxPB_Property_H3_V3;
        private CheckBox chbxPB_Property_H3_V2;
        private CheckBox chbxPB_Property_H2_V4;
        private CheckBox chbxPB_Property_H2_V3;
        private CheckBox chbxPB_Property_H2_V2;
        private CheckBox chbxPB_Property_H1_V4;
        private CheckBox chbxPB_Property_H1_V3;
        private CheckBox chbxPB_Property_H9_V3;
        private ComboBox cobxPB_Property_H9_V3;
        private TextBox tbxPB_Property_H9_V3;
        private Label lblPB_Property_H9_V3;
        /// <summary>
        /// Receives the per-language tooltip texts assigned in SetWForms.
        /// </summary>
        private ToolTip ttTooltip;
        /// <summary>
        /// Trigger-option choices for a CdataAttribute node. ShowProperties checks one of them to
        /// match the attribute's sTrgOpt.
        /// </summary>
        private RadioButton rbtnDupd;
        private RadioButton rbtnQchg;
        private RadioButton rbtnDchg;
        private RadioButton rbtnNone;
        private Label lblPB_Property_H10_V1;
        private Label lblPB_Property_H10_V2;
        private Label lblPB_Property_H10_V3;
        private Label lblPB_Property_H10_V4;
        private CheckBox chbxPB_Property_H10_V4;
        private CheckBox chbxPB_Property_H10_V3;
        private CheckBox chbxPB_Property_H10_V2;
        private ComboBox cobxPB_Property_H10_V4;
        private ComboBox cobxPB_Property_H10_V3;
        private ComboBox cobxPB_Property_H10_V2;
        private TextBox tbxPB_Property_H10_V2;
        private TextBox tbxPB_Property_H10_V3;
        private TextBox tbxPB_Property_H10_V4;
        public ErrorProvider epErrorProvider;

        /// <summary>
        /// Captures the panel's children once and hides them. Controls added to plTop later are
        /// never tracked, so the ControlListStart/Set/End passes cannot hide them.
        /// </summary>
        public PropertyBox()
        {
            // Must run before the loop below, because plTop and its children only exist after
            // InitializeComponent.
            InitializeComponent();

            stcControl wUsedControls = new stcControl();
            // Only direct children of plTop are enumerated. Controls nested inside another
            // container, or placed outside plTop, are ignored by the used-control passes.
            foreach (Control cControls in plTop.Controls)
            {
                wUsedControls = new stcControl();
                wUsedControls.cRef = cControls;
                _lUsedControls.Add(wUsedControls);

                // Everything starts hidden except the header label, so the panel shows only its
                // title until ShowProperties fills it.
                cControls.Visible = false;
                if (cControls.Name == "lblPB_Properties")
                {
                    cControls.Visible = true;
                }
            }

        }

        /// <summary>
        /// Custom accessors replace the compiler-generated ones but keep the same lock-free
        /// pattern, so concurrent subscribers are not lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Takes a snapshot of the current delegate. Each loop pass builds a combined
                // delegate from the snapshot and installs it only if the field still holds that
                // snapshot.
                PropertyChangedEventHandler wPropertyChangedEvent = PropertyChangedEvent;
                PropertyChangedEventHandler wPropertyChanged;
                do
                {
                    wPropertyChanged = wPropertyChangedEvent;
                    PropertyChangedEventHandler wPropertyChangedEvent2 = (PropertyChangedEventHandler)Delegate.Combine(wPropertyChanged, value);
                    // CompareExchange returns the value it found. If another thread changed the
                    // field after the snapshot, the returned value differs from wPropertyChanged,
                    // and the loop retries with that newer value as the base.
                    wPropertyChangedEvent = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedEvent, wPropertyChangedEvent2, wPropertyChanged);
                }
                while (wPropertyChangedEvent != wPropertyChanged);
            }
            // Mirror of add, using Delegate.Remove. If the handler is not subscribed, Remove
            // returns the same delegate, the exchange succeeds and the loop ends after one pass.
            remove
            {
                PropertyChangedEventHandler wPropertyChangedEvent = PropertyChangedEvent;
                PropertyChangedEventHandler wPropertyChanged;
                do
                {
                    wPropertyChanged = wPropertyChangedEvent;
                    // Delegate.Remove drops the last matching occurrence, so a handler added twice
                    // needs two removals.
                    PropertyChangedEventHandler wPropertyChangedEvent2 = (PropertyChangedEventHandler)Delegate.Remove(wPropertyChanged, value);
                    wPropertyChangedEvent = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedEvent, wPropertyChangedEvent2, wPropertyChanged);
                }
                while (wPropertyChangedEvent != wPropertyChanged);
            }
        }

        /// <summary>
        /// Rebuilds the panel for one node. The order matters: ControlListStart clears the marks,
        /// SetWForms and the radio-button block set marks, and ControlListEnd hides the rest. A
        /// control shown earlier but not marked again in this call disappears.
        /// tnCurrentAuswahlNodeR is dereferenced below, so it must not be null. lProperties may be
        /// null, which leaves only the header and possibly the radio-button state.
        /// </summary>
        public void ShowProperties(List<CiecClassProperty> lProperties, TreeNode tnCurrentAuswahlNodeR)
        {
            // The header caption is looked up by element name on every call, so it follows the
            // current language.
            lblPB_Properties.Text = CXMLPrgDescription.GetElementText("lblPB_Properties");

            // A fresh map here lets each call register the same control names again without a
            // duplicate report.
            _slPropertyListRef = new SortedList<string, CiecClassProperty>();
            _lPropertyList = lProperties;
            _tnCurrentAuswahlNodeR = tnCurrentAuswahlNodeR;

            // Must come before SetWForms, which marks controls through ControlListSet. Otherwise
            // marks from the previous call would survive and keep stale controls visible.
            ControlListStart();

            if (lProperties != null)
            {
                foreach (CiecClassProperty wProperty in lProperties)
                {
                    SetWForms(wProperty);
                }
            }

            // The description area is cleared on every call.
            lblDescriptionHeader.Text = "";
            lblDescription.Text = "";

            // The bitmap is 150 pixels wider than plTop and the same height. It is cleared to the
            // system control colour and always assigned as the background below, so frames drawn
            // for an earlier node vanish when the new node is not a CdataAttribute.
            Bitmap bmp = new Bitmap(plTop.Width + 150, plTop.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(SystemColors.Control); //Clear background

            // Compares the exact runtime type name. A class derived from CdataAttribute has a
            // different name and does not take this branch, even though the cast below would
            // succeed.
            if (_tnCurrentAuswahlNodeR.GetType().Name == "CdataAttribute")
            {
                CdataAttribute wAttribut = (CdataAttribute)_tnCurrentAuswahlNodeR;

                // The radio buttons are shown and marked only when there is at least one property.
                // With an empty or null list they stay unmarked, and ControlListEnd hides them if
                // they are among the tracked controls.
                if ((lProperties != null) && (lProperties.Count > 0))
                {
                    rbtnDchg.Text = CXMLPrgDescription.GetElementText("rbtnDchg");
                    rbtnDupd.Text = CXMLPrgDescription.GetElementText("rbtnDupd");
                    rbtnNone.Text = CXMLPrgDescription.GetElementText("rbtnNone");
                    rbtnQchg.Text = CXMLPrgDescription.GetElementText("rbtnQchg");

                    rbtnNone.Visible = true;
                    rbtnDchg.Visible = true;
                    rbtnQchg.Visible = true;
                    rbtnDupd.Visible= true;

                    // Marking is needed in addition to Visible = true, because ControlListEnd
                    // would otherwise hide them again.
                    ControlListSet(rbtnNone);
                    ControlListSet(rbtnDchg);
                    ControlListSet(rbtnQchg);
                    ControlListSet(rbtnDupd);

                    // Three stacked frames, each 442 wide at x = 3. The first covers y 28 to 78,
                    // the second 78 to 128, and the third 128 to 154, so the bands touch without
                    // gaps.
                    g.DrawRectangle(new Pen(Color.Black),3,28,442,50);
                    g.DrawRectangle(new Pen(Color.Black),3,78,442,50);
                    g.DrawRectangle(new Pen(Color.Black),3,128,442,26);
                }

                // Runs even when the buttons were not made visible. When the attribute has a
                // default trigger option, all four are locked.
                rbtnNone.Enabled = !wAttribut.xHasDefaultTrgOpt;
                rbtnDchg.Enabled = !wAttribut.xHasDefaultTrgOpt;
                rbtnQchg.Enabled = !wAttribut.xHasDefaultTrgOpt;
                rbtnDupd.Enabled = !wAttribut.xHasDefaultTrgOpt;

                // Matching is exact and case-sensitive. An empty string selects None, and a value
                // such as "DCHG" or any unlisted option checks nothing, so whichever button was
                // checked before stays checked.
                if (wAttribut.sTrgOpt == "")
                {
                    rbtnNone.Checked = true;
                }
                else if (wAttribut.sTrgOpt == "dchg")
                {
                    rbtnDchg.Checked = true;
                }
                else if (wAttribut.sTrgOpt == "qchg")
                {
                    rbtnQchg.Checked = true;
                }
                else if (wAttribut.sTrgOpt == "dupd")
                {
                    rbtnDupd.Checked = true;
                }
            }

            // Assigned after all drawing so the panel shows the finished frames. The Graphics
            // object draws straight into bmp.
            plTop.BackgroundImage = bmp;

            // Hides every tracked control not marked during this call. It never makes a control
            // visible; visibility was set directly in SetWForms and above.
            ControlListEnd();
        }

        /// <summary>
        /// Hides all labels, text boxes, combo boxes and check boxes of rows 1 to 9 directly,
        /// without touching the used-control list. Row 10 controls and the radio buttons are not
        /// affected.
        /// </summary>
        private void InvisibleBoxes_()
        {
            lblPB_Property_H1_V1.Visible = false;
            lblPB_Property_H1_V2.Visible = false;
            lblPB_Property_H1_V3.Visible = false;
            lblPB_Property_H1_V4.Visible = false;
            lblPB_Property_H2_V1.Visible = false;
            lblPB_Property_H2_V2.Visible = false;
            lblPB_Property_H2_V3.Visible = false;
            lblPB_Property_H2_V4.Visible = false;
            lblPB_Property_H3_V1.Visible = false;
            lblPB_Property_H3_V2.Visible = false;
            lblPB_Property_H3_V3.Visible = false;
            lblPB_Property_H3_V4.Visible = false;
            lblPB_Property_H4_V1.Visible = false;
            lblPB_Property_H4_V2.Visible = false;
            lblPB_Property_H4_V3.Visible = false;
            lblPB_Property_H4_V4.Visible = false;
            lblPB_Property_H5_V1.Visible = false;
            lblPB_Property_H5_V2.Visible = false;
            lblPB_Property_H5_V3.Visible = false;
            lblPB_Property_H5_V4.Visible = false;
            lblPB_Property_H6_V1.Visible = false;
            lblPB_Property_H6_V2.Visible = false;
            lblPB_Property_H6_V3.Visible = false;
            lblPB_Property_H6_V4.Visible = false;
            lblPB_Property_H7_V1.Visible = false;
            lblPB_Property_H7_V2.Visible = false;
            lblPB_Property_H7_V3.Visible = false;
            lblPB_Property_H7_V4.Visible = false;
            lblPB_Property_H8_V1.Visible = false;
            lblPB_Property_H8_V2.Visible = false;
            lblPB_Property_H8_V3.Visible = false;
            lblPB_Property_H8_V4.Visible = false;
            lblPB_Property_H9_V1.Visible = false;
            lblPB_Property_H9_V2.Visible = false;
            lblPB_Property_H9_V3.Visible = false;
            lblPB_Property_H9_V4.Visible = false;

            tbxPB_Property_H1_V2.Visible = false;
            tbxPB_Property_H1_V3.Visible = false;
            tbxPB_Property_H1_V4.Visible = false;
            tbxPB_Property_H2_V2.Visible = false;
            tbxPB_Property_H2_V3.Visible = false;
            tbxPB_Property_H2_V4.Visible = false;
            tbxPB_Property_H3_V2.Visible = false;
            tbxPB_Property_H3_V3.Visible = false;
            tbxPB_Property_H3_V4.Visible = false;
            tbxPB_Property_H4_V2.Visible = false;
            tbxPB_Property_H4_V3.Visible = false;
            tbxPB_Property_H4_V4.Visible = false;
            tbxPB_Property_H5_V2.Visible = false;
            tbxPB_Property_H5_V3.Visible = false;
            tbxPB_Property_H5_V4.Visible = false;
            tbxPB_Property_H6_V2.Visible = false;
            tbxPB_Property_H6_V3.Visible = false;
            tbxPB_Property_H6_V4.Visible = false;
            tbxPB_Property_H7_V2.Visible = false;
            tbxPB_Property_H7_V3.Visible = false;
            tbxPB_Property_H7_V4.Visible = false;
            tbxPB_Property_H8_V2.Visible = false;
            tbxPB_Property_H8_V3.Visible = false;
            tbxPB_Property_H8_V4.Visible = false;
            tbxPB_Property_H9_V2.Visible = false;
            tbxPB_Property_H9_V3.Visible = false;
            tbxPB_Property_H9_V4.Visible = false;

            cobxPB_Property_H1_V2.Visible = false;
            cobxPB_Property_H1_V3.Visible = false;
            cobxPB_Property_H1_V4.Visible = false;
            cobxPB_Property_H2_V2.Visible = false;
            cobxPB_Property_H2_V3.Visible = false;
            cobxPB_Property_H2_V4.Visible = false;
            cobxPB_Property_H3_V2.Visible = false;
            cobxPB_Property_H3_V3.Visible = false;
            cobxPB_Property_H3_V4.Visible = false;
            cobxPB_Property_H4_V2.Visible = false;
            cobxPB_Property_H4_V3.Visible = false;
            cobxPB_Property_H4_V4.Visible = false;
            cobxPB_Property_H5_V2.Visible = false;
            cobxPB_Property_H5_V3.Visible = false;
            cobxPB_Property_H5_V4.Visible = false;
            cobxPB_Property_H6_V2.Visible = false;
            cobxPB_Property_H6_V3.Visible = false;
            cobxPB_Property_H6_V4.Visible = false;
            cobxPB_Property_H7_V2.Visible = false;
            cobxPB_Property_H7_V3.Visible = false;
            cobxPB_Property_H7_V4.Visible = false;
            cobxPB_Property_H8_V2.Visible = false;
            cobxPB_Property_H8_V3.Visible = false;
            cobxPB_Property_H8_V4.Visible = false;
            cobxPB_Property_H9_V2.Visible = false;
            cobxPB_Property_H9_V3.Visible = false;
            cobxPB_Property_H9_V4.Visible = false;

            chbxPB_Property_H1_V2.Visible = false;
            chbxPB_Property_H1_V3.Visible = false;
            chbxPB_Property_H1_V4.Visible = false;
            chbxPB_Property_H2_V2.Visible = false;
            chbxPB_Property_H2_V3.Visible = false;
            chbxPB_Property_H2_V4.Visible = false;
            chbxPB_Property_H3_V2.Visible = false;
            chbxPB_Property_H3_V3.Visible = false;
            chbxPB_Property_H3_V4.Visible = false;
            chbxPB_Property_H4_V2.Visible = false;
            chbxPB_Property_H4_V3.Visible = false;
            chbxPB_Property_H4_V4.Visible = false;
            chbxPB_Property_H5_V2.Visible = false;
            chbxPB_Property_H5_V3.Visible = false;
            chbxPB_Property_H5_V4.Visible = false;
            chbxPB_Property_H6_V2.Visible = false;
            chbxPB_Property_H6_V3.Visible = false;
            chbxPB_Property_H6_V4.Visible = false;
            chbxPB_Property_H7_V2.Visible = false;
            chbxPB_Property_H7_V3.Visible = false;
            chbxPB_Property_H7_V4.Visible = false;
            chbxPB_Property_H8_V2.Visible = false;
            chbxPB_Property_H8_V3.Visible = false;
            chbxPB_Property_H8_V4.Visible = false;
            chbxPB_Property_H9_V2.Visible = false;
            chbxPB_Property_H9_V3.Visible = false;
            chbxPB_Property_H9_V4.Visible = false;
        }

        /// <summary>
        /// Resets every tracked entry to unused except the header label, which must stay visible
        /// across all calls.
        /// </summary>
        private void ControlListStart()
        {
            stcControl wControl;
            for (int i = 0; i < _lUsedControls.Count; i++)
            {
                wControl = _lUsedControls[i];
                wControl.xUse = false;

                if (wControl.cRef.Name == "lblPB_Properties")
                {
                    wControl.xUse = true;
                }
                // Writing the modified copy back by index is what stores the new flag in the list.
                _lUsedControls[i] = wControl;
            }
        }

        /// <summary>
        /// Final pass of ShowProperties. It hides unmarked controls and leaves marked ones exactly
        /// as SetWForms or ShowProperties set them.
        /// </summary>
        private void ControlListEnd()
        {
            foreach (stcControl wControl in _lUsedControls)
            {
                if (wControl.xUse == false)
                {
                    wControl.cRef.Visible = false;
                }
            }

        }

        /// <summary>
        /// Marks one control as used so ControlListEnd keeps it.
        /// </summary>
        private void ControlListSet(Control cControl)
        {
            stcControl wControl;
            // Find compares by control reference. For a control that is not a direct child of
            // plTop, no entry matches, IndexOf yields -1, and the method returns without effect.
            // Such a control keeps whatever visibility it was given.
            wControl = _lUsedControls.Find(x => x.cRef == cControl);
            int i = _lUsedControls.IndexOf(wControl);
            if (i < 0)
            {
                return;
            }
            wControl.xUse = true;
            _lUsedControls[i] = wControl;
        }

        /// <summary>
        /// Dispatches on the form kind, compared case-insensitively, so "Label" and "LABEL" both
        /// work. Any other kind is ignored, and the property is neither shown nor registered. Each
        /// branch locates its control by the position strings, fills it, makes it visible,
        /// registers it in _slPropertyListRef and marks it used. A duplicate position still
        /// overwrites the control's content, but the map keeps the first property for that name.
        /// </summary>
        private void SetWForms(CiecClassProperty cProperty)
        {
            if (cProperty.gsWForm.ToLower() == "label")
            {
                Label wLabel;

                // An unknown position yields a new Label that is not on the panel, so the text is
                // set on an invisible control and ControlListSet finds nothing.
                wLabel = GetLabel(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);

                // Text and tooltip come from the description for the global language. If that
                // language is missing, the label is blanked, but any tooltip set in an earlier
                // call stays attached.
                if (cProperty.gslDescription.ContainsKey(CGlobal.gsLanguage))
                {
                    wLabel.Text = cProperty.gslDescription[CGlobal.gsLanguage].sLabel;
                    ttTooltip.SetToolTip(wLabel, cProperty.gslDescription[CGlobal.gsLanguage].sTooltip);
                }
                else
                {
                    wLabel.Text = "";
                }
                wLabel.Visible = true;

                // The duplicate check is per call, because the map is recreated in ShowProperties.
                // Two properties with the same Hor/Ver in one list reach the message box.
                if (!_slPropertyListRef.ContainsKey(wLabel.Name))
                {
                    _slPropertyListRef.Add(wLabel.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }

                ControlListSet(wLabel);
            }
            else if (cProperty.gsWForm.ToLower() == "textbox")
            {
                TextBox wTextBox;

                wTextBox = GetTextBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                // The text box shows the raw value string; nothing here converts or checks it.
                wTextBox.Text = cProperty.gtyValue.sValue;
                wTextBox.Visible = true;

                if (!_slPropertyListRef.ContainsKey(wTextBox.Name))
                {
                    _slPropertyListRef.Add(wTextBox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }

                // The tooltip is only replaced when the current language has a description.
                // Otherwise a tooltip from an earlier property shown in the same box remains.
                if (cProperty.gslDescription.ContainsKey(CGlobal.gsLanguage))
                {
                    ttTooltip.SetToolTip(wTextBox, cProperty.gslDescription[CGlobal.gsLanguage].sTooltip);
                }

                ControlListSet(wTextBox);
            }
            else if (cProperty.gsWForm.ToLower() == "checkbox")
            {
                CheckBox wCheckBox;

                wCheckBox = GetCheckBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                wCheckBox.Visible = true;

                // Only "true" in any letter case checks the box. "1", "yes" or an empty value
                // leave it unchecked.
                if (cProperty.gtyValue.sValue.ToLower() == "true")
                {
                    wCheckBox.Checked = true;
                }
                else
                {
                    wCheckBox.Checked = false;
                }

                if (!_slPropertyListRef.ContainsKey(wCheckBox.Name))
                {
                    _slPropertyListRef.Add(wCheckBox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }

                if (cProperty.gslDescription.ContainsKey(CGlobal.gsLanguage))
                {
                    ttTooltip.SetToolTip(wCheckBox, cProperty.gslDescription[CGlobal.gsLanguage].sTooltip);
                }
                ControlListSet(wCheckBox);
            }
            else if (cProperty.gsWForm.ToLower() == "combobox")
            {
                ComboBox wComboBox;
                wComboBox = GetComboBox(cProperty.gtyPosition.sHor, cProperty.gtyPosition.sVer);
                wComboBox.Visible = true;
                // Re-enabled on every call, so a disable applied to this combo box for an earlier
                // property does not carry over.
                wComboBox.Enabled = true;
                // Items are rebuilt each time from the enumeration named by the value's type, so
                // entries from a previous property never mix in.
                wComboBox.Items.Clear();
                CXMLPrgDescription.CdesEnum EnumList = CXMLPrgDescription.GetEnum(cProperty.gtyValue.sType);
                foreach (CXMLPrgDescription.CdesEnumEntry EnumText in EnumList.EnumList)
                {
                    wComboBox.Items.Add(EnumText.Value);
                }
                // Setting Text after filling the items lets the stored value select or show its
                // entry.
                wComboBox.Text = cProperty.gtyValue.sValue;

                if (!_slPropertyListRef.ContainsKey(wComboBox.Name))
                {
                    _slPropertyListRef.Add(wComboBox.Name, cProperty);
                }
                else
                {
                    MessageBox.Show("Fehler, Windows Form mehrfach definiert: Ver:" + cProperty.gtyPosition.sVer + " Hor: " + cProperty.gtyPosition.sHor);
                }


                if (cProperty.gslDescription.ContainsKey(CGlobal.gsLanguage))
                {
                    ttTooltip.SetToolTip(wComboBox, cProperty.gslDescription[CGlobal.gsLanguage].sTooltip);
                }

                // Uses non-short-circuit &, so both comparisons are always evaluated; the outcome
                // equals &&. With condition "IPC" and GOOSE support switched off, the box stays
                // visible and filled but cannot be edited.
                if ((cProperty.gtyCondition.sCondition == "IPC") & (CGlobal.gxSupportGOOSE == false))
                {
                    wComboBox.Enabled = false;
                }

                // Marked even when disabled, so ControlListEnd keeps it visible.
                ControlListSet(wComboBox);

            }

        }

        /// <summary>
        /// Maps a row/column pair to its label by exact string comparison. Rows run from "1" to
        /// "10" and columns from "1" to "4", so "01", " 1" or "11" do not match. Any unmatched pair
        /// returns a newly created Label that is not on plTop, and each such call creates a
        /// separate label. For example, ("3", "2") returns lblPB_Property_H3_V2, while ("3", "5")
        /// falls through to the new Label.
        /// </summary>
        private Label GetLabel(string sHor, string sVer)
        {
            // The tests run in row-major order and the first match returns. & evaluates both
            // string comparisons, which changes nothing here because neither has side effects.
            if ((sHor == "1") & (sVer == "1"))
            {
                return lblPB_Property_H1_V1;
            }
            if ((sHor == "1") & (sVer == "2"))
            {
                return lblPB_Property_H1_V2;
            }
            if ((sHor == "1") & (sVer == "3"))
            {
                return lblPB_Property_H1_V3;
            }
            if ((sHor == "1") & (sVer == "4"))
            {
                return lblPB_Property_H1_V4;
            }
            if ((sHor == "2") & (sVer == "1"))
            {
                return lblPB_Property_H2_V1;
            }
            if ((sHor == "2") & (sVer == "2"))
            {
                return lblPB_Property_H2_V2;
            }
            if ((sHor == "2") & (sVer == "3"))
            {
                return lblPB_Property_H2_V3;
            }
            if ((sHor == "2") & (sVer == "4"))
            {
                return lblPB_Property_H2_V4;
            }
            if ((sHor == "3") & (sVer == "1"))
            {
                return lblPB_Property_H3_V1;
            }
            if ((sHor == "3") & (sVer == "2"))
            {
                return lblPB_Property_H3_V2;
            }
            if ((sHor == "3") & (sVer == "3"))
            {
                return lblPB_Property_H3_V3;
            }
            if ((sHor == "3") & (sVer == "4"))
            {
                return lblPB_Property_H3_V4;
            }
            if ((sHor == "4") & (sVer == "1"))
            {
                return lblPB_Property_H4_V1;
            }
            if ((sHor == "4") & (sVer == "2"))
            {
                return lblPB_Property_H4_V2;
            }
            if ((sHor == "4") & (sVer == "3"))
            {
                return lblPB_Property_H4_V3;
            }
            if ((sHor == "4") & (sVer == "4"))
            {
                return lblPB_Property_H4_V4;
            }
            if ((sHor == "5") & (sVer == "1"))
            {
                return lblPB_Property_H5_V1;
            }
            if ((sHor == "5") & (sVer == "2"))
            {
                return lblPB_Property_H5_V2;
            }
            if ((sHor == "5") & (sVer == "3"))
            {
                return lblPB_Property_H5_V3;
            }
            if ((sHor == "5") & (sVer == "4"))
            {
                return lblPB_Property_H5_V4;
            }
            if ((sHor == "6") & (sVer == "1"))
            {
                return lblPB_Property_H6_V1;
            }
            if ((sHor == "6") & (sVer == "2"))
            {
                return lblPB_Property_H6_V2;
            }
            if ((sHor == "6") & (sVer == "3"))
            {
                return lblPB_Property_H6_V3;
            }
            if ((sHor == "6") & (sVer == "4"))
            {
                return lblPB_Property_H6_V4;
            }
            if ((sHor == "7") & (sVer == "1"))
            {
                return lblPB_Property_H7_V1;
            }
            if ((sHor == "7") & (sVer == "2"))
            {
                return lblPB_Property_H7_V2;
            }
            if ((sHor == "7") & (sVer == "3"))
            {
                return lblPB_Property_H7_V3;
            }
            if ((sHor == "7") & (sVer == "4"))
            {
                return lblPB_Property_H7_V4;
            }
            if ((sHor == "8") & (sVer == "1"))
            {
                return lblPB_Property_H8_V1;
            }
            if ((sHor == "8") & (sVer == "2"))
            {
                return lblPB_Property_H8_V2;
            }
            if ((sHor == "8") & (sVer == "3"))
            {
                return lblPB_Property_H8_V3;
            }
            if ((sHor == "8") & (sVer == "4"))
            {
                return lblPB_Property_H8_V4;
            }
            if ((sHor == "9") & (sVer == "1"))
            {
                return lblPB_Property_H9_V1;
            }
            if ((sHor == "9") & (sVer == "2"))
            {
                return lblPB_Property_H9_V2;
            }
            if ((sHor == "9") & (sVer == "3"))
            {
                return lblPB_Property_H9_V3;
            }
            if ((sHor == "9") & (sVer == "4"))
            {
                return lblPB_Property_H9_V4;
            }
            // Row 10 is reachable here even though InvisibleBoxes_ only hides rows 1 to 9.
            if ((sHor == "10") & (sVer == "1"))
            {
                return lblPB_Property_H10_V1;
            }
            if ((sHor == "10") & (sVer == "2"))
            {
                return lblPB_Property_H10_V2;
            }
            if ((sHor == "10") & (sVer == "3"))
            {
                return lblPB_Property_H10_V3;
            }
            if ((sHor == "10") & (sVer == "4"))
            {
                return lblPB_Property_H10_V4;
            }
            // The fallback never throws, so SetWForms always receives a usable Label, but the text
            // written to it is not displayed.
            return new Label();
        }
    }
}
