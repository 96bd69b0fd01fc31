/*
 * Numeric type codes for described values: integers of several widths and signedness, enums,
 * arrays, structs, unions, bitfields, floats and references.
 */
namespace JalriRia
{
    public enum NvtType
    {
        NVT_TYPE_UNKNOWN = 0,
        NVT_TYPE_SIGNED_CHAR = 1,
        NVT_TYPE_UNSIGNED_CHAR = 2,
        NVT_TYPE_SIGNED_SHORT = 3,
        NVT_TYPE_UNSIGNED_SHORT = 4,
        NVT_TYPE_SIGNED_LONG = 5,
        NVT_TYPE_UNSIGNED_LONG = 6,
        NVT_TYPE_ENUM = 7,
        NVT_TYPE_ARRAY = 8,
        NVT_TYPE_STRUCT = 9,
        NVT_TYPE_UNION = 10,
        NVT_TYPE_BITF = 11,
        NVT_TYPE_FLOAT = 12,
        NVT_TYPE_SIGNED_QUAD = 13,
        NVT_TYPE_REFERENCE = 14,
        NVT_TYPE_UNSIGNED_QUAD = 15,
        NVT_TYPE_DOUBLE_FLOAT = 16,
        /// <summary>
        /// Marks one past the last defined code.
        /// </summary>
        FIRST_UNDEFINED_TYPE = 17
    }
}
