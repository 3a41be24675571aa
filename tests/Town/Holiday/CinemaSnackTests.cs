// Tests: J26 cinema snacks, a popcorn bucket filled by the machine and emptied by hand, a cotton candy made again.
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Cinema;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class CinemaSnackTests
    {
        [Fact]
        public void PopcornBucketIsFilledIntoItsEmptySlotsAndAPopcornTakenOutFreesOne()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                CinemaPopcornBucket bucket = null;
                List<ActionAreaAttachSlot> slots = new List<ActionAreaAttachSlot>();
                List<ItemDraggable> popcorns = new List<ItemDraggable>();
                Engine.Build(() =>
                {
                    bucket = scene.Place(HolidayAreas.PopcornBucket(), new Vector2(0f, -2f));
                    foreach (ActionArea area in (List<ActionArea>)bucket.Get("ownedAreas"))
                        slots.Add((ActionAreaAttachSlot)area);
                    for (int i = 0; i < 2; i++)
                        popcorns.Add(scene.Place(HolidayAreas.Popcorn("Popcorn" + i), new Vector2(3f + i, 3f)));
                });
                HolidayTestScene.Initialize(bucket);
                foreach (ItemDraggable popcorn in popcorns)
                    HolidayTestScene.Initialize(popcorn);
                scene.SceneInitialized();
                Assert.Equal(3, bucket.GetEmptySlotCount());

                // The machine pours two popcorns: they go to the first two empty slots.
                List<ItemDraggable> poured = new List<ItemDraggable>(popcorns);
                bucket.Fill(poured);
                Engine.RunFor(1f);
                Assert.Empty(poured);
                Assert.Contains(popcorns[0], slots[0].PossessedObjects);
                Assert.Contains(popcorns[1], slots[1].PossessedObjects);
                Assert.Equal(1, bucket.GetEmptySlotCount());
                Assert.True(Vector2.Distance(slots[1].transform.position, popcorns[1].transform.position) < 0.2f);

                // One taken out by hand and put down beside the bucket.
                scene.Drag(popcorns[0].transform.position, new Vector3(4f, 3f, 0f));
                Engine.RunFor(1f);
                Assert.DoesNotContain(popcorns[0], slots[0].PossessedObjects);
                Assert.Equal(2, bucket.GetEmptySlotCount());
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void CottonCandyIsMadeWholeAgain()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                // The food data asset: the candy's looks, whole first, then bitten, then the bare stick.
                List<SVGAsset> looks = HolidayAreas.Art("cotton", 3, 1f, 2f);
                HolidayAreas.RegisterCottonCandyFood(looks);

                CinemaCottonCandy candy = null;
                Engine.Build(() =>
                {
                    candy = scene.Place(HolidayAreas.CottonCandy(looks[2], 2), Vector2.zero);
                });
                HolidayTestScene.Initialize(candy);
                scene.SceneInitialized();

                // Eaten down to the stick, then spun again at the machine.
                candy.CreateCottonCandy();
                Assert.Equal(0, candy.FoodSVGIndex);
                Assert.Same(looks[0], candy.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
