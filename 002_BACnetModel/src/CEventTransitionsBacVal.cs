using System;

namespace BACnetModel
{
    /// <summary>
    /// This is a BacVal of type EVENT_TRANSITION_FLAGS 
    /// Inherits from CBitstringBacVal. Can currently only have 3 Flags!
	/// </summary>
	[HumanTypeName("Event Transitions")] // HumanTypeNameAttribute
	[Editable(true)] // EditableAttribute 
	public class CEventTransitionsBacVal : CBitStringBacVal
	{
        [FlagsAttribute]
        public enum E_EVENT_TRANS_FLAGS
        {
                NONE         = 0x00,
                /// <summary>
                /// TO_NORMAL is the highest of the three bits and TO_OFF_NORMAL the lowest.
                /// </summary>
                TO_NORMAL    = 0x04,
                TO_FAULT     = 0x02,
                TO_OFF_NORMAL = 0x01,
       }

        /// <summary>
        /// All three transition bits set: 0x4 | 0x2 | 0x1 = 0x7. This field is static but not
        /// readonly, so any code can change it.
        /// </summary>
        public  static    UInt64   ALL_EVENT_TRANS = 0x07;

        /// <summary>
        /// Must equal the three defined flags in E_EVENT_TRANS_FLAGS.
        /// </summary>
        public override int BitCount
        {
                get
                {
                    //Number of elements in the EventTransitions-Container
                    return 3;
                }
        }
        public unsafe CEventTransitionsBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_EVENT_TRANS_FLAGS))
		{
			this.PropContents = contents;
		}

		/// <summary>
		/// construct from another event transitions value
		/// </summary>
		/// <param name="prbval">event transitions value to copy</param>
		public CEventTransitionsBacVal(CEventTransitionsBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_EVENT_TRANS_FLAGS))
		{
			Set(prbval);
		}
		/// <summary>
		/// construct from a HexString
		/// </summary>
		public CEventTransitionsBacVal(String str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_EVENT_TRANS_FLAGS))
		{
			Set(str);
		}
		public CEventTransitionsBacVal(E_EVENT_TRANS_FLAGS flags)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_EVENT_TRANS_FLAGS))
		{
			Set(flags);
		}
		/// <summary>
		/// empty constructor needed for XMLSerialize
		/// </summary>
		public CEventTransitionsBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_EVENT_TRANS_FLAGS))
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
