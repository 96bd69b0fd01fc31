/*
 * Builds and starts BACnet configuration transfer tasks for a configuration device. The download
 * path checks the device, falls back to the device's own address when none is given, and returns a
 * DownloadConfigurationTask that can carry a ResetDeviceTask. The caller must call Start on that
 * returned task, while the shorter download overload and the upload method start their tasks
 * themselves. Before its task starts, the upload first registers a device that BacPool reports as
 * in the database in the configuration pool.
 */
namespace bacdb {
    using bacdb.BacTasks;
    using BACnetModel;
    using log4net;
    using Evvebex.BACnet.BamCli;

    public static class BacLoader
    {
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(BacLoader));
     
        /// <summary>
        /// Returns the task unstarted, so the caller decides when to call Start. The same resolved
        /// address is used for both the download and any chained reset, and pw goes only to the
        /// reset.
        /// </summary>
        public static BacTask DownloadConfiguration(CConfigBacDev cdev, CAddressBacVal dest, uint destInstNr, bool reset, CStringBacVal pw, BacTask.StatusUpdateDelegate statusUpdate, CBacDev DstDev, bool bRemovePrefix)
        {
            _log_auto.Info("BacTask.StatusUpdateDelegate statusUpdate, CBacDev DstDev)");
            if (cdev == null)
            {
                throw new OblerioMissingValueException("configuration device cannot be null");
            }
            // A null dest is replaced by the device's own address from BacDev.GetAddress. If that
            // also yields null, the second check throws instead of building a task without a
            // target.
            if (dest == null)
            {
                dest = BacDev.GetAddress(cdev);
            }
            if (dest == null)
            {
                throw new OblerioMissingValueException("no download address specified");
            }
            BacTask bacTask = new DownloadConfigurationTask(cdev, dest, destInstNr, statusUpdate, DstDev, bRemovePrefix);
            // The reset is attached with AddTask to the download task, targeting the same dest.
            if (reset)
            {
                bacTask.AddTask(new ResetDeviceTask(dest, pw, null));
            }
            return bacTask;
        }
        /// <summary>
        /// Same download without a reset. The built task is started here by this overload.
        /// </summary>
        public static void DownloadConfiguration(CConfigBacDev cdev, CAddressBacVal dest, uint destInstNr, BacTask.StatusUpdateDelegate statusUpdate, CBacDev DstDev, bool bRemovePrefix)
        {
            _log_auto.Info("BacTask.StatusUpdateDelegate statusUpdate, CBacDev DstDev)");
            // Passes reset=false and a null password, then starts the task at once, so callers of
            // this overload get no handle to it.
            DownloadConfiguration(cdev, dest, destInstNr, false, null, statusUpdate, DstDev, bRemovePrefix).Start();
        }
        public static void UploadConfiguration(CConfigBacDev cdev, CAddressBacVal dest, BacTask.StatusUpdateDelegate statusUpdate, bool bRemovePrefix)
        {
            _log_auto.Info("BacTask.StatusUpdateDelegate statusUpdate)");
            if (cdev == null)
            {
                throw new OblerioMissingValueException("configuration device cannot be null");
            }
            // Registration in the configuration pool happens only when BacPool reports the device
            // in the database. Otherwise the upload task still starts, without that step.
            if (BacPool.IsInDatabase(cdev))
            {
                BacPool.AddDevice(CBacPool.E_POOL.POOL_CONFIG, cdev, bRemovePrefix);
            }
            new UploadConfigurationTask(cdev, dest, statusUpdate, bRemovePrefix).Start();
        }
        internal static void DownloadOverrideFile(CBacDev dev, CAddressBacVal dest)
        {
            _log_auto.Info("internal static void DownloadOverrideFile(CBacDev dev, CAddressBacVal dest)");
        }
        internal static void UploadOverrideFile(CBacDev dev, CAddressBacVal dest)
        {
            _log_auto.Info("internal static void UploadOverrideFile(CBacDev dev, CAddressBacVal dest)");
        }
        internal static void DownloadSymXmlFile(CBacDev dev, CAddressBacVal dest)
        {
            _log_auto.Info("internal static void DownloadSymXmlFile(CBacDev dev, CAddressBacVal dest)");
        }
        internal static void UploadSymXmlFile(CBacDev dev, CAddressBacVal dest)
        {
            _log_auto.Info("internal static void UploadSymXmlFile(CBacDev dev, CAddressBacVal dest)");
        }
    }
}
