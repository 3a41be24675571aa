/*
 * Localizes English strings for the IAP module and loads the module's language data on the first
 * request. Until the load finishes, each request is queued with its own promise, and only the
 * first request starts the load. When the load completes, every queued promise is resolved in
 * request order and the queue is cleared. After that, each request resolves at once.
 */
using DRATEREX.Base.Language;
using DRATEREX.IAP.Promises;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class UnityTranslator : ITranslator
    {
        private bool _loadingModule;
        private bool _languageLoaded;

        private readonly List<KeyValuePair<string, Promise<string>>> _waitingPromises =
            new List<KeyValuePair<string, Promise<string>>>();

        public IPromise<string> GetLocalizedText(string englishText)
        {
            var promise = new Promise<string>();
            if (_languageLoaded == false)
            {
                _waitingPromises.Add(new KeyValuePair<string, Promise<string>>(englishText, promise));
                // Keeps a burst of early requests from starting several loads; once set, the flag
                // is never cleared.
                if (_loadingModule == false)
                {
                    DPBaseLanguageManager.Instance.LoadModuleLanguage("DPIAP",
                        HandleOnModuleLanguageLoaded);
                    _loadingModule = true;
                }
            }
            else
            {
                // The language is already loaded, so the promise is resolved before it is returned
                // to the caller.
                ResolvePromise(promise, englishText);
            }

            return promise;
        }

        private void HandleOnModuleLanguageLoaded()
        {
            _languageLoaded = true;
            foreach (var waitingPromise in _waitingPromises)
            {
                ResolvePromise(waitingPromise.Value, waitingPromise.Key);
            }

            // Cleared after the loop rather than inside it, because removing from a List while
            // enumerating it throws.
            _waitingPromises.Clear();
        }

        private static void ResolvePromise(IPendingPromise<string> promise, string englishText)
        {
            var localized = DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPIAP",
                englishText, false);
            promise.Resolve(localized);
        }
    }
}
