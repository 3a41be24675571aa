// Tests: J25 Street Chinese New Year (a tap lights the lantern and the next puts it out, the save keeps it; a tap
// lights a sparkler and the next puts it out; fireworks only light; the firecrackers lantern crackles).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetFestivalTests
    {
        /// <summary>
        /// The lit and dark lantern arts, compared by reference against the lightRender's vector
        /// graphics to tell which state the lantern shows.
        /// </summary>
        private static readonly SVGAsset Dark = StreetPurposes.LanternDark;
        private static readonly SVGAsset Lit = StreetPurposes.LanternLit;

        /// <summary>
        /// Builds a lantern through SetUpLantern at the given place; the first test makes two, the
        /// second only to load a save into.
        /// </summary>
        private static StreetLantern MakeLantern(StreetTestWorld world, Vector2 position)
        {
            return world.MakeItem<StreetLantern>("Lantern", position, StreetPurposes.SetUpLantern);
        }

        [Fact]
        public void TapLightsTheLanternAndTheSaveKeepsItLit()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "LanternOn", "LanternOff"))
            {
                StreetLantern lantern = MakeLantern(world, new Vector2(0f, 0f));
                SVGRenderer light = (SVGRenderer)lantern.Get("lightRender");

                // A tap half a unit above the lantern's position lights it: the light switches to
                // the lit art and the LanternOn sound starts; the same tap again switches it back
                // to dark.
                world.Tap(new Vector2(0f, 0.5f));
                Assert.Equal(Lit, light.vectorGraphics);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("LanternOn"));
                // The save object is taken while the lantern is lit, and the ApplySaveData check
                // further on relies on it still holding isLighten true after the second tap
                // darkens the lantern.
                StreetLanternSaveData saved = Assert.IsType<StreetLanternSaveData>(lantern.GetSaveData());
                Assert.True(saved.isLighten);

                world.Tap(new Vector2(0f, 0.5f));
                Assert.Equal(Dark, light.vectorGraphics);

                // A lantern loaded from the first save is lit again.
                StreetLantern loaded = MakeLantern(world, new Vector2(3f, 0f));
                loaded.ApplySaveData(saved);
                Assert.Equal(Lit, ((SVGRenderer)loaded.Get("lightRender")).vectorGraphics);
            }
        }

        /// <summary>
        /// Asks the item sound manager's shared instance whether the named sound is playing.
        /// </summary>
        private static bool Sounding(string name)
        {
            return DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying(name);
        }

        [Fact]
        public void TapLightsTheSparklerAndTheNextPutsItOut()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "Sparkler"))
            {
                StreetSparkler sparkler = world.MakeItem<StreetSparkler>("Sparkler", new Vector2(0f, 0f), StreetPurposes.SetUpSparkler);
                EffectController sparks = (EffectController)sparkler.Get("effect");

                // Each tap toggles the sparkler: first its effect plays and a fresh save reports
                // isLighted, then both turn off; GetSaveData is called anew after each tap.
                world.Tap(new Vector2(0f, 0f));
                Assert.True(sparks.isPlaying());
                Assert.True(Sounding("Sparkler"));
                Assert.True(Assert.IsType<StreetSparklerSaveData>(sparkler.GetSaveData()).isLighted);

                world.Tap(new Vector2(0f, 0f));
                Assert.False(sparks.isPlaying());
                Assert.False(Assert.IsType<StreetSparklerSaveData>(sparkler.GetSaveData()).isLighted);
            }
        }

        [Fact]
        public void FireworksLightOnATapAndStayLit()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "Fireworks"))
            {
                // Fireworks are built with the sparkler's setup method, yet unlike the sparkler a
                // second tap leaves their effect playing.
                StreetFireworks fireworks = world.MakeItem<StreetFireworks>("Fireworks", new Vector2(0f, 0f), StreetPurposes.SetUpSparkler);
                EffectController sparks = (EffectController)fireworks.Get("effect");

                world.Tap(new Vector2(0f, 0f));
                Assert.True(sparks.isPlaying());
                Assert.True(Sounding("Fireworks"));
                world.Tap(new Vector2(0f, 0f));
                Assert.True(sparks.isPlaying());
            }
        }

        [Fact]
        public void TapMakesTheFirecrackersLanternCrackle()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "LanternOn", "LanternOff"))
            {
                // The firecrackers lantern saves a StreetLanternSaveData like the plain lantern
                // and starts the LanternOn sound, while its tap plays the crackle effect.
                StreetFirecrackersLantern lantern = world.MakeItem<StreetFirecrackersLantern>("Firecrackers", new Vector2(0f, 0f), StreetPurposes.SetUpFirecrackers);
                EffectController crackers = (EffectController)lantern.Get("effect");

                world.Tap(new Vector2(0f, 0f));
                Assert.True(crackers.isPlaying());
                Assert.True(Sounding("LanternOn"));
                Assert.True(Assert.IsType<StreetLanternSaveData>(lantern.GetSaveData()).isLighten);

                world.Tap(new Vector2(0f, 0f));
                // The effect is stopped right after the second tap, but the sound is only checked
                // once a second of frames has run.
                Assert.False(crackers.isPlaying());
                // The crackle fades out in half a second.
                Engine.RunFor(1f);
                Assert.False(Sounding("LanternOn"));
            }
        }
    }
}
