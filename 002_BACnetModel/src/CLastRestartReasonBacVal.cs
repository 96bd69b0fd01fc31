using System;

namespace BACnetModel
{
    /// <summary>
    /// This class represents the LastRestartReason structures and functionality
    /// </summary>
    [HumanTypeName("Last Restart Reason")]
    [Editable(true)]
    public class CLastRestartReasonBacVal : CEnumeratedBacVal
    {
        /// <summary>
        /// The values 0 to 7 are the stored restart-reason numbers. This class uses the plain
        /// enumerated data type instead of a dedicated one, so only the enum type passed to the
        /// base tells it apart from other enumerations.
        /// </summary>
        public enum E_NOTIFY_TYPE
        {

            SUSPEND = 7,
            SOFTWARE_WATCHDOG = 6,
            HARDWARE_WATCHDOG = 5,
            DETECTED_POWERED_OFF = 4,
            DETECTED_POWER_LOST = 3,
            WARMSTART = 2,
            COLDSTART = 1,
            UNKNOWN = 0
        }
        #region construction and destruction
        /// <summary>
        /// Creates a new instance of the CLastRestartReasonBacval class 
        /// </summary>
        /// <param name="contents">The properties of the BAS, for this class the data is evaluated</param>
        public unsafe CLastRestartReasonBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
        {
            // The value is read from the native contents through the base setter.
            PropContents = contents;
        }

        /// <summary>
        /// Creates a new instance of the CLastRestartReasonBacval class from an existing CLastRestartReasonBacval instance
        /// </summary>
        /// <param name="prbval">The source instance of type LastRestartReason</param>
        public CLastRestartReasonBacVal(CLastRestartReasonBacVal prbval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
        {
            // This copies the enumerated state through the base class setter.
            base.Set(prbval);
        }

        /// <summary>
        /// Creates a new instance of the CLastRestartReasonBacval class from an existing CLastRestartReasonBacval instance
        /// </summary>
        /// <param name="enumState">For this constructor a string is used, a defined LastRestartReason</param>
        public CLastRestartReasonBacVal(String enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
        {
            // The string is resolved by the base class against E_NOTIFY_TYPE.
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the CLastRestartReasonBacval class from an existing CLastRestartReasonBacval instance
        /// </summary>
        /// <param name="enumState">For this constructor also an int is used, to point out which LastRestartReason should be used</param>
        public CLastRestartReasonBacVal(int enumState)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
        {
            base.Set(enumState);
        }

        /// <summary>
        /// Creates a new instance of the CLastRestartReasonBacval class
        /// </summary>
        public CLastRestartReasonBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE)) { }
        #endregion

        /// <summary>
        /// Creates a String representation of the BacVal
        /// </summary>
        /// <returns>String representation</returns>
        public override string ExportToCSV()
        {
            // This delegates to the base class, so the CSV form is the same as for any enumerated
            // value.
            return base.ExportToCSV();
        }

        /// <summary>
        /// Creates a BacVal from the given String representation 
        /// </summary>
        /// <param name="str">String representation</param>
        public override void ImportFromCSV(String str)
        {
            // This delegates to the base class, so it accepts the same text that ExportToCSV
            // produces.
            base.ImportFromCSV(str);
        }
    }
 }
