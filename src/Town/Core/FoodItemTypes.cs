/*
 * Every food value is written out, so adding, removing or reordering members never renumbers the
 * others. Street foods take 1–52 and Mall dishes 100–139, which leaves 53–99 free. Some names also
 * appear in other enums with different numbers, so values can't be exchanged between those enums.
 */
namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Because 0 is not assigned, a zeroed field or a cast of 0 gives an unnamed FoodItemTypes
    /// value rather than any food.
    /// </summary>
    public enum FoodItemTypes
    {
        //Street
        Rice                             =     1,   
        /// <summary>
        /// Pasta is 2, after Rice at 1, and each later Street entry steps up by one until 45.
        /// </summary>
        Pasta                            =     2,   
        Tomato                           =     3,   
        Cheese                           =     4,   
        Wrap                             =     5,   
        Lettuce                          =     6,   
        Bread                            =     7,   
        Potato                           =     8,   
        Egg                              =     9,   
        Spinach                          =    10,   
        Cauliflower                      =    11,   
        Mushroom                         =    12,   
        Tofu                             =    13,   
        Broccoli                         =    14,   
        Chocolate                        =    15,   
        Orange                           =    16,   
        Banana                           =    17,   
        Apple                            =    18,   
        Watermelon                       =    19,   
        Grapes                           =    20,   
        Cake                             =    21,   
        Candy                            =    22,   
        Cookie                           =    23,   
        Pie                              =    24,   
        Donut                            =    25,   
        Milk                             =    26,   
        Water                            =    27,   
        Fruitjuice                       =    28,   
        Sodacan                          =    29,   
        /// <summary>
        /// IceCream (30), IceCreamBall (31) and IceCreamCone (32) are separate values, and the Cafe
        /// variants at 47–49 are distinct from them as well.
        /// </summary>
        IceCream                         =    30,  
        IceCreamBall                     =    31,   
        IceCreamCone                     =    32,   
        /// <summary>
        /// Wrapped and unwrapped pet food get the adjacent values 33 and 34.
        /// </summary>
        PetFoodWrapped                   =    33,   
        PetFoodUnWrapped                 =    34,   
        /// <summary>
        /// Popcorn is 35 here, while MallCinemaItems spells it PopCorn and gives it the value 1.
        /// </summary>
        Popcorn                          =    35,   
        /// <summary>
        /// MallPetStoreItems also has PetMedicineBottle, but there its value is 16, not 36.
        /// </summary>
        PetMedicineBottle                =    36,   
        BBQ                              =    37,   
        SnowManNose                      =    38,   
        ShakeDecoration                  =    39, 
        CannonBall                       =    40,
        DIYCake                          =    41,
        Cupcake                          =    42,
        DIYStarCookie                    =    43, 
        DIYBearCookie                    =    44,
        DIYHeartCookie                   =    45,
        /// <summary>
        /// No member has 46: DIYHeartCookie is 45 and this one is 47.
        /// </summary>
        CafeIcecreamCone                 =    47,
        CafeIcecreamBall                 =    48,
        CafeIcecreamAddOnFruit           =    49,
        BigCakePiece                     =    50, 
        /// <summary>
        /// DumplingWrapper is 51 here but 4 in ChineseNewYearItems, and DumplingStuffing is 52 here
        /// but 5 there.
        /// </summary>
        DumplingWrapper                  =    51,
        DumplingStuffing                 =    52,    

        //Mall
        BreadWithFriedEgg                =    100,   
        BroccoliCheeseStuffedMushroomCaps=    101,   
        BroccoliWithCheeseCasserole      =    102,   
        BrownRiceWithMushroom            =    103,   
        Burrito                          =    104,   
        CauliflowerBroccoliBalls         =    105,   
        CauliflowerCheeseOcenDish        =    106,   
        CauliflowerStampot               =    107,   
        CheeseCroissant                  =    108,   
        FriedRice                        =    109,   
        MacAndCheese                     =    110,   
        Murtabak                         =    111,   
        MushroomSpinachQuiche            =    112,   
        PastaBolognese                   =    113,   
        Pizza                            =    114,   
        PotatoAndEggSalad                =    115,   
        PotatoSpinachPancakes            =    116, 
        RoundBreadSandwich               =    117,   
        ShiitakeMushroomLettuceWraps     =    118, 
        SpaghettiWithTofuMeatballs       =    119, 
        SpanishPoachedEggsInTomatoSauce  =    120,             
        SpinachOmelet                    =    121,              
        SpinachPasta                     =    122,              
        TofuBurger                       =    123,              
        TofuCurry                        =    124,              
        TofuTacos                        =    125,              
        VeggieSalad                      =    126,
        /// <summary>
        /// CottonHead also exists in MallCinemaItems, where its value is 2 rather than 127.
        /// </summary>
        CottonHead                       =    127,
        SteamedTomatoes                  =    128,             
        EggplantNaan                     =    129,             
        Asparagus                        =    130,             
        TofuToast                        =    131,             
        EggplantPancake                  =    132,
        CurryBread                       =    133,
        Meatballs                        =    134,
        TiraMisu                         =    135,
        Cheesecake                       =    136,
        Flan                             =    137,
        /// <summary>
        /// Eggplant, at 138, comes after dishes that use it such as EggplantNaan at 129; the order
        /// carries no meaning because every value is explicit.
        /// </summary>
        Eggplant                         =    138,
        /// <summary>
        /// Dumpling, at 139, is the highest value, while ChineseNewYearItems gives Dumpling the
        /// value 3.
        /// </summary>
        Dumpling                         =    139,
    }
}
