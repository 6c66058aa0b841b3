using System;
using System.IO;

namespace QuavoLix
{
	/// <summary>
	/// Appends time-stamped lines to QuavoLix.log in the temp folder; shared by QuavoLix and
	/// QuavoLix.ContextMenu. A failed write is ignored, so logging never stops the caller.
	/// </summary>
	internal static class Log
	{
		static readonly object _Lock = new object();

		internal static string FilePath
		{
			get { return Path.Combine(Path.GetTempPath(), "QuavoLix.log"); }
		}

		internal static void Append(string format, params object[] args)
		{
			try
			{
				string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, AppDomain.CurrentDomain.FriendlyName,
					args.Length == 0 ? format : string.Format(format, args), Environment.NewLine);
				lock (_Lock)
					File.AppendAllText(FilePath, line);
			}
			catch
			{ }
		}
	}
}
