using System;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using BACnetModel;
using log4net;
using bacdb.Helper;
using bacdb.Properties;

namespace bacdb.Helper
{
    /// <summary>
    /// Class for parsing OBLERIO OverrideFiles.
    /// </summary>
    public class OverrideParser
    {
        #region private instance variables
        private static ILog _log_auto = LogManager.GetLogger(typeof(OverrideParser));

        private XmlReaderSettings reader_settings = new XmlReaderSettings();

        private XmlWriterSettings writer_settings = new XmlWriterSettings( );
        #endregion

        #region contructors

        public OverrideParser()
        {
            _log_auto.Info("public OverrideParser()");

            //configure XmlReader
            reader_settings.ConformanceLevel = ConformanceLevel.Document;
            // The reader owns the stream from here on, so closing the reader after parsing also
            // closes the caller's stream.
            reader_settings.CloseInput = true;
            reader_settings.IgnoreComments = true;
            reader_settings.IgnoreWhitespace = true;

            //configure Xml Writer
            writer_settings.CloseOutput = false;
            writer_settings.ConformanceLevel = ConformanceLevel.Document;
            writer_settings.Indent = true;
            // UTF8Encoding(false) writes no byte order mark, so the output starts directly with
            // the XML declaration.
            writer_settings.Encoding = new UTF8Encoding(false);
            writer_settings.CheckCharacters = true;
        }
        #endregion

        #region public functions

        /// <summary>
        /// Starts asynchronous Parsing of the override file.
        /// </summary>
        /// <param name="stream">The filestream to parse from</param>
        public void ParseFile(Stream stream)
        {
            _log_auto.Info("public void ParseFile(Stream stream)");

            if (stream == null)
            {
                throw new OblerioAppException("Empty File.");
            }

            // Rewinds first, so a stream that was just written or partly read is parsed from its
            // start.
            stream.Seek(0, SeekOrigin.Begin);
            XmlReader reader = XmlReader.Create(stream, reader_settings);

            // Returns at once; the result arrives only through OnParseCompleteHandler, raised on
            // the worker thread.
            ParseFileAsync(this, reader);
        }

        /// <summary>
        /// Synchronously Parses the Device Tree in the file
        /// </summary>
        /// <param name="stream">The filestream to parse from</param>
        /// <returns>The parsed device tree</returns>
        public CConfigBacDev ParseFileSync(Stream stream)
        {
            _log_auto.Info("public CConfigBacDev ParseFileSync(Stream stream)");

            if (stream == null)
            {
                throw new OblerioAppException("Empty File.");
            }

            stream.Seek(0, SeekOrigin.Begin);

            // Passes this instance as the requester, so ParseCompleteEventArgs.Requester is the
            // parser itself. OnParseComplete is still raised, on the calling thread, before the
            // device is returned.
            Parser parser = new Parser(this, XmlReader.Create(stream, reader_settings), this);
            return parser.parseFile();
        }

        /// <summary>
        /// Synchronously Parses the Device Tree in the xml file
        /// </summary>
        /// <param name="filename">The file to parse from</param>
        /// <returns>The parsed device tree</returns>
        public CConfigBacDev ParseFileSync(string filename)
        {
            _log_auto.Info("public CConfigBacDev ParseFileSync(String filename)");

            if (filename == null)
            {
                // A null name gives null without raising OnParseComplete, unlike a null stream,
                // which throws.
                return (null);
            }

            Parser parser = new Parser(this, XmlReader.Create(filename, reader_settings), this);
            return parser.parseFile();
        }


        /// <summary>
        /// Serialize the Device Tree to a overridefile
        /// The Event OnWriteCompleteHandler is invoked when writing is completed.
        /// </summary>
        /// <param name="dev">The Device Tree to be written</param>
        /// <param name="xis">Then xis file to validate against</param>
        public void WriteFile(CConfigBacDev dev, string xis, bool bRemovePrefix)
        {
            _log_auto.Info("public void WriteFile(CConfigBacDev dev, String xis)");

            // The stream is created here and handed to the WriteCompleteEventArgs on success; the
            // handler receives it positioned at its end.
            MemoryStream stream = new MemoryStream();
            WriteFileAsync(this, stream, dev, xis , bRemovePrefix);
        }

        #endregion
        #region private function

