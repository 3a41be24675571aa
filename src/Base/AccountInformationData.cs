/*
 * Serializable module information data whose module key is DPAccount.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class AccountInformationData : ModuleInformationData
    {
        public override string ModuleKey
        {
            get { return "DPAccount"; }
        }
    }
}
