// Tests: the park map unfolds in an animal's hand (unfolded art, the big collider) and folds again when it
// is taken out of the hand (folded art, the small collider).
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
    public class ParkMapTests
    {
        [Fact]
        public void TheMapUnfoldsInTheAnimalsHandAndFoldsOutOfIt()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(0f, -0.5f));
                PetsAreas.MapParts parts = null;
                Engine.Build(() => parts = PetsAreas.Map(null, new Vector3(-6f, 0f, 0f)));
                ParkMap map = parts.Map;
                map.Initialize();
                BoxCollider2D box = map.GetComponent<BoxCollider2D>();
                Assert.True(parts.Folded.enabled);
                Assert.False(parts.Unfolded.enabled);

                // In the left hand: unfolded, its collider the unfolded art's size (its bottom edge kept).
                world.Core.Drag(new Vector2(-6f, 0.5f), animal.LeftHandArea.transform.position);
                Assert.Contains(map, animal.LeftHandArea.PossessedObjects);
                Assert.False(parts.Folded.enabled);
                Assert.True(parts.Unfolded.enabled);
                Assert.Equal(4.7f, box.size.x, 2);
                Assert.Equal(3.4f, box.size.y, 2);
                Assert.Equal(1.7f, box.offset.y, 2);

                // Taken out of the hand: folded again, the small collider back.
                world.Core.Drag(map.transform.position + new Vector3(0f, 0.5f, 0f), new Vector3(-6f, 0f, 0f));
                Assert.DoesNotContain(map, animal.LeftHandArea.PossessedObjects);
                Assert.True(parts.Folded.enabled);
                Assert.False(parts.Unfolded.enabled);
                Assert.Equal(2.1f, box.size.x, 2);
                Assert.Equal(0.65f, box.offset.y, 2);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
