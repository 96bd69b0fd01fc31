/*
 * Codes run 0 to 11 as the named rate roughly halves at each step; default is _1250kbps.
 */
namespace who.LonMark.Xif
{
    public enum TransceiverInterfaceRate
    {
        _1250kbps = 0,
        _625kbps = 1,
        _312500bps = 2,
        _156300bps = 3,
        _78100bps = 4,
        _39100bps = 5,
        _19500bps = 6,
        _9800bps = 7,
        _4900bps = 8,
        _2400bps = 9,
        _1200bps = 10,
        _600bps = 11,
    }
}
