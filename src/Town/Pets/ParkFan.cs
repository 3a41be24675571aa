/*
 * A fan that toggles its spin on each tap while unwrapped. Update moves the current speed toward 0
 * or 1080 degrees per second, changing it by at most 1080 per second, so spinning up or down takes
 * one second. Wrapping or Reset sets the target to zero.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class ParkFan : ItemDraggable
	{
		private const float MAXSPEED = 1080;

		[UnityEngine.SerializeField]
		private Transform rotateTransform;

		private bool on;

		private float currentSpeed;

		private float targetSpeed;

		protected override void OnItemTap()
		{
			base.OnItemTap();

			if (!IsWrapped())
			{
				on = !on;

				ToggleRotate(on);
			}
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);

			ToggleRotate(false);
		}

		public override void Reset()
		{
			base.Reset();

			ToggleRotate(false);
		}

		private void ToggleRotate(bool on)
		{
			targetSpeed = on ? MAXSPEED : 0;
		}

		private void Update()
		{
			if(currentSpeed != targetSpeed)
			{
				currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, MAXSPEED * Time.deltaTime);
			}

			// At zero speed no rotation is applied, and the blade holds its last angle.
			if(currentSpeed != 0)
				rotateTransform.Rotate(0, 0, currentSpeed * Time.deltaTime);
		}
	}
}
