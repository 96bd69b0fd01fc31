/*
 * Keeps a pool of BACnet devices in a list, finds them by name, instance number or position, and
 * records which devices share an identifier or a name. Device changes go through the Add and
 * Remove overloads. The list overloads bracket the single-device ones with SuspendUpdate and
 * ResumeUpdate. The single-device ones keep the two conflict maps in step with the list, set or
 * clear the device's Parent, and raise PoolChanged with the devices affected. Subclasses override
 * the single-device Add and Remove to link each device into its CDevSpace, and override the
 * Is*Allowed properties to restrict what the pool permits.
 */
using System;
using System.Collections.Generic;

namespace BACnetModel
{
    /// <summary>
    /// Signature of PoolChanged handlers; the pool passes itself as sender.
    /// </summary>
    public delegate void PoolChangedHandler(object sender, PoolChgEventArgs e);

    public class CBacPool : CBacElement<CBacPool, CBacNet>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Each member is its own bit, but the Is*Pool properties test for equality, so a combined
        /// value such as POOL_SCAN | POOL_CONFIG (3) answers false to all of them.
        /// </summary>
        [Flags]
        public enum E_POOL : short
        {
            POOL_STRUCTURED = 64,
            POOL_TEMPLATE = 32,
            POOL_DATABASE = 16,
            POOL_IMPORT = 4,
            POOL_CONFIG = 2,
            POOL_SCAN = 1,
        };

        public event PoolChangedHandler PoolChanged;
        private CBacPool.E_POOL m_type;

        /// <summary>
        /// Starts as true in InitBacPool; the property only stores and returns it.
        /// </summary>
        private bool m_bMonitorAllDevices;

        public virtual CBacPool.E_POOL PoolType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public bool MonitorAllDevices
        {
            set
            {
                m_bMonitorAllDevices = value;
            }
            get
            {
                return m_bMonitorAllDevices;
            }
        }

        // indizierte Eigenschaft
        public CBacDev get_DeviceByName(string devname)
        {
            // Linear search in insertion order, where the first match wins. The name comes from
            // the device's DEVICE object, and a device without one is matched under "<Unnamed>",
            // so passing that string finds the first such device.
            foreach (CBacDev dev in m_bacdevs)
            {
                string name;
                if (dev.get_ObjectById(E_OBJS.DEVICE) != null)
                    name = dev.get_ObjectById(E_OBJS.DEVICE).Name;
                else
                    name = "<Unnamed>";
                if (name.Equals(devname))
                    return dev;
            }

            // Throws instead of returning null; HasDev turns this into a bool.
            throw new DeviceNotFoundExcepton();
        }

        public CBacDev get_DeviceByItem(int i)
        {
            // Position in insertion order; an index outside 0..Count-1 makes List throw
            // ArgumentOutOfRangeException.
            return m_bacdevs[i];
        }

        /// <summary>
        /// IndexerName makes other .NET languages see this indexer as DeviceByInstNr instead of
        /// Item; C# callers still write pool[instnr], which returns the first device with that
        /// instance number or null.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DeviceByInstNr")]
        public CBacDev this[uint devinstnr]
        {
            get
            {
                foreach (CBacDev dev in m_bacdevs)
                    if (dev.InstNr == devinstnr)
                        return dev;

                return null;
            }
        }

        public int Count
        {
            get
            {
                return m_bacdevs.Count;
            }
        }

        // sucht Device dev in Pool
        public CBacDev FindDeviceInPool(CBacDev dev)
        {
            // Matches by instance number only, so it can return a different pool device that
            // shares dev's number rather than dev itself.
            return this[dev.InstNr];
        }

        // def Variablen
        private List<CBacDev> m_bacdevs;
        /// <summary>
        /// Maps the identifier cast to int to every device sharing it. Add creates an entry holding
        /// both the existing and the new device, and Remove drops the entry once only one device is
        /// left, so an entry stands for a real conflict.
        /// </summary>
        private Dictionary<int, List<CBacDev>> m_cflctInstNr;
        /// <summary>
        /// Same rule as the identifier map, keyed by device name.
        /// </summary>
        private Dictionary<string, List<CBacDev>> m_cflctName;


        public CBacPool(CBacPool.E_POOL type)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::CBacPool(E_POOL type");
            InitBacPool();
            // Set after InitBacPool, which does not touch the type.
            PoolType = type;
        }

        public CBacPool()
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::CBacPool(void ");
            // PoolType stays at 0, which is none of the E_POOL members, so every Is*Pool property
            // returns false.
            InitBacPool();
        }

        public List<CBacDev> CheckConflictInstNr(uint devinstnr)
        {
            List<CBacDev> bacdevs = null;
            // The key uses the same int cast as Add and Remove; null means no conflict is recorded
            // for it.
            if (m_cflctInstNr.TryGetValue((int)devinstnr, out bacdevs))
                return bacdevs;
            return null;
        }

