/*
 * Describes a custom type for the client code generator. A CCustomType holds a type name, a lock
 * flag, the project element it came from, and a list of CCustomTypeMember entries. Each entry
 * records the member's name, its type and original type, a description, an FC string and a struct
 * type. The constructor creates the entry list empty, so callers add members after construction.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Client
{
    class CCustomType
    {
        public string Type { get; set; }
        public List<CCustomTypeMember> ListOfEntries { get; set; }
        public bool Lock { get; set; }
        public _61850ConfiguratorV3.IEC61850.Class.Basic.IBaseElement Element { get; set; }

        public bool CheckType(List<_61850ConfiguratorV3.IEC61850.Class.Basic.IBaseElement> listOfElements)
        {
            return true;
        }

        public CCustomType(string sType, bool xLock, _61850ConfiguratorV3.IEC61850.Class.Basic.IBaseElement iElement)
        {
            Type = sType;
            Lock = xLock;
            Element = iElement;
            // Created here, so the list is never null for a newly constructed instance.
            ListOfEntries = new List<CCustomTypeMember>();
        }
    }

    /// <summary>
    /// Holds one member of a CCustomType, with every value taken as given in the constructor.
    /// </summary>
    class CCustomTypeMember
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string OriginalType { get; set; }
        public string Description { get; set; }
        public string FC { get; set; }
        public string StructType { get; set; }

        public CCustomTypeMember(string sName, string sType, string sOriginalType, string sDescription, string sFC, string sStructType)
        {
            Name = sName;
            Type = sType;
            OriginalType = sOriginalType;
            Description = sDescription;
            FC = sFC;
            StructType = sStructType;
        }
    }
}
