/*
 * Two hub classes each tie one raw BAM monitor, either a property subscription or a device watch,
 * to a set of element monitors. AttachRawMonitor registers OnRawNotify with monitor.RawMonSet.
 * Each notification is wrapped in a message and handed to monitor.ForwardMsg. DistributeMsg then
 * routes a message: one naming an element goes to that element only. One without an element
 * updates the hub's cached type, state and value, then goes to every active monitor in monLst.
 * CMonProp and CMonDev are typed views of the monitored element.
 */
using System.Diagnostics;

namespace Evvebex.BACnet.BamCli
{
    public class CMonHubProp : CMonHub
    {
        /// <summary>
        /// Device instance, object, property and index that the raw subscription is attached to.
        /// </summary>
        private VDevObjPropRef @ref;
        /// <summary>
        /// Value from the last hub-wide message; stays null until such a message arrives.
        /// </summary>
        private BACnetModel.CBacVal val;

        public CMonHubProp(CMonitor monitor, VDevObjPropRef @ref)
            : base(monitor)
        {
            this.@ref = @ref;
            this.val = null;
        }

        /// <summary>
        /// DistributeMsg casts each monLst entry to CMonProp, so monitors of this hub are created
        /// as CMonProp.
        /// </summary>
        public override CMonBase NewMonitor(BACnetModel.IBacElement bacElement)
        {
            return new CMonProp(bacElement);
        }

        public override CMonMsg NewMessage(BACnetModel.IBacElement bacElement)
        {
            // The element must be a CBacProp, or the cast throws InvalidCastException.
            return new CMonMsgProp(this, (BACnetModel.CBacProp)bacElement);
        }

