/*
 * Holds the runtime configuration as plain serializable fields: build, base and per-module
 * settings are read from JSON, while device and game information are marked non-serialized and
 * filled in at runtime by other code. The module settings share a common abstract base, and
 * GetModuleInformationData gathers them into one list so callers can treat every module uniformly
 * through that base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DRATEREX.Base
{
    [Serializable]
    public class DPBaseRuntimeCoreData
    {
        public BuildInformationData    buildInformationData    = new BuildInformationData();
        public BaseInformationData     baseInformationData     = new BaseInformationData();
        /// <summary>
        /// Skipped by serialization, so JSON never sets or writes this; it is populated from the
        /// advertising identifier request after loading.
        /// </summary>
        [NonSerialized]
        public DeviceInformationData   deviceInformationData   = new DeviceInformationData();
        /// <summary>
        /// Also skipped by serialization; the country code here is written when back-end game data
        /// is parsed.
        /// </summary>
        [NonSerialized]
        public GameInformationData     gameInformationData     = new GameInformationData();
        public AdvertisementInformationData   advertisementInformationData   = new AdvertisementInformationData();
        public CrossPromotionInformationData  crossPromotionInformationData  = new CrossPromotionInformationData();
        public CrossPromotion3InformationData crossPromotion3InformationData = new CrossPromotion3InformationData();
        public IAPInformationData             iapInformationData             = new IAPInformationData();
        public InterstitialInformationData    interstitialInformationData    = new InterstitialInformationData();
        public SubscriptionInformationData    subscriptionInformationData    = new SubscriptionInformationData();
        public AccountInformationData         accountInformationData         = new AccountInformationData();
        public UpdaterInformationData         updaterInformationData         = new UpdaterInformationData();
        public WeChatInformationData          weChatInformationData          = new WeChatInformationData();
        public AnalyticsInformationData       analyticsInformationData       = new AnalyticsInformationData();

        public DPBaseRuntimeCoreData() { }

        /// <summary>
        /// Builds a fresh list on each call, so adding or removing entries does not affect the core
        /// data, but the entries are the same objects as these fields, so edits to them do.
        /// </summary>
        public List<ModuleInformationData> GetModuleInformationData()
        {
            var modulesInformationData = new List<ModuleInformationData>();

            // Ten module entries in a fixed order; build, base, device and game data are left out
            // because their classes do not derive from the module base class.
            modulesInformationData.Add(advertisementInformationData);
            modulesInformationData.Add(crossPromotionInformationData);
            modulesInformationData.Add(crossPromotion3InformationData);
            modulesInformationData.Add(iapInformationData);
            modulesInformationData.Add(interstitialInformationData);
            modulesInformationData.Add(accountInformationData);
            modulesInformationData.Add(subscriptionInformationData);
            modulesInformationData.Add(updaterInformationData);
            modulesInformationData.Add(weChatInformationData);
            modulesInformationData.Add(analyticsInformationData);

            return modulesInformationData;
        }
    }

    [Serializable]
    public class BuildInformationData
    {
        public string commitID;
        public string platform;
        public string planName;
        public string environment;
        public string bundleIdentifier;
        public string bundleVersion;
        public string bundleVersionCode;
        public string unityVersion;
    }

    [Serializable]
    public class BaseInformationData
    {
        public bool killOutgoingTraffic;
        public bool killParentsLock;
        public bool forceTestModeOn;
    }

    public class DeviceInformationData
    {
        public string advertisingIdentifier;
        public bool advertisingIdentifierEnabled;
    }

    public class GameInformationData
    {
        public DPBaseCountryCode countryCode;
    }

    /// <summary>
    /// Common settings for each module; subclasses add their own fields and supply a constant key.
    /// </summary>
    [Serializable]
    public abstract class ModuleInformationData
    {
        public bool enabled;
        public string version;
        public string apiVersion;
        public string[] dataFetchingArguments;
        /// <summary>
        /// A property rather than a field, so it is not serialized; each subclass returns a fixed
        /// string instead.
        /// </summary>
        public abstract string ModuleKey { get; }
    }

    [Serializable]
    public class AdvertisementInformationData : ModuleInformationData
    {
        public bool useTestAds;
        public override string ModuleKey {
            get {
                return "DPAdvertisement";
            }
        }
    }

    [Serializable]
    public class CrossPromotionInformationData : ModuleInformationData
    {
        public int overlayMode;
        public override string ModuleKey {
            get {
                return "DPCrosspromotion";
            }
        }
    }

    [Serializable]
    public class IAPInformationData : ModuleInformationData
    {
        public string huaweiAppID;
        public string huaweiCPID;
        public string huaweiPublicPaymentKey;
        public string huaweiPrivatePaymentKey;
        public string oppoAppKey;
        public string oppoAppSecret;
        public override string ModuleKey {
            get {
                return "DPIAP";
            }
        }
    }
}
