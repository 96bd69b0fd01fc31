using BACnetModel;
using log4net;
using Evvebex.BACnet.BamCli;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BACnetModel.SymXml;

namespace bacdb
{
    /// <summary>
    /// Collection of methods to facilitate working with BACnet devices
    /// </summary>
    public static class BacDev
    {
        /// <summary>If true, a device is scanned when it changes from offline to online</summary>
        public static bool OfflineOnlineScan;

        /// <summary>Enumeration of available add object flags</summary>
        [FlagsAttribute]
        public enum E_ADDOBJS
        {
            /// <summary>Only add, no replace, do not preserve device information</summary>
            NONE = 0,
            /// <summary>Clear present scanned object list (only used in scan_pool)</summary>
            CLEAR = (1 << 0),
            /// <summary>Preserve device information (only used in scan_pool)</summary>
            PRESERVEDEVICE = (1 << 1),
        };
        /// <summary>Enumeration of remove flags</summary>
        [FlagsAttribute]
        public enum E_REMOVEOBJS
        {
            /// <summary>Simply remove all specified objects</summary>
            NONE = 0,
            /// <summary>Check for sym.xml mappings</summary>
            CHECKSYMXML = (1 << 0),
            /// <summary>Ask user whether to remove sym.xml mappings</summary>
            ASKUSER = (1 << 1)
        }

