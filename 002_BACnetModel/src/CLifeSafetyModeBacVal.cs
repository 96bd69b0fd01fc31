/*
 * Defines an enumerated BACnet value whose allowed states come from the nested E_LIFE_SAFETY_MODE
 * enum. Every constructor passes the base class the same data type code 9 and this enum type. It
 * then fills the value from one of four sources: a native property-contents pointer, another
 * instance, a state name or an integer. The parameterless constructor sets nothing further. The
 * CSV export and import overrides add no logic of their own and defer to CEnumeratedBacVal.
 */
namespace BACnetModel {
    [Editable(true)]
    [HumanTypeName("LifeSafetyMode")]
    public class CLifeSafetyModeBacVal : CEnumeratedBacVal {
        /// <summary>
        /// Initializes a new instance of the <see cref="CLifeSafetyModeBacVal"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public unsafe CLifeSafetyModeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_MODE)) {
            // Assigning PropContents goes through the inherited property setter, which reads the
            // native contents; the base constructor has already run with the enum type by then.
            PropContents = contents;
        }

        public CLifeSafetyModeBacVal(CLifeSafetyModeBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_MODE)) {
            Set(prbval);
        }

        public CLifeSafetyModeBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_MODE)) {
            Set(enumState);
        }

        public CLifeSafetyModeBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_MODE)) {
            Set(enumState);
        }

        public CLifeSafetyModeBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_MODE)) {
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
        /// Every member has an explicit number, so the descending declaration order does not change
        /// any value; the numbers cover 0 through 14 with no gaps.
        /// </summary>
        public enum E_LIFE_SAFETY_MODE
        {
            DEFAULT = 14,
            AUTOMATIC_RELEASE_DISABLED = 13,
            DISABLED = 12,
            ENABLED = 11,
            DISCONNECT = 10,
            FAST = 9,
            SLOW = 8,
            PREARMED = 7,
            DISARMED = 6,
            ARMED = 5,
            UNMANNED = 4,
            MANNED = 3,
            TEST = 2,
            ON = 1,
            OFF = 0,
        }
    }
}
