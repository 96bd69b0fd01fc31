/*
 * Checks the control's save/reload round trip and the program-id dialog. The first test loads the
 * host configuration, expects slot 10 to hold something other than '.' after saving, and expects
 * that reloading and saving again reproduces the XML exactly. The second test selects a
 * manufacturer and reads back the changed program id.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Galtarel.Gui.Tests
{
    public class MainControlTests
    {
        [Fact]
        public void LoadsAndSavesHostConfiguration()
        {
            HostConfiguration.UseStandInCatalogue();
            using (var control = new MainControl(9, HostConfiguration.Build()))
            {
                string saved = control.GetAppliedXml();
                var blob = XDocument.Parse(saved).Descendants("parameter").First(p => (string)p.Attribute("index-in-parent") == "10");
                Assert.NotEqual(".", blob.Element("value").Value);
                using (var reloaded = new MainControl(9, saved))
                {
                    Assert.Equal(saved, reloaded.GetAppliedXml());
                }
            }
        }

        [Fact]
        public void ProgramIdDialogSetsManufacturerFromSpidData()
        {
            using (var dialog = new ProgramIdDialog { ProgramId = "90:00:00:00:00:00:04:00" })
            {
                var manufacturers = (System.Windows.Forms.ComboBox)typeof(ProgramIdDialog)
                    .GetField("manufacturerComboBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                // The combo box is private, so reflection fetches it. Selecting the entry changes
                // the program id's third byte from 00 to 01.
                manufacturers.SelectedItem = manufacturers.Items.Cast<object>().Single(m => m.ToString().StartsWith("Example manufacturer"));
                Assert.Equal("90:00:01:00:00:00:04:00", dialog.ProgramId);
            }
        }
    }
}
