/*
 * Declares the town's scene identifiers, the item ids for each scene, shared item categories, and
 * platform, time, season, effect and object-state choices. Each enum starts at 0 or 1 as shown,
 * and that matters because an unset field or default(T) is 0. Several item enums reuse the same
 * names and numbers, so a bare number does not say which scene's item it is.
 */
namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Starts at 1, so an unset field, which is 0, matches no item, and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    public enum MallShoppingMallItems
    {
        WrappingPaper = 1,
        CameraPicture = 2,
        PlucheToy = 3,
        SodaCup = 4,
        Pallet = 5,
        Microphone = 6,
        Balloon = 7,
        Ukelele = 8,
        UkeleleBox = 9
    }

    /// <summary>
    /// Values run contiguously from 1 to 62, so the item count equals the highest value.
    /// </summary>
    public enum MallToyStoreItems
    {
        ToyStoreBasket = 1,
        Ship = 2,
        BabyPacifier = 3,
        BabyRattle = 4,
        BrickPink = 5,
        BrickRed = 6,
        BrickYellow = 7,
        BrickOrange = 8,
        BrickBlue = 9,
        BrickGreen = 10,
        BlockA = 11,
        BlockB = 12,
        BlockC = 13,
        ToyDuck = 14,
        ToyHippo = 15,
        ToyPig = 16,
        ToyFrog = 17,
        ToyElephant = 18,
        ToyBee = 19,
        ToyPenguin = 20,
        ToyBear = 21,
        ToyPuffer = 22,
        ToyFox = 23,
        RubberDucky = 24,
        Bongo = 25,
        Cello = 26,
        Glockenspiel = 27,
        Guitar = 28,
        Trumpet = 29,
        ToyCar = 30,
        GoldenViolin = 31,
        GoldenViolinPart = 32,
        GlockenspielStick = 33,
        ToyArrow = 34,
        ToyBow = 35,
        ToyRobot = 36,
        StackingTubeStick = 37,
        ToyCarBlue = 38,
        ToyCarRed = 39,
        ToyEggBall = 40,
        StackingTubeRed = 41,
        StackingTubeBlue = 42,
        StackingTubeGreen = 43,
        StackingTubeYellow = 44,
        Tennis = 45,
        ToyStoreBoxRosy = 46,
        ToyStoreBoxPink = 47,
        ToyStoreBoxGreen = 48,
        SmallHouse_01 = 49,
        SmallHouse_02 = 50,
        SmallHouse_03 = 51,
        SmallHouse_04 = 52,
        SmallHouse_05 = 53,
        SmallHouse_06 = 54,
        SmallTree = 55,
        BigToyBear = 56,
        ToySoldier = 57,
        ToyUFO = 58,
        LetterBox = 59,
        Cane = 60,
        Bouquet = 61,
        Scepter = 62
    }

    public enum ObjectState
    {
        Active = 0,
        InActive = 1,
        InActiveAndHiding = 2,
        // Other names the callers use for the same three states.
        Activated = Active, Default = Active, Visible = Active, ActiveAndVisible = Active,
        /// <summary>
        /// Because the aliases share values, Idle == Busy is true, a switch cannot list both Active
        /// and Default as cases, and ToString on 0 may return any of its names rather than Active.
        /// InActiveAndVisible equals InActive (1), not Active, and InActiveAndHiding (2) has no
        /// alias.
        /// </summary>
        Deactivated = InActive, Disabled = InActive, Hidden = InActive, Idle = InActive, Busy = InActive, InActiveAndVisible = InActive
    }

    /// <summary>
    /// The first three ids, Flower 1, Book 2 and Chair 3, are the same in the post office,
    /// restaurant and supermarket enums.
    /// </summary>
    public enum ParkItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        DuckFood = 4,
        PicknickBasket = 5,
        PizzaBox = 6,
        ItemFoodIcecreamCone = 7
    }

    /// <summary>
    /// These amusement park items start at 0, so an unset field reads as ParkFan rather than as no
    /// item.
    /// </summary>
    public enum PetsAmusementParkItems
    {
        ParkFan = 0,
        ParkIDCard01 = 1,
        ParkIDCard02 = 2,
        ParkIDCard03 = 3,
        ParkMap = 4,
        ParkTicket = 5,
        ParkPassport01 = 6,
        ParkPassport02 = 7,
        ParkPassport03 = 8,
        ParkPassport04 = 9,
        ParkPassport05 = 10
    }

    public enum PetsEnchantedCafeItems
    {
        HatchableEgg = 0,
        CafeCup = 1,
        CafePot = 2,
        CafeIcecreamCone = 3,
        CafeIcecreamBall = 4,
        CafeIcecreamAddOnFruit = 5
    }

    /// <summary>
    /// Values run contiguously from 0 to 40, giving 41 items, and an unset field is CrystalBall.
    /// </summary>
    public enum PetsFairytaleRideItems
    {
        CrystalBall = 0,
        MagicBone = 1,
        MagicPlant01 = 2,
        MagicPlant02 = 3,
        MagicPlant03 = 4,
        MagicPlant04 = 5,
        MagicPlant05 = 6,
        MagicPlant06 = 7,
        MagicPotion01 = 8,
        MagicPotion02 = 9,
        MagicPotion03 = 10,
        MagicStone01 = 11,
        MagicStone02 = 12,
        MagicStone03 = 13,
        MagicStone04 = 14,
        MagicPillow01 = 15,
        MagicReel = 16,
        MagicPaper = 17,
        MagicTellurian = 18,
        MagicTruncheon = 19,
        MagicPotionStoper01 = 20,
        MagicPotionStoper02 = 21,
        BoxCap01 = 22,
        BoxCap02 = 23,
        BoxCap03 = 24,
        BigGoldenCup = 25,
        TrainIndicate = 26,
        WoodPile01 = 27,
        WoodPile02 = 28,
        TreasuredSword = 29,
        GoldCoin = 30,
        BeerGlass = 31,
        GiantAxe = 32,
        TrainLamp = 33,
        BigCake = 34,
        BigCakePiece = 35,
        Harp = 36,
        PirateKnife = 37,
        PirateTelescope = 38,
        GoldEgg = 39,
        SmallGoldenCup = 40
    }

    /// <summary>
    /// Values run contiguously from 0 to 34, giving 35 items, and an unset field is PetCarrier.
    /// </summary>
    public enum PetsFirstAidCenterItems
    {
        PetCarrier = 0,
        BoneToy = 1,
        Bottle = 2,
        PaperBox = 3,
        CTFilm = 4,
        Cup = 5,
        FishBonesFrame = 6,
        FishBonesHead = 7,
        FishBonesRib = 8,
        FishBonesSpine = 9,
        FishFood = 10,
        Forfex = 11,
        Bandage = 12,
        MedicineChest = 13,
        Injector = 14,
        OrganModel = 15,
        Cerebrum = 16,
        Heart = 17,
        Lungs = 18,
        Photograph = 19,
        Tray = 20,
        MedicineChestCover = 21,
        BlueBottle = 22,
        PinkBottle = 23,
        DarkBlueBottle = 24,
        GreenBottle = 25,
        BrownBottle = 26,
        BandagePatch = 27,
        BreathingMachine = 28,
        SoundMachine = 29,
        SwimRing = 30,
        WheelChair = 31,
        CupLisence = 32,
        Crutch = 33,
        DentalFloss = 34
    }

    /// <summary>
    /// The values have gaps: no member has 15 or 17 to 19. Rooms 11 to 13 take 23 to 25, so room
    /// number and value differ after room 10; e.g. HotleRoom12 is 24.
    /// </summary>
    public enum PetsPetResortItems
    {
        HotleRoom01 = 1,
        HotleRoom02 = 2,
        HotleRoom03 = 3,
        HotleRoom04 = 4,
        HotleRoom05 = 5,
        HotleRoom06 = 6,
        HotleRoom07 = 7,
        HotleRoom08 = 8,
        HotleRoom09 = 9,
        HotleRoom10 = 10,
        CakeMold = 11,
        CakePastryBag = 12,
        BigCake = 13,
        CakeDecoration = 14,
        CookieMold = 16,
        BlueCupCake = 20,
        GreenCupCake = 21,
        Cupcake = 22,
        HotleRoom11 = 23,
        HotleRoom12 = 24,
        HotleRoom13 = 25,
        RoomRoof01 = 26,
        RoomRoof02 = 27,
        RoomRoof03 = 28,
        RoomRoof04 = 29,
        PetBlueBox = 30,
        CakeSieve = 31,
        CakeStirrer = 32,
        CakeWhish = 33,
        CakeCandy = 34,
        PoopBag = 35
    }

    /// <summary>
    /// Scenes are spaced by 100, so integer division by 100 gives the scene's position, e.g.
    /// FirstAidCenter 300 gives 3; Dummy at 9900 lies far outside that run.
    /// </summary>
    public enum PetsScenes
    {
        Start = 0,
        AmusementPark = 100,
        PetResort = 200,
        FirstAidCenter = 300,
        EnchantedCafe = 400,
        FairytaleRide = 500,
        Dummy = 9900
    }

    /// <summary>
    /// Oppo is cased differently from the other members, which matters wherever names are compared
    /// as strings, such as Enum.Parse without ignoreCase.
    /// </summary>
    public enum PlatformType
    {
        IOS = 0,
        GOOGLE = 1,
        AMAZON = 2,
        HUAWEI = 3,
        Oppo = 4
    }

    /// <summary>
    /// Starts at 1 like the other town item enums, so 0 names no item.
    /// </summary>
    public enum PoliceStationItems
    {
        PrisonerCard = 1,
        PrisonKey = 2,
        Wanted = 3,
        Megaphone = 4,
        DiamondRing = 5,
        WaterGun = 6,
        Badge = 7,
        WalkieTalkie = 8,
        Flashlight = 9,
        GoldBar = 10,
        MagnifyingGlass = 11,
        MoneyBag = 12,
        DonutsBox = 13,
        PrisonLock = 14
    }

    /// <summary>
    /// Holds only the three ids shared with the park, restaurant and supermarket item enums.
    /// </summary>
    public enum PostofficeItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3
    }

    /// <summary>
    /// Extends the shared Flower, Book and Chair ids with restaurant items from 4 to 9.
    /// </summary>
    public enum RestaurantItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        Violin = 4,
        ViolinPart = 5,
        CookingPan1 = 6,
        CookingPan2 = 7,
        CookingPan1Top = 8,
        PottedPlant = 9
    }

    /// <summary>
    /// Values run contiguously from 1 to 27; the nine school bags take 19 to 27.
    /// </summary>
    public enum SchoolItems
    {
        ExamPaper = 1,
        School_Box1 = 2,
        School_Box2 = 3,
        Gypsum1 = 4,
        Gypsum2 = 5,
        Gypsum3 = 6,
        Cuvette1 = 7,
        Cuvette2 = 8,
        Cuvette3 = 9,
        Cuvette4 = 10,
        Cuvette5 = 11,
        Cuvette6 = 12,
        School_Ferule = 13,
        AutoPencil = 14,
        GreenPencil = 15,
        BluePencil = 16,
        TrilateralRuler = 17,
        SchoolWorldGlobe = 18,
        SchoolBag01 = 19,
        SchoolBag02 = 20,
        SchoolBag03 = 21,
        SchoolBag04 = 22,
        SchoolBag05 = 23,
        SchoolBag06 = 24,
        SchoolBag07 = 25,
        SchoolBag08 = 26,
        SchoolBag09 = 27
    }

    /// <summary>
    /// Categories are spaced by 100 from 100 to 900, so none is 0 and an unset field matches no
    /// category.
    /// </summary>
    public enum SharedType
    {
        Animal = 100,
        ItemCloth = 200,
        ItemFood = 300,
        ItemGlasses = 400,
        ItemBook = 500,
        ItemHat = 600,
        ItemFlower = 700,
        ItemBlot = 800,
        ItemCannonBall = 900
    }

    public enum Street1Items
    {
        Car = 1,
        NotUsed = 2,
        BasketBall = 3,
        Scooter = 4
    }

    /// <summary>
    /// Uses the same 100 spacing as PetsScenes. Start, Dummy and each hundred from 100 to 500 also
    /// occur there, so a bare scene number does not tell the two enums apart; e.g. House1 and
    /// AmusementPark are both 100.
    /// </summary>
    public enum StreetScenes
    {
        Start = 0,
        House1 = 100,
        House2 = 200,
        Restaurant = 300,
        Supermarket = 400,
        Postoffice = 500,
        Park = 600,
        Street1 = 700,
        PoliceStation = 800,
        School = 900,
        ChineseNewYear = 1000,
        Dummy = 9900
    }

    /// <summary>
    /// Values run contiguously from 1 to 31, with the shared ids 1 to 3 first.
    /// </summary>
    public enum SupermarketItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        ShoppingBasket = 4,
        ShoppingCart = 5,
        FoodPlate = 6,
        BreadBasket = 7,
        ToyBall = 8,
        Water = 9,
        Milk = 10,
        MilkChocolate = 11,
        MilkStrawberry = 12,
        JuiceBanana = 13,
        JuiceBlackberry = 14,
        JuiceOrange = 15,
        SodaBlue = 16,
        SodaGreen = 17,
        SodaRed = 18,
        WashingPowder = 19,
        ToiletPaper = 20,
        Toothpaste = 21,
        ShanpooYellow = 22,
        ShanpooGreen = 23,
        ToothbrushPink = 24,
        ToothbrushBlue = 25,
        ToothbrushYellow = 26,
        BabyShoppingCart = 27,
        Money = 28,
        CoffeePot = 29,
        CoffeeCup = 30,
        FlowerVase = 31
    }

    public enum ThroneTypeEnum
    {
        Throne = 0,
        GoldenBall = 1
    }

    /// <summary>
    /// Day is 0, so an unset field reads as Day.
    /// </summary>
    public enum TimeState
    {
        Day = 0,
        Night = 1
    }

    /// <summary>
    /// Normal is 0, so an unset season reads as Normal.
    /// </summary>
    public enum TownSeason
    {
        Normal = 0,
        Halloween = 1,
        ChineseNew = 2
    }

    /// <summary>
    /// TakeAwayBox is 0, and the four gift colors follow from 1 to 4.
    /// </summary>
    public enum WrapEffectType
    {
        TakeAwayBox = 0,
        ShoppingMallGiftBlue = 1,
        ShoppingMallGiftGreen = 2,
        ShoppingMallGiftOrange = 3,
        ShoppingMallGiftYellow = 4
    }

    /// <summary>
    /// ONCE is 0, so an unset field holds ONCE.
    /// </summary>
    public enum WrapMode
    {
        ONCE = 0,
        LOOP = 1,
        PING_PONG = 2
    }
}
