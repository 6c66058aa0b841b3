using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace AppCentralLib.Utils
{
	internal static class Md5
	{
		/// <summary>
		/// The md5 of the text's UTF-8 bytes, in lower-case hex ("" for null).
		/// </summary>
		internal static string GetHash(string text)
		{
			return Hex (Encoding.UTF8.GetBytes (text ?? ""));
		}

		/// <summary>
		/// The md5 of a file, tried up to five times 200 ms apart while the file is busy; null when
		/// it is missing or cannot be read.
		/// </summary>
		internal static string GetHashWithAttempts(string path, int attempts = 5)
		{
			for (int i = 1; File.Exists (path); i++) {
				try {
					using (var md5 = MD5.Create ())
					using (var stream = File.Open (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
						return ToHex (md5.ComputeHash (stream));
				} catch (IOException) {
					if (i >= attempts)
						break;
					Thread.Sleep (200);
				}
			}
			return null;
		}

		private static string Hex(byte[] bytes)
		{
			using (var md5 = MD5.Create ())
				return ToHex (md5.ComputeHash (bytes));
		}

		private static string ToHex(byte[] hash)
		{
			return string.Concat (hash.Select (b => b.ToString ("x2")));
		}
	}

	internal static class DirectoryUtils
	{
		internal static string GetDirectoryName(string path)
		{
			return Path.GetDirectoryName (path);
		}

		/// <summary>
		/// The folder shared by every user for program data (C:\ProgramData on Windows).
		/// </summary>
		internal static string GetProgramDataFolder()
		{
			return Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData);
		}
	}

	internal static class FileUtils
	{
		internal static string GetFileName(string path)
		{
			return Path.GetFileName (path);
		}
	}

	internal static class Extensions
	{
		/// <summary>
		/// A byte count in the largest unit that keeps it above 1, for example "1.5 MB".
		/// </summary>
		internal static string FormatSize(this long size, int digits)
		{
			string[] units = { "B", "KB", "MB", "GB", "TB" };
			double value = size;
			int unit = 0;
			while (Math.Abs (value) >= 1024 && unit < units.Length - 1) {
				value /= 1024;
				unit++;
			}
			return Math.Round (value, digits).ToString (CultureInfo.InvariantCulture) + " " + units [unit];
		}

		/// <summary>
		/// The list followed by the others, in order.
		/// </summary>
		internal static IEnumerable<T> ConcatList<T>(this IEnumerable<T> list, params IEnumerable<T>[] others)
		{
			return others.Aggregate (list, (all, next) => all.Concat (next));
		}
	}
}
