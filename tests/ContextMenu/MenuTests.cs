/*
 * Builds the shell extension handler for a selection of paths in a temporary folder, counts the
 * items it adds to a popup menu, and checks the command line each item sends. The constructor
 * moves QuavoLix.exe aside and Dispose moves it back, so Invoke reads each command from the log
 * file in the temp folder. Menu must run before Invoke, because Invoke works on the handler that
 * Menu has already initialized and queried.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ExplorerMenu;
using QuavoLix.CM.ShellExt;
using QuavoLix.ContextMenu;
using Xunit;

namespace QuavoLix.Tests.ContextMenu
{
	/// <summary>
	/// The handler driven as Explorer drives it: Initialize with a CF_HDROP data object,
	/// QueryContextMenu, InvokeCommand.
	/// </summary>
	public class MenuTests : IDisposable
	{
		/// <summary>
		/// The folder name contains a space, so every path built from it is quoted in the expected
		/// command lines.
		/// </summary>
		readonly string _Dir = Path.Combine(Path.GetTempPath(), "qlx menu");
		// The handler starts QuavoLix.exe beside it; it is moved away meanwhile, so the tests check
		// the command line that the handler logs and no window opens.
		readonly string _QuavoLix = Path.Combine(Path.GetDirectoryName(typeof(ContextMenuHandler).Assembly.Location), "QuavoLix.exe");

		public MenuTests()
		{
			// The file is moved only if it is present, and Dispose moves it back only if the
			// ".away" copy exists, so a missing executable makes both steps do nothing.
			if (File.Exists(_QuavoLix))
				File.Move(_QuavoLix, _QuavoLix + ".away");
		}

		public void Dispose()
		{
			if (File.Exists(_QuavoLix + ".away"))
				File.Move(_QuavoLix + ".away", _QuavoLix);
		}

		IContextMenu Menu(ContextMenuFlag flags, out int count, params string[] names)
		{
			Directory.CreateDirectory(_Dir);
			ContextMenuHandler handler = new ContextMenuHandler();
			// "/" is passed through unchanged as a root path; any other name is joined to _Dir.
			// Only the folder is created here, not the named files.
			string[] paths = names.Select(n => n == "/" ? n : Path.Combine(_Dir, n)).ToArray();
			((IShellExtInit)handler).Initialize(IntPtr.Zero, Marshal.GetIUnknownForObject(new DropData(paths)), 0);
			// The low 16 bits of the result hold the number of items added; for example, a single
			// .tar.gz gives 8.
			count = ((IContextMenu)handler).QueryContextMenu(DllImports.CreatePopupMenu(), 0, 100, 0x7fff, flags) & 0xffff;
			return handler;
		}

		static string Invoke(IContextMenu menu, uint offset)
		{
			string log = Path.Combine(Path.GetTempPath(), "QuavoLix.log");
			// Records the log's current length so that only lines written after this invoke are
			// searched, which skips the Params lines of earlier commands.
			long start = File.Exists(log) ? new FileInfo(log).Length : 0;
			CMINVOKECOMMANDINFO cmi = new CMINVOKECOMMANDINFO();
			cmi.cbSize = (uint)Marshal.SizeOf(typeof(CMINVOKECOMMANDINFO));
			// The command is given as an integer offset in the pointer field instead of a pointer
			// to a verb string.
			cmi.verb = new IntPtr(offset);
			IntPtr pici = Marshal.AllocHGlobal((int)cmi.cbSize);
			Marshal.StructureToPtr(cmi, pici, false);
			menu.InvokeCommand(pici);
			Marshal.FreeHGlobal(pici);
			// Polls up to 100 times, with Thread.Sleep(50) in the iterator so it runs after each
			// failed check, giving about 5 s in all.
			for (int i = 0; i < 100; i++, Thread.Sleep(50))
			{
				if (!File.Exists(log))
					continue;
				// FileShare.ReadWrite lets the file be opened while the logger may still have it
				// open for writing.
				using (FileStream fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					fs.Seek(start, SeekOrigin.Begin);
					string line = new StreamReader(fs).ReadToEnd().Split('\n').FirstOrDefault(l => l.Contains("Params: "));
					// The 8 skipped characters are the length of "Params: ", and TrimEnd drops the
					// '\r' of a CRLF line ending.
					if (line != null)
						return line.Substring(line.IndexOf("Params: ") + 8).TrimEnd('\r');
				}
			}
			// Null means no command was logged, which the tests expect for an offset past the last
			// command.
			return null;
		}

		[Fact]
		public void OneArchive_MenuAndEveryCommand()
		{
			int count;
			IContextMenu menu = Menu(ContextMenuFlag.CMF_NORMAL, out count, "data.tar.gz");
			// One archive gives 8 items; offset 4 is not invoked, and offset 8 logs nothing.
			Assert.Equal(8, count);
			string file = Path.Combine(_Dir, "data.tar.gz");
			// Offset 0 extracts into a folder named after the archive with both extensions
			// removed: data.tar.gz becomes "data".
			Assert.Equal(string.Format("-ein \"{0}\\data\" \"{1}\"", _Dir, file), Invoke(menu, 0));
			Assert.Equal(string.Format("\"{0}\"", file), Invoke(menu, 1));
			Assert.Equal(string.Format("-e \"{0}\"", file), Invoke(menu, 2));
			// -eh takes the folder that holds the archive, then the archive.
			Assert.Equal(string.Format("-eh \"{0}\" \"{1}\"", _Dir, file), Invoke(menu, 3));
			Assert.Equal(string.Format("-se \"{0}\"", file), Invoke(menu, 5));
			Assert.Equal(string.Format("-sf \"{0}\"", file), Invoke(menu, 6));
			Assert.Equal(string.Format("-ti \"{0}\"", file), Invoke(menu, 7));
			Assert.Null(Invoke(menu, 8));
		}

		[Fact]
		public void SeveralArchives_ExtractAllAndCompress()
		{
			int count;
			IContextMenu menu = Menu(ContextMenuFlag.CMF_NORMAL, out count, "a.zip", "b.r07");
			// Two archives give 7 items, and every command lists both files after the switch.
			Assert.Equal(7, count);
			string files = string.Format(" \"{0}\" \"{1}\"", Path.Combine(_Dir, "a.zip"), Path.Combine(_Dir, "b.r07"));
			// Because files begins with a space, each expected line has two spaces between the
			// switch and the first path.
			Assert.Equal(string.Format("-cin \"{0}\" {1}", _Dir, files), Invoke(menu, 0));
			Assert.Equal("-ea " + files, Invoke(menu, 1));
			Assert.Equal("-c " + files, Invoke(menu, 3));
			Assert.Equal("-cam " + files, Invoke(menu, 5));
			Assert.Equal("-caf " + files, Invoke(menu, 6));
		}

		[Fact]
		public void SelectionTypes_CommandCounts()
		{
			int count;
			Menu(ContextMenuFlag.CMF_NORMAL, out count, "a.zip", "notes.txt");
			// An archive mixed with a non-archive gives 5 items, and one ISO gives 6; a selection
			// that includes "/", or CMF_DEFAULTONLY, gives no items.
			Assert.Equal(5, count);
			Menu(ContextMenuFlag.CMF_NORMAL, out count, "disk.ISO");
			Assert.Equal(6, count);
			Menu(ContextMenuFlag.CMF_NORMAL, out count, "a.zip", "/");
			Assert.Equal(0, count);
			Menu(ContextMenuFlag.CMF_DEFAULTONLY, out count, "a.zip");
			Assert.Equal(0, count);
		}
	}
}
