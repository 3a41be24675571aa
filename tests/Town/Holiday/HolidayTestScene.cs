// Tests: a small holiday place for the J26 item tests (camera, local scene manager, item prefabs, a drag plane),
// and helpers to build items as the editor would and to touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// The place every holiday item test starts from: a camera 10 units high that does not see the "Area"
    /// layer, a drag plane covering the view, a LocalSceneManager with its CameraController (one floor), sound
    /// player and front plan, and the item sound manager and per-item visual-effects prefabs under their
    /// Resources paths.
    /// </summary>
    public sealed class HolidayTestScene
    {
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager SceneManager;

        public HolidayTestScene()
        {
            // The input object and the loaded-resource cache belong to the emptied world.
            typeof(DPInput).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(DPInput).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ResourceManager.ClearLoadedAssets();

            ItemSoundManager soundPrefab = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ItemSoundManager");
                go.AddComponent<SoundPlayer>();
                return go.AddComponent<ItemSoundManager>();
            });
            Resources.Register("Managers/ItemSoundManager", soundPrefab.gameObject);

            // The per-item visual-effects prefab: steam, dripping, sparkle, dragging and wrap effects, and the
            // renderer that shows the wrapping paper.
            ItemDraggableVisualEffects effectsPrefab = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("VisualEffectsManager");
                ItemDraggableVisualEffects effects = Editor(go.AddComponent<ItemDraggableVisualEffects>());
                effects.Set("steamEffect", Effect(go, "Steam")).Set("drippingEffect", Effect(go, "Dripping"))
                    .Set("sparkleEffect", Effect(go, "Sparkle")).Set("draggingEffect", Effect(go, "Dragging"))
                    .Set("wrapEffect", Effect(go, "Wrap"))
                    .Set("wrappingSVG", go.Child("Wrapping").AddComponent<SVGRenderer>());
                return effects;
            });
            Resources.Register("Managers/VisualEffectsManager", effectsPrefab.gameObject);

            Camera = TouchTestScene.MakeCamera();
            // Action areas live on the "Area" layer, which the main camera does not draw, so touches pass them.
            Camera.cullingMask = ~LayerMask.GetMask("Area");

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 16f;
            Plane.height = 10f;

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneManager = Editor(managerObject.AddComponent<LocalSceneManager>());
            CameraController cameraController = Editor(managerObject.AddComponent<CameraController>());
            cameraController.MainCamera = Camera;
            // One floor as big as the view: the drop sorting reads positions relative to it.
            GameObject floorObject = managerObject.Child("Floor");
            CameraFloorLevel floor = Editor(floorObject.AddComponent<CameraFloorLevel>());
            floor.Set("floorBounds", new Bounds(Vector3.zero, new Vector3(16f, 10f, 0f)));
            CameraFloorLevelContainer floors = Editor(managerObject.AddComponent<CameraFloorLevelContainer>());
            floors.Set("floorLevels", new List<CameraFloorLevel> { floor });
            cameraController.Set("floorLevelContainer", floors).Set("currentFloorLevel", floor);
            SceneManager.Set("cameraController", cameraController)
                .Set("soundPlayer", managerObject.AddComponent<SoundPlayer>())
                .Set("dragPlane", Plane)
                .Set("frontPlan", Editor(managerObject.AddComponent<ItemDraggableFrontPlan>()));
        }

        /// <summary>
        /// Gives a component what the editor gives a freshly added script: empty strings, lists and arrays for
        /// its serialized fields of those kinds (never null in a saved scene).
        /// </summary>
        public static T Editor<T>(T component) where T : Component
        {
            return HolidayAreas.Editor(component);
        }

        /// <summary>
        /// A draggable item as the host builds it (HolidayAreas.Item), put at a position in this place, on its
        /// drag plane.
        /// </summary>
        public T Item<T>(string name, Vector2 position, Vector2 size) where T : ItemDraggable
        {
            return Place(HolidayAreas.Item<T>(name, size), position);
        }

        /// <summary>An item built by the host's builders, put at a position in this place, on its drag plane.</summary>
        public T Place<T>(T item, Vector2 position) where T : ItemDraggable
        {
            item.transform.position = position;
            item.GetComponent<DPDrag2D>().DragAreaController.fallbackPlane = Plane;
            return item;
        }

        /// <summary>An effect point under a parent, as the host builds it.</summary>
        public static EffectController Effect(GameObject parent, string name, SortedRendererController sorting = null)
        {
            return HolidayAreas.Effect(parent, name, sorting);
        }

        /// <summary>
        /// Lists the item's renderers in its SortedRendererController, as the editor does, then runs the item's
        /// own Initialize.
        /// </summary>
        public static void Initialize(ItemDraggable item)
        {
            HolidayAreas.ListRenderers(item);
            item.Initialize();
        }

        /// <summary>The end of the scene's initialisation, which items wait for (LocalSceneManager.OnSceneInitialized).</summary>
        public void SceneInitialized()
        {
            if (SceneManager.OnSceneInitialized != null)
                SceneManager.OnSceneInitialized();
        }

        public Vector2 Screen(Vector3 world)
        {
            return TouchTestScene.ScreenPoint(Camera, world.x, world.y);
        }

        /// <summary>A finger put down on a world point and lifted in the next frame: a tap.</summary>
        public void Tap(Vector3 world)
        {
            TownTestKit.Tap(Camera, world);
        }

        /// <summary>A finger put down on one point, moved to another over a few frames, and lifted.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 10)
        {
            TownTestKit.Drag(Camera, from, to, steps);
        }

        /// <summary>A list of placeholder art named prefix0, prefix1...</summary>
        public static List<SVGAsset> Art(string prefix, int count, float width = 1f, float height = 1f)
        {
            return HolidayAreas.Art(prefix, count, width, height);
        }

        /// <summary>Writes save data as the game's storage does (types by name) and reads it back.</summary>
        public static SaveData RoundTrip(SaveData data)
        {
            return TownTestKit.RoundTrip(data);
        }
    }
}
