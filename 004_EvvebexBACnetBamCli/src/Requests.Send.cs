/*
 * Each request's Send passes Start a lambda that calls the matching native service with the
 * destination address and the completion callback. OnRawResult overrides take result data from a
 * successful reply, such as the read value or the assigned instance number, before the base
 * handling runs. The file also converts a DateTime to a BACnet date and time.
 */
using System;
using BACnetModel;
using Evvebex.BACnet.Bam;

namespace Evvebex.BACnet.BamCli
{
    public partial class CReadPropReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            // The previous value is cleared first, so a failed read leaves value null.
            value = null;
            return Start(onCmpl, (bam, addr, done) => bam->ReadProperty(addr, BamNative.Raw(objId), (uint)propId, idx.Raw, done));
        }

        internal override unsafe void OnRawResult(CResult* res)
        {
            // A value is built only when the result kind is OK.
            if (res->err.kind == CResult.OK) value = CBacValFactory.CreateBacVal(objId.type, propId, (tagBACSTAC_PROPERTY_CONTENTS*)res->value);
            base.OnRawResult(res);
        }
    }

    public partial class CWritePropReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            // Without a value the request is not started and false is returned.
            if (value == null) return false;
            // The contents pointer is read before Start so that the lambda captures it.
            IntPtr contents = value.WrappedPropContents;
            return Start(onCmpl, (bam, addr, done) => bam->WriteProperty(addr, BamNative.Raw(objId), (uint)propId, idx.Raw, contents, prio.Raw, done));
        }
    }

    public partial class CAddObjectReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            return Start(onCmpl, (bam, addr, done) => bam->CreateObject(addr, (uint)m_ObjectType, m_InstanceNumber, m_AutoAssign, BamNative.Str(m_ObjectName), done));
        }

        internal override unsafe void OnRawResult(CResult* res)
        {
            // The cast keeps only the low 16 bits. For example, an assigned instance of 70000
            // becomes 4464.
            if (res->err.kind == CResult.OK) m_InstanceNumber = (ushort)res->objId.instNum.value;
            base.OnRawResult(res);
        }
    }

    public partial class CDeleteObjectReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            VObjectId id = new VObjectId(m_ObjectType, new VInstNum(m_InstanceNumber));
            return Start(onCmpl, (bam, addr, done) => bam->DeleteObject(addr, BamNative.Raw(id), done));
        }
    }

    public partial class CDCCReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            return Start(onCmpl, (bam, addr, done) => bam->DeviceCommunicationControl(addr, duration, (uint)dccValue, BamNative.Str(pwd), done));
        }
    }

    public partial class CReinitDevReq
    {
        public CReinitDevReq(CAddressBacVal destAddr) : base(destAddr) { }
        public CReinitDevReq() { }

        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            return Start(onCmpl, (bam, addr, done) => bam->ReinitializeDevice(addr, (uint)state, BamNative.Str(pwd), done));
        }
    }

    public partial class CLifeSafetyOpReq
    {
        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            return Start(onCmpl, (bam, addr, done) => bam->LifeSafetyOperation(addr, procId, BamNative.Str(source), (uint)op, BamNative.Raw(objId), done));
        }
    }

    public partial class CTimeSyncReq
    {
        /// <summary>
        /// Sends with the completion handler stored on the request.
        /// </summary>
        public override bool Send()
        {
            return Send(onCompletion);
        }

        /// <summary>
        /// BACnet date and time of a System.DateTime (day of week 1 = Monday .. 7 = Sunday).
        /// </summary>
        public static CDateTimeBacVal ConvertToBacVal(ValueType dateTime)
        {
            System.DateTime t = (System.DateTime)dateTime;
            // DayOfWeek counts Sunday as 0, so Sunday is mapped to 7 while Monday (1) through
            // Saturday (6) keep their values.
            byte dow = (byte)(t.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)t.DayOfWeek);
            // Milliseconds become hundredths, so 999 ms gives 99.
            return new CDateTimeBacVal((uint)t.Year, (byte)t.Month, (byte)t.Day, dow, (byte)t.Hour, (byte)t.Minute, (byte)t.Second, (byte)(t.Millisecond / 10));
        }
    }
}
