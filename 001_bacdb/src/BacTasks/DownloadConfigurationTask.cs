/*
 * Load task that fetches a device's configuration files into memory. The constructor queues a
 * symbol XML download only when the device has SymXmlInfo, and always queues an override-file
 * download. Each download gets its own MemoryStream and its own status callback. The callbacks
 * close the finished subtask's data stream and report close errors through Message.
 */
using System;
using System.Web;
using BACnetModel;
using bacdb.Interfaces;
using bacdb.Helper;
using Evvebex.BACnet.BamCli;
using System.IO;

namespace bacdb.BacTasks
{
    internal class DownloadConfigurationTask : BacLoadTask
    {
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(DownloadConfigurationTask));

        public DownloadConfigurationTask(CConfigBacDev dev, CAddressBacVal address, uint destInstNr, StatusUpdateDelegate stdel, CBacDev DstDev, bool bRemovePrefix)
            : base(dev, address, destInstNr, stdel)
        {
            _log_auto.Info(": base(dev, address, destInstNr, stdel)");

            // Without a device object, the task is left with no subtasks.
            if ((dev == null) || (dev.DeviceObj == null))
                return;

            MemoryStream msSym = new MemoryStream();
            if (Device.SymXmlInfo != null)
            {
                base.AddTask(new DownloadSymXMLFileTask(dev.DeviceObj, msSym, address, destInstNr, this.FileTransferStatusSymXmlUpdated));
            }

            MemoryStream msOverride = new MemoryStream();

            // bRemovePrefix is passed only to the override-file download.
            base.AddTask(new DownloadOverrideFileTask(dev.DeviceObj, msOverride, address, destInstNr, this.FileTransferStatusOverrideUpdated, bRemovePrefix));
        }

        public void CompletionHandler(CBACnetReq req)
        {
            _log_auto.Info("public void CompletionHandler(CBACnetReq req)");
            // A non-OK failure is shown as its failure string, or as an empty string if there is
            // none; any other outcome clears the message.
            if (req.Failure != null && !req.Failure.IsOk)
            {
                CComm.Msg(BacTools.GetFailureString(req.Failure) ?? "");
                return;
            }
            CComm.Msg("");
        }

        private void FileTransferStatusSymXmlUpdated(BacTask source)
        {
            _log_auto.Info("private void FileTransferStatusSymXmlUpdated(BacTask source)");
            BacFileTask bft = (source as BacFileTask);
            if (bft == null) return;

            // The stream is closed only once the subtask reports that it is finished; earlier
            // status updates are ignored.
            if (bft.IsFinished)
            {
                try
                {
                    if (bft.DataStream != null)
                        bft.DataStream.Close();
                }
                catch (Exception ex)
                {
                    // A close failure does not stop the task; it only sets this task's message.
                    this.Message = ex.Message;
                }
            }
        }

        private void FileTransferStatusOverrideUpdated(BacTask source)
        {
            _log_auto.Info("private void FileTransferStatusOverrideUpdated(BacTask source)");
            BacFileTask bft = (source as BacFileTask);
            if (bft == null) return;

            if (bft.IsFinished)
            {
                try
                {
                    if (bft.DataStream != null)
                        bft.DataStream.Close();
                }
                catch (Exception ex)
                {
                    this.Message = ex.Message;
                }
            }
        }

    }
}
