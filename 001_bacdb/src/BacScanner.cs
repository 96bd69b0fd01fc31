/*
 * Runs network, device and object scans as requests on one shared CScanner and merges their
 * results into the scan pool and into the scanned devices and objects. Send registers each ReqInfo
 * and records it in m_requests before the request goes out. The scanner's completion callbacks
 * pass their work through Complete to the invoker, where Lookup finds the ReqInfo and the
 * On...Complete handlers merge results and call Finish. A deep device scan starts one object scan
 * per object as sub-requests of the device's ReqInfo, and it ends only when the last of them
 * completes. Going offline disposes the scanner and forgets all recorded requests, so late
 * completions are dropped.
 */
using System;
using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.BamCli;
using bacdb.Interfaces;
using bacdb.Properties;

namespace bacdb
{
    /// <summary>
    /// Scans the BACnet network, devices and objects through the scanner of the BAM client and fills
    /// the scan pool with the results. Each running scan is a ReqInfo registered at its element;
    /// the results are taken over in the thread of the registered invoker (CInvokable).
    /// </summary>
    public class BacScanner : IInvokable
    {
        public delegate void StringDelegate(string msg);

        /// <summary>
        /// Raised with every new scan message (see Message).
        /// </summary>
        public event StringDelegate ScanMessageEvent;

