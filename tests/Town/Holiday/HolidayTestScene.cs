// Tests: a small holiday place for the J26 item tests (camera, local scene manager, item prefabs, a drag plane),
// and helpers to build items as the editor would and to touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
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
            // What the host's prefabs loaded and set (the resource cache, singletons) belongs to no holiday place.
            TownTestKit.ForgetStatics();
            Resources.Register("Managers/ItemSoundManager", TownTestKit.ItemSoundManagerPrefab(new string[0]));
            Resources.Register("Managers/VisualEffectsManager", TownTestKit.VisualEffectsPrefab());

            Camera = TownTestKit.MakeCamera();
            // Action areas live on the "Area" layer, which the main camera does not draw, so touches pass them.
            Camera.cullingMask = ~LayerMask.GetMask("Area");

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 16f;
            Plane.height = 10f;

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneManager = HolidayAreas.Editor(managerObject.AddComponent<LocalSceneManager>());
            CameraController cameraController = HolidayAreas.Editor(managerObject.AddComponent<CameraController>());
            cameraController.MainCamera = Camera;
            // One floor as big as the view: the drop sorting reads positions relative to it.
            GameObject floorObject = managerObject.Child("Floor");
            CameraFloorLevel floor = HolidayAreas.Editor(floorObject.AddComponent<CameraFloorLevel>());
            floor.Set("floorBounds", new Bounds(Vector3.zero, new Vector3(16f, 10f, 0f)));
            CameraFloorLevelContainer floors = HolidayAreas.Editor(managerObject.AddComponent<CameraFloorLevelContainer>());
            floors.Set("floorLevels", new List<CameraFloorLevel> { floor });
            cameraController.Set("floorLevelContainer", floors).Set("currentFloorLevel", floor);
            SceneManager.Set("cameraController", cameraController)
                .Set("soundPlayer", managerObject.AddComponent<SoundPlayer>())
                .Set("dragPlane", Plane)
                .Set("frontPlan", HolidayAreas.Editor(managerObject.AddComponent<ItemDraggableFrontPlan>()));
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
            return TownTestKit.ScreenPoint(Camera, world.x, world.y);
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
    }
}