        /// <summary>
        /// Adds an object to a device
        /// </summary>
        /// <param name="dev">device object must point to a valid device</param>
        /// <param name="obj">object object must point to a valid object</param>
        public static void AddObject(CBacDev dev, CBacObj obj)
        {
            _log_auto.Info("public static void AddObject(CBacDev dev, CBacObj obj)");
            // A failed add is only logged; the caller gets no result.
            if (!dev.Add(obj))
            {
                log.Warn("Error adding object " + obj + " to device " + dev);
            }
        }
        /// <summary>
        /// Adds an object to a device with add flags
        /// </summary>
        /// <param name="dev">device object must point to a valid device</param>
        /// <param name="obj">object object must point to a valid object</param>
        /// <param name="flags">flags add object flags</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if dev is null</exception>
        public static void AddObject(CBacDev dev, CBacObj obj, E_ADDOBJS flags)
        {
            _log_auto.Info("public static void AddObject(CBacDev dev, CBacObj obj, E_ADDOBJS flags)");
            AddObjects(dev, BacTools.GenSingleObjList(obj), flags);
        }
        /// <summary>
        /// Adds multiple objects to a device
        /// </summary>
        /// <param name="dev">device object must point to a valid device</param>
        /// <param name="objList">objList must point to a valid list</param>
        /// <param name="flags">flags add object flags</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if objList or dev is null</exception>
        public static void AddObjects(CBacDev dev, List<CBacObj> objList, E_ADDOBJS flags)
        {
            _log_auto.Info("public static void AddObjects(CBacDev dev, List<CBacObj> objList, E_ADDOBJS flags)");
            if(dev == null || objList == null)
            {
                throw new OblerioMissingValueException("dev and objList cannot be null");
            }
            // Each flag is tested as a separate bit and passed to the device as its own boolean.
            dev.Add(objList, (flags & E_ADDOBJS.CLEAR) > 0, (flags & E_ADDOBJS.PRESERVEDEVICE) > 0);
        }
        /// <summary>
        /// Removes an object from the device
        /// </summary>
        /// <param name="obj">obj must point to a valid object</param>
        /// <param name="flags">flags defines what behaviour to apply when removing the object from its device</param>
        /// <returns></returns>
        public static bool RemoveObject(CBacObj obj, E_REMOVEOBJS flags)
        {
            _log_auto.Info("public static bool RemoveObject(CBacObj obj, E_REMOVEOBJS flags)");
            if(obj == null)
            {
                throw new OblerioMissingValueException("obj cannot be null");
            }
            return RemoveObjects(BacTools.GenSingleObjList(obj), flags);
        }
        /// <summary>
        /// Removes objects from their devices
        /// </summary>
        /// <param name="objs">objs must point to a list of objects with valid objects</param>
        /// <param name="flags">flags defines what behaviour to apply when removing the object from its device</param>
        /// <returns>true if all objects were removed, false otherwise</returns>
        public static bool RemoveObjects(List<CBacObj> objs, E_REMOVEOBJS flags)
        {
            _log_auto.Info("public static bool RemoveObjects(List<CBacObj> objs, E_REMOVEOBJS flags)");
            if(objs == null)
            {
                throw new OblerioMissingValueException("objs cannot be null");
            }
            // Becomes true as soon as any single device Remove call succeeds, so a true result
            // does not mean every object was removed.
            bool b = false;
            bool do_check = false;
            // do_check carries the result of the list-wide mapping check, asking the user only
            // when ASKUSER is also set; when it is false no object is kept back for its mapping.
            if ((flags & E_REMOVEOBJS.CHECKSYMXML) > 0)
            {
                do_check = BacMapping.CheckForSymXmlMappings(objs, (flags & E_REMOVEOBJS.ASKUSER) > 0);
            }
            CBacDev last_dev = null;
            List<CBacObj> mem = new List<CBacObj>();
            // Objects are collected per parent device and removed in one call per run; a run ends
            // when the parent changes, so a list ordered by device gives one Remove call per
            // device.
            foreach (CBacObj ob in objs)
            {
                // The first object sets the current device; an object whose Parent is not a
                // CBacDev leaves last_dev null, so the next object starts a new run again.
                if (last_dev == null)
                {
                    last_dev = ob.Parent as CBacDev;
                }
                else if (last_dev != ob.Parent)
                {
                    // Flushes the objects gathered for the previous device before switching; an
                    // empty run makes no Remove call.
                    if (mem.Count > 0 && last_dev.Remove(mem))
                    {
                        b = true;
                    }
                    last_dev = ob.Parent as CBacDev;
                    mem.Clear();
                }
                // Device objects are always skipped: a device is never removed through this
                // method, even if it is in the list.
                if (ob.Type != BACnetModel.E_OBJS.DEVICE)
                {
                    // When mapping checking is on and this object has a sym.xml mapping, it is
                    // kept on the device; otherwise it is queued for removal.
                    if (!(do_check && BacMapping.CheckForSymXmlMappings(ob, false)))
                    {
                        mem.Add(ob);
                    }
                }
            }
            // Flushes the last run, which the loop never removes itself because removal only
            // happens on a parent change.
            if (mem.Count > 0 && last_dev != null && last_dev.Remove(mem))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// Removes the symbolic xml information from the object lists
        /// </summary>
        /// <param name="iels">iels must point to a valid list of BACnet elements of devices and objects</param>
        public static void RemoveSymXML(IEnumerable<IBacElement> iels, bool bRemovePrefix)
        {
            _log_auto.Info("public static void RemoveSymXML(IEnumerable<IBacElement> iels)");
            if(iels == null)
            {
                throw new OblerioMissingValueException("iels list cannot be null");
            }
            foreach (IBacElement iel in iels)
            {
                // Elements that are not config devices are ignored.
                if (iel is CConfigBacDev)
                {
                    CConfigBacDev cfgdev = (CConfigBacDev)iel;
                    // Serializing and deserializing produces a detached copy of the configured
                    // device, so the mapped objects can be taken out without touching cfgdev.
                    XmlDocument doc = cfgdev.XMLSerialize(bRemovePrefix, false);
                    CConfigBacDev fromXml = (CConfigBacDev)CConfigBacDev.XMLDeserialize(doc.FirstChild);
                    if (fromXml != null && fromXml.ObjNameMap != null)
                    {
                        // Every object named in the name map is removed from the copy; entries
                        // whose object is not present are skipped.
                        foreach (KeyValuePair<string, CObjIdentifierBacVal> p in fromXml.ObjNameMap)
                        {
                            CBacObj ob = fromXml.GetObject(p.Value);
                            if (ob != null)
                            {
                                fromXml.Remove(ob);
                            }
                        }
                    }
                    // The device is rebuilt from its scanned device with no symbolic file and the
                    // stripped copy as override, and the result is written back into cfgdev.
                    CConfigBacDev new_dev = CreateDevice(cfgdev.DevSpace.Scan, null, fromXml);
                    cfgdev.Set(new_dev, bRemovePrefix);
                }
            }
        }
        /// <summary>
        /// Adds a symbolic xml information to an object list
        /// </summary>
        /// <param name="dev">device dev must point to a valid device</param>
        /// <param name="symXml">symXml must point to a valid symbolic xml information</param>
        public static void AddSymXml(CConfigBacDev dev, CSymXmlInfo symXml, bool bRemovePrefix)
        {
            _log_auto.Info("public static void AddSymXml(CConfigBacDev dev, CSymXmlInfo symXml)");
            if(dev == null || symXml == null)
            {
                throw new OblerioMissingValueException("The devices must not be null");
            }
            // create a clone
            XmlDocument doc = dev.XMLSerialize(bRemovePrefix, false);
            dev.OverrideDevice = (CConfigBacDev) CConfigBacDev.XMLDeserialize(doc.FirstChild);
            // The name map is built against dev before the rebuild, which reads the symbolic
            // device from symXml.
            symXml.CreateIntMapRefNameMap(dev);
            CConfigBacDev new_dev = CreateDevice(dev.DevSpace.Scan, symXml, dev.OverrideDevice);
            dev.Set(new_dev, bRemovePrefix);
        }
        /// <summary>
        /// Adds a symbolic xml information to an object list
        /// </summary>
        /// <param name="dev">dev must point to a valid config device</param>
        /// <param name="symDev">symDev must point to a valid symbolic xml information</param>
        public static void AddSymXml(CConfigBacDev dev, CConfigBacDev symDev, bool bRemovePrefix)
        {
            _log_auto.Info("public static void AddSymXml(CConfigBacDev dev, CConfigBacDev symDev)");
            if (dev == null || symDev == null)
            {
                throw new OblerioMissingValueException("The devices must not be null");
            }
            AddSymXml(dev, symDev.SymXmlInfo, bRemovePrefix);
        }
        /// <summary>
        /// Removes the override information from the config device
        /// </summary>
        /// <param name="dev">dev must point to a valid config device</param>
        public static void RemoveOverrideFile(CConfigBacDev dev, bool bRemovePrefix)
        {
            _log_auto.Info("public static void RemoveOverrideFile(CConfigBacDev dev)");
            if (dev == null)
            {
                throw new OblerioMissingValueException("The device must not be null");
            }
            // Rebuilt from the scanned device and the current symbolic file only; passing no
            // override device drops the override layer.
            CConfigBacDev dst = CreateDevice(dev.DevSpace.Scan, dev.SymXmlInfo, null);
            dev.Set(dst, bRemovePrefix);
        }
        /// <summary>
        /// Sets the device information
        /// </summary>
        /// <param name="dest">dest must point to a valid device</param>
        /// <param name="source">source must point to a valid device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if dest or source is null</exception>
        public static void SetDevice(CConfigBacDev dest, CConfigBacDev source, bool bRemovePrefix)
        {
            _log_auto.Info("public static void SetDevice(CConfigBacDev dest, CConfigBacDev source)");
            if (dest == null || source == null)
            {
                throw new OblerioMissingValueException("dest or source cannot be null");
            }
            dest.Set(source, bRemovePrefix);
        }
        /// <summary>
        /// Sets the device information
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        public static void SetDevInfo(CBacDev dev, CDevInfo info)
        {
            _log_auto.Info("public static void SetDevInfo(CBacDev dev, CDevInfo info)");
            dev.DeviceInfo = info;
        }
        /// <summary>
        /// Sets the monitored values of the property
        /// </summary>
        /// <param name="prop">prop must point to a valid property</param>
        /// <param name="val">val contains new monitored values</param>
        /// <param name="monVal">set monitored value or normal value</param>
        public static void SetValueMonitored(CBacProp prop, CBacVal val, bool monVal)
        {
            _log_auto.Info("public static void SetValueMonitored(CBacProp prop, CBacVal val, bool monVal)");
            // The lock state is saved and forced on so the value writes below run locked; the
            // caller's lock state is put back afterwards.
            bool b = prop.ModificationLocked;
            prop.ModificationLocked = true;
            if (monVal)
            {
				try {
                    // The first monitored value is created as a copy of the current value, so it
                    // has the right value type before the incoming value is applied.
                    if (prop.MonitoredValue==null)
                    {
                        prop.MonitoredValue = prop.Value.Copy();
                    }
                    prop.MonitoredValue.Set(val);
				} catch (Exception) {
                    prop.MonitoredValue = val;
				}
            }
            else
            {
				prop.Value.Set(val);
            }
            prop.ModificationLocked = b;
			// Set in both branches so listeners see an update whether the monitored value or the
			// normal value was written.
			prop.Value.MonitorUpdated = true;
        }
        /// <summary>
        /// Sets the supposed device content for monitoring device content
        /// </summary>
        /// <param name="prop">prop must point to a valid property</param>
        /// <param name="val">val contains supposed device content for monitoring device content</param>
        public static void SetPersistenceValueMonitored(CBacProp prop, CBacVal val)
        {
            _log_auto.Info("public static void SetPersistenceValueMonitored(CBacProp prop, CBacVal val)");
            bool b = prop.ModificationLocked;
            prop.ModificationLocked = true;
			try {
                // The persistence value is seeded from the current value on first use, in the same
                // way as the monitored value.
                if (prop.PersistenceValue == null)
                {
                    prop.PersistenceValue = prop.Value.Copy();
                }
				prop.PersistenceValue.Set(val);
				// Marks the normal value as modified against itself after the persistence value is
				// stored.
				prop.Value.SetModified(prop.Value);

				prop.PersistenceValue.PersistenceReadDone = true;
			} catch (Exception) {
                prop.PersistenceValue = val;
				prop.Value = prop.Value;
			}
            prop.ModificationLocked = b;
			prop.Value.MonitorUpdated = true;
        }

        /// <summary>
        /// Sets the instance number of the device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="p">instance number defines a new instance number for the device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if dev is null</exception>
        public static void SetInstNr(CBacDev dev, uint p)
        {
            _log_auto.Info("public static void SetInstNr(CBacDev dev, uint p)");
            if(dev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            dev.InstNr = p;
        }

        /// <summary>
        /// Sets the vendor id of the device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="val">val a new vendor id value</param>
        public static void SetOblerioVendorId(CBacDev dev, CUnsignedBacVal val)
        {
            _log_auto.Info("public static void SetOblerioVendorId(CBacDev dev, CUnsignedBacVal val)");
            dev.VendorId = val;
        }
        /// <summary>
        /// Sets the name of a device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="name">name the name of the device to be set</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if dev or name is null</exception>
        public static void SetName(CBacDev dev, string name)
        {
            _log_auto.Info("public static void SetName(CBacDev dev, string name)");
            if(dev == null || name == null)
            {
                throw new OblerioMissingValueException("dev or name cannot be null");
            }
            // The name property is written only when the new name differs by ordinal string
            // comparison; if the device object has no name property nothing is written.
            if (dev.Name.CompareTo(name) != 0)
            {
                CBacProp prop = dev.DeviceObj.PropertyById(BACnetModel.E_PROPS.PROP_OBJECT_NAME);
                if (prop != null)
                {
                    BacVal.SetValue(prop.Value, name);
                }
            }
        }
        /// <summary>
        /// Sets the ip settings of a device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="ips">ips the ip settings of a device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if a value is null</exception>
        public static void SetIPSettings(CConfigBacDev dev, CIPSettings ips)
        {
            _log_auto.Info("public static void SetIPSettings(CConfigBacDev dev, CIPSettings ips)");
            if(dev == null || ips == null)
            {
                throw new OblerioMissingValueException("device or ip settings cannot be null");
            }
            dev.IPSettings = ips;
        }
        /// <summary>
        /// Sets the mstp settings of a device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="mstps">mstps the mstp settings of a device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if a value is null</exception>
        public static void SetMSTPSettings(CConfigBacDev dev, CMSTPSettings mstps)
        {
            _log_auto.Info("public static void SetMSTPSettings(CConfigBacDev dev, CMSTPSettings mstps)");
            if(dev == null || mstps == null)
            {
                throw new OblerioMissingValueException("device or mstp settings cannot be null");
            }
            dev.MSTPSettings = mstps;
        }
        /// <summary>
        /// Sets the port settings of a device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="ptps">ptps the port settings of a device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if a value is null</exception>
        public static void SetPortSettings(CConfigBacDev dev, CPTPSettings ptps)
        {
            _log_auto.Info("public static void SetPortSettings(CConfigBacDev dev, CPTPSettings ptps)");
            if(dev == null || ptps == null)
            {
                throw new OblerioMissingValueException("device or port settings cannot be null");
            }
            dev.PortSettings = ptps;
        }
        /// <summary>
        /// Sets the broadcast table of a device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="btab">btab the broadcast table of a device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if a value is null</exception>
        public static void SetBroadcastTable(CConfigBacDev dev, CBroadcastTable btab)
        {
            _log_auto.Info("public static void SetBroadcastTable(CConfigBacDev dev, CBroadcastTable btab)");
            if(dev == null || btab == null)
            {
                throw new OblerioMissingValueException("device or btab settings cannot be null");
            }
            dev.BroadcastTable = btab;
        }
        /// <summary>
        /// Generates a config device (offline) object out of a scanned device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="add">add if true the device will be added to the configuration pool</param>
        /// <returns>the generated config device object</returns>
        public static CConfigBacDev GenerateConfigDevice(CBacDev dev, bool add, bool bRemovePrefix)
        {
            _log_auto.Info("public static CConfigBacDev GenerateConfigDevice(CBacDev dev, bool add)");
            if(dev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            CConfigBacDev cDev;
            // Config devices are copied through their own constructor and finished; other devices
            // are converted from the scanned form.
            if (dev is CConfigBacDev)
            {
                cDev = GenerateConfigFromConfigDev(dev as CConfigBacDev, bRemovePrefix);
            }
            else
            {
                cDev = GenerateConfigFromDevice(dev);
            }
            if(add)
            {
                BacPool.AddDevice(BACnetModel.CBacPool.E_POOL.POOL_CONFIG, cDev, bRemovePrefix);
            }
            return cDev;
        }
        internal static CConfigBacDev GenerateConfigFromDevice(CBacDev dev)
        {
            _log_auto.Info("internal static CConfigBacDev GenerateConfigFromDevice(CBacDev dev)");
            if(dev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            return new CConfigBacDev(dev, true);
        }
        internal static CConfigBacDev GenerateConfigFromConfigDev(CConfigBacDev cDev, bool bRemovePrefix)
        {
            _log_auto.Info("internal static CConfigBacDev GenerateConfigFromConfigDev(CConfigBacDev cDev)");
            if (cDev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            // FinishObjects is called only on this path; a device converted from a scanned device
            // is returned without it.
            CConfigBacDev new_dev = new CConfigBacDev(cDev, bRemovePrefix);
            new_dev.FinishObjects();
            return new_dev;
        }
        /// <summary>
        /// Sets the configured state of a device
        /// </summary>
        /// <param name="cDev">cDev the configured state of the device</param>
        /// <param name="config">config configured state of the device</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if a value is null</exception>
        public static void SetConfigMode(CConfigBacDev cDev, bool config)
        {
            _log_auto.Info("public static void SetConfigMode(CConfigBacDev cDev, bool config)");
            if (cDev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            cDev.IsConfigured = config;
        }
        /// <summary>
        /// Merges an override file to the config device (offline) object
        /// </summary>
        /// <param name="cdev">cdev must point to a valid config device</param>
        /// <param name="ovdev">ovdev must point to a valid (incomplete) device</param>
        public static void MergeOverrideFile(CConfigBacDev cdev, CConfigBacDev ovdev, bool bRemovePrefix)
        {
            _log_auto.Info("public static void MergeOverrideFile(CConfigBacDev cdev, CConfigBacDev ovdev)");
            if(cdev == null || ovdev == null)
            {
                throw new OblerioMissingValueException("cdev and ovdev cannot be null");
            }
            CConfigBacDev new_dev;
            // Rebuilt with the scan as base, the current symbolic file kept and ovdev as the
            // override layer; ovdev may hold only part of a device.
            CBacDev src = cdev.DevSpace.Scan;
            new_dev = CreateDevice(src, cdev.SymXmlInfo, ovdev);
            cdev.Set(new_dev, bRemovePrefix);
        }
        public static XmlDocument UpdateOverrideInformation(CConfigBacDev cfgDev, bool bRemovePrefix)
        {
            _log_auto.Info("public static XmlDocument UpdateOverrideInformation(CConfigBacDev cfgDev)");
            if (cfgDev == null)
            {
                throw new OblerioMissingValueException("cfgDev must point to a valid config device");
            }
            XmlDocument doc = cfgDev.XMLSerialize(bRemovePrefix, false);
            // The returned document is a clone made before deserializing; the override device is
            // built from the original document.
            XmlDocument clear_doc = (XmlDocument)doc.Clone();
            CConfigBacDev devObj = CConfigBacDev.XMLDeserialize(doc.FirstChild) as CConfigBacDev;
            cfgDev.OverrideDevice = devObj;
            return clear_doc;
        }

        /// <summary>
        /// Returns the address of the device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <returns>address of device</returns>
        public static CAddressBacVal GetAddress(CBacDev dev)
        {
            _log_auto.Info("public static CAddressBacVal GetAddress(CBacDev dev)");
            if (dev == null)
            {
                return null;
            }
            // Lookup order: scanned device address first, then database device address, then the
            // device's own address; a layer with no address is skipped.
            if (dev.DevSpace.Scan != null && dev.DevSpace.Scan.DevAddress != null)
                return dev.DevSpace.Scan.DevAddress;
            if (dev.DevSpace.Database != null && dev.DevSpace.Database.DevAddress != null)
                return dev.DevSpace.Database.DevAddress;
            return dev.DevAddress;
        }

        /// <summary>
        /// Function to be called by the bam after receiving a device message Item was generated by the bam, a
        /// message is incoming and the event function must be called
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="msg">msg must be a valid device message</param>
        /// <remarks>This function should not be directly executed by the application</remarks>
		// Warning let this public! accessed via reflection
        public static void DevMsgHandler(CBacDev dev, CMonMsgDev msg)
        {
            _log_auto.Info("public static void DevMsgHandler(CBacDev dev, CMonMsgDev msg)");
            // Messages of other types are ignored.
            if (msg.Type == Evvebex.BACnet.BamCli.CMonMsg.E_TYPE.STATUS)
            {
                if (msg.DevInfo != null)
                {
                    // A scan only starts on an offline-to-online change, when the option is on and
                    // the scanner is online; the device state used here is the one held before the
                    // message's info is applied.
                    if(OfflineOnlineScan && !dev.IsOnline && msg.DevInfo.IsOnline && BacScanner.Online)
                    {
                        BacScanner.ScanDevice(dev, false);
                    }
                    // Device info is taken over only in the MON_ONLINE and MON_OFFLINE states; other states
                    // carrying info leave the device as it was.
                    if (msg.CurrState == Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_ONLINE || msg.CurrState== Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_OFFLINE)
                    {
                        BacDev.SetDevInfo(dev, msg.DevInfo);

                        dev.IsUnknownState = false;
                        // For a device in the database pool, every scan pool device with the same
                        // instance number is given the same online and unknown state, and raises
                        // an event only when something changed.
                        if (dev.Parent != null && dev.Parent.IsDatabasePool) {
                            CBacPool pool_scan = BacPool.GetPool (CBacPool.E_POOL.POOL_SCAN);
                            foreach (CBacDev scan_dev in pool_scan) {
                                if (dev.InstNr == scan_dev.InstNr && scan_dev.DeviceInfo != null) {
                                    if (scan_dev.DeviceInfo.IsOnline != dev.IsOnline || scan_dev.IsUnknownState!=dev.IsUnknownState) {
                                        scan_dev.DeviceInfo.IsOnline = dev.IsOnline;
                                        scan_dev.IsUnknownState = dev.IsUnknownState;
                                        scan_dev.FireChangeEvent (CBacDev.E_MODIFICATION.ONLINESTAT);
                                    }
                                }
                            }
                        }
                        dev.FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
                    }
                }
                else if (dev.DeviceInfo != null)
                {
                    // Without device info, a communication error on a device seen as online only
                    // marks its state as unknown, keeping IsOnline.
                    if (dev.DeviceInfo.IsOnline && msg.CurrState == Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_ERROR)
                    {
                        dev.IsUnknownState = true;
                    } else if (msg.CurrState != Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_ONLINE &&
                        msg.CurrState != Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_ERROR &&
                              msg.CurrState != Evvebex.BACnet.BamCli.CMonMsg.E_STATE.MON_OFFLINE)
                    {
                        BACnetModel.CComm.Msg("Device " + dev.Name + " Online Status = False");
                        dev.DeviceInfo.IsOnline = false;
                        dev.IsUnknownState = false;
                    }
                    // The change event is raised on every message that reaches this branch, even
                    // when nothing changed.
                    dev.FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
                }
            }
        }

        /// <summary>
        /// Sets if the device was actually detected as oblerio device
        /// </summary>
        /// <param name="dev">dev must point to a valid device</param>
        /// <param name="isOblerio">isOblerio defines if isOblerio is true</param>
        /// <exception cref="BACnetModel.OblerioMissingValueException">will be raised if dev is null</exception>
        public static void SetOblerioVendorId(CBacDev dev, bool isOblerio)
        {
            _log_auto.Info("public static void SetOblerioVendorId(CBacDev dev, bool isOblerio)");
            if (dev == null)
            {
                throw new OblerioMissingValueException("dev cannot be null");
            }
            dev.IsOblerio = isOblerio;
        }
        /// <summary>
        /// Add symbolic object to device
        /// </summary>
        /// <param name="dev">device where to add an object</param>
        /// <param name="obj">object to add to device</param>
        private static void AddSymObjToDevice(CConfigBacDev dev, CConfigBacObj obj)
        {
            _log_auto.Info("private static void AddSymObjToDevice(CConfigBacDev dev, CConfigBacObj obj)");
            dev.AddSymObjToDevice(obj);
        }

        /// <summary>
        /// Creates a device object
        /// </summary>
        /// <param name="scanned_dev">scanned_dev may point to a scanned device</param>
        /// <param name="symXmlInfo">symXmlInfo may point to a symbolic name file</param>
        /// <param name="ovr_dev">ovr_dev may point to a (incomplete) override device</param>
        /// <returns></returns>
        public static CConfigBacDev CreateDevice(CBacDev scanned_dev, CSymXmlInfo symXmlInfo, CConfigBacDev ovr_dev)
        {
            _log_auto.Info("CConfigBacDev ovr_dev )");
            CConfigBacDev sym=null;
            if (symXmlInfo != null)
            {
                // With no symbolic file, or one whose config device is not a CConfigBacDev, no
                // symbolic device is passed on.
                sym = symXmlInfo.ConfigDev as CConfigBacDev;
            }
            return CConfigBacDev.CreateDevice(scanned_dev, sym, ovr_dev);
        }

        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacDev));

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BacDev));
    }
}
