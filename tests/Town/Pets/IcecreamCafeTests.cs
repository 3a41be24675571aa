// Tests: J28 ice-cream cafe, balls handed out by tapping the container (its fill follows the pool), a ball's
// syrup flavour shown and saved.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class IcecreamCafeTests
    {
        [Fact]
        public void TappingTheContainerHandsOutABallAndLowersTheFill()
        {
            PetsKit kit = new PetsKit();
            // The counter sits at the origin with a pool of 3 balls; the handed-out ball is later
            // checked at x = -3, which is the x of the fourth argument.
            PetsAreas.IcecreamCounterParts counter = PetsAreas.IcecreamCounter(null, Vector3.zero, new Vector3(20f, 20f, 0f), new Vector3(-3f, 0f, 0f), 3);
            TownIcecreamContainer container = counter.Container;
            ActionAreaAttach pool = counter.Pool;
            CafeIcecreamBall[] balls = counter.Balls;
            Transform fill = counter.Fill;
            // The container is initialized before the scene is marked initialized. The 1.5 s wait
            // gives any time-driven steps room to finish before the counts and the fill are read.
            container.Initialize();
            kit.SceneInitialized();
            TownTestKit.Wait(1.5f);

            Assert.Equal(3, pool.PossessedObjects.Count);
            Assert.Equal(ObjectState.InActiveAndHiding, balls[0].CurrentState);
            // With the pool full (3 of 3), the fill's x scale and its height are both 1.
            Assert.Equal(1f, fill.localScale.x, 3);
            Assert.Equal(1f, fill.position.y, 3);

            // The tap lands at the origin, where the counter and its container were built.
            kit.Tap(0f, 0f);
            TownTestKit.Wait(1.5f);

            Assert.Equal(2, pool.PossessedObjects.Count);
            CafeIcecreamBall handedOut = balls[0];
            Assert.Equal(ObjectState.Active, handedOut.CurrentState);
            Assert.Equal(-3f, handedOut.transform.position.x, 3);
            // The ball handed out is detached from any parent and no longer sits under the
            // counter.
            Assert.Null(handedOut.transform.parent);
            // With one ball out, 2 of 3 remain, so the fill's x scale and its y position both drop
            // to 2/3 ≈ 0.667. Both are checked to three decimals.
            Assert.Equal(2f / 3f, fill.localScale.x, 3);
            Assert.Equal(2f / 3f, fill.position.y, 3);
        }

        [Fact]
        public void ABallShowsItsSyrupAndKeepsItInItsSaveData()
        {
            PetsKit kit = new PetsKit();
            ActionAreaAttach pool = PetsAreas.Make<ActionAreaAttach>("Counter");
            SVGAsset[] syrups = PetsAreas.Syrups();
            CafeIcecreamBall ball = PetsAreas.IcecreamBall("Ball", pool, syrups);
            ball.Initialize();
            SVGRenderer syrup = (SVGRenderer)ball.Get("syrupRender");
            Assert.Null(syrup.vectorGraphics);

            ball.SetFlavor(SyrupFlavor.Blue);
            Assert.Same(syrups[1], syrup.vectorGraphics);

            CafeIcecreamBallSaveData saved = (CafeIcecreamBallSaveData)TownTestKit.RoundTrip(ball.GetSaveData());
            Assert.Equal(SyrupFlavor.Blue, saved.Flavor);

            ball.SetFlavor(SyrupFlavor.None);
            Assert.Null(syrup.vectorGraphics);
            ball.ApplySaveData(saved);
            Assert.Same(syrups[1], syrup.vectorGraphics);
        }
    }
}
