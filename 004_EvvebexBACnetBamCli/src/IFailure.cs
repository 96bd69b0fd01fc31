/*
 * Common contract for failure values: a kind taken from E_TYPE, an IsOk flag and a Copy method.
 */
using System;

namespace Evvebex.BACnet.BamCli
{
    public interface IFailure
    {
        enum E_TYPE : uint
        {
            ABORT_REASON,
            REJECT_REASON,
            ERROR_TYPE,
            TSM_STATUS_CODE,
            BAM_RESULT,
            SYSTEM_EXCEPTION
        }

        E_TYPE Type { get; }

        IFailure Copy();

        bool IsOk { get; }
    }
}
