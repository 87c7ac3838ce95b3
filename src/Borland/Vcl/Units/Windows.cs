/*
 * Declares the kernel32 and user32 entry points for serial-port, timing, time-zone and
 * window-lookup calls, with handles passed as int so they compare directly against
 * INVALID_HANDLE_VALUE. Every import sets SetLastError, so after a false or -1 result the cause
 * can be read with Marshal.GetLastWin32Error before another call overwrites it.
 */
using Borland.Vcl;
using Borland.Vcl.Units;
using System.Runtime.InteropServices;
using System.Security;

namespace Borland.Vcl.Units
{
    /// <summary>
    /// Skips the per-call runtime stack walk for unmanaged-code permission, so each call here runs
    /// without that check.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    sealed class Windows
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool ClearCommError(int hFile, out uint lpErrors, out _COMSTAT lpStat);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool CloseHandle(int hObject);

        /// <summary>
        /// CharSet.Auto binds the wide-character variant on Unicode platforms; a failed open
        /// returns -1 rather than throwing.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, nint lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool GetCommState(int hFile, out _DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern uint GetTimeZoneInformation(out _TIME_ZONE_INFORMATION lpTimeZoneInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool PurgeComm(int hFile, uint dwFlags);

        /// <summary>
        /// nNumberOfBytesToRead must not exceed Buffer.Length; with lpOverlapped zero the call is
        /// synchronous and waits within the limits set by SetCommTimeouts.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool ReadFile(int hFile, [Out] byte[] Buffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, nint lpOverlapped);

        /// <summary>
        /// The DCB goes by reference but is marshalled in only; usual use reads it with
        /// GetCommState, changes fields such as the dcb_ flags, then writes it back here.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool SetCommState(int hFile, [In] ref _DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool SetCommTimeouts(int hFile, [In] ref _COMMTIMEOUTS lpCommTimeouts);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool SetupComm(int hFile, uint dwInQueue, uint dwOutQueue);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern void Sleep(uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Delphi.LongBool WriteFile(int hFile, [In] byte[] Buffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, nint lpOverlapped);

        /// <summary>
        /// Returns zero when no top-level window matches the class and title.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: HWND]
        internal static extern uint FindWindow(string lpClassName, string lpWindowName);
    }
}
