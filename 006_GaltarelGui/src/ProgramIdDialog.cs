/*
 * Edits a program identifier of 16 hex digits, held in programId and mirrored in the text box, by
 * tying fixed digit ranges to the dialog's fields: digit 0 is the certified flag, 1–5 the
 * manufacturer, 6–9 the two device class parts, 10–11 the usage, 12–13 the communication channel
 * and 14–15 the model number. The choice lists are read once from SpidData.xml in the executable's
 * folder. Picking or typing a value writes its digits through ReplacePart. UpdateComboBoxes reads
 * every range back with GetDecimalNumber and refreshes all controls; it runs when ProgramId is set
 * and when the id text box or a typed field loses focus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Forms;

namespace Galtarel.Gui
{
    public partial class ProgramIdDialog : Form
    {
        /// <summary>
        /// Every device class loaded from the XML, grouped by category; the device class combo
        /// shows only the subset for the chosen category.
        /// </summary>
        private List<DeviceClassId> DeviceClasses = new List<DeviceClassId>();

        public ProgramIdDialog()
        {
            // Must come before the import, which fills combo boxes that InitializeComponent
            // creates.
            this.InitializeComponent();
            this.ImportSpidDataXml();
        }

        private void okButton_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // Takes the text box contents, which UpdateComboBoxes and ReplacePart keep in step
            // with programId whenever they run.
            this.programId = programIdTextBox.Text;
            this.Close();
        }

        private void cancelButton_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private String programId;
        public String ProgramId
        {
            get
            {
                return this.programId;
            }
            set
            {
                // Assigns the raw value, then lets UpdateComboBoxes normalise it and sync every
                // control.
                this.programIdTextBox.Text = this.programId = value;
                this.UpdateComboBoxes();
            }
        }

        /// <summary>
        /// Normalises the id and pushes each digit range into its control; setting SelectedItem can
        /// raise the SelectedIndexChanged handlers, which write the chosen item's HexNumber back
        /// into the same digits.
        /// </summary>
        private void UpdateComboBoxes()
        {
            // get rid of not hex digits; make upper case and pad
            this.programId
                = new string(
                    this.programIdTextBox.Text
                        .ToUpper()
                        .Where(c => c >= '0' && c <= '9' || c >= 'A' && c <= 'F')
                        .ToArray()
                    ).PadRight(16, '0')
                .SeparateGroups(2, ':');
            // Digits 12–13 are always forced to "04" here, whatever the typed id or channel
            // selection held.
            this.ReplacePart(12, 2, "04");
            this.programIdTextBox.Text = this.programId;

            // update manufacturer
            this.manufacturerComboBox.SelectedItem = this.manufacturerComboBox.Items.Cast<ManufacturerId>()
                .FirstOrDefault(x => x.Number == this.GetDecimalNumber(1, 5, 0));
            // An unknown manufacturer number is left as plain decimal text, so
            // manufacturerComboBox_Leave can still parse it.
            if (this.manufacturerComboBox.SelectedItem == null)
            {
                this.manufacturerComboBox.Text = this.GetDecimalNumber(1, 5, 0);
            }

            // update device class
            var deviceClassNumber = this.GetDecimalNumber(6, 2, 2) + "." + this.GetDecimalNumber(8, 2, 2);
            // Example: digits 6–9 "0A03" give deviceClassNumber "10.03", firstPart 10 and
            // secondPart 3.
            var firstPart = Int32.Parse(this.GetDecimalNumber(6, 2, 2));
            var secondPart = Int32.Parse(this.GetDecimalNumber(8, 2, 2));
            this.deviceClassComboBox.SelectedItem = this.deviceClassComboBox.Items.Cast<DeviceClassId>()
                .FirstOrDefault(x => x.FirstPart == firstPart && x.SecondPart == secondPart);
            if (this.deviceClassComboBox.SelectedItem == null)
            {
                // The item may be filtered out by the current category, so the full list is
                // searched by its "NN.NN" number to still show its name.
                var deviceClass = this.DeviceClasses.FirstOrDefault(x => x.Number == deviceClassNumber);
                if (deviceClass != null)
                {
                    this.deviceClassComboBox.Text = deviceClass.ToString();
                }
                else
                {
                    this.deviceClassComboBox.Text = deviceClassNumber;
                }
            }

            // update usage
            this.usageComboBox.SelectedItem = this.usageComboBox.Items.Cast<BaseId>()
                .FirstOrDefault(x => x.Number == this.GetDecimalNumber(10, 2, 0));
            if (this.usageComboBox.SelectedItem == null)
            {
                this.usageComboBox.Text = this.GetDecimalNumber(10, 2, 0);
            }

            // update communication channel
            this.communicationChannelComboBox.SelectedItem = this.communicationChannelComboBox.Items.Cast<BaseId>()
                .FirstOrDefault(x => x.Number == this.GetDecimalNumber(12, 2, 0));

            this.modelNumberTextBox.Text = this.GetDecimalNumber(14, 2, 0);
            // Only "8" counts as certified; any other first digit clears the box.
            this.certifiedInterfaceCheckBox.Checked = this.GetDecimalNumber(0, 1, 0) == "8";
        }

        /// <summary>
        /// Overwrites length hex digits starting at index with value, after dropping colons,
        /// upper-casing and right-padding value with '0'; the result is regrouped and copied into
        /// the text box.
        /// </summary>
        private void ReplacePart(Int32 index, Int32 length, String value)
        {
            // An empty value or a range that does not fit inside the 16 digits throws
            // ArgumentException.
            if (index < 0 || index >= 16 || length == 0 || length > 16 - index || String.IsNullOrEmpty(value))
            {
                throw new ArgumentException();
            }

            value = value.Replace(":", "").ToUpper().PadRight(length, '0');
            var hexDigits
                = new string(
                    this.programId
                        .ToUpper()
                        .Where(c => c >= '0' && c <= '9' || c >= 'A' && c <= 'F')
                        .ToArray()
                    ).PadRight(16, '0');
            hexDigits = hexDigits.Substring(0, index) + value + hexDigits.Substring(index + length);
            this.programId = hexDigits.SeparateGroups(2, ':');

            this.programIdTextBox.Text = this.programId;
        }

        /// <summary>
        /// Reads hexLength hex digits at index and returns them as a decimal string left-padded
        /// with zeros to resultLength, or null for a bad range. Example: digits 1–5 "0001A" with
        /// resultLength 0 give "26"; digits 8–9 "03" with resultLength 2 give "03".
        /// </summary>
        private String GetDecimalNumber(Int32 index, Int32 hexLength, Int32 resultLength)
        {
            if (index < 0 || index >= 16 || hexLength == 0 || hexLength > 16 - index)
            {
                return null;
            }

            // Non-hex characters such as the colons are dropped, and a short id is padded with '0'
            // to 16 digits, so indexes always count hex digits.
            var hexDigits
                = new string(
                    this.programId
                        .ToUpper()
                        .Where(c => c >= '0' && c <= '9' || c >= 'A' && c <= 'F')
                        .ToArray())
                    .PadRight(16, '0');
            Int32 result;
            if (!Int32.TryParse(hexDigits.Substring(index, hexLength), System.Globalization.NumberStyles.HexNumber, null, out result))
            {
                return null;
            }
            return result.ToString().PadLeft(resultLength, '0');
        }

        private void ImportSpidDataXml()
        {
            try
            {
                var doc = XDocument.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SpidData.xml"));
                this.manufacturerComboBox.Items.AddRange(
                    doc.Root.Element("ManufacturerIDs").Elements("ManufacturerID")
                    .Select(x => new ManufacturerId(x))
                    .OrderBy(x => x.Name)
                    .ToArray());
                // Sorted by Number as strings, then grouped so that each category's classes are
                // adjacent, with categories in the order they first appear.
                this.DeviceClasses.Clear();
                this.DeviceClasses.AddRange(
                    doc.Root.Element("DeviceClasses").Elements("DeviceClass")
                    .Select(x => new DeviceClassId(x))
                    .OrderBy(x => x.Number)
                    .GroupBy(x => x.Category)
                    .SelectMany(x => x)
                    .ToArray());
                // Index 0 stands for all categories; categoryComboBox_SelectedIndexChanged treats
                // it specially.
                this.categoryComboBox.Items.Add("<<< All >>>");
                this.categoryComboBox.Items.AddRange(
                    this.DeviceClasses
                    .GroupBy(x => x.Category)
                    .Select(x => x.Key)
                    .ToArray());
                // Raises categoryComboBox_SelectedIndexChanged, which fills the device class combo
                // with every class.
                this.categoryComboBox.SelectedIndex = 0;
                this.usageComboBox.Items.AddRange(
                    doc.Root.Element("DeviceSubClasses").Elements("DeviceSubClass")
                    .Select(x => new BaseId(x))
                    .ToArray());
                this.communicationChannelComboBox.Items.AddRange(
                    doc.Root.Element("ChannelTypes").Elements("ChannelType")
                    .Select(x => new BaseId(x))
                    .ToArray());
            }
            catch (Exception e)
            {
                // Lists added before the failure stay in their combo boxes; later ones stay empty.
                MessageBox.Show(
                    String.Format(
                        "Cannot load SpidData.xml. You may need to reinstall the application. Error message: \"{0}\"",
                        e.Message),
                    Utils.GetProductName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void categoryComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            this.deviceClassComboBox.Items.Clear();
            // With no category selected (index -1) the device class list is left empty.
            if (this.categoryComboBox.SelectedIndex > 0)
            {
                this.deviceClassComboBox.Items.AddRange(
                    this.DeviceClasses.Where(x => x.Category == this.categoryComboBox.SelectedItem.ToString())
                    .ToArray());
            }
            else if (this.categoryComboBox.SelectedIndex == 0)
            {
                this.deviceClassComboBox.Items.AddRange(this.DeviceClasses.ToArray());
            }
        }

        /// <summary>
        /// One named entry from SpidData.xml; ToString gives the "Name (Number)" text shown in the
        /// combo boxes.
        /// </summary>
        private class BaseId
        {
            /// <summary>
            /// Formats a decimal string as upper-case hex padded to at least length digits; text
            /// that is not an integer gives all zeros. Example: "26" with length 2 gives "1A".
            /// </summary>
            protected static String GetHexNumber(String decimalNumber, Int32 length)
            {
                Int32 number;
                if (!Int32.TryParse(decimalNumber, out number))
                {
                    return new String('0', length);
                }
                return number.ToString("X" + length.ToString());
            }

            public String Name { get; set; }
            public String Number { get; set; }
            public virtual String HexNumber
            {
                get
                {
                    return GetHexNumber(this.Number, 2);
                }
            }

            public override String ToString()
            {
                return String.Format("{0} ({1})", this.Name, this.Number);
            }

            public BaseId(XElement element)
            {
                this.Name = element.Attribute("Name").Value;
                this.Number = element.Attribute("Number").Value;
            }
        }

        private class ManufacturerId : BaseId
        {
            public ManufacturerId(XElement element)
                : base(element)
            {
            }

            /// <summary>
            /// Five hex digits split as "d:dd:dd" to match the grouping; ReplacePart drops the
            /// colons. Example: Number "26" gives "0:00:1A".
            /// </summary>
            public override string HexNumber
            {
                get
                {
                    var t = GetHexNumber(this.Number, 5);
                    return String.Format("{0}:{1}:{2}", t.Substring(0, 1), t.Substring(1, 2), t.Substring(3, 2));
                }
            }
        }

        private class DeviceClassId : BaseId
        {
            /// <summary>
            /// Number must have the form "first.second"; otherwise the split or parse throws and
            /// the whole import is reported as failed.
            /// </summary>
            public DeviceClassId(XElement element)
                : base(element)
            {
                this.Category = element.Attribute("Category").Value;
                String[] parts = this.Number.Split('.');
                this.FirstPart = Int32.Parse(parts[0]);
                this.SecondPart = Int32.Parse(parts[1]);
            }

            public String Category { get; set; }
            /// <summary>
            /// Converts each decimal part separately. Example: "10.3" gives "0A:03", the four
            /// digits for index 6.
            /// </summary>
            public override string HexNumber
            {
                get
                {
                    var t = this.Number.Split('.');
                    return t.Select(x => BaseId.GetHexNumber(x, 2)).Aggregate((l, r) => l + ":" + r);
                }
            }
            public Int32 FirstPart { get; protected set; }
            public Int32 SecondPart { get; protected set; }
        }

        private void manufacturerComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.manufacturerComboBox.SelectedIndex >= 0)
            {
                // Indexes 1–5 take the five manufacturer digits.
                this.ReplacePart(1, 5, (this.manufacturerComboBox.SelectedItem as ManufacturerId).HexNumber);
            }
        }

        private void programIdTextBox_Leave(object sender, EventArgs e)
        {
            this.UpdateComboBoxes();
        }

        private void modelNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets control keys such as Backspace through and swallows every non-digit character
            // typed.
            if (!Char.IsControl(e.KeyChar))
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }

        private void deviceClassComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.deviceClassComboBox.SelectedIndex >= 0)
            {
                this.ReplacePart(6, 4, (this.deviceClassComboBox.SelectedItem as BaseId).HexNumber);
            }
        }

        private void usageComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.usageComboBox.SelectedIndex >= 0)
            {
                this.ReplacePart(10, 2, (this.usageComboBox.SelectedItem as BaseId).HexNumber);
            }
        }

        private void communicationChannelComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.communicationChannelComboBox.SelectedIndex >= 0)
            {
                this.ReplacePart(12, 2, (this.communicationChannelComboBox.SelectedItem as BaseId).HexNumber);
            }
        }

        private void modelNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void modelNumberTextBox_Leave(object sender, EventArgs e)
        {
            // Keeps only the digits; PadLeft(1) turns an empty box into "0" so Parse succeeds.
            // Example: "300" is clamped to 255 and written as "FF".
            var digits = new string(this.modelNumberTextBox.Text.Where(c => c >= '0' && c <= '9').ToArray()).PadLeft(1, '0');
            Int32 modelNumber = Int32.Parse(digits);
            if (modelNumber > 255)
            {
                modelNumber = 255;
            }
            this.ReplacePart(14, 2, modelNumber.ToString("X2"));
            this.UpdateComboBoxes();
        }

        private void certifiedInterfaceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Digit 0 becomes "8" when checked and "9" otherwise.
            this.ReplacePart(0, 1, this.certifiedInterfaceCheckBox.Checked ? "8" : "9");
        }

        private void manufacturerComboBox_Leave(object sender, EventArgs e)
        {
            // Only a plain decimal entry is applied; text of a listed item such as "Name (26)"
            // fails to parse and leaves the id as it is.
            Int32 number;
            if (Int32.TryParse(this.manufacturerComboBox.Text, out number))
            {
                // Example: 26 becomes "0001A" for digits 1–5.
                this.ReplacePart(1, 5, number.ToString("X5"));
                this.UpdateComboBoxes();
            }
        }

        private void deviceClassComboBox_Leave(object sender, EventArgs e)
        {
            String[] parts = this.deviceClassComboBox.Text.Split('.');
            // A single number is taken as the second part with a first part of 0, so "5" writes
            // "00" and "05".
            if (parts.Length == 1)
            {
                parts = new String[] { "0", parts[0] };
            }
            Int32[] numbers = new Int32[2];
            // Item text like "Name (10.03)" splits into parts that fail to parse, so a selected
            // item is not rewritten here.
            if (Int32.TryParse(parts[0], out numbers[0]) && Int32.TryParse(parts[1], out numbers[1]))
            {
                this.ReplacePart(6, 2, numbers[0].ToString("X2"));
                this.ReplacePart(8, 2, numbers[1].ToString("X2"));
                this.UpdateComboBoxes();
            }
        }

        private void usageComboBox_Leave(object sender, EventArgs e)
        {
            Int32 number;
            // Like manufacturerComboBox_Leave, only a plain decimal entry is applied, into digits
            // 10–11.
            if (Int32.TryParse(this.usageComboBox.Text, out number))
            {
                this.ReplacePart(10, 2, number.ToString("X2"));
                this.UpdateComboBoxes();
            }
        }
    }
}
