using System;
using System.Text;
using System.Security;
using System.Threading;
using System.Runtime.InteropServices;

namespace DNP3Konfigurator
{
    /// <summary>
    ///     Die Klasse CDataExchange regelt den Datenaustausch zwischen dem GenSoft und dem IED
    /// </summary>
    internal static class CDataExchange
    {
        #region: Konstanten

        /// <summary>
        /// Used nowhere in this class; the connect timeout in state 1 comes from oTON instead.
        /// </summary>
        private const double C_TIMEOUT = 5.0;                                   // Timeout für Initialisierung
        private const string C_PIPE_NAME = "\\\\.\\pipe\\DNP3Pipe";             // Bezeichnung der Pipe
        private const int C_MAX_BUFFSIZE = 1000;                                // max. Buffiergröße
        private const short FILE_ATTRIBUTE_NORMAL = 0x80;
        private const int PIPE_TYPE_MESSAGE = 0x4;
        private const int PIPE_ACCESS_DUPLEX = 0x3;
        private const int PIPE_READMODE_MESSAGE = 2;
        private const short INVALID_HANDLE_VALUE = -1;
        private const int PIPE_WAIT = 0;
        private const int ERROR_PIPE_CONNECTED = 535;
        /// <summary>
        /// Not used for CreateNamedPipe, which is limited to 10 instances.
        /// </summary>
        private const int PIPE_UNLIMITED_INSTANCES = 255;

        #endregion

        #region: Variable Definitionen

        public static string RxDebugText;                   // zu debug Zwecken
        private static IntPtr _hPipe = IntPtr.Zero;         // Handle auf die Pipe
        private static bool _xNewData = false;              // noch keine neuen Daten
        private static ENUM_PIPE_TX_STATE _eTxPipeState = ENUM_PIPE_TX_STATE.IDLE;
        private static ENUM_PIPE_RX_STATE _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;
        private static Thread _trdDataExchange;

        #endregion

        #region: Enumerationen

        public enum ENUM_PIPE_RX_STATE : int
        {
            IDLE       = 0,     // nichts passiert
            READ_FILE  = 1,     // die Tmporäre Datei soll eingelesen werden
            CLOSE      = 2,     // die Pipe soll geschlossen werden
            REMOTE_OK  = 3,     // Die Daten wurden im Gensoft erfolgreich verarbeitet, das MF-Tool funktioniert im Remote
        }

        public enum ENUM_PIPE_TX_STATE : int
        {
            IDLE    =   0,      // keine Aktivität
            BUSY    =   1,      // die DPS ist in Bearbeitung
            CODE    =   2,      // die DPS Liste soll umgewandelt werden (ohne DA)
            CODE_DA =   3,      // die DPS Liste soll umgewandelt werden
            CLOSE   =   4,      // die Pipe soll geschlossen werden
            SAVE    =   5,      // die Setting sollen in die DB übernommen werden (nur GenSoft)
            ABORT   =   6,      // die Verbindung wird wegen eines Fehler abgebrochen
        }

        #endregion

        /// <summary>
        ///     Gibt an, ob ein Client mit der Pipe verbunden ist.
        /// </summary>
        public static bool Connected{ get; set; }

        /// <summary>
        ///     Definition der Event-Routine für den State eines Systemtasktes
        /// </summary>
        public delegate void NewStateEventHandler(ENUM_PIPE_RX_STATE RxPipeState);
        /// <value>event für neue Daten / Status auf der Pipe</value>
        public static event NewStateEventHandler NewState;

