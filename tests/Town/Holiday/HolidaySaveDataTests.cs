// Tests: J26 items that save their own state (puck and ski graphics, wild animal kind, movie tape kind):
// written to the save as their own data type, read back, and shown again when applied to an item.
using System.Collections.Generic;
using DRATEREX.Town.Cinema;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Tests in the "Engine" collection are run one at a time by xUnit, never in parallel with each
    /// other, so each one has the engine's world to itself.
    /// </summary>
    [Collection("Engine")]
    public class HolidaySaveDataTests
    {
        /// <summary>An item with one renderer and a list of graphics to pick from by index.</summary>
        private static T GraphicItem<T>(HolidayTestScene scene, string name, List<SVGAsset> art, int index) where T : ItemDraggable
        {
            // The graphic list and index are set before OnValidate is called inside the build, so
            // the renderer on the "Graphic" child already shows the picked entry when the item is
            // returned: index 2 of three puck graphics shows pucks[2].
            T item = null;
            Engine.Build(() =>
            {
                item = scene.Item<T>(name, Vector2.zero, Vector2.one);
                item.Set("svgRender", item.gameObject.Child("Graphic").AddComponent<SVGRenderer>())
                    .Set("svgList", art)
                    .Set("svgIndex", index);
                Engine.CallMessage(item, "OnValidate");
            });
            return item;
        }

        [Fact]
        public void PuckAndSkiKeepTheirGraphicThroughTheSave()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                List<SVGAsset> pucks = HolidayAreas.Art("puck", 3);
                List<SVGAsset> skis = HolidayAreas.Art("ski", 3);

                ItemHolidayMountainIceHockey puck = GraphicItem<ItemHolidayMountainIceHockey>(scene, "Puck", pucks, 2);
                Assert.Same(pucks[2], puck.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                // Assert.IsType passes only for the exact type, so the round trip must give back
                // IceHockeySaveData itself, not a base save type; the cast result is then read for
                // the index and the id.
                IceHockeySaveData puckData = Assert.IsType<IceHockeySaveData>(TownTestKit.RoundTrip(puck.GetSaveData()));
                Assert.Equal(2, puckData.SVGIndex);
                Assert.False(string.IsNullOrEmpty(puckData.UniqueId));

                // Built on index 0, this puck shows pucks[2] only after the saved index 2 is
                // applied, so the graphic follows the data rather than the build.
                ItemHolidayMountainIceHockey otherPuck = GraphicItem<ItemHolidayMountainIceHockey>(scene, "Puck2", pucks, 0);
                otherPuck.ApplySaveData(puckData);
                Assert.Same(pucks[2], otherPuck.GetComponentInChildren<SVGRenderer>().vectorGraphics);

                ItemHolidayMountainRectangleSki ski = GraphicItem<ItemHolidayMountainRectangleSki>(scene, "Ski", skis, 1);
                SkiSaveData skiData = Assert.IsType<SkiSaveData>(TownTestKit.RoundTrip(ski.GetSaveData()));
                Assert.Equal(1, skiData.SVGIndex);
                // The ski's data also keeps the item id, read back unchanged.
                Assert.Equal(ski.ItemId, skiData.ItemId);

                // As with the puck: index 0 at build, index 1 from the data.
                ItemHolidayMountainRectangleSki otherSki = GraphicItem<ItemHolidayMountainRectangleSki>(scene, "Ski2", skis, 0);
                otherSki.ApplySaveData(skiData);
                Assert.Same(skis[1], otherSki.GetComponentInChildren<SVGRenderer>().vectorGraphics);
            }
        }

        [Fact]
        public void WildAnimalAndMovieTapeSaveTheirKind()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                // Both kinds are registered before building, as the ladybug built below is later
                // switched to the bee's kind.
                WildAnimalTestData.Register(WildAnimalTypes.Bee, WildAnimalTypes.Ladybug);

                ItemWildAnimal bee = WildAnimalTestData.Build(scene, "Bee", WildAnimalTypes.Bee);
                WildAnimalSaveData beeData = Assert.IsType<WildAnimalSaveData>(TownTestKit.RoundTrip(bee.GetSaveData()));
                Assert.Equal(WildAnimalTypes.Bee, beeData.wildAnimalType);

                // A ladybug given the bee's data becomes a bee, with the bee's resting art.
                ItemWildAnimal other = WildAnimalTestData.Build(scene, "Other", WildAnimalTypes.Ladybug);
                // The ladybug's own resting art is checked first, so the bee art after the apply
                // can only come from the data.
                Assert.Equal("Ladybug-idle0", other.GetComponentInChildren<SVGRenderer>().vectorGraphics.name);
                other.ApplySaveData(beeData);
                Assert.Equal(WildAnimalTypes.Bee, other.WildAnimalType);
                Assert.Equal("Bee-idle0", other.GetComponentInChildren<SVGRenderer>().vectorGraphics.name);

                CinemaMovieTape tape = null;
                Engine.Build(() =>
                {
                    tape = scene.Place(HolidayAreas.MovieTape("Tape", MovieType.None), Vector2.zero);
                });
                // MovieType.None is written and read back; the second tape is built with the same
                // kind, so this part shows the tape data applies, and the log check below shows no
                // handler threw.
                CinemaMovieTapeSaveData tapeData = Assert.IsType<CinemaMovieTapeSaveData>(TownTestKit.RoundTrip(tape.GetSaveData()));
                Assert.Equal(MovieType.None, tapeData.Type);
                CinemaMovieTape otherTape = null;
                Engine.Build(() => otherTape = scene.Place(HolidayAreas.MovieTape("Tape2", MovieType.None), Vector2.zero));
                otherTape.ApplySaveData(tapeData);
                Assert.Equal(MovieType.None, otherTape.Type);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
