/*
 * Declares the native message protocol for exchanging commands with another window through user32
 * SendMessage: a thin call wrapper, numeric message, object-type, state and menu-command codes,
 * and structs laid out to mirror native C structures. A caller builds a GsCommunicationParam by
 * setting Direction and withdelete, then filling the union member that fits the message id being
 * sent. Every string is a fixed-size ANSI buffer stored inline, so each struct has a fixed byte
 * size. The window handle in GsConnectionData is the only pointer-sized field. The marshaled
 * layout has to match, byte for byte, what the receiving process reads.
 */
using System.Runtime.InteropServices;

namespace Galtarel.Gui
{
    public static class RemoteControlWrapper
    {
        /// <summary>
        /// Turns the caller's integer handle and 64-bit parameters into IntPtr values, forwards
        /// them unchanged to the native call and returns its result. In a 32-bit process the
        /// IntPtr(long) constructor throws OverflowException for wParam or lParam outside the Int32
        /// range, such as 0x1_0000_0000. In a 64-bit process every long fits. The native call is
        /// synchronous: it returns only after the target window's procedure has handled the
        /// message.
        /// </summary>
        public static int SendMessage(int hWnd, uint Msg, long wParam, long lParam)
        {
            return SendMessageNative(new System.IntPtr(hWnd), Msg, new System.IntPtr(wParam), new System.IntPtr(lParam));
        }

        /// <summary>
        /// No CharSet is given, so the Ansi default applies. Because ExactSpelling is false, the
        /// runtime resolves this entry point to the SendMessageA export of user32.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessageNative(System.IntPtr hWnd, uint Msg, System.IntPtr wParam, System.IntPtr lParam);

        // common structs

        [StructLayout(LayoutKind.Sequential)]
        public struct HWND__
        {
            /// <summary>
            /// A single 4-byte field with sequential layout, so the struct marshals as exactly four
            /// bytes.
            /// </summary>
            public int unused;
        }

        /// <summary>
        /// Underlying type is int. Extension1 is implicitly 1, one above Basic.
        /// </summary>
        public enum GsVersion
        {
            Basic = 0,
            Extension1
        }

        public enum GsEventType
        {
            SuccessFullCompile = 0
        }

        /// <summary>
        /// All members are compile-time constants, so any assembly that uses them embeds the values
        /// when it is built. Changing a value here means rebuilding every assembly that depends on
        /// it, or old numbers stay in use.
        /// </summary>
        public class NativeConstants
        {

            // shared memory name
            public const string SHARED_MEMORY_NAME = "3S-GFT-SharedMemory";

            // window message
            public const string WINDOW_MESSAGE = "DR30NC_ElreVia_Msg";
            /// <summary>
            /// Used below as SizeConst for every ByValTStr field. With the Ansi character set each
            /// such field takes 255 bytes inline. The last byte holds the terminating null, so at
            /// most 254 characters survive marshaling and longer strings are cut off.
            /// </summary>
            public const int MAXSTRING = 255;

            // messages

            public const int ID_STATE = 0;		                // state
            /// <summary>
            /// Message ids are not contiguous. 0-2 and 8-13 sit together, then blocks start at 20,
            /// 30, 40, 50, 70 and 80. Values such as 3-7 and 14-19 are unassigned, so an id cannot
            /// be used as an array index without a range check.
            /// </summary>
            public const int ID_ERROR = 1;	                // error code
            public const int ID_FCTBACKSYNC = 2;              // acknoledgement for state
            public const int ID_SETHANDLE = 8;		            // set communication handle			RESPONSE
            public const int ID_SETVERSION = 9;	            // set version	for feature differences 
            public const int ID_CONNECT = 10;					        // connect							RESPONSE
            public const int ID_DISCONNECT = 11;				        // disconnect							RESPONSE
            public const int ID_PROCESSID = 12;			        // return process id
            public const int ID_COMMSTRUCT = 13;				        // request communication structure

