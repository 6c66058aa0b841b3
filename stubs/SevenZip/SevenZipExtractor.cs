// STAND-IN for the 7-Zip wrapper that QuavoLix uses (its native 7z.dll and members are not served
// by any registry): only the members QuavoLix calls. The format comes from the file's own bytes;
// entries are listed and extracted by SharpCompress (zip, rar, 7z, tar) and DiscUtils (ISO 9660),
// with '\' as the separator as 7-Zip gives them on Windows. A lone gzip, bzip2 or xz file lists
// its one inner file (QuavoLix extracts bzip2 itself, the others are extracted here); UDF and rpm
// images are recognised but not listed. A wrong or missing password throws CryptographicException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CryptographicException = System.Security.Cryptography.CryptographicException;
using System.Text;
using DiscUtils.Iso9660;
using SharpCompress.Archives;
using SharpCompress.Archives.Rar;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Archives.Tar;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using SharpCompress.Compressors.Xz;
using SharpCompress.Readers;

namespace SevenZip
{
	public enum InArchiveFormat
	{
		SevenZip,
		Zip,
		Rar,
		GZip,
		BZip2,
		XZ,
		Tar,
		Rpm,
		Iso,
		Udf
	}

	/// <summary>
	/// One entry of an archive.
	/// </summary>
	public struct ArchiveFileInfo
	{
		public int Index { get; set; }
		public string FileName { get; set; }
		public string FileExtension { get; set; }
		public bool IsDirectory { get; set; }
		public ulong Size { get; set; }
		public ulong PackedSize { get; set; }
		public DateTime CreationTime { get; set; }
		public DateTime LastWriteTime { get; set; }
		public DateTime LastAccessTime { get; set; }
		public uint Attributes { get; set; }
		public bool Encrypted { get; set; }
		public string EncryptionMethod { get; set; }
	}

	public sealed class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(byte percentDone)
		{
			PercentDone = percentDone;
		}

