/*
 * Purchasable item ids in blocks per game: Street 0–8, Mall 100–114, Holiday 200–211, Pets
 * 300–303, and None = -1. StreetSupermarket is 0, so a default value means that item, not None.
 */
namespace DRATEREX.Town.Core
{
    public enum IAPItemType
    {
        StreetSupermarket,
        StreetPark,
        StreetBundle01,
        StreetRestaurant, 
        StreetBundle02, 
        StreetPoliceStation,
        StreetSchool,
        StreetBundle03,
        StreetSchoolAndPolicePack,

        MallClothingStore = 100, 
        MallPetShop,
        MallCinema,
        MallHairSalon,
        MallCostumes,
        MallInstruments,
        MallStorePack01,
        MallStorePack02,
        MallCostumeAndInstrumentPack,
        MallBundle01,
        MallArcade,
        MallPlayground,
        MallBundle02,
        MallStorePack03,
        /// <summary>
        /// This member is 114; new Mall members added after it keep the earlier numbers unchanged.
        /// </summary>
        MallCostumeAndInstrumentPackHuawei,

        HolidayMountain = 200, 
        HolidayForest, 
        HolidayDeepSea,
        HolidaySpa, 
        HolidaySwimmingPool, 
        HolidayPackExplore,
        HolidayPackRelax,
        HolidayBundle01,
        HolidayDesert,
        HolidayAtlantis,
        HolidayPackExpansion,
        /// <summary>
        /// HolidayBundle02 is 211, the last Holiday value.
        /// </summary>
        HolidayBundle02,

        /// <summary>
        /// Pets entries count up from 300 and end at PetsBundle01 = 303.
        /// </summary>
        PetsFirstAidCenter = 300, 
        PetsFairytaleRide,
        PetsEnchantedCafe, 
        PetsBundle01,

        None = -1
    }
}