            public const int ID_WINDOWMIN = 20;				        // minimize window
            public const int ID_WINDOWMAX = 21;				        // maximize window
            public const int ID_WINDOWSHOW = 22;				        // show window
            public const int ID_WINDOWHIDE = 23;				        // hidden window
            public const int ID_WINDOWDESTROY = 24;			        // destroy window
            public const int ID_WINDOWSTATE = 25;              // asynchronous window state
            public const int ID_LOGINENABLE = 26;              // enable login with different username worked only in version 23
            public const int ID_WORKMODE = 27;                 // handle gas

            public const int ID_PROJECTNEW = 30;				        // new project
            public const int ID_PROJECTOPEN = 31;				        // open project
            public const int ID_PROJECTSAVEAS = 32;			        // save project as
            public const int ID_PROJECTCLOSE = 33;				        // close project
            public const int ID_PROJECTPRINT = 34;				        // print project
            public const int ID_PROJECTSAVE = 35;				        // save project
            public const int ID_EXIT = 36;						        // exit                             RESPONSE

            public const int ID_PROGDOWNLOAD = 40;				        // download program

            public const int ID_CONFIGOPEN = 50;				        // open configuration
            public const int ID_STRINGPARAM = 51;				        // string parameter

            public const int ID_SHOWPOS = 70;                  // show given position
            public const int ID_ANSWERQUERY = 71;              // answer query

            /// <summary>
            /// Ids 80 through 95 run without gaps, one per value.
            /// </summary>
            public const int ID_EXECUTECOMMAND = 80;           // execute command
            public const int ID_READOBJECTLIST = 81;           // read object list
            public const int ID_READOBJECT = 82;               // read object
            public const int ID_WRITEOBJECT = 83;              // write object
            public const int ID_DELETEOBJECT = 84;             // delete object
            public const int ID_RENAMEOBJECT = 85;             // rename object
            public const int ID_HIDEMENU = 86;                 // hide popup menu
            public const int ID_SETUSER = 87;                  // login user with user level
            public const int ID_SETLANGUAGE = 88;              // set application language
            public const int ID_READMESSAGELIST = 89;          // read internal global message list
            public const int ID_SETOBJECTACCESS = 90;          // set object access right string
            public const int ID_HANDLEUSERMESSAGE = 91;        // handle a user message
            public const int ID_SETUSERLEVEL = 92;             // set user level with password checking
            public const int ID_SETPROJECTTRANSLATION = 93;    // set project translation file
            public const int ID_GETPROJECTSTATE = 94;          // get project state  online/offline
            public const int ID_RESTOREMENU = 95;              // restore the VM GFT commands to the current menu

            // substitution for objectlist functions
            public const int RCOT_INVALID = -1;
            /// <summary>
            /// Codes 0 through 15 form an unbroken run. -1 marks an invalid type, and the
            /// message-window code 32 stands apart from the run.
            /// </summary>
            public const int RCOT_POU = 0;
            public const int RCOT_DUT = 1;
            public const int RCOT_GVL = 2;
            public const int RCOT_VIS = 3;
            public const int RCOT_CNC = 4;
            public const int RCOT_LIBLIST = 5;                 // library list (available libraries which could be included)
            public const int RCOT_TARGETSETTINGS = 6;
            public const int RCOT_TOOLINSTANCEOBJECT = 7;      // tool instance information
            public const int RCOT_TOOLMANAGEROBJECT = 8;       // tool manager
            public const int RCOT_OD = 9;                      // Object Dictionary: Version 21
            public const int RCOT_CUSTOMPLCONFIG = 10;         // custom layout for every controller            
            public const int RCOT_PROJECTINFO = 11;            // Project Information, access to properties dialog (file, info, security tab)
            public const int RCOT_TASKCONFIG = 12;             // not supported
            public const int RCOT_TRACE = 13;
            public const int RCOT_WATCHENTRYLIST = 14;
            public const int RCOT_ALARMCONFIG = 15;

