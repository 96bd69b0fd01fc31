/*
 * Gives each size member a code; _255 takes code 0, while the others rise from 2 to 15 as their
 * names rise.
 */
namespace who.LonMark.Xif
{
    public enum BufferSize
    {
        _20 = 2,
        _21 = 3,
        _22 = 4,
        _24 = 5,
        _26 = 6,
        _30 = 7,
        _34 = 8,
        _42 = 9,
        _50 = 10,
        _66 = 11,
        _82 = 12,
        _114 = 13,
        _146 = 14,
        _210 = 15,
        _255 = 0,
    }
}
