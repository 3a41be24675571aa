/*
 * Pulls a numeric price from a store price string, keeping the first run of digits and turning a
 * comma separator into a dot.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace DRATEREX.IAP.Base.Editor {
    public static class PriceParser {
        public static bool ParsePrice(string price, out float priceValue) {
            var result = false;
            priceValue = 0f;

            if (!string.IsNullOrEmpty(price)) {
                // "$1,99" matches "1,99" and parses as 1.99, while "1,999.00" matches only "1,999"
                // and gives 1.999. Input with no digits fails and leaves 0.
                var priceMatch = Regex.Match(price, @"\d+\.?\,?\d*");
                result = float.TryParse(priceMatch.Value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out priceValue);
            }

            return result;
        }
    }
}
