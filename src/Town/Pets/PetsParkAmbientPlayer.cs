/*
 * Plays an ambient loop that switches between an open-door clip and a closed-door clip whenever
 * the door toggles, keeping the playback position across the switch. Initialize schedules setup
 * half a second later, only in play mode and only with a door set. Setup subscribes to the door
 * and starts the closed-door clip.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetsParkAmbientPlayer : MonoBehaviour, IInitializeable
    {
        [SerializeField] private SceneDoorBase door;
        [SerializeField] private string ambientCloseDoor;
        [SerializeField] private string ambientOpenDoor;

        /// <summary>
        /// -1 means no ambient sound has been started yet.
        /// </summary>
        private int soundId = -1;

        public void Initialize()
        {
            if (Application.isPlaying && door != null)
            {
                Invoke("PlayAmbientSound", 0.5f);
            }
        }

        private void PlayAmbientSound()
        {
            door.OnDoorToggle += ToggleAmbient;
            ToggleAmbient(false);
        }

        private void ToggleAmbient(bool open)
        {
            var time = 0f;
            if (soundId != -1)
            {
                // The position is read before stopping so the new clip resumes at the same
                // fraction. For example, 0.4 through the closed clip starts the open clip at 0.4.
                // Clamp01 keeps the value within 0..1.
                time = LocalSceneManager.Instance.SoundPlayer.GetNormalizedTime(soundId);
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId, -1f);
            }
            var clip = open ? ambientOpenDoor : ambientCloseDoor;
            soundId = LocalSceneManager.Instance.SoundPlayer.Play(clip, transform);
            LocalSceneManager.Instance.SoundPlayer.SetNormalizedTime(soundId, Mathf.Clamp01(time));
        }
    }
}
