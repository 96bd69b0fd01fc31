using System;
using System.Collections;
using BACnetModel;

namespace Evvebex.BACnet.BamCli
{
    public abstract partial class CMonHub
    {
        /// <summary>
        /// Activate or deactivate one monitor. The raw monitor is attached with the first active
        /// monitor and detached with the last; a monitor started later gets the cached state at once.
        /// </summary>
        public unsafe bool SetActivity(CMonBase mon, bool isActive) {
            if (mon.IsActive == isActive) { return true; }
            mon.IsActive = isActive;
            if (isActive) {
                activeCnt++;
                if (rawMon == null) {
                    if (!AttachRawMonitor()) {
                        activeCnt--;
                        mon.IsActive = false;
                        return false;
                    }
                }
                else if (type != CMonMsg.E_TYPE.INVALID) {
                    monitor.ForwardMsg(NewMessage(mon.Element));
                }
            }
            else {
                activeCnt--;
                if (activeCnt == 0 && rawMon != null) { DetachRawMonitor(); }
            }
            return true;
        }

        /// <summary>
        /// Set the state of the hub and tell its active monitors.
        /// </summary>
        internal void Mark(CMonMsg.E_STATE state) {
            prevState = currState;
            currState = state;
            type = CMonMsg.E_TYPE.STATUS;
            CMonHubDev hubDev = this as CMonHubDev;
            if (hubDev != null) { hubDev.MarkInfo(state == CMonMsg.E_STATE.MON_ONLINE); }
            foreach (CMonBase mon in monLst) {
                if (mon.IsActive) { monitor.ForwardMsg(NewMessage(mon.Element)); }
            }
        }

        protected unsafe void DetachRawMonitor() {
            Evvebex.BACnet.Bam.CMonBase* raw = rawMon;
            rawMon = null;
            if (raw != null && monitor.RawMonSet != null) {
                monitor.RawMonSet->Detach(raw);
            }
        }

        private void DestroyHub() {
            RemoveAll();
            DetachRawMonitor();
        }

        private void FinalizeHub() {
            DetachRawMonitor();
        }
    }
}
