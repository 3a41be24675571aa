/*
 * Flips an on/off state, fires the matching UnityEvent and plays the matching sound. The previous
 * sound is stopped first.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class ToggleHelper : MonoBehaviour
	{
	
		[SerializeField]
		private UnityEngine.Events.UnityEvent toggleOn;

		[SerializeField]
		private UnityEngine.Events.UnityEvent toggleOff;

		[SerializeField]
		private string onSound;

		[SerializeField]
		private string offSound;

		[SerializeField]
		private bool isToggleOn;

		[SerializeField]
		private bool IsItem;

		private int soundID = -1;

		public void Toggle ()
		{
			isToggleOn = !isToggleOn;

			if (isToggleOn) {
				if (toggleOn != null) {
					toggleOn.Invoke ();
				}

				PlaySound (onSound);

			} else {
				if (toggleOff != null) {
					toggleOff.Invoke ();
				}

				PlaySound (offSound);
			}
		}

		/// <summary>
		/// The stored ID is stopped before the new sound starts. On the first call it is still -1.
		/// </summary>
		public void PlaySound (string soundName)
		{
			if (IsItem) {
				ItemSoundManager.Instance.StopCustomItemSound (soundID);
				soundID = ItemSoundManager.Instance.PlayCustomItemSound (soundName, transform, true);
			} else {
				LocalSceneManager.Instance.SoundPlayer.Stop (soundID, -1f);
				soundID = LocalSceneManager.Instance.SoundPlayer.Play (soundName, transform);
			}
		}
	}
}
