using System;

namespace BACnetModel
{
    /// <summary>
    /// This is a BacVal of type STATUS_FLAGS 
    /// Inherits from CBitstringBacVal. Can currently only have 4 Flags!
	/// </summary>
	[HumanTypeName("Status Flags")] // HumanTypeNameAttribute
	[Editable(true)] // EditableAttribute 
	public class CStatusFlagsBacVal : CBitStringBacVal
	{
        /// <summary>
        /// List of all Flags in this class
        /// combine 2 values with orl to get a valid bit pattern for this Bitstring
        /// </summary>
        [FlagsAttribute]
		public enum E_STATUS_FLAGS
		{
			// Fields
			NONE				= 0x00,
			/// <summary>
			/// Bit weights follow the order in which the four flags are stored: IN_ALARM is the
			/// lowest bit and OUT_OF_SERVICE the highest. Combined values such as FAULT|IN_ALARM =
			/// 0x3 are valid.
			/// </summary>
			OUT_OF_SERVICE		= 0x8,
			OVERRIDDEN			= 0x4,
			FAULT				= 0x2,
			IN_ALARM			= 0x1
		}

        /// <summary>
        /// Must match the number of non-NONE flags in E_STATUS_FLAGS, otherwise the bitstring
        /// length and the enum disagree.
        /// </summary>
        public override int BitCount
        { 
                get
                {
                    //Number of elements in the StatusFlags-Container
                    return 4;
                }
        }

		/// <summary>
		/// Construct from unmanaged pointer. 
		/// </summary>
		/// <param name="contents">pointer to BACSTAC_PROPERTY_CONTENTS struct</param>
		/// <remarks>contents file is expected to contain valid data</remarks>
		public unsafe CStatusFlagsBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents):base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_STATUS_FLAGS))
		{
			this.PropContents = contents;
		}

		/// <summary>
		/// construct from another status flags value
		/// </summary>
		/// <param name="prbval">status flags value to copy</param>
		public CStatusFlagsBacVal(CStatusFlagsBacVal prbval)
			:base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_STATUS_FLAGS))
		{
			// Only the enum state is copied, not other base-class fields.
			Set(prbval.enumState);
		}
		/// <summary>
		/// construct from a HexString
		/// </summary>
		public CStatusFlagsBacVal(String str)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_STATUS_FLAGS))
		{
			Set(str);
		}
		public CStatusFlagsBacVal(E_STATUS_FLAGS flags)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_STATUS_FLAGS))
		{
			Set(flags); 
		}
		/// <summary>
		/// empty constructor needed for XMLSerialize
		/// </summary>
		public CStatusFlagsBacVal()
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_STATUS_FLAGS))
		{
		}

        /// <summary>
        /// These overrides defer to the bitstring's text form unchanged.
        /// </summary>
        public override string ExportToCSV()
        {
           return base.ExportToCSV();
        }

        public override void ImportFromCSV(String str)
        {
            base.ImportFromCSV(str);
        }

	}
}
