/*
 * Runtime-data entry for module key DPCrosspromotion3; DPBase reads its enabled flag when loading
 * that module's proxy.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class CrossPromotion3InformationData : ModuleInformationData
    {
        public override string ModuleKey
        {
            get { return "DPCrosspromotion3"; }
        }
    }
}
