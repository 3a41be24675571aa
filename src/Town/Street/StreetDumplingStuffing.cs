/*
 * Stuffing food whose graphic depends on what it is combined with. When another consumable fills
 * the combination slot, the sprite comes from the combined-food list for the two food types.
 * Otherwise it is the food's first default sprite. The chosen SVG also resizes the colliders.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetDumplingStuffing : ItemConsumable
    {
	    public bool IsCombineSlotTaken
	    {
		    get { return combinationHolder.IsSlotTaken(); }
	    }

	    /// <summary>
	    /// Written on each OnItemAdded and read by UpdateVisual. A forced add keeps the stored
	    /// sprite index instead of rolling a new one.
	    /// </summary>
	    private bool isForcedAddItem;
	    protected override void OnItemAdded(ItemConsumable item, bool forced = false)
	    {
		    isForcedAddItem = forced;
		    base.OnItemAdded(item, forced);
	    }

	    protected override void UpdateVisual ()
	    {
		    SVGAsset foodSVGAsset = null;

		    //Find SVG
		    if (combinationHolder != null &&
		        combinationHolder.IsSlotTaken ())
		    {
			    // Only the first held object is used, cast to ItemConsumable.
			    ItemConsumable consumable = (ItemConsumable) combinationHolder.PossessedObjects[0];
			    List<FoodManager.BaseFoodSVGData> foodSVGList = FoodManager.GetCombinedFoodSVGList (foodType, consumable.FoodType);
			    if (foodSVGList.Count > 0) {
				    if (!isForcedAddItem)
				    {
					    // Int Random.Range excludes the upper bound. With 3 variants, this picks
					    // 0, 1 or 2.
					    foodSVGIndex = Random.Range (0, foodSVGList.Count);
				    }

				    FoodManager.BaseFoodSVGData foodData = foodSVGList[foodSVGIndex];
				    foodSVGAsset = foodData.foodSVG;
				    FoodColor = foodData.foodColor;
			    }
		    }
		    else
		    {
			    FoodManager.FoodItemData item = FoodManager.GetFoodItemData(foodType);

			    // A default struct means no data for this food type. The miss is logged and the
			    // visual is left unchanged.
			    if (!item.Equals(default(FoodManager.FoodItemData)))
			    {
				    if (item.foodSVGs != null)
				    {
					    FoodColor = item.foodSVGs[0].foodColor;
					    foodSVGAsset = item.foodSVGs[0].foodSVG;
				    }
			    }
			    else
			    {
				    Debug.Log("Cannot find data of " + foodType);
			    }
		    }

		    // If no SVG was found, the current graphic and colliders stay as they are.
		    if (foodSVGAsset != null)
		    {
			    this.visual.vectorGraphics = foodSVGAsset;
			    this.UpdateColliders(foodSVGAsset.bounds.size);
		    }
	    }
    }
}
