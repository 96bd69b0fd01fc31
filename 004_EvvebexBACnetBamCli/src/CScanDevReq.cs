using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Request that scans one device for its objects, keeping both the managed device and its
    /// native counterpart.
    /// </summary>
    public class CScanDevReq : CRequest
    {
        public delegate void ScanCompletion(CScanDevReq req, List<CBacObj> list, E_STATUS status);
        private ScanCompletion TellUserScanComplete;

        private CBacDev dev;
        public CBacDev Device { get { return dev; } }

        unsafe private CDevice* rawDev;
    }
}
