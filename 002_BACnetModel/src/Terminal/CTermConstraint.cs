using System.Runtime.InteropServices;

namespace BACnetModel.Terminal {
    /// <summary>
    /// This is the class that stores all the terminal constraints.
    /// For now: cannot exceed 250 terminals per controller
    /// </summary>
    public class CTermConstraint {
        /// <summary>
        /// The field separator characters used for splitting portions of a VSA
        /// </summary>
        private static char[] m_vsaSepAry = { CTermConstraint.VSASepChar };


        /// <summary>
        /// This is the minimum terminal position allowed
        /// </summary>
        public static ushort MinTermPos { get { return 1; } }

        /// <summary>
        /// This is the maximum terminal position allowed
        /// </summary>
        public static ushort MaxTermPos { get { return 250; } }

        /// <summary>
        /// This is the minimum IO number allowed
        /// </summary>
        public static ushort MinIONum { get { return 0; } }

        /// <summary>
        /// This is the maximum IO number allowed
        /// </summary>
        public static ushort MaxIONum { get { return 16; } }

        /// <summary>
        /// This is the number of different types of IO allowed
        /// </summary>
        public static ushort NumIOTypes { get { return 4; } }

        /// <summary>
        /// This is the field separator character used for splitting portions of a VSA
        /// </summary>
        public static char[] VSASepAry { get { return m_vsaSepAry;  } }

        /// <summary>
        /// This is the field separator character used for splitting portions of a CSV
        /// </summary>
        public static char CSVColSepChar {
            // Marshals the separator as a 2-byte unsigned value, so unmanaged callers get the full
            // UTF-16 code unit. Without it, char could be marshaled as a 1-byte ANSI character.
            [return: MarshalAs(UnmanagedType.U2)]
            get { return ','; }
        }

        /// <summary>
        /// This is the field separator character used for splitting portions of a VSA
        /// </summary>
        public static char VSASepChar {
            // This value is copied into m_vsaSepAry once, when the type initializes. The same
            // array is handed out by VSASepAry to every caller, so writing into that array changes
            // splitting everywhere. Returning a constant from the getter keeps the static
            // initializer independent of field order. Keep U2 marshaling for the same reason as
            // CSVColSepChar.
            [return: MarshalAs(UnmanagedType.U2)]
            get { return '_'; }
        }

        /// <summary>
        /// This is the minimum number of columns that can be found in a CSV
        /// </summary>
        public static uint MinCSVCols { get { return 5u; } }

        /// <summary>
        /// This is the minimum number of fields present in a VSA
        /// </summary>
        public static uint MinVSAFields { get { return 3u; } }

    } // end class
}
