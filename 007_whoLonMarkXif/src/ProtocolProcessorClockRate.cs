/*
 * Codes run 1 to 7 and rise as the named rate doubles; 0 has no member.
 */
namespace who.LonMark.Xif
{
    public enum ProtocolProcessorClockRate
    {
        _625kHz = 1,
        _1250kHz = 2,
        _2500kHz = 3,
        _5MHz = 4,
        _10MHz = 5,
        _20MHz = 6,
        _40MHz = 7,
    }
}
