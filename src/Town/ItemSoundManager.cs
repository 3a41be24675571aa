/*
 * Persistent singleton that plays item sounds through the SoundPlayer on its own object. General
 * sounds, such as pickup, drop and cooking, are played by fixed names. InitializeSoundList
 * collects the distinct custom sounds from a set of items and installs them into one SoundList
 * child of the player, so PlayCustomItemSound can play them by name. The play methods return the
 * player's sound id, which StopCustomItemSound, IsSoundPlaying and SetPitch take.
 */
using DG.Tweening;
using ZenvoRix;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
	public class ItemSoundManager : MonoBehaviour, IInitializeable
	{
		private const string prefabPath = "Managers/ItemSoundManager";
		private static ItemSoundManager _instance = null;
		public static ItemSoundManager Instance
		{
			get
			{
				if (_instance == null)
				{
					ItemSoundManager prefab = ResourceManager.GetObject<ItemSoundManager>(prefabPath);
					_instance = GameObject.Instantiate<ItemSoundManager>(prefab);
					_instance.Initialize();

					// DontDestroyOnLoad works only in play mode, so an instance created in the
					// editor is not marked persistent.
					if (Application.isPlaying)
						GameObject.DontDestroyOnLoad(_instance);
				}

				return _instance;
			}
		}

		private struct CustomSoundCount
		{
			public int count;
			public int id;
		}

		private ZenvoRix.SoundPlayer soundPlayer = null;
		private SoundList customItemSoundList = null;

		/// <summary>
		/// Index into the array of SoundList components found under the player; the default 1
		/// selects the second one found.
		/// </summary>
		[SerializeField] private int customItemSoundListIndexInSoundPlayer = 1;


		//General sounds
		private const string SOUND_GENERAL_PICKUP = "PickUpItem";
		private const string SOUND_GENERAL_DROP = "DropItem";
		private const string SOUND_GENERAL_DROP_BOUNCE = "DropItemBounce";
		private const string SOUND_GENERAL_FILL_DRINKABLE = "FillDrinkable";
		private const string SOUND_GENERAL_COOKING = "Cooking";
		private const string SOUND_GENERAL_Wrapping = "Wrapping";

		public void Initialize()
		{
			soundPlayer = GetComponent<SoundPlayer>();
		}

		public void InitializeSoundList(List<ItemDraggable> itemList)
		{
			// Outside play mode, the list is left unchanged.
			if (Application.isPlaying)
			{
				var customSoundList = new List<SoundInfo>();

				foreach (var item in itemList)
				{
					foreach (var sound in item.CustomSounds())
					{
						// A null entry is logged and skipped so it never reaches the sound array.
						if (sound == null)
						{
							Debug.LogError("Item " + item.name + " has a null assigned as custom sound!");
							continue;
						}

						// A sound shared by several items goes in once.
						if (!customSoundList.Contains(sound))
						{
							customSoundList.Add(sound);
						}
					}
				}

				soundPlayer.Initialize();

				// Resolved only on the first call and reused afterward.
				if (customItemSoundList == null)
				{
					customItemSoundList = soundPlayer.GetComponentsInChildren<SoundList>()[customItemSoundListIndexInSoundPlayer];
				}

				// Replaces the whole custom list, then rebuilds it with the pool size the list
				// already had.
				customItemSoundList.sounds = customSoundList.ToArray();
				customItemSoundList.Initialize(customItemSoundList.poolSize);
			}
		}

		public int PlayGeneralWrapping(Transform parent)
		{

			return soundPlayer.Play(SOUND_GENERAL_Wrapping,parent);
		}

		public int PlayGeneralPickUp(Transform parent)
		{
			return soundPlayer.Play(SOUND_GENERAL_PICKUP, parent);
		}

		public int PlayGeneralDrop(Transform parent)
		{
			return soundPlayer.Play(SOUND_GENERAL_DROP, parent);
		}

		public int PlayGeneralDropBounce(Transform parent)
		{
			return soundPlayer.Play(SOUND_GENERAL_DROP_BOUNCE, parent);
		}

		public int PlayGeneralFillDrinkable(Transform parent)
		{
			return soundPlayer.Play(SOUND_GENERAL_FILL_DRINKABLE, parent);
		}

		public int PlayGeneralCooking(Transform parent)
		{
			return soundPlayer.Play(SOUND_GENERAL_COOKING, parent);
		}

		public int PlayCustomItemSound(string soundName, Transform parent, bool allowDuplicate = true)
		{
			// With duplicates disallowed, a sound already playing under that name returns -1
			// instead of a sound id.
			if (!allowDuplicate && IsSoundPlaying(soundName))
			{
				return -1;
			}

			return soundPlayer.Play(soundName, parent);
		}

		public void StopCustomItemSound(int id)
		{
			soundPlayer.Stop(id, 0.5f);
		}

		public bool IsSoundPlaying(int id)
		{
			return soundPlayer.IsSoundPlaying(id);
		}

		public bool IsSoundPlaying(string name)
		{
			return soundPlayer.IsSoundPlaying(name);
		}

		public void SetPitch(int soundID, float pitch)
		{
			soundPlayer.SetPitch(soundID,pitch);
		}
	}
}
