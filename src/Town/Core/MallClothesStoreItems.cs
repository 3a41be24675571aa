namespace DRATEREX.Town.Core
{
    public enum MallClothesStoreItems
    {
        //Slot Can not use 0 as it is default value. 
        Empty = 0, 
        /// <summary>
        /// PottedPlant2 is 1 here but 10 in MallHairSalonItems.
        /// </summary>
        PottedPlant2 = 1
    }
}
