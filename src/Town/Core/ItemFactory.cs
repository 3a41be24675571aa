/*
 * Builds a Resources path from an item id and uses it to load, instantiate or inspect the item's
 * prefab. The path is made from the game, scene and item names that ItemTypeHelper returns.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ItemFactory
	{
		public static T LoadItemResource<T>(int itemId) where T:Object
		{
			string game = ItemTypeHelper.GetGameName(itemId);
			string scene = ItemTypeHelper.GetSceneName(itemId);
			string item = ItemTypeHelper.GetItemName(itemId);
            // Example: names A, B and C give "GameItems/A/B/C". An empty item name gives
            // "GameItems/A/B". An empty scene name gives "GameItems/A" and drops the item name as
            // well.
            string resourcePath = $"GameItems/{game}{(string.IsNullOrEmpty(scene) ? string.Empty : $"/{scene}{(string.IsNullOrEmpty(item) ? string.Empty : $"/{item}")}")}";
			return ResourceManager.GetObject<T> (resourcePath);
		}

		public static T InstantiateItem<T>(int itemId) where T:MonoBehaviour
		{
			T itemObject = LoadItemResource<T> (itemId);
			if (itemObject != null) {
				return Object.Instantiate (itemObject);
			}
			return null;
		}

		public static TownSeason GetItemSeason(int itemId)
		{
			ItemDraggable itemObject = LoadItemResource<ItemDraggable>(itemId);
			// A missing prefab falls back to TownSeason.Normal.
			return itemObject != null ? itemObject.ItemSeason : TownSeason.Normal;
		}
	}
}
