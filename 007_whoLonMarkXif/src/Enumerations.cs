/*
 * Enumerations whose values are set explicitly, so casts to and from int use these numbers rather
 * than declaration order.
 */
namespace who.LonMark.Xif
{
    public enum ApplicationType
    {
        Unknown = 0x0,
        MipApplication = 0x1,
        NeuronHostedApplication = 0x2,
        HostApplicationWithHostSelection = 0x3,
        HostApplicationWithNetworkInterfaceSelection = 0x4,
        HostApplicationWithNetworkInterfaceSelectionLarge = 0x6,
        NeuronHostedApplicationLarge = 0x7
    }

    /// <summary>
    /// Each name states the rate in decimal and the value is the same number in hex; for example,
    /// 0x989680 is 10000000 and 0xC80000 is 13107200.
    /// </summary>
    public enum BaseClockRateFactor
    {
        _10000000 = 0x989680,
        _13107200 = 0xC80000,
    }

    public enum BindingConstraintLevel
    {
        Default = 1,
        SameSelectorUse = 2,
    }
}
