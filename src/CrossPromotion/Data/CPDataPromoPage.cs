/*
 * Serializable promo page data that pairs page and image URLs with a nested pop-up message and a
 * promo byte array.
 */
using System;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    [Serializable]
    public class CPDataPromoPage
    {
        public string promoPageUrl;
        public CPDataPopUpMsg popUpMsg;
        public string promoImageUrl;
        public byte[] promoSprite;
    }
}