        /// <summary>
        ///     Externe Dll-Methoden. Bieten die Möglichkeit auf die genannten Methoden der Windows Kernel
        ///     32.dll zuzugreifen. Sie müssen extern liegen, damit der Marshal-Mechanismus angewendet wird.
        /// </summary>
        #region:  Externe Methoden Kernel 32-Dll

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateNamedPipe(
            string lpName,                          // pointer to pipe name
            int dwOpenMode,                         // pipe open mode
            int dwPipeMode,                         // pipe-specific modes
            int nMaxInstances,                      // maximum number of instances
            int nOutBufferSize,                     // output buffer size
            int nInBufferSize,                      // input buffer size
            int nDefaultTimeOut,                    // time-out interval
            IntPtr lpSecurityAttributes             // SD
            );

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ConnectNamedPipe(
           IntPtr hNamedPipe,                       // handle to named pipe
           IntPtr lpOverlapped                      // overlapped structure
           );

        [DllImport("kernel32.dll")]
        public static extern bool DisconnectNamedPipe(
            IntPtr hNamedPipe                       // handle to the named pipe
            );

        [DllImport("kernel32.dll")]
        public static extern int WriteFile(
            IntPtr hFile,                           // Handle to file
            byte[] lpBuffer,                        // data buffer
            int nNumberOfBytesToWrite,              // number of bytes to write
            ref int lpNumberOfBytesWritten,         // number of bytes written
            IntPtr lpOverlapped                     // overlapped buffer
            );

        [DllImport("kernel32.dll")]
        public static extern int ReadFile(
            IntPtr hFile,                           // Handle to file
            byte[] lpBuffer,                        // data buffer
            int nNumberOfBytesToRead,               // number of bytes to read
            ref int lpNumberOfBytesRead,            // number of bytes read
            IntPtr lpOverlapped                     // overlapped buffer
            );

        [DllImport("kernel32.dll")]
        public static extern int FlushFileBuffers(
            IntPtr hFile                            // handle to file to flush
            );

        [DllImport("kernel32.dll")]
        public static extern int CloseHandle(
            IntPtr hObject                          // handle to object
            );

        [DllImport("kernel32.dll")]
        private static extern bool SetNamedPipeHandleState(
            IntPtr hFile,                           // pipe handle
            int lpMode,                             // new pipe-mode
            int lpMaxCollectionCount,               // maximum bytes collected on client side
            int lpCollectDataTimeout                // maximum time before transmission
            );

        #endregion

        /// <summary>
        ///     Initialisiert den Thread
        /// </summary>
        public static void Init()
        {
            _trdDataExchange = new Thread(ThreadDataExchange);
            _trdDataExchange.Name = "IEC60870PipeThread";
            // As a background thread it does not keep the process alive when the forms close.
            _trdDataExchange.IsBackground = true;
            _trdDataExchange.Start();
        }

        public static void ThreadAbort()
        {
            // Aborting while ConnectNamedPipe or ReadFile is blocking in native code only takes
            // effect once the call returns to managed code.
            _trdDataExchange.Abort();
        }

        public static void SetState(ENUM_PIPE_TX_STATE eTxPipeState)
        {
            // This is called from the application thread. The pipe thread also overwrites the
            // value in states 0 and 3, so a value set here may be replaced there.
            _eTxPipeState = eTxPipeState;
        }

        public static ENUM_PIPE_RX_STATE GetState()
        {
            return _eRxPipeState;
        }

