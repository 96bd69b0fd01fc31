// Stands in for Evvebex.BACnet.Bam, the native BACnet abstract machine behind 004 (BamInstance,
// identifiers, results, progress, archives, port statistics, texts). Its services are answered by
// the simulated devices of Sim.cs.
using System;
using System.IO;

/// <summary>Result codes of the BACnet abstract machine.</summary>
public enum bacrc_e : uint
{
    BACRC_SUCCESS, BACRC_NOT_OK, BACRC_UNDEFINED, BACRC_ABORT, BACRC_CONTINUE, BACRC_DELAYED, BACRC_END,
    BACRC_END_OF_FILE, BACRC_REJECT, BACRC_SKIP, BACRC_TIMEOUT, BACRC_QUIT,
    BACRC_ACCESS_DENIED = 256, BACRC_ALREADY_EXISTS, BACRC_ALREADY_OPEN, BACRC_APPLICATION, BACRC_BUFFER_TOO_SMALL,
    BACRC_BAD_CONFIGURATION, BACRC_BUSY, BACRC_EXCEEDING_RECURSION_LIMIT, BACRC_INVALID_OPERATION,
    BACRC_INVALID_PASSWD = 265, BACRC_INVALID_PARAM = 266, BACRC_INVALID_POSITION, BACRC_INVALID_TYPE,
    BACRC_INVALID_VALUE, BACRC_IO_ERROR, BACRC_IO_FILE, BACRC_OUT_OF_MEMORY = 272, BACRC_NOT_FOUND = 274,
    BACRC_NOT_AVAILABLE = 275, BACRC_OFF_BOUNDS = 276, BACRC_NOT_SUPPORTED = 285, BACRC_RESOURCES = 282,
}

namespace Evvebex.BACnet.Bam
{
    /// <summary>Stack status codes the stand-in reports (numbers of BACSTAC_STATUS).</summary>
    public static class Status
    {
        public const uint SUCCESS = 0, TIMEOUT = 48, ABORTED = 56;
    }

    public struct CInstNum { public uint value; }
    public struct CObjectId { public uint type; public CInstNum instNum; }
    public struct CPropRef { public uint devInst; public CObjectId objId; public uint propId; public int index; }

    /// <summary>Configuration file object of a device (backup/restore).</summary>
    public struct CCfgObj
    {
        public CObjectId objId; public uint accessMethod, fileSize, recordCount;
        public IntPtr objName, fileType, description;
    }

    // Errors a request can end with.
    public struct CError { public uint kind; }
    public struct CResultErr { public uint errorClass, errorCode; }
    public struct CRejectErr { public uint reason; }
    public struct CAbortErr { public uint reason; }
    public struct CStackErr { public uint errCode; }
    public struct CUtilErr { public uint resCode; }

    /// <summary>Outcome of a service: kind says which error part is filled (OK has none).</summary>
    public struct CResult
    {
        public const uint OK = 0, RESULT_ERR = 1, REJECT_ERR = 2, ABORT_ERR = 3, STACK_ERR = 4, UTIL_ERR = 5;
        public CError err; public CResultErr resultErr; public CRejectErr rejectErr; public CAbortErr abortErr;
        public CStackErr stackErr; public CUtilErr utilErr;
        /// <summary>Property contents of a read, or the object id of a created object.</summary>
        public IntPtr value; public CObjectId objId;

        public static CResult Ok() { return new CResult(); }
        public static CResult Error(uint cls, uint code) { var r = new CResult(); r.err.kind = RESULT_ERR; r.resultErr.errorClass = cls; r.resultErr.errorCode = code; return r; }
        public static CResult Stack(uint status) { var r = new CResult(); r.err.kind = STACK_ERR; r.stackErr.errCode = status; return r; }
        public static CResult Util(bacrc_e rc) { var r = new CResult(); r.err.kind = UTIL_ERR; r.utilErr.resCode = (uint)rc; return r; }
        internal static CResult Timeout() { return Stack(Status.TIMEOUT); }
    }
    public unsafe delegate void ResultHandler(CResult* res);

    /// <summary>Progress of a file or backup/restore process (types as CProgress.E_TYPE of 004).</summary>
    public struct CProgress
    {
        public const uint COMPLETION = 0, N_OF_M_ELEMENTS = 5, SENDING_START_BACKUP = 8, SENDING_END_BACKUP = 9,
            SENDING_START_RESTORE = 10, SENDING_END_RESTORE = 11;
        public uint type; public uint curr, total; public byte currValid, totalValid, refValid;
        public CPropRef propRef; public CResult result;
    }
    public unsafe delegate void ProgressHandler(CProgress* p);

