/*
 * Wraps a CRequest with the BACnet element it targets, its flags, an optional parent and an
 * optional callback, and tracks its ReqState. Register records the request on its target so that a
 * second request for the same element is refused. SendRequest moves WAIT to SENDING and sends.
 * AbortRequest cancels a waiting request or asks a running one to stop. Deregister runs the
 * callback and removes the record. The kind of request comes from the runtime type of the
 * CRequest.
 */
using BACnetModel;
using bacdb;
using Evvebex.BACnet.BamCli;
using System;
using System.Collections.Generic;

namespace bacdb
{
  public class ReqInfo
  {
    #region request states

    /// <summary>
    /// A new ReqInfo starts in WAIT. WAIT is the first member, and no constructor assigns
    /// m_reqState.
    /// </summary>
    public enum ReqState
    {
      WAIT,
      SENDING,
      FINISHED,
      ABORTING,
      ABORTED,
      ERROR
    }

    public delegate void GenericDelegate();
    #endregion

    #region request flags

    [Flags]
    public enum ReqFlags
    {
      NONE = 0x00,
      DEEPSCAN = 0x01,
    }
    #endregion

    #region constructor

    /// <summary>
    /// Chains to the other constructor and then stores the callback. Without a callback, Deregister
    /// skips that step.
    /// </summary>
    public ReqInfo(CRequest req, IBacElement iel, ReqFlags reqflags, ReqInfo parent, GenericDelegate callback)
      : this(req, iel, reqflags, parent)
    {
      _log.Info(": this(req, iel, reqflags, parent)");
      m_callback = callback;
    }

    public ReqInfo(CRequest req, IBacElement iel, ReqFlags reqflags, ReqInfo parent)
    {
      _log.Info("public ReqInfo(CRequest req, IBacElement iel, ReqFlags reqflags, ReqInfo parent)");
      m_request = req;
      m_iel = iel;
      m_reqflags = reqflags;
      m_parentreq = parent;
    }
    #endregion

    #region public members

    /// <summary>
    /// starts the request
    /// </summary>
    public CRequest.E_STATUS SendRequest()
    {
      _log.Info("public CRequest.E_STATUS SendRequest()");
      // Only a WAIT request can be sent. Sending again, or sending an aborted request, throws.
      if (State != ReqState.WAIT)
        throw new OblerioAppException("Cannot send request. Wrong state!");
      try
      {
        State = ReqState.SENDING;
      }
      catch (Exception)
      {
        return CRequest.E_STATUS.UNKNOWN_ERROR;
      }
      // Any exception from Send is reported as UNKNOWN_ERROR, and State stays SENDING.
      try
      {
        return Request.Send();
      }
      catch (Exception)
      {
        return CRequest.E_STATUS.UNKNOWN_ERROR;
      }
    }

    /// <summary>
    /// abort the request
    /// </summary>
    public bool AbortRequest()
    {
      _log.Info("public bool AbortRequest()");
      // abort possible only, if request is not started yet
      if (State == ReqState.WAIT)
      {
        State = ReqState.ABORTED;
        return true;
      }

      // initiate abort concess
      if (State == ReqState.SENDING)
      {
        Request.Abort(BacScanner.Instance.InvokeAbortScanCompleteHandler);
        State = ReqState.ABORTING;
        return true;
      }

      // Requests that are FINISHED, ABORTING, ABORTED or in ERROR cannot be aborted.
      return false;
    }

    /// <summary>
    /// register the request
    /// </summary>
    public bool Register()
    {
      _log.Info("public bool Register()");
      // A network or a device holds a single ScanRequest slot. Registration fails while that slot
      // is taken.
      if (IsNetworkReq)
      {
        // return if there is already a request running
        if ((Iel as CBacNet).ScanRequest != null)
          return false;
        (Iel as CBacNet).ScanRequest = this;
        return true;
      }

      if (IsDeviceReq)
      {
        if ((Iel as CBacDev).ScanRequest != null)
          return false;
        (Iel as CBacDev).ScanRequest = this;
        return true;
      }

      if (IsObjectReq)
      {
        CBacObj obj = m_iel as CBacObj;
        // The object is marked as being scanned before the duplicate check. The parent device's
        // ReqSaver is then searched for a request on the same element. If no parent device is
        // found, the request is accepted without being recorded.
        obj.IsBeingScanned = true;

        CBacDev parent_dev = BacTools.GetBacDev(m_iel);
        if (parent_dev != null)
        {
          foreach (ReqInfo r in parent_dev.ReqSaver)
          {
            if (r.Iel == Iel)
              return false;
          }
          parent_dev.ReqSaver.AddScanRequest(this);
        }
        return true;
      }
      // Other kinds of request, such as abort-all, need no registration.
      return true;
    }

