using System.Collections.Generic;
using System.Globalization;

namespace QuavoLix.ContextMenu
{
	/// <summary>
	/// Keys of the right-click menu texts
	/// </summary>
	enum LanguageKeys
	{
		FAST_COMPRESS,
		FAST_EXTRACT,
		EXTRACT_ALL,
		OPEN,
		EXTRACT,
		EXTRACT_HERE,
		EXTRACT_IN,
		SEND,
		EMAIL,
		FTP,
		CONVERT_TO_ISO,
		COMPRESS,
		COMPRESS_HERE,
		COMPRESS_AND_SEND
	}

	/// <summary>
	/// Menu texts in English and Italian; Italian when the UI culture starts with "it", as in
	/// QuavoLix.
	/// </summary>
	static class Language
	{
		/// <summary>
		/// _En and _It must hold the same keys. If a key is missing from the table in use, Get
		/// returns the key name instead of text.
		/// </summary>
		static readonly Dictionary<LanguageKeys, string> _En = new Dictionary<LanguageKeys, string>
		{
			{ LanguageKeys.FAST_COMPRESS, "QuavoLix: fast compress" },
			{ LanguageKeys.FAST_EXTRACT, "QuavoLix: fast extract" },
			{ LanguageKeys.EXTRACT_ALL, "Extract all" },
			{ LanguageKeys.OPEN, "Open" },
			{ LanguageKeys.EXTRACT, "Extract..." },
			{ LanguageKeys.EXTRACT_HERE, "Extract here" },
			{ LanguageKeys.EXTRACT_IN, "Extract in \"{0}\"" },
			{ LanguageKeys.SEND, "Send" },
			{ LanguageKeys.EMAIL, "E-mail" },
			{ LanguageKeys.FTP, "Ftp" },
			{ LanguageKeys.CONVERT_TO_ISO, "Convert to ISO" },
			{ LanguageKeys.COMPRESS, "Compress..." },
			{ LanguageKeys.COMPRESS_HERE, "Compress here" },
			{ LanguageKeys.COMPRESS_AND_SEND, "Compress and send" }
		};

		static readonly Dictionary<LanguageKeys, string> _It = new Dictionary<LanguageKeys, string>
		{
			{ LanguageKeys.FAST_COMPRESS, "QuavoLix: comprimi veloce" },
			{ LanguageKeys.FAST_EXTRACT, "QuavoLix: estrai veloce" },
			{ LanguageKeys.EXTRACT_ALL, "Estrai tutti" },
			{ LanguageKeys.OPEN, "Apri" },
			{ LanguageKeys.EXTRACT, "Estrai..." },
			{ LanguageKeys.EXTRACT_HERE, "Estrai qui" },
			{ LanguageKeys.EXTRACT_IN, "Estrai in \"{0}\"" },
			{ LanguageKeys.SEND, "Invia" },
			{ LanguageKeys.EMAIL, "E-mail" },
			{ LanguageKeys.FTP, "Ftp" },
			{ LanguageKeys.CONVERT_TO_ISO, "Converti in ISO" },
			{ LanguageKeys.COMPRESS, "Comprimi..." },
			{ LanguageKeys.COMPRESS_HERE, "Comprimi qui" },
			{ LanguageKeys.COMPRESS_AND_SEND, "Comprimi e invia" }
		};

		/// <summary>
		/// args fill the "{0}" placeholders, and EXTRACT_IN needs exactly one. A missing key or a
		/// format error returns the enum name; for example, EXTRACT_IN with no args gives
		/// "EXTRACT_IN".
		/// </summary>
		internal static string Get(LanguageKeys key, params string[] args)
		{
			// The culture is read on every call. "it-IT" and "it-CH" both select Italian.
			Dictionary<LanguageKeys, string> lang = CultureInfo.CurrentUICulture.Name.StartsWith("it") ? _It : _En;
			try
			{
				return string.Format(lang[key], args);
			}
			catch
			{
				return key.ToString();
			}
		}
	}
}
