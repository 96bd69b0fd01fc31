/*
 * Checks that BACnet configuration objects keep their content when they are stored and read back.
 * A whole device goes through XML, single values go through XML or CSV, and a character string
 * goes through the native property contents. Each test builds a value, writes it out, reads it
 * into a fresh object and compares the fields. Two tests guard parsing edge cases: a MAC number
 * too large for six octets must fail quickly with FormatException, and a BBMD entry with a low
 * port must keep that port.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using BACnetModel;
using Xunit;

namespace BACnetModel.Tests
{
    public class DeviceConfigTests
    {
        [Fact]
        public void DeviceConfigurationRoundTripsThroughXml()
        {
            CConfigBacDev dev = new CConfigBacDev(1234, "Boiler");
            // Objects are made by the device from their type, finished, and then added. The name
            // is set after adding, and the lookup by that name still has to find the object after
            // the round trip.
            CConfigBacObj ai = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            ai.Finish();
            dev.Add(ai);
            ai.Name = "Flow temperature";
            ((CConfigBacProp)ai[E_PROPS.PROP_PRESENT_VALUE]).Value = new CRealBacVal(21.5);
            ai.SubscribeCOV = false;
            CConfigBacObj acc = dev.NewObjectFromType(E_OBJS.ACCUMULATOR);
            acc.Finish();
            dev.Add(acc);
            ((CConfigBacProp)acc[E_PROPS.PROP_MAX_PRES_VALUE]).Value = new CUnsignedBacVal(4000000000u);
            dev.IPSettings.IPMode = E_IP_MODE.STATIC_IP;
            dev.IPSettings.IPAddress = IPAddress.Parse("127.0.0.1");
            dev.MSTPSettings.MSTPAddress = 7;
            dev.MSTPSettings.IsConfigured = true;
            dev.BroadcastTable.BroadcastList.Add(new CBBMDSettings(IPAddress.Parse("127.0.0.1"), 47808, IPAddress.Parse("255.255.255.255")));
            // The remote device itself is never stored; only the present value reference of its
            // analog input, instance 3, goes into the mapping.
            CConfigBacDev remote = new CConfigBacDev(55, "Remote");
            CConfigBacObj remoteAi = new CConfigBacObj(E_OBJS.ANALOG_INPUT, 3);
            remoteAi.Finish();
            remote.Add(remoteAi);
            dev.AddClientMapping(new CClientMap(ai[E_PROPS.PROP_PRESENT_VALUE], remoteAi[E_PROPS.PROP_PRESENT_VALUE]));
            CIO_Clamp clamp = new CIO_Clamp();
            clamp.ArticleNumber = "750-430";
            clamp.NumberDIChannel = 8;
            clamp.ClampPosition = 1;
            dev.Add(clamp);

            XmlDocument doc = new XmlDocument();
            XmlNode stored = dev.XMLStoreDevice(doc, false);
            doc.AppendChild(stored);
            Assert.Equal("oblerioDevConfig", stored.Name);

            // The device is read back from the root element that was just appended.
            CConfigBacDev back = CConfigBacDev.XMLRetrieveDevice(doc.DocumentElement, false);

            Assert.Equal("Boiler", back.Name);
            Assert.Equal(1234u, back.InstNr);
            CBacObj obj = back.GetObjectByName("Flow temperature");
            Assert.NotNull(obj);
            Assert.Equal(E_OBJS.ANALOG_VALUE, obj.Type);
            Assert.Equal(21.5, ((CRealBacVal)obj[E_PROPS.PROP_PRESENT_VALUE].Value).Get());
            Assert.False(((CConfigBacObj)obj).SubscribeCOV);
            // The accumulator keeps its default name, so it is looked up by acc.Name.
            Assert.Equal(4000000000u, ((CUnsignedBacVal)back.GetObjectByName(acc.Name)[E_PROPS.PROP_MAX_PRES_VALUE].Value).Get());
            Assert.Equal(E_IP_MODE.STATIC_IP, back.IPSettings.IPMode);
            Assert.Equal("127.0.0.1", back.IPSettings.IPAddress.ToString());
            Assert.Equal(7, back.MSTPSettings.MSTPAddress);
            CBBMDSettings bbmd = Assert.Single(back.BroadcastTable.BroadcastList);
            // The expected address text comes from a second CBBMDSettings built from the same
            // values, so the test does not depend on how Address formats it.
            Assert.Equal(new CBBMDSettings(IPAddress.Parse("127.0.0.1"), 47808, IPAddress.Parse("255.255.255.255")).Address, bbmd.Address);
            int maps = 0;
            foreach (CClientMap m in back.ClientMappingsEnumerator)
            {
                // Assert.Same requires the mapping's local side to be the very property of the
                // object read back.
                Assert.Same(obj[E_PROPS.PROP_PRESENT_VALUE], m.LocalReference);
                Assert.Equal(3u, m.RemotePropRef.ObjectIdentifier.InstanceNr.Get());
                maps++;
            }
            Assert.Equal(1, maps);
            int clamps = 0;
            foreach (CIO_Clamp c in back.GetSortedClampEnumerator(null))
            {
                Assert.Equal("750-430", c.ArticleNumber);
                clamps++;
            }
            Assert.Equal(1, clamps);
        }

        [Fact]
        public void ActionCommandWithAnUnsignedValueAndNoIndexLoadsItsValue()
        {
            CActionCommandBacVal cmd = new CActionCommandBacVal();
            // Analog value instance 4 is used, and no index is set.
            cmd.ObjectID.Set(CObjIdentifierBacVal.CreateIdentifier(E_OBJS.ANALOG_VALUE, 4));
            cmd.Value = new CUnsignedBacVal(7);
            CActionCommandBacVal back = new CActionCommandBacVal();
            back.Set(cmd.XMLSerialize(new XmlDocument())[0]);
            // The unset index stays invalid after the round trip, and the unsigned value 7 is
            // still read.
            Assert.False(back.Index.IsValid);
            Assert.Equal("7", back.Value.ToString());
        }

        [Fact]
        public void ConstrainedUnsignedKeepsValueAndRangeThroughCsv()
        {
            CConstraintUnsignedBacVal val = new CConstraintUnsignedBacVal(0, 10);
            val.Set(5u);
            // back is built with the default constructor, so both the value and the range have to
            // come from the CSV text.
            CConstraintUnsignedBacVal back = new CConstraintUnsignedBacVal();
            back.ImportFromCSV(val.ExportToCSV());
            Assert.Equal(5u, back.Get());
            // 10, the upper end of the range, is still accepted after the import.
            Assert.True(back.CheckValue(10));
        }

        [Fact]
        public void CollectionWithAnEmptyChildExportKeepsItsFieldsThroughCsv()
        {
            CCollectionBacVal list = new CCollectionBacVal((Type)null);
            list.Add(new CNullBacVal());
            list.Add(new CUnsignedBacVal(7));
            // back is given the same shape, a null child and an unsigned 0, so the import only has
            // to fill in values.
            CCollectionBacVal back = new CCollectionBacVal((Type)null);
            back.Add(new CNullBacVal());
            back.Add(new CUnsignedBacVal(0));
            back.ImportFromCSV(list.ExportToCSV());
            // The null child exports an empty field, and the 7 must still land on index 1.
            Assert.Equal(7u, ((CUnsignedBacVal)back[1]).Get());
        }

        [Fact]
        public void CovSubscriptionKeepsItsFieldsThroughCsv()
        {
            CCovSubscriptionBacVal cov = new CCovSubscriptionBacVal();
            cov.Recipient.Recipient = new CRecipientBacVal(new CObjIdentifierBacVal(E_OBJS.DEVICE, 12));
            cov.Recipient.ProcessID = new CUnsignedBacVal(3);
            cov.MonitoredProperty = new CObjPropRefBacVal(new CObjIdentifierBacVal(E_OBJS.ANALOG_VALUE, 4), new CPropIdentifierBacVal((int)E_PROPS.PROP_PRESENT_VALUE));
            cov.IssueConfirmedNotification = new CBoolBacVal(true);
            cov.TimeRemaining = new CUnsignedBacVal(60);
            CCovSubscriptionBacVal back = new CCovSubscriptionBacVal();
            back.ImportFromCSV(cov.ExportToCSV());
            // A second export of the imported object must equal the first, field for field.
            Assert.Equal(cov.ExportToCSV(), back.ExportToCSV());
        }

        [Fact]
        public unsafe void CharStringBuiltFromNativeContentsHoldsItsText()
        {
            // The text holds a non-ASCII letter, so the test checks that this letter is not lost
            // on the way through the native contents.
            tagBACSTAC_PROPERTY_CONTENTS* contents = new CCharStringBacVal("Pump ä1").PropContents;
            CCharStringBacVal back = new CCharStringBacVal(contents);
            // The native block is freed before the asserts, so back has to keep its text without
            // that block.
            CCharStringBacVal.FreePropContents(contents);
            Assert.True(back.IsValid);
            Assert.Equal("Pump ä1", back.Get());
        }

        [Fact]
        public void MacNumberBeyondSixOctetsIsRejectedWithoutHanging()
        {
            // The parse runs on a worker task, so a hang ends the test after 5 seconds instead of
            // blocking it. Record.Exception returns the thrown exception, or null if nothing is
            // thrown.
            Task<Exception> parse = Task.Run(() => Record.Exception(() => new CAddressBacVal("0:72057594037927936")));
            Assert.True(parse.Wait(5000));
            Assert.IsType<FormatException>(parse.Result);
        }

        [Fact]
        public void BroadcastEntryWithALowUdpPortKeepsItsPort()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            dev.BroadcastTable.BroadcastList.Add(new CBBMDSettings(IPAddress.Parse("127.0.0.1"), 0x50, IPAddress.Parse("255.255.255.255")));
            CBroadcastTable back = new CBroadcastTable(dev);
            back.Set(dev.BroadcastTable.XmlSerialize(new XmlDocument()));
            // The address text read back spells port 0x50 as 50.
            Assert.Equal("127.0.0.1:50", Assert.Single(back.BroadcastList).Address);
        }
    }
}
