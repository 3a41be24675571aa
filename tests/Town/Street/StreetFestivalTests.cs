// Tests: J25 Street Chinese New Year (a tap lights the lantern and the next puts it out; the save keeps it).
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
        private static readonly SVGAsset Dark = StreetPurposes.LanternDark;
        private static readonly SVGAsset Lit = StreetPurposes.LanternLit;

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

                world.Tap(new Vector2(0f, 0.5f));
                Assert.Equal(Lit, light.vectorGraphics);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("LanternOn"));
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
    }
}
