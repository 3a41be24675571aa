/*
 * Handles a lotus item whose look is picked by an index into a list of SVG assets. The index is
 * saved in its own save record and restored from it. UpdateVisual shows the chosen asset and fits
 * the drag collider to it. It runs after loading and whenever the inspector changes the component,
 * and does nothing when the index is past the end of the list.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;
using System.Collections.Generic;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertTempleLotusSaveData : ItemSaveData
	{
		public int index;

		/// <summary>
		/// Copies the base item's ids, location, positions and effect data into the lotus record;
		/// the index is set later by GetSaveData.
		/// </summary>
		public HolidayDesertTempleLotusSaveData(ItemSaveData baseData) : base(baseData)
		{
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			LocalPosition = baseData.LocalPosition;
			EffectSaveData = baseData.EffectSaveData;
		}
	}

	public class HolidayDesertTempleLotus : ItemDraggable 
	{
		[SerializeField] protected SVGRenderer svgRender;
        [SerializeField] protected BoxCollider2D dragCollider;

		[SerializeField] protected int index;
		[SerializeField] protected List<SVGAsset> svgList;

		public override SaveData GetSaveData()
		{
			var baseData = (ItemSaveData)base.GetSaveData();
			var saveData = new HolidayDesertTempleLotusSaveData(baseData);
			saveData.index = index;

			return saveData;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);

			// Assumes the saved data is a HolidayDesertTempleLotusSaveData; any other type fails
			// the cast.
			var actualData = (HolidayDesertTempleLotusSaveData)data;
			index = actualData.index;
			UpdateVisual();
		}

		private void OnValidate()
		{
			// Editor hook, so changing index or svgList in the inspector refreshes the sprite and
			// collider.
			UpdateVisual();
		}

		protected virtual void UpdateVisual()
		{
			// An index equal to or greater than the list count leaves the visual unchanged.
			if (svgList.Count <= index)
			{
				return;
			}

            svgRender.vectorGraphics = svgList[index];
			var size = svgRender.vectorGraphics.bounds.size;
            dragCollider.size = size;
            // The collider is lifted by half its height, so it sits on the pivot. Height 2 gives
            // offset 1 and spans y 0 to 2.
            dragCollider.offset = new Vector2(0f, size.y / 2f);
		}
	}
}
