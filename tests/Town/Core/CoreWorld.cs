// Tests: a minimal town scene for the Town Core interaction tests (camera, drag plane, the scene manager's
// parts an item uses, the item sound and visual-effect prefabs), builders for items and action areas, and
// touch helpers that go through DPInput like a finger.
using System;
using System.Collections.Generic;
using System.Reflection;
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
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly World World;
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager Scene;
        public readonly SoundPlayer SceneSounds;
        public readonly CameraController CameraController;

        public CoreWorld(params string[] soundNames)
        {
            World = new World();
            ForgetStatics();

            Camera = TouchTestScene.MakeCamera();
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
            Serialized(frontPlan);
            SceneSounds = TownTestKit.MakeSoundPlayer(sceneObject.Child("SceneSounds"), allSounds);
            Serialized(Scene);
            Scene.Set("cameraController", CameraController).Set("frontPlan", frontPlan).Set("dragPlane", Plane).Set("soundPlayer", SceneSounds);
            typeof(LocalSceneManager).GetField("_instance", Any).SetValue(null, Scene);
        }

        /// <summary>Static singletons of the last test's world point at destroyed objects: forget them.</summary>
        public static void ForgetStatics()
        {
            TownTestKit.ForgetSceneStatics();
            CameraControllerNavigationItem.ItemQueue.Clear();
            typeof(IAPManager).GetField("_instance", Any).SetValue(null, null);
            typeof(IAPItemDictionary).GetField("instance", Any).SetValue(null, null);
            TownGameSettings.DPBaseLaunched = false;
        }

        /// <summary>
        /// Fills the serialized lists, arrays and plain serializable objects left null, as the
        /// engine does when it loads a component from a scene or prefab.
        /// </summary>
        public static T Serialized<T>(T component) where T : Component
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(component) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                        f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(component, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(ft)
                             && ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(component, Activator.CreateInstance(ft));
                    else if (ft == typeof(string))
                        f.SetValue(component, "");
                }
            }
            return component;
        }

        /// <summary>A draggable item of type T built by the host's builder (CorePurposes.Item), initialized.</summary>
        public T MakeItem<T>(string name, Vector2 position, Action<GameObject, T> setUp = null) where T : ItemDraggable
        {
            T item = null;
            Engine.Build(() => item = CorePurposes.Item<T>(null, name, position, Plane, setUp));
            item.Initialize();
            return item;
        }

        public static SortedRendererController MakeSorted(GameObject go)
        {
            return CorePurposes.Sorted(go);
        }

        /// <summary>An action area of kind T built by the host's builder (CorePurposes.Area), initialized.</summary>
        public T MakeArea<T>(string name, Vector2 position, Vector2 size, Action<GameObject, T> setUp = null) where T : ActionArea
        {
            T area = null;
            Engine.Build(() => area = CorePurposes.Area<T>(null, name, position, size, setUp));
            area.Initialize();
            return area;
        }

        public static void AcceptSizes(ActionArea area, ItemDraggableSize sizes)
        {
            CorePurposes.AcceptSizes(area, sizes);
        }

        public static void AcceptTypes(ActionArea area, params Type[] types)
        {
            CorePurposes.AcceptTypes(area, types);
        }

        public static void AcceptIds(ActionArea area, List<ItemDraggable> accepted, List<ItemDraggable> excluded = null)
        {
            CorePurposes.AcceptIds(area, accepted, excluded);
        }

        public static EffectController MakeEffect(GameObject parent, string name, SortedRendererController sorting = null)
        {
            return TownEditor.Effect(parent, name, sorting);
        }

        public Vector2 Screen(Vector2 world)
        {
            return TouchTestScene.ScreenPoint(Camera, world.x, world.y);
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
            ForgetStatics();
        }
    }
}
