/*
 * Tests for the model layer: editing a device and registering it in the config pool, value
 * validation limits, object display helpers, checks on whether a symbol can map to a property, and
 * change message texts. Helpers build either a device imported from the SymXML file in the Data
 * folder or bare objects whose requested properties get fresh typed values. DeviceEdits clears the
 * shared config pool at its end, after placing a generated device there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BACnetModel;
using BACnetModel.ObjLogicFramework;
using BACnetModel.SymXml;
using Xunit;

namespace bacdb.Tests
{
    /// <summary>Device edits (BacDev), value rules (BacVal), mappings (BacMapping), object helpers (BacObj), change texts.</summary>
    public class ModelTests
    {
        /// <summary>
        /// Each call opens Data/plant.symxml relative to the working directory and imports it into
        /// a new device, so tests never share device state; the using block closes the stream once
        /// the import is done.
        /// </summary>
        static CConfigBacDev SymDevice()
        {
            CConfigBacDev dev = new CConfigBacDev("", false);
            using (FileStream fs = File.OpenRead(Path.Combine("Data", "plant.symxml")))
                BacParser.ImportSymXmlFile(dev, fs, "plant.symxml", false);
            return dev;
        }

        static CBacObj Object(E_OBJS type, uint inst, string name, params E_PROPS[] props)
        {
            CBacObj obj = new CBacObj(type, inst, name);
            foreach (E_PROPS p in props)
                Prop(obj, p);
            return obj;
        }

        /// <summary>
        /// Adds the property, looks it up again by id, then gives it a new value of the type the
        /// factory reports for this object type and property.
        /// </summary>
        static CBacProp Prop(CBacObj obj, E_PROPS id)
        {
            BacObj.AddProperty(obj, id);
            CBacProp prop = obj.PropertyById(id);
            Type t = CBacValFactory.TypeOfBacVal(obj.Type, id);
            // A raw type from the factory is replaced by an unsigned value so the property still
            // holds a value that can be set; Activator needs each other value type to have a
            // parameterless constructor.
            prop.Value = t == typeof(CRawBacVal) ? new CUnsignedBacVal() : (CBacVal)Activator.CreateInstance(t);
            return prop;
        }

        [Fact]
        public void DeviceEdits()
        {
            CConfigBacDev dev = SymDevice();
            BacDev.SetName(dev, "Boiler house");
            Assert.Equal("Boiler house", dev.Name);

            CConfigBacObj extra = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            BacDev.AddObject(dev, extra);
            Assert.Same(extra, dev[extra.Identifier]);
            // Removal returns true, and afterwards the device indexer yields null for that
            // identifier.
            Assert.True(BacDev.RemoveObject(extra, BacDev.E_REMOVEOBJS.NONE));
            Assert.Null(dev[extra.Identifier]);
            // the device object itself is never removed this way
            Assert.False(BacDev.RemoveObject(dev.DeviceObj, BacDev.E_REMOVEOBJS.NONE));

            // The generated device is registered in the config pool under its instance number,
            // which the next assertion reads back.
            CConfigBacDev cfg = BacDev.GenerateConfigDevice(dev, true, false);
            Assert.Same(cfg, BacPool.GetPool(CBacPool.E_POOL.POOL_CONFIG)[cfg.InstNr]);
            Assert.NotNull(cfg.GetObjectByName("PLC.Temp"));
            BacDev.RemoveSymXML(new[] { cfg }, false);
            Assert.Null(cfg.GetObjectByName("PLC.Temp"));
            // Runs only when every earlier assertion passes, so a failure leaves the generated
            // device in the pool.
            BacPool.Clear(BacPool.GetPool(CBacPool.E_POOL.POOL_CONFIG));
        }

        [Fact]
        public void ValueRules()
        {
            CBacObj log = Object(E_OBJS.TRENDLOG, 1, "Log", E_PROPS.PROP_LOG_INTERVAL, E_PROPS.PROP_OBJECT_NAME);
            CBacVal interval = log.PropertyById(E_PROPS.PROP_LOG_INTERVAL).Value;
            Assert.IsType<CUnsignedBacVal>(interval);
            BacVal.SetValue(interval, "100");
            Assert.Equal("100", interval.ToString());
            // With 100 accepted, 50 is rejected as too small for a log interval.
            Assert.Throws<OblerioValueNotAllowedException>(() => BacVal.SetValue(interval, "50"));
            // 0 (COV) only where the object has a COV resubscribe interval
            Assert.Throws<OblerioValueNotAllowedException>(() => BacVal.SetValue(interval, "0"));
            // The same value object accepts 0 after this property is added, so the check looks at
            // the owning object when the value is set.
            Prop(log, E_PROPS.PROP_COV_RESUBSCRIBE_INTERVAL);
            BacVal.SetValue(interval, "0");
            Assert.Equal("0", interval.ToString());

            CBacVal name = log.PropertyById(E_PROPS.PROP_OBJECT_NAME).Value;
            // Exactly 100 characters is accepted and 101 is rejected, which puts the name limit at
            // 100.
            BacVal.SetValue(name, new string('n', 100));
            Assert.Throws<OblerioValueNotAllowedException>(() => BacVal.SetValue(name, new string('n', 101)));
            // a message text has three texts, one string does not say which
            Assert.Throws<SetValueException>(() => BacVal.SetValue(new CMessageStringBacVal(), "Alarm"));
        }

        [Fact]
        public void ObjectHelpers()
        {
            CBacObj ai = Object(E_OBJS.ANALOG_INPUT, 3, "Outside", E_PROPS.PROP_PRESENT_VALUE, E_PROPS.PROP_UNITS);
            BacVal.SetValue(ai.PropertyById(E_PROPS.PROP_PRESENT_VALUE).Value, "21.5");
            // The expected text comes from CRealBacVal's own formatting, so the assertion follows
            // whatever number format that class uses.
            Assert.Equal(new CRealBacVal(21.5).ToString(), BacObj.GetPresentValueStr(ai));
            // An object without these properties gives "-" for the present value and an empty
            // string for the unit.
            Assert.Equal("-", BacObj.GetPresentValueStr(Object(E_OBJS.ANALOG_INPUT, 4, "Bare")));
            Assert.Equal("", BacObj.GetUnitStr(Object(E_OBJS.ANALOG_INPUT, 4, "Bare")));
            Assert.Equal("Present Value", BacTools.BacTranslator(E_PROPS.PROP_PRESENT_VALUE.ToString()));
            // An unknown name is returned unchanged.
            Assert.Equal("NOT_A_NAME", BacTools.BacTranslator("NOT_A_NAME"));
            // The helper resolves a value back to the object that owns it.
            Assert.Same(ai, BacTools.GetBacObj(ai.PropertyById(E_PROPS.PROP_PRESENT_VALUE).Value));
        }

        [Fact]
        public void SymbolVariablesMapOnlyToMatchingDatatypes()
        {
            CConfigBacDev dev = SymDevice();
            CSymVar temp = dev.SymXmlInfo.GetVariableByName("PLC.Temp.Present_Value");
            CSymVar pump = dev.SymXmlInfo.GetVariableByName("PLC.Pump.Present_Value");
            CBacObj remote = Object(E_OBJS.ANALOG_VALUE, 7, "Remote", E_PROPS.PROP_PRESENT_VALUE);
            CBacProp pv = remote.PropertyById(E_PROPS.PROP_PRESENT_VALUE);
            // The temperature symbol's datatype fits an analog present value, and the pump
            // symbol's does not.
            Assert.True(BacMapping.CanCreateClientMap(temp, pv));
            Assert.False(BacMapping.CanCreateClientMap(pump, pv));
        }

        [Fact]
        public void ChangeTexts()
        {
            CBacObj obj = Object(E_OBJS.ANALOG_VALUE, 1, "Temp", E_PROPS.PROP_PRESENT_VALUE);
            CBacProp prop = obj.PropertyById(E_PROPS.PROP_PRESENT_VALUE);
            // The listed numbers appear between angle brackets, followed by a closing semicolon.
            string list = ChangeMsgInterpreter.DecodeMessage(new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE_LIST, prop, new List<ushort> { 3, 5, 7 }));
            Assert.EndsWith("< 3, 5, 7 >;", list);
            Assert.StartsWith("Empty reference in property", list);
            Assert.Equal("Instance number was given during creating the device",
                ChangeMsgInterpreter.DecodeMessage(new CChanges(CChanges.E_MESSAGE.INVALID_INST_NR, prop, null)));
            Assert.Equal("COV increment needs to be at least 0.1 °C.",
                ChangeMsgInterpreter.DecodeMessage(new CChanges(CChanges.E_MESSAGE.COV_INCREMENT, prop, null)));
            // A change made from plain text decodes to exactly that text.
            Assert.Equal("hello", ChangeMsgInterpreter.DecodeMessage(new CChanges("hello")));
            // For a value change, the count 2 appears in the message that reports added elements.
            Assert.Equal("Added 2 elements to value", ChangeMsgInterpreter.DecodeMessage(new CChanges(prop.Value, true, 2)));
        }
    }
}
