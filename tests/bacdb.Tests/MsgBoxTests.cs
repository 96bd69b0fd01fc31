/*
 * Drives the modal MsgBox from a test by clicking its buttons automatically. While show() blocks
 * in the box's modal loop, a Windows Forms timer ticks on the same thread, finds the open MsgBox,
 * records its caption and clicks the button with the given text, which closes the box and lets
 * show() return the result. The test then checks the result for each button set, the default
 * caption, and that a custom set rejects an empty button text.
 */
using System.Linq;
using System.Windows.Forms;
using bacdb.GuiElements;
using Xunit;

namespace bacdb.Tests
{
    /// <summary>MsgBox with its button sets: the button the user clicks is returned.</summary>
    public class MsgBoxTests
    {
        /// <summary>
        /// Depth-first search through nested child controls; returns the first Button whose Text
        /// matches exactly, or null when there is none.
        /// </summary>
        static Button Find(Control c, string text)
        {
            foreach (Control child in c.Controls)
            {
                if (child is Button && child.Text == text)
                    return (Button)child;
                Button b = Find(child, text);
                if (b != null)
                    return b;
            }
            return null;
        }

        /// <summary>Shows the box and clicks the button with the given text once it is up.</summary>
        static int ShowAndClick(System.Func<int> show, string button, out string caption)
        {
            string seen = null;
            // A Forms timer fires through the message loop, so its ticks run only while Show's
            // modal loop is pumping messages, every 50 ms.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                MsgBox box = Application.OpenForms.OfType<MsgBox>().FirstOrDefault();
                // Ticks that arrive before the box is visible are ignored and the timer keeps
                // running.
                if (box == null || !box.Visible)
                    return;
                // Stopping first ensures the button is clicked only once, even if another tick is
                // queued.
                t.Stop();
                seen = box.Text;
                // If no button has that text, Find returns null and this line throws inside the
                // tick handler.
                Find(box, button).PerformClick();
            };
            t.Start();
            int result = show();
            t.Dispose();
            caption = seen;
            return result;
        }

        [Fact]
        public void ReturnsTheClickedButton()
        {
            string caption;
            Assert.Equal(MsgBox.ResultSet.NO, ShowAndClick(() => MsgBox.Show("Delete?", "Really delete the device?\nIt has 3 objects.", MsgBox.ButtonSet.YesNo), "No", out caption));
            // The expected caption is "BACnet", not the first argument "Delete?".
            Assert.Equal("BACnet", caption);
            Assert.Equal(MsgBox.ResultSet.YES, ShowAndClick(() => MsgBox.Show("Delete?", null, MsgBox.ButtonSet.YesNo, MsgBox.IconSet.Warning), "Yes", out caption));
            Assert.Equal(MsgBox.ResultSet.OK, ShowAndClick(() => MsgBox.Show("Scan finished."), "OK", out caption));
            MsgBox.ButtonSet three = new MsgBox.ButtonSet("Save", "Discard", "Back");
            // A custom set returns the position of the clicked button counted from zero in the
            // order given, so "Discard" gives 1.
            Assert.Equal(1, ShowAndClick(() => MsgBox.Show("Close", "Unsaved changes", three), "Discard", out caption));
            Assert.Throws<BACnetModel.OblerioInvalidValueException>(() => three.AddButton("", 5));
        }
    }
}
