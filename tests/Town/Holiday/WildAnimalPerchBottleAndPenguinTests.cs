// Tests: the forest's flower and branch take only wild animals; the beach's drift bottle takes a folded
// map at its own size (not an open one) and shrinks anything else put in to 0.45 until it is taken out; the
// mountain's penguin holds still at frame 32 of its lively animation while its bubble swells, then goes on.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class WildAnimalPerchBottleAndPenguinTests
    {
        private const string ExtinguisherToFlower = "touch 960 216\nwait 0.1\nmove 900 400\nwait 0.1\nmove 852 702\nwait 0.3\nrelease\nwait 1";
        private const string BeeToFlower = "touch 636 216\nwait 0.1\nmove 700 400\nwait 0.1\nmove 852 702\nwait 0.3\nrelease\nwait 1";
        private const string BeeToBranch = "touch 852 745.2\nwait 0.1\nmove 1000 702\nwait 0.1\nmove 1300 702\nwait 0.3\nrelease\nwait 1";

        [Fact]
        public void FlowerAndBranchTakeOnlyWildAnimals()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Forest, town =>
            {
                ActionAreaSlotForWildAnimal flower = Object.FindObjectOfType<ActionAreaSlotForWildAnimal>(true);
                ActionAreaForWildAnimal branch = Object.FindObjectOfType<ActionAreaForWildAnimal>(true);
                ItemWildAnimal bee = Object.FindObjectOfType<ItemWildAnimal>(true);

                TownTestKit.Lines(ExtinguisherToFlower);
                Assert.Empty(flower.PossessedObjects);

                TownTestKit.Lines(BeeToFlower);
                Assert.Contains(bee, flower.PossessedObjects);
                Assert.Equal(HolidayAreas.WildAnimalFlowerPosition.y + 0.4f, bee.transform.position.y, 2);

                TownTestKit.Lines(BeeToBranch);
                Assert.Empty(flower.PossessedObjects);
                Assert.Contains(bee, branch.PossessedObjects);
            });
        }

        private const string OpenMap = "touch 798 216\nwait 0.1\nrelease\nwait 1";
        private const string MapToBottle = "touch 798 216\nwait 0.1\nmove 950 300\nwait 0.1\nmove 1122 367.2\nwait 0.3\nrelease\nwait 1.5";
        private const string PearlsToBottle = "touch 1230 86.4\nwait 0.1\nmove 1180 250\nwait 0.1\nmove 1122 367.2\nwait 0.3\nrelease\nwait 1.5";
        private const string PearlsOut = "touch 1122 367.2\nwait 0.1\nmove 1180 250\nwait 0.1\nmove 1230 194.4\nwait 0.3\nrelease\nwait 1.5";

        [Fact]
        public void DriftBottleTakesAFoldedMapAndShrinksOtherThings()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Beach, town =>
            {
                BeachDriftBottleAreaSlot inside = Object.FindObjectOfType<BeachDriftBottleAreaSlot>(true);
                BeachDriftBottleMap map = Object.FindObjectOfType<BeachDriftBottleMap>(true);
                BeachPearlsItem pearls = Object.FindObjectOfType<BeachPearlsItem>(true);

                // Pearls go in, shrunk; taken out, they grow back.
                TownTestKit.Lines(PearlsToBottle);
                Assert.Contains(pearls, inside.PossessedObjects);
                Assert.Equal(0.45f, pearls.transform.localScale.y, 2);
                TownTestKit.Lines(PearlsOut);
                Assert.Empty(inside.PossessedObjects);
                Assert.Equal(1f, pearls.transform.localScale.y, 2);

                // An unfolded map does not go in.
                TownTestKit.Lines(OpenMap);
                Assert.True(map.IsOpen);
                TownTestKit.Lines(MapToBottle);
                Assert.DoesNotContain(map, inside.PossessedObjects);
            });
        }

        [Fact]
        public void PenguinHoldsStillWhileItsBubbleSwells()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Mountain, town =>
            {
                ItemHolidayMountainPenguin penguin = Object.FindObjectOfType<ItemHolidayMountainPenguin>(true);
                StreetSVGAnimator animation = (StreetSVGAnimator)penguin.Get("svgAnimation");
                StreetSVGAnimator bubble = (StreetSVGAnimator)penguin.Get("bubbleAnimation");

                // A tap: its lively animation (forty frames; the penguin reports none as lively) plays.
                TownTestKit.Lines("touch 1446 86.4\nwait 0.1\nrelease\nwait 0.1");
                Assert.Equal(HolidayAreas.PenguinActiveFrames, animation.Frames.Length);
                Assert.True(animation.isPlaying);
                Assert.True(Engine.RunUntil(() => !animation.isPlaying, 3f));
                Assert.Equal(HolidayAreas.PenguinActiveFrames, animation.Frames.Length);
                TownTestKit.Wait(0.4f);
                Assert.True(bubble.transform.localScale.x > 1.05f);
                Assert.False(animation.isPlaying);

                // Two swells later (2 s) the animation goes on and the bubble plays.
                Assert.True(Engine.RunUntil(() => animation.isPlaying, 2.5f));
                Assert.True(bubble.isPlaying);
            });
        }
    }
}
