/*
 * Builds the inputs the window tests use: temp folders, a zip with a folder tree and one encrypted
 * entry, tars that can be gzipped, a Joliet ISO and plain text files. Contents are ASCII and
 * mostly come from Numbers, so sizes and text are predictable. Files gives a folder's contents as
 * sorted relative paths to compare with expected arrays.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DiscUtils.Iso9660;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;

namespace QuavoLix.Tests.QuavoLix
{
	/// <summary>
	/// Makes the archives the tests read, in a fresh folder per test class.
	/// </summary>
	static class TestFiles
	{
		internal static string NewFolder(string name)
		{
			// Eight hex characters of a new GUID keep folders apart across runs and instances, all
			// under qlx-tests in the temp folder.
			string dir = Path.Combine(Path.GetTempPath(), "qlx-tests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// readme.txt, docs/ (numbers.txt, sub/deep.txt) and secret.txt encrypted.
		/// </summary>
		internal static string Zip(string dir, string name = "a.zip")
		{
			string path = Path.Combine(dir, name);
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
			{
				Add(zip, "readme.txt", "hello");
				// docs/ gets a folder entry but docs/sub does not, so sub exists only through its
				// file's path.
				zip.PutNextEntry(new ZipEntry("docs/"));
				Add(zip, "docs/numbers.txt", Numbers(2000));
				Add(zip, "docs/sub/deep.txt", "x");
				// SharpZipLib encrypts the entries added after Password is set, here only
				// secret.txt.
				zip.Password = "secret";
				Add(zip, "secret.txt", "s");
			}
			return path;
		}

		static void Add(ZipOutputStream zip, string name, string text)
		{
			zip.PutNextEntry(new ZipEntry(name));
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			zip.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Numbers(3) gives "1\n2\n3\n": one number per line, with a trailing newline.
		/// </summary>
		internal static string Numbers(int count)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 1; i <= count; i++)
				sb.Append(i).Append('\n');
			return sb.ToString();
		}

		/// <summary>
		/// A tar of the given names, each holding a list of numbers; gzipped when gzip.
		/// </summary>
		internal static string Tar(string dir, string name, bool gzip, params string[] entries)
		{
			string path = Path.Combine(dir, name);
			// With gzip, the tar writes through a gzip stream over the file. The using blocks
			// close inner to outer, so the tar finishes before the gzip.
			using (Stream file = File.Create(path))
			using (Stream output = gzip ? (Stream)new GZipOutputStream(file) : file)
			using (TarOutputStream tar = new TarOutputStream(output, Encoding.ASCII))
				foreach (string entry in entries)
				{
					// Every entry gets the same 300-line body.
					byte[] bytes = Encoding.ASCII.GetBytes(Numbers(300));
					TarEntry te = TarEntry.CreateTarEntry(entry);
					// Size goes into the tar header, so it must be set before PutNextEntry.
					te.Size = bytes.Length;
					tar.PutNextEntry(te);
					tar.Write(bytes, 0, bytes.Length);
					tar.CloseEntry();
				}
			return path;
		}

		internal static string Iso(string dir)
		{
			string path = Path.Combine(dir, "disk.iso");
			// The tree is FOLDER/INSIDE.TXT and TOP.TXT, with Joliet names turned on.
			CDBuilder builder = new CDBuilder { UseJoliet = true, VolumeIdentifier = "QLX" };
			builder.AddDirectory("FOLDER");
			builder.AddFile(@"FOLDER\INSIDE.TXT", Encoding.ASCII.GetBytes("inside"));
			builder.AddFile("TOP.TXT", Encoding.ASCII.GetBytes(Numbers(100)));
			builder.Build(path);
			return path;
		}

		/// <summary>
		/// The files under dir, by their paths from there.
		/// </summary>
		internal static string[] Files(string dir)
		{
			// Substring drops dir and one separator, so dir must not end with a separator.
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f).ToArray();
		}

		internal static string Text(string dir, string name, string text)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, text);
			return path;
		}
	}
}
