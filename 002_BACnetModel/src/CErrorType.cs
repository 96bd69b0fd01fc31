using System;

namespace BACnetModel
{
    /// <summary>
    /// Implementation of error class IFailureTemp interface.
    /// </summary>
    public class CErrorType : IFailureTemp
    {
        /// <summary>
        /// Both fields may hold numbers with no named member, because the constructors and setters
        /// cast without range checks.
        /// </summary>
        private E_ERROR_CLASS errClass;
        private E_ERROR_CODE errCode;

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="err">Pointer on data</param>
        public unsafe CErrorType(tagBACSTAC_ERROR* err)
        {
            // err must be non-null. Class and code are cast as they come, so a code of 33, which
            // has no member, is kept and prints as "33".
            this.errClass = (E_ERROR_CLASS)err->errorClass;
            this.errCode = (E_ERROR_CODE)err->errorCode;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="err">Object to copy</param>
        public CErrorType(CErrorType err)
        {
            // Both fields are copied, and err must be non-null.
            errClass = err.errClass;
            errCode = err.errCode;
        }

        /// <summary>
        /// Constructor from error class and error code.
        /// </summary>
        /// <param name="errClass">Error class value.</param>
        /// <param name="errCode">Error code value.</param>
        public CErrorType(E_ERROR_CLASS errClass, E_ERROR_CODE errCode)
        {
            this.errClass = errClass;
            this.errCode = errCode;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CErrorType()
        {
            // Both defaults are the zero members, DEVICE and OTHER.
            errClass = E_ERROR_CLASS.DEVICE;
            errCode = E_ERROR_CODE.OTHER;
        }

        /// <summary>
        /// Type of the enumeration.
        /// </summary>
        public virtual IFailureTemp.E_TYPE Type
        {
            get
            {
                // This value is fixed for each implementation, so callers can tell the
                // IFailureTemp kinds apart without a cast.
                return IFailureTemp.E_TYPE.ERROR_TYPE;
            }
        }

        /// <summary>
        /// The Error Class.
        /// Defines the enumerated value describing the error class.
        /// Identifies the error class and specifies the type of error.
        /// Can be one of the following:
        /// defined by ASHRAE:
        /// ERROR_CLASS_DEVICE
        /// ERROR_CLASS_OBJECT
        /// ERROR_CLASS_PROPERTY
        /// ERROR_CLASS_RESOURCES
        /// ERROR_CLASS_SECURITY
        /// ERROR_CLASS_SERVICES
        /// ERROR_CLASS_VT
        /// vendor proprietary:
        /// ERROR_CLASS_FIRST_PROPRIETARY
        /// ERROR_CLASS_MAX
        /// </summary>
        public E_ERROR_CLASS Class
        {
            get
            {
                return errClass;
            }
            set
            {
                errClass = value;
            }
        }

        /// <summary>
        /// The Error Code.
        /// Defines the enumerated value describing the error code.
        /// </summary>
        public E_ERROR_CODE Code
        {
            get
            {
                return errCode;
            }
            set
            {
                errCode = value;
            }
        }
        #region On directory/BacnetModel/Error.h

        // Available error classes
        /// <summary>
        /// Error Class enumeration
        /// </summary>
        public enum E_ERROR_CLASS
        {
            /// <summary>
            /// ERROR_CLASS_DEVICE
            /// </summary>
            DEVICE /* ERROR_CLASS_DEVICE */ = 0,
            OBJECT /* ERROR_CLASS_OBJECT */ = 1,
            PROPERTY /* ERROR_CLASS_PROPERTY */ = 2,
            RESOURCES /* ERROR_CLASS_RESOURCES */ = 3,
            SECURITY /* ERROR_CLASS_SECURITY */ = 4,
            SERVICES /* ERROR_CLASS_SERVICES */ = 5,
            VT /* ERROR_CLASS_VT */ = 6,
            /// <summary>
            /// These are declared out of numeric order. The standard classes end at ASHRAE_MAX 63,
            /// and proprietary classes run from 64 up to MAX 65535. The values, not the declaration
            /// order, must match the stack.
            /// </summary>
            FIRST_PROPRIETARY /* ERROR_CLASS_FIRST_PROPRIETARY */ = 64,
            ASHRAE_MAX /* ERROR_CLASS_ASHRAE_MAX */ = 63,
            MAX /* ERROR_CLASS_MAX */ = 65535
        }

        // Available error codes
        /// <summary>
        /// Error code enumeration
        /// </summary>
        public enum E_ERROR_CODE
        {
            OTHER /* ERROR_CODE_OTHER */ = 0,
            AUTHENTICATION_FAILED /* ERROR_CODE_AUTHENTICATION_FAILED */ = 1,
            CONFIGURATION_IN_PROGRESS /* ERROR_CODE_CONFIGURATION_IN_PROGRESS */ = 2,
            DEVICE_BUSY /* ERROR_CODE_DEVICE_BUSY */ = 3,
            DYNAMIC_CREATION_NOT_SUPPORTED /* ERROR_CODE_DYNAMIC_CREATION_NOT_SUPPORTED */ = 4,
            FILE_ACCESS_DENIED /* ERROR_CODE_FILE_ACCESS_DENIED */ = 5,
            INCOMPATIBLE_SECURITY_LEVELS /* ERROR_CODE_INCOMPATIBLE_SECURITY_LEVELS */ = 6,
            INCONSISTENT_PARAMETERS /* ERROR_CODE_INCONSISTENT_PARAMETERS */ = 7,
            INCONSISTENT_SELECTION_CRITERION /* ERROR_CODE_INCONSISTENT_SELECTION_CRITERION */ = 8,
            INVALID_DATA_TYPE /* ERROR_CODE_INVALID_DATA_TYPE */ = 9,
            INVALID_FILE_ACCESS_METHOD /* ERROR_CODE_INVALID_FILE_ACCESS_METHOD */ = 10,
            INVALID_FILE_START_POSITION /* ERROR_CODE_INVALID_FILE_START_POSITION */ = 11,
            INVALID_OPERATOR_NAME /* ERROR_CODE_INVALID_OPERATOR_NAME */ = 12,
            INVALID_PARAMETER_DATA_TYPE /* ERROR_CODE_INVALID_PARAMETER_DATA_TYPE */ = 13,
            INVALID_TIME_STAMP /* ERROR_CODE_INVALID_TIME_STAMP */ = 14,
            KEY_GENERATION_ERROR /* ERROR_CODE_KEY_GENERATION_ERROR */ = 15,
            MISSING_REQUIRED_PARAMETER /* ERROR_CODE_MISSING_REQUIRED_PARAMETER */ = 16,
            NO_OBJECTS_OF_SPECIFIED_TYPE /* ERROR_CODE_NO_OBJECTS_OF_SPECIFIED_TYPE */ = 17,
            NO_SPACE_FOR_OBJECT /* ERROR_CODE_NO_SPACE_FOR_OBJECT */ = 18,
            NO_SPACE_TO_ADD_LIST_ELEMENT /* ERROR_CODE_NO_SPACE_TO_ADD_LIST_ELEMENT */ = 19,
            NO_SPACE_TO_WRITE_PROPERTY /* ERROR_CODE_NO_SPACE_TO_WRITE_PROPERTY */ = 20,
            NO_VT_SESSIONS_AVAILABLE /* ERROR_CODE_NO_VT_SESSIONS_AVAILABLE */ = 21,
            PROPERTY_IS_NOT_A_LIST /* ERROR_CODE_PROPERTY_IS_NOT_A_LIST */ = 22,
            /// <summary>
            /// Object deletion is not permitted.
            /// </summary>
            OBJECT_DELETION_NOT_PERMITTED /* ERROR_CODE_OBJECT_DELETION_NOT_PERMITTED */ = 23,
            OBJECT_IDENTIFIER_ALREADY_EXISTS /* ERROR_CODE_OBJECT_IDENTIFIER_ALREADY_EXIST */ = 24,
            OPERATIONAL_PROBLEM /* ERROR_CODE_OPERATIONAL_PROBLEM */ = 25,
            PASSWORD_FAILURE /* ERROR_CODE_PASSWORD_FAILURE */ = 26,
            READ_ACCESS_DENIED /* ERROR_CODE_READ_ACCESS_DENIED */ = 27,
            SECURITY_NOT_SUPPORTED /* ERROR_CODE_SECURITY_NOT_SUPPORTED */ = 28,
            SERVICE_REQUEST_DENIED /* ERROR_CODE_SERVICE_REQUEST_DENIED */ = 29,
            TIMEOUT /* ERROR_CODE_TIMEOUT */ = 30,
            UNKNOWN_OBJECT /* ERROR_CODE_UNKNOWN_OBJECT */ = 31,
            UNKNOWN_PROPERTY /* ERROR_CODE_UNKNOWN_PROPERTY */ = 32,
            /// <summary>
            /// 33 has no member between UNKNOWN_PROPERTY and UNKNOWN_VT_CLASS, so a received 33
            /// stays an unnamed value.
            /// </summary>
            UNKNOWN_VT_CLASS /* ERROR_CODE_UNKNOWN_VT_CLASS */ = 34,
            UNKNOWN_VT_SESSION /* ERROR_CODE_UNKNOWN_VT_SESSION */ = 35,
            UNSUPPORTED_OBJECT_TYPE /* ERROR_CODE_UNSUPPORTED_OBJECT_TYPE */ = 36,
            VALUE_OUT_OF_RANGE /* ERROR_CODE_VALUE_OUT_OF_RANGE */ = 37,
            /// <summary>
            /// Virtual terminal session already closed.
            /// </summary>
            VT_SESSION_ALREADY_CLOSED /* ERROR_CODE_VT_SESSION_ALREADY_CLOSED */ = 38,
            VT_SESSION_TERMINATION_FAILURE /* ERROR_CODE_VT_SESSION_TERMINATION_FAILURE */ = 39,
            WRITE_ACCESS_DENIED /* ERROR_CODE_WRITE_ACCESS_DENIED */ = 40,
            CHARACTER_SET_NOT_SUPPORTED /* ERROR_CODE_CHARACTER_SET_NOT_SUPPORTED */ = 41,
            INVALID_ARRAY_INDEX /* ERROR_CODE_INVALID_ARRAY_INDEX */ = 42,
            COV_SUBSCRIPTION_FAILED /* ERROR_CODE_COV_SUBSCRIPTION_FAILED */ = 43,
            NOT_COV_PROPERTY /* ERROR_CODE_NOT_COV_PROPERTY */ = 44,
            OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED /* ERROR_CODE_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED */ = 45,
            INVALID_CONFIGURATION_DATA /* ERROR_CODE_INVALID_CONFIGURATION_DATA */ = 46,
            DATATYPE_NOT_SUPPORTED /* ERROR_CODE_DATATYPE_NOT_SUPPORTED */ = 47,
            DUPLICATE_NAME /* ERROR_CODE_DUPLICATED_NAME */ = 48,
            DUPLICATE_OBJECT_ID /* ERROR_CODE_DUPLICATED_OBJECT_ID */ = 49,
            PROPERTY_IS_NOT_AN_ARRAY /* ERROR_CODE_PROPERTY_IS_NOT_AN_ARRAY */ = 50,
            /// <summary>
            /// Standard codes end at ASHRAE_MAX 255, and proprietary codes run from 256 up to MAX
            /// 65535. Declaration order does not follow the numbers.
            /// </summary>
            FIRST_PROPRIETARY /* ERROR_CODE_FIRST_PROPRIETARY */ = 256,
            ASHRAE_MAX /* ERROR_CODE_ASHRAE_MAX */ = 255,
            MAX /* ERROR_CODE_MAX */ = 65535
        }
        #endregion
    }
}
