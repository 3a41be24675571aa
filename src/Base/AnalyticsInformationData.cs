/*
 * Serializable module settings keyed DPAnalytics that hold on/off switches for the analytics
 * services alongside their keys, an app name and debug and production server addresses, all kept
 * as public fields.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class AnalyticsInformationData : ModuleInformationData
    {
        public bool flurryEnabled;
        public bool localyticsEnabled;
        public bool localyticsPushNotificationsEnabled;
        public bool sensorsDataEnabled;

        public string keyFlurry;
        public string keyLocalytics;
        public string sensorsDataAppName;
        public string sensorsDataDebugServerURL;
        public string sensorsDataProductionServerURL;

        public override string ModuleKey
        {
            get { return "DPAnalytics"; }
        }
    }
}
