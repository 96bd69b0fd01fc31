/*
 * Codes here are 0 and 1, one lower than NetworkManagementVersionNumber, so direct casts between
 * them misalign.
 */
namespace who.LonMark.Xif
{
    public enum NetworkManagementCapabilities
    {
        Is13OrLower = 0,
        Is14OrHigher = 1,
    }
}
