using System.Drawing;
using System.Reflection;

namespace QuavoLix.Properties
{
    /// <summary>
    /// Images embedded in QuavoLix.exe (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each image is loaded on first access and then reused for the rest of the process.
        /// </summary>
        private static Icon _Folder;
        private static Icon _File;
        private static Image _Lock;

        internal static Icon folder
        {
            get { return _Folder ?? (_Folder = new Icon(Stream("folder.ico"))); }
        }

        internal static Icon file
        {
            get { return _File ?? (_File = new Icon(Stream("file.ico"))); }
        }

        internal static Image _lock
        {
            get { return _Lock ?? (_Lock = Image.FromStream(Stream("lock.png"))); }
        }

        private static System.IO.Stream Stream(string name)
        {
            // The name must carry the namespace prefix of the embedded resource; a name not found
            // yields null.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("QuavoLix.Properties." + name);
        }
    }
}
