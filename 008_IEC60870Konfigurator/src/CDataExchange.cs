/*
 * Runs a background thread that serves a message-mode named pipe, answers short text commands from
 * a connecting process, and publishes the results into the shared static
 * CGlobal.tyPipeDataExchange. The thread is a step machine keyed by an integer: create the pipe,
 * wait for a client, read one message, reply to it, disconnect, then wait for the next client on
 * the same handle. Commands set the receive state or report the transmit state, and "open" stores
 * a path in CGlobal.sDLLTempPath for later use. A "close" command, or a status query while the
 * transmit state is CLOSE, sends a final reply and ends the thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net.Sockets;

namespace IEC60870_Konfigurator
{
    class CDataExchange
    {
        private const double C_TIMEOUT = 5.0; //in Sekunden 
        /// <summary>
        /// Local pipe namespace name; a client has to open exactly this name to reach the loop
        /// below.
        /// </summary>
        private const string C_PIPE_NAME = @"\\.\pipe\IEC60870Pipe";

        /// <summary>
        /// One value serves as both pipe buffer sizes, the receive buffer length and the default
        /// timeout argument passed to CreateNamedPipe.
        /// </summary>
        private const int C_MAX_BUFFSIZE = 1000;

        //Datenaustausch 
        private const short FILE_ATTRIBUTE_NORMAL = 0x80;
        /// <summary>
        /// Combined with PIPE_READMODE_MESSAGE and PIPE_WAIT this gives mode 4 | 2 | 0 = 6, so each
        /// ReadFile returns one whole message and pipe calls block.
        /// </summary>
        private const int PIPE_TYPE_MESSAGE = 4;
        /// <summary>
        /// Duplex access lets the one handle both read commands and write the replies.
        /// </summary>
        private const int PIPE_ACCESS_DUPLEX = 3;
        private const int PIPE_READMODE_MESSAGE = 2;
        private const short INVALID_HANDLE_VALUE = -1;
        private const int PIPE_WAIT = 0;
        private const int PIPE_UNLIMITED_INSTANCES = 255;
        /// <summary>
        /// Last-error value left by ConnectNamedPipe when a client opened the pipe before the call;
        /// step 1 treats it as a successful connection.
        /// </summary>
        private const int ERROR_PIPE_CONNECTED = 535;

        /// <summary>
        /// Checked first in step 1; when true, step 1 advances without calling ConnectNamedPipe.
        /// </summary>
        private bool _xNewData = false;

        private Thread _trdDataExchange;

        #region === Datenaustausch ===

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateNamedPipe(
           string lpName,      // pipe-name 
           int dwOpenMode,     // pipe-access  
           int dwPipeMode,     // mode-defines types of pipe 
           int nMaxInstances,  // maximun number of instances 
           int nOutBufferSize, // buffer size 
           int nInBufferSize,  // buffer size 
           int nDefaultTimeOut,// timeout
           IntPtr lpSecurityAttributes);  //pointer to security attribute structure

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ConnectNamedPipe(IntPtr hNamedPipe, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern bool DisconnectNamedPipe(IntPtr hNamedPipe);

        [DllImport("kernel32.dll")]
        public static extern Int32 WriteFile(IntPtr hFile, Byte[] lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern Int32 ReadFile(IntPtr hFile, Byte[] lpBuffer, Int32 nNumberOfBytesToRead, ref Int32 lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern Int32 FlushFileBuffers(IntPtr hFile);

        [DllImport("kernel32.dll")]
        public static extern Int32 CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetNamedPipeHandleState(IntPtr hFile, int lpMode, int lpMaxCollectionCount, int lpCollectDataTimeout);


        /// <summary>
        /// Pipe handle shared by all steps of the loop; IntPtr.Zero means no pipe exists yet.
        /// </summary>
        IntPtr _hPipe = IntPtr.Zero;

        #endregion 

        public CDataExchange()
        {
            // The thread starts as soon as the object is built, so constructing it is the only
            // call needed; as a background thread it does not keep the process alive.
            _trdDataExchange = new Thread(ThreadDataExchange);
            _trdDataExchange.Name = "IEC60870PipeThread";
            _trdDataExchange.IsBackground = true;
            _trdDataExchange.Start();
        }

        public void ThreadAbort()
        {
            // Stops the pipe loop from outside through Thread.Abort.
            _trdDataExchange.Abort();
        }

        /// <summary>
        /// Thread Datenaustausch per NamedPipe
        /// </summary>
        private void ThreadDataExchange()
        {

            // Receives the byte count from ReadFile and is reused as the written-count output of
            // WriteFile.
            int iRead = C_MAX_BUFFSIZE;
            Byte[] bBuff = new Byte[C_MAX_BUFFSIZE];
            Byte[] bSend = new Byte[C_MAX_BUFFSIZE];
            // Current step of the state machine; iIndexOld holds the step seen on the previous
            // pass so a step change can be detected.
            Int32 iIndex = 0;
            Int32 iIndexOld = 0;
            string xWorkingString = "";

            long lStartTime;
            // Start time of the current step, reset whenever iIndex changes.
            lStartTime = DateTime.Now.Ticks;


            CGlobal.tyPipeDataExchange.xConnected = false;

            // Timer used in step 1; when its Q output is true the pipe is closed and created
            // again.
            CTon cTON = new CTon();
            //#####################################
            //Thread EndlosSchleife 
            while (true)
            {
                long lDiff;
                long lTime_s;

                lDiff = (DateTime.Now.Ticks - lStartTime);
                // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds, e.g.
                // 25,000,000 ticks give 2.
                lTime_s = lDiff / 10000000;

                //Timeout-Überwachung
                if (iIndexOld != iIndex)
                {
                    // A step change restarts the time measurement for the new step.
                    iIndexOld = iIndex;
                    lStartTime = DateTime.Now.Ticks;
                }

                //..............................................
                switch (iIndex)
                {
                    //#########################################
                    case 0:
                        CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.IDLE;
                        // At most 10 instances of this pipe name may exist; on failure the loop
                        // stays in step 0 and tries again after the 100 ms pause.
                        _hPipe = CreateNamedPipe(C_PIPE_NAME, PIPE_ACCESS_DUPLEX, (PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE | PIPE_WAIT), 10, C_MAX_BUFFSIZE, C_MAX_BUFFSIZE, C_MAX_BUFFSIZE, IntPtr.Zero);

                        // Both zero and -1 count as failure, so only a usable handle moves on to
                        // step 1.
                        if ((_hPipe != IntPtr.Zero) && (_hPipe.ToInt32() != INVALID_HANDLE_VALUE))
                            iIndex++;
                        break;
                    //#########################################
                    case 1:
                        cTON.Start(true, 300);
                        // Evaluation stops at the first true term, so GetLastWin32Error is read
                        // only after ConnectNamedPipe returned false, and then 535 means a client
                        // is already attached.
                        if ((_xNewData == true) ||  (ConnectNamedPipe(_hPipe, IntPtr.Zero) == true) || (Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED))
                        {
                            iIndex++;
                            CGlobal.tyPipeDataExchange.xConnected = true;
                        }
                        else
                        {
                            if(cTON.Q == true)
                            {
                                // On timeout the handle is closed and step 0 builds a fresh pipe;
                                // Start(false, ...) resets the timer first.
                                CloseHandle(_hPipe); 

                                cTON.Start(false, 1000);
                                _hPipe = IntPtr.Zero;
                                iIndex = 0;
                                Thread.Sleep(200); 
                            }
                        }
                        break;
                    //#########################################
                    case 2:
                        //Lesen aus der Pipe 
                        ReadFile(_hPipe, bBuff, bBuff.Length, ref iRead, IntPtr.Zero);
                        // Decoding only iRead bytes ignores older content left in the buffer past
                        // the current message, e.g. "status" decodes 6 bytes.
                        xWorkingString = Encoding.ASCII.GetString(bBuff, 0, iRead);
                        iIndex++;
                        break;
                    //#########################################
                    case 3:
                        // Commands are matched without regard to case.
                        switch (xWorkingString.ToLower())
                        {
                            case "importok":
                                CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
                                bSend = Encoding.ASCII.GetBytes("ack");

                                break;
                            case "gencode":
                                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.REMOTE_OK;
                                bSend = Encoding.ASCII.GetBytes("ack");

                                break;
                            // The reply is flushed before the handle is closed so the client can
                            // still read "ok"; return ends the thread and no new pipe is created.
                            case "close":
                                CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.CLOSE;

                                bSend = Encoding.ASCII.GetBytes("ok");

                                WriteFile(_hPipe, bSend, bSend.Length, ref iRead, IntPtr.Zero);
                                FlushFileBuffers(_hPipe);
                                CloseHandle(_hPipe);
                                return;
                            // The current transmit state is sent back as a lowercase word.
                            case "status":
                                if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.BUSY)
                                    bSend = Encoding.ASCII.GetBytes("busy");
                                else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.CODE)
                                    bSend = Encoding.ASCII.GetBytes("code");
                                else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.SAVE)
                                    bSend = Encoding.ASCII.GetBytes("save");
                                else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.ABORT)
                                    bSend = Encoding.ASCII.GetBytes("abort");
                                else if (CGlobal.tyPipeDataExchange.eTxPipeState == CGlobal.ENUM_PIPE_TX_STATE.CLOSE)
                                {
                                    bSend = Encoding.ASCII.GetBytes("close");

                                    // Same flush-then-close order as "close", then the thread
                                    // ends.
                                    WriteFile(_hPipe, bSend, bSend.Length, ref iRead, IntPtr.Zero);
                                    FlushFileBuffers(_hPipe);
                                    CloseHandle(_hPipe);
                                    return;
                                }

                                break;

                            default:
                                // At least five characters are required so a separator follows
                                // "open"; Remove(0, 5) drops "open" and that separator, e.g. "open
                                // C:\tmp" stores "C:\tmp".
                                if (xWorkingString.Length >= 5 && xWorkingString.Substring(0, 4).ToLower() == "open")
                                {
                                    CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.READ_FILE;
                                    CGlobal.sDLLTempPath = xWorkingString.Remove(0, 5);
                                    bSend = Encoding.ASCII.GetBytes("ok");
                                }
                                break;
                        }

                        // Shared reply path for every command that did not return; the flush waits
                        // until the client has read the reply.
                        WriteFile(_hPipe, bSend, bSend.Length, ref iRead, IntPtr.Zero);
                        FlushFileBuffers(_hPipe);

                        iIndex = 100;
                        // Set after each handled command, so a following "status" reports "busy"
                        // unless other code changes the state first.
                        CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
                        break;
                    //#########################################
                    case 100:
                        // Only the client is disconnected; the handle stays open and step 1 waits
                        // for the next connection on it.
                        DisconnectNamedPipe(_hPipe);
                        iIndex = 1;
                        break;
                }

                // The last received text is published on every pass, whatever the step.
                CGlobal.tyPipeDataExchange.sRxDebugText = xWorkingString; 

                // Paces the loop at about ten passes per second.
                Thread.Sleep(100);
            }
            //#####################################
        }
    }
}
