// Small replacement of the Smart Localization library, written from its callers: the language
// manager loads Resources/SmartLocalizationLanguage/Language.<code> (one "Key=Text" a line) for
// the system's UI language when it is shipped, else English, and answers text lookups by key.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager
    {
        private static LanguageManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public bool HasKey(string key)
        {
            return key != null && texts.ContainsKey(key);
        }

        // A missing key gives null.
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        // Loads the texts of the language anew; a language that is not shipped falls back to English.
        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load("SmartLocalizationLanguage/Language." + languageCode) as TextAsset;
            if (file == null && languageCode != "en")
            {
                languageCode = "en";
                file = Resources.Load("SmartLocalizationLanguage/Language.en") as TextAsset;
            }

            texts = new Dictionary<string, string>();
            if (file != null && file.text != null)
            {
                foreach (string rawLine in file.text.Split('\n'))
                {
                    string line = rawLine.TrimEnd('\r');
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        texts[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode };
        }
    }
}
