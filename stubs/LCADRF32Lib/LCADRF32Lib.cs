// Stand-in for the LonMark resource-file COM library LCADRF32Lib (LdrfCatalogClass and the
// ILdrf* interfaces), which 011 JalriRia calls. It has only the members JalriRia calls. The binary
// LonMark resource formats are out of reach, so it reads a catalogue directory of small text files
// made for it (see CatalogueFile below). Every call returns an error code (0 = none), as JalriRia expects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LCADRF32Lib
{
    public interface ILdrfGeneral2
    {
        int GetFileHdrInfo(int handle, out int flags, out string description, out string creatorText, out string url, out int value1, out int value2, out int value3, out int value4);
        int OpenFile(string path, int fileType, int majorVersion, int checkCrc, out int handle);
        int GetFileVersion(int handle, out int majorFormat, out int minorFormat, out int majorData, out int minorData, out int year, out int month, out int day, out int hours, out int minutes, out int seconds, out int scope, out string uniqueId);
        int CloseFile(int handle);
        int GetEnumMemberCount(int handle, out int count);
        int GetEnumMemberByIndex(int handle, int index, out int value, out string name, out int resourceScope, out int resourceId);
        int GetFPTInherit(int handle, int fptIndex, out int inherits);
        int GetFPTNVMemberNumber(int handle, int fptIndex, int nvIndex, out int memberNumber);
        int GetScalarInvalidValue(int treeHandle, out int hasInvalidValue, out int invalidValue);
    }

    public interface ILdrfMiscFns1
    {
        int GetDRFAPIVersion(out int major, out int minor, out int revision);
        int GetDRFAPIErrorString(int errorCode, out string text);
        int GetDoubleFloatDetails(int treeHandle, out double minimum, out double maximum);
    }

    public interface ILdrfTypes
    {
        int GetTypeFileInfo(int handle, out int isDevice, out int useProfiles, out int fptFile, out int maxAssocDevices, out int progId, out int model, out int basicPerformanceTarget, out int advancedPerformanceTarget, out int profileType, out int sendHeartbeatMinimum, out int sendHeartbeatMaximum, out int receiveHeartbeatMinimum, out int receiveHeartbeatMaximum, out int reserved, out int nvtCount, out int cptCount, out int enumSetCount);
        int SelectEnumSet(int handle, int index, out string tag, out string headerFile);
        int GetNVT(int handle, int index, out int treeHandle);
        int GetCPT(int handle, int index, out int treeHandle, out int isInheritable, out string name, out string description, out string details);
    }

    public interface ILdrfLangResource
    {
        int GetLangFileInfo(int handle, out int locale, out int stringCount);
        int GetResourceString(int handle, int index, out string value);
    }

    public interface ILdrfTypeTree
    {
        int ScanTypeTree(int treeHandle, out int nodeCount, out int depth);
        int ReadTypeTreeNode(int treeHandle, out int nvtType, out int offset, out int level, out string progName, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int unitIndex, out int unitScope);
        int GetScalarDetails(int treeHandle, out int minimum, out int maximum, out int scaleA, out int scaleB, out int scaleC);
        int GetEnumDetails(int treeHandle, out int enumIndex, out int enumScope, out int minimum, out int maximum);
        int GetArrayDetails(int treeHandle, int dimension, out int count);
        int GetStructUnionDetails(int treeHandle, out int count);
        int GetBitfieldDetails(int treeHandle, out int count, out int bitOffset, out int signed, out int minimum, out int maximum, out int scaleA, out int scaleB, out int scaleC);
        int GetFloatDetails(int treeHandle, out float minimum, out float maximum);
        int GetReferenceDetails(int treeHandle, out int referenceScope, out int referenceIndex);
    }

    public interface ILdrfFuncProf
    {
        int GetFPTFileInfo(int handle, out int isDevice, out int profileType, out int type, out int useProfiles, out int model, out int progId, out int sendHeartbeatMinimum, out int sendHeartbeatMaximum, out int receiveHeartbeatMinimum, out int receiveHeartbeatMaximum, out int reserved1, out int reserved2, out int reserved3, out int reserved4, out int fptCount);
        int GetFPT(int handle, int index, out int key, out string progName, out int descIndex, out int descScope, out int makerNameIndex, out int makerNameScope, out int mandatoryNvCount, out int optionalNvCount, out int mandatoryCpCount, out int optionalCpCount, out int principalNv);
        int GetFPTNV(int handle, int fptIndex, int nvIndex, out string progName, out int mandatory, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int typeScope, out int typeIndex, out int dirPollServ, out string minimum, out string maximum);
        int GetFPTCP(int handle, int fptIndex, int cpIndex, out int appliesTo, out string progName, out int mandatory, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int typeScope, out int typeIndex, out int modifyArray, out string defaultValue, out string minimum, out string maximum);
    }

    /// <summary>Error codes, numbered as JalriRia.Error numbers them.</summary>
    internal static class Err
    {
        public const int None = 0, Param = 1, FileType = 2, NotFound = 4, Sys = 6, NotCatalog = 16, NotResource = 17,
            NotType = 18, NotFpt = 19, NodeRead = 22, NotSelected = 24, NoMoreNodes = 25;
        public static readonly string[] Texts =
        {
            "No error", "Invalid parameter", "Wrong file type", "CRC error", "Not found", "Invalid file information",
            "System error", "Truncated", "Stale catalog", "Version error", "Format version error", "New file", "Write error",
            "No access", "Full", "Duplicate", "Not a catalog", "Not a language resource file", "Not a type file",
            "Not a functional profile file", "Not a format file", "Type tree error", "Incomplete (node read)", "Sequence error",
            "Nothing selected", "No more nodes", "Internal error", "Not implemented", "String service error", "Empty record"
        };
    }

    /// <summary>Handles shared by catalogues, files and type trees, as the library hands them out.</summary>
    internal static class Handles
    {
        private static readonly Dictionary<int, object> Objects = new Dictionary<int, object>();
        private static int _next = 1;
        public static int Add(object o) { lock (Objects) { Objects[_next] = o; return _next++; } }
        public static T Get<T>(int handle) where T : class { lock (Objects) { return Objects.TryGetValue(handle, out object o) ? o as T : null; } }
        public static void Remove(int handle) { lock (Objects) { Objects.Remove(handle); } }
    }

    /// <summary>One node of a type tree: "kind progName key=value ...".</summary>
    internal class TypeNode
    {
        public static readonly string[] Kinds = { "unknown", "schar", "uchar", "sshort", "ushort", "slong", "ulong", "enum", "array", "struct", "union", "bitf", "float", "squad", "ref", "uquad", "double" };
        public int Kind;
        public int Level;
        public string ProgName;
        public Dictionary<string, string> Values = new Dictionary<string, string>();
        public int Int(string key) { return Values.TryGetValue(key, out string s) ? int.Parse(s, CultureInfo.InvariantCulture) : 0; }
        public double Real(string key) { return Values.TryGetValue(key, out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : 0; }
        public string Text(string key) { return Values.TryGetValue(key, out string s) ? s : ""; }
    }

    /// <summary>
    /// A resource file of the catalogue, in the text form made for this stand-in. Lines ("#" starts a comment):
    /// <code>
    /// progid 00:00:00:00:00:00:00:00     program id template      scope 0      scope (0..6)
    /// version 1.0 / format 1.0 / date 2020-01-01 / description text
    /// string &lt;index&gt; &lt;text&gt;                      (language files, *.eng)
    /// enum &lt;index&gt; &lt;tag&gt; [header]  then "  member &lt;value&gt; &lt;name&gt; [desc=N]"   (type files, *.typ)
    /// nvt|cpt &lt;index&gt; [inherit=1]  then the type tree, one node a line, indented two spaces a level:
    ///   "  &lt;kind&gt; &lt;progName&gt; desc= comment= unit= scope= min= max= a= b= c= invalid= count= offset= bitoffset= signed= enum= enumscope= refscope= refindex="
    /// fpt &lt;key&gt; &lt;progName&gt; [desc=N inherits=1 principal=N]   (profile files, *.fpt), then
    ///   "  nv &lt;member&gt; &lt;progName&gt; mandatory=1 type=N typescope=0 desc=N comment=N dir=0 min= max="
    ///   "  cp &lt;progName&gt; mandatory=1 appliesto=N type=N typescope=0 desc=N comment=N array=0 default= min= max="
    /// </code>
    /// Type indexes with no entry read as a single node of the unknown kind (an empty record).
    /// </summary>
    internal class CatalogueFile
    {
        public string Path;
        public int FileType;
        public string ProgId = "00:00:00:00:00:00:00:00";
        public int Scope;
        public string Description = "", RefId = "";
        public Version DataVersion = new Version(1, 0), FormatVersion = new Version(1, 0);
        public DateTime Date = new DateTime(2000, 1, 1);
        public int Locale = 0x656e6700;
        public Dictionary<int, string> Strings = new Dictionary<int, string>();
        public Dictionary<int, Tuple<string, string, List<TypeNode>>> Enums = new Dictionary<int, Tuple<string, string, List<TypeNode>>>();
        public Dictionary<int, TypeNode> NvtHeads = new Dictionary<int, TypeNode>(), CptHeads = new Dictionary<int, TypeNode>();
        public Dictionary<int, List<TypeNode>> Nvts = new Dictionary<int, List<TypeNode>>(), Cpts = new Dictionary<int, List<TypeNode>>();
        public List<TypeNode> Fpts = new List<TypeNode>();
        public List<List<TypeNode>> FptNvs = new List<List<TypeNode>>(), FptCps = new List<List<TypeNode>>();
        public int SelectedEnum;

        public static int TypeOf(string path)
        {
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".eng": return 2;
                case ".typ": return 3;
                case ".fpt": return 4;
                case ".fmt": return 5;
                default: return 0;
            }
        }

        private static TypeNode ParseNode(string[] words, int first)
        {
            TypeNode node = new TypeNode();
            for (int i = first; i < words.Length; i++)
            {
                int eq = words[i].IndexOf('=');
                if (eq > 0) node.Values[words[i].Substring(0, eq)] = words[i].Substring(eq + 1);
                else if (node.ProgName == null) node.ProgName = words[i];
            }
            return node;
        }

        public static CatalogueFile Read(string path)
        {
            CatalogueFile file = new CatalogueFile { Path = path, FileType = TypeOf(path), RefId = System.IO.Path.GetFileName(path) };
            List<TypeNode> nodes = null, nvs = null, cps = null;
            List<TypeNode> members = null;
            foreach (string raw in System.IO.File.ReadAllLines(path))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int indent = raw.Length - raw.TrimStart().Length;
                string line = raw.Trim();
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string rest = line.Length > words[0].Length ? line.Substring(words[0].Length).Trim() : "";
                if (indent > 0)
                {
                    if (members != null && words[0] == "member")
                    {
                        TypeNode m = ParseNode(words, 3);
                        m.Values["value"] = words[1];
                        m.ProgName = words[2];
                        members.Add(m);
                    }
                    else if (nvs != null && words[0] == "nv")
                    {
                        TypeNode nv = ParseNode(words, 2);
                        nv.Values["member"] = words[1];
                        nvs.Add(nv);
                    }
                    else if (cps != null && words[0] == "cp") cps.Add(ParseNode(words, 1));
                    else if (nodes != null)
                    {
                        TypeNode node = ParseNode(words, 1);
                        node.Kind = Array.IndexOf(TypeNode.Kinds, words[0]);
                        if (node.Kind < 0) throw new FormatException(path + ": unknown node kind " + words[0]);
                        node.Level = indent / 2 - 1;
                        nodes.Add(node);
                    }
                    continue;
                }
                nodes = null; nvs = null; cps = null; members = null;
                switch (words[0])
                {
                    case "progid": file.ProgId = rest; break;
                    case "scope": file.Scope = int.Parse(rest); break;
                    case "description": file.Description = rest; break;
                    case "version": file.DataVersion = new Version(rest); break;
                    case "format": file.FormatVersion = new Version(rest); break;
                    case "date": file.Date = DateTime.Parse(rest, CultureInfo.InvariantCulture); break;
                    case "string":
                        file.Strings[int.Parse(words[1])] = rest.Substring(words[1].Length).Trim();
                        break;
                    case "enum":
                        members = new List<TypeNode>();
                        file.Enums[int.Parse(words[1])] = Tuple.Create(words[2], words.Length > 3 ? words[3] : "", members);
                        break;
                    case "nvt":
                    case "cpt":
                        nodes = new List<TypeNode>();
                        TypeNode head = ParseNode(words, 2);
                        (words[0] == "nvt" ? file.Nvts : file.Cpts)[int.Parse(words[1])] = nodes;
                        (words[0] == "nvt" ? file.NvtHeads : file.CptHeads)[int.Parse(words[1])] = head;
                        break;
                    case "fpt":
                        TypeNode fpt = ParseNode(words, 2);
                        fpt.Values["key"] = words[1];
                        file.Fpts.Add(fpt);
                        file.FptNvs.Add(nvs = new List<TypeNode>());
                        file.FptCps.Add(cps = new List<TypeNode>());
                        break;
                    default:
                        throw new FormatException(path + ": unknown line " + line);
                }
            }
            return file;
        }

        public List<TypeNode> Tree(bool cpt, int index)
        {
            Dictionary<int, List<TypeNode>> trees = cpt ? Cpts : Nvts;
            return trees.TryGetValue(index, out List<TypeNode> nodes) ? nodes : new List<TypeNode> { new TypeNode { ProgName = "" } };
        }
    }

    internal class TypeTree
    {
        public List<TypeNode> Nodes;
        public int Position;
        public TypeNode Last { get { return Position > 0 && Position <= Nodes.Count ? Nodes[Position - 1] : null; } }
    }

    internal class CatalogueState
    {
        public List<string> Directories = new List<string>();
        public List<string> AddedFiles = new List<string>(), RemovedFiles = new List<string>();
        public Dictionary<int, List<CatalogueFile>> Files = new Dictionary<int, List<CatalogueFile>>();

        public void Scan()
        {
            Files.Clear();
            for (int type = 0; type <= 5; type++) Files[type] = new List<CatalogueFile>();
            IEnumerable<string> paths = Directories.Where(Directory.Exists)
                .SelectMany(d => Directory.GetFiles(d).OrderBy(f => f, StringComparer.Ordinal)).Concat(AddedFiles)
                .Where(p => !RemovedFiles.Contains(p) && CatalogueFile.TypeOf(p) != 0).Distinct();
            foreach (string path in paths)
            {
                CatalogueFile file = CatalogueFile.Read(path);
                Files[file.FileType].Add(file);
            }
        }

        /// <summary>
        /// Program id "FM:MM:MM:CC:CC:UU:TT:NN": which hex digits a scope compares
        /// (0 none, 1 device class, 2 class and usage, 3 manufacturer, 4 to 6 manufacturer and class, usage, model).
        /// </summary>
        public static bool Matches(string template, string progId, int scope)
        {
            string t = (template ?? "").Replace(":", ""), p = (progId ?? "").Replace(":", "");
            if (t.Length != 16 || p.Length != 16) return scope == 0;
            List<int> digits = new List<int>();
            if (scope >= 3) digits.AddRange(Enumerable.Range(1, 5));
            if (scope == 1 || scope == 2 || scope >= 4) digits.AddRange(Enumerable.Range(6, 4));
            if (scope == 2 || scope >= 5) digits.AddRange(Enumerable.Range(10, 2));
            if (scope == 6) digits.AddRange(Enumerable.Range(14, 2));
            return digits.All(i => char.ToUpperInvariant(t[i]) == char.ToUpperInvariant(p[i]));
        }
    }

    /// <summary>The catalogue object: a list of directories and the resource files in them.</summary>
    public class LdrfCatalogClass
    {
        private static CatalogueState State(int handle) { return Handles.Get<CatalogueState>(handle); }

        public int OpenCatalog(string directory, int readOnly, out int handle)
        {
            handle = 0;
            if (!Directory.Exists(directory)) return Err.NotCatalog;
            CatalogueState state = new CatalogueState();
            state.Directories.Add(directory);
            state.Scan();
            handle = Handles.Add(state);
            return Err.None;
        }

        public int GetCatalogInfo(int handle, out int stale, out int dirCount, out int langFileCount, out int typeFileCount, out int fptFileCount, out int formatFileCount)
        {
            CatalogueState s = State(handle);
            stale = dirCount = langFileCount = typeFileCount = fptFileCount = formatFileCount = 0;
            if (s == null) return Err.Param;
            dirCount = s.Directories.Count;
            langFileCount = s.Files[2].Count;
            typeFileCount = s.Files[3].Count;
            fptFileCount = s.Files[4].Count;
            formatFileCount = s.Files[5].Count;
            return Err.None;
        }

        public int CatalogGetDir(int handle, int index, out string directory)
        {
            CatalogueState s = State(handle);
            directory = null;
            if (s == null || index < 1 || index > s.Directories.Count) return Err.Param;
            directory = s.Directories[index - 1];
            return Err.None;
        }

        public int CatalogAddDir(int handle, string path)
        {
            CatalogueState s = State(handle);
            if (s == null || !Directory.Exists(path)) return Err.NotFound;
            if (!s.Directories.Contains(path)) s.Directories.Add(path);
            return Err.None;
        }

        public int CatalogRmvDir(int handle, string path)
        {
            CatalogueState s = State(handle);
            return s != null && s.Directories.Remove(path) ? Err.None : Err.NotFound;
        }

        public int CatalogAddFile(int handle, string path)
        {
            CatalogueState s = State(handle);
            if (s == null || !System.IO.File.Exists(path)) return Err.NotFound;
            if (CatalogueFile.TypeOf(path) == 0) return Err.FileType;
            s.RemovedFiles.Remove(path);
            s.AddedFiles.Add(path);
            return Err.None;
        }

        public int CatalogRmvFile(int handle, string path)
        {
            CatalogueState s = State(handle);
            if (s == null) return Err.Param;
            s.AddedFiles.Remove(path);
            s.RemovedFiles.Add(path);
            return Err.None;
        }

        public int CatalogRefresh(int handle)
        {
            CatalogueState s = State(handle);
            if (s == null) return Err.Param;
            s.Scan();
            return Err.None;
        }

        public int CloseCatalog(int handle)
        {
            Handles.Remove(handle);
            return Err.None;
        }

        public int SearchCatalog(int handle, string progId, int scope, int fileType, int locale, out string fileName, out int formatVersion, out int dataVersion)
        {
            CatalogueState s = State(handle);
            fileName = null;
            formatVersion = dataVersion = 0;
            if (s == null) return Err.Param;
            CatalogueFile file = s.Files.Where(f => fileType == 0 || f.Key == fileType).SelectMany(f => f.Value)
                .FirstOrDefault(f => f.Scope == scope && CatalogueState.Matches(f.ProgId, progId, scope)
                                     && (f.FileType != 2 || locale == 0 || f.Locale == locale));
            if (file == null) return Err.NotFound;
            fileName = file.Path;
            formatVersion = file.FormatVersion.Major * 256 + file.FormatVersion.Minor;
            dataVersion = file.DataVersion.Major * 256 + file.DataVersion.Minor;
            return Err.None;
        }

        public int CatalogGetFile(int handle, int fileType, int index, out int matchMode, out string progId, out int directoryIndex, out int major, out int minor, out int locale, out string fileName)
        {
            CatalogueState s = State(handle);
            matchMode = directoryIndex = major = minor = locale = 0;
            progId = fileName = null;
            if (s == null || !s.Files.TryGetValue(fileType, out List<CatalogueFile> files) || index < 1 || index > files.Count) return Err.Param;
            CatalogueFile file = files[index - 1];
            matchMode = file.Scope;
            progId = file.ProgId;
            string dir = System.IO.Path.GetDirectoryName(file.Path);
            directoryIndex = s.Directories.IndexOf(dir) + 1;
            if (directoryIndex == 0)
            {
                s.Directories.Add(dir);
                directoryIndex = s.Directories.Count;
            }
            major = file.DataVersion.Major;
            minor = file.DataVersion.Minor;
            locale = file.Locale;
            fileName = file.Path;
            return Err.None;
        }
    }

    /// <summary>Opened files: header, version, enum sets, inherited profiles.</summary>
    public class LdrfGeneral2Class : ILdrfGeneral2
    {
        internal static CatalogueFile File(int handle) { return Handles.Get<CatalogueFile>(handle); }

        public int GetFileHdrInfo(int handle, out int flags, out string description, out string creatorText, out string url, out int value1, out int value2, out int value3, out int value4)
        {
            flags = value1 = value2 = value3 = value4 = 0;
            creatorText = url = "";
            CatalogueState catalogue = Handles.Get<CatalogueState>(handle);
            CatalogueFile file = File(handle);
            description = catalogue != null ? "Resource catalogue " + string.Join(";", catalogue.Directories) : file?.Description;
            return description == null ? Err.Param : Err.None;
        }

        public int OpenFile(string path, int fileType, int majorVersion, int checkCrc, out int handle)
        {
            handle = 0;
            if (!System.IO.File.Exists(path)) return Err.NotFound;
            CatalogueFile file = CatalogueFile.Read(path);
            if (fileType != 0 && file.FileType != fileType) return Err.FileType;
            handle = Handles.Add(file);
            return Err.None;
        }

        public int GetFileVersion(int handle, out int majorFormat, out int minorFormat, out int majorData, out int minorData, out int year, out int month, out int day, out int hours, out int minutes, out int seconds, out int scope, out string uniqueId)
        {
            CatalogueFile f = File(handle);
            majorFormat = minorFormat = majorData = minorData = year = month = day = hours = minutes = seconds = scope = 0;
            uniqueId = null;
            if (f == null) return Err.Param;
            majorFormat = f.FormatVersion.Major; minorFormat = f.FormatVersion.Minor;
            majorData = f.DataVersion.Major; minorData = f.DataVersion.Minor;
            year = f.Date.Year; month = f.Date.Month; day = f.Date.Day;
            hours = f.Date.Hour; minutes = f.Date.Minute; seconds = f.Date.Second;
            scope = f.Scope;
            uniqueId = f.RefId;
            return Err.None;
        }

        public int CloseFile(int handle)
        {
            Handles.Remove(handle);
            return Err.None;
        }

        public int GetEnumMemberCount(int handle, out int count)
        {
            CatalogueFile f = File(handle);
            count = 0;
            if (f == null || !f.Enums.ContainsKey(f.SelectedEnum)) return Err.NotSelected;
            count = f.Enums[f.SelectedEnum].Item3.Count;
            return Err.None;
        }

        public int GetEnumMemberByIndex(int handle, int index, out int value, out string name, out int resourceScope, out int resourceId)
        {
            CatalogueFile f = File(handle);
            value = resourceScope = resourceId = 0;
            name = null;
            if (f == null || !f.Enums.ContainsKey(f.SelectedEnum)) return Err.NotSelected;
            List<TypeNode> members = f.Enums[f.SelectedEnum].Item3;
            if (index < 1 || index > members.Count) return Err.Param;
            TypeNode m = members[index - 1];
            value = m.Int("value");
            name = m.ProgName;
            resourceScope = m.Values.ContainsKey("scope") ? m.Int("scope") : f.Scope;
            resourceId = m.Int("desc");
            return Err.None;
        }

        public int GetFPTInherit(int handle, int fptIndex, out int inherits)
        {
            CatalogueFile f = File(handle);
            inherits = 0;
            if (f == null || fptIndex < 1 || fptIndex > f.Fpts.Count) return Err.Param;
            inherits = f.Fpts[fptIndex - 1].Int("inherits");
            return Err.None;
        }

        public int GetFPTNVMemberNumber(int handle, int fptIndex, int nvIndex, out int memberNumber)
        {
            CatalogueFile f = File(handle);
            memberNumber = 0;
            if (f == null || fptIndex < 1 || fptIndex > f.Fpts.Count || nvIndex < 1 || nvIndex > f.FptNvs[fptIndex - 1].Count) return Err.Param;
            memberNumber = f.FptNvs[fptIndex - 1][nvIndex - 1].Int("member");
            return Err.None;
        }

        public int GetScalarInvalidValue(int treeHandle, out int hasInvalidValue, out int invalidValue)
        {
            TypeNode node = Handles.Get<TypeTree>(treeHandle)?.Last;
            hasInvalidValue = invalidValue = 0;
            if (node == null) return Err.NotSelected;
            hasInvalidValue = node.Values.ContainsKey("invalid") ? 1 : 0;
            invalidValue = node.Int("invalid");
            return Err.None;
        }
    }

    public class LdrfMiscFns1Class : ILdrfMiscFns1
    {
        public int GetDRFAPIVersion(out int major, out int minor, out int revision)
        {
            Version v = typeof(LdrfMiscFns1Class).Assembly.GetName().Version;
            major = v.Major; minor = v.Minor; revision = v.Build;
            return Err.None;
        }

        public int GetDRFAPIErrorString(int errorCode, out string text)
        {
            text = errorCode >= 0 && errorCode < Err.Texts.Length ? Err.Texts[errorCode] : null;
            return text == null ? Err.Param : Err.None;
        }

        public int GetDoubleFloatDetails(int treeHandle, out double minimum, out double maximum)
        {
            TypeNode node = Handles.Get<TypeTree>(treeHandle)?.Last;
            minimum = node?.Real("min") ?? 0;
            maximum = node?.Real("max") ?? 0;
            return node == null ? Err.NotSelected : Err.None;
        }
    }

    public class LdrfTypesClass : ILdrfTypes
    {
        public int GetTypeFileInfo(int handle, out int isDevice, out int useProfiles, out int fptFile, out int maxAssocDevices, out int progId, out int model, out int basicPerformanceTarget, out int advancedPerformanceTarget, out int profileType, out int sendHeartbeatMinimum, out int sendHeartbeatMaximum, out int receiveHeartbeatMinimum, out int receiveHeartbeatMaximum, out int reserved, out int nvtCount, out int cptCount, out int enumSetCount)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            isDevice = useProfiles = fptFile = maxAssocDevices = progId = model = basicPerformanceTarget = advancedPerformanceTarget = 0;
            profileType = sendHeartbeatMinimum = sendHeartbeatMaximum = receiveHeartbeatMinimum = receiveHeartbeatMaximum = reserved = 0;
            nvtCount = cptCount = enumSetCount = 0;
            if (f == null) return Err.Param;
            if (f.FileType != 3) return Err.NotType;
            nvtCount = f.Nvts.Keys.DefaultIfEmpty(0).Max();
            cptCount = f.Cpts.Keys.DefaultIfEmpty(0).Max();
            enumSetCount = f.Enums.Keys.DefaultIfEmpty(0).Max();
            return Err.None;
        }

        public int SelectEnumSet(int handle, int index, out string tag, out string headerFile)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            tag = headerFile = null;
            if (f == null || !f.Enums.ContainsKey(index)) return Err.NotFound;
            f.SelectedEnum = index;
            tag = f.Enums[index].Item1;
            headerFile = f.Enums[index].Item2;
            return Err.None;
        }

        public int GetNVT(int handle, int index, out int treeHandle)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            treeHandle = 0;
            if (f == null) return Err.Param;
            treeHandle = Handles.Add(new TypeTree { Nodes = f.Tree(false, index) });
            return Err.None;
        }

        public int GetCPT(int handle, int index, out int treeHandle, out int isInheritable, out string name, out string description, out string details)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            treeHandle = isInheritable = 0;
            name = description = details = "";
            if (f == null) return Err.Param;
            List<TypeNode> nodes = f.Tree(true, index);
            treeHandle = Handles.Add(new TypeTree { Nodes = nodes });
            isInheritable = f.CptHeads.TryGetValue(index, out TypeNode head) ? head.Int("inherit") : 0;
            name = nodes[0].ProgName;
            f.Strings.TryGetValue(nodes[0].Int("desc"), out description);
            description = description ?? "";
            return Err.None;
        }
    }

    public class LdrfLangResourceClass : ILdrfLangResource
    {
        public int GetLangFileInfo(int handle, out int locale, out int stringCount)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            locale = stringCount = 0;
            if (f == null) return Err.Param;
            locale = f.Locale;
            stringCount = f.Strings.Keys.DefaultIfEmpty(-1).Max() + 1;
            return Err.None;
        }

        /// <summary>Type and profile files hold no strings: code 17 sends the caller on to the language file.</summary>
        public int GetResourceString(int handle, int index, out string value)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            value = null;
            if (f == null) return Err.Param;
            if (f.FileType != 2) return Err.NotResource;
            return f.Strings.TryGetValue(index, out value) ? Err.None : Err.NotFound;
        }
    }

    /// <summary>Type trees: ReadTypeTreeNode walks the nodes depth-first; the detail getters read the node read last.</summary>
    public class LdrfTypeTreeClass : ILdrfTypeTree
    {
        private static TypeNode Last(int treeHandle) { return Handles.Get<TypeTree>(treeHandle)?.Last; }

        public int ScanTypeTree(int treeHandle, out int nodeCount, out int depth)
        {
            TypeTree tree = Handles.Get<TypeTree>(treeHandle);
            nodeCount = depth = 0;
            if (tree == null) return Err.Param;
            tree.Position = 0;
            nodeCount = tree.Nodes.Count;
            depth = tree.Nodes.Select(n => n.Level + 1).DefaultIfEmpty(0).Max();
            return Err.None;
        }

        public int ReadTypeTreeNode(int treeHandle, out int nvtType, out int offset, out int level, out string progName, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int unitIndex, out int unitScope)
        {
            TypeTree tree = Handles.Get<TypeTree>(treeHandle);
            nvtType = offset = level = descIndex = descScope = commentIndex = commentScope = unitIndex = unitScope = 0;
            progName = null;
            if (tree == null) return Err.Param;
            if (tree.Position >= tree.Nodes.Count) return Err.NoMoreNodes;
            TypeNode node = tree.Nodes[tree.Position++];
            nvtType = node.Kind;
            offset = node.Int("offset");
            level = node.Level;
            progName = node.ProgName;
            descIndex = node.Int("desc");
            commentIndex = node.Int("comment");
            unitIndex = node.Int("unit");
            descScope = commentScope = unitScope = node.Int("scope");
            return Err.NodeRead;
        }

        public int GetScalarDetails(int treeHandle, out int minimum, out int maximum, out int scaleA, out int scaleB, out int scaleC)
        {
            TypeNode n = Last(treeHandle);
            minimum = n?.Int("min") ?? 0; maximum = n?.Int("max") ?? 0;
            scaleA = n == null ? 0 : n.Values.ContainsKey("a") ? n.Int("a") : 1;
            scaleB = n?.Int("b") ?? 0; scaleC = n?.Int("c") ?? 0;
            return n == null ? Err.NotSelected : Err.None;
        }

        public int GetEnumDetails(int treeHandle, out int enumIndex, out int enumScope, out int minimum, out int maximum)
        {
            TypeNode n = Last(treeHandle);
            enumIndex = n?.Int("enum") ?? 0; enumScope = n?.Int("enumscope") ?? 0;
            minimum = n?.Int("min") ?? 0; maximum = n?.Int("max") ?? 0;
            return n == null ? Err.NotSelected : Err.None;
        }

        public int GetArrayDetails(int treeHandle, int dimension, out int count)
        {
            TypeNode n = Last(treeHandle);
            count = n?.Int("count") ?? 0;
            return n == null ? Err.NotSelected : Err.None;
        }

        public int GetStructUnionDetails(int treeHandle, out int count)
        {
            TypeTree tree = Handles.Get<TypeTree>(treeHandle);
            TypeNode n = tree?.Last;
            count = 0;
            if (n == null) return Err.NotSelected;
            // Members are the following nodes one level down, up to the next node at this level or above.
            for (int i = tree.Position; i < tree.Nodes.Count && tree.Nodes[i].Level > n.Level; i++)
            {
                if (tree.Nodes[i].Level == n.Level + 1) count++;
            }
            return Err.None;
        }

        public int GetBitfieldDetails(int treeHandle, out int count, out int bitOffset, out int signed, out int minimum, out int maximum, out int scaleA, out int scaleB, out int scaleC)
        {
            TypeNode n = Last(treeHandle);
            count = n?.Int("count") ?? 0; bitOffset = n?.Int("bitoffset") ?? 0; signed = n?.Int("signed") ?? 0;
            minimum = n?.Int("min") ?? 0; maximum = n?.Int("max") ?? 0;
            scaleA = n == null ? 0 : n.Values.ContainsKey("a") ? n.Int("a") : 1;
            scaleB = n?.Int("b") ?? 0; scaleC = n?.Int("c") ?? 0;
            return n == null ? Err.NotSelected : Err.None;
        }

        public int GetFloatDetails(int treeHandle, out float minimum, out float maximum)
        {
            TypeNode n = Last(treeHandle);
            minimum = (float)(n?.Real("min") ?? 0); maximum = (float)(n?.Real("max") ?? 0);
            return n == null ? Err.NotSelected : Err.None;
        }

        public int GetReferenceDetails(int treeHandle, out int referenceScope, out int referenceIndex)
        {
            TypeNode n = Last(treeHandle);
            referenceScope = n?.Int("refscope") ?? 0; referenceIndex = n?.Int("refindex") ?? 0;
            return n == null ? Err.NotSelected : Err.None;
        }
    }

    /// <summary>Functional profiles and their network variable and configuration property members.</summary>
    public class LdrfFuncProfClass : ILdrfFuncProf
    {
        public int GetFPTFileInfo(int handle, out int isDevice, out int profileType, out int type, out int useProfiles, out int model, out int progId, out int sendHeartbeatMinimum, out int sendHeartbeatMaximum, out int receiveHeartbeatMinimum, out int receiveHeartbeatMaximum, out int reserved1, out int reserved2, out int reserved3, out int reserved4, out int fptCount)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            isDevice = profileType = type = useProfiles = model = progId = sendHeartbeatMinimum = sendHeartbeatMaximum = 0;
            receiveHeartbeatMinimum = receiveHeartbeatMaximum = reserved1 = reserved2 = reserved3 = reserved4 = fptCount = 0;
            if (f == null) return Err.Param;
            if (f.FileType != 4) return Err.NotFpt;
            fptCount = f.Fpts.Count;
            return Err.None;
        }

        public int GetFPT(int handle, int index, out int key, out string progName, out int descIndex, out int descScope, out int makerNameIndex, out int makerNameScope, out int mandatoryNvCount, out int optionalNvCount, out int mandatoryCpCount, out int optionalCpCount, out int principalNv)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            key = descIndex = descScope = makerNameIndex = makerNameScope = mandatoryNvCount = optionalNvCount = mandatoryCpCount = optionalCpCount = principalNv = 0;
            progName = null;
            if (f == null || index < 1 || index > f.Fpts.Count) return Err.Param;
            TypeNode fpt = f.Fpts[index - 1];
            key = fpt.Int("key");
            progName = fpt.ProgName;
            descIndex = fpt.Int("desc");
            descScope = fpt.Values.ContainsKey("scope") ? fpt.Int("scope") : f.Scope;
            mandatoryNvCount = f.FptNvs[index - 1].Count(n => n.Int("mandatory") != 0);
            optionalNvCount = f.FptNvs[index - 1].Count - mandatoryNvCount;
            mandatoryCpCount = f.FptCps[index - 1].Count(n => n.Int("mandatory") != 0);
            optionalCpCount = f.FptCps[index - 1].Count - mandatoryCpCount;
            principalNv = fpt.Int("principal");
            return Err.None;
        }

        public int GetFPTNV(int handle, int fptIndex, int nvIndex, out string progName, out int mandatory, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int typeScope, out int typeIndex, out int dirPollServ, out string minimum, out string maximum)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            mandatory = descIndex = descScope = commentIndex = commentScope = typeScope = typeIndex = dirPollServ = 0;
            progName = minimum = maximum = null;
            if (f == null || fptIndex < 1 || fptIndex > f.Fpts.Count || nvIndex < 1 || nvIndex > f.FptNvs[fptIndex - 1].Count) return Err.Param;
            TypeNode nv = f.FptNvs[fptIndex - 1][nvIndex - 1];
            progName = nv.ProgName;
            mandatory = nv.Int("mandatory");
            descIndex = nv.Int("desc");
            commentIndex = nv.Int("comment");
            descScope = commentScope = nv.Values.ContainsKey("scope") ? nv.Int("scope") : f.Scope;
            typeScope = nv.Int("typescope");
            typeIndex = nv.Int("type");
            dirPollServ = nv.Int("dir");
            minimum = nv.Text("min");
            maximum = nv.Text("max");
            return Err.None;
        }

        public int GetFPTCP(int handle, int fptIndex, int cpIndex, out int appliesTo, out string progName, out int mandatory, out int descIndex, out int descScope, out int commentIndex, out int commentScope, out int typeScope, out int typeIndex, out int modifyArray, out string defaultValue, out string minimum, out string maximum)
        {
            CatalogueFile f = LdrfGeneral2Class.File(handle);
            appliesTo = mandatory = descIndex = descScope = commentIndex = commentScope = typeScope = typeIndex = modifyArray = 0;
            progName = defaultValue = minimum = maximum = null;
            if (f == null || fptIndex < 1 || fptIndex > f.Fpts.Count || cpIndex < 1 || cpIndex > f.FptCps[fptIndex - 1].Count) return Err.Param;
            TypeNode cp = f.FptCps[fptIndex - 1][cpIndex - 1];
            appliesTo = cp.Int("appliesto");
            progName = cp.ProgName;
            mandatory = cp.Int("mandatory");
            descIndex = cp.Int("desc");
            commentIndex = cp.Int("comment");
            descScope = commentScope = cp.Values.ContainsKey("scope") ? cp.Int("scope") : f.Scope;
            typeScope = cp.Int("typescope");
            typeIndex = cp.Int("type");
            modifyArray = cp.Int("array");
            defaultValue = cp.Text("default");
            minimum = cp.Text("min");
            maximum = cp.Text("max");
            return Err.None;
        }
    }
}
