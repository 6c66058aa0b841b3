/*
 * Tests the lower layers: UzBz2 compression and extraction with its event sequence,
 * Classificator's choice of compression method from file content, the AtBase format classes and
 * their index mappings, TempList cleanup, the extract-folder check with its message box, and MAPI
 * recipient marshalling. Most tests write their inputs into a folder from TestFiles and read the
 * results back from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Bz2;
using QuavoLix.Classes.Core;
using QuavoLix.Classes.FileClassifications;
using QuavoLix.Classes.UzCompressorValues;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	[Collection("Registry")]
	public class EngineTests
	{
		readonly string _Dir = TestFiles.NewFolder("engine");

		[Fact]
		public void Bz2_CompressThenExtract_WithEvents()
		{
			// The source is larger than 1 MiB, so progress arrives over several reads, as the
			// largestDelta check below requires.
			string source = TestFiles.Text(_Dir, "big.txt", TestFiles.Numbers(1200000));
			string archive = Path.Combine(_Dir, "big.txt.bz2");
			UzBz2 compressor = new UzBz2(archive);
			List<string> events = new List<string>();
			long bytes = 0, largestDelta = 0;
			double percents = 0;
			compressor.FileOperationStarted += (s, e) => events.Add("started");
			// Sums the byte and percent deltas over all progress events and keeps the largest byte
			// delta.
			compressor.FileProgression += (s, e) => { bytes += e.BytesDelta; percents += e.PercentDelta; largestDelta = Math.Max(largestDelta, e.BytesDelta); };
			compressor.FileOperationFinished += (s, e) => events.Add("finished");
			compressor.FileOperationError += (s, e) => events.Add("error " + e.Exception.Message);
			compressor.CompressBZip2(source);
			Assert.Equal(new[] { "started", "finished" }, events);
			Assert.True(File.Exists(archive));
			// The ".uzTemp" file written beside the archive is gone after a successful run.
			Assert.False(File.Exists(archive + ".uzTemp"));
			// Each event's deltas cover every read since the one before, several reads of 1 MiB here.
			Assert.True(largestDelta > 1048576);
			// The summed percent deltas must equal bytes / source length × 100 within 0.05; when
			// all bytes are reported, both are about 100.
			Assert.InRange(percents, bytes * 100.0 / new FileInfo(source).Length - 0.05, bytes * 100.0 / new FileInfo(source).Length + 0.05);

			UzBz2 extractor = new UzBz2(archive);
			// The inner file name is the archive name without ".bz2".
			Assert.Equal("big.txt", extractor.InnerFilename);
			string output = Path.Combine(_Dir, "out.txt");
			extractor.Extract(output);
			Assert.Equal(File.ReadAllText(source), File.ReadAllText(output));
		}

		[Fact]
		public void Bz2_InvalidArchiveAndMissingSource()
		{
			string bad = TestFiles.Text(_Dir, "bad.bz2", "not bzip2 data");
			// The constructor checks the data, so invalid content throws at once.
			Assert.Throws<BZipInvalidArchiveException>(() => new UzBz2(bad));

			UzBz2 compressor = new UzBz2(Path.Combine(_Dir, "x.bz2"));
			Exception error = null;
			compressor.FileOperationError += (s, e) => error = e.Exception;
			// A missing source does not throw here; the error arrives through FileOperationError.
			compressor.CompressBZip2(Path.Combine(_Dir, "missing.txt"));
			Assert.IsType<FileNotFoundException>(error);
		}

		[Fact]
		public void Classification_ByContent()
		{
			byte[] exe = new byte[4096];
			// "MZ" at offset 0, followed by zeros.
			exe[0] = (byte)'M';
			exe[1] = (byte)'Z';
			File.WriteAllBytes(Path.Combine(_Dir, "p.exe"), exe);
			byte[] png = new byte[4096];
			new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }.CopyTo(png, 0);
			File.WriteAllBytes(Path.Combine(_Dir, "p.png"), png);
			// RIFF, its size, then the form type "AVI " at 8.
			byte[] avi = new byte[4096];
			System.Text.Encoding.ASCII.GetBytes("RIFF\xf8\x0f\0\0AVI LIST").CopyTo(avi, 0);
			File.WriteAllBytes(Path.Combine(_Dir, "v.avi"), avi);

			// Executable and PNG content give LZMA, AVI gives Deflate64, and an archive gives
			// Store; text gives PPMd, while a tiny or missing file gives Store without throwing.
			Assert.Equal(UzCompressionMethod.LZMA, Classificator.GetClassification(Path.Combine(_Dir, "p.exe")));
			Assert.Equal(UzCompressionMethod.LZMA, Classificator.GetClassification(Path.Combine(_Dir, "p.png")));
			Assert.Equal(UzCompressionMethod.Deflate64, Classificator.GetClassification(Path.Combine(_Dir, "v.avi")));
			Assert.Equal(UzCompressionMethod.Store, Classificator.GetClassification(TestFiles.Zip(_Dir)));
			Assert.Equal(UzCompressionMethod.PPMd, Classificator.GetClassification(TestFiles.Text(_Dir, "t.txt", TestFiles.Numbers(1000))));
			// "Makefile" starts like an executable ("M"); the tar check at 257 must still be reached.
			Assert.Equal(UzCompressionMethod.Store, Classificator.GetClassification(TestFiles.Tar(_Dir, "m.tar", false, "Makefile")));
			Assert.Equal(UzCompressionMethod.Store, Classificator.GetClassification(TestFiles.Text(_Dir, "small.txt", "tiny")));
			Assert.Equal(UzCompressionMethod.Store, Classificator.GetClassification(Path.Combine(_Dir, "missing")));
		}

		[Fact]
		public void ClassificatorTypes_SignaturesAreValid()
		{
			// Reflection reads every non-public static property of ClassificatorTypes, so each
			// signature defined there must have actions, a group and a real method.
			foreach (var property in typeof(ClassificatorTypes).GetProperties(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
			{
				ClassificatorType type = (ClassificatorType)property.GetValue(null);
				Assert.NotEmpty(type.Actions);
				Assert.NotNull(type.Group);
				Assert.NotEqual(UzCompressionMethod.None, type.Method);
			}
		}

		[Fact]
		public void FormatOptions_ListsAndIndexes()
		{
			// AtNone comes last; it is left out of the name check and has the empty extension.
			AtBase[] formats = { new At7z(), new AtZip(), new AtZipX(), new AtXz(), new AtTar(), new AtGz(), new AtBz2(), new AtNone() };
			Assert.Equal(new[] { "7z", "Zip", "ZipX", "XZ", "Tar", "GZip", "BZip2" }, formats.Take(7).Select(f => f.ToString()));
			foreach (AtBase format in formats)
			{
				// The default indexes must fall within their lists; method and encryption may also
				// be -1.
				Assert.InRange(format.DefaultCompressionLevelIndex(), 0, format.CompressionLevels().Length - 1);
				Assert.InRange(format.DefaultCompressionMethodsIndex(), -1, format.CompressionMethods().Length - 1);
				Assert.InRange(format.DefaultEncryptionMethodsIndex(), -1, format.EncryptionMethods().Length - 1);
			}
			Assert.Equal(UzCompressionLevel.Normal, formats[0].GetCompressionLevelFromIndex(formats[0].DefaultCompressionLevelIndex()));
			// Index 42 is out of range and falls back to Normal.
			Assert.Equal(UzCompressionLevel.Normal, formats[0].GetCompressionLevelFromIndex(42));
			Assert.Equal(UzCompressionMethod.Deflate64, formats[1].GetCompressionMethodFromIndex(1));
			Assert.Equal(UzEncryptionMethod.Aes256, formats[1].GetEncryptionMethodFromIndex(3));
			// Tar has no encryption, so index 0 gives null.
			Assert.Null(formats[4].GetEncryptionMethodFromIndex(0));
			Assert.Equal(UzCompressionLevel.Fast, formats[3].GetCompressionLevelFromIndex(0));
			Assert.True(formats[2].IsZipX() && formats[1].CanSplit() && !formats[5].CanHaveMoreFile() && formats[0].EncryptHeaders());
			Assert.Equal(new[] { ".7z", ".zip", ".zipx", ".xz", ".tar", ".gz", ".bz2", "" }, formats.Select(f => f.GetExtension()));
			// Each method the window lists is the method its index gives.
			foreach (AtBase format in formats.Take(7))
				Assert.Equal(format.CompressionMethods(), format.CompressionMethods().Select((m, i) => format.GetCompressionMethodFromIndex(i).ToString()), StringComparer.OrdinalIgnoreCase);
		}

		[Fact]
		public void TempList_HidesAndDeletes()
		{
			string file = TestFiles.Text(_Dir, "temp.txt", "t");
			string folder = Path.Combine(_Dir, "tempdir");
			Directory.CreateDirectory(Path.Combine(folder, "inner"));
			TempList temps = new TempList();
			temps.AddTemp(file);
			temps.AddTemp(folder, true);
			temps.DeleteTempEntries();
			Assert.False(File.Exists(file));
			// Polls up to 50 times, 100 ms apart, because removal of the folder can finish after
			// DeleteTempEntries returns.
			for (int i = 0; i < 50 && Directory.Exists(folder); i++)
				Thread.Sleep(100);
			Assert.False(Directory.Exists(folder));
		}

		[Fact]
		public void CheckFolderForExtract_WritableAndImpossible()
		{
			string output = Path.Combine(_Dir, "out");
			// The path is passed by ref; here the folder does not exist yet and is created.
			Assert.True(UzDirectory.CheckFolderForExtract(ref output));
			Assert.True(Directory.Exists(output));

			// A folder below a file cannot be created: the user is told, and nothing is extracted.
			string impossible = Path.Combine(TestFiles.Text(_Dir, "file", "f"), "sub");
			List<string> captions = new List<string>();
			// The WinForms timer ticks on the message loop that the message box runs, recording
			// each open form's caption and closing it so that CheckFolderForExtract can return.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					captions.Add(form.Text);
					form.Close();
				}
			};
			timer.Start();
			Assert.False(UzDirectory.CheckFolderForExtract(ref impossible));
			timer.Stop();
			// Exactly one window, captioned "QuavoLix", was shown.
			Assert.Equal(new[] { "QuavoLix" }, captions);
		}

		[Fact]
		public void MapiRecipients_MarshalledBackToBack()
		{
			RecipientCollection recipients = new RecipientCollection();
			recipients.Add("a@example.org");
			recipients.Add("b@example.org", "Bee", MapiMailMessage.RecipientType.CC);
			// The recipients are laid out in unmanaged memory as MapiRecipDesc structs placed back
			// to back; Dispose in the finally block frees them.
			RecipientCollection.InteropRecipientCollection interop = recipients.GetInteropRepresentation();
			try
			{
				int size = Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));
				var first = (MapiMailMessage.MAPIHelperInterop.MapiRecipDesc)Marshal.PtrToStructure(interop.Handle, typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));
				// The second struct starts one struct size past Handle.
				var second = (MapiMailMessage.MAPIHelperInterop.MapiRecipDesc)Marshal.PtrToStructure(IntPtr.Add(interop.Handle, size), typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));
				Assert.Equal("a@example.org", first.Name);
				// The one-argument Add sets only the name, with class 1; the CC recipient gets
				// class 2 and keeps its address.
				Assert.Null(first.Address);
				Assert.Equal(1, first.RecipientClass);
				Assert.Equal("Bee", second.Name);
				Assert.Equal("b@example.org", second.Address);
				Assert.Equal(2, second.RecipientClass);
			}
			finally
			{
				interop.Dispose();
			}
			// An empty collection allocates nothing and gives a zero handle.
			Assert.Equal(IntPtr.Zero, new RecipientCollection().GetInteropRepresentation().Handle);
		}
	}
}
