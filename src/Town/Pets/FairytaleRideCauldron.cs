/*
 * Gives the cauldron's bubble animations random sizes at initialization and, in play mode, follows
 * the spell book's open state. While the book is open the attach area is switched off and made
 * inactive, and closing the book turns it back on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideCauldron : SaveableObjectStatic
	{
		[SerializeField]
		private StreetSVGAnimator[] bubblesAnimation;

		[SerializeField]
		private FairytaleRideCauldronArea attachArea;

		[SerializeField]
		private FairytaleRideSpellBook spellBook;

		public override void Initialize()
		{
			base.Initialize();
			for (int i = 0; i < this.bubblesAnimation.Length; i++)
			{
				// Each bubble gets a uniform random scale from 0.5 to 1, so 0.75 draws it at
				// three-quarter size.
				this.bubblesAnimation[i].transform.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1f);
			}
			if(Application.isPlaying)
			{		
				this.spellBook.OnBookStateChange.AddListener(this.OnBookStateChange);
			}
		}

		private void OnDestroy()
		{
			this.spellBook.OnBookStateChange.RemoveListener(this.OnBookStateChange);
		}

		private void OnBookStateChange(bool isOpen)
		{
			this.attachArea.SetActiveArea(!isOpen);
			this.attachArea.ToggleArea(isOpen ? ObjectState.InActive : ObjectState.Active, false);
		}
	}
}
