// Tests, driven by the host's input lines: the swimming pool's shake cup filled under the dispenser
// turns into a shake on a tap of its blender button (inspector-wired FillShake()), which its save data keeps
// through leaving and re-entering the place; the water gun sprays in the pool animal's hand.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class SwimmingPoolTests
    {
        private const string CupToDispenser = "touch 744 216\nwait 0.1\nmove 744 400\nwait 0.1\nmove 744 600\nwait 0.1\nmove 744 702\nwait 0.5\nrelease\nwait 1";
        private const string Blender = "touch 803.4 432\nwait 0.1\nrelease\nwait 1";
        private const string GunToHand = "touch 1230 216\nwait 0.1\nmove 1200 300\nwait 0.1\nmove 1170 450\nwait 0.1\nmove 1154.4 572.4\nwait 0.5\nrelease\nwait 1";

        [Fact]
        public void ShakeCupFilledThenBlendedKeepsItsShakeThroughTheSave()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.SwimmingPool, town =>
            {
                SwimmingPoolShakeCup cup = Object.FindObjectOfType<SwimmingPoolShakeCup>(true);
                Assert.True(cup.IsEmpty);

                TownTestKit.Lines(CupToDispenser);
                Assert.False(cup.IsEmpty);
                Assert.Equal(HolidayAreas.ShakeColor, cup.LiquidColor);
                Assert.False(((ShakeCupSaveData)cup.GetSaveData()).IsShake);

                TownTestKit.Lines(Blender);
                SVGRenderer shake = (SVGRenderer)cup.Get("shakeSVG");
                Assert.True(shake.enabled);
                Assert.False(((SVGRenderer)cup.Get("liquidSVG")).enabled);
                Assert.Equal(HolidayAreas.ShakeColor, shake.color);
                ShakeCupSaveData data = Assert.IsType<ShakeCupSaveData>(TownTestKit.RoundTrip(cup.GetSaveData()));
                Assert.True(data.IsShake);

                // Out to the ship and back: the cup comes back from the save data as a shake.
                TownTestKit.Enter(Games.Holiday, HolidayScenes.Ship);
                TownTestKit.Enter(Games.Holiday, HolidayScenes.SwimmingPool);
                SwimmingPoolShakeCup again = Object.FindObjectOfType<SwimmingPoolShakeCup>();
                Assert.True(((SVGRenderer)again.Get("shakeSVG")).enabled);
                Assert.Equal(HolidayAreas.ShakeColor, ((SVGRenderer)again.Get("shakeSVG")).color);
            });
        }

        [Fact]
        public void WaterGunSpraysInTheAnimalsHand()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.SwimmingPool, town =>
            {
                Animal animal = TownTestKit.Animal(AnimalType.Human02);
                ItemWaterGun gun = Object.FindObjectOfType<ItemWaterGun>(true);
                TownTestKit.Lines(GunToHand);
                Assert.Contains(gun, animal.RightHandArea.PossessedObjects);
                Assert.True(((EffectController)gun.Get("effect")).isPlaying());
            });
        }
    }
}
