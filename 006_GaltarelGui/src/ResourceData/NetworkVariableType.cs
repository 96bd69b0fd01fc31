using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using JalriRia;

namespace Galtarel.Gui.ResourceData
{
    public class NetworkVariableType
    {
        /// <summary>
        /// Constructor to use when cloning a top level type
        /// </summary>
        public NetworkVariableType(File file, JalriRia.NetworkVariableType original, NetworkVariableType parent)
        {
            File = file;
            this.BaseType = original.BaseType;
            this.BitOffset = original.BitOffset;
            // Children are cloned recursively with this new instance as their parent, so the copy
            // has its own subtree. ReferenceType and Enumeration are not copied; only their
            // indices and scopes are, so ResolveReferences must run on the copy.
            this.Children = new List<NetworkVariableType>(original.Children.Select(x => new NetworkVariableType(file, x, this)));
            this.Comment = original.Comment;
            this.Count = original.Count;
            this.FloatMaximum = original.FloatMaximum;
            this.FloatMinimum = original.FloatMinimum;
            this.Index = original.Index;
            this.IsArray = original.IsArray;
            this.IsFloat = original.IsFloat;
            this.IsInteger = original.IsInteger;
            this.IsScalar = original.IsScalar;
            this.IsInheritable = original.IsInheritable;
            this.Maximum = original.Maximum;
            this.Minimum = original.Minimum;
            this.Name = original.Name;
            this.NvtType = original.NvtType;
            this.Offset = original.Offset;
            this.Parent = parent;
            this.ProgrammaticName = original.ProgrammaticName;
            this.ScaleA = original.ScaleA;
            this.ScaleB = original.ScaleB;
            this.ScaleC = original.ScaleC;
            this.Signed = original.Signed;
            this.Size = original.Size;
            this.Unit = original.Unit;
            this.ReferenceIndex = original.ReferenceIndex;
            this.ReferenceScope = original.ReferenceScope;
            // The enumeration index and scope are copied only when an enumeration is set.
            // Otherwise both stay 0, which means no enumeration.
            if (original.Enumeration != null)
            {
                this.EnumerationIndex = original.Enumeration.EnumIndex;
                this.EnumerationScope = original.Enumeration.Scope;
            }
        }

        public NetworkVariableType(File file, NetworkVariableType original, NetworkVariableType parent)
        {
            File = file;
            this.BaseType = original.BaseType;
            this.BitOffset = original.BitOffset;
            // This has the same recursive deep copy of children as the other clone constructor,
            // with the copy as parent. References are copied as index and scope only.
            this.Children = new List<NetworkVariableType>(original.Children.Select(x => new NetworkVariableType(file, x, this)));
            this.Comment = original.Comment;
            this.Count = original.Count;
            this.FloatMaximum = original.FloatMaximum;
            this.FloatMinimum = original.FloatMinimum;
            this.Index = original.Index;
            this.IsArray = original.IsArray;
            this.IsFloat = original.IsFloat;
            this.IsInteger = original.IsInteger;
            this.IsScalar = original.IsScalar;
            this.IsInheritable = original.IsInheritable;
            this.Maximum = original.Maximum;
            this.Minimum = original.Minimum;
            this.Name = original.Name;
            this.NvtType = original.NvtType;
            this.Offset = original.Offset;
            this.Parent = parent;
            this.ProgrammaticName = original.ProgrammaticName;
            this.ScaleA = original.ScaleA;
            this.ScaleB = original.ScaleB;
            this.ScaleC = original.ScaleC;
            this.Signed = original.Signed;
            this.Size = original.Size;
            this.Unit = original.Unit;
            this.ReferenceIndex = original.ReferenceIndex;
            this.ReferenceScope = original.ReferenceScope;
            // If the original's Enumeration is still unresolved, its EnumerationIndex and
            // EnumerationScope are not carried over here, and the copy loses its enumeration link.
            if (original.Enumeration != null)
            {
                this.EnumerationIndex = original.Enumeration.EnumIndex;
                this.EnumerationScope = original.Enumeration.Scope;
            }
        }

