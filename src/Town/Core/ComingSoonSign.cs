/*
 * Shows a language-specific "coming soon" sign for one game by assigning an SVG asset to a
 * renderer. Setup reads the current language from DPBaseLanguageChecker and applies the matching
 * asset. It runs in Awake when setupInAwake is set, and again each time ToggleEnable turns the
 * sign on. OnValidate reapplies the serialized language field instead of the checker's value.
 * SharedStreet reads GameName to decide whether the sign is shown.
 */
#region Using Declarations
using System;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;
#endregion

namespace DRATEREX.Town.Core
{
    public class ComingSoonSign : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private Games game;

        [SerializeField]
        private bool setupInAwake = true;

        [SerializeField]
        private DPBaseLanguage language = DPBaseLanguage.English;

        [SerializeField]
        private SVGImporter.SVGRenderer logoRenderer = null;

        /// <summary>
        /// When left unassigned, ToggleEnable falls back to this component's own GameObject and
        /// keeps that reference from then on.
        /// </summary>
        [SerializeField]
        private GameObject visual = null;

        [SerializeField]
        private List<LocalizedSignData> signDataLookUp = new List<LocalizedSignData>();
        #endregion

        public Games GameName
        {
            get { return game; }
        }

        #region Unity
        private void Awake()
        {
            if (setupInAwake)
            {
                Setup();
            }
        }
        #endregion

        /// <summary>
        /// Setup runs only when enabling, so a sign that is shown again picks up the current
        /// language, and a hidden sign does no lookup.
        /// </summary>
        public void ToggleEnable(bool enable)
        {
            if (visual == null)
            {
                visual = gameObject;
            }

            visual.SetActive(enable);

            if (enable)
            {
                Setup();
            }
        }

        private void Setup()
        {
            // Overwrites the serialized language, so later OnValidate calls in the editor reuse
            // the language found at runtime.
            language = DPBaseLanguageChecker.GetLanguage();
            ApplySign(language);
        }

        private void OnValidate()
        {
            ApplySign(language);
        }

        private void ApplySign(DPBaseLanguage language)
        {
            logoRenderer.vectorGraphics = GetSignData(language).SignSVG;
        }

        /// <summary>
        /// Returns the first entry whose language matches; otherwise the first English entry. For
        /// example, with English and French entries and a German request, the English asset is
        /// returned.
        /// </summary>
        private LocalizedSignData GetSignData(DPBaseLanguage language)
        {
            LocalizedSignData data = signDataLookUp.Find(signData => signData.Language == language);

            if (data == null)
            {
                data = signDataLookUp.Find(signData => signData.Language == DPBaseLanguage.English);
            }

            return data;
        }

        #region Misc
        [Serializable]
        public class LocalizedSignData
        {
            #region Variables
            [SerializeField]
            private DPBaseLanguage language;

            [SerializeField]
            private SVGImporter.SVGAsset signSVG = null;
            #endregion

            #region Properties
            public DPBaseLanguage Language
            {
                get { return language; }
            }

            public SVGImporter.SVGAsset SignSVG
            {
                get { return signSVG; }
            }
            #endregion
        }
        #endregion
    }
}
