/*
 * Drops what an animal carries when it enters this portal area. For each animal area selected in
 * DropItemArea, held items are released and reattached elsewhere at a set drop height. The area is
 * then switched off and hooked so that items placed there later are dropped too. When the animal
 * leaves, the same areas are switched back on and unhooked, so triggers and interrupts must come
 * in pairs for the subscriptions to balance.
 */
using DG.Tweening;
using ZenvoRix;
using EasyEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DRATEREX.Town.Core
{
	public class ActionAreaAttachPortalDropItems : ActionAreaAttachPortalReceiver
	{
		/// <summary>
		/// Values are powers of two, so several can be combined as flags in DropItemArea.
		/// </summary>
		public enum AnimalAreaTypeEnum
		{
			HatArea = 1,
			GlassesArea = 2,
			LeftHandArea = 4,
			RightHandArea = 8
		}

		[SerializeField]
		private Transform desiredDropPostion;

		/// <summary>
		/// The default is 4|8 = 12, so only the hand areas are handled: for HatArea, 12&amp;1 is 0
		/// and it is skipped.
		/// </summary>
		[SerializeField]
		[EnumFlag()]
		private AnimalAreaTypeEnum DropItemArea = AnimalAreaTypeEnum.LeftHandArea | AnimalAreaTypeEnum.RightHandArea;

		/// <summary>
		/// Area types passed to TryToAttach as exclusions, so a dropped item does not land back on
		/// an animal's hand, mouth, hat or glasses.
		/// </summary>
		private List<Type> ignoreList = new List<Type>
		{
			typeof(ActionAreaAnimalHandSlot),
			typeof(ActionAreaAnimalMouth),
			typeof(ActionAreaHat),
			typeof(ActionAreaGlasses)
		};

		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			DropItems(itemDraggable as Animal);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			Animal animal = itemDraggable as Animal;
			if ((UnityEngine.Object)animal != (UnityEngine.Object)null)
			{
				ToggleHands(animal.LeftHandArea, true, AnimalAreaTypeEnum.LeftHandArea);
				ToggleHands(animal.RightHandArea, true, AnimalAreaTypeEnum.RightHandArea);
				ToggleHands(animal.HatArea, true, AnimalAreaTypeEnum.HatArea);
				ToggleHands(animal.GlassesArea, true, AnimalAreaTypeEnum.GlassesArea);
			}
		}

		private void DropItems(Animal animal)
		{
			if ((UnityEngine.Object)animal != (UnityEngine.Object)null)
			{
				TryDropItemInArea(animal.LeftHandArea, AnimalAreaTypeEnum.LeftHandArea);
				TryDropItemInArea(animal.RightHandArea, AnimalAreaTypeEnum.RightHandArea);
				TryDropItemInArea(animal.HatArea, AnimalAreaTypeEnum.HatArea);
				TryDropItemInArea(animal.GlassesArea, AnimalAreaTypeEnum.GlassesArea);
			}
		}

		private void TryDropItemInArea(ActionAreaAttach area, AnimalAreaTypeEnum animalAreaType)
		{
			if ((DropItemArea & animalAreaType) != 0)
			{
				if ((UnityEngine.Object)area != (UnityEngine.Object)null && area.PossessedObjects.Count > 0)
				{
					for (int i = 0; i < area.PossessedObjects.Count; i++)
					{
						ItemDraggable itemDraggable = area.PossessedObjects[i] as ItemDraggable;
						if ((UnityEngine.Object)itemDraggable != (UnityEngine.Object)null)
						{
							DropItem(area, itemDraggable);
						}
					}
				}
				// Runs even when the area held nothing, so an empty hand is still disabled and
				// will drop whatever reaches it later.
				ToggleHands(area, false, animalAreaType);
			}
		}

		private void DropItem(ActionAreaAttach area, ItemDraggable item)
		{
			area.InterruptAction(item);
			// Releases the item from the animal first, then reattaches it straight down from where
			// it is: x stays, and y comes from desiredDropPostion or, if that is unset, from this
			// area.
			item.TryToAttach(ignoreList, new Vector2?(new Vector2(item.transform.position.x, ((UnityEngine.Object)desiredDropPostion != (UnityEngine.Object)null) ? desiredDropPostion.position.y : base.transform.position.y)), true);
		}

		private void ToggleHands(ActionAreaAttach animalArea, bool on, AnimalAreaTypeEnum animalAreaType)
		{
			if ((DropItemArea & animalAreaType) != 0)
			{
				// on=true sets Active and on=false sets InActive.
				animalArea.ToggleArea(on ? ObjectState.Active : ObjectState.InActive, true);
				if (on)
				{
					animalArea.OnItemInPosition -= DropItem;
				}
				else
				{
					animalArea.OnItemInPosition += DropItem;
				}
			}
		}
	}
}
