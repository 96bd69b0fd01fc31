/*
 * Base for tasks that transfer a stream to a BACnet file object over a file-I/O client bound to a
 * device address. The constructor checks that BAM, the stream and the object exist, then binds
 * either an explicit address or the object's parent device. Subclasses hand OnProgress to the
 * transfer as its progress callback. OnProgress packs the handler, stream and progress into an
 * array in the shape InvokerCallback unpacks, so the work lands in OnProgressIvk. On completion,
 * OnProgressIvk sets the final state, then releases subclass resources, the stream and the client.
 */
using System;
using System.IO;
using Evvebex.BACnet.BamCli;
using bacdb.Interfaces;
using BACnetModel;
using log4net;

namespace bacdb.BacTasks
{
    /// <summary>
    /// A BacTask for transferring data to a BACnet file object.
    /// </summary>
    public abstract class BacFileTask : BacTask
    {
        #region PROTECTED VARIABLES
        protected readonly CFIOClient m_client;
        protected readonly CDevAddrBinding m_binding;
        protected readonly CBacObj m_obj;
        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// Becomes null once the stream is closed after completion, so DataStream then returns
        /// null.
        /// </summary>
        private Stream m_stream;

        private ILog log = LogManager.GetLogger(typeof(BacFileTask));

        private static ILog _log_auto = LogManager.GetLogger(typeof(BacFileTask));
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">The BACnet file object</param>
        /// <param name="stream">The data stream to be transferred</param>
        /// <param name="address">Optional destination address; the object's device address is used if null</param>
        /// <param name="destInstNr">Destination device instance number, used with address</param>
        /// <param name="stdel">A callback: the task will notify the caller through this callback about state changes</param>
        public BacFileTask(CBacObj obj, Stream stream, CAddressBacVal address, uint destInstNr, StatusUpdateDelegate stdel)
            : base(stdel)
        {
            _log_auto.Info(": base(stdel)");

            if (BacDB.Bam == null)
            {
                throw new OblerioAppException("BAM not available.");
            }

            if (stream == null)
            {
                throw new OblerioInvalidValueException("stream is null");
            }

            if (obj == null)
            {
                throw new OblerioInvalidValueException("obj is null");
            }

            CBacDev dev = obj.Parent;
            // A given address still needs the parent device: with dev null this throws even when
            // address is set.
            if (address == null || dev == null)
            {
                if (dev == null || dev.DeviceInfo.Address == null)
                {
                    throw new OblerioInvalidValueException("Device / Device Address missing.");
                }
            }
            m_stream = stream;
            m_obj = obj;

            m_client = new CFIOClient(BacDB.Bam);

            // BacWriteFileTask passes a null address and 0, so it always binds to the parent
            // device's instance number and address.
            if (address != null)
            {
                m_binding = new CDevAddrBinding(new VInstNum(destInstNr), address); //Droplet
            }
            else
            {
                m_binding = new CDevAddrBinding(new VInstNum(dev.InstNr), dev.DeviceInfo.Address);
            }
        }
        #endregion

        #region METHODS FOR THIS
        public Stream DataStream
        {
            get
            {
                return m_stream;
            }
            private set
            {
                m_stream = value;
            }
        }
        #endregion

        #region METHODS FROM BacTask

        public override void InvokerCallback(object[] list)
        {
            _log_auto.Info("public override void InvokerCallback(object[] list)");

            // With DProgress at index 0, indexes 1 and 2 must exist; any other first element is
            // ignored.
            if (list.Length == 0)
            {
                throw new OblerioMissingValueException("InvokeFunctionFinish Error: parameter list empty.");
            }

            // The "as" casts give null for elements of the wrong type rather than throwing.
            if (list[0] is CBasicFObjStream.DProgress)
            {
                ((CBasicFObjStream.DProgress)list[0])(list[1] as CBasicFObjStream, list[2] as CProgress);
            }
        }

        protected void OnProgress(CBasicFObjStream stream, CProgress progress)
        {
            _log_auto.Info("protected void OnProgress(CBasicFObjStream stream, CProgress progress)");

            // The array order (delegate, stream, progress) must match what InvokerCallback reads
            // back.
            CInvokable.InvokeFunction(this, new object[] {
                new CBasicFObjStream.DProgress(OnProgressIvk),
                stream,
                progress
            });
        }

        protected void OnProgressIvk(CBasicFObjStream stream, CProgress progress)
        {
            _log_auto.Info("protected void OnProgressIvk(CBasicFObjStream stream, CProgress progress)");

            // Without a valid percentage, Progress keeps its last value and only the validity flag
            // is cleared.
            if (progress.IsPercentageValid)
            {
                Progress = (int)progress.Percentage;
                // The percentage is valid only for N_OF_M_ELEMENTS progress; other types update Progress
                // without marking it valid.
                IsValidProgress = (progress.Type == CProgress.E_TYPE.N_OF_M_ELEMENTS);
            }
            else
            {
                IsValidProgress = false;
            }
            // Setting State fires the status event, so a parent task may react, for example by
            // starting its next sub-task, before the cleanup below runs.
            if (progress.IsCompletion)
            {
                if (progress.Result.IsOk)
                {
                    State = E_STATES.FINISHED;
                }
                else
                {
                    // The failure text is set before the ERROR state, so listeners notified by the
                    // state change can already read it.
                    Message = BacTools.GetFailureString(progress.Result);
                    State = E_STATES.ERROR;
                }
                CleanupResources();
                if (DataStream != null)
                {
                    try
                    {
                        DataStream.Close();
                        // The field is cleared only if Close succeeds; on failure the warning logs
                        // the still-held stream.
                        DataStream = null;
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Failed closing FileStream: " + DataStream, ex);
                    }
                }
                // The client is disposed at completion, so the task cannot run another transfer.
                m_client.Dispose();
            }
        }

        protected abstract void CleanupResources();
        #endregion

    }
}