        /// <summary>
        ///      Gemanagtes Thread zum Datenaustausch (binäre Datei) über Named-Pipe, solange beendet, 
        ///     bis der Vorgang beendet wurde.
        /// </summary>
        private static void ThreadDataExchange()
        {
            // nSend first receives the number of bytes read and is later overwritten with the
            // number of bytes written.
            int nSend = C_MAX_BUFFSIZE;                         // Einlesepufferaufnahme
            byte[] bufOut = new byte[C_MAX_BUFFSIZE];           // aufzunehmen Bytes vom gensoft
            byte[] bufIn = new byte[C_MAX_BUFFSIZE];            // aufzusendene bytes
            int nStateOld = 0;                                  // Um festzustellen, daß ein neuer Status erreicht wurde
            int nState = 0;                                     // Statusmachine für Thread
            string valStr = "";                                 // zu schreibender Text auf der Pipe
            long nTime;                                         // zur Zeitüberwachung von Timeout
            CTon oTON;                                          // zeitüberwachung

            nTime = DateTime.Now.Ticks;
            Connected = false;
            oTON = new CTon();

            while (true) // 1 Zyklus ca. 100msec
            {
                //+ zeitliche Überwachung
                if (nStateOld != nState)
                {
                    // nTime records when the state last changed, and it is reset only on a change
                    // of state.
                    nStateOld = nState;
                    nTime = DateTime.Now.Ticks;
                }

                switch (nState)
                {
                    case 0:             // Erzeuge Named Pipe
                        _eTxPipeState = ENUM_PIPE_TX_STATE.IDLE;
                        // Duplex message pipe with up to 10 instances, 1000-byte in/out buffers
                        // and a default timeout of 1000 ms.
                        _hPipe = CreateNamedPipe(
                            C_PIPE_NAME,
                            PIPE_ACCESS_DUPLEX,
                            PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE | PIPE_WAIT,
                            10,                            
                            C_MAX_BUFFSIZE,
                            C_MAX_BUFFSIZE,
                            C_MAX_BUFFSIZE,
                            IntPtr.Zero);
                        // CreateNamedPipe returns -1 on failure, not zero, so both values are
                        // rejected. On failure the state stays 0 and creation is retried on the
                        // next cycle, about 100 ms later.
                        if ((_hPipe != IntPtr.Zero) && (_hPipe.ToInt32() != INVALID_HANDLE_VALUE))
                            nState++;
                        break;

                    case 1:                 // Warte auf Verbindung nach 300msec gibt es einen Timeout
                        oTON.Start(true, 300.0);
                        // The single "|" evaluates both sides, so ConnectNamedPipe is always
                        // called, even when _xNewData is already true. With PIPE_WAIT the call
                        // blocks until a client connects.
                        if ((_xNewData == true) | (ConnectNamedPipe(_hPipe, IntPtr.Zero) == true) | (Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED))
                        {
                            nState++;
                            Connected = true;
                        }
                        else if (oTON.Q == true)     // falls verbindung hier nicht funkt., ganz schließen und alles neu aufbauen, DA
                        {
                            CloseHandle(_hPipe);
                            // Start(false, ...) resets the timer so that the next pass through
                            // state 1 starts a fresh 300 ms interval.
                            oTON.Start(false, 1000.0);      // Rücksetzen des TON
                            _hPipe = IntPtr.Zero;
                            nState = 0;     // kompletter Restart
                            Thread.Sleep(200); // kurz warten
                        }
                        break;

                    case 2:     // Neue Daten einlesen
                        ReadFile(_hPipe, bufOut, bufOut.Length, ref nSend, IntPtr.Zero);
                        // Only the nSend bytes actually read are decoded. A message of up to 1000
                        // bytes arrives in one read because the pipe runs in message mode.
                        valStr = Encoding.ASCII.GetString(bufOut, 0, nSend);
                        nState++;
                        break;

                    case 3:                    // Datenauswertung 
                        // Commands are matched without regard to case. Any other text leaves bufIn
                        // unchanged, so the previous reply is sent again.
                        switch (valStr.ToLower())
                        {
                            case "gencode":     // Rückmeldung bzgl. des Status der Übertragung
                                _eRxPipeState = ENUM_PIPE_RX_STATE.REMOTE_OK;
                                bufIn = Encoding.ASCII.GetBytes("ack");
                                break;

                            case "close":       // Datenaustausch ist beendet, PAE beenden, schließen der Pipe
                                _eRxPipeState = ENUM_PIPE_RX_STATE.CLOSE;
                                bufIn = Encoding.ASCII.GetBytes("ok");
                                WriteFile(_hPipe, bufIn, bufIn.Length, ref nSend, IntPtr.Zero);
                                FlushFileBuffers(_hPipe);
                                CloseHandle(_hPipe);
                                // The thread returns before the common event dispatch at the end
                                // of the loop, so the CLOSE event has to be raised here.
                                if (NewState != null) NewState(_eRxPipeState);
                                return;               // Thread verlassen

                            case "status":       // Abfrage, gibt es einen Datentransfer im Moment
                                _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;
                                // When the TX state is IDLE, no branch matches, so bufIn keeps its
                                // previous content and that content is sent.
                                if (_eTxPipeState == ENUM_PIPE_TX_STATE.BUSY) bufIn = Encoding.ASCII.GetBytes("busy");
                                else if (_eTxPipeState == ENUM_PIPE_TX_STATE.CODE) bufIn = Encoding.ASCII.GetBytes("code");
                                else if (_eTxPipeState == ENUM_PIPE_TX_STATE.CODE_DA) bufIn = Encoding.ASCII.GetBytes("codeda");
                                else if (_eTxPipeState == ENUM_PIPE_TX_STATE.SAVE) bufIn = Encoding.ASCII.GetBytes("save");
                                else if (_eTxPipeState == ENUM_PIPE_TX_STATE.ABORT) bufIn = Encoding.ASCII.GetBytes("abort");
                                else if (_eTxPipeState == ENUM_PIPE_TX_STATE.CLOSE)
                                {
                                    bufIn = Encoding.ASCII.GetBytes("close");
                                    WriteFile(_hPipe, bufIn, bufIn.Length, ref nSend, IntPtr.Zero);
                                    FlushFileBuffers(_hPipe);
                                    CloseHandle(_hPipe);
                                    return;		  // Thread beenden
                                }
                                break;

                            // The prefix is compared case-insensitively, but the path is taken
                            // from the original valStr with its case kept. Remove(0, 5) drops the
                            // first five characters whatever the fifth one is, e.g. "OPEN#data"
                            // leaves "data".
                            case string s when s.Length >= 5 && s.Substring(0, 4).ToLower() == "open":   //"OPEN#" + FileName;
                                _eRxPipeState = ENUM_PIPE_RX_STATE.READ_FILE;
                                Cglobal.sTempDirectory = valStr.Remove(0, 5);
                                bufIn = Encoding.ASCII.GetBytes("ok");
                                break;

                            case "importok":
                                _eTxPipeState = ENUM_PIPE_TX_STATE.BUSY;
                                bufIn = Encoding.ASCII.GetBytes("ack");
                                break;
                        }
                        // Sende bufIn an Client zur Bestätigung des Empfangs
                        WriteFile(_hPipe, bufIn, bufIn.Length, ref nSend, IntPtr.Zero);
                        FlushFileBuffers(_hPipe);
                        // Each connection carries exactly one command and one reply. State 100
                        // disconnects the client and state 1 waits for the next one.
                        nState = 100;                   // Setze Verbindung zurück
                        // After every reply the TX state becomes BUSY. The next "status" query
                        // answers "busy" unless the application calls SetState in the meantime.
                        _eTxPipeState = ENUM_PIPE_TX_STATE.BUSY;
                        break;

                    case 100:           // Verbindung trennen
                        DisconnectNamedPipe(_hPipe);
                        // The TON in state 1 decides again whether to keep waiting or to recreate
                        // the pipe.
                        nState = 1;     // gehe wieder auf ready und warte auf Verbindung (außer TON dann restart)
                        break;
                }
                RxDebugText = valStr; // zu debug Zwecken

                // falls Anwendung Nachricht zum Client senden will. Die Anwendung reagiert mittels Event
                if (_eRxPipeState != ENUM_PIPE_RX_STATE.IDLE)
                {
                    // The event runs on the pipe thread, not on the UI thread, so Windows Forms
                    // handlers must marshal to their control themselves.
                    NewState?.Invoke(_eRxPipeState);
                }

                // zurücksetzen der I/O Kommunikation
                _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;
                Thread.Sleep(100);
            }
        }
    }
}
