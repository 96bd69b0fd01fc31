using System;
using System.Collections.Generic;

namespace BACnetModel
{
    /// <summary>
    /// BACnet Services Supported Bac Val class.
    /// </summary>
    [Editable(true)]
    [HumanTypeName("Services supported")]
    public class CServicesSupportedBacVal : CBitStringBacVal
    {
        /// <summary>
        /// Bitcount
        /// </summary>
        public override int BitCount
        {
            get
            {
                // Forty bits because the highest flag, GET_EVENT_INFORMATION, is 2^39. Flag value
                // 2^n is bit n, so bits 0 to 39 are used. A service added above bit 39 needs this
                // count raised too. The enum is ulong because the flags from TIME_SYNCHRONIZATION
                // (2^32) up do not fit in 32 bits.
                return 40;
            }
        }

        /// <summary>
        /// Enumerated flags for setting the object for available services
        /// </summary>
        [Flags]
        public enum E_SERVICES_FLAGS : ulong
        {
            /// <summary>
            /// Acknowledge Alarm
            /// </summary>
            ACKNOWLEDGE_ALARM = 1,
            /// <summary>
            /// Confirmed COV Notification
            /// </summary>
            CONFIRMED_COV_NOTIFICATION = 2,
            /// <summary>
            /// Confirmed Event Notification
            /// </summary>
            CONFIRMED_EVENT_NOTIFICATION = 4,
            /// <summary>
            /// Get Alarm Summary
            /// </summary>
            GET_ALARM_SUMMARY = 8,
            /// <summary>
            /// Get Enrollment Summary
            /// </summary>
            GET_ENROLLMENT_SUMMARY = 16,
            /// <summary>
            /// Subscribe COV
            /// </summary>
            SUBSCRIBE_COV = 32,
            /// <summary>
            /// Atomic Read File
            /// </summary>
            ATOMIC_READ_FILE = 64,
            /// <summary>
            /// Atomic Write File
            /// </summary>
            ATOMIC_WRITE_FILE = 128,
            /// <summary>
            /// Add List Element
            /// </summary>
            ADD_LIST_ELEMENT = 256,
            /// <summary>
            /// Remove List Element
            /// </summary>
            REMOVE_LIST_ELEMENT = 512,
            /// <summary>
            /// Create Object
            /// </summary>
            CREATE_OBJECT = 1024,
            /// <summary>
            /// Delete Object
            /// </summary>
            DELETE_OBJECT = 2048,
            /// <summary>
            /// Read Property
            /// </summary>
            READ_PROPERTY = 4096,
            /// <summary>
            /// Read Property Conditional
            /// </summary>
            READ_PROPERTY_CONDITIONAL = 8192,
            /// <summary>
            /// Read Property Multiple
            /// </summary>
            READ_PROPERTY_MULTIPLE = 16384,
            /// <summary>
            /// Write Property
            /// </summary>
            WRITE_PROPERTY = 32768,
            /// <summary>
            /// Write Property Multiple
            /// </summary>
            WRITE_PROPERTY_MULTIPLE = 65536,
            /// <summary>
            /// Device Communication Control
            /// </summary>
            DEVICE_COMMUNICATION_CONTROL = 131072,
            /// <summary>
            /// Confirmed Private Transfer
            /// </summary>
            CONFIRMED_PRIVATE_TRANSFER = 262144,
            /// <summary>
            /// Confirmed Text Message
            /// </summary>
            CONFIRMED_TEXT_MESSAGE = 524288,
            /// <summary>
            /// Reinitialize Device
            /// </summary>
            REINITIALIZE_DEVICE = 1048576,
            /// <summary>
            /// VT Open
            /// </summary>
            VT_OPEN = 2097152,
            /// <summary>
            /// VT Close
            /// </summary>
            VT_CLOSE = 4194304,
            /// <summary>
            /// VT Data
            /// </summary>
            VT_DATA = 8388608,
            /// <summary>
            /// Authenticate
            /// </summary>
            AUTHENTICATE = 16777216,
            /// <summary>
            /// Request Key
            /// </summary>
            REQUEST_KEY = 33554432,
            /// <summary>
            /// I Am
            /// </summary>
            I_AM = 67108864,
            /// <summary>
            /// I Have
            /// </summary>
            I_HAVE = 134217728,
            /// <summary>
            /// Unconfirmed COV Notification
            /// </summary>
            UNCONFIRMED_COV_NOTIFICATION = 268435456,
            /// <summary>
            /// Unconfirmed Event Notification
            /// </summary>
            UNCONFIRMED_EVENT_NOTIFICATION = 536870912,
            /// <summary>
            /// Unconfirmed Private Transfer
            /// </summary>
            UNCONFIRMED_PRIVATE_TRANSFER = 1073741824,
            /// <summary>
            /// Unconfirmed Text Message
            /// </summary>
            UNCONFIRMED_TEXT_MESSAGE = 2147483648,
            /// <summary>
            /// Time Synchronization
            /// </summary>
            TIME_SYNCHRONIZATION = 4294967296,
            /// <summary>
            /// Who Has
            /// </summary>
            WHO_HAS = 8589934592,
            /// <summary>
            /// Who Is
            /// </summary>
            WHO_IS = 17179869184,
            /// <summary>
            /// Read Range
            /// </summary>
            READ_RANGE = 34359738368,
            /// <summary>
            /// UTC Time Synchronization
            /// </summary>
            UTC_TIME_SYNCHRONIZATION = 68719476736,
            /// <summary>
            /// Life Safety Operation
            /// </summary>
            LIFE_SAFETY_OPERATION = 137438953472,
            /// <summary>
            /// Subscribe COV Property
            /// </summary>
            SUBSCRIBE_COV_PROPERTY = 274877906944,
            /// <summary>
            /// Get Event Information
            /// </summary>
            GET_EVENT_INFORMATION = 549755813888,
        }

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="contents">Pointer on data</param>
        public unsafe CServicesSupportedBacVal(System.IntPtr contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
            // The IntPtr is only reinterpreted as the stack structure. It must point at a
            // property-contents block, and it goes through the same PropContents setter as the
            // typed-pointer constructor.
            PropContents = (tagBACSTAC_PROPERTY_CONTENTS*)contents.ToPointer();
        }

