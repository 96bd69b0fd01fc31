/*
 * Wraps one shared CMonitor in a process-wide singleton that also keeps two flags, one for device
 * monitoring and one for property monitoring, both starting true. Monitoring counts as enabled
 * only while a CMonitor has been assigned through Monitor. Most methods return early or false when
 * it is null, while the flag getters report the raw flags regardless. SetMonitor walks pools,
 * devices and objects down to properties, adding or removing each through the CMonitor. Toggling a
 * flag starts or stops the matching CMonitor work, and MonitorChangeEvent is raised only when the
 * flag value really changed.
 */
namespace bacdb {
    using log4net;
    using System;
    using System.Collections.Generic;
    using BACnetModel;
    using Evvebex.BACnet.BamCli;

    public class BacMon {

        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(BacMon));
        /// <summary>
        /// Raised with a null sender and null arguments, so subscribers must not rely on either.
        /// </summary>
        public static event EventHandler<EventArgs> MonitorChangeEvent;
        private bool m_deviceMonitorState = true;
        /// <summary>
        /// The single instance holding both flags and the monitor. The private constructor means
        /// this is the only one.
        /// </summary>
        private readonly static BacMon m_instance = new BacMon();
        private bool m_propertiesMonitorState = true;

        /// <summary>
        /// Null until assigned through Monitor, and IsEnabled is derived from whether it is null.
        /// </summary>
        private CMonitor m_monitor;

        private BacMon()
        {
            _log_auto.Info("private BacMon()");
        }
         
        private static void FireMonitorEvent()
        {
            _log_auto.Info("private static void FireMonitorEvent()");
            if (BacMon.MonitorChangeEvent != null)
            {
                BacMon.MonitorChangeEvent(null, null);
            }
        }
        
        /// <summary>
        /// Assigning null turns IsEnabled false, which makes the guarded methods below return
        /// without acting.
        /// </summary>
        internal static CMonitor Monitor {
            get {
                return Inst.m_monitor;
            }
            set{

                Inst.m_monitor = value;
            }
        }
        
        internal static BacMon Inst {
            get {
                return BacMon.m_instance;
            }
        }
        
        public static bool IsEnabled {
            get {
                return !(BacMon.Monitor == null);
            }
        }

        /// <summary>
        /// Both conditions must hold. For example, the flag true with no monitor assigned gives
        /// false.
        /// </summary>
        public static bool DeviceMonitorEnabled {
            get {
                return (Inst.m_deviceMonitorState && BacMon.IsEnabled);
            }
        }

        public static bool PropertiesMonitorEnabled {
            get {
                return (Inst.m_propertiesMonitorState && BacMon.IsEnabled);
            }
        }
        
