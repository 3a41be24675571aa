/*
 * Static helpers for WeChat data: testing reward types, checking a follow date against a
 * five-minute new-follower window, and parsing JSON through JsonUtility. Raw JSON strings are
 * stored in PlayerPrefs, with parse errors caught and logged rather than thrown.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DRATEREX.WeChat.Core.Data
{
    public static class DPWeChatDataUtils
    {
        private static readonly string CLASS_NAME = typeof(DPWeChatDataUtils).Name;

        /// <summary>
        /// Window in minutes used by IsFollowDateWithinRange.
        /// </summary>
        private const int    NewFollowerDuration = 5;
        private const string GameRewardString    = "gameReward";

        public static bool IsGameReward(string[] rewardParameters)
        {
            return rewardParameters.Contains(GameRewardString);
        }

        public static bool IsFollowDateWithinRange(string date)
        {
            bool isWithinRange = false;
            DateTime followDate;

            if (DateTime.TryParse(date, out followDate))
            {
                // Example: a follow 4 minutes before UtcNow gives 4 <= 5, true; a date in the
                // future gives a negative span, also true; an unparseable string stays false.
                isWithinRange = (DateTime.UtcNow - followDate).TotalMinutes <= NewFollowerDuration;
            }

            return isWithinRange;
        }

        /// <summary>
        /// Returns the stored string, empty when the key is missing; dataObject stays default (null
        /// for classes) unless that string parses.
        /// </summary>
        public static string LoadDataFromJSON<T>(string key, out T dataObject)
        {
            string storedJSON = PlayerPrefs.GetString(key, string.Empty);
            dataObject = default(T);

            SetDataFromJSON(ref dataObject, storedJSON);

            return storedJSON;
        }

        public static bool SetDataFromJSON<T>(ref T refDataObject, string json)
        {
            bool dataSet = false;

            try
            {
                // An exception or a null result leaves refDataObject unchanged and returns false;
                // exceptions are logged, not rethrown.
                T parsedData = JsonUtility.FromJson<T>(json);

                if (parsedData != null)
                {
                    refDataObject = parsedData;
                    dataSet = true;
                }
            }
            catch (Exception exception)
            {
                DPWeChatLogger.LogError(CLASS_NAME,
                                        "Problem setting " + typeof(T).Name + " JSON data: " + exception);
            }

            return dataSet;
        }

        public static void SaveData(string json, string key)
        {
            PlayerPrefs.SetString(key, json);
        }
    }
}
