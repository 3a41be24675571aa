/*
 * Activates or deactivates either this GameObject or a list of GameObjects, and on each Toggle
 * plays a matching sound and starts or stops an effect. The initial state is applied once in
 * Initialize and saved, so Reset can restore it without sounds or effects. Sounds go to the scene
 * sound player for static items or to the item sound manager otherwise, and looping sounds are
 * kept until the objects turn inactive.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class ToggleActiveHelper : MonoBehaviour, IInitializeable
	{
		[Inspector (group = "Normal Settings")]
		[SerializeField]
		protected bool isActive;

		[SerializeField]
		protected bool isMultiGameObjects;

		[Visibility ("isMultiGameObjects", true)]
		[SerializeField]
		protected List<GameObject> gameobjectList;

		[Inspector (group = "Sound Settings")]
		[SerializeField]
		private bool isStaticItem;
		[SerializeField]
		private bool isLoopSound;
		[SerializeField]
		private string ActiveSoundName;
		[SerializeField]
		private string InactiveSoundName;

		[Inspector (group = "Effect Settings")]
		[SerializeField]
		private EffectController effectController;

		private bool isActiveInDefaultState;
		private bool initialized;

		[SerializeField]
		private float fadeout = -1;

		//sound veriable
		private int soundID = -1;

		public void Initialize ()
		{
			if (initialized) {
				return;
			}

			initialized = true;


			isActiveInDefaultState = isActive;
			SetGameObjectsActive (isActive);
		}

		/// <summary>
		/// State flips first, so sound and effect choices below read the new state.
		/// </summary>
		public void Toggle ()
		{
			SetGameObjectsActive (!isActive);

			string soundName = string.Empty;

			// A null name leaves the empty string, and an empty name skips playing.
			if (isActive && ActiveSoundName != null) {
				soundName = ActiveSoundName;
			}
			if (!isActive && InactiveSoundName != null) {
				soundName = InactiveSoundName;
			}

			// Non-looping sounds: the previous one is stopped through both players before a new
			// one starts.
			if (!isLoopSound) {
				if (soundID != -1) {
					ItemSoundManager.Instance.StopCustomItemSound (soundID);
					LocalSceneManager.Instance.SoundPlayer.Stop (soundID, -1f);
					soundID = -1;
				}
			}

			// Looping sounds stop only on deactivation. On activation, a new ID replaces the
			// stored one.
			if (isLoopSound && !isActive) {
				if (soundID != -1) {
					if (isStaticItem) {
						LocalSceneManager.Instance.SoundPlayer.Stop (soundID, fadeout);
					} else {
						ItemSoundManager.Instance.StopCustomItemSound (soundID);
					}
					soundID = -1;
				}
			}

			if (soundName.Length > 0) {
				if (isStaticItem) {
					soundID = LocalSceneManager.Instance.SoundPlayer.Play (soundName, transform);
				} else {
					soundID = ItemSoundManager.Instance.PlayCustomItemSound (soundName, transform, true);
				}
			}

			if (effectController != null) {
				if (isActive) {
					effectController.Play (0);
				} else {
					effectController.Stop ();
				}
			}

		}

		/// <summary>
		/// The stored state is updated even in multi-object mode, where this GameObject itself is
		/// not touched.
		/// </summary>
		protected void SetGameObjectsActive (bool _isActive)
		{
			isActive = _isActive;

			if (isMultiGameObjects) {
				foreach (GameObject go in gameobjectList) {
					go.SetActive (isActive);
				}
			} else {
				gameObject.SetActive (isActive);
			}
		}

		public void Reset ()
		{
			SetGameObjectsActive (isActiveInDefaultState);
		}
	}
}