        /// <summary>
        /// The reader must be positioned on a NetworkVariableType element. Enumeration and
        /// ReferenceType are not set here; they stay null until ResolveReferences runs.
        /// </summary>
        public NetworkVariableType(File file, XmlReader xr, NetworkVariableType parent)
        {
            File = file;
            Children = new List<NetworkVariableType>();
            this.BaseType = XmlWriterHelper.ReadAttributeString(xr, "BaseType");
            this.BitOffset = XmlWriterHelper.ReadAttributeInt32(xr, "BitOffset");
            this.Count = XmlWriterHelper.ReadAttributeInt32(xr, "Count");
            this.FloatMaximum = XmlWriterHelper.ReadAttributeDouble(xr, "FloatMaximum");
            this.FloatMinimum = XmlWriterHelper.ReadAttributeDouble(xr, "FloatMinimum");
            this.Index = XmlWriterHelper.ReadAttributeInt32(xr, "Index");
            this.IsArray = XmlWriterHelper.ReadAttributeBool(xr, "IsArray");
            this.IsFloat = XmlWriterHelper.ReadAttributeBool(xr, "IsFloat");
            this.IsInteger = XmlWriterHelper.ReadAttributeBool(xr, "IsInteger");
            this.IsScalar = XmlWriterHelper.ReadAttributeBool(xr, "IsScalar");
            this.IsInheritable = XmlWriterHelper.ReadAttributeBool(xr, "IsInheritable");
            this.Maximum = XmlWriterHelper.ReadAttributeInt32(xr, "Maximum");
            this.Minimum = XmlWriterHelper.ReadAttributeInt32(xr, "Minimum");
            this.Name = XmlWriterHelper.ReadAttributeString(xr, "Name");
            this.NvtType = XmlWriterHelper.ReadAttributeEnum<JalriRia.NvtType>(xr, "NvtType");
            this.Offset = XmlWriterHelper.ReadAttributeInt32(xr, "Offset");
            this.ProgrammaticName = XmlWriterHelper.ReadAttributeString(xr, "ProgrammaticName");
            this.ScaleA = XmlWriterHelper.ReadAttributeInt32(xr, "ScaleA");
            this.ScaleB = XmlWriterHelper.ReadAttributeInt32(xr, "ScaleB");
            this.ScaleC = XmlWriterHelper.ReadAttributeInt32(xr, "ScaleC");
            this.Signed = XmlWriterHelper.ReadAttributeBool(xr, "Signed");
            this.Size = XmlWriterHelper.ReadAttributeInt32(xr, "Size");
            this.Unit = XmlWriterHelper.ReadAttributeString(xr, "Unit");
            this.ReferenceIndex = XmlWriterHelper.ReadAttributeInt32(xr, "ReferenceIndex");
            this.ReferenceScope = XmlWriterHelper.ReadAttributeInt32(xr, "ReferenceScope");
            this.EnumerationIndex = XmlWriterHelper.ReadAttributeInt32(xr, "EnumerationIndex");
            this.EnumerationScope = XmlWriterHelper.ReadAttributeInt32(xr, "EnumerationScope");

            // The depth of this element is taken after reading the attributes. Any node at or
            // below this depth later on ends the child loop.
            int startDepth = xr.Depth;
            this.Parent = parent;
            xr.Read();
            // The loop reads only consecutive NetworkVariableType child elements. Any other
            // element name stops it and leaves the reader on that node.
            while ((xr.NodeType != XmlNodeType.EndElement) && (xr.Name == "NetworkVariableType"))
            {
                if ((xr.NodeType == XmlNodeType.EndElement))
                    break;

                // Returning here leaves the reader at the parent's level, so the caller continues
                // from there.
                if (xr.Depth <= startDepth)
                    return;
                this.Children.Add(new NetworkVariableType(file, xr, this));
                // This consumes the end tags left by nested children so the reader lands on the
                // next sibling or on this element's own end.
                while ((xr.Depth > startDepth) && (xr.NodeType == XmlNodeType.EndElement))
                {
                    xr.ReadEndElement();
                }
            }
        }

        public override string ToString()
        {
            return string.Format("NVT {0}, size {1}, {2} children", this.ProgrammaticName, this.Size, this.Children.Count);
        }

        /// <summary>
        /// The file that contains this NVT.
        /// </summary>
        public File File { get; internal set; }

        /// <summary>
        /// The base type.
        /// </summary>
        public string BaseType { get; private set; }

        /// <summary>
        /// The bit offset of this type (e.g., pointer to a bit in the NV)
        /// </summary>
        public int BitOffset { get; private set; }

        /// <summary>
        /// Child types.
        /// </summary>
        public List<NetworkVariableType> Children { get; private set; }

