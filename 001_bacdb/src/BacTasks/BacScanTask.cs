using System;
using System.Windows.Forms;
using BACnetModel;
using log4net;

namespace bacdb.BacTasks
{
    /// <summary>
    /// A BacTask for Rescanning BACnet devices, including sub-devices.
    /// </summary>
    public class BacScanTask : BacTask
    {
        #region PRIVATE VARIABLES
        private readonly CBacDev m_dev;

        private static ILog _log_auto = LogManager.GetLogger(typeof(BacScanTask));
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dev">The BACnet device to be re-scanned</param>
        /// <param name="stdel">A callback: the task will notify the caller through this callback about state changes</param>
        public BacScanTask(CBacDev dev, StatusUpdateDelegate stdel)
            : base(stdel)
        {
            _log_auto.Info("public BacScanTask(CBacDev dev, StatusUpdateDelegate stdel) : base(stdel)");

            m_dev = dev;
            // Stays subscribed until the scan is seen finished; a skipped scan never unsubscribes.
            dev.DeviceChanged += new DeviceChangedHandler(dev_DeviceChanged);
            BacScanner.Instance.ScanMessageEvent += new BacScanner.StringDelegate(Instance_ScanMessageEvent);
        }

        private void Instance_ScanMessageEvent(string msg)
        {
            _log_auto.Info("void Instance_ScanMessageEvent(string msg)");

            //NOTE: s. CComm::scan_message_event 
            if (State == E_STATES.RUNNING)
                this.Message = BacScanner.Message;
        }

        #endregion
        #region METHODS FROM BacTask

        /// <summary>
        /// Starts the BacScanTask, which starts the BacScanner to rescan the device
        /// </summary>
        public override void Start()
        {
            _log_auto.Info("public override void Start()");

            // Logs the start and runs StartNextTask, which fails to start anything here because
            // this task has no sub-tasks; the state is then overwritten below.
            base.Start();

            // A fresh scan starts only for a device that is not deep-scanned, while online and
            // with no scan active. An active scan is followed instead of restarted.
            if (!m_dev.DevGuiInfo.IsDeepScanned && BacScanner.Online && !BacScanner.IsScanActive(m_dev))
            {
                BacScanner.ScanDevice(m_dev, true);
                State = E_STATES.RUNNING;
            }
            else if (!BacScanner.IsScanActive(m_dev))
            {
                State = E_STATES.SKIPPED;

            }
            else
            {
                State = E_STATES.RUNNING;
            }
        }

        /// <summary>
        /// Stops / cancels the BacScanTask
        /// </summary>
        public override void Stop()
        {
            _log_auto.Info("public override void Stop()");

            // Does not change State; the end is detected through dev_DeviceChanged.
            BacScanner.AbortScan(m_dev);
        }
        #endregion
        #region METHODS FOR CBacDev

        /// <summary>
        /// Device changed propagation handler: Used to track the termination of the scan
        /// </summary>
        /// <param name="sender">The sender of the event (BacDev)</param>
        /// <param name="e">device changed event args</param>
        private void dev_DeviceChanged(object sender, DeviceChgEventArgs e)
        {
            _log_auto.Info("void dev_DeviceChanged(object sender, DeviceChgEventArgs e)");

            // Any device change after the scan ends, while online, completes the task. Offline, it
            // stays RUNNING.
            if (!BacScanner.IsScanActive(m_dev) && BacScanner.Online && !m_dev.DevGuiInfo.IsDeepScanActive)
            {
                State = E_STATES.FINISHED;

                m_dev.DeviceChanged -= dev_DeviceChanged;
                BacScanner.Instance.ScanMessageEvent -= Instance_ScanMessageEvent;
            }
        }
        #endregion

        #region overloaded base functions
        /// <summary>
        /// Short description in string-format for this BacTask
        /// </summary>
        public override string ShortDesc
        {
                get
                {
                    return base.ShortDesc + ": " + m_dev;
                }
        }
        /// <summary>
        /// Dumps the content of this BacTask in string-format
        /// </summary>
        /// <returns>String representation of this BacTask</returns>
        public override string ToString()
        {
            _log_auto.Info("public override string ToString()");

            return base.ToString() + ": " + m_dev;
        }
        #endregion
    }
}
