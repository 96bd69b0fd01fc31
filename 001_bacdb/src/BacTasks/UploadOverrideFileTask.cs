/*
 * A file task that reads a BACnet file object through a CFObjIStream into the task's DataStream
 * and reports progress through OnProgress. Start runs the base start first, then begins the read,
 * and only then allows aborting. Abort stops both the base task and the stream. CleanupResources
 * disposes the stream.
 */
using System.IO;
using BACnetModel;
using bacdb;
using Evvebex.BACnet.BamCli;

namespace bacdb.BacTasks
{
  public class UploadOverrideFileTask : BacFileTask
  {
    public UploadOverrideFileTask(CBacObj obj, Stream stream_in, StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
    {
      _log.Info(": base(obj, stream_in, null, 0, stdel)");
      // The file object read is the one whose instance number is the target object's InstNr.
      m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(m_obj.InstNr));
    }

    public UploadOverrideFileTask(CBacObj obj, uint nFile, Stream stream_in, StatusUpdateDelegate stdel) : base(obj, stream_in, null, 0, stdel)
    {
      _log.Info(": base(obj, stream_in, null, 0, stdel)");
      // In this overload the file instance is nFile, not the instance number of obj.
      m_fileObjStream = new CFObjIStream(m_client, m_binding, new VInstNum(nFile));
    }

    public override void Start()
    {
      _log.Info("public override void Start()");
      base.Start();
      m_fileObjStream.ReadObj(DataStream, OnProgress);
      // IsAbortable becomes true only after ReadObj has been called. If ReadObj throws, the task
      // stays non-abortable.
      IsAbortable = true;
    }

    public override void Abort()
    {
      _log.Info("public override void Abort()");
      {
        base.Abort();
        m_fileObjStream.Abort();
      }
    }

    private CFObjIStream m_fileObjStream;
    protected override void CleanupResources()
    {
      _log.Info("protected override void CleanupResources()");
      // The null check and reset let cleanup run more than once without disposing the stream
      // twice.
      if (m_fileObjStream != null)
      {
        m_fileObjStream.Dispose();
        m_fileObjStream = null;
      }
    }

    private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(UploadOverrideFileTask));
  }
}
