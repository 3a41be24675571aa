/*
 * Starts the Google Play expansion-file (OBB) download once external-storage write permission is
 * held, and tells listeners through OnDownloadComplete when the main OBB is present. Initialize
 * sets the downloader's static settings, caches the localized pop-up text and checks the
 * permission; the download starts either at once or later from the permission-granted callback. A
 * denial shows a native pop-up whose YES answer repeats the permission check and whose other
 * answer quits the app. After the download has started, each resume on the Google platform checks
 * again for the OBB.
 */
using System;
using UnityEngine;
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using DRATEREX.Permissions;
using DRATEREX.Starter2.AndroidNative;

namespace DRATEREX.Starter2.Core
{
    public class GoogleOBBHandler : MonoBehaviour
    {
        /// <summary>
        /// Becomes true only once the permission is seen as held or granted; a denial sets it back
        /// to false.
        /// </summary>
        private bool _isExternalStorageAccessAllowed;
        private PopUpText _popUp;
        private DPAndroidNativePopUpManager _popUpManager;
        /// <summary>
        /// Set by ProceedOBBDownload, so resume checks in OnApplicationPause run only after the
        /// downloader has been initialized.
        /// </summary>
        private bool _initialized;

        public event Action OnDownloadComplete;

        public bool IsExternalStorageAllowed
        {
            get { return _isExternalStorageAccessAllowed; }
        }

        /// <summary>
        /// The downloader's static fields must be set before ProceedOBBDownload calls
        /// GooglePlayDownloader.Initialize. If the permission is not yet held, the flag is still
        /// false here, and the download starts later from OnGranted.
        /// </summary>
        public void Initialize(string googleLVLkey, string packageName, int bundleVersionNum)
        {
            DPLogger.Log("OBB","GoogleOBBHandler is initialized");
            GooglePlayDownloader._LVLKey = googleLVLkey;
            GooglePlayDownloader._obbPackageName = packageName;
            GooglePlayDownloader._buildVersionNumber = bundleVersionNum;
            // Must run before any denial, because DisplayAlertForDeniedExternalStorageAccess reads
            // the _popUp strings.
            CachePopUpLanguage();
            CheckForExternalStoragePermission();

            if (_isExternalStorageAccessAllowed)
            {
                ProceedOBBDownload();
            }
            else
            {
                DPLogger.Log("External storage access is not allowed OBB Download will NOT happen.");
            }
        }

        void ProceedOBBDownload()
        {
            DPLogger.Log("OBB","External storage is allowed. Proceeding with download");
            _initialized = true;
            GooglePlayDownloader.Initialize();
            FetchOBB();
        }

        void OnApplicationPause(bool pause)
        {
            // On resume after the download has started, and only on the Google platform, checks
            // again for the OBB so that OnDownloadComplete is raised once the file exists.
            if (!pause && _initialized && BuildChecker.GetPlatform().GetType() == typeof (Google))
            {
                FetchOBB();
            }
        }
        
        /// <summary>
        /// True while GetMainOBBPath returns null for the expansion-file folder, meaning no main
        /// OBB is found there yet.
        /// </summary>
        public bool NeedFinishDownload()
        {
            string expPath = null;
            string mainPath = GooglePlayDownloader.GetExpansionFilePath();
            expPath = GooglePlayDownloader.GetMainOBBPath(mainPath);
            return expPath == null;
        }
        
        public static string GetFilePathInOBB(string name)
        {
            return "jar:file://"+GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath())+"!/"
                   + name;
        }

        void FetchOBB()
        {
            Debug.Log("OBBDownloader.FetchOBB");
            // If the OBB is missing, the fetch is left to the downloader; if it is already
            // present, completion is raised at once.
            if (NeedFinishDownload())
            {
                GooglePlayDownloader.FetchOBB();
            }
            else
            {
                DispatchComplete();
            }
        }

        void DispatchComplete()
        {
            DPLogger.Log("DispatchComplete is called");
            // Subscribers must be added before the OBB is found, or the completion is only logged.
            if (OnDownloadComplete != null)
            {
                DPLogger.Log("OnDownloadComplete is NOT null");
                OnDownloadComplete();
            }
            else
            {
                DPLogger.Log("OnDownloadComplete is came out as NULL");
            }
        }

