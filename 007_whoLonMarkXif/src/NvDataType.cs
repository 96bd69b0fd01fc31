/*
 * Numbers six data kinds 0 to 5; default(NvDataType) is Character.
 */
namespace who.LonMark.Xif
{
    public enum NvDataType
    {
        Character = 0,
        Short = 1,
        Long = 2,
        Bitfield = 3,
        Union = 4,
        Typeless = 5,
    }
}
