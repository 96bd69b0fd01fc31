/*
 * Represents a 24-bit BACnet bit string of supported object types, with each type named by a bit
 * in the E_TYPES_FLAGS enum. Every constructor passes that enum type to CBitStringBacVal, which
 * does the storage, parsing and CSV work; this class adds only the bit count and the names.
 */
using System;

namespace BACnetModel
{
    [HumanTypeName("Types supported")]
    [Editable(true)]
    public class CTypesSupportedBacVal : CBitStringBacVal
    {
        public override Int32 BitCount
        {
            // Fixed width of the bit string, covering flag values 0x000001 through 0x800000.
            get { return 24; }
        }

        [Flags()]
        public enum E_TYPES_FLAGS : ulong
        {
            /// <summary>
            /// ANALOG_INPUT is the lowest bit (0x1) and ACCUMULATOR the highest of the 24
            /// (0x800000).
            /// </summary>
            ACCUMULATOR         = 0x800000,
            LIFE_SAFETY_ZONE    = 0x400000,
            LIFE_SAFETY_POINT   = 0x200000,
            TREND_LOG           = 0x100000,
            MULTI_STATE_VALUE   = 0x080000,
            AVERAGING           = 0x040000,
            SCHEDULE            = 0x020000,
            PULSE_CONVERTER     = 0x1000000,
            PROGRAM             = 0x010000,
            NOTIFICATION_CLASS  = 0x008000,
            MULTI_STATE_OUTPUT  = 0x004000,
            MULTI_STATE_INPUT   = 0x002000,
            LOOP                = 0x001000,
            GROUP               = 0x000800,
            FILE                = 0x000400,
            EVENT_ENROLLMENT    = 0x000200,
            DEVICE              = 0x000100,
            COMMAND             = 0x000080,
            CALENDAR            = 0x000040,
            BINARY_VALUE        = 0x000020,
            BINARY_OUTPUT       = 0x000010,
            BINARY_INPUT        = 0x000008,
            ANALOG_VALUE        = 0x000004,
            ANALOG_OUTPUT       = 0x000002,
            ANALOG_INPUT        = 0x000001
        }

        // <summary>/// Use this constructor in case you need pointer from .NET app./// </summary>
        // <param name="contents">contents</param>

        public unsafe CTypesSupportedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_TYPES_FLAGS))
        {
            base.PropContents = contents;
        }

        public CTypesSupportedBacVal(CTypesSupportedBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_TYPES_FLAGS))
        {
            // Copies the source's enumState through Set.
            this.Set(prbval.enumState);
        }
        public CTypesSupportedBacVal(String str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_TYPES_FLAGS))
        {
            // The text is parsed by the base Set(string).
            this.Set(str);
        }
        public CTypesSupportedBacVal(E_TYPES_FLAGS flags)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_TYPES_FLAGS))
        {
            this.Set(flags);
        }
        public CTypesSupportedBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_TYPES_FLAGS))
        {}

        public override string ExportToCSV()
        {
            return base.ExportToCSV();
        }

        public override void ImportFromCSV(string str)
        {
            base.ImportFromCSV(str);
        }
    }
}
