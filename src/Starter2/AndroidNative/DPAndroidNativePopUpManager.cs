/*
 * Shows a native Android yes/no dialog and passes the user's answer on through the
 * _userResponseValue event. Call Initialize first to set the texts, since they stay empty strings
 * otherwise. TriggerNativePopUp then creates a GameObject carrying a DPAndroidNativePopUp and
 * listens for its completion. OnDialogPopUpComplete tears that object down before raising the
 * event.
 */
using UnityEngine;

namespace DRATEREX.Starter2.AndroidNative
{
    public class DPAndroidNativePopUpManager
    {
        private GameObject _androidDialog;
        private DPAndroidNativePopUp _dPAndroidNativePopUp;
        /// <summary>
        /// YES is 0 and NO is 1, so a listener that casts the response to int gets those values.
        /// </summary>
        public enum UserResponse
        {
            // affirmative button was pressed
            YES,
            //negative button was pressed 
            NO
        }

        string _popUpTitle = string.Empty;
        string _popUpMessage = string.Empty;
        string _yesButtonText = string.Empty;
        string _noButtonText = string.Empty;

        public event UserResoponseCallback _userResponseValue;

        public delegate void UserResoponseCallback(UserResponse state);

        void Start()
        {
            TriggerNativePopUp();
            OnDialogPopUpComplete(UserResponse.YES);
        }

        public void Initialize(string title, string message, string yes, string no)
        {
            _popUpTitle = title;
            _popUpMessage = message;
            _yesButtonText = yes;
            _noButtonText = no;
        }

        public void TriggerNativePopUp()
        {
            _androidDialog = new GameObject("DPAndroidNativePopUp");
            _androidDialog.AddComponent<DPAndroidNativePopUp>();
            _dPAndroidNativePopUp = _androidDialog.GetComponent<DPAndroidNativePopUp>();
            // Subscribed before the dialog is created, so a quick answer is still received.
            _dPAndroidNativePopUp._onPopupComplete += OnDialogPopUpComplete;
            _dPAndroidNativePopUp.CreateAndroidNativePopUp(_popUpTitle, _popUpMessage, _yesButtonText, _noButtonText);
        }

        // calback listener of Android popup click result 
        void OnDialogPopUpComplete(UserResponse state)
        {
            switch (state)
            {
                case UserResponse.YES:
                    DPLogger.Log("Yes button pressed"); //logging
                    break;

                case UserResponse.NO:
                    DPLogger.Log("No button pressed"); //logging
                    break;
            }

            // All cleanup happens before listeners are notified. A listener that calls
            // TriggerNativePopUp again gets a new dialog object, and it is not destroyed by this
            // call.
            _dPAndroidNativePopUp._onPopupComplete -= OnDialogPopUpComplete;

            Object.Destroy(_androidDialog);
            _androidDialog = null;
            _dPAndroidNativePopUp = null;

            UserResponded(state);
        }

        /// <summary>
        /// Does nothing when no listener is attached.
        /// </summary>
        private void UserResponded(UserResponse response)
        {
            if(_userResponseValue != null)
            {
                _userResponseValue(response);
            }
        }
    }
}
