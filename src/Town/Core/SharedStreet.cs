/*
 * Sets up the shared street map and routes taps on game portals. In Start it stores the sound
 * player statically. It then initializes the camera, portals, coming-soon signs, titles, secret
 * animal signs and tree animation, and finally shows the main UI. A portal is active when its game
 * is installed or has a store link, and a coming-soon sign is shown in exactly the opposite case.
 * A portal tap either loads a scene in this app, opens the installed app, or passes through the
 * parents lock to the store. currentPortalState blocks further taps while a zoom is under way.
 */
#region Using Declarations
using System;
using UnityEngine;
using DRATEREX.Base.Language;
using ZenvoRix;
using DPParentsLock;
using DG.Tweening;
#endregion

namespace DRATEREX.Town.Core
{
    public class SharedStreet : MonoBehaviour
    {
        #region // Variables

        /// <summary>
        /// ZoomIn is set from a portal tap until OnApplicationPause or the store path sets it back
        /// to Free.
        /// </summary>
        private enum PortalStateEnum
        {
            Free,
            ZoomIn,
        }

        /// <summary>
        /// Static, so other components such as SecretAnimalSign can play sounds. PlaySound does
        /// nothing until a street has run Start.
        /// </summary>
        private static SoundPlayer soundPlayr;

        private SharedStreetCamera camera;

        private PortalStateEnum currentPortalState;

        /// <summary>
        /// Static, so only the first street load in an app session plays the appear animation.
        /// Later loads only pulse or hide the signs.
        /// </summary>
        private static bool firstTimeOpen = true;
        #endregion
        
        #region Public Methods
        public static void PlaySound(string soundName, Transform transform)
        {
            if (soundPlayr != null)
            {
                soundPlayr.Play(soundName, transform);
            }
        }
        #endregion

        #region Unity
        private void Start()
        {
            soundPlayr = GetComponentInChildren<SoundPlayer>();

            InitializeCamera();
            InitializePortals();
            InitializeComingSoonSigns();
            InitializeTitles();
            InitializeSecretAnimalSigns();
            InitializeTrees();

            MainUI.Instance.Show();
        }
        #endregion

        #region Public Methods
        private void InitializeCamera()
        {
            camera = GetComponentInChildren<SharedStreetCamera>();
            camera.Initialize(LinkerGameGlobalManager.GameIndex);
            currentPortalState = PortalStateEnum.Free;
        }

        private void OnApplicationPause(bool pause)
        {
            // Leaving for another app or the store pauses the application, so portals respond
            // again on return.
            currentPortalState = PortalStateEnum.Free;
        }
        #endregion

        private void InitializePortals()
        {
            SharedStreetPortal[] portals = GetComponentsInChildren<SharedStreetPortal>();
            for (int i = 0; i < portals.Length; i++)
            {
                InitializePortal(portals[i]);
            }
        }

        private void InitializePortal(SharedStreetPortal portal)
        {
            // HasGameStoreLink is true for the game this app belongs to, so those portals are
            // always initialized without a remote lookup.
            if (HasGameInstalled(portal.Info.SceneID) || HasGameStoreLink(portal.Info.SceneID))
            {
                portal.Initialize(OnPortalTouch);
            }
            else
            {
                portal.Disable();
            }
        }

        private void InitializeComingSoonSigns()
        {
            ComingSoonSign[] comingSoonSigns = GetComponentsInChildren<ComingSoonSign>();
            for (int i = 0; i < comingSoonSigns.Length; i++)
            {
                Games game = comingSoonSigns[i].GameName;
                // The sign is shown exactly when InitializePortal would disable that game's
                // portal.
                comingSoonSigns[i].ToggleEnable(!HasGameInstalled(game) && !HasGameStoreLink(game));
            }
        }

        private void InitializeTitles()
        {
            StartSceneLogoLocalizator[] titles = GetComponentsInChildren<StartSceneLogoLocalizator>();
            for (int i = 0; i < titles.Length; i++)
            {
                titles[i].Initialize();
            }
        }

