/*
 * Platform-invoke declarations: the C runtime memcmp, which compares the first count bytes of two
 * arrays and returns 0 when they match, and two Kernel32 calls returning the thread's and the
 * system's default UI language IDs.
 */
using System.Runtime.InteropServices;

namespace QuavoLix.Classes.WIN32
{
    /// <summary>
    /// Windows functions called by QuavoLix.
    /// </summary>
    internal static class WIN32_API
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int memcmp(byte[] b1, byte[] b2, long count);

        [DllImport("Kernel32.dll")]
        internal static extern ushort GetThreadUILanguage();

        [DllImport("Kernel32.dll")]
        internal static extern ushort GetSystemDefaultUILanguage();
    }
}
