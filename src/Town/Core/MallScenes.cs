namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The enum list for mall scenes
    /// </summary>
    public enum MallScenes
    {
        /// <summary>
        /// Spaced by 100 like HolidayScenes, with Dummy at 9900 in both.
        /// </summary>
        Start = 0,
        ShoppingMall = 100,
        ClothesStore = 200,
        ToyStore = 300,
        HairSalon = 400,
        PetStore = 500,
        Cinema = 600,
        Arcade = 700,
        PlayGround = 800,
        Dummy = 9900
    }
}
