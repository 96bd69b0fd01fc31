// Stands in for the monitoring part of Evvebex.BACnet.Bam (CMonSet, CMonBase, CMonProp, CMonDev):
// monitors on the simulated devices of Sim.cs, notified of value changes and online/offline changes.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Evvebex.BACnet.Bam
{
    public unsafe delegate void MonNotify(CMonBase* mon, CMonBase.ntfType_t type);

    internal class MonState
    {
        public bool IsDev; public CPropRef Ref; public uint DevInst; public MonNotify Notify;
        public uint Curr, Prev; public IntPtr Value; public string Address;
    }

    internal class MonSetState
    {
        public readonly List<IntPtr> Mons = new List<IntPtr>(); // CMonBase*
        public Action<CSimDevice, CSimObject, uint> OnValue;
        public Action<CSimDevice, bool> OnState;
    }

    /// <summary>Base of a monitor; CMonProp and CMonDev share its layout.</summary>
    public unsafe struct CMonBase
    {
        public enum ntfType_t { NTF_INVALID = 0, NTF_VALUE = 1, NTF_STATUS = 2 }
        /// <summary>Monitor states (numbers of CMonMsg.E_STATE of 004).</summary>
        public const uint MON_INVALID = 0, MON_OFFLINE = 1, MON_ONLINE = 2;
        internal IntPtr h;
        internal MonState State { get { return H.Get<MonState>(h); } }
        public uint GetCurrState() { return State.Curr; }
        public uint GetPrevState() { return State.Prev; }

        internal void SetState(uint s)
        {
            var st = State;
            st.Prev = st.Curr; st.Curr = s;
            fixed (CMonBase* self = &this) st.Notify(self, ntfType_t.NTF_STATUS);
        }
    }

    public unsafe struct CMonProp
    {
        internal IntPtr h;
        public CPropRef* GetPropRef() { fixed (CMonProp* self = &this) return &((MonRef*)self)->r; }
        /// <summary>Last value notified (native property contents, owned by the device).</summary>
        public IntPtr GetValue() { return H.Get<MonState>(h).Value; }
        // layout helper: the handle, then a copy of the reference
        internal struct MonRef { public IntPtr h; public CPropRef r; }
    }

    public unsafe struct CMonDev
    {
        internal IntPtr h;
        public string GetAddress() { return H.Get<MonState>(h).Address; }
    }

    /// <summary>The set of monitors of one client.</summary>
    public unsafe struct CMonSet
    {
        private IntPtr h;

        public void Construct(BamInstance* bam)
        {
            var s = new MonSetState();
            s.OnValue = (d, o, p) => Each(s, m => { var st = m->State; if (!st.IsDev && Match(st.Ref, d, o, p)) Fire(m, d, o); });
            s.OnState = (d, on) => Each(s, m =>
            {
                var st = m->State;
                if (st.IsDev && st.DevInst == d.InstNum) m->SetState(on ? CMonBase.MON_ONLINE : CMonBase.MON_OFFLINE);
                else if (!st.IsDev && st.Ref.devInst == d.InstNum) m->SetState(on ? CMonBase.MON_ONLINE : CMonBase.MON_OFFLINE);
            });
            CSimNet.ValueListeners.Add(s.OnValue);
            CSimNet.StateListeners.Add(s.OnState);
            h = H.Box(s);
        }

        public void Destruct()
        {
            var s = H.Get<MonSetState>(h);
            if (s == null) return;
            CSimNet.ValueListeners.Remove(s.OnValue);
            CSimNet.StateListeners.Remove(s.OnState);
            foreach (var m in s.Mons.ToArray()) Free((CMonBase*)m);
            H.Free(h); h = IntPtr.Zero;
        }

        static void Each(MonSetState s, MonAction a) { IntPtr[] l; lock (s.Mons) l = s.Mons.ToArray(); foreach (var m in l) a((CMonBase*)m); }
        internal delegate void MonAction(CMonBase* m);

        static bool Match(CPropRef r, CSimDevice d, CSimObject o, uint p)
        {
            return r.devInst == d.InstNum && r.objId.type == o.Type && r.objId.instNum.value == o.InstNum && r.propId == p;
        }

        static void Fire(CMonBase* m, CSimDevice d, CSimObject o)
        {
            var st = m->State;
            lock (o.Props) o.Props.TryGetValue(st.Ref.propId, out st.Value);
            if (st.Curr != CMonBase.MON_ONLINE) m->SetState(CMonBase.MON_ONLINE);
            st.Notify(m, CMonBase.ntfType_t.NTF_VALUE);
        }

        /// <summary>Monitors one property; the current value (or offline state) is notified at once.</summary>
        public CMonProp* AttachProp(CPropRef r, MonNotify notify)
        {
            var st = new MonState { Ref = r, Notify = notify };
            var m = (CMonProp.MonRef*)Marshal.AllocHGlobal(sizeof(CMonProp.MonRef));
            m->h = H.Box(st); m->r = r;
            Add((CMonBase*)m);
            CSimDevice d = CSimNet.Reach(null, r.devInst);
            CSimObject o = d == null ? null : d.Find(r.objId.type, r.objId.instNum.value);
            if (o != null) Fire((CMonBase*)m, d, o);
            else ((CMonBase*)m)->SetState(CMonBase.MON_OFFLINE);
            return (CMonProp*)m;
        }

        /// <summary>Monitors the online state of one device; the current state is notified at once.</summary>
        public CMonDev* AttachDev(uint devInst, MonNotify notify)
        {
            var st = new MonState { IsDev = true, DevInst = devInst, Notify = notify };
            var m = (CMonBase*)Marshal.AllocHGlobal(sizeof(CMonBase));
            m->h = H.Box(st);
            Add(m);
            CSimDevice d = CSimNet.Reach(null, devInst);
            if (d != null) st.Address = d.Address;
            m->SetState(d != null ? CMonBase.MON_ONLINE : CMonBase.MON_OFFLINE);
            return (CMonDev*)m;
        }

        public void Detach(CMonBase* m)
        {
            var s = H.Get<MonSetState>(h);
            lock (s.Mons) if (!s.Mons.Remove((IntPtr)m)) return;
            Free(m);
        }

        void Add(CMonBase* m) { var s = H.Get<MonSetState>(h); lock (s.Mons) s.Mons.Add((IntPtr)m); }
        static void Free(CMonBase* m) { H.Free(m->h); Marshal.FreeHGlobal((IntPtr)m); }
    }
}
