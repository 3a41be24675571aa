// Stand-in for the Java class com.zenletix.lvl.DPLicenseChecker (Google licence check): the licence service
// always refuses. The answer (LVLResult NOT_LICENSED, "1") comes back by name on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.zenletix.lvl.DPLicenseChecker")]
    public class DPLicenseChecker
    {
        /// <summary>The code the service answers: NOT_LICENSED.</summary>
        public const string NotLicensedCode = "1";

        /// <summary>The GameObject names the checks were asked for, in order.</summary>
        public static readonly List<string> Checks = new List<string>();

        public static void CheckLicense(object activity, string gameObjectName, string callbackMethodName, string publicKey)
        {
            Checks.Add(gameObjectName);
            UnityPlayer.UnitySendMessage(gameObjectName, callbackMethodName, NotLicensedCode);
        }
    }

    /// <summary>Stand-in for com.zenletix.huawei.DPHuaweiDrmChecker: the Huawei DRM check fails.</summary>
    [JavaClass("com.zenletix.huawei.DPHuaweiDrmChecker")]
    public class DPHuaweiDrmChecker
    {
        /// <summary>The method the checker answers on the GameObject.</summary>
        public const string ResultMethodName = "OnCheckDrmResult";

        public static readonly List<string> Checks = new List<string>();

        public static void StartCheckDrm(object activity, string gameObjectName, string huaweiId, string huaweiPublicKey)
        {
            Checks.Add(gameObjectName);
            UnityPlayer.UnitySendMessage(gameObjectName, ResultMethodName, "failed");
        }
    }
}
