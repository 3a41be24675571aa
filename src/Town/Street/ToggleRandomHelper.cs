/*
 * Picks one UnityEvent at random from the array and invokes it.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
	public class ToggleRandomHelper : MonoBehaviour
	{

		[SerializeField]
		private UnityEngine.Events.UnityEvent[] toggle;

		private int soundID = -1;

		public void Toggle ()
		{
			// Int Random.Range excludes the maximum, so every element can be picked. With 3
			// entries, the index is 0, 1 or 2.
			UnityEngine.Events.UnityEvent toggleEvent = toggle [Random.Range (0, toggle.Length)];

			if (toggleEvent != null) {
				toggleEvent.Invoke ();
			}
		}
	}
}
