/*
 * Holds one resource file's header values and four lists (network variable types, configuration
 * property types, enumerations and functional profiles), built from a JalriRia.File, read from
 * XML, or made as a reduced copy. Type and profile lookups take an index and a scope, ask the
 * Catalog for the file that holds that scope, and pick the item by 1-based position or, when
 * IsFiltered is set, by the item's stored index; a failed lookup shows a MessageBox warning and
 * sets flags on both files. ResolveReferences makes this file the owner of each type and profile
 * and then lets each resolve its own references through these lookups. Filter and Merge produce
 * files whose positions no longer match indices, and Serialize writes the XML that the XmlReader
 * constructor reads back. ConfigurationProperty is one property of a functional profile and gets
 * its type through its profile's file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace Galtarel.Gui.ResourceData
{
    public class File
    {
        /// <summary>
        /// The type lookups return this for resource index 0 and after a failed lookup; because it
        /// is static, every File shares the same value.
        /// </summary>
        private static NetworkVariableType _variableNvt;
        /// <summary>
        /// The backing lists are wrapped, not copied, by the ReadOnlyCollection properties, so
        /// items that Merge and Filter add here show up through those properties.
        /// </summary>
        private List<NetworkVariableType> _configurationPropertyTypes = new List<NetworkVariableType>();

        private List<Enumeration> _enumerations = new List<Enumeration>();
        private List<FunctionalProfile> _functionalProfiles = new List<FunctionalProfile>();

        private List<NetworkVariableType> _networkVariableTypes = new List<NetworkVariableType>();

        /// <summary>
        /// Wraps each item of the source in this assembly's own type, with this file as owner, and
        /// keeps the source order; unfiltered lookups depend on that order because they read index
        /// n from position n-1.
        /// </summary>
        public File(Catalog catalog, JalriRia.File original)
        {
            Catalog = catalog;
            this.DataVersion = original.DataVersion;
            this.FileType = original.FileType;
            this.FormatVersion = original.FormatVersion;
            this.Locale = original.Locale;
            this.MajorVersion = original.MajorVersion;
            this.MatchMode = original.MatchMode;
            this.Path = original.Path;
            this.ProgId = original.ProgId;
            this.ReferenceId = original.ReferenceId;
            this.Scope = original.Scope;
            this.TimeStamp = original.TimeStamp;

            _enumerations =
                original.Enumerations.Select(x => new Enumeration(this, x)).ToList();
            _configurationPropertyTypes =
                original.ConfigurationPropertyTypes.Select(x => new NetworkVariableType(this, x, null)).ToList();
            _networkVariableTypes = original.NetworkVariableTypes.Select(x => new NetworkVariableType(this, x, null)).ToList();
            _functionalProfiles =
                original.FunctionalProfiles.Select(x => new FunctionalProfile(this, x)).ToList();

            // Must run after the lists are reassigned above, because each wrapper binds to the
            // list instance present at that moment; run earlier, the properties would wrap the
            // discarded initializer lists.
            InitCollections();
        }

        /// <summary>
        /// Copies only the header and leaves all four lists empty for Filter to fill. IsFiltered is
        /// set because a subset of items no longer sits at the position its index implies, so
        /// lookups have to match on the stored index.
        /// </summary>
        protected File(Catalog catalog, File original)
        {
            IsFiltered = true;
            Catalog = catalog;
            this.DataVersion = original.DataVersion;
            this.FileType = original.FileType;
            this.FormatVersion = original.FormatVersion;
            this.Locale = original.Locale;
            this.MajorVersion = original.MajorVersion;
            this.MatchMode = original.MatchMode;
            this.Path = original.Path;
            this.ProgId = original.ProgId;
            this.ReferenceId = original.ReferenceId;
            this.Scope = original.Scope;
            this.TimeStamp = original.TimeStamp;

            InitCollections();
        }

        private void InitCollections()
        {
            Enumerations = new ReadOnlyCollection<Enumeration>(_enumerations);
            ConfigurationPropertyTypes = new ReadOnlyCollection<NetworkVariableType>(_configurationPropertyTypes);
            NetworkVariableTypes = new ReadOnlyCollection<NetworkVariableType>(_networkVariableTypes);
            FunctionalProfiles = new ReadOnlyCollection<FunctionalProfile>(_functionalProfiles);
        }

        /// <summary>
        /// Reads the header attributes while the reader is on the File start tag, then up to four
        /// child sections. Each section is read only if it is the current element when its turn
        /// comes, in the order NetworkVariableTypes, ConfigurationPropertyTypes, Enumerations,
        /// FunctionalProfiles, which is the order Serialize writes them.
        /// </summary>
        public File(Catalog catalog, XmlReader xr)
        {
            Catalog = catalog;
            IsFiltered = XmlWriterHelper.ReadAttributeBool(xr, "IsFiltered");
            this.DataVersion = XmlWriterHelper.ReadAttributeVersion(xr, "DataVersion");
            this.FileType = XmlWriterHelper.ReadAttributeEnum<JalriRia.FileType>(xr, "FileType");
            this.FormatVersion = XmlWriterHelper.ReadAttributeVersion(xr, "FormatVersion");
            this.Locale = XmlWriterHelper.ReadAttributeInt32(xr, "Locale");
            this.MajorVersion = XmlWriterHelper.ReadAttributeInt32(xr, "MajorVersion");
            this.MatchMode = XmlWriterHelper.ReadAttributeInt32(xr, "MatchMode");
            this.Path = XmlWriterHelper.ReadAttributeString(xr, "Path");
            this.ProgId = XmlWriterHelper.ReadAttributeString(xr, "ProgId");
            this.ReferenceId = XmlWriterHelper.ReadAttributeString(xr, "ReferenceId");
            this.Scope = XmlWriterHelper.ReadAttributeInt32(xr, "Scope");
            this.TimeStamp = XmlWriterHelper.ReadAttributeDateTime(xr, "TimeStamp");

            xr.ReadStartElement("File"); // must be called for an element that has only attributes.
            if (xr.Name == "NetworkVariableTypes")
            {
                // ReadToDescendant moves onto the first item element, and the item constructor
                // reads it. The inner loop then consumes every end tag that follows the item,
                // which can include this section's own closing tag, and the outer loop goes on
                // while the reader sits on another item. The three sections below repeat this
                // pattern.
                if (xr.ReadToDescendant("NetworkVariableType"))
                {
                    while (xr.Name == "NetworkVariableType")
                    {
                        _networkVariableTypes.Add(new NetworkVariableType(this, xr, null));
                        while (xr.NodeType == XmlNodeType.EndElement)
                        {
                            xr.ReadEndElement();
                        }
                    }
                }
                // Consumes the section's closing tag when it is still pending after the items, so
                // the next section check sees the following element.
                if (xr.NodeType == XmlNodeType.EndElement)
                {
                    xr.ReadEndElement();
                }
            }

            if (xr.Name == "ConfigurationPropertyTypes")
            {
                if (xr.ReadToDescendant("NetworkVariableType"))
                {
                    while (xr.Name == "NetworkVariableType")
                    {
                        _configurationPropertyTypes.Add(new NetworkVariableType(this, xr, null));
                        while (xr.NodeType == XmlNodeType.EndElement)
                        {
                            xr.ReadEndElement();
                        }
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement)
                {
                    xr.ReadEndElement();
                }
            }

            if (xr.Name == "Enumerations")
            {
                if (xr.ReadToDescendant("Enumeration"))
                {
                    while (xr.Name == "Enumeration")
                    {
                        _enumerations.Add(new Enumeration(this, xr));
                        while (xr.NodeType == XmlNodeType.EndElement)
                        {
                            xr.ReadEndElement();
                        }
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement)
                {
                    xr.ReadEndElement();
                }
            }

            if (xr.Name == "FunctionalProfiles")
            {
                if (xr.ReadToDescendant("FunctionalProfile"))
                {
                    while (xr.Name == "FunctionalProfile")
                    {
                        _functionalProfiles.Add(new FunctionalProfile(this, xr));
                        while (xr.NodeType == XmlNodeType.EndElement)
                        {
                            xr.ReadEndElement();
                        }
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement)
                {
                    xr.ReadEndElement();
                }
            }

            InitCollections();
        }

        /// <summary>
        /// Chooses the lookup mode: when true, items are matched by Index or EnumIndex; when false,
        /// by 1-based position. It is set from XML, by the protected constructor and by Merge.
        /// </summary>
        public bool IsFiltered { get; private set; }

        public Catalog Catalog { get; internal set; }
        public Version DataVersion { get; private set; }
        public JalriRia.FileType FileType { get; private set; }
        public Version FormatVersion { get; private set; }
        public int Locale { get; private set; }
        public int MajorVersion { get; private set; }
        public int MatchMode { get; private set; }
        public string Path { get; private set; }
        public string ProgId { get; private set; }
        public string ReferenceId { get; private set; }
        public int Scope { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public ReadOnlyCollection<NetworkVariableType> ConfigurationPropertyTypes { get; private set; }
        public ReadOnlyCollection<Enumeration> Enumerations { get; private set; }
        public ReadOnlyCollection<FunctionalProfile> FunctionalProfiles { get; private set; }
        public ReadOnlyCollection<NetworkVariableType> NetworkVariableTypes { get; private set; }

        // is set to true when a resource in this file references a type index or type scope that cannot be found.
        public bool InvalidReferenceFound { get; private set; }

        // is set to true when another file references an item that cannot be found in this file.
        public bool InvalidReferenceToThisFile { get; private set; }

        /// <summary>
        /// Get the configuration property type corresponding to resourceIndex at scope,
        /// relative to this resource file.  The file identified by scope may
        /// not contain the item at resourceIndex; in that case a warning is shown.
        /// </summary>
        public NetworkVariableType GetConfigurationPropertyType(int resourceIndex, int scope)
        {
            // The target file is found through the Catalog using this file's ProgId and the scope.
            // When no file is found the method returns null and shows no warning. The mode is
            // chosen by this file's IsFiltered, not by that of the file found.
            File file = Catalog.GetTypeFile(ProgId, scope);
            if (file == null)
            {
                return null;
            }
            if (IsFiltered)
            {
                if (resourceIndex == 0)
                {
                    return _variableNvt;
                }

                // Index 0 was handled above, so this matches only real items by their stored
                // Index; a miss falls through to the warning.
                NetworkVariableType cp = file.ConfigurationPropertyTypes.FirstOrDefault(cpt => cpt.Index == resourceIndex);
                if (cp != null)
                {
                    return cp;
                }
            }
            else if (resourceIndex <= file.ConfigurationPropertyTypes.Count)
            {
                // Worked example with three CP types in the file: index 3 returns element [2],
                // index 0 returns the shared type, and index 4 fails the test above and reaches
                // the warning.
                return resourceIndex == 0 ? _variableNvt : file.ConfigurationPropertyTypes[resourceIndex - 1];
            }
            // Reached when a filtered search finds no match or when an unfiltered index is beyond
            // the count. A modal box is shown, both this file and the target file are flagged, and
            // the shared type is returned in place of null.
            System.Windows.Forms.MessageBox.Show(
                string.Format(
                    "Warning: Resource file {0} references CP index {1} at scope {2}, which cannot be found.", ProgId,
                    resourceIndex, scope));
            InvalidReferenceFound = true;
            file.InvalidReferenceToThisFile = true;
            return _variableNvt;
        }

        /// <summary>
        ///  Looks up the enumeration in this file when the scope matches; otherwise asks the
        ///  <see cref="Catalog"/> for the <see cref="File"/> of that scope and delegates the search to it.
        /// </summary>
        public Enumeration GetEnumeration(int scope, int index)
        {
            if (scope == Scope)
            {
                // With a matching scope: unfiltered, index 1 returns Enumerations[0]; filtered, an
                // unmatched index returns null. Unlike the type lookups, no warning is shown and
                // no flag is set.
                return IsFiltered ? Enumerations.FirstOrDefault(enm => enm.EnumIndex == index) : Enumerations[index - 1];
            }

            // The other file is called with the same scope, so its own Scope and IsFiltered decide
            // whether it searches itself or delegates again.
            File file = Catalog.GetTypeFile(ProgId, scope);
            return file == null ? null : file.GetEnumeration(scope, index);
        }

        /// <summary>
        /// Get the NetworkVariableType corresponding to resourceIndex at scope,
        /// relative to this resource file.  The file identified by scope may
        /// not contain the item at resourceIndex; in that case a warning is shown.
        /// </summary>
        public NetworkVariableType GetNetworkVariableType(int resourceIndex, int scope)
        {
            // Follows the same path as GetConfigurationPropertyType but searches
            // NetworkVariableTypes. For example, with two types, index 2 returns element [1] and
            // index 3 gives the warning.
            File file = Catalog.GetTypeFile(ProgId, scope);
            if (file == null)
            {
                return null;
            }
            if (IsFiltered)
            {
                if (resourceIndex == 0)
                {
                    return _variableNvt;
                }

                NetworkVariableType nvt = file.NetworkVariableTypes.FirstOrDefault(n => n.Index == resourceIndex);
                if (nvt != null)
                {
                    return nvt;
                }
            }
            else if (resourceIndex <= file.NetworkVariableTypes.Count)
            {
                return resourceIndex == 0 ? _variableNvt : file.NetworkVariableTypes[resourceIndex - 1];
            }
            System.Windows.Forms.MessageBox.Show(
                string.Format(
                    "Warning: Resource file {0} references type index {1} at scope {2}, which cannot be found.", ProgId,
                    resourceIndex, scope));
            InvalidReferenceFound = true;
            file.InvalidReferenceToThisFile = true;
            return _variableNvt;
        }

        public FunctionalProfile GetFunctionalProfile(int resourceIndex, int scope)
        {
            // Uses GetFptFile, not GetTypeFile, to find the target file. In filtered mode there is
            // no index-0 case, so index 0 matches only a profile whose stored Index is 0.
            File file = Catalog.GetFptFile(ProgId, scope);
            if (IsFiltered)
            {
                FunctionalProfile fpt = file.FunctionalProfiles.FirstOrDefault(fp => fp.Index == resourceIndex);
                if (fpt != null)
                {
                    return fpt;
                }
            }
            else if (resourceIndex > 0 && resourceIndex <= file.FunctionalProfiles.Count)
            {
                // Unlike the type lookups there is no index-0 case here; index 0 falls through to
                // the warning.
                return file.FunctionalProfiles[resourceIndex - 1];
            }

            // On failure the result is null, not a shared fallback, so callers of this method have
            // to handle null.
            System.Windows.Forms.MessageBox.Show(
                string.Format(
                    "Warning: Resource file {0} references FPT index {1} at scope {2}, which cannot be found.", ProgId,
                    resourceIndex, scope));
            InvalidReferenceFound = true;
            file.InvalidReferenceToThisFile = true;
            return null;
        }

        /// <summary>
        /// Only a file with the same ProgId is merged in; any other file is ignored without notice.
        /// On a duplicate index the item already here is kept. For example, indices 1 and 2 here
        /// merged with 2 and 3 there add only index 3.
        /// </summary>
        public void Merge(File file)
        {
            if (file.ProgId != ProgId)
            {
                return;
            }

            _networkVariableTypes.AddRange(
                file.NetworkVariableTypes.Where(n => !NetworkVariableTypes.Any(nv => nv.Index == n.Index)));
            _configurationPropertyTypes.AddRange(
                file.ConfigurationPropertyTypes.Where(
                    c => !ConfigurationPropertyTypes.Any(cp => cp.Index == c.Index)));
            _enumerations.AddRange(file.Enumerations.Where(e => !Enumerations.Any(en => en.EnumIndex == e.EnumIndex)));
            _functionalProfiles.AddRange(
                file.FunctionalProfiles.Where(f => !FunctionalProfiles.Any(fp => fp.Index == f.Index)));
            // Appended items break the match between position and index, so lookups switch to
            // index matching.
            IsFiltered = true;
        }

        /// <summary>
        /// Sets the owner of each type and profile to this file before it resolves them, because
        /// items added by Merge still point at the file they came from. Enumerations are not part
        /// of this pass.
        /// </summary>
        internal void ResolveReferences()
        {
            foreach (NetworkVariableType nvt in NetworkVariableTypes.Concat(ConfigurationPropertyTypes))
            {
                nvt.File = this;
                nvt.ResolveReferences();
            }
            foreach (FunctionalProfile fpt in FunctionalProfiles)
            {
                fpt.File = this;
                fpt.ResolveReferences();
            }
        }

        /// <summary>
        /// Intersect keeps the items of this file that also appear in needed, using the items'
        /// equality and dropping duplicates.
        /// </summary>
        internal File Filter(Catalog catalog, IEnumerable<object> needed)
        {
            // All code flows assuming that file objects are immutable, so the filtered
            // result is a new file object.  It is dropped when nothing in it is needed.
            File file = new File(catalog, this);
            // Both network variable types and configuration property types are taken from the same
            // NetworkVariableType entries in needed. Each kept item is copied with the new file as
            // owner.
            file._networkVariableTypes.AddRange(
                NetworkVariableTypes.Intersect(needed.OfType<NetworkVariableType>())
                    .Select(x => new NetworkVariableType(file, x, null)));
            file._configurationPropertyTypes.AddRange(
                ConfigurationPropertyTypes.Intersect(needed.OfType<NetworkVariableType>())
                    .Select(x => new NetworkVariableType(file, x, null)));
            // Enumerations are added as the same objects, not copies, so they still report their
            // original owner.
            file._enumerations.AddRange(Enumerations.Intersect(needed.OfType<Enumeration>()));
            // Each profile copy also receives needed, together with the new file as owner.
            file._functionalProfiles.AddRange(
                FunctionalProfiles.Intersect(needed.OfType<FunctionalProfile>())
                    .Select(x => new FunctionalProfile(file, x, needed)));

            return (file.NetworkVariableTypes.Count == 0 && file.ConfigurationPropertyTypes.Count == 0 &&
                    file.Enumerations.Count == 0 && file.FunctionalProfiles.Count == 0)
                ? null
                : file;
        }

        /// <summary>
        /// Writes the header attributes, then each non-empty section in the order the XML
        /// constructor reads them. Empty sections are left out, which that constructor accepts
        /// because each section is optional there.
        /// </summary>
        internal void Serialize(XmlWriter xw)
        {
            xw.WriteStartElement("File");
            XmlWriterHelper.WriteAttribute(xw, "IsFiltered", IsFiltered);
            XmlWriterHelper.WriteAttribute(xw, "DataVersion", DataVersion);
            XmlWriterHelper.WriteAttribute(xw, "FileType", FileType);
            XmlWriterHelper.WriteAttribute(xw, "FormatVersion", FormatVersion);
            XmlWriterHelper.WriteAttribute(xw, "Locale", Locale);
            XmlWriterHelper.WriteAttribute(xw, "MajorVersion", MajorVersion);
            XmlWriterHelper.WriteAttribute(xw, "MatchMode", MatchMode);
            XmlWriterHelper.WriteAttribute(xw, "Path", Path);
            XmlWriterHelper.WriteAttribute(xw, "ProgId", ProgId);
            XmlWriterHelper.WriteAttribute(xw, "ReferenceId", ReferenceId);
            XmlWriterHelper.WriteAttribute(xw, "Scope", Scope);
            XmlWriterHelper.WriteAttribute(xw, "TimeStamp", TimeStamp);
 
            if (NetworkVariableTypes.Count > 0)
            {
                xw.WriteStartElement("NetworkVariableTypes");
                foreach (NetworkVariableType nvt in NetworkVariableTypes)
                {
                    nvt.Serialize(xw);
                }
                xw.WriteEndElement();
            }

            if (ConfigurationPropertyTypes.Count > 0)
            {
                xw.WriteStartElement("ConfigurationPropertyTypes");
                foreach (NetworkVariableType nvt in ConfigurationPropertyTypes)
                {
                    nvt.Serialize(xw);
                }
                xw.WriteEndElement();
            }

            if (Enumerations.Count > 0)
            {
                xw.WriteStartElement("Enumerations");
                foreach (Enumeration enm in Enumerations)
                {
                    enm.Serialize(xw);
                }
                xw.WriteEndElement();
            }

            if (FunctionalProfiles.Count > 0)
            {
                xw.WriteStartElement("FunctionalProfiles");
                foreach (FunctionalProfile fpt in FunctionalProfiles)
                {
                    fpt.Serialize(xw);
                }
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        public override string ToString()
        {
            // Only the file-name part of Path is shown, not the folder.
            return String.Format("{0} file ({1}, {2})", FileType, System.IO.Path.GetFileName(Path), ProgId);
        }
    }

    /// <summary>
    /// Holds one configuration property of a functional profile. The type is kept as an index and
    /// scope and becomes an object only when ResolveReferences runs.
    /// </summary>
    public class ConfigurationProperty
    {
        public ConfigurationProperty(FunctionalProfile profile, JalriRia.ConfigurationProperty original)
        {
            // AppliesTo is taken by 1-based position from the profile's NetworkVariables, so that
            // list must already be filled. With three variables, index 2 gives element [1]; index
            // 0 or 5 gives null.
            AppliesTo = ((original.AppliesToIndex == 0) || (original.AppliesToIndex > profile.NetworkVariables.Count))
                            ? null
                            : profile.NetworkVariables[original.AppliesToIndex - 1];
            AppliesToIndex = original.AppliesToIndex;
            Comment = original.Comment;
            FunctionalProfile = profile;
            IsMandatory = original.IsMandatory;
            Maximum = original.Maximum;
            Minimum = original.Minimum;
            Name = original.Name;
            ProgrammaticName = original.ProgrammaticName;
            // A property with no source type gets index 0, which the CP lookup later maps to the
            // shared type.
            TypeIndex = original.Type == null ? 0 : original.Type.Index;
            TypeScope = original.TypeScope;
        }

        /// <summary>
        /// Used when a profile is copied. AppliesTo is looked up again in the given profile's own
        /// NetworkVariables rather than copied from the original, so it follows that profile's
        /// list.
        /// </summary>
        public ConfigurationProperty(FunctionalProfile profile, ConfigurationProperty original)
        {
            AppliesTo = ((original.AppliesToIndex == 0) || (original.AppliesToIndex > profile.NetworkVariables.Count))
                            ? null
                            : profile.NetworkVariables[original.AppliesToIndex - 1];
            AppliesToIndex = original.AppliesToIndex;
            Comment = original.Comment;
            FunctionalProfile = profile;
            IsMandatory = original.IsMandatory;
            Maximum = original.Maximum;
            Minimum = original.Minimum;
            Name = original.Name;
            ProgrammaticName = original.ProgrammaticName;
            TypeIndex = original.TypeIndex;
            TypeScope = original.TypeScope;
        }

        /// <summary>
        /// Reads the attributes that Serialize writes; the reader must be on the
        /// ConfigurationProperty element.
        /// </summary>
        public ConfigurationProperty(FunctionalProfile functionalProfile, XmlReader xr)
        {
            FunctionalProfile = functionalProfile;

            AppliesToIndex = XmlWriterHelper.ReadAttributeInt32(xr, "AppliesToIndex");
            IsMandatory = XmlWriterHelper.ReadAttributeBool(xr, "IsMandatory");
            Maximum = XmlWriterHelper.ReadAttributeString(xr, "Maximum");
            Minimum = XmlWriterHelper.ReadAttributeString(xr, "Minimum");
            Name = XmlWriterHelper.ReadAttributeString(xr, "Name");
            ProgrammaticName = XmlWriterHelper.ReadAttributeString(xr, "ProgrammaticName");
            TypeIndex = XmlWriterHelper.ReadAttributeInt32(xr, "TypeIndex");
            TypeScope = XmlWriterHelper.ReadAttributeInt32(xr, "TypeScope");
        }

        public NetworkVariable AppliesTo { get; private set; }
        public int AppliesToIndex { get; private set; }
        public string Comment { get; private set; }
        public FunctionalProfile FunctionalProfile { get; internal set; }
        public bool IsMandatory { get; private set; }
        public string Maximum { get; private set; }
        public string Minimum { get; private set; }
        public string Name { get; private set; }
        public string ProgrammaticName { get; private set; }
        /// <summary>
        /// Stays null until ResolveReferences runs.
        /// </summary>
        public NetworkVariableType Type { get; private set; }

        /// <summary>
        /// Index and scope are kept so that Type can be resolved later and so that Serialize can
        /// write them back.
        /// </summary>
        private int TypeIndex { get; set; }
        private int TypeScope { get; set; }

        internal void ResolveReferences()
        {
            // Needs FunctionalProfile.File to be set; File.ResolveReferences sets each profile's
            // File before calling that profile's ResolveReferences.
            Type = FunctionalProfile.File.GetConfigurationPropertyType(TypeIndex, TypeScope);
        }

    /// <summary>
    /// Writes the index and scope, not the resolved Type, so a property read back from XML needs
    /// ResolveReferences again before its Type is available.
    /// </summary>
    internal void Serialize(XmlWriter xw)
    {
        xw.WriteStartElement("ConfigurationProperty");
        XmlWriterHelper.WriteAttribute(xw, "AppliesToIndex", AppliesToIndex);
        XmlWriterHelper.WriteAttribute(xw, "IsMandatory", IsMandatory);
        XmlWriterHelper.WriteAttribute(xw, "Maximum", Maximum);
        XmlWriterHelper.WriteAttribute(xw, "Minimum", Minimum);
        XmlWriterHelper.WriteAttribute(xw, "Name", Name);
        XmlWriterHelper.WriteAttribute(xw, "ProgrammaticName", ProgrammaticName);
        XmlWriterHelper.WriteAttribute(xw, "TypeIndex", TypeIndex);
        XmlWriterHelper.WriteAttribute(xw, "TypeScope", TypeScope);
        xw.WriteEndElement();
    }
}
}
