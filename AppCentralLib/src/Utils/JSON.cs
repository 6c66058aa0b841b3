using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace AppCentralLib.Utils
{
	/// <summary>
	/// Builds one JSON object from string and number values, in the order they are added.
	/// </summary>
	internal class JSONCreator
	{
		/// <summary>
		/// Values are kept already encoded. A repeated key is kept and written twice.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> _Members = new List<KeyValuePair<string, string>> ();

		internal JSONCreator()
		{
		}

		internal JSONCreator(IDictionary<string, string> values)
		{
			foreach (var pair in values)
				Add (pair.Key, pair.Value);
		}

		internal void Add(string key, string value)
		{
			// null is written as JSON null, not as an empty string.
			_Members.Add (new KeyValuePair<string, string> (key, value == null ? "null" : Quote (value)));
		}

		internal void Add(string key, long value)
		{
			_Members.Add (new KeyValuePair<string, string> (key, value.ToString (CultureInfo.InvariantCulture)));
		}

		internal void Add(string key, double value)
		{
			// "R" gives text that parses back to the same double.
			_Members.Add (new KeyValuePair<string, string> (key, value.ToString ("R", CultureInfo.InvariantCulture)));
		}

		internal static string Quote(string value)
		{
			var sb = new StringBuilder ("\"");
			foreach (char c in value) {
				switch (c) {
				case '"': sb.Append ("\\\""); break;
				case '\\': sb.Append ("\\\\"); break;
				case '\n': sb.Append ("\\n"); break;
				case '\r': sb.Append ("\\r"); break;
				case '\t': sb.Append ("\\t"); break;
				default:
					if (c < ' ')
						sb.AppendFormat ("\\u{0:x4}", (int)c);
					else
						sb.Append (c);
					break;
				}
			}
			return sb.Append ('"').ToString ();
		}

		public override string ToString()
		{
			var sb = new StringBuilder ("{");
			for (int i = 0; i < _Members.Count; i++)
				sb.Append (i == 0 ? "" : ",").Append (Quote (_Members [i].Key)).Append (':').Append (_Members [i].Value);
			return sb.Append ('}').ToString ();
		}
	}

	/// <summary>
	/// Reads JSON: objects as IDictionary&lt;string, object&gt;, arrays as List&lt;object&gt;,
	/// strings, numbers (long when whole, else double), booleans and null.
	/// </summary>
	internal static class JSONParser
	{
		internal static IDictionary<string, object> ParseJSON(string json)
		{
			int index = 0;
			// The whole text must be one object with only whitespace after it. For example "[1]"
			// or "{} x" throws FormatException.
			var result = ParseValue (json, ref index) as IDictionary<string, object>;
			SkipSpace (json, ref index);
			if (result == null || index != json.Length)
				throw new FormatException ("Not a JSON object");
			return result;
		}

		private static void SkipSpace(string json, ref int index)
		{
			while (index < json.Length && char.IsWhiteSpace (json [index]))
				index++;
		}

		private static void Expect(string json, ref int index, char c)
		{
			SkipSpace (json, ref index);
			if (index >= json.Length || json [index] != c)
				throw new FormatException (string.Format ("'{0}' expected at {1}", c, index));
			index++;
		}

		/// <summary>
		/// Text that ends inside a string, object or array reads past the end and throws
		/// IndexOutOfRangeException instead of FormatException.
		/// </summary>
		private static object ParseValue(string json, ref int index)
		{
			SkipSpace (json, ref index);
			if (index >= json.Length)
				throw new FormatException ("Unexpected end of JSON");
			char c = json [index];
			if (c == '{') {
				var obj = new Dictionary<string, object> ();
				index++;
				SkipSpace (json, ref index);
				if (json [index] == '}') {
					index++;
					return obj;
				}
				do {
					SkipSpace (json, ref index);
					string key = ParseString (json, ref index);
					Expect (json, ref index, ':');
					// For a repeated key, the last value wins.
					obj [key] = ParseValue (json, ref index);
					SkipSpace (json, ref index);
				} while (json [index++] == ',');
				// The character consumed by the loop must be the closing brace.
				if (json [index - 1] != '}')
					throw new FormatException ("'}' expected");
				return obj;
			}
			if (c == '[') {
				var list = new List<object> ();
				index++;
				SkipSpace (json, ref index);
				if (json [index] == ']') {
					index++;
					return list;
				}
				do {
					list.Add (ParseValue (json, ref index));
					SkipSpace (json, ref index);
				} while (json [index++] == ',');
				if (json [index - 1] != ']')
					throw new FormatException ("']' expected");
				return list;
			}
			if (c == '"')
				return ParseString (json, ref index);
			// Literals match ordinally, so "True" is not accepted.
			foreach (var literal in new [] { "true", "false", "null" })
				if (string.CompareOrdinal (json, index, literal, 0, literal.Length) == 0) {
					index += literal.Length;
					return literal == "null" ? null : (object)(literal == "true");
				}
			// Any run of these characters is taken as a number. "12" gives long 12, while "1.5"
			// and "1e3" give double. A run like "1-2", or no such characters at all, makes
			// double.Parse throw FormatException.
			int start = index;
			while (index < json.Length && "+-0123456789.eE".IndexOf (json [index]) >= 0)
				index++;
			string number = json.Substring (start, index - start);
			long whole;
			if (long.TryParse (number, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
				return whole;
			return double.Parse (number, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static string ParseString(string json, ref int index)
		{
			if (json [index] != '"')
				throw new FormatException (string.Format ("String expected at {0}", index));
			var sb = new StringBuilder ();
			for (index++; json [index] != '"'; index++) {
				if (json [index] != '\\') {
					sb.Append (json [index]);
					continue;
				}
				char e = json [++index];
				switch (e) {
				case 'n': sb.Append ('\n'); break;
				case 'r': sb.Append ('\r'); break;
				case 't': sb.Append ('\t'); break;
				case 'b': sb.Append ('\b'); break;
				case 'f': sb.Append ('\f'); break;
				case 'u':
					sb.Append ((char)Convert.ToInt32 (json.Substring (index + 1, 4), 16));
					index += 4;
					break;
				default: sb.Append (e); break;
				}
			}
			index++;
			return sb.ToString ();
		}
	}
}
