/*
 * Three delivery modes coded 0 to 2; default(ServiceType) is Acknowledged.
 */
namespace who.LonMark.Xif
{
    public enum ServiceType
    {
        Acknowledged = 0,
        Repeated = 1,
        Unacknowledged = 2,
    }
}
