/*
 * Provides static calls for one modal message popup at a time, with one or two buttons.
 * ShowOneButton and ShowTwoButton create the prefab through SetUpPopup unless a popup already
 * exists, add the caller's callback and subscribe to the UI's tap events. A button tap, Escape or
 * Close animates the UI out, clears the static instance and raises the matching close event. This
 * component and its UI share the prefab's root object, which the UI destroys after hiding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.WeChat.Core.Utils
{
    public class DPWeChatCustomPopup : MonoBehaviour
    {
        public event Action OnOneButtonPopupClose;
        public event Action<bool> OnTwoButtonPopupClose;

        /// <summary>
        /// Set by SetUpPopup and cleared by ClosePopup. While set, new Show calls reuse it.
        /// </summary>
        private static DPWeChatCustomPopup _instance;

        private const string oneButtonPopupResourcePath = "DPWeChatCustomOneButtonPopup";
        private const string twoButtonPopupResourcePath = "DPWeChatCustomTwoButtonPopup";

        private DPWeChatCustomPopupUI popupUI;

        private bool isShowing;

        private bool isTwoButton;

        private void Update()
        {
            // Escape closes a two-button dialog as a cancel; otherwise it uses the one-button
            // close path.
            if (Input.GetKeyDown(KeyCode.Escape) && isShowing)
            {
                if (isTwoButton && _instance == this)
                {
                    // Clearing isShowing first makes a later Escape during the hide animation do
                    // nothing.
                    isShowing = false;
                    TwoButtonPopupButtonTapped(false);
                }
                else
                {
                    // Closes whatever popup is current, if any, and raises the one-button close
                    // event without an argument.
                    Close();
                }
            }
        }

        public static void ShowOneButton(string messageTxt, string okButtonTxt, Action callBack = null)
        {
            // If a popup is already open, SetUpPopup returns early and this call's texts are not
            // applied. The callback is still added to the open popup.
            SetUpPopup(oneButtonPopupResourcePath, messageTxt, okButtonTxt);
            if (callBack != null)
            {
                // Callbacks live on the instance's event. Each popup is a new object destroyed
                // after hiding, so they do not carry over.
                _instance.OnOneButtonPopupClose += callBack;
            }
            _instance.isShowing = true;
            _instance.ShowOneButtonPopup();
        }

        public static void ShowTwoButton(string messageTxt, string okButtonTxt, string cancelButtonTxt, Action<bool> callBack = null)
        {
            SetUpPopup(twoButtonPopupResourcePath, messageTxt, okButtonTxt, cancelButtonTxt);
            if (callBack != null)
            {
                _instance.OnTwoButtonPopupClose += callBack;
            }
            // Each popup is a fresh object, so isTwoButton starts false for one-button popups.
            _instance.isTwoButton = true;
            _instance.isShowing = true;
            _instance.ShowTwoButtonPopup();
        }

        public static void Close()
        {
            if (_instance == null) return;
            _instance.isShowing = false;
            _instance.ClosePopup();
        }

        private static void SetUpPopup(string path, string messageTxt, string okButtonTxt, string cancelButtonTxt = null)
        {
            if (_instance != null) return;
            // The root object must carry both DPWeChatCustomPopup and DPWeChatCustomPopupUI.
            var popupObj = Instantiate(Resources.Load(path)) as GameObject;
            _instance = popupObj.GetComponent<DPWeChatCustomPopup>();
            _instance.popupUI = popupObj.GetComponent<DPWeChatCustomPopupUI>();
            _instance.popupUI.Initialize();
            _instance.popupUI.txt_Message.text = messageTxt;
            _instance.popupUI.txt_OK.text = okButtonTxt;
            // The cancel text is set only when given, so the one-button prefab need not have it
            // filled.
            if (!string.IsNullOrEmpty(cancelButtonTxt))
            {
                _instance.popupUI.txt_Cancel.text = cancelButtonTxt;
            }
        }

        private void ShowOneButtonPopup()
        {
            _instance.popupUI.AnimateIn();
            _instance.popupUI.OnOneButtonPopupButtonTapped -= OneButtonPopupButtonTapped;
            // Removing before adding keeps a single subscription if this runs again on the same
            // instance.
            _instance.popupUI.OnOneButtonPopupButtonTapped += OneButtonPopupButtonTapped;
        }

        private void OneButtonPopupButtonTapped()
        {
            _instance.popupUI.OnOneButtonPopupButtonTapped -= OneButtonPopupButtonTapped;
            ClosePopup();
        }

        private void ShowTwoButtonPopup()
        {
            _instance.popupUI.AnimateIn();
            _instance.popupUI.OnTwoButtonPopupButtonTapped -= TwoButtonPopupButtonTapped;
            _instance.popupUI.OnTwoButtonPopupButtonTapped += TwoButtonPopupButtonTapped;
        }

        private void TwoButtonPopupButtonTapped(bool isOKButtonTapped)
        {
            _instance.popupUI.OnTwoButtonPopupButtonTapped -= TwoButtonPopupButtonTapped;
            ClosePopup(isOKButtonTapped);
        }

        /// <summary>
        /// Starts the hide and clears the static instance before raising events, so a Show from a
        /// callback creates a new popup. A null argument raises the one-button event; a value
        /// raises the two-button event with whether OK was tapped.
        /// </summary>
        private void ClosePopup(bool? isOKButtonTapped = null)
        {
            _instance.popupUI.AnimateOut();
            _instance = null;
            if (isOKButtonTapped == null)
            {
                if (OnOneButtonPopupClose == null) return;
                OnOneButtonPopupClose();
            }
            else
            {
                if (OnTwoButtonPopupClose == null) return;
                OnTwoButtonPopupClose(isOKButtonTapped.Value);
            }
        }
    }
}
