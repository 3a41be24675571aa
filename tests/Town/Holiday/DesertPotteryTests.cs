// Tests: J26 desert pottery, a clay pot shaped on the wheel, coloured, painted, baked, then broken by a tap.
using System.Collections.Generic;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class DesertPotteryTests
    {
        [Fact]
        public void PotIsShapedColouredPaintedBakedAndBrokenAndItsDataIsSaved()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayDesertPotteryPot pot = null;
                List<SVGRenderer> renderers = null;
                // Built as a scene loads: the objects wake once all their fields are set.
                Engine.Build(() =>
                {
                    pot = scene.Place(HolidayAreas.PotteryPot(), Vector2.zero);
                    renderers = (List<SVGRenderer>)pot.Get("renderList");
                });
                GameObject go = pot.gameObject;
                // The editor validates the object once its fields are set (raw clay art is picked).
                Engine.CallMessage(pot, "OnValidate");
                HolidayTestScene.Initialize(pot);
                scene.SceneInitialized();
                Engine.Frame();

                // Raw clay: no shape, nothing can be brushed.
                Assert.True(pot.IsInClayState);
                Assert.False(pot.CanBrush);
                Assert.StartsWith("mud", renderers[0].vectorGraphics.name);

                // The wheel shapes it; the creating animation plays before colours take.
                Assert.True(pot.ChangeShape());
                Assert.False(pot.IsInClayState);
                Assert.True(pot.IsChangingShape);
                Assert.Contains("-creating0", renderers[0].vectorGraphics.name);
                Assert.True(Engine.RunUntil(() => !pot.IsChangingShape, 10f));
                Assert.True(pot.CanBrush);

                // Dipped colour pot, then a brush with paint: base colour 2 and a top print of colour 1.
                pot.BrushPot(2);
                Assert.Contains("-colour2", renderers[0].vectorGraphics.name);
                pot.BrushPaint(1);
                Assert.Contains("-top-t", renderers[1].vectorGraphics.name);
                Assert.EndsWith("-c1", renderers[1].vectorGraphics.name);
                Assert.Null(renderers[2].vectorGraphics);
                Assert.False(pot.CanChangeShape);

                // A tap before baking leaves it whole.
                scene.Tap(pot.transform.position + new Vector3(0f, 1f, 0f));
                Assert.Contains("-colour2", renderers[0].vectorGraphics.name);

                // The kiln bakes it: baked art for body and print.
                pot.Bake();
                Assert.Contains("-baked2", renderers[0].vectorGraphics.name);
                Assert.Contains("-bakedtop-t", renderers[1].vectorGraphics.name);
                Assert.False(pot.CanBrush);
                // The body art (2 x 3) sets the drag box and the pivot above it.
                Assert.Equal(new Vector2(2f, 3f), go.GetComponent<BoxCollider2D>().size);
                Assert.Equal(3f, go.transform.Find("Pivot").localPosition.y, 3);

                // Saved and read back: shape, colours and the baked flag.
                DesertPotteryPotSaveData saved = (DesertPotteryPotSaveData)TownTestKit.RoundTrip(pot.GetSaveData());
                Assert.True(saved.baked);
                Assert.False(saved.broken);
                Assert.Equal(2, saved.colorList[0]);
                Assert.Equal(1, saved.colorList[1]);
                Assert.NotEqual(-1, saved.typeList[0]);

                // The hammer's tap breaks the baked pot: broken art in its colour, prints cleared.
                scene.Tap(pot.transform.position + new Vector3(0f, 1f, 0f));
                Assert.Contains("-broken2-", renderers[0].vectorGraphics.name);
                Assert.True(world.Logged("Desert_Pot_Break"));
                Assert.Null(renderers[1].vectorGraphics);
                saved = (DesertPotteryPotSaveData)TownTestKit.RoundTrip(pot.GetSaveData());
                Assert.True(saved.broken);

                // A pot read from the save shows the same broken state.
                HolidayDesertPotteryPot copy = Object.Instantiate(pot);
                copy.Revert();
                Assert.True(copy.IsInClayState);
                copy.ApplySaveData(saved);
                Assert.False(copy.IsInClayState);
                Assert.Contains("-broken2-", copy.GetComponentsInChildren<SVGRenderer>()[0].vectorGraphics.name);
                // No handler threw on the way (the engine logs what a handler throws).
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
