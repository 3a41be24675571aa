/*
 * Loads the additive IAP overlay scene once the module's language data is ready, and returns the
 * starter and store views from it. The scene-loading promise is created stopped and started from
 * the language callback, so the scene load waits for that callback. The views come from the
 * UnityUIStorage found on the scene's root objects.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using System.Collections;
    using DRATEREX.Base.Language;
    using JetBrains.Annotations;
    using Overlay.UI;
    using Promises;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    [UsedImplicitly]
    public class UILoader : IUILoader
    {

        private UnityUIStorage _unityUIStorage;

        private const string IAPSceneId = "IAPOverlay";

        private UnityPromise<IAPViews> _promise;

        public IPromise<IAPViews> LoadUI()
        {
            _promise = new UnityPromise<IAPViews>(LoadSceneEnumerator(), autostart:false);
            DPBaseLanguageManager.Instance.LoadModuleLanguage(IAP.KeyName, LoadUICoroutine);

            return _promise;
        }

        private void LoadUICoroutine()
        {
            _promise.Start();
        }

        private IEnumerator LoadSceneEnumerator()
        {
            var loadingOperation = SceneManager.LoadSceneAsync(IAPSceneId, LoadSceneMode.Additive);
            while (!loadingOperation.isDone)
            {
                // Yields the operation until it reports done; only then can the scene's root
                // objects be searched.
                yield return loadingOperation;
            }

            FindUnityUIStorage();
			// Keeps the storage object alive across later scene loads. This requires the search to
			// have found one.
			Object.DontDestroyOnLoad(_unityUIStorage.gameObject);

            _promise.Result = new IAPViews(GetStarterUI(), GetStoreUI());
        }

        private IStarterUI GetStarterUI()
        {
            // Orientation is read when the views are requested, and it selects the landscape or
            // portrait variant from storage.
            var isLandscape = UnityIAPUIHelper.IsLandscape();
            return _unityUIStorage.GetStarterUI(isLandscape);
        }

        private IStoreUI GetStoreUI()
        {
            var isLandscape = UnityIAPUIHelper.IsLandscape();
            return _unityUIStorage.GetStoreUI(isLandscape);
        }

        private void FindUnityUIStorage()
        {
            var iapScene = GetIAPScene();

            var rootObjects = iapScene.GetRootGameObjects();
            for (var i = 0; i < rootObjects.Length; i++)
            {
                _unityUIStorage = rootObjects[i].GetComponent<UnityUIStorage>();
                if (_unityUIStorage != null)
                {
                    break;
                }
            }
        }

        private Scene GetIAPScene()
        {
            var iapScene = SceneManager.GetSceneByName(IAPSceneId);
            return iapScene;
        }
    }
}
