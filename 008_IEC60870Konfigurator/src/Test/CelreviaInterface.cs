using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace IEC60870_Konfigurator.Test
{
    /// <summary> 
    /// Class with event data for ElreviaOpened event from version v2.3
    /// </summary>
    public class ElreViaV23OpenedEventArgs : EventArgs
    {
        /// <summary>
        /// Contains the window message object for ElreviaOpened event from version v2.3
        /// </summary>
        private Message _wndMsg;

        /// <summary>
        /// Defines the ObjectGuid 
        /// </summary>
        private Guid _objGuid = Guid.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objGuid"></param>
        /// <param name="wndMsg"></param>
        public ElreViaV23OpenedEventArgs(Guid objGuid, Message wndMsg)
        {
            _objGuid = objGuid;
            _wndMsg = wndMsg;
        }

        /// <summary>
        /// Guid for Object access
        /// </summary>
        public Guid ObjGuid
        {
            get
            {
                return _objGuid;
            }
        }

        /// <summary>
        /// Windows message object from version v2.3
        /// </summary>
        public Message WndMsg
        {
            get
            {
                return _wndMsg;
            }
        }
    }

    /// <summary>
    /// Contains string constants for using with the ElreVia interface from version v2.3
    /// </summary>
    public static class MIFConst
    {
        #region Constants

        //Names
        public static string WINDOW_MESSAGE = "DR30NC_ElreVia_Msg";
        /// <summary>
        /// Per instance the mapping name is this prefix plus "_" plus the decimal window handle.
        /// </summary>
        public static string SHARED_MEMORY_NAME = "3S-GFT-SharedMemory";

        #endregion
    }

    /// <summary>
    /// Defines the ElreVia Interface V2.3
    /// </summary>
    class CelreviaInterface
    {
        // Size of the largest structure in the RemoteControl memory
        private const int SIZEOFMAXSTRUCT = 784;

        #region Events

        /// <summary>
        /// Delegate for the ElreviaOpened event from version v2.3.
        /// </summary>
        /// <param name="args">ElreViaV23OpenedEventArgs object with necessary information</param>
        public delegate void ElreviaOpenedEventHandler(CelreviaInterface args);

        /// <summary>
        /// ElreviaOpened event from version v2.3
        /// </summary>
        public event ElreviaOpenedEventHandler ElreviaOpen;

        #endregion

        #region Public Properties

        /// <summary>
        /// Guid van object
        /// </summary>
        public Guid ObjGuid
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CelreviaInterface()
        {
            //Register window message
            //*********************************************************************
            RemoteMessage = CUserKernel32.RegisterWindowMessage(MIFConst.WINDOW_MESSAGE);

            // -1 marks "no window known"; the connect handler treats a stored -1 the same as no
            // entry.
            _hwndElreViaHandle = -1;
            s_htElreViaHandles = new Hashtable();

            s_hRCSharedMemV23Ptr = new IntPtr();
            s_pRCMemV23Ptr = new IntPtr();

            htSharedMem = new Hashtable();
            htRCMem = new Hashtable();

            s_pRCComToElreVia3 = new GsCommunicationParam3();
            // Each instance gets a new Guid; window messages are handled only when their Guid
            // matches it.
            ObjGuid = Guid.NewGuid();
        }

        #endregion

        #region Fields    
        
        // Message id for communication between ElreVia V2.3.xx and RemoteControl
        public uint RemoteMessage;

        // Variable to store ElreVia window handle
        long _hwndElreViaHandle;

        //Hashtable for the ElreVia window handles
        Hashtable s_htElreViaHandles;

        // Named shared memory handle RemoteControl for version v2.3
        IntPtr s_hRCSharedMemV23Ptr;
        // Pointer to the RemoteControl memory for version v2.3
        IntPtr s_pRCMemV23Ptr;

        //Hashtable with Shared memory handle
        Hashtable htSharedMem;
        //Hashtable with RemoteControl memory pointer
        Hashtable htRCMem;        
        

        // Structure to pass command to ElreVia
        GsCommunicationParam3 s_pRCComToElreVia3;

        #endregion

        #region Methods

        /// <summary>
        /// Methode to check, if it is a, for the object valid ElreVia instance, which is opened.
        /// </summary>
        /// <param name="sender">eventsender</param>
        /// <param name="e">event arguments</param>
        public void OnElreViaV23Opened(object sender, ElreViaV23OpenedEventArgs e)
        {
            //check event if for this instance
            if (RemoteMessage == (ulong)e.WndMsg.Msg && e.ObjGuid == ObjGuid)
            {                
                Message message = e.WndMsg;
                uint wParam = (uint)message.WParam.ToInt32();

                switch (wParam)
                {
                    //connect request
                    case (uint)RemoteControlMsgID.RC_CONNECT_REQ:
                        // A second connect request is ignored while a valid handle is stored for
                        // this Guid.
                        if (!s_htElreViaHandles.ContainsKey(ObjGuid) || (long)s_htElreViaHandles[ObjGuid] == -1)
                        {
                            if (s_htElreViaHandles.ContainsKey(ObjGuid))
                                s_htElreViaHandles[ObjGuid] = e.WndMsg.LParam.ToInt64();
                            else
                                s_htElreViaHandles.Add(ObjGuid, e.WndMsg.LParam.ToInt64());

                            _hwndElreViaHandle = (long)s_htElreViaHandles[ObjGuid];

                            // Answers the connect with the data version, then tells the
                            // environment which window receives its messages.
                            CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)RemoteMessage,
                                                    (uint)RemoteControlMsgID.RC_CONNECT_RES, (IntPtr)GlobalDataRemoteControlVersion.RC_DATA_VERSION);
                            CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)RemoteMessage,
                                                    (uint)RemoteControlMsgID.RC_MSG_MESSAGEWND, message.HWnd);
                        }
                        break;
                    //ElreVia V2.3 ready
                    case (uint)RemoteControlMsgID.RC_APP_START_SUCCESS:
                        // Throws if no connect request stored a handle for this Guid before.
                        _hwndElreViaHandle = (long)s_htElreViaHandles[ObjGuid];

                        s_hRCSharedMemV23Ptr =
                            CUserKernel32.OpenFileMapping((uint)ACCESS.FILE_MAP_ALL_ACCESS, true,
                            MIFConst.SHARED_MEMORY_NAME + "_" + Convert.ToString(_hwndElreViaHandle));
                        s_pRCMemV23Ptr =
                            CUserKernel32.MapViewOfFile(s_hRCSharedMemV23Ptr, (uint)ACCESS.FILE_MAP_ALL_ACCESS, 0, 0, 2 * SIZEOFMAXSTRUCT);

                        if (s_pRCMemV23Ptr == IntPtr.Zero)
                        {
                            if (s_hRCSharedMemV23Ptr != IntPtr.Zero)
                                CUserKernel32.CloseHandle(s_hRCSharedMemV23Ptr);
                            break;
                        }

                        if (htSharedMem.ContainsKey(ObjGuid))
                            htSharedMem[ObjGuid] = s_hRCSharedMemV23Ptr;
                        else
                            htSharedMem.Add(ObjGuid, s_hRCSharedMemV23Ptr);

                        if (htRCMem.ContainsKey(ObjGuid))
                            htRCMem[ObjGuid] = s_pRCMemV23Ptr;
                        else
                            htRCMem.Add(ObjGuid, s_pRCMemV23Ptr);

                        if (ElreviaOpen != null)
                            ElreviaOpen(this);
                        break;

                    //ElreVia V2.3: Stop button in Elrevia pressed
                    case (uint)RemoteControlMsgID.RC_APP_STOP_SUCCESS:
                        _hwndElreViaHandle = (long)s_htElreViaHandles[ObjGuid];
                        // Resources are freed only when the stop comes from the same window that
                        // connected.
                        if (_hwndElreViaHandle == e.WndMsg.LParam.ToInt64())
                        {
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

        /// <summary> 
        /// Method to access Elrevia V2.3 functionalty from, executes in ElreVia given command.
        /// </summary>
        /// <param name="stLogFile">To log commands</param>
        /// <param name="commands">Commands to execute in ElreVia V2.3</param>
        /// <returns>true if all works OK</returns>
        public bool ExecuteCommand2(string stLogFile, params string[] commands)
        {            
            // FileInfo is built before the empty-name check, so an empty or null name throws from
            // here, not the ArgumentException below.
            FileInfo fInfo = new FileInfo(stLogFile);
            DateTime dtOldInfo = fInfo.LastWriteTime;

            TimeSpan TSexit = new TimeSpan(DateTime.Now.TimeOfDay.Ticks);
            TSexit = TSexit.Add(new TimeSpan(0, 0, 10));

            if (string.IsNullOrEmpty(stLogFile))
            {
                throw new ArgumentException("stLogFile");
            }

            if (commands == null)
            {
                throw new ArgumentNullException("commands == null");
            }

            try
            {
                //Add Commands
                StringBuilder s = new StringBuilder();
                foreach (string command in commands)
                {
                    s.AppendLine(command);
                }

                //Prepare command
                s_pRCComToElreVia3.executeCommand.szCommand = s.ToString();
                s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

                // Needs RC_APP_START_SUCCESS first; without a mapped view the unboxing cast throws
                // and the error shows in a message box.
                long a = ((IntPtr)htRCMem[this.ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;
                IntPtr adress = new System.IntPtr(a);

                Marshal.StructureToPtr(s_pRCComToElreVia3, adress, true);

                int retCode = -1;
                _hwndElreViaHandle = (long)s_htElreViaHandles[ObjGuid];
                retCode =
                    CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle,
                                        (int)RemoteMessage, (uint)RemoteControlMsgID.RC_EXECUTECOMMAND, 0);

                // Returns as soon as the message is accepted; does not wait for the log file,
                // unlike ExecuteCommand.
                if (retCode == (int)RemoteControlReturnCode.RC_SEND_CMD_OK
                    || retCode == (int)RemoteControlReturnCode.RC_ALL_CMD_OK)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary> 
        /// Method to access Elrevia V2.3 functionalty from, executes in ElreVia given command.
        /// </summary>
        /// <param name="stLogFile">To log commands</param>
        /// <param name="commands">Commands to execute in ElreVia V2.3</param>
        /// <returns>true if all works OK</returns>
        public bool ExecuteCommand(string stLogFile, params string[] commands)
        {
            FileInfo fInfo = new FileInfo(stLogFile);
            DateTime dtOldInfo = fInfo.LastWriteTime;

            // Upper bound for waiting on the log file; the caller blocks at most about 10 seconds.
            DateTime dtExit = DateTime.Now.AddSeconds(10);

            if (string.IsNullOrEmpty(stLogFile))
            {
                throw new ArgumentException("stLogFile");
            }

            if (commands == null)
            {
                throw new ArgumentNullException("commands == null");
            }

            try
            {
                //Add Commands
                StringBuilder s = new StringBuilder();
                foreach (string command in commands)
                {
                    s.AppendLine(command);
                }

                //Prepare command
                s_pRCComToElreVia3.executeCommand.szCommand = s.ToString();
                s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

                long a = ((IntPtr)htRCMem[this.ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;
                IntPtr adress = new System.IntPtr(a);

                Marshal.StructureToPtr(s_pRCComToElreVia3, adress, true);

                int retCode = -1;
                _hwndElreViaHandle = (long)s_htElreViaHandles[ObjGuid];
                retCode =
                    CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle,
                                        (int)RemoteMessage, (uint)RemoteControlMsgID.RC_EXECUTECOMMAND, 0);

                // Polls every 100 ms until the log file's write time changes or the deadline
                // passes; a timeout still returns by retCode.
                while (true)
                {
                    fInfo = new FileInfo(stLogFile);

                    if (fInfo.LastWriteTime != dtOldInfo || DateTime.Now > dtExit)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                }

                if (retCode == (int)RemoteControlReturnCode.RC_SEND_CMD_OK
                    || retCode == (int)RemoteControlReturnCode.RC_ALL_CMD_OK)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #endregion
    }
}
