/*
 * Save record for an ice cream ball: a consumable's saved values plus its syrup flavor and slot
 * angle.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{

	public class CafeIcecreamBallSaveData : ConsumeableSaveData
	{
		public SyrupFlavor Flavor;

		public float SlotAngle;

		/// <summary>
		/// Copies each listed field from baseData; Flavor and SlotAngle are not set here, so they
		/// keep their default values (0 for the angle) until assigned.
		/// </summary>
		public CafeIcecreamBallSaveData(ConsumeableSaveData baseData) : base(baseData)
		{
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			LocalPosition = baseData.LocalPosition;
			EffectSaveData = baseData.EffectSaveData;
			foodType = baseData.foodType;
			foodSVGIndex = baseData.foodSVGIndex;
		}
	}
}
