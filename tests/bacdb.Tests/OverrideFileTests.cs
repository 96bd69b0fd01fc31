/*
 * Tests reading and writing override files and importing and exporting symbol files. SymDevice
 * builds a config device from the symbol data file, and the tests use it as input for the parser
 * and for BacParser. OverrideParser is tested in both directions: it parses synchronously and
 * asynchronously and reports the result through events, and it writes a file that must validate
 * against the schema and parse back. BacParser merges an override file into an existing device,
 * exports override and symbol files, re-imports them, and refuses a symbol file given as an
 * override file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using BACnetModel;
using bacdb.Helper;
using Xunit;

namespace bacdb.Tests
{
    /// <summary>Override files (OverrideParser) and BacParser's import/export of override and symbol files.</summary>
    public class OverrideFileTests
    {
        static CConfigBacDev SymDevice()
        {
            CConfigBacDev dev = new CConfigBacDev("", false);
            using (FileStream fs = File.OpenRead(Path.Combine("Data", "plant.symxml")))
                BacParser.ImportSymXmlFile(dev, fs, "plant.symxml", false);
            return dev;
        }

        [Fact]
        public void ParseFileSyncAndAsync()
        {
            OverrideParser parser = new OverrideParser();
            CConfigBacDev dev = parser.ParseFileSync(Path.Combine("Data", "plant_override.xml"));
            Assert.NotNull(dev.GetObjectByName("Extra"));

            // ParseFile reports through OnParseCompleteHandler, so the event is waited on for at
            // most 5 seconds; the handler stays subscribed, so the event is reset before the
            // second parse.
            var done = new ManualResetEventSlim();
            OverrideParser.ParseCompleteEventArgs result = null;
            parser.OnParseCompleteHandler += (s, e) => { result = e; done.Set(); };
            parser.ParseFile(new MemoryStream(File.ReadAllBytes(Path.Combine("Data", "plant_override.xml"))));
            Assert.True(done.Wait(5000));
            Assert.NotNull(result.Device.GetObjectByName("Extra"));
            Assert.Same(parser, result.Requester);

            // a file that is no override file gives no device and a message
            done.Reset();
            parser.ParseFile(new MemoryStream(Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><other/>")));
            Assert.True(done.Wait(5000));
            // A file whose root is not an override root gives a null device and a message
            // containing the root name "other".
            Assert.Null(result.Device);
            Assert.Contains("other", result.Message);
        }

        [Fact]
        public void WriteFileValidatesAgainstSchemaAndParsesBack()
        {
            CConfigBacDev dev = SymDevice();
            OverrideParser parser = new OverrideParser();
            var done = new ManualResetEventSlim();
            OverrideParser.WriteCompleteEventArgs result = null; byte[] written = null;
            // The written bytes are copied inside the handler; the cast requires the event's
            // stream to be a MemoryStream.
            parser.OnWriteCompleteHandler += (s, e) => { result = e; written = ((MemoryStream)e.Stream).ToArray(); done.Set(); };
            parser.WriteFile(dev, Path.Combine("Data", "override.xsd"), false);
            Assert.True(done.Wait(5000));
            // Error 0 marks success, and writing also sets the device's OverrideDevice.
            Assert.Equal(0, result.Error);
            Assert.NotNull(dev.OverrideDevice);

            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(written));
            doc.Schemas.Add(null, Path.Combine("Data", "override.xsd"));
            // With a null handler, Validate throws on the first schema error, so reaching the next
            // line means the output is valid.
            doc.Validate(null);

            CConfigBacDev back = parser.ParseFileSync(new MemoryStream(written));
            Assert.NotNull(back.GetObjectByName("PLC.Temp"));
        }

        [Fact]
        public void BacParserImportsAndExportsOverrideAndSymbolFiles()
        {
            CConfigBacDev dev = SymDevice();
            Assert.NotNull(dev.SymXmlInfo);
            Assert.NotNull(dev.GetObjectByName("PLC.Pump"));

            // After the import the device has both Extra and PLC.Pump, so the override file is
            // merged into the device rather than replacing it.
            BacParser.ImportOverrideFile(null, new BacParser.ImportFileEventArgs(Path.Combine("Data", "plant_override.xml"), dev));
            Assert.NotNull(dev.GetObjectByName("Extra"));
            Assert.NotNull(dev.GetObjectByName("PLC.Pump"));

            string file = Path.GetTempFileName();
            try
            {
                var e = new BacParser.ExportFileEventArgs(file, BacTools.GenList(dev), false, true);
                BacParser.ExportOverrideFile(null, e);
                CConfigBacDev back = new OverrideParser().ParseFileSync(file);
                Assert.NotNull(back.GetObjectByName("Extra"));
                // The export keeps the fixed creation time from the source data, compared in UTC.
                Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), ((DateTime)back.CreationDateTime).ToUniversalTime());
            }
            finally { File.Delete(file); }

            // With a null path the export goes only to sym.XmlDoc, which is saved to a stream and
            // imported again.
            var sym = new BacParser.ExportFileEventArgs(null, BacTools.GenList(dev), false, false);
            BacParser.ExportSymXmlFile(null, sym);
            Assert.Equal("ElreViaSymbolTable", sym.XmlDoc.DocumentElement.Name);
            CConfigBacDev again = new CConfigBacDev("", false);
            MemoryStream ms = new MemoryStream();
            sym.XmlDoc.Save(ms);
            ms.Position = 0;
            BacParser.ImportSymXmlFile(again, ms, "", false);
            Assert.NotNull(again.GetObjectByName("PLC.Temp"));

            // Importing a symbol file as an override file throws OblerioAppException.
            Assert.Throws<OblerioAppException>(() =>
                BacParser.ImportOverrideFile(null, new BacParser.ImportFileEventArgs(Path.Combine("Data", "plant.symxml"), dev)));
        }
    }
}
