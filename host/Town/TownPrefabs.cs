// Host: the Town's prefabs and assets loaded from Resources, built with just the parts their code
// looks up (as the editor would have saved them): the main UI with its five buttons, the Street's
// music player, the item sound manager, the instrument music player, the item visual effects, the
// IAP item table (the Street's IAP items) and the Street items the default save data names.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static class TownPrefabs
    {
        /// <summary>Where the main UI's own camera looks (far from any scene, so touches never mix).</summary>
        public static readonly Vector3 UIOrigin = new Vector3(1000f, 0f, 0f);

        /// <summary>Button places on the main UI (local to it): back, home and reset share the top left corner.</summary>
        public static readonly Vector3 TopLeft = new Vector3(-7.5f, 3.8f, 0f);
        public static readonly Vector3 TopRight = new Vector3(7.5f, 3.8f, 0f);
        public static readonly Vector3 BottomRight = new Vector3(7.5f, -3.8f, 0f);

        /// <summary>
        /// The Street items of the default save data, by item id: a basketball and a (Halloween)
        /// scooter in the street, a book in House1.
        /// </summary>
        public static readonly int[] StreetItems =
        {
            (int)Games.Street + (int)StreetScenes.Street1 + (int)Street1Items.BasketBall,
            (int)Games.Street + (int)StreetScenes.Street1 + (int)Street1Items.Scooter,
            (int)Games.Street + (int)StreetScenes.House1 + (int)House1Items.Book,
        };

        public static void RegisterAll()
        {
            Resources.Register("UI/MainUI", Engine.BuildAsset(BuildMainUI));
            QATestPanel.Register();
            Resources.Register("StreetMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("StreetMusicPlayer");
                TownEditor.Sounds(go, "BGM_Day", "BGM_Night", "BGM_SplashScreen", "BGM_SharedStreet");
                go.AddComponent<StreetMusicPlayer>();
                return go;
            }));
            Resources.Register("Managers/ItemSoundManager", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ItemSoundManager");
                TownEditor.Sounds(go, "PickUpItem", "DropItem", "DropItemBounce", "FillDrinkable", "Cooking", "Wrapping", "Eating", "Drinking", "SwitchingCostume", "BookOpen", "BookClose");
                go.Child("CustomItemSounds").AddComponent<SoundList>();
                go.AddComponent<ItemSoundManager>();
                return go;
            }));
            Resources.Register("InstrumentMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("InstrumentMusicPlayer");
                go.AddComponent<SoundPlayer>();
                go.AddComponent<InstrumentMusicPlayer>();
                return go;
            }));
            Resources.Register("Managers/VisualEffectsManager", Engine.BuildAsset(() =>
                TownEditor.VisualEffects<ItemDraggableVisualEffects>(new GameObject("ItemDraggableVisualEffects"))
                    // The wraps an item's save data may name (the Street1 gift is placed wrapped in a blue shop gift).
                    .Set("wrapEffectTypes", new[] { new ItemDraggableVisualEffects.WrapEffectData { type = WrapEffectType.ShoppingMallGiftBlue, svg = new System.Collections.Generic.List<SVGImporter.SVGAsset> { SVGImporter.SVGAsset.CreatePlaceholder("Gift") } } })
                    .gameObject));
            Resources.Register("IAP/IAPItemDictionary", BuildIAPItemDictionary());
            foreach (int id in StreetItems)
            {
                int itemId = id;
                // The scooter is a Halloween item: it is only in the town in that season.
                TownSeason season = itemId % 100 == (int)Street1Items.Scooter ? TownSeason.Halloween : TownSeason.Normal;
                Resources.Register(ItemPath(itemId), Engine.BuildAsset(() => BuildItem(itemId, season)));
            }
        }

        /// <summary>The product ids of the Street's IAP items (as the backend catalogue names its products).</summary>
        public const string SupermarketId = "com.drraterex.town.streetsupermarket";
        public const string Bundle01Id = "com.drraterex.town.streetbundle01";
        public const string ParkId = "com.drraterex.town.streetpark";
        public const string SchoolId = "com.drraterex.town.streetschool";

        /// <summary>
        /// The IAP item table (Resources IAP/IAPItemDictionary): the Street's items that the backend
        /// catalogue sells (the supermarket and the street bundle that includes it) and those the
        /// Street1 locks use (the park bench, the school door).
        /// </summary>
        public static IAPItemDictionary BuildIAPItemDictionary()
        {
            IAPItem supermarket = IAPItemAsset(IAPItemType.StreetSupermarket, SupermarketId, IAPItemType.StreetBundle01);
            IAPItem bundle = IAPItemAsset(IAPItemType.StreetBundle01, Bundle01Id);
            bundle.IsBunlde = true;
            bundle.IncludedItems = new[] { IAPItemType.StreetSupermarket };
            IAPItem park = IAPItemAsset(IAPItemType.StreetPark, ParkId);
            IAPItem school = IAPItemAsset(IAPItemType.StreetSchool, SchoolId);
            IAPItemDictionary dictionary = ScriptableObject.CreateInstance<IAPItemDictionary>();
            dictionary.Set("iapItemGroups", new[]
            {
                new IAPItemGroup { GameType = Games.Street, items = new[] { supermarket, park, school, bundle } }
            });
            return dictionary;
        }

        /// <summary>One IAP item asset, with the bundles the editor lists as linked to it.</summary>
        public static IAPItem IAPItemAsset(IAPItemType type, string id, params IAPItemType[] linkedBundles)
        {
            IAPItem item = ScriptableObject.CreateInstance<IAPItem>();
            item.name = type.ToString();
            item.Type = type;
            item.ID = id;
            item.PlayerPrefsKey = string.Empty;
            item.IncludedItems = new IAPItemType[0];
            item.LinkedBundles = new System.Collections.Generic.List<IAPItemType>(linkedBundles);
            return item;
        }

        /// <summary>The Resources path of an item prefab, as ItemFactory builds it (a shared item has no item segment).</summary>
        public static string ItemPath(int itemId)
        {
            string item = ItemTypeHelper.GetItemName(itemId);
            return "GameItems/" + ItemTypeHelper.GetGameName(itemId) + "/" + ItemTypeHelper.GetSceneName(itemId) + (item.Length > 0 ? "/" + item : string.Empty);
        }

        /// <summary>
        /// A draggable item: placeholder art sorted by its renderer controller, a touch box, a drag
        /// script, and the item script with its id and season.
        /// </summary>
        public static GameObject BuildItem(int itemId, TownSeason season)
        {
            GameObject go = new GameObject(ItemTypeHelper.GetItemName(itemId));
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            // The item under the finger is the one drawn on top (the Town's objects are sorting proxies).
            go.AddComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
            go.AddComponent<DPDrag2D>();
            GameObject artObject = go.Child("Art");
            SpriteRenderer art = artObject.AddComponent<SpriteRenderer>();
            // The editor records each renderer's own order as its base order.
            artObject.AddComponent<SortedRendererData>().BaseSortingOrder = art.sortingOrder;
            SortedRendererController sorting = go.AddComponent<SortedRendererController>();
            ItemDraggable item = go.AddComponent<ItemDraggable>();
            TownEditor.Serialize(go);
            sorting.Renderers.Add(art);
            item.ItemId = itemId;
            item.Set("sortedRendererController", sorting).Set("season", season);
            return go;
        }

        /// <summary>
        /// The main UI: its own camera and five buttons, each a touch box with a raycast receiver
        /// through that camera, a wobble animator and a sound player.
        /// </summary>
        private static GameObject BuildMainUI()
        {
            GameObject root = new GameObject("MainUI");
            root.transform.position = UIOrigin;
            Camera uiCamera = TownEditor.OrthoCamera(root.Child("UICamera"), false);
            uiCamera.depth = 10f;
            MainUI mainUI = root.AddComponent<MainUI>();
            mainUI.Set("backButton", Button(root, "BackButton", TopLeft, uiCamera))
                .Set("homeButton", Button(root, "HomeButton", TopLeft, uiCamera))
                .Set("resetButton", Button(root, "ResetButton", TopLeft, uiCamera))
                .Set("sharedStreetButton", Button(root, "SharedStreetButton", TopRight, uiCamera))
                .Set("iapButton", Button(root, "IAPButton", BottomRight, uiCamera));
            return TownEditor.Serialize(root);
        }

        private static MainUIButton Button(GameObject root, string name, Vector3 inPoint, Camera uiCamera)
        {
            GameObject go = root.Child(name);
            TownEditor.Touchable(go, new Vector2(1.5f, 1.5f)).Set("raycastCamera", uiCamera);
            UITransformAnimator animator = go.Child("Art").AddComponent<UITransformAnimator>();
            SoundPlayer sounds = TownEditor.Sounds(go.Child("Sound"), "UI_ButtonPress", "UI_ButtonConfirm");
            return go.AddComponent<MainUIButton>()
                .Set("button", animator)
                .Set("soundPlayer", sounds)
                .Set("soundNamePress", "UI_ButtonPress")
                .Set("soundNameConfirm", "UI_ButtonConfirm")
                .Set("camera", uiCamera)
                .Set("moveType", System.Enum.Parse(typeof(MainUIButton).GetNestedType("CheckPositionType", System.Reflection.BindingFlags.NonPublic), "LocalPosition"))
                .Set("moveInPoint", inPoint)
                .Set("moveOutPoint", inPoint + new Vector3(0f, 4f, 0f))
                .Set("answerBackButton", name == "BackButton");
        }
    }
}
