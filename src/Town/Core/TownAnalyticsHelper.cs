/*
 * Sends town gameplay events to Flurry through DPAnalytics. Each Log method builds a string
 * parameter dictionary, echoes a summary through Log, and fires one named event. Item-use events
 * are filtered against the current game and deduplicated by unique ID in a static list.
 * ResetItemsLog clears that list so the same items can be reported again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Analytics.Core.Platforms.FlurrySDK;
using DRATEREX.Analytics;

namespace DRATEREX.Town.Core
{
    public class TownAnalyticsHelper
    {
        /// <summary>
        /// Unique IDs of items already reported; it grows until ResetItemsLog clears it.
        /// </summary>
        static List<String> usedItemList = new List<string>();

        public static void LogTapGamePortal(string portalName, bool installed)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            string gameInstalled;
            if (installed)
                gameInstalled = "installed";
            else
                gameInstalled = "not installed";
            // The install state is folded into the parameter text, for example "TappedArea Zoo
            // (installed)".
            eventParams.Add("Area_Tap", "TappedArea " + portalName + " (" + gameInstalled + ")");
            Log("SharedStreet_Tap, " + portalName + ", " + gameInstalled);
            DPAnalytics.Instance.Flurry.LogEvent("SharedStreet_Tap", eventParams);
        }

        public static void LogSharedMapExit()
        {
            Log("SharedStreet_Exit");
            // The exit event carries a single parameter whose key and value are both the event
            // name.
            DPAnalytics.Instance.Flurry.LogEvent("SharedStreet_Exit", new Dictionary<string, string>{ { "SharedStreet_Exit", "SharedStreet_Exit" } });
        }

        public static void LogOpenFromPortal(string sourceGameName)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Source name", sourceGameName);
            Log("SharedStreet_AppStart, from " + sourceGameName);
            DPAnalytics.Instance.Flurry.LogEvent("SharedStreet_AppStart", eventParams);
        }
    
        public static void LogEnterArea(string areaName)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Scene", areaName);
            Log("AreaEnter, " + areaName);
            DPAnalytics.Instance.Flurry.LogEvent("AreaEnter", eventParams);
        }

        public static void ResetItemsLog()
        {
            usedItemList.Clear();
        }

        public static void LogItemUsed(int itemID, string uniqueID)
        {
            // Only items from another game are reported; the current game's items and those marked
            // "Shared" are skipped, and each uniqueID is reported once.
            string itemGameName = ItemTypeHelper.GetGameName(itemID);
            if (itemGameName != LinkerGameGlobalManager.GameName.ToString() && 
                itemGameName != "Shared" && 
                !usedItemList.Contains(uniqueID))
            {
                usedItemList.Add(uniqueID);
                SendItemUsedFlurryEvent(itemID);
            }
        }

        private static void SendItemUsedFlurryEvent(int itemID)
        {
            // The event parameter joins the item's game and scene names with an underscore.
            string itemIdentifyer = ItemTypeHelper.GetGameName(itemID) + "_" + ItemTypeHelper.GetSceneName(itemID);
            DPAnalytics.Instance.Flurry.LogEvent(
                "ItemBrought",
                            new Dictionary<string, string>
                            {
                                { "Area", itemIdentifyer },
                            });
            Log("ItemBrought: " + itemIdentifyer);
        }

        public static void LogSpecialInteraction(string eventName)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Action", eventName);
            Log("Special_Interaction, " + eventName);
            DPAnalytics.Instance.Flurry.LogEvent("Special_Interaction", eventParams);
        }

        public static void LogUserExperiencedError(string errorType, string errorDetail)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            // The error type itself becomes the parameter key, so each error type appears as its
            // own field of the Live_Error event.
            eventParams.Add(errorType, errorDetail);
            Log("Error log, " + errorDetail);
            DPAnalytics.Instance.Flurry.LogEvent("Live_Error", eventParams);
        }

        private static void Log(string info)
        {
            // Console echoes appear only in test mode; the analytics events are sent either way.
            if (TownGameSettings.IsTestMode)
            {
                Debug.Log("<<< TownAnalyticsHelper >>> " + info);
            }
        }
    }
}
