/*
 * Builds the shell context menu for the current selection and then runs the command the user
 * picks. QueryContextMenu classifies the selection with SelectedEntryTypes. It inserts top-level
 * items and a QuavoLix popup with nested popups, and records each item's command offset in
 * IndexOperations. InvokeCommand later receives that offset from the shell and dispatches through
 * the same map to the launcher methods, so QueryContextMenu must run first. It also sets
 * _ExtractInPath, which ExtractIn reads.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using QuavoLix.CM.ShellExt;
using System.Text;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using QuavoLix.ContextMenu.Properties;
using System.Windows.Forms;

namespace QuavoLix.ContextMenu
{
	public partial class ContextMenuHandler : IContextMenu, IShellExtInit
	{
		/// <summary>
		/// Static, so it survives across handler instances; it holds one HBITMAP that the popup and
		/// submenu items all use.
		/// </summary>
		static IntPtr _MenuIcon;

		int IContextMenu.QueryContextMenu(IntPtr hMenu, uint iMenu, uint idCmdFirst, uint idCmdLast, ContextMenuFlag uFlags)
		{
			// idCmd counts command offsets from idCmdFirst and is also the returned count. The
			// other three counters are insertion positions in the host menu, the QuavoLix popup
			// and the current nested popup. Separators and popups advance a position but take no
			// offset.
			uint idCmd = 0;
			uint idMenu = 0;
			uint idSubMenu = 0;
			uint idSubSubMenu = 0;
			// The offset map is rebuilt on every query, so offsets from an earlier menu cannot
			// dispatch to stale operations.
			IndexOperations.Clear();
			// If the flags include CMF_DEFAULTONLY then we shouldn't do anything.
			if ((uFlags & ContextMenuFlag.CMF_DEFAULTONLY) == 0 && (uFlags & ContextMenuFlag.CMF_VERBSONLY) == 0 && (uFlags & ContextMenuFlag.CMF_NOVERBS) == 0 && (uFlags & ContextMenuFlag.CMF_OPTIMIZEFORINVOKE) == 0)
			{
				// Items are added only when none of the four flags is set; otherwise idCmd stays 0
				// and the menu gains no entries.
				SelectedTypes entryType = SelectedEntryTypes();
				if (entryType != SelectedTypes.None)
				{
					// Before major version 6 the icon is drawn at 12x12 into the top-left of the
					// 16x16 bitmap; the rest keeps the menu background colour.
					Size iconSize = (Environment.OSVersion.Version.Major < 6) ? new Size(12, 12) : new Size(16, 16);
					Bitmap b = new Bitmap(16, 16, PixelFormat.Format24bppRgb);
					using (Graphics g = Graphics.FromImage(b))
					{
						g.InterpolationMode = InterpolationMode.Bicubic;
						// The 24bpp bitmap has no alpha, so it is filled with the menu colour to
						// blend behind the icon.
						g.Clear(SystemColors.Menu);
						g.DrawIcon(Resources.favicon, new Rectangle(0, 0, iconSize.Width, iconSize.Height));
					}
					// The same HBITMAP is attached to every item of every menu. It is made once and
					// kept, because the menus keep using it after this method returns.
					if (_MenuIcon == IntPtr.Zero)
						_MenuIcon = b.GetHbitmap();
					IntPtr menuIcon = _MenuIcon;
					// Top-level items: Files and MultiArchives get a compress-here entry, and
					// OneArchive gets extract-in-path. ISO gets none here. The ExtractInPath
					// target is computed further down in this same call, before any command can be
					// invoked.
					switch (entryType)
					{
						case SelectedTypes.Files:
						case SelectedTypes.MultiArchives:
							// Each item uses position iMenu+idMenu and command id
							// idCmdFirst+idCmd, and the map stores the bare offset. With
							// idCmdFirst 100, this item gets id 100 and offset 0.
							DllImports.InsertItemString(hMenu, iMenu + idMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.FAST_COMPRESS), IntPtr.Zero);
							IndexOperations[idCmd] = Operations.CompressHere;
							idCmd++;
							break;
						case SelectedTypes.OneArchive:							
							DllImports.InsertItemString(hMenu, iMenu + idMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.FAST_EXTRACT), IntPtr.Zero);							
							IndexOperations[idCmd] = Operations.ExtractInPath;
							idCmd++;
							break;
					}
					// MultiArchives therefore gets two top-level items, compress-here and
					// extract-all.
					if (entryType == SelectedTypes.MultiArchives)
					{
						DllImports.InsertItemString(hMenu, iMenu + idMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EXTRACT_ALL), IntPtr.Zero);							
						IndexOperations[idCmd] = Operations.ExtractAll;
						idCmd++;
					}
                    
					DllImports.InsertSeparator(hMenu, iMenu + idMenu++);

					IntPtr subMenu = DllImports.CreatePopupMenu();
					// The popup is inserted and its bitmap set at the same position, and only then
					// is idMenu advanced; incrementing earlier would put the bitmap on the wrong
					// item.
					DllImports.InsertMenu(hMenu, iMenu + idMenu, MenuFlags.MF_BYPOSITION | MenuFlags.MF_POPUP, subMenu, "QuavoLix");
					DllImports.SetMenuItemBitmaps(hMenu, iMenu + idMenu, MF.BYPOSITION, menuIcon, menuIcon);
					idMenu++;

					DllImports.InsertSeparator(hMenu, iMenu + idMenu++);

					// ISO shares the archive submenu but skips Convert to ISO further down.
					if (entryType == SelectedTypes.OneArchive || entryType == SelectedTypes.ISO)
					{
						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.OPEN), menuIcon);
						IndexOperations[idCmd] = Operations.Open;
						idCmd++;

						DllImports.InsertSeparator(subMenu, idSubMenu++);

						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EXTRACT), menuIcon);
						IndexOperations[idCmd] = Operations.Extract;
						idCmd++;

						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EXTRACT_HERE), menuIcon);
						IndexOperations[idCmd] = Operations.ExtractHere;
						idCmd++;
												
						// OneArchive and ISO both imply a single selected path. Everything from
						// the first dot on is dropped, so "C:\d\data.tar.gz" gives "data.tar" and
						// then "data". The label becomes EXTRACT_IN with "data\".
						_ExtractInPath = Path.GetFileNameWithoutExtension(_SelectedFiles[0]);						

						try
						{
							if (_ExtractInPath.Contains("."))
								_ExtractInPath = _ExtractInPath.Substring(0, _ExtractInPath.IndexOf("."));
						}
						catch
						{ }

						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EXTRACT_IN, _ExtractInPath + "\\"), menuIcon);
						IndexOperations[idCmd] = Operations.ExtractInPath;
						idCmd++;

						DllImports.InsertSeparator(subMenu, idSubMenu++);

						// Nested Send popup, filled with its own position counter idSubSubMenu.
						IntPtr subSubMenu = DllImports.CreatePopupMenu();
						DllImports.InsertMenu(subMenu, idSubMenu, MenuFlags.MF_BYPOSITION | MenuFlags.MF_POPUP, subSubMenu, Language.Get(LanguageKeys.SEND));
						DllImports.SetMenuItemBitmaps(subMenu, idSubMenu, MF.BYPOSITION, menuIcon, menuIcon);
						idSubMenu++;

						DllImports.InsertItemString(subSubMenu, idSubSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EMAIL), menuIcon);
						IndexOperations[idCmd] = Operations.Email;
						idCmd++;

						DllImports.InsertItemString(subSubMenu, idSubSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.FTP), menuIcon);
						IndexOperations[idCmd] = Operations.Ftp;
						idCmd++;
						
						if (entryType == SelectedTypes.OneArchive)
						{
							DllImports.InsertSeparator(subMenu, idSubMenu++);

							DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.CONVERT_TO_ISO), menuIcon);
							IndexOperations[idCmd] = Operations.ConvertToIso;
							idCmd++;
						}
					}
					else
					{
						// This branch covers Files and MultiArchives; only MultiArchives gets
						// extract-all first.
						if (entryType == SelectedTypes.MultiArchives)
						{
							DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EXTRACT_ALL), menuIcon);
							IndexOperations[idCmd] = Operations.ExtractAll;
							idCmd++;
							
							DllImports.InsertSeparator(subMenu, idSubMenu++);
						}

						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.COMPRESS), menuIcon);
						IndexOperations[idCmd] = Operations.Compress;
						idCmd++;

						DllImports.InsertItemString(subMenu, idSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.COMPRESS_HERE), menuIcon);
						IndexOperations[idCmd] = Operations.CompressHere;
						idCmd++;

						DllImports.InsertSeparator(subMenu, idSubMenu++);

						IntPtr subSubMenu = DllImports.CreatePopupMenu();
						DllImports.InsertMenu(subMenu, idSubMenu, MenuFlags.MF_BYPOSITION | MenuFlags.MF_POPUP, subSubMenu, Language.Get(LanguageKeys.COMPRESS_AND_SEND));
						DllImports.SetMenuItemBitmaps(subMenu, idSubMenu, MF.BYPOSITION, menuIcon, menuIcon);
						idSubMenu++;

						DllImports.InsertItemString(subSubMenu, idSubSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.EMAIL), menuIcon);
						IndexOperations[idCmd] = Operations.CompressAndEmail;
						idCmd++;

						DllImports.InsertItemString(subSubMenu, idSubSubMenu++, idCmdFirst + idCmd, Language.Get(LanguageKeys.FTP), menuIcon);
						IndexOperations[idCmd] = Operations.CompressAndFtp;
						idCmd++;
					}
					// GetHbitmap made a separate GDI bitmap, so disposing the managed Bitmap
					// leaves _MenuIcon usable.
					b.Dispose();
				}
			}

			// The HRESULT code is the number of offsets used. Files uses offsets 0–4 and returns
			// 5; OneArchive uses 0–7 and returns 8.
			return WinError.MAKE_HRESULT(0, 0, idCmd);
		}

		void IContextMenu.InvokeCommand(IntPtr pici)
		{
			try
			{
				CMINVOKECOMMANDINFO cmi = (CMINVOKECOMMANDINFO)Marshal.PtrToStructure(pici, typeof(CMINVOKECOMMANDINFO));
				uint cmd = 0;
				try
				{
					// A non-zero high word means cmi.verb points to a string verb, which names no
					// command here; otherwise its low word is the command offset.
					if (((long)cmi.verb >> 16) != 0)
						return;
					// The low word is the offset counted from idCmdFirst, matching the keys stored
					// in IndexOperations.
					cmd = (uint)DllImports.LowWord((int)cmi.verb);
				}
				catch
				{
					return;
				}
				// Offsets not registered by the last QueryContextMenu are ignored.
				if (!IndexOperations.ContainsKey(cmd))
					return;

				switch (IndexOperations[cmd])
				{
					case Operations.Open:
						Open();
						break;
					case Operations.CompressHere:
						CompressHere();
						break;
					case Operations.Compress:
						Compress();
						break;
					case Operations.CompressAndEmail:
						CompressAndEmail();
						break;
					case Operations.CompressAndFtp:
						CompressAndFtp();
						break;
					case Operations.Extract:
						Extract();
						break;
					case Operations.ExtractInPath:
						ExtractIn();
						break;
					case Operations.ExtractHere:
						ExtractHere();
						break;
					case Operations.ExtractAll:
						ExtractAll();
						break;
					case Operations.Email:
						Email();
						break;
					case Operations.Ftp:
						Ftp();
						break;
					case Operations.ConvertToIso:
						ConvertToIso();
						break;
				}
			}
			catch (Exception ex)
			{
				// Any failure in a launcher is shown to the user here rather than passed back to
				// the shell.
				MessageBox.Show("Error : " + ex.ToString(), "Error in QuavoLix");				
			}
		}

		void IContextMenu.GetCommandString(UIntPtr idCmd, uint uFlags, IntPtr pReserved, StringBuilder pszName, uint cchMax)
		{

		}
	}
}
