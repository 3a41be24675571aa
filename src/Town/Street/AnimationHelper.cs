/*
 * Plays the legacy Animation component, whole or by clip name; when none is assigned in the
 * inspector it falls back to one on the same GameObject before each play.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Street {
	public class AnimationHelper : MonoBehaviour {
		[SerializeField] private Animation targetAnimation;

		private void Initialize() {
			if(targetAnimation == null) { // in case targetAnimation is not set via inspector
				targetAnimation = GetComponent<Animation>();
			}
		}

		public void Play() {
			Initialize();
			targetAnimation.Play();
		}

        public void PlayByName(string animationName)
        {
            Initialize();
            targetAnimation.Play(animationName);
        }
    }
}
