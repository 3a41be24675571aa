// Tests: J24 seasons and remote settings: RemoteSettingsHelper reads the season from the RemoteSettings
// stand-in; SceneBuilder builds the Halloween scooter of the default data in its season and leaves it out
// of the area in another season.
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class TownSeasonTests
    {
        [Fact]
        public void InSeasonItemLoadsAndOutOfSeasonItemIsDropped()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                int scooterId = TownPrefabs.StreetItems[1];
                Assert.Equal(TownSeason.Halloween, ItemFactory.GetItemSeason(scooterId));

                // The remote season is Halloween (the game's own season update is empty, so the test
                // sets the global season from the helper's answer).
                TownSeason season;
                RemoteSettings.SetValue("TownSeason", "Halloween");
                Assert.True(RemoteSettingsHelper.TryGetTownSeason(out season));
                Assert.Equal(TownSeason.Halloween, season);
                LinkerGameGlobalManager.CurrentSeason = season;
                TownStartWorld.PlayFromStart();
                Assert.NotNull(TownStartWorld.FindItem(scooterId));

                // Halloween is over: no remote season, the normal season; the scooter is left out.
                TownStartWorld.NewRun();
                RemoteSettings.Clear();
                Assert.False(RemoteSettingsHelper.TryGetTownSeason(out season));
                Assert.Equal(TownSeason.Normal, LinkerGameGlobalManager.CurrentSeason);
                TownStartWorld.PlayFromStart();
                Assert.Null(TownStartWorld.FindItem(scooterId));
                Assert.NotNull(TownStartWorld.FindItem(TownPrefabs.StreetItems[0]));
            }
        }
    }
}
