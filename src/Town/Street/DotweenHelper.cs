/*
 * Plays a set of DOTweenAnimation components, optionally first rotating initTargetTransform to the
 * rotation of initParamFromTransform over initDuration seconds. Stop kills that rotation, pauses
 * the animations and can restore the pose taken at Play; OnDestroy kills every tween tied to these
 * objects.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Street {
	public class DotweenHelper : MonoBehaviour {
		[SerializeField] private DOTweenAnimation[] doTweenAnimations;
		[SerializeField] private Transform initParamFromTransform;
		[SerializeField] private Transform initTargetTransform;
		[SerializeField] private float initDuration;
		[SerializeField] private bool resetAfterStop = true;

		private TransformCopy transformCopy;
		private Tweener tweener;

		private void OnDestroy() {
			foreach(DOTweenAnimation animation in doTweenAnimations) {
				animation.DOKill();
			}

			transform.DOKill();

			if(tweener != null) {
				tweener.Kill();
			}
		}

		public void Play() {
			// Snapshot of initTargetTransform's pose, used by Stop to reset it.
			transformCopy = new TransformCopy(initTargetTransform);
			if(initParamFromTransform != null) {
				// The animations restart only when this rotation finishes; killing it in Stop
				// discards that callback.
				tweener = initTargetTransform.DORotate(initParamFromTransform.rotation.eulerAngles, initDuration).OnComplete(PlayTweens);
			} else {
				PlayTweens();
			}
		}

		public void Stop() {
			if(tweener != null) {
				tweener.Kill();
			}

			foreach(DOTweenAnimation animation in doTweenAnimations) {
				animation.DOPause();
			}

			if(resetAfterStop && transformCopy != null) {
				// Skipped if Stop is called before any Play, since the snapshot is taken in Play.
				transformCopy.CopyTo(initTargetTransform);
			}
		}

		private void PlayTweens() {
			foreach(DOTweenAnimation animation in doTweenAnimations) {
				// DORestart rewinds each animation so every Play starts from its beginning.
				animation.DORestart();
			}
		}
	}
}
