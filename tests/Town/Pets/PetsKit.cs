// Tests: builders for the Pets area tests (a camera, a scene manager with a sound player, town objects set up
// as the editor leaves them: empty lists, a static id).
using System;
using System.Collections;
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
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
        public const int AreaLayer = 8;

        public PetsKit(params string[] soundNames)
        {
            TouchTestScene.Reset();
            SetStatic(typeof(InvokeHelper), "runner", null);
            SetStatic(typeof(LocalSceneManager), "_instance", null);
            SetStatic(typeof(ItemSoundManager), "_instance", null);
            ResourceManager.ClearLoadedAssets();
            SetStatic(typeof(FoodManager), "instance", null);
            Resources.Register("Managers/FoodManager", ScriptableObject.CreateInstance<FoodManager>());
            Camera = TouchTestScene.MakeCamera();
            Camera.cullingMask = ~(1 << AreaLayer);

            GameObject managerObject = new GameObject("LocalSceneManager");
            SceneSounds = MakePlayer(managerObject, soundNames);
            SceneManager = managerObject.AddComponent<LocalSceneManager>();
            Serialized(SceneManager);
            SceneManager.Set("soundPlayer", SceneSounds);
            CameraController cameraController = managerObject.Child("Camera").AddComponent<CameraController>();
            cameraController.MainCamera = Camera;
            SceneManager.Set("cameraController", cameraController);
            ItemDraggableFrontPlan frontPlan = managerObject.Child("FrontPlan").AddComponent<ItemDraggableFrontPlan>();
            frontPlan.Set("frontPlanTransform", frontPlan.transform);
            frontPlan.Initialize();
            SceneManager.Set("frontPlan", frontPlan);
            SetStatic(typeof(LocalSceneManager), "_instance", SceneManager);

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

        private static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>True while the scene's or the item sound manager's player plays the sound of that name.</summary>
        public bool Playing(string soundName)
        {
            return SceneSounds.IsSoundPlaying(soundName) || ItemSounds.IsSoundPlaying(soundName);
        }

        /// <summary>
        /// A draggable item as its prefab holds it: a collider to touch, the drag script on a plane, the
        /// renderer controller and the effect manager; lists empty.
        /// </summary>
        public T Item<T>(string name, Vector3 position, GameObject parent = null) where T : ItemDraggable
        {
            GameObject go = parent != null ? parent.Child(name) : new GameObject(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            go.AddComponent<DPRaycastReceiver>();
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            DPPlane plane = new GameObject(name + "Plane").AddComponent<DPPlane>();
            plane.width = 20f;
            plane.height = 20f;
            drag.DragAreaController.fallbackPlane = plane;
            GameObject effectsObject = go.Child("Effects");
            ItemDraggableVisualEffects effects = effectsObject.AddComponent<ItemDraggableVisualEffects>();
            Serialized(effects);
            effects.Set("steamEffect", effectsObject.Child("Steam").AddComponent<EffectController>());
            effects.Set("drippingEffect", effectsObject.Child("Dripping").AddComponent<EffectController>());
            effects.Set("wrappingSVG", effectsObject.Child("Wrapping").AddComponent<SVGImporter.SVGRenderer>());
            SortedRendererController renderers = go.AddComponent<SortedRendererController>();
            Serialized(renderers);
            T item = go.AddComponent<T>();
            Serialized(item);
            item.Set("sortedRendererController", renderers);
            item.Set("effectManager", effects);
            return item;
        }

        /// <summary>An effect controller under a parent, with a one-particle effect prefab as the art holds it.</summary>
        public static EffectController Effect(GameObject parent, string name)
        {
            EffectData prefab = Engine.BuildAsset(() =>
            {
                GameObject fxObject = new GameObject(name + "FX");
                ParticleSystem particles = fxObject.AddComponent<ParticleSystem>();
                if (fxObject.GetComponent<ParticleSystemRenderer>() == null) fxObject.AddComponent<ParticleSystemRenderer>();
                EffectData data = fxObject.AddComponent<EffectData>();
                FX fx = new FX();
                fx.particles = new[] { particles };
                data.Set("fx", fx);
                return data;
            });
            GameObject go = parent.Child(name);
            EffectController effect = go.AddComponent<EffectController>();
            effect.fxPrefab = prefab;
            effect.Set("attachFXpoint", go.transform);
            effect.Set("sortingMode", EffectController.EffectSortingMode.Renderer);
            effect.Set("renderer", go.AddComponent<SpriteRenderer>());
            return effect;
        }

        /// <summary>
        /// A pet as its prefab holds it: the visual with its parts and attach points, the mouth area and the
        /// art of its species (plain placeholders) under the PetVisualManager's Resources path.
        /// </summary>
        public ItemPet Pet(string name, Vector3 position, GameObject parent = null)
        {
            PetSVGs svgs = ScriptableObject.CreateInstance<PetSVGs>();
            System.Collections.Generic.List<PetSVGs.PetFace> faces = new System.Collections.Generic.List<PetSVGs.PetFace>();
            foreach (ItemPetFaceType faceType in Enum.GetValues(typeof(ItemPetFaceType)))
            {
                PetSVGs.PetFace face = new PetSVGs.PetFace();
                face.type = faceType;
                face.SVG = SVGImporter.SVGAsset.CreatePlaceholder("Face" + faceType);
                faces.Add(face);
            }
            svgs.Set("face", faces).Set("head", SVGImporter.SVGAsset.CreatePlaceholder("Head")).Set("body", SVGImporter.SVGAsset.CreatePlaceholder("Body"));
            PetVisualManager manager = ScriptableObject.CreateInstance<PetVisualManager>();
            manager.Set("petSVGs", new[] { svgs }).Set("petNecklaces", new System.Collections.Generic.List<SVGImporter.SVGAsset>())
                   .Set("hatchableAssets", new System.Collections.Generic.List<HatchablePetAssetHolder>());
            SetStatic(typeof(PetVisualManager), "instance", null);
            Resources.Register("Managers/PetVisualManager", manager);

            ItemPet pet = Item<ItemPet>(name, position, parent);
            GameObject go = pet.gameObject;
            PetVisual visual = go.Child("Visual").AddComponent<PetVisual>();
            Transform headTransform = visual.gameObject.Child("HeadTransform").transform;
            visual.Set("head", headTransform.gameObject.AddComponent<SVGImporter.SVGRenderer>())
                  .Set("extraHead", visual.gameObject.Child("ExtraHead").AddComponent<SVGImporter.SVGRenderer>())
                  .Set("body", visual.gameObject.Child("Body").AddComponent<SVGImporter.SVGRenderer>())
                  .Set("extraBody", visual.gameObject.Child("ExtraBody").AddComponent<SVGImporter.SVGRenderer>())
                  .Set("face", visual.gameObject.Child("Face").AddComponent<SVGImporter.SVGRenderer>())
                  .Set("mudMask", visual.gameObject.Child("Mud").AddComponent<SVGImporter.SVGRenderer>())
                  .Set("headTransform", headTransform)
                  .Set("sleepParticle", Effect(visual.gameObject, "SleepParticle"));
            foreach (string point in new[] { "hatAttachPointTransform", "glassAttachPointTransform", "neckAttachPointTransform", "mouthAttachPointTransform", "poopAttachPointTransform" })
            {
                visual.Set(point, visual.gameObject.Child(point).transform);
            }
            ActionAreaPetMouth mouth = Make<ActionAreaPetMouth>("Mouth", go);
            pet.Set("petVisual", visual).Set("petMouth", mouth).Set("poopHole", go.Child("PoopHole").transform)
               .Set("treatPoint", go.Child("TreatPoint").transform);
            return pet;
        }

        /// <summary>Touches a world point, carries the finger to another over a few frames, and lets go.</summary>
        public void Drag(Vector3 from, Vector3 to, int steps = 8)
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

        /// <summary>Writes save data as the game's storage does (types by name) and reads it back.</summary>
        public static SaveData RoundTrip(SaveData data)
        {
            System.Collections.Generic.List<SaveData> list = new System.Collections.Generic.List<SaveData> { data };
            string json = DataStorage.StoreObjectToString(list);
            object read;
            Xunit.Assert.True(DataStorage.LoadObjectFromString(json, typeof(System.Collections.Generic.List<SaveData>), out read), json);
            return ((System.Collections.Generic.List<SaveData>)read)[0];
        }

        /// <summary>A component on a new object (under a parent when given), its lists made empty as Unity's serializer does.</summary>
        public T Make<T>(string name, GameObject parent = null) where T : Component
        {
            GameObject go = parent != null ? parent.Child(name) : new GameObject(name);
            T component = go.AddComponent<T>();
            Serialized(component);
            return component;
        }

        /// <summary>Gives a static object its id, as the scene's uid helper would.</summary>
        public static T StaticId<T>(T target, string id) where T : SaveableObjectStatic
        {
            target.Set("staticDataID", id);
            return target;
        }

        /// <summary>Null serialized lists and arrays become empty ones, as after a load in Unity.</summary>
        public static void Serialized(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(target) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.FieldType.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                    else if (f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
        }

        /// <summary>Raises the scene manager's "scene initialized" as the end of a scene load does.</summary>
        public void SceneInitialized()
        {
            if (SceneManager.OnSceneInitialized != null) SceneManager.OnSceneInitialized();
        }

        /// <summary>Touches and releases a world point.</summary>
        public void Tap(float x, float y)
        {
            Input.SimulateTouch(TouchTestScene.ScreenPoint(Camera, x, y));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();
        }

        /// <summary>Runs frames for about the given seconds.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) Engine.Frame();
        }
    }
}
