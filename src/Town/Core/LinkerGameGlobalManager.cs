/*
 * Keeps one manager object alive across scene loads to start the town game. At startup it sends
 * the app to the DPStarter scene, or, when the app was opened through a portal from another game,
 * loads the framework and then the portal's target scene. It saves the current scene on focus loss
 * and on quit. On resume it reloads data and the scene when a portal was used or another game
 * changed the shared save data. Static fields hold the season, platform and holiday state read
 * elsewhere; Initialize starts the flow, and after a portal load CheckUpdate leads through an
 * update prompt and the parents lock to the app store link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPParentsLock;
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP;
using UnityEngine.SceneManagement;
using DRATEREX.WeChat;

namespace DRATEREX.Town.Core
{
    public class LinkerGameGlobalManager : MonoBehaviour
    {
        #region Member
        /// <summary>
        /// Backing field for Instance; only CreateInstance assigns it.
        /// </summary>
        static LinkerGameGlobalManager instance;
        /// <summary>
        /// Season version taken from remote settings by UpdateSeasonState; -1 until that runs.
        /// </summary>
        public static int CurrentSeasonVersion = -1;
        public static bool ShowAtlantisAndDesert = true;
        public static int ShowAtlantisAndDesertVersion = -1;
        /// <summary>
        /// Cleared when the app is entered through a portal, at the same point the WeChat popup is
        /// animated out.
        /// </summary>
        public static bool IsFirstWeChatPopUp = true;

        /// <summary>
        /// Creates the manager lazily on first access, so callers never need to place it in a
        /// scene.
        /// </summary>
        public static LinkerGameGlobalManager Instance
        {
            get
            {
                if (instance == null)
                {
                    CreateInstance();
                }
                return instance;
            }
        }
        const string DPSTARTER_SCENE_NAME = "DPStarter";
        public static PlatformType TargetPlatform;
        public static TownSeason CurrentSeason;
        #endregion Member

        #region DRATEREX Framework
        /// <summary>
        /// The guard keeps a second call from making a second GameObject; DontDestroyOnLoad keeps
        /// the manager and its running coroutines alive through scene loads.
        /// </summary>
        static void CreateInstance()
        {
            if (instance != null)
            {
                return;
            }
            var obj = new GameObject("GlobalManager");
            instance = obj.AddComponent<LinkerGameGlobalManager>();
            Object.DontDestroyOnLoad(obj);
        }

        TownDPFrameworkInitializer frameworkInitializer;
        /// <summary>
        /// Adds the initializer to the singleton's GameObject, through instance rather than this,
        /// on first use and reuses it afterwards.
        /// </summary>
        public TownDPFrameworkInitializer FrameworkInitializer
        {
            get
            {
                if (frameworkInitializer == null)
                {
                    frameworkInitializer = instance.gameObject.AddComponent<TownDPFrameworkInitializer>();
                }
                return frameworkInitializer;
            }
        }
        #endregion

        #region GameName
        public static Games GameName  
        {
            get { return TownGameName.GameName; }
        }

        public static int MainSceneId
        {
            get { return TownGameName.MainSceneID; }
        }

        /// <summary>
        /// Integer division of the enum value: a value of 30000 gives index 3. HasUsedPortal goes
        /// the other way, multiplying a portal's game id by 10000.
        /// </summary>
        public static int GameIndex
        {
            get { return (int)LinkerGameGlobalManager.GameName / 10000; }
        }
        #endregion

        #region Game State

        /// <summary>
        /// True from the start of a portal framework load until LoadTargetScene; while set,
        /// OnApplicationFocus ignores focus changes.
        /// </summary>
        bool isLoadingFramework;
        /// <summary>
        /// One-shot flag set before a data reload, so the next HandleSwitchingScene skips saving
        /// the outgoing scene over the freshly loaded data; HandleSwitchingScene clears it.
        /// </summary>
        bool isReloadingSaveData;
        /// <summary>
        /// True while the parents lock opened from the update prompt is showing;
        /// DelayCheckGameResume then leaves input disabled.
        /// </summary>
        bool parentLockShown;
        /// <summary>
        /// Lets CheckUpdate act only once during this manager's lifetime.
        /// </summary>
        bool shouldCheckUpdate = true;
        
        /// <summary>
        /// Public entry point; the whole startup runs as a coroutine on this component.
        /// </summary>
        public void Initialize()
        {
            StartCoroutine(InitializeFlow());
        }

        IEnumerator InitializeFlow()
        {
            QualityHelper.SelectQuality();
            ItemDraggablePoolManager.Instance.Initialize();

            // let cache other necessary data
            yield return null;

            // Platform, season and holiday state are set before any scene load, so the scenes
            // loaded next can read them.
            DetectTargetPlatform();
            UpdateSeasonState();
            UpdateHolidayAtlantisAndDesertState();

            StartCoroutine(LoadNextScene());
        }

        IEnumerator LoadNextScene()
        {
            int targetSceneID;
            // Portal state is read before the half-second wait, and targetSceneID is captured by
            // the load callback below.
            bool fromPortal = HasUsedPortal(out targetSceneID);

            yield return new WaitForSeconds(0.5f);

            if(fromPortal)
            {
                // Set before LoadFramework so that focus changes during the framework load trigger
                // no saves or resume checks; LoadTargetScene clears it in the completion callback.
                isLoadingFramework = true;
                IsFirstWeChatPopUp = false;
                DPWeChat.Instance.AnimateOutWeChatPopup();
                FrameworkInitializer.LoadFramework(() => LoadTargetScene(targetSceneID));
            }
            else
            {
                // Without a portal, the app goes to the DPStarter scene by name instead of by a
                // town scene id.
                LoadDPStarter();
            }
        }

        void LoadTargetScene(int targetSceneID)
        {
            isLoadingFramework = false;
            LoadScene(targetSceneID, false);
            // Subscribed after the load is requested; the handler removes itself, so CheckUpdate
            // runs once for this load.
            TownLoader.OnLoaderCompleted += OnLoadingAnimationOutComplete;
        }

        void OnLoadingAnimationOutComplete()
        {
            TownLoader.OnLoaderCompleted -= OnLoadingAnimationOutComplete;
            CheckUpdate();
        }

        void LoadScene(int targetSceneID, bool reloadData)
        {
            // A target id of 0 is replaced by MainSceneId, which is also how a portal with no
            // specific scene lands in the main scene.
            if (targetSceneID == 0) targetSceneID = MainSceneId;
            Debug.Log("LinkerGameGlobalManager: load scene " + targetSceneID + ", " + (reloadData ? " reload save data." : "."));

            TownGameSettings.Setup();
            // The store is hidden and its button disabled before every town scene load.
            IAPManager.Instance.HideStore();
            IAPManager.Instance.ToggleStoreButton(false);

            // Set only on resume after a portal, forcing a fresh read of the save data before the
            // scene loads.
            if (reloadData)
            {
                SaveDataManager.LoadData(true);
            }

            TownLoader.LoadSceneWithId(targetSceneID);
        }

        void LoadDPStarter()
        {
            SceneManager.LoadScene(DPSTARTER_SCENE_NAME);
        }

        void ReloadCurrentScene()
        {
            // The reload is bracketed by the start and end markers, the same pair TrySaveGameState
            // writes around a save.
            SaveDataManager.SaveDataModifier(SaveDataManager.SaveDataStartState);
            SaveDataManager.LoadData(true);
            SaveDataManager.SaveDataModifier(SaveDataManager.SaveDataEndState);

            // Set so that HandleSwitchingScene doesn't save the old scene's in-memory items over
            // the data just reloaded.
            isReloadingSaveData = true;

            // The start scene is left as it is; SharedStreet sends the player to the main scene;
            // any other scene reloads in place.
            if (TownLoader.CurrentSceneName != "start")
            {
                Debug.Log("LinkerGameGlobalManager: Data modified from other game, reloading scene.");
                if (TownLoader.CurrentSceneName == "SharedStreet")
                {
                    TownLoader.LoadSceneWithId(MainSceneId);
                }
                else
                {
                    TownLoader.ReloadCurrentScene(false);
                }
            }
        }

        void OnLevelWasLoaded(int level)
        {
            //We need to flush the backbuffer to make sure that everything is clean once we enter the game, this catches the problem video player leaving remainings
            GL.Clear(false, true, Color.white);
        }

        void OnApplicationFocus(bool focus)
        {
            if (isLoadingFramework) return;

            // Losing focus saves through TrySaveGameState; regaining focus starts the resume check
            // as a coroutine.
            if (!focus)
            {
                TrySaveGameState();
            }
            else
            {
                StartCoroutine(DelayCheckGameResume());
            }
        }

        /// <summary>
        /// The end-state marker is written after the final save, so it is the last marker left on
        /// quit.
        /// </summary>
        void OnApplicationQuit()
        {
            ResetItemsLog();
            TrySaveGameState();
            SaveDataManager.SaveDataModifier(SaveDataManager.SaveDataEndState);
        }

        IEnumerator DelayCheckGameResume()
        {
            // Input is blocked for 0.1 s while resuming and stays blocked if the parents lock is
            // open, because TryOpenStore restores it when the lock closes.
            ToggleInput(false);
            yield return new WaitForSeconds(0.1f);
            if (!parentLockShown)
            {
                ToggleInput(true);
            }

            int targetSceneID;
            // A portal used while away reloads save data and loads the portal's target scene;
            // otherwise the save data is checked for changes made by another game.
            if (HasUsedPortal(out targetSceneID))
            {
                ResetItemsLog();
                isReloadingSaveData = true;
                LoadScene(targetSceneID, true);
            }
            else if (SaveDataManager.IsDataModifiedOutside())
            {
                var delayTime = new WaitForSeconds(0.1f);
                bool finish = SaveDataManager.IsFinishSaveData();
                // If the other game has finished saving, or the start scene is showing, the data
                // and scene reload at once.
                if (finish || TownLoader.CurrentSceneName == "start")
                {
                    ResetItemsLog();
                    ReloadCurrentScene();
                }
                else
                {
                    // Otherwise the scene reload starts with the white-scene loader paused. Each
                    // pass waits 0.1 s and adds 0.1 to loadTime, so the loop ends when saving
                    // finishes or after roughly 5 s (about 50 passes). It then resumes the loader
                    // and reloads the data.
                    float loadTime = 0;
                    TownLoader.PauseLoadWhiteScene();
                    TownLoader.ReloadCurrentScene(false);
                    while (!finish)
                    {
                        yield return delayTime;
                        loadTime += 0.1f;
                        finish = SaveDataManager.IsFinishSaveData() || loadTime > 5;
                        if (finish)
                        {
                            ResetItemsLog();
                            TownLoader.ResumeLoadWhiteScene();
                            ReloadCurrentScene();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the app was opened through a portal and gives its target scene. The game
        /// id is scaled to match Games values: an id of 3 is checked as 30000, and only a defined
        /// value is logged to analytics.
        /// </summary>
        bool HasUsedPortal(out int targetSceneID)
        {
            int gameId;
            bool returnValue = DPApplicationLinkerManager.HasPortal(out gameId, out targetSceneID);
            gameId *= 10000;
            Debug.Log("LInkerGameGlobalManager: portal game index is " + gameId);
            if (System.Enum.IsDefined(typeof(Games), gameId))
            {
                var gameName = ((Games)gameId).ToString();
                Debug.Log("LInkerGameGlobalManager: portal game name is " + gameName);
                TownAnalyticsHelper.LogOpenFromPortal(gameName);
            }
            return returnValue;
        }

        /// <summary>
        /// Called on scene switches. It saves and clears the outgoing scene's dynamic items, unless
        /// a data reload is pending, in which case it only consumes the flag.
        /// </summary>
        public void HandleSwitchingScene(string oldScene, string newScene)
        {
            if (!isReloadingSaveData)
            {
                LocalSceneManager sceneManager = LocalSceneManager.Instance;
                if (sceneManager != null)
                {
                    sceneManager.SaveSceneData();
                    sceneManager.CleanDynamicItems();
                }
            }
            else
            {
                isReloadingSaveData = false;
            }
        }

        /// <summary>
        /// Saves nothing while a scene is loading, when there is no LocalSceneManager, or in
        /// sandbox mode.
        /// </summary>
        void TrySaveGameState()
        {
            LocalSceneManager sceneManager = LocalSceneManager.Instance;
            if (!TownLoader.IsLoading() &&
                sceneManager != null &&
                !sceneManager.SandBoxMode)
            {
                SaveDataManager.SaveDataModifier(SaveDataManager.SaveDataStartState);
                sceneManager.SaveSceneData();
                SaveDataManager.SaveDataModifier(SaveDataManager.SaveDataEndState);
            }
        }

        static void ResetItemsLog()
        {
            TownAnalyticsHelper.ResetItemsLog();
        }
        #endregion

        #region Season & holiday
        public void UpdateSeasonState()
        {
            // CurrentSeason is what SceneBuilder compares against to drop items of other seasons.
            RemoteSettingsHelper.TryGetTownSeason(out CurrentSeason);
            CurrentSeasonVersion = RemoteSettingsHelper.TryGetTownSeasonVersion();
        }

        public void UpdateHolidayAtlantisAndDesertState()
        {
            // Always sets true, so the version number only appears in the log.
            ShowAtlantisAndDesert = true;
            Debug.Log("LinkerGameGlobalManager: ShowAtlantisAndDesert: " + ShowAtlantisAndDesert + " Version Number:" + ShowAtlantisAndDesertVersion);
        }
        #endregion Season & holiday        

        #region platform detection
        /// <summary>
        /// Matches the exact runtime type; any other platform type leaves TargetPlatform at its
        /// previous value.
        /// </summary>
        void DetectTargetPlatform()
        {
            Deploy.Platforms.IPlatform platform = BuildChecker.GetPlatform();
            if(platform.GetType() == typeof(Deploy.Platforms.IOS))
            {
                TargetPlatform = PlatformType.IOS;
            }
            else if (platform.GetType() == typeof(Deploy.Platforms.Google))
            {
                TargetPlatform = PlatformType.GOOGLE;
            }
            else if (platform.GetType() == typeof(Deploy.Platforms.Amazon))
            {
                TargetPlatform = PlatformType.AMAZON;
            }
            else if (platform.GetType() == typeof(Deploy.Platforms.Huawei))
            {
                TargetPlatform = PlatformType.HUAWEI;
            }
        }
        #endregion platform detection

        /// <summary>
        /// Does nothing while TownLoader is loading, so input toggles never interfere with a load
        /// in progress.
        /// </summary>
        void ToggleInput(bool enable)
        {
            if (!TownLoader.IsLoading())
                TownGameSettings.ToggleInput(enable);
        }
        #region Update checker
        /// <summary>
        /// Acts once per manager; if the checker shows a message, input stays blocked until
        /// OnUpdateMessageClosed.
        /// </summary>
        public void CheckUpdate()
        {
            if (shouldCheckUpdate)
            {
                shouldCheckUpdate = false;
                bool showingUpdateMessage = UpdateChecker.CheckForUpdate(OnUpdateMessageClosed);
                if (showingUpdateMessage)
                {
                    ToggleInput(false);
                }
            }
        }

        /// <summary>
        /// Accepting opens the parents lock with TryOpenStore as its callback and keeps input
        /// blocked; declining restores input.
        /// </summary>
        void OnUpdateMessageClosed(bool accepted)
        {
            if (accepted)
            {
                parentLockShown = true;
                DPParentsLock.DPParentsLockManager.Show(TryOpenStore, false, false);
            }
            else
            {
                ToggleInput(true);
            }
        }

        /// <summary>
        /// Parents-lock result. Input is restored either way, and the store opens only when the
        /// lock was passed and remote settings hold a link for this game and platform.
        /// </summary>
        void TryOpenStore(bool yes)
        {
            parentLockShown = false;
            ToggleInput(true);
            if (yes)
            {
                string storeURL = string.Empty;
                bool hasLink = RemoteSettingsHelper.TryGetAppStoreLink(GameName, TargetPlatform, out storeURL);
                Debug.Log("LinkerGameGlobalManager: Trying to get remote store link for game " + GameName + ", received : " + storeURL);
                if (hasLink)
                {
                    DPApplicationLinkerManager.TryOpenAppstore(storeURL);
                }
            }
        }
        #endregion
    }
}
