/*
 * Checks that settings persist and take effect. UzConfig values are read back in a fresh
 * application domain, associations round-trip through the registry and the context-menu handler,
 * the options window saves what it shows, and language lookups fall back to key names.
 * ReadAfterRestart flushes IniFile first, because statics are per domain, so the new domain loads
 * UzConfig again from what was written. Tests that set associations move the current directory to
 * the test assembly's folder and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using QuavoLix.Classes.UzCompressorValues;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	[Collection("Registry")]
	public class SettingsTests
	{
		/// <summary>
		/// Reads the settings in a new application domain, as QuavoLix does at its next start.
		/// </summary>
		static object ReadAfterRestart()
		{
			IniFile.Flush();
			// ApplicationBase is the test assembly's folder, so the new domain can load this
			// assembly and QuavoLix.
			AppDomain domain = AppDomain.CreateDomain("restart", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(SettingsTests).Assembly.Location) });
			try
			{
				// The lambda runs inside the new domain, reads every value there, and passes them
				// back as one |-joined string, which can cross the domain boundary.
				domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("values", string.Join("|",
					UzConfig.Language, UzConfig.Email, UzConfig.EmailSended, UzConfig.StatsId, UzConfig.DefaultCompressionFormatIndex,
					UzConfig.DefaultCompressionLevelIndex, UzConfig.DefaultCompressionMethodIndex, UzConfig.DefaultCompressionPath)));
				return domain.GetData("values");
			}
			finally
			{
				// Unloading drops that domain's copy of UzConfig, so each call starts fresh.
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void UzConfig_ValuesSurviveARestart()
		{
			UzConfig.Init();
			UzConfig.Email = "me@example.org";
			UzConfig.EmailSended = true;
			UzConfig.StatsId = "42";
			UzConfig.Language = AvailableLanguages.Ita;
			UzConfig.DefaultCompressionPath = "/tmp/out";
			string values = (string)ReadAfterRestart();
			// Values set through properties are read back after a restart. The three index fields
			// between StatsId and the path are not checked here.
			Assert.StartsWith("Ita|me@example.org|True|42|", values);
			Assert.EndsWith("|/tmp/out", values);

			// Takes section-to-key-to-value maps. DCFI, DCLI and DCMI set the format, level and
			// method indexes, and the checks right after pass without waiting.
			UzConfig.SaveOptionsAsync(new Dictionary<string, Dictionary<string, object>>
			{
				{ "Options", new Dictionary<string, object> { { "Language", AvailableLanguages.Eng }, { "DCFI", 2 }, { "DCLI", 3 }, { "DCMI", 1 }, { "CPATH", "/tmp/c" } } }
			});
			Assert.Equal(AvailableLanguages.Eng, UzConfig.Language);
			Assert.Equal(2, UzConfig.DefaultCompressionFormatIndex);
			Assert.Equal("Eng|me@example.org|True|42|2|3|1|/tmp/c", ReadAfterRestart());

			UzConfig.Email = "other@example.org";
			// Changing the email resets EmailSended, so it reads False after a restart.
			Assert.StartsWith("Eng|other@example.org|False|", (string)ReadAfterRestart());
		}

		[Fact]
		public void Associations_ReadFromRegistryAndSetThroughContextMenu()
		{
			// Gives one associated test extension, .qlxd, and one with no key at all, .qlxe.
			global::QuavoLix.ContextMenu.ContextMenuHandler.RegisterExtensions(new Dictionary<string, bool> { { ".qlxd", true } });
			Registry.ClassesRoot.DeleteSubKeyTree(".qlxe", false);
			Assert.True(UzConfig.GetAssociation(".qlxd"));
			Assert.False(UzConfig.GetAssociation(".qlxe"));
			// An extension with no key gives false when the second argument is true as well.
			Assert.False(UzConfig.GetAssociation(".qlxf", true));

			string current = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(SettingsTests).Assembly.Location);
			try
			{
				// Flags are the strings "True" and "False", one per extension.
				UzConfig.SetAssociations(new Dictionary<string, string> { { ".qlxd", "False" }, { ".qlxe", "True" } });
			}
			finally
			{
				Environment.CurrentDirectory = current;
			}
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(".qlxe"))
				Assert.Equal("QuavoLix.qlxe", key.GetValue(""));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("QuavoLix.qlxd"));
			Assert.True(UzConfig.GetAssociation(".qlxe", true));
			Assert.False(UzConfig.GetAssociation(".qlxd", true));
		}

		[Fact]
		public void OptionsWindow_OkSavesValuesAndChangedAssociations()
		{
			string log = Path.Combine(Path.GetTempPath(), "QuavoLix.log");
			// Only the log past its starting length is searched, so lines from earlier runs do not
			// count.
			long start = File.Exists(log) ? new FileInfo(log).Length : 0;
			string folder = TestFiles.NewFolder("options");
			string current = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(SettingsTests).Assembly.Location);
			try
			{
				bool zip, sevenZip;
				using (OptionsWindow window = new OptionsWindow())
				{
					// The current states are read and then flipped, so both associations change
					// whatever the machine had.
					zip = window.Associations[".zip"].Checked;
					sevenZip = window.Associations[".7z"].Checked;
					window.Lang.SelectedIndex = 1;
					window.Folder.Text = folder;
					window.Format.SelectedIndex = 1;
					// Choosing format 1 refills the level list with the zip format's levels.
					Assert.Equal(new AtZip().CompressionLevels(), window.Level.Items.Cast<string>());
					window.Level.SelectedIndex = 1;
					window.Method.SelectedIndex = 1;
					window.Associations[".zip"].Checked = !zip;
					window.Associations[".7z"].Checked = !sevenZip;
					window.Save();
				}
				// Flushing puts what Save wrote into the ini file on disk before it is read.
				IniFile.Flush();
				string ini = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuavoLix", "QuavoLix.ini"));
				foreach (string line in new[] { "Language=Ita", "CPATH=" + folder, "DCFI=1", "DCLI=1", "DCMI=1" })
					Assert.Contains(line, ini);
				Assert.Equal(AvailableLanguages.Ita, UzConfig.Language);
				// Saving switches the interface language at once, so the cancel label now reads in
				// Italian.
				Assert.Equal("Annulla", Language.Get(LangKeys.BTN_CANCEL));
				Assert.Equal(folder, UzConfig.DefaultCompressionPath);

				// FileShare.ReadWrite lets the log be read while it may still be open for writing.
				using (FileStream fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					fs.Seek(start, SeekOrigin.Begin);
					// The log must show /rrr followed by .7z and .zip with their flipped states.
					Assert.Contains(string.Format("Main params '/rrr,.7z:{0},.zip:{1}'", !sevenZip, !zip), new StreamReader(fs).ReadToEnd());
				}
				Assert.Equal(!zip, UzConfig.GetAssociation(".zip", true));
			}
			finally
			{
				Environment.CurrentDirectory = current;
				// Restores English for the tests that follow.
				UzConfig.Language = AvailableLanguages.Eng;
			}
		}

		[Fact]
		public void Language_EnglishItalianAndErrors()
		{
			UzConfig.Language = AvailableLanguages.Eng;
			Assert.Equal("Cancel", Language.Get(LangKeys.BTN_CANCEL));
			// The placeholder is filled with the archive name, matching the window title.
			Assert.Equal("QuavoLix - a.zip", Language.Get(LangKeys.APP_TITLE_2, "a.zip"));
			UzConfig.Language = AvailableLanguages.Ita;
			Assert.Equal("Annulla", Language.Get(LangKeys.BTN_CANCEL));
			// A key with no text, or a text whose placeholders are not filled, gives the key name.
			Assert.Equal("9999", Language.Get((LangKeys)9999));
			Assert.Equal("SPLASH_TERMS1", Language.Get(LangKeys.SPLASH_TERMS1, "only one"));
			UzConfig.Language = AvailableLanguages.Eng;
			// Every key is in both languages, so no question is asked.
			Language.TestLanguage();
		}
	}
}