        private static bool CheckMonitorEnabled() {
            _log_auto.Info("private static void CheckMonitorEnabled()");
            if (!IsEnabled) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Precondition: a monitor must already be assigned, since this calls it without checking
        /// IsEnabled.
        /// </summary>
        public static void MarkOffline(CBacDev dev) {
            _log_auto.Info("public static void MarkOffline(CBacDev dev)");
            Monitor.MarkOffline(dev);
        }
        
        public static bool IsMonitored(IBacElement iel){
            _log_auto.Info("public static bool IsMonitored(IBacElement iel)");
            if (!IsEnabled)
            {
                return false;
            }
            return BacMon.Monitor.IsMonitored(iel);
        }

        public static bool HasMonitor(IBacElement iel)
        {
            _log_auto.Info("public static bool HasMonitor(IBacElement iel)");
            if (!IsEnabled)
            {
                return false;
            }
            return BacMon.Monitor.HasMonitor(iel);
        }

        public static void DeActivateDeviceMonitor(bool state)
        {
            _log_auto.Info("public static void DeActivateDeviceMonitor(bool state)");
            // The flag is stored before the enabled check. A change made while no monitor exists
            // is still kept and read later, but it starts or stops nothing and fires no event.
            bool oldState = Inst.m_deviceMonitorState;
            Inst.m_deviceMonitorState = state;
            if (!CheckMonitorEnabled())
            {
                return;
            }
            // StartDevs or StopDevs runs even when the state did not change; only the event
            // depends on a change.
            if (state)
            {
                BacMon.Monitor.StartDevs();
            }
            else
            {
                BacMon.Monitor.StopDevs();
            }
            // Example: true to false fires the event, while false to false does not.
            if (oldState != state)
            {
                FireMonitorEvent();
            }
        }

        public static void DeActivatePropertiesMonitor(bool state) {
            _log_auto.Info("public static void DeActivatePropertiesMonitor(bool state)");
            bool oldState = Inst.m_propertiesMonitorState;
            Inst.m_propertiesMonitorState = state;
            if (!CheckMonitorEnabled())
            {
                return;
            }
            if (state)
            {
                BacMon.Monitor.StartProps();
            }
            else
            {
                BacMon.Monitor.StopProps();
            }
            if (oldState != state)
            {
                FireMonitorEvent();
            }
        }

        /// <summary>
        /// Raw flag, not combined with IsEnabled as PropertiesMonitorEnabled is.
        /// </summary>
        public static bool IsPropertyMonitorEnabled() {
            _log_auto.Info("public static bool IsPropertyMonitorEnabled()");
            return Inst.m_propertiesMonitorState;
        }
        
        public static bool IsDeviceMonitorEnabled() {
            _log_auto.Info("public static bool IsDeviceMonitorEnabled()");
            return Inst.m_deviceMonitorState;
        }
        
        /// <summary>
        /// The enabled check comes before the null check, so a null list with no monitor returns
        /// silently instead of throwing.
        /// </summary>
        public static void SetMonitor(List<IBacElement> elements, bool addMon, bool regProps, bool overrideGlobal) {
            _log_auto.Info("public static void SetMonitor(List<IBacElement> elements, bool addMon, bool regProps, bool overrideGlobal)");
            if (!CheckMonitorEnabled())
            {
                return;
            }
            if (elements == null)
            {
                throw new OblerioMissingValueException("elements cannot be null");
            }
            foreach (IBacElement element in elements) {
                SetMonitor(element, addMon, regProps, overrideGlobal);
            }
        }
        
        /// <summary>
        /// Dispatches on the runtime type: property, object, device or pool. Elements of any other
        /// type are ignored.
        /// </summary>
        public static void SetMonitor(IBacElement iel, bool addMon, bool regProps, bool overrideGlobal) {
            _log_auto.Info("public static void SetMonitor(IBacElement iel, bool addMon, bool regProps, bool overrideGlobal)");
            if (!CheckMonitorEnabled())
            {
                return;
            }
            if (iel == null)
            {
                throw new OblerioMissingValueException("iel cannot be null");
            }
            if (iel is CBacProp) {
                CBacProp prop = iel as CBacProp;
                if (addMon)
                {
                    if (!BacMon.Monitor.HasMonitor(prop))
                    {
                        // Added only when not already monitored, so repeated calls create no
                        // duplicates. The second argument is overrideGlobal OR the global
                        // properties flag.
                        BacMon.Monitor.Add(prop, overrideGlobal || Inst.m_propertiesMonitorState);
                    }
                }
                else
                {
                    if (!addMon && BacMon.Monitor.HasMonitor(prop))
                    {
                        BacMon.Monitor.Remove(prop);
                        return;
                    }   
                }
            }
            else if (iel is CBacObj) {
                // An object is expanded into its properties, each handled by the property branch.
                foreach (CBacProp prop2 in iel as CBacObj) {
                    BacMon.SetMonitor(prop2, addMon, false, overrideGlobal);
                }
            }
            else if (iel is CBacDev) {
                CBacDev device = iel as CBacDev;
                if (addMon) {
                    // Passes overrideGlobal OR the device flag. When Add returns false, the device
                    // is started explicitly with Start instead.
                    if (!BacMon.Monitor.Add(device, overrideGlobal || Inst.m_deviceMonitorState)) {
                        BacMon.Monitor.Start(device);
                    }
                }
                else if (BacMon.Monitor.HasMonitor(device) && (BacMon.Monitor.Remove(device) == 0) && (device.DeviceInfo != null)) {
                    CBacPool pool = BacPool.GetPool(CBacPool.E_POOL.POOL_CONFIG);
                    foreach (CBacDev dev2 in pool) {
                        if (((dev2 != null) && (dev2.DeviceInfo != null)) && (dev2.InstNr == device.InstNr)) {
                            dev2.FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
                        }
                    }
                }
                // Raised for this device on both the add and the remove path.
                device.FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
                // Device properties are handled only when regProps is true, each with regProps
                // false.
                if (regProps) {
                    foreach (CBacProp prop3 in device) {
                        BacMon.SetMonitor(prop3, addMon, false, overrideGlobal);
                    }
                }
            }
            else if (iel is CBacPool) {
                CBacPool pool2 = iel as CBacPool;
                // The pool flag is stored before the loop. Devices are passed regProps false, so a
                // pool-level call never touches device properties.
                pool2.MonitorAllDevices = addMon;
                foreach (CBacDev dev3 in pool2) {
                    BacMon.SetMonitor(dev3, addMon, false, overrideGlobal);
                }
            }
        }
        
        /// <summary>
        /// Clears only property monitors, while ClearAllMonitors calls Clear on the whole CMonitor.
        /// </summary>
        public static void ClearAllPropMonitors()
        {
            _log_auto.Info("public static void ClearAllMonitors()");
            if (IsEnabled) {
                BacMon.Monitor.ClearProps();
            }
        }
        
        public static void ClearAllMonitors() {
            _log_auto.Info("public static void ClearAllMonitors()");
            if (IsEnabled) {
                BacMon.Monitor.Clear();
            }
        }
        
    }
}