	        /// <summary>
	        /// 32 lies outside the 0-15 run, so a range check of 0..15 would reject this code.
	        /// </summary>
	        public const int RCOT_MESSAGEWINDOW = 32;             // MessageWindow; supported only for setting isvalid flag
            public const int IDHANDLE = 64;	                   // lock handle for shared memory                                  

            // state of simulation									               // message
            public const int RCSTATE_RUN = 0;                  // simulation is running    --> start
            public const int RCSTATE_STOP = 1;                 // simulation is idle       --> step
            public const int RCSTATE_STOP_BP = 2;              // simulation is stopped by breakpoint --> write variables 

            // command ID for end program command of a tool (menu, toolbar etc. invoked by user)
            public const int RCIDM_FILENEW = 45001;
            /// <summary>
            /// Command ids form blocks by name prefix: 45001-45020 FILE, 45051-45063 EDIT,
            /// 45102-45186 PROJECT, 45451-45479 ONLINE and 45601-45615 WINDOW. Numbers inside a
            /// block are not all assigned; for example 45011-45019, 45101, 45109, 45119, 45457 and
            /// 45476 are absent. Compare against the named constants instead of stepping through a
            /// range.
            /// </summary>
            public const int RCIDM_FILEOPEN = 45002;
            public const int RCIDM_FILESAVE = 45003;
            public const int RCIDM_FILESAVEAS = 45004;
            public const int RCIDM_FILECLOSE = 45005;
            public const int RCIDM_FILEEXIT = 45006;
            public const int RCIDM_FILEPRINT = 45007;
            public const int RCIDM_FILEPRINTERSETUP = 45008;
            public const int RCIDM_FILESAVEARCHIVE = 45009;
            public const int RCIDM_FILENEWTEMPLATE = 45010;
            public const int RCIDM_FILELASTOPEN = 45020;

            public const int RCIDM_EDITUNDO = 45051;
            public const int RCIDM_EDITREDO = 45052;
            public const int RCIDM_EDITCUT = 45053;
            public const int RCIDM_EDITCOPY = 45054;
            public const int RCIDM_EDITPASTE = 45055;
            public const int RCIDM_EDITDEL = 45056;
            public const int RCIDM_EDITFIND = 45057;
            public const int RCIDM_EDITFINDNEXT = 45058;
            public const int RCIDM_EDITREPLACE = 45059;
            public const int RCIDM_EDITINPUTSELECTION = 45060;
            public const int RCIDM_EDITNEXTERR = 45061;
            public const int RCIDM_EDITPREVERR = 45062;
            public const int RCIDM_AUTODECLAREONDEMAND = 45063;

            public const int RCIDM_PROJECTREBUILD = 45102;
            public const int RCIDM_PROJECTDOCUMENT = 45103;
            public const int RCIDM_PROJECTEXPORT = 45104;
            public const int RCIDM_PROJECTIMPORT = 45105;
            public const int RCIDM_PROJECTMERGE = 45106;
            public const int RCIDM_PROJECTSHOWCALLTREE = 45107;
            public const int RCIDM_PROJECTSHOWCRL = 45108;
            public const int RCIDM_PROJECTOPTIONS = 45110;
            public const int RCIDM_PROJECTINFO = 45111;
            public const int RCIDM_PROJECTSHOWUNUSED = 45112;
            public const int RCIDM_PROJECTSEARCH = 45113;
            public const int RCIDM_PROJECTREPLACE = 45114;
            public const int RCIDM_PROJECTIMPORTS5 = 45115;
            public const int RCIDM_PROJECTVIEWINSTANCE = 45116;
            public const int RCIDM_PROJECTACCESSLEVELS = 45117;
            public const int RCIDM_PROJECTACCLEVPWD = 45118;
            public const int RCIDM_PROJECTINSERTACTION = 45120;

