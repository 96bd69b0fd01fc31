/*
 * Event arguments for change notifications. ChgEventArgs carries E_ACTION flags, or wraps an inner
 * event together with its sender so a child's notification can be passed upward. ValueChgEventArgs
 * adds a reason and an optional old value. The wrapping constructors leave the action at UPDATE,
 * so a receiver must follow InnerEvent to learn the original action.
 */
namespace BACnetModel
{
    using System;

    public class ChgEventArgs : EventArgs
    {
        private CEventUpdater.E_ACTION m_action;
        private ChgEventArgs m_innerEvent;
        private object m_innerSender;

        public ChgEventArgs()
        {
        }

        public ChgEventArgs(CEventUpdater.E_ACTION action)
        {
            this.m_action = action;
        }

        public ChgEventArgs(object sender, ChgEventArgs innerEvent)
        {
            this.m_innerEvent = innerEvent;
            this.m_innerSender = sender;
        }

        public CEventUpdater.E_ACTION Action
        {
            get
            {
                return this.m_action;
            }
        }

        /// <summary>
        /// This tests the DELETED bit; for example, DELETED|OBJEVENT is 5, and 5 &amp; 1 gives 1,
        /// so the result is true. The setter ignores the assigned value and always sets the bit.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return ((this.m_action & CEventUpdater.E_ACTION.DELETED) > 0);
            }
            internal set
            {
                this.m_action |= CEventUpdater.E_ACTION.DELETED;
            }
        }

        public ChgEventArgs InnerEvent
        {
            get
            {
                return this.m_innerEvent;
            }
        }

        public object InnerSender
        {
            get
            {
                return this.m_innerSender;
            }
        }
    }

    /// <summary>
    /// The first two constructors use the base parameterless constructor, so Action stays UPDATE
    /// and there is no inner event.
    /// </summary>
    public class ValueChgEventArgs : ChgEventArgs
    {
        private ValueChgEventArgs.E_REASON m_reason;
        private object m_oldVal;

        public ValueChgEventArgs(ValueChgEventArgs.E_REASON reason)
        {
            this.m_reason = reason;
        }

        public ValueChgEventArgs(ValueChgEventArgs.E_REASON reason, object oldValue)
        {
            this.m_reason = reason;
            this.m_oldVal = oldValue;
        }

        public ValueChgEventArgs(ValueChgEventArgs.E_REASON reason, object sender, ChgEventArgs innerEvent) : base(sender, innerEvent)
        {
            this.m_reason = reason;
        }

        public object OldValue
        {
            get
            {
                return this.m_oldVal;
            }
        }

        public ValueChgEventArgs.E_REASON Reason
        {
            get
            {
                return this.m_reason;
            }
        }

        /// <summary>
        /// The values are fixed explicitly. VALUE is 0, so it is also the default of an unset
        /// field.
        /// </summary>
        public enum E_REASON
        {
            ADDCHILD = 1,
            MONITOR = 3,
            OPTIONALVAL = 4,
            REMCHILD = 2,
            VALUE = 0
        }
    }
}
