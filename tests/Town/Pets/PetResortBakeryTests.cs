// Tests: J28 pet resort bakery, candy sprinkled on the big cake while it is held over it (one each half second,
// four at most), the count saved and restored.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortBakeryTests
    {
        [Fact]
        public void HoldingCandyOverTheBigCakeSprinklesUpToFourCandies()
        {
            PetsKit kit = new PetsKit("Pepper", "PetResort_Cake_Decorate_Sprinkle");
            PetsAreas.BigCakeParts cakeParts = PetsAreas.BigCake("BigCake", new Vector3(3f, 0f, 0f));
            PetResortBigCakeItem cake = cakeParts.Cake;
            SVGRenderer[] candies = cakeParts.Candies;
            SVGRenderer[] decorations = cakeParts.Decorations;
            cake.Initialize();

            PetsAreas.CandyJarParts jar = PetsAreas.CandyJar(null, new Vector3(-3f, 0f, 0f));
            PetResortCakeCandyItem candy = jar.Candy;
            EffectController sprinkle = jar.Sprinkle;
            candy.Initialize();

            // Picked up and held over the cake for a little over two seconds.
            Input.SimulateTouch(TownTestKit.ScreenPoint(kit.Camera, -3f, 0f));
            Engine.Frame();
            // Six steps of one unit each carry the touch from x = -3 to x = 3 at height 0.3, over
            // the cake built at (3, 0).
            for (int i = 1; i <= 6; i++)
            {
                Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, -3f + i, 0.3f));
                Engine.Frame();
            }
            // The sprinkle effect plays only while the candy is held over the cake.
            Assert.True(sprinkle.isPlaying());
            TownTestKit.Wait(1.2f);
            int midway = System.Array.FindAll(candies, c => c.enabled).Length;
            // At 1.2 s, one candy per half second gives about 2 candies. The range 1 to 3 allows
            // for frame timing, and it still proves the candies appear one by one rather than all
            // at once.
            Assert.InRange(midway, 1, 3);
            // After 3.2 s in all, the 2 s needed for four candies has passed, so all four are
            // shown and no more can be added.
            TownTestKit.Wait(2f);
            Input.SimulateRelease();
            Engine.Frame();

            Assert.All(candies, c => Assert.True(c.enabled));
            Assert.False(sprinkle.isPlaying());
            // Candies are not a decoration: HaveNotDecoration stays true and every decoration
            // renderer stays off.
            Assert.True(cake.HaveNotDecoration);
            Assert.DoesNotContain(decorations, d => d.enabled);

            CakeDecorationSaveData saved = (CakeDecorationSaveData)TownTestKit.RoundTrip(cake.GetSaveData());
            Assert.Equal(4, saved.CandyCount);
            // A DecorateIndex of -1 marks that no decoration was chosen.
            Assert.Equal(-1, saved.DecorateIndex);

            // The saved data is edited so that loading has to apply both fields, whatever the
            // first cake had.
            saved.DecorateIndex = 1;
            saved.CandyCount = 2;
            PetsAreas.BigCakeParts loadedParts = PetsAreas.BigCake("LoadedCake", new Vector3(0f, 3f, 0f), null, false);
            PetResortBigCakeItem loaded = loadedParts.Cake;
            SVGRenderer[] loadedCandies = loadedParts.Candies;
            SVGRenderer[] loadedDecorations = loadedParts.Decorations;
            loaded.Initialize();
            loaded.ApplySaveData(saved);
            Assert.False(loaded.HaveNotDecoration);
            // The decoration index picks the renderer at that position: index 1 turns on
            // Decorations[1] and leaves Decorations[0] off.
            Assert.False(loadedDecorations[0].enabled);
            Assert.True(loadedDecorations[1].enabled);
            Assert.Equal(2, System.Array.FindAll(loadedCandies, c => c.enabled).Length);
        }
    }
}