            public const int RCIDM_PROJECTOBJECT = 45150;
            public const int RCIDM_PROJECTDELETEOBJECT = 45151;
            public const int RCIDM_PROJECTADDOBJECT = 45152;
            public const int RCIDM_PROJECTRENAMEOBJECT = 45153;
            public const int RCIDM_PROJECTCONVERTOBJECT = 45154;
            public const int RCIDM_PROJECTCOPYOBJECT = 45155;
            public const int RCIDM_PROJECTEDITOBJECT = 45156;
            public const int RCIDM_PROJECTIMPORTS7 = 45157;
            public const int RCIDM_PROJECTIMPORTSEQ = 45158;

            public const int RCIDM_PROJECTCREATEXLATE = 45159;
            public const int RCIDM_PROJECTXLATE = 45160;
            public const int RCIDM_PROJECTREBUILDALL = 45161;
            public const int RCIDM_PROJECTCLEANALL = 45162;
            public const int RCIDM_PROJECTCHECKDIRECTVARS = 45163;
            public const int RCIDM_PROJECTCHECKCONCURRENTACCESS = 45164;
            public const int RCIDM_PROJECTCHECKMULTIPLEOUTPUTWRITE = 45165;
            public const int RCIDM_PROJECTLOADCOMPILECONTEXT = 45166;
            public const int RCIDM_PROJECTOBJECTPROPERTIES = 45167;
            public const int RCIDM_PROJECTGETLATESTOBJECT = 45168;
            public const int RCIDM_PROJECTCHECKOUTOBJECT = 45169;
            public const int RCIDM_PROJECTCHECKINOBJECT = 45170;
            public const int RCIDM_PROJECTUNDOCHECKOUTOBJECT = 45171;
            public const int RCIDM_PROJECTSHOWDIFFERENCES = 45172;
            public const int RCIDM_PROJECTSHOWVERSIONHISTORY = 45173;
            public const int RCIDM_PROJECTGETLATESTALL = 45174;
            public const int RCIDM_PROJECTCHECKOUTALL = 45175;
            public const int RCIDM_PROJECTCHECKINALL = 45176;
            public const int RCIDM_PROJECTUNDOCHECKOUTALL = 45177;
            public const int RCIDM_PROJECTLABELVERSION = 45178;
            public const int RCIDM_PROJECTGETRESOURCES = 45179;
            public const int RCIDM_PROJECTREFRESHSTATUS = 45180;
            public const int RCIDM_PROJECTADDTOSOURCECONTROL = 45181;
            public const int RCIDM_PROJECTADDTOSOURCECONTROLALL = 45182;
            public const int RCIDM_PROJECTHISTORYALL = 45183;
            public const int RCIDM_PROJECTSOURCECONTROLLOGIN = 45184;
            public const int RCIDM_PROJECTONLINEXLATE = 45185;
            public const int RCIDM_PROJECTTOGGLEONLINEXLATE = 45186;

