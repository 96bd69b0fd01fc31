/*
 * Loads EDE device descriptions with their state-text files through the parsers, checks the
 * devices and objects they build, and writes the files out again to read them back. Input comes
 * from CSV and symbol files under the Data folder of the working directory. Three tests write a
 * changed copy of a data file to a temporary file so that one line differs, either an unknown
 * terminal code or a blank line after the header.
 */
using System.Collections.Generic;
using System.IO;
using BACnetModel;
using BACnetModel.EDE;
using Xunit;

namespace BACnetModel.Tests
{
    public class EdeTests
    {
        /// <summary>
        /// Paths are relative, so the Data folder must sit in the test run's working directory.
        /// </summary>
        private static string Data(string name) { return Path.Combine("Data", name); }

        [Fact]
        public void EdeImportCreatesTheConfiguredDeviceWithTerminalObjects()
        {
            COblerioEdeParser parser = new COblerioEdeParser();
            // E_OK means the EDE file and its state-text file both loaded.
            Assert.Equal(CEDEParser.E_ERROR_CODE.E_OK, parser.LoadDocuments(Data("plant_EDE.csv"), Data("plant_states.csv"), false));
            List<CConfigBacDev> devs = parser.CreateDevices();

            // Assert.Single fails unless the file yields exactly one device, and returns that
            // device.
            CConfigBacDev dev = Assert.Single(devs);
            Assert.Equal(300u, dev.InstNr);
            Assert.Equal("Controller", dev.Name);
            CBacObj sp = dev.GetObjectByName("Setpoint");
            Assert.Equal(E_OBJS.ANALOG_VALUE, sp.Type);
            // The present value of an analog value is a real, so the cast to CRealBacVal must
            // hold.
            Assert.Equal(21.0, ((CRealBacVal)sp[E_PROPS.PROP_PRESENT_VALUE].Value).Get());
            Assert.NotNull(sp[E_PROPS.PROP_PRIORITY_ARRAY]);
            Assert.Equal("DEGREES_CELSIUS", sp[E_PROPS.PROP_UNITS].Value.ToString());
            CBacObj mode = dev.GetObjectByName("Mode");
            // The multi-state object takes its state count from the state-text file.
            Assert.Equal(3u, ((CUnsignedBacVal)mode[E_PROPS.PROP_NUMBER_OF_STATES].Value).Get());

            // terminal 750-430 at position 1 brings 8 binary inputs; channel 2 is the door contact
            CBacObj door = dev.GetObjectByName("Door contact");
            Assert.Equal(E_OBJS.BINARY_INPUT, door.Type);
            // UintToInst takes the instance part of the hardware identifier, which here is the
            // terminal channel.
            Assert.Equal(2u, CObjIdentifierBacVal.UintToInst(door.HardwareIdentifier));
            int inputs = 0;
            // Enumerating the device yields all of its objects, so the count covers every binary
            // input it has.
            foreach (CBacObj o in dev)
                if (o.Type == E_OBJS.BINARY_INPUT) inputs++;
            Assert.Equal(8, inputs);
        }

        [Fact]
        public void EdeRowNamingASymbolConfiguresTheSymbolObject()
        {
            // This parser gets a symbol file, so EDE rows naming a symbol are tied to it; no
            // state-text file is passed.
            COblerioEdeParser parser = new COblerioEdeParser(Data("plant.symxml"));
            parser.LoadDocuments(Data("plant_sym_EDE.csv"), null, false);
            CConfigBacDev dev = Assert.Single(parser.CreateDevices());

            CConfigBacObj temp = (CConfigBacObj)dev.GetObjectByName("Boiler temperature");
            Assert.Equal(CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT, temp.ObjectCategory);
            Assert.Equal("PLC.Temp", temp.SymXmlName);
            // The instance number comes from the EDE row.
            Assert.Equal(7u, temp.InstNr);
            // The second symbol is also found under its own symbol name.
            Assert.NotNull(dev.GetObjectByName("PLC.Pump"));
        }

