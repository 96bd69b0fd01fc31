/*
 * Declares the interop structures, message IDs and object-type codes used to pass command payloads
 * to unmanaged code. GsCommunicationParam uses explicit layout: two ints at offsets 0 and 4, then
 * payload structs overlaid at offset 8. GsCommunicationParam2 to 5 place further payloads at the
 * same offset 8. Fixed-size ANSI string buffers give each payload a constant marshalled size.
 */
using System;
using System.Runtime.InteropServices;

namespace _61850ConfiguratorV3.Test
{
	/// <summary>
	/// COMMUNICATION Data Structures
	/// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
	public struct GsCommunicationParam 
	{
		/// <summary>
		/// withdelete and nDirection fill the first 8 bytes, and every payload below starts after
		/// them.
		/// </summary>
		[FieldOffset(0)] 
		public int withdelete;
		[FieldOffset(4)] 
		public int nDirection;
		/// <summary>
		/// All six payload fields share offset 8, so only one of them is meaningful per message,
		/// and writing one overwrites the bytes of the others.
		/// </summary>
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

	public enum GsVersion
	{
        Basic = 0,
        Extension1 = 1,
        Extension2 = 2,
        Extension3 = 3,
        Extension4 = 4,
        Extension5 = 5,
        Extension6 = 6,
        Full = 7
	}

    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
	public struct GsCommunicationParam2
	{
		/// <summary>
		/// Offsets 0 to 7 are left undeclared, which matches the header of GsCommunicationParam, so
		/// this payload also begins at byte 8.
		/// </summary>
		[FieldOffset(8)]
		public GsGetProjectState getProjectState;
	};

    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
	public struct GsCommunicationParam3
	{
		[FieldOffset(8)]
		public GsExecuteCommand executeCommand;
	};

    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
	public struct GsCommunicationParam4
	{
		[FieldOffset(8)]
		public GsHideMenu hideMenuData;
	};

    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
	public struct GsCommunicationParam5
	{
		[FieldOffset(8)]
		public GsGetProjectState3 getProjectState3;
	}; 

    /// <summary>
    /// With default packing this marshals to 520 bytes: 255 chars, 1 pad byte, an int at 256, 255
    /// chars, 1 pad byte and an int at 516.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsWriteObject
	{
		/// <summary>
		/// ByValTStr with SizeConst 255 embeds a fixed 255-byte ANSI buffer; longer strings are
		/// truncated and null-terminated, so at most 254 characters survive.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szPOUName;
		public int iObjectType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szFile;	
		public int iResult;
	}	

    /// <summary>
    /// Uses the same field order and sizes as GsWriteObject, so the 520 bytes at offset 8 read
    /// identically through either member.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsReadObject
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szPOUName;
		public int iObjectType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szFile;	
		public int iResult;
	}

    /// <summary>
    /// Keeps the GsWriteObject layout, with szDummy in the position of szFile.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsDeleteObject
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szPOUName;	
		public int iObjectType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szDummy;
		public int iResult;
	}	
 
    /// <summary>
    /// Two 255-byte buffers take 510 bytes, 2 pad bytes align iResult to 512, and the total is 516
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsExecuteCommand
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szCommand;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szLogFileName;
		public int iResult;
	}	

    /// <summary>
    /// Uses the same shape as GsWriteObject: a buffer, an int, a buffer and an int, 520 bytes in
    /// all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsReadObjectList
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szFile;
		public int iObjectType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szDummy;	
		public int iDummy;
	}

    /// <summary>
    /// A single 255-byte buffer, so the struct is 255 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsFileData
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szProjectName;
	}

    /// <summary>
    /// Uses the same 520-byte shape again, with iPosition as the final int.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsShowPos
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szPOUName;
		public int iObjectType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szDummy;
		public int iPosition;
	};
	
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsGetProjectState
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szProjectFile;
		/// <summary>
		/// UnmanagedType.Bool marshals as a 4-byte integer in which nonzero means true.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		public Boolean bOnline;
	}

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsGetProjectState3
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=255)]
		public string szProjectFile;
		[MarshalAs(UnmanagedType.Bool)]
		public Boolean bOnline;
		/// <summary>
		/// U1 keeps byPLCState to one byte at offset 260, so bCanModify starts after 3 pad bytes at
		/// 264 and bDirty ends the struct at 272 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		public byte byPLCState;
		[MarshalAs(UnmanagedType.Bool)]
		public Boolean bCanModify;
		[MarshalAs(UnmanagedType.Bool)]
		public Boolean bDirty;
	}

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct GsHideMenu
	{
		/// <summary>
		/// A single int, so the struct is 4 bytes.
		/// </summary>
		public int iMenuId;
	}
	
	/// <summary>
	/// The values are explicit and not contiguous (0x000D is followed by 0x0018), and their order
	/// in the enum does not follow their value, so compare against the members rather than a
	/// numeric range.
	/// </summary>
	public enum MessageID
	{
		ID_SETVERSION                     = 0x0009,
		ID_CONNECT                        = 0x000A,
		ID_DISCONNECT                     = 0x000B,
		ID_PROCESSID                      = 0x000C,
		ID_COMMSTRUCT                     = 0x000D,
		ID_WINDOWDESTROY                  = 0x0018,
		ID_PROJECTSAVEAS                  = 0x0020,
		ID_PROJECTSAVE                    = 0x0023,
		ID_EXIT                           = 0x0024,
		ID_SHOWPOS                        = 0x0046,
		ID_ANSWERQUERY                    = 0x0047,
		ID_EXECUTECOMMAND                 = 0x0050,
		ID_READOBJECTLIST                 = 0x0051,
		ID_READOBJECT                     = 0x0052,
		ID_WRITEOBJECT                    = 0x0053,
		ID_DELETEOBJECT                   = 0x0054,
		ID_HIDEMENU                       = 0x0056,
		ID_GETPROJECTSTATE                = 0x005e,
		ID_GETPROJECTSTATEEX2             = 0x0071,
		ID_RESTOREMENUITEMS               = 0x005F,
	}

	// Remote objects
	public enum RemoteObjectType
	{
		/// <summary>
		/// RCOT_INVALID (-1) lies outside the valid codes, and those codes skip 3, 4, 7 to 9 and
		/// 11.
		/// </summary>
		RCOT_INVALID                      = -1,
        RCOT_POU                          = 0,
		RCOT_DUT                          = 1,
		RCOT_GVL                          = 2,
		RCOT_LIBLIST                      = 5,
		RCOT_TARGETSETTINGS               = 6,
		RCOT_CUSTOMPLCONFIG               = 10,
		RCOT_TASKCONFIG                   = 12
	}
}
