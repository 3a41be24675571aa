// Tests: Street dumpling stuffing bowl (stuffing hides in it and is pulled out again) and dumpling plate (food or other items, never both).
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Tests in the xUnit "Engine" collection run one after another, never side by side, so they
    /// take turns with the engine's shared statics.
    /// </summary>
    [Collection("Engine")]
    public class StreetDumplingBowlTests
    {
        /// <summary>
        /// Registers the dumpling food data under the resource path "Managers/FoodManager" and
        /// installs a blot pool with an empty list, already marked initialized, as the pool's
        /// private static instance through reflection; each test calls it after the world is built
        /// and before making any food.
        /// </summary>
        private static void RegisterFoodManager()
        {
            Resources.Register("Managers/FoodManager", StreetPurposes.DumplingFoodManager());
            ItemBlotPoolManager blots = new ItemBlotPoolManager();
            blots.Set("blotList", new List<ItemBlot>()).Set("initialized", true);
            typeof(ItemBlotPoolManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, blots);
        }

        /// <summary>
        /// The setup callback hands its two arguments on to SetUpFood with the stuffing's combine
        /// area, the DumplingStuffing food type and the stuffing art.
        /// </summary>
        private static StreetDumplingStuffing Stuffing(StreetTestWorld world, string name, Vector2 position)
        {
            return world.MakeItem<StreetDumplingStuffing>(name, position, (go, food) => StreetPurposes.SetUpFood<StreetDumplingStuffingCombineArea>(go, food, FoodItemTypes.DumplingStuffing, StreetPurposes.StuffingArt));
        }

        [Fact]
        public void StuffingDroppedInTheBowlHidesAndATouchPullsItOut()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "CreateFood"))
            {
                RegisterFoodManager();
                StreetDumplingStuffingBowl bowl = world.MakeItem<StreetDumplingStuffingBowl>("Bowl", new Vector2(-2f, 0f), StreetPurposes.SetUpStuffingBowl);
                StreetDumplingStuffing stuffing = Stuffing(world, "Stuffing", new Vector2(2f, 0f));
                Transform fill = (Transform)bowl.Get("stuffingSVG");

                // Dragged in 12 steps from its place at x = 2 onto the bowl at x = -2; a second of
                // frames lets the drop settle before the area is checked.
                world.Drag(new Vector2(2f, 0f), new Vector2(-2f, 0f), 12);
                Engine.RunFor(1f);
                ActionAreaAttach area = (ActionAreaAttach)bowl.Get("stuffingArea");
                Assert.Contains(stuffing, area.PossessedObjects);
                Assert.Equal(ObjectState.InActiveAndHiding, stuffing.CurrentState);
                // The bowl's fill transform must be scaled past 0.5 on x while it holds the
                // stuffing, and back to exactly 0 once emptied.
                Assert.True(fill.localScale.x > 0.5f);

                // The pull starts 0.6 above the bowl's centre and ends at (2, -0.5), away from the
                // bowl, after which the stuffing must be out of the area and Active again.
                world.Drag(new Vector2(-2f, 0.6f), new Vector2(2f, -0.5f), 12);
                Engine.RunFor(1f);
                Assert.DoesNotContain(stuffing, area.PossessedObjects);
                Assert.Equal(ObjectState.Active, stuffing.CurrentState);
                Assert.Equal(0f, fill.localScale.x);
            }
        }

        [Fact]
        public void APlateWithFoodOnItRefusesOtherItems()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "CreateFood"))
            {
                RegisterFoodManager();
                ItemDraggable plate = world.MakeItem<ItemDraggable>("Plate", new Vector2(-2f, 0f), StreetPurposes.SetUpDumplingPlate);
                StreetDumplingStuffing stuffing = Stuffing(world, "Stuffing", new Vector2(2f, 0f));
                ItemDraggable key = world.MakeItem<ItemDraggable>("Key", new Vector2(2f, 2f));
                StreetDumplingPlateArea area = plate.GetComponentInChildren<StreetDumplingPlateArea>();
                // While nothing is on it, the empty plate accepts a non-food item such as the key.
                Assert.True(area.CanItemTriggerArea(key));

                world.Drag(new Vector2(2f, 0f), new Vector2(-2f, 0.1f), 12);
                Engine.RunFor(1f);
                Assert.Contains(stuffing, area.PossessedObjects);
                Assert.False(area.CanItemTriggerArea(key));
            }
        }
    }
}
