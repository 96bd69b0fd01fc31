/*
 * Carries a device change: either a modification reason with optional lists of added and removed
 * objects, or an updater action that is passed to the base class.
 */
using System.Collections.Generic;

namespace BACnetModel {
    public class DeviceChgEventArgs : ChgEventArgs {

        CBacDev.E_MODIFICATION m_mod;
        List<CBacObj> m_objadded, m_objremoved;


        public CBacDev.E_MODIFICATION Reason {
            get { return m_mod; }
        }

        public DeviceChgEventArgs(CBacDev.E_MODIFICATION mod, List<CBacObj> add, List<CBacObj> rem) {
            m_mod = mod;
            m_objadded = add;
            m_objremoved = rem;
        }

        /// <summary>
        /// Sets only the base action; Reason keeps its default value.
        /// </summary>
        public DeviceChgEventArgs(CEventUpdater.E_ACTION action)
            : base(action) {
        }

        public DeviceChgEventArgs(CBacDev.E_MODIFICATION mod) {
            m_mod = mod;
        }

        /// <summary>
        /// Deletes all the regular arguments
        /// </summary>
        private void Init() {
            m_objadded = null;
            m_objremoved = null;
        }

    }
}
