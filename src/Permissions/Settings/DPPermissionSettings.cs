/*
 * Holds the permission flags that are edited as a project asset; DPPermissionSettingsHandler loads
 * this asset from Resources and toggles one field at a time.
 */
using UnityEngine;

namespace DRATEREX.Permissions.Settings
{
  [CreateAssetMenu(menuName = "DPPermissions/PermissionsData")]
  public class DPPermissionSettings : ScriptableObject
  {
    public bool androidSkipPermissionDialog;
    public bool camera;
    public bool microphone;
    public bool iOSPhotoLibrary;
    public bool iOSNotification;
    public bool androidWriteExternalStorage;
  }
}