		public byte PercentDone { get; private set; }
	}

	public sealed class SevenZipExtractor : IDisposable
	{
		readonly string _FileName;
		readonly FileStream _Stream;
		readonly string _Password;
		ReadOnlyCollection<ArchiveFileInfo> _Data;

		/// <summary>
		/// Percent of the bytes written so far, while ExtractArchive runs.
		/// </summary>
		public event EventHandler<ProgressEventArgs> Extracting;

		public SevenZipExtractor(string archiveFullName, string password)
			: this(archiveFullName)
		{
			_Password = password;
		}

		/// <summary>
		/// Opens the archive (so a file another process holds locked fails here) and reads its
		/// format; a file with no known signature is not an archive and throws.
		/// </summary>
		public SevenZipExtractor(string archiveFullName)
		{
			_FileName = archiveFullName;
			_Stream = new FileStream(archiveFullName, FileMode.Open, FileAccess.Read, FileShare.Read);
			InArchiveFormat? format = Detect(_Stream);
			if (format == null)
			{
				_Stream.Dispose();
				throw new ArgumentException("The file \"" + archiveFullName + "\" is not a valid archive.");
			}
			Format = format.Value;
		}

		public InArchiveFormat Format { get; private set; }


		public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
		{
			get
			{
				if (_Data == null)
					_Data = new ReadOnlyCollection<ArchiveFileInfo>(List());
				return _Data;
			}
		}

		public void Dispose()
		{
			_Stream.Dispose();
		}

		static bool Match(byte[] bytes, int offset, string ascii)
		{
			for (int i = 0; i < ascii.Length; i++)
				if (offset + i >= bytes.Length || bytes[offset + i] != (byte)ascii[i])
					return false;
			return true;
		}

		static InArchiveFormat? Detect(Stream stream)
		{
			byte[] head = new byte[0x8800 + 0x800 * 4];
			int read = 0, n;
			while (read < head.Length && (n = stream.Read(head, read, head.Length - read)) > 0)
				read += n;
			Array.Resize(ref head, read);

			if (Match(head, 0, "PK\x03\x04") || Match(head, 0, "PK\x05\x06") || Match(head, 0, "PK\x07\x08"))
				return InArchiveFormat.Zip;
			if (Match(head, 0, "Rar!\x1a\x07"))
				return InArchiveFormat.Rar;
			if (Match(head, 0, "7z\xbc\xaf\x27\x1c"))
				return InArchiveFormat.SevenZip;
			if (Match(head, 0, "\x1f\x8b"))
				return InArchiveFormat.GZip;
			if (Match(head, 0, "BZh"))
				return InArchiveFormat.BZip2;
			if (Match(head, 0, "\xfd" + "7zXZ\0"))
				return InArchiveFormat.XZ;
			if (Match(head, 0, "\xed\xab\xee\xdb"))
				return InArchiveFormat.Rpm;
			if (Match(head, 257, "ustar"))
				return InArchiveFormat.Tar;
			// The volume descriptors start at sector 16 (0x8000), one 2048-byte sector each.
			for (int sector = 0; sector < 5; sector++)
				if (Match(head, 0x8001 + sector * 0x800, "NSR02") || Match(head, 0x8001 + sector * 0x800, "NSR03"))
					return InArchiveFormat.Udf;
			if (Match(head, 0x8001, "CD001"))
				return InArchiveFormat.Iso;
			return null;
		}

		/// <summary>
		/// Writes every entry under the directory, keeping the entries' folders.
		/// </summary>
		public void ExtractArchive(string directory)
		{
			ExtractFiles(directory, null);
		}

		/// <summary>
		/// Writes the entries of the indexes (all of them for null) under the directory, keeping
		/// the entries' folders.
		/// </summary>
		public void ExtractFiles(string directory, params int[] indexes)
		{
			Func<int, bool> wanted = index => indexes == null || Array.IndexOf(indexes, index) >= 0;
			Directory.CreateDirectory(directory);
			switch (Format)
			{
				case InArchiveFormat.GZip:
				case InArchiveFormat.XZ:
					// Only gzip stores the unpacked size, so only gzip reports progress.
					ArchiveFileInfo inner = Inner();
					_Stream.Position = 0;
					if (wanted(0))
						using (Stream input = Format == InArchiveFormat.GZip ? new GZipStream(_Stream, CompressionMode.Decompress, true) : (Stream)new XZStream(_Stream))
							Write(input, Path.Combine(directory, inner.FileName), (long)inner.Size, 0);
					break;
				case InArchiveFormat.Iso:
					long total = 0, done = 0;
					foreach (ArchiveFileInfo entry in ArchiveFileData)
						if (wanted(entry.Index))
							total += (long)entry.Size;
					_Stream.Position = 0;
					int i = 0;
					using (CDReader reader = new CDReader(_Stream, true))
					{
						foreach (string dir in reader.GetDirectories("", "*.*", SearchOption.AllDirectories))
							if (wanted(i++))
								Directory.CreateDirectory(Path.Combine(directory, dir.Trim('\\').Replace('\\', '/')));
						foreach (string file in reader.GetFiles("", "*.*", SearchOption.AllDirectories))
							if (wanted(i++))
								using (Stream entry = reader.OpenFile(file, FileMode.Open))
									done += Write(entry, Path.Combine(directory, IsoEntry(reader, file, false, 0).FileName.Replace('\\', '/')), total, done);
					}
					break;
				default:
					ExtractEntries(directory, wanted);
					break;
			}
		}

		void ExtractEntries(string directory, Func<int, bool> wanted)
		{
			_Stream.Position = 0;
			using (IArchive archive = OpenArchive())
			{
				List<IArchiveEntry> entries = archive.Entries.Where((e, i) => wanted(i)).ToList();
				long total = entries.Sum(e => e.Size), done = 0;
				foreach (IArchiveEntry entry in entries)
				{
					string path = Path.Combine(directory, entry.Key.Replace('\\', '/').TrimEnd('/'));
					if (entry.IsDirectory)
					{
						Directory.CreateDirectory(path);
						continue;
					}
					if (entry.IsEncrypted && _Password == null)
						throw new CryptographicException("A password is needed for " + entry.Key);
					try
					{
						using (Stream stream = entry.OpenEntryStream())
							done += Write(stream, path, total, done);
					}
					catch (Exception ex)
					{
						// A wrong password shows as a bad key or as damaged data.
						if (entry.IsEncrypted)
							throw new CryptographicException("Wrong password for " + entry.Key, ex);
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Copies the stream into the file, its folder created; reports done + written of total.
		/// </summary>
		long Write(Stream input, string path, long total, long done)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			byte[] buffer = new byte[81920];
			long written = 0;
			int n;
			using (FileStream output = File.Create(path))
				while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					output.Write(buffer, 0, n);
					written += n;
					if (Extracting != null && total > 0)
						Extracting(this, new ProgressEventArgs((byte)Math.Min(100, (done + written) * 100 / total)));
				}
			return written;
		}

		/// <summary>
		/// Opens the archive with SharpCompress; encrypted names (7z) need the right password.
		/// </summary>
		IArchive OpenArchive()
		{
			ReaderOptions options = new ReaderOptions { LeaveStreamOpen = true, Password = _Password };
			try
			{
				switch (Format)
				{
					case InArchiveFormat.Zip:
						return ZipArchive.Open(_Stream, options);
					case InArchiveFormat.Rar:
						return RarArchive.Open(_Stream, options);
					case InArchiveFormat.SevenZip:
						return SevenZipArchive.Open(_Stream, options);
					case InArchiveFormat.Tar:
						return TarArchive.Open(_Stream, options);
				}
			}
			catch (Exception ex) when (ex is SharpCompress.Common.CryptographicException || (_Password != null && Format == InArchiveFormat.SevenZip))
			{
				throw new CryptographicException(ex.Message, ex);
			}
			throw new NotSupportedException("Reading " + Format + " archives is not supported.");
		}

		List<ArchiveFileInfo> List()
		{
			_Stream.Position = 0;
			switch (Format)
			{
				case InArchiveFormat.GZip:
				case InArchiveFormat.BZip2:
				case InArchiveFormat.XZ:
					return new List<ArchiveFileInfo> { Inner() };
				case InArchiveFormat.Iso:
					return ListIso();
			}
			using (IArchive archive = OpenArchive())
				return List(archive);
		}

		static List<ArchiveFileInfo> List(IArchive archive)
		{
			List<ArchiveFileInfo> list = new List<ArchiveFileInfo>();
			foreach (IArchiveEntry entry in archive.Entries)
			{
				string name = entry.Key.Replace('/', '\\').TrimEnd('\\');
				list.Add(new ArchiveFileInfo
				{
					Index = list.Count,
					FileName = name,
					FileExtension = entry.IsDirectory ? "" : Path.GetExtension(name),
					IsDirectory = entry.IsDirectory,
					Size = (ulong)entry.Size,
					PackedSize = (ulong)entry.CompressedSize,
					CreationTime = entry.CreatedTime ?? DateTime.MinValue,
					LastWriteTime = entry.LastModifiedTime ?? DateTime.MinValue,
					LastAccessTime = entry.LastAccessedTime ?? DateTime.MinValue,
					Attributes = Attributes(entry),
					Encrypted = entry.IsEncrypted,
					EncryptionMethod = Method(entry)
				});
			}
			return list;
		}

		/// <summary>
		/// The entry's method; "" for one that SharpCompress does not name (a 7z entry behind AES).
		/// </summary>
		static string Method(IArchiveEntry entry)
		{
			try
			{
				return entry.CompressionType == CompressionType.None ? "Store" : entry.CompressionType.ToString();
			}
			catch (NotImplementedException)
			{
				return "";
			}
		}

		/// <summary>
		/// The entry's attributes where the format keeps them (some SharpCompress entries throw),
		/// else those of a plain folder or file.
		/// </summary>
		static uint Attributes(IArchiveEntry entry)
		{
			try
			{
				if (entry.Attrib.HasValue)
					return (uint)entry.Attrib.Value;
			}
			catch (NotImplementedException)
			{ }
			return entry.IsDirectory ? 0x10u : 0x20u;
		}

		/// <summary>
		/// The one file inside a gzip, bzip2 or xz file: the file name less its extension; gzip
		/// stores the unpacked size (modulo 4 GiB) in its last four bytes.
		/// </summary>
		ArchiveFileInfo Inner()
		{
			string name = Path.GetFileNameWithoutExtension(_FileName.Replace('\\', '/'));
			ulong size = 0;
			if (Format == InArchiveFormat.GZip && _Stream.Length >= 4)
			{
				byte[] trailer = new byte[4];
				_Stream.Position = _Stream.Length - 4;
				_Stream.Read(trailer, 0, 4);
				size = BitConverter.ToUInt32(trailer, 0);
			}
			FileInfo info = new FileInfo(_FileName);
			return new ArchiveFileInfo
			{
				Index = 0,
				FileName = name,
				FileExtension = Path.GetExtension(name),
				Size = size,
				PackedSize = (ulong)info.Length,
				CreationTime = info.CreationTime,
				LastWriteTime = info.LastWriteTime,
				LastAccessTime = info.LastAccessTime,
				Attributes = 0x20,
				EncryptionMethod = Format == InArchiveFormat.GZip ? "Deflate" : Format == InArchiveFormat.BZip2 ? "BZip2" : "LZMA2"
			};
		}

		List<ArchiveFileInfo> ListIso()
		{
			List<ArchiveFileInfo> list = new List<ArchiveFileInfo>();
			using (CDReader reader = new CDReader(_Stream, true))
			{
				foreach (string dir in reader.GetDirectories("", "*.*", SearchOption.AllDirectories))
					list.Add(IsoEntry(reader, dir, true, list.Count));
				foreach (string file in reader.GetFiles("", "*.*", SearchOption.AllDirectories))
					list.Add(IsoEntry(reader, file, false, list.Count));
			}
			return list;
		}

		static ArchiveFileInfo IsoEntry(CDReader reader, string path, bool directory, int index)
		{
			// 7-Zip shows the names without the ";1" file version.
			string name = System.Text.RegularExpressions.Regex.Replace(path.Trim('\\'), ";\\d+$", "");
			ulong size = directory ? 0 : (ulong)reader.GetFileLength(path);
			return new ArchiveFileInfo
			{
				Index = index,
				FileName = name,
				FileExtension = directory ? "" : Path.GetExtension(name),
				IsDirectory = directory,
				Size = size,
				PackedSize = size,
				CreationTime = reader.GetCreationTime(path),
				LastWriteTime = reader.GetLastWriteTime(path),
				LastAccessTime = reader.GetLastAccessTime(path),
				Attributes = (uint)reader.GetAttributes(path),
				EncryptionMethod = ""
			};
		}
	}
}
