using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// Asks Google's licence service whether this copy is licensed. The answer comes back to this
    /// object by name; a copy that is not licensed quits.
    /// </summary>
    public class GoogleLVLCheck : MonoBehaviour, IDPStarterInitializable
    {
        // Java side of the licence check.
        private const string LicenseCheckerClass = "com.zenletix.lvl.DPLicenseChecker";

        // Method the Java side calls back with the LVLResult code.
        private const string ResultCallbackName = nameof(OnLicenseResult);

        /// <summary>
        /// The last answer of the licence service.
        /// </summary>
        public LVLResult Result { get; private set; } = LVLResult.NO_RESULT;

        /// <summary>
        /// Starts the check on every Google build, whatever it runs on; other builds have nothing to check.
        /// </summary>
        public void Initialize()
        {
            if (!(BuildChecker.GetPlatform() is Google))
            {
                return;
            }

            DPStarterLogHelper.Log("Checking the Google licence.");
            string publicKey = BuildChecker.GetData().GoogleLVLKey;
            using (var checker = new AndroidJavaClass(LicenseCheckerClass))
            {
                AndroidJavaObject activity;
                using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
                checker.CallStatic("CheckLicense", activity, gameObject.name, ResultCallbackName, publicKey);
            }
        }

        // Called by the Java side with the numeric LVLResult.
        private void OnLicenseResult(string code)
        {
            int value;
            Result = int.TryParse(code, out value) ? (LVLResult)value : LVLResult.ERROR_JAVA;
            DPStarterLogHelper.Log("Google licence check result: " + Result);

            if (Result == LVLResult.NOT_LICENSED)
            {
                DPStarterLogHelper.LogError("This copy is not licensed. Quitting.");
                Application.Quit();
            }
        }
    }
}
