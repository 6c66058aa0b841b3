/*
 * Keeps an INI file as a case-insensitive map from section to a case-insensitive key/value map.
 * Each write is chained onto _LastWrite under _Lock, so writes run in order on the thread pool;
 * each loads the file, merges its values and saves the whole file again. Each read first calls
 * Flush, so it sees every write queued before it, and then parses the file afresh. A failed write
 * is logged, not thrown, so its task still ends normally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace QuavoLix.Classes
{
    /// <summary>
    /// INI file of [Section] headers and Key=Value lines. Writes run one after another in the order
    /// they were asked for, off the caller's thread; a read waits for the writes asked before it.
    /// </summary>
    internal static class IniFile
    {
        private static readonly object _Lock = new object();
        /// <summary>
        /// Starts as a finished task, so the first write runs at once and a Flush before any write
        /// returns without waiting.
        /// </summary>
        private static Task _LastWrite = Task.FromResult(0);

        internal static string ReadString(string section, string key, string path)
        {
            Flush();
            string value;
            // A missing section or key gives "", which ReadInt turns into 0.
            return Load(path).TryGetValue(section, out Dictionary<string, string> values) && values.TryGetValue(key, out value) ? value : "";
        }

        internal static int ReadInt(string section, string key, string path)
        {
            int value;
            // "12" gives 12; "1.5", "" or a missing key give 0.
            return int.TryParse(ReadString(section, key, path), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        internal static Task WriteValueAsync(string section, string key, string value, string path)
        {
            return WriteMultiValueAsync(new Dictionary<string, Dictionary<string, object>> { { section, new Dictionary<string, object> { { key, value } } } }, path);
        }

        internal static Task WriteMultiValueAsync(Dictionary<string, Dictionary<string, object>> values, string path)
        {
            lock (_Lock)
            {
                // Running on TaskScheduler.Default keeps the work off the caller's synchronization
                // context, so a UI thread that later calls Flush cannot deadlock on it.
                _LastWrite = _LastWrite.ContinueWith(t =>
                {
                    try
                    {
                        var ini = Load(path);
                        foreach (var section in values)
                        {
                            if (!ini.ContainsKey(section.Key))
                                ini[section.Key] = new Dictionary<string, string>();
                            foreach (var entry in section.Value)
                                ini[section.Key][entry.Key] = Convert.ToString(entry.Value, CultureInfo.InvariantCulture) ?? "";
                        }
                        Save(ini, path);
                    }
                    catch (Exception ex)
                    {
                        Log.Append("IniFile write {0}: {1}", path, ex.Message);
                    }
                }, TaskScheduler.Default);
                return _LastWrite;
            }
        }

        /// <summary>
        /// Waits until every write asked so far has reached the file.
        /// </summary>
        internal static void Flush()
        {
            Task last;
            // Only the task is read under the lock; waiting outside it lets other threads keep
            // queueing writes, which this Flush does not wait for.
            lock (_Lock)
                last = _LastWrite;
            last.Wait();
        }

        private static Dictionary<string, Dictionary<string, string>> Load(string path)
        {
            var ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return ini;

            Dictionary<string, string> current = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                // A section name that appears twice merges into the same map.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    var name = line.Substring(1, line.Length - 2).Trim();
                    if (!ini.TryGetValue(name, out current))
                        ini[name] = current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                else if (current != null && line.Contains("=") && !line.StartsWith(";"))
                    current[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return ini;
        }

        private static void Save(Dictionary<string, Dictionary<string, string>> ini, string path)
        {
            // The file is rewritten whole, so comments and skipped lines of the old file are not
            // kept.
            using (var writer = new StreamWriter(path, false))
                foreach (var section in ini)
                {
                    writer.WriteLine("[{0}]", section.Key);
                    foreach (var entry in section.Value)
                        writer.WriteLine("{0}={1}", entry.Key, entry.Value);
                    writer.WriteLine();
                }
        }
    }
}
