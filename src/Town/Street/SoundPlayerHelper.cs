/*
 * Plays named sounds through a SoundPlayer, taken from the scene manager or from this GameObject.
 * It tracks "play once" sounds in two lists that stay index-aligned: each event ID sits at the
 * same position as its sound name. A tracked name is not played again until its sound completes or
 * is stopped. Completion callbacks from the player remove the matching pair, and OnDestroy unhooks
 * the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Street
{
	public class SoundPlayerHelper : MonoBehaviour
	{

		private SoundPlayer soundPlayer;

		/// <summary>
		/// Runs parallel to listSoundName: entry i of each list describes the same playing sound.
		/// </summary>
		private List<int> listEventID;

		private List<string> listSoundName;

		private bool initialized;

		private void OnDestroy ()
		{
			if (soundPlayer != null) {
				soundPlayer.OnSoundComplete -= OnSoundComplete;
			}
		}

		/// <summary>
		/// The flag is set before the lookups. If no player is found, later calls do not retry, and
		/// every public method returns early.
		/// </summary>
		private void Initialize ()
		{
			if (initialized) {
				return;
			}

			initialized = true;

			if (soundPlayer == null &&
					LocalSceneManager.Instance.SoundPlayer != null) {
				soundPlayer = LocalSceneManager.Instance.SoundPlayer;
			}

			if (soundPlayer == null) {
				soundPlayer = GetComponent<SoundPlayer> ();
			}

			if (soundPlayer == null) {
				return;
			}

			listEventID = new List<int> ();
			listSoundName = new List<string> ();
			soundPlayer.OnSoundComplete += OnSoundComplete;
		}

		public void PlayOnceByName (string soundName)
		{
			Initialize ();

			if (soundPlayer == null) {
				return;
			}

			// A name that is already tracked is ignored, so the same looping sound is not started
			// twice.
			if (!listSoundName.Contains (soundName)) {
				int soundID = soundPlayer.Play (soundName, transform);
				listEventID.Add (soundID);
				listSoundName.Add (soundName);
			}
		}

		/// <summary>
		/// Stops a tracked name or starts an untracked one. The stop path removes the pair directly
		/// instead of waiting for the player's callback.
		/// </summary>
		public void ToggolePlayByName (string soundName)
		{
			Initialize ();

			if (soundPlayer == null) {
				return;
			}

			if (!listSoundName.Contains (soundName)) {
				PlayOnceByName (soundName);
			} else {
				int index = listSoundName.IndexOf (soundName);

				if (index < 0) {
					return;
				}

				soundPlayer.Stop (listEventID [index], -1f);
				OnSoundComplete (listEventID [index]);
			}
		}

		public void StopByName (string soundName)
		{
			Initialize ();

			if (soundPlayer == null) {
				return;
			}

			int index = listSoundName.IndexOf (soundName);

			if (index < 0) {
				return;
			}

			soundPlayer.Stop (listEventID [index], -1f);
			OnSoundComplete (listEventID [index]);
		}

		/// <summary>
		/// Plays without tracking, so it can overlap itself, and StopByName cannot stop it.
		/// </summary>
		public void PlayByName (string soundName)
		{
			Initialize ();

			if (soundPlayer == null) {
				return;
			}

			soundPlayer.Play (soundName, transform);
		}

		/// <summary>
		/// Removing by the same index keeps both lists aligned. Unknown IDs, such as those from
		/// PlayByName, are ignored.
		/// </summary>
		private void OnSoundComplete (int eventID)
		{
			if (listEventID.Contains (eventID)) {
				int index = listEventID.IndexOf (eventID);
				listEventID.RemoveAt (index);
				listSoundName.RemoveAt (index);
			}
		}
	}
}
