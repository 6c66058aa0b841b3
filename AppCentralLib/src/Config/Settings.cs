using System;
using System.ComponentModel;
using System.IO;
using AppCentralLib.Utils;

namespace AppCentralLib.Config
{
	/// <summary>
	/// A settings file holding a SettingsDict as JSON, loaded when it exists.
	/// </summary>
	public class Settings
	{
		private readonly string _Path;
		private readonly SettingsDict _Dict = new SettingsDict ();
		private readonly object _Lock = new object ();

		internal Settings(string path)
		{
			_Path = path;
			try {
				if (File.Exists (path))
					_Dict.Load (JSONParser.ParseJSON (File.ReadAllText (path)));
			} catch (Exception e) {
				Log.Append ("Settings {0} not read: {1}", path, e.Message);
			}
		}

		/// <summary>
		/// The value stored under the key; the type's default when missing ("" for strings).
		/// </summary>
		public T GetValue<T>(string key)
		{
			string value;
			lock (_Lock)
				value = _Dict.Get (key);
			if (string.IsNullOrEmpty (value))
				return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
			return (T)TypeDescriptor.GetConverter (typeof(T)).ConvertFromInvariantString (value);
		}

		/// <summary>
		/// Stores the value, writing the file when save is true.
		/// </summary>
		public void SetValue(string key, object value, bool save)
		{
			lock (_Lock) {
				_Dict.Set (key, value);
				if (save) {
					Directory.CreateDirectory (Path.GetDirectoryName (_Path));
					File.WriteAllText (_Path, _Dict.ToJSON ());
				}
			}
		}

		public string FilePath {
			get { return _Path; }
		}
	}
}
