/*
 * Maps each transceiver name to a numeric code; the members are not listed in code order and the
 * codes have gaps, for example 17 has no member.
 */
namespace who.LonMark.Xif
{
    public enum TransceiverId
    {
        TPXF1250 = 1,
        TPXF78 = 2,
        TPRS48539 = 3,
        RF10 = 4,
        PL10 = 5,
        TPFT10 = 7,
        PL20C = 8,
        PL20N = 9,
        PL30 = 10,
        TPRS48578 = 11,
        TPRS485625 = 12,
        TPRS4851250 = 13,
        DC78 = 14,
        DC625 = 15,
        DC1250 = 16,
        FO20S = 24,
        PL20CLOW = 18,
        PL20NLOW = 19,
        PL20A = 20,
        PL20ALOW = 21,
        IP10L = 22,
        IP10W = 23,
        IP852 = 154,
        Backplane = 6,
        /// <summary>
        /// Custom holds 0, so default(TransceiverId) or an unassigned field reads as Custom.
        /// </summary>
        Custom = 0,
        FO20L = 152,
        DC3378 = 142,
        DC33625 = 143,
        DC331250 = 144,
        DC1250SECD = 145,
        DC2500SECD = 146,
        PyxosFT = 254,
    }
}
