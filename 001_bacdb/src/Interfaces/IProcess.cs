using System;

namespace bacdb.Interfaces
{
    public interface IProcess
    {
        /// <summary>
        /// Progress is only meaningful while IsValidProgress is true.
        /// </summary>
        int Progress { get; }
        bool IsValidProgress { get; }
        String StatusMsg { get; }
        /// <summary>
        /// register an event handler for this
        /// </summary>
        event EventHandler<ProcessEventArgs> ProcessUpdated;
        bool IsAbortable
        {
            get;
        }
        /// <summary>
        /// Abort should only be called when IsAbortable reports true.
        /// </summary>
        void Abort();
    }
}
