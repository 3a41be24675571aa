// Tests: the least of a Town scene the mall items need (camera, scene manager, sound managers) and touch helpers.
using System.Reflection;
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
            TouchTestScene.Reset();
            SetStatic(typeof(InvokeHelper), "runner", null);
            SetStatic(typeof(LocalSceneManager), "_instance", null);
            SetStatic(typeof(ItemSoundManager), "_instance", null);

            Camera = TouchTestScene.MakeCamera();

            GameObject sceneObject = new GameObject("LocalSceneManager");
            SceneSounds = MakePlayer(sceneObject, soundNames);
            Scene = sceneObject.AddComponent<LocalSceneManager>();
            Scene.Set("soundPlayer", SceneSounds);
            CameraController cameraController = sceneObject.Child("Camera").AddComponent<CameraController>();
            cameraController.MainCamera = Camera;
            Scene.Set("cameraController", cameraController);
            DPPlane dragPlane = sceneObject.Child("DragPlane").AddComponent<DPPlane>();
            dragPlane.width = 40f;
            dragPlane.height = 40f;
            Scene.Set("dragPlane", dragPlane);
            ItemDraggableFrontPlan frontPlan = sceneObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            frontPlan.Set("frontPlanTransform", frontPlan.transform);
            frontPlan.Initialize();
            Scene.Set("frontPlan", frontPlan);
            Scene.Set("activeItems", new System.Collections.Generic.List<ItemBase>());
            Scene.Set("orphanItems", new System.Collections.Generic.List<ItemDraggable>());
            SetStatic(typeof(LocalSceneManager), "_instance", Scene);

            GameObject itemSoundObject = new GameObject("ItemSoundManager");
            ItemSounds = MakePlayer(itemSoundObject, soundNames);
            ItemSoundManager itemSoundManager = itemSoundObject.AddComponent<ItemSoundManager>();
            itemSoundManager.Initialize();
            SetStatic(typeof(ItemSoundManager), "_instance", itemSoundManager);
        }

        private static SoundPlayer MakePlayer(GameObject owner, string[] soundNames)
        {
            SoundPlayer player = owner.AddComponent<SoundPlayer>();
            SoundList list = owner.Child("Sounds").AddComponent<SoundList>();
            SoundInfo[] sounds = new SoundInfo[soundNames.Length];
            for (int i = 0; i < soundNames.Length; i++)
            {
                sounds[i] = ScriptableObject.CreateInstance<SoundInfo>();
                sounds[i].name = soundNames[i];
                sounds[i].clip = AudioClip.Create(soundNames[i], 44100, 1, 44100, false);
                sounds[i].loop = true;
            }
            list.sounds = sounds;
            list.poolSize = 4;
            player.Initialize();
            return player;
        }

        private static void SetStatic(System.Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>A quick touch and release on a world point: the item takes it as a tap.</summary>
        public void Tap(Vector3 world)
        {
            Input.SimulateTouch(TouchTestScene.ScreenPoint(Camera, world.x, world.y));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>Touches a world point, drags the finger to another in steps, and lets go.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 5)
        {
            Input.SimulateTouch(TouchTestScene.ScreenPoint(Camera, from.x, from.y));
            Engine.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Vector3 p = Vector3.Lerp(from, to, i / (float)steps);
                Input.SimulateMove(TouchTestScene.ScreenPoint(Camera, p.x, p.y));
                Engine.Frame();
            }
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                Engine.Frame();
            }
        }
    }
}
