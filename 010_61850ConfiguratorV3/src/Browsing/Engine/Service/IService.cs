/*
 * Request builds outgoing bytes using a supplied invoke-ID callback; Response consumes the reply
 * bytes.
 */
using System;
using System.Collections.Generic;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    interface IService
    {
        byte[] Request(Func<byte[]> FuncGetInvokeID);
        void Response(List<byte> lData);

        CServiceBase.ENUM_STATUS Status { get; set; }
    }
}
