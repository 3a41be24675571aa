// Stand-ins for the Java classes com.zenletix.applinker.AppLinker and StorageHelper: no sister app is installed
// (the app asked to be opened is recorded; a store page asked for is recorded and logged), the game was not
// opened from a portal, and external storage is a folder under the persistent data path whose permission
// follows the permission helper stand-in.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.zenletix.applinker.AppLinker")]
    public class AppLinker
    {
        /// <summary>An app the game asked to open or to show in a store.</summary>
        public sealed class OpenRequest
        {
            public string PackageName;
            public int SourceGameIndex;
            public int TargetSceneID;
            public string Store;
        }

        /// <summary>Every request to open an app or a store page, in order.</summary>
        public static readonly List<OpenRequest> Requests = new List<OpenRequest>();

        public static int getSourceGameID()
        {
            return 0;
        }

        public static int getTargetSceneID()
        {
            return 0;
        }

        public static void resetOpennedFromPortal()
        {
        }

        public static bool isAppInstalled(string packageName)
        {
            return false;
        }

        /// <summary>Records the app; it is not installed, so nothing opens.</summary>
        public static bool tryOpenApp(string packageName, int sourceGameIndex, int targetSceneID)
        {
            Requests.Add(new OpenRequest { PackageName = packageName, SourceGameIndex = sourceGameIndex, TargetSceneID = targetSceneID });
            return false;
        }

        public static void openGooglePlayStore(string packageName)
        {
            OpenStore(packageName, "GooglePlay");
        }

        public static void openAmazonStore(string packageName)
        {
            OpenStore(packageName, "Amazon");
        }

        /// <summary>Records the store page asked for and says so in the log (nothing opens here).</summary>
        private static void OpenStore(string packageName, string store)
        {
            Requests.Add(new OpenRequest { PackageName = packageName, Store = store });
            Debug.Log("AppLinker: opening the " + store + " store page of " + packageName + ".");
        }
    }

    [JavaClass("com.zenletix.applinker.StorageHelper")]
    public class StorageHelper
    {
        private const string StoragePermission = "android.permission.WRITE_EXTERNAL_STORAGE";

        /// <summary>The shared external storage: a folder "external" under the persistent data path.</summary>
        public static string getExternalStoragePath()
        {
            string path = Path.Combine(Application.persistentDataPath, "external");
            Directory.CreateDirectory(path);
            return path;
        }

        public static bool isExternalStoragePermissionGranted()
        {
            return PermissionHelper.hasPermission(StoragePermission);
        }

        /// <summary>Asks for the storage permission; like the permission helper, it grants nothing unless a test said so.</summary>
        public static void requestExternalStoragePermission()
        {
            PermissionHelper.Request(StoragePermission);
        }

        public static bool shouldShowExternalStoragePermissionRationale()
        {
            return PermissionHelper.WasDenied(StoragePermission);
        }
    }
}
