/*
 * Wraps a native type-catalog library: it opens a catalog directory, opens each file the catalog
 * lists and serves typed lookups across those files. A Catalog holds one native handle and keeps
 * every File that has been constructed against it in OpenFiles. Each File adds itself to that list
 * when it is built and removes itself when disposed. Cross-file lookups by program ID and scope
 * search the catalog and then match the result against OpenFiles by path, so a file is only found
 * once it has been opened. Any change to the catalog's directories or files goes through Refresh,
 * which disposes every open file, reloads counts and reopens everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;
using LCADRF32Lib;
using System.Runtime.InteropServices;

namespace JalriRia {
    /// <summary>
    /// Owns a native catalog handle and the list of files opened through it; dispose it to close
    /// the handle and every open file.
    /// </summary>
    public class Catalog : IDisposable {
        /// <summary>
        /// One native library object is shared by every Catalog and FileInfo in the process; each
        /// instance tells its catalog apart only by the handle held in _info.
        /// </summary>
        private static LdrfCatalogClass _catalog = new LdrfCatalogClass();

        /// <summary>
        /// Cached result of FindDefaultCatalogPath; it stays null until a lookup succeeds.
        /// </summary>
        private static string _defaultCatalogPath;

        /// <summary>
        /// Native catalog handle; zero means not opened or already disposed, and Dispose relies on
        /// that to run only once.
        /// </summary>
        private int _info;

        public Catalog() : this(true) {
        }

        public Catalog(bool readOnly) : this(DefaultCatalogPath, readOnly) {
        }

        /// <summary>
        /// Looks up the path on first use and caches it; if the lookup throws, nothing is cached
        /// and the next access tries again.
        /// </summary>
        public static string DefaultCatalogPath {
            get {
                if (_defaultCatalogPath == null) {
                    _defaultCatalogPath = FindDefaultCatalogPath();
                }
                return _defaultCatalogPath;
            }
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and the given default when only
        /// the value is missing, so the ?? covers the missing-key case. For example, a LonWorks
        /// Path of D:\LW gives D:\LW\types. The directory must exist, or DirectoryNotFoundException
        /// is thrown.
        /// </summary>
        private static string FindDefaultCatalogPath() {
            string lonWorksPath = (Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\LonWorks", "LonWorks Path", "C:\\LonWorks") ?? "C:\\LonWorks").ToString();
            string catalogPath = Path.Combine(lonWorksPath, "types");
            if (Directory.Exists(catalogPath)) {
                return catalogPath;
            } else {
                throw new DirectoryNotFoundException("LonWorks type directory not found.");
            }
        }

        /// <summary>
        /// Opens the catalog in two checks: a nonzero error code throws JalriRiaException, and a
        /// zero handle with no error throws InvalidOperationException. After both pass, the counts
        /// and header text are loaded. No files are opened here.
        /// </summary>
        public Catalog(string directory, bool readOnly) {
            OpenFiles = new List< File>();
            RootDirectory = directory;
            IsReadOnly = readOnly;
            int error = _catalog.OpenCatalog(directory, readOnly ? 1 : 0, out _info);

            if (error != 0)
            {
                throw new JalriRiaException(error, "Error opening catalog");
            }
            if (_info == 0) {
                throw new InvalidOperationException(string.Format("The catalog in directory '{0}' could not be opened as {1}.", directory, readOnly ? "read-only" : "read/write"));
            }

            // Plain string equality, so an equivalent path spelled differently (other case,
            // trailing separator) is not treated as the default. The lookup can throw when the
            // default directory is absent, which simply means this is not the default catalog.
            try {
                IsDefaultCatalog = (directory == FindDefaultCatalogPath());
            } catch (DirectoryNotFoundException) {
                IsDefaultCatalog = false;
            }
            UpdateInfo();
        }

        /// <summary>
        /// Opens every listed file of each kind except Format. The File constructor registers each
        /// file in OpenFiles, so the local variable is not needed to keep it. After each kind's
        /// pass, ResolveReferences runs on all files opened so far, so files from earlier passes
        /// are resolved again. Any file that fails to open throws and stops the whole load.
        /// </summary>
        public void ReadAll() {
            foreach (FileType type in Enum.GetValues(typeof(FileType))) {
                if (type != FileType.Format) {
                    foreach (Catalog.FileInfo info in GetFiles(type)) {
                        File file = new File(info, true);
                    }

                    foreach (File openFile in OpenFiles) {
                        openFile.ResolveReferences();
                    }
                }
            }
        }

        public string Description { get; private set; }
        public string CreatorText { get; private set; }
        public string Url { get; private set; }

        public string RootDirectory { get; private set; }

        public bool IsReadOnly { get; private set; }

        public bool IsWriteAccessEnabled {
            get {
                return !IsReadOnly;
            }
        }

        /// <summary>
        /// Runs at construction and after each native refresh. It copies the catalog's stale flag
        /// and per-kind file counts, which bound the 1-based loops in GetDirectories and GetFiles,
        /// and then reads the header text. The header text is trimmed, so padding from the native
        /// strings is removed.
        /// </summary>
        private void UpdateInfo() {
            int stale, dirCount, langFileCount, typeFileCount, fptFileCount, frmtFileCount;
            int error = _catalog.GetCatalogInfo(_info, out stale, out dirCount, out langFileCount, out typeFileCount, out fptFileCount, out frmtFileCount);

            if (error != 0) {
                throw new JalriRiaException(error, "Error fetching catalog info");
            }

            IsStale = stale != 0;
            DirectoryCount = dirCount;
            LanguageFileCount = langFileCount;
            TypeFileCount = typeFileCount;
            FptFileCount = fptFileCount;
            FormatFileCount = frmtFileCount;

            int headerFlags;
            string description, creatorText, url;
            int headerValue1, headerValue2, headerValue3, headerValue4;
            error = General.Instance.GetFileHdrInfo(_info,
                out headerFlags,
                out description,
                out creatorText,
                out url,
                out headerValue1,
                out headerValue2,
                out headerValue3,
                out headerValue4);

            if (error != 0) {
                throw new JalriRiaException(error, "Error fetching catalog description");
            }

            Description = description.Trim();
            CreatorText = creatorText.Trim();
            Url = url.Trim();
        }

        /// <summary>
        /// The finalizer path only zeroes the handle. The native close and the file disposal happen
        /// only through Dispose().
        /// </summary>
        ~Catalog() {
            Dispose(false);
        }

        public bool IsDefaultCatalog { get; private set; }
        public bool IsStale { get; private set; }
        public int DirectoryCount { get; private set; }
        public int LanguageFileCount { get; private set; }
        public int TypeFileCount { get; private set; }
        public int FptFileCount { get; private set; }
        public int FormatFileCount { get; private set; }

        public int Handle { get { return _info; } }

        /// <summary>
        /// Lazy iterator over 1-based indices 1..DirectoryCount. A native error throws while the
        /// loop is being enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<string> GetDirectories() {
            for (int i = 1; i <= DirectoryCount; i++) {
                string dir;
                int result = _catalog.CatalogGetDir(_info, i, out dir);

                if (result != 0) {
                    throw new JalriRiaException(result, "Error fetching catalog directory at index " + i);
                }
                yield return dir;
            }
        }

        /// <summary>
        /// Exact string match against the current directory list makes a repeated add a no-op. A
        /// successful add triggers Refresh, which closes and reopens every file.
        /// </summary>
        public void AddDirectory(string path) {
            foreach(string dir in GetDirectories()) {
                if(dir == path) return;
            }

            int code = _catalog.CatalogAddDir(_info, path);
            if(code != 0) throw new JalriRiaException(code, "Could not add directory to catalog.");
            Refresh();
        }

        public void RemoveDirectory(string path) {
            int code = _catalog.CatalogRmvDir(_info, path);
            if(code != 0) throw new JalriRiaException(code, "Could not remove directory from catalog.");
            Refresh();
        }

        /// <summary>
        /// The duplicate check looks only at paths of files already open, compared as exact
        /// strings, not at the catalog's own file list.
        /// </summary>
        public void AddFile(string path) {
            foreach (File file in OpenFiles) {
                if (file.Path == path) return;
            }

            int code = _catalog.CatalogAddFile(_info, path);
            if(code != 0) throw new JalriRiaException(code, "Could not add file to catalog.");
            Refresh();
        }

        public void RemoveFile(string path) {
            int code = _catalog.CatalogRmvFile(_info, path);
            if(code != 0) throw new JalriRiaException(code, "Could not remove file from catalog.");
            Refresh();
        }

        /// <summary>
        /// Lazy. WildCard and Catalog map to a count of zero and yield nothing. Other kinds yield
        /// FileInfo for 1-based indices up to the count cached by UpdateInfo, and each FileInfo
        /// makes its own native calls while it is enumerated.
        /// </summary>
        public IEnumerable<Catalog.FileInfo> GetFiles(FileType type) {
            int count = 0;
            switch (type) {
                case FileType.WildCard:
                    count = 0;
                    break;
                case FileType.Catalog:
                    count = 0;
                    break;
                case FileType.LanguageResource:
                    count = LanguageFileCount;
                    break;
                case FileType.Type:
                    count = TypeFileCount;
                    break;
                case FileType.Fpt:
                    count = FptFileCount;
                    break;
                case FileType.Format:
                    count = FormatFileCount;
                    break;
            }

            for (int i = 1; i <= count; i++) {
                yield return new Catalog.FileInfo(this, type, i);
            }
        }

        public List< File> OpenFiles { get; private set; }

        /// <summary>
        /// Disposes from the end of the list because each File.Dispose removes itself from
        /// OpenFiles, and walking backwards keeps the remaining indices valid. The native refresh
        /// then runs, followed by a recount and a full ReadAll, so any File reference held from
        /// before now points at a closed handle.
        /// </summary>
        public void Refresh() {
            for (int i = OpenFiles.Count - 1; i >= 0; i--) {
                OpenFiles[i].Dispose();
            }
            OpenFiles.Clear();

            int error = _catalog.CatalogRefresh(_info);
            if (error != 0) {
                throw new JalriRiaException(error, "Error refreshing catalog");
            }
            UpdateInfo();
            ReadAll();
        }

        /// <summary>
        /// The list is copied and cleared before the files are disposed. Each File.Dispose then
        /// finds itself already gone from OpenFiles and leaves the collection alone during the
        /// loop. Setting the handle to zero makes a second call do nothing.
        /// </summary>
        private void Dispose(bool disposing) {
            if (_info != 0) {
                if (disposing) {
                    _catalog.CloseCatalog(_info);
                    if (OpenFiles.Count > 0) {
                        List< File> files = new List< File>(OpenFiles);
                        OpenFiles.Clear();
                        foreach (File file in files) {
                            file.Dispose();
                        }
                    }
                }
                _info = 0;
            }
        }

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// Searches for a language resource with a fixed extra argument to the native search. If
        /// the search fails, it falls back to any open language resource file with the same program
        /// ID and scope. If it succeeds, it matches by path. Either way the result is null when no
        /// open file matches.
        /// </summary>
        public File GetLanguageResourceFile(string progId, int scope) {
            string fileName;
            int formatVersion, dataVersion;
            int error = _catalog.SearchCatalog(_info, progId, scope,
                (int)FileType.LanguageResource, 0x656e6700,
                out fileName, out formatVersion, out dataVersion);

            if (error != 0) {
                return OpenFiles.Find(delegate(File file) {
                    return (file.FileType == FileType.LanguageResource
                        && file.ProgId == progId
                        && file.Scope == scope);
                });
            } else {
                return OpenFiles.Find(delegate(File file) {
                    return (file.Path == fileName);
                });
            }
        }

        public File GetTypeFile(string progId, int scope) {
            return GetFile(progId, scope, FileType.Type);
        }

        public File GetFptFile(string progId, int scope) {
            return GetFile(progId, scope, FileType.Fpt);
        }

        /// <summary>
        /// Returns null both when the native search fails and when the found path belongs to no
        /// open file. So a file the catalog knows about but that was never opened still gives null.
        /// </summary>
        private File GetFile(string progId, int scope, FileType type) {
            string fileName;
            int formatVersion, dataVersion;
            int error = _catalog.SearchCatalog(_info, progId, scope, (int)type, 0,
                out fileName, out formatVersion, out dataVersion);

            if (error != 0) {
                return null;
            }
            return OpenFiles.Find(delegate (File file) {
                return (file.Path == fileName);
            });
        }

        /// <summary>
        /// Snapshot of one catalog entry, read at construction. The directory index the catalog
        /// returns is resolved to a directory string with a second native call.
        /// </summary>
        public class FileInfo {
            internal FileInfo(Catalog catalog, FileType type, int index) {
                FileType = type;
                int matchMode, directoryIndex, major, minor, locale;
                string progId, fileName;
                // Indices are 1-based, as supplied by Catalog.GetFiles.
                int error = _catalog.CatalogGetFile(catalog._info, (int)type, index, out matchMode, out progId, out directoryIndex, out major, out minor, out locale, out fileName);
                Console.WriteLine(progId);
                if (error != 0) {
                    throw new JalriRiaException(error, string.Format("Fetching info for file with index {0} failed", index));
                }

                MatchMode = matchMode;
                ProgId = progId;

                string directory;
                error = _catalog.CatalogGetDir(catalog._info, directoryIndex, out directory);
                if(error != 0) {
                    throw new JalriRiaException(error, string.Format("Fetching directory with index {0} for file with index {1} failed", directoryIndex, index));
                }

                Directory = directory;
                MajorVersion = major;
                MinorVersion = minor;
                Locale = locale;
                FileName = fileName;
                // Catalog is set last, so it is only assigned once both native calls have
                // succeeded.
                Catalog = catalog;
            }

            public FileType FileType { get; private set; }

            public Catalog Catalog { get; private set; }

            public int MatchMode { get; private set; }

            public string ProgId { get; private set; }

            public string Directory { get; private set; }

            public int MajorVersion { get; private set; }

            public int MinorVersion { get; private set; }

            public int Locale { get; private set; }

            public string FileName { get; private set; }

            public int Length { get; private set; }
        }
    }

    /// <summary>
    /// One opened catalog file with its native handle. It holds lazily built collections of
    /// enumerations, network variable types, configuration property types, functional profiles and
    /// strings, plus helpers that reach other files of the same program ID at other scopes.
    /// </summary>
    public class File : IDisposable {
        /// <summary>
        /// Shared instance returned for resource index 0 by GetNetworkVariableType and
        /// GetConfigurationPropertyType, so every such lookup gets the same object.
        /// </summary>
        private static NetworkVariableType _variableNvt = new NetworkVariableType();

        private int _info;
        /// <summary>
        /// The counts below are filled only for the matching file kind, from the native info calls
        /// in the constructor. They stay zero for the other kinds, so the Get* iterators of those
        /// kinds yield nothing.
        /// </summary>
        private int _nvtCount;
        private int _cptCount;
        private int _enumSetCount;
        private int _fptCount;
        private int _locale;
        private int _stringCount;

        private ReadOnlyCollection<Enumeration> _enumerations;
        private ReadOnlyCollection<NetworkVariableType> _networkVariableTypes;
        private ReadOnlyCollection<NetworkVariableType> _configurationPropertyTypes;
        private ReadOnlyCollection<FunctionalProfile> _functionalProfiles;
        private ReadOnlyCollection<KeyValuePair<int,string>> _strings;
        
        /// <summary>
        /// Strings already fetched, keyed by resource index. It is filled by both the Strings
        /// property and the GetString and TryGetString lookups.
        /// </summary>
        private readonly Dictionary<int, string> _stringCache = new Dictionary<int, string>();

        /// <summary>
        /// The native file is opened with the catalog entry's major version and an optional CRC
        /// check. The version header is then read. The DateTime constructor throws if the stored
        /// date and time fields are out of range. The file joins Catalog.OpenFiles only after both
        /// steps succeed, and the per-kind counts are read after that.
        /// </summary>
        public File(Catalog.FileInfo fileInfo, bool checkCrc) {
            Catalog = fileInfo.Catalog;
            Path = fileInfo.FileName;
            FileType = fileInfo.FileType;
            MajorVersion = fileInfo.MajorVersion;
            CheckedCrc = checkCrc;

            int error = General.Instance.OpenFile(Path, (int)FileType, MajorVersion, checkCrc ? 1 : 0, out _info);
            if (error != 0) {
                throw new JalriRiaException(error, string.Format("Error opening file '{0}'", Path));
            }

            int majorFormatVersion, minorFormatVersion;
            int majorDataVersion, minorDataVersion;
            int year, month, day, hours, minutes, seconds;
            int elevel;
            string uniqueID;
            error = General.Instance.GetFileVersion(_info,
                out majorFormatVersion, out minorFormatVersion,
                out majorDataVersion, out minorDataVersion,
                out year, out month, out day,
                out hours, out minutes, out seconds,
                out elevel, out uniqueID);
            if (error != 0) {
                throw new JalriRiaException(error, string.Format("Error reading version from file '{0}'", Path));
            }
            FormatVersion = new Version(majorFormatVersion, minorFormatVersion);
            DataVersion = new Version(majorDataVersion, minorDataVersion);
            TimeStamp = new DateTime(year, month, day, hours, minutes, seconds);
            Scope = elevel;
            ReferenceId = uniqueID;
            ProgId = fileInfo.ProgId;
            MatchMode = fileInfo.MatchMode;
            Locale = fileInfo.Locale;

            // Registration is what lets Catalog lookups by path find this file, and what lets
            // Refresh and Dispose close it later.
            Catalog.OpenFiles.Add(this);

            if (FileType == FileType.Type) {
                int isDevice, useProfiles, fptFile, maxAssocDevices,
                    progId, model, basicPerformanceTarget, advancedPerformanceTarget,
                    profileType, sendHeartbeatMinimum, sendHeartbeatMaximum,
                    receiveHeartbeatMinimum, receiveHeartbeatMaximum, reserved;
                error = General.Types.GetTypeFileInfo(_info,
                    out isDevice, out useProfiles, out fptFile, out maxAssocDevices,
                    out progId, out model, out basicPerformanceTarget, out advancedPerformanceTarget,
                    out profileType, out sendHeartbeatMinimum, out sendHeartbeatMaximum,
                    out receiveHeartbeatMinimum, out receiveHeartbeatMaximum, out reserved,
                    out _nvtCount, out _cptCount, out _enumSetCount);

                if (error != 0) {
                    throw new JalriRiaException(error, "Error getting general type file information");
                }
            } else if (FileType == FileType.Fpt) {
                int isDevice, profileType,
                    type, useProfiles, model, progId,
                    sendHeartbeatMinimum, sendHeartbeatMaximum,
                    receiveHeartbeatMinimum, receiveHeartbeatMaximum,
                    reserved1, reserved2, reserved3, reserved4;
                error = General.FuncProf.GetFPTFileInfo(_info,
                    out isDevice, out profileType,
                    out type, out useProfiles, out model, out progId,
                    out sendHeartbeatMinimum, out sendHeartbeatMaximum,
                    out receiveHeartbeatMinimum, out receiveHeartbeatMaximum,
                    out reserved1, out reserved2, out reserved3, out reserved4,
                    out _fptCount);

                if (error != 0) {
                    throw new JalriRiaException(error, "Error getting general function profile file information");
                }
            } else if (FileType == FileType.LanguageResource) {
                // Locale and string count bound the Strings property; the returned code is not
                // checked on this branch.
                error = General.Language.GetLangFileInfo(_info,
                    out _locale, out _stringCount);
            }
        }

        /// <summary>
        /// Walks the scopes below this file's own, nearest first, and returns the first type file
        /// the catalog finds for the same program ID. For example, Scope 3 tries 2, then 1, then 0.
        /// A scope of 0 or less returns null at once.
        /// </summary>
        public File GetScopeUpFile() {
            int scope = Scope;

            while(scope > 0) {
                scope--;
                File file = Catalog.GetTypeFile(ProgId, scope);

                if(file != null) return file;
            }
            return null;
        }

        /// <summary>
        /// Lazy chain: each step continues from the file just found, so the results come in order
        /// of falling scope until no lower file is found.
        /// </summary>
        public IEnumerable<File> GetScopeUpFiles() {
            File file = this;
            while((file = file.GetScopeUpFile()) != null) {
                yield return file;
            }
        }

        /// <summary>
        /// Reading the two properties forces their lazy lists to be built, so all the native type
        /// calls for this file happen here rather than on first access.
        /// </summary>
        internal void ResolveReferences() {
            foreach (NetworkVariableType type in NetworkVariableTypes) {
                type.ResolveReferences();
            }

            foreach (NetworkVariableType type in ConfigurationPropertyTypes) {
                type.ResolveReferences();
            }
        }

        public int NvtCount {
            get {
                return _nvtCount;
            }
        }
        public int CptCount {
            get {
                return _cptCount;
            }
        }
        public int EnumCount {
            get {
                return _enumSetCount;
            }
        }
        public int FptCount {
            get {
                return _fptCount;
            }
        }
        public int StringCount {
            get {
                return _stringCount;
            }
        }
        public Catalog Catalog { get; private set; }

        public string Path { get; private set; }

        public FileType FileType { get; private set; }

        public int MajorVersion { get; private set; }
        public bool CheckedCrc { get; private set; }
        public int Handle { get { return _info; } }
        public string ProgId { get; private set; }
        public int MatchMode { get; private set; }
        public int Locale { get; private set; }
        /// <summary>
        /// Each lazy collection below is copied into a list once, on first read, so its native
        /// calls run only once. If building the list throws, the field stays null and the next read
        /// tries again.
        /// </summary>
        public ReadOnlyCollection<Enumeration> Enumerations {
            get {
                if (_enumerations == null) {
                    _enumerations = new ReadOnlyCollection<Enumeration>(new List<Enumeration>(GetEnumerations()));
                }
                return _enumerations;
            }
        }
        public ReadOnlyCollection<NetworkVariableType> NetworkVariableTypes {
            get {
                if (_networkVariableTypes == null) {
                    _networkVariableTypes = new ReadOnlyCollection<NetworkVariableType>(new List<NetworkVariableType>(GetNetworkVariableTypes()));
                }
                return _networkVariableTypes;
            }
        }
        public ReadOnlyCollection<NetworkVariableType> ConfigurationPropertyTypes {
            get {
                if (_configurationPropertyTypes == null) {
                    _configurationPropertyTypes = new ReadOnlyCollection<NetworkVariableType>(new List<NetworkVariableType>(GetConfigurationPropertyTypes()));
                }
                return _configurationPropertyTypes;
            }
        }

        public ReadOnlyCollection<FunctionalProfile> FunctionalProfiles {
            get {
                if (_functionalProfiles == null) {
                    _functionalProfiles = new ReadOnlyCollection<FunctionalProfile>(new List<FunctionalProfile>(GetFunctionalProfiles()));
                }
                return _functionalProfiles;
            }
        }

        /// <summary>
        /// Reads indices 0 to StringCount-1 and silently skips any index the native call rejects,
        /// so the collection can have fewer entries than StringCount. Each string read also goes
        /// into the lookup cache.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<int, string>> Strings {
            get {
                if (_strings == null) {
                    List<KeyValuePair<int, string>> strings = new List<KeyValuePair<int, string>>();
                    for (int i = 0; i < _stringCount; i++) {
                        string value;
                        int result = General.Language.GetResourceString(_info, i, out value);
                        if (result == 0) {
                            _stringCache[i] = value;
                            strings.Add(new KeyValuePair<int,string>(i, value));
                        }
                    }
                    _strings = new ReadOnlyCollection<KeyValuePair<int, string>>(strings);
                }
                return _strings;
            }
        }

        public Version FormatVersion { get; private set; }
        public Version DataVersion { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public int Scope { get; private set; }
        public string ReferenceId { get; private set; }

        /// <summary>
        /// Takes scope first and index second, the reverse of the other two string methods. Index 0
        /// returns a fixed placeholder rather than defaultValue, and any other failure returns
        /// defaultValue.
        /// </summary>
        public string GetString(int scope, int resourceIndex, string defaultValue) {
            if (resourceIndex == 0) return "<Invalid string resource>";

            string result;
            if (TryGetString(resourceIndex, scope, out result)) {
                return result;
            } else {
                return defaultValue;
            }
        }

        /// <summary>
        /// Serves a string only when scope equals MatchMode; otherwise it logs and returns false.
        /// The cache is checked first, then the native file. For one specific native result code,
        /// the lookup moves to the catalog's language resource file for the same program ID and
        /// scope. That file applies its own MatchMode test, and its result is not cached here.
        /// Successful reads from this file are cached, which makes repeat calls cheap.
        /// </summary>
        public bool TryGetString(int resourceIndex, int scope, out string s) {
            if (resourceIndex == 0) {
                s = string.Empty;
                return false;
            }

            if (scope == MatchMode) {
                if (_stringCache.TryGetValue(resourceIndex, out s)) {
                    return true;
                }

                int result = General.Language.GetResourceString(_info, resourceIndex, out s);

                if(result == 17) {
                    File f = Catalog.GetLanguageResourceFile(ProgId, scope);
                    if(f == null) return false;
                    return f.TryGetString(resourceIndex, scope, out s);
                } else if(result != 0) {
                    return false;
                }

                _stringCache.Add(resourceIndex, s);
                return true;
            } else {
                Console.WriteLine("Trying to read resource {0} scope {1} from {2}", resourceIndex, scope, Path);
                s = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Same flow as TryGetString, but a native failure, or a missing language resource file on
        /// the fallback path, throws JalriRiaException instead of returning false. A scope that
        /// differs from MatchMode returns an empty string.
        /// </summary>
        public string GetString(int resourceIndex, int scope) {
            if (resourceIndex == 0) return "<Invalid string resource>";

            if (scope == MatchMode) {
                string s;

                if (_stringCache.TryGetValue(resourceIndex, out s)) {
                    return s;
                }

                int result = General.Language.GetResourceString(_info, resourceIndex, out s);

                if(result == 17) {
                    File f = Catalog.GetLanguageResourceFile(ProgId, scope);
                    if(f == null) throw new JalriRiaException(result, string.Format("Error retrieving resource string {0} from {1}", resourceIndex, Path));
                    return f.GetString(resourceIndex, scope);
                } else if(result != 0) {
                    throw new JalriRiaException(result, string.Format("Error retrieving resource string {0} from {1}", resourceIndex, Path));
                }

                _stringCache.Add(resourceIndex, s);
                return s;
            } else {
                Console.WriteLine("Trying to read resource {0} scope {1} from {2}", resourceIndex, scope, Path);
                return string.Empty;
            }
        }

        /// <summary>
        /// Index 0 always returns the shared placeholder instance. Any other index is 1-based into
        /// the type file found for this program ID and scope, so index 2 reads element 1. Too large
        /// an index throws ArgumentOutOfRangeException, and a missing type file gives null.
        /// </summary>
        public NetworkVariableType GetNetworkVariableType(int resourceIndex, int scope) {
            File typeFile = Catalog.GetTypeFile(ProgId, scope);
            if (resourceIndex == 0) {
                return _variableNvt;
            } else {
                return typeFile == null ? null : typeFile.NetworkVariableTypes[resourceIndex - 1];
            }
        }

        /// <summary>
        /// Same rules as GetNetworkVariableType, applied to the configuration property list.
        /// </summary>
        public NetworkVariableType GetConfigurationPropertyType(int resourceIndex, int scope) {
            File typeFile = Catalog.GetTypeFile(ProgId, scope);
            if (resourceIndex == 0) {
                return _variableNvt;
            } else {
                return typeFile == null ? null : typeFile.ConfigurationPropertyTypes[resourceIndex - 1];
            }
        }

        /// <summary>
        /// Linear search by Key through the functional profiles of the FPT file for this program ID
        /// and scope. Null comes back when no such file is open or no profile has that key.
        /// </summary>
        public FunctionalProfile GetFunctionalProfile(int key, int scope) {
            File fptFile = Catalog.GetFptFile(ProgId, scope);
            if (fptFile == null) return null;
            foreach (FunctionalProfile profile in fptFile.FunctionalProfiles) {
                if (profile.Key == key) {
                    return profile;
                }
            }
            return null;
        }

        /// <summary>
        /// At this file's own scope, it indexes the local list 1-based. At any other scope, it asks
        /// the catalog's type file for that scope, which then normally answers from its own list. A
        /// missing type file gives null.
        /// </summary>
        public Enumeration GetEnumeration(int scope, int index) {
            if (scope == Scope) {
                return Enumerations[index - 1];
            } else {
                File typeFile = Catalog.GetTypeFile(ProgId, scope);
                return typeFile == null ? null : typeFile.GetEnumeration(scope, index);
            }
        }

        /// <summary>
        /// Lazy iterator over 1-based enum set indices; non-Type files yield nothing. A native
        /// failure throws partway through the enumeration.
        /// </summary>
        public IEnumerable<Enumeration> GetEnumerations() {
            if (FileType == FileType.Type) {
                for (int i = 1; i <= _enumSetCount; i++) {
                    string tag, file;
                    int result = General.Types.SelectEnumSet(_info, i, out tag, out file);
                    if (result != 0) {
                        throw new JalriRiaException(result, string.Format("Error getting enum with index {0}", i));
                    }
                    yield return new Enumeration(i, tag, file, this);
                }
            }
        }

        public IEnumerable<NetworkVariableType> GetNetworkVariableTypes() {
            if (FileType == FileType.Type) {
                for (int i = 1; i <= _nvtCount; i++) {
                    int typeTreeHandle;
                    int result = General.Types.GetNVT(_info, i, out typeTreeHandle);
                    if (result != 0) {
                        throw new JalriRiaException(result, string.Format("Error getting NVT with index {0}", i));
                    }
                    yield return new NetworkVariableType(this, typeTreeHandle, i);
                }
            }
        }

        /// <summary>
        /// Configuration property types reuse NetworkVariableType, with the native inheritable flag
        /// turned into a bool. The name, description and details outputs are not kept.
        /// </summary>
        public IEnumerable<NetworkVariableType> GetConfigurationPropertyTypes() {
            if(FileType == FileType.Type) {
                for(int i = 1; i <= _cptCount; i++) {
                    int typeTreeHandle, isInheritable;
                    string name, description, details;
                    int result = General.Types.GetCPT(_info, i, out typeTreeHandle, out isInheritable, out name, out description, out details);
                    if(result != 0) {
                        throw new JalriRiaException(result, string.Format("Error getting CPT with index {0}", i));
                    }

                    NetworkVariableType nvt = new NetworkVariableType(this, typeTreeHandle, i) { IsInheritable = isInheritable != 0 };
                    yield return nvt;
                }
            }
        }

        /// <summary>
        /// Only FPT files yield profiles, one per 1-based index up to the count read in the
        /// constructor.
        /// </summary>
        public IEnumerable<FunctionalProfile> GetFunctionalProfiles() {
            if (FileType == FileType.Fpt) {
                for (int i = 1; i <= _fptCount; i++) {
                    yield return new FunctionalProfile(this, i);
                }
            }
        }

        ~File() {
            Dispose(false);
        }

        /// <summary>
        /// Only an explicit Dispose closes the native file; the finalizer path does nothing.
        /// Zeroing the handle makes repeat calls no-ops, and the file then leaves its catalog's
        /// list unless the catalog already removed it.
        /// </summary>
        private void Dispose(bool disposing) {
            if (disposing && _info != 0) {
                General.Instance.CloseFile(_info);
                _info = 0;
                if (Catalog.OpenFiles.Contains(this)) {
                    Catalog.OpenFiles.Remove(this);
                }
            }
        }

        public void Dispose() {
            Dispose(true);
        }
    }
}
