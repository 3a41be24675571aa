// Tests: J15 the Town's start: from the start scene the play button leads through TownLoader to the
// main area, whose LocalSceneManager is initialised and built from the default save data, and MainUI shows.
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;
using TownHost;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class TownStartTests
    {
        [Fact]
        public void PlayButtonLeadsToTheMainAreaBuiltFromTheDefaultData()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();

                Assert.Equal(TownScenes.MainArea, SceneManager.GetActiveScene().name);
                Assert.Equal(TownGameName.MainSceneID, LocationTypeHelper.GetCurrentLocationId());
                Assert.True(town.World.Logged("TownLoader: loaded " + TownScenes.MainArea));
                // The default data's basketball stands on the floor where the editor put it.
                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(TownPrefabs.StreetItems[0]);
                Assert.NotNull(ball);
                Assert.Equal(-4f, ball.transform.position.x, 2);
                Assert.Equal(TownScenes.FloorPosition.y, ball.transform.position.y, 2);
                // The main area's UI: home in, back out (it is the main scene).
                MainUIButton home = (MainUIButton)MainUI.Instance.Get("homeButton");
                MainUIButton back = (MainUIButton)MainUI.Instance.Get("backButton");
                Assert.True(home.InScreen());
                Assert.False(back.InScreen());
            }
        }
    }
}
