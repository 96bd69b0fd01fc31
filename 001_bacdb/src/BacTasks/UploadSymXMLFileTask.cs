/*
 * Reads a device file object into the task's data stream through a CFObjIStream, with the file
 * instance taken from the wrapped object's InstNr or from an explicit number. Start begins the
 * read, with progress sent to the base task, and then marks the task abortable. Abort stops both
 * the task and the stream, and CleanupResources disposes the stream once.
 */
namespace bacdb.BacTasks {
    using BACnetModel;
    using log4net;
    using Evvebex.BACnet.BamCli;
    using System.IO;

    public class UploadSymXMLFileTask : BacFileTask
    {
        private CFObjIStream m_fileObjStream;
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(UploadSymXMLFileTask));
        /// <summary>
        /// A null address and destination 0 go to the base, whose m_client and m_binding build the
        /// stream here.
        /// </summary>
        public UploadSymXMLFileTask(CBacObj obj, Stream stream_in, BacTask.StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
        {
            _log_auto.Info(": base(obj, stream_in, null, 0, stdel)");
            this.m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(base.m_obj.InstNr));
        }

        /// <summary>
        /// nFile replaces the object's InstNr. For example, nFile 4 reads instance 4 whatever
        /// obj.InstNr is.
        /// </summary>
        public UploadSymXMLFileTask(CBacObj obj, uint nFile, Stream stream_in, BacTask.StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
        {
            _log_auto.Info(": base(obj, stream_in, null, 0, stdel)");
            this.m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(nFile));
        }
        
        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            base.Start();
            // Data goes into base.DataStream, after the base Start has run.
            this.m_fileObjStream.ReadObj(base.DataStream, new CBasicFObjStream.DProgress(base.OnProgress));
            base.IsAbortable = true;
        }
        
        public override void Abort()
        {
            _log_auto.Info("public override void Abort()");
            base.Abort();
            this.m_fileObjStream.Abort();
        }

        protected override void CleanupResources()
        {
            _log_auto.Info("protected override void CleanupResources()");
            // The null check and reset make repeated cleanup calls harmless.
            if (this.m_fileObjStream != null)
            {
                this.m_fileObjStream.Dispose();
                this.m_fileObjStream = null;
            }
        }
    }
}
