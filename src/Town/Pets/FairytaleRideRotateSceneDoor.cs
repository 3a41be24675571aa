/*
 * A scene door that switches scene with the given item, passing null as the second argument, and
 * shows no door visual.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideRotateSceneDoor : SceneDoorBase
	{
		public void SwitchScene(ItemDraggable animal)
		{
			base.SwitchScene(animal, null);
		}

		protected override void ToggleDoorVisual(bool on)
		{
			
		}
	}
}
