using System;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class InstrumentMusicPlayer : MonoBehaviour
    {
        private static InstrumentMusicPlayer _instance = null;
        /// <summary>
        /// On first access, loads the prefab, instantiates it, fetches its SoundPlayer and keeps it
        /// across scene loads.
        /// </summary>
        public static InstrumentMusicPlayer Instance
        {
            get
            {
                if (_instance == null)
                {
                    InstrumentMusicPlayer prefab = ResourceManager.GetObject<InstrumentMusicPlayer>("InstrumentMusicPlayer");
                    _instance = UnityEngine.Object.Instantiate<InstrumentMusicPlayer>(prefab);
                    _instance.Initialize();

                    UnityEngine.Object.DontDestroyOnLoad(_instance);
                }

                return _instance;
            }
        }

        private ZenvoRix.SoundPlayer soundPlayer = null;

        /// <summary>
        /// Maps each instrument type to the sound id of its playing track; it holds an entry only
        /// while at least one instrument of that type is counted.
        /// </summary>
        private Dictionary<InstrumentType, int> instrumentSoundDictionary = new Dictionary<InstrumentType, int>();
        /// <summary>
        /// Maps each type to how many of its instruments are currently added; a type's entry is
        /// removed when its count reaches zero.
        /// </summary>
        private Dictionary<InstrumentType, int> instrumentCountDictionary = new Dictionary<InstrumentType, int>();

        public Action OnInstrumentMusicStart = null;
        public Action OnInstrumentMusicStop = null;

        private void Initialize()
        {
            soundPlayer = GetComponent<ZenvoRix.SoundPlayer>();
        }

        public void AddInstrument(IInstrument instrument)
        {
            var type = instrument.GetInstrumentType();

            if (!instrumentSoundDictionary.ContainsKey(type))
            {
                var soundId = soundPlayer.Play(GetMusicNameByInstrumentType(type));
                // Read before the Add below, so this is true only for the first track overall.
                var shouldInvoke = instrumentSoundDictionary.Count == 0;
                // Called before the new id is added, so the time comes from an existing track;
                // with none playing, it is 0.
                soundPlayer.SetNormalizedTime(soundId, GetCurrentNormalizedTime());
                instrumentSoundDictionary.Add(type, soundId);
                if (shouldInvoke && OnInstrumentMusicStart != null)
                {
                    OnInstrumentMusicStart.Invoke();
                }
            }

            AddInstrumentToDictionary(type);
        }

        public void RemoveInstrument(IInstrument instrument)
        {
            var type = instrument.GetInstrumentType();

            RemoveInstrumentFromDictionary(type);

            // The track stops only once the count entry is gone. For example, two instruments of
            // one type give a count of 2; the first removal leaves 1 and the track keeps playing,
            // and the second removal stops it.
            if (instrumentSoundDictionary.ContainsKey(type) && !instrumentCountDictionary.ContainsKey(type))
            {
                soundPlayer.Stop(instrumentSoundDictionary[type]);
                instrumentSoundDictionary.Remove(type);
                if (instrumentSoundDictionary.Count == 0 && OnInstrumentMusicStop != null)
                {
                    OnInstrumentMusicStop.Invoke();
                }
            }
        }

        public void SetVolume(float volume)
        {
            soundPlayer.SetVolumeForSoundPlayer(volume);
        }

        private string GetMusicNameByInstrumentType(InstrumentType type)
        {
            // Appends the enum value's name to the prefix, so each instrument type needs a sound
            // with that exact name.
            return "BGM_Instrument_" + type;
        }

        private float GetCurrentNormalizedTime()
        {
            var time = 0f;

            // Takes whichever track the dictionary enumerates first; the tracks are assumed to
            // share one position.
            foreach (var item in instrumentSoundDictionary.Values)
            {
                time = soundPlayer.GetNormalizedTime(item);
                break;
            }

            return time;
        }

        private void AddInstrumentToDictionary(InstrumentType type)
        {
            if (!instrumentCountDictionary.ContainsKey(type))
            {
                instrumentCountDictionary.Add(type, 0);
            }

            instrumentCountDictionary[type] += 1;
        }

        private void RemoveInstrumentFromDictionary(InstrumentType type)
        {
            // Removing a type that was never added does nothing.
            if (instrumentCountDictionary.ContainsKey(type))
            {
                instrumentCountDictionary[type] -= 1;

                if (instrumentCountDictionary[type] == 0)
                {
                    instrumentCountDictionary.Remove(type);
                }
            }
        }
    }
}
