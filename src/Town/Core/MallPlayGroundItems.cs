/*
 * Playground items are numbered implicitly from 1 to 32, with several members on each line.
 */
namespace DRATEREX.Town.Core
{
    public enum MallPlayGroundItems
    {
        /// <summary>
        /// Each egg top follows its egg: PetEgg01 is 1 and PetEggTop01 is 2, up to PetEgg03 at 5
        /// and PetEggTop03 at 6, so a top is its egg plus one.
        /// </summary>
        PetEgg01 = 1, PetEggTop01,
        PetEgg02, PetEggTop02,
        PetEgg03, PetEggTop03,

        OceanBall01, OceanBall02, OceanBall03, OceanBall04, OceanBall05,

        RedDinosaurJigSaw01, RedDinosaurJigSaw02, RedDinosaurJigSaw03, 
        RedDinosaurJigSaw04, RedDinosaurJigSaw05, RedDinosaurJigSaw06, 
        RedDinosaurJigSaw07, RedDinosaurJigSaw08, RedDinosaurJigSaw09,

        SmallDinosaur01, SmallDinosaur02, SmallDinosaur03, SmallDinosaur04,

        AfricanDrum01, AfricanDrum02,

        /// <summary>
        /// SmallDinosaur01–04 are 21–24, but SmallDinosaur05 sits at 31, after Drumstick at 30.
        /// </summary>
        GreenGrass01, GreenGrass02, Basket, Drumstick, SmallDinosaur05, Tumbler,
    }
}
