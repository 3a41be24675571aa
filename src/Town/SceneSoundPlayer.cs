/*
 * Mutes game sound while a scene initializes and can then start an ambient track. Initialize turns
 * sound off and subscribes once to the scene-initialized event. When that event fires, the handler
 * unsubscribes, stops every sound, turns sound back on 0.1 seconds later, and starts the ambient
 * track if it is configured to.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class SceneSoundPlayer : ZenvoRix.SoundPlayer
    {
        [SerializeField] string ambientSoundName;
        [SerializeField] bool playAmbientOnInitialized;

		private int ambientSoundId = -1;

		public override void Initialize()
        {
            base.Initialize();
			TownGameSettings.ToggleSound(false);
            // Removing before adding keeps a repeated Initialize from subscribing twice.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            StopAll();
            // Invoke finds the method by its string name, so renaming EnableSound breaks the call
            // with no compile error.
            Invoke("EnableSound", 0.1f);

			if (playAmbientOnInitialized)
				PlaySceneAmbient();
        }

        void EnableSound()
        {
            TownGameSettings.ToggleSound(true);
        }

        public void PlaySceneAmbient()
        {
			// -1 means no ambient track is playing, so repeated calls start it only once.
			if (ambientSoundId == -1 && !string.IsNullOrEmpty(ambientSoundName))
				ambientSoundId = Play(ambientSoundName);
		}

        public void StopSceneAmbient()
		{
			if (ambientSoundId != -1)
			{
				// Stops the track by its name rather than by the stored id.
				Stop(ambientSoundName);
				ambientSoundId = -1;
			}
        }
    }
}
