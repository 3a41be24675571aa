/*
 * Serializable module information data whose module key is DPSubscription.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class SubscriptionInformationData : ModuleInformationData
    {
        public override string ModuleKey
        {
            get { return "DPSubscription"; }
        }
    }
}
