/*
 * Defines an enumerated BACnet value whose states are the nested E_MAINTAINANCE enum. Each
 * constructor passes CEnumeratedBacVal the data type code 9 and that enum type. It then sets the
 * value from a native property-contents pointer, another instance, a state name or an integer; the
 * parameterless one does only the base setup. The CSV overrides defer to the base class.
 */
namespace BACnetModel {
    [Editable(true)][HumanTypeName("Maintainance")]
    public class CMaintainanceBacVal : CEnumeratedBacVal {
        /// <summary>
        /// Initializes a new instance of the <see cref="CMaintainanceBacVal"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public unsafe CMaintainanceBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_MAINTAINANCE)) {
            // The inherited PropContents setter reads the native contents, running after the base
            // constructor has the enum type.
            PropContents = contents;
        }

        public CMaintainanceBacVal(CMaintainanceBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_MAINTAINANCE)) {
            Set(prbval);
        }

        public CMaintainanceBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_MAINTAINANCE)) {
            Set(enumState);
        }

        public CMaintainanceBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_MAINTAINANCE)) {
            Set(enumState);
        }

        public CMaintainanceBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_MAINTAINANCE)) {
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
        /// NONE is 0 and the remaining members count down from 3 to 1; the explicit numbers make
        /// declaration order irrelevant.
        /// </summary>
        public enum E_MAINTAINANCE
        {
            NONE = 0,
            NEED_SERVICE_INOPERATIVE = 3,
            NEED_SERVICE_OPERATIONAL = 2,
            PERIODIC_TEST = 1,
        }
    }
}
