// Stands in for Evvebex.BACnet.Bam.Scan, the scanner of the native BACnet abstract machine:
// Who-Is over the simulated network of Sim.cs, then reading the devices, objects and properties.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Evvebex.BACnet.Bam.Scan
{
    public unsafe delegate void ScanDone(CScanAble* scanned, uint status);
    public delegate void AbortDone(uint status);
    public unsafe delegate void ProgressEvent(CEventProgress* ev);
    public unsafe delegate void ValidationEvent(CEventValidation* ev);

    /// <summary>Scan settings: Who-Is timeout (0 = the one the BAM was started with), network, instance range.</summary>
    public unsafe struct CScanCfg
    {
        public uint whoIsTimeoutMsec, netNum, options, low, high; public int preset;

        public static CScanCfg* New(int preset) { var p = H.Alloc<CScanCfg>(); p->SetPreset(preset); return p; }
        public static void Delete(CScanCfg* p) { Marshal.FreeHGlobal((IntPtr)p); }
        /// <summary>Presets: 0 default, 1 slow, 2 fast, 3 one shot.</summary>
        public void SetPreset(int p)
        {
            preset = p; netNum = 65535; low = 0; high = 4194302;
            whoIsTimeoutMsec = p == 1 ? 10000u : p == 2 ? 1000u : 0u;
        }
    }

    public unsafe struct StlVectorRep<T> where T : unmanaged
    {
        public uint Size; public T* pFirst;
    }

    public struct CEvent
    {
        public double progress;
        public static unsafe double Convert(CEvent* ev) { return ev->progress; }
    }
    public struct CEventProgress
    {
        public CEvent ev; public uint numTotalDevsFound, numDevsInSubRg; public CInstNum low, high, currLow, currHigh;
    }
    public unsafe struct CEventValidation
    {
        public CEvent ev; internal uint numDevsDone, numTotalDevs; internal CDevice* dev;
        public uint GetNumDevsDone { get { return numDevsDone; } }
        public uint GetNumTotalDevs { get { return numTotalDevs; } }
        public CDevice* GetDevice { get { return dev; } }
    }

    /// <summary>Something that can be scanned: the net, a device or an object (all share this layout).</summary>
    public struct CScanAble { internal IntPtr h; }

    internal class ReqState
    {
        public volatile bool Abort; public AbortDone OnAbort; public bool Done;
    }

    /// <summary>A running scan request; it can be aborted.</summary>
    public unsafe struct CRequest
    {
        internal IntPtr h;
        internal ReqState State { get { return H.Get<ReqState>(h); } }
        /// <summary>Asks the scan to stop; false when it has already ended or is being aborted.
        /// The request is freed by the stack once its completion has been called.</summary>
        public bool Abort(AbortDone done)
        {
            var s = State;
            lock (s) { if (s.Done || s.Abort) return false; s.Abort = true; s.OnAbort = done; }
            return true;
        }
        internal static void Release(CRequest* r) { if (r != null) { H.Free(r->h); Marshal.FreeHGlobal((IntPtr)r); } }
    }

    internal unsafe class Vec<T> where T : unmanaged
    {
        public StlVectorRep<T> Rep;
        public void Set(List<T> l)
        {
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T) * Math.Max(1, l.Count));
            for (int i = 0; i < l.Count; i++) p[i] = l[i];
            T* old = Rep.pFirst; Rep.pFirst = p; Rep.Size = (uint)l.Count;
            if (old != null) Marshal.FreeHGlobal((IntPtr)old);
        }
    }

    internal unsafe class ObjState
    {
        public DevState Dev; public uint Type, Inst; public string Name; public IntPtr Self;
        public readonly Vec<CProperty> Props = new Vec<CProperty>();
    }

    internal unsafe class DevState
    {
        public NetState Net; public uint Inst; public string Addr, Name; public uint Vendor; public bool Online; public IntPtr Self;
        public readonly List<ObjState> Objs = new List<ObjState>();
        public readonly Vec<CObject> ObjVec = new Vec<CObject>();
        public ObjState Obj(uint type, uint inst, string name)
        {
            lock (Objs)
            {
                var o = Objs.Find(x => x.Type == type && x.Inst == inst);
                if (o == null)
                {
                    o = new ObjState { Dev = this, Type = type, Inst = inst };
                    var p = H.Alloc<CObject>(); p->h = H.Box(o); o.Self = (IntPtr)p;
                    Objs.Add(o);
                }
                if (name != null) o.Name = name;
                return o;
            }
        }
    }

    internal unsafe class NetState
    {
        public readonly List<DevState> Devs = new List<DevState>();
        public readonly Vec<CDevice> DevVec = new Vec<CDevice>();
        public readonly List<IntPtr> Running = new List<IntPtr>(); // CRequest*

        public DevState Dev(uint inst, string addr)
        {
            lock (Devs)
            {
                var d = Devs.Find(x => x.Inst == inst);
                if (d == null)
                {
                    d = new DevState { Net = this, Inst = inst };
                    var p = H.Alloc<CDevice>(); p->h = H.Box(d); d.Self = (IntPtr)p;
                    Devs.Add(d);
                }
                if (addr != null) d.Addr = addr;
                return d;
            }
        }

        /// <summary>Runs a scan step on the pool; it ends with done(scanned, status) unless aborted.</summary>
        public CRequest* Start(IntPtr scanned, ScanDone done, Func<ReqState, uint> work)
        {
            var s = new ReqState();
            var r = H.Alloc<CRequest>(); r->h = H.Box(s);
            lock (Running) Running.Add((IntPtr)r);
            H.Run(() =>
            {
                uint st;
                try { st = work(s); } catch (Exception) { st = 1; }
                AbortDone onAbort;
                lock (s) { s.Done = true; onAbort = s.OnAbort; if (s.Abort) st = Status.ABORTED; }
                lock (Running) Running.Remove((IntPtr)r);
                done((CScanAble*)scanned, st);
                if (onAbort != null) onAbort(Status.SUCCESS);
                CRequest.Release(r);
            });
            return r;
        }
    }

    /// <summary>The scanned network: the devices found.</summary>
    public unsafe struct CNet
    {
        internal IntPtr h;
        internal NetState State { get { return H.Get<NetState>(h); } }

        public CNet* New() { var p = H.Alloc<CNet>(); p->h = H.Box(new NetState()); return p; }
        public static void Delete(CNet* p) { if (p != null) { H.Free(p->h); Marshal.FreeHGlobal((IntPtr)p); } }

        /// <summary>Devices found by the last network scan.</summary>
        public StlVectorRep<CDevice> DevVecMarshaled { get { return State.DevVec.Rep; } }

        /// <summary>The device with this instance number (known from a scan or from the caller's database).</summary>
        public CDevice* GetDevice(uint inst, string addr) { return (CDevice*)State.Dev(inst, addr).Self; }

        /// <summary>Who-Is over the configured range; each answering device is then validated (read).</summary>
        public CRequest* ScanNet(BamInstance* bam, CScanCfg* cfg, ProgressEvent onProgress, ValidationEvent onValidation, ScanDone done)
        {
            NetState net = State;
            uint timeout = cfg->whoIsTimeoutMsec != 0 ? cfg->whoIsTimeoutMsec : bam->WhoIsTimeoutMsec;
            uint low = cfg->low, high = cfg->high;
            fixed (CNet* self = &this)
            {
                IntPtr me = (IntPtr)self;
                return net.Start(me, done, s =>
                {
                    var heard = new List<CSimDevice>();
                    lock (CSimNet.Devices)
                        foreach (var d in CSimNet.Devices)
                            if (d.Online && d.InstNum >= low && d.InstNum <= high && d.ResponseDelayMs <= timeout) heard.Add(d);
                    CSimNet.SentPkts++; CSimNet.ReceivedPkts += (uint)heard.Count;
                    heard.Sort((a, b) => a.InstNum.CompareTo(b.InstNum));
                    var ev = new CEventProgress { numTotalDevsFound = (uint)heard.Count, numDevsInSubRg = (uint)heard.Count };
                    ev.low.value = ev.currLow.value = low; ev.high.value = ev.currHigh.value = high; ev.ev.progress = 0.5;
                    if (onProgress != null) onProgress(&ev);
                    var found = new List<CDevice>();
                    for (int i = 0; i < heard.Count && !s.Abort; i++)
                    {
                        CSimDevice sim = CSimNet.Reach(heard[i].Address, heard[i].InstNum);
                        if (sim == null) continue;
                        DevState d = net.Dev(sim.InstNum, sim.Address);
                        d.Name = sim.Name; d.Vendor = sim.VendorId; d.Online = true;
                        found.Add(*(CDevice*)d.Self);
                        var v = new CEventValidation { numDevsDone = (uint)(i + 1), numTotalDevs = (uint)heard.Count, dev = (CDevice*)d.Self };
                        v.ev.progress = 0.5 + 0.5 * (i + 1) / heard.Count;
                        if (onValidation != null) onValidation(&v);
                    }
                    net.DevVec.Set(found);
                    return Status.SUCCESS;
                });
            }
        }

        /// <summary>Reads the object list of a device (and each object's name).</summary>
        public CRequest* ScanDevice(CDevice* dev, ScanDone done)
        {
            DevState d = dev->State;
            return State.Start((IntPtr)dev, done, s =>
            {
                CSimDevice sim = CSimNet.Reach(d.Addr, d.Inst);
                if (sim == null) { d.Online = false; return Status.TIMEOUT; }
                d.Online = true; d.Name = sim.Name; d.Vendor = sim.VendorId;
                CSimObject[] objs; lock (sim.Objects) objs = sim.Objects.ToArray();
                var l = new List<CObject>();
                foreach (var o in objs)
                {
                    if (s.Abort) break;
                    if (CSimNet.Reach(d.Addr, d.Inst) == null) return Status.TIMEOUT;
                    l.Add(*(CObject*)d.Obj(o.Type, o.InstNum, o.Name).Self);
                }
                d.ObjVec.Set(l);
                return Status.SUCCESS;
            });
        }

        /// <summary>Reads all properties of an object.</summary>
        public CRequest* ScanObject(CObject* obj, ScanDone done)
        {
            ObjState o = obj->State;
            return State.Start((IntPtr)obj, done, s =>
            {
                CSimDevice sim = CSimNet.Reach(o.Dev.Addr, o.Dev.Inst);
                CSimObject so = sim == null ? null : sim.Find(o.Type, o.Inst);
                if (so == null) return sim == null ? Status.TIMEOUT : 1u;
                o.Name = so.Name;
                var l = new List<CProperty>();
                lock (so.Props) foreach (var kv in so.Props) l.Add(new CProperty { propId = kv.Key, value = kv.Value });
                l.Sort((a, b) => a.propId.CompareTo(b.propId));
                o.Props.Set(l);
                return Status.SUCCESS;
            });
        }

        /// <summary>Aborts every running scan; done is called once all have stopped.</summary>
        public void AbortAll(AbortDone done)
        {
            NetState net = State;
            int left = 1;
            AbortDone one = st => { if (System.Threading.Interlocked.Decrement(ref left) == 0) done(Status.SUCCESS); };
            lock (net.Running) foreach (var r in net.Running) if (((CRequest*)r)->Abort(one)) System.Threading.Interlocked.Increment(ref left);
            one(Status.SUCCESS);
        }
    }

    public unsafe struct CDevice
    {
        internal IntPtr h;
        internal DevState State { get { return H.Get<DevState>(h); } }
        public uint InstNum { get { return State.Inst; } }
        public string Name { get { return State.Name; } }
        public uint VendorId { get { return State.Vendor; } }
        public string Address { get { return State.Addr; } }
        public bool IsOnline { get { return State.Online; } }
        /// <summary>Objects read by the last device scan.</summary>
        public StlVectorRep<CObject> ObjVecMarshaled { get { return State.ObjVec.Rep; } }
        public CObject* GetObject(uint type, uint inst) { return (CObject*)State.Obj(type, inst, null).Self; }
    }

    public unsafe struct CObject
    {
        internal IntPtr h;
        internal ObjState State { get { return H.Get<ObjState>(h); } }
        public uint Type { get { return State.Type; } }
        public uint InstNum { get { return State.Inst; } }
        public string Name { get { return State.Name; } }
        public CDevice* Device { get { return (CDevice*)State.Dev.Self; } }
        /// <summary>Properties read by the last object scan.</summary>
        public StlVectorRep<CProperty> PropVecMarshaled { get { return State.Props.Rep; } }
    }

    /// <summary>A property read by a scan: its id and its value as native property contents.</summary>
    public struct CProperty { public uint propId; public IntPtr value; }
}
