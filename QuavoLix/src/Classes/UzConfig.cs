/*
 * Holds application settings in static fields. The static constructor loads them once from
 * QuavoLix.ini in the common application data folder, and they are written back whenever a
 * property is set. Each setter stores the field first, then writes its key through
 * IniFile.WriteValueAsync. SaveOptionsAsync instead takes a batch of sections, mirrors a few
 * Options keys into the fields and writes the whole batch. It also caches registry
 * file-association lookups and changes associations by running a helper executable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using QuavoLix.Classes.Core;
using QuavoLix.Classes.Languages;
using LongPathUtils;

namespace QuavoLix.Classes
{
    internal class UzConfig
    {
        private static string _ConfigPath;
        private static string _Email;
        private static bool _EmailSended;
        private static AvailableLanguages _Lang;
        private static Language _LangObj;
        private static string _StatsId;
        private static int _DefaultCompressionFormatIndex;
        private static int _DefaultCompressionLevelIndex;
        private static int _DefaultCompressionMethodIndex;
        private static string _DefaultCompressionPath;
        /// <summary>
        /// Maps an extension to a cached association flag stored as a string, parsed with
        /// Convert.ToBoolean when read.
        /// </summary>
        private static readonly Dictionary<string, string> _Associations;

        internal static bool EmailSetted
        {
            get
            {
                // False for both null and empty addresses.
                return !string.IsNullOrEmpty(_Email);
            }
        }

        internal static string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                _Email = value;
                // Setting the address leaves EmailSended alone; the stored confirmation keeps the
                // previous address, so the next load reports it unsent.
                IniFile.WriteValueAsync("Options", "Email", value, _ConfigPath);
            }
        }

        internal static bool EmailSended
        {
            get
            {
                return _EmailSended;
            }
            set
            {
                _EmailSended = value;
                // The stored confirmation value is the current email (empty when not sent), not the
                // flag; on load the flag is true only when both values are non-empty and equal.
                IniFile.WriteValueAsync("Options", "EmailConfirmed", value ? _Email : "", _ConfigPath);
            }
        }

        internal static AvailableLanguages Language
        {
            get
            {
                return _Lang;
            }
            set
            {
                _Lang = value;
                // Any value other than Ita, None included, gives the English object; this keeps
                // the enum and the object in step.
                _LangObj = _Lang != AvailableLanguages.Ita ? (Language)new LangEn() : new LangIt();
                IniFile.WriteValueAsync("Options", "Language", value.ToString(), _ConfigPath);
            }
        }

        internal static Language LanguageObj
        {
            get
            {
                return _LangObj;
            }
        }

        internal static string StatsId
        {
            get
            {
                return _StatsId;
            }
            set
            {
                _StatsId = value;
                IniFile.WriteValueAsync("Stats", "UId", value.ToString(CultureInfo.InvariantCulture), _ConfigPath);
            }
        }

        internal static int DefaultCompressionFormatIndex
        {
            get
            {
                return _DefaultCompressionFormatIndex;
            }
            set
            {
                _DefaultCompressionFormatIndex = value;
                // Stored under key DCFI; DCLI and DCMI below hold the level and method indexes.
                IniFile.WriteValueAsync("Options", "DCFI", value.ToString(CultureInfo.InvariantCulture), _ConfigPath);
            }
        }

        internal static int DefaultCompressionLevelIndex
        {
            get
            {
                return _DefaultCompressionLevelIndex;
            }
            set
            {
                _DefaultCompressionLevelIndex = value;
                IniFile.WriteValueAsync("Options", "DCLI", value.ToString(CultureInfo.InvariantCulture), _ConfigPath);
            }
        }

        internal static int DefaultCompressionMethodIndex
        {
            get
            {
                return _DefaultCompressionMethodIndex;
            }
            set
            {
                _DefaultCompressionMethodIndex = value;
                IniFile.WriteValueAsync("Options", "DCMI", value.ToString(CultureInfo.InvariantCulture), _ConfigPath);
            }
        }

        internal static string DefaultCompressionPath
        {
            get
            {
                return _DefaultCompressionPath;
            }
            set
            {
                _DefaultCompressionPath = value;
                // Stored under key CPATH in the Options section.
                IniFile.WriteValueAsync("Options", "CPATH", value.ToString(CultureInfo.InvariantCulture), _ConfigPath);
            }
        }

        /// <summary>
        /// Used only when the OS major version is 5 or lower; GetThreadUILanguage is used
        /// otherwise.
        /// </summary>
        [DllImport("Kernel32.dll")]
        static extern ushort GetSystemDefaultUILanguage();

        [DllImport("Kernel32.dll")]
        static extern ushort GetThreadUILanguage();

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "<In sospeso>")]
        static UzConfig()
        {
            _ConfigPath = "";
            _Email = null;
            _EmailSended = false;
            _Lang = AvailableLanguages.None;
            _LangObj = null;
            _StatsId = "";
            _DefaultCompressionFormatIndex = 0;
            _DefaultCompressionLevelIndex = 0;
            _DefaultCompressionMethodIndex = 0;
            _DefaultCompressionPath = null;
            _Associations = new Dictionary<string, string>();

            // The folder is created before any read or write of the ini file.
            var commonDir = LongPath.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuavoLix", true);

            LongPath.Directory.Create(commonDir);

            _ConfigPath = LongPath.Path.Combine(commonDir, "QuavoLix.ini", true);
            if (LongPath.File.Exists(_ConfigPath))
            {
                // When the file exists, its Version/Current value is compared with the running
                // assembly version and rewritten only when they differ; a missing file gets the
                // version written first.
                var version = IniFile.ReadString("Version", "Current", _ConfigPath);
                if (!version.Equals(Assembly.GetExecutingAssembly().GetName().Version.ToString()))
                    SaveVersion();
            }
            else
                SaveVersion();

            _Email = IniFile.ReadString("Options", "Email", _ConfigPath);
            var emailConfirmed = IniFile.ReadString("Options", "EmailConfirmed", _ConfigPath);

            // For example, Email X with EmailConfirmed X gives true; an empty value on either
            // side, or differing values, gives false.
            _EmailSended = !string.IsNullOrEmpty(_Email) && !string.IsNullOrEmpty(emailConfirmed) && _Email.Equals(emailConfirmed);

            _StatsId = IniFile.ReadString("Stats", "UId", _ConfigPath);

            _DefaultCompressionPath = IniFile.ReadString("Options", "CPATH", _ConfigPath);
            _DefaultCompressionFormatIndex = IniFile.ReadInt("Options", "DCFI", _ConfigPath);
            _DefaultCompressionLevelIndex = IniFile.ReadInt("Options", "DCLI", _ConfigPath);
            _DefaultCompressionMethodIndex = IniFile.ReadInt("Options", "DCMI", _ConfigPath);

            // An empty stored language means none has been chosen yet, so the OS UI language
            // decides.
            var lang = IniFile.ReadString("Options", "Language", _ConfigPath);
            if (string.IsNullOrEmpty(lang))
            {
                try
                {
                    ushort langid = 0;
                    if (Environment.OSVersion.Version.Major > 5)
                        langid = GetThreadUILanguage();
                    else
                        langid = GetSystemDefaultUILanguage();
                    // The 16-bit language id is used as a culture id. A culture whose name starts
                    // with it, such as it-IT, selects Italian; any other culture, or any
                    // exception, selects English.
                    var culture = CultureInfo.GetCultureInfo(Convert.ToInt32(langid));
                    _Lang = culture.Name.StartsWith("it") ? AvailableLanguages.Ita : AvailableLanguages.Eng;
                }
                catch
                {
                    _Lang = AvailableLanguages.Eng;
                }
            }
            else
                _Lang = lang.Equals("ita", StringComparison.InvariantCultureIgnoreCase) ? AvailableLanguages.Ita : AvailableLanguages.Eng;

            // Built last, from whichever branch set _Lang.
            _LangObj = _Lang != AvailableLanguages.Ita ? (Language)new LangEn() : new LangIt();
        }

        /// <summary>
        /// Only the Options keys Language, CPATH, DCFI, DCLI and DCMI update fields here. Other
        /// keys and sections, Email included, reach the file but not the in-memory values. A
        /// Language value is cast to AvailableLanguages and rebuilds the language object, as the
        /// property setter does.
        /// </summary>
        internal static void SaveOptionsAsync(Dictionary<string, Dictionary<string, object>> options)
        {
            if (options.ContainsKey("Options"))
            {
                if (options["Options"].ContainsKey("Language"))
                {
                    _Lang = (AvailableLanguages)options["Options"]["Language"];
                    _LangObj = _Lang != AvailableLanguages.Ita ? (Language)new LangEn() : new LangIt();
                }
                if (options["Options"].ContainsKey("CPATH")) _DefaultCompressionPath = Convert.ToString(options["Options"]["CPATH"]);
                if (options["Options"].ContainsKey("DCFI")) _DefaultCompressionFormatIndex = Convert.ToInt32(options["Options"]["DCFI"]);
                if (options["Options"].ContainsKey("DCLI")) _DefaultCompressionLevelIndex = Convert.ToInt32(options["Options"]["DCLI"]);
                if (options["Options"].ContainsKey("DCMI")) _DefaultCompressionMethodIndex = Convert.ToInt32(options["Options"]["DCMI"]);
            }
            // The whole dictionary is written, whether or not any Options key matched.
            IniFile.WriteMultiValueAsync(options, _ConfigPath);
        }

        private static void SaveVersion()
        {
            IniFile.WriteValueAsync("Version", "Current", Assembly.GetExecutingAssembly().GetName().Version.ToString(), _ConfigPath);
        }

        /// <summary>
        /// Empty: calling any static member, this one included, makes the runtime run the static
        /// constructor first if it has not run yet, so the ini file is loaded at that point.
        /// </summary>
        internal static void Init()
        {

        }

        /// <summary>
        /// Reads the cache first. A missing key makes the indexer throw, which leads to the
        /// registry unless onlyCache is set, in which case the result is false. A cached value that
        /// Convert.ToBoolean cannot parse also takes the registry path.
        /// </summary>
        internal static bool GetAssociation(string ext, bool onlyCache = false)
        {
            bool result;
            try
            {
                result = Convert.ToBoolean(_Associations[ext]);
            }
            catch
            {
                if (onlyCache) return false;
                try
                {
                    // A missing extension key or default value throws and gives false; the default
                    // value is compared with "Quavolix" plus the extension, ignoring case.
                    using (var rk = Registry.ClassesRoot.OpenSubKey(ext))
                    {
                        var associated = rk.GetValue("").ToString().Equals("Quavolix" + ext, StringComparison.InvariantCultureIgnoreCase);
                        // Stored as True or False so later lookups hit the cache. For example, for
                        // .zip the default value must equal Quavolix.zip, in any case.
                        _Associations[ext] = associated.ToString(CultureInfo.InvariantCulture);
                        result = associated;
                    }
                }
                catch
                {
                    result = false;
                }
            }
            return result;
        }

        internal static void SetAssociations(Dictionary<string, string> associations)
        {
            try
            {
                // For example, entries .zip True and .7z False give the arguments /rrr .zip:True
                // .7z:False, in the dictionary's enumeration order.
                var dictString = "/rrr";
                foreach (var association in associations)
                    dictString += string.Format(" {0}:{1}", association.Key, association.Value);

                var psi = new ProcessStartInfo("QuavoLix.ContextMenu.exe", dictString);
                // On OS major versions above 5, the runas verb asks Windows to start the helper
                // elevated.
                if (Environment.OSVersion.Version.Major > 5)
                    psi.Verb = "runas";
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.CreateNoWindow = true;

                // Blocks until the helper process exits, so the cache below changes only after it
                // has finished.
                using (var process = Process.Start(psi))
                    process.WaitForExit();

                // The cache is updated only after the helper exits without an exception; if
                // launching throws, the cache keeps its old values and the caller gets the error.
                foreach (var association in associations)
                    _Associations[association.Key] = association.Value;

            }
            catch
            {
                throw;
            }

        }
    }
}
