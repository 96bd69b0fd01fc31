// Stands in for Evvebex.BACnet.Bam.FCli and Evvebex.BACnet.Bam.BRCli of the native BACnet abstract
// machine: reading and writing file objects of the simulated devices of Sim.cs in chunks (with
// progress and abort), and backup/restore of a device's configuration file objects.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Evvebex.BACnet.Bam.FCli
{
    internal class ClientState { public IntPtr Bam; }
    internal class StreamState { public IntPtr Client; public volatile bool Abort; public bool Busy; }

    /// <summary>File IO client of one BAM.</summary>
    public unsafe struct CClient
    {
        internal IntPtr h;
        public void Construct(BamInstance* bam) { h = H.Box(new ClientState { Bam = (IntPtr)bam }); }
        public void Clear() { H.Free(h); h = IntPtr.Zero; }
        internal BamInstance* Bam { get { return (BamInstance*)H.Get<ClientState>(h).Bam; } }
    }

    /// <summary>Access to one file object of one device (device instance, address, file instance).</summary>
    public struct CAcc { public uint devInst, fileInst; }

    /// <summary>Base of the file streams; CIStream and COStream share its layout.</summary>
    public unsafe struct CStream
    {
        internal IntPtr h;
        internal StreamState State { get { return H.Get<StreamState>(h); } }
        public void Construct(CClient* client) { h = H.Box(new StreamState { Client = (IntPtr)client }); }
        public void Destruct() { H.Free(h); h = IntPtr.Zero; }
        /// <summary>Stops a running transfer; it ends with an ABORT result.</summary>
        public void Abort() { var s = State; if (s != null) s.Abort = true; }

        /// <summary>Moves a file in chunks between device and archive, reporting each chunk and the completion.
        /// begin/end (backup, restore) check the password and report their own steps.</summary>
        internal static bool Transfer(StreamState s, BamInstance* bam, string addr, uint devInst, uint fileInst, ProgressHandler cb,
            Func<CSimDevice, uint> total, Func<CSimDevice, uint, int, int> chunk, Action<CSimDevice> end,
            Func<CSimDevice, CResult> begin = null, Func<CSimDevice, CResult> finish = null)
        {
            if (s.Busy || cb == null || bam->WhoIsTimeoutMsec == 0) return false;
            s.Busy = true; s.Abort = false;
            H.Run(() =>
            {
                var p = new CProgress();
                p.propRef.devInst = devInst; p.propRef.objId.type = 10; p.propRef.objId.instNum.value = fileInst; p.refValid = 1;
                try
                {
                    CSimDevice d = CSimNet.Reach(addr, devInst);
                    if (d == null) p.result = CResult.Stack(Status.TIMEOUT);
                    else if (begin != null) p.result = begin(d);
                    if (d == null || p.result.err.kind != CResult.OK) { }
                    else if (!d.Files.ContainsKey(fileInst)) p.result = CResult.Error(1, 31); // object, unknown-object
                    else
                    {
                        uint size = total(d), done = 0;
                        p.type = CProgress.N_OF_M_ELEMENTS; p.total = size; p.totalValid = 1; p.currValid = 1;
                        while (done < size)
                        {
                            if (s.Abort) { p.result = CResult.Util(bacrc_e.BACRC_ABORT); break; }
                            if (CSimNet.Reach(addr, devInst) == null) { p.result = CResult.Stack(Status.TIMEOUT); break; }
                            int n = chunk(d, done, (int)Math.Min((uint)d.ChunkSize, size - done));
                            if (n == 0) break;
                            done += (uint)n; p.curr = done;
                            cb(&p);
                        }
                        if (p.result.err.kind == CResult.OK) end(d);
                        if (finish != null) { CResult f = finish(d); if (p.result.err.kind == CResult.OK) p.result = f; }
                    }
                }
                catch (IOException) { p.result = CResult.Util(bacrc_e.BACRC_IO_ERROR); }
                s.Busy = false;
                p.type = CProgress.COMPLETION; p.curr = p.total;
                cb(&p);
            });
            return true;
        }

        internal static bool Read(StreamState s, BamInstance* bam, string addr, uint devInst, uint fileInst, COArchive* arch, ProgressHandler cb,
            Func<CSimDevice, CResult> begin = null, Func<CSimDevice, CResult> finish = null)
        {
            Stream o = arch->Stream;
            return Transfer(s, bam, addr, devInst, fileInst, cb, d => (uint)d.Files[fileInst].Length,
                (d, pos, n) => { o.Write(d.Files[fileInst], (int)pos, n); return n; }, d => o.Flush(), begin, finish);
        }

        internal static bool Write(StreamState s, BamInstance* bam, string addr, uint devInst, uint fileInst, CIArchive* arch, ProgressHandler cb,
            Func<CSimDevice, CResult> begin = null, Func<CSimDevice, CResult> finish = null)
        {
            Stream i = arch->Stream;
            var buf = new MemoryStream();
            return Transfer(s, bam, addr, devInst, fileInst, cb, d => (uint)(i.Length - i.Position),
                (d, pos, n) => { var b = new byte[n]; int got = i.Read(b, 0, n); buf.Write(b, 0, got); return got; },
                d => d.Files[fileInst] = buf.ToArray(), begin, finish);
        }
    }

    /// <summary>Reads a file object of a device into an output archive.</summary>
    public unsafe struct CIStream
    {
        internal IntPtr h;
        public bool Read(string addr, uint devInst, uint fileInst, COArchive* arch, ProgressHandler cb)
        {
            fixed (CIStream* self = &this) { var s = ((CStream*)self)->State; return CStream.Read(s, ((CClient*)s.Client)->Bam, addr, devInst, fileInst, arch, cb); }
        }
    }

    /// <summary>Writes the contents of an input archive to a file object of a device.</summary>
    public unsafe struct COStream
    {
        internal IntPtr h;
        public bool Write(string addr, uint devInst, uint fileInst, CIArchive* arch, ProgressHandler cb)
        {
            fixed (COStream* self = &this) { var s = ((CStream*)self)->State; return CStream.Write(s, ((CClient*)s.Client)->Bam, addr, devInst, fileInst, arch, cb); }
        }
    }
}

