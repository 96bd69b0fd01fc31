using System.IO;
using Evvebex.BACnet.BamCli;
using BACnetModel;
using log4net;

namespace bacdb.BacTasks
{
    /// <summary>
    /// A BacTask for writing data to a BACnet file object.
    /// </summary>
    public class BacWriteFileTask : BacFileTask
    {
        #region PRIVATE VARIABLES
        private CFObjOStream m_fileObjStream;

        private static ILog _log_auto = LogManager.GetLogger(typeof(BacWriteFileTask));
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">The BACnet file object to write to</param>
        /// <param name="stream_out">The data stream to be written</param>
        /// <param name="stdel">A callback: the task will notify the caller through this callback about state changes</param>
        public BacWriteFileTask(CBacObj obj,
                                Stream stream_out,
                                StatusUpdateDelegate stdel)
            : base(obj, stream_out, null, 0, stdel)
        {
            _log_auto.Info(": base(obj, stream_out, null, 0, stdel)");

            m_fileObjStream = new CFObjOStream(m_client,
                                               m_binding,
                                               new VInstNum(m_obj.InstNr));
        }

        #endregion

        #region METHODS FROM BacTask

        /// <summary>
        /// Starts the BacTask by writing the data stream
        /// to the remote BACnet file object.
        /// </summary>
        public override void Start()
        {
            _log_auto.Info("public override void Start()");

            base.Start();

            m_fileObjStream.WriteObj(DataStream,
                                     new CBasicFObjStream.DProgress(OnProgress));
            // Abort becomes allowed only after WriteObj has been issued; before that, Abort
            // throws.
            IsAbortable = true;
        }

        public override void Abort()
        {
            _log_auto.Info("public override void Abort()");

            base.Abort();

            // base.Abort throws when not abortable, so the stream is not aborted before the write
            // starts.
            m_fileObjStream.Abort();
        }
        #endregion
        #region METHODS FOR CBacDev

        protected override void CleanupResources()
        {
            _log_auto.Info("protected override void CleanupResources()");

            // Nulled after disposal, so a second completion does not dispose the stream twice.
            if (m_fileObjStream != null)
            {
                m_fileObjStream.Dispose();
                m_fileObjStream = null;
            }
        }
        #endregion
    }
}
