/*
 * Uploads a device's configuration as a load task that runs two file-transfer subtasks and folds
 * their results into the target device. The constructor looks for a symbol XML file object and an
 * override file object on the device and queues one upload subtask for each, giving each its own
 * memory stream and status handler. When a subtask reports it is finished, its handler copies the
 * received data into a fresh stream and rewinds it. The symbol XML handler then imports that data
 * into the device. The override handler parses it, merges it into the device, records where the
 * overrides came from and marks this task finished.
 */
using System;

using BACnetModel;
using Evvebex.BACnet.BamCli;

using BacTasks = bacdb.BacTasks;
using System.IO;

namespace bacdb.BacTasks
{
    public class UploadConfigurationTask : BacLoadTask
    {

        #region private declarations
        /// <summary>
        /// Passed to both the symbol XML import and the override merge, so one flag controls prefix
        /// removal for both files.
        /// </summary>
        private bool m_removePrefix;
        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(bacdb.BacTasks.UploadConfigurationTask));
        #endregion

        #region constructors

        /// <summary>
        /// Constructor with target device and target address.
        /// </summary>
        /// <param name="dev">target device.</param>
        /// <param name="address">target device address</param>
        /// <param name="stdel">fileupload status update event handler</param>
        /// <param name="bRemovePrefix">remove prefix while importing</param>
        public UploadConfigurationTask(CConfigBacDev dev, CAddressBacVal address,
            BacTask.StatusUpdateDelegate stdel, bool bRemovePrefix)
            : base(dev, address, 0, stdel)
        {
            _log_auto.Info(": base(dev, address, 0, stdel)");
            m_removePrefix = bRemovePrefix;
            // initialize file transfer requests here in constructor to catch errors at this point
            CComm.Msg(this, string.Format(bacdb.Properties.Messages.UploadingConfigurationStart, GetDestinationAddress()));
  
            // XML DB
            MemoryStream stream = new MemoryStream();
            // Takes the first FILE object with instance number 4 and stops there; if the device
            // has none, no symbol XML subtask is queued.
            foreach (CBacObj obj in Device)
            {
                if (obj.Type == E_OBJS.FILE && obj.InstNr == 4)
                {
                    AddTask(new UploadSymXMLFileTask(obj, stream, new BacTask.StatusUpdateDelegate(this.FileTransferStatusSymXmlUpdated)));
                    break;
                }
            }

            // Override list
            MemoryStream stream2 = new MemoryStream();
            // Same search for instance number 3; without a match, no override subtask is queued.
            foreach (CBacObj obj in Device)
            {
                if (obj.Type == E_OBJS.FILE && obj.InstNr == 3)
                {
                    AddTask(new UploadOverrideFileTask(obj, stream2, new BacTask.StatusUpdateDelegate(this.FileTransferStatusOverrideUpdated)));
                    break;
                }
            }

        }

        #endregion

        /// <summary>
        /// Handles file transfer update events.
        /// </summary>
        /// <param name="source">file task</param>
        protected void FileTransferStatusSymXmlUpdated(BacTask source)
        {
            _log_auto.Info("protected void FileTransferStatusSymXmlUpdated(BacTask source)");
            BacFileTask task = source as BacFileTask;
            // Updates from tasks that are not file tasks are ignored.
            if (task == null)
            {
                return;
            }

            // Intermediate progress updates do nothing; work starts only once the transfer is
            // finished.
            if (task.IsFinished)
            {
                try
                {
                    if (task.DataStream != null &&
                        task.DataStream.CanRead)
                    {
                        // load XML File
                        task.DataStream.Seek(0, SeekOrigin.Begin);
                        // The transfer stream is copied in 4096-byte chunks into a new stream,
                        // which is rewound so the parser reads from position 0.
                        MemoryStream memstr = new MemoryStream();
                        int r;
                        byte[] buffer = new byte[4096];
                        while ((r = task.DataStream.Read(buffer, 0, buffer.Length)) != 0)
                            memstr.Write(buffer, 0, r);

                        memstr.Seek(0, SeekOrigin.Begin);

                        // Parse XML File
                        BacParser.ImportSymXmlFile(Device, memstr, "", m_removePrefix);
                        // The transfer stream is closed only after a successful import.
                        task.DataStream.Close();
                        task.State = E_STATES.FINISHED;

                    }
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown; its text goes into this task's Message and
                    // the subtask is marked ERROR.
                    Message = ex.Message;
                    task.State = E_STATES.ERROR;
                }
            }
        }

        private void FileTransferStatusOverrideUpdated(BacTask source)
        {
            _log_auto.Info("private void FileTransferStatusOverrideUpdated(BacTask source)");
            BacFileTask task = source as BacFileTask;
            if (task == null)
            {
                return;
            }

            if (task.IsFinished)
            {
                try
                {
                    if (task.DataStream != null &&
                        task.DataStream.CanRead)
                    {
                        task.DataStream.Seek(0, SeekOrigin.Begin);
                        MemoryStream memstr = new MemoryStream();
                        int r;
                        byte[] buffer = new byte[4096];
                        while ((r = task.DataStream.Read(buffer, 0, buffer.Length)) != 0)
                            memstr.Write(buffer, 0, r);

                        memstr.Seek(0, SeekOrigin.Begin);

                        // Parse XML File
                        CConfigBacDev overrides = m_overrideParser.ParseFileSync(memstr);
                        // The merge runs before OverrideSource is set, because the merge updates
                        // the device from the merged data.
                        BacDev.MergeOverrideFile(Device, overrides, m_removePrefix);

                        //update device (after the merge, which sets the device from the merged one)
                        Device.OverrideSource = Device.DeviceInfo.Address + @"/etc/OVERRIDE.XML";
                        // This handler, not the symbol XML one, sets the load state back to IDLE
                        // and marks the whole upload task FINISHED.
                        LoadState = E_LOADSTATE.IDLE;
                        State = BacTask.E_STATES.FINISHED;
                        task.DataStream.Close();
                        task.State = E_STATES.FINISHED;
                    }
                }
                catch (Exception ex)
                {
                    Message = ex.Message;
                    task.State = E_STATES.ERROR;
                }
            }
        }
    }
}
