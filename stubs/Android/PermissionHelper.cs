// Stand-in for the Java class com.zenletix.permissionhelper.PermissionHelper: a fresh device. No permission is
// granted; a request is answered "DENIED" on the next frame through the callback proxy, unless a test called
// TestGrantOnRequest for that permission first.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.zenletix.permissionhelper.PermissionHelper")]
    public class PermissionHelper
    {
        private static readonly HashSet<string> granted = new HashSet<string>();
        private static readonly HashSet<string> denied = new HashSet<string>();
        private static readonly HashSet<string> grantOnRequest = new HashSet<string>();

        /// <summary>Every permission requested, in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        /// <summary>How often the app settings were opened.</summary>
        public static int AppSettingsShown;

        /// <summary>Test hook: the user will allow the next request of this permission (full name, "android.permission.CAMERA").</summary>
        public static void TestGrantOnRequest(string permission)
        {
            grantOnRequest.Add(permission);
        }

        /// <summary>Test hook: back to a fresh device.</summary>
        public static void TestReset()
        {
            granted.Clear();
            denied.Clear();
            grantOnRequest.Clear();
            Requests.Clear();
            AppSettingsShown = 0;
        }

        public static void showAppSettings(object context)
        {
            AppSettingsShown++;
        }

        public static bool hasPermission(string permission)
        {
            return granted.Contains(permission);
        }

        public static bool canRequestPermission(string permission)
        {
            return !granted.Contains(permission);
        }

        public static void requestPermission(string permission, object context, AndroidJavaProxy callback)
        {
            string result = Request(permission);
            UnityPlayer.RunNextFrame(() =>
            {
                if (callback != null) callback.Invoke("OnRequestPermissionResult", new object[] { result });
            });
        }

        /// <summary>Records a request; answers "AUTHORIZED" only if a test allowed it, else "DENIED".</summary>
        internal static string Request(string permission)
        {
            Requests.Add(permission);
            if (grantOnRequest.Remove(permission))
            {
                granted.Add(permission);
                denied.Remove(permission);
                return "AUTHORIZED";
            }
            if (granted.Contains(permission)) return "AUTHORIZED";
            denied.Add(permission);
            return "DENIED";
        }

        internal static bool WasDenied(string permission)
        {
            return denied.Contains(permission);
        }
    }
}
