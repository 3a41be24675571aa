using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Compares this app's version with the live store version from the remote settings and,
    /// when the store has a newer one, asks the player whether to update.
    /// </summary>
    public static class UpdateChecker
    {
        private const string MESSAGE_TEXT = "A new version of the game is available. Do you want to update now?";
        private const string BUTTON_UPDATE_TEXT = "Update";
        private const string BUTTON_LATER_TEXT = "Later";

        /// <summary>
        /// Shows the update question when a newer version is live and returns true; onClosed then
        /// gets the answer (true: update). Returns false, without calling onClosed, when there is
        /// nothing to update or no live version is known.
        /// </summary>
        public static bool CheckForUpdate(Action<bool> onClosed)
        {
            string liveVersion;
            if (!RemoteSettingsHelper.TryGetAppStoreVersion(out liveVersion, LinkerGameGlobalManager.TargetPlatform))
            {
                return false;
            }

            if (!IsNewer(liveVersion, Application.version))
            {
                return false;
            }

            Debug.Log("UpdateChecker: live version " + liveVersion + " is newer than " + Application.version + ".");
            DPGenericMessagePopUp.ShowTwoButton(MESSAGE_TEXT, BUTTON_UPDATE_TEXT, BUTTON_LATER_TEXT, (bool accepted) =>
            {
                if (onClosed != null)
                {
                    onClosed(accepted);
                }
            });
            return true;
        }

        /// <summary>
        /// Compares dotted versions part by part as numbers ("1.10" is newer than "1.9"); parts
        /// that are no number count as 0.
        /// </summary>
        public static bool IsNewer(string version, string currentVersion)
        {
            string[] parts = version.Trim().Split('.');
            string[] currentParts = (currentVersion ?? string.Empty).Trim().Split('.');
            int length = Math.Max(parts.Length, currentParts.Length);
            for (int i = 0; i < length; i++)
            {
                int part = i < parts.Length ? ParsePart(parts[i]) : 0;
                int currentPart = i < currentParts.Length ? ParsePart(currentParts[i]) : 0;
                if (part != currentPart)
                {
                    return part > currentPart;
                }
            }
            return false;
        }

        private static int ParsePart(string part)
        {
            int value;
            return int.TryParse(part, out value) ? value : 0;
        }
    }
}
