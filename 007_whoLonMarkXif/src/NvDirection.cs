/*
 * Two directions coded 0 and 1; an unset value reads as Input.
 */
namespace who.LonMark.Xif
{
    public enum NvDirection
    {
        Input = 0,
        Output = 1,
    }
}
