/*
 * Uses codes 1 and 2, so casting Capabilities.Is14OrHigher (1) here yields Is13OrLower.
 */
namespace who.LonMark.Xif
{
    public enum NetworkManagementVersionNumber
    {
        Is13OrLower = 1,
        Is14OrHigher = 2,
    }
}
