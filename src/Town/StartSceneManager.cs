using DRATEREX.Base;
using DRATEREX.Starter2;
using DRATEREX.Town.Core;
using DRATEREX.WeChat;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town
{
    /// <summary>
    /// The start scene's flow, placed once in the start scene. It launches the framework, releases the splash
    /// (<see cref="DPStarter"/> loads this scene additively and waits), shows the main UI of the
    /// start scene (the reset button), runs the intro of the <see cref="StartSceneGlobalAnimator"/>,
    /// lets a tap skip the intro (with the <see cref="StartSceneFlash"/>), and on a tap on the play
    /// button animates it out and loads the game's main area through <see cref="TownLoader"/>.
    /// The cross-promotion follows the play button through <see cref="StartSceneCrosspromotionHelper"/>
    /// once the framework is launched, or through <see cref="CPDeluxeHelper"/> (with the icon panel)
    /// where the build enables the cross-promotion 3 module; then the WeChat follow popup shows.
    /// </summary>
    public class StartSceneManager : MonoBehaviour
    {
        [SerializeField] private StartSceneGlobalAnimator globalAnimator;
        [SerializeField] private StartSceneFlash flash;
        [SerializeField] private DPRaycastReceiver playButton;
        [SerializeField] private DPRaycastReceiver skipArea;

        private ITownCPHelper crosspromotionHelper;
        private bool crosspromotionSetup;
        private bool introStarted;
        private bool playButtonReady;
        private bool playPressed;

        void Start()
        {
            TownGameSettings.Setup();
            crosspromotionHelper = DPBase.Instance.RuntimeCoreData.crossPromotion3InformationData.enabled
                ? (ITownCPHelper)new CPDeluxeHelper() : new StartSceneCrosspromotionHelper();
            // The game's framework (store, analytics, updater, WeChat...) starts with the start scene.
            LinkerGameGlobalManager.Instance.FrameworkInitializer.LoadFramework(null);
            MainUI.Instance.Show();

            globalAnimator.Initialize();
            globalAnimator.OnAnimationComplete += HandleOnAnimationComplete;
            playButton.OnTouch += HandleOnPlayButtonTouch;
            if (skipArea != null)
            {
                skipArea.OnTouch += HandleOnSkipAreaTouch;
            }

            // The splash stays over this scene until it is released; without a splash (a start
            // behind it) the intro begins at once.
            if (DPStarter.IsPresent)
            {
                DPStarter.Instance.OnReleaseComplete += StartIntro;
                DPStarter.Instance.Release();
            }
            else
            {
                StartIntro();
            }
        }

        void Update()
        {
            if (!crosspromotionSetup && TownGameSettings.DPBaseLaunched)
            {
                crosspromotionSetup = true;
                crosspromotionHelper.Setup();
                // The WeChat follow popup is offered once a launch, unless the game was opened at a
                // scene through a sister app's portal.
                if (LinkerGameGlobalManager.IsFirstWeChatPopUp)
                {
                    LinkerGameGlobalManager.IsFirstWeChatPopUp = false;
                    DPWeChat.Instance.AnimateInWeChatPopup();
                }
            }
        }

        void OnDestroy()
        {
            if (globalAnimator != null)
            {
                globalAnimator.OnAnimationComplete -= HandleOnAnimationComplete;
            }
            if (playButton != null)
            {
                playButton.OnTouch -= HandleOnPlayButtonTouch;
            }
            if (skipArea != null)
            {
                skipArea.OnTouch -= HandleOnSkipAreaTouch;
            }
        }

        private void StartIntro()
        {
            if (introStarted || this == null)
            {
                return;
            }
            introStarted = true;
            Debug.Log("StartSceneManager: intro started.");
            globalAnimator.StartAnimation();
        }

        private void HandleOnAnimationComplete()
        {
            playButtonReady = true;
            crosspromotionHelper.ChangeAction(CrosspromotionAction.AnimateIn);
        }

        /// <summary>
        /// A tap anywhere during the intro skips it: the flash, then the final picture with the play
        /// button in.
        /// </summary>
        private void HandleOnSkipAreaTouch(DPRaycastHit hit)
        {
            if (playButtonReady || !introStarted || DPWeChat.Instance.IsModuleOnScreen() || DPParentsLock.DPParentsLockManager.IsActiveAndVisible)
            {
                return;
            }

            if (globalAnimator.TrySkipAnimation(null, null))
            {
                if (flash != null)
                {
                    flash.Flash();
                }
                globalAnimator.ShowFinalAnimationImmediately();
                HandleOnAnimationComplete();
            }
        }

        /// <summary>
        /// A tap on the ready play button starts the game, unless the WeChat popup or the parents lock is over it
        /// (not DPBase.IsOnScreen, which counts the cross-promotion panels that come in with the play button).
        /// </summary>
        private void HandleOnPlayButtonTouch(DPRaycastHit hit)
        {
            if (!playButtonReady || playPressed || TownLoader.IsLoading() || DPWeChat.Instance.IsModuleOnScreen() || DPParentsLock.DPParentsLockManager.IsActiveAndVisible)
            {
                return;
            }

            playPressed = true;
            StartSceneSoundHelper.Instance.SoundPlayer.Play(StartSceneGlobalValues.SoundPlayButton);
            crosspromotionHelper.ChangeAction(CrosspromotionAction.AnimatedOut);
            globalAnimator.AnimateOutPlayButton(LoadMainScene);
        }

        private void LoadMainScene()
        {
            Debug.Log("StartSceneManager: play, loading the main area " + TownGameName.MainSceneID + ".");
            TownLoader.LoadSceneWithId(TownGameName.MainSceneID);
        }
    }
}
