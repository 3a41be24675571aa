/*
 * Loads IAP backend data either from a JSON file under the persistent data path or from a fetch
 * through the base proxy, and writes data back to that file. Cache reads and writes run on
 * background threads through thread promises. The internet path runs on the main loop, with a
 * six-second timeout coroutine racing the fetch. Most failures come back as a resolved result
 * carrying a LoadingError; only a parse failure of fetched data rejects. Parsed internet data is
 * kept in memory, so later loads return it without fetching unless a refresh is forced.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    using System;
    using System.Collections;
    using System.IO;
    using DRATEREX.Base;
    using Promises;
    using Overlay.Data;
    using JetBrains.Annotations;
    using UnityEngine;

    [UsedImplicitly]
    public class IAPDataLoader : IIAPDataLoader
    {
        private const float TimeOutDuration = 6f;
        private DPBaseTask _timeOutTask;

        private IAPBackendData _iapData;

        // Caching
        private const string JSONInternalLocation = "DPIAP/cachedBackendData.json";
        private readonly string _cacheLocation;

        public IAPDataLoader()
        {
            _cacheLocation = Path.Combine(Application.persistentDataPath, JSONInternalLocation);
        }

        public bool HasDataCached
        {
            get
            {
                var wasFound = File.Exists(_cacheLocation);
                if (!wasFound)
                {
                    IAP.Logger.Log("No cache at "+_cacheLocation);
                }
                
                return wasFound;
            }
        }

        #region Chaching

        private Promise<BackendDataLoadingResult> _cacheLoadPromise;
        public IPromise<BackendDataLoadingResult> LoadFromCache()
        {
            // The lock is held while the thread promise is built and stored, which is what the
            // empty lock in LoadCachedData waits on.
            lock (this) _cacheLoadPromise = new ThreadPromise<BackendDataLoadingResult>(LoadCachedData);
            return _cacheLoadPromise;
        }

        private void LoadCachedData()
        {
            lock (this) { } // the thread starts inside the constructor: wait until _cacheLoadPromise is stored
            try
            {
                var jsonData = File.ReadAllText(_cacheLocation);

                IAP.Logger.Log(GetType().Name + " Cached data loaded from " + _cacheLocation);

                // A cache written with a different backend version is reported as
                // DifferentCacheVersion, and the rest of the file is not parsed.
                if (IsOutdatedVersion(jsonData))
                {
                    ((ThreadPromise<BackendDataLoadingResult>)_cacheLoadPromise).Result = new BackendDataLoadingResult(null, LoadingError.DifferentCacheVersion);
                    return;
                }

                var iapData = IAPSerializer.ConvertToIAPData(jsonData);
                ((ThreadPromise<BackendDataLoadingResult>)_cacheLoadPromise).Result = new BackendDataLoadingResult(iapData, LoadingError.None);
            }
            catch (Exception e)
            {
                // Any failure, including a missing file or malformed JSON, is logged and becomes a
                // CacheError result, so this promise carries no exception.
                IAP.Logger.Log(e+"\n"+e.StackTrace);
                
                ((ThreadPromise<BackendDataLoadingResult>)_cacheLoadPromise).Result = new BackendDataLoadingResult(null, LoadingError.CacheError);
            }
        }

        private bool IsOutdatedVersion(string jsonData)
        {
            var versionInData = IAPSerializer.GetBackendVersion(jsonData);
            return versionInData != IAPBackendData.Version;
        }

        private Promise _saveCachePromise;
        public IPromise SaveToCache(IAPBackendData data)
        {
            //Hard set version to current one just to be sure
            data.BackendVersion = IAPBackendData.Version;
            // The version is stamped on the caller's object before the background write, so a
            // saved file passes IsOutdatedVersion on the next load.
            _saveCachePromise = new ThreadPromise(() => { SaveToCacheAction(data); });
            return _saveCachePromise;
        }

        private void SaveToCacheAction(IAPBackendData data)
        {
            try
            {
                var jsonData = IAPSerializer.ConvertToJson(data);

                // Creates the cache subfolder on the first save, because WriteAllText does not
                // create missing directories.
                Directory.CreateDirectory(Path.GetDirectoryName(_cacheLocation));
                File.WriteAllText(_cacheLocation, jsonData);
            }
            catch (Exception e)
            {
                IAP.Logger.Log("Saving cache failed : "+e+"\n"+e.StackTrace);
                // Rethrows after logging so the failure leaves the background action instead of
                // being swallowed.
                throw;
            }
        }

        #endregion

        #region Internet

        private Promise<BackendDataLoadingResult> _internetLoadPromise;
        /// <summary>
        /// Keeps at most one fetch request outstanding; either fetch handler clears it.
        /// </summary>
        private bool _requestingDataFetch;

        public IPromise<BackendDataLoadingResult> LoadFromInternet(IDPBaseProxy moduleProxy, bool forceRefresh = false)
        {
            // Each call replaces the stored promise, so a later completion resolves only the
            // promise from the latest call.
            _internetLoadPromise = new Promise<BackendDataLoadingResult>();

            if (_iapData != null && !forceRefresh)
            {
                DoSucceedLoadingFromInternet();
            }
            else
            {
                if (_timeOutTask != null)
                {
                    _timeOutTask.Stop();
                }

                // Restarts the timeout on every call that needs data, even when a fetch is already
                // running and no new request is sent.
                _timeOutTask = new DPBaseTask(TimeOutCoroutine());

                if (!_requestingDataFetch)
                {
                    IAP.Logger.Log("Requesting from " + typeof(DPBaseProxy) + " data fetched from DPBase");
                    moduleProxy.GetFetchedData()
                               .Then(HandleDataFetchingSucceed)
                               .Catch(e => HandleDataFetchingFailed());

                    _requestingDataFetch = true;
                }
            }

            return _internetLoadPromise;
        }

        private IEnumerator TimeOutCoroutine()
        {
            yield return new WaitForSeconds(TimeOutDuration);
            DoTimedOut();
        }

        private void DoTimedOut()
        {
            DoFailedConnect();
        }

        private void HandleDataFetchingSucceed(string data)
        {
            _requestingDataFetch = false;
            try
            {
                _iapData = IAPSerializer.ConvertToIAPData(data);
            }
            catch (Exception e)
            {
                // A reply that cannot be parsed rejects the promise, and any earlier _iapData
                // stays in place.
                _internetLoadPromise.Reject(e);
                return;
            }

            DoSucceedLoadingFromInternet();
        }

        private void HandleDataFetchingFailed()
        {
            _requestingDataFetch = false;
            DoFailedConnect();
        }

        private void DoFailedConnect()
        {
            _timeOutTask.Stop();
            // A timeout and a failed fetch both resolve with CannotConnect instead of rejecting.
            _internetLoadPromise.Resolve(new BackendDataLoadingResult(null, LoadingError.CannotConnect));
        }

        private void DoSucceedLoadingFromInternet()
        {
            _timeOutTask.Stop();
            _internetLoadPromise.Resolve(new BackendDataLoadingResult(_iapData, LoadingError.None));
        }


        #endregion
    }
}
