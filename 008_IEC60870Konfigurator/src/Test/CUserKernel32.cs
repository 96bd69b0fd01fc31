/*
 * Declares P/Invoke entry points into user32 and kernel32. They register a named window message,
 * find and show a window, and send it messages. They also open an existing named file mapping, map
 * a view of it, and later unmap the view and close the handle. A caller that maps a view is
 * expected to unmap it before closing the mapping handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IEC60870_Konfigurator.Test
{
    public static class CUserKernel32
    {
        /// <summary>
        /// Returns the same nonzero message number to every process that registers the same string,
        /// so cooperating programs can agree on a message without hard-coding it.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern UInt32 RegisterWindowMessage(
            [MarshalAs(UnmanagedType.LPTStr)]
             string lpString);

        /// <summary>
        /// CharSet.Auto binds to the wide-character variant on current Windows, and LPTStr marshals
        /// the name to match it.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr OpenFileMapping(UInt32 dwDesiredAccess,
                                           Boolean bInheritHandle,
                                           [MarshalAs(UnmanagedType.LPTStr)]
                                            string lpName);

        /// <summary>
        /// The 64-bit file offset is passed as two 32-bit halves, high then low; a byte count of
        /// zero maps from the offset to the end of the mapping.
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

        /// <summary>
        /// Returns nonzero on success; the address must be one that MapViewOfFile returned.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CloseHandle(IntPtr hObject);

        /// <summary>
        /// This overload passes lParam as a pointer, for example to a structure or to shared
        /// memory, while the next one passes it as a plain 32-bit number.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, UInt32 wParam, IntPtr lParam);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, UInt32 wParam, UInt32 lParam);


        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
};
