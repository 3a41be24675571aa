// Host: the Mall items of the shopping mall (balloons), toy store, arcade, playground and hair salon as prefabs
// registered for their item ids (PetsAreas.Prefab), placed by the Mall default save data
// instead of being built in the scene, so one moved into an area comes back from the save on the next load.
// Items standing above a scene's floor (which ends at y -1) sit in a stand: a static area on the "Area" layer,
// owned by the scene, that takes only that kind of item where it stands.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static partial class MallAreas
    {
        /// <summary>Item ids (game + scene + item) of the items placed by the default save data.</summary>
        public const int BalloonId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.Balloon;
        public const int LetterCubeId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.LetterBox;
        /// <summary>The toy store's tube: the stacking tube (a red one) of the stacking tube stick.</summary>
        public const int TubeId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.StackingTubeRed;
        public const int StackingTubeStickId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.StackingTubeStick;
        public const int CoinId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.GameCoin;
        public const int TicketId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.GameTicket;
        public const int HammerId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.Hammer;
        public const int TumblerId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.Tumbler;
        public const int EggId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEgg01;
        public const int EggLidId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEggTop01;
        public const int DrumstickId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.Drumstick;
        public const int JigsawPieceId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.RedDinosaurJigSaw01;
        public const int ScissorsId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.HairScissors;
        public const int CombId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.HairComb;

        /// <summary>The prefabs of the items above, built with the areas' own builders.</summary>
        private static void RegisterSavedItems()
        {
            PetsAreas.Prefab(BalloonId, () => MakeBalloon(null, "Balloon", Vector3.zero, BalloonTypeEnum.Red, BalloonLevelEnum.Big));
            PetsAreas.Prefab(LetterCubeId, () => MakeLetterCube(null, ToyStoreLetterCube.LetterID.A, Vector3.zero));
            PetsAreas.Prefab(TubeId, () => MakeTube(null, Vector3.zero));
            PetsAreas.Prefab(StackingTubeStickId, () => MakeStackingTubeStick(null, Vector3.zero));
            PetsAreas.Prefab(CoinId, () => MakeDraggable<ItemDraggable>("Coin", Vector3.zero));
            PetsAreas.Prefab(TicketId, () => MakeTicket(null, Vector3.zero));
            PetsAreas.Prefab(HammerId, () => MakeHammer(null, Vector3.zero));
            PetsAreas.Prefab(TumblerId, () => MakeTumbler(null, Vector3.zero));
            PetsAreas.Prefab(EggId, () => MakeEgg(null, Vector3.zero, PetEggTypeEnum.Egg01));
            PetsAreas.Prefab(EggLidId, () => MakeEggLid(null, Vector3.zero, PetEggTypeEnum.Egg01));
            PetsAreas.Prefab(DrumstickId, () => MakeDraggable<MallPlayGroundDrumstickItem>("Drumstick", Vector3.zero));
            PetsAreas.Prefab(JigsawPieceId, () => MakeJigsawPiece(null, Vector3.zero, JigsawTypeEnum.RedDinosaur, 0));
            PetsAreas.Prefab(ScissorsId, () => MakeScissors(null, Vector3.zero));
            PetsAreas.Prefab(CombId, () => MakeComb(null, Vector3.zero));
        }

        /// <summary>A stand: a static area (owned by the scene) that holds the items of the types given where they stand.</summary>
        public static ActionAreaAttach MakeStand(GameObject place, string name, Vector3 position, Vector2 size, params System.Type[] types)
        {
            ActionAreaAttach stand = Area<ActionAreaAttach>(place, name, position, size);
            CorePurposes.AcceptTypes(stand, types);
            return stand;
        }

        /// <summary>
        /// Where a balloon holder's attach point lies (local): a big balloon's string end (its hand point) is 4 below
        /// it, and the table moves the balloon by the gap between its attach point and that end (0.5 lower to 0.1
        /// higher at random) from the holder's place: the balloon stands within 0.5 of where the holder is.
        /// </summary>
        public static readonly Vector3 BalloonHolderAttachLocal = new Vector3(0f, -3.8f, 0f);

        /// <summary>
        /// A balloon table (it holds big balloons by their string's end at its attach point; a big balloon takes no
        /// other area but a hand, the magic hat or a diving area). Its class is the assembly's own (internal):
        /// added by its type, as the editor does.
        /// </summary>
        public static ActionArea MakeBalloonTable(GameObject place, string name, Vector3 position, Vector2 size, Vector3 attachLocal)
        {
            GameObject tableObject = place.Child(name, position);
            tableObject.layer = LayerMask.NameToLayer("Area");
            tableObject.AddComponent<BoxCollider2D>().size = size;
            ActionArea table = TownEditor.Serialize((ActionArea)tableObject.AddComponent(typeof(MallFloor4BalloonItem).Assembly.GetType("DRATEREX.Town.Mall.Floor4BalloonTableArea")));
            CorePurposes.AcceptTypes(table, typeof(MallFloor4BalloonItem));
            table.Set("attachPoint", tableObject.Child("AttachPoint", attachLocal).transform).Set("isLeft", true);
            return table;
        }

        /// <summary>The toy store's tube (a stacking tube): its sorting group is off while it sits in the tube holder.</summary>
        public static ToyStoreTubeItem MakeTube(GameObject parent, Vector3 position)
        {
            ToyStoreTubeItem tube = MakeDraggable<ToyStoreTubeItem>("Tube", position, parent);
            tube.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
            return tube;
        }

        /// <summary>The packed stacking tube stick (packed and unpacked art).</summary>
        public static StackingTubeStick MakeStackingTubeStick(GameObject parent, Vector3 position)
        {
            StackingTubeStick stick = MakeDraggable<StackingTubeStick>("StackingTubeStick", position, parent);
            stick.Set("packedRender", stick.gameObject.Child("Packed").AddComponent<SVGImporter.SVGRenderer>())
                .Set("unpackedRender", stick.gameObject.Child("Unpacked").AddComponent<SVGImporter.SVGRenderer>());
            return stick;
        }

        /// <summary>The hair salon's scissors: a hair cutter with its two blades.</summary>
        public static ShoppingMallHairSalonScissors MakeScissors(GameObject parent, Vector3 position)
        {
            ShoppingMallHairSalonScissors scissors = MakeDraggable<ShoppingMallHairSalonScissors>("Scissors", position, parent);
            return scissors.Set("leftSide", scissors.gameObject.Child("LeftBlade").transform).Set("rightSide", scissors.gameObject.Child("RightBlade").transform);
        }

        /// <summary>The hair salon's comb with its comb effect.</summary>
        public static ShoppingMallHairSalonComb MakeComb(GameObject parent, Vector3 position)
        {
            ShoppingMallHairSalonComb comb = MakeDraggable<ShoppingMallHairSalonComb>("Comb", position, parent);
            return comb.Set("effect", TownEditor.Effect(comb.gameObject, "CombEffect", TownEditor.Sorting(comb)));
        }

        // Round eight (mall8): the cinema's cotton candy machine, the arcade timer's number display and progress bar.

        /// <summary>Cinema: the cotton candy machine (its candy area; its switch 1.6 above it), between the popcorn machine and the seat.</summary>
        public static Vector3 CottonCandyMachinePosition { get { return new Vector3(1f, 1f, 0f); } }
        public static readonly Vector3 CottonSwitchLocal = new Vector3(0f, 1.6f, 0f);
        /// <summary>Static id of the cotton candy machine.</summary>
        public const string CottonCandyMachineId = "S-COTTONMACH";
        /// <summary>The cotton (item 20602) the machine spins onto a candy stick: two lie in its pool (off screen).</summary>
        public const int CottonId = (int)Games.Mall + (int)MallScenes.Cinema + (int)MallCinemaItems.CottonHead;
        public const int CottonsInPool = 2;
        /// <summary>Where the cotton sits on the candy stick (local to the stick).</summary>
        public static readonly Vector3 CottonSlotLocal = new Vector3(0f, 0.6f, 0f);

        /// <summary>A cotton: its art is its first child (the machine grows it from nothing).</summary>
        public static ItemDraggable MakeCotton(GameObject parent, Vector3 position)
        {
            ItemDraggable cotton = MakeDraggable<ItemDraggable>("Cotton", position, parent);
            GameObject art = cotton.gameObject.Child("CottonArt");
            art.AddComponent<SVGImporter.SVGRenderer>().vectorGraphics = SVGImporter.SVGAsset.CreatePlaceholder("Cotton", 1f, 1f);
            art.transform.SetAsFirstSibling();
            return cotton;
        }

        /// <summary>The candy stick's slot on its top: it takes a cotton (by its item id).</summary>
        private static void AddCottonSlot(ItemDraggable stick)
        {
            ActionAreaAttachSlot slot = Area<ActionAreaAttachSlot>(stick.gameObject, "CottonSlot", CottonSlotLocal, new Vector2(1f, 0.8f));
            CorePurposes.AcceptIds(slot, new List<ItemDraggable> { Resources.Load<GameObject>(TownPrefabs.ItemPath(CottonId)).GetComponent<ItemDraggable>() });
            List<ActionArea> owned = (List<ActionArea>)stick.Get("ownedAreas");
            if (owned == null)
            {
                owned = new List<ActionArea>();
                stick.Set("ownedAreas", owned);
            }
            owned.Add(slot);
        }

        /// <summary>
        /// The cotton candy machine: a switch (a touch box) turns it on and off (its particle, its machine and rotor
        /// animations, its sound); while on, its candy area takes a candy stick held over it, and fills the stick's
        /// empty slot with a cotton from its pool (off screen; the scene owns it, so the cottons are saved). Its
        /// board lights blink in two groups.
        /// </summary>
        public static CinemaCottonCandyMachine MakeCottonCandyMachine(GameObject parent, Vector3 position, out ActionAreaAttach pool)
        {
            GameObject go = parent.Child("CottonCandyMachine");
            go.transform.position = position;
            CinemaCottonCandyMachine machine = go.AddComponent<CinemaCottonCandyMachine>();
            machine.Set("initializeableComponents", new List<Component>()).Set("childInitializers", new List<ObjectInitializer>())
                .Set("ownedAreas", new List<ActionArea>());
            DPRaycastReceiver button = TownEditor.Touchable(go.Child("Switch", CottonSwitchLocal), new Vector2(1f, 0.8f));
            ActionAreaAttach candyArea = Area<ActionAreaAttach>(go, "CandyArea", Vector3.zero, new Vector2(1.5f, 1.2f));
            CorePurposes.AcceptTypes(candyArea, typeof(DRATEREX.Town.Cinema.CinemaCottonCandy));
            pool = Area<ActionAreaAttach>(go, "CottonPool", new Vector3(30f, 0f, 0f), new Vector2(2.4f, 1f));
            pool.GetComponent<BoxCollider2D>().offset = new Vector2(0.4f, 0f);
            GameObject particleObject = go.Child("CottonParticle");
            particleObject.AddComponent<ParticleSystem>();
            DRATEREX.Town.Street.SimpleParticlePlayer player = TownEditor.Serialize(particleObject.AddComponent<DRATEREX.Town.Street.SimpleParticlePlayer>());
            DRATEREX.Town.Street.StreeToggleParticle particle = go.AddComponent<DRATEREX.Town.Street.StreeToggleParticle>()
                .Set("soundName", string.Empty).Set("particleWater", player);
            SVGImporter.SVGRenderer[] lights1 = { go.Child("BoardLight1a").AddComponent<SVGImporter.SVGRenderer>(), go.Child("BoardLight1b").AddComponent<SVGImporter.SVGRenderer>() };
            SVGImporter.SVGRenderer[] lights2 = { go.Child("BoardLight2a").AddComponent<SVGImporter.SVGRenderer>(), go.Child("BoardLight2b").AddComponent<SVGImporter.SVGRenderer>() };
            machine.Set("button", button).Set("animator", CorePurposes.Animator(go.Child("MachineArt"), "CottonCandyMachine"))
                .Set("animatorRotor", CorePurposes.Animator(go.Child("Rotor"), "CottonCandyRotor"))
                .Set("createCandyArea", candyArea).Set("candyAreaCollider", candyArea.GetComponent<Collider2D>())
                .Set("particle", particle).Set("cottonPool", pool).Set("boardLight1", lights1).Set("boardLight2", lights2);
            ((List<Component>)machine.Get("initializeableComponents")).Add(player);
            ((List<ActionArea>)machine.Get("ownedAreas")).Add(candyArea);
            return machine;
        }

        /// <summary>
        /// The arcade timer's displays: two digit renderers showing the seconds left (ten placeholder digits) and a
        /// progress bar whose front shrinks over the round, above the machine.
        /// </summary>
        public static void AddTimerDisplays(MallArcadeTimer timer, GameObject machineObject)
        {
            GameObject display = machineObject.Child("NumberDisplay", new Vector3(2f, 3f, 0f));
            List<SVGImporter.SVGAsset> digits = new List<SVGImporter.SVGAsset>();
            for (int i = 0; i < 10; i++) digits.Add(SVGImporter.SVGAsset.CreatePlaceholder("Digit" + i));
            MallArcadeNumberController numbers = display.AddComponent<MallArcadeNumberController>()
                .Set("numbers", digits)
                .Set("leftNumber", display.Child("Left", new Vector3(-0.3f, 0f, 0f)).AddComponent<SVGImporter.SVGRenderer>())
                .Set("rightNumber", display.Child("Right", new Vector3(0.3f, 0f, 0f)).AddComponent<SVGImporter.SVGRenderer>());
            GameObject bar = machineObject.Child("ProgressBar", new Vector3(2f, 2.5f, 0f));
            GameObject front = bar.Child("Front");
            front.AddComponent<SVGImporter.SVGRenderer>();
            MallArcadeProgressBar progress = bar.AddComponent<MallArcadeProgressBar>().Set("frontground", front.transform);
            timer.Set("numberController", numbers).Set("progressBar", progress);
        }

        // Round eight (mall8): the hair salon's electric shaver, hair spray and bottle spray.

        public const int ShaverId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.ElectricShaver;
        public const int HairSprayId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.HairSpray;
        public const int BottleSprayId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.BottleSpray;
        /// <summary>Hair salon: the hair spray's colour.</summary>
        public const AnimalHairColorType HairSprayColour = AnimalHairColorType.Blue;

        /// <summary>The electric shaver: its art shakes and its effect plays while it runs.</summary>
        public static ShoppingMallHairSalonShaver MakeShaver(GameObject parent, Vector3 position)
        {
            ShoppingMallHairSalonShaver shaver = MakeDraggable<ShoppingMallHairSalonShaver>("Shaver", position, parent);
            return shaver.Set("svg", shaver.gameObject.Child("ShaverArt").transform)
                .Set("effect", TownEditor.Effect(shaver.gameObject, "ShaverEffect", TownEditor.Sorting(shaver)));
        }

        /// <summary>The hair spray of a colour: its can (tilted while it sprays), the can's art (tinted by the colour) and its spray effect.</summary>
        public static ShoppingMallHairSpray MakeHairSpray(GameObject parent, Vector3 position, AnimalHairColorType colour)
        {
            ShoppingMallHairSpray spray = MakeDraggable<ShoppingMallHairSpray>("HairSpray", position, parent);
            GameObject body = spray.gameObject.Child("Body");
            SVGImporter.SVGRenderer art = body.AddComponent<SVGImporter.SVGRenderer>();
            art.vectorGraphics = SVGImporter.SVGAsset.CreatePlaceholder("HairSpray", 0.6f, 1f);
            return spray.Set("color", colour).Set("body", body.transform).Set("spraySVG", art)
                .Set("effect", TownEditor.Effect(body, "SprayEffect", TownEditor.Sorting(spray)));
        }

        /// <summary>The bottle spray: its effect plays when it is picked up.</summary>
        public static ShoppingMallBottleSpray MakeBottleSpray(GameObject parent, Vector3 position)
        {
            ShoppingMallBottleSpray bottle = MakeDraggable<ShoppingMallBottleSpray>("BottleSpray", position, parent);
            return bottle.Set("effect", TownEditor.Effect(bottle.gameObject, "BottleSprayEffect", TownEditor.Sorting(bottle)));
        }

        // Round eight (mall8): the shopping mall's pluche toy, the pet store's milk bottle.

        public const int PlucheToyId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.PlucheToy;
        /// <summary>Shopping mall: the pluche toy (a frog) on the floor right of the magic hat.</summary>
        public static Vector3 PlucheToyPosition { get { return new Vector3(4.3f, -3.5f, 0f); } }
        public const PlucheToyType PlucheToyKind = PlucheToyType.Frog;

        /// <summary>The pluche toys' looks, one placeholder a kind.</summary>
        public static PlucheToyManager BuildPlucheToyManager()
        {
            List<PlucheToyManager.PlucheSVG> looks = new List<PlucheToyManager.PlucheSVG>();
            foreach (PlucheToyType type in System.Enum.GetValues(typeof(PlucheToyType)))
            {
                looks.Add(new PlucheToyManager.PlucheSVG { plucheType = type, svg = SVGImporter.SVGAsset.CreatePlaceholder("Pluche" + type) });
            }
            return ScriptableObject.CreateInstance<PlucheToyManager>().Set("plucheSVGs", looks.ToArray());
        }

        /// <summary>A pluche toy: its look (of its kind, from the pluche toy manager) on its own renderer.</summary>
        public static ItemPlucheToy MakePlucheToy(GameObject parent, Vector3 position)
        {
            ItemPlucheToy toy = MakeDraggable<ItemPlucheToy>("PlucheToy", position, parent);
            return toy.Set("visual", toy.gameObject.Child("PlucheArt").AddComponent<SVGImporter.SVGRenderer>());
        }

        public static int MilkBottleId { get { return Id(MallScenes.PetStore, (int)MallPetStoreItems.PetMilkBottle); } }
        /// <summary>Pet store: the milk bottle on its stand at the top left.</summary>
        public static Vector3 MilkBottlePosition { get { return new Vector3(-3.5f, 3f, 0f); } }

        /// <summary>A milk bottle (a drinkable bottle): its model tips and its pour effect plays while it is dragged; held at a pet's mouth the pet drinks its colour.</summary>
        public static ItemDrinkableBottle MakeMilkBottle(GameObject parent, Vector3 position)
        {
            ItemDrinkableBottle bottle = MakeDraggable<ItemDrinkableBottle>("MilkBottle", position, parent);
            GameObject model = bottle.gameObject.Child("Model");
            model.AddComponent<SVGImporter.SVGRenderer>().vectorGraphics = SVGImporter.SVGAsset.CreatePlaceholder("MilkBottle", 0.5f, 1f);
            return bottle.Set("model", model.transform).Set("color", Color.white)
                .Set("particle", TownEditor.Effect(model, "Pour", TownEditor.Sorting(bottle)));
        }

        // Round eight (mall8): the playground's small dinosaurs (a walker in the egg, a flyer on the floor).

        /// <summary>The small dinosaurs' item ids: the walker is read as the first small dinosaur, the flyer as the second.</summary>
        public const int WalkerDinosaurId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.SmallDinosaur01;
        public const int FlyerDinosaurId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.SmallDinosaur02;
        /// <summary>Playground: the flyer on the floor below the tumbler (the walker sits in the egg).</summary>
        public static Vector3 FlyerDinosaurPosition { get { return new Vector3(0f, -3.5f, 0f); } }

        /// <summary>A small dinosaur: its art first (turned to face where it goes), its walk animation.</summary>
        private static T SmallDinosaur<T>(string name) where T : MallPlayGroundSmallDinosaurItem
        {
            T dinosaur = MakeDraggable<T>(name, Vector3.zero);
            GameObject art = dinosaur.gameObject.Child("DinosaurArt");
            art.transform.SetAsFirstSibling();
            return dinosaur.Set("walkAnimator", CorePurposes.Animator(art.Child("Walk"), name + "Walk"));
        }

        /// <summary>The walking small dinosaur: its body shows its standing look when it starts and when taken off an area.</summary>
        public static MallPlayGroundSmallWalkerDinosaurItem MakeWalkerDinosaur()
        {
            MallPlayGroundSmallWalkerDinosaurItem walker = SmallDinosaur<MallPlayGroundSmallWalkerDinosaurItem>("WalkerDinosaur");
            GameObject art = walker.transform.GetChild(0).gameObject;
            return walker.Set("bodyRenderer", art.Child("Body").AddComponent<SVGImporter.SVGRenderer>())
                .Set("bodyStandAsset", SVGImporter.SVGAsset.CreatePlaceholder("WalkerDinosaurStand"))
                .Set("idleAnimator", CorePurposes.Animator(art.Child("Idle"), "WalkerDinosaurIdle"));
        }

        /// <summary>The flying small dinosaur.</summary>
        public static MallPlayGroundSmallFlyerDinosaurItem MakeFlyerDinosaur()
        {
            return SmallDinosaur<MallPlayGroundSmallFlyerDinosaurItem>("FlyerDinosaur");
        }

        // Round eight (mall8): the pet store's pet bed.

        public static int PetBedId { get { return Id(MallScenes.PetStore, (int)MallPetStoreItems.PetBeds); } }

        /// <summary>A pet bed: its first owned area is the slot a pet lies in (a wrapped bed hides a sleeping pet's particles).</summary>
        public static PetBed MakePetBed(GameObject parent, Vector3 position)
        {
            PetBed bed = MakeDraggable<PetBed>("PetBed", position, parent);
            bed.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.6f);
            bed.gameObject.Child("BedArt").AddComponent<SVGImporter.SVGRenderer>().vectorGraphics = SVGImporter.SVGAsset.CreatePlaceholder("PetBed", 1.2f, 0.6f);
            ActionAreaAttachSlot slot = Area<ActionAreaAttachSlot>(bed.gameObject, "BedSlot", new Vector3(0f, 0.1f, 0f), new Vector2(1.2f, 0.8f));
            CorePurposes.AcceptTypes(slot, typeof(ItemPet));
            ((List<ActionArea>)bed.Get("ownedAreas")).Insert(0, slot);
            return bed;
        }
    }
}
