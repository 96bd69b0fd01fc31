/*
 * Builds a device monitoring message that carries a CDevInfo. The first constructor takes the
 * CDevInfo from the hub's DevInfoCache. The second derives it from a native device notification.
 * If reading the cache throws, the first constructor undoes the base construction with
 * base.Dispose(true). The native path keeps only the online flag and the address, and fills the
 * other CDevInfo arguments with null and false.
 */
namespace Evvebex.BACnet.BamCli
{
    using System.Runtime.InteropServices;

    /// <summary>MonMsg = Monitoring Message</summary>
    public class CMonMsgDev : CMonMsg
    {
        private BACnetModel.CDevInfo devInfo;

        #region constructors / destructor

            /// <param name="dev">device which receives the monitor message</param>
            public CMonMsgDev(CMonHubDev hubDev, BACnetModel.CBacDev dev) : base(hubDev, dev)
            {
                bool bOk = false;
                try
                {
                    devInfo = hubDev.DevInfoCache;            
                    bOk = true;
                }
                finally
                {
                    if (!bOk)
                        base.Dispose(true);
                }
            }

            /// <summary>
            /// Message of a device notification: the online state and the address of the device.
            /// </summary>
            public unsafe CMonMsgDev(CMonHubDev hubDev, Evvebex.BACnet.Bam.CMonBase* rawMonBase,
                Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType) : base(hubDev, rawMonBase, rawNtfType)
            {
                // GetAddress may return null, and then the info carries no address object. Online
                // is true only when the base constructor left CurrState at MON_ONLINE.
                string addr = ((Evvebex.BACnet.Bam.CMonDev*)rawMonBase)->GetAddress();
                devInfo = new BACnetModel.CDevInfo(CurrState == E_STATE.MON_ONLINE,
                    addr == null ? null : new BACnetModel.CAddressBacVal(addr), null, null, null, null, false);
            }

        #endregion

        public BACnetModel.CDevInfo DevInfo { get { return devInfo; } }

        /// <summary>
        /// frees all resources if b == true
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // The class has nothing of its own to release: the try is empty, so only the base
            // Dispose runs with the caller's flag.
            if(b)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
