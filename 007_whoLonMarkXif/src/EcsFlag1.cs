/*
 * Holds four single-bit options that combine with |, so for example 5 means
 * SuppressDynamicNvDefinition plus SuppressDynamicFunctionBlockMemberDefinition.
 */
using System;

namespace who.LonMark.Xif
{
    [Flags]
    public enum EcsFlag1
    {
        SuppressDynamicNvDefinition = 1,
        SuppressDynamicfunctionalBlockDefinition = 2,
        SuppressDynamicFunctionBlockMemberDefinition = 4,
        DynamicNvSupportedOnStaticFunctionalBlocks = 8,
    }
}
