using System;

namespace BACnetModel
{
    /// <summary>
    /// Event parameter of a PropertyChange event
    /// </summary>
    public class PropertyChgEventArgs:ChgEventArgs
    {
        /// <summary>
        /// Specifies the property changed in the containing object
        /// </summary>
        [Flags]
        public enum E_MODIFICATION
        {
            /// <summary>
            /// These are flags and can be combined. For example, VALUE | NEWVALUE is 0x41, and a
            /// test for one reason must use a bitwise check instead of equality.
            /// </summary>
            NONE = 0,
            SENDSTATUS = 128,
            NEWVALUE = 0x40,
            LIFECONFIG = 0x20,
            CLIENTMAP = 0x10,
            INTMAP = 8,
            ADDED = 4,
            ATTRIBUTES = 2,
            VALUE = 1
        }

        /// <summary>
        /// Property thats changed and caused the modification
        /// </summary>
        protected E_MODIFICATION m_mod;

        /// <summary>
        /// Modifications caused the conatianing object to notify
        /// </summary>
        public E_MODIFICATION Reason
        {
            get
            {
                return m_mod;
            }
        }

        /// <summary>
        /// Constructor to build PropertyChgEventArgs from another class instance of this type
        /// </summary>
        /// <param name="mod">E_MODIFICATION</param>
        /// <param name="sender">TypeObjectPropertyChanged</param>
        /// <param name="inner">PropertyChgEventArgs</param>
        public PropertyChgEventArgs(E_MODIFICATION mod, Object sender, ChgEventArgs inner)
            :
            base(sender, inner)
        {
            // The reason travels alongside the inner args, which the base class keeps for nested
            // change notification.
            m_mod = mod;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mod">E_MODIFICATION</param>
        public PropertyChgEventArgs(E_MODIFICATION mod)
        {
            // This constructor passes no sender and no inner args to the base class.
            m_mod = mod;
        }
    }
}
