/*
 * Keeps one process-wide CBRClient built on BacDB.Bam. Init creates the single instance and
 * returns its client. It throws if an instance already exists or if BacDB.Bam is still null, so
 * BacDB.Bam must be set up first. Close disposes the client and clears both the client and the
 * instance.
 */
using Evvebex.BACnet.BamCli;
using BACnetModel;

namespace bacdb
{
  public class BacBR
  {
    public static BacBR Instance
    {
      get { return m_instance; }
    }

    public CBRClient BRClient
    {
      get { return m_cbr; }
    }

    /// <summary>
    /// True when Init has run and Close has not been called since.
    /// </summary>
    public static bool IsInit
    {
      get { return (Instance != null && Instance.BRClient != null); }
    }

    private BacBR(BamClient bam)
    {
      _log.Info("private BacBR(BamClient bam)");

      m_cbr = new CBRClient(bam);
    }

    public static CBRClient Init()
    {
      _log.Info("public static CBRClient Init()");

      // Init can run again after Close, because Close sets m_instance back to null.
      if (Instance != null)
        throw new OblerioAppException("Class already initialized.");
      if (BacDB.Bam == null)
        throw new OblerioAppException("Cannot start: bam not initialized.");

      m_instance = new BacBR(BacDB.Bam);
      return m_instance.BRClient;
    }

    public static void Close()
    {
      _log.Info("public static void Close()");

      // Calling Close twice throws, because the first call has already cleared the instance.
      if (Instance == null || Instance.m_cbr == null)
        throw new OblerioAppException("cannot close: not opened!");

      Instance.m_cbr.Dispose();
      Instance.m_cbr = null;
      m_instance = null;
    }

    private CBRClient m_cbr;
    private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(BacBR));
    private static BacBR m_instance = null;
  }

}
