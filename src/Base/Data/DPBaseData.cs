/*
 * Loads the runtime core data from a text resource parsed as JSON, then fills in device
 * advertising information through an asynchronous platform request that writes into the returned
 * object.
 */
using DRATEREX.Base;
using UnityEngine;
namespace DRATEREX.Base.Data
{
    public class DPBaseData
    {
        private static readonly string baseDataLogTag = "<color=orange>" + typeof(DPBaseData).Name + "</color>";
        private string jsonData;
        private DPBaseRuntimeCoreData coreData;
        private const string BaseRuntimeDataResource = "DPBaseRuntimeData";
        public DPBaseData() { }
        public DPBaseRuntimeCoreData GetRuntimeCoreData()
        {
            DPLogger.Log(baseDataLogTag, "Reading runtime core data.");
            // Starts from defaults so a missing resource still yields a usable object; each call
            // replaces coreData, so a late callback writes into the newest one.
            coreData = new DPBaseRuntimeCoreData();
            var runtimeDataResource = Resources.Load(BaseRuntimeDataResource);
            jsonData = runtimeDataResource != null ? runtimeDataResource.ToString() : null;
            if (jsonData != null)
            {
                coreData = JsonUtility.FromJson<DPBaseRuntimeCoreData>(jsonData);
            }
            ReadDeviceInformationData();
            return coreData;
        }
        private void ReadDeviceInformationData()
        {
            DPLogger.Log(baseDataLogTag, "Reading device information data.");
            // The request returns false where it is unsupported; the callback is then called
            // directly with an empty identifier and tracking disabled.
            if (!Application.RequestAdvertisingIdentifierAsync(OnRequestAdvertisingIdentifierComplete))
            {
                OnRequestAdvertisingIdentifierComplete(string.Empty, false, string.Empty);
            }
        }
        private void OnRequestAdvertisingIdentifierComplete(string advertisingId, bool trackingEnabled, string errorMsg)
        {
            coreData.deviceInformationData.advertisingIdentifier = advertisingId;
            coreData.deviceInformationData.advertisingIdentifierEnabled = trackingEnabled;
        }
    }
}
