using UnityEngine;
using System.IO;
using ZenvoRix;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class SaveDataManager 
    {
        public static string SaveDataStartState = "Start";
        public static string SaveDataEndState = "End";

        private static string groupIdentifier = "group.com.examplestudio.town";
        private static string saveDataName = "savedata.json";
        private static string defaultDataLocation = "Assets/Resources/";
        private static string defaultDataName = "defaultsavedata";
        private static string saveDataModifierName = "savedatamodifier.json";
        private static string defaultDatabaseCache = string.Empty;
        private static string modifierstring = null;

        private static SaveDatabase saveDatabaseCache = null; // Cached variant of save data.
                                                              // Name of this game (used for cleaning up save data)

        private static string CurrentGameName = LinkerGameGlobalManager.GameName.ToString() ;
        private static int gameDataVersion = 8;


        public static SaveDatabase LoadData(bool reload = false)
        {
            if (saveDatabaseCache != null && !reload)
            {
                Debug.Log("Reading cached savedata...");
                return saveDatabaseCache;
            }

            Debug.Log("Reading savedata...");
            try
            {
                // Load in global file for the game's state
                string jsonString = System.IO.File.ReadAllText(GetSavePath());
                jsonString = SaveDataParseManager.TryParseSaveData(jsonString);

                // Load in object from above file into a savedata object the game can use
                object loadedObject;
                bool success = DataStorage.LoadObjectFromString(jsonString, typeof(SaveDatabase), out loadedObject);
                if(success)
                {
                    // Convert from object into usable data structure
                    saveDatabaseCache = loadedObject as SaveDatabase;
                    // Attempt to clean up game data if our save file is using old naming conventions (For older games)
                    TryCleanOldGameData(saveDatabaseCache);
                }
                else
                {
                    Debug.Log("SaveDataManager: Error loading savedata, resetting to defaultData.");
                    saveDatabaseCache = null;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Failed to load savedata : " + e.ToString());
            }


            // We didn't have a save file? We need to load in the default game file
            if (saveDatabaseCache == null)
            {
                saveDatabaseCache = new SaveDatabase();
            }

            // Clean up output of games not on this device, stops us being given old game data from
            // older games.
            FilterOutInvalidGameData(saveDatabaseCache);

            // Assure this game's data is within the game save.
            AssureDatabaseContainsNativeGameData(saveDatabaseCache);

            // Assure the native game data contains all of it's animals.
            AssureDatabaseContainsNativeAnimals(saveDatabaseCache);

            return saveDatabaseCache;
        }


        /// <summary>
        /// Checks if we have a game in our save data with a newer game data version than our current game
        /// we will remove the save data for that game. This stops us having two sets of the "same game"
        /// </summary>
        /// <param name="database"></param>
        private static void TryCleanOldGameData(SaveDatabase database)
        {
            int highestGameVersion = 0;
            int gameVersion = 0;

            List<Games> games =  new List<Games>((Games[])System.Enum.GetValues(typeof(Games)));
            games.Remove(Games.Shared);

            // Find the highest game data version
            for (int i = 0; i < games.Count; i++)
            {
                if (database.signature.TryGetGameDataVersion(games[i], out gameVersion))
                {
                    if (highestGameVersion < gameVersion)
                    {
                        highestGameVersion = gameVersion;
                    }
                }
            }

            highestGameVersion = Mathf.Max(highestGameVersion, gameDataVersion);
            Debug.Log("SaveDataManager: highest game data version is " + highestGameVersion + ".");

            // Remove any game data that is on a previous version to the highest game data version.
            for (int i = 0; i < games.Count; i++)
            {
                if (database.signature.TryGetGameDataVersion(games[i], out gameVersion))
                {
                    if (gameVersion < highestGameVersion)
                    {
                        Debug.Log("SaveDataManager: save data of " + games[i] + " ("+ gameVersion + ") is out of date, clean old game data.");
                        database.RemoveDataOfGame(games[i].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Store data into the current game savedata.
        /// </summary>
        /// <param name="data"></param>
        public static void SaveData(SaveDatabase saveData)
        {
            Debug.Log("Writing savedata...");
            SaveDataModifier(SaveDataStartState);

            // Store metadata
            saveData.CurrentSeason = LinkerGameGlobalManager.CurrentSeason;
            saveData.CurrentSeasonVersion = LinkerGameGlobalManager.CurrentSeasonVersion;
            saveData.ShowAtlantisAndDesert = LinkerGameGlobalManager.ShowAtlantisAndDesert;
            saveData.ShowAtlantisAndDesertVersion = LinkerGameGlobalManager.ShowAtlantisAndDesertVersion;
            saveData.SetSignature(gameDataVersion);


            // Store actual data
            DataStorage.StoreObjectToFile(saveData, GetSavePath());
            saveDatabaseCache = saveData;

            SaveDataModifier(SaveDataEndState);
        }



        /// <summary>
        /// Clear any cache or local files for this game only.
        /// </summary>
        public static void DeleteSaveData()
        {
            Debug.Log("Deleting local savedata...");
            DataStorage.DeleteFile(GetSavePath());
            saveDatabaseCache = null;
            DataStorage.DeleteFile(GetModifierSavePath());
            Animal.SecretAnimalDictionary.Clear();
            TownPlayerPrefsHelper.Instance.SaveFirstlyOpenShareMap(true);
            TownPlayerPrefsHelper.Instance.SaveLookPetWorldShareMapTimes(0);

        }

        /// <summary>
        /// Grab this game's default data, this data is the first savedata a player is given, equivalent to a fresh install
        /// on a new device.
        /// </summary>
        /// <returns></returns>
        public static SaveDatabase LoadDefaultData(bool reload = false)
        {
            if (string.IsNullOrEmpty(defaultDatabaseCache)  || reload)
            {
                defaultDatabaseCache =  Resources.Load<TextAsset>(defaultDataName + LinkerGameGlobalManager.GameName).text;
            }

            object loadedObject;
            SaveDatabase db = null;
            bool success = DataStorage.LoadObjectFromString(defaultDatabaseCache, typeof(SaveDatabase), out loadedObject);
            if (success)
            {
                db = loadedObject as SaveDatabase;
            }

            if (db == null)
            {
                // need to create a save storage file.
                Debug.LogError("Error: No default data found of this game.");
                db = new SaveDatabase();
            }

            return db;
        }


        /// <summary>
        /// Store default data for this game. (Not shared data)
        /// </summary>
        /// <param name="data"></param>
        public static void SaveDefaultData(SaveDatabase defaultData)
        {
            Debug.Log("Writing default savedata...");
            defaultData.SetSignature(gameDataVersion);
            DataStorage.StoreObjectToFile(defaultData, (defaultDataLocation + defaultDataName + LinkerGameGlobalManager.GameName + ".json"), true);
        }


        /// <summary>
        /// Load in the last game name from the save data modifier.
        /// </summary>
        public static Games LoadDataModifier()
        {
            Debug.Log("Reading savedata modifier...");

            modifierstring = string.Empty;
            Games game = LinkerGameGlobalManager.GameName;
            try
            {
                // Load in game metadata from above file.
                modifierstring = System.IO.File.ReadAllText(GetModifierSavePath());
                try
                {
                    string[] split = modifierstring.Split('_');
                    game = (Games)System.Enum.Parse(typeof(Games), split[0], true);
                }
                catch (System.Exception)
                {
                    Debug.Log("Failed to parse loaded modifier : " + modifierstring + " to game enum, using current game.");
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Failed to load savedata modifier: " + e.ToString());
            }

            return game;
        }


        /// <summary>
        /// Save game name (or other metadata) to file.
        /// </summary>
        public static void SaveDataModifier(string saveState)
        {
            Debug.Log("Writing savedata modifier...");

            string path = GetModifierSavePath();

            try
            {
                // File already exists, we need to update the current instance, does not have
                // to be this instance.
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                System.IO.File.WriteAllText(path, CurrentGameName + "_" + saveState);
            }
            catch (System.Exception e)
            {
                Debug.Log("Problem during saving, current process not saved.\n" + e);
            }

        }


        public static bool IsDataModifiedOutside()
        {
            Games savedGame = LoadDataModifier();
            return (savedGame != LinkerGameGlobalManager.GameName);
        }

        public static bool IsFinishSaveData()
        {
            string path = GetModifierSavePath();
            modifierstring = File.ReadAllText(path);
            return (modifierstring.Contains(SaveDataEndState));
        }



        /*
         * Private functions
         */

        /// <summary>
        /// Get the path to the local save data file for this game.
        /// </summary>
        /// <returns></returns>
        private static string GetSavePath()
        {
            
            string sharedFolderPath = DPApplicationLinkerManager.GetSharedFolderPath(groupIdentifier);   
            string wholePath = sharedFolderPath + "/" + saveDataName;
            Debug.Log(wholePath);
            return wholePath;
        }


        /// <summary>
        /// Path of storage for metadata of our game.
        /// </summary>
        /// <returns></returns>
        private static string GetModifierSavePath()
        {

            string sharedFolderPath = DPApplicationLinkerManager.GetSharedFolderPath(groupIdentifier);
            string wholePath = sharedFolderPath + "/" + saveDataModifierName;
            Debug.Log(wholePath);
            return wholePath;
        }



        /// <summary>
        /// Assure that our database is up to date, in some way it was an existing save or new.
        /// </summary>
        /// <param name="database"></param>
        private static void AssureDatabaseContainsNativeGameData(SaveDatabase database)
        {
            if (!database.SavedGames.Contains(CurrentGameName))
            {
                Debug.Log("Savedata does not possess native game data.");
                Animal.SecretAnimalDictionary.Clear();

                TownPlayerPrefsHelper.Instance.SaveFirstlyOpenShareMap(true);
                TownPlayerPrefsHelper.Instance.SaveLookPetWorldShareMapTimes(0);

                //Try load in default data.
                LoadDefaultGameData(database);
            }
            else
            {
                Debug.Log("Savedata possessess native game data, continuing.");
            }
        }



        /// <summary>
        /// Assure that our database contains all of the native animals of this game.
        /// </summary>
        /// <param name="database"></param>
        private static void AssureDatabaseContainsNativeAnimals(SaveDatabase database)
        {
            // We will ensure that we have all of the native animals of this game within the saved game file.
            // known animals native to the game
            List<AnimalType> currentNativeAnimals = new List<AnimalType>(database.AnimalData.Keys);

            // load in default data of this game to grab native animals
            SaveDatabase defaultDatabase = LoadDefaultData();
            List<AnimalType> defaultNativeAnimals = new List<AnimalType>(defaultDatabase.AnimalData.Keys);

       

            Debug.Log("Assuring database contains all native animals.");
            foreach(AnimalType type in defaultNativeAnimals)
            {

                if(currentNativeAnimals.Contains(type))
                {
                    
                    // We've already got this animal
                    Debug.Log("Savedata contains native animal " + type.ToString());
                    continue;
                }


                Debug.Log("Savedata does not possess native animal " + type.ToString());

                // Find the location of this animal

                int sceneId;
                SaveDatabase.AnimalLocationData locationData = defaultDatabase.AnimalData[type];
                sceneId = locationData.CurrentSceneID;
                string animalId = defaultDatabase.AnimalData[type].UniqueDataID;
                SaveData data = defaultDatabase.ItemData[sceneId][animalId];


                database.AddOrphinData(data);

            }
        }


        /// <summary>
        /// Load in the default database 
        /// </summary>
        /// <param name="database"></param>
        private static void LoadDefaultGameData(SaveDatabase database)
        {
            Debug.Log("Loading in default game data.");
            SaveDatabase defaultDatabase = LoadDefaultData();

            if(defaultDatabase == null)
            {
                Debug.Log("Error, missing default gamedata.");
                return;
            }
            database.InsertDefaultGameData(defaultDatabase);
        }


        private static void FilterOutInvalidGameData(SaveDatabase database)
        {

            List<string> games = new List<string>(database.SavedGames);

            foreach(string game in games)
            {
                // We should always contain our current game, or games we have native support for.
                if (game.Equals(CurrentGameName) || game.Equals(Games.Shared.ToString()))
                {
                    continue;
                }
        

                // Check if this game is installed on the device and obtainable.
#if UNITY_EDITOR
                bool hasApp = true;
#else
                string appURL = TownApplicationLinkerHelper.GetAppURL(game);
                
                bool hasApp = DPApplicationLinkerManager.HasApplicationInstalled(appURL);
#endif
                if(!hasApp)
                {
                    Debug.Log("User does not have game " + game + ", removing relevant data from savefile.");
                    database.RemoveDataOfGame(game);
                }
            }
        }
    }
}
