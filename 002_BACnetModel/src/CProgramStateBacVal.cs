using System;

namespace BACnetModel
{
    /// <summary>
    /// This class represents the ProgramState structures and functionality
    /// </summary>
    [HumanTypeName("Program State")]
    [Editable(true)]
    public class CProgramStateBacVal : CEnumeratedBacVal
    {
        /// <summary>
        /// The values 0 to 5 are the numbers stored and exchanged for the current program state.
        /// </summary>
        public enum E_PROGRAM_STATE
        {
            UNLOADING = 0x05,
            HALTED = 0x04,
            WAITING = 0x03,
            RUNNING = 0x02,
            LOADING = 0x01,
            IDLE = 0x00,
        }
        #region construction and destruction
        /// <summary>
        /// Creates a new instance of the ProgramState class 
        /// </summary>
        /// <param name="contents">The properties of the BAS, for this class the data is evaluated</param>
        public unsafe CProgramStateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_STATE))
        {
            // The value is read from the native contents through the base setter.
            PropContents = contents;
        }

        /// <summary>
        /// Creates a new instance of the ProgramState class from an existing ProgramState instance
        /// </summary>
        /// <param name="prbval">The source instance of type ProgramState</param>
        public CProgramStateBacVal(CProgramStateBacVal prbval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_STATE))
        {
            // This copies the enumerated state through the base class setter.
            base.Set(prbval);
        }

        /// <summary>
        /// Creates a new instance of the ProgramState class from an existing ProgramState instance
        /// </summary>
        /// <param name="enumState">For this constructor a string is used, a defined ProgramState</param>
        public CProgramStateBacVal(String enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_STATE))
        {
            // The string is resolved by the base class against E_PROGRAM_STATE.
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the ProgramState class from an existing ProgramState instance
        /// </summary>
        /// <param name="enumState">For this constructor also an int is used, to point out which ProgramState should be used</param>
        public CProgramStateBacVal(int enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_STATE))
        {
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the ProgramState class
        /// </summary>
        public CProgramStateBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROGRAM_STATE)) { }
        #endregion
    }

}
