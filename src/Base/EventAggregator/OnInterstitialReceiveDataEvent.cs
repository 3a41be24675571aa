namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Carries the backend "interstitialData" section as JSON text.
    /// </summary>
    public class OnInterstitialReceiveDataEvent : DPBaseEventBase<string>
    {
    }
}
