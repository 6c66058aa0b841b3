using System;
using System.IO;

namespace AppCentralLib.Utils
{
	/// <summary>
	/// Appends time-stamped lines to AppCentral.log in the temp folder, only while
	/// AppCentral.EnableLog is on.
	/// </summary>
	internal static class Log
	{
		private static readonly object _Lock = new object ();

		internal static void Append(string format, params object[] args)
		{
			if (!AppCentral.EnableLog)
				return;
			try {
				string line = string.Format ("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now,
					args.Length == 0 ? format : string.Format (format, args), Environment.NewLine);
				lock (_Lock)
					File.AppendAllText (Path.Combine (Path.GetTempPath (), "AppCentral.log"), line);
			} catch {
			}
		}
	}
}
