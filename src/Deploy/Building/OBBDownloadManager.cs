/*
 * Runs when the scene starts: it subscribes to the Google OBB handler's completion event and
 * passes the handler the LVL key, package name and bundle version from the key holder asset. When
 * the event fires, it unsubscribes and loads the scene at the next build index.
 */
using DRATEREX.Starter2;
using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DRATEREX.Deploy.Building
{
    public class OBBDownloadManager : MonoBehaviour
    {
        public LVLKeyHolderScriptableObject _googlePlayLVLKeyHolder;

        [SerializeField] private GoogleOBBHandler _googleOBBDownloadHandler;
        
        private void Start()
        {
            TryDownloadOBB();
        }

        void TryDownloadOBB()
        {
            DPLogger.Log("OBB", "OBBDownloader scene is fired up.");

            // The subscription comes before Initialize, so a completion raised during Initialize
            // still reaches OnOBBDownloadComplete.
            _googleOBBDownloadHandler.OnDownloadComplete += OnOBBDownloadComplete;
            _googleOBBDownloadHandler.Initialize(_googlePlayLVLKeyHolder.LVLKey, _googlePlayLVLKeyHolder.packageName, _googlePlayLVLKeyHolder.bundleVersionNumber);
        }

        void OnOBBDownloadComplete()
        {
            _googleOBBDownloadHandler.OnDownloadComplete -= OnOBBDownloadComplete;
            int activeScene = SceneManager.GetActiveScene().buildIndex;
            // This depends on build order; for example, an active index of 2 loads scene 3.
            SceneManager.LoadScene(activeScene + 1);
        }
    }
}
