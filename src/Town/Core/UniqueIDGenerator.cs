/*
 * Makes random save-data IDs of eight characters from A–Z and 0–9. GenerateUniqueID prefixes them
 * with this game's enum number and checks them against every ID already used.
 */
using System.Collections.Generic;

namespace DRATEREX.Town.Core {
    public class UniqueIDGenerator {
        private static List<string> usedIds = new List<string>();
        static bool initialized = false;

        static int gameId = (int)(LinkerGameGlobalManager.GameName);
        private static string[] chars = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
            "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };


        /// <summary>
        /// Generate a unique id for use in our save data.
        /// </summary>
        /// <returns></returns>
        public static string GenerateUniqueID() {
            // The first call reloads save data from disk and seeds the used list with this game's
            // item keys.
            if (!initialized)
            {
                SaveDatabase db = SaveDataManager.LoadData(true);
                Initialize(db);
            }

            string ID = string.Empty;

            do {
                // An int plus a string concatenates, so game number 3 gives IDs like "3" followed
                // by eight characters.
                ID = gameId + GenerateID();
            } while (usedIds.Contains(ID));

            usedIds.Add(ID);

            return ID;
        }

        /// <summary>
        /// Generates an ID without using a game ID prefix.
        /// </summary>
        /// <returns></returns>
        public static string GenerateID() {
            string ID = string.Empty;

            for (int i = 0; i < 8; i++) {
                // Range with ints excludes the maximum, so indexes run from 0 to 35.
                int randomChar = UnityEngine.Random.Range(0, chars.Length);
                ID += chars[randomChar];
            }

            return ID;
        }

        public static void Initialize(SaveDatabase db) {
            Dictionary<string, SaveData> savedItems = db.GetGameItemData(gameId);

            // Replaces, rather than merges, any IDs generated before.
            usedIds = new List<string>(savedItems.Keys);
            initialized = true;
        }
    }
}
