/*
 * Plays the part of the system permission dialog in the editor. Show remembers the permission name
 * and displays it. The Allow and Not Allow buttons raise OnAuthorized or OnDenied with that stored
 * name and then hide the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Permissions.Platform.Editor
{
  public class DPPermissionEditorRequestPopUp : MonoBehaviour
  {
    [SerializeField] private Text txt_Permission;

    public event System.Action<string> OnAuthorized;
    public event System.Action<string> OnDenied;
    
    /// <summary>
    /// Show sets this and both button handlers read it, so a click always reports the name of the
    /// permission most recently shown.
    /// </summary>
    string permission;

    public void Initialize()
    {
      Hide();
    }

    public void Show(string permission)
    {
      this.permission = permission;
      txt_Permission.text = permission;
      gameObject.SetActive(true);
    }

    public void Hide()
    {
      gameObject.SetActive(false);
    }

    public void OnBtnNotAllowClick()
    {
      OnRequestPermissionDeniedEditor(permission);
    }

    public void OnBtnAllowClick()
    {
      OnRequestPermissionAuthorizedEditor(permission);
    }
    
    private void OnRequestPermissionAuthorizedEditor(string permission)
    {
      if (OnAuthorized != null)
      {
        OnAuthorized(permission);
      }
      Hide();
    }

    private void OnRequestPermissionDeniedEditor(string permission)
    {
      if (OnDenied != null)
      {
        OnDenied(permission);
      }
      Hide();
    }
  }
}
