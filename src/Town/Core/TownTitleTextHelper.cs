/*
 * Gives the localized word shown as the Town title for a language. The mapping is fixed in a
 * switch, and any language without its own case falls back to the English text. Nothing is looked
 * up at runtime or cached, so the text can be edited here directly.
 */
using UnityEngine;
using DRATEREX.Base.Language;

namespace DRATEREX.Town.Core
{
    public class TownTitleTextHelper
    {
        /// <summary>
        /// Each language maps to exactly one literal string. Two languages may share the same word,
        /// as Dutch and Swedish do here.
        /// </summary>
        public static string GetTitleText(DPBaseLanguage language)
        {
            switch (language)
            {
                case DPBaseLanguage.English:
                    return "Town";
                case DPBaseLanguage.ChineseSimplified:
                    return "小镇";
                case DPBaseLanguage.ChineseTraditional:
                    return "城鎮";

                case DPBaseLanguage.Danish:
                    return "By";
                case DPBaseLanguage.Dutch:
                    return "Stad";
                case DPBaseLanguage.French:
                    return "Ville";
                case DPBaseLanguage.German:
                    return "Stadt";
                case DPBaseLanguage.Indonesian:
                    return "Kota";
                case DPBaseLanguage.Italian:
                    return "Città";
                case DPBaseLanguage.Japanese:
                    return "タウン";
                case DPBaseLanguage.Korean:
                    return "도시";
                case DPBaseLanguage.Portuguese:
                    return "Cidade";
                case DPBaseLanguage.Russian:
                    return "Город";
                case DPBaseLanguage.Spanish:
                    return "Ciudad";
                case DPBaseLanguage.Swedish:
                    return "Stad";
                case DPBaseLanguage.Turkish:
                    return "Şehirde";
                default:
                    return "Town";
            }
        }
    }
} // namespace DRATEREX.Town.Core
