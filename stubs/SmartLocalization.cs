// Stand-in for the SmartLocalization plug-in: reads the language files under the output's
// Resources/ folder (Language.<code>.txt, KEY=value lines). Not the plug-in's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public bool isRightToLeft;
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }
        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.Load("en");
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        internal static void Reset()
        {
            instance = null;
        }

        static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The languages that have a file, English first.</summary>
        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return Directory.GetFiles(Folder, "Language.*.txt")
                .Select(f => Path.GetFileNameWithoutExtension(f).Substring("Language.".Length))
                .OrderBy(code => code == "en" ? "" : code)
                .Select(Culture).ToList();
        }

        public void ChangeLanguage(string languageCode)
        {
            Load(languageCode);
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : null;
        }

        void Load(string languageCode)
        {
            texts.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine(Folder, "Language." + languageCode + ".txt")))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    texts[line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            CurrentlyLoadedCulture = Culture(languageCode);
        }

        static SmartCultureInfo Culture(string languageCode)
        {
            return new SmartCultureInfo { languageCode = languageCode, isRightToLeft = new CultureInfo(languageCode).TextInfo.IsRightToLeft };
        }
    }
}
