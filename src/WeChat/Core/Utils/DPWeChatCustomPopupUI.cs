/*
 * Acts as the view for the custom popup prefab. It exposes text fields for the caller to fill,
 * plays the show and hide through the shared animator, and forwards taps as events. Buttons are
 * enabled only after the show animation completes. After the hide completes they are disabled
 * again and the whole object is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DRATEREX.WeChat.Core.Popup;

namespace DRATEREX.WeChat.Core.Utils
{
    public class DPWeChatCustomPopupUI : MonoBehaviour
    {
        public event Action OnOneButtonPopupButtonTapped;
        public event Action<bool> OnTwoButtonPopupButtonTapped;

        [SerializeField] public Text txt_Message;
        [SerializeField] public Text txt_OK;
        [SerializeField] public Text txt_Cancel;

        [SerializeField] private Button btn_OK;
        [SerializeField] private Button btn_Cancel;
        [SerializeField] private Button btn_Blocker;

        [SerializeField] private Image img_Blocker;

        [SerializeField] private Transform tr_Panel;

        public void Initialize()
        {
            // Buttons start disabled so nothing reacts before the show animation completes.
            ToggleButtons(false);
        }

        public void AnimateIn()
        {
            gameObject.SetActive(true);
            DPWeChatPopupAnimator.Instance.AnimateInPopup(img_Blocker, tr_Panel, OnAnimateInComplete);
        }

        public void AnimateOut()
        {
            // Buttons remain interactable during the hide until it completes.
            DPWeChatPopupAnimator.Instance.AnimateOutPopup(img_Blocker, tr_Panel, OnAnimateOutComplete);
        }

        public void OneButtonPopupButtonTapped()
        {
            if (OnOneButtonPopupButtonTapped == null) return;
            OnOneButtonPopupButtonTapped();
        }

        /// <summary>
        /// The argument is true for OK and false for cancel.
        /// </summary>
        public void TwoButtonPopupButtonTapped(bool isOKButtonTapped)
        {
            if (OnTwoButtonPopupButtonTapped == null) return;
            OnTwoButtonPopupButtonTapped(isOKButtonTapped);
        }

        private void OnAnimateInComplete()
        {
            ToggleButtons(true);
        }

        private void OnAnimateOutComplete()
        {
            ToggleButtons(false);
            // Destroys the whole object, including the DPWeChatCustomPopup component on it.
            Destroy(gameObject);
        }

        private void ToggleButtons(bool enable)
        {
            btn_Blocker.interactable = enable;
            btn_OK.interactable = enable;
            // btn_Cancel may be unassigned, as on a prefab with only an OK button, and is then
            // skipped.
            if (btn_Cancel != null)
            {
                btn_Cancel.interactable = enable;
            }
        }
    }
}
