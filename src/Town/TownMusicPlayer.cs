/*
 * Abstract background-music player that picks one track from the active scene and the day/night
 * flag. A subclass implements Instantiate, whose result becomes the static IMusicPlayerInsance,
 * and calls Initialize. Initialize gets the SoundPlayer, subscribes to loader and instrument-music
 * events, and plays the current scene's music. ToggleToSound is the single place where tracks
 * switch. While instrument music plays, it only records the track name, so OnInstrumentMusicStop
 * can start that track again.
 */
using ZenvoRix;
using UnityEngine;
using UnityEngine.SceneManagement;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public interface IMusicPlayer
    {
        void Instantiate();
        void ToggleDayNight(bool day);
    }
    public abstract class TownMusicPlayer : MonoBehaviour, IMusicPlayer
    {
        #region sound clips
        private const string SOUND_BGM_DAY = "BGM_Day";
        private const string SOUND_BGM_NIGHT = "BGM_Night";
        private const string SOUND_SPLASHSCREEN = "BGM_SplashScreen";
        private const string SOUND_SHARED_STREET = "BGM_SharedStreet";
        #endregion
        private SoundPlayer soundPlayer = null;
        /// <summary>
        /// Null means nothing is playing, either because no track has started yet or because it is
        /// stopped for instrument music.
        /// </summary>
        private int? currentSoundID = null;
        private string currentSoundName = null;
        /// <summary>
        /// True between OnInstrumentMusicStart and OnInstrumentMusicStop; while true, tracks are
        /// named but not played.
        /// </summary>
        private bool playingInstrument = false;

        protected bool day = true;

        /// <summary>
        /// Set only through the explicit IMusicPlayer.Instantiate.
        /// </summary>
        public static IMusicPlayer IMusicPlayerInsance { get; private set; }

        protected abstract IMusicPlayer Instantiate();

        void IMusicPlayer.Instantiate()
        {
            IMusicPlayerInsance = Instantiate();
        }

        void IMusicPlayer.ToggleDayNight(bool day)
        {
            this.day = day;
            // PlayBackgroundSound is called whatever the scene, so toggling in the start scene
            // also switches to the day or night track; the base version ignores the scene name it
            // receives.
            PlayBackgroundSound(GetCurrentSceneName());
        }

        protected void Initialize()
        {
            soundPlayer = GetComponent<SoundPlayer>();
            // Each handler is removed before it is added, so repeated Initialize calls subscribe
            // only once.
            TownLoader.OnLoadingAnimationInStart -= OnLoadingAnimationInStart;
            TownLoader.OnLoadingAnimationInStart += OnLoadingAnimationInStart;

            TownLoader.OnLoadProcessComplete -= PlayLoadedSceneMusic;
            TownLoader.OnLoadProcessComplete += PlayLoadedSceneMusic;

            // Reading Instance creates the InstrumentMusicPlayer singleton here if it does not
            // exist yet.
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStart -= OnInstrumentMusicStart;
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStop -= OnInstrumentMusicStop;
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStart += OnInstrumentMusicStart;
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStop += OnInstrumentMusicStop;

            PlayLoadedSceneMusic();
        }

        protected string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }


        public virtual void PlayLoadedSceneMusic()
        {
            var sceneName = GetCurrentSceneName();
            // "start" plays the splash music, "SharedStreet" plays its own track, and every other
            // scene gets the day or night track.
            switch (sceneName)
            {
                case "start":
                    PlaySplashScreenSound();
                    break;
                case "SharedStreet":
                    ToggleToSound(SOUND_SHARED_STREET);
                    break;
                default:
                    PlayBackgroundSound(sceneName);
                    break;
            }
        }

        public void PlaySplashScreenSound()
        {
            ToggleToSound(SOUND_SPLASHSCREEN);
        }

        public virtual void PlayBackgroundSound(string sceneName)
        {
            ToggleToSound(day ? SOUND_BGM_DAY : SOUND_BGM_NIGHT);
        }

        void OnLoadProcessComplete()
        {
            PlayLoadedSceneMusic();
        }

        void OnLoadingAnimationInStart()
        {
            // Clearing the name lets the same track start again after loading. For example, moving
            // between two day scenes plays "BGM_Day" anew instead of being skipped by
            // ToggleToSound's name check.
            StopCurrentMusic(true);
        }

        protected void StopCurrentMusic(bool cleanSoundName)
        {        
            if (currentSoundID.HasValue)
            {
                soundPlayer.Stop(currentSoundID.Value);
                currentSoundID = null;
                if (cleanSoundName)
                    currentSoundName = string.Empty;
            }
        }

        protected void ToggleToSound(string sound)
        {
            // The same name leaves the current track running without a restart.
            if (currentSoundName != sound)
            {
                StopCurrentMusic(true);
                if (!playingInstrument)
                    currentSoundID = soundPlayer.Play(sound);
                currentSoundName = sound;
            }
        }

        private void OnInstrumentMusicStart()
        {
            // Passing false keeps currentSoundName, so the stop handler knows which track to
            // resume.
            StopCurrentMusic(false);
            playingInstrument = true;
        }

        private void OnInstrumentMusicStop()
        {
            playingInstrument = false;
            // Starts the recorded track as a new sound and stores its id.
            currentSoundID = soundPlayer.Play(currentSoundName);
        }
    }
}
