// Host: the framework modules' own scenes, laid out as the code implies them. "CheckWritePermissionAndroidScene"
// is the Android bootstrap scene of a split (APK + expansion file) Google build: its OBBDownloadManager asks
// GoogleOBBHandler for the storage permission and the main expansion file, then loads the next build index.
// MainUI counts it among the start scenes.
using DRATEREX.Deploy.Building;
using DRATEREX.Starter2;
using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TownHost
{
    public static class FrameworkScenes
    {
        /// <summary>The storage-permission and expansion-file scene, by the name MainUI gives it.</summary>
        public const string CheckWritePermission = "CheckWritePermissionAndroidScene";

        /// <summary>Its build index: the scene it goes on to, the next one, is the splash.</summary>
        public const int CheckWritePermissionIndex = 1;

        /// <summary>Registers the framework scenes.</summary>
        public static void RegisterAll()
        {
            SceneManager.Register(CheckWritePermission, CheckWritePermissionIndex, BuildCheckWritePermission);
        }

        /// <summary>
        /// The scene: one object with the expansion-file handler and the manager that starts it, and the
        /// licence key holder asset as the editor would have saved it for this package, with no key filled in.
        /// </summary>
        public static void BuildCheckWritePermission()
        {
            LVLKeyHolderScriptableObject keyHolder = ScriptableObject.CreateInstance<LVLKeyHolderScriptableObject>();
            keyHolder.name = "LVLKeyHolder";
            keyHolder.LVLKey = string.Empty;
            keyHolder.packageName = Application.identifier;
            keyHolder.bundleVersionNumber = 1;

            GameObject root = new GameObject("OBBDownloadManager");
            GoogleOBBHandler handler = root.AddComponent<GoogleOBBHandler>();
            OBBDownloadManager manager = root.AddComponent<OBBDownloadManager>().Set("_googleOBBDownloadHandler", handler);
            manager._googlePlayLVLKeyHolder = keyHolder;
        }
    }
}
