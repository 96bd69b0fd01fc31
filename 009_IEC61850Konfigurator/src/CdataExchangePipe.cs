/*
 * Runs a named-pipe server on a background thread as a polled state machine that loops every 10
 * ms. The states are: create the pipe (0), wait for a client (1), read one request (2), answer it
 * (3), then disconnect (100) and wait again, so each connection carries exactly one request and
 * one reply. The GUI and this thread share CGlobal.tyPipeDataExchange. Requests set eRxPipeState
 * and sReadFilePath, while "status" replies report eTxPipeState back. The thread ends on a "close"
 * request or when status finds the CLOSE state. ThreadAbort can only be called after MainPipe,
 * because it uses the thread that MainPipe creates.
 */
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace IEC61850Konfigurator
{
    /// <summary>
    /// Communication between a code generator client and IEC61850 Konfigurator
    ///     Named Pipe are created by WinAPI
    ///     http://msdn.microsoft.com/en-us/library/ms883312.aspx
    ///     IEC61850 Konfigurator is Server
    ///         Create named pipe
    ///     Standard operation:
    ///         Client sends a request in string
    ///         Server responses with a short answer
    ///     Named Pipe communication only works under an IEC61850 Konfigurator
    /// </summary>
    public class CdataExchangePipe
    {
        //real time 400ms when client calls server
        private const double C_TIMEOUT = 5; //sec
        /// <summary>
        /// Win32 pipe path on the local machine; the client must open this same name to reach the
        /// server.
        /// </summary>
        private const string C_PIPE_NAME = "\\\\.\\pipe\\IEC61850Pipe";
        /// <summary>
        /// Serves as the in and out buffer sizes, the read buffer length and the pipe default
        /// timeout in milliseconds, so one read returns at most 1000 bytes.
        /// </summary>
        private const int C_MAX_BUFFSIZE = 1000;
        private const System.Int16 FILE_ATTRIBUTE_NORMAL = 0x80;
        private const int PIPE_TYPE_MESSAGE = 0x00000004;
        private const int PIPE_ACCESS_DUPLEX = 0x00000003;
        private const int PIPE_READMODE_MESSAGE = 0x00000002;
        private const System.Int16 INVALID_HANDLE_VALUE = -1;
        private const int PIPE_WAIT = 0x00000000;
        private const int PIPE_UNLIMITED_INSTANCES = 0xFF;
        private const int ERROR_PIPE_CONNECTED = 535;
        /// <summary>
        /// Static, so it is one handle for all instances; states 0, 1, 2, 3 and 100 all work on it.
        /// </summary>
        static private IntPtr hPipe = default(IntPtr);//named pipe handle
        static bool xNewData = false;
        
        Thread thrDataExchange;

        [DllImport("kernel32.dll")]
        public static extern IntPtr
        CreateNamedPipe(string lpName, int dwOpenMode, 
          int dwPipeMode, int nMaxInstances, int nOutBufferSize, 
          int nInBufferSize, int nDefaultTimeOut, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error in state 1 read the error code that
        /// ConnectNamedPipe left.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ConnectNamedPipe(IntPtr hNamedPipe, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern bool DisconnectNamedPipe(IntPtr hNamedPipe);

        [DllImport("kernel32.dll")]
        public static extern int WriteFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToWrite,
           ref int lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern int ReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToRead,
           ref int lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern int FlushFileBuffers(IntPtr hFile);

        [DllImport("kernel32.dll")]
        public static extern int CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        static extern bool SetNamedPipeHandleState(
             IntPtr hFile,      // пайп для сервера
             int lpMode,        // новый режим чтения
             int lpMaxCollectionCount,  // макс. кол-во байтов с локального ПК
             int lpCollectDataTimeout);  // таймаут между 2-мя байтами


        #region Main Data Exchange
        /// <summary>
        /// Start a thread from GUI
        /// </summary>
        public void MainPipe()
        {
            // IsBackground keeps this loop from holding the process open once the GUI's foreground
            // threads end.
            thrDataExchange = new Thread(new ThreadStart(ThreadDataExchange));
            thrDataExchange.Name = "IEC61850PipeThread";
            thrDataExchange.IsBackground = true;
            thrDataExchange.Start();
        }
        //stop thread
        public void ThreadAbort()
        {
            // Raises ThreadAbortException inside the loop; thrDataExchange is only assigned in
            // MainPipe.
            thrDataExchange.Abort();
        }

        /// <summary>
        /// Thread which communicate with vtc.exe code generator
        /// </summary>
        private void ThreadDataExchange()
        {
            // Receives the byte count from ReadFile and is then reused as the written-byte output
            // of WriteFile.
            Int32 iByteRead = C_MAX_BUFFSIZE;
            //Буфер
            byte[] bReadMessage = new byte[C_MAX_BUFFSIZE];
            byte[] WriteBuffer = new byte[C_MAX_BUFFSIZE];
            //Debug 
            int nState = 0;
            // nStateOld and lTime detect state changes so the debug value rx counts seconds spent
            // in the current state.
            int nStateOld = 0;
            //Debug data - Rx zobraz komunikacniho bufferu
            string sDataIn = "";
            long lTime;//Timer
            CTon timPipeFile;
            DateTime dtTime = DateTime.Now;

            lTime = dtTime.Ticks;
            CGlobal.tyPipeDataExchange.xConnected = false;
            // timPipeFile is started on every pass of state 1, and its Q decides when a failed
            // connect gives up and the pipe is recreated.
            timPipeFile = new CTon();
            while (true)
            {
                DateTime dt = DateTime.Now;
                //Timer - Tx - Rx if error, return to state 1
                long l = dt.Ticks;
                //Debug Time response
                long rx = (l - lTime) / 10000000;
                // A change of state restarts lTime; ticks are 100 ns, so 25,000,000 ticks later rx
                // = 25,000,000 / 10,000,000 = 2 seconds.
                if (nStateOld != nState)
                {
                    nStateOld = nState;
                    lTime = DateTime.Now.Ticks;
                }
                // States run 0 → 1 → 2 → 3 → 100 → 1, so a handle, once created, is reused for
                // each new client until a connect failure sends the loop back to 0.
                switch (nState)
                {
                    case 0://create listener Debug we will see Windows handle <> 0
                        // Every (re)creation of the pipe resets the reported transmit state to
                        // IDLE.
                        CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.IDLE;
                       
                        // No PIPE_NOWAIT bit is set, so the pipe is in blocking mode and
                        // ConnectNamedPipe and ReadFile below wait for the client.
                        hPipe = CreateNamedPipe(
                            C_PIPE_NAME, //Pipe name
                            PIPE_ACCESS_DUPLEX, //Communication is duplex and connection is not shared
                            PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE, //Message pipe 
                            10,//Max 10 instance created by our application
                            C_MAX_BUFFSIZE,//1k max size 
                            C_MAX_BUFFSIZE, //1k max size
                            C_MAX_BUFFSIZE, //Time-out 
                            IntPtr.Zero);//No security attributes

                        // Advances only when the handle is neither zero nor -1; otherwise the
                        // state stays 0 and creation is retried on the next 10 ms pass.
                        if (hPipe != default(IntPtr))
                            if (hPipe.ToInt32() != INVALID_HANDLE_VALUE)
                                nState++;
                        break;
                    case 1://wait reconnect, 
                        timPipeFile.Start(true, 300);
                        // The single | still calls ConnectNamedPipe whatever xNewData holds. Error
                        // 535 means a client connected between creation and this call, which
                        // counts as connected too. Only other failures reach the else branch.
                        if (xNewData | ConnectNamedPipe(hPipe, IntPtr.Zero) || Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED) //Blocking with Wait parameter
                        {
                            nState++;
                            CGlobal.tyPipeDataExchange.xConnected = true;
                        }
                        else
                        {
                            //wait a state at timeout, where IDLE is final state before RESET
                            if (timPipeFile.Q)
                            {
                                // The failed handle is closed and cleared before returning to
                                // state 0; the 200 ms sleep spaces out the recreate attempts.
                                CloseHandle(hPipe);
                                timPipeFile.Start(false,1000);
                                hPipe = default(IntPtr);
                                nState = 0;
                                Thread.Sleep(200);
                            }
                        }
                        break;
                    // ReadFile blocks until the client sends a message, and only the first
                    // iByteRead bytes are decoded as ASCII into sDataIn.
                    case 2: //IntPtr
                        //Client sends a request within 5 sec RxReadFile, timeout
                        ReadFile(hPipe, bReadMessage, bReadMessage.Length, ref iByteRead, IntPtr.Zero);
                        //convert Rx buffer to string arr
                        sDataIn = Encoding.ASCII.GetString(bReadMessage, 0, iByteRead);
                        nState++;
                        break;
                    // Requests match case-insensitively. A request that fits no case, or a status
                    // in a state not listed, leaves WriteBuffer untouched, so the previous reply
                    // is sent again; before any reply that is the initial 1000 zero bytes.
                    case 3: //evaluate client request
                        switch (sDataIn.ToLower())
                        {
                            case "gencode":
                                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.REMOTE_OK;
                                WriteBuffer = Encoding.Default.GetBytes("ack");
                                break;
                            case "close":
                                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.CLOSE;
                                WriteBuffer = Encoding.ASCII.GetBytes("ok");
                                WriteFile(hPipe, WriteBuffer, WriteBuffer.Length, ref iByteRead, IntPtr.Zero);
                                FlushFileBuffers(hPipe);
                                CloseHandle(hPipe);
                                // Returning ends the thread without recreating the pipe, so no
                                // later client is served.
                                return;
                            case "status":
                                // Maps the transmit state the GUI side sets to a one-word reply; a
                                // CLOSE state also shuts the pipe and ends the thread.
                                if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.BUSY)
                                {
                                    WriteBuffer = Encoding.Default.GetBytes("busy");
                                }
                                else
                                {
                                    if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.CODE)
                                    {
                                        WriteBuffer = Encoding.Default.GetBytes("code");
                                    }
                                    else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.CODE_DA)
                                    {
                                        WriteBuffer = Encoding.Default.GetBytes("codeda");
                                    }
                                    else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.SAVE)
                                    {
                                        WriteBuffer = Encoding.Default.GetBytes("save");
                                    }
                                    else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.ABORT)
                                    {
                                        WriteBuffer = Encoding.Default.GetBytes("abort");
                                    }
                                    else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.CLOSE)
                                    {
                                        WriteBuffer = Encoding.Default.GetBytes("close");
                                        WriteFile(hPipe, WriteBuffer, WriteBuffer.Length, ref iByteRead, IntPtr.Zero);
                                        FlushFileBuffers(hPipe);
                                        CloseHandle(hPipe);
                                        return;
                                    }
                                }
                                break;
                            case "importok":
                                CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
                                WriteBuffer = Encoding.ASCII.GetBytes("ack");
                                break;
                            default:
                                // The length check makes Remove(0, 5) safe. Only the first four
                                // characters are lowercased for matching, so "OPEN x.scd" gives
                                // the path "x.scd" with its case kept and the fifth character
                                // dropped.
                                if (sDataIn.Length >= 5 && sDataIn.Substring(0, 4).ToLower() == "open")
                                {
                                    CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.READ_FILE;
                                    CGlobal.tyPipeDataExchange.sReadFilePath = sDataIn.Remove(0, 5);
                                    WriteBuffer = Encoding.ASCII.GetBytes("ok");
                                }
                                break;
                        }

                        // FlushFileBuffers waits until the client has read the reply, so the
                        // disconnect in state 100 does not discard it.
                        WriteFile(hPipe, WriteBuffer, WriteBuffer.Length, ref iByteRead, IntPtr.Zero);
                        FlushFileBuffers(hPipe);
                        nState = 100;

                        // After each reply other than close, the transmit state is BUSY, so the
                        // next "status" answers "busy" unless other code changes it first.
                        CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
                        break;

                    case 100:
                        // Dropping the client frees the same handle, and state 1 then waits on it
                        // for the next connection.
                        DisconnectNamedPipe(hPipe);
                        nState = 1;
                        Thread.Sleep(100);
                        break;
                }
                //Debug data - Rx zobraz komunikacniho bufferu
                CGlobal.tyPipeDataExchange.sRxDebugText = sDataIn;
                //Smycka ekology kazdych 10msek
                Thread.Sleep(10);
            }
        }
        #endregion
    }
}
