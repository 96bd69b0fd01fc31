/*
 * These are Win32 P/Invoke declarations for window messaging and for reading a named shared-memory
 * block. Data is read through OpenFileMapping and then MapViewOfFile, and released with
 * UnmapViewOfFile and CloseHandle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace _61850ConfiguratorV3.Test
{
    public static class CUserKernel32
    {
        /// <summary>
        /// Every process that registers the same string gets the same nonzero id, and zero means
        /// failure. SendMessage takes the id as Int32, so this result needs a cast.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern UInt32 RegisterWindowMessage(
            [MarshalAs(UnmanagedType.LPTStr)]
             string lpString);

        /// <summary>
        /// This returns IntPtr.Zero when no mapping with that name exists.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr OpenFileMapping(UInt32 dwDesiredAccess,
                                           Boolean bInheritHandle,
                                           [MarshalAs(UnmanagedType.LPTStr)]
                                            string lpName);

        /// <summary>
        /// The two offset words form one 64-bit offset. A size of 0 maps everything from the offset
        /// to the end of the mapping.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr MapViewOfFile(
            IntPtr hFileMappingObject,
            UInt32 dwDesiredAccess,
            UInt32 dwFileOffsetHigh,
            UInt32 dwFileOffsetLow,
            Int32 dwNoumberOfBytesToMap
            );

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CloseHandle(IntPtr hObject);

        /// <summary>
        /// The two overloads differ only in lParam type: an IntPtr argument selects this one, and a
        /// UInt32 argument selects the next.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, UInt32 wParam, IntPtr lParam);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, UInt32 wParam, UInt32 lParam);


        /// <summary>
        /// Passing null for either argument matches any class or title. The result is IntPtr.Zero
        /// when no top-level window matches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
};

namespace _61850ConfiguratorV3.Test
{
    /// <summary>
    /// Window message commands exchanged with ElreVia 2.3 (wParam of the registered message).
    /// CS_ = sent by ElreVia, SA_ = sent to ElreVia. CS values as the handlers name them;
    /// EXECUTECMD as ID_EXECUTECOMMAND of the sibling configurators.
    /// </summary>
    public enum DefMclCmd : uint
    {
        /// <summary>
        /// CS_HELLOHELLO and SA_HELLOHELLO share the value 11, so ToString cannot tell them apart
        /// and one switch cannot have both as cases.
        /// </summary>
        DR30M_CS_HELLO = 10,
        DR30M_CS_HELLOHELLO = 11,
        DR30M_CS_BYE = 13,
        DR30M_SA_HELLOHELLO = 11,
        DR30M_SA_CONNECT = 12,
        DR30M_SA_EXECUTECMD = 80
    }

    /// <summary>
    /// Access rights for OpenFileMapping and MapViewOfFile.
    /// </summary>
    public enum AccessMode : uint
    {
        FILE_MAP_ALL_ACCESS = 0x000F001F
    }
}
