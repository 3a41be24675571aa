/*
 * Demo component that calls DPPermissionHandler.Instance from button methods and shows the answers
 * in a Text. Query buttons write the returned value straight into txt, while request buttons write
 * nothing. A request's outcome appears only when the handler raises OnPermissionRequestAuthorized
 * or OnPermissionRequestDenied, which Awake subscribes to. Permissions are named by Android
 * permission strings such as "CAMERA".
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Permissions
{
    public class Example : MonoBehaviour
    {
        [SerializeField]
        Text txt;

        #region Monobehaviour Methods
        void Awake()
        {
            DPPermissionHandler.Instance.OnPermissionRequestAuthorized += OnAuthorized;
            DPPermissionHandler.Instance.OnPermissionRequestDenied += OnDenied;
        }
        #endregion

        #region Buttons
        public void OnBtnShowAppSettingsClick()
        {
            DPPermissionHandler.Instance.ShowAppSettings();
        }

        public void OnBtnHasCameraPermissionClick()
        {
            // The returned value is appended using its ToString text after the arrow.
            txt.text = "Has Permission Camera ----> " + DPPermissionHandler.Instance.HasPermission("CAMERA");
        }

        public void OnBtnCanRequestCameraPermissionClick()
        {
            txt.text = "Can Request Camera Permission ----> " + DPPermissionHandler.Instance.CanRequestPermission("CAMERA");
        }
        
        public void OnBtnRequestCameraPermissionClick()
        {
            DPPermissionHandler.Instance.RequestPermission("CAMERA");
        }

        public void OnBtnHasPhotoLibraryPermissionClick()
        {
            // The photo library buttons query WRITE_EXTERNAL_STORAGE rather than a separate photo
            // permission.
            txt.text = "Has Permission WRITE_EXTERNAL_STORAGE ----> " + DPPermissionHandler.Instance.HasPermission("WRITE_EXTERNAL_STORAGE");
        }

        public void OnBtnRequestPhotoLibraryPermissionClick()
        {          
            DPPermissionHandler.Instance.RequestPermission("WRITE_EXTERNAL_STORAGE");
        }

        public void OnBtnCanRequestPhotoLibraryPermissionClick()
        {
            txt.text = "Can Request WRITE_EXTERNAL_STORAGE Permission ----> " + DPPermissionHandler.Instance.CanRequestPermission("WRITE_EXTERNAL_STORAGE");
        }

        public void OnBtnHasNotificationPermissionClick()
        {
        }

        public void OnBtnRequestNotificationPermissionClick()
        {
        }

        public void OnBtnCanRequestNotificationPermissionClick()
        {
        }

        public void OnBtnHasMicrophonePermissionClick()
        {
            // The microphone buttons use the Android name RECORD_AUDIO.
            txt.text = "Has Permission Microphone ----> " + DPPermissionHandler.Instance.HasPermission("RECORD_AUDIO");
        }

        public void OnBtnRequestMicrophonePermissionClick()
        {
            DPPermissionHandler.Instance.RequestPermission("RECORD_AUDIO");
        }

        public void OnBtnCanRequestMicrophonePermissionClick()
        {
            txt.text = "Can Request Microphone Permission ----> " + DPPermissionHandler.Instance.CanRequestPermission("RECORD_AUDIO");
        }
        #endregion

        #region Private methods
        void OnAuthorized(string permissionType)
        {
            // For "CAMERA" this shows "Permission----> CAMERA Result: OnAuthorized".
            txt.text = "Permission" + "----> " + permissionType + " Result: " + "OnAuthorized";
        }

        void OnDenied(string permissionType)
        {
            // Uses the same format as OnAuthorized, ending in "OnDenied".
            txt.text = "Permission" + "----> " + permissionType + " Result: " + "OnDenied";
        }
        #endregion
    }
}
