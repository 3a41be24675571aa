/*
 * Serializable news page data: a popup message, page link, image URL, button text and image bytes.
 */
using System;

namespace DRATEREX.CrossPromotion.Data
{
   [Serializable]
   public class CPDataNewsPage
   {
      public CPDataPopUpMsg popUpMsg;
      public string newsPageURL;
      public string newsPageImageUrl;
      public string buttonText;
      public byte[] newsPageSprite;
   }
}
