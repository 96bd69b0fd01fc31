/*
 * Runs the merger program's entry point in-process with command-line style argument arrays and
 * inspects the XML device it writes. Each test instance gets its own temporary directory, created
 * in the constructor and deleted recursively in Dispose, so out.xml never carries over between
 * tests. The assembly-wide attribute turns off parallel test runs for the whole test assembly,
 * which the other classes rely on because they share static services and the simulated network.
 * The tests check that symbol and override inputs are merged, that either input alone is enough,
 * how the creation time is set, and which argument errors return -1.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bacdb.Tests
{
    /// <summary>003 BacNetObjectMerger: SYM_XML ORI_Override.xml OUT_Override.xml [UseOldUtcTime]</summary>
    public class MergerTests : IDisposable
    {
        /// <summary>
        /// A Guid in "N" format is 32 hex digits with no hyphens, so each instance gets a distinct
        /// directory name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "merger" + Guid.NewGuid().ToString("N"));
        public MergerTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        static int Run(params string[] args)
        {
            // EntryPoint is the loaded assembly's Main; invoking it with a null target works
            // because Main is static.
            MethodInfo main = Assembly.Load("BacNetObjectMerger").EntryPoint;
            // The string array is wrapped in an object array so it is passed as Main's single
            // parameter instead of being spread into separate arguments; the cast requires Main to
            // return int.
            return (int)main.Invoke(null, new object[] { args });
        }

        string Out { get { return Path.Combine(dir, "out.xml"); } }

        static XmlElement Device(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc.DocumentElement;
        }

        static int CountObjects(XmlElement dev, string name)
        {
            // The XPath counts every n element whose v attribute equals the name, at objects/any
            // child/p/n below the root, so 1 means exactly one object of that name.
            return dev.SelectNodes("objects/*/p/n[@v='" + name + "']").Count;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MergesSymbolAndOverrideFile(bool useOldUtcTime)
        {
            // The optional fourth argument "UseOldUtcTime" is the only difference between the two
            // theory cases.
            int rc = useOldUtcTime ? Run(Path.Combine("Data", "plant.symxml"), Path.Combine("Data", "plant_override.xml"), Out, "UseOldUtcTime")
                                   : Run(Path.Combine("Data", "plant.symxml"), Path.Combine("Data", "plant_override.xml"), Out);
            Assert.Equal(0, rc);
            XmlElement dev = Device(Out);
            Assert.Equal("configDevice", dev.Name);
            Assert.Equal(1, CountObjects(dev, "PLC.Temp"));   // from the symbol file
            Assert.Equal(1, CountObjects(dev, "PLC.Pump"));
            Assert.Equal(1, CountObjects(dev, "Extra"));      // from the override file
            // With UseOldUtcTime the created attribute must equal the fixed time carried by the
            // inputs; without it, it must be within five minutes of the current UTC time.
            DateTime created = DateTime.Parse(dev.GetAttribute("created")).ToUniversalTime();
            if (useOldUtcTime)
                Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), created);
            else
                Assert.True(DateTime.UtcNow - created < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void OneInputIsEnough()
        {
            // A missing override file still gives return code 0 and a device built from the symbol
            // file alone.
            Assert.Equal(0, Run(Path.Combine("Data", "plant.symxml"), Path.Combine(dir, "missing.xml"), Out));
            Assert.Equal(1, CountObjects(Device(Out), "PLC.Temp"));
            Assert.Equal(0, Run(Path.Combine(dir, "missing.symxml"), Path.Combine("Data", "plant_override.xml"), Out));
            Assert.Equal(1, CountObjects(Device(Out), "Extra"));
            // PLC.Temp is gone after the second run, so the output file is rewritten from scratch
            // rather than merged with the earlier output.
            Assert.Equal(0, CountObjects(Device(Out), "PLC.Temp"));
        }

        [Fact]
        public void ArgumentErrorsReturnMinusOne()
        {
            // Two arguments and five arguments both give -1, so only three or four arguments are
            // accepted.
            Assert.Equal(-1, Run("a", "b"));
            Assert.Equal(-1, Run("a", "b", Out, "UseOldUtcTime", "e"));
            Assert.Equal(-1, Run(Path.Combine(dir, "no.symxml"), Path.Combine(dir, "no.xml"), Out));
            // an override file that fails to import writes no half-merged device
            File.WriteAllText(Path.Combine(dir, "bad.xml"), "<?xml version=\"1.0\"?><other/>");
            Assert.Equal(-1, Run(Path.Combine("Data", "plant.symxml"), Path.Combine(dir, "bad.xml"), Out));
            // Out cannot be left over from an earlier test because the directory is new for each
            // instance.
            Assert.False(File.Exists(Out));
        }
    }
}
