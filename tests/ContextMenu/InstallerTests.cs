/*
 * Runs the context-menu installer's command-line entry and its register and unregister methods
 * against HKEY_CLASSES_ROOT, then reads back the keys and default values they leave. The
 * constructor deletes each test extension's key and its QuavoLix-prefixed class key, so every test
 * starts with those keys absent. The Registry collection stops these tests from running in
 * parallel with the other classes in that collection, which use the same registry keys.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using QuavoLix.ContextMenu;
using Xunit;

namespace QuavoLix.Tests.ContextMenu
{
	[Collection("Registry")]
	public class InstallerTests
	{
		public InstallerTests()
		{
			foreach (string ext in new[] { ".qlxa", ".qlxb", ".qlxc" })
			{
				// Passing false makes DeleteSubKeyTree do nothing when the key is absent, so a
				// first run and a rerun both work.
				Registry.ClassesRoot.DeleteSubKeyTree(ext, false);
				Registry.ClassesRoot.DeleteSubKeyTree("QuavoLix" + ext, false);
			}
		}

		/// <summary>
		/// Returns null when the key is missing and the key's unnamed default value otherwise, so
		/// the tests can tell a removed key from a key whose default is empty.
		/// </summary>
		static string Default(string key)
		{
			using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(key))
				return k == null ? null : (string)k.GetValue("");
		}

		[Fact]
		public void Rrr_RemovesDisabledThenWritesEnabled()
		{
			// /rrr is followed by "extension:bool" arguments; an enabled extension points its
			// default at the QuavoLix.ext class, whose open command ends with the quoted
			// executable.
			Assert.Equal(0, ContextMenuHandler.Main(new[] { "/rrr", ".qlxa:true", ".qlxb:true" }));
			Assert.Equal("QuavoLix.qlxa", Default(".qlxa"));
			Assert.EndsWith("QuavoLix.exe \"%1\"", Default(@"QuavoLix.qlxa\shell\open\command"));

			// The second run disables .qlxb and adds an argument with no colon, yet still returns
			// 0. The .qlxb class key is deleted, the .qlxb key itself remains with an empty
			// default, and .qlxa is left as it was.
			Assert.Equal(0, ContextMenuHandler.Main(new[] { "/rrr", ".qlxa:true", ".qlxb:false", "bad" }));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("QuavoLix.qlxb"));
			Assert.Equal("", Default(".qlxb"));
			Assert.Equal("QuavoLix.qlxa", Default(".qlxa"));
		}

		[Fact]
		public void InvalidOption_Returns87()
		{
			// An unknown switch gives 87, whether or not extension arguments follow it.
			Assert.Equal(87, ContextMenuHandler.Main(new[] { "/x" }));
			Assert.Equal(87, ContextMenuHandler.Main(new[] { "/x", ".zip:true" }));
		}

		[Fact]
		public void Install_ExceptionGivesExitCode1()
		{
			// Mono's RegistrationServices throws NotImplementedException.
			Assert.Equal(1, ContextMenuHandler.Main(new string[0]));
		}

		[Fact]
		public void VolumeKeys_ExpandAndFalseEntriesOnlyUnregister()
		{
			// Enabling .r00 also registers the other numbered volume extensions, as the .r99 check
			// shows; an entry set to false is not written at all.
			ContextMenuHandler.RegisterExtensions(new Dictionary<string, bool> { { ".r00", true }, { ".qlxc", false } });
			Assert.Equal("QuavoLix.r00", Default(".r00"));
			Assert.Equal("QuavoLix.r99", Default(".r99"));
			Assert.Null(Default(".qlxc"));

			ContextMenuHandler.RegisterExtensions(new Dictionary<string, bool> { { ".qlxc", true } });
			// Unregistering removes every volume class key, with .r42 as the sample, and also
			// removes an entry marked false, such as .qlxc.
			ContextMenuHandler.UnregisterExtensions(new Dictionary<string, bool> { { ".r00", true }, { ".qlxc", false } });
			Assert.Null(Registry.ClassesRoot.OpenSubKey("QuavoLix.r42"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("QuavoLix.qlxc"));
		}

		[Fact]
		public void UnregisterZip_ResetsCompressedFolder()
		{
			ContextMenuHandler.Main(new[] { "/rrr", ".zip:true", ".7z:true" });
			Assert.Equal("QuavoLix.zip", Default(".zip"));
			// Disabling .zip puts back the compressed-folder default, perceived type and content
			// type instead of leaving an empty default, as the three values read below show.
			ContextMenuHandler.Main(new[] { "/rrr", ".zip:false", ".7z:true" });
			using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(".zip"))
			{
				Assert.Equal("CompressedFolder", k.GetValue(""));
				Assert.Equal("compressed", k.GetValue("PerceivedType"));
				Assert.Equal("application/x-zip-compressed", k.GetValue("Content Type"));
			}
		}
	}
}
