/*
 * Serializable module settings keyed DPWeChat that hold two WeChat identifiers as public strings.
 */
namespace DRATEREX.Base
{
    using System;

    [Serializable]
    public class WeChatInformationData : ModuleInformationData
    {
        public string weChatAppID;
        public string weChatTemplateID;

        public override string ModuleKey
        {
            get { return "DPWeChat"; }
        }
    }
}
