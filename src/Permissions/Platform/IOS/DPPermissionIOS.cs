/*
 * Sets up the iOS permission path. DPPermissionHelperIOS creates a persistent GameObject carrying
 * DPPermissionCallBackIOS and subscribes to its two events. Results that reach that object are
 * then re-raised as the helper's own OnAuthorized and OnDenied. The helper accepts only the names
 * in its list and logs an error for any other name.
 */
using System.Collections.Generic;
using DRATEREX.Permissions.Core;
using UnityEngine;

namespace DRATEREX.Permissions.Platform.IOS
{
  public class DPPermissionCallBackIOS : MonoBehaviour
  {
    public event System.Action<string> OnAuthorized;

    public event System.Action<string> OnDenied;

    public void Initialize()
    {
      // Keeps the callback object alive across scene loads, so results that arrive after a scene
      // change still find it.
      DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The two private handlers have the same names as the method-name constants in
    /// DPPermissionHelperIOS. The object's name equals IOSCallBackGameObjectName, which matches
    /// Unity's messaging by object name and method name.
    /// </summary>
    private void OnRequestPermissionAuthorizedIOS(string permission)
    {
      if (OnAuthorized != null)
      {
        OnAuthorized(permission);
      }
    }

    private void OnRequestPermissionDeniedIOS(string permission)
    {
      if (OnDenied != null)
      {
        OnDenied(permission);
      }
    }
  }

  public class DPPermissionHelperIOS : IDPPermissionHelper
  {
    private const string IOSCallBackGameObjectName = "DPPermissionCallBackIOS";

    private const string IOSPermissionAuthorizedCallBackMethodName = "OnRequestPermissionAuthorizedIOS";

    private const string IOSPermissionDeniedCallBackMethodName = "OnRequestPermissionDeniedIOS";

    public event System.Action<string> OnAuthorized;

    public event System.Action<string> OnDenied;

    private DPPermissionCallBackIOS callBackIOS;

    private List<string> IOSPermissions;

    public DPPermissionHelperIOS()
    {
      Initialize();
    }

    private void Initialize()
    {
      // nameof yields DPPermissionCallBackIOS, the same text as IOSCallBackGameObjectName.
      callBackIOS = new GameObject(nameof(DPPermissionCallBackIOS)).AddComponent<DPPermissionCallBackIOS>();
      callBackIOS.Initialize();
      callBackIOS.OnAuthorized += OnRequestPermissionAuthorizedIOS;
      callBackIOS.OnDenied += OnRequestPermissionDeniedIOS;
      // PhotoLibrary and Notification are accepted only on this platform; CAMERA and RECORD_AUDIO
      // also appear in the Android and editor lists.
      IOSPermissions = new List<string>
      {
        "CAMERA",
        "RECORD_AUDIO",
        "PhotoLibrary",
        "Notification",
      };
    }

    public void ShowAppSettings()
    {
    }

    public bool HasPermission(string permission)
    {
      if (!IOSPermissions.Contains(permission))
      {
        Debug.LogError("IOS platform don't have this permission! Please check the permission belongs to IOS platform!");
        return false;
      }

      return false;
    }

    public void RequestPermission(string permission)
    {
      if (!IOSPermissions.Contains(permission))
      {
        Debug.LogError("IOS platform don't have this permission! Please check the permission belongs to IOS platform!");
        return;
      }
    }

    public bool CanRequestPermission(string permission)
    {
      return true;
    }

    private void OnRequestPermissionAuthorizedIOS(string permission)
    {
      if (OnAuthorized != null)
      {
        OnAuthorized(permission);
      }
    }

    private void OnRequestPermissionDeniedIOS(string permission)
    {
      if (OnDenied != null)
      {
        OnDenied(permission);
      }
    }
  }
}
