/*
 * Maps a two-letter language code, or the current thread's culture when none is given, to the
 * setup's language settings and keeps them in static fields for the rest of the process.
 * InitLanguage holds all the logic. It fills in the transform file name, the four-letter culture
 * code, the display name and a CultureInfo. The properties only expose or overwrite those values.
 * LangXXXX and CurrentLang stay null until InitLanguage has handled a code that has a case, so
 * they are only meaningful after such a call. _languageList holds the same display names that the
 * switch assigns to CurrentLang.
 */
using System;
using System.Threading;
using System.Globalization;

namespace SetupDll
{
    public static class LanguageHandler
    {
        /// <summary>
        /// Transform file name for the chosen language. InitLanguage clears it first, so it stays
        /// empty for English and for any code the switch does not know.
        /// </summary>
        private static String _transformFile;
        /// <summary>
        /// Key used by the switch. When it is taken from the current region it holds a region code
        /// such as BR or TW rather than a language code.
        /// </summary>
        private static String _langXX;
        private static String _langXXXX;
        /// <summary>
        /// Set to the current thread culture at the start of each InitLanguage call and replaced
        /// only when the switch finds a matching case.
        /// </summary>
        private static CultureInfo _ci;
        private static String _currentLang;

        public static string TransformFile
        {
            get { return LanguageHandler._transformFile; }
            set { LanguageHandler._transformFile = value; }
        }

        public static string LangXX
        {
            get { return LanguageHandler._langXX; }
            set { LanguageHandler._langXX = value; }
        }

        public static string LangXXXX
        {
            get { return LanguageHandler._langXXXX; }
            set { LanguageHandler._langXXXX = value; }
        }

        public static CultureInfo Ci
        {
            get { return LanguageHandler._ci; }
            set { LanguageHandler._ci = value; }
        }

        public static String CurrentLang
        {
            get { return LanguageHandler._currentLang; }
            set { LanguageHandler._currentLang = value; }
        }
        
