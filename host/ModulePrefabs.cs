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
                Button[] digits = new Button[10];
                for (int i = 0; i < 10; i++)
                {
                    digits[i] = go.Child("Digit" + i).AddComponent<Button>();
                }
                for (int i = 0; i < 3; i++)
                {
                    GameObject slot = go.Child("Slot" + i);
                    slot.AddComponent<DPParentsLockUIEnteredDigit>().digitPlace = i;
                    slot.AddComponent<Text>();
                }
                manager.Set("txt_Question", go.Child("Question").AddComponent<Text>())
                    .Set("btn_Close", go.Child("Close").AddComponent<Button>())
                    .Set("btn_Digits", digits);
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
            go.AddComponent<DPGenericMessagePopUp>();
            return go;
        }

        /// <summary>The editor permission pop-ups (request and app settings).</summary>
        public static void RegisterPermissionPopups()
        {
            Resources.Register("DPPermissionEditorRequestPopUp", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPPermissionEditorRequestPopUp");
                go.AddComponent<DPPermissionEditorRequestPopUp>().Set("txt_Permission", go.Child("Permission").AddComponent<Text>());
                return go;
            }));
            Resources.Register("DPPermissionEditorAppSettingsPopUp", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPPermissionEditorAppSettingsPopUp");
                go.AddComponent<DPPermissionEditorAppSettingsPopUp>()
                    .Set("go_CameraCheckMark", go.Child("CameraCheckMark"))
                    .Set("go_MicrophoneCheckMark", go.Child("MicrophoneCheckMark"));
                return go;
            }));
        }

        /// <summary>The WeChat follow popup and its one- and two-button message popups.</summary>
        public static void RegisterWeChatPopups()
        {
            Resources.Register("DPWeChatPopup", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("DPWeChatPopup");
                go.AddComponent<DPWeChatPopup>()
                    .Set("popupRawImage", go.Child("Image").AddComponent<RawImage>())
                    .Set("btn_PopupRawImage", go.Child("ImageButton").AddComponent<Button>())
                    .Set("btn_Close", go.Child("Close").AddComponent<Button>())
                    .Set("btn_Blocker", go.Child("Blocker").AddComponent<Button>())
                    .Set("img_Blocker", go.Child("BlockerImage").AddComponent<Image>())
                    .Set("popupTransform", go.Child("Panel").transform);
                return go;
            }));
            Resources.Register("DPWeChatCustomOneButtonPopup", Engine.BuildAsset(() => BuildWeChatCustomPopup("DPWeChatCustomOneButtonPopup", false)));
            Resources.Register("DPWeChatCustomTwoButtonPopup", Engine.BuildAsset(() => BuildWeChatCustomPopup("DPWeChatCustomTwoButtonPopup", true)));
        }

        private static GameObject BuildWeChatCustomPopup(string name, bool twoButtons)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<DPWeChatCustomPopup>();
            DPWeChatCustomPopupUI ui = go.AddComponent<DPWeChatCustomPopupUI>();
            ui.txt_Message = go.Child("Message").AddComponent<Text>();
            ui.txt_OK = go.Child("OK").AddComponent<Text>();
            ui.Set("btn_OK", go.Child("OKButton").AddComponent<Button>())
                .Set("btn_Blocker", go.Child("Blocker").AddComponent<Button>())
                .Set("img_Blocker", go.Child("BlockerImage").AddComponent<Image>())
                .Set("tr_Panel", go.Child("Panel").transform);
            if (twoButtons)
            {
                ui.txt_Cancel = go.Child("Cancel").AddComponent<Text>();
                ui.Set("btn_Cancel", go.Child("CancelButton").AddComponent<Button>());
            }
            return go;
        }
    }
}
