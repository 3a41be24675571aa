using System;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The location (scene) id of the active scene: a game base (<see cref="Games"/>) plus the
    /// scene's value in that game's scene enum, the scene being named after its enum member
    /// (e.g. "DeepSea" is Holiday + DeepSea = 30600).
    /// </summary>
    public static class LocationTypeHelper
    {
        private static readonly Games[] games = { Games.Street, Games.Mall, Games.Holiday, Games.Pets };

        /// <summary>
        /// Id of the active scene. A scene outside the games' scene enums (the start scene, the
        /// shared street) gives the base of this app's game.
        /// </summary>
        public static int GetCurrentLocationId()
        {
            return GetLocationId(GetCurrentSceneName());
        }

        public static string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// Id of the scene with the given name; this app's game is searched first.
        /// </summary>
        public static int GetLocationId(string sceneName)
        {
            int id;
            if (TryGetLocationId(TownGameName.GameName, sceneName, out id))
            {
                return id;
            }

            for (int i = 0; i < games.Length; i++)
            {
                if (TryGetLocationId(games[i], sceneName, out id))
                {
                    return id;
                }
            }

            return (int)TownGameName.GameName;
        }

        private static bool TryGetLocationId(Games game, string sceneName, out int id)
        {
            id = 0;
            Type sceneType = ItemTypeHelper.GetSceneType((int)game);
            if (sceneType == null || string.IsNullOrEmpty(sceneName) || !Enum.IsDefined(sceneType, sceneName))
            {
                return false;
            }

            int sceneValue = Convert.ToInt32(Enum.Parse(sceneType, sceneName));
            // Start and Dummy are no areas of their own.
            if (sceneValue <= 0 || sceneValue >= 9900)
            {
                return false;
            }

            id = (int)game + sceneValue;
            return true;
        }
    }
}
