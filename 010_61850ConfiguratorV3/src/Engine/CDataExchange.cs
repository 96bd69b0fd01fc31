/*
 * Serves a local named pipe on a background thread, through which another process sends text
 * commands and polls this program's state. A state machine in ThreadDataExchange creates the pipe,
 * waits for a client, reads one message, answers it and disconnects, then waits for the next
 * client on the same handle. Received commands set a receive state that is raised through NewState
 * from the pipe thread. The application sets a transmit state with SetState, and that state is
 * reported in answer to a status message. The pipe thread ends when a close command arrives or
 * when a status query meets the CLOSE transmit state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace _61850ConfiguratorV3.Engine
{
    static class CDataExchange
    {
        #region "Initialisation"
        //===============================================================================
        public delegate void NewStateEventHandler(ENUM_PIPE_RX_STATE RxPipeState);

        /// <summary>
        /// Raised on the pipe thread, not the UI thread, whenever a received command sets a receive
        /// state other than IDLE.
        /// </summary>
        public static event NewStateEventHandler NewState;

        /// <summary>
        /// Last message text received from the client; rewritten on every pass of the pipe loop.
        /// </summary>
        public static string RxDebugText;

        //===============================================================================
        #endregion

        #region "Constants"
        //===============================================================================
        private const double C_TIMEOUT = 5;
        /// <summary>
        /// Local pipe name that the client must open.
        /// </summary>
        private const string C_PIPE_NAME = @"\\.\pipe\IEC61850V3Pipe";
        /// <summary>
        /// Size of the read and write buffers and of the pipe's own buffers; each message is taken
        /// in one ReadFile of at most this many bytes.
        /// </summary>
        private const int C_MAX_BUFFSIZE = 1000;
        //===============================================================================
        #endregion

        #region "Private variables"
        //===============================================================================
        private const short FILE_ATTRIBUTE_NORMAL = 0X80;
        /// <summary>
        /// Receive state: what the last client command asks the application to do; reset to IDLE at
        /// the end of every loop pass.
        /// </summary>
        public enum ENUM_PIPE_RX_STATE { IDLE, READ_FILE, CLOSE, REMOTE_OK };

        private const int PIPE_TYPE_MESSAGE = 0X4;
        /// <summary>
        /// Transmit state: set by the application through SetState and sent to the client as a word
        /// in answer to status.
        /// </summary>
        public enum ENUM_PIPE_TX_STATE { IDLE, BUSY, CODE, CODE_DA, CLOSE, SAVE, ABORT };

        private const int PIPE_ACCESS_DUPLEX = 0X3;
        private const int PIPE_READMODE_MESSAGE = 0X2;
        private const short INVALID_HANDLE_VALUE = -1;
        private const int PIPE_WAIT = 0X0;
        private const int PIPE_UNLIMITED_INSTANCES = 255;
        private const int ERROR_PIPE_CONNECTED = 535;
        
        /// <summary>
        /// Handle of the open pipe instance; zero while none is open.
        /// </summary>
        private static IntPtr _hPipe = IntPtr.Zero;

        private static Thread _trdDataExchange;
        private static bool _xNewData = false;

        private static ENUM_PIPE_TX_STATE _eTxPipeState = ENUM_PIPE_TX_STATE.IDLE;

        private static ENUM_PIPE_RX_STATE _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;
        //===============================================================================
        #endregion

        #region "Private Kernel Functions"
        //===============================================================================
        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateNamedPipe(String lpName, int dwOpenMode, int dwPipeMode, int nMaxInstances, int nOutBufferSize, int nInBufferSize, int nDefaultTimeOut, IntPtr lpSecurityAttributes);
        
        /// <summary>
        /// SetLastError is required so Marshal.GetLastWin32Error can read ERROR_PIPE_CONNECTED
        /// after this call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ConnectNamedPipe(IntPtr hNamedPipe, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern bool DisconnectNamedPipe(IntPtr hNamedPipe);

        [DllImport("kernel32.dll")]
        public static extern int WriteFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern int ReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern int FlushFileBuffers(IntPtr hFile);

        [DllImport("kernel32.dll")]
        public static extern int CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        private static extern bool SetNamedPipeHandleState(IntPtr hFile, Int32 lpMode, Int32 lpMaxCollectionCount, Int32 lpCollectDataTimeout);
        //===============================================================================
        #endregion

        #region "Properties"
        //===============================================================================
        public static bool Connected { get; set; }
        //===============================================================================
        #endregion

        #region "Public Functions"
        //===============================================================================
        public static void Init()
        {
            // A background thread does not keep the process alive once the application's
            // foreground threads exit.
            _trdDataExchange = new Thread(ThreadDataExchange);
            _trdDataExchange.Name = "IEC60870PipeThread";
            _trdDataExchange.IsBackground = true;
            _trdDataExchange.Start();
        }
        public static void ThreadAbort()
        {
            if (_trdDataExchange != null)
                _trdDataExchange.Abort();
        }

        /// <summary>
        /// The pipe loop resets this to BUSY after every reply, so a state set here reaches at most
        /// one reply.
        /// </summary>
        public static void SetState(ENUM_PIPE_TX_STATE eTxPipeState)
        {
            _eTxPipeState = eTxPipeState;
        }

        /// <summary>
        /// Usually returns IDLE, because the loop resets the receive state at the end of every
        /// pass, about every 20 ms.
        /// </summary>
        public static ENUM_PIPE_RX_STATE GetState()
        {
            return _eRxPipeState;
        }
        //===============================================================================
        #endregion

        #region "Private Functions"
        //===============================================================================
        private static void ThreadDataExchange()
        {
            // Receives the byte count from ReadFile and is reused as the written count for
            // WriteFile.
            int intNumberOfBytesRead = C_MAX_BUFFSIZE;
            byte[] arrReadBuffer = new byte[C_MAX_BUFFSIZE];   // read buffer
            byte[] arrSendBuffer = new byte[C_MAX_BUFFSIZE];   // Send buffer
            // sm is the loop state: 0 creates the pipe, 1 waits for a client, 2 reads, 3 answers,
            // and 100 disconnects. sm0 holds the state of the previous pass.
            int sm = 0;
            int sm0 = 0;

            string strProcMsg = "";

            long dblTimeBase;
            long dblTimeCurr;

            CTon xConTimeOut;

            dblTimeBase = DateTime.Now.Ticks;
            Connected = false;

            xConTimeOut = new CTon();

            while (true)
            {
                dblTimeCurr = DateTime.Now.Ticks;
                // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds:
                // 25,000,000 ticks give 2.
                dblTimeCurr = (dblTimeCurr - dblTimeBase) / 10000000;       // sekunden seit letzter ÄNDERUNG des Status

                // The time base restarts whenever the state changes, so the value above counts
                // from the last state change.
                if (sm0 != sm)
                {
                    sm0 = sm;
                    dblTimeBase = DateTime.Now.Ticks;
                }

                switch (sm)
                {
                    // Each new pipe starts with the transmit state IDLE.
                    case 0: _eTxPipeState = ENUM_PIPE_TX_STATE.IDLE;
                        // Duplex message pipe with blocking calls: up to 10 instances, 1000-byte
                        // buffers and a default timeout of 1000 ms.
                        _hPipe = CreateNamedPipe(C_PIPE_NAME,
                            PIPE_ACCESS_DUPLEX,
                            PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE | PIPE_WAIT,
                            10,
                            C_MAX_BUFFSIZE,
                            C_MAX_BUFFSIZE,
                            C_MAX_BUFFSIZE,
                            IntPtr.Zero);
                        // On failure the state stays 0, and creation is retried on the next pass
                        // 20 ms later.
                        if ((_hPipe != IntPtr.Zero) && (_hPipe.ToInt32() != INVALID_HANDLE_VALUE))
                        {
                            sm++;
                        }
                        break;
                    // The timer latches its start on the first pass in this state and keeps
                    // running across passes until it is reset.
                    case 1: xConTimeOut.Start(true, 300);
                        // The single | makes ConnectNamedPipe run even when _xNewData is true.
                        // ERROR_PIPE_CONNECTED means a client connected between CreateNamedPipe
                        // and this call, and that also counts as connected.
                        if ((_xNewData | ConnectNamedPipe(_hPipe, IntPtr.Zero)) || Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED)
                        {
                            sm++;
                            Connected = true;
                        }
                        else
                        {
                            // After 300 ms without a connection the handle is closed, the timer
                            // reset and a new pipe created from state 0.
                            if (xConTimeOut.Q)
                            {
                                CloseHandle(_hPipe);
                                xConTimeOut.Start(false, 1000);
                                _hPipe = IntPtr.Zero;
                                sm = 0;
                                Thread.Sleep(200);
                            }
                        }
                        break;
                    // One message is read; intNumberOfBytesRead receives its length, which bounds
                    // the decoded text.
                    case 2: ReadFile(_hPipe, arrReadBuffer, arrReadBuffer.Length, ref intNumberOfBytesRead, IntPtr.Zero);
                        strProcMsg = Encoding.Default.GetString(arrReadBuffer, 0, intNumberOfBytesRead);
                        sm++;
                        break;
                    // Commands are matched without regard to case; each branch sets the reply,
                    // which is written after the switch.
                    case 3: switch (strProcMsg.ToLower())
                        {
                            case "gencode": _eRxPipeState = ENUM_PIPE_RX_STATE.REMOTE_OK;
                                arrSendBuffer = Encoding.Default.GetBytes("ack");
                                break;
                            // close replies ok, closes the handle and raises NewState itself,
                            // because the return skips the event at the end of the loop; the pipe
                            // thread then ends.
                            case "close": _eRxPipeState = ENUM_PIPE_RX_STATE.CLOSE;
                                arrSendBuffer = Encoding.Default.GetBytes("ok");
                                WriteFile(_hPipe, arrSendBuffer, arrSendBuffer.Length, ref intNumberOfBytesRead, IntPtr.Zero);
                                FlushFileBuffers(_hPipe);
                                CloseHandle(_hPipe);
                                if (NewState != null)
                                    NewState(_eRxPipeState);
                                return;
                            // status replies with a word for the transmit state set through
                            // SetState.
                            case "status": _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;
                                if (_eTxPipeState == ENUM_PIPE_TX_STATE.BUSY)
                                {
                                    arrSendBuffer = Encoding.Default.GetBytes("busy");
                                }
                                else
                                {
                                    if (_eTxPipeState == ENUM_PIPE_TX_STATE.CODE)
                                    { arrSendBuffer = Encoding.Default.GetBytes("code"); }
                                    else
                                    if (_eTxPipeState == ENUM_PIPE_TX_STATE.CODE_DA)
                                    { arrSendBuffer = Encoding.Default.GetBytes("codeda"); }
                                    else
                                    if (_eTxPipeState == ENUM_PIPE_TX_STATE.SAVE)
                                    { arrSendBuffer = Encoding.Default.GetBytes("save"); }
                                    else
                                    if (_eTxPipeState == ENUM_PIPE_TX_STATE.ABORT)
                                    { arrSendBuffer = Encoding.Default.GetBytes("abort"); }
                                    else
                                    if (_eTxPipeState == ENUM_PIPE_TX_STATE.CLOSE)
                                    { 
                                        // A CLOSE transmit state sends close to the client and
                                        // ends the pipe thread without raising NewState.
                                        arrSendBuffer = Encoding.Default.GetBytes("close");
                                        WriteFile(_hPipe, arrSendBuffer, arrSendBuffer.Length, ref intNumberOfBytesRead, IntPtr.Zero);
                                        FlushFileBuffers(_hPipe);
                                        CloseHandle(_hPipe);
                                        return;
                                    }
                                }
                                break;
                            // importok marks the transmit state BUSY and acknowledges.
                            case "importok": _eTxPipeState = ENUM_PIPE_TX_STATE.BUSY;
                                arrSendBuffer = Encoding.Default.GetBytes("ack");
                                break;
                            // A message starting with open and at least five characters long
                            // carries a directory after a one-character separator: "open C:\Temp"
                            // sets sTempDirectory to "C:\Temp".
                            default: if (strProcMsg.Length >= 5 && strProcMsg.Substring(0, 4).ToLower() == "open")
                                { _eRxPipeState = ENUM_PIPE_RX_STATE.READ_FILE;
                                    CGlobal.sTempDirectory = strProcMsg.Remove(0, 5);
                                    arrSendBuffer = Encoding.Default.GetBytes("ok");                                    
                                }
                                break;
                        }
                        WriteFile(_hPipe, arrSendBuffer, arrSendBuffer.Length, ref intNumberOfBytesRead, IntPtr.Zero);
                        FlushFileBuffers(_hPipe);
                        // After any reply the client is disconnected in state 100, and the
                        // transmit state falls back to BUSY.
                        sm = 100;
                        _eTxPipeState = ENUM_PIPE_TX_STATE.BUSY;
                        break;

                    // The handle stays open after disconnecting, and state 1 waits for the next
                    // client on it.
                    case 100: DisconnectNamedPipe(_hPipe);
                        sm = 1;
                        break;
                }
                RxDebugText = strProcMsg;

                // Any receive state set in this pass is reported once and then reset, so READ_FILE
                // or REMOTE_OK reach handlers only in the pass of their message.
                if (_eRxPipeState != ENUM_PIPE_RX_STATE.IDLE)
                    if (NewState != null)
                        NewState(_eRxPipeState);
                _eRxPipeState = ENUM_PIPE_RX_STATE.IDLE;

                // Sets the polling rate of the state machine, about one pass every 20 ms.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// On-delay timer in milliseconds: Q turns true once the input has stayed true for the
        /// preset time, and ET gives the time elapsed so far.
        /// </summary>
        private class CTon
        {
            public double ET;
            public bool Q;
            private double dblStartTime;
            private bool xFlanke;

            /// <summary>
            /// Called every pass: xIN true keeps the timer running, false resets it; dblPT is the
            /// delay in milliseconds.
            /// </summary>
            public void Start(bool xIN, double dblPT)
            {
                if (xIN & (!xFlanke))
                {
                    xFlanke = true;
                    // Ticks times 0.0001 converts 100 ns ticks to milliseconds; the end time is
                    // latched only on the rising edge of xIN.
                    dblStartTime = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001) + dblPT * 1;
                }

                double dblCurrTime = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001);

                if (xIN)
                {
                    if (!Q)
                    {
                        // Elapsed time is now minus the start time: started at 1000 ms with dblPT
                        // 300, the end is 1300, so at 1200 ET is 200.
                        ET = -(dblStartTime - dblPT * 1 - dblCurrTime);
                    }
                    // ET below zero, which happens when TimeOfDay restarts at midnight, also sets
                    // Q, so the timer cannot wait across the wrap.
                    Q = dblCurrTime >= dblStartTime | ET < 0;
                }
                else
                {
                    // A false input clears output, elapsed time and edge flag, so the next true
                    // input starts a new delay.
                    Q = false;
                    ET = 0;
                    dblStartTime = 0;
                    xFlanke = false;
                }
            }
        }
        //================================================================================================================
        #endregion
    }
}