        /// <summary>
        /// Two-letter ISO lang. Parse to use.
        /// </summary>
        public static String InitLanguage(String langXX)
        {
            LanguageHandler._transformFile = "";
         
            // Defaults
            LanguageHandler._ci = Thread.CurrentThread.CurrentCulture;

            // A null or empty argument falls back to the thread culture, so the result depends on
            // the machine running setup.
            if (String.IsNullOrEmpty(langXX))
            {
                LanguageHandler._langXX = LanguageHandler._ci.TwoLetterISOLanguageName;

                // Portuguese and Chinese each map to more than one case, so the region decides. A
                // pt culture in region BR gives "BR", and a zh culture in region TW gives "TW".
                // The switch lowercases, so these upper-case region codes still match "br" and
                // "tw".
                if (String.Compare(LanguageHandler._langXX.ToLower(), "pt") == 0 ||
                    String.Compare(LanguageHandler._langXX.ToLower(), "zh") == 0)
                {
                    RegionInfo region = RegionInfo.CurrentRegion;
                    LanguageHandler._langXX = region.TwoLetterISORegionName;
                }
            }
            else
            {
                // A caller-supplied code is kept as given, including its letter case. Only the
                // switch lowercases it, so "DE" still selects German while the returned value
                // stays "DE".
                LanguageHandler._langXX = langXX;
            }

            // Codes with no case fall through, for example "zh" from a caller or a region code
            // such as HK. The transform stays empty and Ci stays the thread culture. LangXXXX and
            // CurrentLang keep whatever an earlier call or setter left.
            switch (LanguageHandler._langXX.ToLower())
            {
                // English sets no transform file, so TransformFile keeps the empty string assigned
                // at the top.
                case "en":
                    LanguageHandler._langXXXX = "en-US";
                    LanguageHandler._currentLang = "English";
                   LanguageHandler._ci = new CultureInfo("en-US");
                    break;
                case "cs":
                    LanguageHandler._transformFile = "1029.mst";
                    LanguageHandler._langXXXX = "cs-CZ";
                    LanguageHandler._currentLang = "Čeština";
                  LanguageHandler._ci = new CultureInfo("cs-CZ");
                    break;
                case "de":
                    LanguageHandler._transformFile = "1031.mst";
                    LanguageHandler._langXXXX = "de-DE";
                    LanguageHandler._currentLang = "Deutsch";
                  LanguageHandler._ci = new CultureInfo("de-DE");
                    break;
                case "es":
                    LanguageHandler._transformFile = "1034.mst";
                    LanguageHandler._langXXXX = "es-ES";
                    LanguageHandler._currentLang = "Español";
                  LanguageHandler._ci = new CultureInfo("es-ES");
                    break;
                case "fr":
                    LanguageHandler._transformFile = "1036.mst";
                   LanguageHandler._langXXXX = "fr-FR";
                    LanguageHandler._currentLang = "Français";
                  LanguageHandler._ci = new CultureInfo("fr-FR");
                    break;
                case "hu":
                    LanguageHandler._transformFile = "1038.mst";
                    LanguageHandler._langXXXX = "hu-HU";
                    LanguageHandler._currentLang = "Magyar";
                 LanguageHandler._ci = new CultureInfo("hu-HU");
                    break;
                case "id":
                    LanguageHandler._transformFile = "1057.mst";
                    LanguageHandler._langXXXX = "id-ID";
                    LanguageHandler._currentLang = "Bahasa Indonesia";
                    LanguageHandler._ci = new CultureInfo("id-ID");
                    break;
                case "it":
                    LanguageHandler._transformFile = "1040.mst";
                   LanguageHandler._langXXXX = "it-IT";
                    LanguageHandler._currentLang = "Italiano";
                    LanguageHandler._ci = new CultureInfo("it-IT");
                    break;
                case "ja":
                   LanguageHandler._transformFile = "1041.mst";
                   LanguageHandler._langXXXX = "ja-JP";
                   LanguageHandler._currentLang = "日本語";
                  LanguageHandler._ci = new CultureInfo("ja-JP");
                    break;
                case "ko":
                    LanguageHandler._transformFile = "1042.mst";
                    LanguageHandler._langXXXX = "ko-KR";
                    LanguageHandler._currentLang = "한국어";
                    LanguageHandler._ci = new CultureInfo("ko-KR");
                    break;
                case "nl":
                   LanguageHandler._transformFile = "1043.mst";
                   LanguageHandler._langXXXX = "nl-NL";
                    LanguageHandler._currentLang = "Nederlands";
                  LanguageHandler._ci = new CultureInfo("nl-NL");
                    break;
                case "pl":
                   LanguageHandler._transformFile = "1045.mst";
                   LanguageHandler._langXXXX = "pl-PL";
                    LanguageHandler._currentLang = "Polski";
                  LanguageHandler._ci = new CultureInfo("pl-PL");
                    break;
                // The Portuguese and Chinese variants are keyed by region codes (br, pt, cn, tw),
                // which matches the region substitution done above for pt and zh cultures.
                case "br":
                    LanguageHandler._transformFile = "1046.mst";
                   LanguageHandler._langXXXX = "pt-BR";
                    LanguageHandler._currentLang = "Português (Brasil)";
                  LanguageHandler._ci = new CultureInfo("pt-BR");
                    break;
                case "pt":
                    LanguageHandler._transformFile = "2070.mst";
                   LanguageHandler._langXXXX = "pt-PT";
                    LanguageHandler._currentLang = "Português (Padrão)";
                  LanguageHandler._ci = new CultureInfo("pt-PT");
                    break;
                case "ru":
                    LanguageHandler._transformFile = "1049.mst";
                    LanguageHandler._langXXXX = "ru-RU";
                    LanguageHandler._currentLang = "Русский";
                    LanguageHandler._ci = new CultureInfo("ru-RU");
                    break;
                case "tr":
                    LanguageHandler._transformFile = "1055.mst";
                   LanguageHandler._langXXXX = "tr-TR";
                    LanguageHandler._currentLang = "Türkçe";
                   LanguageHandler._ci = new CultureInfo("tr-TR");
                    break;
                case "cn":
                    LanguageHandler._transformFile = "2052.mst";
                   LanguageHandler._langXXXX = "zh-CN";
                    LanguageHandler._currentLang = "简体中文";
                 LanguageHandler._ci = new CultureInfo("zh-CN");
                    break;
                case "tw":
                    LanguageHandler._transformFile = "1028.mst";
                   LanguageHandler._langXXXX = "zh-TW";
                    LanguageHandler._currentLang = "繁體中文";
                 LanguageHandler._ci = new CultureInfo("zh-TW");
                    break;
            }

            // Returns the key the switch used, which is not always a language code. For Portuguese
            // in region BR it is "BR".
            return (LanguageHandler._langXX);
        }

        /// <summary>
        /// Display names for every case of the switch, spelled exactly as the switch assigns them
        /// to CurrentLang.
        /// </summary>
        public static String[] _languageList = { "Bahasa Indonesia", "Čeština", "Deutsch", "English", "Español",
                            "Français", "Italiano", "Magyar", "Nederlands", "Polski", 
                            "Português (Brasil)", "Português (Padrão)", "Русский", "Türkçe", 
                            "简体中文", "繁體中文", "日本語", "한국어" };
    }
}
