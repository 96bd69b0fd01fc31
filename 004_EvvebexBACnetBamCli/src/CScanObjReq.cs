/*
 * Reads all properties of one object through the native scanner. The constructor locates the
 * native object: first the parent device, by instance number and address, then the object, by type
 * and instance number. Send, Abort and the pending request pointer follow the same pattern as the
 * other scan requests: one scan at a time, a BUSY reply while one is pending, and an abort
 * forwarded to the native request. Completion converts each raw property to a CBacProp for the
 * user handler.
 */
using System;
using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public class CScanObjReq : CRequest
    {
        public delegate void ScanCompletion(CScanObjReq req, List<CBacProp> list, E_STATUS status);
        private ScanCompletion TellUserScanComplete;

        private CBacObj obj;
        public CBacObj Object { get { return obj; } }

        unsafe private CObject* rawObj;
        unsafe private Evvebex.BACnet.Bam.Scan.CRequest* rawReq;

        public unsafe CScanObjReq(CScanner scanner, CBacObj obj, ScanCompletion dg)
            : base(scanner)
        {
            this.obj = obj;
            TellUserScanComplete = dg;
            CBacDev dev = obj.Parent;
            // The address stays null when the object has no parent or the parent has no
            // DeviceInfo.
            CAddressBacVal addr = (dev == null || dev.DeviceInfo == null) ? null : dev.DeviceInfo.Address;
            // With no parent, uint.MaxValue is passed as the device instance number.
            CDevice* rawDev = scanner.net->GetDevice(dev == null ? uint.MaxValue : dev.InstNr, BamNative.Addr(addr));
            // The managed object type is passed to the native lookup as its numeric value.
            rawObj = rawDev->GetObject((uint)obj.Type, obj.InstNr);
        }

        /// <summary>
        /// Reads all properties of the object; the properties with their values go to the
        /// completion handler.
        /// </summary>
        public override unsafe E_STATUS Send()
        {
            lock (this)
            {
                // A pending native request makes a second Send return BUSY instead of starting
                // another scan.
                if (rawReq != null) { return E_STATUS.BUSY; }
                rawReq = scanner.net->ScanObject(rawObj, OnRawCompletion);
                return rawReq == null ? E_STATUS.UNKNOWN_ERROR : E_STATUS.OK;
            }
        }

        public override unsafe E_STATUS Abort(AbortCompletion UserHandler)
        {
            lock (this)
            {
                // Abort is only possible while a scan is pending; the handler is stored before the
                // native abort may call back.
                if (rawReq == null) { return E_STATUS.UNKNOWN_ERROR; }
                TellUserAbortComplete = UserHandler;
                return rawReq->Abort(st => OnAbortCompletion(BamNative.ToStatus(st))) ? E_STATUS.OK : E_STATUS.ALREADY_ABORTING;
            }
        }

        unsafe private void OnRawCompletion(CScanAble* scanned, uint rawStatus)
        {
            // Cleared first so the completion handler can start a new scan of the same object.
            lock (this) { rawReq = null; }
            E_STATUS status = ConvertStatus(BamNative.ToStatus(rawStatus));
            List<CBacProp> propList = new List<CBacProp>();
            if (status == E_STATUS.OK)
            {
                // The scan was started on an object, so the scanned item is read as a CObject.
                CObject* raw = (CObject*)scanned;
                StlVectorRep<CProperty> rep = raw->PropVecMarshaled;
                for (uint i = 0; i < rep.Size; i++)
                {
                    // The owning object is passed along with each property, so the conversion has
                    // both at hand.
                    propList.Add(CScanner.ConvertRawProp(raw, &rep.pFirst[i]));
                }
            }
            TellUserScanComplete(this, propList, status);
        }
    }
}