        public void CheckForExternalStoragePermission()
        {
            if (!DPPermissionHandler.Instance.HasPermission("WRITE_EXTERNAL_STORAGE"))
            {
                // Handlers are attached only when a request is needed; each result handler
                // detaches them again, so repeated checks do not stack duplicates.
                SetListenersForRequestAction(true);
                DPLogger.Log("asking for storage access");
                if (DPPermissionHandler.Instance.CanRequestPermission("WRITE_EXTERNAL_STORAGE"))
                {
                    DPPermissionHandler.Instance.RequestPermission("WRITE_EXTERNAL_STORAGE");
                }
                else
                {
                    // If a request can no longer be made, the app settings are opened instead; the
                    // listeners stay attached in this branch.
                    DPPermissionHandler.Instance.ShowAppSettings();
                }
            }
            else
            {
                _isExternalStorageAccessAllowed = true;
                DPLogger.Log("The permission is already granted to the app. The isExternalStorageAccessAllowed value is :- " + _isExternalStorageAccessAllowed);
            }
        }

        void SetListenersForRequestAction(bool isEnabled)
        {
            if (isEnabled)
            {
                DPPermissionHandler.Instance.OnPermissionRequestAuthorized += OnGranted;
                DPPermissionHandler.Instance.OnPermissionRequestDenied += OnDenied;
            }
            else
            {
                DPPermissionHandler.Instance.OnPermissionRequestAuthorized -= OnGranted;
                DPPermissionHandler.Instance.OnPermissionRequestDenied -= OnDenied;
            }
        }

        void OnGranted(string permissionType)
        {
            DPLogger.Log("Permission is granted for " + permissionType);
            _isExternalStorageAccessAllowed = true;
            SetListenersForRequestAction(false);
            ProceedOBBDownload();
        }

        void OnDenied(string permissionType)
        {
            DPLogger.Log("Permission denied for " + permissionType);
            _isExternalStorageAccessAllowed = false;
            SetListenersForRequestAction(false);
            DisplayAlertForDeniedExternalStorageAccess();
        }
        
        void DisplayAlertForDeniedExternalStorageAccess()
        {
            DPLogger.Log("You need to allow storage access for playing this game");
            if (_popUpManager == null)
            {
                _popUpManager = new DPAndroidNativePopUpManager();
            }
            // The same manager is reused on later denials, so it is initialized again each time
            // with the cached text.
            _popUpManager.Initialize(_popUp.Heading, _popUp.MainText, _popUp.Yes, _popUp.No);
            _popUpManager._userResponseValue += UserResponse;
            _popUpManager.TriggerNativePopUp();
        }

        void UserResponse(DPAndroidNativePopUpManager.UserResponse response)
        {
            // Unsubscribes first so that a later denial, which subscribes again, gets only one
            // callback per answer.
            _popUpManager._userResponseValue -= UserResponse;
            DPLogger.Log("User response is " + response);
            if (response == DPAndroidNativePopUpManager.UserResponse.YES)
            {
                Debug.Log("yes clicked, calling CheckForExternalStoragePermission");
                CheckForExternalStoragePermission();
            }
            else
            {
                // Any answer other than YES ends the app.
                DPLogger.Log("NO clicked, will ask for Storage permission");
                QuitGame();
            }
        }

        void QuitGame()
        {
            DPLogger.Log("QUIT application is called in the Android Device");
            Application.Quit();
        }

        void CachePopUpLanguage()
        {
            _popUp = new PopUpText();
            DPAndroidNativePopUpLocalisation popUp = new DPAndroidNativePopUpLocalisation();
            // The ref arguments fill the fields of the _popUp field itself; because PopUpText is a
            // struct, they could not be filled through a copy.
            popUp.GetPopUpLocalisation(ref _popUp.Heading, ref _popUp.MainText, ref _popUp.Yes, ref _popUp.No);
        }

        struct PopUpText
        {
            public string Heading;
            public string MainText;
            public string Yes;
            public string No;
        }
    }
}
