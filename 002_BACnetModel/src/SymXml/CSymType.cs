using System;
using System.Collections.Generic;

namespace BACnetModel.SymXml
{
    /// <summary>
    /// A type of the PLC symbol file (TYPELIST entry): its id and size in bytes.
    /// </summary>
    public abstract class CSymType
    {
        private uint m_typeId;
        private uint m_size;

        protected CSymType(uint typeId, uint size)
        {
            m_typeId = typeId;
            m_size = size;
        }

        public uint TypeId
        {
            get { return m_typeId; }
        }

        public uint Size
        {
            get { return m_size; }
        }

        /// <summary>True for a user type that stands for a BACnet object.</summary>
        public virtual bool IsBacnetObject
        {
            get { return false; }
        }
    }

    /// <summary>A basic PLC type (BOOL, REAL, ...), with the BACnet datatype it maps to.</summary>
    public class CSymTypeSimple : CSymType
    {
        private string m_name;
        private E_DATATYPES m_bacType = E_DATATYPES.DATATYPE_INVALID;

        public CSymTypeSimple(uint typeId, uint size, string name) : base(typeId, size)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public E_DATATYPES BACnetDatatype
        {
            get { return m_bacType; }
            set { m_bacType = value; }
        }

        /// <summary>
        /// The BACnet datatypes a variable of this type can be mapped to: its own, and
        /// ENUMERATED for BOOL and unsigned types (binary and multi-state present values).
        /// </summary>
        public List<E_DATATYPES> GetSupportedDataTypes()
        {
            List<E_DATATYPES> types = new List<E_DATATYPES>();
            types.Add(m_bacType);
            if (m_bacType == E_DATATYPES.DATATYPE_BOOLEAN || m_bacType == E_DATATYPES.DATATYPE_UNSIGNED)
            {
                types.Add(E_DATATYPES.DATATYPE_ENUMERATED);
            }
            return types;
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    /// <summary>An array type of the PLC.</summary>
    public class CSymTypeArray : CSymType
    {
        private CSymType m_baseType;
        private E_DATATYPES m_bacType = E_DATATYPES.DATATYPE_INVALID;
        private uint m_dimLower = 1;
        private uint m_dimUpper = 1;

        public CSymTypeArray(uint typeId, uint size, CSymType baseType) : base(typeId, size)
        {
            m_baseType = baseType;
        }

        public CSymType BaseType
        {
            get { return m_baseType; }
        }

        public E_DATATYPES BACnetDatatype
        {
            get { return m_bacType; }
            set { m_bacType = value; }
        }

        public uint DimensionLower
        {
            get { return m_dimLower; }
            set { m_dimLower = value; }
        }

        public uint DimensionUpper
        {
            get { return m_dimUpper; }
            set { m_dimUpper = value; }
        }

        /// <summary>The BACnet datatypes an element of the array can be mapped to (those of its base type).</summary>
        public List<E_DATATYPES> GetSupportedDataTypes()
        {
            CSymTypeSimple elemTyp = m_baseType as CSymTypeSimple;
            return elemTyp != null ? elemTyp.GetSupportedDataTypes() : new List<E_DATATYPES> { m_bacType };
        }
    }

    /// <summary>A PLC user type standing for a BACnet object: its members are the properties.</summary>
    public class CSymTypeBacObj : CSymType
    {
        private string m_name;
        private E_OBJS m_objType;
        private List<CSymVar> m_props = new List<CSymVar>();

        public CSymTypeBacObj(uint typeId, uint size, string name) : base(typeId, size)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public E_OBJS ObjectType
        {
            get { return m_objType; }
            set { m_objType = value; }
        }

        public override bool IsBacnetObject
        {
            get { return true; }
        }

        public List<CSymVar> Properties
        {
            get { return m_props; }
        }

        public void InsertNewProperty(CSymVar var)
        {
            if (var != null)
            {
                m_props.Add(var);
            }
        }

        /// <summary>The type of the member named like the property, or null.</summary>
        public CSymType GetTypeIdOfProperty(string propName)
        {
            foreach (CSymVar var in m_props)
            {
                if (var.FullName == propName)
                {
                    return var.BaseType;
                }
            }
            return null;
        }
    }
}
