namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Carries the backend "crosspromotion3Data" section as JSON text.
    /// </summary>
    public class OnCP3ReceiveDataEvent : DPBaseEventBase<string>
    {
    }
}
