/*
 * Serializable module information data whose module key is DPInterstitial.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class InterstitialInformationData : ModuleInformationData
    {
        public override string ModuleKey
        {
            get { return "DPInterstitial"; }
        }
    }
}
