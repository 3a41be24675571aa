/*
 * Serializable pop-up message: an image string, an image byte array, a hide flag and text.
 */
using System;

namespace DRATEREX.CrossPromotion
{
    [Serializable]
    public class CPDataPopUpMsg
    {
        public string image;
        public byte[] imageSprite;
        public bool hide;
        public string text;
    }
}
