// Tests, driven by the host's input lines: the desert's temple lotus set on its leaf rests in the leaf's
// slot (and saves its look), as does the desert's child animal (kept there in a new run); the dirt brush asks for its wipe sound while it moves; the forest pot bubbles once
// its stove knob is tapped (inspector-wired Toggle(true)) and stops when it is lifted.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class LotusBrushAndPotTests
    {
        private const string LotusOnLeaf = "touch 582 86.4\nwait 0.1\nmove 750 250\nwait 0.1\nmove 927.6 388.8\nwait 0.3\nrelease\nwait 1";
        private const string Brush = "touch 927.6 86.4\nwait 0.1\nmove 800 150\nwait 0.1\nmove 700 200\nwait 0.3\nrelease\nwait 1";
        private const string StoveKnob = "touch 679.2 86.4\nwait 0.1\nrelease\nwait 3";
        private const string LiftPot = "touch 798 86.4\nwait 0.1\nmove 798 200\nwait 0.1\nmove 798 280\nwait 0.3\nrelease\nwait 1";

        [Fact]
        public void LotusRestsOnItsLeafAndTheDirtBrushWipes()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Desert, town =>
            {
                HolidayDesertTempleLotusLeaf leaf = Object.FindObjectOfType<HolidayDesertTempleLotusLeaf>(true);
                HolidayDesertTempleLotus lotus = null;
                foreach (HolidayDesertTempleLotus l in Object.FindObjectsOfType<HolidayDesertTempleLotus>(true))
                    if (!(l is HolidayDesertTempleLotusLeaf)) lotus = l;

                TownTestKit.Lines(LotusOnLeaf);
                Assert.Same(leaf, lotus.transform.parent.GetComponentInParent<HolidayDesertTempleLotusLeaf>());
                // Its attach point is 30% up the leaf's look (0.6 high).
                Assert.Equal(leaf.transform.position.y + 0.18f, lotus.transform.position.y, 2);
                Assert.Equal(0, ((HolidayDesertTempleLotusSaveData)RoundTrip(lotus.GetSaveData())).index);

                Assert.False(town.World.Logged("Beach_Sand_Wipe"));
                TownTestKit.Lines(Brush);
                Assert.True(town.World.Logged("Beach_Sand_Wipe"));
            });
        }

        [Fact]
        public void ChildAnimalSitsOnTheLotusLeaf()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Desert, town =>
            {
                Animal calf = TownTestKit.Animal(AnimalType.ChildCow);
                HolidayDesertTempleLotusLeaf leaf = Object.FindObjectOfType<HolidayDesertTempleLotusLeaf>(true);
                Assert.True(calf.AnimalVisual.IsChild);

                TownTestKit.Lines("touch 582 453.6\nwait 0.1\nmove 750 430\nwait 0.1\nmove 927.6 410.4\nwait 0.3\nrelease\nwait 1");
                Assert.Same(leaf, calf.transform.parent.GetComponentInParent<HolidayDesertTempleLotusLeaf>());

                // Saved there: a new run finds it on the leaf again.
                TownStartWorld.NewRun();
                TownTestKit.Enter(Games.Holiday, HolidayScenes.Desert);
                calf = TownTestKit.Animal(AnimalType.ChildCow);
                Assert.Same(Object.FindObjectOfType<HolidayDesertTempleLotusLeaf>(true), calf.transform.parent.GetComponentInParent<HolidayDesertTempleLotusLeaf>());
                Assert.False(town.World.Logged("can't be found"));
            });
        }

        [Fact]
        public void ForestPotBubblesOnceItsStoveIsLitAndStopsWhenLifted()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Forest, town =>
            {
                ItemHolidayForestPot pot = Object.FindObjectOfType<ItemHolidayForestPot>(true);
                int bubbles = 0;
                foreach (StreetSVGAnimator bubble in (System.Collections.Generic.List<StreetSVGAnimator>)pot.Get("cookingAnimations"))
                    bubble.OnComplete.AddListener(a => bubbles++);
                Random.InitState(13);

                TownTestKit.Wait(2f);
                Assert.Equal(0, bubbles);

                TownTestKit.Lines(StoveKnob);
                Assert.True(bubbles >= 2, "bubbles " + bubbles);

                TownTestKit.Lines(LiftPot);
                int afterLift = bubbles;
                TownTestKit.Wait(3f);
                Assert.Equal(afterLift, bubbles);
            });
        }

        private static SaveData RoundTrip(SaveData data)
        {
            return TownTestKit.RoundTrip(data);
        }
    }
}