        public bool HasConflictInstNr()
        {
            // True when any identifier conflict is recorded.
            return ((m_cflctInstNr.Count > 0) ? true : false);
        }

        public List<CBacDev> CheckConflictName(string devname)
        {
            List<CBacDev> bacdevs = null;
            if (m_cflctName.TryGetValue(devname, out bacdevs))
                return bacdevs;
            return null;
        }

        public bool HasConflictNames()
        {
            return ((m_cflctName.Count > 0) ? true : false);
        }

        public bool HasDev(string devname)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::HasDev(String ");
            try
            {
                CBacDev bacdev = get_DeviceByName(devname);
                return true;
            }
            catch (DeviceNotFoundExcepton)
            {
                return false;
            }
        }

        public override string ToString()
        {
            // Gives the enum name, e.g. "POOL_SCAN"; because of [Flags], a combined value prints
            // as "POOL_CONFIG, POOL_SCAN".
            return PoolType.ToString();
        }

        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the live list; adding or removing devices during the loop makes the
            // enumerator throw on its next step.
            return m_bacdevs.GetEnumerator();
        }

        public TypedEnumerator<CBacDev> GetSortedEnumerator(IComparer<CBacDev> devc)
        {
            // Without a comparer, devices come in insertion order straight from the live list.
            if (devc == null)
                return new TypedEnumerator<CBacDev>(m_bacdevs.GetEnumerator());

            // Sorts a copy so the pool's own order is untouched; List.Sort is not stable, so
            // devices the comparer ranks equal may come out in any order.
            List<CBacDev> tempList = new List<CBacDev>();

            tempList.AddRange(m_bacdevs);
            tempList.Sort(devc);
            return new TypedEnumerator<CBacDev>(tempList.GetEnumerator());
        }

        public void FireChangeEvent(PoolChgEventArgs args)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::FireChangeEvent(PoolChgEventArgs ");
            // Handlers run synchronously on the caller's thread, and only if someone has
            // subscribed.
            if (PoolChanged != null)
                PoolChanged(this, args);
        }

        public virtual void FireEvent(CEventUpdater.E_ACTION action)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::FireEvent(CEventUpdater::E_ACTION action");
            // Carries only the action, so DevicesAdded and DevicesRemoved stay null.
            PoolChgEventArgs args = new PoolChgEventArgs(action);

            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::FireChangeEvent(PoolChgEventArgs ");
            if (PoolChanged != null)
                PoolChanged(this, args);
        }

        /// <summary>
        /// Base pools allow everything; of these, the subclasses here override only
        /// IsMonitorPropertiesAllowed and IsEditAllowed, to false.
        /// </summary>
        public virtual bool IsMonitorDevicesAllowed
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsMonitorPropertiesAllowed
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsEditAllowed
        {
            get
            {
                return true;
            }
        }

        public bool IsScanPool
        {
            get
            {
                // Exact comparison, not a flag test.
                return (PoolType == CBacPool.E_POOL.POOL_SCAN ? true : false);
            }
        }

        public bool IsConfigPool
        {
            get
            {
                return (PoolType == CBacPool.E_POOL.POOL_CONFIG ? true : false);
            }
        }

        public bool IsDatabasePool
        {
            get
            {
                return (PoolType == CBacPool.E_POOL.POOL_DATABASE ? true : false);
            }
        }

        public bool IsImportPool
        {
            get
            {
                return (PoolType == CBacPool.E_POOL.POOL_IMPORT ? true : false);
            }
        }

        public bool IsTemplatePool
        {
            get
            {
                return (PoolType == CBacPool.E_POOL.POOL_TEMPLATE ? true : false);
            }
        }

        public bool IsStructuredPool
        {
            get
            {
                return (PoolType == CBacPool.E_POOL.POOL_STRUCTURED ? true : false);
            }
        }

        /// <summary>
        /// Each entry goes through the virtual single-device Add, so overrides such as
        /// CConfigBacPool's apply and each accepted device raises its own event. One more event
        /// then lists every entry of bacdevList, including any that were refused. The result is
        /// false if any entry was refused and true otherwise, an empty list included.
        /// </summary>
        virtual internal bool Add(List<CConfigBacDev> bacdevList) 
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Add(List<CConfigBacDev^> ");
            // A null list returns false and raises no event.
            if (bacdevList == null) return false;
            bool bRet = true;
            try 
            {
                foreach (CConfigBacDev cfgDev in bacdevList)
                    if (!this.Add(cfgDev))
                        bRet = false;
            }
            finally 
            {
                this.ResumeUpdate();
            }
            	
            List<CBacDev> bacdevs = new List<CBacDev>();

            foreach (CConfigBacDev  dev in bacdevList)
                bacdevs.Add(dev);

            PoolChgEventArgs args = new PoolChgEventArgs(bacdevs, null);
            if (PoolChanged != null)
                PoolChanged(this, args);
            return bRet;
        }
        internal virtual int Add(List<CBacDev> bacdevs)
        {
            return Add(bacdevs, E_ADDOPTS.ADD);
        }
        /// <summary>
        /// Returns how many devices were accepted; for example, three devices of which one is
        /// already in the pool gives 2.
        /// </summary>
        internal int Add(List<CBacDev> bacdevs, E_ADDOPTS addopts)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Add(List<CBacDev^> ,E_ADDOPTS addopts");
            int nAdds = 0;
            if (bacdevs == null) return 0;
            // The finally block runs ResumeUpdate even when one of the Add calls throws.
            SuspendUpdate();
            try
            {
                foreach (CBacDev dev in bacdevs)
                    if (Add(dev, addopts) == true) nAdds++;
            }
            finally
            {
                ResumeUpdate();
            }

            // The batch event is skipped when nothing was accepted. When it fires, it carries the
            // whole input list, not only the accepted devices, after each accepted device has
            // already raised its own event.
            if (nAdds > 0) 
            {
                PoolChgEventArgs args = new PoolChgEventArgs(bacdevs, null);
                if (PoolChanged != null)
                    PoolChanged(this, args);
            }
            return nAdds;
        }
        internal bool Add(CBacDev bacdev)
        {
            return Add(bacdev, E_ADDOPTS.ADD);
        }
        /// <summary>
        /// ADD keeps devices with equal instance numbers side by side and records the conflict;
        /// IGNORE refuses a device whose instance number is already in the pool; REPLACE first
        /// removes the pool's devices with that number.
        /// </summary>
        public enum E_ADDOPTS : int
        {
            ADD,
            REPLACE,
            IGNORE
        };
        internal virtual bool Add(CBacDev bacdev, E_ADDOPTS addopts) 
        {
            List<CBacDev> cflctInstNr = null;
            List<CBacDev> cflctName = null;
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Add(CBacDev ,E_ADDOPTS addopts");
            // Null gives false and raises no event.
            if (bacdev == null) return false;

            SuspendUpdate();
            try
            {
                // The same object is never added twice, so a second Add returns false. The early
                // returns inside try still pass through finally, so ResumeUpdate runs.
                if (!m_bacdevs.Contains(bacdev))
                {
                    if ((addopts == E_ADDOPTS.IGNORE) && (FindDeviceInPool(bacdev) != null))
                        return false;
                    // Asks the current parent to remove the device before the REPLACE step and the
                    // conflict scan.
                    if (bacdev.Parent != null)
                        bacdev.Parent.Remove(bacdev);

                    List<CBacDev> removedDevices = null;
                    if (addopts == E_ADDOPTS.REPLACE)
                    {
                        removedDevices = new List<CBacDev>();
                        // Loops because several devices may share the instance number; each is
                        // removed until none is left or one cannot be removed.
                        while (true)
                        {
                            CBacDev dev = FindDeviceInPool(bacdev);
                            if (dev == null)
                                break;
                            if (!Remove(dev))
                                break;
                            removedDevices.Add(dev);
                        }
                    }

                    // Compares against every device already present, before bacdev is appended.
                    // For example, if the pool holds A with Identifier 5, adding B with Identifier
                    // 5 creates m_cflctInstNr[5] = [A, B].
                    foreach (CBacDev olddev in m_bacdevs)
                    {
                        // Suche Konflikte nach instnr und speicher referenz
                        if (olddev.Identifier == bacdev.Identifier)
                        {
                            if (!m_cflctInstNr.TryGetValue((int)bacdev.Identifier, out cflctInstNr))
                            {
                                cflctInstNr = new List<CBacDev>();
                                cflctInstNr.Add(olddev);
                                m_cflctInstNr.Add((int)bacdev.Identifier, cflctInstNr);
                            }
                            cflctInstNr.Add(bacdev);
                        }
                        
                        if (olddev.Name.Equals(bacdev.Name))
                        {
                            if (!m_cflctName.TryGetValue(bacdev.Name, out cflctName))
                            {
                                cflctName = new List<CBacDev>();
                                cflctName.Add(olddev);
                                m_cflctName.Add(bacdev.Name, cflctName);
                            }
                            cflctName.Add(bacdev);
                        }
                    }

                    // Parent is set only after the conflict scan and the append.
                    m_bacdevs.Add(bacdev);
                    bacdev.Parent = this;
                }
                else return false;
            }
            finally
            {
                ResumeUpdate();
            }

            // The event lists only this device; devices removed by REPLACE were announced by their
            // own Remove calls.
            List<CBacDev> addedDevices = new List<CBacDev>();
            if (bacdev != null)
                addedDevices.Add(bacdev);
            PoolChgEventArgs args = new PoolChgEventArgs(addedDevices, null);
            if (PoolChanged != null)
                PoolChanged(this, args);

            return true;
        }

        virtual internal void Remove(List<CBacDev> devs)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Remove(List<CBacDev^> ");
            if (devs == null) return;
            SuspendUpdate();
            try
            {
                // Works on a copy, so devs may be the pool's own list. A device that cannot be
                // removed, such as one being configured, stays in the pool.
                foreach (CBacDev dev in new List<CBacDev>(devs))
                {
                    Remove(dev);
                }
            }
            finally
            {
                ResumeUpdate();
            }

            // Lists every device passed in, after each removed one has raised its own event.
            PoolChgEventArgs args = new PoolChgEventArgs(null, devs);
            if (PoolChanged != null)
                PoolChanged(this, args);
        }
        virtual internal bool Remove(CBacDev bacdev)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Remove(CBacDev ");
            // GetType is an exact match, so a subclass of CConfigBacDev skips this check.
            Type type = bacdev.GetType();
            if (type == typeof(CConfigBacDev))
            {
                if (((CConfigBacDev)bacdev).IsConfigured == true)
                {
                    System.Diagnostics.Debug.Print("Cannot delete Device while it is being configured");
                    return false;
                }
            }

            // Returns false and raises no event when the device is not in this pool.
            if (m_bacdevs.Remove(bacdev))
            {
                List<CBacDev> cflctList = null;
                if (m_cflctInstNr.TryGetValue((int)bacdev.Identifier, out cflctList))
                {
                    cflctList.Remove(bacdev);
                    // A list down to one device is no longer a conflict, so the whole entry goes;
                    // for example, [A, B] minus B leaves [A], and the key is removed.
                    if (cflctList.Count <= 1)
                    {
                        cflctList.Clear();
                        m_cflctInstNr.Remove((int)bacdev.Identifier);
                    }
                }

                // The name is looked up the same way as in get_DeviceByName.
                string name;
                if (bacdev.get_ObjectById(E_OBJS.DEVICE) != null)
                    name = bacdev.get_ObjectById(E_OBJS.DEVICE).Name;
                else
                    name = "<Unnamed>";
                if (m_cflctName.TryGetValue(name, out cflctList))
                {
                    cflctList.Remove(bacdev);
                    if (cflctList.Count <= 1)
                    {
                        cflctList.Clear();
                        m_cflctName.Remove(bacdev.Name);
                    }
                }

                // The device receives DELETED while its Parent still points at this pool; Parent
                // is cleared afterwards.
                bacdev.FireEvent(CEventUpdater.E_ACTION.DELETED);
                bacdev.Parent = null;

                List<CBacDev> removedDevices = new List<CBacDev>();
                if (bacdev != null)
                    removedDevices.Add(bacdev);
                PoolChgEventArgs args = new PoolChgEventArgs(null, removedDevices);
                if (PoolChanged != null)
                    PoolChanged(this, args);

                return true;
            }
            else return false;
        }

        internal void Clear()
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::Clear( ");
            // The snapshot is taken first because Remove(m_bacdevs) is given the live list, which
            // shrinks as devices leave, so the final event needs its own copy.
            List<CBacDev> devs_del = new List<CBacDev>();
            devs_del.AddRange(m_bacdevs);

            try
            {
                SuspendUpdate();
                Remove(m_bacdevs);
            }
            finally
            {
                ResumeUpdate();
            }

            // Both conflict maps are emptied outright rather than entry by entry.
            m_cflctInstNr.Clear();
            m_cflctName.Clear();

            // Listeners get each device's removal event, then the batch event from Remove holding
            // the live list, then this one holding the snapshot.
            PoolChgEventArgs args = new PoolChgEventArgs(null, devs_del);
            if (PoolChanged != null)
                PoolChanged(this, args);
        }

        private void InitBacPool()
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CBacPool::InitBacPool( ");
            // Shared by both constructors; every collection starts empty.
            m_bacdevs = new List<CBacDev>();
            m_cflctInstNr = new Dictionary<int, List<CBacDev>>();
            m_cflctName = new Dictionary<string, List<CBacDev>>();

            m_bMonitorAllDevices = true;
        }

        /// <summary>
        /// Wraps one device in a new list; null gives an empty list.
        /// </summary>
        private static List<CBacDev> GetDeviceList(CBacDev dev)
        {
            List<CBacDev> bacdevs = new List<CBacDev>();
            if (dev != null)
                bacdevs.Add(dev);
            return bacdevs;
        }
    }
}
