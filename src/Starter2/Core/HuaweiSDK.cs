/*
 * Runs a license check through a native Android class and hands a yes/no result to one
 * caller-supplied callback. GetHuaweiChecker lazily creates a single instance on its own
 * GameObject. CheckLicense stores the callback and starts the native check with the current
 * activity, this object's name and two values read from runtime settings. OnCheckDrmResult
 * receives the string result and passes success to the callback.
 */
using UnityEngine;
using DRATEREX.Deploy.Runtime;
using System;

namespace DRATEREX.Starter2.Core
{
    public class HuaweiSDK : MonoBehaviour
    {
        private static HuaweiSDK instance;

        /// <summary>
        /// Holds one pending callback; a new CheckLicense call replaces any earlier one that has
        /// not yet fired.
        /// </summary>
        private Action<bool> LoginCallback;

        public static HuaweiSDK GetHuaweiChecker()
        {
            if (instance == null)
            {
                var huaweiObj = new GameObject(typeof(HuaweiSDK).Name);
                instance = huaweiObj.AddComponent<HuaweiSDK>();
            }
            return instance;
        }

        public void CheckLicense(Action<bool> loginCallback)
        {
            LoginCallback = loginCallback;
            LoginHuawei();
        }


        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        private void LoginHuawei()
        {
            string hwid = string.Empty;
            string hwpk = string.Empty;
            // The GameObject name goes to the native side so the result can be addressed back to
            // this object by name.
            string gameObjectName = gameObject.name;
            
            GetDRMValues(out hwid,out hwpk);
            using (AndroidJavaClass loginClass = new AndroidJavaClass("com.zenletix.huawei.DPHuaweiDrmChecker"))
            {
                if (loginClass != null)
                {
                    AndroidJavaObject ajcUnityActivity = null;
                    using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        ajcUnityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                    }
                    loginClass.CallStatic("StartCheckDrm", ajcUnityActivity, gameObjectName, hwid, hwpk);
                }
            }
        }

        private void GetDRMValues(out string id, out string publicKey)
        {
            id = string.Empty;
            publicKey = string.Empty;
            RuntimeSettingsLoader runtimeSettings = new RuntimeSettingsLoader();
            runtimeSettings.GetValue("HuaweiID",out id);
            runtimeSettings.GetValue("HuaweiPublicKey",out publicKey);
        }

        /// <summary>
        /// Not called from the C# here; it takes the native result string. Only the exact text
        /// "success" counts as passed. The callback is cleared after one use, so later results are
        /// ignored.
        /// </summary>
        private void OnCheckDrmResult(string message)
        {
            Debug.Log("HuaweiSdk.OnCheckDrmResult: result is " + message);
            if(LoginCallback != null)
            {
                LoginCallback(message == "success");
                LoginCallback = null;
            }
        }
    }
}
