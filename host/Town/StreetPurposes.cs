// Host: the Street's item purposes in two more Street areas, "ChineseNewYear" (lantern, dumplings, lucky bag,
// phone, alarm clock) and "School" (exam paper and pen, globe, car with tyres, prison lock and key, wanted
// poster). The items are prefabs under GameItems/Street/<Scene>/<Item>, placed by the Street's default save
// data; the builders here are the ones the Street tests use (tests/Town/Street).
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static class StreetPurposes
    {
        public static readonly string Festival = StreetScenes.ChineseNewYear.ToString();
        public static readonly string School = StreetScenes.School.ToString();

        /// <summary>Art of the purposes (blank placeholders), shared by the prefabs and the tests.</summary>
        public static readonly SVGAsset LanternDark = SVGAsset.CreatePlaceholder("LanternDark");
        public static readonly SVGAsset LanternLit = SVGAsset.CreatePlaceholder("LanternLit");
        public static readonly SVGAsset WrapperArt = SVGAsset.CreatePlaceholder("DumplingWrapper");
        public static readonly SVGAsset StuffingArt = SVGAsset.CreatePlaceholder("DumplingStuffing");
        public static readonly SVGAsset DumplingArt = SVGAsset.CreatePlaceholder("Dumpling");
        public static readonly SVGAsset PaperBlank = SVGAsset.CreatePlaceholder("PaperBlank");
        public static readonly SVGAsset[] PaperWritten = { SVGAsset.CreatePlaceholder("PaperA"), SVGAsset.CreatePlaceholder("PaperB") };
        public static readonly SVGAsset LockClosed = SVGAsset.CreatePlaceholder("LockClosed");
        public static readonly SVGAsset LockOpen = SVGAsset.CreatePlaceholder("LockOpen");
        public static readonly SVGAsset[] GlobeFrames = { SVGAsset.CreatePlaceholder("Globe0"), SVGAsset.CreatePlaceholder("Globe1"), SVGAsset.CreatePlaceholder("Globe2") };

        /// <summary>The scene sounds the purposes play through the area's sound player.</summary>
        public static readonly string[] SceneSoundNames = { "SFX_Prison_Lock_Falls", "SFX_Prison_Lock_Attach", "VendingMachine", "Goldfish" };

        /// <summary>Where each item stands in its area by default (world; the floor is at y -3).</summary>
        public static readonly Dictionary<int, Vector2> Places = new Dictionary<int, Vector2>
        {
            { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingWrapper), new Vector2(-7f, -2f) },
            { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffing), new Vector2(-5f, -2f) },
            { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Lantern), new Vector2(-3f, -2f) },
            { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.LuckyBag), new Vector2(-1f, -2f) },
            { Id(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.RedPacket), new Vector2(1f, -2f) },
            { Id(StreetScenes.House1, (int)House1Items.Phone), new Vector2(3f, -2f) },
            { Id(StreetScenes.House1, (int)House1Items.AlarmClock), new Vector2(7f, -2f) },
            { Id(StreetScenes.School, (int)SchoolItems.ExamPaper), new Vector2(-7f, -2f) },
            { Id(StreetScenes.School, (int)SchoolItems.AutoPencil), new Vector2(-5f, -2f) },
            { Id(StreetScenes.School, (int)SchoolItems.SchoolWorldGlobe), new Vector2(-3f, -2f) },
            { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonLock), new Vector2(-1f, -2f) },
            { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonKey), new Vector2(1f, -2f) },
            { Id(StreetScenes.Street1, (int)Street1Items.Car), new Vector2(3f, -2f) },
            { Id(StreetScenes.PoliceStation, (int)PoliceStationItems.Wanted), new Vector2(7f, -2f) },
        };

        /// <summary>The scene each item of <see cref="Places"/> stands in by default.</summary>
        public static StreetScenes AreaOf(int itemId)
        {
            StreetScenes scene = (StreetScenes)(itemId % 10000 / 100 * 100);
            return scene == StreetScenes.ChineseNewYear || scene == StreetScenes.House1 ? StreetScenes.ChineseNewYear : StreetScenes.School;
        }

        public static int Id(StreetScenes scene, int item)
        {
            return (int)Games.Street + (int)scene + item;
        }

        public static readonly string BlotPath = "GameItems/" + ItemTypeHelper.GetGameName((int)SharedType.ItemBlot) + "/" + ItemTypeHelper.GetSceneName((int)SharedType.ItemBlot);

        public static void Register()
        {
            Area(StreetScenes.ChineseNewYear, 10);
            Area(StreetScenes.School, 11);
            Resources.Register("Managers/FoodManager", DumplingFoodManager());
            // The blot's path as ItemFactory builds it (a shared item has no item segment).
            Resources.Register(BlotPath, Engine.BuildAsset(() => Blot().gameObject));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingWrapper, () => Item<StreetDumplingWrapper>("DumplingWrapper", (go, food) => SetUpFood<StreetDumplingWrapperCombineArea>(go, food, FoodItemTypes.DumplingWrapper, WrapperArt)));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.DumplingStuffing, () => Item<StreetDumplingStuffing>("DumplingStuffing", (go, food) => SetUpFood<StreetDumplingStuffingCombineArea>(go, food, FoodItemTypes.DumplingStuffing, StuffingArt)));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.Lantern, () => Item<StreetLantern>("Lantern", SetUpLantern));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.LuckyBag, () => Item<StreetLuckyBag>("LuckyBag", SetUpLuckyBag));
            Prefab(StreetScenes.ChineseNewYear, (int)ChineseNewYearItems.RedPacket, () => Item<ItemDraggable>("RedPacket", null));
            Prefab(StreetScenes.House1, (int)House1Items.Phone, () => Item<StreetHouse1Phone>("Phone", SetUpPhone));
            Prefab(StreetScenes.House1, (int)House1Items.AlarmClock, () => Item<StreetHouse1AlramClock>("AlarmClock", SetUpAlarmClock));
            Prefab(StreetScenes.School, (int)SchoolItems.ExamPaper, () => Item<SchoolExamPaper>("ExamPaper", SetUpExamPaper));
            Prefab(StreetScenes.School, (int)SchoolItems.AutoPencil, () => Item<SchoolPenItem>("AutoPencil", null));
            Prefab(StreetScenes.School, (int)SchoolItems.SchoolWorldGlobe, () => Item<SchoolWorldGlobe>("SchoolWorldGlobe", SetUpGlobe));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonLock, () => Item<ItemPrisonLock>("PrisonLock", SetUpPrisonLock));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.PrisonKey, () => Item<ItemDraggable>("PrisonKey", null));
            Prefab(StreetScenes.PoliceStation, (int)PoliceStationItems.Wanted, () => Item<ItemWanted>("Wanted", SetUpWanted));
            Prefab(StreetScenes.Street1, (int)Street1Items.Car, () => Item<ItemCar>("Car", SetUpCar));
        }

        /// <summary>
        /// Registers an area; it is entered through the TownLoader, which saves the scene left and
        /// initializes the new one.
        /// </summary>
        private static void Area(StreetScenes scene, int buildIndex)
        {
            string name = scene.ToString();
            SceneManager.Register(name, buildIndex, () =>
            {
                TownScenes.BuildArea(name, (int)Games.Street + (int)StreetScenes.Street1);
                // The purposes' scene sounds beside the area's own.
                GameObject sounds = GameObject.Find("SceneSounds");
                TownEditor.Sounds(sounds, SceneSoundNames);
            });
        }

        private static void Prefab(StreetScenes scene, int item, Func<ItemDraggable> build)
        {
            int itemId = Id(scene, item);
            Resources.Register(TownPrefabs.ItemPath(itemId), Engine.BuildAsset(() =>
            {
                ItemDraggable draggable = build();
                draggable.ItemId = itemId;
                // In an area the item under the finger is the one drawn on top (the Town's objects are
                // sorting proxies), as TownPrefabs.BuildItem sets it.
                draggable.GetComponent<DPRaycastReceiver>().RaycastMode = DPRaycastMode.Raycast2DSorted;
                return draggable.gameObject;
            }));
        }

        #region Item builders (shared with the tests)

        /// <summary>
        /// A draggable item as a prefab holds it: box collider, raycast receiver, drag, sorted
        /// renderers with one SVG renderer, and the item component of type T, set up by setUp.
        /// </summary>
        public static T Item<T>(string name, Action<GameObject, T> setUp) where T : ItemDraggable
        {
            GameObject go = new GameObject(name);
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            go.AddComponent<DPRaycastReceiver>();
            go.AddComponent<DPDrag2D>();
            SortedRendererController sorted = TownEditor.Serialize(go.AddComponent<SortedRendererController>());
            GameObject art = go.Child("Art");
            SVGRenderer svg = art.AddComponent<SVGRenderer>();
            art.AddComponent<SortedRendererData>();
            sorted.Renderers.Add(svg.meshRenderer != null ? (Renderer)svg.meshRenderer : art.GetComponent<Renderer>());
            T item = TownEditor.Serialize(go.AddComponent<T>());
            item.Set("sortedRendererController", sorted);
            if (setUp != null) setUp(go, item);
            return item;
        }

        /// <summary>Sounds: each name a looping one-second clip.</summary>
        public static SoundInfo[] Sounds(params string[] soundNames)
        {
            List<SoundInfo> sounds = new List<SoundInfo>();
            foreach (string soundName in soundNames)
            {
                SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
                info.name = soundName;
                info.clip = AudioClip.Create(soundName, 44100, 1, 44100, false);
                info.loop = true;
                sounds.Add(info);
            }
            return sounds.ToArray();
        }

        /// <summary>An item's own sounds, loaded into the item sound manager with the scene's items.</summary>
        private static SoundInfo[] CustomSounds(ItemDraggable item, params string[] soundNames)
        {
            SoundInfo[] sounds = Sounds(soundNames);
            ((List<SoundInfo>)item.Get("customSounds")).AddRange(sounds);
            return sounds;
        }

        /// <summary>An effect controller whose effect prefab holds one particle system.</summary>
        public static EffectController Effect(GameObject parent, string name, SortedRendererController sorting = null)
        {
            EffectData prefab = Engine.BuildAsset(() =>
            {
                GameObject fx = new GameObject(name + "FX");
                GameObject particleObject = fx.Child("Particle");
                ParticleSystem particle = particleObject.AddComponent<ParticleSystem>();
                if (particleObject.GetComponent<ParticleSystemRenderer>() == null) particleObject.AddComponent<ParticleSystemRenderer>();
                EffectData data = fx.AddComponent<EffectData>();
                FX set = new FX();
                set.particles = new[] { particle };
                data.Set("fx", set);
                return data;
            });
            GameObject go = parent.Child(name);
            EffectController controller = TownEditor.Serialize(go.AddComponent<EffectController>());
            controller.fxPrefab = prefab;
            controller.Set("attachFXpoint", go.transform).Set("sortingRenderer", sorting);
            return controller;
        }

        /// <summary>
        /// The visual effects of an item (steam, dripping, sparkle, wrap, and the combine effect of
        /// food), as the shared prefab or an item's own effects object holds them.
        /// </summary>
        public static T VisualEffects<T>(GameObject go) where T : ItemDraggableVisualEffects
        {
            T effects = TownEditor.Serialize(go.AddComponent<T>());
            effects.Set("wrappingSVG", go.Child("Wrapping").AddComponent<SVGRenderer>())
                .Set("steamEffect", Effect(go, "Steam")).Set("drippingEffect", Effect(go, "Dripping"))
                .Set("sparkleEffect", Effect(go, "Sparkle")).Set("wrapEffect", Effect(go, "Wrap"));
            if (effects is ItemFoodVisualEffects) effects.Set("combineEffect", Effect(go, "Combine"));
            return effects;
        }

        /// <summary>The food data asset: the three dumpling foods and wrapper + stuffing = dumpling.</summary>
        public static FoodManager DumplingFoodManager()
        {
            FoodManager food = ScriptableObject.CreateInstance<FoodManager>();
            List<FoodManager.FoodItemData> items = (List<FoodManager.FoodItemData>)food.Get("foodItemData");
            items.Add(Food(FoodItemTypes.DumplingWrapper, WrapperArt, false));
            items.Add(Food(FoodItemTypes.DumplingStuffing, StuffingArt, false));
            items.Add(Food(FoodItemTypes.Dumpling, DumplingArt, true));
            ((List<FoodManager.FoodCombinationData>)food.Get("foodCombinationData")).Add(new FoodManager.FoodCombinationData
            {
                foodType1 = FoodItemTypes.DumplingWrapper,
                foodType2 = FoodItemTypes.DumplingStuffing,
                resultType = FoodItemTypes.Dumpling,
            });
            return food;
        }

        private static FoodManager.FoodItemData Food(FoodItemTypes type, SVGAsset art, bool combination)
        {
            return new FoodManager.FoodItemData
            {
                foodType = type,
                isCombination = combination,
                foodSVGs = new List<FoodManager.BaseFoodSVGData> { new FoodManager.BaseFoodSVGData { id = 0, foodSVG = art, foodColor = Color.white, rotationConfig = new List<ItemRotationConfig>() } },
            };
        }

        /// <summary>The paint blot that combining food splashes (the blot pool takes ten).</summary>
        public static ItemBlot Blot()
        {
            return Item<ItemBlot>("ItemBlot", (go, blot) =>
            {
                GameObject art = go.Child("BlotArt");
                SVGRenderer svg = art.AddComponent<SVGRenderer>();
                svg.vectorGraphics = SVGAsset.CreatePlaceholder("Blot");
                SVGFrameAnimator frames = art.AddComponent<SVGFrameAnimator>();
                frames.frames = new[] { svg.vectorGraphics };
                blot.Set("svgRender", svg).Set("frameAnimator", frames);
                blot.ItemId = (int)SharedType.ItemBlot;
            });
        }

        /// <summary>A dumpling food (wrapper or stuffing) with its art, its own food effects and its combine area.</summary>
        public static void SetUpFood<TArea>(GameObject go, ItemConsumable food, FoodItemTypes type, SVGAsset art) where TArea : ActionAreaCombineFood
        {
            SVGRenderer visual = go.Child("Visual").AddComponent<SVGRenderer>();
            visual.vectorGraphics = art;
            GameObject areaObject = go.Child("CombineArea");
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            TArea area = TownEditor.Serialize(areaObject.AddComponent<TArea>());
            area.Set("parentItem", food).Set("slotAttachPoint", areaObject.transform);
            List<ActionArea> owned = new List<ActionArea> { area };
            if (food is StreetDumplingWrapper)
            {
                // The stacking slot sits on top of the wrapper, away from where the stuffing lands.
                GameObject slotObject = go.Child("WrapperSlot", new Vector3(0f, 3f, 0f));
                slotObject.layer = LayerMask.NameToLayer("Area");
                slotObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
                slot.Set("slotAttachPoint", slotObject.transform);
                owned.Add(slot);
                food.Set("wrapperSlot", slot);
            }
            food.Set("ownedAreas", owned).Set("foodType", type).Set("visual", visual)
                .Set("effectManager", VisualEffects<ItemFoodVisualEffects>(go.Child("FoodEffects")));
            CustomSounds(food, "CreateFood");
        }

        /// <summary>A lantern: its light (dark or lit art), pivot and its on/off sounds.</summary>
        public static void SetUpLantern(GameObject go, StreetLantern lantern)
        {
            SoundInfo[] sounds = CustomSounds(lantern, "LanternOn", "LanternOff");
            GameObject root = go.Child("LightRoot");
            SVGRenderer light = root.AddComponent<SVGRenderer>();
            light.vectorGraphics = LanternDark;
            lantern.Set("lightRender", light).Set("pivot", go.Child("Pivot").transform).Set("lightRoot", root.transform)
                .Set("lightOnSound", sounds[0]).Set("lightOffSound", sounds[1])
                .Set("svgDataList", new List<StreetLanternSVGData> { new StreetLanternSVGData { normal = LanternDark, lighten = LanternLit } });
        }

        /// <summary>A lucky bag (2 x 2): closed and opened art, and the slot inside it.</summary>
        public static void SetUpLuckyBag(GameObject go, StreetLuckyBag bag)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            GameObject closed = go.Child("Closed");
            closed.AddComponent<SVGRenderer>();
            GameObject opened = go.Child("Opened");
            opened.AddComponent<SVGRenderer>();
            GameObject slotObject = go.Child("Inside", new Vector3(0f, 0.5f, 0f));
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ActionAreaAttachSlot inside = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            inside.Set("slotAttachPoint", slotObject.transform);
            bag.Set("ownedAreas", new List<ActionArea> { inside }).Set("insideSlotArea", inside)
                .Set("closedSVGList", new List<SVGRenderer> { closed.GetComponent<SVGRenderer>() })
                .Set("openedSVGList", new List<SVGRenderer> { opened.GetComponent<SVGRenderer>() });
        }

        /// <summary>A phone: its lit screen (off) and its ring particles.</summary>
        public static void SetUpPhone(GameObject go, StreetHouse1Phone phone)
        {
            GameObject screen = go.Child("Screen");
            screen.SetActive(false);
            phone.Set("onScreenEffect", screen).Set("particleEffect", Effect(go, "Ring", go.GetComponent<SortedRendererController>()));
            CustomSounds(phone, "Phone");
        }

        /// <summary>An alarm clock: a looping shake animation, note particles and its ring sound.</summary>
        public static void SetUpAlarmClock(GameObject go, StreetHouse1AlramClock clock)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = "Shake";
            clip.length = 0.2f;
            clip.isLooping = true;
            Animation shake = go.Child("Body").AddComponent<Animation>();
            shake.playAutomatically = false;
            shake.clip = clip;
            clock.Set("animation", shake).Set("particle", Effect(go, "Notes", go.GetComponent<SortedRendererController>()));
            CustomSounds(clock, "AlarmClock");
        }

        /// <summary>An exam paper: its art (blank, or one of the written papers) and the writing area a pen passes over.</summary>
        public static void SetUpExamPaper(GameObject go, SchoolExamPaper paper)
        {
            SVGRenderer art = go.Child("PaperArt").AddComponent<SVGRenderer>();
            GameObject areaObject = go.Child("WritingArea");
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            SchoolExamPaperArea area = TownEditor.Serialize(areaObject.AddComponent<SchoolExamPaperArea>());
            area.mSchoolExamPaper = paper;
            paper.Set("ownedAreas", new List<ActionArea> { area });
            paper.Set("currentSVGRender", art).Set("originalPapersSVG", PaperBlank).Set("papersSVG", PaperWritten)
                .Set("mRaycastReceiver", go.GetComponent<DPRaycastReceiver>());
        }

        /// <summary>A globe: its spin frames (played once a touch) and its tap sound.</summary>
        public static void SetUpGlobe(GameObject go, SchoolWorldGlobe globe)
        {
            GameObject art = go.Child("GlobeArt");
            art.AddComponent<SVGRenderer>();
            StreetSVGAnimator spin = TownEditor.Serialize(art.AddComponent<StreetSVGAnimator>());
            spin.playOnAwake = false;
            spin.loops = 1;
            spin.Set("frames", GlobeFrames);
            globe.Set("mAnimator", spin).Set("mReceiver", go.GetComponent<DPRaycastReceiver>()).Set("tapSound", "Globe");
            CustomSounds(globe, "Globe");
        }

        /// <summary>
        /// A prison lock: its closed/open frames, the key slot a key is dropped into, and the shake
        /// pivot. The animation end reports to the lock, as the prefab wires it in the inspector.
        /// </summary>
        public static void SetUpPrisonLock(GameObject go, ItemPrisonLock item)
        {
            GameObject art = go.Child("LockArt");
            SVGRenderer svg = art.AddComponent<SVGRenderer>();
            svg.vectorGraphics = LockClosed;
            StreetSVGAnimator animator = TownEditor.Serialize(art.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.loops = 1;
            animator.Set("frames", new[] { LockClosed, LockOpen });
            UnityEditor.Events.UnityEventTools.AddPersistentListener(animator.OnComplete, item.OnAnimationFinished);

            GameObject slotObject = go.Child("KeySlot");
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ActionAreaAttachSlot slot = TownEditor.Serialize(slotObject.AddComponent<ActionAreaAttachSlot>());
            slot.Set("slotAttachPoint", slotObject.transform);
            item.Set("ownedAreas", new List<ActionArea> { slot });
            item.Set("svgRender", svg).Set("animator", animator).Set("keySlot", slot).Set("shakePivot", go.transform);
        }

        /// <summary>A wanted poster: the picture it prints and the print effect.</summary>
        public static void SetUpWanted(GameObject go, ItemWanted poster)
        {
            GameObject printer = go.Child("PrintEffect");
            printer.AddComponent<SpriteRenderer>();
            poster.Set("pictureSprite", go.Child("Picture").AddComponent<SpriteRenderer>()).Set("printEffectSprite", printer.transform);
        }

        /// <summary>A car (2 x 1) whose two tyres turn -30 degrees a unit it is dragged.</summary>
        public static void SetUpCar(GameObject go, ItemCar car)
        {
            go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            Transform front = go.Child("FrontTyre").transform;
            Transform back = go.Child("BackTyre").transform;
            StreetStreet1CarTire tyres = go.AddComponent<StreetStreet1CarTire>()
                .Set("tires", new[] { front, back }).Set("itemDraggable", car).Set("tireRadius", -30f);
            ((List<Component>)car.Get("initializeableComponents")).Add(tyres);
        }

        #endregion
    }
}
