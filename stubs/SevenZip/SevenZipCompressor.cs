// STAND-IN for the 7-Zip wrapper's compressor (SevenZipSharp and 7z.dll are not served by any
// registry; no served .NET package writes 7z or xz): only the members QuavoLix calls. It hands the
// work to Debian's 7-Zip command (package 7zip, command 7zz) and reads its percent for progress.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SevenZip
{
	public enum OutArchiveFormat
	{
		SevenZip,
		Zip,
		Tar,
		GZip,
		BZip2,
		XZ
	}

	public enum CompressionLevel
	{
		None,
		Fast,
		Low,
		Normal,
		High,
		Ultra
	}

	public enum CompressionMethod
	{
		Default,
		Copy,
		Deflate,
		Deflate64,
		BZip2,
		Lzma,
		Lzma2,
		Ppmd
	}

	public enum ZipEncryptionMethod
	{
		ZipCrypto,
		Aes128,
		Aes192,
		Aes256
	}

	public sealed class SevenZipCompressor
	{
		public OutArchiveFormat ArchiveFormat { get; set; }
		public CompressionLevel CompressionLevel { get; set; }
		public CompressionMethod CompressionMethod { get; set; }
		public ZipEncryptionMethod ZipEncryptionMethod { get; set; }
		public bool EncryptHeaders { get; set; }

		/// <summary>
		/// The folder that relative file names start from (the names are stored as given).
		/// </summary>
		public string WorkingDirectory { get; set; }

		public event EventHandler<ProgressEventArgs> Compressing;

		/// <summary>
		/// The 7zz switches for the settings: format, level, method and, with a password, the
		/// encryption (the zip method; the 7z headers where EncryptHeaders).
		/// </summary>
		public string Switches(string password)
		{
			StringBuilder sb = new StringBuilder("-t" + new[] { "7z", "zip", "tar", "gzip", "bzip2", "xz" }[(int)ArchiveFormat]);
			if (ArchiveFormat != OutArchiveFormat.Tar)
				sb.Append(" -mx=" + new[] { 0, 1, 3, 5, 7, 9 }[(int)CompressionLevel]);
			if (CompressionMethod != CompressionMethod.Default)
			{
				bool coder = ArchiveFormat == OutArchiveFormat.SevenZip || ArchiveFormat == OutArchiveFormat.XZ;
				sb.Append(coder ? " -m0=" : " -mm=").Append(CompressionMethod.ToString().ToUpperInvariant());
			}
			if (!string.IsNullOrEmpty(password))
			{
				sb.Append(" \"-p" + password.Replace("\"", "\\\"") + "\"");
				if (ArchiveFormat == OutArchiveFormat.Zip)
					sb.Append(" -mem=" + new[] { "ZipCrypto", "AES128", "AES192", "AES256" }[(int)ZipEncryptionMethod]);
				if (EncryptHeaders && ArchiveFormat == OutArchiveFormat.SevenZip)
					sb.Append(" -mhe=on");
			}
			return sb.ToString();
		}

		/// <summary>
		/// The Windows path QuavoLix gives, with this system's separator for the 7zz command.
		/// </summary>
		static string Native(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Adds the files and folders to the archive (made when missing, updated otherwise).
		/// </summary>
		public void CompressFilesEncrypted(string archiveName, string password, params string[] fileFullNames)
		{
			StringBuilder args = new StringBuilder("a -y -bsp1 -bso0 -bse1 ").Append(Switches(password));
			args.Append(" \"").Append(Native(archiveName)).Append("\" --");
			foreach (string file in fileFullNames)
				args.Append(" \"").Append(Native(file)).Append('"');

			ProcessStartInfo psi = new ProcessStartInfo("7zz", args.ToString());
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.WorkingDirectory = Native(WorkingDirectory ?? Environment.CurrentDirectory);
			StringBuilder output = new StringBuilder();
			using (Process process = Process.Start(psi))
			{
				int c;
				StringBuilder line = new StringBuilder();
				while ((c = process.StandardOutput.Read()) >= 0)
				{
					// The percent is redrawn in place with backspaces.
					if (c == '\b' || c == '\n' || c == '\r')
					{
						Match m = Regex.Match(line.ToString(), @"(\d+)%");
						if (m.Success && Compressing != null)
							Compressing(this, new ProgressEventArgs(byte.Parse(m.Groups[1].Value)));
						output.Append(line.ToString().Trim()).Append(c == '\n' ? "\n" : "");
						line.Clear();
					}
					else
						line.Append((char)c);
				}
				output.Append(line);
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw new CompressionFailedException(Regex.Replace(output.ToString(), @"\s*\d+%[^\n]*", " ").Trim());
			}
		}
	}

	public sealed class CompressionFailedException : Exception
	{
		public CompressionFailedException(string message)
			: base(message)
		{
		}
	}
}
