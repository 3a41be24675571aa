/*
 * An immutable rate-app record whose four readonly fields are set once by the constructor.
 */
namespace DRATEREX.CrossPromotion.Data
{
    public class CPDataRateApp
    {
        public readonly string title;
        public readonly string description;
        public readonly string buttonText;
        public readonly string buttonUrl;

        /// <summary>
        /// The values are stored unchecked, in parameter order, and nulls pass through unchanged.
        /// </summary>
        public CPDataRateApp(string title, string description, string buttonText, string buttonUrl)
        {
            this.title = title;
            this.description = description;
            this.buttonText = buttonText;
            this.buttonUrl = buttonUrl;
        }
    }
}
