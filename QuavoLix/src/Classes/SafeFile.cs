using System;
using System.IO;
using System.Threading;

namespace QuavoLix.Classes
{
    internal static class SafeFile
    {
        /// <summary>
        /// Deletes a file, clearing its read-only flag, with up to the given number of attempts
        /// 100 ms apart while it is held by another process. A missing file counts as deleted.
        /// </summary>
        internal static bool Delete(string path, bool throwOnError, int attempts)
        {
            for (int i = 1; ; i++)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.SetAttributes(path, FileAttributes.Normal);
                        File.Delete(path);
                    }
                    return true;
                }
                catch
                {
                    if (i >= attempts)
                    {
                        if (throwOnError)
                            throw;
                        return false;
                    }
                    Thread.Sleep(100);
                }
            }
        }
    }
}
