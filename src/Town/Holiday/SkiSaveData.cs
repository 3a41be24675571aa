/*
 * Save record for a ski: it copies the base fields from an existing record and adds the index of
 * the chosen graphic.
 */
using DRATEREX.Town.Core;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class SkiSaveData : ItemSaveData
	{
		public int SVGIndex;
		public SkiSaveData(ItemSaveData baseData) : base(baseData)
		{
			this.UniqueId = baseData.UniqueId;
			this.ItemId = baseData.ItemId;
			this.LocationId = baseData.LocationId;
			this.Position = baseData.Position;
			this.EffectSaveData = baseData.EffectSaveData;
		}
	}
}
