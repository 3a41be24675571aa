// Tests: J26 items that answer a tap: the ship's compass spins, the drift-bottle map unfolds and folds, the beach
// megaphone switches its sound waves on and off.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class TapItemsTests
    {
        private static StreetSVGAnimator Animation(GameObject parent, string name, int frames)
        {
            GameObject go = parent.Child(name);
            go.AddComponent<SVGRenderer>();
            StreetSVGAnimator animator = HolidayTestScene.Editor(go.AddComponent<StreetSVGAnimator>());
            animator.playOnAwake = false;
            animator.Set("frames", HolidayTestScene.Art(name, frames).ToArray());
            return animator;
        }

        [Fact]
        public void CompassSpinsOnATap()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayShipCompass compass = null;
                StreetSVGAnimator spin = null;
                Engine.Build(() =>
                {
                    compass = scene.Item<HolidayShipCompass>("Compass", new Vector2(1f, 1f), new Vector2(1f, 1f));
                    spin = Animation(compass.gameObject, "CompassNeedle", 12);
                    compass.Set("animator", spin);
                });
                HolidayTestScene.Initialize(compass);
                scene.SceneInitialized();
                Engine.Frame();
                Assert.False(spin.isPlaying);

                scene.Tap(compass.transform.position);
                Assert.True(spin.isPlaying);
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
                    map = scene.Item<BeachDriftBottleMap>("TreasureMap", new Vector2(-1f, 0f), new Vector2(1f, 1.2f));
                    unfold = Animation(map.gameObject, "MapUnfold", 6);
                    sparkle = HolidayTestScene.Effect(map.gameObject, "MapSparkle", (SortedRendererController)map.Get("sortedRendererController"));
                    map.Set("mapAnimation", unfold).Set("effect", sparkle)
                        .Set("openSoundName", "Beach_Map_Open").Set("closeSoundName", "Beach_Map_Close");
                });
                HolidayTestScene.Initialize(map);
                scene.SceneInitialized();
                Engine.RunFor(1f);
                Assert.False(map.IsOpen);

                // Unfolded: the animation runs forwards, the collider takes the open map's size, a sparkle.
                scene.Tap(map.transform.position);
                Assert.True(map.IsOpen);
                Assert.True(unfold.direction);
                Assert.True(unfold.isPlaying);
                Assert.Equal(new Vector2(2.4f, 1.8f), map.GetComponent<BoxCollider2D>().size);
                Assert.True(sparkle.isPlaying());
                Assert.True(world.Logged("Beach_Map_Open"));
                Engine.RunFor(1f);

                // Folded again.
                scene.Tap(map.transform.position);
                Assert.False(map.IsOpen);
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
                SoundInfo shout = ScriptableObject.CreateInstance<SoundInfo>();
                shout.name = "Beach_Megaphone";
                shout.clip = AudioClip.Create("Beach_Megaphone", 44100, 1, 44100, false);
                GameObject sounds = DRATEREX.Town.ItemSoundManager.Instance.gameObject.Child("MegaphoneSounds");
                sounds.AddComponent<SoundList>().sounds = new[] { shout };
                sounds.transform.parent.GetComponent<SoundPlayer>().Initialize();

                BeachMegaphoneItem megaphone = null;
                EffectController waves = null;
                Engine.Build(() =>
                {
                    megaphone = scene.Item<BeachMegaphoneItem>("Megaphone", new Vector2(2f, -1f), new Vector2(1f, 0.8f));
                    waves = HolidayTestScene.Effect(megaphone.gameObject, "Waves", (SortedRendererController)megaphone.Get("sortedRendererController"));
                    megaphone.Set("effect", waves).Set("customSounds", new List<SoundInfo> { shout });
                });
                HolidayTestScene.Initialize(megaphone);
                scene.SceneInitialized();
                Engine.Frame();

                scene.Tap(megaphone.transform.position);
                Assert.True(waves.isPlaying());
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Beach_Megaphone"));

                // Tapped again while it still sounds: nothing changes.
                scene.Tap(megaphone.transform.position);
                Assert.True(waves.isPlaying());

                // Once the sound is over a tap switches it off.
                Assert.True(Engine.RunUntil(() => !DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Beach_Megaphone"), 3f));
                scene.Tap(megaphone.transform.position);
                Assert.False(waves.isPlaying());
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
