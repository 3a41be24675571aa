// Host: the additive scene "IAPOverlay" that UILoader loads, built with just the views the overlay
// code looks up (as the editor would have saved them). The store is a
// screen-space canvas whose list, buy buttons, restore and close buttons sit at fixed screen points
// (StoreItemPoint, CloseButtonPoint...), clicked through the scene's EventSystem; the parents lock that
// a purchase opens is laid out the same way (LayOutParentsLock).
using DPParentsLock;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TownHost
{
    /// <summary>
    /// The views are active when the scene loads, as the overlay's Initialize calls look their
    /// parts up among active children; the store's Show raises its camera's depth and Hide
    /// deactivates it (the game hides it when an area loads).
    /// </summary>
    public static class IAPOverlayScene
    {
        public const string Name = "IAPOverlay";
        public const int BuildIndex = 40;

        /// <summary>The screen (input lines' coordinates, 1920 x 1080) and the store's layout on it.</summary>
        public static readonly Vector2 ScreenCentre = new Vector2(960f, 540f);
        public static readonly Vector2 CloseButtonPoint = new Vector2(1800f, 980f);
        public static readonly Vector2 RestoreButtonPoint = new Vector2(200f, 980f);
        public static readonly Vector2 StoreItemSize = new Vector2(400f, 640f);
        public const float ItemSpacing = 50f;
        public const float FirstItemX = 260f;
        /// <summary>The buy button's place in a store item (from the item's centre) and its size.</summary>
        public static readonly Vector2 BuyButtonOffset = new Vector2(0f, -240f);
        public static readonly Vector2 BuyButtonSize = new Vector2(300f, 100f);

        /// <summary>The parents lock's layout: ten digit buttons in a row, its close button.</summary>
        public static readonly Vector2 ParentsLockCloseButtonPoint = new Vector2(1700f, 900f);
        public const float DigitY = 360f;
        public const float DigitSpacing = 150f;

        /// <summary>The centre of the store's item at a place in the list (0 the first, leftmost).</summary>
        public static Vector2 StoreItemPoint(int index)
        {
            return new Vector2(FirstItemX + index * (StoreItemSize.x + ItemSpacing), ScreenCentre.y);
        }

        /// <summary>The buy button of the store's item at a place in the list.</summary>
        public static Vector2 BuyButtonPoint(int index)
        {
            return StoreItemPoint(index) + BuyButtonOffset;
        }

        /// <summary>The parents lock's button for a digit.</summary>
        public static Vector2 DigitPoint(int digit)
        {
            return new Vector2(ScreenCentre.x + (digit - 4.5f) * DigitSpacing, DigitY);
        }

        /// <summary>Registers the overlay scene.</summary>
        public static void Register()
        {
            SceneManager.Register(Name, BuildIndex, Build);
        }

        private static void Build()
        {
            GameObject root = new GameObject("IAPUI");
            // The overlay's EventSystem turns the finger into clicks on the store's buttons.
            root.Child("EventSystem").AddComponent<EventSystem>();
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
            go.AddComponent<Canvas>().sortingOrder = 50;
            GraphicRaycaster raycaster = go.AddComponent<GraphicRaycaster>();
            go.AddComponent<DRATEREX.Base.DPSafeAreaScaler>();
            Image background = go.Child("Background").AddComponent<Image>();
            Stretch(background.rectTransform);
            Camera camera = go.Child("Camera").AddComponent<Camera>();
            camera.depth = -1f;
            GameObject content = go.Child("Content");
            Stretch(content.AddComponent<RectTransform>());
            GameObject scrollContent = content.Child("ScrollContent");
            Stretch(scrollContent.AddComponent<RectTransform>());
            scrollContent.AddComponent<StoreRowLayout>();
            Place(Button<CloseButton>(go.Child("CloseButton"), "X").gameObject, CloseButtonPoint, new Vector2(120f, 120f));
            GameObject restore = Button<RestoreButton>(go.Child("RestoreButton"), "Restore").gameObject;
            Place(restore, RestoreButtonPoint, new Vector2(260f, 100f));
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
                .Set("_contentTransform", content.GetComponent<RectTransform>())
                .Set("_loadingAnimation", LoadingCircle(go.Child("Loading")))
                .Set("_togglableGraphicRaycasters", new[] { raycaster });
            return store;
        }

        private static UnityUIItem BuildItem()
        {
            GameObject go = new GameObject("StoreItem");
            go.AddComponent<RectTransform>().sizeDelta = StoreItemSize;
            UnityLabel title = Label(go.Child("Title"), "");
            Place(title.gameObject, new Vector2(0f, 270f), new Vector2(360f, 60f));
            UnityLabel description = Label(go.Child("Description"), "");
            Place(description.gameObject, new Vector2(0f, -120f), new Vector2(360f, 120f));
            UnityButton buy = Button<UnityButton>(go.Child("BuyButton"), "");
            Place(buy.gameObject, BuyButtonOffset, BuyButtonSize);
            UnityButton video = Button<UnityButton>(go.Child("VideoButton"), "");
            Place(video.gameObject, new Vector2(150f, 220f), new Vector2(80f, 80f));
            GameObject imageObject = go.Child("Image");
            Place(imageObject, new Vector2(0f, 70f), new Vector2(360f, 300f)).gameObject.AddComponent<Image>();
            UnityImage image = imageObject.AddComponent<UnityImage>();
            image.Set("_loadingCircle", LoadingCircle(imageObject.Child("Loading")))
                .Set("_imageMaterial", new Material(Shader.Find("UI/Grey")));
            GameObject stickerObject = go.Child("Sticker");
            Place(stickerObject, new Vector2(-150f, 280f), new Vector2(100f, 60f)).gameObject.AddComponent<Image>();
            Label(stickerObject.Child("Label"), "");
            UnitySticker sticker = stickerObject.AddComponent<UnitySticker>();

            UnityUIItem item = go.AddComponent<UnityUIItem>();
            item.Set("_itemSize", ItemSize.Small).Set("_title", title).Set("_description", description)
                .Set("_button", buy).Set("_videoButton", video).Set("_largeAreaVideoButtonGO", video.gameObject)
                .Set("_image", image).Set("_sticker", sticker).Set("_greyColor", Color.grey)
                .Set("imageCorners", new Image[0]);
            return item;
        }

        /// <summary>
        /// A button as the editor wires it: its OnClick calls the view's Button_Click (a persistent
        /// call, so the store item prefab's copies keep it).
        /// </summary>
        private static T Button<T>(GameObject go, string label) where T : UnityButton
        {
            go.AddComponent<RectTransform>();
            Image foreground = go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            Label(go.Child("Label"), label);
            T view = go.AddComponent<T>();
            view.Set("_buttonForground", foreground);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, view.Button_Click);
            return view;
        }

        /// <summary>
        /// A UI object at a point: on the store or lock canvas a screen point, inside another UI
        /// object a point from that object's centre.
        /// </summary>
        internal static RectTransform Place(GameObject go, Vector2 point, Vector2 size)
        {
            RectTransform rect = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            bool onCanvas = go.transform.parent != null && go.transform.parent.GetComponent<Canvas>() != null;
            Vector2 local = onCanvas ? point - ScreenCentre : point;
            rect.sizeDelta = size;
            rect.localPosition = new Vector3(local.x, local.y, 0f);
            return rect;
        }

        /// <summary>A UI object that fills its parent.</summary>
        private static void Stretch(RectTransform rect)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// The parents lock view on screen: a screen-space canvas above the store, a panel, the
        /// question and entered digits, ten digit buttons in a row (DigitPoint) and the close button.
        /// Called by the lock's prefab builder (ModulePrefabs).
        /// </summary>
        public static void LayOutParentsLock(GameObject go)
        {
            go.AddComponent<Canvas>().sortingOrder = 100;
            go.AddComponent<GraphicRaycaster>();
            GameObject panel = go.Child("Panel");
            Stretch(panel.AddComponent<Image>().rectTransform);
            panel.transform.SetAsFirstSibling();
            DPParentsLockManager manager = go.GetComponent<DPParentsLockManager>();
            Button[] digits = (Button[])manager.Get("btn_Digits");
            for (int i = 0; i < digits.Length; i++)
            {
                LayOutButton(digits[i].gameObject, i.ToString(), DigitPoint(i), new Vector2(130f, 130f));
            }
            LayOutButton(((Button)manager.Get("btn_Close")).gameObject, "X", ParentsLockCloseButtonPoint, new Vector2(120f, 120f));
            GameObject question = ((Text)manager.Get("txt_Question")).gameObject;
            Place(question, new Vector2(960f, 760f), new Vector2(1200f, 100f));
            question.AddComponent<ParentsLockQuestionEcho>();
            int slot = 0;
            foreach (DPParentsLock.UI.DPParentsLockUIEnteredDigit entered in go.GetComponentsInChildren<DPParentsLock.UI.DPParentsLockUIEnteredDigit>(true))
            {
                Place(entered.gameObject, new Vector2(810f + 150f * slot++, 580f), new Vector2(120f, 120f));
            }
        }

        private static void LayOutButton(GameObject go, string label, Vector2 point, Vector2 size)
        {
            Place(go, point, size);
            if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
            if (go.GetComponentInChildren<Text>() == null) go.Child("Label").AddComponent<Text>().text = label;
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
    }

    /// <summary>
    /// The host draws nothing, so it prints what the parents lock's question shows each time it
    /// changes (as a parent would read it off the screen), for input lines to answer with the digits.
    /// </summary>
    public class ParentsLockQuestionEcho : MonoBehaviour
    {
        private string shown;

        private void LateUpdate()
        {
            Text text = GetComponent<Text>();
            if (text == null || text.text == shown) return;
            shown = text.text;
            if (!string.IsNullOrEmpty(shown)) System.Console.WriteLine("Host: the parents lock asks: " + shown);
        }

        private void OnDisable()
        {
            shown = null;
        }
    }

    /// <summary>
    /// Host stand-in for the layout group the store's scroll content carries in the editor: lays
    /// the active items out in a row, left to right in sibling order, each frame.
    /// </summary>
    public class StoreRowLayout : MonoBehaviour
    {
        private void LateUpdate()
        {
            Arrange();
        }

        /// <summary>Places the active children at StoreItemPoint(0), (1)...</summary>
        public void Arrange()
        {
            int index = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (!child.gameObject.activeSelf) continue;
                Vector2 local = IAPOverlayScene.StoreItemPoint(index++) - IAPOverlayScene.ScreenCentre;
                child.localPosition = new Vector3(local.x, local.y, 0f);
            }
        }
    }
}
