/*
 * Serializable module information data whose module key is DPUpdater.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class UpdaterInformationData : ModuleInformationData
    {
        public override string ModuleKey
        {
            get { return "DPUpdater"; }
        }
    }
}
