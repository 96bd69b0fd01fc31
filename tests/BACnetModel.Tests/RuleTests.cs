/*
 * Tests the object logic on an analog input whose present value is bounded by minimum and maximum
 * present-value properties, and tests the object-name format check. It covers a single property
 * check with its change list, then the object and device checks, then the name validator. Each
 * test builds its own device, and everything else goes through the static CBacStatic and
 * CBacValCheck entry points.
 */
using System.Collections.Generic;
using BACnetModel;
using BACnetModel.ObjLogicFramework;
using Xunit;

namespace BACnetModel.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The object comes from the device's type factory and is finished and added to the device
        /// before the two bounds are attached, each with the true flag.
        /// </summary>
        private static CConfigBacObj AnalogInput(CConfigBacDev dev, double min, double max)
        {
            CConfigBacObj ai = dev.NewObjectFromType(E_OBJS.ANALOG_INPUT);
            ai.Finish();
            dev.Add(ai);
            ai.Add(new CConfigBacProp(E_PROPS.PROP_MIN_PRES_VALUE, new CRealBacVal(min)), true);
            ai.Add(new CConfigBacProp(E_PROPS.PROP_MAX_PRES_VALUE, new CRealBacVal(max)), true);
            return ai;
        }

        [Fact]
        public void PresentValueOutsideRangeIsClampedByTheChanges()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            CConfigBacObj ai = AnalogInput(dev, 0, 100);
            CBacProp pv = ai[E_PROPS.PROP_PRESENT_VALUE];
            CObjLogic logic = CBacStatic.ObjLogic;

            Assert.Empty(logic.checkProperty(new CRealBacVal(50), pv));

            // 50 lies inside 0..100 and yields no changes, but 150 is above the maximum and yields
            // exactly one change. Executing that change writes the maximum, 100, into the present
            // value.
            List<CChanges> changes = logic.checkProperty(new CRealBacVal(150), pv);
            Assert.Single(changes);
            Assert.True(logic.ExecuteChanges(changes));
            Assert.Equal(100.0, ((CRealBacVal)pv.Value).Get());
        }

        [Fact]
        public void ObjectAndDeviceChecksReportTheOutOfRangeValue()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            CConfigBacObj ai = AnalogInput(dev, 0, 100);
            ((CRealBacVal)ai[E_PROPS.PROP_PRESENT_VALUE].Value).Set(-5.0);

            // -5 is written straight into the value object and bypasses checkProperty, so the
            // object check finds exactly one problem and the device check reports at least one.
            Assert.Single(CBacStatic.ObjLogic.checkObject(ai));
            Assert.NotEmpty(CBacStatic.ObjLogic.checkDevice(dev, new List<string>()));
        }

        [Fact]
        public void ObjectNameCheckRejectsEmptyWrongTypeAndUnprintableNames()
        {
            // The name property is taken from the device object of a fresh device. The cases are a
            // plain name, an empty string, an int instead of a string, and a tab character.
            CBacValCheck.Init();
            CBacProp name = new CConfigBacDev(1, "Dev").get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_OBJECT_NAME];
            Assert.Equal(E_FORMAT_ERRORS.NO_ERROR, CBacValCheck.IsValidValue(name, "Pump-1"));
            Assert.Equal(E_FORMAT_ERRORS.STRING_EMPTY, CBacValCheck.IsValidValue(name, ""));
            Assert.Equal(E_FORMAT_ERRORS.WRONG_TYPE, CBacValCheck.IsValidValue(name, 5));
            Assert.Equal(E_FORMAT_ERRORS.STRING_NONPRINTABLECHARS, CBacValCheck.IsValidValue(name, "Pump\t1"));
        }
    }
}
