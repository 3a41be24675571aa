// Tests: a minimal Street scene for the Street item tests (camera, drag plane, the scene manager's parts an
// item uses, the item sound and visual-effect prefabs), and helpers to build items and touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using TownHost;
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

        /// <summary>
        /// The visual effects of an item (steam, dripping, sparkle, wrap, and the combine effect of
        /// food), as the shared prefab or an item's own effects object holds them.
        /// </summary>
        public static T MakeVisualEffects<T>(GameObject go) where T : ItemDraggableVisualEffects
        {
            T effects = Serialized(go.AddComponent<T>());
            effects.Set("wrappingSVG", go.Child("Wrapping").AddComponent<SVGImporter.SVGRenderer>())
                .Set("steamEffect", MakeEffect(go, "Steam")).Set("drippingEffect", MakeEffect(go, "Dripping"))
                .Set("sparkleEffect", MakeEffect(go, "Sparkle")).Set("wrapEffect", MakeEffect(go, "Wrap"));
            if (effects is ItemFoodVisualEffects) effects.Set("combineEffect", MakeEffect(go, "Combine"));
            return effects;
        }

        /// <summary>What the editor gives a saved script: serialized collections and field classes never null.</summary>
        public static T Serialized<T>(T component) where T : Component
        {
            return TownHost.Town.TownEditor.Serialize(component);
        }

        /// <summary>
        /// A draggable item as a prefab holds it: box collider, raycast receiver, drag, sorted
        /// renderers with one SVG renderer, and the item component of type T.
        /// </summary>
        public T MakeItem<T>(string name, Vector2 position, Action<GameObject, T> setUp = null) where T : ItemDraggable
        {
            T item = null;
            Engine.Build(() =>
            {
                GameObject go = new GameObject(name);
                go.transform.position = position;
                go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                go.AddComponent<DPRaycastReceiver>();
                go.AddComponent<DPDrag2D>();
                SortedRendererController sorted = go.AddComponent<SortedRendererController>();
                Serialized(sorted);
                GameObject art = go.Child("Art");
                SVGImporter.SVGRenderer svg = art.AddComponent<SVGImporter.SVGRenderer>();
                art.AddComponent<SortedRendererData>();
                sorted.Renderers.Add(svg.meshRenderer != null ? (Renderer)svg.meshRenderer : art.GetComponent<Renderer>());
                item = Serialized(go.AddComponent<T>());
                item.Set("sortedRendererController", sorted);
                if (setUp != null) setUp(go, item);
            });
            item.Initialize();
            return item;
        }

        /// <summary>An effect controller whose effect prefab holds one particle system.</summary>
        public static EffectController MakeEffect(GameObject parent, string name, SortedRendererController sorting = null)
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
            EffectController controller = Serialized(go.AddComponent<EffectController>());
            controller.fxPrefab = prefab;
            controller.Set("attachFXpoint", go.transform).Set("sortingRenderer", sorting);
            return controller;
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
