/*
 * Drives MainWindow the way a user would: it opens an archive, lists and moves through rows,
 * selects rows, extracts, and stages and builds a new archive. Rows are read from the grid's
 * DataSource, so every check sees what the grid is bound to. Opened shows the window, then Listed
 * pumps the message loop until rows appear. Tests that open an archive later call Listed
 * themselves. Archives come from TestFiles, and the Registry collection keeps these tests from
 * running alongside others that change the same machine settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;
using QuavoLix.Ui.Controls;
using SevenZip;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	[Collection("Registry")]
	public class MainWindowTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder.
		/// </summary>
		readonly string _Dir = TestFiles.NewFolder("window");

		static List<GridRow> Rows(MainWindow window)
		{
			// An unbound grid, or a DataSource of another type, gives an empty list, so callers
			// can count rows without a null check.
			return (window.Controls.OfType<UzDataGridView>().Single().DataSource as List<GridRow>) ?? new List<GridRow>();
		}

		/// <summary>
		/// The window on the archive, once its root is listed.
		/// </summary>
		static MainWindow Opened(string archive)
		{
			MainWindow window = new MainWindow(archive);
			window.Show();
			return Listed(window);
		}

		static MainWindow Listed(MainWindow window)
		{
			// Polls at most 200 times at 50 ms, about 10 s, and stops at the first non-empty
			// listing. On timeout the window comes back as it is, and the checks that follow fail
			// instead of hanging.
			for (int i = 0; i < 200 && Rows(window).Count == 0; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return window;
		}

		/// <summary>
		/// Selects the name cells of the rows named, as a click does.
		/// </summary>
		static void Select(MainWindow window, params string[] names)
		{
			UzDataGridView grid = window.Controls.OfType<UzDataGridView>().Single();
			// Clearing first makes the selection exactly the names given. A name that is not
			// listed gives index -1, which the grid indexer rejects.
			grid.ClearSelection();
			foreach (string name in names)
				grid[2, Rows(window).FindIndex(r => r.Name == name)].Selected = true;
		}

		static GridRow Row(MainWindow window, string name)
		{
			// Single throws when no row, or more than one row, has the name, so a test fails at
			// the lookup rather than on the wrong row.
			return Rows(window).Single(r => r.Name == name);
		}

		[Fact]
		public void OpensArchive_ListsRootThenFolder()
		{
			string zip = TestFiles.Zip(_Dir);
			using (MainWindow window = Opened(zip))
			{
				UzDataGridView grid = window.Controls.OfType<UzDataGridView>().Single();
				Func<string[]> names = () => Rows(window).Select(r => r.Name).ToArray();
				Assert.Equal(new[] { "docs", "readme.txt", "secret.txt" }, names());
				Assert.Equal("QuavoLix - a.zip", window.Text);
				Assert.False(grid.Wait);
				// Index 2 is secret.txt, the only entry TestFiles.Zip writes after setting the
				// password.
				Assert.True((grid.DataSource as List<GridRow>)[2].Encrypted);

				// Row 0 is docs. Opening it lists a "Folder up" row first, then sub, which has no
				// zip entry of its own, then numbers.txt.
				window.OpenRow(0);
				Assert.Equal(new[] { "Folder up", "sub", "numbers.txt" }, names());
				Assert.True((grid.DataSource as List<GridRow>)[0].IsDotDot);
				// Opening the "Folder up" row returns to the root.
				window.OpenRow(0);
				Assert.Equal("docs", names()[0]);
			}
		}

		[Fact]
		public void EncryptedNames_OpenWithPasswordOnly()
		{
			string archive = Path.Combine(_Dir, "enc.7z");
			// A 7z with the password secret that holds one file.
			Commands.Compress(archive, new At7z(), 0, UzCompressionMethod.LZMA, 0, "secret", _Dir, new[] { TestFiles.Text(_Dir, "readme.txt", "r") }, p => { });
			using (MainWindow window = new MainWindow(null))
			{
				window.Show();
				// OpenArchive returns null or a message. An empty password gives no message and,
				// as the next checks show, no rows.
				Assert.Null(window.OpenArchive(archive, () => ""));
				Assert.Equal(Language.Get(LangKeys.MSG_WRONG_PASSWORD), window.OpenArchive(archive, () => "bad"));
				Assert.Empty(Rows(window));
				// The right password also returns null, but the rows arrive through the message
				// loop, so Listed waits for them.
				Assert.Null(window.OpenArchive(archive, () => "secret"));
				Assert.Equal(new[] { "readme.txt" }, Rows(Listed(window)).Select(r => r.Name));
			}
		}

		[Fact]
		public void Extract_SelectedFolderThenFile()
		{
			using (MainWindow window = Opened(TestFiles.Zip(_Dir)))
			{
				// The zip has no entry for docs/sub: that folder brings no index of its own.
				Select(window, "docs");
				// Selecting only docs extracts its whole tree, including deep.txt from docs/sub.
				Assert.Equal(Language.Get(LangKeys.PROGRESS_EXTRACTION_FINISHED), window.Extract(Path.Combine(_Dir, "one")));
				Assert.Equal(new[] { "docs/numbers.txt", "docs/sub/deep.txt" }, TestFiles.Files(Path.Combine(_Dir, "one")));
				// Checks that the 2000-line file comes out whole, not just present.
				Assert.Equal(TestFiles.Numbers(2000), File.ReadAllText(Path.Combine(_Dir, "one", "docs", "numbers.txt")));

				Select(window, "readme.txt");
				// With only the file selected, the new folder gets that one file and no folders.
				window.Extract(Path.Combine(_Dir, "two"));
				Assert.Equal(new[] { "readme.txt" }, TestFiles.Files(Path.Combine(_Dir, "two")));
			}
		}

		[Fact]
		public void NewArchive_StagedTreeIsBuilt()
		{
			string src = Path.Combine(_Dir, "src");
			Directory.CreateDirectory(Path.Combine(src, "dir", "sub"));
			Directory.CreateDirectory(Path.Combine(src, "other"));
			TestFiles.Text(src, "a.txt", "12345");
			TestFiles.Text(Path.Combine(src, "dir"), "b.txt", "b");
			TestFiles.Text(Path.Combine(src, "dir", "sub"), "c.txt", "c");
			TestFiles.Text(Path.Combine(src, "other"), "a.txt", "x");
			string zip = Path.Combine(_Dir, "new.zip");
			using (MainWindow window = new MainWindow(null))
			{
				window.Show();
				// NewArchive starts an empty staged tree, and Build writes it out at the end.
				window.NewArchive();
				// Added before PreserveStructure is cleared, dir keeps its tree, so dir/sub and
				// c.txt are staged too.
				Assert.Null(window.Add(new[] { Path.Combine(src, "a.txt"), Path.Combine(src, "dir") }));
				window.PreserveStructure.Checked = false;
				// With PreserveStructure off, only other's file comes in. Its name a.txt clashes
				// with the staged a.txt, so it ends up as "a (1).txt" in the archive.
				Assert.Null(window.Add(new[] { Path.Combine(src, "other") }));
				Assert.Null(window.MakeFolder("made"));
				Assert.Null(window.Rename(Row(window, "a.txt"), "renamed.txt"));
				Assert.Null(window.Rename(Row(window, "dir"), "top"));

				// Removing the last item of a folder recounts it and the folders above.
				window.OpenRow(Rows(window).FindIndex(r => r.Name == "top"));
				window.OpenRow(Rows(window).FindIndex(r => r.Name == "sub"));
				Select(window, "c.txt");
				window.Delete();
				window.OpenRow(0);
				// The "Folder up" row returns to top, where sub now counts 0 files.
				Assert.Equal(0, Row(window, "sub").Files);
				window.OpenRow(0);
				// top counts 1 file, b.txt, and its size of 1 is b.txt's one byte now that c.txt
				// is gone.
				Assert.Equal(1, Row(window, "top").Files);
				Assert.Equal(1UL, Row(window, "top").Size);

				// Build passes the callback a window to fill in: format index 1 and the .zip path.
				// Returning true goes ahead, and Build returns the finished message.
				Assert.Equal(Language.Get(LangKeys.PROGRESS_COMPRESSION_FINISHED), window.Build(w =>
				{
					w.Format.SelectedIndex = 1;
					w.ArchivePath.Text = zip;
					return true;
				}));
			}
			// Backslashes become slashes and names are sorted ordinally, so the check does not
			// depend on how entries are stored. The emptied top/sub stays as an entry.
			using (SevenZipExtractor extractor = new SevenZipExtractor(zip))
				Assert.Equal(new[] { "a (1).txt", "made", "renamed.txt", "top", "top/b.txt", "top/sub" }, extractor.ArchiveFileData.Select(f => f.FileName.Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal));
		}

		[Fact]
		public void NewArchive_NamesItCannotTake()
		{
			using (MainWindow window = new MainWindow(null))
			{
				window.Show();
				window.NewArchive();
				window.MakeFolder("a");
				window.MakeFolder("b");
				// An empty name and a name with ? are both refused with the invalid-name message.
				Assert.Equal(Language.Get(LangKeys.MSG_RENAME_ERROR_INVALID_NAME), window.Rename(Row(window, "a"), ""));
				Assert.Equal(Language.Get(LangKeys.MSG_RENAME_ERROR_INVALID_NAME), window.Rename(Row(window, "a"), "x?y"));
				// Renaming onto a sibling's name and making an existing folder both fail, and the
				// next check shows the tree unchanged.
				Assert.Equal(Language.Get(LangKeys.MSG_RENAME_ERROR_NAME_ALREADY_EXISTS), window.Rename(Row(window, "a"), "b"));
				Assert.Equal(Language.Get(LangKeys.MSG_UNABLE_TO_CREATE_FOLDER), window.MakeFolder("b"));
				Assert.Equal(new[] { "a", "b" }, Rows(window).Select(r => r.Name).OrderBy(n => n));
				// A disk folder named a cannot be added beside the staged folder a.
				Assert.Equal(Language.Get(LangKeys.MSG_UNABLE_TO_ADD_FILES), window.Add(new[] { Directory.CreateDirectory(Path.Combine(_Dir, "a")).FullName }));
			}
		}
	}
}
