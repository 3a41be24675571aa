/*
 * On initialize, activates the decoration objects listed for the current town season and
 * deactivates the objects listed under every other season. Objects that appear in no list are left
 * as they are.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class RemoteSettingsChangeSceneDecoration : ObjectInitializer
    {
        [SerializeField]
        private TownSeason season;

        [SerializeField]
        private List<SeasonDecorationData> dataList;

        [System.Serializable]
        public class SeasonDecorationData
        {
            public TownSeason season;

            public List<GameObject> decoratioinList;
        }

        public override void Initialize()
        {
            var currentSeason = LinkerGameGlobalManager.CurrentSeason;

            ChangeDecoration(currentSeason);
        }
        private void ChangeDecoration(TownSeason season)
        {
            for (var i = 0; i < dataList.Count; i++)
            {
                // If an object appears under two seasons, the entry that comes later in the list
                // sets its final active state.
                if (season == dataList[i].season)
                {
                    foreach(var go in dataList[i].decoratioinList)
                    {
                        go.SetActive(true);
                    }
                }
                else
                {
                    foreach(var go in dataList[i].decoratioinList)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }
    }
}
