using System;

namespace BACnetModel
{
    /// <summary>
    /// Implementation of TSM status code IFailureTemp interface.
    /// </summary>
    public class CTSMStatus : IFailureTemp
    {
        private E_CODE code;

        /// <summary>
        /// Constructor from BACSTAC_STATUS
        /// </summary>
        /// <param name="status">Status enumeration value.</param>
        public CTSMStatus(BACSTAC_STATUS status)
        {
            // The stack status number is reinterpreted directly, so each E_CODE value must equal
            // the matching BACSTAC_STATUS number. A status with no member, such as 1, keeps its
            // number.
            this.code = (E_CODE)status;
        }

        /// <summary>
        /// Constructor from TSM_STATUS
        /// </summary>
        /// <param name="code">Status enumeration value.</param>
        public CTSMStatus(E_CODE code)
        {
            this.code = code;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CTSMStatus()
        {
            // The default is OK, which is 0.
            code = E_CODE.OK;
        }

        /// <summary>
        /// Type of the enumeration.
        /// </summary>
        public virtual IFailureTemp.E_TYPE Type
        {
            get
            {
                return IFailureTemp.E_TYPE.TSM_STATUS_CODE;
            }
        }

        /// <summary>
        /// The TSM Status Code Enumeration of the class instance.
        /// </summary>
        public E_CODE Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        #region On directory/User/BacModel/TSMStatusCode.h

        /// <summary>
        /// Available TSM status code enumeration.
        /// </summary>
        public enum E_CODE : uint
        {
            OK = 0,
            SERVICE_NOT_FOUND = 2,
            NOT_INITIALIZED = 3,
            NOT_SUPPORTED = 4,
            REJECT = 5,
            DCC_DISABLED = 6,
            SERVICE_TIMEOUT = 7,
            INVALID_PARAMETER = 16,
            BUSY = 17,
            ALREADY_EXISTS = 18,
            BAD_CONFIGURATION = 19,
            DATATYPE_MISALIGNMENT = 20,
            OUT_OF_MEMORY = 32,
            OUT_OF_RESOURCES = 33,
            XMT_OVERFLOW = 34,
            RCV_OVERFLOW = 35,
            STACK_OVERFLOW = 36,

            /// <summary>
            /// These are declared out of numeric order and occupy 48 to 56. Only the numbers
            /// matter.
            /// </summary>
            VAL_OUT_OF_RANGE = 53,
            VAL_OUT_OF_SPACE = 54,
            SEG_NOT_SUPPORTED = 55,
            TRANSACTION_ABORTED = 56,
            REQUEST_TOO_LONG = 49,
            TIMEOUT = 48,
            RESPONSE_TOO_LONG = 51,
            ILLEGAL_RESPONSE = 50,
            INVALID_DATA_TYPE = 52,

            BACNET_ERROR = 64,
            BACNET_REJECT = 65,
            BACNET_ABORT = 66,

            INVALID_PACKET = 67,
            SEGMENTATION_ERROR = 68,
            INCONSISTENT_TAGS = 69,

            CANNOT_BIND_TO_PORT = 73,

            DRV_NOT_FOUND = 80,
            DRV_NOT_SUPPORTED = 81,
            DRV_CANT_INIT = 82,
            DRV_CANT_SEND = 83,

            DNET_UNREACHABLE = 84,
            INCONSISTENT_VERSIONS = 85,
            DEVICE_UNREACHABLE = 86
        };
        #endregion
    }
}
