/*
 * Batch task that adds the selected devices to the database pool. The constructor sorts the
 * selection and queues subtasks. Import-pool config or generic devices are taken as they are.
 * Devices flagged IsOblerio are turned into generated config devices, and a configuration upload
 * is queued when the device is online and not already a config device. Scan-pool devices get a
 * scan task queued. Execute runs the base batch first, then wraps the scanned devices as
 * CGenericBacDev and passes the whole list to BacPool.AddDevices for the database pool.
 */
using System.Collections.Generic;
using BACnetModel;
using bacdb.Interfaces;
using System.Threading;
using System.Windows.Forms;
using bacdb;

namespace bacdb.BacTasks
{
    public class AddToDatabaseTask : BatchTask
    {
        /// <summary>
        /// Devices ready to insert; filled in PrepareTasks and extended in Execute.
        /// </summary>
        private readonly List<CBacDev> m_addDevs = new List<CBacDev>();
        /// <summary>
        /// Scan-pool devices held back until Execute, where each one is wrapped in a
        /// CGenericBacDev.
        /// </summary>
        private readonly List<CBacDev> m_addScannedDevs = new List<CBacDev>();
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(AddToDatabaseTask));
        private bool m_RemovePrefix;

        public AddToDatabaseTask(IEnumerable<IBacElement> iels, StatusUpdateDelegate stdel, bool bRemovePrefix)
            : base(Properties.Operations.AddToDatabase, stdel)
        {
            _log_auto.Info(": base(Operations.AddToDatabase, stdel)");
            // This must be assigned before PrepareTasks runs, because PrepareTasks already passes
            // it to GenerateConfigDevice and UploadConfigurationTask.
            m_RemovePrefix = bRemovePrefix;
            PrepareTasks(iels);
        }

        // takes all selected devices and adds them
        private void PrepareTasks(IEnumerable<IBacElement> iels)
        {
            _log_auto.Info("private void PrepareTasks(IEnumerable<IBacElement> iels)");
            foreach (IBacElement el in iels)
            {
                // Anything that is not a CBacDev, or that has no device object, is skipped without
                // notice.
                CBacDev dev = el as CBacDev;
                if (dev == null || dev.DeviceObj == null)
                    continue;

                // start an object list scan in advance
                if (!dev.Parent.IsImportPool)
                {
                    CBacObj DevObj = dev.DeviceObj;
                    if (!DevObj.IsScanned)
                    {
                        // trigger a config read, which will also reference properties
                        BacScanner.ScanObject(DevObj);

                        // wait
                        int sleepcounter = 0;
                        // Polls in 100 ms steps for at most 100 rounds, about 10 s, pumping UI
                        // messages while it waits. It ends early once the object is scanned or is
                        // no longer being scanned.
                        while (!DevObj.IsScanned && DevObj.IsBeingScanned && sleepcounter < 100)
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                            sleepcounter++;
                            // At round 50, about 5 s in, the scan is triggered once more.
                            if (sleepcounter == 50)
                                BacScanner.ScanObject(DevObj);
                        }
                    }

                    // If the object is still unscanned after the wait, the user is told and the
                    // device is left out entirely.
                    if (!DevObj.IsScanned)
                    {
                        MessageBox.Show(Properties.Messages.IncompleteDeviceObj, Properties.Messages.ReadDevice, MessageBoxButtons.OK);
                        continue;
                    }
                }

                bool isConfigDevice = dev is CConfigBacDev;
                bool isGenericDevice = dev is CGenericBacDev;

                // Import File
                if (dev.Parent.IsImportPool)
                {
                    // Import-pool devices are only added when they already are config or generic
                    // devices; the IsOblerio check below still applies to them.
                    if (isConfigDevice || isGenericDevice)
                        m_addDevs.Add(dev);
                }

                // This is checked independently of the import-pool branch. An imported device that
                // is also IsOblerio can therefore be added both as itself and as a generated
                // config device.
                if (dev.IsOblerio)
                {

                    CConfigBacDev cd = BacDev.GenerateConfigDevice (dev, false, m_RemovePrefix);
                    m_addDevs.Add(cd);
                    // The upload gets the generated config device and the original device's
                    // address, and is only queued for online devices that were not already config
                    // devices.
                    if (dev.IsOnline && !isConfigDevice)
                        AddTask(new UploadConfigurationTask(cd, BacDev.GetAddress(dev), null, m_RemovePrefix));
                }
                else if (dev.Parent.IsScanPool)
                {
                    // The scan task is only queued while the scanner is online, but the device is
                    // collected for insertion either way.
                    if (BacScanner.Online)
                        AddTask(new BacScanTask(dev, null));
                    m_addScannedDevs.Add(dev);
                }
            }
        }

        public override void Execute()
        {
            _log_auto.Info("public override void Execute()");
            // Base execution comes first; the generic wrapping and the pool insert follow after it
            // returns.
            base.Execute();

            // explicitly make a generic device out of scanned devices
            foreach (CBacDev dev in m_addScannedDevs)
            {
                CGenericBacDev gen = new CGenericBacDev(dev);
                m_addDevs.Add(gen);
            }

            // All collected devices go to the database pool in a single call, with the same prefix
            // flag used for generation and upload.
            BacPool.AddDevices(BacPool.GetPool(CBacPool.E_POOL.POOL_DATABASE), m_addDevs, m_RemovePrefix);
        }
    }
}
