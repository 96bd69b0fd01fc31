namespace BACnetModel
{
    using System;
    using log4net;

    /// <summary>
    /// Counts nested suspend requests. SuspendUpdate raises the count, ResumeUpdate lowers it but
    /// never below zero, and a forced resume clears it at once. IsUpdateDisabled stays true while
    /// the count is positive.
    /// </summary>
    public abstract class CEventUpdater : IEventUpdater
    {
        public static ILog log = LogManager.GetLogger(typeof(CEventUpdater));
        private int m_eventSuspend;

        public CEventUpdater()
        {
            this.m_eventSuspend = 0;
        }

        public virtual void ResumeUpdate()
        {
            this.ResumeUpdate(false);
        }

        public virtual void ResumeUpdate(bool force)
        {
            // For example, two suspends followed by one plain resume leave the count at 1, so
            // updates are still disabled; ResumeUpdate(true) sets it straight to 0.
            this.m_eventSuspend = !force ? ((this.m_eventSuspend <= 0) ? 0 : (this.m_eventSuspend - 1)) : 0;
        }

        public virtual void SuspendUpdate()
        {
            this.m_eventSuspend++;
        }

        public bool IsUpdateDisabled
        {
            get
            {
                return (this.m_eventSuspend > 0);
            }
        }

        /// <summary>
        /// These are flags, so they can be combined. UPDATE is zero, means no flag is set, and
        /// cannot be detected with a bitwise test.
        /// </summary>
        [Flags]
        public enum E_ACTION
        {
            DELETED = 1,
            SCANREQUPDATE = 2,
            OBJEVENT = 4,
            UPDATE = 0
        }
    }
}
