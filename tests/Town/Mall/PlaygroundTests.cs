// Tests: J27 mall, playground and generic items (packable, tumbler) driven by taps.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallPlaygroundTests
    {
        [Fact]
        public void APackedItemUnpacksOnItsFirstTapAndSavesIt()
        {
            using (new World())
            {
                MallWorld world = new MallWorld();
                ItemPackable item = MallWorld.MakeDraggable<ItemPackable>("Present", Vector3.zero);
                SVGRenderer packed = item.gameObject.Child("Packed").AddComponent<SVGRenderer>();
                SVGRenderer unpacked = item.gameObject.Child("Unpacked").AddComponent<SVGRenderer>();
                item.Set("packedRender", packed).Set("unpackedRender", unpacked);
                item.Initialize();

                world.Tap(Vector3.zero);

                Assert.False(packed.enabled);
                Assert.True(unpacked.enabled);
                ItemPackableSaveData data = (ItemPackableSaveData)item.GetSaveData();
                Assert.False(data.Packed);

                // Loading the record into a fresh (packed) copy shows it unpacked where it was.
                item.transform.position = new Vector3(2f, 1f, 0f);
                data = (ItemPackableSaveData)item.GetSaveData();
                ItemPackable copy = MallWorld.MakeDraggable<ItemPackable>("PresentCopy", new Vector3(-3f, 0f, 0f));
                SVGRenderer copyPacked = copy.gameObject.Child("Packed").AddComponent<SVGRenderer>();
                SVGRenderer copyUnpacked = copy.gameObject.Child("Unpacked").AddComponent<SVGRenderer>();
                copy.Set("packedRender", copyPacked).Set("unpackedRender", copyUnpacked);
                copy.Initialize();
                copy.ApplySaveData(data);
                Assert.False(copyPacked.enabled);
                Assert.True(copyUnpacked.enabled);
                Assert.Equal(2f, copy.transform.position.x, 3);
            }
        }
    
        [Fact]
        public void ATappedTumblerShakesWithItsSoundAndSettlesAfterFiveSeconds()
        {
            using (new World())
            {
                MallWorld world = new MallWorld("Playground_Tumblr");
                MallPlayGroundTumblerItem tumbler = MallWorld.MakeDraggable<MallPlayGroundTumblerItem>("Tumbler", new Vector3(1f, 1f, 0f));
                Animation animation = tumbler.gameObject.AddComponent<Animation>();
                foreach (string clipName in new[] { "PlayGroundTumblerIdle", "PlayGroundTumblerShake" })
                {
                    AnimationClip clip = new AnimationClip();
                    clip.length = 1f;
                    clip.isLooping = true;
                    animation.AddClip(clip, clipName);
                }
                tumbler.Set("currentAnimation", animation);
                tumbler.Initialize();
                Assert.True(animation.IsPlaying("PlayGroundTumblerIdle"));

                world.Tap(new Vector3(1f, 1f, 0f));

                Assert.True(animation.IsPlaying("PlayGroundTumblerShake"));
                Assert.True(world.ItemSounds.IsSoundPlaying("Playground_Tumblr"));
                MallWorld.Wait(5.2f);
                Assert.True(animation.IsPlaying("PlayGroundTumblerIdle"));
                Assert.False(animation.IsPlaying("PlayGroundTumblerShake"));
            }
        }
    }
}
