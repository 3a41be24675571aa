// Tests: a minimal town scene for the Town Core interaction tests (camera, drag plane, the scene manager's
// parts an item uses, the item sound and visual-effect prefabs), builders for items and action areas, and
// touch helpers that go through DPInput like a finger.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using TypeReferences;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// One Core test's world: an empty engine with the objects every town item relies on.
    /// </summary>
    public sealed class CoreWorld : IDisposable
    {
        public readonly World World;
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager Scene;
        public readonly SoundPlayer SceneSounds;
        public readonly CameraController CameraController;

        public CoreWorld(params string[] soundNames)
        {
            World = new World();
            TownTestKit.ForgetStatics();

            Camera = TownTestKit.MakeCamera();
            // Action areas are invisible colliders on the "Area" layer: the camera does not see
            // that layer, so a touch over an item lying in an area reaches the item.
            Camera.cullingMask = ~(1 << LayerMask.NameToLayer("Area"));

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 40f;
            Plane.height = 10f;

            List<string> sounds = new List<string>(soundNames);
            sounds.AddRange(new[] { "PickUpItem", "DropItem", "DropItemBounce", "Wrapping" });
            string[] allSounds = sounds.ToArray();
            Resources.Register("Managers/ItemSoundManager", TownTestKit.ItemSoundManagerPrefab(allSounds));
            Resources.Register("Managers/VisualEffectsManager", TownTestKit.VisualEffectsPrefab());

            // The scene manager as the scene holds it; the parts its Initialize would make ready
            // are made ready here, since an interaction test needs no save data, dock or UI.
            GameObject sceneObject = new GameObject("LocalSceneManager");
            Scene = sceneObject.AddComponent<LocalSceneManager>();
            CameraController = Camera.gameObject.AddComponent<CameraController>();
            CameraController.MainCamera = Camera;
            ItemDraggableFrontPlan frontPlan = sceneObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            TownEditor.Serialize(frontPlan);
            SceneSounds = TownTestKit.MakeSoundPlayer(sceneObject.Child("SceneSounds"), allSounds);
            TownEditor.Serialize(Scene);
            Scene.Set("cameraController", CameraController).Set("frontPlan", frontPlan).Set("dragPlane", Plane).Set("soundPlayer", SceneSounds);
            TownTestKit.SetStatic(typeof(LocalSceneManager), "_instance", Scene);
        }

        /// <summary>A draggable item of type T built by the host's builder (CorePurposes.Item), initialized.</summary>
        public T MakeItem<T>(string name, Vector2 position, Action<GameObject, T> setUp = null) where T : ItemDraggable
        {
            T item = null;
            Engine.Build(() => item = CorePurposes.Item<T>(null, name, position, Plane, setUp));
            item.Initialize();
            return item;
        }

        /// <summary>An action area of kind T built by the host's builder (CorePurposes.Area), initialized.</summary>
        public T MakeArea<T>(string name, Vector2 position, Vector2 size, Action<GameObject, T> setUp = null) where T : ActionArea
        {
            T area = null;
            Engine.Build(() => area = CorePurposes.Area<T>(null, name, position, size, setUp));
            area.Initialize();
            return area;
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

        /// <summary>Touches a world point and drags in steps to another, still holding.</summary>
        public void DragTo(Vector2 from, Vector2 to, int steps = 10)
        {
            TownTestKit.Press(Camera, from, to, steps);
            // The drag follows the finger eased (DPDrag2D moveSpeed): hold still until it arrives.
            for (int i = 0; i < 30; i++)
            {
                Input.SimulateMove(Screen(to));
                Engine.Frame();
            }
        }

        /// <summary>Lifts the finger and lets the drop settle (tweens included).</summary>
        public void Release(float settle = 2f)
        {
            Input.SimulateRelease();
            Engine.Frame();
            Engine.RunFor(settle);
        }

        /// <summary>Touches a world point, drags in steps to another and releases there.</summary>
        public void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            DragTo(from, to, steps);
            Release();
        }

        public void Dispose()
        {
            World.Dispose();
            TownTestKit.ForgetStatics();
        }
    }
}
