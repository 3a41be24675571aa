/*
 * An immutable splash record holding an image string and text, both readonly and set only by the
 * constructor.
 */
namespace DRATEREX.CrossPromotion.Data
{
    public class CPDataSplash
    {
        public readonly string image;
        public readonly string text;

        public CPDataSplash(string image, string text)
        {
            this.image = image;
            this.text = text;
        }
    }
}
