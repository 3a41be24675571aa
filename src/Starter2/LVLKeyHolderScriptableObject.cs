/*
 * An asset, created from the asset menu, that stores the Google Play licensing key, package name
 * and bundle version, which OBBDownloadManager passes to its OBB handler.
 */
using UnityEngine;
namespace  DRATEREX.Starter2 
{
    [CreateAssetMenu (fileName = "LVLKeyDataHolder", menuName = "DPStarter2/Google/LVLKeyHolderScriptableObject", order = 1)]

    public class LVLKeyHolderScriptableObject : ScriptableObject  {
        [Tooltip("This is only used for Google builds when the build size is more than 100+ MB. In that case we split the APK into APK+OBB." +
                 "This is done because the DeploymentSettings JSON file is not available if we split into APK+OBB")]
        public string LVLKey =string.Empty;
        public string packageName= string.Empty;
        public int bundleVersionNumber = 1;
    }
}
