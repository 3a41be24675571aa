/*
 * Parses the cross-promotion JSON with FullSerializer into a dictionary of sections and builds one
 * data object per section. The news, promo and about-us sections are printed back to compact JSON
 * and handed to Unity's JsonUtility. The rate-app, splash and category sections are read field by
 * field. Their Get helpers return null, 0 or false for a field that is missing or has another JSON
 * type, so a malformed field never stops the parse. The caller owns the category list, which is
 * refilled in place.
 */
using System.Collections.Generic;
using UnityEngine;
using FS = DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Reads the backend's "crosspromotionData" section into the cross-promotion data classes:
    /// "newsModule" and "promotionModule" (see <see cref="CPModulesBackEndNames"/>), "aboutUs",
    /// "rateApp", "splash" and "categories" (each with "categoryId" and "products"). Missing parts
    /// come back null or empty.
    /// </summary>
    public static class CPBackendDataParser
    {
        private const string AboutUsKey = "aboutUs";
        private const string RateAppKey = "rateApp";
        private const string SplashKey = "splash";
        private const string CategoriesKey = "categories";
        private const string CategoryIdKey = "categoryId";
        private const string ProductsKey = "products";

        /// <summary>
        /// False when the text is not a JSON object; the outputs are then left empty.
        /// </summary>
        public static bool TryParse(string json, out CPDataNewsPage newsPage, out CPDataPromoPage promoPage, out CPDataAboutUs aboutUs,
            out CPDataRateApp rateApp, out CPDataSplash splash, List<CPDataCategory> categories)
        {
            // Reset comes first, so each return path, including the false one, leaves no data from
            // a previous call.
            newsPage = null;
            promoPage = null;
            aboutUs = null;
            rateApp = null;
            splash = null;
            categories.Clear();

            FS.fsData data;
            // A parse error, a null result or a top-level array or scalar all count as failure.
            if (FS.fsJsonParser.Parse(json, out data).Failed || data == null || !data.IsDictionary)
            {
                return false;
            }

            var sections = data.AsDictionary;

            FS.fsData section;
            if (TryGetDictionary(sections, CPModulesBackEndNames.NewsModule, out section))
            {
                // JsonUtility reads only text, so the section is serialized again before it is
                // deserialized.
                newsPage = JsonUtility.FromJson<CPDataNewsPage>(FS.fsJsonPrinter.CompressedJson(section));
            }
            if (TryGetDictionary(sections, CPModulesBackEndNames.PromotionModule, out section))
            {
                promoPage = JsonUtility.FromJson<CPDataPromoPage>(FS.fsJsonPrinter.CompressedJson(section));
            }
            if (TryGetDictionary(sections, AboutUsKey, out section))
            {
                aboutUs = JsonUtility.FromJson<CPDataAboutUs>(FS.fsJsonPrinter.CompressedJson(section));
            }
            if (TryGetDictionary(sections, RateAppKey, out section))
            {
                var fields = section.AsDictionary;
                rateApp = new CPDataRateApp(GetString(fields, "title"), GetString(fields, "description"),
                    GetString(fields, "buttonText"), GetString(fields, "buttonUrl"));
            }
            if (TryGetDictionary(sections, SplashKey, out section))
            {
                var fields = section.AsDictionary;
                splash = new CPDataSplash(GetString(fields, "image"), GetString(fields, "text"));
            }

            FS.fsData categoryList;
            // If categories is missing or is not an array, the list stays empty while the method
            // still returns true.
            if (sections.TryGetValue(CategoriesKey, out categoryList) && categoryList != null && categoryList.IsList)
            {
                foreach (var categoryData in categoryList.AsList)
                {
                    // Non-object entries are skipped, so a list index may not match the entry's
                    // position in the JSON.
                    if (categoryData == null || !categoryData.IsDictionary) continue;
                    var categoryFields = categoryData.AsDictionary;
                    // A missing or non-numeric categoryId yields category 0.
                    var category = new CPDataCategory(GetFloat(categoryFields, CategoryIdKey));

                    FS.fsData productList;
                    if (categoryFields.TryGetValue(ProductsKey, out productList) && productList != null && productList.IsList)
                    {
                        foreach (var productData in productList.AsList)
                        {
                            if (productData == null || !productData.IsDictionary) continue;
                            category.categoryProducts.Add(ReadProduct(productData.AsDictionary));
                        }
                    }
                    // A category is added even when it has no products array.
                    categories.Add(category);
                }
            }

            return true;
        }

        private static CPDataProduct ReadProduct(Dictionary<string, FS.fsData> fields)
        {
            return new CPDataProduct(GetFloat(fields, "gameId"), GetString(fields, "title"), GetString(fields, "description"),
                GetString(fields, "image"), GetString(fields, "videoUrl"), GetString(fields, "buttonText"), GetString(fields, "buttonUrl"),
                GetBool(fields, "promoBar"), GetString(fields, "promoBarText"), GetString(fields, "promoBarColor"));
        }

        private static bool TryGetDictionary(Dictionary<string, FS.fsData> fields, string key, out FS.fsData value)
        {
            return fields.TryGetValue(key, out value) && value != null && value.IsDictionary;
        }

        private static string GetString(Dictionary<string, FS.fsData> fields, string key)
        {
            FS.fsData value;
            // Only JSON strings count; for example, "title": 5 gives null.
            return fields.TryGetValue(key, out value) && value != null && value.IsString ? value.AsString : null;
        }

        /// <summary>
        /// Whole numbers arrive as Int64 and fractions as double; both become float, so "gameId":
        /// 12 gives 12f, "gameId": "12" gives 0f, and 16777217 rounds to 16777216f.
        /// </summary>
        private static float GetFloat(Dictionary<string, FS.fsData> fields, string key)
        {
            FS.fsData value;
            if (!fields.TryGetValue(key, out value) || value == null) return 0f;
            if (value.IsDouble) return (float)value.AsDouble;
            if (value.IsInt64) return value.AsInt64;
            return 0f;
        }

        private static bool GetBool(Dictionary<string, FS.fsData> fields, string key)
        {
            FS.fsData value;
            // Only a JSON true gives true; the string "true" gives false.
            return fields.TryGetValue(key, out value) && value != null && value.IsBool && value.AsBool;
        }
    }
}
