using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace DNP3Konfigurator.Test
{
    /// <summary>
    /// Ereignis-Folder, wenn ein Elrevia-Programm ïŋ―ber die MIF geïŋ―ffnet worden ist.
    /// </summary>
    public class ElreViaV23OpenedEventArgs : System.EventArgs
    {
        System.Windows.Forms.Message _wndMsg;
        private System.Guid _objGuid = System.Guid.Empty;

        #region Constructors

        public ElreViaV23OpenedEventArgs(System.Guid objGuid, System.Windows.Forms.Message WndMsg)
        {
            _objGuid = objGuid;
            _wndMsg = WndMsg;
        }

        #endregion
        public System.Guid ObjGuid { get { return _objGuid; } }
        public Message WndMsg { get { return _wndMsg; } }
    }
    public static class MIFConst
    {
        /// <summary>
        /// Beginn des Strings, den der MIF-Shared Memory Name haben muss
        /// </summary>
        public static string WINDOW_MESSAGE = "DR30NC_ElreVia_Msg";  // GdcVersion, The pointer for the shared memory to communicate GdcVersion.dll with the MIF is build of Window_Message + PLC-Window-Handle
        public static string SHARED_MEMORY_NAME = "3S-GFT-SharedMemory"; // Name, den das Shared Memory hat, wenn ein Elrevia-Programm von der MIF ïŋ―ber eine Wïŋ―rzfunktion geïŋ―ffnet wird.
    }
    /// <summary>
    /// Elrevia Kommunikationsklasse
    /// </summary>
    class CelreviaInterface
    {

        //---------------------------------------------------------------------
        //-- Konstanten 
        //---------------------------------------------------------------------
        // Size of Structure in bytes
        private const int SIZEOFMAXSTRUCT = 784;

        //---------------------------------------------------------------------
        //-- Lokale Variablen 
        //---------------------------------------------------------------------

        #region User-Messages
        public uint RemoteMessage;
        #endregion  // User-Messages

        private long _hwndElreViaHandle;
        private Hashtable s_htElreViaHandles;
        private IntPtr s_hRCSharedMemV23Ptr;
        private IntPtr s_pRCMemV23Ptr;
        private Hashtable htSharedMem;
        private Hashtable htRCMem;
        private GsCommunicationParam3 s_pRCComToElreVia3;

        public CelreviaInterface()
        {
            // RegisterWindowMessage returns the same ID for the same string in every process, so
            // the editor and this tool agree on RemoteMessage.
            this.RemoteMessage = CUserKernel32.RegisterWindowMessage(MIFConst.WINDOW_MESSAGE);
            // -1 means no editor handle is known yet.
            this._hwndElreViaHandle = -1;
            this.s_htElreViaHandles = new Hashtable();
            this.s_hRCSharedMemV23Ptr = new IntPtr();
            this.s_pRCMemV23Ptr = new IntPtr();
            this.htSharedMem = new Hashtable();
            this.htRCMem = new Hashtable();
            this.s_pRCComToElreVia3 = new GsCommunicationParam3();
            // Each instance gets its own GUID. It is used as the key in all three hashtables and
            // as the filter for incoming messages.
            this.ObjGuid = System.Guid.NewGuid();
        }

        public Guid ObjGuid { get; set; }
        #region ElreviaOpened-Event
        public delegate void ElreviaOpenedEventHandler(CelreviaInterface args);
        public event ElreviaOpenedEventHandler ElreviaOpen;
        #endregion

        #region ElreViaV23Opened-EventHandler

        /// <summary>
        /// This function get the window handle from a ElreVia projekt, when it is opend in ElreVia mode.
        /// </summary>
        /// <param name="sender">The sender of the Event</param>
        /// <param name="e">The message from the MIF</param>
        public void OnElreViaV23Opened(object sender, ElreViaV23OpenedEventArgs e)
        {
            // Only messages registered under WINDOW_MESSAGE and tagged with this instance's GUID
            // are handled. Other instances sharing the same message ID ignore them.
            if (this.RemoteMessage == Convert.ToUInt64(e.WndMsg.Msg) && e.ObjGuid == this.ObjGuid)
            {
                Message m_Msg = e.WndMsg;
                switch ((uint)m_Msg.WParam)
                {
                    case (uint)ReceiveMessageType.ELREVIA_OPEN:
                        // A handle is recorded only when none is stored or the stored one is -1. A
                        // repeated ELREVIA_OPEN for an already connected GUID is ignored.
                        if (!s_htElreViaHandles.ContainsKey(ObjGuid) || Convert.ToInt64(s_htElreViaHandles[ObjGuid]) == -1)
                        {
                            // Oeffen unser eigene ElreVia Handle
                            if (s_htElreViaHandles.ContainsKey(ObjGuid))
                            {
                                s_htElreViaHandles[ObjGuid] = m_Msg.LParam.ToInt64();
                            }
                            else
                            {
                                s_htElreViaHandles.Add(ObjGuid, m_Msg.LParam.ToInt64());
                            }
                            
                            _hwndElreViaHandle = Convert.ToInt64(s_htElreViaHandles[ObjGuid]);
                            // The handle must be stored before these two messages go out, because
                            // they are sent to that handle. The connect request goes first, then
                            // the GUID.
                            CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage, (uint)ReceiveMessageType.CONNECTTOMIF, (IntPtr)(int)SendMessageType.CONNECTTOMIF_AS_NETVAREDITOR);
                            CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage, (uint)ReceiveMessageType.SETGUID, m_Msg.HWnd);
                        }
                        break;
                    case (uint)ReceiveMessageType.CONNECT_MIF_SHAREDMEMORY:
                        // Ãffne Shared-Memory, damit die Kommunikation gestartet werden kann
                        _hwndElreViaHandle = Convert.ToInt64(s_htElreViaHandles[ObjGuid]);
                        // The mapping name is SHARED_MEMORY_NAME, an underscore and the decimal
                        // handle. For example, handle 1234 gives "3S-GFT-SharedMemory_1234". It
                        // therefore depends on the handle stored by ELREVIA_OPEN.
                        s_hRCSharedMemV23Ptr = CUserKernel32.OpenFileMapping((uint)(Rights.STANDARD_RIGHTS_REQUIRED | Rights.SECTION_QUERY | Rights.SECTION_MAP_WRITE | Rights.SECTION_MAP_READ | Rights.SECTION_MAP_EXECUTE | Rights.SECTION_EXTEND_SIZE), true, MIFConst.SHARED_MEMORY_NAME + "_" + Convert.ToString(_hwndElreViaHandle));
                        // 1568 bytes is twice SIZEOFMAXSTRUCT (2 * 784). The command structure is
                        // written into the second half.
                        s_pRCMemV23Ptr = CUserKernel32.MapViewOfFile(s_hRCSharedMemV23Ptr, (uint)(Rights.STANDARD_RIGHTS_REQUIRED | Rights.SECTION_QUERY | Rights.SECTION_MAP_WRITE | Rights.SECTION_MAP_READ | Rights.SECTION_MAP_EXECUTE | Rights.SECTION_EXTEND_SIZE), 0, 0, 1568);
                        // The handle and view are stored per GUID. A repeated connect overwrites
                        // the earlier entries.
                        if (htSharedMem.ContainsKey(ObjGuid))
                        {
                            htSharedMem[ObjGuid] = s_hRCSharedMemV23Ptr;
                        }
                        else
                        {
                            htSharedMem.Add(ObjGuid, s_hRCSharedMemV23Ptr);
                        }
                        if (htRCMem.ContainsKey(ObjGuid))
                        {
                            htRCMem[ObjGuid] = s_pRCMemV23Ptr;
                        }
                        else
                        {
                            htRCMem.Add(ObjGuid, s_pRCMemV23Ptr);
                        }

                        // ElreviaOpen is raised only after the mapping is stored, so handlers can
                        // call ExecuteCommand at once.
                        if (ElreviaOpen != null)
                            ElreviaOpen(this);
                        break;
                    case (uint)ReceiveMessageType.ELREVIA_CLOSED:
                        _hwndElreViaHandle = Convert.ToInt64(s_htElreViaHandles[ObjGuid]);
                        // Cleanup runs only when the closing window matches the stored handle.
                        // Closes of other editor windows leave this instance's state alone.
                        if (_hwndElreViaHandle == m_Msg.LParam.ToInt64())
                        {
                            // The view is unmapped before the mapping handle is closed, and both
                            // are removed from the tables with the stored handle.
                            CUserKernel32.UnmapViewOfFile((IntPtr)htRCMem[ObjGuid]);
                            CUserKernel32.CloseHandle((IntPtr)htSharedMem[ObjGuid]);
                            htRCMem.Remove(ObjGuid);
                            htSharedMem.Remove(ObjGuid);
                            s_htElreViaHandles.Remove(ObjGuid);
                        }
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Execute the given elrevia commands
        /// </summary>
        /// <param name="commands">the commands that should send to the left elrevia application.</param>
        public Boolean ExecuteCommand2(string stLogFile,params string[] commands)
        {
            FileInfo stLogFileInfoOld = new FileInfo(stLogFile);
            DateTime dtLogFileOld = stLogFileInfoOld.LastWriteTime;
            
            TimeSpan waitTime = new TimeSpan(DateTime.Now.TimeOfDay.Ticks);
            waitTime = waitTime.Add(new TimeSpan(0, 0, 10));

            //Exceptions
            if (string.IsNullOrEmpty(stLogFile))
            {
                throw new ArgumentException("stLogFile");
            }

            if (commands == null)
            {
                throw new ArgumentNullException("commands == null");
            }

            //Work
            try
            {
                StringBuilder sb = new StringBuilder();

                //Combine commands
                foreach (string item in commands)
                {
                    // Each command ends with a line break, including the last one. An empty array
                    // produces an empty command string.
                    sb.AppendLine(item);
                }
                s_pRCComToElreVia3.executeCommand.szCommand = sb.ToString();
                
                s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

                // write to Elrevia Shared Memory
                Int64 structureBaseAdr = ((IntPtr)htRCMem[ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;
                System.IntPtr structAddrComm = (System.IntPtr)(structureBaseAdr);                
                // Passing true frees any structure content previously marshalled at that address
                // before writing again.
                Marshal.StructureToPtr(s_pRCComToElreVia3, structAddrComm, true);

                int functionRetVal = -1;

                // Connect
                _hwndElreViaHandle = Convert.ToInt64(s_htElreViaHandles[ObjGuid]);
                // This call blocks until the editor's window procedure returns a result code.
                functionRetVal = CUserKernel32.SendMessage((IntPtr)(_hwndElreViaHandle), (int)this.RemoteMessage, (uint)ReceiveMessageType.EXECUTE_COMMAND, 0);
                // EXECUTE_OK and EXECUTE_FAILED both return true, so true means the editor
                // answered, not that the commands succeeded. Any other code returns false.
                if (functionRetVal == (int)ReceiveFunctionRetValType.EXECUTE_OK || functionRetVal == (int)ReceiveFunctionRetValType.EXECUTE_FAILED)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions raised inside the try block are shown to the user and reported as
                // false. Argument exceptions thrown above the try block still propagate to the
                // caller.
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }           
        }

        /// <summary>
        /// Execute the given elrevia commands
        /// </summary>
        /// <param name="commands">the commands that should send to the left elrevia application.</param>
        public Boolean ExecuteCommand(string stLogFile, params string[] commands)
        {
            // The log file's timestamp is read before the commands are sent, so that a write made
            // by this run shows up as a change.
            FileInfo stLogFileInfoOld = new FileInfo(stLogFile);
            DateTime dtLogFileOld = stLogFileInfoOld.LastWriteTime;

            // The wait is capped at 10 seconds from the time of the call.
            DateTime waitTime = DateTime.Now.AddSeconds(10);

            //Exceptions
            if (string.IsNullOrEmpty(stLogFile))
            {
                throw new ArgumentException("stLogFile");
            }

            if (commands == null)
            {
                throw new ArgumentNullException("commands == null");
            }

            //Work
            try
            {
                StringBuilder sb = new StringBuilder();

                //Combine commands
                foreach (string item in commands)
                {
                    sb.AppendLine(item);
                }
                s_pRCComToElreVia3.executeCommand.szCommand = sb.ToString();

                s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

                // write to Elrevia Shared Memory
                Int64 structureBaseAdr = ((IntPtr)htRCMem[ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;
                System.IntPtr structAddrComm = (System.IntPtr)(structureBaseAdr);
                // Passing true frees any structure content previously marshalled at that address
                // before writing again.
                Marshal.StructureToPtr(s_pRCComToElreVia3, structAddrComm, true);

                int functionRetVal = -1;

                // Connect
                _hwndElreViaHandle = Convert.ToInt64(s_htElreViaHandles[ObjGuid]);
                functionRetVal = CUserKernel32.SendMessage((IntPtr)(_hwndElreViaHandle), (int)this.RemoteMessage, (uint)ReceiveMessageType.EXECUTE_COMMAND, 0);

                // The loop polls every 100 ms until the log's write time changes or the deadline
                // passes. It affects only timing. The return value comes solely from
                // functionRetVal.
                while (true)
                {
                    // Try to open the log file
                    FileInfo stLogFileInfo = new FileInfo(stLogFile);

                    // Stop when the log file was written or the wait time is over
                    if (stLogFileInfo.LastWriteTime != dtLogFileOld || DateTime.Now > waitTime)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                }

                
                // EXECUTE_OK and EXECUTE_FAILED both return true, so true means the editor
                // answered, not that the commands succeeded.
                if (functionRetVal == (int)ReceiveFunctionRetValType.EXECUTE_OK || functionRetVal == (int)ReceiveFunctionRetValType.EXECUTE_FAILED)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                // Exceptions raised inside the try block are shown to the user and reported as
                // false. Argument exceptions thrown above the try block still propagate to the
                // caller.
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }
    }
}
