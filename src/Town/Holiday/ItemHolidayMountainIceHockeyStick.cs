/*
 * Hockey stick that keeps a short trail of its recent positions and turns it into a push strength.
 * The trail grows while the stick itself is dragged, or while an animal holding it is dragged;
 * while held, the stick subscribes to that animal's drag events and unsubscribes on detach. It is
 * cleared when either drag ends.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class ItemHolidayMountainIceHockeyStick : ItemDraggable
	{
		private Animal parentAnimal;
		private List<Vector2> positionList;
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				positionList = new List<Vector2>();
			}
		}
		protected override void HandleOnDraggingSpecificActions()
		{
			base.HandleOnDraggingSpecificActions();
			RecordPath();
		}
		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			ClearPath();
		}
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			parentAnimal = animal;
			animal.OnItemDragging += OnAnimalDragging;
			animal.OnItemDragEnd += OnAnimalDraggingEnd;
		}
		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			parentAnimal.OnItemDragging -= OnAnimalDragging;
			parentAnimal.OnItemDragEnd -= OnAnimalDraggingEnd;
			parentAnimal = null;
		}
		private void OnAnimalDragging(ItemDraggable animal)
		{
			RecordPath();
			TriggerHooverAreas();
		}
		private void OnAnimalDraggingEnd(ItemDraggable animal)
		{
			ClearPath();
		}
		private void RecordPath()
		{
			positionList.Add(transform.position);
			// The trail holds at most four points: adding a fifth drops the oldest.
			if(positionList.Count >= 5)
			{
				positionList.RemoveAt(0);
			}
		}
		private void ClearPath()
		{
			positionList.Clear();
		}
		public Vector2 GetStrength()
		{
			Vector2 strength = Vector2.zero;
			if(positionList.Count > 1)
			{
				// The strength is the displacement from the oldest point to the newest, doubled;
				// e.g. a trail from (0,0) to (0.3,0) gives (0.6,0). With fewer than two points it
				// is zero.
				strength = (positionList[positionList.Count - 1] - positionList[0]);
			}
			return strength * 2f;
		}
	}
}
