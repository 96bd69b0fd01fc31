/*
 * Reads a device file object into the task's data stream through a CFObjIStream, with progress
 * reported through the base task's OnProgress. The stream is built in the constructor, for either
 * the wrapped object's InstNr or an explicit file number. Start begins the read, Abort stops both
 * the task and the stream, and CleanupResources disposes the stream once.
 */
namespace bacdb.BacTasks {
    using BACnetModel;
    using log4net;
    using Evvebex.BACnet.BamCli;
    using System.IO;

    public class BacReadFileTask : BacFileTask
    {
        
        private CFObjIStream m_fileObjStream;
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(BacReadFileTask));
        /// <summary>
        /// Passes a null address and destination 0 to the base, whose m_client and m_binding are
        /// used right away to build the stream.
        /// </summary>
        public BacReadFileTask(CBacObj obj, Stream stream_in, BacTask.StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
        {
            _log_auto.Info(": base(obj, stream_in, null,0, stdel)");
            this.m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(base.m_obj.InstNr));
        }
        
        /// <summary>
        /// nFile replaces the object's InstNr as the file instance that is read.
        /// </summary>
        public BacReadFileTask(CBacObj obj, uint nFile, Stream stream_in, BacTask.StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
        {
            _log_auto.Info(": base(obj, stream_in, null, 0, stdel)");
            this.m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(nFile));
        }
        
        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            // The base Start runs before the read begins, and the task is marked abortable only
            // after ReadObj has been called.
            base.Start();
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
            // The null check and reset make a second cleanup call do nothing.
            if (this.m_fileObjStream != null)
            {
                this.m_fileObjStream.Dispose();
                this.m_fileObjStream = null;
            }
        }
    }
}
