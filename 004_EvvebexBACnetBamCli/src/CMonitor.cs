#define DEBUG
using System;
using System.Collections;
using System.Diagnostics;
using BACnetModel;
using Evvebex.BACnet.Bam;
using unmanaged_declarations = Evvebex.BACnet.BamCli.BamNative;
using log4net;

using bac_dev_inst_nr_t = System.UInt32;
using VUint_t = System.UInt32;

namespace Evvebex.BACnet.BamCli
{
    public partial class CMonitor : IDisposable {
        #region PublicElements
        /// <summary>
        /// Receives every message passed to ForwardMsg. The two handlers below get messages already
        /// tied to one device or one property.
        /// </summary>
        public delegate void MsgForwarder(CMonMsg msg);
        public delegate void DevMsgHandler(CBacDev dev, CMonMsgDev msg);
        public delegate void PropMsgHandler(CBacProp prop, CMonMsgProp msg);
        #endregion PublicElements

        #region PrivateElements
        private static readonly ILog log = LogManager.GetLogger(typeof(CMonitor));
        #endregion PrivateElements

        #region MemberVariables
        private BamClient bamCli;
        private MsgForwarder forwarder;
        private DevMsgHandler devMsgHandler;
        private PropMsgHandler propMsgHandler;
        // equipmnet hash table
        private Hashtable devHubHashTbl;
        // property hash table
        private Hashtable propHubHashTbl;
        /// <summary>
        /// Owned unmanaged monitor set. The constructor throws rather than leave it null, so an
        /// existing CMonitor always holds a non-null set.
        /// </summary>
        private unsafe Evvebex.BACnet.Bam.CMonSet* rawMonSet;
        #endregion MemberVariables
        public unsafe CMonitor(BamClient bamCli, MsgForwarder forwarder, DevMsgHandler devMsgHandler, PropMsgHandler propMsgHandler) {
            this.bamCli = bamCli;
            this.forwarder = forwarder;
            this.devMsgHandler = devMsgHandler;
            this.propMsgHandler = propMsgHandler;
            // DEBUG is defined at the top of this file, so these asserts are compiled in even in
            // release builds. Nothing else here checks the arguments for null.
            Debug.Assert(bamCli != null);
            Debug.Assert(forwarder != null);
            Debug.Assert(devMsgHandler != null);
            Debug.Assert(propMsgHandler != null);
            // The raw block is allocated first and then constructed in place. If Construct_CMonSet
            // throws, constructed stays false and the finally frees the block before the exception
            // leaves the constructor.
            Evvebex.BACnet.Bam.CMonSet* mem = (Evvebex.BACnet.Bam.CMonSet*)unmanaged_declarations.@new(44);
            Evvebex.BACnet.Bam.CMonSet* monSet = null;
            bool constructed = false;
            try
            {
                if (null != mem)
                {
                    monSet = unmanaged_declarations.Construct_CMonSet(mem, bamCli.UnmanagedBam);
                }
                // Also reached when mem is null, so the finally never deletes a null block. The
                // null check below reports that failure instead.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    unmanaged_declarations.delete(mem);
                }
            }
            rawMonSet = monSet;
            if (null == monSet)
            {
                throw new CBamCliException("Could not allocate life monitor.");
            }
            devHubHashTbl = new Hashtable();
            propHubHashTbl = new Hashtable();
        }
        /// <summary>
        /// Add new property to monitor
        /// </summary>
        /// <param name="prop">target property</param>
        /// <param name="isActive">is monitor active</param>
        /// <returns>true if OK</returns>
        public bool Add(CBacProp prop, bool isActive) {
            CMonHub hub;
            // The hub is created and stored before hub.Add runs. If Add fails, the hub may stay in
            // the table without a monitor.
            hub = GetHub(prop, true);
            if (hub == null) { return false; }
            return hub.Add(prop, isActive);
        }
        /// <summary>
        /// Same as Add(prop, true): the monitor is started as soon as it is added.
        /// </summary>
        public bool Add(CBacProp prop) {
            CMonHub hub;
            hub = GetHub(prop, true);
            if (hub == null) { return false; }
            return hub.Add(prop, true);
        }
        /// <summary>
        /// Add device to monitor
        /// </summary>
        /// <param name="dev">target device</param>
        /// <param name="isActive">is monitor active</param>
        /// <returns>true if OK</returns>
        /// <seealso cref="Add(CBacProp, bool)"/>
        public bool Add(CBacDev dev, bool isActive) {
            CMonHub hub;
            hub = GetHub(dev, true);
            if (hub == null) { return false; }
            return hub.Add(dev, isActive);
        }
        public bool Add(CBacDev dev) {
            CMonHub hub;
            hub = GetHub(dev, true);
            if (hub == null) { return false; }
            return hub.Add(dev, true);
        }
        /// <summary>
        /// Remove property from monitoring. Does nothing if not found.
        /// </summary>
        /// <param name="prop">remove this prop</param>
        public void Remove(CBacProp prop) {
            CMonHub hub;
            hub = GetHub(prop, false);
            // Null when the prop has no parent object or device, or has no hub yet. In that case
            // nothing happens.
            if (hub != null) {
                hub.Remove(prop);
                // remove hub if it's empty
                if (0 == hub.MonitorCnt) {
                    // GetHub(CBacProp) only ever returns a CMonHubProp, so this cast holds. The
                    // hub's own Ref is used as the key, so it matches the entry it was stored
                    // under.
                    VDevObjPropRef refx = ((CMonHubProp)hub).Ref;
                    propHubHashTbl.Remove(refx);
                    // Disposed only after leaving the table, so the table never holds a disposed
                    // hub.
                    hub.Dispose();
                }
            }
        }
        /// <summary>
        /// Remove device from monitoring
        /// </summary>
        /// <param name="dev">remove this device</param>
        /// <returns>return 0 on succes (device maybe deleted), otherwise the number of all monitors of the device but not the device itself</returns>
        public int Remove(CBacDev dev) {
            CMonHub hub;
            // find device hub
            if (dev == null) { hub = null; } else { hub = (CMonHub)devHubHashTbl[dev.InstNr]; }
            if (hub == null)
                return 0;

            // remove device
            hub.Remove(dev);

            // MonitorCnt counts all monitors, active or not. The hub stays while any inactive
            // monitor remains.
            if (0 == hub.MonitorCnt) {
                // delete hub if hub is empty
                devHubHashTbl.Remove(((CMonHubDev)hub).InstNum);
                hub.Dispose();
                return 0;
            }
            else {
                return (int)hub.MonitorCnt;
            }
        }
        public void ClearProps()
        {
            // Hubs are emptied in the loop and the table is cleared only afterwards, because
            // removing entries while enumerating Values would throw.
            foreach (CMonHub hub in propHubHashTbl.Values)
            {
                if (null == hub) { continue; }
                hub.RemoveAll();
            }
            propHubHashTbl.Clear();
        }
        public void ClearDevs() {
            foreach (CMonHub hub in devHubHashTbl.Values)
            {
                if (null == hub) { continue; }
                hub.RemoveAll();
            }
            devHubHashTbl.Clear();
        }
        /// <summary>
        /// Remove all property and device monitors.
        /// </summary>
        public void Clear() {
            ClearProps();
            ClearDevs();
        }
        /// <summary>
        /// Start monitoring. It can also start monitoring when new
        /// items have been added. Start adds new monitors and activates
        /// existing ones. Device monitors are started first so that value interval
        /// monitors can use the device specific parameters.
        /// </summary>
        /// <see cref="Stop()"/>
        /// <see cref="Start(IBacElement)"/>
        public void Start() {
            // start devices first
            SetActivity(devHubHashTbl, true);
            SetActivity(propHubHashTbl, true);
        }
        /// <summary>
        /// Only activates an existing monitor. An element that was never added returns false and is
        /// not added.
        /// </summary>
        public bool Start(IBacElement bacElement) {
            CMonHub hub;
            hub = GetHub(bacElement, false);
            if (hub == null) { return false; }
            return hub.SetActivity(bacElement, true);
        }
        public void StartDevs() {
            SetActivity(devHubHashTbl, true);
        }
        public void StartProps() {
            SetActivity(propHubHashTbl, true);
        }
        /// <summary>
        /// Stop monitoring. Monitored items remain in the list, but get inactive.
        /// This is different from remove. Stop deactivates all monitored properties
        /// and then deactivates all device monitoring.
        /// </summary>
        /// <see cref="Start()"/>
        /// <see cref="Remove(CBacProp)"/>
        public void Stop() {
            // close down property monitoring
            SetActivity(propHubHashTbl, false);
            // close down device monitoring
            SetActivity(devHubHashTbl, false);
        }
        public void Stop(IBacElement bacElement) {
            CMonHub hub = GetHub(bacElement, false);
            if (hub != null)
                hub.SetActivity(bacElement, false);
        }
        /// <summary>
        /// Stop all device monitoring
        /// </summary>
        public void StopDevs() {
            SetActivity(devHubHashTbl, false);
        }
        /// <summary>
        /// Stop all property monitoring
        /// </summary>
        public void StopProps() {
            SetActivity(propHubHashTbl, false);
        }
        /// <summary>
        /// Check if a monitor has been added AND activated.
        /// </summary>
        /// <param name="bacElement">property or device to check</param>
        /// <seealso cref="HasMonitor(IBacElement)"/>
        public bool IsMonitored(IBacElement bacElement) {
            CMonHub hub = GetHub(bacElement, false);
            CMonBase mon = (hub == null) ? null : hub.FindMonitor(bacElement);
            return ((mon == null) ? false : mon.IsActive);
        }
        /// <summary>
        /// Check if a monitor has been added to the list. 
        /// This is different from IsMonitored since a monitor
        /// may be in the monitor list, but not activated, ie. deactivated
        /// monitors are still in the monitor list, but don't get updated.
        /// Suspended monitors still remain in the monitor list, but
        /// they don't send update messages.
        /// </summary>
        /// <param name="bacElement">property or device to check</param>
        /// <seealso cref="IsMonitored(IBacElement)"/>
        public bool HasMonitor(IBacElement bacElement) {
            CMonHub hub = GetHub(bacElement, false);
            CMonBase mon = (hub == null) ? null : hub.FindMonitor(bacElement);
            return mon != null;
        }

