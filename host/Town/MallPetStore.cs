// Host: the Mall pet store's items beside the pet, its food and its brush (MallAreas.PlacePetStore): a wrapped
// packet of pet food (a tap opens it), a food bowl (food dropped in shows in it; the bowl carried to the pet's mouth
// is emptied), the pet's hat, glasses and necklace places, a toy bone and a thermometer the pet holds in its mouth, a
// wool ball the pet plays with, a comb (a second grooming tool), a bubble blower, a hair dryer, a pet carrier with its
// door, a medicine bag with its lid and a syringe inside, and a shovel that scoops the pet's poop and drops it into
// the poop bin ("PoopLinker"). The items with a pet store item id are prefabs the Mall default save data places
// (the tools above the floor on the store's shelves); the hat and glasses have none and are scene objects.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static partial class MallAreas
    {
        /// <summary>Pet store: the poop bin and the places of the hat, glasses and necklace (world points).</summary>
        public static Vector3 PoopBinPosition => new Vector3(-2f, -0.3f, 0f);
        public static Vector3 PetHatPosition => new Vector3(-1f, 4.2f, 0f);
        public static Vector3 PetGlassesPosition => new Vector3(1f, 4.2f, 0f);
        public static Vector3 PetNecklacePosition => new Vector3(3f, 4.2f, 0f);
        /// <summary>The pet's own places for them (from its feet).</summary>
        public static Vector3 PetHatLocal => new Vector3(-0.3f, 1.8f, 0f);
        public static Vector3 PetGlassesLocal => new Vector3(-0.5f, 1.1f, 0f);
        public static Vector3 PetNecklaceLocal => new Vector3(-0.2f, 0.4f, 0f);

        /// <summary>Pet store items' ids (game + scene + item).</summary>
        public static int PetFoodId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetFood);
        public static int PetBrushId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetBrush);
        public static int BubbleBlowerId => Id(MallScenes.PetStore, (int)MallPetStoreItems.BubbleBlower);
        public static int HairDryerId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetHairDryer);
        public static int PetCombId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetComb);
        public static int ThermometerId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetToyThermometer);
        public static int ToyBoneId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetToyBone);
        public static int WoolBallId => Id(MallScenes.PetStore, (int)MallPetStoreItems.WoolBall);
        public static int FoodBowlId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetFoodBowlBlue);
        public static int PetCarrierId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetCarrier);
        public static int MedicineBagId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetMedicineBag);
        public static int SyringeId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetSyringe);
        public static int ShovelId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetPoopShovel);
        public static int NecklaceId => Id(MallScenes.PetStore, (int)MallPetStoreItems.PetNecklace);

        /// <summary>The shelves above the floor (static areas) the tools stand on: the row of y 3, the row of y 1 and the necklace's hook.</summary>
        public static Vector3 ToolShelfPosition => new Vector3(2f, 3f, 0f);
        public static Vector3 ToyShelfPosition => new Vector3(1f, 1f, 0f);
        public static Vector3 NecklaceHookPosition => PetNecklacePosition;

        /// <summary>The pet store items' prefabs (the pet and its poop are PetsAreas'), built with the builders below.</summary>
        private static void RegisterPetStoreItems()
        {
            PetsAreas.Prefab(PetFoodId, () => MakePetFood(null, Vector3.zero));
            PetsAreas.Prefab(PetBrushId, () => MakePetTool("PetBrush", "BrushEffect", null, Vector3.zero));
            PetsAreas.Prefab(BubbleBlowerId, () => MakeBubbleBlower(null, Vector3.zero));
            PetsAreas.Prefab(HairDryerId, () => MakeHairDryer(null, Vector3.zero));
            PetsAreas.Prefab(PetCombId, () => MakePetTool("PetComb", "CombEffect", null, Vector3.zero));
            PetsAreas.Prefab(ThermometerId, () => MakeThermometer(null, Vector3.zero));
            PetsAreas.Prefab(ToyBoneId, () => MakeToyBone(null, Vector3.zero));
            PetsAreas.Prefab(WoolBallId, () => MakeWoolBall(null, Vector3.zero));
            PetsAreas.Prefab(FoodBowlId, () => MakeFoodBowl(null, Vector3.zero));
            PetsAreas.Prefab(PetCarrierId, () => MakePetCarrier(null, Vector3.zero));
            PetsAreas.Prefab(MedicineBagId, () => MakeMedicineBag(null, Vector3.zero));
            PetsAreas.Prefab(SyringeId, () => MakeSyringe(null, Vector3.zero));
            PetsAreas.Prefab(ShovelId, () => MakeShovel(null, Vector3.zero));
            PetsAreas.Prefab(NecklaceId, () => MakeNecklace(null, Vector3.zero));
        }

        /// <summary>
        /// The pet store's scene parts beside its items (which the default save data places): the pet food's
        /// looks, the pets' wear heights, the poop bin the shovel empties into, the shelves the tools stand on,
        /// and the hook the hat and glasses hang on.
        /// </summary>
        public static void PlacePetStoreTools(LocalSceneManager manager, GameObject place, List<ObjectInitializer> initializers)
        {
            List<ActionArea> sceneAreas = (List<ActionArea>)manager.Get("ownedAreas");
            PetFoodLooks();
            Resources.Register(AnimalPurposes.PartsPath, AnimalPurposes.Parts().Manager);
            PetWearHeights();

            // The poop bin: the area the shovel empties into, by its name.
            ActionAreaAttach bin = Area<ActionAreaAttach>(place, "PoopLinker", PoopBinPosition, new Vector2(1f, 0.8f));
            // It takes poop, and the shovel over it (so the shovel's hover reaches it).
            CorePurposes.AcceptTypes(bin, typeof(ItemPetPoop), typeof(ItemPetShopShovel));
            sceneAreas.Add(bin);
            sceneAreas.Add(Shelf(place, "ToolShelf", ToolShelfPosition, new Vector2(5.2f, 0.8f), HairDryerId, PetCombId, ThermometerId));
            sceneAreas.Add(Shelf(place, "ToyShelf", ToyShelfPosition, new Vector2(7.2f, 0.8f), FoodBowlId, ToyBoneId, WoolBallId));
            sceneAreas.Add(Shelf(place, "NecklaceHook", NecklaceHookPosition, new Vector2(1f, 0.6f), NecklaceId));
            sceneAreas.Add(Shelf(place, "MilkBottleStand", MilkBottlePosition, new Vector2(1f, 0.6f), MilkBottleId));

            // The hat and the glasses (the shared hat and glasses items, placed by the default save data) hang on a hook.
            sceneAreas.Add(Shelf(place, "WearHook", (PetHatPosition + PetGlassesPosition) / 2f, new Vector2(3f, 0.6f), CorePurposes.HatId, CorePurposes.GlassesId));
        }

        /// <summary>
        /// A shelf above the floor: a static area that holds only the items of the ids given (touches pass through
        /// it); items stand on it as on a floor (the wool ball on it takes a pet).
        /// </summary>
        private static ActionAreaAttach Shelf(GameObject place, string name, Vector3 position, Vector2 size, params int[] ids)
        {
            ActionAreaAttach shelf = Area<ActionAreaAttach>(place, name, position, size).Set("isFloorArea", true);
            List<ItemDraggable> accepted = new List<ItemDraggable>();
            foreach (int id in ids) accepted.Add(Resources.Load<GameObject>(TownPrefabs.ItemPath(id)).GetComponent<ItemDraggable>());
            CorePurposes.AcceptIds(shelf, accepted);
            return shelf;
        }

        /// <summary>A packet of pet food (open; the wrapped one is the same item with its food type wrapped).</summary>
        public static ItemPetFood MakePetFood(GameObject parent, Vector3 position)
        {
            ItemPetFood food = MakeDraggable<ItemPetFood>("PetFood", position, parent);
            food.ItemId = PetFoodId;
            SVGRenderer foodArt = food.gameObject.Child("FoodArt").AddComponent<SVGRenderer>();
            foodArt.vectorGraphics = SVGAsset.CreatePlaceholder("PetFood", 1f, 1f);
            food.Set("visual", foodArt);
            food.SetFoodType(FoodItemTypes.PetFoodUnWrapped);
            return food;
        }

        /// <summary>A grooming tool (the brush or the comb) with its effect.</summary>
        public static ItemPetStoreTools MakePetTool(string name, string effect, GameObject parent, Vector3 position)
        {
            ItemPetStoreTools tool = MakeDraggable<ItemPetStoreTools>(name, position, parent);
            tool.Set("effect", PetsAreas.Effect(tool.gameObject, effect));
            return tool;
        }

        /// <summary>A bubble blower with its bubbles.</summary>
        public static MallPetStoreBubbleBlower MakeBubbleBlower(GameObject parent, Vector3 position)
        {
            MallPetStoreBubbleBlower blower = MakeDraggable<MallPetStoreBubbleBlower>("BubbleBlower", position, parent);
            blower.Set("particle", PetsAreas.Effect(blower.gameObject, "Bubbles"));
            return blower;
        }

        /// <summary>A hair dryer with its air.</summary>
        public static MallPetStoreHairDryer MakeHairDryer(GameObject parent, Vector3 position)
        {
            MallPetStoreHairDryer dryer = MakeDraggable<MallPetStoreHairDryer>("HairDryer", position, parent);
            dryer.Set("particle", PetsAreas.Effect(dryer.gameObject, "HairDryerAir"));
            return dryer;
        }

        /// <summary>A thermometer: its point held in the mouth and its reading's looping animation.</summary>
        public static ItemPetThermometer MakeThermometer(GameObject parent, Vector3 position)
        {
            ItemPetThermometer thermometer = MakeDraggable<ItemPetThermometer>("Thermometer", position, parent);
            StreetSVGAnimator reading = Animator(thermometer.gameObject, "ThermometerReading");
            reading.loops = -1;
            reading.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
            thermometer.Set("mouthAttachPoint", thermometer.gameObject.Child("MouthPoint", new Vector3(-0.4f, 0f, 0f)).transform).Set("animator", reading);
            return thermometer;
        }

        /// <summary>A toy bone held in the mouth by its middle.</summary>
        public static ItemPetToy MakeToyBone(GameObject parent, Vector3 position)
        {
            ItemPetToy bone = MakeDraggable<ItemPetToy>("ToyBone", position, parent);
            bone.Set("mouthAttachPoint", bone.gameObject.Child("MouthPoint", new Vector3(0f, 0.2f, 0f)).transform);
            return bone;
        }

        /// <summary>The poop shovel: its blade (0.6 right of the grip) looks for poop and holds one in its slot there.</summary>
        public static ItemPetShopShovel MakeShovel(GameObject parent, Vector3 position)
        {
            ItemPetShopShovel shovel = MakeDraggable<ItemPetShopShovel>("PoopShovel", position, parent);
            Transform blade = shovel.gameObject.Child("Blade", new Vector3(0.6f, 0f, 0f)).transform;
            ActionAreaAttachSlot poopSlot = Area<ActionAreaAttachSlot>(blade.gameObject, "PoopSlot", Vector3.zero, new Vector2(0.5f, 0.5f));
            CorePurposes.AcceptTypes(poopSlot, typeof(ItemPetPoop));
            poopSlot.Set("slotAttachPoint", blade);
            ((List<ActionArea>)shovel.Get("ownedAreas")).Add(poopSlot);
            shovel.Set("raycastTransform", blade).Set("poopSlot", poopSlot);
            return shovel;
        }

        /// <summary>A pet necklace with its art.</summary>
        public static ItemPetNecklace MakeNecklace(GameObject parent, Vector3 position)
        {
            ItemPetNecklace necklace = MakeDraggable<ItemPetNecklace>("PetNecklace", position, parent);
            necklace.Set("necklaceSVG", necklace.gameObject.Child("NecklaceArt").AddComponent<SVGRenderer>());
            return necklace;
        }

        /// <summary>A syringe (it lies in the medicine bag).</summary>
        public static ItemPetSyringe MakeSyringe(GameObject parent, Vector3 position)
        {
            ItemPetSyringe syringe = MakeDraggable<ItemPetSyringe>("Syringe", position, parent);
            syringe.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
            return syringe;
        }

        /// <summary>The pet food's looks (wrapped and open), added to the food data when it has none for them.</summary>
        private static void PetFoodLooks()
        {
            if (FoodManager.Instance == null)
            {
                HolidayAreas.RegisterCottonCandyFood(HolidayAreas.Art("CottonCandy", 3, 1f, 2f));
            }
            List<FoodManager.FoodItemData> data = (List<FoodManager.FoodItemData>)FoodManager.Instance.Get("foodItemData");
            foreach (FoodItemTypes type in new[] { FoodItemTypes.PetFoodWrapped, FoodItemTypes.PetFoodUnWrapped })
            {
                if (data.FindIndex(d => d.foodType == type) >= 0) continue;
                List<FoodManager.BaseFoodSVGData> svgs = new List<FoodManager.BaseFoodSVGData>
                {
                    new FoodManager.BaseFoodSVGData { id = 0, foodSVG = SVGAsset.CreatePlaceholder(type.ToString(), 1f, 1f), foodColor = Color.white, rotationConfig = new List<ItemRotationConfig>() },
                };
                data.Add(new FoodManager.FoodItemData { foodType = type, foodSVGs = svgs });
            }
        }

        /// <summary>
        /// A pet's mouth and wear places as the pet prefab holds them (PetsAreas.Pet calls this): the mouth a box
        /// on the "Area" layer at the mouth attach point (0.8 right of the feet, 1 up) that takes pet food, toys
        /// and food bowls, with the pet's visual and the point on the floor an emptied holder drops to; the poop
        /// hole behind; the hat place (its hat attach point), the glasses place and the necklace place (its neck
        /// attach point).
        /// </summary>
        public static void PetMouthAndWearPlaces(ItemPet pet)
        {
            Vector3 feet = pet.transform.position;
            PetVisual visual = pet.PetVisual;
            List<ActionArea> owned = (List<ActionArea>)pet.Get("ownedAreas");
            ActionAreaPetMouth mouth = (ActionAreaPetMouth)pet.Get("petMouth");
            Transform mouthPoint = (Transform)visual.Get("mouthAttachPointTransform");
            mouthPoint.position = feet + PetMouthLocal;
            mouth.transform.position = feet + PetMouthLocal;
            mouth.gameObject.layer = LayerMask.NameToLayer("Area");
            mouth.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            // (and a drinkable bottle held at it: the pet drinks, its drink effect in the bottle's colour)
            CorePurposes.AcceptTypes(mouth, typeof(ItemPetFood), typeof(ItemPetToy), typeof(ItemPetFoodBowl), typeof(ItemDrinkableBottle));
            mouth.Set("petVisual", visual).Set("parentPet", pet).Set("slotAttachPoint", mouthPoint)
                .Set("floorPoint", pet.gameObject.Child("FloorPoint").transform)
                .Set("eatEffect", PetsAreas.Effect(mouth.gameObject, "EatEffect")).Set("drinkEffect", PetsAreas.Effect(mouth.gameObject, "DrinkEffect"));
            ((Transform)pet.Get("poopHole")).position = feet + new Vector3(-0.8f, 0.3f, 0f);
            owned.Add(mouth);

            Transform hatPoint = (Transform)visual.Get("hatAttachPointTransform");
            Transform glassesPoint = (Transform)visual.Get("glassAttachPointTransform");
            Transform neckPoint = (Transform)visual.Get("neckAttachPointTransform");
            hatPoint.position = feet + PetHatLocal;
            glassesPoint.position = feet + PetGlassesLocal;
            neckPoint.position = feet + PetNecklaceLocal;
            ActionAreaPetHat hat = Area<ActionAreaPetHat>(hatPoint.gameObject, "PetHatArea", Vector3.zero, new Vector2(1f, 0.6f)).Set("slotAttachPoint", hatPoint);
            CorePurposes.AcceptTypes(hat, typeof(ItemHat));
            ActionAreaPetGlasses glasses = Area<ActionAreaPetGlasses>(glassesPoint.gameObject, "PetGlassesArea", Vector3.zero, new Vector2(0.6f, 0.4f)).Set("slotAttachPoint", glassesPoint);
            CorePurposes.AcceptTypes(glasses, typeof(ItemGlasses));
            ActionAreaPetNecklace necklace = Area<ActionAreaPetNecklace>(neckPoint.gameObject, "PetNecklaceArea", Vector3.zero, new Vector2(0.6f, 0.3f)).Set("slotAttachPoint", neckPoint);
            CorePurposes.AcceptTypes(necklace, typeof(ItemPetNecklace));
            pet.Set("hatArea", hat);
            visual.Set("necklace", necklace);
            owned.Add(hat);
            owned.Add(glasses);
            owned.Add(necklace);
        }

        /// <summary>
        /// The wear points' heights, which come from the species' art when a pet's look is set (the store's pet
        /// has no species set); the necklaces' art list gets one look when it has none.
        /// </summary>
        private static void PetWearHeights()
        {
            PetVisualManager.GetSVG((ItemPetType)0).Set("hatOffset", PetHatLocal.y).Set("glassesOffset", PetGlassesLocal.y).Set("neckOffset", PetNecklaceLocal.y);
            if (PetVisualManager.Instance.PetNecklaces.Count == 0)
            {
                PetVisualManager.Instance.PetNecklaces.Add(SVGAsset.CreatePlaceholder("PetNecklace0", 0.8f, 0.4f));
            }
        }

        /// <summary>A wool ball: its ball art in a container that sways, and the holder above it that takes a pet.</summary>
        public static ItemPetWoolBall MakeWoolBall(GameObject parent, Vector3 position)
        {
            ItemPetWoolBall ball = MakeDraggable<ItemPetWoolBall>("WoolBall", position, parent);
            GameObject container = ball.gameObject.Child("Container");
            GameObject art = container.Child("BallArt");
            art.AddComponent<SVGRenderer>().vectorGraphics = SVGAsset.CreatePlaceholder("WoolBall", 0.8f, 0.8f);
            ActionAreaAttachSlot holder = Area<ActionAreaAttachSlot>(container, "PetHolder", new Vector3(0f, 0.6f, 0f), new Vector2(1.2f, 1f));
            CorePurposes.AcceptTypes(holder, typeof(ItemPet));
            holder.Set("slotAttachPoint", holder.transform);
            ((List<ActionArea>)ball.Get("ownedAreas")).Add(holder);
            ball.Set("horizontalContainer", container.transform).Set("ballSVG", art.transform).Set("petHolder", holder);
            return ball;
        }

        /// <summary>A food bowl: its food place (takes pet food) and the food art shown while food is in it.</summary>
        public static ItemPetFoodBowl MakeFoodBowl(GameObject parent, Vector3 position)
        {
            ItemPetFoodBowl bowl = MakeDraggable<ItemPetFoodBowl>("FoodBowl", position, parent);
            SVGRenderer foodArt = bowl.gameObject.Child("BowlFood", new Vector3(0f, 0.2f, 0f)).AddComponent<SVGRenderer>();
            foodArt.vectorGraphics = SVGAsset.CreatePlaceholder("BowlFood", 0.8f, 0.3f);
            foodArt.gameObject.SetActive(false);
            ActionAreaAttachSlot foodArea = Area<ActionAreaAttachSlot>(bowl.gameObject, "FoodArea", new Vector3(0f, 0.3f, 0f), new Vector2(1f, 0.6f));
            CorePurposes.AcceptTypes(foodArea, typeof(ItemPetFood));
            foodArea.Set("slotAttachPoint", foodArea.transform);
            ((List<ActionArea>)bowl.Get("ownedAreas")).Add(foodArea);
            bowl.Set("foodSVG", foodArt).Set("foodArea", foodArea);
            return bowl;
        }

        /// <summary>A pet carrier: its door (the small door animation with its open and closed boxes) and the slot inside that takes a pet.</summary>
        public static ItemPetCarrier MakePetCarrier(GameObject parent, Vector3 position)
        {
            ItemPetCarrier carrier = MakeDraggable<ItemPetCarrier>("PetCarrier", position, parent);
            carrier.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.6f);
            carrier.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.2f);
            GameObject doorObject = carrier.gameObject.Child("Door", new Vector3(0.8f, 0.3f, 0f));
            PetShopSmallDoorAnimation door = TownEditor.Serialize(doorObject.AddComponent<PetShopSmallDoorAnimation>());
            PetCarrierSlot slot = Area<PetCarrierSlot>(carrier.gameObject, "CarrierSlot", new Vector3(0f, 0.3f, 0f), new Vector2(1.4f, 1f));
            CorePurposes.AcceptTypes(slot, typeof(ItemPet));
            slot.Set("slotAttachPoint", slot.transform).Set("door", door);
            door.Set("openCollider", doorObject.Child("OpenCollider")).Set("closedCollider", doorObject.Child("ClosedCollider"))
                .Set("openAnimation", Animator(doorObject, "DoorOpen")).Set("closedAnimation", Animator(doorObject, "DoorClosed"))
                .Set("areaToDisable", slot);
            ((List<ActionArea>)carrier.Get("ownedAreas")).Add(slot);
            carrier.Set("door", doorObject);
            return carrier;
        }

        /// <summary>
        /// A medicine bag: its back, front and lid art (the lid sorted between them), the lid (a door mechanism,
        /// closed) and the inside, which holds a syringe and shows only while the lid is open.
        /// </summary>
        public static ItemPetMedicineBag MakeMedicineBag(GameObject parent, Vector3 position)
        {
            ItemPetMedicineBag bag = MakeDraggable<ItemPetMedicineBag>("MedicineBag", position, parent);
            GameObject go = bag.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.6f);
            go.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.2f);
            SVGRenderer back = go.Child("Back").AddComponent<SVGRenderer>();
            SVGRenderer front = go.Child("Front").AddComponent<SVGRenderer>();
            SVGRenderer lit = go.Child("Lid").AddComponent<SVGRenderer>();
            back.sortingOrder = 1;
            front.sortingOrder = 3;
            lit.sortingOrder = 4;
            lit.gameObject.AddComponent<SortedRendererData>().BaseSortingOrder = 4;
            GameObject insideObject = go.Child("Inside", new Vector3(0f, 0.25f, 0f));
            insideObject.layer = LayerMask.NameToLayer("Area");
            insideObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.5f);
            ActionAreaAttach inside = TownEditor.Serialize(insideObject.AddComponent<ItemPetShopToggleableBag>());
            CorePurposes.AcceptTypes(inside, typeof(ItemPetSyringe), typeof(ItemPetThermometer));
            DoorMechanism lid = TownEditor.Serialize(lit.gameObject.AddComponent<DoorMechanism>())
                .Set("disabledAreasWhenClosed", new ActionArea[] { inside }).Set("isHideItemsWhenClosed", true);
            bag.Set("ownedAreas", new List<ActionArea> { inside }).Set("doorMechanism", lid).Set("backRenderer", back).Set("frontRenderer", front)
                .Set("litRenderer", lit).Set("src", go.GetComponent<SortedRendererController>());
            ((List<Component>)bag.Get("initializeableComponents")).Add(lid);

            return bag;
        }
    }
}
