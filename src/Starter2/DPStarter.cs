using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace DRATEREX.Starter2
{
    /// <summary>
    /// Performs initialization, builds the particle effect and processes additional build settings.
    /// </summary>
    public class DPStarter : MonoBehaviour
    {
        /// <summary>
        /// Triggered on release start.
        /// </summary>
        public event System.Action OnReleaseStart;

        /// <summary>
        /// Triggered on release complete.
        /// </summary>
        public event System.Action OnReleaseComplete
        {
            add
            {
                // Remove before add so the same handler is never registered twice on the static
                // delegate.
                onReleaseComplete -= value;
                onReleaseComplete += value;
            }
            remove
            {
                onReleaseComplete -= value;
            }
        }

        /// <summary>
        /// Private event delegate holder to help distinguish invocations and deletions.
        /// </summary>
        private static System.Action onReleaseComplete;

        /// <summary>
        /// Reference to the <see cref="DPStarter"/>.
        /// </summary>
        private static DPStarter instance;

        /// <summary>
        /// The <see cref="Instance"/> getter property.
        /// </summary>
        public static DPStarter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Returns true if <see cref="DPStarter"/> is present, false otherwise.
        /// </summary>
        public static bool IsPresent
        {
            get
            {
                return instance != null;
            }
        }

        /// <summary>
        /// Returns true if <see cref="DPStarter"/> has been released or about to be released, false otherwise.
        /// </summary>
        public bool IsReleasePending
        {
            get
            {
                return isReleasePending;
            }
        }

        // Represents current state of the DPStarter, ie. Idle, Busy or Releasing.
        private enum DPStarterState
        {
            Idle,
            Busy,
            Releasing
        }

        // Reference to an EventSystem.
        [SerializeField]
        private EventSystem eventSystem;

        // Reference to an AudioListener, necessary for music and sound effects playback.
        [SerializeField]
        private AudioListener audioListener;

        // Reference to a DPStarterPlayer which performs particle effect builds.
        [SerializeField]
        private DPStarterPlayer player;

        // Reference to a DPStarterFader which performs image alpha overrides and animations.
        [SerializeField]
        private DPStarterFader backgroundFader;

        // Reference to a DPStarterBuildPlatformSpecification which handles additional build settings.
        [SerializeField]
        private DPStarterBuildPlatformSpecification buildPlatformSpecification;

        // Current state of the DPStarter.
        private DPStarterState state;

        // True if the DPStarter has been released or about to be released, false otherwise.
        private bool isReleasePending;

        //
        //
        // MonoBehaviour
        //

        // Initializes everything that doesn't depend on the remaining loading procedures.
        // If there is more than one DPStarter instance present, quits to avoid state inconsistencies.
        private void Awake()
        {
            // A second copy would overwrite the shared static state, so the app quits instead of
            // running with two.
            if(instance != null)
            {
                DPStarterLogHelper.LogError("More than one DPStarter instance detected. Quitting.");
                Application.Quit();
                return;
            }

            DPStarterLogHelper.Log("Initializing.");

            instance = this;
            // The EventSystem must survive the unload of this scene so the loaded game keeps
            // receiving input.
            DontDestroyOnLoad(eventSystem.gameObject);

            // Busy until the next scene finishes loading; ReleaseRoutine waits for Idle.
            state = DPStarterState.Busy;

            player.Initialize();
            // Subscribed after Initialize so completion is only handled once the player is set up.
            player.OnComplete += HandleOnPlayerComplete;
        }

        // Starts additional build settings processing.
        private void Start()
        {
            DPStarterLogHelper.Log("Starting build platform specification.");
            // Subscribe before Initialize in case the post steps fire synchronously during it.
            buildPlatformSpecification.OnProcessBuildPlatformPostSteps += BuildPlatformSpecification_OnProcessBuildPlatformPostSteps;
            buildPlatformSpecification.Initialize();
        }

        // Clears the reference to the Instance.
        private void OnDestroy()
        {
            instance = null;
        }

        // Starts the particle effect build process.
        private void BuildPlatformSpecification_OnProcessBuildPlatformPostSteps()
        {
            DPStarterLogHelper.Log("Playing.");

            player.Play();
        }

        // Performs transition away from the splash screen.
        private void HandleOnPlayerComplete()
        {
            // Disabled before the game scene loads so two AudioListeners are never active at once.
            audioListener.enabled = false;
            StartCoroutine(LoadNextSceneRoutine());
        }

        // Loads the next scene additively and marks the splash screen as ready to be released.
        private System.Collections.IEnumerator LoadNextSceneRoutine()
        {
            DPStarterLogHelper.Log("Loading the next scene.");

            // Additive so this scene stays visible over the game until the fade-out.
            var loading = SceneManager.LoadSceneAsync(GetNextSceneIndex(), LoadSceneMode.Additive);

            while(!loading.isDone)
            {
                yield return loading;
            }

            state = DPStarterState.Idle;

            DPStarterLogHelper.Log("Loading completed. Waiting to be released.");
        }

        // Gets next scene index, ie. the game.
        private int GetNextSceneIndex()
        {
            // Requires this scene to be named after the class and the game to sit right after it
            // in build settings, e.g. index 0 gives 1.
            return SceneManager.GetSceneByName(typeof(DPStarter).Name).buildIndex + 1;
        }

        //
        //
        // External Events
        //

        /// <summary>
        /// Starts the release procedure of the splash screen. Occurs only once.
        /// </summary>
        public void Release()
        {
            // Release can be called early; later calls are ignored rather than starting a second
            // fade.
            if(isReleasePending == true)
            {
                DPStarterLogHelper.Log("Release is already pending.");
                return;
            }

            DPStarterLogHelper.Log("Trying to release.");

            isReleasePending = true;

            StartCoroutine(ReleaseRoutine());
        }

        //
        //
        // Routines
        //

        // Starts release procedure.
        private System.Collections.IEnumerator ReleaseRoutine()
        {
            // Waits for loading to finish, so a release requested during the intro still fades
            // only once the game is ready.
            while(state != DPStarterState.Idle)
            {
                yield return null;
            }

            DPStarterLogHelper.Log("Releasing.");

            state = DPStarterState.Releasing;

            // Fade lasts 1.6 seconds; unload starts only in its completion callback.
            backgroundFader.FadeOut(1.6f, HandleOnBackgroundFadeOutComplete);

            if(OnReleaseStart != null)
            {
                OnReleaseStart();
            }
        }

        // Starts DPStarter removal process.
        private void HandleOnBackgroundFadeOutComplete()
        {
            DPStarterLogHelper.Log("Background fade out complete.");

            // Remove before add to avoid a duplicate handler if this runs more than once.
            SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
            SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
            SceneManager.UnloadSceneAsync(typeof(DPStarter).Name);
        }

        // Notifies OnReleaseComplete listeners.
        private static void SceneManager_sceneUnloaded(Scene scene)
        {
            // Other scenes unloading are ignored; only this one completes the release.
            if(scene.name == typeof(DPStarter).Name)
            {
                SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;

                DPStarterLogHelper.Log("Release complete.");

                if(onReleaseComplete != null)
                {
                    onReleaseComplete();
                    // Cleared after invoking so listeners fire once and are not kept alive.
                    onReleaseComplete = null;
                }
            }
        }
    }
}
