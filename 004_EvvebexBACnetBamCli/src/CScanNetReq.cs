/*
 * Scans the network for devices through the native scanner using the settings in a CScanCfg. Send
 * passes the unmanaged module and the raw configuration to ScanNet. Progress and validation events
 * are forwarded to the scanner together with this request, and completion goes to OnRawCompletion.
 * The pending request pointer allows one scan at a time and is the target of Abort. At completion
 * the native device vector is converted to CBacDev objects for the user handler.
 */
using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public class CScanNetReq : CRequest
    {
        public delegate void ScanCompletion(CScanNetReq req, List<CBacDev> list, E_STATUS status);
        private ScanCompletion TellUserScanComplete;
        private CScanCfg scanCfg;
        public CScanCfg ScanCfg { get { return scanCfg; }}
        unsafe private Evvebex.BACnet.Bam.Scan.CRequest* rawReq;

        public CScanNetReq(CScanner scanner, CScanCfg scanCfg, ScanCompletion dg)
            : base(scanner)
        {
            this.scanCfg = scanCfg;
            TellUserScanComplete = dg;
        }

        /// <summary>
        /// Starts the Who-Is and the validation of the devices found; progress and validation events
        /// go to the scanner, the device list to the completion handler.
        /// </summary>
        public override unsafe E_STATUS Send()
        {
            lock (this)
            {
                if (rawReq != null) { return E_STATUS.BUSY; }
                // Each lambda captures this request so the scanner can tell which scan an event
                // belongs to.
                rawReq = scanner.net->ScanNet(scanner.BamCli.UnmanagedBam, scanCfg.rawScanCfg,
                    ev => scanner.OnProgressEvent(this, ev), ev => scanner.OnValidationEvent(this, ev), OnRawCompletion);
                return rawReq == null ? E_STATUS.UNKNOWN_ERROR : E_STATUS.OK;
            }
        }

        public override unsafe E_STATUS Abort(AbortCompletion UserHandler)
        {
            lock (this)
            {
                if (rawReq == null) { return E_STATUS.UNKNOWN_ERROR; }
                // The handler must be stored before the native abort runs, since its callback
                // invokes it through OnAbortCompletion.
                TellUserAbortComplete = UserHandler;
                return rawReq->Abort(st => OnAbortCompletion(BamNative.ToStatus(st))) ? E_STATUS.OK : E_STATUS.ALREADY_ABORTING;
            }
        }

        unsafe private void OnRawCompletion(CScanAble* scanned, uint rawStatus)
        {
            // Cleared under the lock before conversion so a new Send is accepted once completion
            // has begun.
            lock (this) { rawReq = null; }
            OnScanCompletion((CNet*)scanned, BamNative.ToStatus(rawStatus));
        }

        /// <summary>
        /// Internal, so code elsewhere in the assembly can deliver a completion together with an
        /// already converted status.
        /// </summary>
        unsafe internal void OnScanCompletion(CNet* net, BACSTAC_STATUS rawStatus)
        {
            E_STATUS status = ConvertStatus(rawStatus);
            List<CBacDev> devList = new List<CBacDev>();

            // For any status other than OK, the device list stays empty and is still handed to the
            // handler.
            if (status == E_STATUS.OK)
            {
                StlVectorRep<CDevice> rep = net->DevVecMarshaled;

                for (uint i = 0; i < rep.Size; i++)
                {
                    // Points into the native vector's storage; ConvertRawDev reads each element in
                    // place.
                    CDevice* rawDev = &rep.pFirst[i];
                    devList.Add(CScanner.ConvertRawDev(rawDev));
                }
            }

            TellUserScanComplete(this, devList, status);
        }
    }
}