        [Fact]
        public void EdeConfigParserCreatesGenericDevices()
        {
            // This parser builds plain CBacDev devices rather than configured ones.
            CEDEConfigParser parser = new CEDEConfigParser();
            parser.LoadDocuments(Data("plant_EDE.csv"), Data("plant_states.csv"), false);
            List<CBacDev> devs = parser.CreateDevices();
            CBacDev dev = Assert.Single(devs);
            Assert.Equal(300u, dev.InstNr);
            Assert.Equal(E_OBJS.MULTISTATE_VALUE, dev.GetObjectByName("Mode").Type);
        }

        [Fact]
        public void UnknownTerminalInEdeFileIsReported()
        {
            string file = Path.GetTempFileName();
            // The terminal code is replaced, so the file names a terminal the parser does not
            // know.
            File.WriteAllText(file, File.ReadAllText(Data("plant_EDE.csv")).Replace("750-430_1_2", "999-999_1_2"));
            COblerioEdeParser parser = new COblerioEdeParser();
            parser.LoadDocuments(file, Data("plant_states.csv"), false);
            // Loading still goes through; the unknown terminal only fails in CreateDevices, with
            // the terminal exception.
            Assert.Throws<BACnetModel.Terminal.OblerioTermException>(() => parser.CreateDevices());
            File.Delete(file);
        }

        [Fact]
        public void BlankLineAfterTheEdeHeaderIsAccepted()
        {
            string file = Path.GetTempFileName();
            // The replace matches only a CRLF line ending after the header line.
            File.WriteAllText(file, File.ReadAllText(Data("plant_EDE.csv")).Replace("VERSION_OF_LAYOUT;2\r\n", "VERSION_OF_LAYOUT;2\r\n\r\n"));
            COblerioEdeParser parser = new COblerioEdeParser();
            Assert.Equal(CEDEParser.E_ERROR_CODE.E_OK, parser.LoadDocuments(file, Data("plant_states.csv"), false));
            Assert.NotNull(Assert.Single(parser.CreateDevices()).GetObjectByName("Setpoint"));
            File.Delete(file);
        }
    }
}

namespace BACnetModel.Tests
{
    public class EdeExportTests
    {
        [Fact]
        public void ExportWritesEdeStateUnitAndTypeFilesThatReadBack()
        {
            CEDEParser parser = new CEDEParser();
            parser.LoadDocuments(Path.Combine("Data", "plant_EDE.csv"), Path.Combine("Data", "plant_states.csv"), false);
            string folder = Path.Combine(Path.GetTempPath(), "ede" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                CEDEStreamer streamer = new CEDEStreamer();
                // The streamer writes out the document that the parser built.
                streamer.SetDocument(parser.GetDocument());
                streamer.Folder = folder;
                streamer.ExportEde = true;
                streamer.ExportStates = true;
                streamer.ExportUnitTexts = true;
                streamer.ExportObjTypes = true;
                // With all four flags set, CreateFiles writes the EDE, state, unit and object-type
                // files into the folder.
                Assert.True(streamer.CreateFiles(true));

                Assert.Contains("DEGREES_CELSIUS", File.ReadAllText(streamer.ExportEdeUnitFilePath));
                Assert.Contains("MULTISTATE_VALUE", File.ReadAllText(streamer.ExportEdeObjTypeFilePath));

                // A fresh parser reads the written EDE and state files, checking that the export
                // is readable as input.
                CEDEParser again = new CEDEParser();
                Assert.Equal(CEDEParser.E_ERROR_CODE.E_OK, again.LoadDocuments(streamer.ExportEdeFilePath, streamer.ExportEdeStatesFilePath, false));
                List<string> names = new List<string>();
                foreach (CEDEObject o in again.GetDocument().Objects)
                    names.Add(o.ObjectName);
                // objects are written ordered by type: value, input, device, multi-state
                Assert.Equal(new[] { "Setpoint", "Door contact", "Controller", "Mode" }, names);
                // State texts are looked up by their reference key in the document.
                Assert.Equal("Cool", again.GetDocument()["1"].Texts[2]);
            }
            finally
            {
                // The finally block removes the whole export folder even when an assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