        /// <summary>
        /// Comments as given in the resource file.
        /// </summary>
        public string Comment { get; private set; }

        /// <summary>
        /// If this is a string or array, this is the number of elements.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// The enumeration associated with this type, or null if there is none.
        /// </summary>
        public Enumeration Enumeration { get; private set; }

        /// <summary>
        /// If IsFloat is true, maximum floating point value.
        /// </summary>
        public double FloatMaximum { get; private set; }

        /// <summary>
        /// If IsFloat is true, minimum floating point value.
        /// </summary>
        public double FloatMinimum { get; private set; }

        /// <summary>
        /// The index within other types in the file.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// True if type is an array.
        /// </summary>
        public bool IsArray { get; private set; }

        /// <summary>
        /// TRUE if this type is a floating type.
        /// </summary>
        public bool IsFloat { get; private set; }

        /// <summary>
        /// TRUE if this is an integer type.
        /// </summary>
        public bool IsInteger { get; private set; }

        /// <summary>
        /// True if this is a scalar type.
        /// </summary>
        public bool IsScalar { get; private set; }

        /// <summary>
        /// True if this is an inheritable type.
        /// </summary>
        public bool IsInheritable { get; private set; }

        /// <summary>
        /// If IsInteger is true, maximum integer value.
        /// </summary>
        public int Maximum { get; private set; }

        /// <summary>
        /// If IsInteger is true, mimimum integer value.
        /// </summary>
        public int Minimum { get; private set; }

        /// <summary>
        /// The name of this type (e.g., nciSetup).
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The primitive NMTOKEN type upon which this type is based (e.g., SNVT, UNVT, etc.)
        /// </summary>
        public JalriRia.NvtType NvtType { get; private set; }

        /// <summary>
        /// Offset into the containing type.
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// If this is child of something, this is the parent.
        /// </summary>
        public NetworkVariableType Parent { get; private set; }

        /// <summary>
        /// Programmatic name (e.g., nciSetup.send_total).
        /// </summary>
        public string ProgrammaticName { get; private set; }

        /// <summary>
        /// A scale factor that can vary from NV to NV.
        /// </summary>
        public int ScaleA { get; private set; }

        /// <summary>
        /// A scale factor that can vary from NV to NV.
        /// </summary>
        public int ScaleB { get; private set; }

        /// <summary>
        /// A scale factor that can vary from NV to NV.
        /// </summary>
        public int ScaleC { get; private set; }

        /// <summary>
        /// True if this signed.
        /// </summary>
        public bool Signed { get; private set; }

        /// <summary>
        /// The number of BITS consumed by this type.
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// The string representation of the unit in which this type is measured.
        /// </summary>
        public string Unit { get; private set; }

        /// <summary>
        /// Index of the referenced type; together with ReferenceScope, 0 means no reference.
        /// </summary>
        private int ReferenceIndex { get; set; }

        /// <summary>
        /// Indicates which file contains the reference.
        /// </summary>
        private int ReferenceScope { get; set; }

        /// <summary>
        /// If this type has a reference, this will point to the type to which the reference "links".  If
        /// this is non-null, then the type will not have any children, but the referenced type will.
        /// </summary>
        public NetworkVariableType ReferenceType { get; private set; }

        /// <summary>
        /// Index of the associated enumeration; together with EnumerationScope, 0 means no enumeration.
        /// </summary>
        private int EnumerationIndex { get; set; }

        /// <summary>
        /// Indicates which file contains the enumeration.
        /// </summary>
        private int EnumerationScope { get; set; }

        /// <summary>
        /// This must run after the whole file is loaded, because it looks up other types and
        /// enumerations through File by index and scope. Until then ReferenceType and Enumeration
        /// stay null.
        /// </summary>
        internal void ResolveReferences()
        {
            // A reference exists when either ReferenceIndex or ReferenceScope is nonzero; both
            // zero means none. If the lookup returns null, ReferenceType stays null and nothing is
            // added.
            if (ReferenceIndex != 0 || ReferenceScope != 0)
            {
                this.ReferenceType = File.GetNetworkVariableType(this.ReferenceIndex, this.ReferenceScope);
                if (this.ReferenceType != null)
                {
                    // The referenced type's children are added as the same instances, not copies,
                    // so their Parent still points at the referenced type. This is skipped when
                    // children already exist, so a type loaded with its own children keeps them.
                    if (this.Children.Count == 0)
                        this.Children.AddRange(ReferenceType.Children);
                }
            }

            if (EnumerationIndex != 0 || EnumerationScope != 0)
            {
                // The arguments are passed scope first, then index, which is the reverse of the
                // GetNetworkVariableType call above. Keep this order in step with
                // File.GetEnumeration.
                this.Enumeration = File.GetEnumeration(EnumerationScope, EnumerationIndex);
            }

            // This walks the children after any referenced children were added, so those
            // referenced children are resolved again here too.
            foreach (NetworkVariableType child in this.Children)
            {
                child.ResolveReferences();
            }
        }

