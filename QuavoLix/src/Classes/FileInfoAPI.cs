/*
 * Asks the Windows shell, through SHGetFileInfo, for the type description or the icon that goes
 * with a file name, without the file having to exist. Both methods follow the same path. With no
 * name, they query the folder holding the running assembly as a directory. Otherwise they query
 * the name as a normal file. Any exception makes them return null.
 */
using System;
using System.Runtime.InteropServices;

using LongPathUtils;
using System.Drawing;
using System.Reflection;


namespace QuavoLix.Classes {
    internal static class FileInfoAPI {
        #region Win API

        /// <summary>
        /// Mirrors the native structure that the shell fills in. The fixed string sizes give the
        /// marshaller the buffer lengths of the native layout, and Marshal.SizeOf of this struct is
        /// passed as the buffer size.
        /// </summary>
        public struct SHFILEINFO {
            public const int NAMESIZE = 80;
            public const int MAX_PATH = 260;

            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAMESIZE)]
            public string szTypeName;
        };

        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        private const uint SHGFI_ICON = 0x000000100;
        private const uint SHGFI_LINKOVERLAY = 0x000008000;
        private const uint SHGFI_SELECTED = 0x000010000;
        private const uint SHGFI_LARGEICON = 0x000000000;
        private const uint SHGFI_SMALLICON = 0x000000001;
        private const uint SHGFI_SHELLICONSIZE = 0x000000004;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
        private const uint SHGFI_ADDOVERLAYS = 0x000000020;
        private const uint SHGFI_TYPENAME = 0x000000400;

        /// <summary>
        /// Both callers ignore the returned value and read their results only from the filled
        /// structure.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbFileInfo,
            uint uFlags);

        /// <summary>
        /// Frees a native icon handle, which GetFileIcon must do for the handle the shell returns
        /// with SHGFI_ICON.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int DestroyIcon(IntPtr hIcon);

        #endregion

        /// <summary>
        /// A null name sends the directory attribute, so the result is the description the shell
        /// gives folders. With a name, only the name and the normal-file attribute are used,
        /// because SHGFI_USEFILEATTRIBUTES keeps the shell from reading the disk.
        /// </summary>
        internal static string GetFileTypeDescription(string name = null) {
            try {
                string path = name;
                if(path == null)
                    path = LongPath.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location, true);


                SHFILEINFO shfi = new SHFILEINFO();
                SHGetFileInfo(
                    path,
                    name == null ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL,
                    ref shfi,
                    (uint)Marshal.SizeOf(shfi),
                    SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);

                return shfi.szTypeName;
            } catch { }

            return null;
        }

        /// <summary>
        /// SHGFI_LARGEICON is zero, so large takes effect only by leaving out the small-icon flag.
        /// Selected adds the shell's selected-state blending to the icon.
        /// </summary>
        public static Icon GetFileIcon(string name = null, bool large = false, bool selected = false) {
            try {            
                string path = name;
                if(path == null)
                    path = LongPath.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location, true);


                SHFILEINFO shfi = new SHFILEINFO();
                uint flag = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
                flag |= large ? SHGFI_LARGEICON : SHGFI_SMALLICON;
                if(selected)
                    flag |= SHGFI_SELECTED;
                SHGetFileInfo(
                    path,
                    name == null ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL,
                    ref shfi,
                    (uint)Marshal.SizeOf(shfi),
                    flag);

                // Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
                Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
                DestroyIcon(shfi.hIcon); // Cleanup
                return icon;
            } catch { }

            return null;
        }
    }
}
