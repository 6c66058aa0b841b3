/*
 * Holds the COM identity and shared state of the context-menu handler. It classifies the selected
 * paths against a static table of archive extensions and turns each menu operation into a
 * QuavoLix.exe command line. Each command method reads _SelectedFiles filled by Initialize, and
 * ExtractIn also reads _ExtractInPath set by QueryContextMenu. The executable is started on a
 * separate thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using QuavoLix.CM.ShellExt;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using QuavoLix.ContextMenu.Properties;
using System.Threading;
using System.Windows.Forms;

namespace QuavoLix.ContextMenu
{
	[Guid("8b721984-5c28-4989-b2d0-14474abe1137"), ComVisible(true)]
	public partial class ContextMenuHandler : IContextMenu, IShellExtInit
	{
		const string _Clsid = "{8b721984-5c28-4989-b2d0-14474abe1137}";		
		string _ExtractInPath;
		/// <summary>
		/// Key is a lower-case extension. True entries are associated with QuavoLix by
		/// RegisterExtensions, and false ones are not. Menu classification only tests ContainsKey,
		/// so both count as archives there.
		/// </summary>
		static Dictionary<string, bool> _Patterns;
		static readonly string _QuavoLixPath;
		static readonly string _QuavoLixIconPath;
		List<string> _SelectedFiles;
		
		enum SelectedTypes
		{
			None,
			OneArchive,
			Files,
			MultiArchives,
			ISO,
		}
		
		enum Operations
		{
			Open,
			ExtractHere,
			CompressHere,
			Extract,
			Compress,
			Email,
			Ftp,
			CompressAndEmail,
			CompressAndFtp,
			ExtractInPath,
			ExtractAll,
			ConvertToIso
		}
		
		Dictionary<uint, Operations> IndexOperations = new Dictionary<uint, Operations>(30);
		
		static ContextMenuHandler()
		{
			_Patterns = new Dictionary<string, bool>(1300);
			_QuavoLixPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\QuavoLix.exe";
			_QuavoLixIconPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\QuavoLix.ico";
			
			// Disable single extensions
			foreach (string ext in new string[]{".jar", ".xpi", ".iso", ".rpm", ".hfs", ".dmg", ".cab"})
					_Patterns.Add(ext, false);
			// ".000", ".r00" and ".z00" stand for numbered families; SelectedEntryTypes maps
			// ".042" to ".000", and RegisterExtensions expands each one into its full range.
			foreach (string ext in new string[]{".rar", ".7z", ".tar", ".zip", ".gz", ".bz2", ".xz", ".zipx", ".lzma", ".lzh", ".z", ".tgz", ".000", ".r00", ".z00"})
				_Patterns.Add(ext, true);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ContextMenuHandler()
		{
			_SelectedFiles = new List<string>();
		}

		/// <summary>
		/// Selected entry types
		/// </summary>		
		SelectedTypes SelectedEntryTypes()
		{
			if (_SelectedFiles.Count < 1)
				return SelectedTypes.None;
			else
			{
				bool allFiles = true;
				string strFile;
				foreach (string path in _SelectedFiles)
				{
					strFile = Path.GetExtension(path.ToLowerInvariant());
					
					// For "C:\" the path root equals the path, which marks a drive.
					if (Path.GetPathRoot(path).Equals(path, StringComparison.InvariantCultureIgnoreCase))
						return SelectedTypes.None;

					if (Regex.IsMatch(strFile, @"^\.\d\d\d$"))
						strFile = ".000";
					if (Regex.IsMatch(strFile, @"^\.r\d\d$"))
						strFile = ".r00";
					if (Regex.IsMatch(strFile, @"^\.z\d\d$"))
						strFile = ".z00";

					if (!_Patterns.ContainsKey(strFile))
						allFiles = false;
				}

				if (allFiles)
				{
					if (_SelectedFiles.Count == 1)
					{
						strFile = Path.GetExtension(_SelectedFiles[0].ToLowerInvariant());
						if (strFile.Equals(".iso"))
							return SelectedTypes.ISO;
						else
							return SelectedTypes.OneArchive;
					}
					else
						return SelectedTypes.MultiArchives;
				}
				else
					return SelectedTypes.Files;
			}
		}

		/// <summary>
		/// Selected Files
		/// </summary>		
		string GetFiles()
		{
			string result = "";
			foreach (string file in _SelectedFiles)
			{
				if (!Path.GetPathRoot(file).Equals(file, StringComparison.InvariantCultureIgnoreCase))
					result += " \"" + file + "\"";
			}
			return result;
		}

		/// <summary>
		/// Open
		/// </summary>
		void Open()
		{
			StartQuavoLix(string.Format("\"{0}\"", _SelectedFiles[0]));
		}

		/// <summary>
		/// Compress
		/// </summary>
		void Compress()
		{
			StartQuavoLix(string.Format("-c {0}", GetFiles()));
		}
		
		/// <summary>
		/// Compress & Email
		/// </summary>
		void CompressAndEmail()
		{
			StartQuavoLix(string.Format("-cam {0}", GetFiles()));
		}
		
		/// <summary>
		/// Compress & Ftp
		/// </summary>
		void CompressAndFtp()
		{
			StartQuavoLix(string.Format("-caf {0}", GetFiles()));
		}

		/// <summary>
		/// Compress Here
		/// </summary>
		void CompressHere()
		{
			// The target is the first file's folder with forward slashes. "C:\d\a.txt" gives -cin
			// "C:/d" followed by the file list.
			StartQuavoLix(string.Format("-cin \"{0}\" {1}", Path.GetDirectoryName(_SelectedFiles[0]).Replace("\\", "/"), GetFiles()));
		}

		/// <summary>
		/// Extract
		/// </summary>
		void Extract()
		{
			StartQuavoLix(string.Format("-e \"{0}\"", _SelectedFiles[0]));
		}

		/// <summary>
		/// Extract Here
		/// </summary>
		void ExtractHere()
		{
			StartQuavoLix(string.Format("-eh \"{0}\" \"{1}\"", Path.GetDirectoryName(_SelectedFiles[0]).Replace("\\", "/"), _SelectedFiles[0]));
		}
		
		/// <summary>
		/// Extract All
		/// </summary>
		void ExtractAll()
		{
			StartQuavoLix(string.Format("-ea {0}", GetFiles()));
		}

		/// <summary>
		/// Extract In 
		/// </summary>
		void ExtractIn()
		{
			// "C:\d\data.tar.gz" with _ExtractInPath "data" gives -ein "C:/d\data"
			// "C:\d\data.tar.gz".
			StartQuavoLix(string.Format("-ein \"{0}\\{1}\" \"{2}\"", Path.GetDirectoryName(_SelectedFiles[0]).Replace("\\", "/"), _ExtractInPath, _SelectedFiles[0]));
		}

		/// <summary>
		/// Email
		/// </summary>
		void Email()
		{
			StartQuavoLix(string.Format("-se \"{0}\"", _SelectedFiles[0]));
		}

		/// <summary>
		/// Ftp
		/// </summary>
		void Ftp()
		{
			StartQuavoLix(string.Format("-sf \"{0}\"", _SelectedFiles[0]));
		}
		
		/// <summary>
		/// Convert to Iso
		/// </summary>
		void ConvertToIso()
		{
			StartQuavoLix(string.Format("-ti \"{0}\"", _SelectedFiles[0]));
		}

		/// <summary>
		/// Start QuavoLix
		/// </summary>		
		void StartQuavoLix(string args)
		{
			// The process is started on its own STA thread so InvokeCommand returns without
			// waiting. A foreground thread keeps the host process alive until the start finishes,
			// and start failures are dropped after the arguments are logged.
			Thread th = new Thread(delegate()
			{
				try
				{
					Log.Append("Params: {0}", args);
					Process.Start(_QuavoLixPath, args);
				}
				catch
				{ }
			});
			th.IsBackground = false;
			th.SetApartmentState(ApartmentState.STA);
			th.Start();
		}
	}
}
