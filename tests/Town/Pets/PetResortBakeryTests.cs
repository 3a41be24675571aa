// Tests: J28 pet resort bakery, candy sprinkled on the big cake while it is held over it (one each half second,
// four at most), the count saved and restored.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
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
            PetResortBigCakeItem cake = kit.Item<PetResortBigCakeItem>("BigCake", new Vector3(3f, 0f, 0f));
            SVGRenderer[] candies = new SVGRenderer[4];
            for (int i = 0; i < candies.Length; i++)
            {
                candies[i] = cake.gameObject.Child("Candy" + i).AddComponent<SVGRenderer>();
                candies[i].enabled = false;
            }
            SVGRenderer[] decorations = { cake.gameObject.Child("Decoration0").AddComponent<SVGRenderer>(), cake.gameObject.Child("Decoration1").AddComponent<SVGRenderer>() };
            decorations[0].enabled = decorations[1].enabled = false;
            PetResortBigCakeHoverArea hover = kit.Make<PetResortBigCakeHoverArea>("CakeHover", cake.gameObject);
            hover.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            hover.gameObject.layer = PetsKit.AreaLayer;
            hover.Set("bigCakeItem", cake);
            cake.Set("candySVG", candies).Set("cakeDecoration", decorations)
                .Set("visual", cake.gameObject.AddComponent<SVGRenderer>())
                .Set("ownedAreas", new List<ActionArea> { hover });
            cake.Initialize();

            PetResortCakeCandyItem candy = kit.Item<PetResortCakeCandyItem>("CandyJar", new Vector3(-3f, 0f, 0f));
            EffectController sprinkle = PetsKit.Effect(candy.gameObject, "Sprinkle");
            candy.Set("model", candy.gameObject.Child("Model").transform).Set("effect", sprinkle);
            candy.Initialize();

            // Picked up and held over the cake for a little over two seconds.
            Input.SimulateTouch(TouchTestScene.ScreenPoint(kit.Camera, -3f, 0f));
            Engine.Frame();
            for (int i = 1; i <= 6; i++)
            {
                Input.SimulateMove(TouchTestScene.ScreenPoint(kit.Camera, -3f + i, 0.3f));
                Engine.Frame();
            }
            Assert.True(sprinkle.isPlaying());
            PetsKit.Run(1.2f);
            int midway = System.Array.FindAll(candies, c => c.enabled).Length;
            Assert.InRange(midway, 1, 3);
            PetsKit.Run(2f);
            Input.SimulateRelease();
            Engine.Frame();

            Assert.All(candies, c => Assert.True(c.enabled));
            Assert.False(sprinkle.isPlaying());
            Assert.True(cake.HaveNotDecoration);
            Assert.DoesNotContain(decorations, d => d.enabled);

            CakeDecorationSaveData saved = (CakeDecorationSaveData)PetsKit.RoundTrip(cake.GetSaveData());
            Assert.Equal(4, saved.CandyCount);
            Assert.Equal(-1, saved.DecorateIndex);

            saved.DecorateIndex = 1;
            saved.CandyCount = 2;
            PetResortBigCakeItem loaded = kit.Item<PetResortBigCakeItem>("LoadedCake", new Vector3(0f, 3f, 0f));
            SVGRenderer[] loadedCandies = { loaded.gameObject.Child("C0").AddComponent<SVGRenderer>(), loaded.gameObject.Child("C1").AddComponent<SVGRenderer>(), loaded.gameObject.Child("C2").AddComponent<SVGRenderer>(), loaded.gameObject.Child("C3").AddComponent<SVGRenderer>() };
            SVGRenderer[] loadedDecorations = { loaded.gameObject.Child("D0").AddComponent<SVGRenderer>(), loaded.gameObject.Child("D1").AddComponent<SVGRenderer>() };
            loaded.Set("candySVG", loadedCandies).Set("cakeDecoration", loadedDecorations).Set("visual", loaded.gameObject.AddComponent<SVGRenderer>());
            loaded.Initialize();
            loaded.ApplySaveData(saved);
            Assert.False(loaded.HaveNotDecoration);
            Assert.False(loadedDecorations[0].enabled);
            Assert.True(loadedDecorations[1].enabled);
            Assert.Equal(2, System.Array.FindAll(loadedCandies, c => c.enabled).Length);
        }
    }
}
