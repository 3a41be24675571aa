/*
 * Manages a sand bucket that can be full or empty. SetBucketState plays the scoop sound when
 * filling or the castle sound when emptying. It then records the state, refreshes the sand graphic
 * and tilts the model. The tilt tweens to direction×45° over roateTime; on completion it snaps
 * back to zero and stops the particle effect. The sand graphic is recomputed whenever the wrap or
 * object state changes. Only one tilt tween and one sound id are tracked at a time; each new one
 * replaces the last.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachSandBucketItem : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer sandSVG;
		[SerializeField]
		protected int direction = 1;
		[SerializeField]
		protected float roateTime = 0.3f;
		[SerializeField]
		protected EffectController particle;
        [SerializeField]
        protected Transform model;
        [SerializeField]
        private string scoopSoundName;
        [SerializeField]
        private string castleSoundName;

		protected Tweener tween;
        /// <summary>
        /// Id of the last sound started by PlaySound. −1 means none has been started yet.
        /// </summary>
        private int soundId = -1;

		public bool IsFull
		{
			get;
			private set;
		}

        public override void Initialize()
        {
            base.Initialize();

            // A bucket always starts empty with the sand graphic hidden.
            IsFull = false;
            sandSVG.enabled = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopRoateTween();
        }

        public override void Reset()
        {
            base.Reset();

            // Reset snaps the model upright without a tween and stops the particle.
            RotateToDefault();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);

            UpdateSandSVG();
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            UpdateSandSVG();
        }

        public void SetBucketState(bool fullState)
        {
            // Note the inversion: false (emptying) plays castleSoundName and true (filling) plays
            // scoopSoundName.
            PlaySound(!fullState ? castleSoundName : scoopSoundName);

            IsFull = fullState;
            UpdateSandSVG();

            RotateToPouring();
        }

		private void UpdateSandSVG()
		{
			// Sand is shown only when all three hold: the bucket is full, not wrapped, and not in
			// InActiveAndHiding.
			sandSVG.enabled = IsFull && !IsWrapped() && CurrentState != ObjectState.InActiveAndHiding;
		}

		protected void RotateToPouring()
		{
            // No tilt or particle runs while EffectManager.IsWrapped is set.
            if (EffectManager.IsWrapped)
			{
				return;
			}

			StopRoateTween();

            // Example: direction 1 and roateTime 0.3 tilt to 45° in 0.3 s. OnComplete then calls
            // RotateToDefault() without a tween, so the model snaps back to 0° and the particle
            // stops.
            tween = model.DOLocalRotate(new Vector3(0.0f, 0.0f, direction * 45), roateTime).OnComplete(() => { RotateToDefault(); });

			if(particle != null)
			{
				particle.Play();
			}
		}

		protected void RotateToDefault(bool withTween = false)
		{
			StopRoateTween();

            if(withTween)
            {
                // With withTween the return is animated and stored in tween, so a later
                // StopRoateTween can kill it.
                tween = model.DOLocalRotate(Vector3.zero, roateTime);
            }
            else
            {
                model.localEulerAngles = Vector3.zero;
            }

			if (particle != null)
			{
				particle.Stop();
			}
		}

		private void StopRoateTween()
		{
			// Only a tween that is set and still active is killed.
			if (tween != null && tween.IsActive())
			{
				tween.Kill();
			}
		}

        private void PlaySound(string soundName)
        {
            // Stops the previous sound before starting the new one, so at most one bucket sound is
            // tracked.
            if (soundId > -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }

            soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
        }
	}
}
