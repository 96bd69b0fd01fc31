/*
 * Each member is one bit, so values combine with |; bits 4 through 64 have no name.
 */
using System;

namespace who.LonMark.Xif
{
    [Flags]
    public enum EcsFlag0
    {
        FixedStaticNv = 1,
        IncomingGroupRestricted = 2,
        NonUniqueDynamicNvnames = 128,
    }
}
