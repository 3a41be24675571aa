/*
 * Maps the device's reported system language onto the framework's language enum. GetLanguage reads
 * Application.systemLanguage and passes it to ToBaseLanguage, a plain switch that callers can also
 * use on any value.
 */
using UnityEngine;

namespace DRATEREX.Base.Language.Services
{
    /// <summary>
    /// Maps the device language to a framework language; any language the framework has no texts
    /// for reads as English.
    /// </summary>
    public static class DPBaseLanguageChecker
    {
        public static DPBaseLanguage GetLanguage()
        {
            return ToBaseLanguage(Application.systemLanguage);
        }

        /// <summary>
        /// Does not read the device, so it can be called with any SystemLanguage value, for example
        /// to test a language the device is not set to.
        /// </summary>
        public static DPBaseLanguage ToBaseLanguage(SystemLanguage systemLanguage)
        {
            switch (systemLanguage)
            {
                // The generic Chinese value names no script, so it is read as Simplified; only
                // ChineseTraditional selects Traditional.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return DPBaseLanguage.ChineseSimplified;
                case SystemLanguage.ChineseTraditional:
                    return DPBaseLanguage.ChineseTraditional;
                case SystemLanguage.Danish:
                    return DPBaseLanguage.Danish;
                case SystemLanguage.Dutch:
                    return DPBaseLanguage.Dutch;
                case SystemLanguage.Finnish:
                    return DPBaseLanguage.Finnish;
                case SystemLanguage.French:
                    return DPBaseLanguage.French;
                case SystemLanguage.German:
                    return DPBaseLanguage.German;
                case SystemLanguage.Indonesian:
                    return DPBaseLanguage.Indonesian;
                case SystemLanguage.Italian:
                    return DPBaseLanguage.Italian;
                case SystemLanguage.Japanese:
                    return DPBaseLanguage.Japanese;
                case SystemLanguage.Korean:
                    return DPBaseLanguage.Korean;
                case SystemLanguage.Portuguese:
                    return DPBaseLanguage.Portuguese;
                case SystemLanguage.Russian:
                    return DPBaseLanguage.Russian;
                case SystemLanguage.Spanish:
                    return DPBaseLanguage.Spanish;
                case SystemLanguage.Swedish:
                    return DPBaseLanguage.Swedish;
                case SystemLanguage.Turkish:
                    return DPBaseLanguage.Turkish;
                // English itself, Unknown and each language without a case of its own all end
                // here.
                default:
                    return DPBaseLanguage.English;
            }
        }
    }
}
