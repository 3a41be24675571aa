// Tests: J26 beach coconut, closed until the first tap, which cracks it open full of coconut milk; saved as
// the Holiday ItemPackableSaveData.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class BeachCoconutTests
    {
        private static readonly Color Milk = HolidayAreas.CoconutMilk;

        private static BeachCoconutItem Coconut(HolidayTestScene scene, string name, Vector2 position)
        {
            BeachCoconutItem coconut = null;
            Engine.Build(() =>
            {
                coconut = scene.Place(HolidayAreas.Coconut(), position);
                coconut.name = name;
            });
            HolidayTestScene.Initialize(coconut);
            return coconut;
        }

        [Fact]
        public void FirstTapOpensTheCoconutFullOfMilkAndTheSaveKeepsItOpen()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                BeachCoconutItem coconut = Coconut(scene, "Coconut", new Vector2(-2f, 0f));
                scene.SceneInitialized();
                Engine.Frame();

                // Closed: nothing can be poured in.
                Assert.True(coconut.IsEmpty);
                Assert.True(coconut.Fill(Color.red));
                Assert.True(coconut.IsEmpty);
                Assert.True(coconut.transform.Find("Packed").gameObject.activeSelf);

                // A tap cracks it: open halves shown, milk inside, the crack effect and the fill sound.
                scene.Tap(coconut.transform.position);
                Assert.False(coconut.transform.Find("Packed").gameObject.activeSelf);
                Assert.True(coconut.transform.Find("Unpacked").gameObject.activeSelf);
                Assert.False(coconut.IsEmpty);
                SVGRenderer milk = coconut.transform.Find("Unpacked/Milk").GetComponent<SVGRenderer>();
                Assert.True(milk.enabled);
                Assert.Equal(Milk, milk.color);
                Assert.True(world.Logged("FillDrinkable"));

                ItemPackableSaveData saved = Assert.IsType<ItemPackableSaveData>(TownTestKit.RoundTrip(coconut.GetSaveData()));
                Assert.False(saved.Packed);
                Assert.False(saved.isEmpty);
                Assert.Equal(Milk, saved.liquidColor);

                // A closed coconut given the save comes back open and full.
                BeachCoconutItem other = Coconut(scene, "Coconut2", new Vector2(2f, 0f));
                other.ApplySaveData(saved);
                Assert.False(other.transform.Find("Packed").gameObject.activeSelf);
                Assert.False(other.IsEmpty);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