        /// <summary>
        /// Returns a collection of corresponding top-level types.
        /// </summary>
        public IEnumerable<NetworkVariableType> GetTopLevelTypes()
        {
            // Only a type with no parent yields itself. Children and referenced types are followed
            // recursively. There is no guard against cycles or duplicates, so a type reached by
            // two paths is yielded twice.
            if (Parent == null) yield return this;
            if (ReferenceType != null)
            {
                foreach (var item in ReferenceType.GetTopLevelTypes())
                {
                    yield return item;
                }
            }
            foreach (var child in this.Children)
            {
                foreach (var item in child.GetTopLevelTypes())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Every attribute is written, including zero and default values, so the XML constructor
        /// can read back the full set.
        /// </summary>
        internal void Serialize(XmlWriter xw)
        {
            xw.WriteStartElement("NetworkVariableType");

            XmlWriterHelper.WriteAttribute(xw, "BaseType", this.BaseType);
            XmlWriterHelper.WriteAttribute(xw, "BitOffset", this.BitOffset);
            XmlWriterHelper.WriteAttribute(xw, "Count", this.Count);
            XmlWriterHelper.WriteAttribute(xw, "FloatMaximum", this.FloatMaximum);
            XmlWriterHelper.WriteAttribute(xw, "FloatMinimum", this.FloatMinimum);
            XmlWriterHelper.WriteAttribute(xw, "Index", this.Index);
            XmlWriterHelper.WriteAttribute(xw, "IsArray", this.IsArray);
            XmlWriterHelper.WriteAttribute(xw, "IsFloat", this.IsFloat);
            XmlWriterHelper.WriteAttribute(xw, "IsInteger", this.IsInteger);
            XmlWriterHelper.WriteAttribute(xw, "IsScalar", this.IsScalar);
            XmlWriterHelper.WriteAttribute(xw, "IsInheritable", this.IsInheritable);
            XmlWriterHelper.WriteAttribute(xw, "Maximum", this.Maximum);
            XmlWriterHelper.WriteAttribute(xw, "Minimum", this.Minimum);
            XmlWriterHelper.WriteAttribute(xw, "Name", this.Name);
            XmlWriterHelper.WriteAttribute(xw, "NvtType", this.NvtType);
            XmlWriterHelper.WriteAttribute(xw, "Offset", this.Offset);
            XmlWriterHelper.WriteAttribute(xw, "ProgrammaticName", this.ProgrammaticName);
            XmlWriterHelper.WriteAttribute(xw, "ScaleA", this.ScaleA);
            XmlWriterHelper.WriteAttribute(xw, "ScaleB", this.ScaleB);
            XmlWriterHelper.WriteAttribute(xw, "ScaleC", this.ScaleC);
            XmlWriterHelper.WriteAttribute(xw, "Signed", this.Signed);
            XmlWriterHelper.WriteAttribute(xw, "Size", this.Size);
            XmlWriterHelper.WriteAttribute(xw, "Unit", this.Unit);
            XmlWriterHelper.WriteAttribute(xw, "ReferenceIndex", this.ReferenceIndex);
            XmlWriterHelper.WriteAttribute(xw, "ReferenceScope", this.ReferenceScope);
            XmlWriterHelper.WriteAttribute(xw, "EnumerationIndex", this.EnumerationIndex);
            XmlWriterHelper.WriteAttribute(xw, "EnumerationScope", this.EnumerationScope);

            // Children are written only when the type has no reference. A referencing type gets
            // its children from the referenced type in ResolveReferences, so writing them here
            // would duplicate that subtree in the XML and make it unchanged on reload.
            if (ReferenceIndex == 0 && ReferenceScope == 0)
            {
                foreach (NetworkVariableType child in this.Children)
                {
                    child.Serialize(xw);
                }
            }

            xw.WriteEndElement();
        }
    }
}
