// Tests: J16 save and load: an item moved in the main area is written to savedata.json in the shared
// folder when the game is left, a new run loads it back where it was, and the reset button of the
// start scene's MainUI (on a run's first visit, over the intro) deletes the save so the default data comes back.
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
                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(ballId);
                TownStartWorld.DragWorld(ball.transform.position, new Vector3(2f, TownScenes.FloorPosition.y, 0f));
                float movedTo = ball.transform.position.x;
                Assert.True(movedTo > 1f, "the ball was dragged to x = " + movedTo);

                TownStartWorld.NewRun();
                Assert.True(File.Exists(TownStartWorld.SaveFile));
                Assert.Contains("\"ItemId\": " + ballId, File.ReadAllText(TownStartWorld.SaveFile));

                TownStartWorld.PlayFromStart();
                Assert.Equal(movedTo, TownTestKit.Item<ItemDraggable>(ballId).transform.position.x, 2);

                // Home to the start scene; in a new run's first visit to it, MainUI's reset button is pressed.
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.Start)));
                TownStartWorld.NewRun();
                UnityEngine.SceneManagement.SceneManager.LoadScene(TownScenes.Start);
                TownStartWorld.PressMainUI(TownPrefabs.TopLeft);
                Assert.True(town.World.Logged("Deleting local savedata..."));
                Assert.False(File.Exists(TownStartWorld.SaveFile));

                TownStartWorld.NewRun();
                TownStartWorld.PlayFromStart();
                Assert.Equal(-4f, TownTestKit.Item<ItemDraggable>(ballId).transform.position.x, 1);
            }
        }

        [Fact]
        public void Street1sSlotAndAnimalKeepTheirItemsInANewRun()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                TownTestKit.Lines(TownTestKit.HatLines);
                TownStartWorld.DragWorld(CorePurposes.BallPosition, CorePurposes.SlotPosition);
                TownStartWorld.NewRun();

                TownStartWorld.PlayFromStart();
                Assert.Contains(TownTestKit.Item<ItemDraggable>(CorePurposes.BallId), GameObject.Find("Slot").GetComponent<ActionAreaAttach>().PossessedObjects);
                Assert.Contains(TownTestKit.Item<ItemHat>(CorePurposes.HatId), TownTestKit.Animal(AnimalType.ZenleTix).HatArea.PossessedObjects);
                Assert.False(town.World.Logged("can't be found"));
            }
        }

        [Fact]
        public void AreaSavedWithoutItemsLoadsAgain()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                // Street1 out of the Halloween season holds one item of the save data, the ball:
                // the trash bin takes it, and the game is closed (it saves).
                TownStartWorld.PlayFromStart();
                Engine.RunFor(1f);
                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(TownPrefabs.StreetItems[0]);
                TownStartWorld.DragWorld(ball.transform.position, CorePurposes.TrashbinPosition);
                Assert.False(ball.gameObject.activeSelf);
                TownStartWorld.NewRun();

                // The next run loads the empty area: no broken load, the save kept.
                TownStartWorld.PlayFromStart();
                Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                Assert.False(town.World.Logged("Something went wrong when loading in user save data"));
                Assert.False(town.World.Logged("Deleting local savedata..."));
                Assert.True(File.Exists(TownStartWorld.SaveFile));
            }
        }

        [Fact]
        public void SavedFileIsReadAsTheCurrentVersionAndAnOldOneMigrates()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                TownStartWorld.NewRun();
                string saved = File.ReadAllText(TownStartWorld.SaveFile);
                Assert.Contains("\"dataVersionNo\": 2,", saved);

                // The file the game wrote is at the current version: the old-format step is not run.
                Assert.Equal(saved, SaveDataParseManager.TryParseSaveData(saved));
                Assert.False(town.World.Logged("Start implementing namespaced"));
                Assert.Equal(2, SaveDataManager.LoadData(true).signature.dataVersionNo);
                Assert.False(town.World.Logged("Start implementing namespaced"));

                // The same file as the first format wrote it (no version, short type names) migrates.
                string old = saved.Replace("\"dataVersionNo\": 2,", "").Replace("\"DRATEREX.Town.Core.ItemSaveData\"", "\"ItemSaveData\"");
                File.WriteAllText(TownStartWorld.SaveFile, old);
                SaveDatabase migrated = SaveDataManager.LoadData(true);
                Assert.True(town.World.Logged("Start implementing namespaced"));
                Assert.IsType<ItemSaveData>(migrated.GetSceneItemData((int)Games.Street + (int)StreetScenes.House1)["10000HN0MHS8L"]);
            }
        }
    }
}
