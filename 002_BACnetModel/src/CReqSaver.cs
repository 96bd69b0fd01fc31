/*
 * Holds a lazily created list of pending scan request objects for an IReqSaver owner and reports
 * changes to it through FireEvent with SCANREQUPDATE. The owner hears when the list goes from
 * empty to one entry and whenever a removal leaves it empty. ScanRequestsFinished is raised only
 * when a removal actually took out the last entry. Requests keep insertion order and duplicates
 * are allowed.
 */
namespace BACnetModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class CReqSaver : IEnumerable<object>, IEnumerable
    {
        private List<object> m_scanReqInfo;
        private IReqSaver m_parent;

        /// <summary>
        /// parent must be non-null, because adding and removing requests call FireEvent on it.
        /// </summary>
        public CReqSaver(IReqSaver parent)
        {
            this.m_parent = parent;
        }

        /// <summary>
        /// The list is created here so that a fresh saver enumerates as empty instead of failing.
        /// Adding or removing while enumerating makes the List enumerator throw.
        /// </summary>
        public virtual IEnumerator<object> GetEnumerator()
        {
            if (this.m_scanReqInfo == null)
            {
                this.m_scanReqInfo = new List<object>();
            }
            return this.m_scanReqInfo.GetEnumerator();
        }

        public virtual IEnumerator GetEnumeratorClone()
        {
            return this.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumeratorClone();
        }

        /// <summary>
        /// A null request is ignored. Only the add that makes the count 1 notifies the owner, so
        /// later adds stay silent until the list empties again.
        /// </summary>
        internal void AddScanRequest(object req)
        {
            if (this.m_scanReqInfo == null)
            {
                this.m_scanReqInfo = new List<object>();
            }
            if (req != null)
            {
                this.m_scanReqInfo.Add(req);
                if (this.m_scanReqInfo.Count == 1)
                {
                    this.m_parent.FireEvent(CEventUpdater.E_ACTION.SCANREQUPDATE);
                }
            }
        }

        internal bool RemoveScanRequest(object req)
        {
            if (this.m_scanReqInfo == null)
            {
                return false;
            }
            bool flag = this.m_scanReqInfo.Remove(req);
            // This fires whenever the list is empty after the call, even when req was not found,
            // for example when removing from an already empty list.
            if (this.m_scanReqInfo.Count == 0)
            {
                this.m_parent.FireEvent(CEventUpdater.E_ACTION.SCANREQUPDATE);
            }
            if (flag && (this.m_scanReqInfo.Count == 0))
            {
                if (this.ScanRequestsFinished != null)
                {
                    this.ScanRequestsFinished(this, null);
                }
            }
            return flag;
        }

        /// <summary>
        /// An index at or past the count gives null. The index must not be negative.
        /// </summary>
        internal object GetScanRequest(int i)
        {
            int num = (this.m_scanReqInfo != null) ? this.m_scanReqInfo.Count : 0;
            return ((i >= num) ? null : this.m_scanReqInfo[i]);
        }

        public event EventHandler ScanRequestsFinished;

        public int CountScanRequests
        {
            get
            {
                return ((this.m_scanReqInfo == null) ? 0 : this.m_scanReqInfo.Count);
            }
        }

        public bool HasScanRequests
        {
            get
            {
                return ((this.m_scanReqInfo != null) && (this.m_scanReqInfo.Count > 0));
            }
        }
    }
}
