/*
 * Defines message identifiers, object-type and version codes, file-mapping access flags, and
 * structures with a fixed layout for marshalling to unmanaged memory. GsCommunicationParam starts
 * with two Int32 fields and overlays several request structures on the same bytes at offset 8. The
 * numbered GsCommunicationParam variants each place one further payload at that same offset 8 and
 * leave the first eight bytes unnamed. A sender fills only the member that matches the message
 * being sent. A receiver must read it through the same member, because the other overlapping
 * members alias the same bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace IEC60870_Konfigurator.Test
{
    /// <summary>
    /// Each value is set explicitly, so source order does not matter and values must stay unchanged
    /// to keep matching the other side.
    /// </summary>
    public enum MessageID
    {
        ID_SETVERSION			= 9,
        ID_CONNECT              = 10,
        ID_DISCONNECT           = 11,
        ID_PROCESSID            = 12,
        ID_COMMSTRUCT           = 13,
        ID_WINDOWDESTROY        = 24,
        ID_PROJECTSAVEAS        = 32,
        ID_PROJECTSAVE          = 35,
        ID_EXIT                 = 36,
        ID_SHOWPOS              = 70,
        ID_ANSWERQUERY          = 71,
        ID_EXECUTECOMMAND       = 80,
        ID_READOBJECTLIST       = 81,
        ID_READOBJECT           = 82,
        ID_WRITEOBJECT          = 83,
        ID_DELETEOBJECT         = 84,
        ID_HIDEMENU             = 86,
        ID_GETPROJECTSTATE      = 94,
        ID_GETPROJECTSTATEEX2   = 113,
		/// <summary>
		/// Placed last in source but numbered 95, between ID_GETPROJECTSTATE and
		/// ID_GETPROJECTSTATEEX2 by value.
		/// </summary>
		ID_RESTOREMENUITEMS		= 95,
    };

    public static class MemoryAccess
    {
        public const int SECTION_QUERY = 0x1;
        public const int SECTION_MAP_WRITE = 0x2;
        public const int SECTION_MAP_READ = 0x4;
        public const int SECTION_MAP_EXECUTE = 0x8;
        public const int SECTION_EXTEND_SIZE = 0x10;
        public const int SECTION_MAP_EXECUTE_EXPLICIT = 0x20;
        /// <summary>
        /// Equals STANDARD_RIGHTS_REQUIRED plus the five SECTION flags above: 983040 + (1 + 2 + 4 +
        /// 8 + 16) = 983071. SECTION_MAP_EXECUTE_EXPLICIT is not part of this sum.
        /// </summary>
        public const int SECTION_ALL_ACCESS = 983071;
        public const int STANDARD_RIGHTS_REQUIRED = 983040;
    }

    // Enumeration with the different remote object types
    public enum RemoteObjectType
    {
        /// <summary>
        /// Minus one stands outside the range of the real type codes, so it can mark a missing or
        /// unrecognised type.
        /// </summary>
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
    /// Numbered 0 to 7 in order, so any two levels can be compared numerically.
    /// </summary>
    public enum GsVersion : int
    {
        Basic           = 0,
        Extension1      = 1,
        Extension2      = 2,
        Extension3      = 3,
        Extension4      = 4,
        Extension5      = 5,
        Extension6      = 6,
        Full            = 7
    }

    // Structure to read an object
    public struct GsReadObject
    {
        /// <summary>
        /// ByValTStr embeds a fixed 255-character buffer inside the structure; a longer string is
        /// cut off when marshalled, so names and paths must fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szPOUName;
        public Int32 iObjectType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szFile;
        public Int32 iResult;
    };

    // Structure to write an object
    public struct GsWriteObject
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szPOUName;
        public Int32 iObjectType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szFile;
        public Int32 iResult;
    };

    // Structure to delete an object
    public struct GsDeleteObject
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szPOUName;
        public Int32 iObjectType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szDummy;
        public Int32 iResult;
    };

    // Structure to read a configuration of objects
    public struct GsReadObjectList
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szFile;
        public Int32 iObjectType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szDummy;
        public Int32 iDummy;
    };

    // Structure with the data to show a position
    public struct GsShowPos
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szPOUName;
        public Int32 iObjectType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szDummy;
        public Int32 iPosition;
    };

    // Structure with the data of the command string
    public struct GsExecuteCommand
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szCommand;    // Kommandoanweisung  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szLogFileName;    // Name of LogFile 
        public Int32 iResult;
    };

    public struct GsFileData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szProjectName;    // Project name
    };

    // Structure with data for the hide menu messages
    public struct GsHideMenu
    {
        public Int32 iMenuId;   // Menu Id the have to be hided
    };

    // Structures to get the project state
    public struct GsGetProjectState
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szProjectFile;
        /// <summary>
        /// UnmanagedType.Bool marshals as a 4-byte Win32 BOOL, not a single byte.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool bOnline;
    };
    // Extended structure
    public struct GsGetProjectState3
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string szProjectFile;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bOnline;
        /// <summary>
        /// U1 makes this field exactly one byte, unlike the 4-byte BOOL fields around it.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte byPLCState;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bCanModify;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bDirty;
    };

    /// <summary>
    /// Explicit layout turns the members at offset 8 into a union: writing one overwrites the
    /// others, and the structure is as large as the biggest payload plus eight.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam
    {
        [FieldOffset(0)]
        public Int32 withdelete;
        /// <summary>
        /// Sits directly after withdelete, so the two Int32 fields fill the eight bytes in front of
        /// the shared payload.
        /// </summary>
        [FieldOffset(4)]
        public Int32 nDirection;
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
    /// Only offset 8 is declared, which leaves eight unnamed bytes in front so the payload lines up
    /// with the one in GsCommunicationParam.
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
        /// <summary>
        /// Same offset 8 as the other variants; GsExecuteCommand holds two 255-character buffers,
        /// so it is larger than the GsCommunicationParam payloads.
        /// </summary>
        [FieldOffset(8)]
        public GsExecuteCommand executeCommand;
    };
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam4
    {
        [FieldOffset(8)]
        public GsHideMenu hideMenuData;
    };
    [StructLayout(LayoutKind.Explicit)]
    public struct GsCommunicationParam5
    {
        /// <summary>
        /// The extended project-state payload also starts at offset 8, after the same eight-byte
        /// header gap.
        /// </summary>
        [FieldOffset(8)]
        public GsGetProjectState3 getProjectState3;
    };
}
