using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace QuavoLix.CM.ShellExt
{
	/// <summary>
	/// The Windows shell calls of the handler (user32, shell32, ole32), Unicode.
	/// </summary>
	public static class DllImports
	{
		/// <summary>
		/// The classic Windows path length, in characters, including the terminating null.
		/// </summary>
		public const int MAX_PATH = 260;

		[DllImport("shell32.dll")]
		public static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

		[DllImport("user32.dll")]
		public static extern IntPtr CreatePopupMenu();

		[DllImport("user32.dll", EntryPoint = "InsertMenuW", CharSet = CharSet.Unicode)]
		public static extern bool InsertMenu(IntPtr hMenu, uint uPosition, MenuFlags uFlags, IntPtr uIDNewItem, string lpNewItem);

		[DllImport("user32.dll")]
		public static extern bool SetMenuItemBitmaps(IntPtr hMenu, uint uPosition, MF uFlags, IntPtr hBitmapUnchecked, IntPtr hBitmapChecked);

		[DllImport("shell32.dll", EntryPoint = "DragQueryFileW", CharSet = CharSet.Unicode)]
		public static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder lpszFile, int cch);

		[DllImport("ole32.dll")]
		public static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);

		/// <summary>
		/// Inserts a text item with its command id at a position; the bitmap, when given, is shown
		/// beside it.
		/// </summary>
		public static bool InsertItemString(IntPtr hMenu, uint position, uint id, string text, IntPtr bitmap)
		{
			// MF_STRING is zero, so the only flag set is MF_BYPOSITION. For a non-popup item, the
			// id passed in the IntPtr parameter becomes its command id.
			bool result = InsertMenu(hMenu, position, MenuFlags.MF_BYPOSITION | MenuFlags.MF_STRING, new IntPtr(id), text);
			// The bitmap is set only if the insert succeeded, and at the same position. One handle
			// serves both states, so checking an item does not change its icon.
			if (result && bitmap != IntPtr.Zero)
				SetMenuItemBitmaps(hMenu, position, MF.BYPOSITION, bitmap, bitmap);
			return result;
		}

		public static bool InsertSeparator(IntPtr hMenu, uint position)
		{
			// Separators take no command id and no text.
			return InsertMenu(hMenu, position, MenuFlags.MF_BYPOSITION | MenuFlags.MF_SEPARATOR, IntPtr.Zero, null);
		}

		/// <summary>
		/// For example, 0x00020005 gives 5.
		/// </summary>
		public static int LowWord(int number)
		{
			return number & 0xffff;
		}
	}
}
