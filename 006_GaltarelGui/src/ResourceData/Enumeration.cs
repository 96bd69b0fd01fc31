/*
 * Holds one enumeration type: its index, scope, tag and named raw values, tied to the File that
 * owns it. It is built either from a JalriRia.Enumeration or from XML. Serialize writes the same
 * element and attribute names that the XmlReader constructor reads.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;

namespace Galtarel.Gui.ResourceData
{
    public class Enumeration
    {
        public Enumeration(File file, JalriRia.Enumeration original)
        {
            this.EnumIndex = original.EnumIndex;
            this.File = file;
            this.Tag = original.Tag;
            this.Values = new ValueCollection();
            this.Scope = original.Scope;
            
            // Adding two values with the same programmatic name throws, because ValueCollection is
            // keyed by it.
            foreach (JalriRia.Enumeration.Value lmraValue in original.Values)
                this.Values.Add(new Value(lmraValue));
        }

        /// <summary>
        /// The reader must be on the Enumeration element, since its attributes are read before
        /// moving to the children.
        /// </summary>
        public Enumeration(File file, XmlReader xr)
        {
            this.File = file;

            this.EnumIndex = XmlWriterHelper.ReadAttributeInt32(xr, "Index");
            this.Scope = XmlWriterHelper.ReadAttributeInt32(xr, "Scope");
            this.Tag = XmlWriterHelper.ReadAttributeString(xr, "Tag");
            this.Values = new ValueCollection();

            xr.Read();
            // Reads consecutive Value elements with one Read each, and stops at the first end
            // element or differently named node, leaving the reader there.
            while (xr.NodeType != XmlNodeType.EndElement && xr.Name == "Value")
            {
                this.Values.Add(new Value(XmlWriterHelper.ReadAttributeString(xr, "Name"),
                    XmlWriterHelper.ReadAttributeString(xr, "ProgrammaticName"),
                    XmlWriterHelper.ReadAttributeInt32(xr, "RawValue")));

                xr.Read();
            }
        }

        public int EnumIndex { get; private set; }
        public File File { get; private set; }
        public string Tag { get; private set; }
        public ValueCollection Values { get; private set; }
        public int Scope { get; private set; }

        internal void Serialize(XmlWriter xw)
        {
            xw.WriteStartElement("Enumeration");

            XmlWriterHelper.WriteAttribute(xw, "Index", EnumIndex);
            XmlWriterHelper.WriteAttribute(xw, "Scope", Scope);
            XmlWriterHelper.WriteAttribute(xw, "Tag", Tag);

            foreach (Enumeration.Value value in Values)
            {
                xw.WriteStartElement("Value");
                XmlWriterHelper.WriteAttribute(xw, "Name", value.Name);
                XmlWriterHelper.WriteAttribute(xw, "ProgrammaticName", value.ProgrammaticName);
                XmlWriterHelper.WriteAttribute(xw, "RawValue", value.RawValue);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        /// <summary>
        /// Immutable once constructed; both constructors set all three properties.
        /// </summary>
        public class Value
        {
            public Value(JalriRia.Enumeration.Value original)
            {
                Name = original.Name;
                ProgrammaticName = original.ProgrammaticName;
                RawValue = original.RawValue;
            }

            public Value(string name, string programmaticName, int rawValue)
            {
                this.Name = name;
                this.ProgrammaticName = programmaticName;
                this.RawValue = rawValue;
            }

            public string Name { get; private set; }
            public string ProgrammaticName { get; private set; }
            public int RawValue { get; private set; }
        }

        /// <summary>
        /// Keyed by ProgrammaticName, so values can be looked up by it, and Add throws
        /// ArgumentException on a duplicate key.
        /// </summary>
        public class ValueCollection : KeyedCollection<string, Value>
        {
            protected override string GetKeyForItem(Value item)
            {
                return item.ProgrammaticName;
            }
        }
    }
}
