/*
 * Keeps one persistent set of navigation buttons (back, home, reset, shared street and in-app
 * store) and decides which of them slide in for the active scene. The Instance getter loads the
 * prefab from resources on first use and runs Initialize. Initialize reads the main scene name and
 * the remote flag for the store button, then wires each button's confirmation event to a handler
 * here. Show recomputes visibility from the active scene's name, and Hide pulls every button off
 * screen at once. The handlers start scene loads, reset save data or open the store, and the
 * all-purchased event hides the store button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
	/// <summary>
	/// This class takes care of controlling the ingame navigation ui buttons.
	/// </summary>

	public class MainUI : MonoBehaviour
	{

		// members ---------------------

		private const string prefabPath = "UI/MainUI";

		/// <summary>
		/// Instantiate runs Awake before it returns, so Awake already stores the new copy here; the
		/// getter's assignment then stores the same object again.
		/// </summary>
		private static MainUI _instance;

		[SerializeField]
		private MainUIButton backButton;

		[SerializeField]
		private MainUIButton homeButton;

		[SerializeField]
		private MainUIButton resetButton;

		[SerializeField]
		private MainUIButton sharedStreetButton;

		[SerializeField]
		private MainUIButton iapButton;

		/// <summary>
		/// Name of the main scene, filled in Initialize; UpdateButtons compares the active scene
		/// against it to tell the main scene apart from the others.
		/// </summary>
		private string backButtonSceneName = string.Empty;

		/// <summary>
		/// Read once in Initialize from remote settings, which supply true when the key is missing.
		/// </summary>
		private bool shouldShowIapButton = true;


		// properties ------------------

		public static MainUI Instance
		{
			get
			{
				// Initialize runs only on this path; a MainUI that already set _instance through
				// its own Awake before the first access is returned without it.
				if (_instance == null)
				{
					MainUI prefab = ResourceManager.GetObject<MainUI>(prefabPath);
					_instance = Instantiate(prefab);
					_instance.Initialize();
				}
				return _instance;
			}
		}


        // unity methods ---------------

        private void Initialize()
        {
            backButtonSceneName = ItemTypeHelper.GetSceneName(LinkerGameGlobalManager.MainSceneId);

            shouldShowIapButton = RemoteSettingsHelper.TryGetShowIAPButton();
            InitializeButtons();
            // Subscribed once here; OnAllIAPPurchased removes itself the first time it fires.
            IAPManager.Instance.OnAllItemsPurchased += OnAllIAPPurchased;
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                Debug.Log("Duplicate MainUI, destroying this one.");
                Destroy(gameObject);
                return;
            }
            // Keeps the surviving instance across scene loads so the buttons persist; a duplicate
            // has already returned before this line.
            DontDestroyOnLoad(this);
        }

        private void OnDestroy()
        {
        }


        // private methods -------------

        private void InitializeButtons()
        {
            backButton.Initialize();
            // Removing before adding keeps exactly one subscription per handler even if
            // InitializeButtons runs more than once.
            backButton.OnButtonConfirmed -= OnBackButtonConfirmed;
            backButton.OnButtonConfirmed += OnBackButtonConfirmed;

            homeButton.Initialize();
            homeButton.OnButtonConfirmed -= OnHomeButtonConfirmed;
            homeButton.OnButtonConfirmed += OnHomeButtonConfirmed;

            resetButton.Initialize();
            resetButton.OnButtonConfirmed -= OnResetButtonConfirmed;
            resetButton.OnButtonConfirmed += OnResetButtonConfirmed;

            sharedStreetButton.Initialize();
            sharedStreetButton.OnButtonConfirmed -= OnSharedStreetButtonConfirmed;
            sharedStreetButton.OnButtonConfirmed += OnSharedStreetButtonConfirmed;

            iapButton.Initialize();
            iapButton.OnButtonConfirmed -= OnIapButtonConfirmed;
            iapButton.OnButtonConfirmed += OnIapButtonConfirmed;
        }

		#region Show hide

        public void Hide()
        {
            // Toggle(false) cancels any pending slide-in and snaps the button straight to its
            // off-screen point.
            backButton.Toggle(false);
            homeButton.Toggle(false);
            resetButton.Toggle(false);
            sharedStreetButton.Toggle(false);
            iapButton.Toggle(false);
        }

        public void Show()
        {
            // Visibility is computed from the scene that is active at call time.
            UpdateButtons();
        }
		#endregion Show + hide

		#region Button's methods
		private void OnBackButtonConfirmed()
		{
            var scene = SceneManager.GetActiveScene();
            // The back target depends on the current scene: DeepSea loads a fixed scene id,
            // SharedStreet returns to the previous scene, and every other scene goes to the main
            // scene.
            if(scene.name == "DeepSea")
            {
                TownLoader.LoadSceneWithId(30500);  
            }else 
            if(SceneManager.GetActiveScene().name == "SharedStreet")
            {
                TownLoader.LoadPreviousScene();
            }else
            {
                TownLoader.LoadSceneWithId(LinkerGameGlobalManager.MainSceneId);
            }

			// The active scene is read again after the load call, and the exit is logged only if
			// its name is SharedStreet at this point.
			if (SceneManager.GetActiveScene().name == "SharedStreet")
			{
				TownAnalyticsHelper.LogSharedMapExit();
			}
        }

		private void OnHomeButtonConfirmed()
		{
            TownLoader.LoadStartScene();
		}

		private void OnResetButtonConfirmed()
		{
            // Marks the next launch as a first run before stored progress is deleted.
            TownPlayerPrefsHelper.Instance.SaveFirstRunEver(true);
            SaveDataManager.DeleteSaveData();
		}


        private void OnSharedStreetButtonConfirmed()
        {
            TownLoader.LoadSharedStreet();
        }

        private void OnIapButtonConfirmed()
        {
            IAPManager.Instance.ShowStore("mainscene_cart");
        }


        #endregion Button's methods

        private void UpdateButtons() 
        {
            var scene =  SceneManager.GetActiveScene();
            // These three names count as start scenes; the reset button shows only in them, and
            // the back and shared street buttons show only outside them.
            var isNotStartScene = (!scene.name.Equals("CheckWritePermissionAndroidScene") && 
                            !scene.name.Equals("start") && 
                            !scene.name.Equals("dpstarter"));
            var isMainScene = scene.name.Equals(backButtonSceneName);

            // Example: in the main scene back is hidden and home shown; in any other non-start
            // scene back is shown and home hidden. Each Reset puts a button rotated by an earlier
            // press back upright.
            backButton.Toggle(isNotStartScene && !isMainScene);
            backButton.Reset();

            homeButton.Toggle(isMainScene);
            homeButton.Reset();

            resetButton.Toggle(scene.name.Equals("CheckWritePermissionAndroidScene") ||
                                    scene.name.Equals("start") ||
                                    scene.name.Equals("dpstarter"));
            resetButton.Reset();

            // Also hidden inside SharedStreet itself, because the button would lead to the current
            // scene.
            sharedStreetButton.Toggle(isNotStartScene && !scene.name.Equals("SharedStreet"));
            sharedStreetButton.Reset();

            // Needs the main scene, the remote flag and at least one item still unpurchased.
            iapButton.Toggle(isMainScene && ShouldShowIAPButton());
            iapButton.Reset();
        }

        private bool ShouldShowIAPButton()
        {
            return shouldShowIapButton && !IAPManager.Instance.AreAllItemsPurchased();
        }

        private void OnAllIAPPurchased()
        {
            // Unsubscribing first means this handler runs once per subscription.
            IAPManager.Instance.OnAllItemsPurchased -= OnAllIAPPurchased;
            iapButton.Toggle(false);
        }
	}
}
