using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Package names of the sister apps, by which <see cref="DPApplicationLinkerManager"/> checks
    /// and opens them. They share the prefix of the save folder's group.
    /// </summary>
    public static class TownApplicationLinkerHelper
    {
        private const string PACKAGE_PREFIX = "com.examplestudio.town.";

        /// <summary>
        /// Package name of the game's app, e.g. com.examplestudio.town.mall; Shared has none.
        /// </summary>
        public static string GetAppURL(Games game)
        {
            if (game == Games.Shared)
            {
                return string.Empty;
            }
            return PACKAGE_PREFIX + game.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Package name of the app that holds the scene (a game base + scene value id).
        /// </summary>
        public static string GetAppURL(int sceneId)
        {
            return GetAppURL((Games)ItemTypeHelper.GetGameId(sceneId));
        }

        /// <summary>
        /// Package name of the app of a game given by its name; an unknown name gives an empty
        /// string.
        /// </summary>
        public static string GetAppURL(string gameName)
        {
            Games game;
            if (!string.IsNullOrEmpty(gameName) && Enum.TryParse(gameName, out game))
            {
                return GetAppURL(game);
            }
            return string.Empty;
        }
    }
}
