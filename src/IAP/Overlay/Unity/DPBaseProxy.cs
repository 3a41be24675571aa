/*
 * Connects the IAP overlay to the DPBase core. It writes request settings into the core's runtime
 * data, subscribes to its data events, and exposes the fetched backend data as a promise.
 * DoModuleInitialized must run before GetFetchedData, because that is where the promise is
 * created. After a failed fetch the promise is rejected and replaced, and a refetch is requested.
 * Callers must therefore call GetFetchedData again to wait for the retry.
 */
using System;
using JetBrains.Annotations;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;
using EventAggregator = DRATEREX.Base.EventAggregator;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class DPBaseProxy : IDPBaseProxy
    {
        private Promise<string> _fetchedDataPromise;
        
        public void SetBackendVersionRequested()
        {
            // Sets the requested API version to the string "1".
            DRATEREX.Base.DPBase.Instance.RuntimeCoreData.iapInformationData.apiVersion = 1.ToString();
        }
        
        public void DoModuleInitialized() {
            _fetchedDataPromise = new Promise<string>();
            EventAggregator.DPBaseEventAggregator.GetEvent<EventAggregator.OnIAPReceiveDataEvent>().Subscribe(HandleOnDataFetched);
            EventAggregator.DPBaseEventAggregator.GetEvent<EventAggregator.OnDataFetchFailureEvent>().Subscribe(HandleOnFetchFailed);
            // Both handlers are subscribed before the module announces itself under the name
            // "DPIAP".
            EventAggregator.DPBaseEventAggregator.GetEvent<EventAggregator.OnModuleInitializedEvent>().Publish("DPIAP");
        }

        public void SetABTesting(ABTesting abTesting)
        {
            // With None, any arguments already set are left unchanged.
            if (abTesting != ABTesting.None)
                DRATEREX.Base.DPBase.Instance.RuntimeCoreData.iapInformationData.dataFetchingArguments = new[]
                    { abTesting.ToString() };
        }

        public bool IsScreenBusy()
        {
            return DRATEREX.Base.DPBase.IsOnScreen;
        }

        public void SetModuleOnScreen(bool onScreen)
        {
            IAPModuleProxy.SetModuleOnScreen(onScreen);
        }
        
        public IPromise<string> GetFetchedData()
        {
            return _fetchedDataPromise;
        }

        private void HandleOnDataFetched(object args)
        {
            Logger.Log("Data fetched by DPBase.");
            // The event argument is cast to string, so any other type throws InvalidCastException.
            _fetchedDataPromise.Resolve((string) args);
        }

        private void HandleOnFetchFailed()
        {
            Logger.Log("DPBase failed fetching data.");
            _fetchedDataPromise.Reject(new Exception("DPBase failed fetching data from the backend server"));
            // The new promise is created before the refetch request, so the retry result resolves
            // this new promise and not the rejected one.
            _fetchedDataPromise = new Promise<string>();
            EventAggregator.DPBaseEventAggregator.GetEvent<EventAggregator.OnDataReFetchRequestedEvent>().Publish();
        }
    }
}
