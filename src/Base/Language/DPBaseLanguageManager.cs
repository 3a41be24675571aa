using System;
using System.Collections.Generic;
using DRATEREX.Base.Language.Services;
using DRATEREX.Deploy.FullSerializer;
using UnityEngine;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// Texts of each module in the current language. A module's texts are the resource
    /// "DPBaseLanguages/&lt;module key&gt;": a JSON object from each English text to an object of
    /// translations by language name, e.g. {"Buy": {"German": "Kaufen"}}. A text without a
    /// translation stays English.
    /// </summary>
    public class DPBaseLanguageManager
    {
        #region Constants

        private const string LanguagesResourceFolder = "DPBaseLanguages/";

        private static readonly string languageLogTag = "<color=green>" + typeof(DPBaseLanguageManager).Name + "</color>";

        private static readonly Dictionary<DPBaseLanguage, string> languageCodes = new Dictionary<DPBaseLanguage, string>
        {
            { DPBaseLanguage.ChineseSimplified, "zh-Hans" },
            { DPBaseLanguage.ChineseTraditional, "zh-Hant" },
            { DPBaseLanguage.Danish, "da" },
            { DPBaseLanguage.Dutch, "nl" },
            { DPBaseLanguage.English, "en" },
            { DPBaseLanguage.EnglishAU, "en-AU" },
            { DPBaseLanguage.EnglishGB, "en-GB" },
            { DPBaseLanguage.Finnish, "fi" },
            { DPBaseLanguage.French, "fr" },
            { DPBaseLanguage.German, "de" },
            { DPBaseLanguage.Indonesian, "id" },
            { DPBaseLanguage.Italian, "it" },
            { DPBaseLanguage.Japanese, "ja" },
            { DPBaseLanguage.Korean, "ko" },
            { DPBaseLanguage.Portuguese, "pt" },
            { DPBaseLanguage.Russian, "ru" },
            { DPBaseLanguage.Spanish, "es" },
            { DPBaseLanguage.Swedish, "sv" },
            { DPBaseLanguage.Turkish, "tr" }
        };

        #endregion

        #region Members

        private static DPBaseLanguageManager instance;

        /// <summary>
        /// Module key to English text to translations by language name.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> moduleTexts =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        #endregion

        #region Constructors

        private DPBaseLanguageManager()
        {
            CurrentLanguage = DPBaseLanguageChecker.GetLanguage();
        }

        #endregion

        #region Properties

        public static DPBaseLanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DPBaseLanguageManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The device language when the manager was made, unless SetLanguage changed it.
        /// </summary>
        public DPBaseLanguage CurrentLanguage { get; private set; }

        /// <summary>
        /// Language code of the current language, as sent to the backend ("en", "de", ...).
        /// </summary>
        public string Language
        {
            get
            {
                string code;
                return languageCodes.TryGetValue(CurrentLanguage, out code) ? code : "en";
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the module's texts once and then calls onLoaded; a module without a language
        /// resource loads as English only.
        /// </summary>
        public void LoadModuleLanguage(string moduleKey, Action onLoaded)
        {
            if (!moduleTexts.ContainsKey(moduleKey))
            {
                moduleTexts[moduleKey] = ReadModuleTexts(moduleKey);
            }

            if (onLoaded != null)
            {
                onLoaded();
            }
        }

        /// <summary>
        /// The text in the current language, or the English text when forceEnglish is set, the
        /// module is not loaded or has no translation for it.
        /// </summary>
        public string GetModuleLocalizedText(string moduleKey, string englishText, bool forceEnglish)
        {
            if (forceEnglish || string.IsNullOrEmpty(englishText))
            {
                return englishText;
            }

            Dictionary<string, Dictionary<string, string>> texts;
            Dictionary<string, string> translations;
            string translation;
            if (moduleTexts.TryGetValue(moduleKey, out texts)
                && texts.TryGetValue(englishText, out translations)
                && translations.TryGetValue(CurrentLanguage.ToString(), out translation)
                && !string.IsNullOrEmpty(translation))
            {
                return translation;
            }

            return englishText;
        }

        #endregion

        #region Private Methods

        private static Dictionary<string, Dictionary<string, string>> ReadModuleTexts(string moduleKey)
        {
            var texts = new Dictionary<string, Dictionary<string, string>>();
            var resource = Resources.Load(LanguagesResourceFolder + moduleKey) as TextAsset;
            if (resource == null)
            {
                DPLogger.Log(languageLogTag, "No texts for module " + moduleKey + "; English is used.");
                return texts;
            }

            fsData data;
            var result = fsJsonParser.Parse(resource.text, out data);
            if (result.Failed || !data.IsDictionary)
            {
                DPLogger.LogError(languageLogTag, "Texts of module " + moduleKey + " could not be read: " + result.FormattedMessages);
                return texts;
            }

            foreach (var englishEntry in data.AsDictionary)
            {
                var translations = new Dictionary<string, string>();
                if (englishEntry.Value.IsDictionary)
                {
                    foreach (var translation in englishEntry.Value.AsDictionary)
                    {
                        if (translation.Value.IsString)
                        {
                            translations[translation.Key] = translation.Value.AsString;
                        }
                    }
                }
                texts[englishEntry.Key] = translations;
            }

            DPLogger.Log(languageLogTag, "Loaded " + texts.Count + " texts of module " + moduleKey);
            return texts;
        }

        #endregion
    }
}
