// Host: the Town Core's animals (job J20) as the Street's main area "Street1" holds them: the animal part data
// (AnimalPartManager resource) and the book data (BookManager resource), the animal dock with its button and
// category buttons, two animals built as their prefab holds them (visual with its SVG renderers and attach
// points, limbs, hand/hat/glasses/clothes/mouth/hair areas), and a hat, food, a book, two glasses and a violin to
// give them.
// The builders here are the ones the animal tests use, so tests and host share one layout.
using System;
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static class AnimalPurposes
    {
        /// <summary>Where AnimalPartsManager and BookManager load their data from.</summary>
        public const string PartsPath = "Managers/AnimalVisualManagement/AnimalPartManager";
        public const string BooksPath = "Managers/BookManager";

        /// <summary>Sounds the animals' areas, the book and the dock play.</summary>
        public static readonly string[] SoundNames =
        {
            "SwitchingCostume", "Eating", "Drinking", "BookOpen", "BookClose", "AnimalDock", "AnimalDockButton",
            "General_Monster_Knock", "General_Monster_Hiding", "General_Monster_Unlock",
        };

        // Where Street1's animal objects stand (world; screen = (960 + 108 x, 540 + 108 y) at the start view). All
        // lie in the middle of the view (|x| < 5.3), where a dragged item does not pan the camera: the things to give
        // on the wall right of the fan, the animals Zenle and the calf on the floor. The dock lies below the floor: its
        // button (bottom left) lowers the camera by 3.8 to show it.
        public static readonly Vector3 HatPosition = new Vector3(1.5f, 3.5f, 0f);
        public static readonly Vector3 BookPosition = new Vector3(3.9f, 3.5f, 0f);
        // Two glasses and a violin on a shelf below the bird and the fan.
        public static readonly Vector3 GlassesPosition = new Vector3(-2.2f, 2.3f, 0f);
        public static readonly Vector3 ViolinPosition = new Vector3(0.2f, 2.3f, 0f);
        public static readonly Vector3 AnimalPosition = new Vector3(4f, -4.4f, 0f);
        public static readonly Vector3 DockPosition = new Vector3(0f, -6f, 0f);
        // The dock button stands in front of the scene (z -1), so a touch on it reaches it before the floor behind.
        public static readonly Vector3 DockButtonLocal = new Vector3(-8f, 2f, -1f);

        /// <summary>Where the calf put back in the open dock is parked.</summary>
        public static readonly Vector3 CalfDockedPosition = new Vector3(3f, -5.3f, 0f);

        /// <summary>The part data every animal reads, and the assets a test compares with.</summary>
        public sealed class PartData
        {
            public AnimalPartsManager Manager;
            public readonly Dictionary<AnimalCostumeType, AnimalCostume> Costumes = new Dictionary<AnimalCostumeType, AnimalCostume>();
            public readonly Dictionary<AnimalHairType, AnimalHairData> Hair = new Dictionary<AnimalHairType, AnimalHairData>();
            public readonly List<SVGAsset> Hats = new List<SVGAsset>();
        }

        /// <summary>The dock's category buttons: each button's touch receiver and art.</summary>
        public sealed class CategoryParts
        {
            public readonly Dictionary<AnimalCategory, DPRaycastReceiver> Buttons = new Dictionary<AnimalCategory, DPRaycastReceiver>();
            public readonly Dictionary<AnimalCategory, SVGRenderer> Art = new Dictionary<AnimalCategory, SVGRenderer>();
        }

        #region Builders shared with the tests

        private static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// The part data: adults (ZenleTix, Cat), humans (Human01, Human02), children (ChildCow, ChildCat, ChildPig) and a monster (Monster01), a face per face
        /// type, default hair and a bald look, hair colours, two costumes, two hats and two glasses.
        /// </summary>
        public static PartData Parts()
        {
            PartData data = new PartData();
            List<AnimalSVGs.AnimalFace> faces = new List<AnimalSVGs.AnimalFace>();
            foreach (AnimalFaceType type in Enum.GetValues(typeof(AnimalFaceType)))
            {
                faces.Add(new AnimalSVGs.AnimalFace { type = type, SVG = SVGAsset.CreatePlaceholder("Face" + type) });
            }
            List<AnimalSVGs> bodies = new List<AnimalSVGs>();
            foreach (AnimalType type in new[] { AnimalType.ZenleTix, AnimalType.ChildCow, AnimalType.Monster01, AnimalType.Cat, AnimalType.ChildCat, AnimalType.ChildPig, AnimalType.Human01, AnimalType.Human02 })
            {
                bodies.Add(Asset<AnimalSVGs>(type + "SVGs").Set("animalType", type).Set("face", faces)
                    .Set("head", SVGAsset.CreatePlaceholder(type + "Head", 2f, 2f)).Set("arm", SVGAsset.CreatePlaceholder(type + "Arm"))
                    .Set("leg", SVGAsset.CreatePlaceholder(type + "Leg")).Set("body", SVGAsset.CreatePlaceholder(type + "Body", 2f, 2f))
                    .Set("mud", SVGAsset.CreatePlaceholder("Mud")).Set("childMud", SVGAsset.CreatePlaceholder("ChildMud"))
                    .Set("defaultHairType", AnimalHairType.HairStyle1).Set("isChild", type.ToString().StartsWith("Child"))
                    .Set("hatOffset", 1f).Set("glassesOffset", 0.3f).Set("mouthOffset", -0.5f));
            }
            foreach (AnimalHairType type in new[] { AnimalHairType.HairStyle1, AnimalHairType.Bald })
            {
                data.Hair[type] = Asset<AnimalHairData>(type + "Hair").Set("hairType", type)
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
                data.Costumes[type] = Asset<AnimalCostume>(type + "Costume").Set("costumeType", type)
                    .Set("body", SVGAsset.CreatePlaceholder(type + "Body")).Set("arm", SVGAsset.CreatePlaceholder(type + "Arm"))
                    .Set("leg", SVGAsset.CreatePlaceholder(type + "Leg")).Set("folded", SVGAsset.CreatePlaceholder(type + "Folded", 1f, 0.5f))
                    .Set("unfolded", SVGAsset.CreatePlaceholder(type + "Unfolded", 1f, 1.5f)).Set("hangerHeight", 1.4f);
            }
            data.Hats.Add(SVGAsset.CreatePlaceholder("Hat0", 1.5f, 1f));
            data.Hats.Add(SVGAsset.CreatePlaceholder("Hat1", 1.5f, 1f));
            AnimalDecorationList hats = Asset<AnimalDecorationList>("Hats").Set("visuals", data.Hats)
                .Set("overrideColliders", new List<AnimalDecorationOverrideColldier>()).Set("overrideFoldStatuss", new List<OverrideFoldStatus>());
            AnimalDecorationList glasses = Asset<AnimalDecorationList>("Glasses")
                .Set("visuals", new List<SVGAsset> { SVGAsset.CreatePlaceholder("Glasses0", 0.8f, 0.3f), SVGAsset.CreatePlaceholder("Glasses1", 0.8f, 0.3f) })
                .Set("overrideColliders", new List<AnimalDecorationOverrideColldier>()).Set("overrideFoldStatuss", new List<OverrideFoldStatus>());

            data.Manager = Asset<AnimalPartsManager>("AnimalPartManager").Set("animalSVGs", bodies.ToArray())
                .Set("hairSVGs", new List<AnimalHairData>(data.Hair.Values).ToArray())
                .Set("hairColors", colors).Set("costumes", new List<AnimalCostume>(data.Costumes.Values).ToArray())
                .Set("animalGlassesList", glasses).Set("animalHatList", hats);
            return data;
        }

        /// <summary>The book data: one book, closed on the shelf and open in a hand.</summary>
        public static BookManager Books(SVGAsset closed, SVGAsset open)
        {
            BookManager books = ScriptableObject.CreateInstance<BookManager>();
            books.Set("listBookItemData", new List<BookManager.BookItemData> { new BookManager.BookItemData { bookType = BookItemTypes.Books01, svgNormal = closed, svgInHand = open } });
            return books;
        }

        /// <summary>An area of kind T on a child of the animal, on the "Area" layer.</summary>
        private static T Area<T>(GameObject parent, string name, Vector3 local, Vector2 size) where T : ActionArea
        {
            T area = CorePurposes.Area<T>(parent, name, Vector3.zero, size);
            area.transform.localPosition = local;
            return area;
        }

        private static SVGRenderer Svg(GameObject parent, string name)
        {
            return parent.Child(name).AddComponent<SVGRenderer>();
        }

        /// <summary>
        /// An animal as its prefab holds it: the root with collider, receiver, drag, sorted renderers,
        /// AnimalVisual, AnimalLimpManager and Animal; a body with torso and head, the visual's SVG
        /// renderers and attach points, two arm limbs, two hand slots, hat, glasses, clothes, mouth and
        /// hair areas, all owned by the animal.
        /// Not initialized: the scene (or the test) initializes it.
        /// </summary>
        public static Animal Animal(GameObject parent, string name, Vector3 position, DPPlane plane, AnimalType type = AnimalType.ZenleTix,
            bool secret = false, Action<GameObject, Animal> setUp = null)
        {
            GameObject go = parent != null ? parent.Child(name) : new GameObject(name);
            go.transform.position = position;
            BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(2f, 3f);
            collider.offset = new Vector2(0f, 1.5f);
            // The animal under the finger is the one drawn on top (areas and items are sorting proxies).
            DPRaycastReceiver receiver = go.AddComponent<DPRaycastReceiver>();
            receiver.RaycastMode = DPRaycastMode.Raycast2DSorted;
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            if (plane != null) drag.DragAreaController.fallbackPlane = plane;
            drag.Settings.raycastReceivers = new[] { receiver };
            SortedRendererController sorted = CorePurposes.Sorted(go);
            // Drawn above the areas it stands in front of (they sort at order 0).
            Renderer art = sorted.Renderers[0];
            art.sortingOrder = 1;
            art.GetComponent<SortedRendererData>().BaseSortingOrder = 1;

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

            AnimalLimpManager limp = TownEditor.Serialize(go.AddComponent<AnimalLimpManager>());
            limp.Set("bodyTransform", bodyObject.transform).Set("torsoTransform", torso.transform).Set("headTransform", head.transform)
                .Set("limps", new List<AnimalLimpMovement> { leftArm, rightArm }).Set("leftArm", leftArm).Set("rightArm", rightArm)
                .Set("sleepParticleLeft", TownEditor.Effect(go, "SleepLeft", sorted)).Set("sleepParticleRight", TownEditor.Effect(go, "SleepRight", sorted))
                .Set("sleepParticleStand", TownEditor.Effect(go, "SleepStand", sorted));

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
            CorePurposes.AcceptSizes(leftHand, ItemDraggableSize.ItemSmall);
            CorePurposes.AcceptSizes(rightHand, ItemDraggableSize.ItemSmall);
            leftArm.Set("attachSlot", leftHand);
            rightArm.Set("attachSlot", rightHand);

            ActionAreaHat hat = Area<ActionAreaHat>(hatPoint, "HatArea", Vector3.zero, new Vector2(2f, 1f)).Set("slotAttachPoint", hatPoint.transform);
            CorePurposes.AcceptTypes(hat, typeof(ItemHat));
            // Glasses pushed off by others fall to the animal's floor point.
            Transform fallPoint = go.Child("FallOnFloorPoint").transform;
            ActionAreaGlasses glasses = Area<ActionAreaGlasses>(glassesPoint, "GlassesArea", Vector3.zero, new Vector2(1.5f, 0.4f)).Set("slotAttachPoint", glassesPoint.transform)
                .Set("backupFallingPoint", fallPoint);
            CorePurposes.AcceptTypes(glasses, typeof(ItemGlasses));
            ActionAreaWear clothes = Area<ActionAreaWear>(torso, "ClothesArea", Vector3.zero, new Vector2(2f, 1.5f))
                .Set("parentAnimal", null).Set("changeClothEffect", TownEditor.Effect(torso, "ChangeCloth", sorted))
                .Set("fallDownPosition", torso.transform);
            CorePurposes.AcceptTypes(clothes, typeof(ItemWearable));
            ActionAreaAnimalMouth mouth = Area<ActionAreaAnimalMouth>(mouthPoint, "MouthArea", Vector3.zero, new Vector2(1f, 0.6f))
                .Set("animalHandSlots", new ActionAreaAttach[] { leftHand, rightHand })
                .Set("eatEffect", TownEditor.Effect(mouthPoint, "Eat", sorted)).Set("drinkEffect", TownEditor.Effect(mouthPoint, "Drink", sorted))
                .Set("toothBrushEffect", TownEditor.Effect(mouthPoint, "ToothBrush", sorted));
            ActionAreaChangeHair hair = Area<ActionAreaChangeHair>(head, "HairArea", new Vector3(0f, 0.8f, 0f), new Vector2(2f, 0.8f))
                .Set("animalVisual", visual);
            CorePurposes.AcceptTypes(hair, typeof(ItemHairCutter), typeof(ItemHairColorChanger));

            Animal animal = TownEditor.Serialize(go.AddComponent<Animal>());
            animal.Set("sortedRendererController", sorted).Set("size", ItemDraggableSize.Animal)
                .Set("leftHandArea", leftHand).Set("rightHandArea", rightHand).Set("hatArea", hat).Set("glassesArea", glasses)
                .Set("clothesArea", clothes).Set("FallOnFloorPoint", fallPoint)
                .Set("foundSecretAnimalParticle", TownEditor.Effect(go, "FoundSecret", sorted)).Set("isSecretAnimal", secret)
                .Set("ownedAreas", new List<ActionArea> { leftHand, rightHand, hat, glasses, clothes, mouth, hair });
            clothes.Set("parentAnimal", animal);
            mouth.Set("parentAnimal", animal);
            if (setUp != null) setUp(go, animal);
            return animal;
        }

        /// <summary>A hat of the hat list's type given, worn on an animal's head.</summary>
        public static ItemHat Hat(GameObject parent, string name, Vector3 position, DPPlane plane, int hatType)
        {
            return CorePurposes.Item<ItemHat>(parent, name, position, plane, (go, h) =>
                h.Set("hatSVG", go.Child("HatArt").AddComponent<SVGRenderer>()).Set("hatType", hatType));
        }

        /// <summary>Glasses of the glasses list's type given, worn on an animal's eyes.</summary>
        public static ItemGlasses Glasses(GameObject parent, string name, Vector3 position, DPPlane plane, int glassType)
        {
            return CorePurposes.Item<ItemGlasses>(parent, name, position, plane, (go, g) =>
                g.Set("glassSVG", go.Child("GlassesArt").AddComponent<SVGRenderer>()).Set("glassType", glassType));
        }

        /// <summary>A book (Books01 of the book data): opened in an animal's hand, closed out of it.</summary>
        public static ItemBook Book(GameObject parent, string name, Vector3 position, DPPlane plane)
        {
            return CorePurposes.Item<ItemBook>(parent, name, position, plane, (go, b) =>
                b.Set("bookType", BookItemTypes.Books01).Set("visual", go.Child("BookArt").AddComponent<SVGRenderer>()));
        }

        /// <summary>
        /// The animal dock as a town scene holds it: the shelf (receiver, camera, sounds) with its area
        /// that takes animals only, and the dock button, whose touch receiver's event calls
        /// AnimalDockButton.OnTouch (as the dock's prefab links it); with categories, a button a
        /// category that slides in beside the shelf when it opens. Not initialized: the scene's
        /// LocalSceneManager (or the test) initializes it.
        /// </summary>
        public static AnimalDock Dock(GameObject parent, Vector3 position, CameraController cameraController, Camera camera, SoundPlayer sounds,
            string staticId, out AnimalDockArea area, out DPRaycastReceiver button, CategoryParts categoryParts = null)
        {
            GameObject go = parent != null ? parent.Child("AnimalDock") : new GameObject("AnimalDock");
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = new Vector2(30f, 3f);
            go.AddComponent<DPRaycastReceiver>();
            GameObject areaObject = go.Child("DockArea");
            areaObject.layer = LayerMask.NameToLayer("Area");
            areaObject.AddComponent<BoxCollider2D>().size = new Vector2(30f, 2f);
            AnimalDockArea dockArea = TownEditor.Serialize(categoryParts != null ? areaObject.AddComponent<AnimalDockAreaWithCategory>() : areaObject.AddComponent<AnimalDockArea>());
            dockArea.Set("itemParent", areaObject.transform);
            dockArea.Set("itemsSortingMode", Enum.ToObject(typeof(ActionArea).GetNestedType("ActionAreaSortingMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public), 30));
            CorePurposes.AcceptTypes(dockArea, typeof(Animal));

            GameObject buttonObject = go.Child("DockButton");
            buttonObject.transform.localPosition = DockButtonLocal;
            buttonObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            DPRaycastReceiver buttonReceiver = buttonObject.AddComponent<DPRaycastReceiver>();
            AnimalDockButton dockButton = buttonObject.AddComponent<AnimalDockButton>()
                .Set("svgRender", buttonObject.AddComponent<SVGRenderer>())
                .Set("svgOpen", SVGAsset.CreatePlaceholder("DockOpen")).Set("svgClose", SVGAsset.CreatePlaceholder("DockClose"))
                .Set("scaleCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
            // The prefab's touch event on the button calls AnimalDockButton.OnTouch.
            buttonReceiver.OnTouch += hit => dockButton.OnTouch();

            AnimalCategoryButton categories = null;
            if (categoryParts != null)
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
                    categoryParts.Buttons[category] = touch.AddComponent<DPRaycastReceiver>();
                    categoryParts.Art[category] = visualObject.AddComponent<SVGRenderer>();
                    GameObject show = categories.gameObject.Child(category + "Show");
                    show.transform.localPosition = new Vector3(x, -2f, 0f);
                    GameObject hide = categories.gameObject.Child(category + "Hide");
                    hide.transform.localPosition = new Vector3(x, -6f, 0f);
                    visuals.Add(new CategoryButtonVisual().Set("category", category).Set("buttonVisual", visualObject.transform)
                        .Set("showReference", show.transform).Set("hideReference", hide.transform).Set("render", categoryParts.Art[category])
                        .Set("selectedVisual", SVGAsset.CreatePlaceholder(category + "Selected")).Set("unselectedVisual", SVGAsset.CreatePlaceholder(category + "Unselected")));
                    x += 2f;
                }
                categories.Set("visuals", visuals.ToArray());
            }

            AnimalDock dock = TownEditor.Serialize(go.AddComponent<AnimalDock>());
            dock.Set("animalCategoryButton", categories);
            dock.Set("staticDataID", staticId).Set("cameraController", cameraController).Set("targetCamera", camera)
                .Set("soundPlayer", sounds).Set("animalDockArea", dockArea).Set("animalDockButton", dockButton)
                .Set("ownedAreas", new List<ActionArea> { dockArea });
            area = dockArea;
            button = buttonReceiver;
            return dock;
        }

        #endregion

        #region Street1

        /// <summary>
        /// Adds the animals' objects to a built Street1 (called at the end of CorePurposes.BuildStreet1):
        /// the dock of these builders (the area's dock static id; the area builds no plain one), with category
        /// buttons, and the wall shelves of the things to give the animals. (The calf is not parked in the dock
        /// at the start, since a docked animal is saved as travelling with the dock to every area.)
        /// </summary>
        public static void BuildStreet1(GameObject root)
        {
            LocalSceneManager manager = root.GetComponentInChildren<LocalSceneManager>();
            CameraController cameraController = root.GetComponentInChildren<CameraController>();
            SceneBuilder builder = root.GetComponentInChildren<SceneBuilder>();
            SoundPlayer sceneSounds = (SoundPlayer)manager.Get("soundPlayer");
            TownEditor.Sounds(sceneSounds.gameObject.Child("AnimalSounds"), SoundNames);

            // The dock, with the area's dock static id (so saved dock data fits).
            GameObject animals = root.Child("AnimalPurposes");
            AnimalDockArea dockArea;
            DPRaycastReceiver dockButton;
            AnimalDock dock = Dock(animals, DockPosition, cameraController, cameraController.MainCamera, sceneSounds, TownScenes.DockId,
                out dockArea, out dockButton, new CategoryParts());
            dock.Set("uidHelper", root.GetComponentInChildren<SceneUidHelper>());
            manager.Set("animalDock", dock);
            builder.Set("animalDock", dock);

            // Zenle and the calf (the shared animal prefab), the hat, the apple, the book, the glasses and the violin are
            // placed by the default save data: the animals on the floor, the things to give on wall shelves (the scene's areas).
            ActionAreaAttach wall = CorePurposes.Area<ActionAreaAttach>(animals, "AnimalWall", (HatPosition + BookPosition) / 2f, new Vector2(3.6f, 1f));
            ActionAreaAttach shelf = CorePurposes.Area<ActionAreaAttach>(animals, "AnimalShelf", (GlassesPosition + ViolinPosition) / 2f, new Vector2(3.6f, 0.8f));
            TownEditor.Serialize(animals);
            ((List<ActionArea>)manager.Get("ownedAreas")).AddRange(new[] { wall, shelf });
        }

        #endregion
    }
}
