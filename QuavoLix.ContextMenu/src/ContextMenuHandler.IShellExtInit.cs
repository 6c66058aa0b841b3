/*
 * Receives the shell's selection before the menu is built. It reads the selected paths from the
 * data object in CF_HDROP form and stores them in _SelectedFiles, which QueryContextMenu and every
 * command method use. Any failure, including an empty selection, surfaces as an E_FAIL exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using QuavoLix.CM.ShellExt;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using QuavoLix.ContextMenu.Properties;

namespace QuavoLix.ContextMenu
{
	public partial class ContextMenuHandler : IContextMenu, IShellExtInit
	{
		void IShellExtInit.Initialize(IntPtr pidlFolder, IntPtr pDataObj, uint hKeyProgID)
		{
			if (pDataObj == IntPtr.Zero)
				Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);

			// Requests the file-drop list as an HGLOBAL for the whole content, the form
			// DragQueryFile reads.
			FORMATETC fe = new FORMATETC();
			fe.cfFormat = (short)CF.HDROP;
			fe.ptd = IntPtr.Zero;
			fe.dwAspect = DVASPECT.DVASPECT_CONTENT;
			fe.lindex = -1;
			fe.tymed = TYMED.TYMED_HGLOBAL;
			STGMEDIUM stg = new STGMEDIUM();

			IDataObject dataObject = (IDataObject)Marshal.GetObjectForIUnknown(pDataObj);
			dataObject.GetData(ref fe, out stg);

			//  Get a pointer to the actual data.
			try
			{
				IntPtr data = stg.unionmember;

				// Make sure the data is not empty.
				if (data == IntPtr.Zero)
					Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);

				// Determine how many files are involved in this operation.
				uint numFiles = DllImports.DragQueryFile(data, UInt32.MaxValue, null, 0);

				// enumerate the selected files and store their paths which wil be utilized later
				if (numFiles == 1)
				{
					StringBuilder fileName = new StringBuilder(DllImports.MAX_PATH);
					// A zero length means the name could not be read, which aborts the whole
					// initialization.
					if (0 == DllImports.DragQueryFile(data, 0, fileName, fileName.Capacity))
						Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);
					_SelectedFiles.Clear();
					_SelectedFiles.Add(fileName.ToString());
				}
				else if (numFiles != 0)
				{
					List<string> selectedFiles = new List<string>();
					StringBuilder fileName = new StringBuilder(DllImports.MAX_PATH);
					for (uint i = 0; i < numFiles; i++)
					{
						// In a multi-selection an unreadable entry is skipped, and only an empty
						// result fails.
						if (0 == DllImports.DragQueryFile(data, i, fileName, fileName.Capacity))
							continue;
						selectedFiles.Add(fileName.ToString());
					}
					_SelectedFiles.Clear();
					// The old list is replaced only after collection finishes.
					_SelectedFiles = selectedFiles;
					if (selectedFiles.Count == 0)
						Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);
				}
				else // invalid number of files
					Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);
			}
			catch
			{
				// Any exception, including the E_FAIL thrown above, is reported as a fresh E_FAIL.
				Marshal.ThrowExceptionForHR((int)WinError.E_FAIL);
			}
			finally
			{
				// The medium from GetData is released whether or not reading succeeded.
				DllImports.ReleaseStgMedium(ref stg);
			}
		}
	}
}
