/*
 * Declares serializable containers for Unity UI references used by cross-promotion about-us blocks
 * and their footer, plus string constants for two back-end module names.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    [Serializable]
    public class CPAbaoutUSLearnMoreAboutZenleTixBlockVisual
    {
        public Text learnMoreAboutUsTitle;
        public Text learnMoreAboutUsDescription;
        public Text learnMoreAboutUsButtonTxt;
    }

    /// <summary>
    /// Base type whose root object, button text and images are inherited by the newsletter and
    /// rate-us blocks.
    /// </summary>
    [Serializable]
    public class CPAbaoutUSBlockVisual
    {
        public GameObject BlockObject;
        public Text buttonText;
        public Image frontImage;
        public Image buttonColor;
        public Image bgImage;
    }

    [Serializable] 
    public class CPVisualNewsletterBlock : CPAbaoutUSBlockVisual
    {
        public AboutUsBlockType aboutUsBlockType;
        public Text newsletterTitle;
        public Text newsletterDescription;
    }

    [Serializable]
    public class CPDataRateUsBlock : CPAbaoutUSBlockVisual
    {
        public Text rateDescription;

        public Text rateUsTitle;
    }

    [Serializable]
    public class CPAbaoutUSFooterVisual
    {
        public Text footerText;

        /// <summary>
        /// A list, so the footer can hold any number of background images.
        /// </summary>
        public List<Image> footerBGColor;
    }

    public class CPModulesBackEndNames
    {
        /// <summary>
        /// Const values are inlined into callers when compiled.
        /// </summary>
        public const string NewsModule = "newsModule";
        public const string PromotionModule = "promotionModule";
    }
}
