// Tests: J27 mall, playground and generic items (packable, tumbler) driven by taps.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// xUnit runs every class in the "Engine" collection one after another, never in parallel, so
    /// these tests never share the engine at the same time.
    /// </summary>
    [Collection("Engine")]
    public class MallPlaygroundTests
    {
        [Fact]
        public void APackedItemUnpacksOnItsFirstTapAndSavesIt()
        {
            PetsKit world = new PetsKit();
            ItemPackable item = MallAreas.MakePackable(null, "Present", Vector3.zero);
            SVGRenderer packed = (SVGRenderer)item.Get("packedRender");
            SVGRenderer unpacked = (SVGRenderer)item.Get("unpackedRender");
            item.Initialize();

            // The tap lands at world (0, 0), where the item was built, so it hits the present.
            world.Tap(0f, 0f);

            Assert.False(packed.enabled);
            Assert.True(unpacked.enabled);
            ItemPackableSaveData data = (ItemPackableSaveData)item.GetSaveData();
            Assert.False(data.Packed);

            // Loading the record into a fresh (packed) copy shows it unpacked where it was.
            item.transform.position = new Vector3(2f, 1f, 0f);
            // The record is read again after the move to (2, 1), so it now carries that position
            // as well as Packed false.
            data = (ItemPackableSaveData)item.GetSaveData();
            ItemPackable copy = MallAreas.MakePackable(null, "PresentCopy", new Vector3(-3f, 0f, 0f));
            SVGRenderer copyPacked = (SVGRenderer)copy.Get("packedRender");
            SVGRenderer copyUnpacked = (SVGRenderer)copy.Get("unpackedRender");
            copy.Initialize();
            // The copy was built at x = -3. The assertion that it ends at x = 2 shows that
            // ApplySaveData takes the position from the record, not from its build point.
            copy.ApplySaveData(data);
            Assert.False(copyPacked.enabled);
            Assert.True(copyUnpacked.enabled);
            Assert.Equal(2f, copy.transform.position.x, 3);
        }
    
        [Fact]
        public void ATappedTumblerShakesWithItsSoundAndSettlesAfterFiveSeconds()
        {
            PetsKit world = new PetsKit("Playground_Tumblr");
            MallPlayGroundTumblerItem tumbler = MallAreas.MakeTumbler(null, new Vector3(1f, 1f, 0f));
            Animation animation = (Animation)tumbler.Get("currentAnimation");
            tumbler.Initialize();
            Assert.True(animation.IsPlaying("PlayGroundTumblerIdle"));

            world.Tap(1f, 1f);

            Assert.True(animation.IsPlaying("PlayGroundTumblerShake"));
            Assert.True(world.ItemSounds.IsSoundPlaying("Playground_Tumblr"));
            // The wait is 5.2 s, a 0.2 s margin past the five seconds of shaking, so the tumbler
            // has settled back to idle.
            TownTestKit.Wait(5.2f);
            Assert.True(animation.IsPlaying("PlayGroundTumblerIdle"));
            Assert.False(animation.IsPlaying("PlayGroundTumblerShake"));
        }

        [Fact]
        public void ATappedTumblersLoopingSoundEndsWhenItSettles()
        {
            PetsKit world = new PetsKit("Playground_Tumblr");
            MallPlayGroundTumblerItem tumbler = MallAreas.MakeTumbler(null, new Vector3(1f, 1f, 0f));
            tumbler.Initialize();

            world.Tap(1f, 1f);
            // The wait is 6 s, well past the settle, so the sound must have stopped rather than
            // keep looping.
            TownTestKit.Wait(6f);
            Assert.False(world.ItemSounds.IsSoundPlaying("Playground_Tumblr"));
        }
    }
}
