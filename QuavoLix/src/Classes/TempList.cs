/*
 * Tracks temporary files and folders so they stay hidden while in use and can be deleted together
 * later. One lock guards a dictionary mapping each path to whether it is a directory. AddTemp
 * registers and hides a path, SetVisible unhides only a registered path, and DeleteTempEntries
 * deletes everything and empties the list.
 */
using System.Collections.Generic;
using System.Threading;
using LongPathUtils;

namespace QuavoLix.Classes
{
    internal class TempList
    {
        private readonly Dictionary<string, bool> _List = new Dictionary<string, bool>();
        private object _ObjLock = new object();

        internal void AddTemp(string tempPath, bool isDirectory = false)
        {
            try
            {
                lock (_ObjLock)
                {
                    // Adding a path already present throws and the catch swallows it, so the
                    // attribute is not reapplied; if AddAttribute throws after Add, the path stays
                    // registered but visible.
                    _List.Add(tempPath, isDirectory);
                    LongPath.Path.AddAttribute(tempPath, LongPath.FileAttributes.Hidden);
                }
            }
            catch
            {
            }
        }

        internal void SetVisible(string tempPath)
        {
            lock (_ObjLock)
            {
                if (_List.ContainsKey(tempPath))
                    LongPath.Path.RemoveAttribute(tempPath, LongPath.FileAttributes.Hidden);
            }
        }

        internal void DeleteTempEntries()
        {
            lock (_ObjLock)
            {
                foreach (var kvp in _List)
                {
                    try
                    {
                        // Directories are deleted on a separate thread that makes up to six
                        // attempts, sleeping one second between them, while Delete returns false;
                        // files go through SafeFile.Delete with 5 as its last argument.
                        if (kvp.Value)
                            ThreadManager.Start(
                                new ParameterizedThreadStart(temp =>
                                {
                                    var i = 0;
                                    while (!LongPath.Directory.Delete(temp as string) && i++ < 5)
                                        Thread.Sleep(1000);
                                }), ApartmentState.MTA, 0, kvp.Key);
                        else
                            SafeFile.Delete(kvp.Key, false, 5);
                    }
                    catch
                    {
                        ;
                    }
                }
                // The list is cleared even for entries whose deletion failed or is still running
                // on a background thread.
                _List.Clear();
            }
        }
    }
}
