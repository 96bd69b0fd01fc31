/*
 * Uses codes 0, 1, 2 and 5; 3 and 4 are unnamed.
 */
namespace who.LonMark.Xif
{
    public enum TransceiverInterfaceType
    {
        NotSpecified = 0,
        SingleEnded = 1,
        SpecialPurpose = 2,
        Differential = 5,
    }
}
