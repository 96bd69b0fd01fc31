/*
 * Abstract base for tasks that move a device's override or configuration data and merge the result
 * into a config device. It holds the target device, an optional address, a load-state sub-status
 * next to the generic task state, and an OverrideParser whose parse-complete event is wired in the
 * constructor. On download completion it sets PARSING and hands the received bytes to the parser.
 * The parser's result is passed on through CInvokable.InvokeFunction and then merged into m_dev.
 * Most handlers ignore events once the task is no longer RUNNING, and failures set ERROR with the
 * error text as the message.
 */
using System;
using System.Linq;
using bacdb.Helper;
using bacdb.Interfaces;
using System.Web;
using System.Security.Policy;
using System.Net;
using System.IO;
using BACnetModel;
using Evvebex.BACnet.BamCli;

namespace bacdb.BacTasks
{
    /// <summary>
    /// Base class for network tasks participating in synchronization
    /// </summary>
    public abstract class BacLoadTask : BacTask
    {
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacLoadTask));

        /// <summary>
        /// internal load state enumeration of active load tasks
        /// </summary>
        public enum E_LOADSTATE
        {
            IDLE,
            FINISHED,
            DOWNLOADING,
            PARSING,
            PREPARING,
            UPLOADING,
            /// <summary>
            /// Set by OnOpenReadCompleted when the FTP server reports the file as unavailable,
            /// together with a FINISHED task state.
            /// </summary>
            FILEUNAVAILABLE
        }

        /// <summary>
        /// Explicit destination address. It may be null when m_dev carries device info, and
        /// GetDestinationAddress then falls back to that.
        /// </summary>
        protected CAddressBacVal m_adr;

        /// <summary>
        /// the current device to operate on. In case of upload it's the destination, whereas on downloads it's the source device.
        /// </summary>
        protected CConfigBacDev m_dev;

        /// <summary>
        /// Instance number given at construction and kept for derived tasks.
        /// </summary>
        protected uint m_destInstNr;

        protected E_LOADSTATE m_loadstate;
        /// <summary>
        /// Source or destination URI. The merge step stamps it onto the parsed device as
        /// OverrideSource, so it must be set before a parse completes.
        /// </summary>
        protected Uri m_location;

        /// <summary>
        /// Reads / Write from / to Uri
        /// </summary>
        protected OverrideParser m_overrideParser = new OverrideParser();

        public BacLoadTask(CConfigBacDev dev, CAddressBacVal address, uint destInstNr, StatusUpdateDelegate stdel)
            : base(stdel)
        {
            _log_auto.Info(": base(stdel)");
            if (dev == null) throw new OblerioMissingValueException(Properties.Errors.DeviceIsMissing);
            // The address may only be omitted when the device has device info, which is exactly
            // the fallback GetDestinationAddress relies on.
            if (!dev.HasDeviceInfo && address == null) throw new OblerioMissingValueException(Properties.Errors.BacNetLoaderTask_NoAddressSpecified);

            m_dev = dev;
            m_adr = address;
            m_destInstNr = destInstNr;
            // Subscribing here makes every parse started by this task report back through
            // OnParseCompleteHandler.
            m_overrideParser.OnParseCompleteHandler += OnParseCompleteHandler;
        }

        /// <summary>
        /// internal load state enumeration of active load tasks
        /// </summary>
        public E_LOADSTATE LoadState
        {
            get { return m_loadstate; }
            protected set { m_loadstate = value; }
        }

        public Uri Location
        {
            get { return m_location; }
            protected set { m_location = value; }
        }

        /// <summary>
        /// the current device to operate on. In case of upload it's the destination, whereas on downloads it's the source device.
        /// </summary>
        public CConfigBacDev Device
        {
            get { return m_dev; }
        }

        /// <summary>
        /// Returns m_adr when set, otherwise the device info address. Because it is declared with
        /// new, it hides the base member, so callers holding a base-typed reference do not reach
        /// this version.
        /// </summary>
        public new CAddressBacVal GetDestinationAddress()
        {
            _log_auto.Info("public CAddressBacVal GetDestinationAddress()");
            return m_adr ?? m_dev.DeviceInfo.Address;
        }

        public override void InvokerCallback(object[] list)
        {
            _log_auto.Info("public override void InvokerCallback(object[] list)");
            // Expects the list as handler, sender, event args. The handler's type in slot 0
            // decides which event-args type slot 2 is cast to, and other handler types do nothing.
            if (list.Length == 0)
                throw new OblerioMissingValueException("InvokeFunctionFinish Error: parameter list empty.");

            if (list[0] is OverrideParser.WriteCompleteEventHandler)
            {
                ((OverrideParser.WriteCompleteEventHandler)list[0]).Invoke(list[1], list[2] as OverrideParser.WriteCompleteEventArgs);
            }
            else if (list[0] is OverrideParser.ParseCompleteEventHandler)
            {
                ((OverrideParser.ParseCompleteEventHandler)list[0]).Invoke(list[1], list[2] as OverrideParser.ParseCompleteEventArgs);
            }
        }

        protected override void TaskStatusUpdated(BacTask task)
        {
            _log_auto.Info("protected override void TaskStatusUpdated(BacTask task)");
            base.TaskStatusUpdated(task);

            // we gather the status message into our task state
            if (task is BacLoadTask)
            {
                // Copies the child's LoadState into this task, so a parent reports the sub-status
                // of whichever child updated last.
                LoadState = (task as BacLoadTask).LoadState;
            }
        }

        public override string ToString()
        {
            _log_auto.Info("public override string ToString()");
            return string.Format("{0}, LoadState = {1} from {2}", base.ToString(), LoadState, GetDestinationAddress());
        }

        protected void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _log_auto.Info("protected void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)");
            // Progress events that arrive after the task stopped running are dropped, so they
            // cannot overwrite a final state.
            if (m_curState != E_STATES.RUNNING)
                return;
            Progress = e.ProgressPercentage;
            FireStatusEvent();
        }

        public void OnDownloadCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            _log_auto.Info("public void OnDownloadCompleted(object sender, DownloadDataCompletedEventArgs e)");
            if (m_curState != E_STATES.RUNNING)
                return;

            // On a download error, the state and message fields are set directly and parsing is
            // skipped.
            if (e.Error != null)
            {
                m_curState = E_STATES.ERROR;
                m_msg = e.Error.Message;
                return;
            }
            // The whole downloaded byte array is wrapped in a MemoryStream for the parser, and the
            // outcome arrives through OnParseCompleteHandler.
            LoadState = E_LOADSTATE.PARSING;
            m_overrideParser.ParseFile(new MemoryStream(e.Result));
        }

        protected virtual void OnOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            _log_auto.Info("protected virtual void OnOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)");
            if (this.State != E_STATES.RUNNING) return;
            // An FTP "file unavailable" response counts as a normal finish with LoadState
            // FILEUNAVAILABLE. Other errors end in ERROR with LoadState IDLE. A null or error-free
            // result moves on to PARSING.
            if (e != null && e.Error is System.Net.WebException && ((WebException)e.Error).Response != null
                && ((FtpWebResponse)((WebException)e.Error).Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
            {
                LoadState = E_LOADSTATE.FILEUNAVAILABLE;
                State = E_STATES.FINISHED;
                BACnetModel.CComm.Msg(this, "File not available.");
            }
            else if (e != null && e.Error != null)
            {
                LoadState = E_LOADSTATE.IDLE;
                Message = e.Error.Message;
                State = E_STATES.ERROR;
                return;
            }
            else LoadState = E_LOADSTATE.PARSING;
        }

        private void OnParseCompleteHandler(object sender, OverrideParser.ParseCompleteEventArgs args)
        {
            _log_auto.Info("private void OnParseCompleteHandler(object sender, OverrideParser.ParseCompleteEventArgs args)");
            if (m_curState != E_STATES.RUNNING)
                return;

            // A parse result without a device counts as a failure and carries the parser's
            // message.
            if (args.Device != null)
            {
                // The merge is not done here. Instead, the handler, sender and args are passed to
                // CInvokable.InvokeFunction in the order that InvokerCallback unpacks.
                CInvokable.InvokeFunction(this, new OverrideParser.ParseCompleteEventHandler(OnParseCompleteHandlerIvk), sender, args);
            }
            else
            {
                State = E_STATES.ERROR;
                LoadState = E_LOADSTATE.IDLE;
                Message = args.Message;
                return;
            }
        }

        private void OnParseCompleteHandlerIvk(object sender, OverrideParser.ParseCompleteEventArgs args)
        {
            _log_auto.Info("private void OnParseCompleteHandlerIvk(object sender, OverrideParser.ParseCompleteEventArgs args)");
            // Records where the parsed data came from, then merges it into m_dev before both
            // states are set to their end values.
            args.Device.OverrideSource = Location.ToString();
            BacDev.MergeOverrideFile(m_dev, args.Device, false);
            LoadState = E_LOADSTATE.IDLE;
            State = E_STATES.FINISHED;
        }

        private void m_ftpEngine_OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            _log_auto.Info("void m_ftpEngine_OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)");
            // Unlike the download handler, upload progress is applied without checking whether the
            // task is still running.
            Progress = e.ProgressPercentage;
            FireStatusEvent();
        }

        private void m_ftpEngine_OnUploadCompleted(object sender, UploadDataCompletedEventArgs e)
        {
            _log_auto.Info("private void m_ftpEngine_OnUploadCompleted(object sender, UploadDataCompletedEventArgs e)");
            if (m_curState != E_STATES.RUNNING)
                return;

            if (e.Error != null)
            {
                Message = e.Error.Message;
                State = E_STATES.ERROR;
            }
            else
            {
                // On success LoadState returns to IDLE; the status event below fires for both
                // outcomes.
                LoadState = E_LOADSTATE.IDLE;
                State = E_STATES.FINISHED;
            }

            // trigger another update notification
            FireStatusEvent();
        }
    }
}
