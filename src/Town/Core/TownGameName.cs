namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Which of the sister games this build is, and the scene it opens on. Each game of the Town
    /// ships as its own app; the host (or a build) picks the game before the Town starts.
    /// </summary>
    public static class TownGameName
    {
        private static Games gameName = Games.Street;

        /// <summary>
        /// This app's game. Street unless set otherwise.
        /// </summary>
        public static Games GameName
        {
            get { return gameName; }
            set { gameName = value; }
        }

        /// <summary>
        /// Scene id (game base + scene value) of the game's main area: the street of Street, the
        /// shopping mall of Mall, the ship of Holiday and the amusement park of Pets.
        /// </summary>
        public static int MainSceneID
        {
            get { return GetMainSceneID(gameName); }
        }

        public static int GetMainSceneID(Games game)
        {
            switch (game)
            {
                case Games.Mall:
                    return (int)Games.Mall + (int)MallScenes.ShoppingMall;
                case Games.Holiday:
                    return (int)Games.Holiday + (int)HolidayScenes.Ship;
                case Games.Pets:
                    return (int)Games.Pets + (int)PetsScenes.AmusementPark;
                default:
                    return (int)Games.Street + (int)StreetScenes.Street1;
            }
        }
    }
}
