// Tests: a minimal Street scene for the Street item tests (camera, drag plane, the scene manager's parts an
// item uses, the item sound and visual-effect prefabs), and helpers to build items and touch them.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// One Street test's world: an empty engine with the objects every Street item relies on.
    /// </summary>
    public sealed class StreetTestWorld : IDisposable
    {
        public readonly World World;
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager Scene;
        public readonly SoundPlayer SceneSounds;

        public StreetTestWorld(params string[] soundNames)
        {
            World = new World();
            TownTestKit.ForgetStatics();

            Camera = TownTestKit.MakeCamera();

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 16f;
            Plane.height = 10f;

            Resources.Register("Managers/ItemSoundManager", TownTestKit.ItemSoundManagerPrefab(soundNames));
            Resources.Register("Managers/VisualEffectsManager", TownTestKit.VisualEffectsPrefab());

            // The scene manager as the scene holds it; the parts its Initialize would make ready are
            // made ready here, since a Street item test needs no save data, dock or UI.
            GameObject sceneObject = new GameObject("LocalSceneManager");
            Scene = sceneObject.AddComponent<LocalSceneManager>();
            CameraController cameraController = sceneObject.Child("CameraController").AddComponent<CameraController>();
            cameraController.MainCamera = Camera;
            // One floor level the camera shows, which the sorting of items in areas looks up.
            GameObject floorObject = sceneObject.Child("FloorLevel0");
            BoxCollider2D floorCollider = floorObject.AddComponent<BoxCollider2D>();
            floorCollider.size = new Vector2(16f, 10f);
            floorCollider.enabled = false;
            CameraFloorLevel floorLevel = TownEditor.Serialize(floorObject.AddComponent<CameraFloorLevel>())
                .Set("floorRelativeRenderer", floorObject.AddComponent<SpriteRenderer>())
                .Set("floorCollider", floorCollider);
            floorLevel.OnValidate();
            CameraFloorLevelContainer floors = TownEditor.Serialize(sceneObject.Child("FloorLevels").AddComponent<CameraFloorLevelContainer>());
            ((List<CameraFloorLevel>)floors.Get("floorLevels")).Add(floorLevel);
            cameraController.Set("currentFloorLevel", floorLevel).Set("floorLevelContainer", floors);
            ItemDraggableFrontPlan frontPlan = sceneObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            TownEditor.Serialize(frontPlan);
            SceneSounds = TownTestKit.MakeSoundPlayer(sceneObject.Child("SceneSounds"), soundNames);
            TownEditor.Serialize(Scene);
            Scene.Set("cameraController", cameraController).Set("frontPlan", frontPlan).Set("dragPlane", Plane).Set("soundPlayer", SceneSounds);
            TownTestKit.SetStatic(typeof(LocalSceneManager), "_instance", Scene);
        }

        /// <summary>
        /// A draggable item as the host's Street prefabs hold it (StreetPurposes.Item), set up by
        /// setUp, at a world position and initialized.
        /// </summary>
        public T MakeItem<T>(string name, Vector2 position, Action<GameObject, T> setUp = null) where T : ItemDraggable
        {
            T item = null;
            Engine.Build(() =>
            {
                item = StreetPurposes.Item<T>(name, setUp);
                item.transform.position = position;
            });
            item.Initialize();
            return item;
        }

        public Vector2 Screen(Vector2 world)
        {
            return TownTestKit.ScreenPoint(Camera, world.x, world.y);
        }

        /// <summary>A quick touch and release on a world point: an item takes it as a tap.</summary>
        public void Tap(Vector2 world)
        {
            TownTestKit.Tap(Camera, world, 2);
        }

        /// <summary>Touches a world point, drags in steps to another and releases there.</summary>
        public void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            TownTestKit.Drag(Camera, from, to, steps, 2);
        }

        public void Dispose()
        {
            World.Dispose();
            TownTestKit.ForgetStatics();
        }
    }
}
