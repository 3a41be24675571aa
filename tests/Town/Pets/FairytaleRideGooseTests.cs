// Tests: fairytale ride goose, an item dropped on it is taken into its pool, and a tap makes it lay the
// item back into the scene below it (laying sound), its pool empty again.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class FairytaleRideGooseTests
    {
        [Fact]
        public void AnItemDroppedOnTheGooseGoesIntoItsPoolAndATapLaysItBelowTheGoose()
        {
            PetsKit kit = new PetsKit("FairyTailRide_Goose_Laying", "FairyTailRide_Goose_Honk");
            PetsAreas.GooseParts parts = PetsAreas.Goose(null, Vector3.zero);
            parts.Goose.Initialize();
            FairytaleRideCrystalBallItem ball = PetsAreas.CrystalBall(null, new Vector3(3f, 0f, 0f));
            ball.Initialize();

            kit.Drag(new Vector3(3f, 0f, 0f), parts.Goose.transform.position, 8);
            TownTestKit.Wait(1f);
            Assert.Contains(ball, parts.Pool.PossessedObjects);

            // The floor the laid item lands on.
            ActionAreaAttach floor = PetsAreas.Area<ActionAreaAttach>("Floor", null, new Vector3(0f, -2.85f, 0f), new Vector2(20f, 4.3f));
            floor.Set("isFloorArea", true);
            floor.Initialize();

            Vector3 goose = parts.Goose.transform.position;
            kit.Tap(goose.x, goose.y);
            Engine.Frame();
            Assert.True(kit.Playing("FairyTailRide_Goose_Laying"));
            TownTestKit.Wait(3f);

            Assert.Empty(parts.Pool.PossessedObjects);
            Assert.Contains(ball, floor.PossessedObjects);
            Assert.True(ball.gameObject.activeSelf);
            Assert.True(ball.transform.position.y < parts.Goose.transform.position.y - 0.5f);
        }
    }
}
