/*
 * Gives each count member a code from 0 to 15; no member uses code 1, so casting 1 yields an
 * unnamed value.
 */
namespace who.LonMark.Xif
{
    public enum BufferCount
    {
        _0 = 0,
        _1 = 2,
        _2 = 3,
        _3 = 4,
        _5 = 5,
        _7 = 6,
        _11 = 7,
        _15 = 8,
        _23 = 9,
        _31 = 10,
        _47 = 11,
        _63 = 12,
        _95 = 13,
        _127 = 14,
        _191 = 15,
    }
}
