// Tests: J25 Street Chinese New Year (a tap lights the lantern and the next puts it out; the save keeps it).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetFestivalTests
    {
        private static readonly SVGAsset Dark = SVGAsset.CreatePlaceholder("LanternDark");
        private static readonly SVGAsset Lit = SVGAsset.CreatePlaceholder("LanternLit");

        private static StreetLantern MakeLantern(StreetTestWorld world, Vector2 position)
        {
            ZenvoRix.SoundInfo[] sounds = StreetTestWorld.MakeSounds("LanternOn", "LanternOff");
            return world.MakeItem<StreetLantern>("Lantern", position, (go, lantern) =>
            {
                GameObject root = go.Child("LightRoot");
                SVGRenderer light = root.AddComponent<SVGRenderer>();
                light.vectorGraphics = Dark;
                lantern.Set("lightRender", light).Set("pivot", go.Child("Pivot").transform).Set("lightRoot", root.transform)
                    .Set("lightOnSound", sounds[0]).Set("lightOffSound", sounds[1])
                    .Set("svgDataList", new List<StreetLanternSVGData> { new StreetLanternSVGData { normal = Dark, lighten = Lit } });
            });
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