        public override void DistributeMsg(CMonMsg msg)
        {
            Debug.Assert(msg != null);
            Debug.Assert(monLst != null);

            // An element-targeted message reaches only that property, and the hub's cached state
            // and value stay unchanged.
            if (msg.Element != null)
            {
                monitor.DeliverPropMsg((BACnetModel.CBacProp)msg.Element, (CMonMsgProp)msg);
            }
            else
            {
                // A hub-wide message first refreshes the cached state so that ValueCache and the
                // state fields reflect it before the monitors are told.
                type = msg.Type;
                currState = msg.CurrState;
                prevState = msg.CurrState;
                val = ((CMonMsgProp)msg).Value;

                foreach (CMonProp mon in monLst)
                {
                    // Inactive monitors stay in the list but receive nothing.
                    if (mon.IsActive)
                    {
                        monitor.DeliverPropMsg(mon.Prop, (CMonMsgProp)msg);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes the property at the device; its notifications are forwarded as messages.
        /// </summary>
        protected override unsafe bool AttachRawMonitor()
        {
            // Copies each part of @ref into the raw reference the BAM expects, with the object id
            // and index converted to their raw forms.
            Evvebex.BACnet.Bam.CPropRef r;
            r.devInst = @ref.instNum.num;
            r.objId = BamNative.Raw(@ref.objId);
            r.propId = (uint)@ref.propId;
            r.index = @ref.idx.Raw;
            // OnRawNotify is registered as the callback; a null result means the subscription
            // failed, and false is returned.
            rawMon = (Evvebex.BACnet.Bam.CMonBase*)monitor.RawMonSet->AttachProp(r, OnRawNotify);
            return rawMon != null;
        }

        private unsafe void OnRawNotify(Evvebex.BACnet.Bam.CMonBase* rawMonBase, Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType)
        {
            // The notification is handed to the owning monitor rather than distributed here.
            monitor.ForwardMsg(new CMonMsgProp(this, rawMonBase, rawNtfType));
        }

        public VDevObjPropRef Ref { get { return @ref; } }
        public BACnetModel.CBacVal ValueCache { get { return val; } }
    }



    public class CMonHubDev : CMonHub
    {
        /// <summary>
        /// Device instance number the raw device watch is attached to.
        /// </summary>
        private uint instNum;
        /// <summary>
        /// Device info from the last hub-wide message; null until one arrives, and MarkInfo does
        /// nothing while it is null.
        /// </summary>
        private BACnetModel.CDevInfo devInfo;

        public CMonHubDev(CMonitor monitor, uint instNum)
            : base(monitor)
        {
            this.instNum = instNum;
            this.devInfo = null;
        }

        /// <summary>
        /// DistributeMsg casts each monLst entry to CMonDev, so monitors of this hub are created as
        /// CMonDev.
        /// </summary>
        public override CMonBase NewMonitor(BACnetModel.IBacElement bacElement)
        {
            return new CMonDev(bacElement);
        }

        public override CMonMsg NewMessage(BACnetModel.IBacElement bacElement)
        {
            // The element must be a CBacDev, or the cast throws InvalidCastException.
            return new CMonMsgDev(this, (BACnetModel.CBacDev)bacElement);
        }

        public override void DistributeMsg(CMonMsg msg)
        {
            Debug.Assert(msg != null);
            Debug.Assert(monLst != null);

            // An element-targeted message reaches only that device and leaves the cached state and
            // device info as they were.
            if (msg.Element != null)
            {
                monitor.DeliverDevMsg((BACnetModel.CBacDev)msg.Element, (CMonMsgDev)msg);
            }
            else
            {
                type = msg.Type;
                currState = msg.CurrState;
                prevState = msg.CurrState;
                devInfo = ((CMonMsgDev)msg).DevInfo;

                foreach (CMonDev mon in monLst)
                {
                    if (mon.IsActive)
                    {
                        // Inactive monitors are skipped, so only active ones get hub-wide
                        // messages.
                        monitor.DeliverDevMsg(mon.Dev, (CMonMsgDev)msg);
                    }
                }
            }
        }

        /// <summary>
        /// Watches the online state of the device; its notifications are forwarded as messages.
        /// </summary>
        protected override unsafe bool AttachRawMonitor()
        {
            // Registers OnRawNotify for the device; null from AttachDev is reported as failure.
            rawMon = (Evvebex.BACnet.Bam.CMonBase*)monitor.RawMonSet->AttachDev(instNum, OnRawNotify);
            return rawMon != null;
        }

        private unsafe void OnRawNotify(Evvebex.BACnet.Bam.CMonBase* rawMonBase, Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType)
        {
            monitor.ForwardMsg(new CMonMsgDev(this, rawMonBase, rawNtfType));
        }

        /// <summary>
        /// The cached device info takes the online state a caller marked.
        /// </summary>
        internal void MarkInfo(bool isOnline)
        {
            if (devInfo == null) { return; }
            // IsOnline is set on a new CDevInfo built from the cached one, so an instance a caller
            // already got from DevInfoCache is not the object that changes.
            devInfo = new BACnetModel.CDevInfo(devInfo);
            devInfo.IsOnline = isOnline;
        }

        public uint InstNum { get { return instNum; } }
        public BACnetModel.CDevInfo DevInfoCache { get { return devInfo; } }
    }



    public partial class CMonProp : CMonBase
    {
        public CMonProp(BACnetModel.IBacElement bacElement) : base(bacElement) { }
        /// <summary>
        /// Casts the stored element, so this throws InvalidCastException if the monitor was built
        /// around anything but a CBacProp.
        /// </summary>
        public BACnetModel.CBacProp Prop { get { return (BACnetModel.CBacProp)this.bacElement; } }
    }
    public partial class CMonDev : CMonBase
    {
        public CMonDev(BACnetModel.IBacElement bacElement) : base(bacElement) { }
        /// <summary>
        /// Casts the stored element, so this throws InvalidCastException if the monitor was built
        /// around anything but a CBacDev.
        /// </summary>
        public BACnetModel.CBacDev Dev { get { return (BACnetModel.CBacDev)this.bacElement; } }
    }

}
