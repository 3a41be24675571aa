using DRATEREX.Analytics;
using DRATEREX.Starter2.AndroidNative;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Updater
{
    public static class DPUpdaterAlertController
    {
        // Two possible buttons.
        private enum AlertButton
        {
            Okay,
            Cancel
        }

        /// <summary>
        /// Shows the update alert as a native popup and logs that it has been seen; the tapped
        /// button goes to DPUpdater.OnAlertClosed.
        /// </summary>
        public static void ShowAlert(DPUpdaterData data)
        {
            var alert = new DPAndroidNativePopUpManager();
            alert.Initialize(data.title, data.message, data.buttonOkay, data.hasTwoButtons ? data.buttonCancel : string.Empty);
            alert._userResponseValue += response => DPUpdater.Instance.OnAlertClosed(((int)response).ToString());
            alert.TriggerNativePopUp();
            DPAnalytics.Instance.Flurry.LogEvent("UpdatePopup_Seen");
        }

        /// <summary>
        /// Processes tapped button.
        /// If it is Okay, redirects to the App Store page.
        /// </summary>
        public static void OnAlertClosed(string alertValue, DPUpdaterData data)
        {
            int buttonValue;
            // A non-numeric value parses as 0, which is treated as Okay.
            int.TryParse(alertValue, out buttonValue);

            // Values other than 0 and 1 match no case, log no event, but still reach the
            // required-update check.
            switch ((AlertButton)buttonValue)
            {
                case AlertButton.Okay:
                    DPUpdater.LogMessage("Okay button tapped.");
                    LogButtonTapEvent(AlertButton.Okay);
                    TryOpenAppStoreUrl(data.appStoreUrl);
                    break;

                case AlertButton.Cancel:
                    DPUpdater.LogMessage("Cancel button tapped.");
                    LogButtonTapEvent(AlertButton.Cancel);
                    break;
            }

            // Exit the game if an update is required.
            if (data.isRequired == true)
            {
                DPUpdater.LogMessage("Update is mandatory. Quitting.");
                Application.Quit();
            }
        }

        #region Private

        // Logs the event with appropriate parameters and values.
        private static void LogButtonTapEvent(AlertButton button)
        {
            DPAnalytics.Instance.Flurry.LogEvent("UpdatePopup_Tap", new Dictionary<string, string>()
            {
                { "Button", button.ToString() }
            });
        }

        // Tries to redirect to the App Store page with specified URL.
        private static void TryOpenAppStoreUrl(string appStoreUrl)
        {
            // Blank URLs are skipped so OpenURL is never called with nothing to open.
            if (string.IsNullOrWhiteSpace(appStoreUrl))
            {
                DPUpdater.LogWarning("App Store url is empty. Skipping.");
                return;
            }

            Application.OpenURL(appStoreUrl);
        }

        #endregion
    }
}
