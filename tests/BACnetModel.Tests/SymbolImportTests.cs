/*
 * Loads a symbol file from the Data folder next to the test binaries and turns the parser's device
 * description into a configured device. It then checks that symbols became objects of the expected
 * types and of the symbol-file category. Finally it checks that the temperature object's present
 * value is hardwired to the variable with the matching full name.
 */
using System.IO;
using BACnetModel;
using BACnetModel.SymXml;
using Xunit;

namespace BACnetModel.Tests
{
    public class SymbolImportTests
    {
        [Fact]
        public void SymbolFileGivesOneObjectPerMappedSymbol()
        {
            CSymXmlParser parser = new CSymXmlParser(false);
            parser.LoadSymbolFile(Path.Combine("Data", "plant.symxml"));
            // Only the parser's device description is passed; the first and third arguments are
            // null.
            CConfigBacDev dev = CConfigBacDev.CreateDevice(null, parser.CreateDevice(), null);

            CBacObj temp = dev.GetObjectByName("PLC.Temp");
            CBacObj pump = dev.GetObjectByName("PLC.Pump");
            Assert.NotNull(temp);
            Assert.NotNull(pump);
            Assert.Equal(E_OBJS.ANALOG_VALUE, temp.Type);
            Assert.Equal(E_OBJS.BINARY_VALUE, pump.Type);
            Assert.Equal(E_OBJS.LOOP, dev.GetObjectByName("PLC.Loop")?.Type);
            Assert.Equal(CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT, temp.ObjectCategory);

            CConfigBacProp pv = (CConfigBacProp)temp[E_PROPS.PROP_PRESENT_VALUE];
            Assert.True(dev.SymXmlInfo.IsPropertyHardwired(pv));
            Assert.Equal("PLC.Temp.Present_Value", dev.SymXmlInfo.GetHardwiredVariable(pv).FullName);
        }
    }
}
