// Tests: J26 desert pottery, a clay pot shaped on the wheel, coloured, painted, baked, then broken by a tap.
using System.Collections.Generic;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class DesertPotteryTests
    {
        private static printData Prints(string prefix)
        {
            printData data = new printData { typeList = new List<printColor>() };
            for (int type = 0; type < 3; type++)
                data.typeList.Add(new printColor { colorList = HolidayTestScene.Art(prefix + "-t" + type + "-c", 3) });
            return data;
        }

        private static HolidayDesertPotteryPotSVGData Shape(string name)
        {
            HolidayDesertPotteryPotSVGData shape = new HolidayDesertPotteryPotSVGData
            {
                basicColorList = HolidayTestScene.Art(name + "-colour", 3, 2f, 3f),
                bakedBasicColorList = HolidayTestScene.Art(name + "-baked", 3, 2f, 3f),
                topPrint = Prints(name + "-top"),
                middlePrint = Prints(name + "-mid"),
                bottomPrint = Prints(name + "-bottom"),
                bakedTopPrint = Prints(name + "-bakedtop"),
                bakedMiddlePrint = Prints(name + "-bakedmid"),
                bakedBottomPrint = Prints(name + "-bakedbottom"),
                creatingSVGList = HolidayTestScene.Art(name + "-creating", 4, 2f, 3f),
                brokenSVGList = new List<printColor>()
            };
            for (int c = 0; c < 3; c++)
                shape.brokenSVGList.Add(new printColor { colorList = HolidayTestScene.Art(name + "-broken" + c + "-", 2, 2f, 1f) });
            return shape;
        }

        [Fact]
        public void PotIsShapedColouredPaintedBakedAndBrokenAndItsDataIsSaved()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayDesertPotteryPot pot = null;
                List<SVGRenderer> renderers = new List<SVGRenderer>();
                List<HolidayDesertPotteryPotSVGData> shapes = new List<HolidayDesertPotteryPotSVGData> { Shape("vase"), Shape("jar") };
                // Built as a scene loads: the objects wake once all their fields are set.
                Engine.Build(() =>
                {
                    pot = scene.Item<HolidayDesertPotteryPot>("Pot", Vector2.zero, new Vector2(2f, 3f));
                    GameObject body = pot.gameObject;
                    foreach (string part in new[] { "Body", "Top", "Middle", "Bottom" })
                        renderers.Add(body.Child(part).AddComponent<SVGRenderer>());
                    // The shaping animation plays on the body renderer; it waits for the wheel.
                    var animator = HolidayTestScene.Editor(renderers[0].gameObject.AddComponent<DRATEREX.Town.Core.StreetSVGAnimator>());
                    animator.playOnAwake = false;
                    animator.Set("frames", shapes[0].creatingSVGList.ToArray());

                    pot.Set("pivot", body.Child("Pivot").transform)
                        .Set("creatingAnimator", animator)
                        .Set("dragCollider", body.GetComponent<BoxCollider2D>())
                        .Set("checkingCollider", body.Child("Checking").AddComponent<BoxCollider2D>())
                        .Set("renderList", renderers)
                        .Set("mudSVGList", HolidayTestScene.Art("mud", 2, 1.5f, 1f))
                        .Set("svgDataList", shapes);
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
                DesertPotteryPotSaveData saved = (DesertPotteryPotSaveData)HolidayTestScene.RoundTrip(pot.GetSaveData());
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
                saved = (DesertPotteryPotSaveData)HolidayTestScene.RoundTrip(pot.GetSaveData());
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
