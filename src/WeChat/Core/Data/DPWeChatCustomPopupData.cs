/*
 * Immutable text for a custom WeChat popup. It holds a description, an OK label and an optional
 * close label, set only through the constructors.
 */
namespace DRATEREX.WeChat.Core.Data
{
    public class DPWeChatCustomPopupData
    {
        /// <summary>
        /// With this overload PopupCloseText stays null.
        /// </summary>
        public DPWeChatCustomPopupData(string descriptionText, string okText)
        {
            PopupDescriptionText = descriptionText;
            PopupOKText = okText;
        }

        public DPWeChatCustomPopupData(string descriptionText, string okText, string closeText)
        {
            PopupDescriptionText = descriptionText;
            PopupOKText = okText;
            PopupCloseText = closeText;
        }

        public string PopupDescriptionText { get; }
        public string PopupOKText { get; }
        public string PopupCloseText { get; }
    }
}
