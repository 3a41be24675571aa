// Tests: the Mall areas' extras (toy store tubes, mini toy and stacking stick; the balloons and the magic hat),
// entered as the host enters them and driven by the README's input lines.
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
using TownHost.Town;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallExtrasTests
    {
        /// <summary>Toy store: the mini toy carried 1.5 up.</summary>
        private const string MiniToyLines = "touch 636 216\nwait 0.1\nmove 636 300\nwait 0.1\nmove 636 378\nwait 0.1\nrelease\nwait 1";
        /// <summary>Toy store: the tube carried past the cubes' right side up into the tube holder's attach point (0, 3).</summary>
        private const string TubeLines = "touch 960 216\nwait 0.1\nmove 1200 400\nwait 0.1\nmove 1200 700\nwait 0.1\nmove 960 864\nwait 0.1\nrelease\nwait 1";
        /// <summary>Toy store: the packed stacking tube stick tapped: it unpacks.</summary>
        private const string StickLines = "touch 1284 216\nwait 0.1\nrelease\nwait 1";
        /// <summary>Shopping mall: the big red balloon put into the magic hat: it turns special.</summary>
        private const string MagicHatLines = "touch 636 270\nwait 0.1\nmove 800 270\nwait 0.1\nmove 1284 270\nwait 0.1\nrelease\nwait 1";
        /// <summary>Shopping mall: the big blue balloon put on the balloon table; it stays big.</summary>
        private const string BalloonTableLines = "touch 636 702\nwait 0.1\nmove 800 730\nwait 0.1\nmove 1284 756\nwait 0.1\nrelease\nwait 1";

        /// <summary>The shopping mall's balloon of the colour given (balloons are placed by the default save data).</summary>
        private static MallFloor4BalloonItem Find(BalloonTypeEnum type)
        {
            foreach (MallFloor4BalloonItem item in UnityEngine.Object.FindObjectsOfType<MallFloor4BalloonItem>())
            {
                if ((BalloonTypeEnum)item.Get("balloonType") == type) return item;
            }
            return null;
        }

        [Fact]
        public void TheToyStoresTubeSitsInItsHolderWithoutItsSortingGroupAndTheMiniToyAndStickAreHandled()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ToyStore, town =>
            {
                ToyStoreTubeItem tube = UnityEngine.Object.FindObjectOfType<ToyStoreTubeItem>();
                ToyStoreTubeAttachPoint point = UnityEngine.Object.FindObjectOfType<ToyStoreTubeAttachPoint>();
                SortingGroup group = tube.GetComponent<SortingGroup>();
                Assert.True(group.enabled);

                TownTestKit.Lines(TubeLines);
                Assert.Contains(tube, point.PossessedObjects);
                Assert.False(group.enabled);

                // Taken out again and put down on the floor, the tube sorts as a group again.
                TownTestKit.Lines("touch 960 864\nwait 0.1\nmove 700 700\nwait 0.1\nmove 500 500\nwait 0.1\nrelease\nwait 1");
                Assert.DoesNotContain(tube, point.PossessedObjects);
                Assert.True(group.enabled);

                ToyStoreMiniToy toy = UnityEngine.Object.FindObjectOfType<ToyStoreMiniToy>();
                TownTestKit.Lines(MiniToyLines);
                Assert.True(toy.transform.position.y > MallAreas.MiniToyPosition.y + 1f);

                StackingTubeStick stick = UnityEngine.Object.FindObjectOfType<StackingTubeStick>();
                Assert.True(((ItemPackableSaveData)stick.GetSaveData()).Packed);
                TownTestKit.Lines(StickLines);
                Assert.False(((ItemPackableSaveData)stick.GetSaveData()).Packed);
            });
        }
    
        [Fact]
        public void TheMagicHatTurnsABigBalloonSpecialAndTheTableHoldsABigOne()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                MallFloor4BalloonItem red = Find(BalloonTypeEnum.Red);
                MallFloor4BalloonItem blue = Find(BalloonTypeEnum.Blue);
                Floor4MagicHatArea hat = UnityEngine.Object.FindObjectOfType<Floor4MagicHatArea>();
                Assert.Equal(BalloonLevelEnum.Big, red.CurrentBalloonLevel);

                TownTestKit.Lines(MagicHatLines);
                Assert.Contains(red, hat.PossessedObjects);
                Assert.Equal(BalloonLevelEnum.Special, red.CurrentBalloonLevel);

                TownTestKit.Lines(BalloonTableLines);
                ActionAreaAttach table = (ActionAreaAttach)GameObject.Find("BalloonTable").GetComponent(typeof(ActionAreaAttach));
                Assert.Contains(blue, table.PossessedObjects);
                Assert.Equal(BalloonLevelEnum.Big, blue.CurrentBalloonLevel);
            });
        }
    }
}
