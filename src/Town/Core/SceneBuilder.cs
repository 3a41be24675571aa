/*
 * Rebuilds a town scene from a save database by restoring static areas and pooled draggable items
 * along the saved hierarchy. Items of inactive seasons are dropped, and in play mode the animal
 * dock, the orphaned items that belong to this location and the day/night time are restored.
 * Initialize caches the default save data and a map of the scene's default hierarchy, which
 * ReturnOrphanToParent uses to find where an orphan belongs, so Initialize has to run before any
 * orphan is returned. LocalSceneManager calls Initialize, then SetUpSceneFromDataBase, and calls
 * ReturnOrphanToParent for orphans it puts back at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneBuilder : MonoBehaviour, IInitializeable
    {
        #region Param
        [SerializeField]
        AnimalDock animalDock;

        [SerializeField]
        DayNightController dayNightController;

        /// <summary>
        /// Taken from LocalSceneManager.Instance in Initialize, or at scene setup if it is still
        /// unset.
        /// </summary>
        LocalSceneManager localSceneManager;
        /// <summary>
        /// Default save data, loaded once; it supplies the default positions and data used when an
        /// orphan is returned.
        /// </summary>
        SaveDatabase defaultDataCache;
        /// <summary>
        /// Maps item UIDs to their chain of objects and areas in the current location's default
        /// hierarchy.
        /// </summary>
        DataMap sceneDefaultDataMap;

        #endregion

        #region IInitializeable implementation

        public void Initialize()
        {
            localSceneManager = LocalSceneManager.Instance;
            defaultDataCache = SaveDataManager.LoadDefaultData(false);
            InitializeDataMap();
        }
        void InitializeDataMap()
        {
            HierarchyData sceneDefaultHierarchy = defaultDataCache.GetSceneHierarchyData(LocationTypeHelper.GetCurrentLocationId());
            sceneDefaultDataMap =DefaultDataMapper.GetDataMapFromHierarchy(sceneDefaultHierarchy);
        }
        #endregion

        #region Public methods

        public void SetUpSceneFromDataBase(SaveDatabase database)
        {
            if (localSceneManager == null)
            {
                localSceneManager = LocalSceneManager.Instance;
            }

            int scene = LocationTypeHelper.GetCurrentLocationId();
            // Missing item data for the scene becomes an empty dictionary, so the season filter
            // below still runs.
            Dictionary<string, SaveData> itemDatabase = database.GetSceneItemData(scene) ?? new Dictionary<string, SaveData>();
            HierarchyData hierarchyData = database.GetSceneHierarchyData(scene);
            List<string> markedUids = new List<string>();

            //remove inactive seasonal items
            foreach (SaveData saveData in itemDatabase.Values)
            {
                ItemSaveData itemData = saveData as ItemSaveData;
                if (itemData != null)
                {
                    TownSeason season = ItemFactory.GetItemSeason(itemData.ItemId);
                    // Items from the Normal season always load. Other items load only in the
                    // current season.
                    if (season != TownSeason.Normal && season != LinkerGameGlobalManager.CurrentSeason)
                    {
                        // UIDs are collected here and removed after the loop, outside the
                        // enumeration of itemDatabase.Values. With current season S, a Normal item
                        // and an S item stay, while an item of any other season is removed.
                        markedUids.Add(itemData.UniqueId);
                        
                    }
                }
            }
            foreach(string uid in markedUids)
            {
                HierarchyHelper.RemoveItemFromHierarchy(hierarchyData, uid, ref itemDatabase, false);
            }

            //set up static + dynamic items
            if (hierarchyData != null)
            {
                // Nothing is built when the database has no hierarchy for this location.
                SetUpHierarchy(localSceneManager, hierarchyData, itemDatabase);
            }

            if (Application.isPlaying)
            {
                //Animal dock, orphan items and day/night only needs to be loaded in game
                Dictionary<string, SaveData> dockItems = database.GetDockItemData();
                // The dock's own data is applied only when the dock data holds an entry under its
                // UniqueDataID; its children are built next from GetDockData.
                if (dockItems != null && dockItems.ContainsKey(animalDock.UniqueDataID))
                {
                    animalDock.ApplySaveData(dockItems[animalDock.UniqueDataID]);
                }

                Dictionary<string, SaveData> itemlistcopy;
                HierarchyData data;
                database.GetDockData(out itemlistcopy, out data, scene);
                SetUpHierarchy(animalDock, data, itemlistcopy);

                // Returns only the orphans that were actually placed.
                List<SaveData> loadedOrphans = SetUpOrphanItems(database);

                //Make sure we remove the loaded orphans from our db copy to prevent them being saved twice
                loadedOrphans.ForEach(orphan => database.RemoveOrphinData(orphan));


                if (dayNightController)
                {
                    dayNightController.SetTimeState(database.GetCurrentTimeState());
                }
            }
        }

        /// <summary>
        /// Orphans are grouped under the game name. Only those whose default location is the
        /// current one are taken from the pool, given their saved data and returned to their
        /// default parent, and wearables keep their saved state instead of being reset. Orphans
        /// that can't be placed are left out of the result and so stay in the database.
        /// </summary>
        List<SaveData> SetUpOrphanItems(SaveDatabase database)
        {
            List<SaveData> loadedOrphans = new List<SaveData>();

            List<SaveData> orphanItems = null;

            if (database.OrphanItems.TryGetValue(LinkerGameGlobalManager.GameName.ToString(), out orphanItems))
            {
                foreach (var orphanData in orphanItems)
                {
                    //we don't want to load orphan wearables belonging to the store, instead we give out ownership in the store itself
                    if(orphanData.DefaultLocationId == LocationTypeHelper.GetCurrentLocationId())
                    {
                        ItemDraggable orphan = ItemDraggablePoolManager.Instance.GetItem((orphanData as ItemSaveData).ItemId);
                        if (orphan)
                        {
                            orphan.Initialize();
                            orphan.ApplySaveData(orphanData);
                            bool toDefaultState = !(orphan is ItemWearable);
                            bool returnedOrphan = ReturnOrphanToParent(orphan, toDefaultState);
                            if (returnedOrphan)
                            {
                                loadedOrphans.Add(orphanData);
                            }
                        }
                    }
                }
            }

            return loadedOrphans;
        }

        /// <summary>
        /// Walks the saved hierarchy recursively; each child's key is its hierarchy node and its
        /// value is the index of the parent's saveable area that holds it. Static IDs are looked up
        /// among objects the area already holds and get saved data only when marked for saving.
        /// Other IDs are pooled items that are activated, given their data and attached to the area
        /// at their position, and each found child is then built from its own node.
        /// </summary>
        void SetUpHierarchy(SaveableObject parent, HierarchyData hierarchydata, Dictionary<string, SaveData> itemDatabase)
        {
            if (hierarchydata.children != null)
            {
                List<ActionAreaAttach> areas = parent.GetSaveableAreas();
                foreach (var child in hierarchydata.children)
                {
                    string childId = child.Key.dataId;
                    SaveableObject childObject = null;
                    if (SaveDataHelper.IsStaticID(childId))
                    {
                        childObject = areas[child.Value].GetPossessedObjectWithID(childId);

                        SaveableObjectStatic static_obj = (SaveableObjectStatic)childObject;

                        if (static_obj == null)
                        {
                            Debug.LogError("SceneBuilder: Could not find static area with ID : " + childId + ", ignoring savedata of this area.");
                            continue;
                        }

                        SaveData data;
                        if (static_obj.MarkedForSaving() && itemDatabase.TryGetValue(childId, out data))
                        {
                            childObject.ApplySaveData(data);
                        }
                    }
                    else
                    {
                        if (itemDatabase.ContainsKey(childId))
                        {
                            ItemSaveData itemData = itemDatabase[childId] as ItemSaveData;

                            childObject = ItemDraggablePoolManager.Instance.GetItem(itemData.ItemId);
                            if (childObject != null)
                            {
                                childObject.gameObject.SetActive(true);
                                childObject.Initialize();
                                childObject.ToggleObject(ObjectState.Active, true);
                                childObject.ApplySaveData(itemData);

                                Vector3 setPosition = itemData.Position.position;
                                // A saved local position is used when it was recorded against this
                                // same parent and is converted to world space through the parent's
                                // transform; otherwise the saved world position is used.
                                if (itemData.LocalPosition != null && parent.UniqueDataID == itemData.LocalPosition.parentId)
                                {
                                    setPosition = parent.transform.TransformPoint(itemData.LocalPosition.localPosition);
                                }

                                areas[child.Value].ForceTriggerAction(childObject as ItemDraggable, setPosition);
                            }
                            else
                            {
                                Debug.LogError("SceneBuilder: item " + itemData.ItemId + " can't be found");
                            }
                        }
                    }

                    if (childObject != null)
                    {
                        SetUpHierarchy(childObject, child.Key, itemDatabase);
                    }
                    else
                    {
                        Debug.LogError("SceneBuilder : unable to find scene-area with ID : " + childId + ", probably due to a change in static id in the scene. Please re-save default data or remove hierarchydata with this id from the defaultdata.");
                    }
                }
            }
            else
            {
                Debug.Log("This hierarchy is empty, ID : " + hierarchydata.dataId);
            }
        }
               

        /// <summary>
        /// Looks up the orphan's path in the default data map and resolves each node to an area,
        /// starting from the scene manager's areas and stopping at the first object that can't be
        /// found. The orphan is placed at its default position, with the deepest area tried first
        /// and the others toward the scene root after it. Returns false when the map has no path or
        /// no area accepts the item.
        /// </summary>
        public bool ReturnOrphanToParent(ItemDraggable orphan, bool toDefaultState = true)
        {
            bool success = false;
            List<DataMap.DataMapNode> nodes = sceneDefaultDataMap.Get(orphan.UniqueDataID);
            if (nodes != null)
            {
                SaveableObject parent = localSceneManager;
                List<ActionAreaAttach> parentAreas = new List<ActionAreaAttach>();
                // The first node's area index is applied directly to the scene manager's areas.
                parentAreas.Add(parent.GetSaveableAreas()[nodes[0].objectAreaId]);

                for (int i = 1; i < nodes.Count; ++i)
                { 
                    DataMap.DataMapNode node = nodes[i];
                    SaveableObject childobject = parentAreas[parentAreas.Count - 1].GetPossessedObjectWithID(node.objectId);
                    if (childobject != null)
                    {
                        parentAreas.Add(childobject.GetSaveableAreas()[node.objectAreaId]);
                    }
                    else
                    {
                        break;
                    }
                }

                //set up default parent
                if (parentAreas.Count > 0)
                {
                    Dictionary<string, SaveData> defaultitems = defaultDataCache.GetSceneItemData(LocationTypeHelper.GetCurrentLocationId());

                    Vector3 defaultPosition = (defaultitems[orphan.UniqueDataID] as ItemSaveData).Position.position;

                    orphan.gameObject.SetActive(true);
                    orphan.ToggleObject(ObjectState.Active, true);
                    if (toDefaultState)
                    {
                        orphan.ResetData();
                        orphan.ApplySaveData(defaultitems[orphan.UniqueDataID]);
                    }

                    // Example: nodes for scene area 2 and then shelf area 0 resolve to two areas,
                    // so the shelf's area 0 is tried first and scene area 2 only if that fails.
                    for (int i = parentAreas.Count - 1; i >= 0; --i)
                    {
                        if (parentAreas[i].ForceTriggerAction(orphan, defaultPosition))
                        {
                            success = true;
                            break;
                        }
                    }
                }
            }

            return success;
        }

        #endregion
    }
}
