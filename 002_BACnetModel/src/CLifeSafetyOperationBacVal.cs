/*
 * Defines an enumerated BACnet value whose allowed states are the nested E_LIFE_SAFETY_OPERATION
 * enum. Each constructor first gives CEnumeratedBacVal the data type code 9 and that enum type.
 * The value is then taken from a native property-contents pointer, a copy of another instance, a
 * state name or an integer; the parameterless constructor only does the base setup. ExportToCSV
 * and ImportFromCSV pass straight through to the base class.
 */
namespace BACnetModel {
    [Editable(true)]
    [HumanTypeName("LifeSafetyOperation")]
    public class CLifeSafetyOperationBacVal : CEnumeratedBacVal {
        /// <summary>
        /// Initializes a new instance of the <see cref="CLifeSafetyOperationBacVal"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public unsafe CLifeSafetyOperationBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_OPERATION)) {
            // The inherited PropContents setter does the reading of the native contents; this runs
            // only after the base constructor has stored the enum type.
            PropContents = contents;
        }

        public CLifeSafetyOperationBacVal(CLifeSafetyOperationBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_OPERATION)) {
            Set(prbval);
        }

        public CLifeSafetyOperationBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_OPERATION)) {
            Set(enumState);
        }

        public CLifeSafetyOperationBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_OPERATION)) {
            Set(enumState);
        }

        public CLifeSafetyOperationBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_LIFE_SAFETY_OPERATION)) {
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
        /// NONE is 0 and the other members run from 9 down to 1 in declaration order; because each
        /// number is explicit, reordering the members keeps their values.
        /// </summary>
        public enum E_LIFE_SAFETY_OPERATION
        {
            NONE = 0,
            UNSILENCE_VISUAL = 9,
            UNSILENCE_AUDIBLE = 8,
            UNSILENCE = 7,
            RESET_FAULT = 6,
            RESET_ALARM = 5,
            RESET = 4,
            SILENCE_VISUAL = 3,
            SILENCE_AUDIBLE = 2,
            SILENCE = 1,
        }
    }
}