namespace Evvebex.BACnet.Bam.BRCli
{
    using Evvebex.BACnet.Bam.FCli;

    /// <summary>Backup/restore client of one BAM.</summary>
    public unsafe struct CClient
    {
        internal IntPtr h;
        public void Construct(BamInstance* bam) { h = H.Box(new ClientState { Bam = (IntPtr)bam }); }
        public void Clear() { H.Free(h); h = IntPtr.Zero; }
        internal BamInstance* Bam { get { return (BamInstance*)H.Get<ClientState>(h).Bam; } }
    }

    /// <summary>A backup or restore process; CBackup and CRestore share its layout.</summary>
    public unsafe struct CProc
    {
        public enum cmd_t { CMD_BACKUP = 0, CMD_RESTORE = 1 }
        internal IntPtr h;
        internal cmd_t cmd;
        public void Construct(CClient* client, cmd_t c) { cmd = c; h = H.Box(new StreamState { Client = (IntPtr)client }); }
        public void Destruct() { H.Free(h); h = IntPtr.Zero; }
        public cmd_t Cmd { get { return cmd; } }
        public void Abort() { var s = H.Get<StreamState>(h); if (s != null) s.Abort = true; }

        // Reinitialize-Device with the password around the transfer (states 2/3 backup, 4/5 restore).
        static Func<CSimDevice, CResult> Reinit(string pwd, uint state, ProgressHandler cb, uint type, uint devInst)
        {
            return d =>
            {
                var p = new CProgress(); p.type = type; p.propRef.devInst = devInst; p.refValid = 1;
                cb(&p);
                if (!string.IsNullOrEmpty(d.Password) && d.Password != pwd) return CResult.Error(4, 26); // security, password-failure
                d.ReinitCount++; d.LastReinitState = state;
                if (state == 2 || state == 3) d.BackupActive = state == 2; else d.RestoreActive = state == 4;
                return CResult.Ok();
            };
        }

        internal bool Run(string addr, uint devInst, string pwd, uint fileInst, IntPtr arch, ProgressHandler cb)
        {
            var s = H.Get<StreamState>(h);
            var bam = ((CClient*)s.Client)->Bam;
            if (cmd == cmd_t.CMD_BACKUP)
                return CStream.Read(s, bam, addr, devInst, fileInst, (COArchive*)arch, cb,
                    Reinit(pwd, 2, cb, CProgress.SENDING_START_BACKUP, devInst), Reinit(pwd, 3, cb, CProgress.SENDING_END_BACKUP, devInst));
            return CStream.Write(s, bam, addr, devInst, fileInst, (CIArchive*)arch, cb,
                Reinit(pwd, 4, cb, CProgress.SENDING_START_RESTORE, devInst), Reinit(pwd, 5, cb, CProgress.SENDING_END_RESTORE, devInst));
        }
    }

    public unsafe struct CBackup
    {
        internal CProc proc;
        /// <summary>Backs up one configuration file object of the device into the archive.</summary>
        public bool Read(string addr, uint devInst, string pwd, uint fileInst, COArchive* arch, ProgressHandler cb)
        { return proc.Run(addr, devInst, pwd, fileInst, (IntPtr)arch, cb); }
    }

    public unsafe struct CRestore
    {
        internal CProc proc;
        /// <summary>Restores one configuration file object of the device from the archive.</summary>
        public bool Write(string addr, uint devInst, string pwd, uint fileInst, CIArchive* arch, ProgressHandler cb)
        { return proc.Run(addr, devInst, pwd, fileInst, (IntPtr)arch, cb); }
    }
}
