/*
 * Builds structured type definitions for generated code from the element tree in
 * CGlobal.cServerProject, and reuses an existing definition whenever an equivalent one has already
 * been built. GetCustomType walks a list of sibling elements and first asks AlwaysExist for a
 * matching unlocked type. Otherwise it appends a new type, recursing into elements that have
 * sub-elements and emitting ARRAY declarations for array attributes. A new type is created locked
 * and unlocked only after all its members are added, so recursive lookups cannot return a
 * half-built type. CompareElements checks that two subtrees have equal structure, and GetType maps
 * basic type names to type identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// The list holds every type in creation order; each new name gets the suffix Count + 1, so
    /// removing entries could let a later type reuse an existing name.
    /// </summary>
    internal class CCustomTypeList : List<CCustomType>
    {
        /// <summary>
        /// Returns a type describing listOfElements as the members of iParent. Example: with three
        /// types already in the list and no match found, the result is "tyIEC61850_AT_CustomType4",
        /// and nested types created during recursion take later numbers.
        /// </summary>
        public CCustomType GetCustomType(List<IBaseElement> listOfElements, IBaseElement iParent)
        {
            //Test, if the structure exist
            CCustomType pCustomType = AlwaysExist(listOfElements, iParent);            
            // A match is any unlocked type whose members and nested structure fit this element
            // list; returning it avoids emitting duplicate definitions.
            if (pCustomType != null)
                return pCustomType;
            //If not, we generate a new type
            pCustomType = new CCustomType("tyIEC61850_AT_CustomType" + (this.Count + 1).ToString(), true, iParent);                                                        
            //And we add it to the list
            this.Add(pCustomType);

            //and we generate the types
            List<IBaseElement> pChildNodes;
            bool bIsArrayIx;
            CCustomType pSubCustomType;
            // Each element adds exactly one member entry, in input order, on every branch below;
            // AlwaysExist relies on this when it compares counts.
            foreach (IBaseElement iElem in listOfElements)
            {
                // Elements without sub-elements take the else branch at the end, which casts them
                // to CDataAttribute, so such leaves are expected to be attributes.
                if (CGlobal.cServerProject.HaveSubElements(iElem.ID))
                {
                    //Check if the element is an array and contains subnodes
                    pChildNodes = GetChildNodes(iElem, iParent);
                    // Only a CDataAttribute whose AttributeType is Array takes the array path;
                    // every other element with children becomes a nested struct.
                    bIsArrayIx = false;
                    if (iElem.GetType() == typeof(CDataAttribute))
                        bIsArrayIx = ((CDataAttribute)iElem).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                    //If not, we call itself
                    if (bIsArrayIx == false)
                    {
                        // Recursion builds or reuses the type for the children, with iElem as
                        // their parent.
                        pSubCustomType = GetCustomType(pChildNodes, iElem);
                        // Attribute members carry the attribute's basic type, struct type and FC
                        // with no nested type link; other elements get empty strings and a
                        // backlink to the sub-type.
                        if (iElem.GetType() == typeof(CDataAttribute))
                            pCustomType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(iElem.Name),
                                                                                pSubCustomType.Type,
                                                                                ((CDataAttribute)iElem).BasicType,
                                                                                ((CDataAttribute)iElem).StructType,
                                                                                ((CDataAttribute)iElem).FC,
                                                                                ((CDataAttribute)iElem).StructType,
                                                                                iElem, null));
                        else
                            pCustomType.ListOfEntries.Add(new CCustomTypeMember(iElem.Name,
                                                                                pSubCustomType.Type,
                                                                                string.Empty,
                                                                                string.Empty,
                                                                                string.Empty,
                                                                                string.Empty,
                                                                                iElem, pSubCustomType));
                    }
                    else
                    {                        
                        string sValue = "0";
                        string sMinValue = "0";
                        //Search Arrayname
                        CDataAttribute vArrayIx = CGlobal.cServerProject.FindAll(x => x.IDParent == iElem.IDParent
                                                                                   && x.GetType() == typeof(CDataAttribute))
                                                                 .Cast<CDataAttribute>().ToList().Find(x => x.ArrayName.Split('|').Contains(iElem.Name));
                        // The bounds come from a sibling attribute (same IDParent) whose
                        // ArrayName, split on '|', contains this element's name. For example,
                        // ArrayName "a|b" matches an element named "b". If there is no such
                        // sibling, the element's own InitValue and ArrayMin are used.
                        if (vArrayIx != null)
                        {
                            // The upper bound is taken as the property string unchanged, so
                            // whatever text it holds goes straight into the ARRAY declaration.
                            sValue = vArrayIx.GetPropertyValueByName("Server_Attribute_ArrayCount");
                            int iMin = vArrayIx.ArrayMin;
                            sMinValue = iMin.ToString();
                        }
                        else
                        {
                            sValue = ((CDataAttribute)iElem).InitValue;
                            sMinValue = ((CDataAttribute)iElem).ArrayMin.ToString();
                        }

                        //Check, if first element contains subnodes
                        List<IBaseElement> vChildNodes = CGlobal.cServerProject.GetChildNodes(pChildNodes[0].ID);
                        // If the first child has its own children, the array holds a struct type.
                        // Example: bounds "0" and "9" with sub-type "tyIEC61850_AT_CustomType3"
                        // give "ARRAY [0..9] OF tyIEC61850_AT_CustomType3". Otherwise the array
                        // holds the mapped basic type of that child.
                        if (CGlobal.cServerProject.HaveSubElements(pChildNodes[0].ID))
                        {
                            //If yes - Generate type for it
                            pSubCustomType = GetCustomType(vChildNodes, pChildNodes[0]);
                            //Add an array type
                            pCustomType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(iElem.Name),
                                                                                "ARRAY ["
                                                                                + sMinValue
                                                                                + ".."
                                                                                + sValue
                                                                                + "] OF "
                                                                                + pSubCustomType.Type,
                                                                                ((CDataAttribute)iElem).BasicType,
                                                                                string.Empty,
                                                                                ((CDataAttribute)iElem).FC,
                                                                                ((CDataAttribute)iElem).StructType,
                                                                                iElem, pSubCustomType));
                        }                        
                        else
                            //If not - Add an array of the element                                                                     
                            pCustomType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(iElem.Name),
                                                                                "ARRAY ["
                                                                                + sMinValue
                                                                                + ".."
                                                                                + sValue
                                                                                + "] OF "
                                                                                + GetType(((CDataAttribute)pChildNodes[0]).BasicType),
                                                                                ((CDataAttribute)pChildNodes[0]).BasicType,
                                                                                string.Empty,
                                                                                ((CDataAttribute)pChildNodes[0]).FC,
                                                                                ((CDataAttribute)pChildNodes[0]).StructType,
                                                                                iElem,  null));
                        
                        // Both array branches have just added an entry, so Last() is that entry;
                        // it is marked as an array and keeps the upper bound string.
                        pCustomType.ListOfEntries.Last().IsArray = true;
                        pCustomType.ListOfEntries.Last().ArrayInitValue = sValue;
                    }
                }
                else
                    pCustomType.ListOfEntries.Add(new CCustomTypeMember(CGlobal.CheckELREVIAKeyWords(iElem.Name),
                                                                        GetType(((CDataAttribute)iElem).BasicType),
                                                                        ((CDataAttribute)iElem).BasicType,
                                                                        string.Empty,
                                                                        ((CDataAttribute)iElem).FC,
                                                                        ((CDataAttribute)iElem).StructType,
                                                                        iElem, null));
            }            
            // The type can be matched by later lookups only from this point on.
            pCustomType.Lock = false;
            return pCustomType;
        }

        /// <summary>
        /// Linear search for a reusable type. A candidate must be unlocked, have the same member
        /// count, and hold a member with matching adjusted name, StructType and original basic type
        /// for every element. For elements with sub-elements, the candidate's backlinked parent
        /// must also have children equal to iParent's. A list containing any non-attribute element
        /// never matches, so such lists always get a new type.
        /// </summary>
        private CCustomType AlwaysExist(List<IBaseElement> listOfElements, IBaseElement iParent)
        {
            bool bOK;
            foreach (CCustomType pCustomType in this)
            {
                // The count check is cheap and rules out candidates before the per-element member
                // search.
                if (listOfElements.Count == pCustomType.ListOfEntries.Count && pCustomType.Lock == false)
                {
                    bOK = true;
                    foreach (IBaseElement iElem in listOfElements)
                    {
                        if (iElem.GetType() == typeof(CDataAttribute))
                        {
                            // The name is compared after CheckELREVIAKeyWords because members are
                            // stored under the adjusted name; the raw name would not match.
                            if (pCustomType.ListOfEntries.Exists(x => x.Name == CGlobal.CheckELREVIAKeyWords(iElem.Name)
                                                                   && x.StructType == ((CDataAttribute)iElem).StructType
                                                                   && x.OriginalType == ((CDataAttribute)iElem).BasicType) == false)
                            {
                                bOK = false;
                                break;
                            }
                            else
                            {
                                // The subtrees compared are those of the two parents, so all
                                // siblings of iParent must match structurally, not only this
                                // element's children.
                                if (CGlobal.cServerProject.HaveSubElements(iElem.ID) && CompareElements(pCustomType.Element, iParent) == false)
                                {
                                    bOK = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            bOK = false;
                            break;
                        }
                    }
                    if (bOK)
                        return pCustomType;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the children of two elements pairwise by position, so the same children in a
        /// different order are unequal. All children are cast to CDataAttribute. When a child of
        /// the first element has sub-elements, the recursive comparison runs before the name,
        /// basic-type and struct-type check.
        /// </summary>
        private bool CompareElements(IBaseElement iElement1, IBaseElement iElement2)
        {
            bool bOK = true;
            List<CDataAttribute> vListOfChildNodes1 = CGlobal.cServerProject.GetChildNodes(iElement1.ID).Cast<CDataAttribute>().ToList();
            List<CDataAttribute> vListOfChildNodes2 = CGlobal.cServerProject.GetChildNodes(iElement2.ID).Cast<CDataAttribute>().ToList();
            //Check count
            if (vListOfChildNodes1.Count != vListOfChildNodes2.Count)
                bOK = false;
            else
            {
                for (int iIndex = 0; iIndex < vListOfChildNodes1.Count; iIndex++)
                {
                    //Check, if Element contains subnodes
                    if (CGlobal.cServerProject.HaveSubElements(vListOfChildNodes1[iIndex].ID))
                    {
                        //Call itself
                        if (!CompareElements(vListOfChildNodes1[iIndex], vListOfChildNodes2[iIndex]))
                        {
                            bOK = false;
                            break;
                        }
                    }
                    //Check name, basictype and structtype
                    if (vListOfChildNodes1[iIndex].Name != vListOfChildNodes2[iIndex].Name || vListOfChildNodes1[iIndex].BasicType != vListOfChildNodes2[iIndex].BasicType ||
                        vListOfChildNodes1[iIndex].StructType != vListOfChildNodes2[iIndex].StructType)
                    {
                        bOK = false;
                        break;
                    }
                }
            }
            return bOK;
        }

        /// <summary>
        /// Get the elrevia type
        /// </summary>
        /// <param name="sType"></param>
        /// <returns></returns>
        private string GetType(string sType)
        {
            string sResult = "";
            // Matching ignores case, but the result appends sType as given, so "Boolean" yields
            // "tyIEC61850_AT_Boolean". Any unlisted name, including an empty string, maps to the
            // ENUMERATED type.
            switch (sType.ToUpper())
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
                case "OBJREF":      sResult = "tyIEC61850_AT_" + sType; break;
                default: sResult = "tyIEC61850_AT_ENUMERATED"; break;
            }
            return sResult;
        }

        /// <summary>
        /// Returns the childnodes, when Arrayname is used
        /// </summary>
        /// <param name="iElem"></param>
        /// <param name="iParent"></param>
        /// <returns></returns>
        private List<IBaseElement> GetChildNodes(IBaseElement iElem, IBaseElement iParent)
        {
            // By default the element's own children are used.
            List<IBaseElement> pChildNodes = CGlobal.cServerProject.GetChildNodes(iElem.ID);

            // For ArrayIx attributes, the attributes under the parent's parent with the same
            // BasicType are scanned, and the one with the most children supplies the child list.
            // Example: own count 2 and candidates with 3 and 5 children select the one with 5.
            // Because the test is strictly greater, the first candidate found wins a tie.
            if (iElem.GetType() == typeof(CDataAttribute) && ((CDataAttribute)iElem).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
            {
                int iCount = CGlobal.cServerProject.GetChildNodes(iElem.ID).Count;
                // The search starts at iParent.IDParent, so siblings of the parent are included as
                // candidates.
                List<IBaseElement> vList = CGlobal.cServerProject.GetAllChildNodes(iParent.IDParent);
                // Non-attributes are removed first so the foreach cast to CDataAttribute succeeds.
                vList.RemoveAll(x => x.GetType() != typeof(CDataAttribute));
                foreach (CDataAttribute pAttri in vList)
                {
                    if (pAttri.BasicType == ((CDataAttribute)iElem).BasicType)
                    {
                        if (CGlobal.cServerProject.GetChildNodes(pAttri.ID).Count > iCount)
                        {
                            iCount = CGlobal.cServerProject.GetChildNodes(pAttri.ID).Count;
                            pChildNodes = CGlobal.cServerProject.GetChildNodes(pAttri.ID);
                        }
                    }
                }
            }
            return pChildNodes;
        }
    }

    /// <summary>
    /// A generated type definition: its name, its ordered members and the element whose children it
    /// was built from.
    /// </summary>
    class CCustomType
    {
        /// <summary>
        /// Type definition in Elrevia
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Containns a list of members
        /// </summary>
        public List<CCustomTypeMember> ListOfEntries { get; set; }
        /// <summary>
        /// Internal flag; Type cannot be mapped to another type
        /// </summary>
        public bool Lock { get; set; }
        /// <summary>
        /// Backlink to the Element
        /// </summary>
        public IBaseElement Element { get; set; }

        /// <summary>
        /// The argument is ignored and the result is always true.
        /// </summary>
        public bool CheckType(List<IBaseElement> listOfElements)
        {

            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sType"></param>
        /// <param name="xLock"></param>
        public CCustomType(string sType, bool xLock, IBaseElement iElement)
        {
            Type = sType;
            Lock = xLock;
            Element = iElement;
            // The member list starts empty and is filled by GetCustomType while Lock is true.
            ListOfEntries = new List<CCustomTypeMember>();
        }
    }

    /// <summary>
    /// One member line of a generated type, as written by GetCustomType.
    /// </summary>
    class CCustomTypeMember
    {
        /// <summary>
        /// Name of member in Elrevia
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Type of Member in Elrevia
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// OriginalBaseType
        /// <example>Example: "BasicType EntryTime"</example>
        /// </summary>
        public string OriginalType { get; set; }
        /// <summary>
        /// Description of the attribute
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// FC of the DataAttribute
        /// </summary>
        public string FC { get; set; }
        /// <summary>
        /// Structname
        /// </summary>
        public string StructType { get; set; }
        /// <summary>
        /// Flag, if Entry is an array
        /// </summary>
        public bool IsArray { get; set; }
        /// <summary>
        /// Array init
        /// </summary>
        public string ArrayInitValue { get; set; }
        /// <summary>
        /// Backlink to the Element
        /// </summary>
        public IBaseElement Element { get; set; }

        /// <summary>
        /// This is set for members backed by a nested struct (non-attribute children and arrays of
        /// structs). It is null for leaf attributes, attribute structs and arrays of basic types.
        /// </summary>
        public CCustomType CustomType { get; set; }

        /// <summary>
        /// IsArray stays false and ArrayInitValue null unless GetCustomType sets them after
        /// construction for array members.
        /// </summary>
        public CCustomTypeMember(string sName, string sType, string sOriginalType, string sDescription, string sFC, string sStructType, IBaseElement iElement, CCustomType cCustomType)
        {
            Name = sName;
            Type = sType;
            OriginalType = sOriginalType;
            Description = sDescription;
            FC = sFC;
            StructType = sStructType;
            Element = iElement;
            CustomType = cCustomType;
        }
    }
}
