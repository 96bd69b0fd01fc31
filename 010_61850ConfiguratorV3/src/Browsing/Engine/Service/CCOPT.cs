/*
 * Supplies the transport connection-request message and, once a reply is handed to Response,
 * raises EventReceived and marks the service RECEIVED. Neither the invoke-ID callback nor the
 * reply bytes are consulted.
 */
using System;
using System.Collections.Generic;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    /// <summary>
    /// "Connection oriented transport connection request"
    /// </summary>
    internal class CCOPT: CServiceBase, IService
    {
        public delegate void ReceivedEventHandler(CCOPT Class);
        public event ReceivedEventHandler EventReceived;

        public ushort uiDestReference { get; set; }
        public ushort uiSrcReference { get; set; }
        public byte byClass { get; set; }
        public uint uiTPDUSize { get; set; }
        public uint uiSrcTSAP { get; set; }
        public uint uiDestTSAP { get; set; }
        public uint uiCheck { get; set; }
        public uint uiVersion { get; set; }
        public uint uiSec { get; set; }
        public uint uiAddOption { get; set; }

        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            // The bytes come wholly from CISO8073.GetMsg_CR; the properties declared above play no
            // part in them.
            return OSI.CISO8073.GetMsg_CR();
        }

        public void Response(List<byte> lData)
        {
            if (EventReceived != null) EventReceived(this);

            Status = ENUM_STATUS.RECEIVED; //Service done
        }
    }
}
