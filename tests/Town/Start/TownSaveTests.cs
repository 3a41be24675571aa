// Tests: J16 save and load: an item moved in the main area is written to savedata.json in the shared
// folder when the game is left, a new run loads it back where it was, and the reset button of the
// start scene's MainUI deletes the save so the default data comes back.
using System.IO;
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class TownSaveTests
    {
        [Fact]
        public void MovedItemIsSavedLoadedAgainAndResetClearsIt()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                int ballId = TownPrefabs.StreetItems[0];
                TownStartWorld.PlayFromStart();
                ItemDraggable ball = TownStartWorld.FindItem(ballId);
                TownStartWorld.DragWorld(ball.transform.position, new Vector3(2f, TownScenes.FloorPosition.y, 0f));
                float movedTo = ball.transform.position.x;
                Assert.True(movedTo > 1f, "the ball was dragged to x = " + movedTo);

                TownStartWorld.NewRun();
                Assert.True(File.Exists(TownStartWorld.SaveFile));
                Assert.Contains("\"ItemId\": " + ballId, File.ReadAllText(TownStartWorld.SaveFile));

                TownStartWorld.PlayFromStart();
                Assert.Equal(movedTo, TownStartWorld.FindItem(ballId).transform.position.x, 2);

                // Home to the start scene, where MainUI shows the reset button.
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.Start)));
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(town.World.Logged("Deleting local savedata..."));
                Assert.False(File.Exists(TownStartWorld.SaveFile));

                TownStartWorld.NewRun();
                TownStartWorld.PlayFromStart();
                Assert.Equal(-4f, TownStartWorld.FindItem(ballId).transform.position.x, 1);
            }
        }
    }
}
