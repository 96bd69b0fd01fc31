/*
 * Edits the default values of a configuration property in a form. Setting ConfigurationProperty
 * rebuilds the grid, one row per default-value line: name label, editor, unit label. The editors
 * list keeps each line paired with its control. Closing with OK runs Apply, which writes the
 * editor values back in row order; if one fails, the form stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galtarel.Gui
{
    /// <summary>
    /// Edits the default values of a configuration property: one row per default-value line of each
    /// array element, a text box for scaled (or character) values, a list for enumerations.
    /// OK writes the entries back through <see cref="DefaultValueLine.ScaledValue"/>.
    /// </summary>
    public class SelectDefaultValueDialog : Form
    {
        /// <summary>
        /// Three columns mean that every three controls Fill adds make one row, so the label,
        /// editor, unit order of the adds sets the layout.
        /// </summary>
        private readonly TableLayoutPanel valuesPanel = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 3 };
        /// <summary>
        /// Kept in the same order as the rows, so Apply stops on the topmost entry that fails.
        /// </summary>
        private readonly List<KeyValuePair<DefaultValueLine, Control>> editors = new List<KeyValuePair<DefaultValueLine, Control>>();
        private ConfigurationProperty configurationProperty;

        public SelectDefaultValueDialog()
        {
            Text = "Default value";
            Width = 460;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { cancelButton, okButton });
            Controls.Add(valuesPanel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // Apply runs only when the dialog closes with OK, through the button or Enter via
            // AcceptButton. A failed entry cancels the close, but lines above it have already
            // received their new values.
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK && !Apply()) e.Cancel = true; };
        }

        public ConfigurationProperty ConfigurationProperty
        {
            get { return configurationProperty; }
            set
            {
                configurationProperty = value;
                // Assigning a property, even the same one again, discards edits not yet applied
                // and builds fresh editors.
                Fill();
            }
        }

        private void Fill()
        {
            valuesPanel.Controls.Clear();
            // Both are cleared together so that editors never refers to controls that are no
            // longer shown.
            editors.Clear();
            if (configurationProperty == null)
                return;
            Text = string.Format("Default value of {0}", configurationProperty.Name);
            for (int i = 0; i < configurationProperty.DefaultValues.Count; i++)
            {
                foreach (var line in configurationProperty.DefaultValues[i].Lines)
                {
                    Control editor;
                    if (line.Type.Enumeration != null)
                    {
                        var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
                        combo.Items.AddRange(line.Type.Enumeration.Values.Select(v => (object)v.ProgrammaticName).ToArray());
                        // This selects an item only if ScaledValue equals one of the programmatic
                        // names; otherwise the list opens with no selection.
                        combo.SelectedItem = line.ScaledValue;
                        editor = combo;
                    }
                    else
                    {
                        editor = new TextBox { Text = Convert.ToString(line.ScaledValue), Width = 180 };
                    }
                    // The element index appears only for arrays: two elements give "[0] name" and
                    // "[1] name", while a single element shows just the line's name.
                    string name = configurationProperty.DefaultValues.Count > 1 ? string.Format("[{0}] {1}", i, line.ElementName) : line.ElementName;
                    valuesPanel.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left });
                    valuesPanel.Controls.Add(editor);
                    valuesPanel.Controls.Add(new Label { Text = line.Unit, AutoSize = true, Anchor = AnchorStyles.Left });
                    editors.Add(new KeyValuePair<DefaultValueLine, Control>(line, editor));
                }
            }
        }

        /// <summary>
        /// Writes every entry back; an entry that does not convert is marked and keeps the dialog open.
        /// </summary>
        public bool Apply()
        {
            foreach (var pair in editors)
            {
                try
                {
                    var combo = pair.Value as ComboBox;
                    if (combo != null)
                    {
                        // With no item chosen, the line keeps its current value.
                        if (combo.SelectedItem != null)
                            pair.Key.ScaledValue = combo.SelectedItem;
                    }
                    else if (pair.Value.Text.Length > 0)
                    {
                        // An empty text box also leaves the value unchanged. A FormatException or
                        // OverflowException from this assignment is handled below.
                        pair.Key.ScaledValue = pair.Value.Text;
                    }
                }
                catch (FormatException)
                {
                    // Focus moves to the entry that failed, and Apply returns at once, so later
                    // entries are not written.
                    pair.Value.Select();
                    return false;
                }
                catch (OverflowException)
                {
                    pair.Value.Select();
                    return false;
                }
            }
            return true;
        }
    }
}
