/*
 * Plain serializable data classes that describe an About Us screen: a header, text blocks, social
 * links, footer, privacy, support, newsletter, rate-us and learn-more sections. CPDataAboutUs is
 * the root and holds one instance or list of each of the other types. The classes carry no logic,
 * so any checks for null or empty fields fall to the code that reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DRATEREX.CrossPromotion.Data
{
    [Serializable]
    public class CPDataAboutUs
    {
        public string headerImageTitle;
        /// <summary>
        /// Color32 stores each channel as a byte, so its values run from 0 to 255 rather than the 0
        /// to 1 range of Color.
        /// </summary>
        public Color32 headerBackgroundColor;
        
        public string[] aboutUsBlocks;
        public List<CPDataSocialLink> socialLinks;
        public CPDataFooter footer;
        public CPDataLearnMoreAboutBlock learnMoreAboutBlock;
        public CPDataPrivacyPolicy privacyPolicy;
        public CPDataRateUsBlock rateUsBlock;
        public string aboutUsUrl;
        public string connectWithPandaTitle;
        public string headerImage;
        /// <summary>
        /// A byte array kept beside the headerImage string; the social link, news page and block
        /// classes repeat this string-plus-bytes pairing.
        /// </summary>
        public byte[] headerSprite;
        public CPDataInformation information;
        public CPDataNewsletterBlock newsletterBlock;
        public string connectWithPandaDescription;
        public CPDataSupport support;
    }
    
    [Serializable]
    public class CPDataSocialLink
    {
        public string socialImage;
        public byte[] socialImageSprite;
        public string url;
    }
    
    [Serializable]
    public class CPDataPrivacyPolicy
    {
        public string buttonText;
        public string url;
    }
    
    [Serializable]
    public class CPDataFooter
    {
        public string footerText;
        public Color32 footerBGColor;
    }
    
    [Serializable]
    public class CPDataSupport
    {
        public string buttonText;
        public string url;
    }
    
    [Serializable]
    public class CPDataInformation
    {
        public string informationText;
    }
    
    [Serializable]
    public class CPDataAboutUsBlock
    {
        public string buttonText;
        public string frontImage;
        public byte[] frontSprite;
        public Color32 buttonColor;
        public string bgImage;
        public byte[] bgSprite;
    }
    
    [Serializable]
    public class CPDataNewsletterBlock : CPDataAboutUsBlock
    {
        public string newsletterTitle;
        public string urlNewsletter;
        public string newsletterDescription;
    }
    
    [Serializable]
    public class CPDataRateUsBlock : CPDataAboutUsBlock
    {
        public string urlRateUs;
        public string rateUsDescription;
        public string rateUsTitle;
    }
    
    [Serializable]
    public class CPDataLearnMoreAboutBlock
    {
        public string learnMoreAboutUsURL;
        public string learnMoreAboutUsDescription;
        public string learnMoreAboutUsButtonText;
        public string learnMoreAboutUsTitle;
    }
}
