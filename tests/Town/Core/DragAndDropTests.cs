// Tests: J18 drag and drop, an ItemDraggable picked up by a touch (DPDrag2D), moved and dropped on action areas.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class DragAndDropTests
    {
        [Fact]
        public void ItemDraggedOverAnAreaIsHoveredThenKeptWhereDropped()
        {
            using (CoreWorld world = new CoreWorld())
            {
                // The table's box is centred at (3, 0) and is 2 by 2, so it spans x 2 to 4 and y
                // -1 to 1; the drop point (3.2, 0.3) lies inside it.
                ActionAreaAttach table = world.MakeArea<ActionAreaAttach>("Table", new Vector2(3f, 0f), new Vector2(2f, 2f));
                List<ItemDraggable> hovering = new List<ItemDraggable>();
                // Each hover the table reports is recorded; the test only asks that the cup
                // appears at least once.
                table.OnItemHoveringInArea += hovering.Add;
                ItemDraggable cup = world.MakeItem<ItemDraggable>("Cup", new Vector2(-3f, 0f));

                // DragTo keeps the finger down, so the hover and the eased position are checked
                // while the cup is still held; one decimal of precision absorbs the easing.
                world.DragTo(new Vector2(-3f, 0f), new Vector2(3.2f, 0.3f));
                Assert.Equal(3.2f, cup.transform.position.x, 1);
                Assert.Contains(cup, hovering);
                world.Release();

                Assert.Same(table.transform, cup.transform.parent);
                Assert.Contains(cup, table.PossessedObjects);
                Assert.Same(table.Owner, cup.Parent);
                Assert.Equal(3.2f, cup.transform.position.x, 1);
                Assert.Equal(0.3f, cup.transform.position.y, 1);

                // Picked up again and dropped in the air: it falls to the area below it.
                ActionAreaAttach floor = world.MakeArea<ActionAreaAttach>("Floor", new Vector2(0f, -4f), new Vector2(16f, 1f));
                // The point (-2, 2) is outside the table, so nothing takes the cup there.
                world.Drag(new Vector2(3.2f, 0.3f), new Vector2(-2f, 2f));
                Assert.DoesNotContain(cup, table.PossessedObjects);
                Assert.Same(floor.transform, cup.transform.parent);
                Assert.Equal(-2f, cup.transform.position.x, 1);
                // The floor is centred at y -4 and is 1 high, so this range is its full vertical
                // extent.
                Assert.InRange(cup.transform.position.y, -4.5f, -3.5f);
            }
        }
    }
}
