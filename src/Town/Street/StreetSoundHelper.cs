/*
 * Plays a named sound either through the item sound manager or the scene sound player, and
 * remembers the last sound ID so StopSound can end it. A countdown updated every frame can block
 * plays for a set interval after PlaySound(float).
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
	public class StreetSoundHelper : MonoBehaviour, IInitializeable
	{

		[SerializeField]
		private string soundName = string.Empty;
		[SerializeField]
		private bool isItem = true;
		[SerializeField]
		private bool allowDuplicate = true;
		[SerializeField]
		private float fadeOut = -1f;
		[SerializeField]
		private bool playOnStart;
		/// <summary>
		/// Holds only the most recent ID. Earlier sounds from repeated plays are no longer tracked.
		/// </summary>
		private int soundID = -1;
		/// <summary>
		/// Seconds left before another play is allowed. It counts down in Update.
		/// </summary>
		float playInvertal;

		public void Initialize ()
		{
			if (playOnStart) {
				if (Application.isPlaying) {
					PlaySound ();
				}
			}
		}

		void Update ()
		{
			if (playInvertal > 0f) {
				playInvertal -= Time.deltaTime;
			}
		}

		/// <summary>
		/// Does nothing while the interval is still running or when no name is set.
		/// </summary>
		public void PlaySound ()
		{
			if (playInvertal <= 0f && soundName.Length > 0) {
				if (isItem) {
					soundID = ItemSoundManager.Instance.PlayCustomItemSound (soundName, transform, allowDuplicate);
				} else {
					soundID = LocalSceneManager.Instance.SoundPlayer.Play (soundName, transform);
				}
			}
		}

		public void PlayDelaySound (float delayTime)
		{
			InvokeHelper.Invoke (PlaySound, delayTime);
		}

		/// <summary>
		/// The interval is set after playing, so this call is never blocked by its own interval.
		/// </summary>
		public void PlaySound (float interval)
		{
			PlaySound ();
			playInvertal = interval;
		}

		/// <summary>
		/// fadeOut applies only to the scene sound player path. The ID is reset so a second call
		/// does nothing.
		/// </summary>
		public void StopSound ()
		{
			if (soundID != -1) {
				if (isItem) {
					ItemSoundManager.Instance.StopCustomItemSound (soundID);
				} else {
					LocalSceneManager.Instance.SoundPlayer.Stop (soundID, fadeOut);
				}

				soundID = -1;
			}
		}
	}
}
