/*
 * Desert items are numbered implicitly from ClayPot = 1 to SnakePot = 45 in declaration order; 0
 * is not assigned.
 */
namespace DRATEREX.Town.Core
{
    public enum HolidayDesertItems
    {
         /// <summary>
         /// A member's value comes from its position: PotteryColorPot1–3 are 4–6, PuzzleGem1–3 are
         /// 22–24, Gem1–4 are 25–28 and BasketFlower1–3 are 31–33, so suffix digits don't equal
         /// values. Harp here is 29, unlike InstrumentType.Harp at 110.
         /// </summary>
         ClayPot = 1
        ,PotteryBrush      
        ,PotteryPot        
        ,PotteryColorPot1  
        ,PotteryColorPot2  
        ,PotteryColorPot3  
        ,GoldCup           
        ,WoodChest         
        ,WoodChestCover    
        ,Shovel            
        ,DirtBrush         
        ,Pen              
        ,NewsPaper         
        ,FruitBag          
        ,CatPot            
        ,CatPotCover       
        ,Sceptre           
        ,ColorfulPot       
        ,BeanBag           
        ,Compass01         
        ,Compass02         
        ,PuzzleGem1        
        ,PuzzleGem2        
        ,PuzzleGem3        
        ,Gem1              
        ,Gem2              
        ,Gem3              
        ,Gem4              
        ,Harp              
        ,FlowerBasket      
        ,BasketFlower1     
        ,BasketFlower2     
        ,BasketFlower3     
        ,Hammer            
        ,Crook             
        ,Flail             
        ,Sekhem            
        ,Ankh              
        ,Hatchet           
        ,Kopesh            
        ,DesertFan         
        ,Sistra            
        ,Lotus             
        ,LotusLeaf         
        ,SnakePot          
    }
}
