using System;

namespace BACnetModel
{
    /// <summary>
    /// BACnet File access method class.
    /// </summary>
    [Editable(true)]
    [HumanTypeName("File Access Method")]
    public class CFileAccessMethBacVal : CEnumeratedBacVal
    {
        /// <summary>
        /// Enumerated values that indicate the method used to access a file.
        /// </summary>
        public enum E_FILE_ACCESS_METHOD
        {
            /// <summary>
            /// Stream Access
            /// </summary>
            FILE_ACCESS_STREAM = 1,
            /// <summary>
            /// Record Access
            /// </summary>
            FILE_ACCESS_RECORD = 0,
        }

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="contents">Pointer on data</param>
        public unsafe CFileAccessMethBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_FILE_ACCESS_METHOD))
        {
            // The pointer goes straight to the PropContents setter, which does any reading of the
            // stack data.
            PropContents = contents;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="prbval">Object to copy</param>
        public CFileAccessMethBacVal(CFileAccessMethBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_FILE_ACCESS_METHOD))
        {
            // The copy goes through Set, and prbval is not checked for null here.
            Set(prbval);
        }

        /// <summary>
        /// Constructor from string.
        /// </summary>
        /// <param name="enumState">String value to initialise with</param>
        public CFileAccessMethBacVal(string enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_FILE_ACCESS_METHOD))
        {
            Set(enumState);
        }

        /// <summary>
        /// Constructor from int.
        /// </summary>
        /// <param name="enumState">Integer value to initialise with</param>
        public CFileAccessMethBacVal(int enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_FILE_ACCESS_METHOD))
        {
            // The integer is the stack's enumerated value: 0 is record access and 1 is stream
            // access, whatever the declaration order in E_FILE_ACCESS_METHOD.
            Set(enumState);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CFileAccessMethBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_FILE_ACCESS_METHOD))
        {
        }

        /// <summary>
        /// Exports string presentation of value (CSV).
        /// </summary>
        /// <returns>String containing csv formatted value.</returns>
        public override string ExportToCSV()
        {
             // This only delegates, so the CSV text is the inherited enumerated format, and
             // ImportFromCSV reads the same format.
             return base.ExportToCSV();
        }

        /// <summary>
        /// Imports from CSV.
        /// </summary>
        /// <param name="str">CSV string containing data.</param>
        public override void ImportFromCSV(string str)
        {
            base.ImportFromCSV(str);
        }
    }
}
