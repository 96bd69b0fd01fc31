/*
 * Two pin modes coded 0 and 1; default is InputOrNotUsed.
 */
namespace who.LonMark.Xif
{
    public enum WakeupPinDirection
    {
        InputOrNotUsed = 0,
        Output = 1,
    }
}
