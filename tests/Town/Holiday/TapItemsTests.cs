// Tests: J26 items that answer a tap: the ship's compass spins, the drift-bottle map unfolds and folds, the beach
// megaphone switches its sound waves on and off.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// This test joins the same serial "Engine" collection as the other engine-driven tests, so no
    /// two of them step the Engine at once.
    /// </summary>
    [Collection("Engine")]
    public class TapItemsTests
    {
        [Fact]
        public void CompassSpinsOnATap()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                // These are assigned inside the Engine.Build lambda and read after it, so they
                // start as null here.
                HolidayShipCompass compass = null;
                StreetSVGAnimator spin = null;
                Engine.Build(() =>
                {
                    compass = scene.Place(HolidayAreas.Compass(), new Vector2(1f, 1f));
                    // The compass's "animator" field is read out so the test can watch the spin
                    // start and stop.
                    spin = (StreetSVGAnimator)compass.Get("animator");
                });
                HolidayTestScene.Initialize(compass);
                scene.SceneInitialized();
                Engine.Frame();
                // After one frame and before any tap, the compass must be still.
                Assert.False(spin.isPlaying);

                scene.Tap(compass.transform.position);
                // This is checked with no frame run after the tap, so the tap itself must start
                // the spin.
                Assert.True(spin.isPlaying);
                // RunUntil must report the spin stopped within 3 seconds of simulated time, so a
                // spin that never ends fails here.
                Assert.True(Engine.RunUntil(() => !spin.isPlaying, 3f));
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void DriftBottleMapUnfoldsAndFoldsOnTaps()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                BeachDriftBottleMap map = null;
                StreetSVGAnimator unfold = null;
                EffectController sparkle = null;
                Engine.Build(() =>
                {
                    map = scene.Place(HolidayAreas.DriftBottleMap(), new Vector2(-1f, 0f));
                    unfold = (StreetSVGAnimator)map.Get("mapAnimation");
                    sparkle = (EffectController)map.Get("effect");
                });
                HolidayTestScene.Initialize(map);
                scene.SceneInitialized();
                // A full second runs, instead of one frame, before the first check that the map
                // starts folded.
                Engine.RunFor(1f);
                Assert.False(map.IsOpen);

                // Unfolded: the animation runs forwards, the collider takes the open map's size, a sparkle.
                scene.Tap(map.transform.position);
                Assert.True(map.IsOpen);
                Assert.True(unfold.direction);
                Assert.True(unfold.isPlaying);
                // The open collider is 2.4 by 1.8; folded, it goes back to 1 by 1.2, as checked
                // after the second tap.
                Assert.Equal(new Vector2(2.4f, 1.8f), map.GetComponent<BoxCollider2D>().size);
                Assert.True(sparkle.isPlaying());
                Assert.True(world.Logged("Beach_Map_Open"));
                // One second passes so the unfold can run before the map is tapped again.
                Engine.RunFor(1f);

                // Folded again.
                scene.Tap(map.transform.position);
                Assert.False(map.IsOpen);
                // With direction false, the same animator now plays backwards to fold the map.
                Assert.False(unfold.direction);
                Assert.Equal(new Vector2(1f, 1.2f), map.GetComponent<BoxCollider2D>().size);
                Assert.True(world.Logged("Beach_Map_Close"));
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void MegaphoneSwitchesItsWavesOnTapsButNotWhileItsSoundPlays()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                // The megaphone's own sound (a 1 second clip) is in the item sound manager's list.
                SoundInfo shout = HolidayAreas.MegaphoneSound();
                // The clip list goes on a "MegaphoneSounds" child of the item sound manager, and
                // the SoundPlayer on that child's parent is initialized only after the list is
                // set.
                GameObject sounds = DRATEREX.Town.ItemSoundManager.Instance.gameObject.Child("MegaphoneSounds");
                sounds.AddComponent<SoundList>().sounds = new[] { shout };
                sounds.transform.parent.GetComponent<SoundPlayer>().Initialize();

                BeachMegaphoneItem megaphone = null;
                EffectController waves = null;
                Engine.Build(() =>
                {
                    // The megaphone gets the same SoundInfo that was put in the list.
                    megaphone = scene.Place(HolidayAreas.Megaphone(shout), new Vector2(2f, -1f));
                    waves = (EffectController)megaphone.Get("effect");
                });
                HolidayTestScene.Initialize(megaphone);
                scene.SceneInitialized();
                Engine.Frame();

                scene.Tap(megaphone.transform.position);
                Assert.True(waves.isPlaying());
                // The sound is looked up by the name "Beach_Megaphone", which the manager must
                // report as playing right after the tap.
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Beach_Megaphone"));

                // Tapped again while it still sounds: nothing changes.
                scene.Tap(megaphone.transform.position);
                // Only the waves are checked here; the sound is left to run out on its own.
                Assert.True(waves.isPlaying());

                // Once the sound is over a tap switches it off.
                Assert.True(Engine.RunUntil(() => !DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Beach_Megaphone"), 3f));
                scene.Tap(megaphone.transform.position);
                Assert.False(waves.isPlaying());
                // As in the other tests, any log line starting with "System." fails it.
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
