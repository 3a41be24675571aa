using UnityEngine;

namespace DRATEREX.Updater
{
    /// <summary>
    /// User-defined data structure which contains all relative information about the update.
    /// </summary>
    public class DPUpdaterData
    {
        /// <summary>
        /// Title of the popup alert.
        /// </summary>
        public string title;

        /// <summary>
        /// Description message of the popup alert.
        /// </summary>
        public string message;

        /// <summary>
        /// Message of the Okay popup alert button.
        /// </summary>
        public string buttonOkay;

        /// <summary>
        /// Message of the Cancel popup alert button.
        /// </summary>
        public string buttonCancel;

        /// <summary>
        /// If true, the update alert will contain Okay and Cancel buttons.
        /// If false, only Okay button is available.
        /// </summary>
        public bool hasTwoButtons;

        /// <summary>
        /// If true, the app quits after the alert is closed,
        /// so it stays unusable until user updates it.
        /// </summary>
        public bool isRequired;

        /// <summary>
        /// The url which will be opened after user Okay button.
        /// </summary>
        public string appStoreUrl;
    }
}
