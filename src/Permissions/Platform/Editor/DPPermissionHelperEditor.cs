/*
 * Emulates permissions in the editor and in any non-mobile player, using PlayerPrefs as storage
 * and two pop-ups loaded from Resources. For each permission, HasPermission is answered by whether
 * a HasPermission key exists. The RequestPermission key holds NotDetermined, Authorized or Denied.
 * RequestPermission answers from that stored status, or shows the request pop-up when the status
 * is NotDetermined. The pop-up's buttons come back through the same private handlers, which update
 * the stored keys and raise OnAuthorized or OnDenied.
 */
using System.Collections.Generic;
using DRATEREX.Permissions.Core;
using UnityEngine;

namespace DRATEREX.Permissions.Platform.Editor
{
  public class DPPermissionHelperEditor : IDPPermissionHelper
  {
    public event System.Action<string> OnAuthorized;
    public event System.Action<string> OnDenied;
    private const string DPPermissionEditorRequestPopUp = "DPPermissionEditorRequestPopUp";
    private const string DPPermissionEditorAppSettingsPopUp = "DPPermissionEditorAppSettingsPopUp";
    private const string Error_NotHavePermission = "Editor platform don't have this permission! Please check the permission belongs to Editor platform!";
    private List<string> editorPermissions;
    private GameObject editorRequestPopUpGameObject;
    private GameObject editorAppSettingsPopUpGameObject;
    private DPPermissionEditorRequestPopUp editorRequestPopUp;
    private DPPermissionEditorAppSettingsPopUp editorAppSettingsPopUp;


    public DPPermissionHelperEditor()
    {
      Initialize();
    }

    private void Initialize()
    {
      editorPermissions = new List<string>
      {
        "CAMERA",
        "RECORD_AUDIO"
      };
      
      // The keys are seeded before the pop-ups exist, and only when missing, so choices saved in
      // earlier sessions survive a restart.
      InitializePermissionsPlayerPrefs();
      
      // Both prefabs must exist under a Resources folder with exactly these names. Each is
      // instantiated once per helper and starts hidden.
      editorRequestPopUpGameObject = Object.Instantiate(Resources.Load<GameObject>(DPPermissionEditorRequestPopUp));
      editorRequestPopUp = editorRequestPopUpGameObject.GetComponent<DPPermissionEditorRequestPopUp>();
      editorRequestPopUp.OnAuthorized += OnRequestPermissionAuthorizedEditor;
      editorRequestPopUp.OnDenied += OnRequestPermissionDeniedEditor;
      editorRequestPopUp.Initialize();

      editorAppSettingsPopUpGameObject = Object.Instantiate(Resources.Load<GameObject>(DPPermissionEditorAppSettingsPopUp));
      editorAppSettingsPopUp = editorAppSettingsPopUpGameObject.GetComponent<DPPermissionEditorAppSettingsPopUp>();
      editorAppSettingsPopUp.Initialize();
    }
    
    private void InitializePermissionsPlayerPrefs()
    {
      if (!PlayerPrefs.HasKey("RequestPermissionCAMERA"))
      {
        PlayerPrefs.SetString("RequestPermissionCAMERA", DPPermissionStatus.NotDetermined.ToString());
      }
      
      if (!PlayerPrefs.HasKey("RequestPermissionRECORD_AUDIO"))
      {
        PlayerPrefs.SetString("RequestPermissionRECORD_AUDIO", DPPermissionStatus.NotDetermined.ToString());
      }
    }

    public void ShowAppSettings()
    {
      editorAppSettingsPopUp.Show();
    }

    public bool HasPermission(string permission)
    {
      // Unknown names are only logged; the key lookup below still runs for them.
      if (!editorPermissions.Contains(permission))
      {
        DPLogger.Log(Error_NotHavePermission);
      }
      
      var key = "HasPermission" + permission;
      if (PlayerPrefs.HasKey(key))
      {
        return true;
      }
      
      return false;
    }

    public void RequestPermission(string permission)
    {
      if (!editorPermissions.Contains(permission))
      {
        DPLogger.Log(Error_NotHavePermission);
      }
      
      var requestKey = "RequestPermission" + permission;
      // For example, once Allow has been chosen, the stored value is Authorized, so later calls
      // raise OnAuthorized at once without a pop-up. Any other stored value, including the result
      // for a name that was never seeded, raises no event.
      var requestValue = PlayerPrefs.GetString(requestKey);
      if (requestValue == DPPermissionStatus.Authorized.ToString())
      {
        OnRequestPermissionAuthorizedEditor(permission);
      }
      else if (requestValue == DPPermissionStatus.Denied.ToString())
      {
        OnRequestPermissionDeniedEditor(permission);
      }
      else if (requestValue == DPPermissionStatus.NotDetermined.ToString())
      {
        editorRequestPopUp.Show(permission);
      }
    }

    public bool CanRequestPermission(string permission)
    {
      if (!editorPermissions.Contains(permission))
      {
        DPLogger.Log(Error_NotHavePermission);
      }
      
      var requestKey = "RequestPermission" + permission;
      var status = PlayerPrefs.GetString(requestKey);
      // This is true only while the user has not answered, which is exactly when RequestPermission
      // would show the pop-up.
      if (status == DPPermissionStatus.NotDetermined.ToString())
      {
        return true;
      }

      return false;
    }

    private void OnRequestPermissionAuthorizedEditor(string permission)
    {
      if (OnAuthorized != null)
      {
        // Granting a permission that is already granted leaves the keys unchanged and just reports
        // it again.
        if (!PlayerPrefs.HasKey("HasPermission" + permission))
        {
          PlayerPrefs.SetString("HasPermission" + permission, "true");
          PlayerPrefs.SetString("RequestPermission" + permission, DPPermissionStatus.Authorized.ToString());
        }
        
        OnAuthorized(permission);
      }
    }

    private void OnRequestPermissionDeniedEditor(string permission)
    {
      if (OnDenied != null)
      {
        PlayerPrefs.SetString("RequestPermission" + permission, DPPermissionStatus.Denied.ToString());
        OnDenied(permission);
      }
    }
  }
}
