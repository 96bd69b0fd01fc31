/*
 * Reads an EDE data set: a semicolon- or comma-separated text file of BACnet objects, plus an
 * optional state-text file, into one CEDEDocument. LoadDocuments opens both files with the
 * configured encoding and calls ParseHeader, ParseObjects and ParseStateTexts in that order on the
 * same readers. ParseHeader must run first, because it consumes the header lines and sets the
 * separator that SplitString then uses for every later row. The EDE-file line counter is shared
 * across header and object parsing, so each object gets its line number in the file. Suffix
 * properties and their changed flags are only stored here, for use by other code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using BACnetModel;
using log4net;
using System.IO;

namespace BACnetModel.EDE
{
    public class CEDEParser
    {
        /// <summary>
        /// Returned by ParseHeader and LoadDocuments; each nonzero header code names the header
        /// line that was missing or misnamed.
        /// </summary>
        public enum E_ERROR_CODE
        {
            E_FILE_OPENING = 8,
            E_UNSUPPORTED_VERSION = 7,
            E_HEADER_LIMITED_RESOURCES = 6,
            E_HEADER_VERSION_LAYOUT = 5,
            E_HEADER_AUTHOR = 4,
            E_HEADER_TIMESTAMP = 3,
            E_HEADER_VERSION_REF = 2,
            E_HEADER_PROJECT_NAME = 1,
            E_OK = 0
        };

        private enum E_STATES
        {
            LOADED = 1,
            INITIALIZED = 0
        }

        /// <summary>
        /// Sets ';' as separator and '#' as comment byte, and uses Latin-1 when CEDEEncodings
        /// provides it. The suffix strings are copied from the static unmanaged ANSI buffers, and
        /// every changed flag starts false.
        /// </summary>
        public unsafe CEDEParser()
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::CEDEParser( ");
            m_state = E_STATES.INITIALIZED;
            m_separator = (byte)'\x003B';
            m_commentChar = (byte)'#';
            System.Text.Encoding latin1 = CEDEEncodings.Latin1Encoding;
            if (latin1 != null)
            {
                iw = latin1;
            }
            m_lineNumber = 0;
            m_edeSuffix = new String((sbyte*)DEFAULT_EDE_SUFFIX);
            m_stateTextSuffix = new String((sbyte*)DEFAULT_STATE_TEXT_SUFFIX);
            m_unitTextSuffix = new String((sbyte*)DEFAULT_UNIT_TEXT_SUFFIX);
            m_objTypeSuffix = new String((sbyte*)DEFAULT_OBJECT_TYPE_SUFFIX);
            m_changedEde = false;
            m_changedStateText = false;
            m_changedUnits = false;
            m_changedObjTypes = false;
        }

        /// <summary>
        /// Replaces m_doc with a new document before parsing, so after any early return GetDocument
        /// yields the partial new document, not the previous one. Header errors return a code
        /// unless forceParse is set. Open failures and parse exceptions are thrown instead.
        /// </summary>
        public E_ERROR_CODE LoadDocuments(String edeFile, String stateFile, bool forceParse)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::LoadDocuments(System::String ,System::String ,bool forceParse");
            m_edeFile = edeFile;
            m_stateFile = stateFile;
            FileStream fs1 = null;
            FileStream fs2 = null;
            StreamReader reader_file1 = null;
            StreamReader reader_file2 = null;
            try
            {
                // FileShare.Read lets other readers keep the files open while this parser reads
                // them.
                fs1 = new FileStream(edeFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                reader_file1 = new StreamReader(fs1, iw);
                // The state-text file is optional; with a null name only the EDE file is read.
                if (stateFile != null)
                {
                    fs2 = new FileStream(stateFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                    reader_file2 = new StreamReader(fs2, iw);
                }
            }
            catch (IOException ex)
            {
                // Only IOException is wrapped here. Other exceptions from the FileStream
                // constructor propagate unchanged.
                throw new OblerioAppException("Error opening filestreams for reading.", ex);
            }
            try
            {
                this.m_doc = new CEDEDocument();
                E_ERROR_CODE eec = this.ParseHeader(reader_file1);
                {
                    // With forceParse the header code is ignored and parsing continues even after
                    // a bad header.
                    if ((eec != E_ERROR_CODE.E_OK) && (!forceParse))
                    {
                        return eec;
                    }
                    CEDEDocument doc = this.m_doc;
                    uint version = 0;
                    // The layout version must be a plain unsigned integer equal to 2, matching
                    // CURRENT_LAYOUT_VERSION. Examples: "2" continues; "3" returns
                    // E_UNSUPPORTED_VERSION even with forceParse; "2.0" fails TryParse and returns
                    // E_HEADER_VERSION_LAYOUT unless forced.
                    if ((doc.Header != null) && uint.TryParse(doc.Header.Version, out version))
                    {
                        if (version != 2)
                        {
                            return E_ERROR_CODE.E_UNSUPPORTED_VERSION;
                        }
                    }
                    else
                    {
                        if (!forceParse)
                        {
                            return E_ERROR_CODE.E_HEADER_VERSION_LAYOUT;
                        }
                    }
                    // Continues on the same reader, so the object rows start right after the lines
                    // ParseHeader consumed.
                    this.ParseObjects(reader_file1);
                    if (stateFile != null)
                    {
                        this.ParseStateTexts(reader_file2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failure through CComm and then rethrows, so the caller still sees
                // the exception.
                CComm.Msg(this, "CEDEParser::LoadDocuments: exception occured " + "in inner functions.\n->" + ex.Source + ": " + ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on every path, including the early returns above, so the streams are closed
                // even when a header code is returned.
                if (reader_file1 != null)
                {
                    reader_file1.Close();
                }
                if (stateFile != null)
                {
                    reader_file2.Close();
                }
                if (fs1 != null)
                {
                    fs1.Close();
                }
                if (fs2 != null)
                {
                    fs2.Close();
                }
            }
            // LOADED is reached only when both files parsed without an early return or an
            // exception.
            m_state = E_STATES.LOADED;
            return E_ERROR_CODE.E_OK;
        }

        public CEDEDocument GetDocument()
        {
            return m_doc;
        }

        /// <summary>
        /// Only ParseHeader's check for the optional LIMITED_RESOURCES line uses this byte. The
        /// other comment tests in this class compare against a literal '#'.
        /// </summary>
        public byte CommentChar
        {
            get { return m_commentChar; }
            set { m_commentChar = value; }
        }

        /// <summary>
        /// Setting this before LoadDocuments matters only when the first header line has no
        /// unquoted ',' or ';', because ParseHeader replaces it with whichever of the two it finds
        /// first.
        /// </summary>
        public byte Separator
        {
            get { return m_separator; }
            set { m_separator = value; }
        }

        /// <summary>
        /// Null is ignored, keeping the previous encoding. A new value takes effect at the next
        /// LoadDocuments, which builds both readers with it.
        /// </summary>
        public System.Text.Encoding FileEncoding
        {
            get { return iw; }
            set
            {
                if (value != null)
                {
                    iw = value;
                }
            }
        }

        public System.Text.Encoding DefaultEncoding
        {
            get { return CEDEEncodings.Latin1Encoding; }
        }

        public String EDEFileName
        {
            get { return m_edeFile; }
        }

        /// <summary>
        /// Each call builds a new managed string from the static ANSI buffer.
        /// </summary>
        public static unsafe String DefaultEdeSuffix
        {
            get { return new String((sbyte*)DEFAULT_EDE_SUFFIX); }
        }

        public static unsafe String DefaultStateTextSuffix
        {
            get { return new String((sbyte*)DEFAULT_STATE_TEXT_SUFFIX); }
        }

        public static unsafe String DefaultUnitsSuffix
        {
            get { return new String((sbyte*)DEFAULT_UNIT_TEXT_SUFFIX); }
        }

        public static unsafe String DefaultObjTypeSuffix
        {
            get { return new String((sbyte*)DEFAULT_OBJECT_TYPE_SUFFIX); }
        }

        /// <summary>
        /// Each suffix setter raises its changed flag. The flag stays set even if the same value is
        /// written back, and nothing shown here clears it.
        /// </summary>
        public String EdeSuffix
        {
            get { return m_edeSuffix; }
            set
            {
                m_edeSuffix = value;
                m_changedEde = true;
            }
        }

        public String StateTextSuffix
        {
            get { return m_stateTextSuffix; }
            set
            {
                m_stateTextSuffix = value;
                m_changedStateText = true;
            }
        }

        public String UnitTextSuffix
        {
            get { return m_unitTextSuffix; }
            set
            {
                m_unitTextSuffix = value;
                m_changedUnits = true;
            }
        }

        public String ObjTypeSuffix
        {
            get { return m_objTypeSuffix; }
            set
            {
                m_objTypeSuffix = value;
                m_changedObjTypes = true;
            }
        }
        public bool ChangedEde
        {
            get { return m_changedEde; }
        }
        public bool ChangedStates
        {
            get { return m_changedStateText; }
        }
        public bool ChangedUnits
        {
            get { return m_changedUnits; }
        }
        public bool ChangedObjTypes
        {
            get { return m_changedObjTypes; }
        }
        /// <summary>
        /// Walks the line one character at a time. A backslash makes the next character literal,
        /// double quotes toggle quoted mode and are dropped, and unquoted separators end a field.
        /// Example with ';': a;"b;c";d\;e yields a, b;c and d;e. Null or empty input gives an empty
        /// array. A trailing separator gives a final empty field.
        /// </summary>
        protected string[] SplitString(string csvLine, bool chooseSeparator)
        {
            List<string> list = new List<string>();
            if (string.IsNullOrEmpty(csvLine))
            {
                return list.ToArray();
            }
            char currentChar;
            int length = csvLine.Length;
            bool escaped = false;
            bool quoted = false;
            string chain = "";
            bool hasSeperator = false;
            for (int i = 0; i < length; i++)
            {
                currentChar = csvLine[i];
                if (escaped)
                {
                    escaped = false;
                    chain += currentChar;
                }
                else if (currentChar == '\\')
                {
                    escaped = true;
                }
                else if (currentChar == '\"')
                {
                    quoted = !quoted;
                }
                else
                {
                    // In detection mode the first unquoted ',' or ';' is stored in the Separator
                    // property. It stays on the parser and governs every later split, not only
                    // this line.
                    if ((chooseSeparator) && !hasSeperator && !quoted)
                    {
                        if ((currentChar == ',') || (currentChar == ';'))
                        {
                            this.Separator = (byte)currentChar;
                            hasSeperator = true;
                        }
                    }
                    // The character just chosen as separator already matches m_separator here, so
                    // it also splits the field.
                    if ((currentChar == m_separator) && !quoted)
                    {
                        list.Add(chain);
                        chain = "";
                    }
                    else
                    {
                        chain += currentChar;
                    }
                }
            }
            // The last field is added even when empty, so a non-empty line always yields at least
            // one field.
            list.Add(chain);
            return list.ToArray();
        }

        protected string[] SplitString(string csvLine)
        {
            return SplitString(csvLine, false);
        }



        /// <summary>
        /// Expects five keyword rows in fixed order: PROJECT_NAME, VERSION_OF_REFERENCEFILE,
        /// TIMESTAMP_OF_LAST_CHANGE, AUTHOR_OF_LAST_CHANGE and VERSION_OF_LAYOUT. After them an
        /// optional LIMITED_RESOURCES row may follow. The value is taken from the second field. The
        /// header is stored in m_doc only after all required rows match, so a failed check leaves
        /// m_doc.Header untouched.
        /// </summary>
        protected E_ERROR_CODE ParseHeader(StreamReader reader)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::ParseHeader(StreamReader ");
            string[] row;
            string line;
            CEDEHeader newdoc_header = new CEDEHeader();;
            // Skips blank lines and lines starting with '#' before the first keyword. If the
            // stream ends, line is null and SplitString returns an empty row, which yields
            // E_HEADER_PROJECT_NAME.
            do
            {
                line = reader.ReadLine();
                m_lineNumber++;
            } while (line != null && (line.Length == 0 || (line[0] == '#')));
            // Only this first header row runs separator detection, so the file's separator is
            // decided here.
            row = this.SplitString(line, true);
            if ((row.Length == 0) || (row[0] != "PROJECT_NAME"))
            {
                Console.WriteLine("CEDEParser::ParseHeader: " + (row.Length == 0 ? "" : row[0]) + " is not PROJECT_NAME.");
                return E_ERROR_CODE.E_HEADER_PROJECT_NAME;
            }
            newdoc_header.ProjectName = row[1];
            // Same as the ReadLine helper: every line consumed is counted so object line numbers
            // stay accurate.
            line = reader.ReadLine();
            m_lineNumber++;
            row = this.SplitString(line);
            if ((row.Length == 0) || (row[0] != "VERSION_OF_REFERENCEFILE"))
            {
                Console.WriteLine("CEDEParser::ParseHeader: " + (row.Length == 0 ? "" : row[0]) + " is not VERSION_OF_REFERENCEFILE.");
                return E_ERROR_CODE.E_HEADER_VERSION_REF;
            }
            newdoc_header.VersionRefFile = row[1];
            line = ReadLine(reader);
            row = this.SplitString(line);
            if ((row.Length == 0) || (row[0] != "TIMESTAMP_OF_LAST_CHANGE"))
            {
                Console.WriteLine("CEDEParser::ParseHeader: " + (row.Length == 0 ? "" : row[0]) + " is not TIMESTAMP_OF_LAST_CHANGE.");
                return E_ERROR_CODE.E_HEADER_TIMESTAMP;
            }
            newdoc_header.TimeStamp = row[1];
            line = ReadLine(reader);
            row = this.SplitString(line);
            if ((row.Length == 0) || (row[0] != "AUTHOR_OF_LAST_CHANGE"))
            {
                Console.WriteLine("CEDEParser::ParseHeader: " + (row.Length == 0 ? "" : row[0]) + " is not AUTHOR_OF_LAST_CHANGE.");
                return E_ERROR_CODE.E_HEADER_AUTHOR;
            }
            newdoc_header.Author = row[1];
            line = ReadLine(reader);
            row = this.SplitString(line);
            if ((row.Length == 0) || (row[0] != "VERSION_OF_LAYOUT"))
            {
                Console.WriteLine("CEDEParser::ParseHeader: " + (row.Length == 0 ? "" : row[0]) + " is not VERSION_OF_LAYOUT.");
                return E_ERROR_CODE.E_HEADER_VERSION_LAYOUT;
            }
            newdoc_header.Version = row[1];
            // LIMITED_RESOURCES is read only when the next character is not the comment byte. A
            // blank next line splits to an empty row and is consumed without error.
            Byte comment = this.CommentChar;
            if (reader.Peek() != comment)
            {
                line = ReadLine(reader);
                row = this.SplitString(line);
                if (row.Length != 0)
                {
                    if (row[0] != "LIMITED_RESOURCES")
                    {
                        Console.WriteLine("CEDEParser::ParseHeader: " + row[0] + " is not LIMITED_RESOURCES.");
                        return E_ERROR_CODE.E_HEADER_LIMITED_RESOURCES;
                    }
                    newdoc_header.Resources = row[1];
                }
            }
            this.m_doc.Header = newdoc_header;
            return E_ERROR_CODE.E_OK;
        }

        /// <summary>
        /// Each outer pass reads exactly one line. Inside the do/while(false), break and continue
        /// both just leave the block, so skipped lines fall through to the next read. The method
        /// only returns true or throws.
        /// </summary>
        protected bool ParseObjects(StreamReader reader)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::ParseObjects(System::IO::StreamReader ");
            CEDEObject obj = null;
            while(!reader.EndOfStream)
            {
                string raw_line;
                do
                {
                    raw_line = reader.ReadLine();
                    m_lineNumber++;
                    // A blank line is skipped, not treated as end of data. Reading stops only at
                    // EndOfStream.
                    if (string.IsNullOrEmpty(raw_line))
                    {
                        break;
                    }
                    if (raw_line[0] == '#')
                    {
                        continue;
                    }
                    string[] csv_line = SplitString(raw_line);
                    // Rows whose first field is empty are skipped, for example a line that is only
                    // separators.
                    if (csv_line[0] == "")
                    {
                        continue;
                    }
                    // Skips header rows met in the body, such as a LIMITED_RESOURCES row that
                    // ParseHeader left unread because a comment line preceded it.
                    if (IsHeaderKeyword(csv_line[0]))
                    {
                        continue;
                    }
                    try
                    {
                        // m_lineNumber includes the header lines, so it is this row's line number
                        // in the whole EDE file.
                        obj = new CEDEObject(csv_line, m_lineNumber);
                        if (obj != null)
                        {
                            this.m_doc.Add(obj);
                        }
                    }
                    catch (ObjectParseException ope)
                    {
                        // The message names the failing column and its text. It cites the line
                        // number when the exception carries one, otherwise the whole raw line. The
                        // inner exception is passed on.
                        string exceptionMsg = "Column " + ope.Column.ToString() + " {" + csv_line[ope.Column] + "} ";
                        if (ope.LineNumber != 0)
                        {
                            exceptionMsg += "in line " + ope.LineNumber + " could not be parsed.";
                        }
                        else
                        {
                            exceptionMsg += "of the following object csv string couldn't be parsed: \r\n" + raw_line;
                        }
                        throw new OblerioAppException(exceptionMsg, ope.InnerException);
                    }
                } while (false);
                
            }
            return true;

        }

        /// <summary>
        /// Reads until EndOfStream and turns each non-empty line not starting with '#' into a
        /// CEDEStateText split with the separator found in the EDE header. These lines are not
        /// counted in m_lineNumber. The method always returns true unless a constructor throws.
        /// </summary>
        protected bool ParseStateTexts(StreamReader reader)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::ParseStateTexts(System::IO::StreamReader ");
            if (!reader.EndOfStream)
            {
                do
                {
                    string line = reader.ReadLine();
                    if (!string.IsNullOrEmpty(line) && (line[0] != '#'))
                    {
                        CEDEStateText stateText = new CEDEStateText(SplitString(line));
                        this.m_doc.Add(stateText);
                    }
                } while (!reader.EndOfStream);
            }
            return true;
        }

        /// <summary>
        /// Expects a non-empty line, since it reads the first character directly.
        /// </summary>
        protected bool IsComment(string line)
        {
            return (line[0] == '#');
        }


        /// <summary>
        /// True only for the six binary and multistate object types. Every other E_OBJS value is
        /// false.
        /// </summary>
        protected bool IsStateTextType(E_OBJS type)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::IsStateTextType(BACnetModel::E_OBJS type");
            switch (type)
            {
                case E_OBJS.BINARY_INPUT:
                case E_OBJS.BINARY_OUTPUT:
                case E_OBJS.BINARY_VALUE:
                case E_OBJS.MULTISTATE_INPUT:
                case E_OBJS.MULTISTATE_OUTPUT:
                case E_OBJS.MULTISTATE_VALUE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Matches the six header keywords exactly and case-sensitively. Null or empty input is
        /// false.
        /// </summary>
        private bool IsHeaderKeyword(string @string)
        {
            log.Warn("[CEdeParser.cpp] CEDEParser::IsHeaderKeyword(System::String ");
            if (string.IsNullOrEmpty(@string))
            {
                return false;
            }
            if ((((@string != "PROJECT_NAME") && (@string != "VERSION_OF_REFERENCEFILE")) && ((@string != "TIMESTAMP_OF_LAST_CHANGE") && (@string != "AUTHOR_OF_LAST_CHANGE"))) && ((@string != "VERSION_OF_LAYOUT") && (@string != "LIMITED_RESOURCES")))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one line and advances the shared line counter, even when the stream has ended and
        /// null is returned.
        /// </summary>
        private string ReadLine(StreamReader reader)
        {
            string str = reader.ReadLine();
            this.m_lineNumber++;
            return str;
        }

        private byte m_commentChar;
        private byte m_separator;
        /// <summary>
        /// Created anew by each LoadDocuments call and filled by the three parse methods.
        /// </summary>
        protected CEDEDocument m_doc;
        /// <summary>
        /// Encoding for both the EDE and state-text readers. FileEncoding never sets it to null.
        /// </summary>
        protected Encoding iw;
        static ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private string m_edeFile;
        private string m_stateFile;
        private E_STATES m_state;
        /// <summary>
        /// Counts lines consumed from the EDE file by ParseHeader and ParseObjects; it is not reset
        /// in LoadDocuments.
        /// </summary>
        private uint m_lineNumber;
        private bool m_changedEde;
        private bool m_changedStateText;
        private bool m_changedUnits;
        private bool m_changedObjTypes;
        private string m_edeSuffix;
        private string m_stateTextSuffix;
        private string m_unitTextSuffix;
        private string m_objTypeSuffix;

        private static byte DEFAULT_COMMENT_CHAR = (byte)'#';
        private static byte DEFAULT_SEPARATOR = (byte)';';
        private static byte _tc_quote = (byte)'"';
        private static byte _tc_backslash = (byte)'\x005C';
        private const uint CURRENT_LAYOUT_VERSION = 2;
        /// <summary>
        /// Unmanaged ANSI copies of the default suffixes. The constructor and the Default*Suffix
        /// getters turn them into managed strings on each use.
        /// </summary>
        internal unsafe static byte* DEFAULT_EDE_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_file").ToPointer();
        internal unsafe static byte* DEFAULT_STATE_TEXT_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_state_texts").ToPointer();
        internal unsafe static byte* DEFAULT_UNIT_TEXT_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_unit_texts").ToPointer();
        internal unsafe static byte* DEFAULT_OBJECT_TYPE_SUFFIX = (byte*)Marshal.StringToHGlobalAnsi("_EDE_object_types").ToPointer();
    }
}
