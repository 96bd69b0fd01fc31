/*
 * Builds small BACnet models in memory and checks how devices number their objects, how a value
 * change is passed up as events, and how device XML and structured views survive a store and load.
 * Devices written with XMLStoreDevice are put under an oblerioBacnetDevDb root and read in by a
 * CBacNet, whose database pool then holds them.
 */
using System.Collections.Generic;
using System.Xml;
using BACnetModel;
using Xunit;

namespace BACnetModel.Tests
{
    public class ModelTreeTests
    {
        [Fact]
        public void InstanceNumbersFollowTheObjectsOfTheDevice()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            // NewObjectFromType only creates the object; Add places it in the device and gives it
            // the lowest free instance number of its type.
            CConfigBacObj av0 = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            Assert.True(dev.Add(av0));
            CConfigBacObj av1 = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            Assert.True(dev.Add(av1));
            Assert.Equal(0u, av0.InstNr);
            Assert.Equal(1u, av1.InstNr);

            av1.InstNr = 5;
            // With instances 0 and 5 in use, 1 is the lowest free number.
            Assert.Equal(1u, dev.GetNextFreeInstNr(E_OBJS.ANALOG_VALUE));
            // Add refuses an instance number that is already taken.
            Assert.False(dev.Add(new CConfigBacObj(E_OBJS.ANALOG_VALUE, 5)));
            Assert.True(dev.Add(new CConfigBacObj(E_OBJS.ANALOG_VALUE, 1)));
            // Now 0, 1 and 5 are taken, so 2 is next.
            Assert.Equal(2u, dev.GetNextFreeInstNr(E_OBJS.ANALOG_VALUE));
        }

        [Fact]
        public void ValueChangesTravelUpTheModelTree()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            CConfigBacObj av = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            av.Finish();
            dev.Add(av);
            List<ObjectChgEventArgs> objEvents = new List<ObjectChgEventArgs>();
            // The handlers are attached after setup, so only the value change below is counted.
            av.ObjectChanged += (s, e) => objEvents.Add(e);
            int devEvents = 0;
            dev.DeviceChanged += (s, e) => devEvents++;

            CBacProp pv = av[E_PROPS.PROP_PRESENT_VALUE];
            ((CRealBacVal)pv.Value).Set(12.5);

            // One Set can raise more than one event, so the test checks the last.
            ObjectChgEventArgs last = objEvents[objEvents.Count - 1];
            Assert.Equal(CBacObj.E_MODIFICATION.PROPVALUES, last.Reason);
            Assert.Same(pv, last.InnerSender);
            // The object event wraps the property's own event, which gives VALUE as its reason.
            Assert.Equal(PropertyChgEventArgs.E_MODIFICATION.VALUE, ((PropertyChgEventArgs)last.InnerEvent).Reason);
            Assert.True(pv.IsModifiedAll);

            dev.Name = "Renamed";
            // A rename raises DeviceChanged on the device.
            Assert.True(devEvents > 0);
            Assert.Equal("Renamed", dev.Name);
        }

        [Fact]
        public void NetworkImportPutsTheDevicesIntoTheDatabasePool()
        {
            CConfigBacDev dev = new CConfigBacDev(77, "Chiller");
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("oblerioBacnetDevDb");
            doc.AppendChild(root);
            root.AppendChild(dev.XMLStoreDevice(doc, false));

            CBacNet net = new CBacNet("Site");
            List<CBacDev> added = new List<CBacDev>();
            // DevicesAdded can be null, so only events that carry it are collected.
            net.DatabasePool.PoolChanged += (s, e) => { if (e.DevicesAdded != null) added.AddRange(e.DevicesAdded); };

            Assert.True(net.ImportXml(root));
            Assert.Equal(1, net.DatabasePool.Count);
            CBacDev imported = net.DatabasePool.get_DeviceByName("Chiller");
            Assert.NotNull(imported);
            Assert.Equal(77u, imported.InstNr);
            Assert.Contains(imported, added);
            // A device read into the pool has the pool as its parent.
            Assert.Same(net.DatabasePool, imported.Parent);
        }

        [Fact]
        public void StructuredViewIsStoredAndLoadedWithItsObjectReferences()
        {
            CConfigBacDev dev = new CConfigBacDev(77, "Chiller");
            CConfigBacObj av = dev.NewObjectFromType(E_OBJS.ANALOG_VALUE);
            dev.Add(av);
            av.Name = "Supply";
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("oblerioBacnetDevDb");
            doc.AppendChild(root);
            root.AppendChild(dev.XMLStoreDevice(doc, false));
            CBacNet net = new CBacNet("Site");
            Assert.True(net.ImportXml(root));
            CBacObj supply = net.DatabasePool.get_DeviceByName("Chiller").GetObjectByName("Supply");

            CStructuredModel model = new CStructuredModel(net.DatabasePool);
            CStructuredNode folder = model.CreateNode("Plant room");
            model.RootNode.Add(folder);
            // The structured node holds a reference to the pooled object, not its name.
            folder.Add(model.CreateNode(supply));
            XmlDocument stored = model.CreateXmlDocument();
            // the file writer puts the XML declaration in front, as LoadXml expects
            stored.InsertBefore(stored.CreateXmlDeclaration("1.0", "utf-8", null), stored.DocumentElement);

            CStructuredModel loaded = new CStructuredModel(net.DatabasePool);
            // The loaded model resolves the stored references against the same pool, so the node's
            // value is the identical object.
            Assert.True(loaded.LoadXml(stored));
            CStructuredNode loadedFolder = loaded.RootNode[0];
            Assert.Equal("Plant room", loadedFolder.Name);
            Assert.Same(supply, loadedFolder[0].Value);
        }
    }
}
