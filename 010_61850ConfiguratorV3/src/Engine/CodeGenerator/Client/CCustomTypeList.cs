/*
 * Builds and deduplicates the structured types that describe groups of client data elements; each
 * entry is a CCustomType whose members carry a generated type string. GetCustomType walks an
 * element list taken from the global client project. It first asks AlwaysExist for an equivalent
 * unlocked type, and otherwise creates a numbered type, recursing into child nodes for nested
 * structures and array elements. Leaf attributes are mapped to type names by GetType, while
 * AlwaysExist and CompareElements decide equivalence from names, basic types, struct types and the
 * parent's child tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Client
{
    internal class CCustomTypeList : List<CCustomType>
    {
        /// <summary>
        /// Returns a type whose members match listOfElements, reusing an existing one when
        /// AlwaysExist finds it. iParent is stored with a new type, and AlwaysExist later compares
        /// against it when members have children.
        /// </summary>
        public CCustomType GetCustomType(List<IBaseElement> listOfElements, IBaseElement iParent)
        {
            CCustomType cCT = AlwaysExist(listOfElements, iParent);
            if (cCT != null)
                return cCT;
            else
            {
                // The number comes from the list size at creation. With two types present the new
                // one is tyIEC61850C_AT_CustomType3, and nested types created by the recursion
                // below get 4, 5 and so on.
                CCustomType custType = new CCustomType("tyIEC61850C_AT_CustomType" + (this.Count+1).ToString(), true, iParent);
                this.Add(custType);
                foreach (IBaseElement elem in listOfElements)
                {
                    // Elements with children become either a nested structure or an array.
                    // Elements without children fall to the leaf branch, which treats the element
                    // as a CDataAttribute.
                    if(CGlobal.cClientProject.HaveSubElements(elem.ID))
                    {
                        List<IBaseElement> subElements = CGlobal.cClientProject.GetChildNodes(elem.ID);
                        bool bIsArray = false;
                        // Only a CDataAttribute can be an array; other element kinds with children
                        // are built as nested structures.
                        if (elem.GetType() == typeof(CDataAttribute))
                        {
                            bIsArray = (elem as CDataAttribute).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                        }
                        if (!bIsArray)
                        {
                            CCustomType t = GetCustomType(subElements, elem);
                            if(elem.GetType() == typeof(CDataAttribute))
                                custType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(elem.Name), t.Type, (elem as CDataAttribute).BasicType, (elem as CDataAttribute).StructType, (elem as CDataAttribute).FC, (elem as CDataAttribute).StructType));
                            else
                                custType.ListOfEntries.Add(new CCustomTypeMember(elem.Name, t.Type, string.Empty, string.Empty, string.Empty, string.Empty));
                        }
                        else
                        {
                            // The upper bound is ArrayCount minus one, floored at zero: ArrayCount
                            // 5 gives ARRAY [0..4], while 0 or 1 both give ARRAY [0..0].
                            int iCount = Math.Max(0, (elem as CDataAttribute).ArrayCount -1 );
                            // Only the first child is read; it stands for the element type of the
                            // whole array.
                            List<IBaseElement> subElements1 = CGlobal.cClientProject.GetChildNodes(subElements[0].ID);
                            if (CGlobal.cClientProject.HaveSubElements(subElements[0].ID))
                            {
                                CCustomType t = GetCustomType(subElements1, subElements[0]);
                                custType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(elem.Name), "ARRAY [0.." + iCount.ToString() + "] OF " + t.Type, (elem as CDataAttribute).BasicType, string.Empty, (elem as CDataAttribute).FC, (elem as CDataAttribute).StructType));
                            }
                            else
                            {
                                custType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(elem.Name), "ARRAY [0.." + iCount.ToString() + "] OF " + GetType((subElements[0] as CDataAttribute).BasicType), (subElements[0] as CDataAttribute).BasicType, string.Empty, (subElements[0] as CDataAttribute).FC, (subElements[0] as CDataAttribute).StructType));
                            }
                        }
                    }
                    else
                        custType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(elem.Name), GetType((elem as CDataAttribute).BasicType), (elem as CDataAttribute).BasicType, string.Empty, (elem as CDataAttribute).FC, (elem as CDataAttribute).StructType));
                }
                // Lock is cleared only once all members are added. AlwaysExist skips locked types,
                // so this makes the finished type available for reuse.
                custType.Lock = false;
                return custType;
            }
        }
        /// <summary>
        /// Maps a basic type name to a generated type name, matching case-insensitively against the
        /// listed names.
        /// </summary>
        private string GetType(string sType)
        {
            string sResult = "";
            switch(sType.ToUpper())
            {
                case "BOOLEAN":
                case "INT8":
                case "INT16":
                case "INT24":
                case "INT32":
                case "INT64":
                case "INT128":
                case "INT8U":
                case "INT16U":
                case "INT24U":
                case "INT32U":
                case "FLOAT32":
                case "FLOAT64":
                case "QUALITY":
                case "TIMESTAMP":
                case "VISSTRING32":
                case "VISSTRING64":
                case "VISSTRING65":
                case "VISSTRING129":
                case "VISSTRING255":
                case "OCTET64":
                case "OCTET255":
                case "ENTRYTIME":
                case "UNICODE255":
                case "CHECK":
                case "OBJREF":
                    // The prefix is joined to sType as passed, not to its upper-case form, so
                    // "Int32" yields tyIEC61850C_AT_Int32.
                    sResult = "tyIEC61850C_AT_" + sType;
                    break;
                default:
                    // Any unlisted name, including an empty string, maps to the enumerated type.
                    sResult = "tyIEC61850C_AT_ENUMERATED";
                    break;
            }
            return sResult;
        }
        /// <summary>
        /// Returns the first unlocked type with the same number of members where every element is a
        /// CDataAttribute matched by some member, or null if there is none. Matching is by
        /// membership, so element order does not matter. An empty list matches the first unlocked
        /// type that has no members.
        /// </summary>
        private CCustomType AlwaysExist(List<IBaseElement> listOfElements, IBaseElement iParent)
        {
            foreach (CCustomType cCT in this)
            {
                if (listOfElements.Count == cCT.ListOfEntries.Count && !cCT.Lock)
                {
                    bool bEqual = true;
                    foreach (IBaseElement iElem in listOfElements)
                    {
                        if (iElem.GetType() == typeof(CDataAttribute))
                        {
                            // A member matches when its name equals the keyword-checked element
                            // name and both StructType and BasicType (held as OriginalType) are
                            // equal.
                            if (!cCT.ListOfEntries.Exists(delegate(CCustomTypeMember x){ return ((x.Name == CGlobal.CheckELREVIAKeyWords(iElem.Name )) && (x.StructType == (iElem as CDataAttribute).StructType) && (x.OriginalType == (iElem as CDataAttribute).BasicType)); }))
                            {
                                bEqual = false;
                                break;
                            }
                            // Names and types alone cannot tell nested structures apart. So when
                            // an element has children, the stored type's parent element and
                            // iParent must also have equal child trees.
                            if (CGlobal.cClientProject.HaveSubElements(iElem.ID) && !CompareElements(cCT.Element, iParent))
                            {
                                bEqual = false;
                                break;
                            }
                        }
                        else
                        {
                            // Any element that is not a CDataAttribute prevents reuse.
                            bEqual = false;
                            break;
                        }
                    }
                    if (bEqual)
                        return cCT;
                }
            }
            return null;
        }
        /// <summary>
        /// Compares two elements' child lists position by position, recursing into children that
        /// have their own children. Counts, order, names, basic types and struct types must all
        /// agree.
        /// </summary>
        private bool CompareElements(IBaseElement iElement1, IBaseElement iElement2)
        {
            bool bResult = true;
            // Cast throws InvalidCastException if any child is not a CDataAttribute.
            List<CDataAttribute> listChildElements1 = CGlobal.cClientProject.GetChildNodes(iElement1.ID).Cast<CDataAttribute>().ToList();
            List<CDataAttribute> listChildElements2 = CGlobal.cClientProject.GetChildNodes(iElement2.ID).Cast<CDataAttribute>().ToList();
            if (listChildElements1.Count != listChildElements2.Count)
            {
                bResult = false;
            }
            else
            {
                for(int i = 0; i < listChildElements1.Count; i++) 
                {
                    if (CGlobal.cClientProject.HaveSubElements(listChildElements1[i].ID))
                    {
                        if (!CompareElements(listChildElements1[i], listChildElements2[i]))
                        {
                            bResult = false;
                            break;
                        }
                    }
                    if (listChildElements1[i].Name != listChildElements2[i].Name || listChildElements1[i].BasicType != listChildElements2[i].BasicType || listChildElements1[i].StructType != listChildElements2[i].StructType)
                    {
                        bResult = false;
                        break;
                    }
                }
            }
            return bResult;
        }
    }
}
