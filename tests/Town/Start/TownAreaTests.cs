// Tests: J17 moving between areas: the main area's door takes you to the second area, MainUI's back
// button brings you home to the main area, and both areas are as they were left (saved on the switch);
// the map's sister game portal opens the store page of its remote settings link, a "closed" link shuts one.
using AndroidStandIns;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;
using TownTests.Modules;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class TownAreaTests
    {
        [Fact]
        public void DoorLeadsToTheSecondAreaAndBackRestoresTheMainArea()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                int ballId = TownPrefabs.StreetItems[0];
                TownStartWorld.PlayFromStart();
                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(ballId);
                TownStartWorld.DragWorld(ball.transform.position, new Vector3(2f, TownScenes.FloorPosition.y, 0f));
                float movedTo = ball.transform.position.x;

                // Through the open door's entrance to House1.
                TownTestKit.Tap(Camera.main, TownScenes.DoorEntrancePosition);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.SecondArea)));
                Assert.Equal((int)Games.Street + (int)StreetScenes.House1, LocationTypeHelper.GetCurrentLocationId());
                Assert.True(((MainUIButton)MainUI.Instance.Get("backButton")).InScreen());
                Assert.False(((MainUIButton)MainUI.Instance.Get("homeButton")).InScreen());

                // MainUI's back button: to the main area, where the ball is where it was left.
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.MainArea)));
                Assert.Equal(movedTo, TownTestKit.Item<ItemDraggable>(ballId).transform.position.x, 2);

                // And by the doors: there and back again (the entrance's right half: Zenle's hat area reaches its middle).
                TownTestKit.Tap(Camera.main, TownScenes.DoorEntrancePosition + new Vector3(0.5f, 0f, 0f));
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.SecondArea)));
                // The camera glides to the door you came in by; then its entrance leads back.
                Engine.RunFor(2f);
                TownTestKit.Tap(Camera.main, TownScenes.DoorEntrancePosition);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.MainArea)));
                Assert.Equal(movedTo, TownTestKit.Item<ItemDraggable>(ballId).transform.position.x, 2);
            }
        }

        [Fact]
        public void SharedStreetMapLeadsIntoAnAreaAndBack()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();

                // MainUI's shared street button opens the map.
                TownStartWorld.PressMainUI(TownPrefabs.TopRight);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownLoader.SHARED_STREET_SCENE_NAME)));
                Engine.RunFor(0.5f);

                // Back from the map: to the area you came from.
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.MainArea)));

                // The map's House1 portal: the camera zooms in and House1 loads.
                TownStartWorld.PressMainUI(TownPrefabs.TopRight);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownLoader.SHARED_STREET_SCENE_NAME)));
                Engine.RunFor(0.5f);
                TownTestKit.Tap(Camera.main, TownScenes.SharedStreetPortalPosition);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.SecondArea)));
            }
        }

        [Fact]
        public void SisterGamePortalOpensItsStorePageAndAClosedOneStaysShut()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                TownStartWorld.PressMainUI(TownPrefabs.TopRight);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownLoader.SHARED_STREET_SCENE_NAME)));
                Engine.RunFor(0.5f);

                // The remote settings data: the Holiday's store link is "closed", the Mall's is its package.
                Assert.Null(GameObject.Find("PortalHoliday"));
                Assert.NotNull(GameObject.Find("PortalMall"));
                AppLinker.Requests.Clear();
                TownTestKit.Tap(Camera.main, TownScenes.SharedStreetMallPortalPosition);
                Engine.RunFor(0.5f);
                ParentsLockDriver.PassParentsLock();
                Engine.RunFor(0.5f);
                Assert.Equal("com.examplestudio.town.mall", Assert.Single(AppLinker.Requests).PackageName);
            }
        }
    }
}
