/*
 * Tests format detection in ArchiveTypeGetter, the UzTree model built from an archive's entry list
 * or from files on disk, and SevenZipExtractor on input that is not an archive. Inputs come from
 * TestFiles helpers in a folder made by TestFiles.NewFolder. Load shows the order UzTree needs:
 * the entries are read and the extractor disposed first, then StartLoadAsync runs and the test
 * blocks until the finished or error event.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using QuavoLix.Classes;
using SevenZip;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	[Collection("Registry")]
	public class ArchiveTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so this initializer runs once per test.
		/// </summary>
		readonly string _Dir = TestFiles.NewFolder("archive");

		/// <summary>
		/// The second overload below discards correctFile for tests that only need the format.
		/// </summary>
		static OperationFormat Format(string file, out string correctFile)
		{
			return ArchiveTypeGetter.GetFormat(file, out correctFile);
		}

		static OperationFormat Format(string file)
		{
			string correctFile;
			return ArchiveTypeGetter.GetFormat(file, out correctFile);
		}

		[Fact]
		public void GetFormat_FromContent()
		{
			// Detection goes by content, so a zip named ".dat" is still Zip.
			Assert.Equal(OperationFormat.Zip, Format(TestFiles.Zip(_Dir, "zip-named.dat")));
			Assert.Equal(OperationFormat.Tar, Format(TestFiles.Tar(_Dir, "t.tar", false, "Makefile", "b.txt")));
			// A gzipped tar reports Gzip, the outer layer, not Tar.
			Assert.Equal(OperationFormat.Gzip, Format(TestFiles.Tar(_Dir, "t.tar.gz", true, "a.txt")));
			// An ISO that 7-Zip lists is an "other" format; DiscUtils is asked only when it cannot.
			Assert.Equal(OperationFormat.Other, Format(TestFiles.Iso(_Dir)));
		}

		[Fact]
		public void GetFormat_SplitVolumesPickTheFirst()
		{
			// Volume .002 holds the same bytes as .001; passing .002 returns the .001 path in
			// correctFile, and v.zip.x02 is not taken as a volume.
			string first = TestFiles.Zip(_Dir, "v.zip.001");
			File.Copy(first, Path.Combine(_Dir, "v.zip.002"));
			File.WriteAllText(Path.Combine(_Dir, "v.zip.x02"), "not a volume");
			string correctFile;
			Assert.Equal(OperationFormat.Zip, Format(Path.Combine(_Dir, "v.zip.002"), out correctFile));
			Assert.Equal(first, correctFile);

			// A name with regex characters is still matched as written.
			first = TestFiles.Zip(_Dir, "v (1)+.zip.001");
			File.Copy(first, Path.Combine(_Dir, "v (1)+.zip.002"));
			Format(Path.Combine(_Dir, "v (1)+.zip.002"), out correctFile);
			Assert.Equal(first, correctFile);
		}

		[Fact]
		public void GetFormat_MissingNotArchiveAndLocked()
		{
			string correctFile;
			// A missing file gives FILE_NOT_EXISTS; correctFile is not checked in that case.
			Assert.Equal(OperationFormat.FILE_NOT_EXISTS, Format(Path.Combine(_Dir, "none.zip"), out correctFile));
			// Without a signature the extension decides.
			Assert.Equal(OperationFormat.Other, Format(TestFiles.Text(_Dir, "notes.txt", "plain")));
			// Text named .rar reports Rar, and text named .z01 reports Zip.
			Assert.Equal(OperationFormat.Rar, Format(TestFiles.Text(_Dir, "broken.rar", "plain")));
			Assert.Equal(OperationFormat.Zip, Format(TestFiles.Text(_Dir, "broken.z01", "plain")));

			string locked = TestFiles.Zip(_Dir, "locked.zip");
			// Holding the file open with FileShare.None while GetFormat runs makes it return
			// ERROR_SHARE_VIOLATION instead of throwing.
			using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Assert.Equal(OperationFormat.ERROR_SHARE_VIOLATION, Format(locked));
		}

		static UzTree Load(string archive)
		{
			Dictionary<int, ArchiveFileInfo> files;
			// Entries are keyed by ArchiveFileInfo.Index, and the extractor is disposed before
			// loading, so the tree works only from these values.
			using (SevenZipExtractor extractor = new SevenZipExtractor(archive))
				files = extractor.ArchiveFileData.ToDictionary(f => f.Index);
			UzTree tree = new UzTree();
			List<int> percents = new List<int>();
			// LoadError also sets the event, so a failed load ends the wait and fails the next
			// asserts instead of waiting out the full 10 s.
			ManualResetEvent done = new ManualResetEvent(false);
			tree.LoadStatus += (s, e) => percents.Add(e.Percent);
			tree.LoadFinished += (s, e) => done.Set();
			tree.LoadError += (s, e) => done.Set();
			tree.StartLoadAsync(files);
			// The wait is limited to 10 s, and the last reported progress must be 100.
			Assert.True(done.WaitOne(10000));
			Assert.Equal(100, percents.Last());
			return tree;
		}

		[Fact]
		public void UzTree_LoadsFoldersCountsAndSizes()
		{
			UzTree tree = Load(TestFiles.Zip(_Dir));
			// Only top-level names are returned; sorting makes the comparison independent of
			// archive order.
			Assert.Equal(new[] { "docs", "readme.txt", "secret.txt" }, tree.GetAllChildren().Select(n => n.Name).OrderBy(n => n));
			UzTreeNode docs = tree.FindNode("docs");
			Assert.True(docs.IsDirectory);
			// The counts and DirectorySize include deep.txt, which sits under sub; the expected
			// size is the Numbers(2000) length plus 1.
			Assert.Equal(2, docs.ChildrenFiles);
			Assert.Equal(1, docs.ChildrenDirectories);
			Assert.Equal((ulong)(TestFiles.Numbers(2000).Length + 1), docs.DirectorySize);
			UzTreeNode deep = tree.FindNode(@"docs\sub\deep.txt");
			Assert.Equal(@"docs\sub\deep.txt", deep.Path);
			Assert.Equal(".txt", deep.Extension);
			Assert.Same(tree.FindNode(@"docs\sub"), deep.Parent);
			Assert.True(tree.FindNode("secret.txt").File.Encrypted);
			Assert.Null(tree.FindNode(@"docs\none"));
			Assert.Equal(2, docs.GetAllChildrenPath().Count);
			int[] files = { tree.FindNode(@"docs\numbers.txt").File.Index, deep.File.Index };
			// With false, only file indexes are returned: numbers.txt and deep.txt.
			Assert.Equal(files.OrderBy(i => i), docs.GetChildrenIndex(false).OrderBy(i => i));
			// "docs/sub" has no entry of its own in the archive, so it adds no index.
			Assert.Equal(files.OrderBy(i => i), docs.GetChildrenIndex().OrderBy(i => i));
		}

		[Fact]
		public void UzTree_ListsIsoAndLoneGzip()
		{
			UzTree iso = Load(TestFiles.Iso(_Dir));
			Assert.NotNull(iso.FindNode(@"FOLDER\INSIDE.TXT"));
			// ISO names come back in upper case, and FOLDER counts its one file.
			Assert.Equal(1, iso.FindNode("FOLDER").ChildrenFiles);

			UzTree gz = Load(TestFiles.Tar(_Dir, "data.tar.gz", true, "a.txt"));
			// A lone gzip lists one entry, named after the archive without ".gz".
			Assert.Equal("data.tar", gz.GetAllChildren().Single().Name);
		}

		[Fact]
		public void SevenZipExtractor_NotAnArchiveThrows()
		{
			// Plain text named .zip makes the constructor throw; ThrowsAny accepts any exception
			// type.
			Assert.ThrowsAny<System.Exception>(() => new SevenZipExtractor(TestFiles.Text(_Dir, "x.zip", "plain")));
		}

		[Fact]
		public void NewArchive_AddRenameFolderRemove()
		{
			string src = Path.Combine(_Dir, "src");
			Directory.CreateDirectory(Path.Combine(src, "sub"));
			File.WriteAllText(Path.Combine(src, "a.txt"), "12345");
			File.WriteAllText(Path.Combine(src, "sub", "a.txt"), "123");

			UzTree flat = new UzTree();
			// With false, the folders are flattened: the two a.txt files both land at the root,
			// and one of them is renamed "a (1).txt".
			flat.AddVirtualChild(src, false);
			Assert.Equal(new[] { "a (1).txt", "a.txt" }, flat.GetAllChildren().Select(n => n.Name).OrderBy(n => n));

			UzTree tree = new UzTree();
			// With true, src keeps its folders, and each node's VirtualPath points to the file on
			// disk; the size is 5 + 3 = 8 bytes.
			tree.AddVirtualChild(src, true);
			UzTreeNode nested = tree.FindNode(@"src\sub\a.txt");
			Assert.Equal(Path.Combine(src, "sub", "a.txt"), nested.VirtualPath);
			Assert.Equal(2, tree.FindNode("src").ChildrenFiles);
			Assert.Equal(8UL, tree.FindNode("src").DirectorySize);

			// Renaming changes the node's path, so looking it up by the old path returns null.
			tree.RenameVirtualChild(nested, "b.txt");
			Assert.Null(tree.FindNode(@"src\sub\a.txt"));
			Assert.Equal(@"src\sub\b.txt", tree.FindNode(@"src\sub\b.txt").Path);

			// The new folder is placed under the node whose path is given, so src now holds sub
			// and new.
			tree.AddVirtualNewFolder("new", "src");
			Assert.True(tree.FindNode(@"src\new").IsDirectory);
			Assert.Equal(2, tree.FindNode("src").ChildrenDirectories);

			// The node is removed together with a reference to its parent.
			tree.RemoveVirtualChild(tree.FindNode(@"src\new"), tree.FindNode("src"));
			Assert.Null(tree.FindNode(@"src\new"));
		}
	}
}
