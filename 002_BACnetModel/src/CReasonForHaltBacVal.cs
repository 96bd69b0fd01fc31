using System;

namespace BACnetModel 
{
    /// <summary>
    /// This class represents the ReasonForHalt structures and functionality
    /// </summary>
    [HumanTypeName("ReasonForHalt")]
    [Editable(true)]
    public class CReasonForHaltBacVal : CEnumeratedBacVal
    {
        /// <summary>
        /// The values 0 to 4 are stored as the enumerated value itself, both in XML and in memory.
        /// </summary>
        public enum E_REASON_FOR_HALT
        {
            OTHER = 0x04,
            INTERNAL = 0x02,
            LOAD_FAILED = 0x01,
            NORMAL = 0x00,
            PROGRAM = 0x03,
        }
        #region construction and destruction
        /// <summary>
        /// Creates a new instance of the ReasonForHalt class 
        /// </summary>
        /// <param name="contents">The properties of the BAS, for this class the data is evaluated</param>
        public unsafe CReasonForHaltBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_REASON_FOR_HALT))
        {
            // The value is read from the native contents through the base setter.
            PropContents = contents;
        }

        /// <summary>
        /// Creates a new instance of the ReasonForHalt class from an existing ReasonForHalt instance
        /// </summary>
        /// <param name="prbval">The source instance of type ReasonForHalt</param>
        public CReasonForHaltBacVal(CReasonForHaltBacVal prbval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_REASON_FOR_HALT))
        {
            // This copies the enumerated state through the base class setter.
            base.Set(prbval);
        }

        /// <summary>
        /// Creates a new instance of the ReasonForHalt class from an existing ReasonForHalt instance
        /// </summary>
        /// <param name="enumState">For this constructor a string is used, a defined ReasonForHalt</param>
        public CReasonForHaltBacVal(String enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_REASON_FOR_HALT))
        {
            // The string is resolved by the base class against E_REASON_FOR_HALT.
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the ReasonForHalt class from an existing ReasonForHalt instance
        /// </summary>
        /// <param name="enumState">For this constructor also an int is used, to point out which ReasonForHalt should be used</param>
        public CReasonForHaltBacVal(int enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_REASON_FOR_HALT))
        {
            base.Set(enumState);
        }
        /// <summary>
        /// Creates a new instance of the ReasonForHalt class
        /// </summary>
        public CReasonForHaltBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_REASON_FOR_HALT)) { }
        #endregion
    }

}
