/*
 * Carries one monitor notification: its type and, for status notifications, the current and
 * previous monitor state. A message is built either from the cached state of a hub for a given
 * element, or from a raw notification, in which case Element stays null. CMonitor.ProcessMsgs
 * hands each message to its hub's DistributeMsg.
 */
#define DEBUG
using System;
using System.Diagnostics;
using BACnetModel;
using Evvebex.BACnet.Bam;
using unmanaged_declarations = Evvebex.BACnet.BamCli.BamNative;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Monitor message. Holds the notification type and, for status
    /// notifications, the current and the previous monitor state.
    /// </summary>
    public class CMonMsg : IDisposable {
        #region PublicElements
        /// <summary>
        /// Raw notification types are cast to this enum by number, so each value stands for the raw
        /// type with the same number.
        /// </summary>
        public enum E_TYPE : int {
            INVALID = 0,
            VALUE = 1,
            STATUS = 2,
        }
        public enum E_STATE : int {
            MON_INVALID = 0,
            MON_OFFLINE = 1,
            MON_ONLINE = 2,
            MON_ERROR = 3,
            MON_UNKNOWN = 4,
            MON_ONLINE_TIMER = 5,
        }
        #endregion PublicElements

        #region MemberVariables
        private E_TYPE type;
        private E_STATE currState;
        private E_STATE prevState;
        private CMonHub hub;
        private IBacElement bacElement;
        #endregion MemberVariables

        /// <summary>
        /// Create a message for an element from the cached state of its hub.
        /// </summary>
        public CMonMsg(CMonHub hub, IBacElement bacElement) {
            // Copies the hub's cached values at construction; later changes to the hub do not
            // alter this message.
            type = hub.TypeCache;
            currState = hub.CurrStateCache;
            prevState = hub.PrevStateCache;
            this.hub = hub;
            this.bacElement = bacElement;
        }

        /// <summary>
        /// Create a message from an unmanaged monitor notification.
        /// </summary>
        public unsafe CMonMsg(CMonHub hub, Evvebex.BACnet.Bam.CMonBase* rawMonBase, Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType) {
            type = (E_TYPE)rawNtfType;
            this.hub = hub;
            bacElement = null;
            Debug.Assert(type != E_TYPE.INVALID);
            // Only STATUS reads the states from the raw monitor; any other type, such as VALUE,
            // gets MON_INVALID for both.
            if (type == E_TYPE.STATUS) {
                currState = (E_STATE)unmanaged_declarations.CMonBase_GetCurrState(rawMonBase);
                prevState = (E_STATE)unmanaged_declarations.CMonBase_GetPrevState(rawMonBase);
            }
            else {
                currState = E_STATE.MON_INVALID;
                prevState = E_STATE.MON_INVALID;
            }
        }

        #region Properties
        public E_TYPE Type { get { return type; } }
        public E_STATE CurrState { get { return currState; } }
        public E_STATE PrevState { get { return prevState; } }
        public CMonHub Hub { get { return hub; } }
        public IBacElement Element { get { return bacElement; } }
        #endregion Properties

        #region IDisposable
        /// <summary>
        /// Holds nothing to release; Dispose only suppresses finalization.
        /// </summary>
        protected virtual void Dispose(bool b) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}
