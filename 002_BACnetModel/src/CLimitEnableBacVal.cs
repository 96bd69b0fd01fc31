using System;

namespace BACnetModel
{
    /// <summary>
    /// This is a BacVal of type LIMIT_ENABLE 
    /// Inherits from CBitstringBacVal. Actually contains only a bitstring with these predefined values
    /// </summary>
	[HumanTypeName("Limit Enable")] // HumanTypeNameAttribute
	[Editable(true)] // EditableAttribute

    public class CLimitEnableBacVal : CBitStringBacVal
    {
        [FlagsAttribute]
        public enum E_LIMIT_ENABLE_FLAGS
        {
                NONE                = 0x00,
                /// <summary>
                /// High limit is bit 1 and low limit is bit 0, so both enabled is 0x3.
                /// </summary>
                HIGH_LIMIT_ENABLE   = 0x02,
                LOW_LIMIT_ENABLE     = 0x01, 
        }

        /// <summary>
        /// Must equal the two defined flags in E_LIMIT_ENABLE_FLAGS.
        /// </summary>
        public  override  int BitCount
        {
                get
                {
                    //Number of elements in the LimitEnable-Contiainer
                    return 2;
                }
        }
        /// <summary>
        /// Construct from unmanaged pointer. 
        /// </summary>
        /// <param name="contents">pointer to BACSTAC_PROPERTY_CONTENTS struct</param>
        /// <remarks>contents file is expected to contain valid data</remarks>
        public unsafe CLimitEnableBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_LIMIT_ENABLE_FLAGS))
		{
			this.PropContents = contents;
		}

		/// <summary>
		/// construct from another limit enable value
		/// </summary>
		/// <param name="prbval">limit enable value to copy</param>
		public CLimitEnableBacVal(CLimitEnableBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_LIMIT_ENABLE_FLAGS))
		{
			// The copy goes through the base Set of the whole value.
			Set(prbval);
		}
		/// <summary>
		/// construct from a HexString
		/// </summary>
		public CLimitEnableBacVal(String str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_LIMIT_ENABLE_FLAGS))
		{
			Set(str);
		}
		public CLimitEnableBacVal(E_LIMIT_ENABLE_FLAGS flags)
            :base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_LIMIT_ENABLE_FLAGS))
		{
			Set(flags);
		}
		/// <summary>
		/// empty constructor needed for XMLSerialize
		/// </summary>
		public CLimitEnableBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_LIMIT_ENABLE_FLAGS))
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
