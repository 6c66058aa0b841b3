using System;
using System.IO;
using System.Text;

namespace QuavoLix.Classes
{
    /// <summary>
    /// What ArchiveTypeGetter found a file to be, or why it could not tell.
    /// </summary>
    internal enum OperationFormat
    {
        Other,
        Zip,
        Rar,
        Tar,
        Gzip,
        Bzip2,
        Rpm,
        FS,
        FILE_NOT_EXISTS,
        ERROR_SHARE_VIOLATION
    }

    internal static class Operation
    {
        /// <summary>
        /// True when the file starts with a tar header: "ustar" at offset 257 or a header whose
        /// checksum (offset 148, octal) equals the sum of its bytes with that field read as spaces.
        /// </summary>
        internal static bool TestTar(string path)
        {
            byte[] header = new byte[512];
            using (Stream stream = LongPathUtils.LongPath.File.OpenRead(path))
                if (stream.Read(header, 0, header.Length) < header.Length)
                    return false;

            if (Encoding.ASCII.GetString(header, 257, 5) == "ustar")
                return true;

            string stored = Encoding.ASCII.GetString(header, 148, 8).Trim(' ', '\0');
            if (stored.Length == 0)
                return false;
            long sum = 0;
            for (int i = 0; i < header.Length; i++)
                sum += (i >= 148 && i < 156) ? (byte)' ' : header[i];
            try
            {
                return Convert.ToInt64(stored, 8) == sum;
            }
            catch
            {
                return false;
            }
        }
    }
}