    /// <summary>
    /// deregister the request
    /// </summary>
    public void Deregister()
    {
      _log.Info("public void Deregister()");
      // The callback runs before the registration is cleared, for every kind of request.
      if (m_callback != null) 
        m_callback();

      // The slot is cleared without checking that it holds this request.
      if (IsNetworkReq)
      {
        (Iel as CBacNet).ScanRequest = null;
        return;
      }

      if (IsDeviceReq)
      {
        (Iel as CBacDev).ScanRequest = null;
        return;
      }

      if (IsObjectReq)
      {
        CBacObj obj = m_iel as CBacObj;
        obj.IsBeingScanned = false;

        CBacDev parent_dev = BacTools.GetBacDev(m_iel);
        if (parent_dev != null)
          parent_dev.ReqSaver.RemoveScanRequest(this);
      }
    }
    #endregion

    #region public properties

    /// <summary>
    /// Each kind test is an `as` cast on the request, so a null request makes every test false.
    /// </summary>
    public bool IsNetworkReq
    {
      get { return (m_request as CScanNetReq) != null; }
    }

    public bool IsDeviceReq
    {
      get { return (m_request as CScanDevReq) != null; }
    }

    public bool IsObjectReq
    {
      get { return (m_request as CScanObjReq) != null; }
    }

    public bool IsAbortAllReq
    {
      get { return (m_request as CAbortAllReq) != null; }
    }

    public ReqState State
    {
      get { return m_reqState; }
      set { m_reqState = value; }
    }

    public CRequest Request { get { return m_request; } }
    public ReqInfo ParentReq { get { return m_parentreq; } }
    public IBacElement Iel { get { return m_iel; } }
    public bool DeepScan { get { return (m_reqflags & ReqFlags.DEEPSCAN) > 0; } }

    private readonly IBacElement m_iel;
    private readonly ReqInfo m_parentreq;
    private readonly ReqFlags m_reqflags;
    private readonly CRequest m_request;
    private readonly GenericDelegate m_callback;
    #endregion

    #region private members

    private ReqState m_reqState;
    #endregion

    #region subrequest handling

    /// <summary>
    /// m_maxSubRequests grows with every add and is never reduced on remove. For example, adding
    /// three and removing one gives CountSubRequests 2 and CountSubRequestsMax 3.
    /// </summary>
    private readonly List<ReqInfo> m_subRequests = new List<ReqInfo>();
    private int m_maxSubRequests;
    /// <summary>
    /// A public counter that nothing in this class updates.
    /// </summary>
    public int SubRequestsDone;
    #endregion
    public int CountSubRequests { get { return m_subRequests.Count; } }
    public int CountSubRequestsMax { get { return m_maxSubRequests; } }
    public void AddSubRequests(ReqInfo req)
    {
      _log.Info("public void AddSubRequests(ReqInfo req)");
      m_subRequests.Add(req);
      m_maxSubRequests++;
    }
    public bool RemoveSubRequests(ReqInfo req)
    {
      _log.Info("public bool RemoveSubRequests(ReqInfo req)");
      return m_subRequests.Remove(req);
    }
    public ReqInfo GetSubRequests(int pos)
    {
      _log.Info("public ReqInfo GetSubRequests(int pos)");
      // A pos outside 0 to CountSubRequests-1 makes List throw ArgumentOutOfRangeException.
      return m_subRequests[pos];
    }

    private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ReqInfo));
    private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ReqInfo));
  }
}