        /// <summary>
        /// Tell the monitors of the device that it is offline (or online again), without waiting
        /// for the device monitor to notice it.
        /// </summary>
        public void MarkOffline(CBacDev dev) {
            CMonHub hub = (dev == null) ? null : GetHub(dev, false);
            if (hub != null) { hub.Mark(CMonMsg.E_STATE.MON_OFFLINE); }
        }
        public void MarkOnline(CBacDev dev) {
            CMonHub hub = (dev == null) ? null : GetHub(dev, false);
            if (hub != null) { hub.Mark(CMonMsg.E_STATE.MON_ONLINE); }
        }
        /// <summary>
        /// The number of device and property monitoring hubs.
        /// </summary>
        public int NumActiveMonitors { get { return propHubHashTbl.Count + devHubHashTbl.Count; } }
        /// <summary>
        /// Distribute a message to the monitors of its hub.
        /// </summary>
        /// <param name="msg">the message to process</param>
        public void ProcessMsgs(CMonMsg msg) { msg.Hub.DistributeMsg(msg); }
        /// <summary>
        /// Forward a message to the receiver.
        /// </summary>
        /// <param name="msg">the message to forward</param>
        internal void ForwardMsg(CMonMsg msg) {
            Debug.Assert(msg != null);
            Debug.Assert(forwarder != null);
            // Invoked synchronously on the caller's thread.
            forwarder(msg);
        }
        internal void DeliverPropMsg(CBacProp prop, CMonMsgProp msg) {
            // No null check here; the constructor asserts that the handler is set.
            propMsgHandler(prop, msg);
        }
        internal void DeliverDevMsg(CBacDev dev, CMonMsgDev msg) {
            devMsgHandler(dev, msg);
        }
        internal unsafe Evvebex.BACnet.Bam.CMonSet* RawMonSet {
            get { return rawMonSet; }
        }
        #region Helper

