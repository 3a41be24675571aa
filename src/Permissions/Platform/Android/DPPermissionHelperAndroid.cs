/*
 * Bridges permission calls to a Java helper class through Unity's JNI wrappers. The constructor
 * fills a short list of accepted permission names. It also obtains the static helper class and the
 * current Unity activity, which ShowAppSettings and RequestPermission pass as the context. Callers
 * use bare names such as CAMERA: the android.permission. prefix is added before each Java call and
 * stripped again when a request result comes back. That result arrives through
 * RequestPermissionCallBack, which turns the result text into a status and raises OnAuthorized or
 * OnDenied.
 */
using System.Collections.Generic;
using DRATEREX.Permissions.Core;
using UnityEngine;

namespace DRATEREX.Permissions.Platform.Android
{
  public class DPPermissionHelperAndroid : IDPPermissionHelper
  {
    public delegate void PermissionResult(string permission, string result);
    private const string AndroidJavaClassName = "com.zenletix.permissionhelper.PermissionHelper";
    private const string AndroidUnityPlayerName = "com.unity3d.player.UnityPlayer";
    private const string AndroidUnityCurrentActivityName = "currentActivity";
    private const string AndroidPermissionPrefix = "android.permission.";
    private const string AndroidShowAppSettingsMethod = "showAppSettings";
    private const string AndroidHasPermissionMethod = "hasPermission";
    private const string AndroidRequestPermissionMethod = "requestPermission";
    private const string AndroidCanRequestPermissionMethod = "canRequestPermission";
    private const string Error_NotHavePermission = "Android platform don't have this permission! Please check the permission belongs to Android platform!";
    public event System.Action<string> OnAuthorized;
    public event System.Action<string> OnDenied;
    private List<string> androidPermissions;
    private AndroidJavaClass _instanceAJC;
    private AndroidJavaObject _contextAJO;


    public DPPermissionHelperAndroid()
    {
      Initialize();
    }

    private void Initialize()
    {
      // Only these names pass the checks in HasPermission and RequestPermission; any other name is
      // logged and refused.
      androidPermissions = new List<string>
      {
        "CAMERA",
        "RECORD_AUDIO",
        "WRITE_EXTERNAL_STORAGE"
      };
      _instanceAJC = new AndroidJavaClass(AndroidJavaClassName);
      AndroidJavaObject activity = new AndroidJavaClass(AndroidUnityPlayerName);
      // The activity is read once here and reused for every later call that needs a context.
      _contextAJO = activity.GetStatic<AndroidJavaObject>(AndroidUnityCurrentActivityName);
    }

    public void ShowAppSettings()
    {
      _instanceAJC.CallStatic(AndroidShowAppSettingsMethod, _contextAJO);
    }

    public bool HasPermission(string permission)
    {
      if (!androidPermissions.Contains(permission))
      {
        DPLogger.Log(Error_NotHavePermission);
        return false;
      }

      // For example, CAMERA is sent as android.permission.CAMERA.
      return _instanceAJC.CallStatic<bool>(AndroidHasPermissionMethod,
        AndroidPermissionPrefix + permission);
    }

    public void RequestPermission(string permission)
    {
      if (!androidPermissions.Contains(permission))
      {
        DPLogger.Log(Error_NotHavePermission);
        return;
      }
      
      var androidOnlyPermissionFullPath = AndroidPermissionPrefix + permission;
      // The callback object is built with the full permission name and RequestPermissionCallBack,
      // the method that handles the request's result.
      var DPCallBack = new DPPermissionCallBackAndroid(androidOnlyPermissionFullPath, RequestPermissionCallBack);
      _instanceAJC.CallStatic(AndroidRequestPermissionMethod,
        androidOnlyPermissionFullPath, _contextAJO, DPCallBack);
    }

    public bool CanRequestPermission(string permission)
    {
      return _instanceAJC.CallStatic<bool>(AndroidCanRequestPermissionMethod,
        AndroidPermissionPrefix + permission);
    }

    private void RequestPermissionCallBack(string permission, string result)
    {
      var convertedResult = DPPermissionConverter.ConvertStringToPermissionStatusEnum(result);
      // For example, android.permission.RECORD_AUDIO is reported to listeners as RECORD_AUDIO, the
      // same form the caller passed in.
      var trimmedPermission = permission.Replace(AndroidPermissionPrefix, string.Empty);

      // Statuses other than Authorized and Denied raise no event.
      switch (convertedResult)
      {
        case DPPermissionStatus.Authorized:
          OnAuthorized?.Invoke(trimmedPermission);
          break;
        case DPPermissionStatus.Denied:
          OnDenied?.Invoke(trimmedPermission);
          break;
      }
    }
  }
}
