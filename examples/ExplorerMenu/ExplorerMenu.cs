using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using QuavoLix.CM.ShellExt;
using QuavoLix.ContextMenu;

namespace ExplorerMenu
{
	/// <summary>
	/// Explorer's part for the right-click menu: hands the paths to ContextMenuHandler in a CF_HDROP
	/// data object, lets it fill a menu and invokes the command offset given.
	/// Usage: ExplorerMenu.exe [offset] path...
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			uint offset = 0;
			bool invoke = args.Length > 1 && uint.TryParse(args[0], out offset);
			string[] paths = new string[args.Length - (invoke ? 1 : 0)];
			Array.Copy(args, invoke ? 1 : 0, paths, 0, paths.Length);

			ContextMenuHandler handler = new ContextMenuHandler();
			IntPtr dataObject = Marshal.GetIUnknownForObject(new DropData(paths));
			((IShellExtInit)handler).Initialize(IntPtr.Zero, dataObject, 0);

			int hr = ((IContextMenu)handler).QueryContextMenu(DllImports.CreatePopupMenu(), 0, 0, 0x7fff, ContextMenuFlag.CMF_NORMAL);
			Console.WriteLine("commands: {0}", hr & 0xffff);

			if (invoke)
			{
				CMINVOKECOMMANDINFO cmi = new CMINVOKECOMMANDINFO();
				cmi.cbSize = (uint)Marshal.SizeOf(typeof(CMINVOKECOMMANDINFO));
				cmi.verb = new IntPtr(offset);
				IntPtr pici = Marshal.AllocHGlobal((int)cmi.cbSize);
				Marshal.StructureToPtr(cmi, pici, false);
				((IContextMenu)handler).InvokeCommand(pici);
				Marshal.FreeHGlobal(pici);
			}
			return 0;
		}
	}

	/// <summary>
	/// The selection as Explorer gives it: a DROPFILES block of wide paths in an HGLOBAL.
	/// </summary>
	public class DropData : IDataObject
	{
		readonly string[] _Paths;

		public DropData(string[] paths)
		{
			_Paths = paths;
		}

		public void GetData(ref FORMATETC format, out STGMEDIUM medium)
		{
			if (format.cfFormat != (short)CF.HDROP || format.tymed != TYMED.TYMED_HGLOBAL)
				Marshal.ThrowExceptionForHR(unchecked((int)0x80040064)); // DV_E_FORMATETC
			// DROPFILES: pFiles, pt.x, pt.y, fNC, fWide, then the paths, each null-ended, and a null.
			byte[] files = Encoding.Unicode.GetBytes(string.Join("\0", _Paths) + "\0\0");
			IntPtr block = Marshal.AllocHGlobal(20 + files.Length);
			Marshal.Copy(new int[] { 20, 0, 0, 0, 1 }, 0, block, 5);
			Marshal.Copy(files, 0, block + 20, files.Length);
			medium = new STGMEDIUM();
			medium.tymed = TYMED.TYMED_HGLOBAL;
			medium.unionmember = block;
		}

		public void GetDataHere(ref FORMATETC format, ref STGMEDIUM medium) { throw new NotImplementedException(); }
		public int QueryGetData(ref FORMATETC format) { return format.cfFormat == (short)CF.HDROP ? 0 : 1; }
		public int GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut) { throw new NotImplementedException(); }
		public void SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release) { throw new NotImplementedException(); }
		public IEnumFORMATETC EnumFormatEtc(DATADIR direction) { throw new NotImplementedException(); }
		public int DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection) { throw new NotImplementedException(); }
		public void DUnadvise(int connection) { throw new NotImplementedException(); }
		public int EnumDAdvise(out IEnumSTATDATA enumAdvise) { throw new NotImplementedException(); }
	}
}
