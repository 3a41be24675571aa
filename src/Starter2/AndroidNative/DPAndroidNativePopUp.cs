/*
 * Opens a two-button native Android dialog through a static Java bridge method, then turns the
 * button index reported back into a YES or NO response raised on _onPopupComplete. CallStatic
 * schedules the bridge call on the current activity's UI thread and logs any exception as a
 * warning instead of throwing.
 */
using UnityEngine;

namespace DRATEREX.Starter2.AndroidNative
{
    public class DPAndroidNativePopUp : MonoBehaviour
    {
        public delegate void OnPopupComplete(DPAndroidNativePopUpManager.UserResponse state);

        public event OnPopupComplete _onPopupComplete;

        public void CreateAndroidNativePopUp(string title, string message, string yes, string no)
        {
            CallStatic("ShowDialogPopup", new[] {(object)title, message, yes, no});
        }
        
        public static void CallStatic(string methodName, params object[] args)
        {
            try
            {
                string CLASSNAME = "nativepopup.zenletix.com.popupplugin.UnityToAndroidBridge";
                AndroidJavaObject bridge = new AndroidJavaObject(CLASSNAME);
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject obj_Activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        
                // The bridge call runs later on the UI thread, so an exception it throws is not
                // caught by the surrounding try.
                obj_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => bridge.CallStatic(methodName, args)));
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
        }
        
        public void OnDialogPopUpCallBack(string buttonIndex) {
            // Non-numeric text throws a FormatException; for example, "1" becomes 1, which maps to
            // NO.
            int buttonNumber = System.Convert.ToInt16(buttonIndex);
            DPAndroidNativePopUpManager.UserResponse state;
            // Only index 0 counts as YES; every other index, including unexpected ones, is
            // treated as NO.
            if (buttonNumber == 0)
            {
                state= DPAndroidNativePopUpManager.UserResponse.YES;
            }
            else
            {
                state= DPAndroidNativePopUpManager.UserResponse.NO;
            }

            RaiseOnPopupComplete(state);
        }

        void RaiseOnPopupComplete(DPAndroidNativePopUpManager.UserResponse state) {
            // If there are no subscribers, nothing happens.
            _onPopupComplete?.Invoke(state);
        }
    }
}
