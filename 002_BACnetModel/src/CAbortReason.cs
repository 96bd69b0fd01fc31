using System;

namespace BACnetModel
{
    /// <summary>
    /// Implementation of abort reason IFailureTemp interface.
    /// </summary>
    public class CAbortReason : IFailureTemp
    {
        private E_REASON reason;

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="err">Pointer on data</param>
        public unsafe CAbortReason(tagBACSTAC_ERROR* err)
        {
            // This reads the errorClass field of the same error structure that CRejectReason uses. A
            // value with no member, such as 5, is kept as cast.
            this.reason = (E_REASON)err->errorClass;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="r">Object to copy</param>
        public CAbortReason(CAbortReason r)
        {
            reason = r.reason;
        }

        /// <summary>
        /// Constructor from enumeration.
        /// </summary>
        /// <param name="reason">Enumeration value.</param>
        public CAbortReason(E_REASON reason)
        {
            this.reason = reason;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CAbortReason()
        {
            // The default is the zero member.
            reason = E_REASON.OTHER;
        }

        /// <summary>
        /// Type of the enumeration.
        /// </summary>
        public virtual IFailureTemp.E_TYPE Type
        {
            get
            {
                return IFailureTemp.E_TYPE.ABORT_REASON;
            }
        }

        /// <summary>
        /// The Abort Reason Enumeration.
        /// </summary>
        public E_REASON Reason
        {
            get
            {
                return reason;
            }
            set
            {
                reason = value;
            }
        }
        #region On directory/User/BacModel/AbortReason.h
        /// <summary>
        /// Abort Reason Enumeration
        /// </summary>
        public enum E_REASON : uint
        {
            OTHER = 0,
            BUFFER_OVERFLOW = 1,
            INVALID_APDU_IN_THIS_STATE = 2,
            PREEMPTED_BY_HIGHER_PRIORITY_TASK = 3,
            SEGMENTATION_NOT_SUPPORTED = 4,
            /// <summary>
            /// Standard reasons end at ASHRAE_MAX 63, and proprietary reasons run from 64 up to MAX
            /// 255, despite the declaration order.
            /// </summary>
            FIRST_PROPRIETARY = 64,
            ASHRAE_MAX = 63,
            MAX = 255
        };
        #endregion
    }
}