    /// <summary>Output archive: what is read from a device goes into its stream.</summary>
    public struct COArchive
    {
        internal IntPtr h;
        public static unsafe COArchive* New(Stream s) { var p = H.Alloc<COArchive>(); p->h = H.Box(s); return p; }
        public static unsafe void Delete(COArchive* p) { if (p != null) { H.Free(p->h); System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p); } }
        internal Stream Stream { get { return H.Get<Stream>(h); } }
    }
    /// <summary>Input archive: what is written to a device is read from its stream.</summary>
    public struct CIArchive
    {
        internal IntPtr h;
        public static unsafe CIArchive* New(Stream s) { var p = H.Alloc<CIArchive>(); p->h = H.Box(s); return p; }
        public static unsafe void Delete(CIArchive* p) { if (p != null) { H.Free(p->h); System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p); } }
        internal Stream Stream { get { return H.Get<Stream>(h); } }
    }

    internal class BamState { public bool Initialized; public uint WhoIsTimeout; }

    /// <summary>One instance of the BACnet abstract machine: starts and stops the services.</summary>
    public unsafe struct BamInstance
    {
        public const uint DEFAULT_WHOIS_TIMEOUT = 3000;
        private IntPtr h;

        /// <summary>The started instance the confirmed services go through (null when none is started).</summary>
        public static BamInstance* Current;

        public static BamInstance* New() { var p = H.Alloc<BamInstance>(); p->h = H.Box(new BamState()); return p; }
        public void Init() { Init(DEFAULT_WHOIS_TIMEOUT); }
        public void Init(uint whoIsTimeoutMsec)
        {
            var s = H.Get<BamState>(h);
            if (s.Initialized) throw new InvalidOperationException("BAM already initialized");
            if (whoIsTimeoutMsec == 0) throw new ArgumentOutOfRangeException("whoIsTimeoutMsec");
            s.WhoIsTimeout = whoIsTimeoutMsec; s.Initialized = true;
            fixed (BamInstance* self = &this) Current = self;
        }
        public void Delete()
        {
            fixed (BamInstance* self = &this) { if (Current == self) Current = null; H.Free(h); h = IntPtr.Zero; System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)self); }
        }
        /// <summary>Who-Is timeout the services were started with (0 when not started).</summary>
        public uint WhoIsTimeoutMsec { get { var s = H.Get<BamState>(h); return s != null && s.Initialized ? s.WhoIsTimeout : 0; } }

        private bool Start(string addr, ResultHandler done, Func<CSimDevice, CResult> svc)
        {
            if (WhoIsTimeoutMsec == 0 || done == null) return false;
            H.Run(() =>
            {
                CSimDevice d = CSimNet.Reach(addr, uint.MaxValue);
                CResult r = d == null ? CResult.Timeout() : svc(d);
                done(&r);
            });
            return true;
        }

        private static CResult Locate(CSimDevice d, CObjectId id, out CSimObject o)
        {
            o = d.Find(id.type, id.instNum.value);
            return o == null ? CResult.Error(1, 31) : CResult.Ok(); // object, unknown-object
        }

        /// <summary>
        /// The index argument is ignored in this stub, so the whole stored value comes back; a
        /// BACnet ReadProperty with an array index reads only that element of the array.
        /// </summary>
        public bool ReadProperty(string addr, CObjectId id, uint propId, int index, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                CSimObject o; CResult r = Locate(d, id, out o);
                if (o == null) return r;
                lock (o.Props) if (!o.Props.TryGetValue(propId, out r.value)) return CResult.Error(2, 32); // property, unknown-property
                return r;
            });
        }

        /// <summary>
        /// The index and prio arguments are ignored in this stub, so the stored value is replaced
        /// as a whole; in BACnet a WriteProperty with an array index writes only that element, and
        /// the priority selects the slot of a commandable property's priority array.
        /// </summary>
        public bool WriteProperty(string addr, CObjectId id, uint propId, int index, IntPtr contents, int prio, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                CSimObject o; CResult r = Locate(d, id, out o);
                if (o == null) return r;
                lock (o.Props) if (!o.Props.ContainsKey(propId)) return CResult.Error(2, 40); // property, write-access-denied
                d.SetValue(o, propId, contents);
                return r;
            });
        }

        public bool CreateObject(string addr, uint type, uint inst, bool autoAssign, string name, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                if (autoAssign) { inst = 0; while (d.Find(type, inst) != null) inst++; }
                else if (d.Find(type, inst) != null) return CResult.Error(1, 24); // object, object-identifier-already-exists
                d.AddObject(type, inst, name);
                CResult r = CResult.Ok(); r.objId.type = type; r.objId.instNum.value = inst;
                return r;
            });
        }

        public bool DeleteObject(string addr, CObjectId id, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                CSimObject o; CResult r = Locate(d, id, out o);
                if (o == null) return r;
                if (o.Type == 8) return CResult.Error(1, 23); // object, object-deletion-not-permitted
                lock (d.Objects) d.Objects.Remove(o);
                return r;
            });
        }

        private static bool PasswordOk(CSimDevice d, string pwd) { return string.IsNullOrEmpty(d.Password) || d.Password == pwd; }

        /// <summary>Reinitialize-Device; states 0..6 (cold, warm, start/end backup, start/end/abort restore).</summary>
        public bool ReinitializeDevice(string addr, uint state, string pwd, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                if (!PasswordOk(d, pwd)) return CResult.Error(4, 26); // security, password-failure
                d.ReinitCount++; d.LastReinitState = state;
                return CResult.Ok();
            });
        }

        public bool DeviceCommunicationControl(string addr, uint durationMin, uint state, string pwd, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                if (!PasswordOk(d, pwd)) return CResult.Error(4, 26);
                d.DccState = state; d.DccDuration = durationMin;
                return CResult.Ok();
            });
        }

        /// <summary>Time synchronization is unconfirmed: the device takes it, nothing is answered but the send.</summary>
        public bool TimeSynchronization(string addr, DateTime time, bool utc, ResultHandler done)
        {
            return Start(addr, done, d => { d.LastTimeSync = time; d.LastTimeSyncUtc = utc; return CResult.Ok(); });
        }

        public bool LifeSafetyOperation(string addr, uint processId, string source, uint op, CObjectId id, ResultHandler done)
        {
            return Start(addr, done, d =>
            {
                CSimObject o; CResult r = Locate(d, id, out o);
                if (o == null) return r;
                d.LastLifeSafetyOp = op;
                return r;
            });
        }
    }

    /// <summary>Packet statistics of a port of the stack.</summary>
    public unsafe struct CPortStatistics
    {
        private uint portId, rx, tx;
        public CPortStatistics* New(uint port) { var p = H.Alloc<CPortStatistics>(); p->portId = port; p->Update(); return p; }
        public uint ReceivedPkts() { return rx; }
        public uint SentPkts() { return tx; }
        public uint PortId() { return portId; }
        public bool Update() { rx = CSimNet.ReceivedPkts; tx = CSimNet.SentPkts; return true; }
        public void Dispose() { }
        public void @delete() { fixed (CPortStatistics* self = &this) System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)self); }
    }

    /// <summary>Texts of the stack's codes (the bacstr_* functions).</summary>
    public static class CStr
    {
        static readonly string[] classes = { "device", "object", "property", "resources", "security", "services", "vt" };
        static readonly string[] codes = { "other", "authentication-failed", "configuration-in-progress", "device-busy",
            "dynamic-creation-not-supported", "file-access-denied", "incompatible-security-levels", "inconsistent-parameters",
            "inconsistent-selection-criterion", "invalid-data-type", "invalid-file-access-method", "invalid-file-start-position",
            "invalid-operator-name", "invalid-parameter-data-type", "invalid-time-stamp", "key-generation-error",
            "missing-required-parameter", "no-objects-of-specified-type", "no-space-for-object", "no-space-to-add-list-element",
            "no-space-to-write-property", "no-vt-sessions-available", "property-is-not-a-list", "object-deletion-not-permitted",
            "object-identifier-already-exists", "operational-problem", "password-failure", "read-access-denied",
            "security-not-supported", "service-request-denied", "timeout", "unknown-object", "unknown-property", "(33)",
            "unknown-vt-class", "unknown-vt-session", "unsupported-object-type", "value-out-of-range", "vt-session-already-closed",
            "vt-session-termination-failure", "write-access-denied", "character-set-not-supported", "invalid-array-index" };
        static readonly string[] rejects = { "other", "buffer-overflow", "inconsistent-parameters", "invalid-parameter-data-type",
            "invalid-tag", "missing-required-parameter", "parameter-out-of-range", "too-many-arguments", "undefined-enumeration",
            "unrecognized-service" };
        static readonly string[] aborts = { "other", "buffer-overflow", "invalid-apdu-in-this-state", "preempted-by-higher-priority-task",
            "segmentation-not-supported" };
        static string Of(string[] t, uint n, string kind) { return n < t.Length ? t[n] : kind + " " + n; }
        public static string ErrorClass(uint n) { return Of(classes, n, "error class"); }
        public static string ErrorCode(uint n) { return Of(codes, n, "error code"); }
        public static string RejectReason(uint n) { return Of(rejects, n, "reject reason"); }
        public static string AbortReason(uint n) { return Of(aborts, n, "abort reason"); }
        public static string StackStatus(uint n) { return n == Status.SUCCESS ? "success" : n == Status.TIMEOUT ? "timeout" : n == Status.ABORTED ? "transaction aborted" : "stack status " + n; }
        public static string Rc(uint n) { return Enum.IsDefined(typeof(bacrc_e), n) ? ((bacrc_e)n).ToString().Substring(6).ToLowerInvariant().Replace('_', ' ') : "result " + n; }
    }
}
