// Tests: a town scene with animals for the J20 tests, on top of the Core tests' CoreWorld: the animal part
// data (AnimalPartManager resource), animals built as their prefab holds them (visual with its SVG renderers
// and attach points, limbs, hand/hat/glasses/clothes/mouth/hair areas), a floor and an animal dock.
using System;
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TypeReferences;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>One animal test's world: the Core world plus the animal data every animal reads.</summary>
    public sealed class AnimalWorld : IDisposable
    {
        public readonly CoreWorld Core;
        public readonly AnimalPartsManager Parts;

        /// <summary>Faces by type, so a test can tell which face an animal shows.</summary>
        public readonly Dictionary<AnimalFaceType, SVGAsset> Faces = new Dictionary<AnimalFaceType, SVGAsset>();
        public readonly Dictionary<AnimalCostumeType, AnimalCostume> Costumes = new Dictionary<AnimalCostumeType, AnimalCostume>();
        public readonly Dictionary<AnimalHairType, AnimalHairData> Hair = new Dictionary<AnimalHairType, AnimalHairData>();
        public readonly List<SVGAsset> Hats = new List<SVGAsset>();
        public ActionAreaAttach Floor;
        /// <summary>The dock's category buttons (when made with categories): each button's touch receiver and art.</summary>
        public readonly Dictionary<AnimalCategory, DPRaycastReceiver> CategoryButtons = new Dictionary<AnimalCategory, DPRaycastReceiver>();
        public readonly Dictionary<AnimalCategory, SVGRenderer> CategoryArt = new Dictionary<AnimalCategory, SVGRenderer>();

        public AnimalWorld()
        {
            Core = new CoreWorld("SwitchingCostume", "Eating", "Drinking", "BookOpen", "BookClose", "AnimalDock", "AnimalDockButton",
                "General_Monster_Knock", "General_Monster_Hiding", "General_Monster_Unlock");
            ForgetStatics();
            Parts = MakeParts();
            Resources.Register("Managers/AnimalVisualManagement/AnimalPartManager", Parts);
        }

        public static void ForgetStatics()
        {
            typeof(AnimalPartsManager).GetField("instance", CoreWorld.Any).SetValue(null, null);
            typeof(BookManager).GetField("instance", CoreWorld.Any).SetValue(null, null);
            typeof(FocusOnObjectHelper).GetField("instance", CoreWorld.Any).SetValue(null, null);
            typeof(DRATEREX.Town.InstrumentMusicPlayer).GetField("_instance", CoreWorld.Any).SetValue(null, null);
        }

        private static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// The part data: an adult (ZenleTix), a child (ChildCow) and a monster (Monster01), a face per face
        /// type, default hair and a bald look, hair colours, two costumes, two hats and one glasses.
        /// </summary>
        private AnimalPartsManager MakeParts()
        {
            List<AnimalSVGs.AnimalFace> faces = new List<AnimalSVGs.AnimalFace>();
            foreach (AnimalFaceType type in Enum.GetValues(typeof(AnimalFaceType)))
            {
                Faces[type] = SVGAsset.CreatePlaceholder("Face" + type);
                faces.Add(new AnimalSVGs.AnimalFace { type = type, SVG = Faces[type] });
            }
            List<AnimalSVGs> bodies = new List<AnimalSVGs>();
            foreach (AnimalType type in new[] { AnimalType.ZenleTix, AnimalType.ChildCow, AnimalType.Monster01 })
            {
                bodies.Add(Asset<AnimalSVGs>(type + "SVGs").Set("animalType", type).Set("face", faces)
                    .Set("head", SVGAsset.CreatePlaceholder(type + "Head", 2f, 2f)).Set("arm", SVGAsset.CreatePlaceholder(type + "Arm"))
                    .Set("leg", SVGAsset.CreatePlaceholder(type + "Leg")).Set("body", SVGAsset.CreatePlaceholder(type + "Body", 2f, 2f))
                    .Set("mud", SVGAsset.CreatePlaceholder("Mud")).Set("childMud", SVGAsset.CreatePlaceholder("ChildMud"))
                    .Set("defaultHairType", AnimalHairType.HairStyle1).Set("isChild", type == AnimalType.ChildCow)
                    .Set("hatOffset", 1f).Set("glassesOffset", 0.3f).Set("mouthOffset", -0.5f));
            }
            foreach (AnimalHairType type in new[] { AnimalHairType.HairStyle1, AnimalHairType.Bald })
            {
                Hair[type] = Asset<AnimalHairData>(type + "Hair").Set("hairType", type)
                    .Set("frontHairSVG", type == AnimalHairType.Bald ? null : SVGAsset.CreatePlaceholder(type + "Front"))
                    .Set("backHairSVG", type == AnimalHairType.Bald ? null : SVGAsset.CreatePlaceholder(type + "Back"))
                    .Set("defaultColor", AnimalHairColorType.LightBrown).Set("hatHeight", type == AnimalHairType.Bald ? 0f : 0.2f);
            }
            AnimalHairColorData colors = Asset<AnimalHairColorData>("HairColors").Set("hairColors", new[]
            {
                new AnimalHairColorData.HairColorData { type = AnimalHairColorType.LightBrown, color = new Color(0.8f, 0.6f, 0.4f, 1f) },
                new AnimalHairColorData.HairColorData { type = AnimalHairColorType.Blue, color = Color.blue },
            });
            foreach (AnimalCostumeType type in new[] { AnimalCostumeType.None, AnimalCostumeType.Costume1, AnimalCostumeType.Costume2 })
            {
                Costumes[type] = Asset<AnimalCostume>(type + "Costume").Set("costumeType", type)
                    .Set("body", SVGAsset.CreatePlaceholder(type + "Body")).Set("arm", SVGAsset.CreatePlaceholder(type + "Arm"))
                    .Set("leg", SVGAsset.CreatePlaceholder(type + "Leg")).Set("folded", SVGAsset.CreatePlaceholder(type + "Folded", 1f, 0.5f))
                    .Set("unfolded", SVGAsset.CreatePlaceholder(type + "Unfolded", 1f, 1.5f)).Set("hangerHeight", 1.4f);
            }
            Hats.Add(SVGAsset.CreatePlaceholder("Hat0", 1.5f, 1f));
            Hats.Add(SVGAsset.CreatePlaceholder("Hat1", 1.5f, 1f));
            AnimalDecorationList hats = Asset<AnimalDecorationList>("Hats").Set("visuals", Hats)
                .Set("overrideColliders", new List<AnimalDecorationOverrideColldier>()).Set("overrideFoldStatuss", new List<OverrideFoldStatus>());
            AnimalDecorationList glasses = Asset<AnimalDecorationList>("Glasses").Set("visuals", new List<SVGAsset> { SVGAsset.CreatePlaceholder("Glasses0") })
                .Set("overrideColliders", new List<AnimalDecorationOverrideColldier>()).Set("overrideFoldStatuss", new List<OverrideFoldStatus>());

            List<AnimalCostume> costumes = new List<AnimalCostume>(Costumes.Values);
            List<AnimalHairData> hair = new List<AnimalHairData>(Hair.Values);
            return Asset<AnimalPartsManager>("AnimalPartManager").Set("animalSVGs", bodies.ToArray()).Set("hairSVGs", hair.ToArray())
                .Set("hairColors", colors).Set("costumes", costumes.ToArray())
                .Set("animalGlassesList", glasses).Set("animalHatList", hats);
        }

        /// <summary>A wide floor that takes every item, as a room's floor area.</summary>
        public ActionAreaAttach MakeFloor(float y = -1f)
        {
            Floor = Core.MakeArea<ActionAreaAttach>("Floor", new Vector2(0f, y), new Vector2(30f, 1f));
            return Floor;
        }

        /// <summary>An area of kind T on a child of the animal, on the "Area" layer the camera does not see.</summary>
        private static T Area<T>(GameObject parent, string name, Vector3 local, Vector2 size) where T : ActionArea
        {
            GameObject go = parent.Child(name);
            go.transform.localPosition = local;
            go.layer = LayerMask.NameToLayer("Area");
            go.AddComponent<BoxCollider2D>().size = size;
            T area = CoreWorld.Serialized(go.AddComponent<T>());
            CoreWorld.AcceptSizes(area, (ItemDraggableSize)(-1));
            area.Set("itemsSortingMode", Enum.ToObject(typeof(ActionArea).GetNestedType("ActionAreaSortingMode", CoreWorld.Any), 30));
            return area;
        }

        private static SVGRenderer Svg(GameObject parent, string name)
        {
            return parent.Child(name).AddComponent<SVGRenderer>();
        }

        /// <summary>
        /// An animal as its prefab holds it: the root with collider, receiver, drag, sorted
        /// renderers, AnimalVisual, AnimalLimpManager and Animal; a body with torso and head, the
        /// visual's SVG renderers and attach points, two arm limbs, two hand slots, hat, glasses,
        /// clothes, mouth and hair areas, all owned by the animal. Initialized as a scene does.
        /// </summary>
        public Animal MakeAnimal(string name, Vector2 position, AnimalType type = AnimalType.ZenleTix, bool secret = false, Action<GameObject, Animal> setUp = null)
        {
            Animal animal = null;
            Engine.Build(() =>
            {
                GameObject go = new GameObject(name);
                go.transform.position = position;
                BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
                collider.size = new Vector2(2f, 3f);
                collider.offset = new Vector2(0f, 1.5f);
                DPRaycastReceiver receiver = go.AddComponent<DPRaycastReceiver>();
                DPDrag2D drag = go.AddComponent<DPDrag2D>();
                drag.DragAreaController.fallbackPlane = Core.Plane;
                drag.Settings.raycastReceivers = new[] { receiver };
                SortedRendererController sorted = CoreWorld.MakeSorted(go);
                // The base order the editor stores on the renderer's data (the editor's refresh).
                go.transform.Find("Art").GetComponent<SortedRendererData>().BaseSortingOrder = 0;

                GameObject bodyObject = go.Child("Body");
                GameObject torso = bodyObject.Child("Torso");
                torso.transform.localPosition = new Vector3(0f, 1.5f, 0f);
                GameObject head = bodyObject.Child("Head");
                GameObject hatPoint = head.Child("HatPoint");
                GameObject glassesPoint = head.Child("GlassesPoint");
                GameObject mouthPoint = head.Child("MouthPoint");

                // Limbs: the arms swing against the movement of the animal.
                AnimalLimpMovement.MovementLimits limits = new AnimalLimpMovement.MovementLimits
                {
                    lowerBoundAngle = 0f, upperBoundAngle = 360f, defaultAngle = 0f,
                    moveLeftLimit = 0f, moveRightLimit = 180f, moveUpLimit = 270f, moveDownLimit = 90f,
                };
                AnimalLimpMovement leftArm = bodyObject.Child("LeftArm").AddComponent<AnimalLimpMovement>()
                    .Set("referenceBody", go.transform).Set("dragLimits", limits).Set("lockedSleepRotation", 45f).Set("lockedReachItemRotation", 120f);
                AnimalLimpMovement rightArm = bodyObject.Child("RightArm").AddComponent<AnimalLimpMovement>()
                    .Set("referenceBody", go.transform).Set("dragLimits", limits).Set("lockedSleepRotation", 45f).Set("lockedReachItemRotation", 120f);
                leftArm.transform.localPosition = new Vector3(-1f, 2f, 0f);
                rightArm.transform.localPosition = new Vector3(1f, 2f, 0f);

                AnimalLimpManager limp = CoreWorld.Serialized(go.AddComponent<AnimalLimpManager>());
                limp.Set("bodyTransform", bodyObject.transform).Set("torsoTransform", torso.transform).Set("headTransform", head.transform)
                    .Set("limps", new List<AnimalLimpMovement> { leftArm, rightArm }).Set("leftArm", leftArm).Set("rightArm", rightArm)
                    .Set("sleepParticleLeft", CoreWorld.MakeEffect(go, "SleepLeft", sorted)).Set("sleepParticleRight", CoreWorld.MakeEffect(go, "SleepRight", sorted))
                    .Set("sleepParticleStand", CoreWorld.MakeEffect(go, "SleepStand", sorted));

                AnimalVisual visual = go.AddComponent<AnimalVisual>();
                visual.Set("animalType", type).Set("limpManager", limp)
                    .Set("hatAttachPointTransform", hatPoint.transform).Set("glassAttachPointTransform", glassesPoint.transform)
                    .Set("mouthAttachPointTransform", mouthPoint.transform);
                foreach (string part in new[] { "head", "frontHair", "backHair", "leftHand", "rightHand", "leftLeg", "rightLeg", "body", "face",
                    "leftHandCloth", "rightHandCloth", "leftLegCloth", "rightLegCloth", "bodyCloth", "faceMask", "mudMask" })
                {
                    visual.Set(part, Svg(part.Contains("Hair") || part == "face" || part == "head" || part.StartsWith("face") ? head : bodyObject, part));
                }

                // The animal's own areas.
                ActionAreaAnimalHandSlot leftHand = Area<ActionAreaAnimalHandSlot>(bodyObject, "LeftHandSlot", new Vector3(-1.3f, 1.5f, 0f), new Vector2(1f, 1f))
                    .Set("handSide", AnimalHandSide.Left);
                ActionAreaAnimalHandSlot rightHand = Area<ActionAreaAnimalHandSlot>(bodyObject, "RightHandSlot", new Vector3(1.3f, 1.5f, 0f), new Vector2(1f, 1f))
                    .Set("handSide", AnimalHandSide.Right);
                CoreWorld.AcceptSizes(leftHand, ItemDraggableSize.ItemSmall);
                CoreWorld.AcceptSizes(rightHand, ItemDraggableSize.ItemSmall);
                leftArm.Set("attachSlot", leftHand);
                rightArm.Set("attachSlot", rightHand);

                ActionAreaHat hat = Area<ActionAreaHat>(hatPoint, "HatArea", Vector3.zero, new Vector2(2f, 1f)).Set("slotAttachPoint", hatPoint.transform);
                CoreWorld.AcceptTypes(hat, typeof(ItemHat));
                ActionAreaGlasses glasses = Area<ActionAreaGlasses>(glassesPoint, "GlassesArea", Vector3.zero, new Vector2(1.5f, 0.4f)).Set("slotAttachPoint", glassesPoint.transform);
                CoreWorld.AcceptTypes(glasses, typeof(ItemGlasses));
                ActionAreaWear clothes = Area<ActionAreaWear>(torso, "ClothesArea", Vector3.zero, new Vector2(2f, 1.5f))
                    .Set("parentAnimal", null).Set("changeClothEffect", CoreWorld.MakeEffect(torso, "ChangeCloth", sorted))
                    .Set("fallDownPosition", torso.transform);
                CoreWorld.AcceptTypes(clothes, typeof(ItemWearable));
                ActionAreaAnimalMouth mouth = Area<ActionAreaAnimalMouth>(mouthPoint, "MouthArea", Vector3.zero, new Vector2(1f, 0.6f))
                    .Set("animalHandSlots", new ActionAreaAttach[] { leftHand, rightHand })
                    .Set("eatEffect", CoreWorld.MakeEffect(mouthPoint, "Eat", sorted)).Set("drinkEffect", CoreWorld.MakeEffect(mouthPoint, "Drink", sorted))
                    .Set("toothBrushEffect", CoreWorld.MakeEffect(mouthPoint, "ToothBrush", sorted));
                ActionAreaChangeHair hair = Area<ActionAreaChangeHair>(head, "HairArea", new Vector3(0f, 0.8f, 0f), new Vector2(2f, 0.8f))
                    .Set("animalVisual", visual);
                CoreWorld.AcceptTypes(hair, typeof(ItemHairCutter), typeof(ItemHairColorChanger));

                animal = CoreWorld.Serialized(go.AddComponent<Animal>());
                animal.Set("sortedRendererController", sorted).Set("size", ItemDraggableSize.Animal)
                    .Set("leftHandArea", leftHand).Set("rightHandArea", rightHand).Set("hatArea", hat).Set("glassesArea", glasses)
                    .Set("clothesArea", clothes).Set("FallOnFloorPoint", go.Child("FallOnFloorPoint").transform)
                    .Set("foundSecretAnimalParticle", CoreWorld.MakeEffect(go, "FoundSecret", sorted)).Set("isSecretAnimal", secret)
                    .Set("ownedAreas", new List<ActionArea> { leftHand, rightHand, hat, glasses, clothes, mouth, hair });
                clothes.Set("parentAnimal", animal);
                mouth.Set("parentAnimal", animal);
                if (setUp != null) setUp(go, animal);
            });
            animal.Initialize();
            return animal;
        }

        /// <summary>
        /// The animal dock as a town scene holds it: the shelf (receiver, camera, sounds) with its
        /// area that takes animals, and the dock button, which the shelf's prefab links to a touch
        /// receiver. The scene manager refers to it; it is initialized as the scene does.
        /// </summary>
        public AnimalDock MakeDock(Vector2 position, out AnimalDockArea area, out DPRaycastReceiver button, bool withCategories = false)
        {
            AnimalDock dock = null;
            AnimalDockArea dockArea = null;
            DPRaycastReceiver buttonReceiver = null;
            Engine.Build(() =>
            {
                GameObject go = new GameObject("AnimalDock");
                go.transform.position = position;
                go.AddComponent<BoxCollider2D>().size = new Vector2(30f, 3f);
                go.AddComponent<DPRaycastReceiver>();
                GameObject areaObject = go.Child("DockArea");
                areaObject.layer = LayerMask.NameToLayer("Area");
                areaObject.AddComponent<BoxCollider2D>().size = new Vector2(30f, 2f);
                dockArea = CoreWorld.Serialized(withCategories ? areaObject.AddComponent<AnimalDockAreaWithCategory>() : areaObject.AddComponent<AnimalDockArea>());
                dockArea.Set("itemParent", areaObject.transform);
                dockArea.Set("itemsSortingMode", Enum.ToObject(typeof(ActionArea).GetNestedType("ActionAreaSortingMode", CoreWorld.Any), 30));
                CoreWorld.AcceptTypes(dockArea, typeof(Animal));

                GameObject buttonObject = go.Child("DockButton");
                buttonObject.transform.localPosition = new Vector3(-8f, 2f, 0f);
                buttonObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                buttonReceiver = buttonObject.AddComponent<DPRaycastReceiver>();
                AnimalDockButton dockButton = buttonObject.AddComponent<AnimalDockButton>()
                    .Set("svgRender", buttonObject.AddComponent<SVGRenderer>())
                    .Set("svgOpen", SVGAsset.CreatePlaceholder("DockOpen")).Set("svgClose", SVGAsset.CreatePlaceholder("DockClose"))
                    .Set("scaleCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
                // The prefab's touch event on the button calls AnimalDockButton.OnTouch.
                buttonReceiver.OnTouch += hit => dockButton.OnTouch();

                AnimalCategoryButton categories = null;
                if (withCategories)
                {
                    // One button a category, each sliding in beside the shelf when it opens.
                    categories = go.Child("CategoryButton").AddComponent<AnimalCategoryButton>();
                    List<CategoryButtonVisual> visuals = new List<CategoryButtonVisual>();
                    float x = -6f;
                    foreach (AnimalCategory category in new[] { AnimalCategory.Child, AnimalCategory.AnimalAdult })
                    {
                        GameObject visualObject = categories.gameObject.Child(category + "Button");
                        GameObject touch = visualObject.Child("Touch");
                        touch.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                        CategoryButtons[category] = touch.AddComponent<DPRaycastReceiver>();
                        CategoryArt[category] = visualObject.AddComponent<SVGRenderer>();
                        GameObject show = categories.gameObject.Child(category + "Show");
                        show.transform.localPosition = new Vector3(x, -2f, 0f);
                        GameObject hide = categories.gameObject.Child(category + "Hide");
                        hide.transform.localPosition = new Vector3(x, -6f, 0f);
                        visuals.Add(new CategoryButtonVisual().Set("category", category).Set("buttonVisual", visualObject.transform)
                            .Set("showReference", show.transform).Set("hideReference", hide.transform).Set("render", CategoryArt[category])
                            .Set("selectedVisual", SVGAsset.CreatePlaceholder(category + "Selected")).Set("unselectedVisual", SVGAsset.CreatePlaceholder(category + "Unselected")));
                        x += 2f;
                    }
                    categories.Set("visuals", visuals.ToArray());
                }

                dock = CoreWorld.Serialized(go.AddComponent<AnimalDock>());
                dock.Set("animalCategoryButton", categories);
                dock.Set("staticDataID", "S-DOCK").Set("cameraController", Core.CameraController).Set("targetCamera", Core.Camera)
                    .Set("soundPlayer", Core.SceneSounds).Set("animalDockArea", dockArea).Set("animalDockButton", dockButton)
                    .Set("ownedAreas", new List<ActionArea> { dockArea });
            });
            Core.Scene.Set("animalDock", dock);
            dock.Initialize();
            area = dockArea;
            button = buttonReceiver;
            return dock;
        }

        /// <summary>The end of the scene's initialisation, which the dock and holders wait for.</summary>
        public void SceneInitialized()
        {
            if (Core.Scene.OnSceneInitialized != null) Core.Scene.OnSceneInitialized();
        }

        public void Dispose()
        {
            Core.Dispose();
            ForgetStatics();
        }
    }
}
