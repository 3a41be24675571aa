// Tests: the least of a Town scene the mall items need (camera, scene manager, sound managers) and touch helpers.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using TownHost;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Builds a main camera, a LocalSceneManager with its sound player and camera controller, and the
    /// ItemSoundManager, as a Town scene holds them; every sound name asked for is known (looping), so a
    /// test can ask whether an item started it.
    /// </summary>
    public sealed class MallWorld
    {
        public readonly Camera Camera;
        public readonly LocalSceneManager Scene;
        public readonly SoundPlayer SceneSounds;
        public readonly SoundPlayer ItemSounds;

        public MallWorld(params string[] soundNames)
        {
            TownTestKit.ResetWorld();

            Camera = TouchTestScene.MakeCamera();

            GameObject sceneObject = new GameObject("LocalSceneManager");
            SceneSounds = TownTestKit.MakePlayer(sceneObject, soundNames);
            Scene = sceneObject.AddComponent<LocalSceneManager>();
            Scene.Set("soundPlayer", SceneSounds);
            CameraController cameraController = sceneObject.Child("Camera").AddComponent<CameraController>();
            cameraController.MainCamera = Camera;
            Scene.Set("cameraController", cameraController);
            DPPlane dragPlane = sceneObject.Child("DragPlane").AddComponent<DPPlane>();
            dragPlane.width = 40f;
            dragPlane.height = 40f;
            Scene.Set("dragPlane", dragPlane);
            ItemDraggableFrontPlan frontPlan = TownTestKit.MakeFrontPlan(sceneObject);
            Scene.Set("frontPlan", frontPlan);
            Scene.Set("activeItems", new System.Collections.Generic.List<ItemBase>());
            Scene.Set("orphanItems", new System.Collections.Generic.List<ItemDraggable>());
            TownTestKit.SetStatic(typeof(LocalSceneManager), "_instance", Scene);

            ItemSounds = TownTestKit.MakeItemSoundManager(soundNames);
        }

        /// <summary>A quick touch and release on a world point: the item takes it as a tap.</summary>
        public void Tap(Vector3 world)
        {
            TownTestKit.Tap(Camera, world);
        }

        /// <summary>Touches a world point, drags the finger to another in steps, and lets go.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 5)
        {
            TownTestKit.Drag(Camera, from, to, steps);
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Wait(float seconds)
        {
            TownTestKit.Wait(seconds);
        }
    }
}
