/*
 * Sways two groups of trees around the Z axis with endless back-and-forth rotations. Each tree
 * gets its own random direction, amplitude, duration and delay, so the trees move out of step. The
 * two groups use different base angles. Every tween is kept in a list and killed when the object
 * is destroyed.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town
{
	public class TreeAnimation : MonoBehaviour
	{
		[SerializeField] private Transform[] trees;
		[SerializeField] private Transform[] highTrees;
		[SerializeField] private float treeRotation = 5f;
		[SerializeField] private float highTreeRotation = 2f;

		private List<Tween> activeTweeners = new List<Tween>();

		private void OnDestroy()
		{
			for (int i = 0; i < activeTweeners.Count; i++)
			{
				activeTweeners[i].Kill();
			}
		}

		public void PlayIdleAnimation()
		{
			for (int i = 0; i < trees.Length; i++)
			{
				StartWaveTween(trees[i], treeRotation);
			}
			
			for (int i = 0; i < highTrees.Length; i++)
			{
				StartWaveTween(highTrees[i], highTreeRotation);
			}
		}

		private void StartWaveTween(Transform model, float rotation)
		{
			// A coin flip picks which side the swing starts from.
			float direction = UnityEngine.Random.Range(0f, 1f) > 0.5f ? 1f : -1f;
			
			// Amplitude is 80% to 120% of the base angle; for example, with a base of 5 and
			// direction -1, the result lies between -6 and -4 degrees.
			var targetRotation = direction * rotation * UnityEngine.Random.Range(0.8f, 1.2f);
            var duration = UnityEngine.Random.Range(3f, 4f);
			var randStart = UnityEngine.Random.Range(0f, 0.5f);

			// The tree is snapped to one extreme and rotated to the opposite one, so a full swing
			// covers twice the amplitude.
			model.transform.eulerAngles = new Vector3(0f, 0f, targetRotation);
			// The random delay of up to 0.5 seconds offsets each tree's start; Yoyo with -1 loops
			// swings it back and forth forever.
			var tween = model.DORotate(new Vector3(0f, 0f,-targetRotation), duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(randStart);
			activeTweeners.Add(tween);
		}
		
	}
}
