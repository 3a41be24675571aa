/*
 * Reads values from Unity Remote Settings: store links and live versions per platform, the town
 * season and its version, and flags for the store button and a holiday option. Keys are built as a
 * prefix, an underscore and a name, so the remote configuration must use the same spelling. A
 * store link is cached through TownPlayerPrefsHelper whenever it is fetched, and the cached value
 * is used when the remote one is empty. Each getter supplies a default for a missing key.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public static class RemoteSettingsHelper
    {
        private static string storeLinkPrefixiOS = "StoreLink_iOS";
        private static string storeLinkPrefixGoogle = "StoreLink_Google";
        private static string storeLinkPrefixAmazon = "StoreLink_Amazon";
        private static string storeLinkPrefixHuawei = "StoreLink_Huawei";
        private static string storeLinkPrefixOppo = "StoreLink_Oppo";

        private static string liveVersionPrefixiOS = "LiveVersion_iOS";
        private static string liveVersionPrefixGoogle = "LiveVersion_Google";
        private static string liveVersionPrefixAmazon = "LiveVersion_Amazon";
        private static string liveVersionPrefixHuawei = "StoreLink_Huawei";
        private static string liveVersionPrefixOppo = "StoreLink_Oppo";

        /// <summary>
        /// A store link equal to this value counts as unavailable even though it is not empty.
        /// </summary>
        private static string closedPortalString = "closed";

        public static bool TryGetAppStoreLink(Games game, PlatformType targetPlatform, out string link)
        {
            link = string.Empty;

            var linkPrefix = string.Empty;
            switch (targetPlatform)
            {
                case PlatformType.IOS:
                    linkPrefix = storeLinkPrefixiOS;
                    break;
                case PlatformType.GOOGLE:
                    linkPrefix = storeLinkPrefixGoogle;
                    break;
                case PlatformType.AMAZON:
                    linkPrefix = storeLinkPrefixAmazon;
                    break;
                case PlatformType.HUAWEI:
                    linkPrefix = storeLinkPrefixHuawei;
                    break;
                case PlatformType.Oppo:
                    linkPrefix = storeLinkPrefixOppo;
                    break;
                default:
                    Debug.Log("Unknown platform, aborting...");
                    return false;
            }

            // Example: platform IOS and a game value named X give the key StoreLink_iOS_X.
            var remoteSettingKey = linkPrefix + "_" + game.ToString();
            Debug.Log("Requesting remote setting : " + remoteSettingKey);
            link = RemoteSettings.GetString(remoteSettingKey, string.Empty);
            // An empty remote value means the key was missing, so the last saved link for this
            // game is used instead.
            if (link == string.Empty)
            {
                Debug.Log("Failed to get remote setting, referencing last cached version.");
                link = TownPlayerPrefsHelper.Instance.GetCachedStoreLink(game);
            }
            else
            {
                // Any non-empty remote link replaces the cached one, including the closed value.
                TownPlayerPrefsHelper.Instance.SaveStoreLink(game, link);
            }
            // Returns false for an empty link or the closed value; in both cases the out value
            // still holds that link.
            return link != string.Empty && !link.Equals(closedPortalString);
        }

        public static bool TryGetAppStoreVersion(out string version, PlatformType targetPlatform)
        {
            version = string.Empty;

            var liveVersionPrefix = string.Empty;
            switch (targetPlatform)
            {
                case PlatformType.IOS:
                    liveVersionPrefix = liveVersionPrefixiOS;
                    break;
                case PlatformType.GOOGLE:
                    liveVersionPrefix = liveVersionPrefixGoogle;
                    break;
                case PlatformType.AMAZON:
                    liveVersionPrefix = liveVersionPrefixAmazon;
                    break;
                case PlatformType.HUAWEI:
                    liveVersionPrefix = storeLinkPrefixHuawei;
                    break;
                case PlatformType.Oppo:
                    liveVersionPrefix = liveVersionPrefixOppo;
                    break;
                default:
                    Debug.Log("Unknown platform, aborting...");
                    return false;
            }

            // Unlike store links, the name comes from the global game name and no cached fallback
            // is used.
            var remoteSettingKey = liveVersionPrefix + "_" + LinkerGameGlobalManager.GameName.ToString();
            Debug.Log("Requesting remote setting : " + remoteSettingKey);
            version = RemoteSettings.GetString(remoteSettingKey, string.Empty);
            return version != string.Empty;
        }

        public static bool TryGetTownSeason(out TownSeason season)
        {
            string remoteSeason = RemoteSettings.GetString("TownSeason", string.Empty);
            // An empty or unknown value yields false and sets the season to Normal.
            return TryConvertStringToTownSeason(remoteSeason, out season);
        }

        public static int TryGetTownSeasonVersion()
        {
            // Returns -1 when the key is missing.
            return RemoteSettings.GetInt("TownSeasonVersion", -1);
        }

        private static bool TryConvertStringToTownSeason (string seasonString, out TownSeason season )
        {
            bool convertResult = false;
            try
            {
                // Case is ignored, and Enum.Parse also accepts numeric text, so a number outside
                // the defined seasons still converts.
                TownSeason convertSeason = (TownSeason)System.Enum.Parse(typeof(TownSeason), seasonString, true);

                season = convertSeason;
                convertResult = true;
            }
            catch(System.Exception)
            {
                season = TownSeason.Normal;
                convertResult = false;
            }

            return convertResult;
        }

        public static bool TryGetShowIAPButton()
        {
            // Defaults to true, so the store button shows when the key is absent.
            return RemoteSettings.GetBool("ShowIAPButton", true);
        }

        public static bool TryGetHolidayShowAtlantisAndDesert()
        {
            // Defaults to false when the key is absent.
            return RemoteSettings.GetBool("ShowAtlantisAndDesert", false);
        }

        public static int TryGetHolidayShowAtlantisAndDesertVersion()
        {
            return RemoteSettings.GetInt("ShowAtlantisAndDesertVersion", -1);
        }
    }
}
