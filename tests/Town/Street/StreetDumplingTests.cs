// Tests: J25 Street dumplings (stuffing dropped on a wrapper combines into a dumpling).
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetDumplingTests
    {
        /// <summary>
        /// The three arts are read once from StreetPurposes so the assertion can compare the
        /// wrapper's renderer against that same DumplingArt asset.
        /// </summary>
        private static readonly SVGAsset WrapperArt = StreetPurposes.WrapperArt;
        private static readonly SVGAsset StuffingArt = StreetPurposes.StuffingArt;
        private static readonly SVGAsset DumplingArt = StreetPurposes.DumplingArt;

        /// <summary>The food data asset: the three dumpling foods and wrapper + stuffing = dumpling.</summary>
        private static void RegisterFoodManager()
        {
            FoodManager food = StreetPurposes.DumplingFoodManager();
            Resources.Register("Managers/FoodManager", food);

            // An empty blot pool: combining food splashes no blot.
            ItemBlotPoolManager blots = new ItemBlotPoolManager();
            blots.Set("blotList", new List<ItemBlot>()).Set("initialized", true);
            typeof(ItemBlotPoolManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, blots);
        }

        /// <summary>A food item with its art, its own food effects and its combine area.</summary>
        private static T MakeFood<T, TArea>(StreetTestWorld world, string name, Vector2 position, FoodItemTypes type, SVGAsset art)
            where T : ItemConsumable where TArea : ActionAreaCombineFood
        {
            // The setup callback hands its two arguments on to SetUpFood with the area type TArea,
            // the food type and the art, so this one helper builds both the wrapper and the
            // stuffing.
            return world.MakeItem<T>(name, position, (go, food) => StreetPurposes.SetUpFood<TArea>(go, food, type, art));
        }

        [Fact]
        public void StuffingDroppedOnAWrapperMakesADumpling()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "CreateFood"))
            {
                // Called before either food item is built, so the food data and the empty blot
                // pool are in place when the items are set up.
                RegisterFoodManager();
                StreetDumplingWrapper wrapper = MakeFood<StreetDumplingWrapper, StreetDumplingWrapperCombineArea>(world, "Wrapper", new Vector2(-2f, 0f), FoodItemTypes.DumplingWrapper, WrapperArt);
                StreetDumplingStuffing stuffing = MakeFood<StreetDumplingStuffing, StreetDumplingStuffingCombineArea>(world, "Stuffing", new Vector2(2f, 0f), FoodItemTypes.DumplingStuffing, StuffingArt);

                // The drag starts 0.3 above the stuffing's place at (2, 0) and ends 0.3 above the
                // wrapper at (-2, 0), in 12 steps; a second of frames follows before the combine
                // is checked.
                world.Drag(new Vector2(2f, 0.3f), new Vector2(-2f, 0.3f), 12);
                Engine.RunFor(1f);

                // The combined dumpling shows on the wrapper itself: its visual switches to the
                // dumpling art and it is marked stacked, while the stuffing is only checked for
                // being deactivated.
                Assert.Equal(DumplingArt, ((SVGRenderer)wrapper.Get("visual")).vectorGraphics);
                Assert.False(stuffing.gameObject.activeSelf);
                Assert.True(wrapper.IsStacked);
            }
        }
    }
}
