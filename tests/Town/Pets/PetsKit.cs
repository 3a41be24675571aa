// Tests: builders for the Pets area tests (a camera, a scene manager with a sound player, town objects set up
// as the editor leaves them: empty lists, a static id).
using System;
using System.Collections;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
using TownHost.Town;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// A minimal Pets scene: an emptied world, the main camera and a LocalSceneManager with a sound player.
    /// </summary>
    public sealed class PetsKit
    {
        public readonly Camera Camera;
        public readonly LocalSceneManager SceneManager;

        public readonly SoundPlayer SceneSounds;
        public readonly SoundPlayer ItemSounds;

        /// <summary>The layer of drop areas: items raycast it, the camera's touches do not.</summary>
        public const int AreaLayer = PetsAreas.AreaLayer;

        public PetsKit(params string[] soundNames)
        {
            TownTestKit.ResetWorld();
            ResourceManager.ClearLoadedAssets();
            TownTestKit.SetStatic(typeof(FoodManager), "instance", null);
            Resources.Register("Managers/FoodManager", ScriptableObject.CreateInstance<FoodManager>());
            TownTestKit.SetStatic(typeof(PetVisualManager), "instance", null);
            Resources.Register("Managers/PetVisualManager", PetsAreas.PetVisuals());
            Camera = TouchTestScene.MakeCamera();
            Camera.cullingMask = ~(1 << AreaLayer);

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneSounds = TownTestKit.MakePlayer(managerObject, soundNames);
            SceneManager = managerObject.AddComponent<LocalSceneManager>();
            Serialized(SceneManager);
            SceneManager.Set("soundPlayer", SceneSounds);
            CameraController cameraController = managerObject.Child("Camera").AddComponent<CameraController>();
            cameraController.MainCamera = Camera;
            SceneManager.Set("cameraController", cameraController);
            ItemDraggableFrontPlan frontPlan = TownTestKit.MakeFrontPlan(managerObject);
            SceneManager.Set("frontPlan", frontPlan);
            TownTestKit.SetStatic(typeof(LocalSceneManager), "_instance", SceneManager);

            ItemSounds = TownTestKit.MakeItemSoundManager(soundNames);
        }

        /// <summary>True while the scene's or the item sound manager's player plays the sound of that name.</summary>
        public bool Playing(string soundName)
        {
            return SceneSounds.IsSoundPlaying(soundName) || ItemSounds.IsSoundPlaying(soundName);
        }

        /// <summary>A draggable item as its prefab holds it (the host's builder).</summary>
        public T Item<T>(string name, Vector3 position, GameObject parent = null) where T : ItemDraggable
        {
            return PetsAreas.Item<T>(name, position, parent);
        }

        /// <summary>An effect controller with a one-particle effect prefab (the host's builder).</summary>
        public static EffectController Effect(GameObject parent, string name)
        {
            return PetsAreas.Effect(parent, name);
        }

        /// <summary>A pet as its prefab holds it (the host's builder).</summary>
        public ItemPet Pet(string name, Vector3 position, GameObject parent = null)
        {
            return PetsAreas.Pet(name, position, parent);
        }

        /// <summary>Touches a world point, carries the finger to another over a few frames, and lets go.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 8)
        {
            TownTestKit.Drag(Camera, from, to, steps);
        }

        /// <summary>Writes save data as the game's storage does (types by name) and reads it back.</summary>
        public static SaveData RoundTrip(SaveData data)
        {
            return TownTestKit.RoundTrip(data);
        }

        /// <summary>A component on a new object, its lists made empty (the host's builder).</summary>
        public T Make<T>(string name, GameObject parent = null) where T : Component
        {
            return PetsAreas.Make<T>(name, parent);
        }

        /// <summary>Gives a static object its id, as the scene's uid helper would.</summary>
        public static T StaticId<T>(T target, string id) where T : SaveableObjectStatic
        {
            return PetsAreas.StaticId(target, id);
        }

        /// <summary>Null serialized lists and arrays become empty ones, as after a load in Unity.</summary>
        public static void Serialized(object target)
        {
            TownEditor.Serialize((Component)target);
        }

        /// <summary>Raises the scene manager's "scene initialized" as the end of a scene load does.</summary>
        public void SceneInitialized()
        {
            if (SceneManager.OnSceneInitialized != null) SceneManager.OnSceneInitialized();
        }

        /// <summary>Touches and releases a world point.</summary>
        public void Tap(float x, float y)
        {
            TownTestKit.Tap(Camera, new Vector3(x, y, 0f));
        }

        /// <summary>Runs frames for about the given seconds.</summary>
        public static void Run(float seconds)
        {
            TownTestKit.Wait(seconds);
        }
    }
}
