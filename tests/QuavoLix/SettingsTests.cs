using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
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
			AppDomain domain = AppDomain.CreateDomain("restart", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(SettingsTests).Assembly.Location) });
			try
			{
				domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("values", string.Join("|",
					UzConfig.Language, UzConfig.Email, UzConfig.EmailSended, UzConfig.StatsId, UzConfig.DefaultCompressionFormatIndex,
					UzConfig.DefaultCompressionLevelIndex, UzConfig.DefaultCompressionMethodIndex, UzConfig.DefaultCompressionPath)));
				return domain.GetData("values");
			}
			finally
			{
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
			Assert.StartsWith("Ita|me@example.org|True|42|", values);
			Assert.EndsWith("|/tmp/out", values);

			UzConfig.SaveOptionsAsync(new Dictionary<string, Dictionary<string, object>>
			{
				{ "Options", new Dictionary<string, object> { { "Language", AvailableLanguages.Eng }, { "DCFI", 2 }, { "DCLI", 3 }, { "DCMI", 1 }, { "CPATH", "/tmp/c" } } }
			});
			Assert.Equal(AvailableLanguages.Eng, UzConfig.Language);
			Assert.Equal(2, UzConfig.DefaultCompressionFormatIndex);
			Assert.Equal("Eng|me@example.org|True|42|2|3|1|/tmp/c", ReadAfterRestart());

			UzConfig.Email = "other@example.org";
			Assert.StartsWith("Eng|other@example.org|False|", (string)ReadAfterRestart());
		}

		[Fact]
		public void Associations_ReadFromRegistryAndSetThroughContextMenu()
		{
			global::QuavoLix.ContextMenu.ContextMenuHandler.RegisterExtensions(new Dictionary<string, bool> { { ".qlxd", true } });
			Registry.ClassesRoot.DeleteSubKeyTree(".qlxe", false);
			Assert.True(UzConfig.GetAssociation(".qlxd"));
			Assert.False(UzConfig.GetAssociation(".qlxe"));
			Assert.False(UzConfig.GetAssociation(".qlxf", true));

			string current = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(SettingsTests).Assembly.Location);
			try
			{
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
		public void Language_EnglishItalianAndErrors()
		{
			UzConfig.Language = AvailableLanguages.Eng;
			Assert.Equal("Cancel", Language.Get(LangKeys.BTN_CANCEL));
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