        /// <summary>
        /// The single instance is the invoker target for Complete and the holder of
        /// ScanMessageEvent, which the static code raises through it.
        /// </summary>
        private static readonly BacScanner m_instance = new BacScanner();
        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacScanner));
        /// <summary>
        /// Guards the creation and disposal of m_scanner and the m_requests map, which is touched
        /// both by callers and by completions.
        /// </summary>
        private static readonly object m_lock = new object();
        private static CScanner m_scanner;
        private static bool m_online;
        private static string m_message = string.Empty;
        /// <summary>
        /// Maps each sent request to its ReqInfo. An entry lives from Send until Finish, and a
        /// completion whose request has no entry is ignored.
        /// </summary>
        private static readonly Dictionary<CRequest, ReqInfo> m_requests = new Dictionary<CRequest, ReqInfo>();

        /// <summary>
        /// Private, so m_instance stays the only instance.
        /// </summary>
        private BacScanner()
        {
        }

        public static BacScanner Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Set by BacDB once the BAM client runs (a scanner is made on it) and before it stops.
        /// </summary>
        public static bool Online
        {
            get { return m_online; }
            set
            {
                _log_auto.Info("public static bool Online::set");
                lock (m_lock)
                {
                    // Going online creates a scanner only when none exists yet and BacDB.Bam is
                    // set.
                    if (value && m_scanner == null && BacDB.Bam != null)
                        m_scanner = new CScanner(BacDB.Bam);
                    if (!value && m_scanner != null)
                    {
                        // Going offline disposes the scanner and clears m_requests, so completions
                        // arriving afterwards find no ReqInfo and do nothing.
                        m_scanner.Dispose();
                        m_scanner = null;
                        m_requests.Clear();
                    }
                    m_online = value;
                }
            }
        }

        /// <summary>
        /// The last scan message.
        /// </summary>
        public static string Message
        {
            get { return m_message; }
        }

        private static void SetMessage(string msg)
        {
            m_message = msg;
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            StringDelegate handler = m_instance.ScanMessageEvent;
            if (handler != null)
                handler(msg);
        }

        /// <summary>
        /// Scans the network for devices; new devices are added to the scan pool.
        /// </summary>
        public static void ScanNetwork()
        {
            _log_auto.Info("public static void ScanNetwork()");
            if (!Online)
                return;
            // Captured here so the success message can report how long the scan took.
            DateTime start = DateTime.Now;
            CScanNetReq req = null;
            req = new CScanNetReq(m_scanner, new CScanCfg(), delegate(CScanNetReq r, List<CBacDev> list, CRequest.E_STATUS status)
            {
                // The scanner's callback only hands the work on; the result handling runs through
                // Complete on the invoker.
                Complete(delegate { OnNetScanComplete(r, list, status, start); });
            });
            // The network request is registered at the network element BacDB.BacNet itself.
            Send(new ReqInfo(req, BacDB.BacNet, ReqInfo.ReqFlags.NONE, null), ScanMessages.NetworkScanAddedDevice);
        }

        /// <summary>
        /// Scans the object list of a device; with deep set, every object is scanned afterwards.
        /// </summary>
        public static void ScanDevice(CBacDev dev, bool deep)
        {
            _log_auto.Info("public static void ScanDevice(CBacDev dev, bool deep)");
            if (!Online || dev == null)
                return;
            CScanDevReq req = new CScanDevReq(m_scanner, dev, delegate(CScanDevReq r, List<CBacObj> list, CRequest.E_STATUS status)
            {
                Complete(delegate { OnDevScanComplete(r, list, status); });
            });
            ReqInfo info = new ReqInfo(req, dev, deep ? ReqInfo.ReqFlags.DEEPSCAN : ReqInfo.ReqFlags.NONE, null);
            // The deep-scan flag is set before sending and cleared again whenever Send returns
            // false, whether Register refused the request or the send failed.
            if (deep)
                dev.DevGuiInfo.IsDeepScanActive = true;
            if (!Send(info, string.Format(ScanMessages.ScanScanning, dev)))
                dev.DevGuiInfo.IsDeepScanActive = false;
        }

        /// <summary>
        /// Scans the properties of an object.
        /// </summary>
        public static void ScanObject(CBacObj obj)
        {
            _log_auto.Info("public static void ScanObject(CBacObj obj)");
            ScanObject(obj, null);
        }

        private static void ScanObject(CBacObj obj, ReqInfo parent)
        {
            if (!Online || obj == null)
                return;
            CScanObjReq req = new CScanObjReq(m_scanner, obj, delegate(CScanObjReq r, List<CBacProp> list, CRequest.E_STATUS status)
            {
                Complete(delegate { OnObjScanComplete(r, list, status); });
            });
            ReqInfo info = new ReqInfo(req, obj, ReqInfo.ReqFlags.NONE, parent);
            // The object scan joins the parent's sub-requests before Send, so the parent already
            // counts it when its completion is handled. If Send fails, it is taken out again, and
            // OnDevScanComplete then sees the lower count.
            if (parent != null)
                parent.AddSubRequests(info);
            if (!Send(info, string.Format(ScanMessages.ScanScanning, obj.Name)) && parent != null)
                parent.RemoveSubRequests(info);
        }

        /// <summary>
        /// True while a scan of the device runs.
        /// </summary>
        public static bool IsScanActive(CBacDev dev)
        {
            // A device counts as scanning exactly while its ScanRequest is set.
            return dev != null && dev.ScanRequest != null;
        }

        /// <summary>
        /// Aborts the scan of a device and the object scans it started.
        /// </summary>
        public static void AbortScan(CBacDev dev)
        {
            _log_auto.Info("public static void AbortScan(CBacDev dev)");
            ReqInfo info = dev == null ? null : dev.ScanRequest as ReqInfo;
            if (info == null)
                return;
            // Sub-requests are aborted from the last index down, so the loop stays correct even if
            // an abort removes its entry.
            for (int i = info.CountSubRequests - 1; i >= 0; i--)
                info.GetSubRequests(i).AbortRequest();
            info.AbortRequest();
            // If the abort ended the request at once, it is finished here. If it is still
            // ABORTING, InvokeAbortScanCompleteHandler marks it ABORTED, and the scan's own
            // completion handler finishes it later.
            if (info.State == ReqInfo.ReqState.ABORTED)
                Finish(info);
        }

        /// <summary>
        /// Aborts every scan; callback runs once all have ended. Without a scanner nothing runs and
        /// the callback is not called.
        /// </summary>
        public static void AbortAll(ReqInfo.GenericDelegate callback)
        {
            _log_auto.Info("public static void AbortAll(ReqInfo.GenericDelegate callback)");
            if (m_scanner == null)
                return;
            // Its completion goes to InvokeAbortScanCompleteHandler. The ReqInfo has no element
            // and carries the caller's callback.
            CAbortAllReq req = new CAbortAllReq(m_scanner, m_instance.InvokeAbortScanCompleteHandler);
            Send(new ReqInfo(req, null, ReqInfo.ReqFlags.NONE, null, callback), ScanMessages.ScanAbortAll);
        }

        /// <summary>
        /// Abort completion of a request: an abort-all request ends here; aborted scans end in their
        /// own completion.
        /// </summary>
        public void InvokeAbortScanCompleteHandler(CRequest req, CRequest.E_STATUS status)
        {
            _log_auto.Info("public void InvokeAbortScanCompleteHandler(CRequest req, CRequest.E_STATUS status)");
            Complete(delegate
            {
                // A request that was already finished, or forgotten by going offline, has no
                // ReqInfo and is ignored.
                ReqInfo info = Lookup(req);
                if (info == null)
                    return;
                if (info.IsAbortAllReq)
                {
                    SetMessage(ScanMessages.BacScanComplete);
                    Finish(info);
                }
                else if (info.State == ReqInfo.ReqState.ABORTING)
                    info.State = ReqInfo.ReqState.ABORTED;
            });
        }

        #region IInvokable Members
        public void InvokerCallback(object[] list)
        {
            // Complete hands each piece of work over as the first element; anything else in the
            // list is ignored.
            if (list.Length > 0 && list[0] is ReqInfo.GenericDelegate)
                ((ReqInfo.GenericDelegate)list[0])();
        }
        #endregion

        #region private helpers

        /// <summary>
        /// Registers and sends a request; false (and a message) if it is already running or fails.
        /// </summary>
        private static bool Send(ReqInfo info, string msg)
        {
            // When Register refuses the request, nothing is recorded or sent and no message is
            // set.
            if (!info.Register())
                return false;
            // The request is recorded before SendRequest, so its completion can always be found by
            // Lookup.
            lock (m_lock)
                m_requests[info.Request] = info;
            SetMessage(msg);
            CRequest.E_STATUS status = info.SendRequest();
            if (status != CRequest.E_STATUS.OK)
            {
                // A failed send is marked ERROR before Finish, so Finish keeps that state instead
                // of setting FINISHED, and it still deregisters the request.
                info.State = ReqInfo.ReqState.ERROR;
                SetMessage(string.Format(ScanMessages.ScanErrorSendingRequest, status));
                Finish(info);
                return false;
            }
            return true;
        }

        private static void Complete(ReqInfo.GenericDelegate work)
        {
            CInvokable.InvokeFunction(m_instance, work);
        }

        private static ReqInfo Lookup(CRequest req)
        {
            ReqInfo info;
            // Read under the lock because the Online setter and Finish change the map.
            lock (m_lock)
                return m_requests.TryGetValue(req, out info) ? info : null;
        }

        private static void Finish(ReqInfo info)
        {
            lock (m_lock)
                m_requests.Remove(info.Request);
            // Only a request still in SENDING becomes FINISHED. ERROR, ABORTING and ABORTED are
            // kept, so the state tells how the request ended.
            if (info.State == ReqInfo.ReqState.SENDING)
                info.State = ReqInfo.ReqState.FINISHED;
            info.Deregister();
        }

        private static void OnNetScanComplete(CScanNetReq req, List<CBacDev> list, CRequest.E_STATUS status, DateTime start)
        {
            ReqInfo info = Lookup(req);
            if (info == null)
                return;
            if (status == CRequest.E_STATUS.OK)
            {
                CBacPool pool = BacDB.BacNet.ScanPool;
                List<CBacDev> newDevs = new List<CBacDev>();
                foreach (CBacDev dev in list)
                {
                    // Devices are matched by instance number. A known device only takes the new
                    // DeviceInfo; the others are collected and added to the pool in one call.
                    CBacDev known = pool[dev.InstNr];
                    if (known == null)
                        newDevs.Add(dev);
                    else
                        known.DeviceInfo = dev.DeviceInfo;
                }
                pool.Add(newDevs);
                // Seconds are truncated, so a scan of 4.7 s reports 4. The next message uses the
                // singular text only for exactly one new device; zero goes through the plural
                // format.
                SetMessage(string.Format(ScanMessages.BacScanNetworkScanSuccess, list.Count, (int)(DateTime.Now - start).TotalSeconds));
                SetMessage(newDevs.Count == 1 ? ScanMessages.BacScanAddedNewDevice : string.Format(ScanMessages.BacScanAddedNewDevices, newDevs.Count));
            }
            else
                SetMessage(string.Format(ScanMessages.BacScanNetworkScanErr, status));
            Finish(info);
        }

        private static void OnDevScanComplete(CScanDevReq req, List<CBacObj> list, CRequest.E_STATUS status)
        {
            ReqInfo info = Lookup(req);
            if (info == null)
                return;
            CBacDev dev = req.Device;
            if (status == CRequest.E_STATUS.OK)
            {
                dev.Add(list, true, true);
                SetMessage(string.Format(ScanMessages.BacScanDeviceScanComplete, dev));
                // Object scans follow only for a deep scan that is still SENDING, so an abort
                // during the device scan stops the follow-up.
                if (info.DeepScan && info.State == ReqInfo.ReqState.SENDING)
                {
                    // The objects are copied into a list first, so the loop that sends requests
                    // does not enumerate the device itself.
                    List<CBacObj> objs = new List<CBacObj>();
                    foreach (CBacObj obj in dev)
                        objs.Add(obj);
                    foreach (CBacObj obj in objs)
                        ScanObject(obj, info);
                    // While object scans are running, the device scan stays open and the last
                    // OnObjScanComplete ends it. When none could be started, the device scan ends
                    // right here.
                    if (info.CountSubRequests > 0)
                        return;
                }
            }
            else
                SetMessage(string.Format(ScanMessages.BacScanDeviceErr, dev, dev.InstNr, status));
            // ok is false for any failed status, so such a deep scan is not marked as
            // deep-scanned.
            EndDeviceScan(info, status == CRequest.E_STATUS.OK);
        }

        private static void OnObjScanComplete(CScanObjReq req, List<CBacProp> list, CRequest.E_STATUS status)
        {
            ReqInfo info = Lookup(req);
            if (info == null)
                return;
            CBacObj obj = req.Object;
            if (status == CRequest.E_STATUS.OK)
            {
                foreach (CBacProp prop in list)
                {
                    // Properties are merged by id. A new one is added; a known one takes only a
                    // non-null scanned value, so it keeps its old value when the scan returned
                    // none.
                    CBacProp known = obj.PropertyById(prop.Id);
                    if (known == null)
                        obj.Add(prop);
                    else if (prop.Value != null)
                        known.Value = prop.Value;
                }
                obj.IsScanned = true;
                SetMessage(string.Format(ScanMessages.BacScanObjectScanComplete, obj.Name));
            }
            else
                SetMessage(string.Format(ScanMessages.BacScanObjErr, obj.Name, obj.Type, obj.InstNr, status));
            // The object request is finished before the parent's bookkeeping.
            Finish(info);

            ReqInfo parent = info.ParentReq;
            if (parent == null)
                return;
            parent.RemoveSubRequests(info);
            parent.SubRequestsDone++;
            CBacDev dev = parent.Iel as CBacDev;
            // Progress is SubRequestsDone against CountSubRequestsMax. With 3 of 12 done it shows
            // 25 percent, and a maximum of 0 shows 100 instead of dividing by zero.
            int max = parent.CountSubRequestsMax;
            SetMessage(string.Format(ScanMessages.BacScanObjectScan, dev, obj.Type, obj.InstNr, parent.SubRequestsDone, max,
                max == 0 ? 100 : parent.SubRequestsDone * 100 / max));
            // The parent ends when its last sub-request is removed. It counts as a success only if
            // it was not aborted meanwhile, that is, if it is still SENDING.
            if (parent.CountSubRequests == 0)
                EndDeviceScan(parent, parent.State == ReqInfo.ReqState.SENDING);
        }

        private static void EndDeviceScan(ReqInfo info, bool ok)
        {
            CBacDev dev = (CBacDev)info.Iel;
            // The deep-scan flag is cleared however the scan ended; IsDeepScanned is set only on
            // success.
            if (info.DeepScan)
            {
                dev.DevGuiInfo.IsDeepScanActive = false;
                if (ok)
                    dev.DevGuiInfo.IsDeepScanned = true;
            }
            Finish(info);
            // The change event follows Finish, so listeners see the request already deregistered.
            dev.FireChangeEvent(CBacDev.E_MODIFICATION.SCANSTATUS);
        }
        #endregion
    }
}
