/*
 * Simulates the system app settings screen in the editor, with one checkbox for the camera and one
 * for the microphone. State lives in PlayerPrefs. The mere presence of a HasPermission key means
 * the permission is granted. The RequestPermission key holds the status text that
 * DPPermissionHelperEditor reads when a request is made. Show rebuilds the checkmarks from the
 * stored keys, and each button click flips one flag and rewrites both keys.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Permissions.Platform.Editor
{
  public class DPPermissionEditorAppSettingsPopUp : MonoBehaviour
  {
    [SerializeField] private GameObject go_CameraCheckMark;
    [SerializeField] private GameObject go_MicrophoneCheckMark;
    private bool isCameraOn;
    private bool isMicrophoneOn;
    public void Initialize()
    {
      gameObject.SetActive(false);
    }

    public void Show()
    {
      gameObject.SetActive(true);
      isCameraOn = PlayerPrefs.HasKey("HasPermissionCAMERA");
      go_CameraCheckMark.SetActive(isCameraOn);
      isMicrophoneOn = PlayerPrefs.HasKey("HasPermissionRECORD_AUDIO");
      go_MicrophoneCheckMark.SetActive(isMicrophoneOn);
    }

    public void OnBtnCloseClick()
    {
      gameObject.SetActive(false);
    }

    public void OnBtnCameraClick()
    {
      // Turning the camera off stores Denied rather than NotDetermined, so a later request is
      // answered as denied instead of showing the request pop-up again.
      isCameraOn = !isCameraOn;
      go_CameraCheckMark.SetActive(isCameraOn);

      SetHasPermissionValue(isCameraOn, "HasPermissionCAMERA");
      SetRequestPermissionValue(isCameraOn, "RequestPermissionCAMERA", DPPermissionStatus.Authorized.ToString(), DPPermissionStatus.Denied.ToString());
    }

    public void OnBtnMicrophoneClick()
    {
      isMicrophoneOn = !isMicrophoneOn;
      go_MicrophoneCheckMark.SetActive(isMicrophoneOn);
      SetHasPermissionValue(isMicrophoneOn, "HasPermissionRECORD_AUDIO");
      SetRequestPermissionValue(isMicrophoneOn, "RequestPermissionRECORD_AUDIO", DPPermissionStatus.Authorized.ToString(), DPPermissionStatus.Denied.ToString());
    }

    private void SetHasPermissionValue(bool isOn, string key)
    {
      if (isOn)
      {
        PlayerPrefs.SetString(key, "true");
      }
      else
      {
        // The key is deleted rather than set to false because readers only test whether it exists.
        PlayerPrefs.DeleteKey(key);
      }
    }

    private void SetRequestPermissionValue(bool isOn, string key, string isOnValue, string isOffValue)
    {
      if (isOn)
      {
        PlayerPrefs.SetString(key, isOnValue);
      }
      else
      {
        PlayerPrefs.SetString(key, isOffValue);
      }
    }
  }
}
