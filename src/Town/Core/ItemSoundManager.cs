/*
 * Plays named item sounds through the scene's sound player and tracks each playback so callers can
 * later stop or drop it by the id they got back. ItemSoundManager is a singleton created on first
 * use that survives scene loads, and it wraps each request in a new ItemSoundInstance. That
 * instance applies the cooldown and duplicate checks, fetches the clip from the configured sound
 * profile, and starts it on a source that follows a transform. The returned id is the
 * AudioSource's instance id, or -1 when nothing played. The stop and remove calls sweep the list
 * backwards and prune null and finished entries as they go.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
	public class ItemSoundInstance
	{
		private string name;

		public string Name { get { return name; } }

		private int id = -1;

		public int Id { get { return id; } }

		SoundWrapper sound;

		public bool IsFinished
		{
			get
			{
				// With no sound, or with a looping source, this reports false, so such instances
				// are never pruned as finished; only a non-looping source that has stopped playing
				// counts as finished.
				if (sound == null || sound.source == null) return false;
				if (sound.source.loop) return false;
				return !sound.source.isPlaying;
			}
		}

		public bool IsRunning
		{
			get
			{
				return sound != null && sound.source != null && sound.source.isPlaying;
			}
		}

		public ItemSoundInstance() { }

		public int Start(string name, Transform follow, bool focusCamera, bool ignoreGlobalCooldown = false)
		{
			// Start refuses, returning -1, when the global cooldown blocks sounds (unless
			// ignoreGlobalCooldown is set), when the manager reports this name as active, or when
			// the scene sound player is already playing it.
			if ((!ignoreGlobalCooldown && ItemSoundManager.Instance.IsSoundBlocked()) || ItemSoundManager.Instance.IsActiveSound(name) || LocalSceneManager.Instance.SoundPlayer.IsPlaying(name))
				return -1;

			this.name = name;

			AttachedSource attachedSource = new AttachedSource(false);
			attachedSource.follow = follow;

			var clip = GameConfigurationManager.Instance.soundProfile.GetClip(name);

			sound = LocalSceneManager.Instance.SoundPlayer.Play(clip, new Vector3(0, 0, 0), attachedSource.NextSource, focusCamera);

			if (sound == null)
				return -1;

			// The AudioSource instance id becomes the handle that StopCustomItemSound and
			// RemoveCustomItemSound compare against Id.
			id = sound.source.GetInstanceID();
			return id;
		}

		public void Stop()
		{
			if (sound == null || sound.source == null) return;
			sound.Stop();
			// Clearing the reference makes IsRunning and IsFinished both report false from now on.
			sound = null;
		}

		public void Pause()
		{
			if (sound == null || sound.source == null) return;
			sound.Pause();
			sound = null;
		}
	}

	[AddComponentMenu("Town/Items/ItemSoundManager")]
	public class ItemSoundManager : MonoBehaviour
	{
		private static ItemSoundManager instance;

		public static ItemSoundManager Instance
		{
			get
			{
				// On first access a new GameObject is created, marked DontDestroyOnLoad and given
				// this component, so later scenes reuse the same manager.
				if (instance == null)
				{
					string name = "ItemSoundManager";

					GameObject newGameObject = new GameObject();
					newGameObject.name = name;

					Object.DontDestroyOnLoad(newGameObject);

					instance = newGameObject.AddComponent<ItemSoundManager>();
				}

				return instance;
			}
		}

		/// <summary>
		/// Every request is appended here whatever Start returned; entries leave only through the
		/// two sweeps below.
		/// </summary>
		private List<ItemSoundInstance> instances = new List<ItemSoundInstance>();

		public int PlayItemSound(string name, Transform follow, bool focusCamera)
		{
			ItemSoundInstance instance = new ItemSoundInstance();
			int soundInstance = instance.Start(name, follow, focusCamera);
			instances.Add(instance);

			return soundInstance;
		}

		public int PlayCustomItemSound(string name, Transform follow, bool focusCamera, bool ignoreGlobalCooldown = false)
		{
			ItemSoundInstance instance = new ItemSoundInstance();
			int soundInstance = instance.Start(name, follow, focusCamera, ignoreGlobalCooldown);
			instances.Add(instance);


			return soundInstance;
		}

		public void StopCustomItemSound(int sampleId)
		{
			// The loop walks backwards so RemoveAt never shifts an entry that is still to be
			// visited. A negative sampleId stops every remaining instance; otherwise only those
			// whose Id equals sampleId are stopped.
			for (int i = instances.Count - 1; i >= 0; i--)
			{
				if (instances[i] == null)
				{
					instances.RemoveAt(i);
					continue;
				}

				if (instances[i].IsFinished)
				{
					instances.RemoveAt(i);
					continue;
				}

				if (sampleId >= 0)
				{
					if (sampleId.Equals(instances[i].Id))
						instances[i].Stop();
				}
				else
					instances[i].Stop();
			}
		}

		/// <summary>
		/// This is the same sweep as StopCustomItemSound, but matching entries are removed from the
		/// list without stopping their playback.
		/// </summary>
		public void RemoveCustomItemSound(int sampleId)
		{
			for (int i = instances.Count - 1; i >= 0; i--)
			{
				if (instances[i] == null)
				{
					instances.RemoveAt(i);
					continue;
				}

				if (instances[i].IsFinished)
				{
					instances.RemoveAt(i);
					continue;
				}

				if (sampleId >= 0)
				{
					if (sampleId.Equals(instances[i].Id))
						instances.RemoveAt(i);
				}
				else
					instances.RemoveAt(i);
			}
		}
	}


}
