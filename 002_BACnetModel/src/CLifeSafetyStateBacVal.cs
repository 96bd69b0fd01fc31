/*
 * Defines an enumerated BACnet value restricted to the states in the nested E_LIFE_SAFETY_STATE
 * enum. All constructors hand CEnumeratedBacVal the data type code 9 together with that enum type.
 * They then load the value from a native property-contents pointer, another instance, a state name
 * or an integer; the parameterless form stops after the base setup. The CSV overrides call the
 * base implementation unchanged.
 */
namespace BACnetModel {
    [Editable(true)]
    [HumanTypeName("LifeSafetyState")]
    public class CLifeSafetyStateBacVal : CEnumeratedBacVal {
        /// <summary>
        /// Initializes a new instance of the <see cref="CLifeSafetyStateBacVal"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public unsafe CLifeSafetyStateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_STATE)) {
            // Reading the native contents happens in the inherited PropContents setter, after the
            // base constructor has received the enum type.
            PropContents = contents;
        }

        public CLifeSafetyStateBacVal(CLifeSafetyStateBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_STATE)) {
            Set(prbval);
        }

        public CLifeSafetyStateBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_STATE)) {
            Set(enumState);
        }

        public CLifeSafetyStateBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_STATE)) {
            // The integer goes to the base Set overload as given; this constructor does no range
            // check of its own against the enum values.
            Set(enumState);
        }

        public CLifeSafetyStateBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_STATE)) {
        }


        /// <summary>
        /// Exports to CSV.
        /// </summary>
        /// <returns></returns>
        public override string ExportToCSV() {
            return base.ExportToCSV();
        }

        /// <summary>
        /// Imports from CSV.
        /// </summary>
        /// <param name="str">The CSV str.</param>
        public override void ImportFromCSV(string str) {
            base.ImportFromCSV(str);
        }

        /// <summary>
        /// Members are declared out of numeric order, but each has an explicit value. TAMPER is 8,
        /// followed by NOT_READY at 6, and QUIET (0), ALARM (2), ACTIVE (7) and FAULT (3) come
        /// last. Together the values still cover 0 to 23 with no gaps.
        /// </summary>
        public enum E_LIFE_SAFETY_STATE
        {
            TEST_SUPERVISORY = 23,
            SUPERVISORY = 22,
            GENERAL_ALARM = 21,
            LOCAL_ALARM = 20,
            BLOCKED = 19,
            DELAYED = 18,
            EMERGENCY_POWER = 17,
            ABNORMAL = 16,
            TEMPER_ALARM = 15,
            DURESS = 14,
            HOLDUP = 13,
            TEST_FAULT_ALARM = 12,
            TEST_FAULT = 11,
            TEST_ACTIVE = 10,
            TEST_ALARM = 9,
            TAMPER = 8,
            NOT_READY = 6,
            FAULT_ALARM = 5,
            FAULT_PRE_ALARM = 4,
            PRE_ALARM = 1,
            QUIET = 0,
            ALARM = 2,
            ACTIVE = 7,
            FAULT = 3,
        }
    }
}
