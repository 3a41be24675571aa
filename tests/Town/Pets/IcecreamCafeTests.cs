// Tests: J28 ice-cream cafe, balls handed out by tapping the container (its fill follows the pool), a ball's
// syrup flavour shown and saved.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class IcecreamCafeTests
    {
        private static CafeIcecreamBall Ball(PetsKit kit, string name, ActionAreaAttach pool, SVGAsset[] syrups)
        {
            CafeIcecreamBall ball = kit.Item<CafeIcecreamBall>(name, pool.transform.position, pool.gameObject);
            SVGRenderer visual = ball.gameObject.AddComponent<SVGRenderer>();
            visual.vectorGraphics = SVGAsset.CreatePlaceholder(name + "Art");
            GameObject trigger = ball.gameObject.Child("Trigger");
            trigger.AddComponent<CircleCollider2D>();
            trigger.AddComponent<TownTrigger>();
            ball.Set("visual", visual)
                .Set("syrupRender", ball.gameObject.Child("Syrup").AddComponent<SVGRenderer>())
                .Set("syrupAssets", syrups)
                .Set("slotRotateParent", ball.gameObject.Child("Slot").transform)
                .Set("slotRotateAngleLimit", 90f);
            return ball;
        }

        [Fact]
        public void TappingTheContainerHandsOutABallAndLowersTheFill()
        {
            PetsKit kit = new PetsKit();
            TownIcecreamContainer container = PetsKit.StaticId(kit.Make<TownIcecreamContainer>("Container"), "icecream");
            container.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            container.gameObject.AddComponent<DPRaycastReceiver>();
            DPTapChecker tap = container.gameObject.AddComponent<DPTapChecker>();

            ActionAreaAttach pool = kit.Make<ActionAreaAttach>("Pool", container.gameObject);
            pool.transform.position = new Vector3(20f, 20f, 0f);
            SVGAsset[] syrups = { SVGAsset.CreatePlaceholder("Pink"), SVGAsset.CreatePlaceholder("Blue"), SVGAsset.CreatePlaceholder("Green") };
            CafeIcecreamBall[] balls = { Ball(kit, "Ball0", pool, syrups), Ball(kit, "Ball1", pool, syrups), Ball(kit, "Ball2", pool, syrups) };

            Transform fill = container.gameObject.Child("Fill").transform;
            Transform full = container.gameObject.Child("Full").transform;
            full.localPosition = new Vector3(0f, 1f, 0f);
            Transform empty = container.gameObject.Child("Empty").transform;
            empty.localScale = Vector3.zero;
            Transform point = container.gameObject.Child("GeneratePoint").transform;
            point.position = new Vector3(-3f, 0f, 0f);

            container.Set("ownedAreas", new System.Collections.Generic.List<ActionArea> { pool })
                     .Set("itemPool", pool).Set("tapChecker", tap).Set("generatePoint", point)
                     .Set("maxCount", 3).Set("icecreamVisual", fill)
                     .Set("icecreamMaxReference", full).Set("icecreamEmptyReference", empty);
            container.Initialize();
            kit.SceneInitialized();
            PetsKit.Run(1.5f);

            Assert.Equal(3, pool.PossessedObjects.Count);
            Assert.Equal(ObjectState.InActiveAndHiding, balls[0].CurrentState);
            Assert.Equal(1f, fill.localScale.x, 3);
            Assert.Equal(1f, fill.position.y, 3);

            kit.Tap(0f, 0f);
            PetsKit.Run(1.5f);

            Assert.Equal(2, pool.PossessedObjects.Count);
            CafeIcecreamBall handedOut = balls[0];
            Assert.Equal(ObjectState.Active, handedOut.CurrentState);
            Assert.Equal(-3f, handedOut.transform.position.x, 3);
            Assert.Null(handedOut.transform.parent);
            Assert.Equal(2f / 3f, fill.localScale.x, 3);
            Assert.Equal(2f / 3f, fill.position.y, 3);
        }

        [Fact]
        public void ABallShowsItsSyrupAndKeepsItInItsSaveData()
        {
            PetsKit kit = new PetsKit();
            ActionAreaAttach pool = kit.Make<ActionAreaAttach>("Counter");
            SVGAsset[] syrups = { SVGAsset.CreatePlaceholder("Pink"), SVGAsset.CreatePlaceholder("Blue"), SVGAsset.CreatePlaceholder("Green") };
            CafeIcecreamBall ball = Ball(kit, "Ball", pool, syrups);
            ball.Initialize();
            SVGRenderer syrup = (SVGRenderer)ball.Get("syrupRender");
            Assert.Null(syrup.vectorGraphics);

            ball.SetFlavor(SyrupFlavor.Blue);
            Assert.Same(syrups[1], syrup.vectorGraphics);

            CafeIcecreamBallSaveData saved = (CafeIcecreamBallSaveData)PetsKit.RoundTrip(ball.GetSaveData());
            Assert.Equal(SyrupFlavor.Blue, saved.Flavor);

            ball.SetFlavor(SyrupFlavor.None);
            Assert.Null(syrup.vectorGraphics);
            ball.ApplySaveData(saved);
            Assert.Same(syrups[1], syrup.vectorGraphics);
        }
    }
}
