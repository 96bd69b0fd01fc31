/*
 * Declares the native Windows calls, message numbers and fixed byte layouts used to exchange data
 * with another process through window messages and a named shared-memory mapping. The calls come
 * in pairs: OpenFileMapping and MapViewOfFile give a handle and a view, which UnmapViewOfFile and
 * CloseHandle must release afterwards. The Gs structs describe the bytes placed in such a view,
 * MemoryAccess supplies the access masks for opening and mapping, and the MessageID values fit the
 * Int32 message parameter of SendMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace DNP3Konfigurator.Test
{
#pragma warning disable
	public static class CUserKernel32
	{

		/// <summary>
		/// Returns a system-wide message number for the given string; every process registering the
		/// same string gets the same number, and zero means failure.
		/// </summary>
		[DllImport("User32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern uint RegisterWindowMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string lpString);

		/// <summary>
		/// Opens an existing named mapping only; it returns IntPtr.Zero if no mapping with that
		/// name exists.
		/// </summary>
		[DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern IntPtr OpenFileMapping(uint dwDesiredAccess, bool bInheritHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string lpName);

		/// <summary>
		/// Returns the base address of the mapped view, or IntPtr.Zero on failure; passing 0 as the
		/// byte count maps the whole mapping.
		/// </summary>
		[DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, Int32 dwNoumberOfBytesToMap);

		[DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Int32 UnmapViewOfFile(IntPtr lpBaseAddress);

		[DllImport("Kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern IntPtr CloseHandle(IntPtr hObject);

		/// <summary>
		/// This overload passes lParam as a pointer, for example the address of a mapped view or a
		/// marshaled struct.
		/// </summary>
		[DllImport( "User32.dll", CharSet = CharSet.Auto )]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern IntPtr SendMessage( IntPtr hWnd, Int32 msg, uint wParam, IntPtr lParam );

		/// <summary>
		/// This overload passes plain numbers in both parameters and returns the result as Int32.
		/// </summary>
		[DllImport( "User32.dll", CharSet = CharSet.Auto )]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Int32 SendMessage( IntPtr hWnd, Int32 Msg, uint wParam, uint lParam );

		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

	}

	public enum GsVersion
	{
		Basic = 0,
		Extension1 = 1,
		Extension2 = 2,
		Extension3 = 3,
		Extension4 = 4,
		Extension5 = 5,
		Extension6 = 6,
		Full = 7,
	}

	public enum MessageID : int
	{
		ID_SETVERSION = 9,
		ID_CONNECT = 10,
		ID_DISCONNECT = 11,
		ID_PROCESSID = 12,
		ID_COMMSTRUCT = 13,
		ID_WINDOWDESTROY = 24,
		ID_PROJECTSAVEAS = 32,
		ID_PROJECTSAVE = 35,
		ID_EXIT = 36,

		ID_SHOWPOS = 70,
		ID_ANSWERQUERY = 71,
		ID_EXECUTECOMMAND = 80,
		ID_READOBJECTLIST = 81,
		ID_READOBJECT = 82,
		ID_WRITEOBJECT = 83,
		ID_DELETEOBJECT = 84,
		ID_HIDEMENU = 86,
		ID_GETPROJECTSTATE = 94,
		ID_GETPROJECTSTATEEX2 = 113,
		ID_RESTOREMENUITEMS = 95,
	}

	public enum RemoteObjectType : int
	{
		RCOT_INVALID = -1,
		RCOT_POU = 0,
		RCOT_DUT = 1,
		RCOT_GVL = 2,
		RCOT_LIBLIST = 5,
		RCOT_TARGETSETTINGS = 6,
		RCOT_CUSTOMPLCONFIG = 10,
		RCOT_TASKCONFIG = 12
	}
	/// <summary>
	/// Every command shares an 8-byte header (two Int32 values at offsets 0 and 4), and all
	/// per-command payloads overlay one another at offset 8, so the record is 8 bytes plus its
	/// largest payload.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct GsCommunicationParam
	{
		// Common
		[FieldOffset(0)]
		public Int32 withdelete;

		[FieldOffset(4)]
		public Int32 nDirection;

		//Ein/Ausgabeparameter für die einzelnen Kommandos
		[FieldOffset(8)]
		public GsWriteObject writeObject;
		[FieldOffset(8)]
		public GsReadObject readObject;
		[FieldOffset(8)]
		public GsDeleteObject deleteObject;
		[FieldOffset(8)]
		public GsReadObjectList readObjectList;
		[FieldOffset(8)]
		public GsFileData fileData;
		[FieldOffset(8)]
		public GsShowPos showPos;
	};
    /// <summary>
    /// Defines only the payload at offset 8 and leaves the first 8 bytes unnamed, so
    /// getProjectState sits at the same offset as the payloads in GsCommunicationParam.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam2
    {
        [FieldOffset(8)]
        public GsGetProjectState getProjectState;
    };
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam3
    {
        [FieldOffset(8)]
        public GsExecuteCommand executeCommand;
    };
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam4
    {
        [FieldOffset(8)]
        public GsHideMenu hideMenuData;
    };
    // share memory for ID_GETPROJECTSTATEEX2
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam5
    {
        [FieldOffset(8)]
        public GsGetProjectState3 getProjectState3;
    };
	/// <summary>
	/// Each ByValTStr field is an inline buffer of 255 ANSI bytes that includes the terminator, so
	/// strings longer than 254 characters are cut off when marshaled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsDeleteObject
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szPOUName;
		public Int32 iObjectType;
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szDummy;
		public Int32 iResult;
	};
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct GsExecuteCommand
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szCommand;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szLogFileName;
        public Int32 iResult;
    };

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsFileData
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szProjectName;
	};
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsGetProjectState
	{
		/// <summary>
		/// The Bool marshaling writes each bool as a 4-byte Win32 BOOL, not as a single byte.
		/// </summary>
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst = 255 ) ]			// Projektname
		public string szProjectFile;
		[MarshalAs(UnmanagedType.Bool)]										// Projekt online (TRUE)
		public bool bOnline;
	};
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct GsGetProjectState3
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]     // Projektname
        public string szProjectFile;
        [MarshalAs(UnmanagedType.Bool)]                           // Projekt online (TRUE)
        public bool bOnline;
        /// <summary>
        /// U1 stores this field in one byte, so the bool that follows is padded up to the next
        /// 4-byte boundary under sequential layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]                             // Projekt PLC Status
        public byte byPLCState;
        [MarshalAs(UnmanagedType.Bool)]                           // ob PLC Programm aenderbar
        public bool bCanModify;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bDirty;
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct GsHideMenu
    {
        public Int32 iMenuId;
    }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsReadObject
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szPOUName;
		public Int32 iObjectType;
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szFile;
		public Int32 iResult;
	};
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsReadObjectList
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szFile;
		public Int32 iObjectType;
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szDummy;
		public Int32 iDummy;
	};
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsShowPos
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szPOUName;
		public Int32 iObjectType;
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szDummy;
		public Int32 iPosition;
	};

	/// <summary>
	/// Has no StructLayout attribute, so the C# defaults of sequential layout and ANSI strings
	/// apply, the same settings its siblings state explicitly.
	/// </summary>
	public struct GsWriteObject
	{
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szPOUName;
		public Int32 iObjectType;
		[ MarshalAs ( UnmanagedType.ByValTStr, SizeConst= 255)]
		public string szFile;
		public Int32 iResult;
	};

	/// <summary>
	/// Access masks for OpenFileMapping and MapViewOfCile.
	/// </summary>
	public static class MemoryAccess
	{
		public const int SECTION_QUERY = 0x0001;
		public const int SECTION_MAP_WRITE = 0x0002;
		public const int SECTION_MAP_READ = 0x0004;
		public const int SECTION_MAP_EXECUTE = 0x0008;
		public const int SECTION_EXTEND_SIZE = 0x00010;
		public const int SECTION_MAP_EXECUTE_EXPLICIT = 0x00020;    // must be specified for code
		/// <summary>
		/// Equals STANDARD_RIGHTS_REQUIRED (0x000F0000) combined with the five bits 0x1 through
		/// 0x10 (0x1F); SECTION_MAP_EXECUTE_EXPLICIT (0x20) is not part of it.
		/// </summary>
		public const int SECTION_ALL_ACCESS = 0x000f001f;
		public const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
	}
#pragma warning restore
}
