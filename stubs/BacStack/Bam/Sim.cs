// Stands in for the BACnet devices on the network behind Evvebex.BACnet.Bam (the native BACnet
// abstract machine of 004): simulated devices held in memory, set up by a run or a test.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Evvebex.BACnet.Bam
{
    /// <summary>The simulated network: the devices that answer the stand-in stack.</summary>
    public static class CSimNet
    {
        public static readonly List<CSimDevice> Devices = new List<CSimDevice>();
        /// <summary>Packets sent to and answered by the simulated devices (port statistics).</summary>
        public static uint SentPkts, ReceivedPkts;
        internal static readonly List<Action<CSimDevice, CSimObject, uint>> ValueListeners = new List<Action<CSimDevice, CSimObject, uint>>();
        internal static readonly List<Action<CSimDevice, bool>> StateListeners = new List<Action<CSimDevice, bool>>();

        public static CSimDevice Add(CSimDevice dev) { lock (Devices) Devices.Add(dev); return dev; }
        public static void Clear() { lock (Devices) Devices.Clear(); SentPkts = ReceivedPkts = 0; }

        /// <summary>Finds an online device by address or instance number (uint.MaxValue: none); counts the exchange.</summary>
        internal static CSimDevice Reach(string addr, uint inst)
        {
            SentPkts++;
            CSimDevice d;
            lock (Devices) d = Devices.Find(x => (addr != null && x.Address == addr) || x.InstNum == inst);
            if (d == null || !d.Online) return null;
            if (d.ResponseDelayMs > 0) Thread.Sleep(d.ResponseDelayMs);
            ReceivedPkts++;
            return d;
        }
    }

    /// <summary>One simulated BACnet device.</summary>
    public class CSimDevice
    {
        public uint InstNum;
        public string Address;
        public string Name;
        public uint VendorId;
        public string Password;
        /// <summary>Delay of each answer; an I-Am later than the Who-Is timeout is not heard.</summary>
        public int ResponseDelayMs;
        /// <summary>Bytes moved per file read/write request.</summary>
        public int ChunkSize = 64;
        public readonly List<CSimObject> Objects = new List<CSimObject>();
        /// <summary>File objects (instance number -> contents).</summary>
        public readonly Dictionary<uint, byte[]> Files = new Dictionary<uint, byte[]>();
        // what the services did to the device
        public int ReinitCount; public uint LastReinitState; public uint DccState; public uint DccDuration;
        public DateTime? LastTimeSync; public bool LastTimeSyncUtc; public uint LastLifeSafetyOp;
        public bool BackupActive, RestoreActive;
        private bool online = true;

        public CSimDevice(uint instNum, string address, string name, uint vendorId)
        {
            InstNum = instNum; Address = address; Name = name; VendorId = vendorId;
            AddObject(8, instNum, name); // the device object
        }

        public CSimObject AddObject(uint type, uint inst, string name)
        {
            var o = new CSimObject(type, inst, name);
            lock (Objects) Objects.Add(o);
            return o;
        }

        public CSimObject Find(uint type, uint inst)
        {
            lock (Objects) return Objects.Find(o => o.Type == type && o.InstNum == inst);
        }

        /// <summary>Online state; a change is pushed to the device monitors.</summary>
        public bool Online
        {
            get { return online; }
            set
            {
                if (online == value) return;
                online = value;
                foreach (var l in CSimNet.StateListeners.ToArray()) l(this, value);
            }
        }

        /// <summary>Sets a property value (native property contents) and pushes it to the property monitors.</summary>
        public void SetValue(CSimObject obj, uint propId, IntPtr contents)
        {
            lock (obj.Props) obj.Props[propId] = contents;
            foreach (var l in CSimNet.ValueListeners.ToArray()) l(this, obj, propId);
        }
    }

    /// <summary>One object of a simulated device with its property values (native property contents).</summary>
    public class CSimObject
    {
        public readonly uint Type, InstNum;
        public string Name;
        public readonly Dictionary<uint, IntPtr> Props = new Dictionary<uint, IntPtr>();
        public CSimObject(uint type, uint inst, string name) { Type = type; InstNum = inst; Name = name; }
    }

    /// <summary>Helpers for the handles that tie the native structs to their managed state.</summary>
    internal static unsafe class H
    {
        public static IntPtr Box(object o) { return GCHandle.ToIntPtr(GCHandle.Alloc(o)); }
        public static T Get<T>(IntPtr h) where T : class { return h == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(h).Target; }
        public static void Free(IntPtr h) { if (h != IntPtr.Zero) GCHandle.FromIntPtr(h).Free(); }
        public static T* Alloc<T>() where T : unmanaged
        {
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
            *p = default(T);
            return p;
        }
        public static void Run(Action a) { ThreadPool.QueueUserWorkItem(_ => a()); }
    }
}
