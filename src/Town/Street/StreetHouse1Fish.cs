/*
 * Makes a goldfish swim between random points inside a BoxCollider2D's world bounds and blink at
 * random intervals. When clicked, it switches to a tap sprite and releases bubbles along a DOTween
 * path. Clicks are ignored while bubbles are out. When the last bubble's scale tween finishes, the
 * sprites reset and swimming resumes if no swim tween is active. Feed pins targets to the top edge
 * for five seconds. Initialize runs only once, guarded by a flag.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetHouse1Fish : MonoBehaviour, IInitializeable
	{
		[SerializeField] private bool fleeOnTap;
		[SerializeField] private float swimSpeed = 1.0f;
		[SerializeField] private string tapSoundName = "Goldfish";

		[SerializeField] private BoxCollider2D boundaries;
		[SerializeField] StreetSVGAnimator blinkAnim;
		[SerializeField] SVGRenderer[] swimSVG;
		[SerializeField] SVGRenderer tapSVG;
		[SerializeField] SVGRenderer[] bubbleSVG;
		[SerializeField] DOTweenPath path;

		private Vector2 targetPos;
		private Tweener swimTween;
		private Tweener idleTween;

		private Tweener[] bubbleSVGTween;
		private Tweener[] bubbleColorTween;
		private bool hasFood;
		private bool isBubbleing;
		private Vector3 bubbleOriginalPos;
		private Vector3 bubbleOriginalScale;
		private Vector3[] bubblePath;
		private bool initialized;

		void OnDestroy()
		{
			for (int i = 0; i < bubbleSVGTween.Length; i++)
			{
				if(bubbleSVGTween[i] != null)
				{
					bubbleSVGTween[i].Kill();
				}
				if(bubbleColorTween[i] != null)
				{
					bubbleColorTween[i].Kill();
				}
			}
            if (this.swimTween != null)
            {
                this.swimTween.Kill();
            }

            if (idleTween != null)
            {
                idleTween.Kill();
            }
        }

		public void Initialize()
		{
			if(initialized == true)
			{
				return;
			}
			initialized = true;
			this.SwimToRandomPosition();
			this.Blink();

			this.bubbleSVGTween = new Tweener[bubbleSVG.Length];
			this.bubbleColorTween = new Tweener[bubbleSVG.Length];
			// Every bubble shares the first bubble's starting position and scale.
			bubbleOriginalPos = bubbleSVG[0].transform.localPosition;
			bubbleOriginalScale = bubbleSVG[0].transform.localScale;
			bubblePath = new Vector3[path.wps.Count];
			for (int i = 0; i < bubblePath.Length; i++)
			{
				// Each waypoint is read as a world point and converted into tapSVG's local space
				// for DOLocalPath.
				bubblePath[i] = tapSVG.transform.InverseTransformPoint(path.wps[i]);
			}
			ResetBubble();
		}

		public void OnClick()
		{
			if(isBubbleing)
			{
				return;
			}
			isBubbleing = true;
			LocalSceneManager.Instance.SoundPlayer.Play(tapSoundName,transform);
			// Kills the swim and idle tweens on this transform, so the fish stops while it
			// bubbles.
			this.transform.DOKill();
			tapSVG.enabled = true;
			for (int i = 0; i < swimSVG.Length; i++)
			{
				swimSVG[i].enabled = false;
			}
			for (int i = 0; i < bubbleSVG.Length; i++)
			{
				var bubbleImg = bubbleSVG[i];
				bubbleImg.enabled = true;
				// Bubble i follows the first i+1 waypoints, so later bubbles travel further along
				// the path.
				bubbleImg.transform.DOLocalPath(StreetUtils.SubArray<Vector3>(bubblePath, 0, i + 1), 1f, this.path.pathType, this.path.pathMode, 10);
				// The alpha fades to zero over the second half of the one-second flight.
				bubbleColorTween[i] = DOTween.ToAlpha(() => bubbleImg.color, delegate (Color v)
				{
					bubbleImg.color = v;
				}, 0f, 0.5f).SetDelay(0.5f);
				// With three bubbles the scales are 1/3, 1/2 and 1, so the last bubble reaches
				// full size.
				float scale = 1f / (float)(bubbleSVG.Length - i);
				bubbleSVGTween[i] = bubbleImg.transform.DOScale(new Vector3(scale, scale, scale), 1f);
				if (i == bubbleSVG.Length - 1)
				{
					// Only the last bubble's scale tween ends the bubbling.
					this.bubbleSVGTween[i].OnComplete(this.OnBubbleFinish);
				}
			}
			if (this.fleeOnTap)
			{
				// The DOKill above already stopped the swim, so Flee always starts a fresh fast
				// leg here.
				if (this.swimTween.IsPlaying())
				{
					this.swimTween.Kill();
				}
				this.Flee();
			}
		}

		private void Flee()
		{
			this.GetNewTargetPos();
			// Flee uses 4.5 to 5.5 times swimSpeed with a 0.1 to 0.3 s delay; distances are in
			// world space.
			float duration = Vector2.Distance(this.transform.position, this.targetPos) / (this.swimSpeed * UnityEngine.Random.Range(0.9f, 1.1f) * 5f);
			float delay = UnityEngine.Random.Range(0.1f, 0.3f);
			this.idleTween = this.transform.DOLocalMoveY(this.transform.localPosition.y + 0.1f, 2f).SetLoops(-1, LoopType.Yoyo);
			this.swimTween = this.transform.DOMove(new Vector3(this.targetPos.x, this.targetPos.y), duration).SetDelay(delay).SetEase(Ease.InOutSine).OnComplete(this.SwimToRandomPosition).OnPlay(this.OnSwimmingTweenStart);
		}

		private void ResetBubble()
		{
			tapSVG.enabled = false;
			for (int i = 0; i < bubbleSVG.Length; i++)
			{
				bubbleSVG[i].transform.DOKill(false);
				var color = bubbleSVG[i].color;
				// Restores full alpha that the tap fade removed.
				bubbleSVG[i].color = new Color(color.r, color.g, color.b, 1);
				bubbleSVG[i].enabled = false;
				bubbleSVG[i].transform.localPosition = this.bubbleOriginalPos;
				bubbleSVG[i].transform.localScale = bubbleOriginalScale;
			}
		}

		private void OnBubbleFinish()
		{
			this.ResetBubble();
			for (int i = 0; i < swimSVG.Length; i++)
			{
				swimSVG[i].enabled = true;
			}
			// A swim already started by Flee is left running instead of being replaced.
			if (this.swimTween == null || !this.swimTween.IsActive())
			{
				this.SwimToRandomPosition();
			}
			isBubbleing = false;
		}

		private void SwimToRandomPosition()
		{
			this.GetNewTargetPos();
			// A normal swim uses 0.9 to 1.1 times swimSpeed after a 1 to 3 s delay.
			float duration = Vector2.Distance(this.transform.position, this.targetPos) / (this.swimSpeed * UnityEngine.Random.Range(0.9f, 1.1f));
			float delay = UnityEngine.Random.Range(1f, 3f);
			this.idleTween = this.transform.DOLocalMoveY(this.transform.localPosition.y + 0.1f, 2f).SetLoops(-1, LoopType.Yoyo);
			this.swimTween = this.transform.DOMove(new Vector3(this.targetPos.x, this.targetPos.y), duration).SetDelay(delay).SetEase(Ease.InOutSine).OnComplete(this.SwimToRandomPosition).OnPlay(OnSwimmingTweenStart);
		}



		void OnSwimmingTweenStart()
		{
			idleTween.Kill();
			UpdateFishOrientation();
		}

		void UpdateFishOrientation()
		{
			// Unlike the sprite's default, a negative x scale here faces the fish toward smaller
			// x.
			if (this.transform.position.x > this.targetPos.x)
			{
				this.transform.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				this.transform.localScale = new Vector3(1, 1, 1);
			}
		}

		private void GetNewTargetPos()
		{
			Vector2 min = this.boundaries.bounds.min;
			Vector2 max = this.boundaries.bounds.max;
			// While fed, the target y is the top edge of the bounds, so the fish rises to the
			// food.
			this.targetPos = new Vector2(UnityEngine.Random.Range(min.x, max.x), this.hasFood ? max.y : UnityEngine.Random.Range(min.y, max.y));
		}

		private void Blink()
		{
			this.blinkAnim.Restart();
			float blinkDelay = UnityEngine.Random.Range(1f, 5f);
			// Invoke by name reschedules Blink every 1 to 5 s for as long as the object lives.
			base.Invoke("Blink", blinkDelay);
		}

		public void Feed()
		{
			this.hasFood = true;
			// Cancelling first restarts the timer, so food lasts five seconds after the latest
			// Feed call.
			base.CancelInvoke("EatFood");
			base.Invoke("EatFood", 5f);
		}

		private void EatFood()
		{
			this.hasFood = false;
		}
	}
}
