/*
 * Gives callers one shared entry point for runtime permissions. The Instance getter creates the
 * object on first use and picks a platform helper, and every query, request or settings call is
 * passed straight to that helper. Results come back through the helper's OnAuthorized and OnDenied
 * events. Initialize wires those events to private forwarders, which re-raise them on the public
 * OnPermissionRequestAuthorized and OnPermissionRequestDenied fields.
 */
using DRATEREX.Permissions.Core;
using DRATEREX.Permissions.Platform.Android;
using DRATEREX.Permissions.Platform.Editor;
using DRATEREX.Permissions.Platform.IOS;
using UnityEngine;

namespace DRATEREX.Permissions
{
  public class DPPermissionHandler
  {
    private static DPPermissionHandler _instance;

    public static DPPermissionHandler Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new DPPermissionHandler();
          // Initialize runs once, right after construction, so the helper and its event wiring
          // exist before any caller receives the instance.
          _instance.Initialize();
        }

        return _instance;
      }
    }

    public System.Action<string> OnPermissionRequestAuthorized;

    public System.Action<string> OnPermissionRequestDenied;

    private IDPPermissionHelper permissionHelper;

    private void Initialize()
    {
      switch (Application.platform)
      {
        case RuntimePlatform.Android:
          permissionHelper = new DPPermissionHelperAndroid();
          break;
        case RuntimePlatform.IPhonePlayer:
          permissionHelper = new DPPermissionHelperIOS();
          break;
        // Every platform other than the Android and iOS players falls back to the editor helper,
        // standalone builds included.
        default:
          permissionHelper = new DPPermissionHelperEditor();
          break;
      }

      permissionHelper.OnAuthorized += OnAuthorized;
      permissionHelper.OnDenied += OnDenied;
    }

    public void ShowAppSettings()
    {
      permissionHelper.ShowAppSettings();
    }

    public bool HasPermission(string permission)
    {
      return permissionHelper.HasPermission(permission);
    }

    public void RequestPermission(string permission)
    {
      permissionHelper.RequestPermission(permission);
    }

    public bool CanRequestPermission(string permission)
    {
      return permissionHelper.CanRequestPermission(permission);
    }

    private void OnDenied(string permission)
    {
      if (OnPermissionRequestDenied != null)
      {
        OnPermissionRequestDenied(permission);
      }
    }

    private void OnAuthorized(string permission)
    {
      if (OnPermissionRequestAuthorized != null)
      {
        OnPermissionRequestAuthorized(permission);
      }
    }
  }
}