        /// <summary>
        /// Start the Parser in a new thread
        /// </summary>
        /// <param name="requester">Object requesting the parse</param>
        /// <param name="reader">XmlReader to parse File from</param>
        private void ParseFileAsync(object requester, XmlReader reader)
        {
            _log_auto.Info("private void ParseFileAsync(object requester, XmlReader reader)");

            if (reader == null)
            {
                throw new OblerioAppException(Resources.ParameterNull);
            }

            Parser parser = new Parser(requester, reader, this);
            // Parse and write threads are foreground threads, so a run in progress keeps the
            // process alive until it ends.
            Thread thPars = new Thread(new ThreadStart (parser.parseFileStart));
            thPars.Start();
        }

        /// <summary>
        /// Start the Writer in a new thread
        /// </summary>
        /// <param name="requester">Object requesting the write</param>
        /// <param name="stream">Memorystream to write to</param>
        /// <param name="device">Device tree to be written</param>
        /// <param name="xis">The xis file to validate against</param>
        private void WriteFileAsync(object requester, MemoryStream stream, CConfigBacDev device, string xis, bool bRemovePrefix)
        {
            _log_auto.Info("private void WriteFileAsync(object requester, MemoryStream stream, CConfigBacDev device, String xis)");

            if (stream == null)
            {
                throw new Exception(Resources.ParameterNull);
            }

            // Runs on a new thread with no synchronisation; handlers of OnWriteCompleteHandler are
            // invoked on that worker thread, not the UI thread.
            Writer writer = new Writer(device, stream, this, xis, bRemovePrefix);
            Thread thWrite = new Thread(new ThreadStart(writer.CreateOverrideFile));
            thWrite.Start();
        }
        #endregion

        #region events handlers
        
        public delegate void WriteCompleteEventHandler(object sender, WriteCompleteEventArgs e);
        public delegate void ParseCompleteEventHandler(object sender, ParseCompleteEventArgs e);


        //delegate for when Writing is complete
        public event WriteCompleteEventHandler OnWriteCompleteHandler;
        //delegate for when Parsing is complete
        public event ParseCompleteEventHandler OnParseCompleteHandler; 

        /// <summary>
        /// Event dispatching function for WriteCompleteEvent
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected void OnWriteComplete(WriteCompleteEventArgs e)
        {
            _log_auto.Info("protected void OnWriteComplete(WriteCompleteEventArgs e)");

            // Handlers run on the parse or write thread, so UI code must marshal before touching
            // controls.
            if(OnWriteCompleteHandler != null)
            {
                OnWriteCompleteHandler (this, e);
            }
        }

        /// <summary>
        /// Event dispatching function for ParseCompleteEvent
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected void OnParseComplete(ParseCompleteEventArgs e)
        {
            _log_auto.Info("protected void OnParseComplete(ParseCompleteEventArgs e)");

            if(OnParseCompleteHandler != null)
            {
                OnParseCompleteHandler(this, e);
            }
        }

        #endregion
        #region ParseCompleteEventArgs class
        /// <summary>
        /// Used to pass the parsed Device Tree to the EventHandler
        /// </summary>
        public class ParseCompleteEventArgs
        {
            private CConfigBacDev device;
            private string message;
            private Object requester;

            public ParseCompleteEventArgs(CConfigBacDev device, string message, Object requester)
            {
                this.device = device;
                this.message = message;
                this.requester = requester;
            }

            public string Message
            {
                get
                {
                    return message;
                }
            }

            public CConfigBacDev Device
            {
                get
                {
                    return device;
                }
            }

            public Object Requester
            {
                get
                {
                    return requester;
                }
            }

        }
        #endregion

        #region WriteCompleteEventArgs class
        /// <summary>
        /// Used to pass the Parameter back to the EventHandler
        /// </summary>
        public class WriteCompleteEventArgs
        {
            /// <summary>
            /// 0 means written and 1 means failed; on failure Stream is null.
            /// </summary>
            private int error;
            private Stream filestream;
            private string message;

            public WriteCompleteEventArgs(int error, string message, Stream filestream)
            {
                this.error = error;
                this.message = message;
                this.filestream =filestream;
            }

            public string Message
            {
                get
                {
                    return message;
                }
            }

            public int Error
            {
                get
                {
                    return error;
                }
            }

            public Stream Stream
            {
                get
                {
                    return filestream;
                }
            }

        }
        #endregion

        #region Parser class
        /// <summary>
        /// Private Hidden Parser class called by ParseFileAsync, when Start is called.
        /// </summary>
        protected class Parser
        {
            private OverrideParser parent;
            private XmlReader reader;
            private Object requester; 


            public Parser(Object requester, XmlReader reader, OverrideParser Parent)
            {
                this.requester = requester;
                this.reader = reader;
                this.parent = Parent;
            }

