// Tests: builders for the Pets and Mall item tests (a camera, a scene manager with a sound player, town objects set up
// as the editor leaves them: empty lists, a static id).
using System;
using System.Collections;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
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

        public PetsKit(params string[] soundNames)
        {
            TownTestKit.ResetWorld();
            Resources.Register("Managers/FoodManager", ScriptableObject.CreateInstance<FoodManager>());
            Resources.Register("Managers/PetVisualManager", PetsAreas.PetVisuals());
            Camera = TownTestKit.MakeCamera();
            // Drop areas are on the Area layer: items raycast it, the camera's touches do not.
            Camera.cullingMask = ~(1 << PetsAreas.AreaLayer);

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneSounds = TownTestKit.MakePlayer(managerObject, soundNames);
            SceneManager = managerObject.AddComponent<LocalSceneManager>();
            TownEditor.Serialize(SceneManager);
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

        /// <summary>Touches a world point, carries the finger to another over a few frames, and lets go.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 8)
        {
            TownTestKit.Drag(Camera, from, to, steps);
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
    }
}
