// Host: the additive scene "IAPOverlay" that UILoader loads, built with just the views the overlay
// code looks up (as the editor would have saved them), and the one-button popup prefab.
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TownHost
{
    /// <summary>
    /// The views are active when the scene loads, as the overlay's Initialize calls look their
    /// parts up among active children; the store stays behind the game's cameras until Show
    /// raises its camera's depth, and Hide deactivates it.
    /// </summary>
    public static class IAPOverlayScene
    {
        public const string Name = "IAPOverlay";
        public const int BuildIndex = 40;
        public const string PopupPrefab = "DPGenericOneButtonMessagePopUp";

        /// <summary>Registers the overlay scene, and the popup prefab when the host has none.</summary>
        public static void Register()
        {
            SceneManager.Register(Name, BuildIndex, Build);
            if (Resources.Load(PopupPrefab) == null)
            {
                Resources.Register(PopupPrefab, Engine.BuildAsset(BuildPopup));
            }
        }

        private static void Build()
        {
            GameObject root = new GameObject("IAPUI");
            UnityUIStorage storage = root.AddComponent<UnityUIStorage>();
            UnityStarterUI starter = BuildStarter(root.Child("Starter"));
            UnityStoreUI store = BuildStore(root.Child("Store"));
            storage.Set("_starterLandscape", starter).Set("_starterPortrait", starter)
                .Set("_storeLandscape", store).Set("_storePortrait", store);
        }

        private static UnityStarterUI BuildStarter(GameObject go)
        {
            go.AddComponent<RectTransform>();
            GameObject exclamation = go.Child("ExclamationPoint");
            exclamation.SetActive(false);
            GameObject entrance = go.Child("EntranceTarget");
            GameObject exit = go.Child("ExitTarget");
            OpenShopButton button = Button<OpenShopButton>(go.Child("OpenShopButton"), "Shop");
            button.Set("_entranceTarget", entrance.AddComponent<RectTransform>())
                .Set("_exitTarget", exit.AddComponent<RectTransform>());
            UnityStarterUI starter = go.AddComponent<UnityStarterUI>();
            starter.Set("_exclamationPoint", exclamation);
            return starter;
        }

        private static UnityStoreUI BuildStore(GameObject go)
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Canvas>();
            GraphicRaycaster raycaster = go.AddComponent<GraphicRaycaster>();
            go.AddComponent<DRATEREX.Base.DPSafeAreaScaler>();
            Image background = go.Child("Background").AddComponent<Image>();
            Camera camera = go.Child("Camera").AddComponent<Camera>();
            GameObject content = go.Child("Content");
            GameObject scrollContent = content.Child("ScrollContent");
            Button<CloseButton>(go.Child("CloseButton"), "X");
            GameObject restore = Button<RestoreButton>(go.Child("RestoreButton"), "Restore").gameObject;
            restore.GetComponentInChildren<Text>().gameObject.AddComponent<LanguageSnippet>();
            Button<ResetPurchasesButton>(go.Child("ResetPurchasesButton"), "Reset").gameObject.SetActive(false);
            GameObject noInternet = go.Child("NoInternetIndicator");
            noInternet.AddComponent<NoInternetIndicator>();
            noInternet.Child("Label").AddComponent<Text>().text = "No internet";
            noInternet.GetComponentInChildren<Text>().gameObject.AddComponent<LanguageSnippet>();
            noInternet.SetActive(false);
            UnityUIItem itemPrefab = Engine.BuildAsset(BuildItem);

            UnityStoreUI store = go.AddComponent<UnityStoreUI>();
            store.Set("_backgroundImage", background).Set("_camera", camera)
                .Set("_storeItemPrefab", itemPrefab)
                .Set("_scrollViewContentTransform", scrollContent.transform)
                .Set("_contentTransform", content.AddComponent<RectTransform>())
                .Set("_loadingAnimation", LoadingCircle(go.Child("Loading")))
                .Set("_togglableGraphicRaycasters", new[] { raycaster });
            return store;
        }

        private static UnityUIItem BuildItem()
        {
            GameObject go = new GameObject("StoreItem");
            go.AddComponent<RectTransform>();
            UnityLabel title = Label(go.Child("Title"), "");
            UnityLabel description = Label(go.Child("Description"), "");
            UnityButton buy = Button<UnityButton>(go.Child("BuyButton"), "");
            UnityButton video = Button<UnityButton>(go.Child("VideoButton"), "");
            GameObject imageObject = go.Child("Image");
            imageObject.AddComponent<Image>();
            UnityImage image = imageObject.AddComponent<UnityImage>();
            image.Set("_loadingCircle", LoadingCircle(imageObject.Child("Loading")))
                .Set("_imageMaterial", new Material(Shader.Find("UI/Grey")));
            GameObject stickerObject = go.Child("Sticker");
            stickerObject.AddComponent<Image>();
            Label(stickerObject.Child("Label"), "");
            UnitySticker sticker = stickerObject.AddComponent<UnitySticker>();

            UnityUIItem item = go.AddComponent<UnityUIItem>();
            item.Set("_itemSize", ItemSize.Small).Set("_title", title).Set("_description", description)
                .Set("_button", buy).Set("_videoButton", video).Set("_largeAreaVideoButtonGO", video.gameObject)
                .Set("_image", image).Set("_sticker", sticker).Set("_greyColor", Color.grey)
                .Set("imageCorners", new Image[0]);
            return item;
        }

        /// <summary>A button as the editor wires it: its OnClick calls the view's Button_Click.</summary>
        private static T Button<T>(GameObject go, string label) where T : UnityButton
        {
            go.AddComponent<RectTransform>();
            Image foreground = go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            Label(go.Child("Label"), label);
            T view = go.AddComponent<T>();
            view.Set("_buttonForground", foreground);
            button.onClick.AddListener(view.Button_Click);
            return view;
        }

        private static UnityLabel Label(GameObject go, string text)
        {
            go.AddComponent<Text>().text = text;
            return go.AddComponent<UnityLabel>();
        }

        private static LoadingCircle LoadingCircle(GameObject go)
        {
            LoadingCircle circle = go.AddComponent<LoadingCircle>();
            circle.Set("_images", new[] { go.Child("Dot1").AddComponent<Image>(), go.Child("Dot2").AddComponent<Image>() });
            go.SetActive(false);
            return circle;
        }

        private static GameObject BuildPopup()
        {
            GameObject go = new GameObject(PopupPrefab);
            DPGenericMessagePopUpUI ui = go.AddComponent<DPGenericMessagePopUpUI>();
            ui.messageText = go.Child("Message").AddComponent<Text>();
            ui.buttonText = go.Child("ButtonLabel").AddComponent<Text>();
            ui.Set("button1", go.Child("Button").AddComponent<Button>());
            go.AddComponent<DPGenericMessagePopUp>();
            return go;
        }
    }
}
