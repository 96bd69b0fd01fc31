using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace Galtarel.Gui.ResourceData
{
    /// <summary>
    /// Resource catalogue held by the control: the files read through the resource API, or the
    /// filtered copy that a saved interface carries in its XML.
    /// </summary>
    public class Catalog
    {
        private readonly List<File> _files = new List<File>();

        private Catalog()
        {
            Files = new ReadOnlyCollection<File>(_files);
        }

        /// <summary>
        /// Reads every file of the API catalogue, wraps it and resolves the references between them.
        /// </summary>
        public Catalog(JalriRia.Catalog original) : this()
        {
            original.ReadAll();
            _files.AddRange(original.OpenFiles.Select(f => new File(this, f)));
            ResolveReferences();
        }

        /// <summary>
        /// The reader must be positioned on the Catalog element written by <see cref="Serialize"/>.
        /// </summary>
        public Catalog(XmlReader xr) : this()
        {
            if (!xr.IsEmptyElement && xr.ReadToDescendant("File"))
            {
                while (xr.NodeType == XmlNodeType.Element && xr.Name == "File")
                {
                    _files.Add(new File(this, xr));
                    while (xr.NodeType == XmlNodeType.EndElement && xr.Name != "Catalog")
                    {
                        xr.ReadEndElement();
                    }
                }
            }
            ResolveReferences();
        }

        public ReadOnlyCollection<File> Files { get; private set; }

        public File GetTypeFile(string progId, int scope)
        {
            return GetFile(progId, scope, JalriRia.FileType.Type);
        }

        public File GetFptFile(string progId, int scope)
        {
            return GetFile(progId, scope, JalriRia.FileType.Fpt);
        }

        /// <summary>
        /// The file of the given kind at exactly this scope whose program id template matches
        /// progId at that scope, or null.
        /// </summary>
        private File GetFile(string progId, int scope, JalriRia.FileType type)
        {
            return _files.FirstOrDefault(f => f.FileType == type && f.Scope == scope && Range.Matches(f.ProgId, progId, scope));
        }

        /// <summary>
        /// Adds the items of other's files to the files of this catalogue (items here win); files
        /// this catalogue lacks are taken over.
        /// </summary>
        public void Merge(Catalog other)
        {
            if (other == null)
            {
                return;
            }
            foreach (File file in other.Files)
            {
                File own = _files.FirstOrDefault(f => f.FileType == file.FileType && f.Scope == file.Scope && f.ProgId == file.ProgId);
                if (own != null)
                {
                    own.Merge(file);
                }
                else
                {
                    file.Catalog = this;
                    _files.Add(file);
                }
            }
            ResolveReferences();
        }

        /// <summary>
        /// A new catalogue with only the needed profiles, types and enumerations.
        /// </summary>
        public Catalog Filter(IEnumerable<object> needed)
        {
            Catalog catalog = new Catalog();
            List<object> list = needed.ToList();
            catalog._files.AddRange(_files.Select(f => f.Filter(catalog, list)).Where(f => f != null));
            return catalog;
        }

        public void Serialize(XmlWriter xw)
        {
            xw.WriteStartElement("Catalog");
            foreach (File file in _files)
            {
                file.Serialize(xw);
            }
            xw.WriteEndElement();
        }

        private void ResolveReferences()
        {
            foreach (File file in _files)
            {
                file.ResolveReferences();
            }
        }
    }

    /// <summary>
    /// Scopes of resource files; scope 0 holds the standard (system) types.
    /// </summary>
    public static class NetworkVariableScope
    {
        public const int System = 0;
    }
}
