/*
 * House items are numbered implicitly from Flower = 1 to SmallPlant3 = 63. Blank lines group them
 * into three rows of eleven and then three rows of ten.
 */
namespace DRATEREX.Town.Core
{
    public enum House1Items
    {
         Flower = 1, 
         Book, 
         Chair,
         CookingPan,
         FoodPlate,
         DrinkingGlass,
         FishFood,
         Iron,
         Umbrella,
         Candle,
         Towel,
    
         Basket,
         ToothBrushCup,
         ToothBrush,
         Paper,
         Ipad,
         AlarmClock,
         Phone,
         Laptop,
         Football,
         Dumbell,
         WashingLiquid,
    
         WashingSponge,
         Spatula1,
         Spatula2,
         Broom,
         WaterBucket,
         TeaGlass,
         TeaPlate,
         TeaPot,
         Salt,
         Pepper,
         WateringCan,
    
         //row 04:
         Key,
         Box,
         Coin,
         Hat1,
         Hat2,
         Star,
         Ball1,
         Ball2,
         Ball3,
         Ball4,
    
         /// <summary>
         /// Robot starts the fifth group at 44, after Key = 34 begins the fourth.
         /// </summary>
         Robot,
         BigBox,
         Chest,
         RockingHorse,
         XmasTree,
         Hat3,
         Hat4,
         Hat5,
         Shampoo,
         ShowerGel,

         /// <summary>
         /// OldPhoneHead opens the last group at 54; SmallPlant2 and SmallPlant3 are 62 and 63,
         /// apart from SmallPlant1 at 57.
         /// </summary>
         OldPhoneHead, 
         ToothPaste,
         Vase,
         SmallPlant1,
         Spoon,
         Knive,
         Fork, 
         Plate,
         SmallPlant2,
         SmallPlant3,
    }
}
