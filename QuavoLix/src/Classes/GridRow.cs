/*
 * Holds the display data for one grid row. The row can stand for a file, a directory or the parent
 * ".." entry, with its name, extension, sizes, timestamps, encryption details, child counts and
 * comment. Every property is a plain get/set over a backing field, with no validation and no
 * change notification.
 */
using System;
using System.Windows.Forms;

namespace QuavoLix.Classes
{
	class GridRow
	{
		#region Variables and Properties

		/// <summary>
		/// Until a caller sets them, the bools read false, the strings null, the numbers zero and
		/// the DateTimes DateTime.MinValue.
		/// </summary>
		bool _IsDotDot;
		public bool IsDotDot { get => _IsDotDot; set => _IsDotDot = value; }

		string _Path;
		public string Path { get => _Path; set => _Path = value; }

		bool _IsDirectory;
		public bool IsDirectory { get => _IsDirectory; set => _IsDirectory = value; }

		bool _Encrypted;
		public bool Encrypted { get => _Encrypted; set => _Encrypted = value; }

		string _Name;
		public string Name { get => _Name; set => _Name = value; }

		string _Extension;
		public string Extension { get => _Extension; set => _Extension = value; }

		string _Type;
		public string Type { get => _Type; set => _Type = value; }

		/// <summary>
		/// The sizes are unsigned, so they cannot hold negative values.
		/// </summary>
		ulong _Size;
		public ulong Size { get => _Size; set => _Size = value; }

		ulong _CompressedSize;
		public ulong CompressedSize { get => _CompressedSize; set => _CompressedSize = value; }

		DateTime _LastAccessTime;
		public DateTime LastAccessTime { get => _LastAccessTime; set => _LastAccessTime = value; }

		DateTime _CreationTime;
		public DateTime CreationTime { get => _CreationTime; set => _CreationTime = value; }

		DateTime _LastWriteTime;
		public DateTime LastWriteTime { get => _LastWriteTime; set => _LastWriteTime = value; }

		string _EncryptionMethod;
		public string EncryptionMethod { get => _EncryptionMethod; set => _EncryptionMethod = value; }

		int _Directories;
		public int Directories { get => _Directories; set => _Directories = value; }

		int _Files;
		public int Files { get => _Files; set => _Files = value; }

		string _Comment;
		public string Comment { get => _Comment; set => _Comment = value; }

		#endregion Variables and Properties
	}
}
