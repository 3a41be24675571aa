/*
 * Cupcake mould used with the pet resort cake tools. FillWithFlour shows raw batter if the mould
 * is empty, setting the CanBake state. BakeTheCake hides the batter, shows the baking sprite at
 * the saved sorting order and restarts the bake animation. At frame 6 the sprite is raised by five
 * sorting layers, and on completion the callback runs and the sprite hides. The cake area reports
 * what sits in it: a cupcake, other food or another mould.
 */
using System;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class PetsResortCupcakeMoldTool : PetsResortCakeTools
    {
        [SerializeField]
        private SVGImporter.SVGRenderer noBakeCakeSVG;
		[SerializeField]
		private ActionAreaAttach cakeArea;
		[SerializeField]
		private StreetSVGAnimator bakeAnimation;

		private SVGImporter.SVGRenderer bakeCupCakeSVG;
		private int originalSortingOrder;

		public bool HaveCupCakeMold { get; private set; }
		public bool HaveCupCake { get; private set; }
		public bool IsFoodInCup { get; private set; }

        /// <summary>
        /// Batter visibility itself is the bake-ready state; SetBakeCakeState and visibility
        /// toggles change it.
        /// </summary>
        public bool CanBake { get { return noBakeCakeSVG.enabled; } }
        public ActionAreaAttach CakeArea { get { return cakeArea; } }
        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
				if (cakeArea)
				{
					cakeArea.OnItemInPosition += OnItemInPosition;
					cakeArea.OnItemDetached += OnItemDetached;
				}

				// The baked sprite renderer is looked up only in play mode.
				bakeCupCakeSVG = bakeAnimation.GetComponent<SVGImporter.SVGRenderer>();
			}
        }

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (cakeArea)
			{
				cakeArea.OnItemInPosition -= OnItemInPosition;
				cakeArea.OnItemDetached -= OnItemDetached;
			}

			// BakeCupCakeAnimation removes itself at frame 6, so this covers a mould destroyed
			// before that frame fired.
			bakeAnimation.OnFrameChange.RemoveListener(BakeCupCakeAnimation);
		}

		public override void Reset()
		{
			base.Reset();
            noBakeCakeSVG.enabled = false;
			bakeAnimation.SvgRender.enabled = false;
			// Removes every completion listener, including any bake callback still waiting.
			bakeAnimation.OnComplete.RemoveAllListeners();
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			bool canBake = CanBake;
			// Children are toggled only when the current or new state is InActiveAndHiding. For
			// example, Active to InActive with withChildren true passes false to the base.
			withChildren = withChildren && (currentState == ObjectState.InActiveAndHiding ||
							   state == ObjectState.InActiveAndHiding);
			base.ToggleObject(state, withChildren);

			// The batter visibility read before the base call is restored, and the bake sprite
			// stays hidden whatever the state.
			noBakeCakeSVG.enabled = canBake;
			bakeCupCakeSVG.enabled = false;
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
            base.OnWrapEffectToggled(wrapped, bySaveData);

			if (!wrapped)
			{
                noBakeCakeSVG.enabled = false;
				bakeCupCakeSVG.enabled = false;
			}
		}

		public void SetOriginalSortingOrder()
		{
			// Must be called before BakeTheCake, which restores this value. Without it the sprite
			// starts at the field's default of 0.
			originalSortingOrder = bakeCupCakeSVG.sortingOrder;
		}

		public void BakeTheCake(Action callBack)
		{
			if (cakeArea)
			{
				cakeArea.enabled = true;
			}

			SetBakeCakeState(false);

			// One-shot handler: it runs the callback, hides the baked sprite and clears all
			// completion listeners, this one included.
			bakeAnimation.OnComplete.AddListener(delegate (StreetSVGAnimator svgAnimation) {
				callBack.Invoke();
				bakeCupCakeSVG.enabled = false;
				svgAnimation.OnComplete.RemoveAllListeners();
			});
			bakeAnimation.OnFrameChange.AddListener(BakeCupCakeAnimation);

			// Resetting here undoes the +5 from the previous bake. For example, with an original
			// order of 10, each bake shows 10 until frame 6 and 15 after it.
			bakeCupCakeSVG.sortingOrder = originalSortingOrder;
			bakeCupCakeSVG.enabled = true;
			bakeAnimation.Restart();
		}

		private void BakeCupCakeAnimation(StreetSVGAnimator SVGAnimation, int frameIndex)
		{
			// Frames before 6 are passed over; at frame 6 the +5 applies once and the listener
			// goes.
			if(frameIndex == 6)
			{
				SVGAnimation.OnFrameChange.RemoveListener(BakeCupCakeAnimation);
				bakeCupCakeSVG.sortingOrder += 5;
			}
		}

        void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            ItemConsumable itenConsumable = item as ItemConsumable;
            if (itenConsumable != null)
            {
				// A Cupcake-type consumable marks a finished cupcake, and any other food marks
				// food in the cup. The two flags are always opposite here.
				IsFoodInCup = itenConsumable.FoodType != FoodItemTypes.Cupcake;
				HaveCupCake = !IsFoodInCup;
                // The item's input collider is turned off while it sits in the mould and turned
                // back on when it leaves.
                itenConsumable.ToggleInputCollider(false);
            }else if(item is PetsResortCupcakeMoldTool)
            {
                HaveCupCakeMold = true;
            }
        }

        void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            ItemConsumable itenConsumable = item as ItemConsumable;
			if (itenConsumable != null)
			{
                itenConsumable.ToggleInputCollider(true);

                HaveCupCake = false;
				IsFoodInCup = false;
			}
			else if (item is PetsResortCupcakeMoldTool)
			{
				HaveCupCakeMold = false;
			}
		}

        public override bool FillWithFlour(out int flourCost)
        {
            flourCost = 1;
			// Fills only an empty mould: no batter, no cupcake, no nested mould and no other food.
			// flourCost is reported as 1 even when the fill is refused.
			bool result = !CanBake && !HaveCupCake && !HaveCupCakeMold && !IsFoodInCup;

            if(result)
            {
				SetBakeCakeState(true);
			}

            return result;
        }

        private void SetBakeCakeState(bool active){
            noBakeCakeSVG.enabled = active;
        }
    }
}
