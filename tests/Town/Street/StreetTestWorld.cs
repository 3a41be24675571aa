// Tests: a minimal Street scene for the Street item tests (camera, drag plane, the scene manager's parts an
// item uses, the item sound and visual-effect prefabs), and helpers to build items and touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly World World;
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager Scene;
        public readonly SoundPlayer SceneSounds;

        public StreetTestWorld(params string[] soundNames)
        {
            World = new World();
            ForgetStatics();

            GameObject camObject = new GameObject("Main Camera");
            camObject.tag = "MainCamera";
            camObject.transform.position = new Vector3(0f, 0f, -10f);
            Camera = camObject.AddComponent<Camera>();
            Camera.orthographic = true;
            Camera.orthographicSize = 5f;

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 16f;
            Plane.height = 10f;

            Resources.Register("Managers/ItemSoundManager", MakeItemSoundManagerPrefab(soundNames));
            Resources.Register("Managers/VisualEffectsManager", MakeVisualEffectsPrefab());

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
            CameraFloorLevel floorLevel = Serialized(floorObject.AddComponent<CameraFloorLevel>())
                .Set("floorRelativeRenderer", floorObject.AddComponent<SpriteRenderer>())
                .Set("floorCollider", floorCollider);
            floorLevel.OnValidate();
            CameraFloorLevelContainer floors = Serialized(sceneObject.Child("FloorLevels").AddComponent<CameraFloorLevelContainer>());
            ((List<CameraFloorLevel>)floors.Get("floorLevels")).Add(floorLevel);
            cameraController.Set("currentFloorLevel", floorLevel).Set("floorLevelContainer", floors);
            ItemDraggableFrontPlan frontPlan = sceneObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            Serialized(frontPlan);
            SceneSounds = MakeSoundPlayer(sceneObject.Child("SceneSounds"), soundNames);
            Serialized(Scene);
            Scene.Set("cameraController", cameraController).Set("frontPlan", frontPlan).Set("dragPlane", Plane).Set("soundPlayer", SceneSounds);
            typeof(LocalSceneManager).GetField("_instance", Any).SetValue(null, Scene);
        }

        /// <summary>Static singletons of the last test's world point at destroyed objects: forget them.</summary>
        private static void ForgetStatics()
        {
            typeof(DPInput).GetField("initialized", Any).SetValue(null, false);
            typeof(DPInput).GetField("instance", Any).SetValue(null, null);
            ((IDictionary)typeof(ResourceManager).GetField("_loadedObjects", Any).GetValue(null)).Clear();
            typeof(LocalSceneManager).GetField("_instance", Any).SetValue(null, null);
            typeof(DRATEREX.Town.ItemSoundManager).GetField("_instance", Any).SetValue(null, null);
            typeof(FoodManager).GetField("instance", Any).SetValue(null, null);
            typeof(ItemBlotPoolManager).GetField("instance", Any).SetValue(null, null);
        }

        /// <summary>Sounds for a player: each name a looping one-second clip.</summary>
        private static SoundPlayer MakeSoundPlayer(GameObject go, string[] soundNames)
        {
            SoundList general = go.Child("General").AddComponent<SoundList>();
            general.sounds = MakeSounds(soundNames);
            go.Child("Custom").AddComponent<SoundList>();
            SoundPlayer player = go.AddComponent<SoundPlayer>();
            player.Initialize();
            return player;
        }

        public static SoundInfo[] MakeSounds(params string[] soundNames)
        {
            return StreetPurposes.Sounds(soundNames);
        }

        private static DRATEREX.Town.ItemSoundManager MakeItemSoundManagerPrefab(string[] soundNames)
        {
            return Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ItemSoundManager");
                SoundList general = go.Child("General").AddComponent<SoundList>();
                general.sounds = MakeSounds(soundNames);
                go.Child("Custom").AddComponent<SoundList>();
                go.AddComponent<SoundPlayer>();
                return go.AddComponent<DRATEREX.Town.ItemSoundManager>();
            });
        }

        private static ItemDraggableVisualEffects MakeVisualEffectsPrefab()
        {
            return Engine.BuildAsset(() => MakeVisualEffects<ItemDraggableVisualEffects>(new GameObject("VisualEffectsManager")));
        }

        /// <summary>The visual effects of an item, as the host's Street builders make them.</summary>
        public static T MakeVisualEffects<T>(GameObject go) where T : ItemDraggableVisualEffects
        {
            return StreetPurposes.VisualEffects<T>(go);
        }

        /// <summary>What the editor gives a saved script: serialized collections and field classes never null.</summary>
        public static T Serialized<T>(T component) where T : Component
        {
            return TownHost.Town.TownEditor.Serialize(component);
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

        /// <summary>An effect controller whose effect prefab holds one particle system.</summary>
        public static EffectController MakeEffect(GameObject parent, string name, SortedRendererController sorting = null)
        {
            return StreetPurposes.Effect(parent, name, sorting);
        }

        public Vector2 Screen(Vector2 world)
        {
            Vector3 p = Camera.WorldToScreenPoint(new Vector3(world.x, world.y, 0f));
            return new Vector2(p.x, p.y);
        }

        /// <summary>A quick touch and release on a world point: an item takes it as a tap.</summary>
        public void Tap(Vector2 world)
        {
            Input.SimulateTouch(Screen(world));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>Touches a world point, drags in steps to another and releases there.</summary>
        public void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            Input.SimulateTouch(Screen(from));
            Engine.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Input.SimulateMove(Screen(Vector2.Lerp(from, to, i / (float)steps)));
                Engine.Frame();
            }
            Input.SimulateRelease();
            Engine.Frame();
            Engine.Frame();
        }

        public void Dispose()
        {
            World.Dispose();
            ForgetStatics();
        }
    }
}
