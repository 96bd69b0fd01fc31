/*
 * Describes a node in a server object tree: it has a fixed ID, a settable parent and a linked
 * element.
 */
using System;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    interface IServerObject
    {
        Guid ID { get; }
        IServerObject Parent { get; set; }
        IBaseElement Element { get; set; }

        string InstanceName { get; set; }
        string FunctionBlockName { get; set; }
        string Name { get; set; }
    }
}
