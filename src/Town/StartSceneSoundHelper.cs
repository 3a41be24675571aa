using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town
{
    /// <summary>
    /// The start scene's sound player, reached by the start scene animators through
    /// <see cref="Instance"/>. Placed in the start scene with a <see cref="ZenvoRix.SoundPlayer"/>
    /// on the same object.
    /// </summary>
    public class StartSceneSoundHelper : MonoBehaviour
    {
        private static StartSceneSoundHelper instance;

        [SerializeField] private SoundPlayer soundPlayer;

        /// <summary>
        /// The helper of the loaded start scene, found on first use.
        /// </summary>
        public static StartSceneSoundHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<StartSceneSoundHelper>();
                    if (instance == null)
                    {
                        Debug.LogError("No StartSceneSoundHelper found in scene!");
                    }
                }
                return instance;
            }
        }

        public SoundPlayer SoundPlayer
        {
            get
            {
                if (soundPlayer == null)
                {
                    soundPlayer = GetComponent<SoundPlayer>();
                }
                return soundPlayer;
            }
        }

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
