using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using QuavoLix.Classes;
using QuavoLix.Classes.Languages;
using Xunit;

namespace QuavoLix.Tests
{
	/// <summary>
	/// The tests that change this machine's settings (QuavoLix.ini, the .zip and .7z associations)
	/// share the "Registry" collection, which keeps them before its first test and puts them back
	/// after its last. The tests run in English. Mono's registry store writes a changed key out on
	/// a timer 3 s later; waiting for those timers here keeps them from firing while Mono shuts the
	/// runner down, which aborts the timer thread as it sorts them and fails the run.
	/// </summary>
	[CollectionDefinition("Registry")]
	public class SavedSettings : IDisposable, ICollectionFixture<SavedSettings>
	{
		static readonly string[] _Keys = { ".zip", ".7z", "QuavoLix.zip", "QuavoLix.7z" };
		readonly string _Ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuavoLix", "QuavoLix.ini");
		readonly byte[] _IniBytes;
		readonly Dictionary<string, Dictionary<string, object>> _Values = new Dictionary<string, Dictionary<string, object>>();

		public SavedSettings()
		{
			_IniBytes = File.Exists(_Ini) ? File.ReadAllBytes(_Ini) : null;
			foreach (string key in _Keys)
				Save(key);
			UzConfig.Language = AvailableLanguages.Eng;
		}

		void Save(string path)
		{
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(path))
			{
				if (key == null)
					return;
				_Values[path] = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
				foreach (string sub in key.GetSubKeyNames())
					Save(path + "\\" + sub);
			}
		}

		public void Dispose()
		{
			IniFile.Flush();
			if (_IniBytes == null)
				File.Delete(_Ini);
			else
				File.WriteAllBytes(_Ini, _IniBytes);
			foreach (string key in _Keys)
				Registry.ClassesRoot.DeleteSubKeyTree(key, false);
			foreach (KeyValuePair<string, Dictionary<string, object>> key in _Values)
				using (RegistryKey created = Registry.ClassesRoot.CreateSubKey(key.Key))
					foreach (KeyValuePair<string, object> value in key.Value)
						created.SetValue(value.Key, value.Value);
			Thread.Sleep(4000);
		}
	}
}
