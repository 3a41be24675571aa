/*
 * Runs the save and load cycle for one town scene. Initialize prepares the child controllers,
 * creates the item lists and has the SceneBuilder rebuild the scene from the save database. During
 * play, items report activation and orphaning through the Notify methods, and portal triggers are
 * recorded. SaveSceneData then writes the scene hierarchy, animal dock, orphaned items, portal
 * data and day/night state into one database and hands it back to SaveDataManager. Initialize must
 * run before the Notify methods or SaveSceneData, which use the lists it creates; several methods
 * also serve as inspector buttons outside play mode.
 */
using EasyEditor;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Core class for the managing scene-elements in the DRATEREX town framework.
    /// </summary>
    public class LocalSceneManager : SaveableObjectStatic
    {
        /// <summary>
        /// Set by Initialize, or earlier by a scene search in FindInstance when Instance is read
        /// first.
        /// </summary>
        private static LocalSceneManager _instance;

        #region Inspector member fields
        /// <summary>
        /// Read by LinkerGameGlobalManager.TrySaveGameState to skip the saves made on focus loss
        /// and on quit.
        /// </summary>
        [SerializeField]
        [Inspector(group = LocalSceneManagerInspectorGroups.SaveData)]
        [Message(text = "Toggle on to prevent any data being saved during playsession.")]
        private bool sandboxMode = false;
        
        /// <summary>
        /// When on, Initialize neither initializes the SceneBuilder nor loads save data.
        /// </summary>
        [SerializeField]
        [Message(text = "Toggle on to prevent any data being load for test scene.")]
        private bool dontLoadData = false;

        /// <summary>
        /// Items that reported themselves through NotifyItemActivated, each at most once;
        /// CleanDynamicItems returns the draggable ones to the pool.
        /// </summary>
        [SerializeField]        
        [Inspector(group = LocalSceneManagerInspectorGroups.Items)]
        [ReadOnly]
        private List<ItemBase> activeItems;     

        /// <summary>
        /// Orphaned items waiting to be written; SaveSceneData empties it once they are saved.
        /// </summary>
        [SerializeField]        
        [ReadOnly]
        private List<ItemDraggable> orphanItems;

        /// <summary>
        /// Handed to each activated draggable as its drag plane.
        /// </summary>
        [SerializeField]        
        [Inspector(group = LocalSceneManagerInspectorGroups.OtherSettings)]
        private DPPlane dragPlane;

        [SerializeField]
        private AnimalDock animalDock; 
        [SerializeField]
        private ItemDraggableFrontPlan frontPlan;   
        [SerializeField]
        private SceneBuilder sceneBuilder;      
        [SerializeField]
        private CameraController cameraController;

        [SerializeField]
        private DayNightController dayNightController;

        [SerializeField]
        private ZenvoRix.SoundPlayer soundPlayer;

        /// <summary>
        /// Raised at the end of Initialize, just before Initialized becomes true; OnDestroy clears
        /// it together with OnScenePreparingSave.
        /// </summary>
        public System.Action OnSceneInitialized;
        /// <summary>
        /// Raised in SaveSceneData after dragged items are released and before the database is
        /// loaded, so listeners can settle their state first.
        /// </summary>
        public System.Action OnScenePreparingSave;

        [SerializeField]
        private bool logEnterEvent = true;
        #endregion

        #region Private member fields
        /// <summary>
        /// Portal triggers recorded by NotifyAnimalTriggeredPortal, at most one per target animal,
        /// written on the next save.
        /// </summary>
        List<ActionAreaDoorPortal.PortalData> portalData;
        bool initialized;
        /// <summary>
        /// Set when loading the save data failed; SaveSceneData then returns without writing
        /// anything.
        /// </summary>
        bool curruptedScene;
        #endregion

        #region Public properties
        public static LocalSceneManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns null, and logs an error, when the scene has no LocalSceneManager.
        /// </summary>
        private static LocalSceneManager FindInstance()
        {
            LocalSceneManager instance = FindObjectOfType<LocalSceneManager>();
            if (instance == null)
            {
                Debug.LogError("No LocalSceneManager found in scene!");
            }
            return instance;
        }

        public bool SandBoxMode { get { return sandboxMode; } }

        public bool DontLoadData { get { return dontLoadData; } }

        public bool Initialized { get { return initialized; } }

        public List<ItemBase> ActiveItems { get { return activeItems; } }

        public ZenvoRix.SoundPlayer SoundPlayer { get { return soundPlayer; } }

        public CameraController CameraController { get { return cameraController; } }
        #endregion

        #region Unity Callbacks
        void Awake()
        {
        }

        /// <summary>
        /// Drops all subscribers so the destroyed manager doesn't keep them referenced.
        /// </summary>
        void OnDestroy()
        {
            OnSceneInitialized = null;
            OnScenePreparingSave = null;
        }

        void MarkCurrentSceneDirty()
        {

        }
        #endregion

        #region SaveableObjectStatic public methods
        /// <summary>
        /// Order matters here. The lists are created first, child controllers initialize before
        /// base.Initialize, and the SceneBuilder initializes before LoadLocalSaveData, because it
        /// loads the default data and data map that placing orphans needs. Play-only work is
        /// guarded by Application.isPlaying because this method is also an inspector action.
        /// </summary>
        [Inspector(group = "General")]
        public override void Initialize()
        {
            _instance = this;
            activeItems = new List<ItemBase>();
            orphanItems = new List<ItemDraggable>();
            portalData = new List<ActionAreaDoorPortal.PortalData>();

            cameraController.Initialize();
            animalDock.Initialize();
            frontPlan.Initialize();

            if (Application.isPlaying)
            {
                if (soundPlayer != null)
                {
                    soundPlayer.Initialize();
                }

                MainUI.Instance.Show();

                // Reading the global manager's Instance creates that manager if it is missing.
                AssertGlobalManagerPresent();
                AssertMusicPlayerPresent();
            }

            base.Initialize();
            SortOwnedAreas();

            if (!DontLoadData && Application.isPlaying)
            {
                sceneBuilder.Initialize();
                LoadLocalSaveData();
            }

            if (Application.isPlaying)
            {
                if (logEnterEvent)
                {
                    // The area-enter analytics event is sent only when logEnterEvent is on.
                    TownAnalyticsHelper.LogEnterArea(LocationTypeHelper.GetCurrentSceneName());
                }
                ItemDraggablePoolManager.Instance.RefreshItemSoundList();
            }

            if(OnSceneInitialized != null)
            {
                OnSceneInitialized();
            }

            initialized = true;
        }

        #region Unity editor GUI actions
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
        }

        public override SaveData GetSaveData()
        {
            return base.GetSaveData();
        }

        /// <summary>
        /// The scene's hierarchy node takes the current location id as its id.
        /// </summary>
        public override HierarchyData GetHierarchyData()
        {
            string id = LocationTypeHelper.GetCurrentLocationId().ToString();
            return new HierarchyData(this, id);
        }

        /// <summary>
        /// Returns without writing before Initialize has finished or after a failed load.
        /// </summary>
        public void SaveSceneData()
        {
            if (!initialized || curruptedScene)
                return;

            // Orphans are returned to the pool before the save, but they stay in orphanItems until
            // SaveOrphanDataToDatabase has written them.
            CleanOrphanItems();
            //prepare scene for saving
            frontPlan.ReleaseAllDraggedItemDraggables();
            if (OnScenePreparingSave != null)
                OnScenePreparingSave();
            
            // LoadData(false) gives the database that the steps below edit in place before it is
            // stored in a single SaveData call.
            SaveDatabase database = SaveDataManager.LoadData(false);

            //save scene data
            SaveSceneDataToDatabase(database);

            //save dock data
            SaveDockDataToDatabase(database);

            //save orphan data
            SaveOrphanDataToDatabase(database);
            // Emptied only after the orphans are written, so each orphan is saved exactly once.
            orphanItems.Clear();

            //save portal data
            SavePortalDataToDatabase(database); ;

            //save time state
            SaveTimeStateToDatabase(database);

            SaveDataManager.SaveData(database);
        }

        public void SaveDefaultData()
        {

        }

        /// <summary>
        /// Writes the dock into the default data instead of the user save.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.SavingActions, rendererType = RendererTypes.ButtonRendererRed)]
        public void SaveDefaultDockData()
        {
            SaveDatabase database = SaveDataManager.LoadDefaultData(false);
            SaveDockDataToDatabase(database);
            SaveDataManager.SaveDefaultData(database);
        }

        void SaveSceneDataToDatabase(SaveDatabase database)
        {
            // Old entries for this location are removed first, so items no longer in the hierarchy
            // don't stay in the save.
            database.RemoveDataOfScene(LocationTypeHelper.GetCurrentLocationId());

            List<SaveData> saveDatas = new List<SaveData>();
            HierarchyData hData = HierarchyHelper.SaveHierarchy(this, ref saveDatas);

            database.SaveScene(hData, saveDatas);       
        }
         
        /// <summary>
        /// Same as SaveSceneDataToDatabase, but copies each entry's LocationId into
        /// DefaultLocationId; SceneBuilder compares DefaultLocationId with the current location
        /// when it loads orphans.
        /// </summary>
        void SaveSceneDefaultDataToDatabase(SaveDatabase database)
        {
            database.RemoveDataOfScene(LocationTypeHelper.GetCurrentLocationId());

            List<SaveData> saveDatas = new List<SaveData>();
            HierarchyData hData = HierarchyHelper.SaveHierarchy(this, ref saveDatas);

            foreach(SaveData saveData in saveDatas)
            {
                saveData.DefaultLocationId = saveData.LocationId;
            }

            database.SaveScene(hData, saveDatas);
        }

        void SaveDockDataToDatabase(SaveDatabase database)
        {
            // Dock data is cleared and rewritten in full from the dock's current hierarchy.
            database.ClearDockData();

            List<SaveData> saveDatas = new List<SaveData>();
            HierarchyData hData = HierarchyHelper.SaveHierarchy(animalDock, ref saveDatas);

            database.SaveDock(hData, saveDatas);
        }

        /// <summary>
        /// Appends the save data of every tracked orphan.
        /// </summary>
        void SaveOrphanDataToDatabase(SaveDatabase database)
        {
            foreach (var orphan in orphanItems)
            {
                database.AddOrphinData(orphan.GetSaveData());
            }
        }

        /// <summary>
        /// Nothing is written when no portal was triggered.
        /// </summary>
        void SavePortalDataToDatabase(SaveDatabase database)
        {
            if(portalData.Count > 0)
            {
                database.AddPortalData(portalData);
            }
        }

        /// <summary>
        /// Skipped when no DayNightController is assigned.
        /// </summary>
        void SaveTimeStateToDatabase(SaveDatabase database)
        {
            if(dayNightController != null)
            {
                database.SaveTimeState(dayNightController.GetTimeState());
            }
        }

        /// <summary>
        /// In play mode, returns every draggable active item to the pool; activeItems itself is
        /// left as it is.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.DeletingActions)]
        public void CleanDynamicItems()
        {
            if(Application.isPlaying)
            {
                foreach (var item in activeItems)
                {
                    if(item is ItemDraggable)
                    {
                        ItemDraggablePoolManager.Instance.ReturnItem(item as ItemDraggable);
                    }
                }
            }
        }

        [Inspector(group = LocalSceneManagerInspectorGroups.LoadingActions)]
        public void LoadDefaultData()
        {
        }

        [Inspector(group = LocalSceneManagerInspectorGroups.LoadingActions)]
        void LoadLocalSaveData()
        {
			// Store and enterprise installs catch load failures. The error is logged and reported,
			// the scene is marked so SaveSceneData won't write, the save data is deleted and the
			// scene reloaded. Other install modes let the exception propagate out of Initialize.
			bool storeBuild = Application.installMode == ApplicationInstallMode.Store || Application.installMode == ApplicationInstallMode.Enterprise;
            if(storeBuild)
            {
                try
                {
                    SaveDatabase database = SaveDataManager.LoadData(false);
                    sceneBuilder.SetUpSceneFromDataBase(database);
                }
                catch(Exception e)
                {
                    Debug.LogError("LocalSceneManager : Something went wrong when loading in user save data, resetting to default data. " + e.ToString());
                    TownAnalyticsHelper.LogUserExperiencedError("BrokenSceneBuilder", e.ToString());
                    curruptedScene = true;
                    SaveDataManager.DeleteSaveData();

                    TownLoader.ReloadCurrentScene(true);
                }
            }
            else
            {
                SaveDatabase database = SaveDataManager.LoadData(false);
                sceneBuilder.SetUpSceneFromDataBase(database);
            }
        }

        [Inspector(group = LocalSceneManagerInspectorGroups.DeletingActions)]
        public void DeleteLocalSaveData()
        {
        }
        #endregion

        #endregion Public Methods

        #region Other public functionality
        /// <summary>
        /// Called by the active saveable object if it is requesting to be added to the scene.
        /// This needs to be called before moving the actual object to the scene hierarchy.
        /// </summary>
        public void NotifyItemActivated(ItemBase item)
        {
            // Duplicates are ignored. Only newly added draggables get the drag plane, camera and
            // front-plan registration, and only in play mode.
            if (!activeItems.Contains(item))
            {
                activeItems.Add(item);

                if(Application.isPlaying)
                {
                    // The item dragable has a plane? if so, add it

                    if (item is ItemDraggable)
                    {
                        ItemDraggable itemDragable = (ItemDraggable)item;
                        itemDragable.SetDragPlane(dragPlane);
                        itemDragable.SetDragCamera(cameraController.MainCamera);
                        frontPlan.RegisterItemDraggable(itemDragable);
                    }
                }
            }
        }

        /// <summary>
        /// With returnimmidiately, an orphan whose default location is this scene goes back to its
        /// default parent at once instead of being tracked. Otherwise it is tracked, once, for the
        /// next save.
        /// </summary>
        public void NotifyOrphanItem(ItemDraggable orphan, bool returnimmidiately = false)
        {
            if (returnimmidiately && orphan.DefaultLocationID == LocationTypeHelper.GetCurrentLocationId())
            {
                sceneBuilder.ReturnOrphanToParent(orphan);
            }
            else if (!orphanItems.Contains(orphan))
            {
                orphanItems.Add(orphan);
            }
        }

        /// <summary>
        /// Stops tracking the item, so the next save does not write it as an orphan.
        /// </summary>
        public void NotifyCancelledOrphanItem(ItemDraggable orphan)
        {
            if (orphanItems.Contains(orphan))
            {
                orphanItems.Remove(orphan);
            }
        }

        void CleanOrphanItems()
        {
            foreach (var item in orphanItems)
            {
                if (item is ItemDraggable)
                {
                    ItemDraggablePoolManager.Instance.ReturnItem(item as ItemDraggable);
                }
            }
        }

        public void NotifyAnimalTriggeredPortal(ActionAreaDoorPortal.PortalData portalData)
        {
            // Find gives default(PortalData) when nothing matches, so data is added only if no
            // stored entry has the same targetAnimal; later triggers for that animal keep the
            // first entry.
            ActionAreaDoorPortal.PortalData duplicate = this.portalData.Find(pd => pd.targetAnimal == portalData.targetAnimal);
            if (duplicate.Equals(default(ActionAreaDoorPortal.PortalData)))
            {
                this.portalData.Add(portalData);
            }

        }

        /// <summary>
        /// Collects child static objects except this one and keeps each ID that is valid for the
        /// current location and not already seen; the others are logged. The kept list goes to
        /// uidHelper.CleanUpUids. For child IDs a, a, b the kept list is a, b, and the second a is
        /// logged as not unique.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.GeneralActions)]
        public void CleanUpStaticUids()
        {
            List<SaveableObjectStatic> saveableObjectStatics = new List<SaveableObjectStatic>(GetComponentsInChildren<SaveableObjectStatic>());
            saveableObjectStatics.Remove(this);

            List<string> existingUids = new List<string>();

            string checkId = string.Empty;
            for (int i = 0; i <= saveableObjectStatics.Count - 1; i++)
            {
                checkId = saveableObjectStatics[i].UniqueDataID;

                if (!uidHelper.IsUidValid(LocationTypeHelper.GetCurrentLocationId(), checkId))
                {
                    Debug.LogError(saveableObjectStatics[i].gameObject.name + " has invalid unique id.");
                    continue;
                }
                else if (existingUids.Contains(checkId))
                {
                    Debug.LogError("Id of " + saveableObjectStatics[i].gameObject.name + " is not unique.");
                    continue;
                }

                existingUids.Add(checkId);
            }

            uidHelper.CleanUpUids(LocationTypeHelper.GetCurrentLocationId(), existingUids);
        }
        #endregion Other public functionality

        #region Play session asserts
        void AssertGlobalManagerPresent()
        {
            if (LinkerGameGlobalManager.Instance == null)
            {
                Debug.Log("No global manager present...");
            }
        }

        void AssertMusicPlayerPresent()
        {
            // Loads the Resources object named after the game followed by MusicPlayer (a game
            // named X uses XMusicPlayer) and instantiates its IMusicPlayer; a missing object or
            // component logs an error.
            string resourceName;
            Games gName = LinkerGameGlobalManager.GameName;
            resourceName = gName.ToString() + "MusicPlayer";
            GameObject sceneNameObject = ResourceManager.GetGameObject(resourceName);

            if (sceneNameObject != null)
            {
                IMusicPlayer musicPlayer = sceneNameObject.GetComponent<IMusicPlayer>();
                if (musicPlayer != null)
                {
                    musicPlayer.Instantiate();
                    return;
                }
            }
            Debug.LogError("No MusicPlayer found inside Resources/" + resourceName + " !");
        }
        #endregion Play session asserts
    }

    /// <summary>
    /// String labels used as inspector group names by the attributes above.
    /// </summary>
    public class LocalSceneManagerInspectorGroups
    {
        public const string Actions = "Actions";
        public const string Settings = "Settings";
        public const string Items = "Items";
        public const string Hierarchy = "Hierarchy";
        public const string SaveData = "Save data";
        public const string OtherSettings = "Other settings";

        public const string GeneralActions = "General";
        public const string SavingActions = "Saving";
        public const string LoadingActions = "Loading";
        public const string DeletingActions = "Delete";
    }

}
