using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using BACnetModel;
using Evvebex.BACnet.BamCli;
using BACnetModel.ObjLogicFramework;
using bacdb.BacTasks;
using BacTasks = bacdb.BacTasks;
using bacdb.Properties;
using bacdb.Interfaces;

namespace bacdb
{
    /// <summary>
    /// Main class to interact with the BACnet Database
    /// </summary>
    public class BacDB
    {
        #region Event Subscribings

        /// <summary>
        /// Multicast backing field for ServiceEvent. It is raised with null sender and null args,
        /// so handlers must read State instead of the arguments.
        /// </summary>
        private static EventHandler<EventArgs> m_serviceEvent;
        public static event EventHandler<EventArgs> ServiceEvent
        {
            // Synchronized on a static event locks on the type, so subscribe and unsubscribe from
            // different threads cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_serviceEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_serviceEvent -= value; }
        }

        #endregion

        #region private declaratuions
        private static BACnetModel.CBacNet m_bacNet = null;
        private static Evvebex.BACnet.BamCli.BamClient m_bam = null;

        private static MonitorInvokeHelper m_monIvk = new MonitorInvokeHelper();

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BacDB));

        // Serviceroutinen

        private static BacDB.ServiceState m_sState = ServiceState.Offline;

        /// <summary>
        /// Passed to BamClient only when InitServices runs; changing it while online has no effect
        /// until the next start.
        /// </summary>
        private static uint m_nWhoIsTimeout = 60000;

        /// <summary>
        /// When set, ShutDownFinish ends the process instead of disposing the client.
        /// </summary>
        private static bool m_CloseApplication = false;
        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(bacdb.BacDB));

        #endregion

        #region private methods

        /// <summary>
        /// Changes the WhoIs timeout.
        /// </summary>
        /// <param name="nTimeout">The new timeout (in ms).</param>
        public static void SetWhoIsTimeout(uint nTimeout)
        {
            _log_auto.Info("public static void SetWhoIsTimeout(uint nTimeout)");
            m_nWhoIsTimeout = nTimeout;
        }

        public static void AppClosing(bool bVal)
        {
            _log_auto.Info("public static void AppClosing(bool bVal)");
            m_CloseApplication = bVal;
        }

        public static ServiceState State
        {
            get { return m_sState; }
        }

        public static bool Online
        {
            get { return State == ServiceState.Online; }
        }

        #endregion

        /// <summary>
        /// Creates the network model once per process; the pools of this CBacNet outlive every
        /// online/offline cycle.
        /// </summary>
        static BacDB()
        {
            _log_auto.Info("static BacDB()");
            m_bacNet = new CBacNet();
        }

        #region Public Methods

        /// <summary>
        /// Initialize BacDB Services.
        /// Registers as Client on BACnet networks.
        /// </summary>
        /// <exception cref="BACnetModel.OblerioAppException">is thrown if BACnet
        /// Services are already initialized.</exception>
        public static void InitServices()
        {
            _log_auto.Info("public static void InitServices()");
            log.Info("Starting BACnet Services...");
            // Only Offline may start services; GoingOffline and Online both throw here.
            if (m_sState != ServiceState.Offline)
            {
                throw new OblerioAppException("BACnet Services already inizialized.");
            }

            // A failure here leaves the state Offline and is only logged, so callers must check
            // State or Online afterwards rather than rely on an exception.
            try
            {
                m_bam = new BamClient(m_nWhoIsTimeout);
                // Scanner is marked online before the monitor is built; if CMonitor throws,
                // BacScanner.Online stays true while the state remains Offline.
                BacScanner.Online = true;
                BacMon.Monitor = new CMonitor(m_bam,
                    new CMonitor.MsgForwarder(m_monIvk.InvokeMonitorMsgForwarder),
                    new CMonitor.DevMsgHandler(BacDev.DevMsgHandler),
                    new CMonitor.PropMsgHandler(BacProp.PropMsgHandler));
                log.Info(bacdb.Properties.Messages.BAMinitSuccess);
                // State becomes Online only after the client and monitor both exist, so Online
                // implies BacMon.Monitor is not null.
                m_sState = ServiceState.Online;
            }
            catch (Exception ex)
            {
                // offline
                log.Warn(string.Format(bacdb.Properties.Messages.BAMInitFailed, ex.Message));
            }
            // Raised after both success and failure so the user interface always refreshes its
            // view of State.
            if (m_serviceEvent != null) { m_serviceEvent(null, null); }
        }

        /// <summary>
        /// Shuts down BacDB Services.
        /// </summary>
        public static void ShutDown()
        {
            _log_auto.Info("public static void ShutDown()");
            log.Info("Shutting down BACnet Services");
            
            // When not Online, listeners see Offline at once, but AbortAll still runs and
            // ShutDownFinish will run as well.
            if (m_sState != ServiceState.Online)
            {
                m_sState = ServiceState.Offline;
                if (m_serviceEvent != null) { m_serviceEvent(null, null); }
            }

            // Shutdown completes asynchronously: ShutDownFinish runs as the callback once the
            // scanner has aborted all requests.
            BacScanner.AbortAll(new ReqInfo.GenericDelegate(ShutDownFinish));
        }

        /// <summary>
        /// Shuts down BacDB Services delegate.
        /// </summary>
        private static void ShutDownFinish()
        {
            _log_auto.Info("private static void ShutDownFinish()");
            // GoingOffline makes ToggleOnlineOfflineMode refuse to act while the monitor and
            // client are torn down.
            m_sState = ServiceState.GoingOffline;

            // Monitor must be stopped and disposed before the client, since it was built on m_bam.
            if (BacMon.Monitor != null)
            {
                BacMon.Monitor.Stop();
                BacMon.Monitor.Dispose();
                BacMon.Monitor = null;
            }

            BacScanner.Online = false;

            // On application exit the process ends here, so State never returns to Offline and the
            // event is not raised.
            if (m_CloseApplication)
            {
                System.Environment.Exit(0);
            }
            else
            {
                m_bam.Dispose();
                m_bam = null;
            }
            // Offline is set only after m_bam is null, so a following InitServices creates a fresh
            // client.
            m_sState = ServiceState.Offline;
            if (m_serviceEvent != null) { m_serviceEvent(null, null); }
        }

        /// <summary>
        /// Toggles BacDB online/offline mode.
        /// </summary>
        /// <returns>True if toggle succeeded.</returns>
        public static bool ToggleOnlineOfflineMode()
        {
            _log_auto.Info("public static bool ToggleOnlineOfflineMode()");
            switch (State)
            {
                case ServiceState.Online:
                    ShutDown();
                    return true;
                case ServiceState.Offline:
                    InitServices();
                    return true;
                // A toggle during GoingOffline is refused so a restart cannot overlap an
                // unfinished shutdown.
                default: // ignore GoingOffline
                    return false;
            }
        }

        #endregion


        #region Properties

        public static BamClient Bam
        {
            get
            { return m_bam; }
        }

        /// <summary>
        /// True between a successful InitServices and ShutDownFinish; m_bam is assigned before the
        /// monitor, so it can also be true after a failed start.
        /// </summary>
        public static bool BamInitialized
        {
            get { return m_bam != null; }
        }

        public static CBacNet BacNet
        {
            get { return m_bacNet; }
        }

        #endregion

        #region Clear methods

        /// <summary>
        /// Clears all pools of the network.
        /// </summary>
        public static void ClearNet()
        {
            _log_auto.Info("public static void ClearNet()");
            // Clears every pool of the network through BacPool, unlike the two methods below which
            // call Clear on the pool directly.
            foreach (CBacPool pool in m_bacNet)
            {
                BacPool.Clear(pool);
            }
        }

        /// <summary>
        /// Clears the configuration pool and the database pool.
        /// </summary>
        public static void ClearConfigAndDB()
        {
            _log_auto.Info("public static void ClearConfigAndDB()");
            m_bacNet.ConfigPool.Clear();
            m_bacNet.DatabasePool.Clear();
        }

        /// <summary>
        /// Clears the scan pool.
        /// </summary>
        public static void ClearScanPool()
        {
            _log_auto.Info("public static void ClearScanPool()");
            m_bacNet.ScanPool.Clear();
        }

        #endregion

        #region private and internal delegates

        /// <summary>
        /// Invoke Helper class to execute methods in GUI Thread.
        /// </summary>
        private class MonitorInvokeHelper : IInvokable
        {

            #region IInvokable Members

            /// <summary>
            /// This Callback is called for executing methods in GUI Thread.
            /// It takes an object list as input.
            /// The first element must be the method reference. The follwing objects are the
            /// method parameters.
            /// Note that only methods with one parameter are supported yet.
            /// </summary>
            /// <param name="list">Object list</param>
            public void InvokerCallback(object[] list)
            {
                // An empty list throws, but a second element is assumed whenever the first is a
                // MsgForwarder; other delegate types are ignored.
                if (list.Length == 0)
                {
                    throw new OblerioMissingValueException("object list is empty!");
                }

                if (list[0] is CMonitor.MsgForwarder)
                {
                    (list[0] as CMonitor.MsgForwarder)(list[1] as CMonMsg);
                }
            }
            #endregion

            /// <summary>
            /// This delegate will be called when Monitor has received a new debug message.
            /// If this method is in another thread as monitor instance,
            /// it will invoke function execution in own thread.
            /// </summary>
            public void InvokeMonitorMsgForwarder(CMonMsg msg)
            {
                // Monitor messages can arrive while shutting down; once the monitor is null they
                // are dropped.
                if (BacMon.Monitor != null)
                {
                    // The first array element is the method, the second its single argument,
                    // matching what InvokerCallback unpacks.
                    CInvokable.InvokeFunction(this, new object[] { new CMonitor.MsgForwarder(BacMon.Monitor.ProcessMsgs), msg });
                }
            }
        }

        #region public enums

        /// <summary>
        /// BacDB service state
        /// </summary>
        public enum ServiceState
        {
            Offline,
            GoingOffline,
            Online
        }

        #endregion

        #endregion
    }
}
