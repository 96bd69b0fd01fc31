/*
 * Drives backup and restore of device configuration file objects through the native abstract
 * machine. CBRClient owns one native client: it is allocated and constructed in the constructor,
 * then cleared and freed on Dispose or finalization. CBackup and CRestore each run one
 * non-blocking transfer at a time. They wrap the managed stream in a native archive and pass the
 * device address, device instance, password and file instance to the native process. Progress
 * returns through OnRawProgress, which drops the archive at completion and then calls the user
 * handler. The file also orders object identifiers and property references.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using BACnetModel;
using Evvebex.BACnet.Bam;
using Evvebex.BACnet.Bam.BRCli;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Backup/restore client. It wraps an unmanaged client instance of the BAM.
    /// </summary>
    public class CBRClient : IDisposable
    {
        private BamClient bamCli;
        /// <summary>
        /// Null after disposal. Dispose relies on this to run only once.
        /// </summary>
        internal unsafe CClient* m_rawClient;

        public unsafe CBRClient(BamClient b)
        {
            bamCli = b;
            // The block has the size of the native client struct and is constructed in place
            // below.
            CClient* mem = (CClient*)BamNative.@new((uint)sizeof(CClient));
            if (mem == null)
            {
                throw new CBamCliException("Could not allocate backup/restore client.");
            }
            // The client is constructed before the field is set, so m_rawClient never points at
            // unconstructed memory.
            mem->Construct(b.UnmanagedBam);
            m_rawClient = mem;
        }

        ~CBRClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// The field is cleared before the native client is freed, so a second Dispose or the
        /// finalizer finds null and does nothing.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            CClient* client = m_rawClient;
            m_rawClient = null;
            if (client != null)
            {
                client->Clear();
                BamNative.delete(client);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A backup or restore process of one configuration file object of a device.
    /// </summary>
    public abstract class CBRProc : IDisposable
    {
        /// <summary>
        /// The native process command is cast to this enum in OnRawProgress, so BACKUP = 0 and
        /// RESTORE = 1 must keep these values.
        /// </summary>
        public enum E_CMD : uint
        {
            BACKUP = 0,
            RESTORE = 1
        }

        /// <summary>
        /// Progress callback: the steps (start/end backup or restore, chunks) and, last, the completion.
        /// </summary>
        public delegate void DProgress(CBRProc proc, E_CMD cmd, CProgress progress);

        protected CBRClient m_client;
        protected unsafe CProc* m_rawProc;
        protected CDevAddrBinding m_binding;
        protected CStringBacVal m_pwd;
        protected uint m_timeoutSec;
        private CBRProgressDg m_progressDg;

        protected CBRProc(CBRClient client)
        {
            m_client = client;
        }

        public DProgress Progress
        {
            // The getter returns the wrapper's Invoke, not the delegate that was originally
            // assigned.
            get { return m_progressDg == null ? null : m_progressDg.Invoke; }
            // Every assignment makes a new wrapper, even when the value is null.
            set { m_progressDg = new CBRProgressDg(value); }
        }

        public CDevAddrBinding Binding { get { return m_binding; } set { m_binding = value; } }
        public CStringBacVal Password { get { return m_pwd; } set { m_pwd = value; } }
        public uint TimeoutSec { get { return m_timeoutSec; } set { m_timeoutSec = value; } }

        /// <summary>
        /// Stops a running process; it completes with an ABORT result.
        /// </summary>
        public unsafe void Abort()
        {
            // After disposal m_rawProc is null, so Abort then does nothing.
            if (m_rawProc != null)
            {
                m_rawProc->Abort();
            }
        }

        /// <summary>
        /// Called by the native process for each step. On completion the archive is detached before
        /// the user handler runs, so the handler can already start the next Read or Write, which
        /// requires the archive to be null.
        /// </summary>
        internal unsafe void OnRawProgress(Evvebex.BACnet.Bam.CProgress* rawProgress)
        {
            CProgress progress = new CProgress(rawProgress);
            E_CMD cmd = (E_CMD)m_rawProc->Cmd;
            if (progress.IsCompletion)
            {
                DetachRawArchive();
            }
            if (m_progressDg != null && m_progressDg.Invoke != null)
            {
                m_progressDg.Invoke(this, cmd, progress);
            }
        }

        internal abstract void DetachRawArchive();

        /// <summary>
        /// The same clear-then-free order as in CBRClient guards against a second release.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            CProc* proc = m_rawProc;
            m_rawProc = null;
            if (proc != null)
            {
                proc->Destruct();
                BamNative.delete(proc);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class CBackup
    {
        /// <summary>
        /// Backs the file object up into the stream (start backup, read, end backup). Does not block.
        /// </summary>
        public unsafe bool Read(VObjectId objId, Stream writableStream)
        {
            // Refuses to start when the process is disposed, when an earlier transfer still holds
            // its archive, or when no binding is set.
            if (m_rawProc == null || m_rawOArchive != null || m_binding == null) { return false; }
            // The archive wraps the caller's stream and lives until completion or until a failed
            // start.
            m_rawOArchive = COArchive.New(writableStream);
            bool ok = ((Evvebex.BACnet.Bam.BRCli.CBackup*)m_rawProc)->Read(BamNative.Addr(m_binding.Address), m_binding.InstNum.num,
                BamNative.Str(m_pwd), objId.instNum.num, m_rawOArchive, OnRawProgress);
            // When the start fails, the archive is dropped here so that a later Read is not
            // refused.
            if (!ok) { DetachRawArchive(); }
            return ok;
        }

        /// <summary>
        /// The field is cleared before the archive is deleted, so a completion and a dispose do not
        /// both delete it.
        /// </summary>
        internal override unsafe void DetachRawArchive()
        {
            COArchive* a = m_rawOArchive;
            m_rawOArchive = null;
            COArchive.Delete(a);
        }

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        private void ReleaseNative()
        {
            DetachRawArchive();
        }
    }

    public partial class CRestore
    {
        /// <summary>
        /// Restores the file object from the stream (start restore, write, end restore). Does not block.
        /// </summary>
        public unsafe bool Write(VObjectId objId, Stream readableStream)
        {
            // Uses the same preconditions as CBackup.Read, but for the input archive.
            if (m_rawProc == null || m_rawIArchive != null || m_binding == null) { return false; }
            m_rawIArchive = CIArchive.New(readableStream);
            bool ok = ((Evvebex.BACnet.Bam.BRCli.CRestore*)m_rawProc)->Write(BamNative.Addr(m_binding.Address), m_binding.InstNum.num,
                BamNative.Str(m_pwd), objId.instNum.num, m_rawIArchive, OnRawProgress);
            // When the start fails, the archive is dropped here so that a later Write is not
            // refused.
            if (!ok) { DetachRawArchive(); }
            return ok;
        }

        /// <summary>
        /// The field is cleared first, as in CBackup.
        /// </summary>
        internal override unsafe void DetachRawArchive()
        {
            CIArchive* a = m_rawIArchive;
            m_rawIArchive = null;
            CIArchive.Delete(a);
        }

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        private void ReleaseNative()
        {
            DetachRawArchive();
        }
    }

    public partial struct VObjectId
    {
        public unsafe VObjectId(CObjectId* raw)
        {
            type = (E_OBJS)raw->type;
            instNum = new VInstNum(raw->instNum.value);
        }

        /// <summary>
        /// Orders by object type, then by instance number.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Unboxing throws for null or for any value that is not a VObjectId.
            VObjectId other = (VObjectId)obj;
            // Types are compared as long first. For example, type 2 sorts before type 8 whatever
            // their instance numbers; only equal types fall through to the instance number.
            int c = ((long)type).CompareTo((long)other.type);
            return c != 0 ? c : instNum.CompareTo(other.instNum);
        }
    }

    public partial struct VDevObjPropRef
    {
        /// <summary>
        /// Orders by device, object, property and index.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Keys are compared in order: device instance, then object identifier, property, and
            // index. The first one that differs decides the result.
            VDevObjPropRef other = (VDevObjPropRef)obj;
            int c = instNum.CompareTo(other.instNum);
            if (c == 0) { c = objId.CompareTo(other.objId); }
            if (c == 0) { c = ((long)propId).CompareTo((long)other.propId); }
            if (c == 0) { c = idx.CompareTo(other.idx); }
            return c;
        }
    }
}
