/*
 * A draggable book whose picture depends on its configured type and on whether an animal is
 * holding it. Attaching it to or detaching it from an animal's hand flips the in-hand flag, swaps
 * the SVG from BookManager, resizes the colliders to match, and plays a sound. The book type is
 * saved and restored along with the item's save data.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
	public class ItemBook : ItemDraggable
	{
		bool isInHand = false;

		[SerializeField]
		BookItemTypes bookType;

		[SerializeField]
		SVGImporter.SVGRenderer visual;

		public void OnValidate()
		{
			// OnValidate runs in the editor as well; the visual is refreshed only if the
			// BookManager asset loads.
			if (BookManager.Instance != null) { UpdateVisual(); }
		}

		public override void Reset()
		{
			base.Reset();

			isInHand = false;
		}

		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);

			isInHand = true;

			UpdateVisual();
			PlayOpenCloseSound(true);
		}

		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();

			isInHand = false;

			UpdateVisual();
			PlayOpenCloseSound(false);
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			// The cast requires data produced by a book's GetSaveData; any other SaveData type
			// throws.
			BookSaveData bookSaveData = (BookSaveData)data;
			this.bookType = bookSaveData.bookType;
			UpdateVisual();
		}

		public override SaveData GetSaveData()
		{
			BookSaveData data = new BookSaveData((ItemSaveData)base.GetSaveData());
			data.bookType = bookType;
			return data;
		}

		void UpdateVisual()
		{
			BookManager.BookItemData bookData = BookManager.GetBookItemData(bookType);

			SVGImporter.SVGAsset svgAsset = null;

			svgAsset = isInHand ? bookData.svgInHand : bookData.svgNormal;


			// A type missing from BookManager yields null SVGs, which leaves the visual and
			// colliders unchanged.
			if (svgAsset != null)
			{
				visual.vectorGraphics = svgAsset;
				foreach (ActionArea area in ownedAreas)
				{
					BoxCollider2D col = area.GetComponent<BoxCollider2D>();
					if (col != null)
					{
						col.size = svgAsset.bounds.size;
						// Offsetting by half the height puts the collider's bottom edge at the
						// pivot. For example, a height of 2 gives an offset of 1, so the collider
						// spans 0 to 2.
						col.offset = new Vector2(0, svgAsset.bounds.size.y / 2);
					}
				}

				BoxCollider2D itemCol = GetComponent<BoxCollider2D>();
				if (itemCol != null)
				{
					itemCol.size = svgAsset.bounds.size;
					itemCol.offset = new Vector2(0, svgAsset.bounds.size.y / 2);
				}
			}
		}

		void PlayOpenCloseSound(bool isOpen)
		{
			// No sound plays while the item is wrapped or the town is loading, so a book restored
			// into a hand during load stays silent.
			if (transform == null || IsWrapped() || TownLoader.IsLoading()) { return; }

			// The newspaper and the magazines use a single sound for both opening and closing.
			if (bookType == BookItemTypes.Newspaper01)
			{
				ItemSoundManager.Instance.PlayCustomItemSound("Newspaper", transform, true);
			}
			else if (bookType == BookItemTypes.Magazine01 ||
			   bookType == BookItemTypes.Magazine02 ||
				bookType == BookItemTypes.Magazine03)
			{
				ItemSoundManager.Instance.PlayCustomItemSound("Magazine", transform, true);
			}
			else
			{
				ItemSoundManager.Instance.PlayCustomItemSound(isOpen ? "BookOpen" : "BookClose", transform, true);
			}
		}
	}
}