        /// <summary>
        /// Constructor from pointer 2.
        /// </summary>
        /// <param name="contents">Pointer on data</param>
        public unsafe CServicesSupportedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
            // contents is handed straight to the PropContents setter, which does any reading of
            // the stack data.
            PropContents = contents;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="prbval">Object to copy</param>
        public CServicesSupportedBacVal(CServicesSupportedBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
            // Only the source's enumState is copied. A null prbval throws NullReferenceException
            // here.
            Set(prbval.enumState);
        }

        /// <summary>
        /// Constructor from string.
        /// </summary>
        /// <param name="str">String value to initialise with</param>
        public CServicesSupportedBacVal(string str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
            // Parsing and validation of the text are left to the inherited bit-string Set.
            Set(str);
        }

        /// <summary>
        /// Contructor from bitstring flag.
        /// </summary>
        /// <param name="flags">Flag value to initialise with</param>
        public CServicesSupportedBacVal(E_SERVICES_FLAGS flags)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
            // Flags combine by value. For example, READ_PROPERTY | WRITE_PROPERTY is 4096 + 32768
            // = 36864, which sets bits 12 and 15.
            Set(flags);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CServicesSupportedBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_SERVICES_FLAGS))
        {
        }

        /// <summary>
        /// Exports string presentation of value (CSV).
        /// </summary>
        /// <returns>String containing csv formatted value.</returns>
        public override string ExportToCSV()
        {
            // This override only delegates, so the CSV text is the inherited bit-string format.
            return base.ExportToCSV(); 
        }

        /// <summary>
        /// Imports from CSV.
        /// </summary>
        /// <param name="str">CSV string containing data.</param>
        public override void ImportFromCSV(string str)
        {
            // This must accept what ExportToCSV writes, so both stay on the base format.
            base.ImportFromCSV(str);
        }
    }
}
