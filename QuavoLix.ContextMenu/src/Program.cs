/*
 * Installs and removes the handler and its file associations. Main chooses the actions from its
 * arguments: RegisterAssembly and RegisterServer add the COM class and context-menu keys, and
 * UnregisterAssembly and UnregisterServer remove them. RegisterExtensions and UnregisterExtensions
 * walk an extension table and expand numbered families. For each extension they write or clear a
 * "QuavoLix"+ext ProgID in HKEY_CLASSES_ROOT and remove per-user UserChoice overrides under
 * HKEY_USERS. RefreshExplorer runs last so the shell picks up the changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using QuavoLix.CM.ShellExt;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using QuavoLix.ContextMenu.Properties;
using System.Windows.Forms;

namespace QuavoLix.ContextMenu
{
	public partial class ContextMenuHandler
	{
		/// <summary>
		/// Reset Zip Extension
		/// </summary>		
		static void ResetZip()
		{
			// The delete and the rebuild each have their own try, so a missing key does not stop
			// the rebuild.
			try
			{
				// Delete .zip
				Registry.ClassesRoot.DeleteSubKeyTree(".zip");
			}
			catch
			{ }

			try
			{
				using (RegistryKey rkey = Registry.ClassesRoot.CreateSubKey(".zip", RegistryKeyPermissionCheck.ReadWriteSubTree))
				{
					// Default
					rkey.SetValue("", "CompressedFolder");
					// Add the value DontCompressInPackage to prevent this folder from appearing in the package view in Vista
					rkey.SetValue("DontCompressInPackage", "");
					// Perceived Type
					rkey.SetValue("PerceivedType", "compressed");
					// Content Type
					rkey.SetValue("Content Type", "application/x-zip-compressed");
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Only entries whose value is true are registered. ".000" expands to 1000 extensions,
		/// ".000" to ".999", and ".r00" and ".z00" expand to 100 each.
		/// </summary>
		internal static void RegisterExtensions(Dictionary<string, bool> extensions)
		{
			foreach (KeyValuePair<string, bool> p in extensions)
			{
				if (p.Value == true)
				{
					if (p.Key == ".000")
					{
						// ToString("000") zero-pads, so 7 becomes ".007".
						for (int i = 000; i <= 999; i++)
							RegisterSingleExtension(string.Format(".{0}", i.ToString("000")));
					}
					else if (p.Key == ".r00")
					{
						for (int i = 00; i <= 99; i++)
							RegisterSingleExtension(string.Format(".r{0}", i.ToString("00")));
					}
					else if (p.Key == ".z00")
					{
						for (int i = 00; i <= 99; i++)
							RegisterSingleExtension(string.Format(".z{0}", i.ToString("00")));
					}
					else
						RegisterSingleExtension(p.Key);
				}
			}
		}
		
		/// <summary>
		/// Delete User Choice to change defalut app as QuavoLix.
		/// </summary>
		static void DeleteUserChoice(string ext, bool force=false)
		{
			// Every hive under HKEY_USERS is visited; a profile without a FileExts or ext key is
			// skipped, and an error in one profile does not stop the rest.
			foreach (string profileKey in Registry.Users.GetSubKeyNames())
			{
				using (RegistryKey hCU = Registry.Users.OpenSubKey(profileKey + @"\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\", true))
				{
					if (hCU != null)
					{
						try
						{
							using (RegistryKey hCU_ext = hCU.OpenSubKey(ext, true))
							{
								if (hCU_ext != null)
								{
									if (Array.IndexOf(hCU_ext.GetSubKeyNames(), "UserChoice") > -1)
									{
										// Without force, a UserChoice is removed only when its
										// ProgID is "QuavoLix", each user's checked on its own.
										// With force, it is removed whatever it points to.
										bool remove = force;
										if (!remove)
										{
											using (RegistryKey hCU_ext_uc = hCU_ext.OpenSubKey("UserChoice"))
											{
												// Convert.ToString turns a missing value into an
												// empty string, which never matches.
												string progid = Convert.ToString(hCU_ext_uc.GetValue("Progid"));
												remove = progid.Equals("QuavoLix", StringComparison.InvariantCultureIgnoreCase);
											}
										}

										if (remove)
											hCU_ext.DeleteSubKeyTree("UserChoice");
									}
									hCU_ext.Close();
								}
							}
						}
						catch
						{ }
					}
				}
			}
		}

		/// <summary>
		/// Unregister Single Extension
		/// </summary>
		static void UnregisterSingleExtension(string ext)
		{
			// Reverses RegisterSingleExtension step by step, each step in its own try so one
			// failure does not block the next.
			RegistryKey hKCR = Registry.ClassesRoot;

			try
			{
				hKCR.DeleteSubKeyTree("QuavoLix" + ext);
			}
			catch
			{ }

			try
			{
				using (RegistryKey hKCR_apps = hKCR.OpenSubKey("Applications", true))
				{
					// DeleteSubKeyTree throws ArgumentException when the key is absent, and that
					// case is ignored.
					hKCR_apps.DeleteSubKeyTree("QuavoLix" + ext);					
				}
			}
			catch (ArgumentException) { }
			catch { }

			// ResetZip runs before the default check below. After it, ".zip" already names
			// "CompressedFolder", so that check leaves it alone.
			if (ext.Equals(".zip", StringComparison.InvariantCultureIgnoreCase))
				ResetZip();

			try
			{
				using (RegistryKey hKCR_ext = hKCR.OpenSubKey(ext, true))
				{
					if (hKCR_ext == null)
						return;

					string progid = Convert.ToString(hKCR_ext.GetValue(""));

					// The default value is cleared only when it still names "QuavoLix" + ext, so an
					// association taken over by another program is kept.
					if (progid.Equals("QuavoLix" + ext, StringComparison.InvariantCultureIgnoreCase))
						hKCR_ext.SetValue("", "");
				}
			}
			catch
			{ }

			// Without force, only user choices that point at "QuavoLix" are removed.
			DeleteUserChoice(ext);
		}

		/// <summary>
		/// Register Single Extension
		/// </summary>
		static void RegisterSingleExtension(string ext)
		{
			RegistryKey hKCR = Registry.ClassesRoot;

			try
			{
				using (RegistryKey rkey = hKCR.CreateSubKey("QuavoLix" + ext + "\\DefaultIcon", RegistryKeyPermissionCheck.ReadWriteSubTree))
					rkey.SetValue("", _QuavoLixIconPath);

				using (RegistryKey rkey = hKCR.CreateSubKey("QuavoLix" + ext + "\\shell", RegistryKeyPermissionCheck.ReadWriteSubTree))
					rkey.SetValue("", @"open");

				using (RegistryKey rkey = hKCR.CreateSubKey("QuavoLix" + ext + "\\shell\\open\\command", RegistryKeyPermissionCheck.ReadWriteSubTree))
					rkey.SetValue("", _QuavoLixPath + " \"%1\"");
			}
			catch
			{ }

			try
			{
				using (RegistryKey rkey = hKCR.CreateSubKey("Applications\\QuavoLix" + ext + "\\shell\\open\\command", RegistryKeyPermissionCheck.ReadWriteSubTree))
					rkey.SetValue("", _QuavoLixPath + " \"%1\"");
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			try
			{
				using (RegistryKey rkey = hKCR.CreateSubKey(ext, RegistryKeyPermissionCheck.ReadWriteSubTree))
					rkey.SetValue("", "QuavoLix" + ext);
			}
			catch
			{ }

			foreach (string profileKey in Registry.Users.GetSubKeyNames())
			{
				// Unlike DeleteUserChoice, this removes every user's UserChoice for ext regardless
				// of its target, so the new HKCR association takes effect.
				using (RegistryKey hCU = Registry.Users.OpenSubKey(profileKey + @"\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\", true))
				{
					if (hCU != null)
					{
						try
						{
							// CreateSubKey also creates FileExts\ext when it is missing.
							using (RegistryKey hCU_ext = hCU.CreateSubKey(ext, RegistryKeyPermissionCheck.ReadWriteSubTree))
							{
								if (Array.IndexOf(hCU_ext.GetSubKeyNames(), "UserChoice") > -1)
									hCU_ext.DeleteSubKeyTree("UserChoice");
							}
						}
						catch
						{ }
					}
				}
			}
		}

		

		/// <summary>
		/// Register Server as a COM component
		/// </summary>		
		[ComRegisterFunction]
		static void RegisterServer(string zRegKey)
		{
			try
			{
				RegistryKey rk = Registry.LocalMachine;
				RegistryKey rksub = rk.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved");
				rksub.SetValue(_Clsid, "0QuavoLix");
				rksub.Close();

				rk = Registry.ClassesRoot;

				rksub = rk.CreateSubKey(@"Folder\shellex\ContextMenuHandlers\0QuavoLix");
				rksub.SetValue("", _Clsid);
				rksub.Close();

				rksub = rk.CreateSubKey(@"Directory\shellex\ContextMenuHandlers\0QuavoLix");
				rksub.SetValue("", _Clsid);
				rksub.Close();

				rksub = rk.CreateSubKey(@"*\shellex\ContextMenuHandlers\0QuavoLix");
				rksub.SetValue("", _Clsid);
				rksub.Close();
			}
			catch (Exception e)
			{
				Log.Append("ERROR: {0}", e);
				Console.Error.WriteLine(e.ToString());
			}
		}
		
		/// <summary>
		/// Unregister Extensions
		/// </summary>
		internal static void UnregisterExtensions(Dictionary<string, bool> extensions)
		{
			foreach (KeyValuePair<string, bool> p in extensions)
			{
				if (p.Key == ".000")
				{
					for (int i = 000; i <= 999; i++)
						UnregisterSingleExtension(string.Format(".{0}", i.ToString("000")));
				}
				else if (p.Key == ".r00")
				{
					for (int i = 00; i <= 99; i++)
						UnregisterSingleExtension(string.Format(".r{0}", i.ToString("00")));
				}
				else if (p.Key == ".z00")
				{
					for (int i = 00; i <= 99; i++)
						UnregisterSingleExtension(string.Format(".z{0}", i.ToString("00")));
				}
				else
					UnregisterSingleExtension(p.Key);
			}
		}
		
		/// <summary>
		/// Unregister server
		/// </summary>		
		[ComUnregisterFunction]
		static void UnregisterServer(string zRegKey)
		{
			RegistryKey rk;
			try
			{
				rk = Registry.LocalMachine;
				RegistryKey rkey;

				// HKLM - [Shell Extensions]                    

				rkey = rk.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved", true);
				// DeleteValue throws if the value is absent; the separate try below still removes
				// the handler keys.
				rkey.DeleteValue(_Clsid);
				rkey.Close();
			}
			catch
			{ }

			try
			{
				rk = Registry.ClassesRoot;
				// Unregister context menu handlers
				// A key already missing does not stop the others from being removed.
				rk.DeleteSubKey(@"Folder\shellex\ContextMenuHandlers\0QuavoLix", false);
				rk.DeleteSubKey(@"Directory\shellex\ContextMenuHandlers\0QuavoLix", false);
				rk.DeleteSubKey(@"*\shellex\ContextMenuHandlers\0QuavoLix", false);
			}
			catch
			{ }
		}

		/// <summary>
		/// Register Assembly
		/// </summary>		
		static void RegisterAssembly(Assembly asm, RegistrationServices reg)
		{
			// SetCodeBase records the assembly's file location for COM. RegistrationServices also
			// calls the [ComRegisterFunction] method, so RegisterServer writes the same keys
			// twice.
			reg.RegisterAssembly(asm, AssemblyRegistrationFlags.SetCodeBase);
			RegisterServer("");
		}

		/// <summary>
		/// Unregister an assembly
		/// </summary>		
		static void UnregisterAssembly(Assembly asm, RegistrationServices reg)
		{
			reg.UnregisterAssembly(asm);
			UnregisterServer("");
		}

		/// <summary>
		/// Refresh Explorer to apply changes
		/// </summary>
		static void RefreshExplorer(bool restart=false)
		{
			try
			{
				// With restart, SHCNF_FLUSH waits for the association notice to be handled before
				// the shell processes are killed; otherwise the notice is sent without waiting.
				DllImports.SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, restart?HChangeNotifyFlags.SHCNF_FLUSH:HChangeNotifyFlags.SHCNF_FLUSHNOWAIT, IntPtr.Zero, IntPtr.Zero);
			}
			catch
			{ }

			if (restart)
			{
				// Relaunching Explorer
				try
				{
					// Every process named explorer is killed; this method starts no replacement.
					var procs = Process.GetProcessesByName("explorer");
					foreach (Process proc in procs)
					{
						try
						{
							proc.Kill();
						}
						catch
						{ }
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Application entry
		/// </summary>
		public static int Main(string[] args)
		{
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				RegistrationServices reg = new RegistrationServices();

				Log.Append("Main params '{0}'", string.Join(",", args));
				if (args.Length == 0)
				{
					// Install
					RegisterAssembly(asm, reg);
					RegisterExtensions(_Patterns);
					RefreshExplorer();
				}
				else if (args.Length == 1)
				{
					string param = args[0].Replace('-', '/').ToLowerInvariant();
					switch (param)
					{
						case "/ur":
							// Unregister context menu
							UnregisterAssembly(asm, reg);
							RefreshExplorer(true);
							break;
						case "/u":
							// Unregister context menu
							UnregisterAssembly(asm, reg);
							UnregisterExtensions(_Patterns);
							RefreshExplorer(true);
							break;
						case "/e":
							RegisterExtensions(_Patterns);
							RefreshExplorer();
							break;
						case "/r":
							RegisterAssembly(asm, reg);
							RefreshExplorer();
							break;
						default:
							Log.Append("Invalid option {0}", args[0]);
							Console.WriteLine("Invalid option!");
							return 87;
					}
				}
				else if (args.Length > 1)
				{
					// "/rrr" is matched exactly, without the '-' mapping or case folding.
					if (args[0] == "/rrr")
					{
						Dictionary<string, bool> valid = new Dictionary<string, bool>();
						Dictionary<string, bool> invalid = new Dictionary<string, bool>();
						string [] parts;
						string ext;
						bool enabled;
						for (int i = 1; i < args.Length; i++)
						{
							try
							{
								// Each argument is "ext:bool", such as ".rar:true" or
								// ".cab:False". A missing colon, an unparsable value or a
								// duplicate throws and that argument is skipped.
								parts = args[i].Split(':');
								ext = parts[0];
								enabled = Convert.ToBoolean(parts[1]);
								if (enabled)
									valid.Add(ext, true);
								else
									invalid.Add(ext, true);
							}
							catch
							{ }
						}
						// Removal runs before registration, so ".rar:false .rar:true" leaves
						// ".rar" registered.
						UnregisterExtensions(invalid);
						RegisterExtensions(valid);
						RefreshExplorer();
					}
					else
					{
						Log.Append("Invalid option {0}", args[0]);
						Console.WriteLine("Invalid option!");
						return 87;
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				Log.Append("An exception was thrown: {0}", ex);
				Console.WriteLine("An exception was thrown : " + ex);
				// Any uncaught failure during install or removal gives exit code 1 after logging.
				return 1;
			}
		}
	}
}
