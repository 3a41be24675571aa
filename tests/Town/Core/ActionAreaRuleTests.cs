// Tests: J18 rules the drops rest on, which areas accept which items (size, type, id filters), one-item slots,
// swapping a held item out, redirecting a drop and throwing items away.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Both the attribute and the class sit in xUnit's "Engine" collection, so these tests never
    /// run in parallel with the other tests in that collection.
    /// </summary>
    [Collection("Engine")]
    public class ActionAreaRuleTests
    {
        [Fact]
        public void FiltersAcceptBySizeTypeAndId()
        {
            using (CoreWorld world = new CoreWorld())
            {
                ItemDraggable small = world.MakeItem<ItemDraggable>("Small", new Vector2(-4f, 0f));
                // Only the big item gets a size through the set-up callback; the small one keeps
                // its default size, which the shelf's small-only filter accepts below.
                ItemDraggable big = world.MakeItem<ItemDraggable>("Big", new Vector2(-2f, 0f), (go, i) => i.Set("size", ItemDraggableSize.ItemBig));
                ItemConsumable food = world.MakeItem<ItemConsumable>("Food", new Vector2(0f, 0f));
                // The ids are set after the items are built, so they are in place before any id
                // filter checks them.
                small.ItemId = 10001;
                big.ItemId = 10002;
                food.ItemId = 10003;

                // Each area is given a single kind of filter by a CorePurposes helper: size here,
                // type for the plate, ids for the hook.
                ActionAreaAttach shelf = world.MakeArea<ActionAreaAttach>("Shelf", new Vector2(4f, 3f), new Vector2(2f, 1f), (go, a) => CorePurposes.AcceptSizes(a, ItemDraggableSize.ItemSmall));
                Assert.True(shelf.CanItemTriggerArea(small));
                Assert.False(shelf.CanItemTriggerArea(big));

                ActionAreaAttach plate = world.MakeArea<ActionAreaAttach>("Plate", new Vector2(4f, 0f), new Vector2(2f, 1f), (go, a) => CorePurposes.AcceptTypes(a, typeof(ItemConsumable)));
                Assert.True(plate.CanItemTriggerArea(food));
                Assert.False(plate.CanItemTriggerArea(small));

                // The hook's filter is built from item objects, so it accepts the big item (id
                // 10002) and refuses the small one (id 10001).
                ActionAreaAttach hook = world.MakeArea<ActionAreaAttach>("Hook", new Vector2(4f, -3f), new Vector2(2f, 1f), (go, a) => CorePurposes.AcceptIds(a, new List<ItemDraggable> { big }));
                Assert.True(hook.CanItemTriggerArea(big));
                Assert.False(hook.CanItemTriggerArea(small));

                // An inactive area takes nothing; one holding its maximum takes nothing more.
                shelf.ToggleArea(ObjectState.InActive);
                Assert.False(shelf.CanItemTriggerArea(small));
                // The second argument makes the check pass even while the area is inactive.
                Assert.True(shelf.CanItemTriggerArea(small, true));
                shelf.ToggleArea(ObjectState.Active);
                // The shelf is made active again before its limit is set to one, so the single
                // drop both succeeds and fills it.
                shelf.Set("maxItems", 1);
                world.Drag(new Vector2(-4f, 0f), new Vector2(4f, 3f));
                Assert.Contains(small, shelf.PossessedObjects);
                Assert.True(shelf.IsAreaFull());

                // A refused drop goes on to the area's fallback.
                shelf.Set("fallbackArea", plate);
                // The plate takes over the shelf's filter kind and a sizes value that lets the big
                // item in, which the assert after the drop confirms.
                plate.Set("acceptedItemFilterType", shelf.Get("acceptedItemFilterType")).Set("acceptedItemSizes", (ItemDraggableSize)(-1));
                // The point (4.5, 3) lies inside the shelf, which spans x 3 to 5. The full shelf
                // refuses the big item, and the drop ends on the plate.
                world.Drag(new Vector2(-2f, 0f), new Vector2(4.5f, 3f));
                Assert.Contains(big, plate.PossessedObjects);
            }
        }

        [Fact]
        public void SlotHoldsOneItemAndSwapPushesTheHeldOneOut()
        {
            using (CoreWorld world = new CoreWorld())
            {
                ItemDraggable first = world.MakeItem<ItemDraggable>("First", new Vector2(-4f, 2f));
                ItemDraggable second = world.MakeItem<ItemDraggable>("Second", new Vector2(-4f, -2f));
                ActionAreaAttachSlot slot = world.MakeArea<ActionAreaAttachSlot>("Slot", new Vector2(0f, 2f), new Vector2(2f, 2f));
                // The drop point is off the slot's centre, at (0.5, 2.5), so the asserts below
                // show that the item snaps to (0, 2).
                world.Drag(new Vector2(-4f, 2f), new Vector2(0.5f, 2.5f));
                Assert.Contains(first, slot.PossessedObjects);
                // Snapped to the slot's point.
                Assert.Equal(0f, first.transform.position.x, 2);
                Assert.Equal(2f, first.transform.position.y, 2);
                // With one item held, the slot refuses any other.
                Assert.False(slot.CanItemTriggerArea(second));

                // Dragging the held item from the slot's centre back to its start empties the
                // slot.
                world.Drag(new Vector2(0f, 2f), new Vector2(-4f, 2f));
                Assert.Empty(slot.PossessedObjects);

                ActionAreaAttach spare = world.MakeArea<ActionAreaAttach>("Spare", new Vector2(5f, -3f), new Vector2(2f, 2f));
                GameObject sparePoint = new GameObject("SparePoint");
                sparePoint.transform.position = new Vector3(5f, -3f, 0f);
                // A swap area needs its backup falling point: without one, a held item makes the
                // slot count as taken and nothing is swapped.
                ActionAreaSwap swap = world.MakeArea<ActionAreaSwap>("Swap", new Vector2(0f, -2f), new Vector2(2f, 2f), (go, a) =>
                    a.Set("swappingAreas", new[] { new ActionAreaSwap.SwappingAreaSetting { swapArea = spare, targetPositionInArea = sparePoint.transform } })
                     .Set("backupFallingPoint", sparePoint.transform));
                // The swap area is empty, so the first item is simply attached.
                world.Drag(new Vector2(-4f, 2f), new Vector2(0f, -2f));
                Assert.Contains(first, swap.PossessedObjects);
                // The second drop pushes the held item out to the spare area at its point, which
                // is x 5 and is checked to one decimal.
                world.Drag(new Vector2(-4f, -2f), new Vector2(0f, -2f));
                Assert.Contains(second, swap.PossessedObjects);
                Assert.DoesNotContain(first, swap.PossessedObjects);
                Assert.Contains(first, spare.PossessedObjects);
                Assert.Equal(5f, first.transform.position.x, 1);
            }
        }

        [Fact]
        public void RedirectSendsTheDropOnAndTrashTakesItAway()
        {
            using (CoreWorld world = new CoreWorld())
            {
                ItemDraggable cup = world.MakeItem<ItemDraggable>("Cup", new Vector2(-4f, 0f));
                // The statue is marked as not destroyable, so the bin should refuse it below.
                ItemDraggable statue = world.MakeItem<ItemDraggable>("Statue", new Vector2(-4f, -3f), (go, i) => i.Set("canDestroy", false));
                ActionAreaAttach counter = world.MakeArea<ActionAreaAttach>("Counter", new Vector2(4f, 3f), new Vector2(2f, 1f));
                GameObject point = new GameObject("RedirectPoint");
                point.transform.position = new Vector3(4f, 3f, 0f);
                // The wall has no filter of its own; a drop on it at (0, 3) is sent to its
                // redirect point, which lies on the counter.
                world.MakeArea<ActionAreaRedirect>("Wall", new Vector2(0f, 3f), new Vector2(2f, 2f), (go, a) => a.Set("redirectPoint", point.transform));

                world.Drag(new Vector2(-4f, 0f), new Vector2(0f, 3f));
                Assert.Contains(cup, counter.PossessedObjects);
                Assert.Equal(4f, cup.transform.position.x, 1);

                ActionAreaDestroy bin = world.MakeArea<ActionAreaDestroy>("Bin", new Vector2(0f, -3f), new Vector2(2f, 2f));
                world.Drag(new Vector2(4f, 3f), new Vector2(0f, -3f));
                Assert.False(cup.gameObject.activeSelf);
                // A destroyed item is only deactivated; it is kept in the scene's orphanItems list
                // and removed from its former area.
                Assert.Contains(cup, (List<ItemDraggable>)world.Scene.Get("orphanItems"));
                Assert.DoesNotContain(cup, counter.PossessedObjects);

                // An item that cannot be destroyed is refused.
                world.Drag(new Vector2(-4f, -3f), new Vector2(0f, -3f));
                Assert.True(statue.gameObject.activeSelf);
                // The refused statue stays active and is not added to the orphan list.
                Assert.DoesNotContain(statue, (List<ItemDraggable>)world.Scene.Get("orphanItems"));
            }
        }
    }
}
