using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The Town's values kept in PlayerPrefs: first run, the shared map's first opening and the
    /// number of looks at the pet world on it, and the last store link of each game.
    /// </summary>
    public class TownPlayerPrefsHelper
    {
        private const string KEY_FIRST_RUN_EVER = "Town_FirstRunEver";
        private const string KEY_FIRSTLY_OPEN_SHARE_MAP = "Town_FirstlyOpenShareMap";
        private const string KEY_LOOK_PET_WORLD_SHARE_MAP_TIMES = "Town_LookPetWorldShareMapTimes";
        private const string KEY_STORE_LINK_PREFIX = "Town_StoreLink_";

        private static TownPlayerPrefsHelper instance;

        public static TownPlayerPrefsHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TownPlayerPrefsHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// True until something saves otherwise; a reset of the save data sets it again.
        /// </summary>
        public bool firstRunEver
        {
            get { return GetBool(KEY_FIRST_RUN_EVER, true); }
        }

        /// <summary>
        /// True until the shared map has been opened once.
        /// </summary>
        public bool firstlyOpenShareMap
        {
            get { return GetBool(KEY_FIRSTLY_OPEN_SHARE_MAP, true); }
        }

        public int LookPetWorldShareMapTimes
        {
            get { return PlayerPrefs.GetInt(KEY_LOOK_PET_WORLD_SHARE_MAP_TIMES, 0); }
        }

        public void SaveFirstRunEver(bool value)
        {
            SetBool(KEY_FIRST_RUN_EVER, value);
        }

        public void SaveFirstlyOpenShareMap(bool value)
        {
            SetBool(KEY_FIRSTLY_OPEN_SHARE_MAP, value);
        }

        public void SaveLookPetWorldShareMapTimes(int times)
        {
            PlayerPrefs.SetInt(KEY_LOOK_PET_WORLD_SHARE_MAP_TIMES, times);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The store link last received for the game, or an empty string.
        /// </summary>
        public string GetCachedStoreLink(Games game)
        {
            return PlayerPrefs.GetString(KEY_STORE_LINK_PREFIX + game, string.Empty);
        }

        public void SaveStoreLink(Games game, string link)
        {
            PlayerPrefs.SetString(KEY_STORE_LINK_PREFIX + game, link);
            PlayerPrefs.Save();
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }

        private static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