            public const int RCIDM_ONLINELOGIN = 45451;
            public const int RCIDM_ONLINELOGOUT = 45452;
            public const int RCIDM_ONLINEDOWNLOAD = 45453;
            public const int RCIDM_ONLINERUN = 45454;
            public const int RCIDM_ONLINESTOP = 45455;
            public const int RCIDM_ONLINETOGGLEBP = 45456;
            public const int RCIDM_ONLINESTEPOVER = 45458;
            public const int RCIDM_ONLINESTEPIN = 45459;
            public const int RCIDM_ONLINEWRITEVARS = 45460;
            public const int RCIDM_ONLINESIMULATION = 45461;
            public const int RCIDM_ONLINECOMMSET = 45462;
            public const int RCIDM_ONLINESINGLECYCLE = 45463;
            public const int RCIDM_ONLINESNAPSHOT = 45464;
            public const int RCIDM_ONLINESNAPSHOTSTART = 45465;
            public const int RCIDM_ONLINESNAPSHOTEND = 45466;
            public const int RCIDM_ONLINESNAPSHOTCLEAR = 45467;
            public const int RCIDM_ONLINESHOWSTACK = 45468;
            public const int RCIDM_ONLINESHOWFLOW = 45469;
            public const int RCIDM_ONLINEFORCEVARS = 45470;
            public const int RCIDM_ONLINERELEASEVARS = 45471;
            public const int RCIDM_ONLINESOURCEDOWNLOAD = 45472;
            public const int RCIDM_ONLINESOURCEUPLOAD = 45473;
            public const int RCIDM_ONLINERESET = 45474;
            public const int RCIDM_ONLINEBREAKPOINTS = 45475;
            public const int RCIDM_ONLINERESETCOLD = 45477;
            public const int RCIDM_ONLINERESETHARD = 45478;
            public const int RCIDM_ONLINEFORCEWRITEDIALOG = 45479;
            public const int RCIDM_WINDOWTILEVERTICAL = 45601;
            public const int RCIDM_WINDOWCASCADE = 45602;
            public const int RCIDM_WINDOWICONS = 45603;
            public const int RCIDM_WINDOWERRORS = 45607;
            public const int RCIDM_WINDOWLIBMAN = 45609;
            public const int RCIDM_WINDOWLOG = 45610;
            public const int RCIDM_WINDOWTILEHORIZONT = 45611;
            /// <summary>
            /// This id has a PROJECT prefix, but its value 45612 falls inside the WINDOW block,
            /// between 45611 and 45615.
            /// </summary>
            public const int RCIDM_PROJECTCOMPARE = 45612;
            public const int RCIDM_WINDOWCLOSEALL = 45615;
            /// <summary>
            /// The HELP ids 45401-45404 are declared after the window block, yet they are
            /// numerically lower than the ONLINE block that starts at 45451.
            /// </summary>
            public const int RCIDM_HELPCONTENTS = 45401;
            public const int RCIDM_HELPSEARCH = 45402;
            public const int RCIDM_HELPABOUT = 45403;
            public const int RCIDM_HELPCONTEXT = 45404;
        }

        /// <summary>
        /// No underlying type is given for this or any enum here, so each is an int and takes four
        /// bytes inside the marshaled structs. Done is 1 and Doing is 2.
        /// </summary>
        public enum SyncState
        {                                           // Version 2.2
            Error = 0,
            Done,
            Doing
        }

        public enum ViewMode
        {
            Off = 0,
            On
        }

        public enum LogMode
        {
            Disable = 0,
            Enable
        }

        public enum GasMode
        {
            Normal = 0,
            GAS
        }

        public enum MerkerState
        {
            Invalid = 0,
            Valid
        }

        public enum Direction
        {
            /// <summary>
            /// A zero-initialized GsCommunicationParam carries From, because its Direction field is
            /// 0.
            /// </summary>
            From = 0,
            To
        }

        /// <summary>
        /// Marshaled layout: id at bytes 0-3, State at 4-7, param at byte 8, then three padding
        /// bytes that round the size up to 12 for int alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSyncData
        {
            public int id;
            public SyncState State;			// not used
            public byte param;
        }

        /// <summary>
        /// IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one. In a 64-bit process this
        /// also raises the union's alignment to 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsConnectionData
        {
            public System.IntPtr hwnd;
        }

        /// <summary>
        /// len at 0-3 and buf at 4-258, padded to 260 bytes. Marshaling does not fill len from the
        /// string; whoever builds the struct sets it separately.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSeriellData
        {
            public int len;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string buf;
        }

        public enum PrintDest
        {
            Printer = 0,
            File
        }

        /// <summary>
        /// buf takes bytes 0-254. One padding byte follows, so value sits at 256 and State at 260,
        /// for 264 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsMerkerData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string buf;
            public int value;
            public MerkerState State;
        }

