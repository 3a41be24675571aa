/*
 * An immutable product record: every field is readonly and is set once by the single constructor,
 * so the values cannot change after the object is created.
 */
namespace DRATEREX.CrossPromotion.Data
{
    using UnityEngine;

    public class CPDataProduct
    {
        public readonly float gameId;
        public readonly string title;
        public readonly string description;
        public readonly string image;
        public readonly string videoUrl;
        public readonly string buttonText;
        public readonly string buttonUrl;
        /// <summary>
        /// The constructor stores promoBarText and promoBarColor whether or not this flag is set.
        /// </summary>
        public readonly bool promoBar;
        public readonly string promoBarText;
        public readonly string promoBarColor;

        /// <summary>
        /// The arguments map one-to-one, in the same order, onto the fields. No value is checked,
        /// so null strings are stored as given.
        /// </summary>
        public CPDataProduct(float gameId, string title, string description, string image, string videoUrl, string buttonText, string buttonUrl, bool promoBar, string promoBarText, string promoBarColor)
        {
            this.gameId = gameId;
            this.title = title;
            this.description = description;
            this.image = image;
            this.videoUrl = videoUrl;
            this.buttonText = buttonText;
            this.buttonUrl = buttonUrl;
            this.promoBar = promoBar;
            this.promoBarText = promoBarText;
            this.promoBarColor = promoBarColor;
        }
    }
}
