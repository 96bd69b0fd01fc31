/*
 * Reads the object list of one device through the native scanner. The constructor resolves the
 * native device from the instance number and the address, using a null address when the device has
 * no DeviceInfo. Send starts the native scan with OnRawCompletion as its callback and keeps the
 * pending request pointer. Abort forwards to that pointer. The completion callback clears the
 * pointer under the same lock, converts the raw objects and passes them to the user handler.
 */
using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public class CScanDevReq : CRequest
    {
        public delegate void ScanCompletion(CScanDevReq req, List<CBacObj> list, E_STATUS status);
        private ScanCompletion TellUserScanComplete;

        private CBacDev dev;
        public CBacDev Device { get { return dev; } }

        unsafe private CDevice* rawDev;
        unsafe private Evvebex.BACnet.Bam.Scan.CRequest* rawReq;

        public unsafe CScanDevReq(CScanner scanner, CBacDev dev, ScanCompletion dg)
            : base(scanner)
        {
            this.dev = dev;
            TellUserScanComplete = dg;
            CAddressBacVal addr = dev.DeviceInfo == null ? null : dev.DeviceInfo.Address;
            rawDev = scanner.net->GetDevice(dev.InstNr, BamNative.Addr(addr));
        }

        /// <summary>
        /// Reads the object list of the device; the objects go to the completion handler.
        /// </summary>
        public override unsafe E_STATUS Send()
        {
            lock (this)
            {
                // A non-null rawReq marks a scan in progress, so each instance runs at most one
                // scan at a time.
                if (rawReq != null) { return E_STATUS.BUSY; }
                rawReq = scanner.net->ScanDevice(rawDev, OnRawCompletion);
                // A null request from the native side means the scan could not be started.
                return rawReq == null ? E_STATUS.UNKNOWN_ERROR : E_STATUS.OK;
            }
        }

        public override unsafe E_STATUS Abort(AbortCompletion UserHandler)
        {
            lock (this)
            {
                // Without a pending request there is nothing to abort.
                if (rawReq == null) { return E_STATUS.UNKNOWN_ERROR; }
                // The handler is stored before the native abort starts so OnAbortCompletion finds
                // it; a false result from the native Abort is reported as ALREADY_ABORTING.
                TellUserAbortComplete = UserHandler;
                return rawReq->Abort(st => OnAbortCompletion(BamNative.ToStatus(st))) ? E_STATUS.OK : E_STATUS.ALREADY_ABORTING;
            }
        }

        unsafe private void OnRawCompletion(CScanAble* scanned, uint rawStatus)
        {
            // Cleared before the user handler runs so the handler may call Send again without
            // getting BUSY.
            lock (this) { rawReq = null; }
            E_STATUS status = ConvertStatus(BamNative.ToStatus(rawStatus));
            List<CBacObj> objList = new List<CBacObj>();
            // On any non-OK status the handler receives an empty list, never null.
            if (status == E_STATUS.OK)
            {
                // The scan was started on a device, so the scanned item is read as a CDevice.
                StlVectorRep<CObject> rep = ((CDevice*)scanned)->ObjVecMarshaled;
                for (uint i = 0; i < rep.Size; i++)
                {
                    objList.Add(CScanner.ConvertRawObj(&rep.pFirst[i]));
                }
            }
            TellUserScanComplete(this, objList, status);
        }
    }
}
