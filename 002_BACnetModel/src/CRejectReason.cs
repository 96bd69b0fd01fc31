using System;

namespace BACnetModel
{
    /// <summary>
    /// Implementation of reject reason IFailureTemp interface.
    /// </summary>
    public class CRejectReason : IFailureTemp
    {
        private E_REASON reason;

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="err">Pointer on data</param>
        public unsafe CRejectReason(tagBACSTAC_ERROR* err)
        {
            // This reads the first field of the error structure, errorClass, which CErrorType
            // reads with errorCode. Numbers without a member are kept as cast.
            this.reason = (E_REASON)err->errorClass;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="r">Object to copy</param>
        public CRejectReason(CRejectReason r)
        {
            reason = r.reason;
        }

        /// <summary>
        /// Constructor from enumeration.
        /// </summary>
        /// <param name="reason">Enumeration value.</param>
        public CRejectReason(E_REASON reason)
        {
            this.reason = reason;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CRejectReason()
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
                return IFailureTemp.E_TYPE.REJECT_REASON;
            }
        }

        /// <summary>
        /// The Reject Reason Enumeration.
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

        #region On directory/User/BacModel/RejectReason.h
        /// <summary>
        /// Reject Reason Enumeration
        /// </summary>
        public enum E_REASON : uint
        {
            OTHER = 0,
            BUFFER_OVERFLOW = 1,
            INCONSISTENT_PARAMETERS = 2,
            INVALID_PARAMETER_DATA_TYPE = 3,
            INVALID_TAG = 4,
            MISSING_REQUIRED_PARAMETER = 5,
            PARAMETER_OUT_OF_RANGE = 6,
            TOO_MANY_ARGUMENTS = 7,
            UNDEFINED_ENUMERATION = 8,
            UNRECOGNIZED_SERVICE = 9,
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
