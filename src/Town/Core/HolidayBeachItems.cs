/*
 * Beach items are numbered implicitly from 1 to 30, one per member in declaration order. The
 * leading-comma layout has no effect on numbering.
 */
namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Zero is not assigned, so a default-initialised value names no beach item.
    /// </summary>
    public enum HolidayBeachItems
    {
         /// <summary>
         /// The numbered series run consecutively: Beach_Conch_01 to _07 are 16–22, PurpleCandle_01
         /// and _02 are 23–24, BeachShovel is 25–26 and Beach_Pearls is 27–29, and Beach_CupPlate
         /// closes the list at 30.
         /// </summary>
         Beach_Tree_Coconut   = 1
        ,Beach_coco                                   
        ,Beach_Cocolait                             
        ,Beach_DriftBottle                          
        ,Beach_DriftBottleMap                       
        ,Beach_FloatingBoard    
        ,BeachBall                                
        ,SurfBoard                
        ,Beach_SwimRing                             
        ,Beach_AirShip                              
        ,Beach_SandCastle                           
        ,BeachBucket                                
        ,BeachPillow                                
        ,BeachMegaphone                             
        ,BeachFlyPlane                              
        ,Beach_Conch_01 
        ,Beach_Conch_02                             
        ,Beach_Conch_03                             
        ,Beach_Conch_04                             
        ,Beach_Conch_05 
        ,Beach_Conch_06                             
        ,Beach_Conch_07                             
        ,PurpleCandle_01                              
        ,PurpleCandle_02                
        ,BeachShovel_01                
        ,BeachShovel_02                
        ,Beach_Pearls_01                            
        ,Beach_Pearls_02                            
        ,Beach_Pearls_03                            
        ,Beach_CupPlate 
    }
}
