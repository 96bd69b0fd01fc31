/*
 * Defines an enumerated BACnet value whose states are the nested E_SILENCED_STATE enum. Every
 * constructor gives CEnumeratedBacVal the data type code 9 and that enum type. The value then
 * comes from a native property-contents pointer, another instance, a state name or an integer; the
 * parameterless form leaves it at the base setup. Both CSV overrides simply call the base class.
 */
namespace BACnetModel {
    [Editable(true)][HumanTypeName("SilencedState")]
    public class CSilencedStateBacVal : CEnumeratedBacVal {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSilencedStateBacVal"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public unsafe CSilencedStateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SILENCED_STATE)) {
            // Reading the native contents is done by the inherited PropContents setter, after the
            // base constructor has received the enum type.
            PropContents = contents;
        }

        public CSilencedStateBacVal(CSilencedStateBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SILENCED_STATE)) {
            Set(prbval);
        }

        public CSilencedStateBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SILENCED_STATE)) {
            Set(enumState);
        }

        public CSilencedStateBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SILENCED_STATE)) {
            Set(enumState);
        }

        public CSilencedStateBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SILENCED_STATE)) {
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
        /// Values run from 3 down to 0 in declaration order and each is explicit, so moving a
        /// member leaves its number unchanged.
        /// </summary>
        public enum E_SILENCED_STATE
        {
            ALL_SILENCED = 3,
            VISIBLE_SILENCED = 2,
            AUDIBLE_SILENCED = 1,
            UNSILENCED = 0,
        }
    }
}
