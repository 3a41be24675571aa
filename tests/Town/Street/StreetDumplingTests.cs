// Tests: J25 Street dumplings (stuffing dropped on a wrapper combines into a dumpling).
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetDumplingTests
    {
        private static readonly SVGAsset WrapperArt = SVGAsset.CreatePlaceholder("DumplingWrapper");
        private static readonly SVGAsset StuffingArt = SVGAsset.CreatePlaceholder("DumplingStuffing");
        private static readonly SVGAsset DumplingArt = SVGAsset.CreatePlaceholder("Dumpling");

        /// <summary>The food data asset: the three dumpling foods and wrapper + stuffing = dumpling.</summary>
        private static void RegisterFoodManager()
        {
            FoodManager food = ScriptableObject.CreateInstance<FoodManager>();
            List<FoodManager.FoodItemData> items = (List<FoodManager.FoodItemData>)food.Get("foodItemData");
            items.Add(Food(FoodItemTypes.DumplingWrapper, WrapperArt, false));
            items.Add(Food(FoodItemTypes.DumplingStuffing, StuffingArt, false));
            items.Add(Food(FoodItemTypes.Dumpling, DumplingArt, true));
            ((List<FoodManager.FoodCombinationData>)food.Get("foodCombinationData")).Add(new FoodManager.FoodCombinationData
            {
                foodType1 = FoodItemTypes.DumplingWrapper,
                foodType2 = FoodItemTypes.DumplingStuffing,
                resultType = FoodItemTypes.Dumpling,
            });
            Resources.Register("Managers/FoodManager", food);

            // An empty blot pool: combining food splashes no blot.
            ItemBlotPoolManager blots = new ItemBlotPoolManager();
            blots.Set("blotList", new List<ItemBlot>()).Set("initialized", true);
            typeof(ItemBlotPoolManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, blots);
        }

        private static FoodManager.FoodItemData Food(FoodItemTypes type, SVGAsset art, bool combination)
        {
            return new FoodManager.FoodItemData
            {
                foodType = type,
                isCombination = combination,
                foodSVGs = new List<FoodManager.BaseFoodSVGData> { new FoodManager.BaseFoodSVGData { id = 0, foodSVG = art, foodColor = Color.white, rotationConfig = new List<ItemRotationConfig>() } },
            };
        }

        /// <summary>A food item with its art, its own food effects and its combine area.</summary>
        private static T MakeFood<T, TArea>(StreetTestWorld world, string name, Vector2 position, FoodItemTypes type, SVGAsset art)
            where T : ItemConsumable where TArea : ActionAreaCombineFood
        {
            return world.MakeItem<T>(name, position, (go, food) =>
            {
                SVGRenderer visual = go.Child("Visual").AddComponent<SVGRenderer>();
                visual.vectorGraphics = art;
                GameObject areaObject = go.Child("CombineArea");
                areaObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                TArea area = StreetTestWorld.Serialized(areaObject.AddComponent<TArea>());
                area.Set("parentItem", food).Set("slotAttachPoint", areaObject.transform);
                List<ActionArea> owned = new List<ActionArea> { area };
                if (food is StreetDumplingWrapper)
                {
                    // The stacking slot sits on top of the wrapper, away from where the stuffing lands.
                    GameObject slotObject = go.Child("WrapperSlot");
                    slotObject.transform.localPosition = new Vector3(0f, 3f, 0f);
                    slotObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                    ActionAreaAttachSlot slot = StreetTestWorld.Serialized(slotObject.AddComponent<ActionAreaAttachSlot>());
                    slot.Set("slotAttachPoint", slotObject.transform);
                    owned.Add(slot);
                    food.Set("wrapperSlot", slot);
                }
                food.Set("ownedAreas", owned).Set("foodType", type).Set("visual", visual)
                    .Set("effectManager", StreetTestWorld.MakeVisualEffects<ItemFoodVisualEffects>(go.Child("FoodEffects")));
            });
        }

        [Fact]
        public void StuffingDroppedOnAWrapperMakesADumpling()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "CreateFood"))
            {
                RegisterFoodManager();
                StreetDumplingWrapper wrapper = MakeFood<StreetDumplingWrapper, StreetDumplingWrapperCombineArea>(world, "Wrapper", new Vector2(-2f, 0f), FoodItemTypes.DumplingWrapper, WrapperArt);
                StreetDumplingStuffing stuffing = MakeFood<StreetDumplingStuffing, StreetDumplingStuffingCombineArea>(world, "Stuffing", new Vector2(2f, 0f), FoodItemTypes.DumplingStuffing, StuffingArt);

                world.Drag(new Vector2(2f, 0.3f), new Vector2(-2f, 0.3f), 12);
                Engine.RunFor(1f);

                Assert.Equal(DumplingArt, ((SVGRenderer)wrapper.Get("visual")).vectorGraphics);
                Assert.False(stuffing.gameObject.activeSelf);
                Assert.True(wrapper.IsStacked);
            }
        }
    }
}
