/*
 * Holds one functional profile of a resource file: its identifying attributes, its network
 * variables and configuration properties as read-only lists, and its principal network variable. A
 * profile is built in one of three ways: by wrapping each member of a JalriRia profile, by copying
 * only those members of another profile that appear in a given set, or by reading a
 * FunctionalProfile XML element. After construction, File calls ResolveReferences, which points
 * every member back at this profile and resolves it. Serialize writes the same attribute names
 * that the XML constructor reads, then each network variable, then each configuration property.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Design;
using System.Linq;
using JalriRia;

namespace Galtarel.Gui.ResourceData
{
	/// <summary>Class that defines one feature of the functional block of any device.</summary>
	public class FunctionalProfile
	{
        public FunctionalProfile(File file , JalriRia.FunctionalProfile original)
		{
			File = file;

            // Each source member is wrapped in a new member owned by this profile, in source
            // order, so positions match the source list and the principal index below still
            // applies.
            List<NetworkVariable> nvs = original.NetworkVariables.Select(x=>new NetworkVariable(this,x)).ToList();
            NetworkVariables = new ReadOnlyCollection<NetworkVariable>(nvs);
            
            List<ConfigurationProperty> cps = original.ConfigurationProperties.Select(x=>new ConfigurationProperty(this,x)).ToList();
            ConfigurationProperties = new ReadOnlyCollection<ConfigurationProperty>(cps);

            Comment = original.Comment;
            Index = original.Index;
            Key = original.Key;
            Name = original.Name;
            PrincipalNetworkVariableIndex = original.PrincipalNetworkVariableIndex;
            // The principal is looked up by index with a range check. With five network variables,
            // index 2 gives the third one, while -1 or 5 leaves the principal null.
            PrincipalNetworkVariable = PrincipalNetworkVariableIndex >= 0 && PrincipalNetworkVariableIndex < NetworkVariables.Count
                                     ? NetworkVariables[PrincipalNetworkVariableIndex] : null;
            ProgrammaticName = original.ProgrammaticName;
            Inherits = original.Inherits;
		}

        public FunctionalProfile(File file , FunctionalProfile original , IEnumerable<object> needed)
		{
			File = file;

            // Keeps only the members that appear in needed, using the default object equality, and
            // copies each one into this profile; the principal index is still taken from the
            // original, while the principal is the copy of the original's principal.
            IEnumerable<NetworkVariable> nvs = original.NetworkVariables.Cast<object>().Intersect(needed).OfType<NetworkVariable>();
            // Intersect keeps the order of the original list and drops repeats, so each needed
            // member is copied only once. Entries of needed that are not members of the original
            // are ignored.
            List<NetworkVariable> nv = nvs.Select(x=>new NetworkVariable(this,x)).ToList();
            NetworkVariables = new ReadOnlyCollection<NetworkVariable>(nv);

            IEnumerable<ConfigurationProperty> cps = original.ConfigurationProperties.Cast<object>().Intersect(needed).OfType<ConfigurationProperty>();
            List<ConfigurationProperty> cp = cps.Select(x=>new ConfigurationProperty(this,x)).ToList();
            ConfigurationProperties = new ReadOnlyCollection<ConfigurationProperty>(cp);

            Comment = original.Comment;
			Index = original.Index;
			Key = original.Key;
			Name = original.Name;
            PrincipalNetworkVariableIndex = original.PrincipalNetworkVariableIndex;
            // The principal is null when the filter dropped it.
            PrincipalNetworkVariable = nv.ElementAtOrDefault(nvs.ToList().IndexOf(original.PrincipalNetworkVariable));
			ProgrammaticName = original.ProgrammaticName;
			Inherits = original.Inherits;
		}

#region Deserialization

        public FunctionalProfile(File file , XmlReader xr)
        {
            File = file;

            // These attribute names must match those written by Serialize, including "Principal"
            // for the principal index.
            Index = XmlWriterHelper.ReadAttributeInt32(xr, "Index");
            Inherits = XmlWriterHelper.ReadAttributeBool(xr, "Inherits");
            Key = XmlWriterHelper.ReadAttributeInt32(xr, "Key");
            Name = XmlWriterHelper.ReadAttributeString(xr, "Name");
            PrincipalNetworkVariableIndex = XmlWriterHelper.ReadAttributeInt32(xr, "Principal");
            ProgrammaticName = XmlWriterHelper.ReadAttributeString(xr, "ProgrammaticName");

            var nvs = new List<NetworkVariable>();
            // The read-only wrappers are created before the lists are filled. Because they wrap
            // the lists, they show every member the loop below adds.
            NetworkVariables = new ReadOnlyCollection<NetworkVariable>(nvs);
            var cps = new List<ConfigurationProperty>();
            ConfigurationProperties = new ReadOnlyCollection<ConfigurationProperty>(cps);

            // Moves from the FunctionalProfile start tag to its first child node.
            xr.Read();
            // Reading stops at the closing tag or at any node whose name is neither member
            // element. If the reader reports whitespace nodes, the loop stops at the first one.
            // Network variables and configuration properties may be interleaved, since the name is
            // checked for each element.
            while (xr.NodeType != XmlNodeType.EndElement && (xr.Name == "NetworkVariable" || xr.Name == "ConfigurationProperty"))
            {
                if (xr.Name == "NetworkVariable") nvs.Add(new NetworkVariable(this, xr));
                else cps.Add(new ConfigurationProperty(this, xr));
                xr.Read();
            }
        }
        #endregion

        public string Comment { get; private set; }
        public ReadOnlyCollection<ConfigurationProperty> ConfigurationProperties { get; private set; }
		public File File { get; internal set; }
		public int Index { get; private set; }
        public int Key { get; private set; }
        public string Name { get; private set; }
        public ReadOnlyCollection<NetworkVariable> NetworkVariables { get; private set; }
		public NetworkVariable PrincipalNetworkVariable { get; private set; }
		public int PrincipalNetworkVariableIndex { get; private set; }
		public string ProgrammaticName { get; private set; }
		public bool Inherits { get; private set; }

		/// <summary> called by File after all previously resolved data is read </summary>
		internal void ResolveReferences()
		{
			foreach (var nv in NetworkVariables)
			{
				// The owner is assigned before each member's own ResolveReferences call. All
				// network variables are resolved before any configuration property.
				nv.FunctionalProfile = this;
				nv.ResolveReferences();
			}
			foreach (var cp in ConfigurationProperties)
			{
				cp.FunctionalProfile = this;
				cp.ResolveReferences();
			}
		}

        #region fp serialization
		internal void Serialize(XmlWriter xw)
		{
            xw.WriteStartElement("FunctionalProfile");

            XmlWriterHelper.WriteAttribute(xw, "Index", Index);
            XmlWriterHelper.WriteAttribute(xw, "Inherits", Inherits);
            XmlWriterHelper.WriteAttribute(xw, "Key", Key);
            XmlWriterHelper.WriteAttribute(xw, "Name", Name);
            XmlWriterHelper.WriteAttribute(xw, "Principal", PrincipalNetworkVariableIndex);
            XmlWriterHelper.WriteAttribute(xw, "ProgrammaticName", ProgrammaticName);
            // Network variables are written before configuration properties, and the XML
            // constructor collects the two kinds into separate lists again.
            foreach (NetworkVariable nv in NetworkVariables)
                nv.Serialize(xw);
            foreach (ConfigurationProperty cp in ConfigurationProperties)
                cp.Serialize(xw);

            xw.WriteEndElement();
        }
        #endregion
    }
}
