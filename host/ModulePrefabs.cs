// Host: the prefabs the framework modules load from Resources, built with just the parts their
// code looks up (as the editor would have saved them).
using DPParentsLock;
using DPParentsLock.UI;
using DRATEREX.Permissions.Platform.Editor;
using DRATEREX.WeChat.Core.Popup;
using DRATEREX.WeChat.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace TownHost
{
    /// <summary>
    /// Each Register method hands Resources.Register a prefab that Engine.BuildAsset builds from a
    /// lambda, under the name the module asks Resources for; RegisterAll also registers the IAP
    /// overlay scene, so one call readies the popups, the parents lock and the store.
    /// </summary>
    public static class ModulePrefabs
    {
        /// <summary>Registers every module prefab.</summary>
        public static void RegisterAll()
        {
            RegisterParentsLock();
            RegisterGenericPopups();
            RegisterPermissionPopups();
            RegisterWeChatPopups();
            IAPOverlayScene.Register();
        }

        /// <summary>The parents lock view: question, close button, ten digit buttons, three slots.</summary>
        public static void RegisterParentsLock()
        {
            Resources.Register("DPParentsLock", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPParentsLock");
                DPParentsLockManager manager = go.AddComponent<DPParentsLockManager>();
                // Index i is the digit: LayOutParentsLock labels digits[i] with i and puts it at
                // DigitPoint(i), so digit 0 sits at x 960 + (0 - 4.5) * 150 = 285 and digit 9 at
                // 1635, all at y 360.
                Button[] digits = new Button[10];
                for (int i = 0; i < 10; i++)
                {
                    digits[i] = go.Child("Digit" + i).AddComponent<Button>();
                }
                for (int i = 0; i < 3; i++)
                {
                    GameObject slot = go.Child("Slot" + i);
                    // Each slot gets its place number, 0 to 2, and a Text of its own.
                    slot.AddComponent<DPParentsLockUIEnteredDigit>().digitPlace = i;
                    slot.AddComponent<Text>();
                }
                manager.Set("txt_Question", go.Child("Question").AddComponent<Text>())
                    .Set("btn_Close", go.Child("Close").AddComponent<Button>())
                    .Set("btn_Digits", digits);
                // This must follow the Set calls, since the layout reads btn_Digits, btn_Close and
                // txt_Question back from the manager. It also finds the slots by their
                // DPParentsLockUIEnteredDigit components and places them in the order found, at x
                // 810, 960 and 1110 on y 580.
                IAPOverlayScene.LayOutParentsLock(go);
                return go;
            }));
        }

        /// <summary>The generic pop-ups: message, caption(s), button(s).</summary>
        public static void RegisterGenericPopups()
        {
            Resources.Register("DPGenericOneButtonMessagePopUp", Engine.BuildAsset(() => BuildGenericPopup("DPGenericOneButtonMessagePopUp", false)));
            Resources.Register("DPGenericTwoButtonsMessagePopUp", Engine.BuildAsset(() => BuildGenericPopup("DPGenericTwoButtonsMessagePopUp", true)));
        }

        /// <summary>
        /// Both generic pop-ups come from here; with twoButtons false, button2 and button2Text are
        /// left unset.
        /// </summary>
        private static GameObject BuildGenericPopup(string name, bool twoButtons)
        {
            GameObject go = new GameObject(name);
            DPGenericMessagePopUpUI ui = go.AddComponent<DPGenericMessagePopUpUI>();
            ui.messageText = go.Child("Message").AddComponent<Text>();
            ui.buttonText = go.Child("Button1Label").AddComponent<Text>();
            ui.Set("button1", go.Child("Button1").AddComponent<Button>());
            if (twoButtons)
            {
                ui.button2Text = go.Child("Button2Label").AddComponent<Text>();
                ui.Set("button2", go.Child("Button2").AddComponent<Button>());
            }
            // Added last, once the UI component and its fields exist.
            go.AddComponent<DPGenericMessagePopUp>();
            return go;
        }

        /// <summary>The editor permission pop-ups (request and app settings).</summary>
        public static void RegisterPermissionPopups()
        {
            // The request pop-up needs only the Text that names the permission.
            Resources.Register("DPPermissionEditorRequestPopUp", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPPermissionEditorRequestPopUp");
                go.AddComponent<DPPermissionEditorRequestPopUp>().Set("txt_Permission", go.Child("Permission").AddComponent<Text>());
                return go;
            }));
            Resources.Register("DPPermissionEditorAppSettingsPopUp", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPPermissionEditorAppSettingsPopUp");
                // The app-settings pop-up needs only the camera and microphone check-mark objects.
                go.AddComponent<DPPermissionEditorAppSettingsPopUp>()
                    .Set("go_CameraCheckMark", go.Child("CameraCheckMark"))
                    .Set("go_MicrophoneCheckMark", go.Child("MicrophoneCheckMark"));
                return go;
            }));
        }

        /// <summary>Screen points of the WeChat popups' buttons: the follow popup's image and close button; OK of its
        /// one-button message popup, OK and Cancel of the two-button one.</summary>
        public static readonly Vector2 WeChatImagePoint = new Vector2(960f, 540f);
        public static readonly Vector2 WeChatClosePoint = new Vector2(1500f, 900f);
        public static readonly Vector2 WeChatOKPoint = new Vector2(960f, 240f);
        /// <summary>
        /// The two-button OK and Cancel sit 200 either side of the centre, 960. At 300 wide they
        /// span 610 to 910 and 1010 to 1310, so a 100-wide gap separates them.
        /// </summary>
        public static readonly Vector2 WeChatTwoButtonsOKPoint = new Vector2(760f, 240f);
        public static readonly Vector2 WeChatCancelPoint = new Vector2(1160f, 240f);

        /// <summary>The WeChat follow popup and its one- and two-button message popups.</summary>
        public static void RegisterWeChatPopups()
        {
            Resources.Register("DPWeChatPopup", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPWeChatPopup");
                Button blocker = go.Child("Blocker").AddComponent<Button>();
                Button image = go.Child("ImageButton").AddComponent<Button>();
                Button close = go.Child("Close").AddComponent<Button>();
                go.AddComponent<DPWeChatPopup>()
                    .Set("popupRawImage", image.gameObject.AddComponent<RawImage>())
                    .Set("btn_PopupRawImage", image)
                    .Set("btn_Close", close)
                    .Set("btn_Blocker", blocker)
                    .Set("img_Blocker", blocker.gameObject.AddComponent<Image>())
                    .Set("popupTransform", go.Child("Panel").transform);
                // The image button covers x 560 to 1360 and y 240 to 840. The close point (1500,
                // 900) lies outside it, so a press there reaches only the close button.
                OnScreen(go, blocker, (image, WeChatImagePoint, new Vector2(800f, 600f)), (close, WeChatClosePoint, new Vector2(120f, 120f)));
                // Saved hidden: AnimateIn shows it, the end of AnimateOut hides it again.
                go.SetActive(false);
                return go;
            }));
            Resources.Register("DPWeChatCustomOneButtonPopup", Engine.BuildAsset(() => BuildWeChatCustomPopup("DPWeChatCustomOneButtonPopup", false)));
            Resources.Register("DPWeChatCustomTwoButtonPopup", Engine.BuildAsset(() => BuildWeChatCustomPopup("DPWeChatCustomTwoButtonPopup", true)));
        }

        private static GameObject BuildWeChatCustomPopup(string name, bool twoButtons)
        {
            GameObject go = new GameObject(name);
            Button blocker = go.Child("Blocker").AddComponent<Button>();
            Button ok = go.Child("OKButton").AddComponent<Button>();
            // The popup component and its UI component share one object; the UI component holds
            // the texts and buttons.
            go.AddComponent<DPWeChatCustomPopup>();
            DPWeChatCustomPopupUI ui = go.AddComponent<DPWeChatCustomPopupUI>();
            ui.txt_Message = go.Child("Message").AddComponent<Text>();
            ui.txt_OK = go.Child("OK").AddComponent<Text>();
            ui.Set("btn_OK", ok)
                .Set("btn_Blocker", blocker)
                .Set("img_Blocker", blocker.gameObject.AddComponent<Image>())
                .Set("tr_Panel", go.Child("Panel").transform);
            if (twoButtons)
            {
                ui.txt_Cancel = go.Child("Cancel").AddComponent<Text>();
                Button cancel = go.Child("CancelButton").AddComponent<Button>();
                ui.Set("btn_Cancel", cancel);
                // As the prefab wires them: OK and Cancel answer the two-button question.
                UnityEditor.Events.UnityEventTools.AddBoolPersistentListener(ok.onClick, ui.TwoButtonPopupButtonTapped, true);
                UnityEditor.Events.UnityEventTools.AddBoolPersistentListener(cancel.onClick, ui.TwoButtonPopupButtonTapped, false);
                OnScreen(go, blocker, (ok, WeChatTwoButtonsOKPoint, new Vector2(300f, 100f)), (cancel, WeChatCancelPoint, new Vector2(300f, 100f)));
            }
            else
            {
                // The one-button version wires OK to the parameterless handler and leaves
                // txt_Cancel and btn_Cancel unset.
                UnityEditor.Events.UnityEventTools.AddPersistentListener(ok.onClick, ui.OneButtonPopupButtonTapped);
                OnScreen(go, blocker, (ok, WeChatOKPoint, new Vector2(300f, 100f)));
            }
            return go;
        }

        /// <summary>
        /// A WeChat popup on screen (1920 x 1080) as its prefab lays it out: a canvas above the game and below the
        /// parents lock, the blocker over the whole screen behind the buttons, each button at its screen point.
        /// </summary>
        private static void OnScreen(GameObject go, Button blocker, params (Button button, Vector2 point, Vector2 size)[] buttons)
        {
            // Order 90 puts the popup above the store canvas (50) and below the parents lock
            // canvas (100).
            go.AddComponent<Canvas>().sortingOrder = 90;
            go.AddComponent<GraphicRaycaster>();
            // The blocker was created as the first child, so it draws behind the buttons. Its
            // parent has a Canvas, so Place turns (960, 540) into local (0, 0), and the 1920 x
            // 1080 size covers the whole screen.
            Place(blocker, new Vector2(960f, 540f), new Vector2(1920f, 1080f));
            foreach (var (button, point, size) in buttons)
            {
                // The buttons are direct children of the canvas object, so their points are screen
                // points. WeChatClosePoint (1500, 900), for example, becomes local (540, 360).
                Place(button, point, size);
            }
        }

        private static void Place(Button button, Vector2 point, Vector2 size)
        {
            // A GraphicRaycaster hits only Graphics, so a button needs one to receive clicks. The
            // blocker already has its Image and the image button its RawImage, so here only the
            // close, OK and Cancel buttons gain an Image.
            if (button.GetComponent<Graphic>() == null)
            {
                button.gameObject.AddComponent<Image>();
            }
            IAPOverlayScene.Place(button.gameObject, point, size);
        }
    }
}