            /// <summary>
            /// The restarted thread that does the actual parsing.
            /// </summary>
            public void parseFileStart()
            {
                // Thread entry point; the returned device is dropped and reaches the caller only
                // through the event.
                parseFile();	
            }


            public CConfigBacDev parseFile()
            {
                CConfigBacDev dev = null;

                try
                {
                    //if no reader - abort!
                    if (reader == null)
                    {
                        throw new OblerioAppException(Resources.ReaderNotLoaded);
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);

                    // Takes the node after the first one, on the assumption that the first child
                    // is the XML declaration. A file without a declaration makes this the second
                    // top-level node, or null.
                    XmlNode root = doc.FirstChild.NextSibling;
                    if (root == null)
                    {
                        parent.OnParseComplete(new OverrideParser.ParseCompleteEventArgs(null, Resources.OverrideFileNotValid, requester));
                        return null;
                    }

                    dev = CConfigBacDev.XMLDeserialize(root) as CConfigBacDev;
                    parent.OnParseComplete(new OverrideParser.ParseCompleteEventArgs(dev, Resources.DeviceParsed, requester));
                }
                catch (Exception exc)
                {
                    // Every failure, including a null reader, ends in a completion event with a
                    // null device, so handlers must check Device rather than expect an exception.
                    parent.OnParseComplete(new OverrideParser.ParseCompleteEventArgs(null, exc.Message, requester));
                }
                // Closed after the catch, so the reader is released on both the success and the
                // error path.
                if (reader != null)
                {
                    reader.Close();
                }
                
                return dev;
            }

        }
		
		#endregion
		
		#region private Writer class
		/// <summary>
		/// Private Hidden Writer class called by WriteFileAsync, when Start is called.
		/// </summary>
		protected class Writer
		{
			private CConfigBacDev device;
			private XmlWriter writer;
			private OverrideParser parent;
			private Stream stream;
			private string xis;
            private bool m_bRemovePrefix;

			public Writer(CConfigBacDev device, MemoryStream stream, OverrideParser Parent , string xis, bool bRemovePrefix)
			{
				this.device = device;
				this.stream = stream;
				this.parent = Parent;
				this.xis = xis;
                m_bRemovePrefix = bRemovePrefix;
			}




            /// <summary>
            /// Left empty, so schema warnings and errors are ignored and validation never stops the
            /// write.
            /// </summary>
            protected void OnValidation(object sender, ValidationEventArgs e)
            {

            }

            /// <summary>
			/// The restarted thread that does the actual writing.
			/// </summary>
			public void CreateOverrideFile()
			{
				XmlDocument doc = BacDev.UpdateOverrideInformation(device , m_bRemovePrefix);

                try
                {
				// Schema load and validation run inside the try block, so an exception there is
				// reported through OnWriteComplete.
				if (xis != null)
				{
					XmlReader reader = XmlReader.Create(xis);
					XmlSchema schema = XmlSchema.Read(reader , new ValidationEventHandler(OnValidation));
					doc.Schemas.Add(schema);
					// Validation starts at the document's first child rather than the whole
					// document.
					doc.Validate(new ValidationEventHandler(OnValidation), doc.FirstChild);
				}

                    writer = XmlWriter.Create(stream, parent.writer_settings);
                    doc.WriteTo(writer);

                    writer.Flush();
                    parent.OnWriteComplete(new OverrideParser.WriteCompleteEventArgs(0, Resources.FileWritten, stream));
                }
                catch (ArgumentException ae)
                {
                    CComm.Msg(ae.Message + "\r\n" + ae.StackTrace); //The user shall see the error messages in CComm::scan_message_event ( CBacDev dev , CProtArg arg).
                    parent.OnWriteComplete(new OverrideParser.WriteCompleteEventArgs(1, Resources.FileNotWritter, null));
                }
                catch (Exception e)
                {
                    CComm.Msg(e.Message); //The user shall see the error messages in CComm::scan_message_event ( CBacDev dev , CProtArg arg).
                    parent.OnWriteComplete(new OverrideParser.WriteCompleteEventArgs(1, Resources.FileNotWritter, null));
                }
                finally
                {
                    try
                    {
                        // writer is still null if XmlWriter.Create threw, so this call can fail,
                        // and the empty catch swallows that. Closing leaves the MemoryStream open,
                        // because CloseOutput is false.
                        writer.Close();
                    }
                    catch (Exception)
                    {

                    }
                }
			}
		}
        #endregion

    } //OverrideParser
}
