/*
 * Switches a water particle effect and a looping scene sound on and off together. The sound ID
 * from Open is kept so that Close stops that exact sound.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
	public class StreeToggleParticle : MonoBehaviour
	{

		[SerializeField]
		private string soundName;
		[SerializeField]
		private SimpleParticlePlayer particleWater;
		private bool isOpen;
		/// <summary>
		/// -1 means no sound started yet. It is overwritten on each Open.
		/// </summary>
		private int soundID = -1;



		public void Toggle ()
		{
			if (isOpen) {
				Close ();
			} else {
				Open ();
			}
		}

		private void Open ()
		{
			isOpen = true;

			particleWater.Play ();
			soundID = LocalSceneManager.Instance.SoundPlayer.Play (soundName, transform);
		}

		private void Close ()
		{
			isOpen = false;

			particleWater.Stop ();
			LocalSceneManager.Instance.SoundPlayer.Stop (soundID, -1f);
		}
	}
}
