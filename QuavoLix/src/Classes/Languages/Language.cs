/*
 * Holds a language's text table and picks the UI language from the operating system. Each subclass
 * supplies a key-to-text dictionary through GetLang, which the constructor stores. The static Get
 * formats text from the instance in UzConfig.LanguageObj. TestLanguage checks the Italian and
 * English tables against every LangKeys value.
 */
namespace QuavoLix.Classes.Languages
{
    using System.Collections.Generic;
    using System.Globalization;
    using WIN32;

    internal abstract class Language
    {

        protected abstract Dictionary<LangKeys, string> GetLang();

        private Dictionary<LangKeys, string> _Lang = null;
        
        protected Language()
        {
            // GetLang runs from the base constructor, before any constructor body of the subclass.
            _Lang = GetLang();
        }

        internal static bool IsXPArchitecture()
        {
            return (System.Environment.OSVersion.Version.Major == 5);
        }

        internal static string GetCultureFromSystem()
        {
            try
            {
                ushort langId;

                // Above major version 5 the calling thread's UI language is used; otherwise the
                // system default UI language is used.
                if(System.Environment.OSVersion.Version.Major > 5 ) 
                    langId = WIN32_API.GetThreadUILanguage();
                else
                    langId = WIN32_API.GetSystemDefaultUILanguage();

                CultureInfo cinfo = CultureInfo.GetCultureInfo(System.Convert.ToInt32(langId));
                // Any Italian culture, such as "it-CH", becomes "it-IT"; every other culture, and
                // any failure, gives "en-GB".
                return GetCulture(cinfo.Name, "en-GB"); 
            }
            catch 
            {
                return "en-GB";
            }
        }

        private static string GetCulture(string culture, string defaultCulture = null)
        {

            try 
            {
                // A null culture throws inside the try and falls through to defaultCulture, which
                // is null when not given.
                if(culture.StartsWith("it"))return "it-IT";
            }
            catch
            {
            }
            return  defaultCulture;

        }

        internal static string GetLangFromSystem()
        {
            return GetLangFromCulture(GetCultureFromSystem());
        }

        private static string GetLangFromCulture(string culture)
        {
            return culture.Substring(0,2);
        }

        internal static string Get(LangKeys key, params string[] args)
        {
            // With no arguments, three empty strings fill placeholders {0} to {2}, so "File {0}"
            // becomes "File ".
            if (args.Length == 0) args = new[]{"", "", ""};

            try
            {
                // A missing key, an unset language object or a placeholder beyond the supplied
                // arguments throws, and the key's name is returned instead.
                return string.Format(UzConfig.LanguageObj._Lang[key], args);
            }
            catch
            {
               return key.ToString();
            }
        }

        internal static void TestLanguage()
        {
            var dict = new Dictionary<string, Dictionary<LangKeys, string>>();
            dict.Add("IT", new LangIt().GetLang());
            dict.Add("EN", new LangEn().GetLang());

            foreach (LangKeys k in System.Enum.GetValues(typeof(LangKeys)))
            {
                foreach (var l in dict)
                {
                    if (!l.Value.ContainsKey(k))
                    {
                        // Each missing key is copied to the clipboard, and answering No stops the
                        // whole check.
                        System.Windows.Forms.Clipboard.SetText(k.ToString());

                        if (System.Windows.Forms.MessageBox.Show(string.Format("Key {0} is not present in {1} lang - Continue with test?", k, l.Key),
                                                                 "QuavoLix", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) ==
                            System.Windows.Forms.DialogResult.No) return;
                    }
                }
            }
        }
    }
}
