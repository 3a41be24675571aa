using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Loads the Town's scenes behind a white loading screen. A Town area is reached by its scene
    /// id, a game base (<see cref="Games"/>) plus the value of the scene in that game's scene enum
    /// (e.g. 10700 is the Street's "Street1"), the scene being named after the enum member. A load
    /// runs: loading screen in (OnLoadingAnimationInStart, OnLoadingAnimationInComplete), a hold
    /// while paused, the old scene saved, the new scene loaded and its
    /// <see cref="LocalSceneManager"/> initialized (OnLoadProcessComplete), loading screen out
    /// (OnLoaderCompleted). Requests made while a load runs are ignored.
    /// </summary>
    public static class TownLoader
    {
        public const string START_SCENE_NAME = "start";
        public const string SHARED_STREET_SCENE_NAME = "SharedStreet";

        /// <summary>
        /// Seconds the loading screen takes to cover the screen, and again to clear it.
        /// </summary>
        public static float LoadingAnimationDuration = 0.4f;

        public static event Action OnLoadingAnimationInStart;
        public static event Action OnLoadingAnimationInComplete;
        public static event Action OnLoadProcessComplete;
        public static event Action OnLoaderCompleted;

        private static TownLoaderRunner runner;
        private static bool isLoading;
        private static bool pauseLoadWhiteScene;
        private static string previousSceneName;

        /// <summary>
        /// Name of the active scene.
        /// </summary>
        public static string CurrentSceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static bool IsLoading()
        {
            return isLoading;
        }

        /// <summary>
        /// Loads the area with the given scene id; the Start value of a game is the start scene.
        /// </summary>
        public static void LoadSceneWithId(int sceneId)
        {
            string sceneName = GetSceneName(sceneId);
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("TownLoader: no scene with id " + sceneId + ".");
                return;
            }
            LoadScene(sceneName, false);
        }

        /// <summary>
        /// Back to the scene before the current one (e.g. from the shared street); without one, or
        /// when it was the start scene or the shared street, the game's main area.
        /// </summary>
        public static void LoadPreviousScene()
        {
            if (string.IsNullOrEmpty(previousSceneName) ||
                previousSceneName == START_SCENE_NAME ||
                previousSceneName == SHARED_STREET_SCENE_NAME ||
                previousSceneName == CurrentSceneName)
            {
                LoadSceneWithId(TownGameName.MainSceneID);
            }
            else
            {
                LoadScene(previousSceneName, false);
            }
        }

        public static void LoadSharedStreet()
        {
            LoadScene(SHARED_STREET_SCENE_NAME, false);
        }

        public static void LoadStartScene()
        {
            LoadScene(START_SCENE_NAME, false);
        }

        /// <summary>
        /// Loads the active scene again; with reloadSaveData the save data is read again from the
        /// file (or the defaults when it was deleted) before the scene is built.
        /// </summary>
        public static void ReloadCurrentScene(bool reloadSaveData)
        {
            LoadScene(CurrentSceneName, reloadSaveData);
        }

        /// <summary>
        /// Holds a load at the covered loading screen until <see cref="ResumeLoadWhiteScene"/>,
        /// e.g. while another app finishes writing the shared save data.
        /// </summary>
        public static void PauseLoadWhiteScene()
        {
            pauseLoadWhiteScene = true;
        }

        public static void ResumeLoadWhiteScene()
        {
            pauseLoadWhiteScene = false;
        }

        /// <summary>
        /// Name of the scene with the given id: the scene enum member of the id's game, or the
        /// start scene for a game's Start value; null for an unknown id.
        /// </summary>
        public static string GetSceneName(int sceneId)
        {
            int sceneValue = ItemTypeHelper.GetSceneId(sceneId);
            Type sceneType = ItemTypeHelper.GetSceneType(sceneId);
            if (sceneType == null)
            {
                return null;
            }
            if (sceneValue == 0)
            {
                return START_SCENE_NAME;
            }
            return Enum.GetName(sceneType, sceneValue);
        }

        private static void LoadScene(string sceneName, bool reloadSaveData)
        {
            if (isLoading)
            {
                Debug.Log("TownLoader: already loading, " + sceneName + " is not loaded.");
                return;
            }

            isLoading = true;
            Runner.StartCoroutine(LoadProcess(sceneName, reloadSaveData));
        }

        private static TownLoaderRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject runnerObject = new GameObject("TownLoader");
                    UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                    runner = runnerObject.AddComponent<TownLoaderRunner>();
                }
                return runner;
            }
        }

        private static IEnumerator LoadProcess(string sceneName, bool reloadSaveData)
        {
            string oldSceneName = CurrentSceneName;
            Debug.Log("TownLoader: loading " + sceneName + " from " + oldSceneName + ".");

            TownGameSettings.ToggleInput(false);
            Raise(OnLoadingAnimationInStart);
            yield return new WaitForSeconds(LoadingAnimationDuration);
            Raise(OnLoadingAnimationInComplete);

            while (pauseLoadWhiteScene)
            {
                yield return null;
            }

            // Saves the scene that is left (the global manager skips it right after a reload of
            // the save data).
            LinkerGameGlobalManager.Instance.HandleSwitchingScene(oldSceneName, sceneName);

            if (reloadSaveData)
            {
                SaveDataManager.LoadData(true);
            }

            if (oldSceneName != sceneName)
            {
                previousSceneName = oldSceneName;
            }

            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            if (operation != null)
            {
                while (!operation.isDone)
                {
                    yield return null;
                }
            }
            // One frame for the new scene's objects to wake up.
            yield return null;

            LocalSceneManager sceneManager = UnityEngine.Object.FindObjectOfType<LocalSceneManager>();
            if (sceneManager != null)
            {
                sceneManager.Initialize();
            }
            Raise(OnLoadProcessComplete);

            yield return new WaitForSeconds(LoadingAnimationDuration);

            isLoading = false;
            TownGameSettings.ToggleInput(true);
            Debug.Log("TownLoader: loaded " + sceneName + ".");
            Raise(OnLoaderCompleted);
        }

        private static void Raise(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
