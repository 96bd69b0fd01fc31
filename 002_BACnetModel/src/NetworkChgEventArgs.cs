/*
 * Change arguments for a network, carrying either an action handed to the base class or a reason.
 */
namespace BACnetModel
{
    public class NetworkChgEventArgs : ChgEventArgs
    {
        public enum E_REASON
        {
            REASON_NAME = 0,
            REASON_CLEANED = 1
        };

        private E_REASON m_reason;

        public E_REASON Reason
        {
            get
            {
                return m_reason;
            }
        }

        /// <summary>
        /// Reason keeps its default value 0, which reads as REASON_NAME.
        /// </summary>
        public NetworkChgEventArgs(CEventUpdater.E_ACTION action)
            : base(action)
        {
        }

        public NetworkChgEventArgs(E_REASON reason)
        {
            m_reason = reason;
        }
    }
}