        private void InitializeSecretAnimalSigns()
        {
            float delay = 0.01f;
            // Includes inactive children, so signs that start hidden are handled as well.
            SecretAnimalSign[] animalSigns = GetComponentsInChildren<SecretAnimalSign>(true);
            for (int i = 0; i < animalSigns.Length; i++)
            {
                // An animal counts as secret when it is missing from the dictionary or its entry
                // is true.
                bool isAnimalSecret = !Animal.SecretAnimalDictionary.ContainsKey(animalSigns[i].Type) || Animal.SecretAnimalDictionary[animalSigns[i].Type];
                if (firstTimeOpen)
                {
                    if (!isAnimalSecret)
                    {
                        animalSigns[i].Disappear();
                    }
                    else
                    {
                        animalSigns[i].Appear(delay);
                    }
                }
                else
                {
                    if (isAnimalSecret)
                    {
                        animalSigns[i].Pulse();
                    }
                    else
                    {
                        animalSigns[i].Disappear();
                    }
                }
                // Staggers the appear times at 0.01, 0.21, 0.41 seconds and so on. The delay grows
                // for every sign, including hidden ones.
                delay += 0.2f;
            }

            firstTimeOpen = false;
        }

        private void InitializeTrees()
        {
            GetComponentInChildren<TreeAnimation>().PlayIdleAnimation();
        }

        private void OnPortalTouch(PortalInfo portalInfo)
        {
            // Ignores taps while a zoom is in progress or a scene is loading.
            if (currentPortalState == PortalStateEnum.ZoomIn)
            {
                return;
            }

            if (TownLoader.IsLoading())
            {
                return;
            }

            currentPortalState = PortalStateEnum.ZoomIn;

            // A scene that belongs to this app's own game is loaded directly. Otherwise the
            // installed app is opened, or the store is offered.
            if (ItemTypeHelper.GetGame(portalInfo.SceneID) == TownGameName.GameName)
            {
                GoToScene(portalInfo);
            }
            else if (HasGameInstalled(portalInfo.SceneID))
            {
                OpenGame(portalInfo);
            }
            else
            {
                OpenStore(portalInfo);
            }
        }

        private void GoToScene(PortalInfo portalInfo)
        {
            camera.ZoomIn(portalInfo.ZoomInPosition, () =>
            {
                string sceneName = ItemTypeHelper.GetSceneName(portalInfo.SceneID);
                TownAnalyticsHelper.LogTapGamePortal(sceneName, true);
                TownLoader.LoadSceneWithId(portalInfo.SceneID);
            });
        }

        private void OpenGame(PortalInfo portalInfo)
        {
            camera.ZoomIn(portalInfo.ZoomInPosition, () =>
            {
                string sceneName = ItemTypeHelper.GetSceneName(portalInfo.SceneID);
                TownAnalyticsHelper.LogTapGamePortal(sceneName, true);

                string appURL = TownApplicationLinkerHelper.GetAppURL(portalInfo.SceneID);
                DPApplicationLinkerManager.TryOpenApplication(appURL, portalInfo.SceneID);
            });
        }

        private void OpenStore(PortalInfo portalInfo)
        {
            // No zoom happens on this path, so the state is freed at once and the portal stays
            // tappable.
            currentPortalState = PortalStateEnum.Free;
            string sceneName = ItemTypeHelper.GetSceneName(portalInfo.SceneID);
            TownAnalyticsHelper.LogTapGamePortal(sceneName, false);

            DPParentsLockManager.Show((bool yes) =>
            {
                if (yes)
                {
                    // The store opens only after the parents lock is passed and a remote store
                    // link exists.
                    if (TryGetStoreLink(ItemTypeHelper.GetGame(portalInfo.SceneID), out string link))
                    {
                        DPApplicationLinkerManager.TryOpenAppstore(link);
                    }
                }
            });
        }

        #region Utilities
        private bool HasGameInstalled(int sceneId)
        {
            return HasGameInstalled(ItemTypeHelper.GetGame(sceneId));
        }

        private bool HasGameInstalled(Games game)
        {
            string appURL = TownApplicationLinkerHelper.GetAppURL(game);
            return DPApplicationLinkerManager.HasApplicationInstalled(appURL);
        }

        private bool HasGameStoreLink(int sceneId)
        {
            return HasGameStoreLink(ItemTypeHelper.GetGame(sceneId));
        }

        private bool HasGameStoreLink(Games game)
        {
            // The current game never needs a remote link and counts as available.
            return game != LinkerGameGlobalManager.GameName ? TryGetStoreLink(game, out string link) : true;
        }

        private bool TryGetStoreLink(Games game, out string storeLink)
        {
            storeLink = string.Empty;
            return RemoteSettingsHelper.TryGetAppStoreLink(game, LinkerGameGlobalManager.TargetPlatform, out storeLink);
        }
        #endregion
    }
}
