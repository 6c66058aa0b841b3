/*
 * Exercises Commands, NewArchiveWindow and FtpWindow end to end: extraction, compression and ISO
 * conversion through Commands.Run switches, the per-file method grouping and switch strings behind
 * compression, and sending by mail and by FTP. Commands.Run returns the localized message for its
 * result, so the asserts compare against Language.Get of the expected key. Several tests set
 * static UzConfig defaults before running, and any later code that reads those defaults sees the
 * changed values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Meldavio;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;
using SevenZip;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	/// <summary>
	/// The command lines that the right-click menu gives QuavoLix.exe, run through Commands.Run as
	/// Program runs them (no dialog is reached: folders and passwords are given).
	/// </summary>
	[Collection("Registry")]
	public class CommandTests
	{
		readonly string _Dir = TestFiles.NewFolder("commands");

		/// <summary>
		/// Lists file entries only, with '\' turned into '/' and sorted, so lists compare the same
		/// whatever the archive order or separator.
		/// </summary>
		static string[] Entries(string archive)
		{
			using (SevenZipExtractor extractor = new SevenZipExtractor(archive))
				return extractor.ArchiveFileData.Where(f => !f.IsDirectory).Select(f => f.FileName.Replace('\\', '/')).OrderBy(f => f).ToArray();
		}

		[Fact]
		public void ExtractHere_InFolder_All()
		{
			string tar = TestFiles.Tar(_Dir, "t.tar", false, "one.txt", "two/three.txt");
			string gz = TestFiles.Tar(_Dir, "data.tar.gz", true, "x.txt");
			string here = Path.Combine(_Dir, "here");

			// -eh takes the destination folder first, then the archive.
			Assert.Equal(Language.Get(LangKeys.PROGRESS_EXTRACTION_FINISHED), Commands.Run(new[] { "-eh", here, tar }));
			Assert.Equal(new[] { "one.txt", "two/three.txt" }, TestFiles.Files(here));
			Assert.Equal(TestFiles.Numbers(300), File.ReadAllText(Path.Combine(here, "two/three.txt")));

			// As the menu writes it: the folder with '/', then '\' and the new folder's name.
			Commands.Run(new[] { "-ein", _Dir + "\\t", tar });
			Assert.Equal(new[] { "one.txt", "two/three.txt" }, TestFiles.Files(Path.Combine(_Dir, "t")));

			// -ea takes archives only and extracts each into a folder named after it, beside it:
			// data.tar.gz goes into "data", which holds data.tar because only the gzip layer is
			// removed.
			Assert.Equal(Language.Get(LangKeys.PROGRESS_EXTRACTION_FINISHED), Commands.Run(new[] { "-ea", tar, gz }));
			Assert.Equal(new[] { "data.tar" }, TestFiles.Files(Path.Combine(_Dir, "data")));
		}

		[Fact]
		public void Extract_WrongPasswordNotArchiveMissingAndBz2()
		{
			string zip = TestFiles.Zip(_Dir);
			string file;
			OperationFormat format = ArchiveTypeGetter.GetFormat(zip, out file);
			// A wrong password makes ExtractTo throw BadPasswordException; the progress callback
			// is a no-op.
			Assert.Throws<BadPasswordException>(() => Commands.ExtractTo(zip, format, Path.Combine(_Dir, "bad"), "wrong", p => { }));
			Commands.ExtractTo(zip, format, Path.Combine(_Dir, "good"), "secret", p => { });
			Assert.Equal("s", File.ReadAllText(Path.Combine(_Dir, "good", "secret.txt")));

			// Text gives MSG_NO_VALID_ARCHIVE, a missing file gives a message that names its path,
			// and a locked archive gives the share-violation message.
			Assert.Equal(Language.Get(LangKeys.MSG_NO_VALID_ARCHIVE), Commands.Run(new[] { "-eh", _Dir, TestFiles.Text(_Dir, "plain.txt", "text") }));
			string missing = Path.Combine(_Dir, "missing.zip");
			Assert.Equal(Language.Get(LangKeys.MSG_FILE_NOT_EXISTS_ERROR, missing), Commands.Run(new[] { "-eh", _Dir, missing }));
			using (new FileStream(zip, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Assert.Equal(Language.Get(LangKeys.MSG_SHARE_VIOLATION_ERROR), Commands.Run(new[] { "-eh", _Dir, zip }));

			string text = TestFiles.Text(_Dir, "n.txt", TestFiles.Numbers(5000));
			// The .bz2 is made by UzBz2 and extracted with -eh; the output keeps the name n.txt.
			new Classes.Bz2.UzBz2(text + ".bz2").CompressBZip2(text);
			Commands.Run(new[] { "-eh", Path.Combine(_Dir, "b"), text + ".bz2" });
			Assert.Equal(TestFiles.Numbers(5000), File.ReadAllText(Path.Combine(_Dir, "b", "n.txt")));
		}

		[Fact]
		public void FastCompress_DefaultFormatFromSettings()
		{
			// These are indexes into the format, level and method lists; format index 0 makes the
			// 7z archive checked below.
			UzConfig.DefaultCompressionFormatIndex = 0;
			UzConfig.DefaultCompressionLevelIndex = 3;
			UzConfig.DefaultCompressionMethodIndex = 0;
			string text = TestFiles.Text(_Dir, "notes.txt", TestFiles.Numbers(3000));
			Directory.CreateDirectory(Path.Combine(_Dir, "docs"));
			TestFiles.Text(Path.Combine(_Dir, "docs"), "small.txt", "tiny");

			// -cin takes the folder and then the items; the archive is named after the first item
			// plus the format's extension, and the folder's files keep its name as a prefix.
			Assert.Equal(Language.Get(LangKeys.PROGRESS_COMPRESSION_FINISHED), Commands.Run(new[] { "-cin", _Dir, text, Path.Combine(_Dir, "docs") }));
			Assert.Equal(new[] { "docs/small.txt", "notes.txt" }, Entries(Path.Combine(_Dir, "notes.7z")));
			// A missing item gives the file-not-exists message with that item's path.
			Assert.Equal(Language.Get(LangKeys.MSG_FILE_NOT_EXISTS_ERROR, Path.Combine(_Dir, "gone.txt")), Commands.Run(new[] { "-cin", _Dir, Path.Combine(_Dir, "gone.txt") }));
		}

		[Fact]
		public void Compress_MethodGroupsAndSwitches()
		{
			UzConfig.DefaultCompressionMethodIndex = 0;
			string text = TestFiles.Text(_Dir, "t.txt", TestFiles.Numbers(1000));
			string small = TestFiles.Text(_Dir, "s.txt", "tiny");
			// Text is PPMd where the format offers it; a small file (Store) takes the default.
			Dictionary<UzCompressionMethod, List<string>> groups = Commands.MethodGroups(new At7z(), new[] { text, small });
			// Text files are grouped under PPMd; the small file, classified as Store, falls back
			// to the format default LZMA. For Zip, both files are grouped under Deflate.
			Assert.Equal(new[] { text }, groups[UzCompressionMethod.PPMd]);
			Assert.Equal(new[] { small }, groups[UzCompressionMethod.LZMA]);
			Assert.Equal(new[] { UzCompressionMethod.Deflate }, Commands.MethodGroups(new AtZip(), new[] { text, small }).Keys.ToArray());

			// The arguments are format, level index, method and encryption index, and Switches
			// takes the password. For 7z, level index 5 gives -mx=9, and a password adds -mhe=on.
			// For Zip, level index 3 also gives -mx=9, and encryption index 3 gives AES256. A null
			// password leaves out -p, and XZ with level 0 and encryption -1 gives -mx=1 and no
			// encryption switch.
			Assert.Equal("-t7z -mx=9 -m0=PPMD \"-ppw\" -mhe=on", Commands.NewCompressor(new At7z(), 5, UzCompressionMethod.PPMd, 0).Switches("pw"));
			Assert.Equal("-tzip -mx=9 -mm=DEFLATE64 \"-ppw\" -mem=AES256", Commands.NewCompressor(new AtZip(), 3, UzCompressionMethod.Deflate64, 3).Switches("pw"));
			Assert.Equal("-tzip -mx=0 -mm=COPY", Commands.NewCompressor(new AtZip(), 0, UzCompressionMethod.Store, 0).Switches(null));
			Assert.Equal("-txz -mx=1 -m0=LZMA2", Commands.NewCompressor(new AtXz(), 0, UzCompressionMethod.Lzma2, -1).Switches(null));
		}

		[Fact]
		public void Compress_SingleFileFormats()
		{
			string text = TestFiles.Text(_Dir, "t.txt", TestFiles.Numbers(2000));
			string other = TestFiles.Text(_Dir, "u.txt", "u");
			// ArchivePath names the archive after the first item plus the extension: t.txt becomes
			// t.txt.bz2.
			string bz2 = Commands.ArchivePath(_Dir, new[] { text }, new AtBz2());
			Commands.Compress(bz2, new AtBz2(), 0, UzCompressionMethod.BZip2, -1, null, _Dir, new[] { text }, p => { });
			Assert.Equal(Path.Combine(_Dir, "t.txt.bz2"), bz2.Replace('\\', '/'));
			Assert.Equal(new[] { "t.txt" }, Entries(bz2));

			// Several items go into one tar first.
			string gz = Commands.ArchivePath(_Dir, new[] { text, other }, new AtGz());
			// With two items, GZip first packs them into t.tar, named after the first item; that
			// tar is deleted afterwards, as checked below.
			Commands.Compress(gz, new AtGz(), 0, UzCompressionMethod.Deflate, -1, null, _Dir, new[] { text, other }, p => { });
			Assert.Equal(new[] { "t.tar" }, Entries(gz));
			Assert.False(File.Exists(Path.Combine(_Dir, "t.tar")));
			// Extracting the .gz yields t.tar, which holds both source files.
			Commands.Run(new[] { "-eh", Path.Combine(_Dir, "x"), gz });
			Assert.Equal(new[] { "t.txt", "u.txt" }, Entries(Path.Combine(_Dir, "x", "t.tar")));
		}

		[Fact]
		public void NewArchiveWindow_ChoicesMakeTheArchive()
		{
			string text = TestFiles.Text(TestFiles.NewFolder("items"), "t.txt", TestFiles.Numbers(2000));
			UzConfig.DefaultCompressionPath = _Dir;
			// The window is built for the items, and DefaultCompressionPath places the proposed
			// archive path in _Dir.
			using (NewArchiveWindow window = new NewArchiveWindow(new[] { text }))
			{
				// Format index 1 is Zip, so the proposed path changes to t.zip.
				window.Format.SelectedIndex = 1;
				Assert.Equal(Path.Combine(_Dir, "t.zip"), window.ArchivePath.Text.Replace('\\', '/'));
				// Level index 0 disables the method choice.
				window.Level.SelectedIndex = 0;
				Assert.False(window.Method.Enabled);
				// Encryption index 3 is AES-256, as FormatOptions_ListsAndIndexes shows for Zip.
				window.Encryption.SelectedIndex = 3;
				window.Password.Text = "pw";
				// Compress is called directly, with the same items, instead of through a button.
				window.Compress(new[] { text });
			}
			string zip = Path.Combine(_Dir, "t.zip");
			using (SevenZipExtractor extractor = new SevenZipExtractor(zip))
				Assert.True(extractor.ArchiveFileData.Single().Encrypted);
			Assert.Throws<BadPasswordException>(() => Commands.ExtractTo(zip, OperationFormat.Zip, Path.Combine(_Dir, "x"), "bad", p => { }));
		}

		[Fact]
		public void SendByEmail_MailProgramGetsTheArchive()
		{
			string zip = TestFiles.Zip(_Dir);
			string exe = Path.Combine(Path.GetDirectoryName(typeof(Commands).Assembly.Location), "QuavoLix.exe");
			// Runs the real executable under mono with -se and reads its standard output, where
			// the mail flags, the subject (the archive name) and the attachment with its byte
			// length appear.
			ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("\"{0}\" -se \"{1}\"", exe, zip)) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				Assert.Contains("mail flags 0x9 subject \"a.zip\"", output);
				Assert.Contains(string.Format("mail attachment \"{0}\" {1} bytes", zip, new FileInfo(zip).Length), output);
			}
		}

		[Fact]
		public void SendByFtp_UploadsAndChecksAddressPortServer()
		{
			string zip = TestFiles.Zip(_Dir);
			string remote = TestFiles.NewFolder("ftp");
			// Binding port 0 makes the system pick a free port; the listener is stopped so the FTP
			// server can bind to that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// pyftpdlib serves the remote folder on loopback, with write access (-w).
			Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m pyftpdlib -p {0} -w -d \"{1}\" -i 127.0.0.1", port, remote)) { UseShellExecute = false, RedirectStandardError = true });
			try
			{
				string message = null;
				// Retries up to 50 times, 100 ms apart, while the server may not yet accept
				// connections, and stops as soon as the finished message comes back.
				for (int i = 0; i < 50 && message != Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED); i++, Thread.Sleep(100))
					message = FtpWindow.Send(zip, "127.0.0.1", port.ToString(), "/", "anonymous", "", true);
				Assert.Equal(Language.Get(LangKeys.SEND_ARCHIVE_BY_FTP_FINISHED), message);
				Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(remote, "a.zip")));
				// A remote folder that does not exist gives an error that starts with "Ftp error
				// 550".
				Assert.StartsWith("Ftp error 550", FtpWindow.Send(zip, "127.0.0.1", port.ToString(), "/nowhere", "anonymous", "", true));
			}
			finally
			{
				server.Kill();
				server.WaitForExit();
			}
			// These run after the server is killed: a host name with a space, and port 70000,
			// which is above 65535, are both rejected by validation, and the still-valid port with
			// no server gives an FTP error.
			Assert.Equal(Language.Get(LangKeys.MSG_FTP_INVALID_ADDRESS), FtpWindow.Send(zip, "no host!", "21", "/", "", "", true));
			Assert.Equal(Language.Get(LangKeys.MSG_FTP_INVALID_PORT), FtpWindow.Send(zip, "127.0.0.1", "70000", "/", "", "", true));
			Assert.StartsWith("Ftp error", FtpWindow.Send(zip, "127.0.0.1", port.ToString(), "/", "anonymous", "", true));
		}

		[Fact]
		public void ConvertToIso_HoldsTheArchiveEntries()
		{
			string tar = TestFiles.Tar(_Dir, "t.tar", false, "one.txt", "two/three.txt");
			// -ti writes t.iso beside the tar, holding the same entries.
			Assert.Equal(Language.Get(LangKeys.PROGRESS_MAKE_ISO_FINISHED), Commands.Run(new[] { "-ti", tar }));
			Assert.Equal(new[] { "one.txt", "two/three.txt" }, Entries(Path.Combine(_Dir, "t.iso")));
		}
	}
}
