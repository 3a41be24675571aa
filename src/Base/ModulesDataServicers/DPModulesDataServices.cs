/*
 * Splits one back-end JSON response into per-module pieces and hands each to its module by
 * publishing that piece as text on a module-specific event. Each section is looked up by a fixed
 * top-level key and skipped when absent or null. The game data section is handled last: it sets
 * the country code in the shared runtime core data and then signals that all data has arrived.
 */
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Base.EventAggregator;
using FullSerializer = DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.Base.ModulesDataServicers
{
    public static class DPModulesDataServices
    {
        private const string GameDataKey = "gameData";
        private const string CountryCodeKey = "countryCode";

        private const string CrossPromotionDataKey = "crosspromotionData";
        private const string CrossPromotion3DataKey = "crosspromotion3Data";
        private const string CustomGameDataKey = "customGameData";
        private const string IapDataKey = "iapData";
        private const string InterstitialDataKey = "interstitialData";
        private const string SubscriptionDataKey = "subscriptionData";
        private const string AccountDataKey = "accountData";
        private const string UpdaterDataKey = "updaterData";
        private const string WeChatDataKey = "wechatData";

        public static void ParseAndSendToModules(string jsonBackEndData)
        {
            FullSerializer.fsData deserializedData = FullSerializer.fsJsonParser.Parse(jsonBackEndData);
            var parsedDataAsDictionary = deserializedData.AsDictionary;

            // Publish calls subscribers synchronously, so this order is the order in which modules
            // receive their data; the updater section goes first.
            TryGetModuleDataAndSendToModule<OnUpdaterReceiveDataEvent>(parsedDataAsDictionary, UpdaterDataKey);

            TryGetModuleDataAndSendToModule<OnCPReceiveDataEvent>(parsedDataAsDictionary, CrossPromotionDataKey);
            TryGetModuleDataAndSendToModule<OnCP3ReceiveDataEvent>(parsedDataAsDictionary, CrossPromotion3DataKey);

            TryGetModuleDataAndSendToModule<OnCustomGameReceiveDataEvent>(parsedDataAsDictionary, CustomGameDataKey);
            TryGetModuleDataAndSendToModule<OnIAPReceiveDataEvent>(parsedDataAsDictionary, IapDataKey);
            TryGetModuleDataAndSendToModule<OnInterstitialReceiveDataEvent>(parsedDataAsDictionary, InterstitialDataKey);

            TryGetModuleDataAndSendToModule<OnAccountReceiveDataEvent>(parsedDataAsDictionary, AccountDataKey);
            TryGetModuleDataAndSendToModule<OnSubscriptionReceiveDataEvent>(parsedDataAsDictionary, SubscriptionDataKey);
            TryGetModuleDataAndSendToModule<OnWeChatReceiveDataEvent>(parsedDataAsDictionary, WeChatDataKey);

            // Kept last so the all-data event is raised only after every module event above has
            // been delivered.
            TryParseGameData(parsedDataAsDictionary);
        }

        private static void TryParseGameData(Dictionary<string, FullSerializer.fsData> parsedDataAsDictionary)
        {
            parsedDataAsDictionary.TryGetValue(GameDataKey, out var gameDataAsFsData);
            // A missing, null or non-object game section leaves the country code untouched and
            // raises no all-data event.
            bool isGameDataValid = gameDataAsFsData != null && !gameDataAsFsData.IsNull && gameDataAsFsData.IsDictionary;

            if (isGameDataValid)
            {
                DPBase.Instance.RuntimeCoreData.gameInformationData.countryCode = TryParseCountryCode(gameDataAsFsData.AsDictionary);

                DPBaseEventAggregator.GetEvent<OnAllDataReceivedEvent>().Publish();
            }
        }

        private static DPBaseCountryCode TryParseCountryCode(Dictionary<string, FullSerializer.fsData> gameDataAsDictionary)
        {
            var countryCode = DPBaseCountryCode.Unknown;

            gameDataAsDictionary.TryGetValue(CountryCodeKey, out var countryCodeAsFsData);
            // Matching ignores case; Enum.TryParse also accepts numeric text, so a digit string
            // yields that number even with no named member, while an unmatched name keeps Unknown.
            if (countryCodeAsFsData != null && !countryCodeAsFsData.IsNull && countryCodeAsFsData.IsString
                && System.Enum.TryParse(countryCodeAsFsData.AsString, true, out DPBaseCountryCode parsedCountryCode))
            {
                countryCode = parsedCountryCode;
            }

            return countryCode;
        }

        /// <summary>
        /// The constraint lets the aggregator create the event on first use and guarantees that
        /// Publish takes a single string.
        /// </summary>
        private static void TryGetModuleDataAndSendToModule<TDataEvent>(
            Dictionary<string, FullSerializer.fsData> parsedDataAsDictionary, string moduleDataKey)
            where TDataEvent : DPBaseEventBase<string>, new()
        {
            if (TryGetModuleDataAsString(parsedDataAsDictionary, moduleDataKey, out var moduleDataAsString))
            {
                var moduleDataToSendEvent = DPBaseEventAggregator.GetEvent<TDataEvent>();
                moduleDataToSendEvent.Publish(moduleDataAsString);
            }
        }

        private static bool TryGetModuleDataAsString(Dictionary<string, FullSerializer.fsData> parsedDataAsDictionary,
            string moduleDataKey, out string moduleDataAsString)
        {
            bool getResult = false;
            // Empty string on failure; callers check the return value rather than this.
            moduleDataAsString = string.Empty;

            parsedDataAsDictionary.TryGetValue(moduleDataKey, out var moduleDataAsFsData);
            // Any non-null value counts, whatever its type, so an empty object or a number is
            // still forwarded in its text form.
            if (moduleDataAsFsData != null && !moduleDataAsFsData.IsNull)
            {
                moduleDataAsString = moduleDataAsFsData.ToString();
                getResult = true;
            }

            return getResult;
        }
    }
}
