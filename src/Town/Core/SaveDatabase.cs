/*
 * Keeps the town's persistent state in memory: item records grouped by location id and then unique
 * id, with location 0 holding the dock, one hierarchy tree per location, the current location of
 * each animal type, per-game day/night state, items orphaned from their native game, and a version
 * signature. Scene and dock saves first add the tree and every record, and only then run
 * ProcessAnimalData on the animal records, so that each animal type keeps one unique id and one
 * location across games. InsertDefaultGameData merges a default database in. GetGameItemData and
 * GetDockData build the views that are read back on load. HierarchyHelper does the tree edits, and
 * LinkerGameGlobalManager.GameName supplies the current game wherever one is needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
  /// <summary>
  /// Records who wrote a save and which data versions it holds. dataVersionNo is a format number,
  /// while gameDataVersionDictionary holds a separate version for each game.
  /// </summary>
  public struct SaveDataSignature
  {
    public Games game;
    public string modifier;
    public string timeStamp;
    public int dataVersionNo;
    public Dictionary<Games, int> gameDataVersionDictionary;

    /// <summary>
    /// Copies the dictionary so that edits to the clone leave this signature's versions alone. The
    /// Dictionary copy constructor throws on null, so call this only on a signature that has a
    /// version dictionary.
    /// </summary>
    public SaveDataSignature Clone()
    {
      return new SaveDataSignature()
      {
        game = game,
        modifier = modifier,
        timeStamp = timeStamp,
        dataVersionNo = dataVersionNo,
        gameDataVersionDictionary = new Dictionary<Games, int>(gameDataVersionDictionary)
      };
    }

    /// <summary>
    /// Scalars are overwritten outright, but the version dictionary is merged. A missing dictionary
    /// is copied whole; otherwise only the entry for signature.game is taken, and other games'
    /// versions here are kept. That lookup expects the incoming dictionary to contain
    /// signature.game.
    /// </summary>
    public void ApplySignature(SaveDataSignature signature)
    {
      this.game = signature.game;
      this.modifier = signature.modifier;
      this.timeStamp = signature.timeStamp;
      this.dataVersionNo = signature.dataVersionNo;
      if (signature.gameDataVersionDictionary != null)
      {
        if (this.gameDataVersionDictionary == null)
          this.gameDataVersionDictionary = new Dictionary<Games, int>(signature.gameDataVersionDictionary);
        else if (this.gameDataVersionDictionary.ContainsKey(signature.game))
          this.gameDataVersionDictionary[signature.game] = signature.gameDataVersionDictionary[signature.game];
        else
          this.gameDataVersionDictionary.Add(signature.game, signature.gameDataVersionDictionary[signature.game]);
      }
    }
    /// <summary>
    /// Succeeds only for a stored version above zero. A missing game gives 0 and false; a stored -1
    /// sets gameDataVersion to -1 but still returns false.
    /// </summary>
    public bool TryGetGameDataVersion(Games game, out int gameDataVersion)
    {
      gameDataVersion = 0;
      if(this.gameDataVersionDictionary != null && this.gameDataVersionDictionary.ContainsKey(game))
      {
        gameDataVersion = gameDataVersionDictionary[game];
      }

      return gameDataVersion > 0;
    }
  }
  public class SaveDatabase
  {
    public SaveDataSignature signature;
    /// <summary>
    /// Keyed by location id and then by each record's UniqueId; location 0 is the dock, as
    /// AddDockedData and ClearDockData show.
    /// </summary>
    public Dictionary<int, Dictionary<string, SaveData>> ItemData;
    /// <summary>
    /// Holds records removed from a game they were visiting, keyed by their NativeGame name, with
    /// ids unique within each list; GetGameItemData adds them back for the current game.
    /// </summary>
    public Dictionary<string, List<SaveData>> OrphanItems = new Dictionary<string, List<SaveData>>();
    /// <summary>
    /// Holds one tree per location, keyed by the integer that AddHierarchy parses from the root's
    /// dataId.
    /// </summary>
    public Dictionary<int, HierarchyData> HierarchyData;
    public struct AnimalLocationData
    {
      public string UniqueDataID;
      public int CurrentSceneID;
    }
    /// <summary>
    /// Holds at most one entry per animal type: the scene the animal is in and the unique id that
    /// ProcessAnimalData makes every later copy of that animal take.
    /// </summary>
    public Dictionary<AnimalType, AnimalLocationData> AnimalData;
    /// <summary>
    /// Lists game names that have saved content; records that are only animals never add a name
    /// here.
    /// </summary>
    public List<string> SavedGames;
    public Dictionary<Games, TimeState> DayNightData;
    public TownSeason CurrentSeason;
    public int CurrentSeasonVersion = -1;
    public bool ShowAtlantisAndDesert;
    public int ShowAtlantisAndDesertVersion = -1;

    public SaveDatabase()
    {
      ItemData = new Dictionary<int, Dictionary<string, SaveData>>();
      HierarchyData = new Dictionary<int, HierarchyData>();
      SavedGames = new List<string>();
      AnimalData = new Dictionary<AnimalType, AnimalLocationData>();
      DayNightData = new Dictionary<Games, TimeState>();
    }

    /// <summary>
    /// Adds the tree before the records, and processes animals last, because ProcessAnimalData
    /// looks up both the animal's hierarchy node and its ItemData record and would miss any not yet
    /// added.
    /// </summary>
    public void SaveScene(Core.HierarchyData hierarchy, List<SaveData> savedata)
    {
      AddHierarchy(hierarchy);
      List<SaveData> animalData = new List<SaveData>();
      foreach (SaveData data in savedata)
      {
        if (data is AnimalSaveData)
        {
          animalData.Add(data);
        }
        AddData(data);
      }
      foreach (SaveData data in animalData)
      {
        ProcessAnimalData(data);
      }
    }

    /// <summary>
    /// Follows the same order as SaveScene, but AddDockedData forces every record to location 0, so
    /// ProcessAnimalData sees docked animals with LocationId 0.
    /// </summary>
    public void SaveDock(Core.HierarchyData hierarchy, List<SaveData> savedata)
    {

      AddHierarchy(hierarchy);
      List<SaveData> animalData = new List<SaveData>();
      foreach (SaveData data in savedata)
      {
        if (data is AnimalSaveData)
        {
          animalData.Add(data);
        }
        AddDockedData(data);
      }
      foreach (SaveData data in animalData)
      {
        ProcessAnimalData(data);
      }
    }

    public void SaveTimeState(TimeState currentTime)
    {
      // Overwrites the current game's entry; GetCurrentTimeState reads the same key.
      DayNightData[LinkerGameGlobalManager.GameName] = currentTime;
    }

    /// <summary>
    /// Moves each already known animal type to the location given in the incoming data, while
    /// keeping the unique id, costume and hidden flag stored here. It reads the incoming animal's
    /// record and tree from this database, so the incoming items and hierarchies must already be
    /// merged, as InsertDefaultGameData does first.
    /// </summary>
    public void OverwriteAnimalLocationData(Dictionary<AnimalType, AnimalLocationData> newAnimalLocationData)
    {
      Debug.Log("Overwriting animals location to game's default location.");
      foreach (KeyValuePair<AnimalType, AnimalLocationData> entry in newAnimalLocationData)
      {
        if(!this.AnimalData.ContainsKey(entry.Key))
        {
          this.AnimalData.Add(entry.Key, entry.Value);
        }
        else
        {
          Debug.Log("Moving " + entry.Key + " from " + AnimalData[entry.Key].CurrentSceneID + " to " + entry.Value.CurrentSceneID + " and changing UID " + entry.Value.UniqueDataID + " to old UID " + AnimalData[entry.Key].UniqueDataID);
          // load from original scene
          int oldSceneId = entry.Value.CurrentSceneID;
          // Here "old" means the incoming scene and id, and "new" means those already stored for
          // the type. For example, incoming scene 5 with id A and stored scene 3 with id B move
          // the animal to scene 5 under id B.
          int newSceneId = AnimalData[entry.Key].CurrentSceneID;
          // Move to new scene now
          string oldId = entry.Value.UniqueDataID;
          string newId = AnimalData[entry.Key].UniqueDataID;
          // When both the scene and the id already match, there is nothing to move.
          if (oldSceneId == newSceneId && oldId == newId)
            continue;
          SaveData animalData = ItemData[oldSceneId][oldId];
          AnimalSaveData animalSaveData = animalData as AnimalSaveData;
          // Load from original scene and switch to new Id
          HierarchyData oldHierarchyData = this.HierarchyData[oldSceneId];
          // Renames the incoming animal's node in its scene tree to the stored id and stores the
          // updated tree.
          HierarchyData newAnimalHierarchy = HierarchyHelper.GetHierarchyFromId(oldHierarchyData, oldId);
          newAnimalHierarchy.dataId = newId;
          HierarchyData newHierarchy = HierarchyHelper.UpdateItemFromHierarchy(oldHierarchyData, oldId, newAnimalHierarchy);
          AddHierarchy(newHierarchy);
          // Insert into new scene
          HierarchyData hierarchy = this.HierarchyData[newSceneId];

          Dictionary<string, SaveData> sceneItemData = GetSceneItemData(newSceneId);
          AnimalSaveData oldData = sceneItemData[newId] as AnimalSaveData;

          Dictionary<string, SaveData> newParentSaveData = new Dictionary<string, SaveData>();
          // Collects every record under the stored animal's node. All but the animal itself become
          // orphans of their native game, so they survive the removal of that node.
          HierarchyData newParentHierarchyData = HierarchyHelper.GetHierarchyFromId(hierarchy, newId);

          HierarchyHelper.GetSaveDataFromHierarchy(newParentHierarchyData, sceneItemData, ref newParentSaveData);
          foreach (SaveData data in newParentSaveData.Values)
          {
            if (data.UniqueId != newId)
              AddOrphinData(data);
          }
          // If it is exisiting this will remove it
          HierarchyHelper.RemoveItemFromHierarchy(hierarchy, newId, ref sceneItemData, true);
          // Remove animal data and copy to new id
          animalData = ItemData[oldSceneId][oldId];
          // Re-keys the record under the stored id, taking costumeType and IsHidden from the
          // stored record that was read before the removal.
          ItemData[oldSceneId].Remove(oldId);
          animalData.UniqueId = newId;
          animalSaveData.costumeType = oldData.costumeType;
          animalSaveData.IsHidden = oldData.IsHidden;
          ItemData[oldSceneId].Add(newId, animalData);
          // Update animaltype location data
          this.AnimalData.Remove(entry.Key);
          AnimalLocationData animalLocationdata;
          animalLocationdata.CurrentSceneID = oldSceneId;
          animalLocationdata.UniqueDataID = newId;
          this.AnimalData.Add(entry.Key, animalLocationdata);
        }

      }
    }

    /// <summary>
    /// Keeps one copy of each animal type. An unknown type is registered at its location and id.
    /// For a known type whose stored scene differs, the record is placed according to the branches
    /// below. Afterwards the record and its node are renamed to the stored unique id, and the
    /// type's entry is rewritten.
    /// </summary>
    private void ProcessAnimalData(SaveData data)
    {
      if (data is AnimalSaveData)
      {
        int locationId = data.LocationId;
        AnimalSaveData animalData = data as AnimalSaveData;

        if (AnimalData.ContainsKey(animalData.animalType))
        {
          AnimalLocationData locationdata = AnimalData[animalData.animalType];
          int sceneId = locationdata.CurrentSceneID;
          if (locationId != sceneId)
          {
            // A non-zero location means the animal now lives in another scene, so the stored copy
            // and its tree are removed from the old scene.
            if (locationId != 0)
            {
              Core.HierarchyData hierarchyData = GetSceneHierarchyData(sceneId);
              Dictionary<string, SaveData> itemData = GetSceneItemData(sceneId);
              HierarchyHelper.RemoveItemFromHierarchy(hierarchyData, locationdata.UniqueDataID, ref itemData, true);

              locationdata.CurrentSceneID = locationId;
            }
            else
            {
              // Docked while the stored scene is the current location: that scene's copy is
              // removed and the dock copy is kept.
              if (LocationTypeHelper.GetCurrentLocationId() == sceneId)
              {
                Core.HierarchyData hierarchyData = GetSceneHierarchyData(sceneId);
                Dictionary<string, SaveData> itemData = GetSceneItemData(sceneId);
                HierarchyHelper.RemoveItemFromHierarchy(hierarchyData, data.UniqueId, ref itemData, true);
                locationdata.CurrentSceneID = locationId;
              }
              else
              {
                // Docked while the stored scene is not current: the animal stays in the stored
                // scene. Every record under its node there is deleted except the animal's, which
                // is replaced by the incoming record carrying the stored Position and LocationId.
                Core.HierarchyData hierarchyData = GetSceneHierarchyData(sceneId);
                Core.HierarchyData animalhierarchyData = HierarchyHelper.GetHierarchyFromId(hierarchyData, data.UniqueId);
                Dictionary<string, SaveData> oldParentSaveData = new Dictionary<string, SaveData>();

                HierarchyHelper.GetSaveDataFromHierarchy(animalhierarchyData, GetSceneItemData(sceneId), ref oldParentSaveData);

                foreach (string id in oldParentSaveData.Keys)
                {
                  if (id != data.UniqueId)
                  {
                    GetSceneItemData(sceneId).Remove(id);
                  }
                  else
                  {
                    PositionData itemPos = (GetSceneItemData(sceneId)[id] as ItemSaveData).Position;
                    animalData.Position = itemPos;
                    animalData.LocationId = GetSceneItemData(sceneId)[id].LocationId;
                    GetSceneItemData(sceneId)[id] = animalData;
                  }
                }

                // Takes the animal out of the dock's records and puts its dock node in place of
                // its node in the stored scene tree. The records under the dock node are then
                // copied into the stored scene's dictionary, which newParentSaveData refers to.
                GetSceneItemData(locationId).Remove(data.UniqueId);
                Dictionary<string, SaveData> newParentSaveData = GetSceneItemData(sceneId);

                Core.HierarchyData newParenthierarchyData = GetSceneHierarchyData(locationId);
                Core.HierarchyData newAnimalhierarchyData = HierarchyHelper.GetHierarchyFromId(newParenthierarchyData, data.UniqueId);
                hierarchyData = HierarchyHelper.UpdateItemFromHierarchy(hierarchyData, data.UniqueId, newAnimalhierarchyData);
                AddHierarchy(hierarchyData);

                HierarchyHelper.GetSaveDataFromHierarchy(newAnimalhierarchyData, GetSceneItemData(locationId), ref newParentSaveData);
              }
            }
          }
          // Read after the branches above, because the docked-elsewhere branch changes
          // animalData.LocationId to the stored scene.
          int currentSceneId = animalData.LocationId;
          string currentUniqueId = animalData.UniqueId;
          string oldUniqueId = AnimalData[animalData.animalType].UniqueDataID;
          // A copy under a different id is renamed to the id first stored for the type, in both
          // its tree node and its ItemData key, so the type keeps a single id across saves.
          if (oldUniqueId != data.UniqueId)
          {
            HierarchyData sceneHierarchy = HierarchyData[currentSceneId];
            HierarchyData animalHierarchyData = HierarchyHelper.GetHierarchyFromId(sceneHierarchy, currentUniqueId);
            animalHierarchyData.dataId = oldUniqueId;
            HierarchyData updatedAnimalHierarchy = HierarchyHelper.UpdateItemFromHierarchy(sceneHierarchy, currentUniqueId, animalHierarchyData);
            AddHierarchy(updatedAnimalHierarchy);
            SaveData newAnimalData = ItemData[currentSceneId][currentUniqueId];
            ItemData[currentSceneId].Remove(currentUniqueId);
            newAnimalData.UniqueId = oldUniqueId;
            ItemData[currentSceneId].Add(oldUniqueId, newAnimalData);
          }

          // Rebuilds the entry with the record's current scene and the stored id.
          AnimalData.Remove(animalData.animalType);
          AnimalLocationData newdata;
          newdata.CurrentSceneID = currentSceneId;
          newdata.UniqueDataID = oldUniqueId;
          AnimalData.Add(animalData.animalType, newdata);
        }
        else
        {
          // First sighting of this type: its current location and id become the ones that later
          // copies are matched to.
          AnimalLocationData locationdata;
          locationdata.CurrentSceneID = data.LocationId;
          locationdata.UniqueDataID = data.UniqueId;
          AnimalData.Add(animalData.animalType, locationdata);
        }
      }
    }

    /// <summary>
    /// Files the record under its location and creates the bucket when needed. A repeated id is
    /// logged, replaces the stored record, and has its duplicate nodes removed from that location's
    /// tree. The native game is then listed in SavedGames unless the record is an animal.
    /// </summary>
    public void AddData(SaveData data)
    {
      if (ItemData.ContainsKey(data.LocationId))
      {
        if (!ItemData[data.LocationId].ContainsKey(data.UniqueId))
        {
          ItemData[data.LocationId].Add(data.UniqueId, data);
        }
        else
        {
          Debug.LogError("WARNING: Tried to save item with ID : " + data.UniqueId + " but this item already exist in the dictionary.");
          ItemData[data.LocationId][data.UniqueId] = data;
          HierarchyHelper.RemoveDuplicateItemFromHierarchy(GetSceneHierarchyData(data.LocationId), data.UniqueId, true);
        }
      }
      else
      {
        Dictionary<string, SaveData> scenedata = new Dictionary<string, SaveData>();
        scenedata.Add(data.UniqueId, data);
        ItemData.Add(data.LocationId, scenedata);
      }

      if (!SavedGames.Contains(data.NativeGame) && !(data is AnimalSaveData))
      {
        SavedGames.Add(data.NativeGame);
      }
    }

    public void AddDockedData(SaveData data)
    {
      // Location 0 is the dock bucket; the caller's record object is changed as well.
      data.LocationId = 0;
      AddData(data);
    }

    /// <summary>
    /// For each portal, SaveHierarchy builds the target animal's tree, which is attached under the
    /// target area node in the target scene. Its records are then moved into that scene.
    /// </summary>
    public void AddPortalData(List<ActionAreaDoorPortal.PortalData> dataList)
    {
      foreach (ActionAreaDoorPortal.PortalData portalData in dataList)
      {
        List<SaveData> animalData = new List<SaveData>();
        HierarchyData destinationArea = HierarchyHelper.GetHierarchyFromId(this.HierarchyData[portalData.targetSceneId], portalData.targetSceneAreaID);
        // Children map a node to an int, and every insertion in this file uses 0.
        destinationArea.children.Add(HierarchyHelper.SaveHierarchy(portalData.targetAnimal, ref animalData), 0);

        this.HierarchyData[portalData.targetSceneId] = HierarchyHelper.UpdateItemFromHierarchy(this.HierarchyData[portalData.targetSceneId], portalData.targetSceneAreaID, destinationArea);
        List<SaveData> animalSaveData = new List<SaveData>(); 
        foreach (SaveData data in animalData)
        {
          if (data is AnimalSaveData)
          {
            animalSaveData.Add(data);
          }
          else
          {
            // Non-animal records are removed from the location they still carry before being
            // re-filed. Animal records are left to ProcessAnimalData, which removes the stored
            // copy when the new location differs.
            Core.HierarchyData hierarchyData = GetSceneHierarchyData(data.LocationId);
            Dictionary<string, SaveData> itemData = GetSceneItemData(data.LocationId);
            HierarchyHelper.RemoveItemFromHierarchy(hierarchyData, data.UniqueId, ref itemData, true);
          }
          // Overwrites LocationId so that AddData files the record under the target scene.
          data.LocationId = portalData.targetSceneId;
          AddData(data);
        }
        // Animals run last, so their records and nodes are already in place.
        foreach (SaveData data in animalSaveData)
        {
          ProcessAnimalData(data);
        }
      }
    }

    /// <summary>
    /// Order matters: items and hierarchies are merged before OverwriteAnimalLocationData, which
    /// reads the default animals' records and nodes from this database.
    /// </summary>
    public void InsertDefaultGameData(SaveDatabase defaultGameData)
    {
      this.signature.ApplySignature(defaultGameData.signature);
      this.AddGameData(defaultGameData.ItemData);
      this.AddGameHierarchy(defaultGameData.HierarchyData);
      this.OverwriteAnimalLocationData(defaultGameData.AnimalData);
    }

    /// <summary>
    /// Empties the dock bucket but keeps both the bucket and the dock tree.
    /// </summary>
    public void ClearDockData()
    {
      if (ItemData.ContainsKey(0))
      {
        ItemData[0].Clear();
      }
    }

    /// <summary>
    /// Replaces a scene's records with the given dictionary, which is stored by reference and not
    /// copied. The scene's game is added to SavedGames only when at least one record is not an
    /// animal.
    /// </summary>
    public void AddSceneData(int sceneid, Dictionary<string, SaveData> itemData)
    {
      if (ItemData.ContainsKey(sceneid))
      {
        ItemData[sceneid] = itemData;
      }
      else
      {
        ItemData.Add(sceneid, itemData);
      }

      bool nonAnimalDataFound = false;
      foreach (KeyValuePair<string, SaveData> data in itemData)
      {
        if (!(data.Value is AnimalSaveData))
        {
          nonAnimalDataFound = true;
          break;
        }
      }

      if (!nonAnimalDataFound)
        return;

      string gameName = ItemTypeHelper.GetGameName(sceneid);

      if (!SavedGames.Contains(gameName))
      {
        SavedGames.Add(gameName);
      }
    }

    public void AddGameData(Dictionary<int, Dictionary<string, SaveData>> itemData)
    {
      foreach (KeyValuePair<int, Dictionary<string, SaveData>> data in itemData)
      {
        AddSceneData(data.Key, data.Value);
      }
    }

    /// <summary>
    /// Null trees are ignored. The key is the root dataId converted to int, so it must be numeric.
    /// An existing tree under that key is replaced, and the key's game is listed in SavedGames.
    /// </summary>
    public void AddHierarchy(Core.HierarchyData hierarchy)
    {
      if (hierarchy == null)
      {
        return;
      }
      int key = Convert.ToInt32(hierarchy.dataId);
      if (HierarchyData.ContainsKey(key))
      {
        HierarchyData[key] = hierarchy;
      }
      else
      {
        HierarchyData.Add(key, hierarchy);
      }
      string gameName = ItemTypeHelper.GetGameName(key);

      if (!SavedGames.Contains(gameName))
      {
        SavedGames.Add(gameName);
      }
    }

    /// <summary>
    /// Stores the dock tree under key 0 whatever its dataId and, unlike AddHierarchy, leaves
    /// SavedGames untouched.
    /// </summary>
    public void AddDockHierarchy(Core.HierarchyData hierarchy)
    {
      if (HierarchyData.ContainsKey(0))
      {
        HierarchyData[0] = hierarchy;
      }
      else
      {
        HierarchyData.Add(0, hierarchy);
      }
    }

    /// <summary>
    /// Builds a fresh dock view for a scene: a root with dataId "0" whose children are the trees of
    /// every animal not currently in sceneId, together with their records. Neither output is stored
    /// back into this database.
    /// </summary>
    public void GetDockData(out Dictionary<string, SaveData> dockItemData, out Core.HierarchyData dockHierarchyData, int sceneId)
    {
      dockItemData = new Dictionary<string, SaveData>();
      dockHierarchyData = new Core.HierarchyData();
      dockHierarchyData.dataId = "0";
      dockHierarchyData.children = new Dictionary<HierarchyData, int>();
      foreach (var AnimalHierarchydata in this.AnimalData)
      {
        AnimalLocationData AnimalHierarchyLocationdata = AnimalHierarchydata.Value;
        if (AnimalHierarchyLocationdata.CurrentSceneID != sceneId)
        {
          Dictionary<string, SaveData> sceneWithDockedanimalItemData = this.GetSceneItemData(AnimalHierarchydata.Value.CurrentSceneID);
          SaveData animalData = null; 
          if (sceneWithDockedanimalItemData != null)
            sceneWithDockedanimalItemData.TryGetValue(AnimalHierarchydata.Value.UniqueDataID, out animalData);

          AnimalSaveData animalItemData = animalData as AnimalSaveData;
          // An animal with no record in its stored scene is logged and left out.
          if (animalItemData == null)
          {
            Debug.LogError("Cannot find animalData for animal  " + AnimalHierarchydata.Key + " in scene " + ItemTypeHelper.GetSceneName(AnimalHierarchydata.Value.CurrentSceneID) + ", please re-save the default data of this scene.");
            continue;
          }

          Core.HierarchyData sceneWithDockedanimalHierarchyData = this.GetSceneHierarchyData(AnimalHierarchydata.Value.CurrentSceneID);
          HierarchyData animalHierarchyData = HierarchyHelper.GetHierarchyFromId(sceneWithDockedanimalHierarchyData, animalItemData.UniqueId);
          // When there is no tree node, a bare node is made and only the animal record is added;
          // otherwise every record under the node is collected.
          if (animalHierarchyData == null)
          {
            Debug.LogError("Cannot find hierarchyData for animal with ID: " + AnimalHierarchydata.Key + ", probably the game in which animal was located got deleted. If this is default save data, please resave all scenes and make sure the animals are saved properly. Continuing by adding orphan animals into dock");
            animalHierarchyData = new HierarchyData();
            animalHierarchyData.dataId = animalItemData.UniqueId;
            animalHierarchyData.children = new Dictionary<HierarchyData, int>();
            dockItemData.Add(animalItemData.UniqueId, animalItemData);
          }
          else
            HierarchyHelper.GetSaveDataFromHierarchy(animalHierarchyData, sceneWithDockedanimalItemData, ref dockItemData);

          dockHierarchyData.children.Add(animalHierarchyData, 0);
        }
      }
    }

    public void AddGameHierarchy(Dictionary<int, Core.HierarchyData> hierarchyData)
    {
      foreach (KeyValuePair<int, Core.HierarchyData> data in hierarchyData)
      {
        AddHierarchy(data.Value);
      }
    }

    /// <summary>
    /// Merges the records of every scene whose game id equals gameId into one dictionary keyed by
    /// unique id. On a repeated id, the copy enumerated first is kept and the others are logged.
    /// Orphans are then added from the current game name's list, not from gameId.
    /// </summary>
    public Dictionary<string, SaveData> GetGameItemData(int gameId)
    {
      List<int> allsceneIds = new List<int>(ItemData.Keys);
      List<int> scenesOfGame = allsceneIds.FindAll(sceneid => ItemTypeHelper.GetGameId(sceneid) == gameId);

      Dictionary<string, SaveData> gameData = new Dictionary<string, SaveData>();

      foreach (int sceneId in scenesOfGame)
      {
        foreach (KeyValuePair<string, SaveData> saveData in ItemData[sceneId])
        {
          if (gameData.ContainsKey(saveData.Key))
          {
            Debug.LogError("WARNING : Item with ID " + saveData.Key + "is duplicated! Please resave default data.");
            continue;
          }
          gameData.Add(saveData.Key, saveData.Value);
        }
      }

      List<SaveData> orphinItems = null;
      if (OrphanItems.TryGetValue(LinkerGameGlobalManager.GameName.ToString(), out orphinItems))
      {
        foreach (SaveData orphinItemData in orphinItems)
        {
          if (gameData.ContainsKey(orphinItemData.UniqueId))
          {
            Debug.LogError("WARNING : Item with ID " + orphinItemData.UniqueId + "is duplicated! Please resave default data.");
            continue;
          }
          gameData.Add(orphinItemData.UniqueId, orphinItemData);
        }
      }

      return gameData;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made through it alter the database; returns null
    /// when the scene has no bucket.
    /// </summary>
    public Dictionary<string, SaveData> GetSceneItemData(int sceneId)
    {
      if (ItemData.ContainsKey(sceneId))
      {
        return ItemData[sceneId];
      }
      return null;
    }

    public Dictionary<string, SaveData> GetDockItemData()
    {
      if (ItemData.ContainsKey(0))
      {
        return ItemData[0];
      }
      return null;
    }

    /// <summary>
    /// Returns the stored tree itself, or null when the location has none.
    /// </summary>
    public HierarchyData GetSceneHierarchyData(int sceneId)
    {
      if (HierarchyData.ContainsKey(sceneId))
      {
        return HierarchyData[sceneId];
      }
      return null;
    }

    /// <summary>
    /// Falls back to Day when the current game has no entry.
    /// </summary>
    public TimeState GetCurrentTimeState()
    {
      if (DayNightData.ContainsKey(LinkerGameGlobalManager.GameName))
      {
        return DayNightData[LinkerGameGlobalManager.GameName];
      }

      return TimeState.Day;
    }

    /// <summary>
    /// Drops only the records; the scene's tree and AnimalData stay as they are.
    /// </summary>
    public void RemoveDataOfScene(int sceneId)
    {
      if (ItemData.ContainsKey(sceneId))
      {
        ItemData.Remove(sceneId);
      }
    }

    /// <summary>
    /// Iterates over snapshots of the keys, since records are removed during the loop. Records
    /// native to the game are removed through their location's hierarchy, and animals among them
    /// lose their AnimalData entry. Records of other games currently in the deleted game are
    /// removed; animals lose their entry, and the rest become orphans. Finally every tree belonging
    /// to the game is dropped, and the game's name is removed from SavedGames.
    /// </summary>
    public void RemoveDataOfGame(string gameName)
    {

      List<int> allSceneIds = new List<int>(ItemData.Keys);
      foreach (int sceneId in allSceneIds)
      {
        Dictionary<string, SaveData> itemData = ItemData[sceneId];
        List<string> allUniqueIds = new List<string>(ItemData[sceneId].Keys);
        foreach (string id in allUniqueIds)
        {
          SaveData data = ItemData[sceneId][id];
          //Remove if native belongs to game that we are deleting
          if (data.NativeGame == gameName)
          {
            HierarchyData[data.LocationId] = HierarchyHelper.RemoveItemFromHierarchy(HierarchyData[data.LocationId], data.UniqueId, ref itemData, false);
            bool remove = data is AnimalSaveData;
            if (remove)
            {
              AnimalType type = (data as AnimalSaveData).animalType;
              Debug.Log("Deleting animal " + type + " from native game " + gameName);
              AnimalData.Remove(type);
            }
          }
          //If native game doesn't belong to game we are deleting and the item have location ID in the game we are deleting, remove from the game
          else if (data is ItemSaveData && (data as ItemSaveData).CurrentGame == gameName)
          {
            ItemData[sceneId].Remove(id);
            bool remove = data is AnimalSaveData;
            if (remove)
            {
              AnimalType type = (data as AnimalSaveData).animalType;
              Debug.Log("Deleting native animal " + type + " from external game " + gameName);
              AnimalData.Remove(type);
            }
            else
            {
              AddOrphinData(data);
            }
          }
        }
      }
      List<int> allHierarchyIds = new List<int>(HierarchyData.Keys);
      foreach (int id in allHierarchyIds)
      {
        //Remove the entire game's hierarchy
        if (ItemTypeHelper.GetGameName(id) == gameName)
        {
          HierarchyData.Remove(id);
        }
      }
      if (SavedGames.Contains(gameName))
      {
        SavedGames.Remove(gameName);
      }
    }

    /// <summary>
    /// Ignores a record whose id is already listed for its native game, so the first copy added is
    /// the one kept.
    /// </summary>
    public void AddOrphinData(SaveData orphin)
    {
      if (OrphanItems.ContainsKey(orphin.NativeGame))
      {
        List<SaveData> items = OrphanItems[orphin.NativeGame];
        for (int i = 0; i < items.Count; i++)
        {
          if (items[i].UniqueId == orphin.UniqueId)
          {
            return;
          }
        }
        items.Add(orphin);
      }
      else
      {
        List<SaveData> orphinList = new List<SaveData>();
        orphinList.Add(orphin);
        OrphanItems.Add(orphin.NativeGame, orphinList);
      }
    }

    /// <summary>
    /// Removes only the first entry with a matching id; a missing game or id does nothing.
    /// </summary>
    public void RemoveOrphinData(SaveData orphin)
    {
      if (OrphanItems.ContainsKey(orphin.NativeGame))
      {
        List<SaveData> items = OrphanItems[orphin.NativeGame];
        for (int i = 0; i < items.Count; i++)
        {
          if (items[i].UniqueId == orphin.UniqueId)
          {
            items.RemoveAt(i);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Stamps the current game, the operating-system user name, and a local time with month, day
    /// and milliseconds but no year. dataVersionNo is always set to 2, and gameDataVersion is
    /// stored for the current game only, leaving other games' entries unchanged.
    /// </summary>
    public void SetSignature(int gameDataVersion)
    {
      signature.game = LinkerGameGlobalManager.GameName;
      signature.modifier = Environment.UserName;
      signature.timeStamp = DateTime.Now.ToString("MM-dd-HH:mm:ss.fff");
      signature.dataVersionNo = 2;
      if(signature.gameDataVersionDictionary == null)
      {
        signature.gameDataVersionDictionary = new Dictionary<Games, int>();
      }
      if (signature.gameDataVersionDictionary.ContainsKey(LinkerGameGlobalManager.GameName))
      {
        signature.gameDataVersionDictionary[LinkerGameGlobalManager.GameName] = gameDataVersion;
      }
      else
      {
        signature.gameDataVersionDictionary.Add(LinkerGameGlobalManager.GameName, gameDataVersion);
      }
    }
  }
}
