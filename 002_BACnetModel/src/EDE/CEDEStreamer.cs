/*
 * Writes an EDE document as up to four separator-delimited text files: the object list, state
 * texts, engineering-unit codes and object-type codes. A caller assigns a document with
 * SetDocument, adjusts folder, suffixes, encoding and export flags through the properties, and
 * then calls CreateFiles. CreateFiles opens one FileStream per enabled export and hands it to the
 * matching Write*File method. Each writer fills a reusable list of column strings and passes it to
 * WriteRow, or to WriteRowStateTexts for state texts, which pads every line to a fixed column
 * count. The only shared state is the configuration fields plus the document reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Config;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace BACnetModel.EDE
{
    public class CEDEStreamer
    {
        /// <summary>
        /// Byte values that WriteRow and WriteRowStateTexts cast to char, so only single-byte
        /// characters can be used as separator or comment marker.
        /// </summary>
        protected byte m_separator;
        protected byte m_commentChar;

        /// <summary>
        /// Document being exported; null until SetDocument is called, and CreateFiles refuses to
        /// run without it.
        /// </summary>
        protected CEDEDocument m_doc;

        /// <summary>
        /// Export switches read by CreateFiles. Init sets only the EDE and state flags, so unit and
        /// object-type files stay off (bool default false) unless enabled through the properties.
        /// </summary>
        protected bool m_exportEde;
        protected bool m_exportStates;
        protected bool m_exportUnit;
        protected bool m_exportObjType;

        /// <summary>
        /// Encoding for every StreamWriter the writers create; Init sets it to ISO-8859-1.
        /// </summary>
        protected Encoding m_encoding;
        protected String m_extension;
        protected String m_edeSuffix;
        protected String m_stateSuffix;
        protected String m_unitSuffix;
        protected String m_typeSuffix;
        protected String m_folder;
        protected String m_lineDelimiter;

        private static ILog log = log4net.LogManager.GetLogger
            (MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Default names are kept as null-terminated ANSI strings in unmanaged memory allocated
        /// once per process; Init turns each back into a managed string by reading up to the
        /// terminator.
        /// </summary>
        unsafe private static byte* DEFAULT_EXTENSION = (byte*)Marshal.StringToHGlobalAnsi("txt").ToPointer();
        unsafe private static byte* DEFAULT_EDE_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_file").ToPointer();
        unsafe private static byte* DEFAULT_STATE_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_state_texts").ToPointer();
        unsafe private static byte* DEFAULT_UNIT_TEXT_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_unit_texts").ToPointer();
        unsafe private static byte* DEFAULT_OBJECT_TYPE_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_object_types").ToPointer();
        unsafe private static byte* DEFAULT_LINE_DELIMITER = (byte*)Marshal.StringToHGlobalAnsi("\r\n").ToPointer();
        private static byte DEFAULT_COMMENT_CHAR = (byte)'#';
        private static byte DEFAULT_SEPARATOR = (byte)';';
        /// <summary>
        /// Fixed width of every EDE, unit and object-type row: WriteRow always emits exactly this
        /// many cells.
        /// </summary>
        private static int NUMBER_OF_ROWS = 16;
        /// <summary>
        /// Width of state-text rows, which is one reference-number column plus up to 127 texts.
        /// </summary>
        private static int NUMBER_OF_ROWS_STATE_TEXTS = 128;
        /// <summary>
        /// Written as the value of the VERSION_OF_LAYOUT header row.
        /// </summary>
        private static uint LAYOUT_VERSION = 2;

        /// <summary>
        /// Init runs first so that the supplied encoding replaces the ISO-8859-1 default rather
        /// than being overwritten by it.
        /// </summary>
        public CEDEStreamer(Encoding text_encoding)
        {
            Init();
            m_encoding = text_encoding;
        }

        public CEDEStreamer()
        {
            Init();
        }

        /// <summary>
        /// Separator char to use for delimiting columns in the file
        /// </summary>
        public byte Separator
        {
            get { return m_separator; }
            set { m_separator = value; }
        }

        public byte CommentChar
        {
            get { return m_commentChar; }
            set { m_commentChar = value; }
        }

        /// <summary>
        /// Appended by the row writers after every row, so it controls line endings in all four
        /// files.
        /// </summary>
        public String LineDelimiter
        {
            get { return m_lineDelimiter; }
            set { m_lineDelimiter = value; }
        }

        public bool ExportEde
        {
            get { return m_exportEde; }
            set { m_exportEde = value; }
        }

        public bool ExportStates
        {
            get { return m_exportStates; }
            set { m_exportStates = value; }
        }

        public bool ExportUnitTexts
        {
            get { return m_exportUnit; }
            set { m_exportUnit = value; }
        }

        public bool ExportObjTypes
        {
            get { return m_exportObjType; }
            set { m_exportObjType = value; }
        }

        public String Folder
        {
            get { return m_folder; }
            set { m_folder = value; }
        }

        public String EdeSuffix
        {
            get { return m_edeSuffix; }
            set { m_edeSuffix = value; }
        }

        public String StateSuffix
        {
            get { return m_stateSuffix; }
            set { m_stateSuffix = value; }
        }

        public String UnitTextSuffix
        {
            get { return m_unitSuffix; }
            set { m_unitSuffix = value; }
        }

        public String ObjTypeSuffix
        {
            get { return m_typeSuffix; }
            set { m_typeSuffix = value; }
        }

        /// <summary>
        /// Must be called before CreateFiles, which returns false while the document is null.
        /// </summary>
        public void SetDocument(CEDEDocument doc)
        {
            m_doc = doc;
        }
        /// <summary>
        /// Falls back to "NewProject" when no document or header is set, the same rule
        /// MakeExportFilePath uses.
        /// </summary>
        public String ProjectName
        {
            get
            {
                CEDEDocument doc = m_doc;
                if (doc != null && doc.Header != null)
                    return doc.Header.ProjectName;

                return "NewProject";
            }
        }

        /// <summary>
        /// Builds folder, backslash, project name, suffix, dot and extension. Example: folder
        /// "D:\Export", project "Plant", suffix "_EDE_file" and extension "txt" give
        /// "D:\Export\Plant_EDE_file.txt". A trailing backslash on the folder is not removed.
        /// </summary>
        public String MakeExportFilePath(String suff)
        {
            CEDEDocument doc = m_doc;
		    String ProjName; 
		    if(doc != null && doc.Header != null) 
                ProjName = doc.Header.ProjectName;
		    else
			    ProjName = "NewProject";

            return m_folder + "\\" + ProjName + suff + "." + m_extension;
        }

        public String ExportEdeFilePath
        {
            get { return MakeExportFilePath(m_edeSuffix); }
        }

        public String ExportEdeStatesFilePath
        {
            get { return MakeExportFilePath(m_stateSuffix); }
        }

        public String ExportEdeUnitFilePath
        {
            get { return MakeExportFilePath(m_unitSuffix); }
        }

        public String ExportEdeObjTypeFilePath
        {
            get { return MakeExportFilePath(m_typeSuffix); }
        }
        public Encoding DefaultEncoding
        {
            // Returns Latin-1 on each call; it is not tied to FileEncoding.
            get { return Encoding.GetEncoding("iso-8859-1"); }
        }

        public Encoding FileEncoding
        {
            get { return m_encoding; }
            set { m_encoding = value; }
        }

        /// <summary>
        /// Writes the enabled files in a fixed order: EDE, state texts, units, object types.
        /// Without forceOverwrite, FileMode.CreateNew throws IOException when a target already
        /// exists. Files written before a failure stay on disk. Any IOException is rethrown as
        /// OblerioAppException, so the method either returns true or throws.
        /// </summary>
        public bool CreateFiles(bool forceOverwrite)
        {
            bool ok = true;
            System.IO.FileStream fs = null;
            System.IO.IOException fe = null;
            log.Warn("[CEdeParser.cpp] CEDEStreamer::CreateFiles(bool forceOverwrite");
            
            if (m_doc == null) return false;
            // Create truncates an existing file, while CreateNew fails on it.
            FileMode fm = forceOverwrite ? FileMode.Create : FileMode.CreateNew;
            try
            {
                if (m_exportEde)
                {
                    // WriteEdeFile closes its StreamWriter, which also closes fs; the following
                    // fs.Close is then a repeated close, which FileStream allows.
                    fs = new System.IO.FileStream(ExportEdeFilePath, fm);
                    WriteEdeFile(fs);
                    fs.Close();
                }
                if (m_exportStates)
                {
                    fs = new System.IO.FileStream(ExportEdeStatesFilePath, fm);
                    WriteStateTextFile(fs);
                    fs.Close();
                }
                if (m_exportUnit)
                {
                    fs = new System.IO.FileStream(ExportEdeUnitFilePath, fm);
                    WriteUnitTextFile(fs);
                    fs.Close();
                }
                if (m_exportObjType)
                {
                    fs = new System.IO.FileStream(ExportEdeObjTypeFilePath, fm);
                    WriteObjTypeFile(fs);
                    fs.Close();
                }
            }
            catch (System.IO.IOException e)
            {
                fe = e;
                String what;
                // With overwrite enabled, the message always quotes the EDE file path whichever
                // file failed. Otherwise the IOException text is used, which names the existing
                // file on a CreateNew conflict.
                if (forceOverwrite == true)
                {
                    String path = MakeExportFilePath(m_edeSuffix);
                    what = "Couldn't open or create file " + path + ". Is the file opened by another program?";
                }
                else
                {
                    what = "Couldn't open or create file: " + fe.Message;
                }
                throw new OblerioAppException(what, fe);
            }
            return ok;
        }

        /// <summary>
        /// Checks all four possible paths regardless of the export flags, so a leftover unit or
        /// object-type file also counts.
        /// </summary>
        public bool CheckForExistingFiles()        
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::CheckForExistingFiles( ");

            return File.Exists(MakeExportFilePath(m_edeSuffix)) ||
                File.Exists(MakeExportFilePath(m_stateSuffix)) ||
                File.Exists(MakeExportFilePath(m_unitSuffix)) ||
                File.Exists(MakeExportFilePath(m_typeSuffix));
        }

        /// <summary>
        /// Resets every setting to its default and clears the document; both constructors call it
        /// before anything else.
        /// </summary>
        unsafe protected void Init()
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::Init( ");
            m_separator = (byte)';';
            m_commentChar = (byte)'#';
            m_doc = null;
            m_exportEde = true;
            m_exportStates = true;
            // The default folder already ends in a backslash, so MakeExportFilePath yields a
            // doubled separator after it.
            m_folder = "C:\\";
            m_extension = new String((sbyte*)DEFAULT_EXTENSION);
            m_edeSuffix = new String((sbyte*)DEFAULT_EDE_SUFFIX);
            m_stateSuffix = new String((sbyte*)DEFAULT_STATE_SUFFIX);
            m_unitSuffix = new String((sbyte*)DEFAULT_UNIT_TEXT_SUFFIX);
            m_typeSuffix = new String((sbyte*)DEFAULT_OBJECT_TYPE_SUFFIX);
            m_lineDelimiter = new String((sbyte*)DEFAULT_LINE_DELIMITER);
            m_encoding = Encoding.GetEncoding("iso-8859-1");
        }

        /// <summary>
        /// Layout: a comment title row, key/value header rows, a comment row marking each of the 16
        /// columns mandatory or optional, a comment row of column names, then one row per object.
        /// Header values are read from m_doc.Header without a null check.
        /// </summary>
        protected void WriteEdeFile(FileStream fs) 
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteEdeFile(System::IO::FileStream ");
            bool check = m_doc != null;
            System.Diagnostics.Debug.Assert(check == true, "Missing document");

            List<String> columns = new List<String>();
            // Two slots are pre-created so that the key/value rows can assign columns[0] and
            // columns[1] by index.
            columns.Add("");
            columns.Add("");

            StreamWriter sw = new StreamWriter(fs, m_encoding);
            // WriteRow writes m_lineDelimiter itself with Write, so line endings come from that
            // field; NewLine is only set to match.
            sw.NewLine = m_lineDelimiter;

            columns[0] = "Proposal_Engineering-Data-Exchange - B.I.G.-EU";
            WriteRow(sw, columns, true);

            columns[0] = "PROJECT_NAME";
            columns[1] = m_doc.Header.ProjectName;
            WriteRow(sw, columns, false);

            columns[0] = "VERSION_OF_REFERENCEFILE";
            columns[1] = m_doc.Header.VersionRefFile;
            WriteRow(sw, columns, false);

            columns[0] = "TIMESTAMP_OF_LAST_CHANGE";
            columns[1] = m_doc.Header.TimeStamp;
            WriteRow(sw, columns, false);

            columns[0] = "AUTHOR_OF_LAST_CHANGE";
            columns[1] = m_doc.Header.Author;
            WriteRow(sw, columns, false);

            columns[0] = "VERSION_OF_LAYOUT";
            columns[1] = LAYOUT_VERSION.ToString();
            WriteRow(sw, columns, false);

            // LIMITED_RESOURCES is written only when the header carries a non-empty value;
            // otherwise the row is omitted.
            if (!String.IsNullOrEmpty(m_doc.Header.Resources))
            {
                columns[0] = "LIMITED_RESOURCES";
                columns[1] = m_doc.Header.Resources;
                WriteRow(sw, columns, false);
            }

            // Cleared so that the list can be rebuilt at full width; from here on it holds exactly
            // 16 entries.
            columns.Clear();
            String[] mandotary = new String[NUMBER_OF_ROWS];
            mandotary[0]  = "mandatory";
            mandotary[1]  = "mandatory";
            mandotary[2]  = "mandatory";
            mandotary[3]  = "mandatory";
            mandotary[4]  = "mandatory";
            mandotary[5]  = "optional";
            mandotary[6]  = "optional";
            mandotary[7] =  "optional";
            mandotary[8]  = "optional";
            mandotary[9]  = "optional";
            mandotary[10] = "optional";
            mandotary[11] =  "optional";
            mandotary[12]  = "optional";
            mandotary[13] = "optional";
            mandotary[14] = "optional";
            mandotary[15] = "optional";

            for (int i = 0; i < mandotary.Length; ++i)
            {
                columns.Add(mandotary[i]);
            }
            WriteRow(sw, columns, true);


            String[] row = new String[NUMBER_OF_ROWS];
            row[0] = "keyname";
            row[1] = "device obj.-instance";
            row[2] = "object-name";
            row[3] = "object-type";
            row[4] = "object-instance";
            row[5] = "description";
            row[6] = "present-value-default";
            row[7] = "min-present-value";
            row[8] = "max-present-value";
            row[9] = "commandable";
            row[10] = "supports COV";
            row[11] = "hi-limit";
            row[12] = "low-limit";
            row[13] = "state-text-reference";
            row[14] = "unit-code";
            row[15] = "vendor-specific-address";

            // Relies on the list still holding the 16 entries from the mandatory row, so the
            // column names overwrite them slot by slot.
            for (int i = 0; i < row.Length && i < columns.Count; ++i)
            {
                columns[i] = row[i];
            }
            WriteRow(sw, columns, true);

            foreach(CEDEObject obj in m_doc.Objects)
            {
                String[] rows = new String[NUMBER_OF_ROWS];
                rows[0]  = obj.KeyName;
                rows[1]  = obj.DeviceInstNr.ToString();
                rows[2]  = obj.ObjectName;
                // Object type is written as its numeric code, not its name.
                rows[3]  = ((uint)obj.ObjectType).ToString();
                rows[4]  = obj.ObjectInstance.ToString();
                rows[5]  = obj.Description;
                rows[6]  = obj.PresentValueDefault;
                rows[7]  = obj.MinPresentValue;
                rows[8]  = obj.MaxPresentValue;
                // Flags become "Y" or "N".
                rows[9]  = obj.Commandable == true   ? "Y" : "N";
                rows[10] = obj.SupportsCOV == true   ? "Y" : "N";
                // Limits are left empty when the object has no such limit; the unit code likewise
                // becomes empty unless IsValidUnitCode holds.
                rows[11] = obj.HasHighLimit ? obj.HighLimit.ToString() : "";
                rows[12] = obj.HasLowLimit  ? obj.LowLimit.ToString()  : "";
                rows[13] = obj.StateTextReference;
                rows[14] = obj.IsValidUnitCode ? obj.UnitCode.ToString() : "";
                rows[15] = obj.VendorSpecificAddress;

                for (int i = 0; i < rows.Length && i < columns.Count; ++i)
                {
                    columns[i] = rows[i];
                }
                WriteRow(sw, columns, false);
            }

            sw.Flush();
            // Closing the writer also closes the FileStream passed in by CreateFiles.
            sw.Close();
        }

        /// <summary>
        /// Writes a title comment row and an 8-label header comment row, then one row per state
        /// text with the reference id in the first column. If a row would exceed 128 columns, the
        /// export stops at that entry. Rows already written are kept, and the file is still flushed
        /// and closed normally.
        /// </summary>
        protected void WriteStateTextFile(FileStream fs)
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteStateTextFile(System::IO::FileStream ");
            bool check = m_doc != null;
            System.Diagnostics.Debug.Assert(check == true, "Missing document");

            List<String> columns = new List<String>();
            columns.Add("");

            StreamWriter sw = new StreamWriter(fs, m_encoding);
            sw.NewLine = m_lineDelimiter;

            columns[0] = "State Text Reference";
            // Header rows also go through WriteRowStateTexts, so they are padded to 128 columns
            // like the data rows.
            WriteRowStateTexts(sw, columns, true);
            columns.Clear();
            String[] rows = new String[8];
            rows[0] = "Reference Number";
            rows[1] = "Text 1 or Inactive-Text";
            rows[2] = "Text 2 or Active-Text";
            rows[3] = "Text 3";
            rows[4] = "Text 4";
            rows[5] = "Text 5";
            rows[6] = "...";
            rows[7] = "Text n";

            for (int i = 0; i < rows.Length; ++i)
            {
                columns.Add(rows[i]);
            }
            WriteRowStateTexts(sw, columns, true);

            foreach (CEDEStateText sTexts in m_doc.StateTextList)
            {
                // The list is rebuilt per entry because each state text can have a different
                // number of texts.
                columns.Clear();
                columns.Add(sTexts.RefId);
                foreach (String text in sTexts.Texts)
                {
                    columns.Add(text);
                }
                // A false result means the row was rejected and a message box was shown; the
                // remaining entries are skipped.
                if (!WriteRowStateTexts(sw, columns, false))
                    break;
            }

            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Writes one row per member of E_ENG_UNIT: the numeric code cast to short, then the member
        /// name. Enum.GetValues returns members ordered by value.
        /// </summary>
        protected void WriteUnitTextFile(FileStream fs)
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteUnitTextFile(System::IO::FileStream ");
            bool check = m_doc != null;
            System.Diagnostics.Debug.Assert(check == true, "Missing document");

            List<String> columns = new List<String>();
            columns.Add("Encoding of BACnet Engineering Units");
            columns.Add("");
            StreamWriter sw = new StreamWriter(fs, m_encoding);
            sw.NewLine = m_lineDelimiter;
            WriteRow(sw, columns, true);

            columns[0] = "Code";
            columns[1] = "Unit Text";
            WriteRow(sw, columns, true);

            foreach (E_ENG_UNIT val in Enum.GetValues(typeof(E_ENG_UNIT)))
            {
                columns[0] = ((short)val).ToString();
                columns[1] = val.ToString();
                WriteRow(sw, columns, false);
            }

            sw.Flush();
            sw.Close();
        }


        /// <summary>
        /// Same layout as the unit file, listing E_OBJS members with their short code and name.
        /// </summary>
        protected void WriteObjTypeFile(FileStream fs)
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteObjTypeFile(System::IO::FileStream ");
            bool ok = m_doc != null;
            System.Diagnostics.Debug.Assert(ok == true, "Missing document");

            List<String> columns = new List<String>();
            columns.Add("Encoding of BACnet Object Types");
            columns.Add("");
            StreamWriter sw = new StreamWriter(fs, m_encoding);
            sw.NewLine = m_lineDelimiter;
            WriteRow(sw, columns, true);

            columns[0] = "Code";
            columns[1] = "Object Type";
            WriteRow(sw, columns, true);

            foreach (E_OBJS val in Enum.GetValues(typeof(E_OBJS)))
            {
                // These two members are left out of the exported list.
                switch (val)
                {
                    case E_OBJS.MAX_ID:             continue;
                    case E_OBJS.FIRST_PROPRIETARY:  continue;
                }
                columns[0] = ((short)val).ToString();
                columns[1] = val.ToString();
                WriteRow(sw, columns, false);
            }

            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Copies up to 16 values into a fixed array and writes each cell followed by the
        /// separator, so every row carries exactly 16 separators, the last one trailing. Unfilled
        /// slots are null and concatenate as empty text. For example, ["PROJECT_NAME","Plant"]
        /// becomes "PROJECT_NAME;Plant;" followed by 14 more ';' and the line delimiter. Comment
        /// rows are prefixed with the comment char and a space. The method logs once per row.
        /// </summary>
        protected void WriteRow(StreamWriter sw, List<String> columns, bool isComment)
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteRow(System::IO::StreamWriter ,List<String^> ,bool isComment");
            String str = "";
            String[] row = new String[NUMBER_OF_ROWS];
            String s;
            uint i;

            // More than 16 columns trip this assert in debug builds; without the assert, the copy
            // loop throws IndexOutOfRangeException at index 16.
            bool check = columns.Count <= NUMBER_OF_ROWS;
            System.Diagnostics.Debug.Assert(check == true, "too many columns");

            for (int j2 = 0; j2 < columns.Count; ++j2)
            {
                row[j2] = columns[j2];
            }

            if (isComment == true)
            {
                str += ((char)m_commentChar) + " ";
            }
            for (i = 0; i < row.Length; ++i)
            {
                s = row[i];
                str += s + ((char)m_separator);
            }
            str += m_lineDelimiter;

            sw.Write(str);
        }

        /// <summary>
        /// Same row format as WriteRow but 128 cells wide. Instead of asserting, it rejects an
        /// over-wide row with a message box and returns false, writing nothing for that row.
        /// Exactly 128 columns are still accepted.
        /// </summary>
        protected bool WriteRowStateTexts(StreamWriter sw, List<String> columns, 
            bool isComment)
        {
            log.Warn("[CEdeParser.cpp] CEDEStreamer::WriteRowStateTexts(System::IO::StreamWriter ,List<String^> ,bool isComment");
            String str = "";

            if (columns.Count > NUMBER_OF_ROWS_STATE_TEXTS) 
            {
                int n = NUMBER_OF_ROWS_STATE_TEXTS;
                MessageBox.Show("Cannot export more than " +
                    n.ToString() + " State texts!\nExport aborted.",
                    "Error", MessageBoxButtons.OK);
                return false;
            }

            String[] row = new String[NUMBER_OF_ROWS_STATE_TEXTS];
            for (int j2 = 0; j2 < columns.Count; ++j2)
            {
                row[j2] = columns[j2];
            }
            if(isComment == true)
            {
                str += ((char)m_commentChar) + " ";
            }
            // All 128 slots are emitted, so even a two-column state text produces 126 trailing
            // empty cells.
            for (int i = 0; i < row.Length; ++i)
            {
                String s = row[i];
                str += s + ((char)m_separator);
            }
            str += m_lineDelimiter;
            sw.Write(str);
            return true;
        }
    }
}
