using System;
using System.Collections.Generic;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Request that scans one object for its properties, keeping both the managed object and its
    /// native counterpart.
    /// </summary>
    public class CScanObjReq : CRequest
    {
        public delegate void ScanCompletion(CScanObjReq req, List<CBacProp> list, E_STATUS status);
        private ScanCompletion TellUserScanComplete;

        private CBacObj obj;
        public CBacObj Object { get { return obj; } }

        unsafe private CObject* rawObj;
    }
}
