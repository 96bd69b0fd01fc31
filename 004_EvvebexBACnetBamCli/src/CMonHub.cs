/*
 * Keeps the monitors of one hub in a linked list, matches each monitor to its element by reference
 * identity, and tracks how many are active. Subclasses decide how monitors and messages are made
 * and how a raw monitor is attached. Remove and RemoveAll call DetachRawMonitor once the active
 * count reaches zero while a raw monitor is set. CMonMsg reads the cached type and states when it
 * builds a message for an element.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BACnetModel;
using Evvebex.BACnet.Bam;
using log4net;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Monitoring hub. Holds the list of monitors of one device or one property
    /// and counts the active ones.
    /// </summary>
    public abstract partial class CMonHub : IDisposable {
        #region PrivateElements
        private static readonly ILog log = LogManager.GetLogger(typeof(CMonHub));
        #endregion PrivateElements

        #region MemberVariables
        protected CMonitor monitor;
        protected LinkedList<CMonBase> monLst;
        /// <summary>
        /// Count of active monitors in monLst; Remove and RemoveAll decrement it once for each
        /// active monitor they drop.
        /// </summary>
        protected uint activeCnt;
        /// <summary>
        /// Null until a raw monitor is attached; the detach checks below skip null.
        /// </summary>
        protected unsafe Evvebex.BACnet.Bam.CMonBase* rawMon;
        /// <summary>
        /// Type and states start invalid and are copied into each message built by CMonMsg(hub,
        /// element).
        /// </summary>
        protected CMonMsg.E_TYPE type;
        protected CMonMsg.E_STATE currState;
        protected CMonMsg.E_STATE prevState;
        #endregion MemberVariables

        public abstract CMonBase NewMonitor(IBacElement bacElement);
        public abstract CMonMsg NewMessage(IBacElement bacElement);
        public abstract void DistributeMsg(CMonMsg msg);
        protected abstract bool AttachRawMonitor();

        public unsafe CMonHub(CMonitor monitor) {
            this.monitor = monitor;
            activeCnt = 0;
            rawMon = null;
            type = CMonMsg.E_TYPE.INVALID;
            currState = CMonMsg.E_STATE.MON_INVALID;
            prevState = CMonMsg.E_STATE.MON_INVALID;
            Debug.Assert(monitor != null);
            monLst = new LinkedList<CMonBase>();
        }

        /// <summary>
        /// Add a new monitor for the element.
        /// </summary>
        /// <param name="bacElement">property or device</param>
        /// <param name="isActive">is monitor active</param>
        /// <returns>true if OK</returns>
        public bool Add(IBacElement bacElement, bool isActive) {
            Debug.Assert(bacElement != null);
            // A null monitor from the subclass adds nothing and returns false.
            CMonBase mon = NewMonitor(bacElement);
            if (mon == null) { return false; }
            // The monitor stays in the list even if SetActivity then returns false.
            monLst.AddLast(mon);
            return SetActivity(mon, isActive);
        }

        /// <summary>
        /// Remove the monitor of the element. The raw monitor is detached
        /// when no active monitor is left.
        /// </summary>
        /// <param name="bacElement">property or device</param>
        public unsafe void Remove(IBacElement bacElement) {
            Debug.Assert(bacElement != null);
            if (monLst.Count == 0) { return; }

            LinkedListNode<CMonBase> node = monLst.First;
            // Only the first monitor whose Element is the same object is removed; an equal but
            // distinct element is not found.
            while (node != null && !ReferenceEquals(node.Value.Element, bacElement)) {
                node = node.Next;
            }
            if (node == null) {
                log.Warn("Trying to remove monitor from monitor-less entity.");
                return;
            }
            // Decremented before unlinking so the count still matches the list; inactive monitors
            // leave it unchanged.
            if (node.Value.IsActive) { activeCnt--; }
            monLst.Remove(node);
            // With two active monitors, removing one leaves activeCnt at 1 and the raw monitor
            // attached; removing the second detaches it.
            if (activeCnt == 0 && rawMon != null) {
                DetachRawMonitor();
            }
        }

        /// <summary>
        /// Remove all monitors of this hub.
        /// </summary>
        public unsafe void RemoveAll() {
            if (monLst.Count == 0) { return; }

            LinkedListNode<CMonBase> node = monLst.Last;
            while (node != null) {
                // Previous is read before Remove, because a removed node no longer links to its
                // neighbours.
                LinkedListNode<CMonBase> prev = node.Previous;
                if (node.Value.IsActive) { activeCnt--; }
                monLst.Remove(node);
                node = prev;
            }
            if (activeCnt == 0 && rawMon != null) {
                DetachRawMonitor();
            }
        }

        /// <summary>
        /// Set activity of all monitors of this hub.
        /// </summary>
        public void SetActivity(bool isActive) {
            // The results of the per-monitor calls are ignored.
            foreach (CMonBase mon in monLst) {
                SetActivity(mon, isActive);
            }
        }

        /// <summary>
        /// Set activity of the monitor of the element.
        /// </summary>
        public bool SetActivity(IBacElement bacElement, bool isActive) {
            CMonBase mon = FindMonitor(bacElement);
            if (mon == null) { return false; }
            return SetActivity(mon, isActive);
        }

        /// <summary>
        /// Find the monitor of the element.
        /// </summary>
        public CMonBase FindMonitor(IBacElement bacElement) {
            // Null returns null without scanning the list.
            if (bacElement == null) { return null; }
            Debug.Assert(monLst != null);
            foreach (CMonBase mon in monLst) {
                if (ReferenceEquals(mon.Element, bacElement)) {
                    return mon;
                }
            }
            return null;
        }

        #region Properties
        /// <summary>
        /// Counts all monitors, active or not; ActiveCnt counts only the active ones.
        /// </summary>
        public uint MonitorCnt {
            get {
                Debug.Assert(monLst != null);
                return (uint)monLst.Count;
            }
        }
        public uint ActiveCnt { get { return activeCnt; } }
        public CMonitor Monitor { get { return monitor; } }
        public CMonMsg.E_TYPE TypeCache { get { return type; } }
        public CMonMsg.E_STATE CurrStateCache { get { return currState; } }
        public CMonMsg.E_STATE PrevStateCache { get { return prevState; } }
        #endregion Properties

        #region IDisposable
        /// <summary>
        /// True comes from Dispose() and runs DestroyHub; false runs FinalizeHub.
        /// </summary>
        protected virtual void Dispose(bool b) {
            if (b) {
                DestroyHub();
            }
            else {
                FinalizeHub();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}