        /// <summary>
        /// Get the monitor list hub of the element. There are hubs for devices
        /// and for properties. Device monitor hubs can monitors multiple devices.
        /// A property monitor hub monitors only that one property. Each device 
        /// has only one monitor hub, per property there is a seperate monitoring hub.
        /// </summary>
        /// <param name="bacElement">add/remove from/to this element</param>
        private CMonHub GetHub(IBacElement bacElement, bool doCreate) {
            // Matches the exact class or a direct subclass only. A class two levels below CBacProp
            // or CBacDev falls through to null. bacElement must not be null, since GetType is
            // called on it.
            if (typeof(CBacProp) == bacElement.GetType() || typeof(CBacProp) == bacElement.GetType().BaseType) {
                return GetHub((CBacProp)bacElement, doCreate);
            }
            else if (typeof(CBacDev) == bacElement.GetType() || typeof(CBacDev) == bacElement.GetType().BaseType) {
                return GetHub((CBacDev)bacElement, doCreate);
            }
            else {
                Debug.Print("Invalid IBacElement");
                return (null);
            }
        }

        /// <summary>
        /// Get monitoring hub for property. The hub is created if not found.
        /// 
        /// Monitoring hubs are indexed by VDevObjPropRef. 
        /// The hashtable contains a list of CMonHubProps. 
        /// There is one per property.
        /// </summary>
        /// <param name="prop">the property to search for</param>
        private CMonHub GetHub(CBacProp prop, bool doCreate) {
            bac_dev_inst_nr_t devInstNr;

            if (null == prop) { return (null); }
            CBacObj bacObj = prop.Parent;
            if (null == bacObj) { return (null); }
            CBacDev bacDev = bacObj.Parent;
            if (null == bacDev) { return (null); }

            // create hubbing ref
            VIndex optIdx = new VIndex(-1);
            VUint_t objInstNr = bacObj.InstNr;
            VInstNum objInstNum;
            objInstNum.num = objInstNr;
            // Instance numbers above 0x003FFFFF (2^22 - 1 = 4194303) become 0xFFFFFFFF, so all
            // out-of-range numbers share one key. For example, 0x00400000 and 0x00500000 both map
            // to 0xFFFFFFFF, while 4194303 is kept.
            if (objInstNr > (VUint_t)0x003FFFFF)
            {
                objInstNum.num = 0xffffffffU;
            }
            VObjectId objId;
            objId.type = bacObj.Type;
            objId.instNum = objInstNum;
            devInstNr = bacDev.InstNr;
            VInstNum devInstNum;
            devInstNum.num = devInstNr;
            // The device instance number is clamped the same way.
            if (devInstNr > (VUint_t)0x003FFFFF)
            {
                devInstNum.num = 0xffffffffU;
            }
            VDevObjPropRef refx = new VDevObjPropRef(devInstNum, objId, prop.Id, optIdx);

            // get hub of existing ref
            CMonHubProp hubProp = (CMonHubProp)propHubHashTbl[refx];
            if (null == hubProp && doCreate) {
                // create new hub and insert it into hash table
                hubProp = new CMonHubProp(this, refx);
                propHubHashTbl.Add(refx, hubProp);
            }
            return (hubProp);
        }
        /// <summary>
        /// Get device monitoring list hub for dev. The hub is created if not found.
        /// 
        /// Monitoring hubs are indexed by dev instance number. 
        /// The device hashtable contains a list of CMonDevHubs.
        /// There is only one hub per device. 
        /// (Each device also has a property hub, but this is the device monitoring hub)
        /// </summary>
        /// <param name="dev">the device to search for</param>
        private CMonHub GetHub(CBacDev dev, bool doCreate) {
            if (null == dev) { return (null); }

            // get hub of existing equipment
            CMonHubDev hubDev = (CMonHubDev)devHubHashTbl[dev.InstNr];
            if (null == hubDev && doCreate) {
                // create new hub and insert it into hash table
                hubDev = new CMonHubDev(this, dev.InstNr);
                // Hashtable.Add throws on a duplicate key. The failed lookup above guarantees the
                // key is absent.
                devHubHashTbl.Add(dev.InstNr, hubDev);
            }
            return (hubDev);
        }

        /// <summary>
        /// Find an individual monitor from the monitoring lists
        /// </summary>
        /// <param name="bacElement">monitored property or device</param>
        private CMonBase GetMonitor(IBacElement bacElement) {
            CMonHub hub = GetHub(bacElement, false);
            if (hub == null)
                return null;
            CMonBase mon = hub.FindMonitor(bacElement);
            if (mon == null)
                return null;
            return mon;
        }

        /// <summary>
        /// Set activity of element.
        /// </summary>
        /// <param name="bacElement">the element</param>
        /// <param name="isActive">the activity</param>
        private bool SetActivity(IBacElement bacElement, bool isActive) {
            CMonHub hub = GetHub(bacElement, false);
            if (null == hub)
                return false;
            return hub.SetActivity(bacElement, isActive);
        }
        #endregion Helper

        #region IDisposable

        public void Dispose() {
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}
