using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
	/// <summary>
	/// Street music player (Resources "StreetMusicPlayer"), kept as one instance across scene
	/// loads; every Street area plays the day or night music of <see cref="TownMusicPlayer"/>.
	/// </summary>
	public class StreetMusicPlayer : TownMusicPlayer
	{
		public static StreetMusicPlayer Instance { get; private set; }

		protected override IMusicPlayer Instantiate()
		{
			// Only the first call clones and initializes; later calls return that clone.
			if (Instance == null)
			{
				Instance = Instantiate(this);
				Instance.Initialize();
				DontDestroyOnLoad(Instance);
			}

			return Instance;
		}
	}
}
