/*
 * Holds one network variable of a functional profile, built from a JalriRia network variable,
 * copied from another instance, or read from XML attributes. The type is kept as an index and
 * scope until ResolveReferences looks it up in the profile's file, so Type stays null until that
 * call. Serialize writes the same attributes the XML constructor reads.
 */
using JalriRia;
using System;
using System.Xml;

namespace Galtarel.Gui.ResourceData
{
    public class NetworkVariable
    {
        public NetworkVariable(FunctionalProfile profile, JalriRia.NetworkVariable original)
        {
            Comment = original.Comment;
            FunctionalProfile = profile;
            IsMandatory = original.IsMandatory;
            Maximum = original.Maximum;
            MemberNumber = original.MemberNumber;
            Minimum = original.Minimum;
            Name = original.Name;
            ProgrammaticName = original.ProgrammaticName;
            // A missing type is recorded as index 0.
            TypeIndex = original.Type == null ? 0 : original.Type.Index;
            TypeScope = original.TypeScope;
        }

        /// <summary>
        /// Type is not copied; the copy gets its type from the new profile's file when
        /// ResolveReferences runs.
        /// </summary>
        public NetworkVariable(FunctionalProfile profile, NetworkVariable original)
        {
            Comment = original.Comment;
            FunctionalProfile = profile;
            IsMandatory = original.IsMandatory;
            Maximum = original.Maximum;
            MemberNumber = original.MemberNumber;
            Minimum = original.Minimum;
            Name = original.Name;
            ProgrammaticName = original.ProgrammaticName;
            TypeIndex = original.TypeIndex;
            TypeScope = original.TypeScope;
        }

        /// <summary>
        /// Reads from the reader's current element the attributes that Serialize writes.
        /// </summary>
        public NetworkVariable(FunctionalProfile functionalProfile, XmlReader xr)
        {
            FunctionalProfile = functionalProfile;
            IsMandatory = xr.ReadAttributeBool("IsMandatory");
            Maximum = xr.ReadAttributeString("Maximum");
            MemberNumber = xr.ReadAttributeInt32("MemberNumber");
            Minimum = xr.ReadAttributeString("Minimum");
            Name = xr.ReadAttributeString("Name");
            ProgrammaticName = xr.ReadAttributeString("ProgrammaticName");
            TypeIndex = xr.ReadAttributeInt32("TypeIndex");
            TypeScope = xr.ReadAttributeInt32("TypeScope");
        }

        public string Comment { get; private set; }

        /// <summary>
        /// Settable within the assembly, and ResolveReferences reaches the file through it, so
        /// changing it changes where the type is looked up.
        /// </summary>
        public FunctionalProfile FunctionalProfile { get; internal set; }

        public bool IsMandatory { get; private set; }

        public string Maximum { get; private set; }

        public int MemberNumber { get; private set; }

        public string Minimum { get; private set; }

        public string Name { get; private set; }

        public string ProgrammaticName { get; private set; }

        public NetworkVariableType Type { get; private set; }

        /// <summary>
        /// Index and scope together identify the type within the profile's file; they are only
        /// persisted and used for that lookup.
        /// </summary>
        private int TypeIndex { get; set; }

        private int TypeScope { get; set; }

        /// <summary>
        /// Must run once the profile's file can supply its types; until then Type is null.
        /// </summary>
        internal void ResolveReferences()
        {
            Type = FunctionalProfile.File.GetNetworkVariableType(TypeIndex, TypeScope);
        }

        internal void Serialize(XmlWriter xw)
        {
            xw.WriteStartElement("NetworkVariable");
            xw.WriteAttribute("IsMandatory", IsMandatory);
            xw.WriteAttribute("Maximum", Maximum);
            xw.WriteAttribute("MemberNumber", MemberNumber);
            xw.WriteAttribute("Minimum", Minimum);
            xw.WriteAttribute("Name", Name);
            xw.WriteAttribute("ProgrammaticName", ProgrammaticName);
            xw.WriteAttribute("TypeIndex", TypeIndex);
            xw.WriteAttribute("TypeScope", TypeScope);
            xw.WriteEndElement();
        }
    }
}
