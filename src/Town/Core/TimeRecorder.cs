/*
 * Measures elapsed real time for named spans. StartRecord stores a label with the current
 * realtimeSinceStartup under a random free ID. StopRecord logs the elapsed seconds for that ID and
 * removes it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class TimeRecorder
    {
        private class TimeLabel
        {
            public string Name;
            public float StartTime;

            public TimeLabel(string name, float startTime)
            {
                this.Name = name;
                this.StartTime = startTime;
            }
        }

        /// <summary>
        /// Shared across all callers; an entry lives from StartRecord until StopRecord is called
        /// with its ID.
        /// </summary>
        private static Dictionary<int, TimeLabel> timeLableDictionary = new Dictionary<int, TimeLabel>();

        /// <summary>
        /// 开始纪录，获得ID
        /// </summary>
        public static int StartRecord(string name)
        {
            int id = GetNewID();
            timeLableDictionary.Add(id, new TimeLabel(name, GetCurrentTime()));
            return id;
        }

        /// <summary>
        /// 结束纪录，输出纪录结果
        /// </summary>
        public static void StopRecord(int id)
        {
            // Unknown or already-stopped IDs are ignored silently.
            if (timeLableDictionary.ContainsKey(id))
            {
                TimeLabel label = timeLableDictionary[id];
                Debug.Log("<DEBUG> TimeRecorder: " + label.Name + " takes " + (GetCurrentTime() - label.StartTime) + "s.");
                timeLableDictionary.Remove(id);
            }
        }

        private static int GetNewID()
        {
            int newID;
            do
            {
                // IDs are drawn from 0 to 9999 and redrawn until unused, so at most 10000
                // recordings can be open at once.
                newID = Random.Range(0, 10000);
            } while (timeLableDictionary.ContainsKey(newID));

            return newID;
        }

        private static float GetCurrentTime()
        {
            return Time.realtimeSinceStartup;
        }
    }
}
