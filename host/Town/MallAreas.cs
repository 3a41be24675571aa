// Host: the Mall game's areas (MallScenes members, build indexes 30-36), each a Town area (TownScenes.BuildArea)
// with the mall objects its purposes use: the shopping mall's main area (a packed present), the toy store
// (letter cubes to stack into a word), the arcade (the whack-a-mole machine with its coin slot, a coin and the
// hammer), the playground (a tumbler), and the hair salon, pet store and cinema as bare areas. Every area's
// door leads to the shopping mall, the shopping mall's door to the arcade.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace TownHost.Town
{
    public static class MallAreas
    {
        /// <summary>Build index of each Mall area (30 on; 40 is the IAP overlay's).</summary>
        public static readonly Dictionary<MallScenes, int> BuildIndexes = new Dictionary<MallScenes, int>
        {
            { MallScenes.ShoppingMall, 30 },
            { MallScenes.ToyStore, 31 },
            { MallScenes.HairSalon, 32 },
            { MallScenes.PetStore, 33 },
            { MallScenes.Cinema, 34 },
            { MallScenes.Arcade, 35 },
            { MallScenes.PlayGround, 36 },
        };

        /// <summary>Where the items stand (world; the area's camera looks at the origin, 1 unit = 108 pixels).</summary>
        public static readonly Vector3 PresentPosition = new Vector3(0f, 0f, 0f);
        public static readonly Vector3 TumblerPosition = new Vector3(0f, 0f, 0f);
        public static readonly Vector3 MoleMachinePosition = new Vector3(-2f, 1f, 0f);
        public static readonly Vector3 CoinSlotPosition = new Vector3(2f, 2f, 0f);
        public static readonly Vector3 CoinPosition = new Vector3(2f, -2f, 0f);
        public static readonly Vector3 HammerPosition = new Vector3(-6f, -2f, 0f);
        /// <summary>Letter cubes Z, O and R side by side; each cube takes another on its top (0.75 above it).</summary>
        public static readonly Vector3[] LetterCubePositions = { new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(3f, 0f, 0f) };
        public static readonly ToyStoreLetterCube.LetterID[] LetterCubeLetters = { ToyStoreLetterCube.LetterID.Z, ToyStoreLetterCube.LetterID.O, ToyStoreLetterCube.LetterID.R };

        /// <summary>Static id of the mole machine, as the editor gave it.</summary>
        public const string MoleMachineId = "S-MOLEMACH";

        public static void Register()
        {
            foreach (KeyValuePair<MallScenes, int> pair in BuildIndexes)
            {
                MallScenes scene = pair.Key;
                SceneManager.Register(scene.ToString(), pair.Value, () => BuildMallArea(scene));
            }
            Resources.Register("Managers/LetterBoxManager", BuildLetterBoxManager());
            // The Mall has no music player class of its own: its areas play the Town's day and night music.
            Resources.Register("MallMusicPlayer", Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("MallMusicPlayer");
                TownEditor.Sounds(go, "BGM_Day", "BGM_Night", "BGM_SplashScreen", "BGM_SharedStreet");
                go.AddComponent<DRATEREX.Town.Street.StreetMusicPlayer>();
                return go;
            }));
        }

        /// <summary>A Mall area with its place's objects.</summary>
        public static void BuildMallArea(MallScenes scene)
        {
            string name = scene.ToString();
            MallScenes doorTarget = scene == MallScenes.ShoppingMall ? MallScenes.Arcade : MallScenes.ShoppingMall;
            TownScenes.BuildArea(name, (int)Games.Mall + (int)doorTarget);
            LocalSceneManager manager = Object.FindObjectOfType<LocalSceneManager>();
            GameObject root = manager.transform.parent.gameObject;
            GameObject place = root.Child(name + "Objects");
            List<ObjectInitializer> initializers = (List<ObjectInitializer>)manager.Get("childInitializers");
            switch (scene)
            {
                case MallScenes.ShoppingMall:
                    initializers.Add(MakePackable(place, "Present", PresentPosition));
                    break;
                case MallScenes.ToyStore:
                    for (int i = 0; i < LetterCubePositions.Length; i++)
                    {
                        initializers.Add(MakeLetterCube(place, LetterCubeLetters[i], LetterCubePositions[i]));
                    }
                    break;
                case MallScenes.Arcade:
                    initializers.Add(MakeMoleMachine(place, MoleMachinePosition, CoinSlotPosition)
                        .Set("staticDataID", MoleMachineId).Set("uidHelper", manager.GetComponent<SceneUidHelper>()));
                    initializers.Add(MakeDraggable<ItemDraggable>("Coin", CoinPosition, place));
                    initializers.Add(MakeHammer(place, HammerPosition));
                    break;
                case MallScenes.PlayGround:
                    initializers.Add(MakeTumbler(place, TumblerPosition));
                    break;
            }
        }

        /// <summary>
        /// Gives an item what an ItemDraggable takes from its prefab: a collider to be touched, the
        /// drag script (on a plane around it) and the effect manager.
        /// </summary>
        public static T MakeDraggable<T>(string name, Vector3 position, GameObject parent = null) where T : ItemDraggable
        {
            GameObject go = parent != null ? parent.Child(name) : new GameObject(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            go.AddComponent<DPRaycastReceiver>();
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            DPPlane plane = new GameObject(name + "Plane").AddComponent<DPPlane>();
            plane.width = 20f;
            plane.height = 20f;
            drag.DragAreaController.fallbackPlane = plane;
            GameObject effectsObject = go.Child("Effects");
            ItemDraggableVisualEffects effects = effectsObject.AddComponent<ItemDraggableVisualEffects>();
            effects.Set("steamEffect", effectsObject.Child("Steam").AddComponent<EffectController>());
            effects.Set("drippingEffect", effectsObject.Child("Dripping").AddComponent<EffectController>());
            effects.Set("wrappingSVG", effectsObject.Child("Wrapping").AddComponent<SVGRenderer>());
            // Placeholder art, sorted by the renderer controller (the editor records its own order as its base order).
            GameObject artObject = go.Child("Art");
            SpriteRenderer art = artObject.AddComponent<SpriteRenderer>();
            artObject.AddComponent<SortedRendererData>().BaseSortingOrder = art.sortingOrder;
            SortedRendererController renderers = go.AddComponent<SortedRendererController>();
            renderers.Set("renderers", new List<Renderer> { art });
            T item = go.AddComponent<T>();
            TownEditor.Serialize(go);
            item.Set("sortedRendererController", renderers);
            item.Set("effectManager", effects);
            item.Set("initializeableComponents", new List<Component>());
            item.Set("childInitializers", new List<ObjectInitializer>());
            item.Set("ownedAreas", new List<ActionArea>());
            item.Set("customSounds", new List<SoundInfo>());
            return item;
        }

        /// <summary>A packed present: the packed art shows until the first tap unpacks it.</summary>
        public static ItemPackable MakePackable(GameObject parent, string name, Vector3 position)
        {
            ItemPackable item = MakeDraggable<ItemPackable>(name, position, parent);
            item.Set("packedRender", item.gameObject.Child("Packed").AddComponent<SVGRenderer>())
                .Set("unpackedRender", item.gameObject.Child("Unpacked").AddComponent<SVGRenderer>());
            return item;
        }

        /// <summary>A tumbler with its idle and shake animations.</summary>
        public static MallPlayGroundTumblerItem MakeTumbler(GameObject parent, Vector3 position)
        {
            MallPlayGroundTumblerItem tumbler = MakeDraggable<MallPlayGroundTumblerItem>("Tumbler", position, parent);
            Animation animation = tumbler.gameObject.AddComponent<Animation>();
            foreach (string clipName in new[] { "PlayGroundTumblerIdle", "PlayGroundTumblerShake" })
            {
                AnimationClip clip = new AnimationClip();
                clip.length = 1f;
                clip.isLooping = true;
                animation.AddClip(clip, clipName);
            }
            tumbler.Set("currentAnimation", animation);
            return tumbler;
        }

        /// <summary>A letter cube with its art and an area on its top that takes the next cube.</summary>
        public static ToyStoreLetterCube MakeLetterCube(GameObject parent, ToyStoreLetterCube.LetterID letter, Vector3 position)
        {
            ToyStoreLetterCube cube = MakeDraggable<ToyStoreLetterCube>("LetterCube" + letter, position, parent);
            GameObject topObject = cube.gameObject.Child("Top", new Vector3(0f, 0.75f, 0f));
            topObject.layer = LayerMask.NameToLayer("Area");
            topObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            ActionAreaAttach top = TownEditor.Serialize(topObject.AddComponent<ActionAreaAttach>());
            top.Set("acceptedItemFilterType", System.Enum.ToObject(typeof(ActionArea).GetNestedType("AcceptedItemFilterType", System.Reflection.BindingFlags.NonPublic), 2));
            ((List<TypeReferences.ClassTypeReference>)top.Get("acceptedItemTypes")).Add(new TypeReferences.ClassTypeReference(typeof(ToyStoreLetterCube)));
            ((List<ActionArea>)cube.Get("ownedAreas")).Add(top);
            cube.Set("svgRenderer", cube.gameObject.Child("Letter").AddComponent<SVGRenderer>()).Set("letter", letter);
            return cube;
        }

        /// <summary>The letter cube art, one placeholder a letter, in letter order.</summary>
        public static LetterBoxManager BuildLetterBoxManager()
        {
            SVGAsset[] letters = new SVGAsset[26];
            for (int i = 0; i < letters.Length; i++)
            {
                letters[i] = SVGAsset.CreatePlaceholder("LetterBox" + (char)('A' + i));
            }
            return ScriptableObject.CreateInstance<LetterBoxManager>().Set("boxSVGs", letters);
        }

        private static SoundInfo Sound(string name)
        {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            return info;
        }

        /// <summary>
        /// The whack-a-mole machine: three moles (each named "Mole" with a "TapArea" the hammer hits),
        /// the 20 s round timer, the coin slot (with its notice, the coin's end point and the box the
        /// coins drop into) and the ticket outputer.
        /// </summary>
        public static MallArcadeMoleMachine MakeMoleMachine(GameObject parent, Vector3 position, Vector3 coinSlotPosition)
        {
            GameObject machineObject = parent.Child("MoleMachine", position);
            MallArcadeMoleMachine machine = machineObject.AddComponent<MallArcadeMoleMachine>();
            machine.Set("initializeableComponents", new List<Component>()).Set("childInitializers", new List<ObjectInitializer>())
                .Set("ownedAreas", new List<ActionArea>());
            MallArcadeTimer timer = machineObject.Child("Timer").AddComponent<MallArcadeTimer>();
            timer.Set("countDownSound", Sound("Tick")).Set("lastFiveSecondsSound", Sound("Hurry"));

            GameObject slotObject = machineObject.Child("CoinSlot");
            slotObject.transform.position = coinSlotPosition;
            slotObject.layer = LayerMask.NameToLayer("Area");
            slotObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ArcadeCoinAttachArea coinArea = TownEditor.Serialize(slotObject.AddComponent<ArcadeCoinAttachArea>());
            GameObject recycleObject = machineObject.Child("CoinBox", new Vector3(4f, -1.5f, 0f));
            ActionAreaAttach recycleArea = TownEditor.Serialize(recycleObject.AddComponent<ActionAreaAttach>());
            GameObject noticeObject = slotObject.Child("CoinNotice");
            CoinNotice notice = TownEditor.Serialize(noticeObject.AddComponent<CoinNotice>())
                .Set("arrow", noticeObject.Child("Arrow", new Vector3(-1f, 0f, 0f)).AddComponent<SVGRenderer>())
                .Set("coin", TownEditor.Serialize(noticeObject.Child("Coin").AddComponent<EffectController>()));
            AcceptAllSizes(coinArea);
            AcceptAllSizes(recycleArea);
            coinArea.Set("coinRecycleArea", recycleArea)
                .Set("moveEndPoint", slotObject.Child("CoinEnd", new Vector3(0f, -0.5f, 0f)).transform)
                .Set("coinNotice", notice);

            GameObject outputObject = machineObject.Child("TicketOutput", new Vector3(4f, -1f, 0f));
            outputObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            MallArcadeTicketOutputer outputer = TownEditor.Serialize(outputObject.AddComponent<MallArcadeTicketOutputer>())
                .Set("ticketMoveStartPoint", outputObject.Child("Start").transform)
                .Set("ticketMoveEndPoint", outputObject.Child("End", new Vector3(0f, -0.5f, 0f)).transform)
                .Set("poolArea", TownEditor.Serialize(machineObject.Child("TicketPool", new Vector3(30f, 0f, 0f)).AddComponent<ActionAreaAttach>()));

            List<MallArcadeMoleMachineItemMole> moles = new List<MallArcadeMoleMachineItemMole>();
            for (int i = 0; i < 3; i++)
            {
                GameObject moleObject = machineObject.Child("Mole");
                moleObject.transform.position = position + new Vector3(i * 2f - 2f, 0f, 0f);
                moleObject.Child("TapArea").AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                MallArcadeMoleMachineItemMole mole = moleObject.AddComponent<MallArcadeMoleMachineItemMole>();
                mole.Set("parent", machine)
                    .Set("frameAnimator", moleObject.AddComponent<SVGFrameAnimator>())
                    .Set("effectList", new List<StreetSVGAnimator>())
                    .Set("initializeableComponents", new List<Component>())
                    .Set("childInitializers", new List<ObjectInitializer>());
                moles.Add(mole);
            }
            machine.Set("timer", timer).Set("coinArea", coinArea).Set("ticketOutputer", outputer).Set("moleList", moles);
            List<ObjectInitializer> children = (List<ObjectInitializer>)machine.Get("childInitializers");
            foreach (MallArcadeMoleMachineItemMole mole in moles) children.Add(mole);
            children.Add(notice);
            List<ActionArea> areas = (List<ActionArea>)machine.Get("ownedAreas");
            areas.Add(coinArea);
            areas.Add(recycleArea);
            areas.Add((ActionArea)outputer.Get("poolArea"));
            areas.Add(outputer);
            return machine;
        }

        /// <summary>An area's filter: by size, every size.</summary>
        private static void AcceptAllSizes(ActionArea area)
        {
            System.Type filter = typeof(ActionArea).GetNestedType("AcceptedItemFilterType", System.Reflection.BindingFlags.NonPublic);
            area.Set("acceptedItemFilterType", System.Enum.ToObject(filter, 1)).Set("acceptedItemSizes", (ItemDraggableSize)(-1));
        }

        /// <summary>The hammer: it swings while dragged and hits a mole under one of its two hit points.</summary>
        public static ItemMoleMachineHammer MakeHammer(GameObject parent, Vector3 position)
        {
            ItemMoleMachineHammer hammer = MakeDraggable<ItemMoleMachineHammer>("Hammer", position, parent);
            GameObject head = hammer.gameObject.Child("HammerHead");
            hammer.Set("hammer", head.transform)
                .Set("hitPoints", new[] { head.Child("HitPoint", new Vector3(0.5f, 0f, 0f)).transform, head.Child("HitPointLow", new Vector3(0.5f, -0.5f, 0f)).transform });
            return hammer;
        }
    }
}
