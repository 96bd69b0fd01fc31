/*
 * Exports the SymXml description of a file object's parent configuration device and writes it as
 * UTF-8 XML to file instance 4 on the device. Start has BacParser build the XML document,
 * serializes it into memory, and passes the buffer to a CFObjOStream, with progress reported to
 * the base task. When the parent has no SymXmlInfo, the task is set to FINISHED without writing.
 */
namespace bacdb.BacTasks {
    using BACnetModel;
    using log4net;
    using Evvebex.BACnet.BamCli;
    using System.IO;
    using System.Text;
    using System.Xml;


    public class DownloadSymXMLFileTask : BacFileTask
    {
        private CFObjOStream m_fileObjStream;
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(DownloadSymXMLFileTask));
        public DownloadSymXMLFileTask(CBacObj obj, Stream stream_out, CAddressBacVal address, uint destInstNr, BacTask.StatusUpdateDelegate stdel) : base(obj, stream_out, address, destInstNr, stdel)
        {
            _log_auto.Info(": base(obj, stream_out, address, destInstNr, stdel)");
            this.m_fileObjStream = new CFObjOStream(m_client, m_binding, new VInstNum(4));
        }

        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            base.Start();
            CConfigBacDev parent = base.m_obj.Parent as CConfigBacDev;
            // Precondition: the object's parent must be a CConfigBacDev, because the cast result
            // is used without a null check.
            if (parent.SymXmlInfo != null)
            {
                // The arguments carry the list BacTools.GenList builds from the parent.
                // ExportSymXmlFile is expected to fill e.XmlDoc, which is written below.
                BacParser.ExportFileEventArgs e = new BacParser.ExportFileEventArgs(null, BacTools.GenList(parent), false, false);


                BacParser.ExportSymXmlFile(null, e);

                // UTF-8 without a byte order mark that throws on invalid bytes. CheckCharacters
                // makes the writer reject characters that are invalid in XML.
                XmlWriterSettings output = new XmlWriterSettings {
                    CheckCharacters = true,
                    CloseOutput = true,
                    ConformanceLevel = ConformanceLevel.Document,
                    Indent = true,
                    Encoding = new UTF8Encoding(false, true)
                };
                MemoryStream dataStream = new MemoryStream();
                XmlWriter writer = XmlWriter.Create(dataStream, output);
                e.XmlDoc.WriteTo(writer);

                // Flushes before rewinding so every written byte is in the MemoryStream. The
                // writer is not closed here, since CloseOutput would also close the MemoryStream.
                writer.Flush();
                dataStream.Flush();
                dataStream.Seek(0L, SeekOrigin.Begin);
                this.m_fileObjStream.WriteObj(dataStream, new CBasicFObjStream.DProgress(base.OnProgress));
                // The task becomes abortable only after the write has started.
                base.IsAbortable = true;
            }
            else
            {
                State = BacTask.E_STATES.FINISHED;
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
