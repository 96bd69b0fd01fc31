using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Request used to abort every outstanding request.
    /// </summary>
    public class CAbortAllReq : CRequest
    {
        public delegate void ScanCompletion(CScanNetReq req, List<CBacDev> list, E_STATUS status);    

        public CAbortAllReq(CScanner scanner, AbortCompletion dg)
            : base(scanner, dg)
        {
        }

        /// <summary>
        /// Aborts every running scan of the scanner; the abort handler is called once all have ended.
        /// </summary>
        public override unsafe E_STATUS Send()
        {
            scanner.net->AbortAll(st => OnAbortCompletion(BamNative.ToStatus(st)));
            return E_STATUS.OK;
        }

        /// <summary>
        /// Always reports UNKNOWN_ERROR; the handler is never called.
        /// </summary>
        public override E_STATUS Abort(AbortCompletion UserHandler)
        {
            return E_STATUS.UNKNOWN_ERROR;
        }
    }
}
