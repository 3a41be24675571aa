using UnityEngine;
using DG.Tweening;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
	/// <summary>
	/// The magic mirror beside the throne: its face fades in while a pet sits on the throne and
	/// fades out when the pet leaves.
	/// </summary>
	public class FairytaleRideMagicMirror : MonoBehaviour
	{
		[SerializeField]
		private SVGRenderer faceRenderer;

		[SerializeField]
		private float fadeTime = 0.5f;

		private bool isShowingFace;

		private Tweener fadeTween;

		private void Awake()
		{
			// The face starts hidden until a pet sits on the throne.
			SetFaceAlpha(0f);
		}

		public void ShowFace()
		{
			this.isShowingFace = true;
			FadeFace(1f);
		}

		public void HideFace()
		{
			this.isShowingFace = false;
			FadeFace(0f);
		}

		private void FadeFace(float alpha)
		{
			if (this.fadeTween != null && this.fadeTween.IsActive())
			{
				this.fadeTween.Kill();
			}
			this.faceRenderer.enabled = true;
			this.fadeTween = DOTween.ToAlpha(() => this.faceRenderer.color, x => this.faceRenderer.color = x, alpha, this.fadeTime).SetEase(Ease.Linear).OnComplete(OnFadeComplete);
		}

		private void OnFadeComplete()
		{
			// A hidden face is switched off so it is not drawn at all.
			this.faceRenderer.enabled = this.isShowingFace;
		}

		private void SetFaceAlpha(float alpha)
		{
			if (this.faceRenderer == null)
			{
				return;
			}
			Color color = this.faceRenderer.color;
			color.a = alpha;
			this.faceRenderer.color = color;
			this.faceRenderer.enabled = alpha > 0f;
		}
	}
}
