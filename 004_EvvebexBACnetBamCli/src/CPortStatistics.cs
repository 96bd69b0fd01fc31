using System;

namespace Evvebex.BACnet.BamCli
{
  /// <summary>
  /// C# Wrapper class for bam cli port statistics
  /// </summary>
  public unsafe class CPortStatistics : IDisposable
  {
    /// <summary>
    /// Native object owned by this instance. It is null once released.
    /// </summary>
    Bam.CPortStatistics* statistics;

    /// <summary>
    /// number of received packets
    /// </summary>
    public uint ReceivedPkts
    {
      get { return statistics->ReceivedPkts(); }
    }

    /// <summary>
    /// number of sent packets
    /// </summary>
    public uint SentPkts
    {
      get { return statistics->SentPkts(); }
    }

    /// <summary>
    /// port id
    /// </summary>
    public uint PortId
    {
      get { return statistics->PortId(); }
    }

    /// <summary>
    /// Update
    /// </summary>
    public bool Update()
    {
      // Returns false instead of calling into native code after the object has been released.
      return null != statistics && statistics->Update();
    }

    /// <summary>
    /// Constructor for a CPortStatistics instance
    /// </summary>
    public CPortStatistics(uint portId)
    {
      var inst = new Bam.CPortStatistics();
      // The temporary instance is used only to allocate the native statistics for the given port.
      statistics = inst.New(portId);
    }

    void DisposeImpl()
    {
      if (null != statistics)
      {
        // Dispose runs before delete. The pointer is then cleared so a later Dispose or the
        // finalizer does nothing.
        statistics->Dispose();
        statistics->@delete();
        statistics = null;
      }
    }

    ~CPortStatistics()
    {
      // Releases the native object if Dispose was never called.
      DisposeImpl();
    }

    /// <summary>
    /// IDisposable interface
    /// </summary>
    protected virtual void Dispose(bool b)
    {
      if (b)
      {
        if (null != statistics)
        {
          statistics->Dispose();
          statistics->@delete();
          statistics = null;
        }
      }
      else
      {
        DisposeImpl();
      }
    }

    /// <summary>
    /// IDisposable interface
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Skips the finalizer because the native object is already released.
      System.GC.SuppressFinalize(this);
    }
  }
}
