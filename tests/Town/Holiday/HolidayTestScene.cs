// Tests: a small holiday place for the J26 item tests (camera, local scene manager, item sounds, a drag plane),
// and helpers to build items as the editor would and to touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// The place every holiday item test starts from: a camera 10 units high, a LocalSceneManager with its
    /// CameraController (the drag handlers report to it), the item sound manager prefab under its Resources
    /// path, and a drag plane covering the view.
    /// </summary>
    public sealed class HolidayTestScene
    {
        public readonly Camera Camera;
        public readonly DPPlane Plane;
        public readonly LocalSceneManager SceneManager;

        public HolidayTestScene()
        {
            // The input object and the loaded-resource cache belong to the emptied world.
            typeof(DPInput).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(DPInput).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ResourceManager.ClearLoadedAssets();

            ItemSoundManager soundPrefab = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ItemSoundManager");
                go.AddComponent<SoundPlayer>();
                return go.AddComponent<ItemSoundManager>();
            });
            Resources.Register("Managers/ItemSoundManager", soundPrefab.gameObject);

            Camera = TouchTestScene.MakeCamera();

            GameObject planeObject = new GameObject("DragPlane");
            Plane = planeObject.AddComponent<DPPlane>();
            Plane.width = 16f;
            Plane.height = 10f;

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneManager = Editor(managerObject.AddComponent<LocalSceneManager>());
            CameraController cameraController = Editor(managerObject.AddComponent<CameraController>());
            SceneManager.Set("cameraController", cameraController);
        }

        /// <summary>
        /// Gives a component what the editor gives a freshly added script: empty lists and arrays for its
        /// serialized collections (never null in a saved scene).
        /// </summary>
        public static T Editor<T>(T component) where T : Component
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(component) != null) continue;
                    if (f.FieldType.IsArray)
                        f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(component, Activator.CreateInstance(f.FieldType));
                }
            }
            return component;
        }

        /// <summary>
        /// A draggable item as placed in a scene: a box collider of the size given, a raycast receiver and
        /// a DPDrag2D on the drag plane, then the item script itself.
        /// </summary>
        public T Item<T>(string name, Vector2 position, Vector2 size) where T : ItemDraggable
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = size;
            go.AddComponent<DPRaycastReceiver>();
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            drag.DragAreaController.fallbackPlane = Plane;
            return Editor(go.AddComponent<T>());
        }

        /// <summary>
        /// Hooks the item to its drag script, the part of ItemDraggable.Initialize that input needs (the
        /// rest builds the visual-effects prefab, art that is not here).
        /// </summary>
        public static void HookDrag(ItemDraggable item)
        {
            typeof(ItemDraggable).GetMethod("InitializeDrag", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
        }

        public Vector2 Screen(Vector3 world)
        {
            return TouchTestScene.ScreenPoint(Camera, world.x, world.y);
        }

        /// <summary>A finger put down on a world point and lifted in the next frame: a tap.</summary>
        public void Tap(Vector3 world)
        {
            Input.SimulateTouch(Screen(world));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>A finger put down on one point, moved to another over a few frames, and lifted.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 10)
        {
            Input.SimulateTouch(Screen(from));
            Engine.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Input.SimulateMove(Screen(Vector3.Lerp(from, to, i / (float)steps)));
                Engine.Frame();
            }
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>A list of placeholder art named prefix0, prefix1...</summary>
        public static List<SVGAsset> Art(string prefix, int count, float width = 1f, float height = 1f)
        {
            List<SVGAsset> list = new List<SVGAsset>();
            for (int i = 0; i < count; i++)
                list.Add(SVGAsset.CreatePlaceholder(prefix + i, width, height));
            return list;
        }

        /// <summary>Writes save data as the game's storage does (types by name) and reads it back.</summary>
        public static SaveData RoundTrip(SaveData data)
        {
            List<SaveData> list = new List<SaveData> { data };
            string json = DataStorage.StoreObjectToString(list);
            object read;
            Xunit.Assert.True(DataStorage.LoadObjectFromString(json, typeof(List<SaveData>), out read), json);
            return ((List<SaveData>)read)[0];
        }
    }
}
