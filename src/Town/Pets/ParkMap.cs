/*
 * A map that unfolds while an animal holds it and folds when released, swapping renderers and
 * resizing its box collider to match. While wrapped both renderers are hidden. isInHand lets
 * ToggleObject restore the right fold state when the map reappears.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class ParkMap : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer foldRender;

		[SerializeField]
		private SVGRenderer unfoldRender;

		private bool isInHand;

		private BoxCollider2D boxColloder;
		
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);

			if (!IsWrapped())
			{
				ToggleFold(false);
			}

			isInHand = true;
		}

		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();

			if (!IsWrapped())
			{
				ToggleFold(true);
			}

			isInHand = false;
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);

			if(!wrapped)
			{
				ToggleFold(true);
			}
		}

		public override void ToggleObject (ObjectState state, bool withChildren)
		{
			base.ToggleObject(state, withChildren);

			if (IsWrapped())
			{
				foldRender.enabled = false;
				unfoldRender.enabled = false;
			}
			else
			{
				// While the object is being hidden, the renderers are left as they are.
				if (state != ObjectState.InActiveAndHiding)
				{
					ToggleFold(!isInHand);
				}
			}
		}

		private void ToggleFold(bool fold)
		{
			foldRender.enabled = fold;
			unfoldRender.enabled = !fold;

			ToggleColliderSize(fold);
		}

		private void ToggleColliderSize(bool fold)
		{
			if(boxColloder == null)
			{
				boxColloder = GetComponentInChildren<BoxCollider2D>();
			}

			if(boxColloder != null)
			{
				// Folded uses a 2.1 by 1.3 box offset up by 0.65, and unfolded a 4.7 by 3.4 box
				// offset up by 1.7; each offset is half the height, so the box's bottom edge stays
				// at the pivot.
				boxColloder.size = fold ? new Vector2(2.1f, 1.3f) : new Vector2(4.7f, 3.4f);
				boxColloder.offset = fold ? new Vector2(0.0f, 0.65f) : new Vector2(0f, 1.7f);
			}
		}
	}
}
