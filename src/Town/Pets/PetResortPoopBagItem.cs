/*
 * Defines a draggable poop bag that becomes packed once any item settles in its poop area. Packing
 * swaps visuals, hides the poop area and plays a wrap sound unless the town is loading. Packed is
 * saved and restored through PoopBagSaveData, and ResetData unpacks the bag. Hovering over an area
 * named "PoopBagHover" pulls that area's owner item out of its parent attach area and reattaches
 * it at the bag's position.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class PoopBagSaveData: ItemSaveData
	{
		public bool Packed;

		public PoopBagSaveData(ItemSaveData itemData): base(itemData)
		{
		}
	}

	public class PetResortPoopBagItem : ItemDraggable
	{
		[SerializeField] GameObject unpackObject;
		[SerializeField] GameObject packObject;

		[SerializeField] ActionAreaAttach poopArea;

		public bool Packed { get; private set; }

		public override void Initialize()
		{
			base.Initialize();
			// The event is hooked only in play mode.
			if(Application.isPlaying)
			{
				poopArea.OnItemInPosition += OnItemInPosition;
			}
		}

		protected override void OnDestroy()
		{	
			base.OnDestroy();
			// Unsubscribing is unconditional; removing a handler that was never added has no
			// effect in C#.
			poopArea.OnItemInPosition -= OnItemInPosition;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			PoopBagSaveData bagData = data as PoopBagSaveData;
			Packed = bagData.Packed;
			SetBagState(Packed);
		}

		public override SaveData GetSaveData()
		{
			PoopBagSaveData bagData = new PoopBagSaveData((ItemSaveData)base.GetSaveData());
			bagData.Packed = Packed;
			return bagData;
		}

		public override void ResetData()
		{
			base.ResetData();
			SetBagState(false);
		}

		void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
			// Any item arriving in the poop area packs the bag, whatever the item is.
			SetBagState(true);
		}

		protected override void OnHoveringOverArea(ActionArea area)
		{
			base.OnHoveringOverArea(area);
			// The match is made on the GameObject name, so renaming that area stops this
			// behaviour.
			if (area.name == "PoopBagHover")
			{
				ItemDraggable owner = area.Owner as ItemDraggable;
				if(owner == null)
				{
					return;
				}
				// The owner is moved only when its parent transform carries an ActionAreaAttach.
				var ownerParent = owner.transform.parent.GetComponent<ActionAreaAttach>();
				if (ownerParent != null)
				{
					ownerParent.InterruptAction(owner);
					owner.TryToAttach(null, transform.position);
				}
			}
		}

		void SetBagState(bool bPack)
		{
			Packed = bPack;
			unpackObject.gameObject.SetActive(!bPack);
			packObject.gameObject.SetActive(bPack);
			poopArea.gameObject.SetActive(!bPack);

			// Skipping the sound while TownLoader is loading keeps restored saves from playing it.
			if(bPack == true && TownLoader.IsLoading() == false)
			{
				ItemSoundManager.Instance.PlayCustomItemSound("PetResort_Poop_Wrap", transform, true);
			}
		}
	}
}
