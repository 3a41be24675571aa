/*
 * Reads and writes the permission flags asset stored in Resources under the name
 * DPPermissionSettings. Every accessor calls GetPermissionSettings, which loads the asset again on
 * each call, so the asset must exist or these calls throw on the null result.
 * CachePermissionSettings copies all six flags into a private in-memory instance.
 * SetPermissionSettingsToCache writes them back through the toggles, so a caller can change the
 * asset and later restore its earlier values.
 */
using UnityEngine;

namespace DRATEREX.Permissions.Settings
{
  public static class DPPermissionSettingsHandler
  {
    private const string DPPermissionSettingsString = "DPPermissionSettings";
    /// <summary>
    /// This instance is created when the class is first used and is never loaded from disk. It
    /// holds only what the last CachePermissionSettings call copied, and all its flags are false
    /// before that.
    /// </summary>
    private static readonly DPPermissionSettings _cachedPermissionSettings = ScriptableObject.CreateInstance<DPPermissionSettings>();
    public static void CachePermissionSettings()
    {
      _cachedPermissionSettings.androidSkipPermissionDialog = GetPermissionSettings().androidSkipPermissionDialog;
      _cachedPermissionSettings.camera = GetPermissionSettings().camera;
      _cachedPermissionSettings.microphone = GetPermissionSettings().microphone;
      _cachedPermissionSettings.androidWriteExternalStorage = GetPermissionSettings().androidWriteExternalStorage;
      _cachedPermissionSettings.iOSNotification = GetPermissionSettings().iOSNotification;
      _cachedPermissionSettings.iOSPhotoLibrary = GetPermissionSettings().iOSPhotoLibrary;
    }

    public static void SetPermissionSettingsToCache()
    {
      ToggleAndroidSkipPermissionDialog(_cachedPermissionSettings.androidSkipPermissionDialog);
      ToggleCameraPermission(_cachedPermissionSettings.camera);
      ToggleMicrophonePermission(_cachedPermissionSettings.microphone);
      ToggleAndroidWriteExternalStoragePermission(_cachedPermissionSettings.androidWriteExternalStorage);
      ToggleIOSNotificationPermission(_cachedPermissionSettings.iOSNotification);
      ToggleIOSPhotoLibraryPermission(_cachedPermissionSettings.iOSPhotoLibrary);
    }

    public static void ToggleAndroidSkipPermissionDialog(bool enable)
    {
      GetPermissionSettings().androidSkipPermissionDialog = enable;
    }
    
    public static void ToggleCameraPermission(bool enable)
    {
      GetPermissionSettings().camera = enable;
    }

    public static void ToggleMicrophonePermission(bool enable)
    {
      GetPermissionSettings().microphone = enable;
    }

    public static void ToggleAndroidWriteExternalStoragePermission(bool enable)
    {
      GetPermissionSettings().androidWriteExternalStorage = enable;
    }

    public static void ToggleIOSNotificationPermission(bool enable)
    {
      GetPermissionSettings().iOSNotification = enable;
    }

    public static void ToggleIOSPhotoLibraryPermission(bool enable)
    {
      GetPermissionSettings().iOSPhotoLibrary = enable;
    }

    public static DPPermissionSettings GetPermissionSettings()
    {
      // The as cast gives null when no asset of this type is found under that name.
      return Resources.Load(DPPermissionSettingsString, typeof(DPPermissionSettings)) as DPPermissionSettings;
    }
  }
}
