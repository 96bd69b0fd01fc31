/*
 * Covers program-id range matching, validation warnings for network variables and configuration
 * properties, catalogue filtering with an XML round trip, and opening a catalogue from an explicit
 * directory. The catalogue tests first point the registry at the stubs catalogue. The last test
 * replaces that path with one that does not exist and restores it in a finally block.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using Galtarel.Gui.ResourceData;
using Xunit;

namespace Galtarel.Gui.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ProgramIdMatchesByScope()
        {
            // Manufacturer 00001, device class 0004, usage 00.
            Assert.True(Range.Matches("00:00:00:00:00:00:00:00", "90:00:01:00:04:00:04:01", 0));
            // As the cases show, at scope 3 a pattern differing only in the third byte fails. At
            // scope 1 one differing in the first, third and seventh bytes still passes, and at
            // scope 6 one differing only in the last byte fails.
            Assert.True(Range.Matches("90:00:01:00:00:00:00:00", "90:00:01:00:04:00:04:01", 3));
            Assert.False(Range.Matches("90:00:02:00:00:00:00:00", "90:00:01:00:04:00:04:01", 3));
            Assert.True(Range.Matches("80:00:00:00:04:00:00:00", "90:00:01:00:04:00:04:01", 1));
            Assert.False(Range.Matches("90:00:01:00:04:00:04:02", "90:00:01:00:04:00:04:01", 6));
        }

        [Fact]
        public void ValidationWarnsOfSizeTypeAndNameLength()
        {
            // A 40-byte variable with a 22-character name and no type should raise all three
            // warnings.
            var nv = new NetworkVariable { Name = "nvoAVeryLongNameIndeed", ByteSize = 40 };
            // Validate is called through the Validation.IValidatable interface.
            var warnings = ((Validation.IValidatable)nv).Validate().ToList();
            Assert.Contains(warnings, w => w is TooLargeWarning);
            Assert.Contains(warnings, w => w is NoTypeAssignedWarning);
            Assert.Contains(warnings, w => w is NameTooLongWarning);

            // The property gives no warnings until it is implemented as a network variable, which
            // then yields exactly two.
            var cp = new ConfigurationProperty { Name = "nciLongNameAsProperty", ByteSize = 100 };
            Assert.Empty(cp.Validate());
            cp.ImplementAsNv = true;
            Assert.Equal(2, cp.Validate().Count());
        }

        [Fact]
        public void CatalogueFilterKeepsOnlyNeededItemsAndSurvivesXml()
        {
            HostConfiguration.UseStandInCatalogue();
            Catalog catalog;
            // The catalogue API object is disposed as soon as the model Catalog has been built
            // from it.
            using (var api = new JalriRia.Catalog())
                catalog = new Catalog(api);
            var standard = catalog.GetTypeFile("90:00:01:00:04:00:04:01", 0);
            var request = standard.NetworkVariableTypes.Single(t => t.ProgrammaticName == "SNVT_obj_request");
            // SCPTlocation refers to SNVT_str_asc, an array of 31 characters.
            Assert.Equal(31, standard.ConfigurationPropertyTypes.Single(t => t.ProgrammaticName == "SCPTlocation").Size);
            var profile = catalog.GetFptFile("90:00:01:00:04:00:04:01", 0).FunctionalProfiles.Single();

            // After filtering on one type and one profile, the re-read type file holds only that
            // type, and the re-read profile file holds that profile.
            var filtered = catalog.Filter(new object[] { request, profile });
            var writer = new StringWriter();
            using (var xw = XmlWriter.Create(writer))
                filtered.Serialize(xw);
            var reader = XmlReader.Create(new StringReader(writer.ToString()));
            // Moves the reader onto the Catalog element before the reading constructor is called.
            reader.ReadToFollowing("Catalog");
            var read = new Catalog(reader);

            var typeFile = read.GetTypeFile("90:00:01:00:04:00:04:01", 0);
            Assert.Equal(new[] { "SNVT_obj_request" }, typeFile.NetworkVariableTypes.Select(t => t.ProgrammaticName));
            // The type looked up with 92 and 0 keeps its two children through filtering and
            // serialisation.
            Assert.Equal(2, typeFile.GetNetworkVariableType(92, 0).Children.Count);
            Assert.Equal("SFPTnodeObject", read.GetFptFile("90:00:01:00:04:00:04:01", 0).FunctionalProfiles.Single().ProgrammaticName);
        }

        [Fact]
        public void ReadsCatalogueInItsOwnDirectoryWithoutTheDefaultOne()
        {
            HostConfiguration.UseStandInCatalogue();
            const string key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\LonWorks";
            // The types directory is taken from the catalogue path before the registry value is
            // swapped for a fresh temp path that does not exist.
            string dir = Path.Combine((string)Registry.GetValue(key, "LonWorks Path", null), "types");
            Registry.SetValue(key, "LonWorks Path", Path.Combine(Path.GetTempPath(), "no-lonworks-" + System.Guid.NewGuid().ToString("N")));
            try
            {
                // Opening the catalogue succeeds with dir while the registry names no existing
                // directory, so the registry path is not needed for this read.
                using (var api = new JalriRia.Catalog(dir, true))
                    Assert.Equal("SFPTnodeObject", new Catalog(api).GetFptFile("90:00:01:00:04:00:04:01", 0).FunctionalProfiles.Single().ProgrammaticName);
            }
            finally
            {
                // Runs even when the assertion fails, so later tests get the normal catalogue path
                // back.
                HostConfiguration.UseStandInCatalogue();
            }
        }
    }
}
