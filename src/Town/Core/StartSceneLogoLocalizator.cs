/*
 * Initialize picks one logo for the language from DPBaseLanguageChecker and activates only it
 * among the default and every entry; nothing runs on its own, so a caller must invoke it.
 */
using System;
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Shows the logo (title) art made for the player's language and hides the others; a language
    /// without its own art gets the default logo.
    /// </summary>
    public class StartSceneLogoLocalizator : MonoBehaviour
    {
        /// <summary>
        /// Pairs a language with its art; entries are checked in array order.
        /// </summary>
        [Serializable]
        public struct LocalizedLogo
        {
            public DPBaseLanguage language;
            public GameObject logo;
        }

        [SerializeField] private GameObject defaultLogo;
        [SerializeField] private LocalizedLogo[] localizedLogos = new LocalizedLogo[0];

        private DPBaseLanguage language;

        public void Initialize()
        {
            language = DPBaseLanguageChecker.GetLanguage();

            GameObject shownLogo = defaultLogo;
            for (int i = 0; i < localizedLogos.Length; i++)
            {
                if (localizedLogos[i].language == language && localizedLogos[i].logo != null)
                {
                    shownLogo = localizedLogos[i].logo;
                    // The first entry with this language and a non-null logo wins, so a later
                    // duplicate of the language stays hidden.
                    break;
                }
            }

            // With no default assigned and no match, shownLogo is null and every logo ends hidden.
            if (defaultLogo != null)
            {
                defaultLogo.SetActive(defaultLogo == shownLogo);
            }
            for (int i = 0; i < localizedLogos.Length; i++)
            {
                if (localizedLogos[i].logo != null)
                {
                    // Comparison is by object, so an object listed under several languages shows
                    // when any of them is chosen.
                    localizedLogos[i].logo.SetActive(localizedLogos[i].logo == shownLogo);
                }
            }
        }
    }
}
