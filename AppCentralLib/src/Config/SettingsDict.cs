/*
 * Keeps configuration values as invariant-culture strings keyed by name. Load fills them from
 * parsed JSON, Set converts and logs single values, and Get logs reads. ToJSON serializes the
 * dictionary back.
 */
using System.Collections.Generic;
using AppCentralLib.Utils;
using System.ComponentModel;

namespace AppCentralLib.Config
{
	internal class SettingsDict
	{
		private IDictionary<string, string> _Values = new Dictionary<string, string>();

		internal SettingsDict() //this class is not meant to be used outside of the assenbly
		{

		}

		internal void Load(IDictionary<string, object> json)
		{
			// Existing keys are overwritten; keys absent from the input keep their current values.
			foreach (var key in json.Keys)
				_Values [key] = TypeDescriptor.GetConverter (json [key]).ConvertToInvariantString (json [key]);
		}

		internal string ToJSON()
		{
			return (new JSONCreator (_Values)).ToString ();
		}

		internal void Set(string key, object value)
		{
			var value_to_set = TypeDescriptor.GetConverter (value).ConvertToInvariantString (value);
			Log.Append ("Set {0} -> {1}", key, value_to_set);
			_Values[key] = value_to_set;
		}
			
		internal string Get(string key)
		{
			// A missing key returns an empty string and is not logged.
			string value = string.Empty;
			try
			{
				value = _Values[key];
			}
			catch
			{
				return string.Empty;
			}

			Log.Append ("Get {0} -> {1}", key, value.ToString ());
			return value;
		}
	}
}