        /// <summary>
        /// A lone 255-byte ANSI buffer with byte alignment, so the struct is exactly 255 bytes.
        /// GsFileData and GsGetMessageList have the same shape.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsNCData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string buf;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsFileData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string buf;
        }

        /// <summary>
        /// The view, log, work-mode and window-state structs each hold one 4-byte enum, so in the
        /// union they cover only its first four bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsViewData
        {
            public ViewMode Mode;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsLogData
        {
            public LogMode Mode;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsWorkModeData
        {
            public GasMode Mode;
        }

        public enum WindowState
        {
            Maximized = 0,
            Minimized,
            Hidden
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsWinStateData
        {
            public WindowState State;
        }

        /// <summary>
        /// A single byte, so only values 0-255 fit. GsStateData has the same one-byte shape.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsErrorData
        {
            public byte byteV;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsStateData
        {
            public byte byteV;
        }

        /// <summary>
        /// Dest fills bytes 0-3 and buf starts at 4, for 259 bytes padded to 260.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsPrintData
        {
            public PrintDest Dest;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string buf;
        }

        // command ID C# structures

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsShowPos
        {
            /// <summary>
            /// Layout: name at 0-254, one padding byte, iObjectType at 256 and iPosition at 260,
            /// giving 264 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            public int iPosition;
        }

        /// <summary>
        /// The two strings lie back to back at 0-254 and 255-509. Two padding bytes put iResult at
        /// 512, so the struct is 516 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsExecuteCommand
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szCommand;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szLogFileName;
            public int iResult;
        }

        /// <summary>
        /// szFile at 0-254, one padding byte, iObjectType at 256, giving 260 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsReadObjectList
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szFile;
            public int iObjectType;
        }

        /// <summary>
        /// Layout: szPOUName at 0-254, pad, iObjectType at 256, szFile at 260-514, pad, iResult at
        /// 516. At 520 bytes this is among the largest union members, and that size decides the
        /// union's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsReadObject
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szFile;
            public int iResult;
        }

        /// <summary>
        /// Same field shape as GsReadObject, so the offsets are identical and it is also 520 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsWriteObject
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szFile;
            public int iResult;
        }

        /// <summary>
        /// Name at 0-254, pad, iObjectType at 256 and iResult at 260, giving 264 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsDeleteObject
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            public int iResult;
        }

        /// <summary>
        /// Two strings separated by iObjectType: names at 0-254 and 260-514, iObjectType at 256 and
        /// iResult at 516, giving 520 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsRenameObject
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szNewPOUName;
            public int iResult;
        }

        /// <summary>
        /// One int, covering the first four bytes of the union.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsHideMenu
        {
            public int iMenuId;
        }

        /// <summary>
        /// szPassword at 0-254, pad, iUserLevel at 256 and iResult at 260, giving 264 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSetUser
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPassword;
            public int iUserLevel;
            public int iResult;
        }

        /// <summary>
        /// szLanguage at 0-254, pad, iResult at 256, giving 260 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSetLanguage
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szLanguage;
            public int iResult;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsGetMessageList
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szMessageFile;
        }

        /// <summary>
        /// szPOUName at 0-254, pad, iObjectType at 256, acAccess at 260-267 and iResult at 268,
        /// giving 272 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSetObjectAccess
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPOUName;
            public int iObjectType;
            /// <summary>
            /// This buffer is 8 bytes, not MAXSTRING, so with the terminating null at most 7 access
            /// characters are carried.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string acAccess;
            public int iResult;
        }

        /// <summary>
        /// Two 255-byte strings end at 509 and two padding bytes follow. ulFlags sits at 512 and
        /// iResult at 516, giving 520 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsHandleUserMessage
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szMessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szTitle;
            public uint ulFlags;
            public int iResult;      // returncode of MessageBox() if needed or negated windows message if used as callback
        }

        /// <summary>
        /// Same shape as GsHandleUserMessage: passwords at 0-254 and 255-509, iUserLevel at 512 and
        /// iResult at 516, giving 520 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSetUserLevel
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szOldPassword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szPassword;
            public int iUserLevel;
            public int iResult;      // returncode of MessageBox() if needed or negated windows message if used as callback
        }

        /// <summary>
        /// Two strings, two padding bytes and iResult at 512, giving 516 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsSetProjectTranslation
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szLanguage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szTranslationFile;
            public int iResult;      // returncode of MessageBox() if needed or negated windows message if used as callback
        }

        /// <summary>
        /// bOnline is a 4-byte int at 256, after one padding byte, and byPLCState is a byte at 260.
        /// The total is padded to 264.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsGetProjectState
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAXSTRING)]
            public string szProjectFile;
            public int bOnline;
            public byte byPLCState;
        }

        /// <summary>
        /// An int-sized enum followed by an int, giving 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsNotifyClient
        {
            public GsEventType et;
            public int iResult;
        }

        /// <summary>
        /// Every member starts at byte 0 of the native block, so its size is that of the largest
        /// member: 520 bytes from GsReadObject, GsWriteObject, GsRenameObject, GsHandleUserMessage
        /// and GsSetUserLevel. Only the member that fits the message being sent holds meaningful
        /// data. Bytes past a smaller member's end keep whatever was there before.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
        public struct GsCommunicationParamUnion
        {
            [FieldOffset(0)]
            public GsSyncData Sync;
            [FieldOffset(0)]
            public GsConnectionData Connection;
            [FieldOffset(0)]
            public GsSeriellData Seriell;
            [FieldOffset(0)]
            public GsMerkerData Merker;
            [FieldOffset(0)]
            public GsNCData NC;
            [FieldOffset(0)]
            public GsFileData File;
            [FieldOffset(0)]
            public GsViewData View;
            [FieldOffset(0)]
            public GsLogData Log;
            [FieldOffset(0)]
            public GsWorkModeData Work;
            [FieldOffset(0)]
            public GsWinStateData Window;
            [FieldOffset(0)]
            public GsErrorData Error;
            [FieldOffset(0)]
            public GsStateData State;
            [FieldOffset(0)]
            public GsPrintData Print;
            [FieldOffset(0)]
            public GsShowPos ShowPos;
            [FieldOffset(0)]
            public GsExecuteCommand ExecuteCommand;
            [FieldOffset(0)]
            public GsReadObjectList ReadObjectList;
            [FieldOffset(0)]
            public GsReadObject ReadObject;
            [FieldOffset(0)]
            public GsWriteObject WriteObject;
            [FieldOffset(0)]
            public GsDeleteObject DeleteObject;
            [FieldOffset(0)]
            public GsRenameObject RenameObject;
            [FieldOffset(0)]
            public GsHideMenu HideMenu;
            [FieldOffset(0)]
            public GsSetUser SetUser;
            [FieldOffset(0)]
            public GsSetLanguage SetLanguage;
            [FieldOffset(0)]
            public GsSetProjectTranslation SetProjectTranslation;
            [FieldOffset(0)]
            public GsGetMessageList GetMessageList;
            [FieldOffset(0)]
            public GsHandleUserMessage HandleUserMessage;
            [FieldOffset(0)]
            public GsSetObjectAccess SetObjectAccess;
            [FieldOffset(0)]
            public GsSetUserLevel SetUserLevel;
            [FieldOffset(0)]
            public GsGetProjectState GetProjectState;
            [FieldOffset(0)]
            public GsNotifyClient NotifyClient;
        }

        /// <summary>
        /// Sequential layout puts withdelete at 0-3, Direction at 4-7 and the union at offset 8.
        /// The total is 8 + 520 = 528 bytes in both 32- and 64-bit processes, because 8 is a
        /// multiple of the union's 4- or 8-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GsCommunicationParam
        {
            /// <summary>
            /// UnmanagedType.Bool marshals as a 4-byte Win32 BOOL: true is written as 1, and any
            /// nonzero value reads back as true.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool withdelete;
            public Direction Direction;
            public GsCommunicationParamUnion Commands;
        }
    };
}
