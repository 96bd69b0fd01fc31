/*
 * Declares a minimal object identity: a read-only Guid, a settable parent Guid and a name.
 */
using System;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    public interface IObjectData
    {
        Guid ID { get; }
        Guid IDParent { get; set; }
        string Name { get; set; }
    }

    public enum Enum_NameStrcture
    {
        None,
        FuncName,
        IEDName
    }
}
