// Host: the Mall pet store's other tools, beside the pet, its food and its brush (MallAreas.PlacePetStore):
// a wrapped packet of pet food (a tap opens it), a food bowl (food dropped in shows in it; the bowl carried to
// the pet's mouth is emptied), the pet's hat, glasses and necklace places, a toy bone and a thermometer the pet
// holds in its mouth, a wool ball the pet plays with, a comb (a second grooming tool), a bubble blower, a hair
// dryer, a pet carrier with its door, a medicine bag with its lid and a syringe inside, and a shovel that scoops
// the pet's poop and drops it into the poop bin ("PoopLinker").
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
        /// <summary>Pet store tools (world points; none within a unit of the pet, its food, its brush or their drags).</summary>
        public static readonly Vector3 WrappedPetFoodPosition = new Vector3(-1.5f, -3.9f, 0f);
        public static readonly Vector3 BubbleBlowerPosition = new Vector3(-4.5f, -3.5f, 0f);
        public static readonly Vector3 HairDryerPosition = new Vector3(0f, 3f, 0f);
        public static readonly Vector3 PetCombPosition = new Vector3(2f, 3f, 0f);
        public static readonly Vector3 ThermometerPosition = new Vector3(4f, 3f, 0f);
        public static readonly Vector3 MedicineBagPosition = new Vector3(1.5f, -3.3f, 0f);
        public static readonly Vector3 FoodBowlPosition = new Vector3(-2f, 1f, 0f);
        public static readonly Vector3 PetToyPosition = new Vector3(2f, 1f, 0f);
        public static readonly Vector3 WoolBallPosition = new Vector3(4f, 1f, 0f);
        public static readonly Vector3 PetCarrierPosition = new Vector3(4f, -1.5f, 0f);
        public static readonly Vector3 ShovelPosition = new Vector3(-4f, -1.5f, 0f);
        public static readonly Vector3 PoopBinPosition = new Vector3(-2f, -0.3f, 0f);
        public static readonly Vector3 PetHatPosition = new Vector3(-1f, 4.2f, 0f);
        public static readonly Vector3 PetGlassesPosition = new Vector3(1f, 4.2f, 0f);
        public static readonly Vector3 PetNecklacePosition = new Vector3(3f, 4.2f, 0f);
        /// <summary>The pet's own places for them (world, the pet standing at StorePetPosition).</summary>
        public static readonly Vector3 PetHatLocal = new Vector3(-0.3f, 1.8f, 0f);
        public static readonly Vector3 PetGlassesLocal = new Vector3(-0.5f, 1.1f, 0f);
        public static readonly Vector3 PetNecklaceLocal = new Vector3(-0.2f, 0.4f, 0f);

        /// <summary>Pet store: the wrapped pet food tapped: its packet opens (its food type becomes unwrapped pet food).</summary>
        public const string UnwrapPetFoodLines = "touch 798 173\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the bubble blower tapped: its bubbles play until the next tap.</summary>
        public const string BubbleBlowerLines = "touch 474 162\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the hair dryer carried 1 right and held: it blows (effect, its sound) until let go.</summary>
        public const string HairDryerLines = "touch 960 864\nwait 0.1\nmove 1014 864\nwait 0.1\nmove 1068 864\nwait 0.5\nrelease\nwait 1";
        /// <summary>Pet store: the comb carried over the pet: the pet is groomed as by the brush.</summary>
        public const string PetCombLines = "touch 1176 864\nwait 0.1\nmove 1068 600\nwait 0.1\nmove 960 324\nwait 0.5\nrelease\nwait 1";
        /// <summary>Pet store: the thermometer carried into the pet's mouth: the pet holds it and it runs its animation.</summary>
        public const string ThermometerLines = "touch 1392 864\nwait 0.1\nmove 1220 650\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the toy bone carried into the pet's mouth: the pet holds it.</summary>
        public const string PetToyLines = "touch 1176 648\nwait 0.1\nmove 1110 540\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet dropped on the wool ball: it holds the ball and the ball sways.</summary>
        public const string WoolBallLines = "touch 960 324\nwait 0.1\nmove 1176 500\nwait 0.1\nmove 1392 670\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet dropped into the carrier: the door opens, shuts, and the pet sits inside without its hat.</summary>
        public const string PetCarrierLines = "touch 960 324\nwait 0.1\nmove 1176 340\nwait 0.1\nmove 1392 378\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the medicine bag tapped: its lid opens and the syringe inside shows.</summary>
        public const string MedicineBagLines = "touch 1122 151\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the bag is open): the syringe taken out of the bag and put down 1.8 higher.</summary>
        public const string SyringeLines = "touch 1122 211\nwait 0.1\nmove 1122 300\nwait 0.1\nmove 1122 410\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the syringe is out): the syringe put back into the open bag: the bag's inside takes it with its pack sound.</summary>
        public const string SyringeBackLines = "touch 1122 410\nwait 0.1\nmove 1122 300\nwait 0.1\nmove 1122 211\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the pet has pooped): the poop tapped: it fades away and goes back to the pool.</summary>
        public const string PoopTapLines = "touch 874 356\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet food carried into the bowl: the bowl shows its food and closes its food place.</summary>
        public const string FoodBowlLines = "touch 636 216\nwait 0.1\nmove 700 400\nwait 0.1\nmove 744 670\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the food is in the bowl): the bowl carried to the pet's mouth: the pet eats the bowl's food and the bowl drops to the floor.</summary>
        public const string BowlToMouthLines = "touch 744 626\nwait 0.1\nmove 900 500\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 3";
        /// <summary>Pet store: the hat put on the pet's head.</summary>
        public const string PetHatLines = "touch 852 1015\nwait 0.1\nmove 880 800\nwait 0.1\nmove 906 529\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the glasses put on the pet's eyes.</summary>
        public const string PetGlassesLines = "touch 1068 1015\nwait 0.1\nmove 1000 800\nwait 0.1\nmove 906 450\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the necklace put round the pet's neck.</summary>
        public const string PetNecklaceLines = "touch 1284 1004\nwait 0.1\nmove 1100 700\nwait 0.1\nmove 938 378\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the pet has pooped): the shovel held over the poop scoops it, then over the poop bin (-2, -0.3) drops it in, and goes back to its place.</summary>
        public const string ShovelLines = "touch 528 378\nwait 0.1\nmove 670 367\nwait 0.1\nmove 809 356\nwait 0.3\nmove 750 430\nwait 0.1\nmove 679 508\nwait 0.3\nmove 600 450\nwait 0.1\nmove 528 378\nwait 0.1\nrelease\nwait 1";

        /// <summary>
        /// The pet store's tools beside the pet, its food and its brush; the pet's mouth also takes toys and
        /// bowls, and the pet gets its hat, glasses and necklace places.
        /// </summary>
        public static void PlacePetStoreTools(LocalSceneManager manager, GameObject place, List<ObjectInitializer> initializers, ItemPet pet)
        {
            int store = (int)Games.Mall + (int)MallScenes.PetStore;
            List<ActionArea> sceneAreas = (List<ActionArea>)manager.Get("ownedAreas");
            CorePurposes.AcceptTypes((ActionArea)pet.Get("petMouth"), typeof(ItemPetFood), typeof(ItemPetToy), typeof(ItemPetFoodBowl));
            PetFoodLooks();
            Resources.Register(AnimalPurposes.PartsPath, AnimalPurposes.Parts().Manager);
            PetWearPlaces(pet);

            List<ItemDraggable> items = new List<ItemDraggable>();
            ItemPetFood wrapped = MakeDraggable<ItemPetFood>("WrappedPetFood", WrappedPetFoodPosition, place);
            wrapped.ItemId = store + (int)MallPetStoreItems.PetFood;
            SVGRenderer wrappedArt = wrapped.gameObject.Child("FoodArt").AddComponent<SVGRenderer>();
            wrappedArt.vectorGraphics = SVGAsset.CreatePlaceholder("PetFoodWrapped", 1f, 1f);
            wrapped.Set("visual", wrappedArt);
            wrapped.SetFoodType(FoodItemTypes.PetFoodWrapped);
            items.Add(wrapped);

            MallPetStoreBubbleBlower blower = MakeDraggable<MallPetStoreBubbleBlower>("BubbleBlower", BubbleBlowerPosition, place);
            blower.ItemId = store + (int)MallPetStoreItems.BubbleBlower;
            blower.Set("particle", PetsAreas.Effect(blower.gameObject, "Bubbles"));
            items.Add(blower);

            MallPetStoreHairDryer dryer = MakeDraggable<MallPetStoreHairDryer>("HairDryer", HairDryerPosition, place);
            dryer.ItemId = store + (int)MallPetStoreItems.PetHairDryer;
            dryer.Set("particle", PetsAreas.Effect(dryer.gameObject, "HairDryerAir"));
            items.Add(dryer);

            ItemPetStoreTools comb = MakeDraggable<ItemPetStoreTools>("PetComb", PetCombPosition, place);
            comb.ItemId = store + (int)MallPetStoreItems.PetComb;
            comb.Set("effect", PetsAreas.Effect(comb.gameObject, "CombEffect"));
            items.Add(comb);

            ItemPetThermometer thermometer = MakeDraggable<ItemPetThermometer>("Thermometer", ThermometerPosition, place);
            thermometer.ItemId = store + (int)MallPetStoreItems.PetToyThermometer;
            StreetSVGAnimator reading = Animator(thermometer.gameObject, "ThermometerReading");
            reading.loops = -1;
            reading.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
            thermometer.Set("mouthAttachPoint", thermometer.gameObject.Child("MouthPoint", new Vector3(-0.4f, 0f, 0f)).transform).Set("animator", reading);
            items.Add(thermometer);

            ItemPetToy bone = MakeDraggable<ItemPetToy>("ToyBone", PetToyPosition, place);
            bone.ItemId = store + (int)MallPetStoreItems.PetToyBone;
            bone.Set("mouthAttachPoint", bone.gameObject.Child("MouthPoint", new Vector3(0f, 0.2f, 0f)).transform);
            items.Add(bone);

            items.Add(MakeWoolBall(place, WoolBallPosition, store));
            items.Add(MakeFoodBowl(place, FoodBowlPosition, store));
            items.Add(MakePetCarrier(place, PetCarrierPosition, store));
            items.Add(MakeMedicineBag(place, MedicineBagPosition, store));

            ItemPetShopShovel shovel = MakeDraggable<ItemPetShopShovel>("PoopShovel", ShovelPosition, place);
            shovel.ItemId = store + (int)MallPetStoreItems.PetPoopShovel;
            // The shovel's blade (0.6 right of the grip) looks for poop; it holds one in its slot there.
            Transform blade = shovel.gameObject.Child("Blade", new Vector3(0.6f, 0f, 0f)).transform;
            ActionAreaAttachSlot poopSlot = Area<ActionAreaAttachSlot>(blade.gameObject, "PoopSlot", Vector3.zero, new Vector2(0.5f, 0.5f));
            CorePurposes.AcceptTypes(poopSlot, typeof(ItemPetPoop));
            poopSlot.Set("slotAttachPoint", blade);
            ((List<ActionArea>)shovel.Get("ownedAreas")).Add(poopSlot);
            shovel.Set("raycastTransform", blade).Set("poopSlot", poopSlot);
            items.Add(shovel);
            // The poop bin: the area the shovel empties into, by its name.
            ActionAreaAttach bin = Area<ActionAreaAttach>(place, "PoopLinker", PoopBinPosition, new Vector2(1f, 0.8f));
            // It takes poop, and the shovel over it (so the shovel's hover reaches it).
            CorePurposes.AcceptTypes(bin, typeof(ItemPetPoop), typeof(ItemPetShopShovel));
            sceneAreas.Add(bin);

            items.Add(AnimalPurposes.Hat(place, "PetHat", PetHatPosition, null, 0));
            items.Add(CorePurposes.Item<ItemGlasses>(place, "PetGlasses", PetGlassesPosition, null, (go, g) =>
                g.Set("glassSVG", go.Child("GlassesArt").AddComponent<SVGRenderer>()).Set("glassType", 0)));
            ItemPetNecklace necklace = MakeDraggable<ItemPetNecklace>("PetNecklace", PetNecklacePosition, place);
            necklace.ItemId = store + (int)MallPetStoreItems.PetNecklace;
            necklace.Set("necklaceSVG", necklace.gameObject.Child("NecklaceArt").AddComponent<SVGRenderer>());
            items.Add(necklace);

            foreach (ItemDraggable item in items) initializers.Add(item);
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
        /// The pet's hat place (its hat attach point), glasses place and necklace place (its neck attach point),
        /// as the pet prefab holds them; the necklaces' art list gets one look when it has none.
        /// </summary>
        private static void PetWearPlaces(ItemPet pet)
        {
            PetVisual visual = pet.PetVisual;
            Vector3 feet = pet.transform.position;
            Transform hatPoint = (Transform)visual.Get("hatAttachPointTransform");
            Transform glassesPoint = (Transform)visual.Get("glassAttachPointTransform");
            Transform neckPoint = (Transform)visual.Get("neckAttachPointTransform");
            hatPoint.position = feet + PetHatLocal;
            glassesPoint.position = feet + PetGlassesLocal;
            neckPoint.position = feet + PetNecklaceLocal;
            // The points' heights come from the species' art when the pet's look is set (the store's pet has no species set).
            PetVisualManager.GetSVG(visual.GetPetType()).Set("hatOffset", PetHatLocal.y).Set("glassesOffset", PetGlassesLocal.y).Set("neckOffset", PetNecklaceLocal.y);
            ActionAreaPetHat hat = Area<ActionAreaPetHat>(hatPoint.gameObject, "PetHatArea", Vector3.zero, new Vector2(1f, 0.6f)).Set("slotAttachPoint", hatPoint);
            CorePurposes.AcceptTypes(hat, typeof(ItemHat));
            ActionAreaPetGlasses glasses = Area<ActionAreaPetGlasses>(glassesPoint.gameObject, "PetGlassesArea", Vector3.zero, new Vector2(0.6f, 0.4f)).Set("slotAttachPoint", glassesPoint);
            CorePurposes.AcceptTypes(glasses, typeof(ItemGlasses));
            ActionAreaPetNecklace necklace = Area<ActionAreaPetNecklace>(neckPoint.gameObject, "PetNecklaceArea", Vector3.zero, new Vector2(0.6f, 0.3f)).Set("slotAttachPoint", neckPoint);
            CorePurposes.AcceptTypes(necklace, typeof(ItemPetNecklace));
            pet.Set("hatArea", hat);
            visual.Set("necklace", necklace);
            List<ActionArea> owned = (List<ActionArea>)pet.Get("ownedAreas");
            owned.Add(hat);
            owned.Add(glasses);
            owned.Add(necklace);
            if (PetVisualManager.Instance.PetNecklaces.Count == 0)
            {
                PetVisualManager.Instance.PetNecklaces.Add(SVGAsset.CreatePlaceholder("PetNecklace0", 0.8f, 0.4f));
            }
        }

        /// <summary>A wool ball: its ball art in a container that sways, and the holder above it that takes a pet.</summary>
        public static ItemPetWoolBall MakeWoolBall(GameObject parent, Vector3 position, int store)
        {
            ItemPetWoolBall ball = MakeDraggable<ItemPetWoolBall>("WoolBall", position, parent);
            ball.ItemId = store + (int)MallPetStoreItems.WoolBall;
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
        public static ItemPetFoodBowl MakeFoodBowl(GameObject parent, Vector3 position, int store)
        {
            ItemPetFoodBowl bowl = MakeDraggable<ItemPetFoodBowl>("FoodBowl", position, parent);
            bowl.ItemId = store + (int)MallPetStoreItems.PetFoodBowlBlue;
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
        public static ItemPetCarrier MakePetCarrier(GameObject parent, Vector3 position, int store)
        {
            ItemPetCarrier carrier = MakeDraggable<ItemPetCarrier>("PetCarrier", position, parent);
            carrier.ItemId = store + (int)MallPetStoreItems.PetCarrier;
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
        public static ItemPetMedicineBag MakeMedicineBag(GameObject parent, Vector3 position, int store)
        {
            ItemPetMedicineBag bag = MakeDraggable<ItemPetMedicineBag>("MedicineBag", position, parent);
            bag.ItemId = store + (int)MallPetStoreItems.PetMedicineBag;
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

            ItemPetSyringe syringe = MakeDraggable<ItemPetSyringe>("Syringe", insideObject.transform.position, insideObject);
            syringe.ItemId = store + (int)MallPetStoreItems.PetSyringe;
            syringe.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
            return bag;
        }
    }
}
