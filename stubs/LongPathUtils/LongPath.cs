// STAND-IN for the long-path file library that QuavoLix uses (no registry serves it): only the
// members QuavoLix calls, over System.IO, as types nested in LongPathUtils.LongPath. Paths are Windows paths: the Path members join with '\'
// and accept '\' and '/' alike; the file calls hand paths to System.IO as they are (run under
// Mono with MONO_IOMAP=all).
using System;
using System.Collections.Generic;
using System.IO;
using IO = System.IO;

namespace LongPathUtils
{
	public static class LongPath
	{
		[Flags]
		public enum FileAttributes
		{
			Hidden = 0x2
		}

		public static class Path
		{
			static readonly char[] _Separators = { '\\', '/' };

			public static string Combine(string path1, string path2, bool longPath)
			{
				if (string.IsNullOrEmpty(path1) || IO.Path.IsPathRooted(path2))
					return path2;
				if (string.IsNullOrEmpty(path2))
					return path1;
				return path1.TrimEnd(_Separators) + "\\" + path2;
			}

			/// <summary>
			/// The folder part: "" for a bare name, the root for an entry of the root.
			/// </summary>
			public static string GetDirectoryName(string path, bool longPath)
			{
				if (path == null)
					return null;
				int index = path.TrimEnd(_Separators).LastIndexOfAny(_Separators);
				if (index < 0)
					return "";
				return index == 0 ? path.Substring(0, 1) : path.Substring(0, index);
			}

			public static string GetFileName(string path, bool longPath)
			{
				return path == null ? null : path.Substring(path.LastIndexOfAny(_Separators) + 1);
			}

			public static string GetExtension(string path, bool longPath)
			{
				string name = GetFileName(path, longPath);
				int dot = name == null ? -1 : name.LastIndexOf('.');
				return dot < 0 ? "" : name.Substring(dot);
			}

			public static string GetFileNameWithoutExtension(string path, bool longPath)
			{
				string name = GetFileName(path, longPath);
				return name == null ? null : name.Substring(0, name.Length - GetExtension(name, longPath).Length);
			}

			public static string ChangeExtension(string path, string extension, bool longPath)
			{
				string name = GetFileName(path, longPath);
				return path.Substring(0, path.Length - GetExtension(name, longPath).Length) + extension;
			}

			public static void AddAttribute(string path, FileAttributes attribute)
			{
				IO.File.SetAttributes(path, IO.File.GetAttributes(path) | (IO.FileAttributes)attribute);
			}

			public static void RemoveAttribute(string path, FileAttributes attribute)
			{
				IO.File.SetAttributes(path, IO.File.GetAttributes(path) & ~(IO.FileAttributes)attribute);
			}
		}

		public static class File
		{
			public static bool Exists(string path)
			{
				return IO.File.Exists(path);
			}

			public static FileStream Open(string path, FileMode mode, FileShare share)
			{
				return new FileStream(path, mode, mode == FileMode.Open ? FileAccess.Read : FileAccess.ReadWrite, share);
			}

			public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
			{
				return new FileStream(path, mode, access, share);
			}

			public static FileStream OpenRead(string path)
			{
				return IO.File.OpenRead(path);
			}

			public static FileStream OpenWrite(string path)
			{
				return IO.File.OpenWrite(path);
			}
		}

		public class FileInfo
		{
			readonly IO.FileInfo _Info;

			public FileInfo(string path)
			{
				_Info = new IO.FileInfo(path);
			}

			public string Name { get { return _Info.Name; } }
			public string FullName { get { return _Info.FullName; } }
			public string Extension { get { return _Info.Extension; } }
			public long Length { get { return _Info.Length; } }
			public IO.FileAttributes Attributes { get { return _Info.Attributes; } }
			public DateTime CreationTime { get { return _Info.CreationTime; } }
			public DateTime LastAccessTime { get { return _Info.LastAccessTime; } }
			public DateTime LastWriteTime { get { return _Info.LastWriteTime; } }
		}

		public static class Directory
		{
			public static bool Exists(string path)
			{
				return IO.Directory.Exists(path);
			}

			public static void Create(string path)
			{
				IO.Directory.CreateDirectory(path);
			}

			/// <summary>
			/// Deletes the folder and its content; false when it could not.
			/// </summary>
			public static bool Delete(string path)
			{
				try
				{
					if (IO.Directory.Exists(path))
						IO.Directory.Delete(path, true);
					return true;
				}
				catch
				{
					return false;
				}
			}

			/// <summary>
			/// The folders and/or files of path matching the pattern, in its subfolders too when
			/// recursive.
			/// </summary>
			public static IEnumerable<string> Enumerate(string path, bool directories, bool files, bool recursive, string pattern)
			{
				SearchOption option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				if (directories)
					foreach (string dir in IO.Directory.EnumerateDirectories(path, pattern, option))
						yield return dir;
				if (files)
					foreach (string file in IO.Directory.EnumerateFiles(path, pattern, option))
						yield return file;
			}

			/// <summary>
			/// Returns the folder when a folder and/or a file can really be created there (creating
			/// the folder itself when missing); throws otherwise.
			/// </summary>
			public static string CheckDestinationFolder(string path, bool createDirRight, bool createFileRight)
			{
				IO.Directory.CreateDirectory(path);
				string probe = IO.Path.Combine(path, Guid.NewGuid().ToString("N"));
				if (createDirRight)
				{
					IO.Directory.CreateDirectory(probe);
					IO.Directory.Delete(probe);
				}
				if (createFileRight)
				{
					IO.File.WriteAllBytes(probe, new byte[0]);
					IO.File.Delete(probe);
				}
				return path;
			}

			/// <summary>
			/// The path itself when free, else the first "path (n)" not yet taken.
			/// </summary>
			public static string GetSafeFolder(string path)
			{
				string result = path;
				for (int i = 1; IO.Directory.Exists(result) || IO.File.Exists(result); i++)
					result = string.Format("{0} ({1})", path, i);
				return result;
			}
		}
	}
}
