/*
 * Bridges managed code to the native abstract machine: it allocates raw blocks on the unmanaged
 * heap, constructs native clients, streams, backup/restore processes and monitor sets into them,
 * and reads or sets single native fields. Callers allocate with @new, construct into that block,
 * and later destruct and free it with delete. The construct helpers return the same pointer they
 * were given. Native status codes and result records are turned into managed status values and
 * failure objects. Module1 keeps ANSI copies of code texts so that the returned char pointers stay
 * valid for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BACnetModel;
using Evvebex.BACnet.Bam;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Thrown when the BACnet abstract machine cannot be started or a native part cannot be allocated.
    /// </summary>
    public class CBamCliException : Exception
    {
        public CBamCliException(string msg) : base(msg) { }
        public CBamCliException(string msg, Exception inner) : base(msg, inner) { }
    }

    /// <summary>
    /// Calls into the native BACnet abstract machine (Evvebex.BACnet.Bam): memory, placement
    /// construction and the flat accessors the managed classes use.
    /// </summary>
    internal static unsafe class BamNative
    {
        /// <summary>
        /// The block comes from AllocHGlobal and is not initialized, so it must be constructed
        /// before use. Each block is paired with exactly one delete.
        /// </summary>
        public static void* @new(uint size) { return (void*)Marshal.AllocHGlobal((int)size); }
        /// <summary>
        /// Null is ignored, so freeing a pointer that has already been cleared does nothing.
        /// </summary>
        public static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

        // file IO client and streams
        public static Bam.FCli.CClient* Construct_CClient(Bam.FCli.CClient* mem, BamInstance* bam) { mem->Construct(bam); return mem; }
        public static void Clear_CClient(Bam.FCli.CClient* c) { c->Clear(); }
        /// <summary>
        /// Input and output streams are both constructed and destroyed through their common CStream
        /// base, so CStream_Destruct serves both kinds.
        /// </summary>
        public static Bam.FCli.CIStream* CIStream_Construct(Bam.FCli.CIStream* mem, Bam.FCli.CClient* c) { ((Bam.FCli.CStream*)mem)->Construct(c); return mem; }
        public static Bam.FCli.COStream* COStream_Construct(Bam.FCli.COStream* mem, Bam.FCli.CClient* c) { ((Bam.FCli.CStream*)mem)->Construct(c); return mem; }
        /// <summary>
        /// The null check makes Abort on a stream that was never created or was already freed a
        /// no-op.
        /// </summary>
        public static void CStream_Abort(Bam.FCli.CStream* s) { if (s != null) s->Abort(); }
        public static void CStream_Destruct(Bam.FCli.CStream* s) { s->Destruct(); }

        // backup/restore
        public static Bam.BRCli.CBackup* BackupConstruct(Bam.BRCli.CBackup* mem, Bam.BRCli.CClient* c) { ((Bam.BRCli.CProc*)mem)->Construct(c, Bam.BRCli.CProc.cmd_t.CMD_BACKUP); return mem; }
        public static Bam.BRCli.CRestore* RestoreConstruct(Bam.BRCli.CRestore* mem, Bam.BRCli.CClient* c) { ((Bam.BRCli.CProc*)mem)->Construct(c, Bam.BRCli.CProc.cmd_t.CMD_RESTORE); return mem; }

        // monitoring
        public static Bam.CMonSet* Construct_CMonSet(Bam.CMonSet* mem, BamInstance* bam) { mem->Construct(bam); return mem; }
        public static uint CMonBase_GetCurrState(Bam.CMonBase* m) { return m->GetCurrState(); }
        public static uint CMonBase_GetPrevState(Bam.CMonBase* m) { return m->GetPrevState(); }
        public static CPropRef* CMonProp_GetPropRef(Bam.CMonProp* m) { return m->GetPropRef(); }
        public static tagBACSTAC_PROPERTY_CONTENTS* CMonProp_GetValue(Bam.CMonProp* m) { return (tagBACSTAC_PROPERTY_CONTENTS*)m->GetValue(); }
        /// <summary>
        /// This returns an address inside the reference, so it is valid only as long as that
        /// reference is.
        /// </summary>
        public static CObjectId* CPropRef_GetObjId(CPropRef* r) { return &r->objId; }
        public static uint CPropRef_GetPropId(CPropRef* r) { return r->propId; }
        public static uint CObjId_GetType(CObjectId* id) { return id->type; }

        // identifiers and configuration objects
        public static uint InstNumGetValue(CInstNum* n) { return n->value; }
        public static void InstNumSetValue(CInstNum* n, uint v) { n->value = v; }
        /// <summary>
        /// This points into the configuration object itself and becomes invalid when that object
        /// goes away.
        /// </summary>
        public static CObjectId* CfgObjGetObjectId(Bam.CCfgObj* c) { return &c->objId; }
        /// <summary>
        /// The raw value is cast to the enum without any range check.
        /// </summary>
        public static CFileAccessMethBacVal.E_FILE_ACCESS_METHOD CfgObjGetAccessMethod(Bam.CCfgObj* c) { return (CFileAccessMethBacVal.E_FILE_ACCESS_METHOD)c->accessMethod; }
        public static uint CfgObjGetFileSize(Bam.CCfgObj* c) { return c->fileSize; }
        public static uint CfgObjGetRecordCount(Bam.CCfgObj* c) { return c->recordCount; }
        public static tagBACSTAC_PROPERTY_CONTENTS* CfgObjGetObjectName(Bam.CCfgObj* c) { return (tagBACSTAC_PROPERTY_CONTENTS*)c->objName; }
        public static tagBACSTAC_PROPERTY_CONTENTS* CfgObjGetFileType(Bam.CCfgObj* c) { return (tagBACSTAC_PROPERTY_CONTENTS*)c->fileType; }
        public static tagBACSTAC_PROPERTY_CONTENTS* CfgObjGetDescription(Bam.CCfgObj* c) { return (tagBACSTAC_PROPERTY_CONTENTS*)c->description; }

        // scan configuration
        public enum CScanCfg_preset_e { DEFAULT, SLOW, FAST, ONE_SHOT }
        /// <summary>
        /// A configuration made here is released with CScanCfg_Delete.
        /// </summary>
        public static Bam.Scan.CScanCfg* CScanCfg_New(CScanCfg_preset_e p) { return Bam.Scan.CScanCfg.New((int)p); }
        public static void CScanCfg_Delete(Bam.Scan.CScanCfg* c) { Bam.Scan.CScanCfg.Delete(c); }
        public static void CScanCfg_SetPreset(Bam.Scan.CScanCfg* c, CScanCfg_preset_e p) { c->SetPreset((int)p); }
        public static void CScanCfg_SetOptions(Bam.Scan.CScanCfg* c, uint o) { c->options = o; }
        public static uint CScanCfg_GetGlobalNetworkNum(Bam.Scan.CScanCfg* c) { return c->netNum; }
        /// <summary>
        /// Network numbers are limited to 0..65535. For example, 70000 returns false and leaves the
        /// stored number unchanged.
        /// </summary>
        public static bool CScanCfg_SetGlobalNetworkNum(Bam.Scan.CScanCfg* c, uint n) { if (n > 65535) return false; c->netNum = n; return true; }
        public static uint CScanCfg_GetWhoIsTimeoutMsec(Bam.Scan.CScanCfg* c) { return c->whoIsTimeoutMsec; }
        /// <summary>
        /// Any timeout is accepted, including 0, and the result is always true.
        /// </summary>
        public static bool CScanCfg_SetWhoIsTimeoutMsec(Bam.Scan.CScanCfg* c, uint t) { c->whoIsTimeoutMsec = t; return true; }

        /// <summary>Stack status as the managed code names it.</summary>
        public static BACSTAC_STATUS ToStatus(uint st)
        {
            // SUCCESS and ABORTED are mapped by name. Any other code is passed through by its
            // numeric value.
            if (st == Status.SUCCESS) return BACSTAC_STATUS.BACSTAC_STATUS_SUCCESS;
            if (st == Status.ABORTED) return BACSTAC_STATUS.BACSTAC_STATUS_ABORTED;
            return (BACSTAC_STATUS)st;
        }

        /// <summary>The failure object that describes how a native service ended.</summary>
        public static IFailure ToFailure(CResult* r)
        {
            // The failure wrapper is chosen by err.kind, and each wrapper points at the matching
            // member of the result record. Any other kind, including OK, yields a CBamResult with
            // code OK.
            switch (r->err.kind)
            {
                case CResult.RESULT_ERR: return new CErrorType(&r->resultErr);
                case CResult.REJECT_ERR: return new CRejectReason(&r->rejectErr);
                case CResult.ABORT_ERR: return new CAbortReason(&r->abortErr);
                case CResult.STACK_ERR: return new CTSMStatus(&r->stackErr);
                case CResult.UTIL_ERR: return new CBamResult(&r->utilErr);
                default: return new CBamResult(CBamResult.E_CODE.OK);
            }
        }

        /// <summary>The address the native services take (null when unknown).</summary>
        public static string Addr(CAddressBacVal a) { string s = a == null ? null : a.ToString(); return string.IsNullOrEmpty(s) ? null : s; }
        /// <summary>
        /// Null passes through as null. Unlike Addr, an empty text is not turned into null.
        /// </summary>
        public static string Str(CStringBacVal s) { return s == null ? null : s.ToString(); }

        /// <summary>
        /// Copies the type and instance number into a native value struct that is passed by value.
        /// </summary>
        public static CObjectId Raw(VObjectId id)
        {
            CObjectId r; r.type = (uint)id.type; r.instNum.value = id.instNum.num;
            return r;
        }
    }
}

/// <summary>
/// Texts of the native codes (the bacstr_* functions of the stack), as ANSI strings kept for the
/// life of the process.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Holds one ANSI copy per distinct text. Entries are never removed or freed, so pointers
    /// handed out stay valid.
    /// </summary>
    private static readonly Dictionary<string, IntPtr> texts = new Dictionary<string, IntPtr>();

    private static unsafe sbyte* Text(string s)
    {
        // The lock makes lookup and insertion one step, so a text is never allocated twice.
        lock (texts)
        {
            IntPtr p;
            if (!texts.TryGetValue(s, out p)) { p = Marshal.StringToHGlobalAnsi(s); texts[s] = p; }
            return (sbyte*)p;
        }
    }

    /// <summary>
    /// The returned pointer belongs to the cache and must not be freed by the caller.
    /// </summary>
    internal static unsafe sbyte* bacstr_error_class(BACSTAC_ERROR_CLASS c) { return Text(CStr.ErrorClass((uint)c)); }
    internal static unsafe sbyte* bacstr_error_code(BACSTAC_ERROR_CODE c) { return Text(CStr.ErrorCode((uint)c)); }
    internal static unsafe sbyte* bacstr_reject_reason(BACSTAC_REJECT_REASON r) { return Text(CStr.RejectReason((uint)r)); }
    internal static unsafe sbyte* bacstr_abort_reason(BACSTAC_ABORT_REASON r) { return Text(CStr.AbortReason((uint)r)); }
    internal static unsafe sbyte* bacstr_stack_status(BACSTAC_STATUS s) { return Text(CStr.StackStatus((uint)s)); }
    internal static unsafe sbyte* bacstr_rc(bacrc_e rc) { return Text(CStr.Rc((uint)rc)); }
}
