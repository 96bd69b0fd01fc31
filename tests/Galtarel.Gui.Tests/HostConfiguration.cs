/*
 * Builds the module configuration XML that tests pass to the control, and points the registry
 * value the control reads at a catalogue directory under the repository's stubs folder.
 */
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Galtarel.Gui.Tests
{
    /// <summary>
    /// What the host hands the control: a module configuration with the 200 blob slots of
    /// parameter-id 1 and the _I/_Q channels; and the registry value naming the stand-in catalogue.
    /// </summary>
    internal static class HostConfiguration
    {
        public static string Build()
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><module-configuration><module><common-properties><parameter-list>");
            // Indexes 10 to 209 give the 200 slots, each holding the value '.'.
            for (int i = 10; i < 210; i++)
                sb.AppendFormat("<parameter parameter-id=\"1\" index-in-parent=\"{0}\"><value>.</value></parameter>", i);
            sb.Append("</parameter-list><input-iec-address>%IW0</input-iec-address><output-iec-address>%QW0</output-iec-address></common-properties>");
            sb.Append("<module-list><channel type-name=\"LON_I\"><iec-address>%IW100</iec-address></channel><channel type-name=\"LON_Q\"><iec-address>%QW100</iec-address></channel></module-list>");
            sb.Append("</module></module-configuration>");
            return sb.ToString();
        }

        public static void UseStandInCatalogue()
        {
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary directory until a parent contains stubs. If no parent
            // does, dir ends up null and Path.Combine throws.
            while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\LonWorks", "LonWorks Path", Path.Combine(dir, "stubs", "LCADRF32Lib", "catalogue"));
        }
    }
}
