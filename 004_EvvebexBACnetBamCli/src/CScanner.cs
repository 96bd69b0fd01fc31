using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Evvebex.BACnet.BamCli
{
  /// <summary>
  /// C# wrapper for Bam.Scan
  /// </summary>
  unsafe public partial class CScanner : IDisposable
  {
    /// <summary>
    /// Native scan network owned by this scanner. It is never null once the constructor returns.
    /// </summary>
    volatile internal Bam.Scan.CNet* net;
    BamClient bamCli;

    /// <summary>
    /// Progress handler delegate
    /// </summary>
    public delegate void ProgressHandler(CScanNetReq req, CEventProgress ev);
    ProgressHandler OnProgressHandler;

    /// <summary>
    /// scan progress event
    /// </summary>
    public event ProgressHandler OnProgress
    {
      // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls cannot
      // lose handlers.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { OnProgressHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { OnProgressHandler -= value; }
    }

    /// <summary>
    /// event trigger
    /// </summary>
    protected void onProgressEvent(CScanNetReq arg0, CEventProgress ev)
    {
      // The local copy keeps a handler removed between the check and the call from causing a null
      // invocation.
      ProgressHandler tmp = this.OnProgressHandler;
      if (tmp != null)
      {
        tmp(arg0, ev);
      }
    }

    /// <summary>
    /// Validation handler delegate
    /// </summary>
    public delegate void ValidationHandler(CScanNetReq req, CEventValidation ev);
    ValidationHandler OnValidationHandler;

    /// <summary>
    /// Validation event
    /// </summary>
    public event ValidationHandler OnValidation
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { OnValidationHandler += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { OnValidationHandler -= value; }
    }

    /// <summary>
    /// event trigger
    /// </summary>
    protected void onValidationEvent(CScanNetReq arg0, CEventValidation ev)
    {
      ValidationHandler tmp = this.OnValidationHandler;
      if (tmp != null)
      {
        tmp(arg0, ev);
      }
    }

    /// <summary>
    /// OnScanCompletion delegate
    /// </summary>
    public delegate void ScanCompletion<R, T>(R req, List<T> list);

    /// <summary>
    /// Constructor
    /// </summary>
    public CScanner(BamClient b)
    {
      bamCli = b;
      try
      {
        var t = new Bam.Scan.CNet();
        // Any exception from the native allocation is rethrown as CBamCliException carrying only
        // its message.
        net = t.New();
      }
      catch (Exception e)
      {
        throw new CBamCliException("failed to allocate scanner: " + e.Message);
      }

      // New may return null without throwing, which is treated as the same allocation failure.
      if (null == net)
      {
        throw new CBamCliException("failed to allocate scanner: is null");
      }
    }

    /// <summary>
    /// Passes the progress event further up
    /// </summary>
    internal void OnProgressEvent(CScanNetReq req, Bam.Scan.CEventProgress* ev)
    {
      ProgressHandler tmp;

      // The native event is wrapped before subscribers are checked, so a wrapper is built even
      // when no one listens.
      CEventProgress p = new CEventProgress(ev);

      tmp = this.OnProgressHandler;
      if (tmp != null)
      {
        tmp(req, p);
      }
    }

    /// <summary>
    /// Passes the validation event further up
    /// </summary>
    internal void OnValidationEvent(CScanNetReq req, Bam.Scan.CEventValidation* ev)
    {
      ValidationHandler tmp;

      // Wrapped before the subscriber check, as for progress events.
      CEventValidation p = new CEventValidation(ev);

      // The local copy guards against concurrent removal, as in onValidationEvent.
      tmp = this.OnValidationHandler;
      if (tmp != null)
      {
        tmp(req, p);
      }
    }

    /// <summary>
    /// IDisposable interface
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
