/*
 * Builds the backend data URL from a base address chosen by the test-mode tier, followed by a
 * query string. The query holds build details, the language and one group of parameters for each
 * enabled module. The data fetcher calls GetUrl each time it starts a request, so tier, build data
 * and module settings are read fresh on every attempt. The query part is lowercased and
 * URI-escaped, while the base is appended unchanged.
 */
using System;
using System.Text;
using UnityEngine;

namespace DRATEREX.Base.Core
{
    public static class DPBaseDataFetcherUrlManager
    {
        #region Constants

        private const string DataUrlBaseProduction = "https://api.example/?";
        private const string DataUrlBasePreview = "https://preview-api.example/?";
        private const string DataUrlBaseStaging = "https://staging-api.example/?";

        #endregion

        #region Public Methods

        public static string GetUrl()
        {
            StringBuilder urlStringBuilder = new StringBuilder();
            urlStringBuilder.Append(GetBaseUrl());
            urlStringBuilder.Append(GetBuildInformationUrl());
            return urlStringBuilder.ToString();
        }

        #endregion
        #region Private Methods

        private static string GetBaseUrl()
        {
            string url = string.Empty;
            // A tier that matches none of the three cases leaves the base empty, so the URL then
            // starts directly with the query parameters.
            switch (DRATEREX.Base.TestMode.DPBaseTestMode.Instance.TierType)
            {
                case DRATEREX.Base.TestMode.DPBaseTestModeTierType.Production:
                    url = DataUrlBaseProduction;
                    break;
                case DRATEREX.Base.TestMode.DPBaseTestModeTierType.Preview:
                    url = DataUrlBasePreview;
                    break;
                case DRATEREX.Base.TestMode.DPBaseTestModeTierType.Staging:
                    url = DataUrlBaseStaging;
                    break;
            }
            return url;
        }

        private static string GetBuildInformationUrl()
        {
            StringBuilder stringBuilder = new StringBuilder();
            BuildInformationData buildInformation = DPBase.Instance.RuntimeCoreData.buildInformationData;
            // Example: identifier Com.Game, version 1.2, and a platform and language whose text
            // forms are Android and EN, with no modules enabled, give
            // bundle-identifier=com.game&bundle-version=1.2&release-platform=android&language=en.
            stringBuilder.Append("bundle-identifier=");
            stringBuilder.Append(buildInformation.bundleIdentifier);
            stringBuilder.Append("&bundle-version=");
            stringBuilder.Append(buildInformation.bundleVersion);
            stringBuilder.Append("&release-platform=");
            stringBuilder.Append(buildInformation.platform);
            stringBuilder.Append("&language=");
            stringBuilder.Append(DRATEREX.Base.Language.DPBaseLanguageManager.Instance.Language);
            stringBuilder.Append(GetModulesUrl());
            // Lowercasing covers every value, including module arguments, before EscapeUriString
            // escapes characters such as spaces. Reserved characters such as & and = are left
            // unescaped.
            return Uri.EscapeUriString(stringBuilder.ToString().ToLower());
        }

        private static string GetModulesUrl()
        {
            StringBuilder stringBuilder = new StringBuilder();
            DPBaseRuntimeCoreData runtimeCoreData = DPBase.Instance.RuntimeCoreData;
            // Each enabled module appends its own parameters in this fixed order; disabled modules
            // add nothing.
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("crosspromotion", runtimeCoreData.crossPromotionInformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("crosspromotion3", runtimeCoreData.crossPromotion3InformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("iap", runtimeCoreData.iapInformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("subscription", runtimeCoreData.subscriptionInformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("account", runtimeCoreData.accountInformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("updater", runtimeCoreData.updaterInformationData));
            stringBuilder.Append(GetModuleUrlParamsIfEnabled("wechat", runtimeCoreData.weChatInformationData));
            return stringBuilder.ToString();
        }

        private static string GetModuleUrlParamsIfEnabled(string moduleUrlPart, ModuleInformationData moduleInformationData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Every group begins with &, which joins it onto the language parameter or onto the
            // previous module's group.
            if (moduleInformationData.enabled)
            {
                stringBuilder.Append("&");
                stringBuilder.Append(moduleUrlPart);
                stringBuilder.Append("-api-version=");
                stringBuilder.Append(moduleInformationData.apiVersion);
                if (moduleInformationData.dataFetchingArguments != null)
                {
                    // Null or empty arguments are skipped, and each remaining one adds a repeated
                    // key. For example, iap with apiVersion 3 and arguments a, empty and b gives
                    // &iap-api-version=3&iap-arg=a&iap-arg=b.
                    foreach (string dataFetchingArgument in moduleInformationData.dataFetchingArguments)
                    {
                        if (!string.IsNullOrEmpty(dataFetchingArgument))
                        {
                            stringBuilder.Append("&");
                            stringBuilder.Append(moduleUrlPart);
                            stringBuilder.Append("-arg=");
                            stringBuilder.Append(dataFetchingArgument);
                        }
                    }
                }
            }
            return stringBuilder.ToString();
        }

        #endregion
    }
}
