/*
 * Holds a property identifier as an enumerated value over E_PROPS. Every constructor passes the
 * ENUMERATED type and typeof(E_PROPS) to the base. It then fills the value from native contents,
 * another identifier, a state name or an int through inherited setters.
 */
using System;

using log4net;

namespace BACnetModel
{
    [HumanTypeName("Property Identifier")]
    [Editable(true)]
    public class CPropIdentifierBacVal : CEnumeratedBacVal
    {
        public unsafe CPropIdentifierBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROPS))
        {
            PropContents = contents;
        }
        public CPropIdentifierBacVal(CPropIdentifierBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROPS))
        {
            Set(prbval);
        }
        public CPropIdentifierBacVal(String enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROPS))
        {
            Set(enumState);
        }
        public CPropIdentifierBacVal(int enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROPS))
        {
            Set(enumState);
        }
        public CPropIdentifierBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_PROPS))
        {

        }
        /// <summary>
        /// Both CSV overrides only forward to the enumerated base, so the text format is the
        /// base's.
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
