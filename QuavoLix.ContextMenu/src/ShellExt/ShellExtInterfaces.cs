using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QuavoLix.CM.ShellExt
{
	/// <summary>
	/// IShellExtInit: Explorer hands the selection to the handler through it.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214e8-0000-0000-c000-000000000046")]
	public interface IShellExtInit
	{
		void Initialize(IntPtr pidlFolder, IntPtr pDataObj, uint hKeyProgID);
	}

	/// <summary>
	/// IContextMenu: Explorer asks the handler to fill its menu and to run the chosen command.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214e4-0000-0000-c000-000000000046")]
	public interface IContextMenu
	{
		[PreserveSig]
		int QueryContextMenu(IntPtr hMenu, uint iMenu, uint idCmdFirst, uint idCmdLast, ContextMenuFlag uFlags);

		void InvokeCommand(IntPtr pici);

		void GetCommandString(UIntPtr idCmd, uint uFlags, IntPtr pReserved, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, uint cchMax);
	}

	[Flags]
	public enum ContextMenuFlag : uint
	{
		CMF_NORMAL = 0x00000000,
		CMF_DEFAULTONLY = 0x00000001,
		CMF_VERBSONLY = 0x00000002,
		CMF_NOVERBS = 0x00000008,
		CMF_OPTIMIZEFORINVOKE = 0x00000800
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CMINVOKECOMMANDINFO
	{
		public uint cbSize;
		public uint fMask;
		public IntPtr hwnd;
		public IntPtr verb;
		[MarshalAs(UnmanagedType.LPStr)]
		public string parameters;
		[MarshalAs(UnmanagedType.LPStr)]
		public string directory;
		public int nShow;
		public uint dwHotKey;
		public IntPtr hIcon;
	}

	/// <summary>
	/// Standard clipboard formats
	/// </summary>
	public enum CF : uint
	{
		HDROP = 15
	}

	[Flags]
	public enum MenuFlags : uint
	{
		MF_STRING = 0x00000000,
		MF_POPUP = 0x00000010,
		MF_BYPOSITION = 0x00000400,
		MF_SEPARATOR = 0x00000800
	}

	/// <summary>
	/// Flags of SetMenuItemBitmaps
	/// </summary>
	[Flags]
	public enum MF : uint
	{
		BYPOSITION = 0x00000400
	}

	public enum HChangeNotifyEventID : int
	{
		SHCNE_ASSOCCHANGED = 0x08000000
	}

	[Flags]
	public enum HChangeNotifyFlags : uint
	{
		SHCNF_FLUSH = 0x1000,
		SHCNF_FLUSHNOWAIT = 0x3000
	}

	public static class WinError
	{
		public const int E_FAIL = unchecked((int)0x80004005);

		/// <summary>
		/// Builds an HRESULT from its severity, facility and code.
		/// </summary>
		public static int MAKE_HRESULT(uint sev, uint fac, uint code)
		{
			return (int)((sev << 31) | (fac << 16) | code);
		}
	}
}
