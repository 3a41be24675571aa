/*
 * Holds Unity references to the text fields, the social-media button panel and the default button
 * of an about-us block, plus a list of social-link objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    [Serializable]
    public class CPAboutUSConnectWithPandaBlockVisual
    {
        public Text privacyPolicyText;
        public Text supportText;
        public Text informationText;
        public Text conectWithPandaTitle;
        public Text conectWithPandaDescription;
        public Transform panelForSocialMediaButtons;
        public GameObject defaultSocialMediaButton;
        /// <summary>
        /// Public but hidden from the Inspector; it starts as an empty list rather than null.
        /// </summary>
        [HideInInspector] public List<GameObject> socialLinks = new List<GameObject>();
    }
}
