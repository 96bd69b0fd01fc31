/*
 * Writes an override file for the parent configuration device of a file object to file instance 3
 * on the device. Start has an OverrideParser write the parent. When the parser reports completion,
 * the handler copies its stream into memory and passes that to a CFObjOStream, with progress sent
 * to the base task. The handler acts only while the task is RUNNING, and a WebException sets the
 * task to ERROR with the exception's message.
 */
namespace bacdb.BacTasks {
    using bacdb.Helper;
    using BACnetModel;
    using log4net;
    using Evvebex.BACnet.BamCli;
    using System.IO;
    using System.Net;

    public class DownloadOverrideFileTask : BacFileTask
    {
        private CFObjOStream m_fileObjStream;
        private bool m_bRemovePrefix;
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(DownloadOverrideFileTask));
        protected OverrideParser m_overrideParser = new OverrideParser();
        
        public DownloadOverrideFileTask(CBacObj obj, Stream stream_out, CAddressBacVal address, uint destInstNr, BacTask.StatusUpdateDelegate stdel, bool bRemovePrefix) : base(obj, stream_out, address, destInstNr, stdel)
        {
            _log_auto.Info(": base(obj, stream_out, address, destInstNr, stdel)");
            this.m_bRemovePrefix = bRemovePrefix;
            // The target file instance is the fixed number 3, not the object's InstNr.
            this.m_fileObjStream = new CFObjOStream(m_client, m_binding, new VInstNum(3));
            // Subscribed in the constructor, so completion of the WriteFile call in Start reaches
            // OnWriteCompleteHandler.
            this.m_overrideParser.OnWriteCompleteHandler += new OverrideParser.WriteCompleteEventHandler(this.OnWriteCompleteHandler);
        }
        
        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            base.Start();
            // If the object's parent is not a CConfigBacDev, Start writes nothing and this task
            // makes no parser call.
            CConfigBacDev parent = base.m_obj.Parent as CConfigBacDev;
            if (parent != null)
            {
                this.m_overrideParser.WriteFile(parent, null, this.m_bRemovePrefix);
            }
        }
        
        private void OnWriteCompleteHandler(object sender, OverrideParser.WriteCompleteEventArgs e)
        {
            _log_auto.Info("private void OnWriteCompleteHandler(object sender, OverrideParser.WriteCompleteEventArgs e)");
            // A completion that arrives after the task left RUNNING, for example after Abort or an
            // error, is ignored.
            if (base.m_curState != BacTask.E_STATES.RUNNING)
            {
                return;
            }
            try
            {
                // Rewinds so the whole parser stream is copied, wherever its position was left.
                e.Stream.Seek(0L, SeekOrigin.Begin);
                MemoryStream dataStream = new MemoryStream();
                int count = 0;
                // Copies in 4096-byte chunks until Read returns 0.
                byte[] buffer = new byte[0x1000];
                while ((count = e.Stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    dataStream.Write(buffer, 0, count);
                }
                // Rewinds the copy so WriteObj sends it from the first byte.
                dataStream.Seek(0L, SeekOrigin.Begin);
                this.m_fileObjStream.WriteObj(dataStream, new CBasicFObjStream.DProgress(base.OnProgress));
            }
            catch (WebException exception)
            {
                State = BacTask.E_STATES.ERROR;
                Message = exception.Message;
            }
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
            if (this.m_fileObjStream != null)
            {
                this.m_fileObjStream.Dispose();
                this.m_fileObjStream = null;
            }
        }
    }
}
