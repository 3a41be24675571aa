// Stand-in for the Java class nativepopup.zenletix.com.popupplugin.UnityToAndroidBridge: the native two-button
// dialog. It records the texts it was shown with; it answers (OnDialogPopUpCallBack on the GameObject
// "DPAndroidNativePopUp", with the button index) only when a test presses a button.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("nativepopup.zenletix.com.popupplugin.UnityToAndroidBridge")]
    public class UnityToAndroidBridge
    {
        public const string CallbackGameObject = "DPAndroidNativePopUp";
        public const string CallbackMethod = "OnDialogPopUpCallBack";

        /// <summary>A dialog as shown.</summary>
        public sealed class Dialog
        {
            public string Title;
            public string Message;
            public string Yes;
            public string No;
        }

        /// <summary>Every dialog shown, in order; the last one is the one on screen.</summary>
        public static readonly List<Dialog> Shown = new List<Dialog>();

        public UnityToAndroidBridge()
        {
        }

        public static void ShowDialogPopup(string title, string message, string yes, string no)
        {
            Shown.Add(new Dialog { Title = title, Message = message, Yes = yes, No = no });
        }

        /// <summary>Test hook: presses a button of the dialog on screen (0 the first, "yes"; 1 the second, "no").</summary>
        public static void TestPressButton(int index)
        {
            UnityPlayer.UnitySendMessage(CallbackGameObject, CallbackMethod, index.ToString());
        }
    }
}
