/*
 * Coordinates an animal's limbs and body rotation for poses. SetPose turns a pose into a lock call
 * on every listed limb, or on a single arm. RotateToSleep and RotateToNormal tween the body's z
 * rotation and start or stop the sleep particles. Initialize must run first so that each limb
 * computes its default rotation. Both rotation methods share bodyTween: each kills the running
 * tween before starting its own, and the completion callbacks clear it. Subscribers to
 * onAnimalRotateToNormalHandler are told when the return to upright finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class AnimalLimpManager : MonoBehaviour, IInitializeable
	{
		#region Nested Classes
		public enum AnimalPose { Normal, Sit, Sleep, Stand, Swim, LockedNormal, LeftArmLocked, RightArmLocked, SwimmingRing }
		public delegate void OnAnimalRotateToNormalHandler();
		/// <summary>
		/// Only Left is checked when choosing a rotation angle, so Right and Stand both turn the
		/// body to -90 degrees.
		/// </summary>
		public enum AnimalSleepDirection { Right = -1, Left = 1, Stand = 2}
		#endregion
		#region Serialized Variables

		[SerializeField] private Transform bodyTransform;
		[SerializeField] private Transform torsoTransform;
		[SerializeField] private Transform headTransform;

		[SerializeField] private List<AnimalLimpMovement> limps;
		[SerializeField] private AnimalLimpMovement leftArm;
		[SerializeField] private AnimalLimpMovement rightArm;

		[SerializeField] private EffectController sleepParticleLeft;
		[SerializeField] private EffectController sleepParticleRight;
		[SerializeField] private EffectController sleepParticleStand;
		#endregion

		#region Local Variables
		private float sleepTweenDuration = 0.5f;
		private AnimalPose currentPose;
		private Tweener bodyTween;

		/// <summary>
		/// A child body is drawn at 70% of the normal scale; the head offset is the same for both
		/// sizes.
		/// </summary>
		private float childBodyScale = 0.7f;
		private float normalBodyScale = 1f;
		private bool isChild;

		private const float headPosition = 3.05f;
		#endregion

		#region Events
		public event OnAnimalRotateToNormalHandler onAnimalRotateToNormalHandler;
		#endregion

		#region Public API

		public AnimalPose CurrentPose
		{
			get { return currentPose; }
		}

		public Transform BodyTransform
		{
			get
			{
				return bodyTransform;
			}
		}


		public Transform TorsoTransform
		{
			get
			{
				return torsoTransform;
			}
		}

		public Transform HeadTransform
		{
			get
			{
				return headTransform;
			}
		}

		public void Initialize()
		{
			limps.ForEach(limp => limp.Initialize());
		}

		public void Reset()
		{
			RotateToNormal();
			StopParticle();
		}

		public void StopParticle()
		{
			sleepParticleLeft.Stop();
			sleepParticleRight.Stop();
			sleepParticleStand.Stop();
		}

		public void SetHandsMoveSensitivity(float sensitivity)
		{
			leftArm.SetMoveSensitivity(sensitivity);
			rightArm.SetMoveSensitivity(sensitivity);
		}

		public void SetSize(bool isChild)
		{
			this.isChild = isChild;
			if (isChild)
			{
				headTransform.localPosition = Vector3.up * headPosition;
				bodyTransform.localScale = Vector3.one * childBodyScale;
			}
			else
			{
				headTransform.localPosition = Vector3.up * headPosition;
				bodyTransform.localScale = Vector3.one * normalBodyScale;
			}
		}

		public bool IsChild()
		{
			return isChild;
		}

		/// <summary>
		/// Requesting the current pose returns at once, so a repeated request does not re-lock the
		/// limbs. The default angle of -1 makes LockToAngle keep the arm's existing target.
		/// </summary>
		public void SetPose(AnimalPose pose, float angle = -1)
		{
			if (pose == currentPose)
				return;

			switch (pose)
			{
				case AnimalPose.Normal:
					limps.ForEach(limp => limp.Unlock());
					break;

				case AnimalPose.LockedNormal:
					limps.ForEach(limp => limp.LockToNormal());
					break;

				case AnimalPose.Sit:
					limps.ForEach(limp => limp.LockToSit());
					break;

				case AnimalPose.Sleep:
					limps.ForEach(limp => limp.LockToSleep());
					break;

				case AnimalPose.Stand:
					limps.ForEach(limp => limp.LockToStand());
					break;

				case AnimalPose.Swim:
					limps.ForEach(limp => limp.LockToSwim());
					break;
				// Only that arm is locked; every other limb keeps whatever state it had.
				case AnimalPose.LeftArmLocked:
					leftArm.LockToAngle(angle);
					break;
				case AnimalPose.RightArmLocked:
					rightArm.LockToAngle(angle);
					break;
				case AnimalPose.SwimmingRing:
					limps.ForEach(limp => limp.LockToSwimRing());
					break;

				default:
					limps.ForEach(limp => limp.Unlock());
					break;
			}
			currentPose = pose;
		}

		public void RotateToSleep(AnimalSleepDirection direction)
		{
			// Left gives +90 degrees and any other direction gives -90; the tween lasts
			// sleepTweenDuration, 0.5 seconds.
			float dir = direction == AnimalSleepDirection.Left ? 90 : -90;
			Vector3 targetAngle = new Vector3(0, 0, dir);
			if (bodyTween != null)
				bodyTween.Kill();
			bodyTween = bodyTransform.DOLocalRotate(targetAngle, sleepTweenDuration).OnComplete(() =>
			{
				PlayAnimalSleepParticle(direction);
			});
		}

		public void PlayAnimalSleepParticle(AnimalSleepDirection direction)
		{

			// The emitters are crossed: sleeping to the Left plays the right-hand particle and
			// vice versa.
			if (direction == AnimalSleepDirection.Left)
			{
				sleepParticleRight.Play();
			}
			else if (direction == AnimalSleepDirection.Right)
			{
				sleepParticleLeft.Play();
			}
			else if (direction == AnimalSleepDirection.Stand && !sleepParticleStand.isPlaying())
			{
				sleepParticleStand.Play();
			}
			bodyTween = null;
		}

		public void RotateToNormal()
		{
			// Particles stop at once, before the body starts rotating back upright.
			StopParticle();
			Vector3 targetAngle = new Vector3(0, 0, 0);
			if (bodyTween != null)
				bodyTween.Kill();
			bodyTween = bodyTransform.DOLocalRotate(targetAngle, sleepTweenDuration).OnComplete(OnAnimalRotatedToNormal);
		}

		void OnAnimalRotatedToNormal()
		{
			bodyTween = null;
			if (onAnimalRotateToNormalHandler != null)
				onAnimalRotateToNormalHandler();
		}

		void OnDestroy()
		{
			// IsActive guards against killing a tween that DOTween has already finished or
			// recycled.
			if (bodyTween != null && bodyTween.IsActive())
			{
				bodyTween.Kill();
			}
		}
		#endregion
	}

}
