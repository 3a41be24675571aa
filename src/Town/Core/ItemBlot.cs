/*
 * A pooled dirt blot that cannot be picked up. After each attach attempt it fades in to a capped
 * alpha, and it fades out while an item hovers over its owned area. When its alpha reaches zero it
 * shows a sparkle and returns to the pool after a delay. It is also returned when the scene
 * prepares to save. ItemBlotSweepArea accepts only two item ids as triggers and never attaches
 * anything.
 */
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ItemBlot : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer svgRender;
		[SerializeField]
		private SVGFrameAnimator frameAnimator;

		/// <summary>
		/// Cleaning removes deltaTime divided by this value from alpha each hovering frame, so a
		/// blot at the 0.7 cap clears after 0.7 seconds of hovering.
		/// </summary>
		private const float fadeOutTime = 1f;
		/// <summary>
		/// Alpha rises by 1 / 0.5 = 2 per second, so fading from 0 to the 0.7 cap takes 0.35
		/// seconds.
		/// </summary>
		private const float fadeTime = 0.5f;
		private const float maxDirtAlpha = 0.7f;

		public float SvgHeight
		{
			get { return svgRender.vectorGraphics.bounds.size.y; }
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			StopCoroutine(GradualChangeAlpha());
		}

		public override void Initialize()
		{
			base.Initialize();
			effectManager.CanWrap = false;
			drag.enabled = false;//block pickup
		}

		public void SetColor(Color color)
		{
			// The blot starts fully transparent in the given hue; GradualChangeAlpha fades it in
			// later.
			color.a = 0f;
			svgRender.color = color;
		}

		public void SetupBlot()
		{
			// Each call adds a handler, and ReturnItem removes it, so every SetupBlot should be
			// matched by a return.
			LocalSceneManager.Instance.OnScenePreparingSave += ReturnItem;
			frameAnimator.frameIndex = Random.Range(0, frameAnimator.frames.Length);
		}

		protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemHoveringInOwnedArea(area, item);
			// Each hovering frame removes a slice of alpha; at 60 frames per second that is about
			// 0.0167 per frame.
			Cleaning(Time.deltaTime / fadeOutTime);
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			ownedAreas.ForEach(area => area.ToggleArea(state, withChildren));
			// Only InActiveAndHiding deactivates the object; every other state keeps it active.
			// Owned areas are toggled first.
			gameObject.SetActive(state != ObjectState.InActiveAndHiding);
		}

		public override void TryToAttach(System.Collections.Generic.List<System.Type> ignoredAreaTypes = null, Vector2? desiredPosition = null, bool useTween = true)
		{
			// The caller's ignoredAreaTypes argument is replaced with this fixed list of swap,
			// hat, glasses, animal hand and wear areas.
			List<System.Type> areaTypes = new List<System.Type>();
			areaTypes.Add(typeof(ActionAreaSwap));
			areaTypes.Add(typeof(ActionAreaHat));
			areaTypes.Add(typeof(ActionAreaGlasses));
			areaTypes.Add(typeof(ActionAreaAnimalHandSlot));
			areaTypes.Add(typeof(ActionAreaWear));
			base.TryToAttach(areaTypes, desiredPosition, useTween);
			// The fade-in starts after every attach attempt, whatever its outcome.
			StartCoroutine(GradualChangeAlpha());
		}

		private ActionArea parentArea;
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);
			parentArea = area;
		}

		#region Gradual Effect
		IEnumerator GradualChangeAlpha()
		{
			Color color = svgRender.color;
			// The clamp stops alpha at exactly maxDirtAlpha, which also ends the loop.
			while (color.a < maxDirtAlpha)
			{
				color.a += Time.deltaTime / fadeTime;
				if (color.a >= maxDirtAlpha) { color.a = maxDirtAlpha; }
				svgRender.color = color;
				yield return new WaitForEndOfFrame();
			}
		}
		#endregion

		#region cleaning progress

		/// <summary>
		/// Call this when cleaning un-collectable blot
		/// </summary>
		/// <param name="percent">The alpha amount to remove</param>
		void Cleaning(float percent)
		{
			// The early return prevents a second sparkle or a second return timer once the blot is
			// clean.
			if (isCleaned) { return; }//break if the blot is cleaned
			Color color = svgRender.color;
			color.a -= percent;
			if (color.a <= 0f)//cleaned
			{
				isCleaned = true;
				color.a = 0;
				effectManager.ShowSparkleEffect();//special effect
				// The handle is kept so that ReturnItem can cancel the timer if the save event
				// returns the blot first.
				returnInvoke = InvokeHelper.Invoke(ReturnItem, 3f);
			}

			svgRender.color = color;
		}

		IEnumerator returnInvoke;
		bool isCleaned = false;

		void ReturnItem()
		{
			LocalSceneManager.Instance.OnScenePreparingSave -= ReturnItem;
			// Cancelling here covers both routes into this method, the save event and the
			// three-second timer.
			InvokeHelper.CancelInvoke(returnInvoke);
			returnInvoke = null;
			if (parentArea != null)
			{
				// The blot is detached from its area before it goes back to the pool.
				parentArea.InterruptAction(this);
				parentArea = null;
			}
			ItemBlotPoolManager.Instance.ReturnBlot(this);
		}

		public override void Reset()
		{
			base.Reset();
			// Clearing the flag lets a reused blot be cleaned again; its alpha is set anew by
			// SetColor.
			isCleaned = false;
		}

		#endregion

	}

	#region Blot Sweep Area

	public class ItemBlotSweepArea : ActionAreaAttach
	{
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			// Only these two item ids trigger the area; every other item is rejected.
			if (item.ItemId == 10126 || item.ItemId == 10123)
			{ return true; }

			return false;
		}

		public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
		{
			// Returning false means the area never takes the item, so hovering alone drives
			// cleaning through OnItemHoveringInOwnedArea.
			return false;
		}
	}
	#endregion
}
