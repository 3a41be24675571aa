/*
 * Ski that can carry an animal and picks its graphic by a saved index. While an animal sits in one
 * of its owned areas, the ski cannot be wrapped and counts as huge; any detach restores the
 * serialized size. Landing on a skiing slot, or on an area whose size filter rejects animals,
 * makes its own slot refuse animals until it detaches. When an unwrapped ski is carried by an
 * animal, its owned areas are deactivated.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainRectangleSki : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer svgRender;
		[SerializeField]
		private List<SVGAsset> svgList;
		[SerializeField]
		protected int svgIndex;
		[SerializeField]
		private HolidayMountainSkiingSlot slot;
		[SerializeField]
		private ItemDraggableSize originalSize;
		private bool isAnimalInside;
		private bool isTakenByAnimal;
		private ActionArea parentArea;
		public bool IsAnimalInside { get { return isAnimalInside; } }
		protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea(area, item);
			if (item is Animal)
			{
				isAnimalInside = true;
				effectManager.CanWrap = false;
				size = ItemDraggableSize.ItemHuge;
			}
		}
		protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemInPositionInOwnedArea(area, item);
			// Once an animal has settled into a ski that sits in a ready area, that area plays its
			// animation for this ski.
			if (item is Animal && parentArea != null && parentArea is HolidayMountainSkiReadyArea)
			{
				(parentArea as HolidayMountainSkiReadyArea).PlayAnimation(this);
			}
		}
		protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea(area, item);
			// Runs for any detached item, not only animals, so wrap, flag and size are always
			// restored.
			effectManager.CanWrap = true;
			isAnimalInside = false;
			size = originalSize;
		}
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			if (!IsWrapped())
			{
				isTakenByAnimal = true;
				ToggleOwnedAreas(ObjectState.InActive, true);
			}
		}
		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			if (!IsWrapped())
			{
				isTakenByAnimal = false;
				ToggleOwnedAreas(ObjectState.Active, true);
			}
		}
		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			// The caller's withChildren is ignored: children are toggled only while no animal
			// carries the ski.
			base.ToggleObject(state, !isTakenByAnimal);
		}
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);
			// && binds tighter than ||, so this means: a skiing slot, or an area that filters by
			// size and does not accept animal size.
			if(area is HolidayMountainSkiingSlot || area.IsFilteredBySize() && !area.IsItemSizeAccepted(ItemDraggableSize.Animal))
			{
				slot.acceptAnimal = false;
			}
			parentArea = area;
		}
		public override void OnDetachedFromArea(ActionArea area)
		{
			base.OnDetachedFromArea(area);
			// Detaching from any area makes animals acceptable again, whatever condition cleared
			// the flag.
			slot.acceptAnimal = true;
			parentArea = null;
		}
		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			svgIndex = (data as SkiSaveData).SVGIndex;
			UpdateVisual();
		}
		public override SaveData GetSaveData()
		{
			SkiSaveData data = new SkiSaveData((ItemSaveData)base.GetSaveData());
			data.SVGIndex = svgIndex;
			return data;
		}
		private void OnValidate()
		{
			UpdateVisual();
		}
		protected virtual void UpdateVisual()
		{
			if (svgIndex >= svgList.Count || svgIndex < 0)
			{
				Debug.LogError("Can not find SVGAsset at " + svgIndex);
				return;
			}
			svgRender.vectorGraphics = svgList[svgIndex];
		}
	}
}
