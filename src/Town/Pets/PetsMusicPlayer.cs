/*
 * A music player kept as one persistent copy: the first Instantiate call clones, initializes and
 * keeps it across scenes, and later calls reuse it. Scene music is requested as "BGM_" plus the
 * scene name.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class PetsMusicPlayer : TownMusicPlayer
	{
		public static PetsMusicPlayer Instance { get; private set; }

		protected override IMusicPlayer Instantiate()
		{
			if(Instance == null)
			{
				Instance = Instantiate(this);
				Instance.Initialize();
				DontDestroyOnLoad(Instance);
			}

			return Instance;
		}

		public override void PlayBackgroundSound(string sceneName)
		{
			ToggleToSound("BGM_"+sceneName);
		}

		public void PlayFairytaleHarpBackgroundSound()
		{
			ToggleToSound("BGM_Fairytale_Harp");
		}
	}
}
