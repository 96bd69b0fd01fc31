using System;

namespace BACnetModel
{
    /// <summary>
    /// This class represents the ProgramChanged structures and functionality
    /// </summary>
    [Editable(true)]
    [HumanTypeName("Program Changed")]
    public class CProgramChangedBacVal : CEnumeratedBacVal
    {
        /// <summary>
        /// The values 0 to 5 are the numbers stored and exchanged for a requested program change.
        /// </summary>
        public enum E_PROGRAM_CHANGED
        {
            UNLOAD = 0x05,
            RESTART = 0x04,
            HALT = 0x03,
            RUN = 0x02,
            LOAD = 0x01,
            READY = 0x00,
        }
        #region construction and destruction
        /// <summary>
        /// Creates a new instance of the CProgramChanged class 
        /// </summary>
        /// <param name="contents">The properties of the BAS, for this class the data is evaluated</param>
        public unsafe CProgramChangedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_CHANGED))
        {
            // The value is read from the native contents through the base setter.
            PropContents = contents;
        }

        /// <summary>
        /// Creates a new instance of the CProgramChanged class from an existing CProgramChanged instance
        /// </summary>
        /// <param name="prbval">The source instance of type ProgramChanged</param>
        public CProgramChangedBacVal(CProgramChangedBacVal prbval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_CHANGED))
        {
            // This copies the enumerated state through the base class setter.
            base.Set(prbval);
        }

        /// <summary>
        /// Creates a new instance of the CProgramChanged class from an existing CProgramChanged instance
        /// </summary>
        /// <param name="enumState">For this constructor a string is used, a defined ProgramChanged</param>
        public CProgramChangedBacVal(String enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_CHANGED))
        {
            // The string is resolved by the base class against E_PROGRAM_CHANGED.
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the CProgramChanged class from an existing CProgramChanged instance
        /// </summary>
        /// <param name="enumState">For this constructor also an int is used, to point out which ProgramChanged should be used</param>
        public CProgramChangedBacVal(int enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_CHANGED))
        {
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the CProgramChanged class
        /// </summary>
        public CProgramChangedBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_CHANGED)) { }
        #endregion
    }

}
