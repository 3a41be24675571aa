/*
 * Defines a draggable pet box that toggles between open and closed on each tap and keeps that flag
 * through its own save-data subclass. SetBoxState swaps the open and closed visuals. It also shows
 * the inner pet area, marked Default, only while the box is open.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{

	public class PetResortPetBoxSaveData : ItemSaveData
	{
		public bool isOpen;

		/// <summary>
		/// Copies the item fields explicitly after the base constructor runs, so the wrapped data
		/// carries the same ids and positions.
		/// </summary>
		public PetResortPetBoxSaveData(ItemSaveData baseData) : base(baseData)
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

	public class PetResortPetBoxItem : ItemDraggable
	{
		[SerializeField] GameObject openObject;
		[SerializeField] GameObject closeObject;

		[SerializeField] ActionAreaAttach petArea;
		[SerializeField] bool isOpen = true;

		public override void Initialize()
		{
			base.Initialize();
			SetBoxState(isOpen);
		}

		protected override void OnItemTap()
		{
			base.OnItemTap();
			isOpen = !isOpen;
			SetBoxState(isOpen);
		}

		public override SaveData GetSaveData()
		{
			// Wraps the base save data so the item's standard fields survive alongside isOpen.
			PetResortPetBoxSaveData saveData = new PetResortPetBoxSaveData((ItemSaveData)base.GetSaveData());
			saveData.isOpen = isOpen;
			return saveData;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			PetResortPetBoxSaveData saveData = data as PetResortPetBoxSaveData;
			// Expects the data produced by GetSaveData above.
			isOpen = saveData.isOpen;
			SetBoxState(isOpen);
		}

		void SetBoxState(bool isOpened)
		{
			openObject.SetActive(isOpened);
			closeObject.SetActive(!isOpened);

			// Closing marks the pet area Busy before hiding it; opening marks it Default.
			petArea.ToggleArea(isOpen ? ObjectState.Default : ObjectState.Busy, true);
			petArea.gameObject.SetActive(isOpened);
		}
	}
}
