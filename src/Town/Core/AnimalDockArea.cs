/*
 * Lays out the dock's animals in one row, centred and six units apart, and raises or lowers them
 * as the dock opens and closes. A dropped animal is inserted among the others by its world x, and
 * the rest slide to open or close the gap. Animals flagged hidden go to a separate list and are
 * parked far below the dock. The layout takes effect only after the scene is initialized, and
 * MoveAnimals staggers vertical tweens outward from the centre. Each animal's row index is saved
 * so that a forced re-placement can restore the order.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using Prime31;
using UnityEngine;
using UnityEngine.Analytics;

namespace DRATEREX.Town.Core
{
	public class AnimalDockArea : ActionAreaAttach
	{
		/// <summary>
		/// Local y of the row while the dock is closed.
		/// </summary>
		private const float animalHidePosY = -8f;
	    /// <summary>
	    /// Extra height given to child animals.
	    /// </summary>
	    private const float childAnimalOffset = 0.7f;
	    [SerializeField]private Transform itemParent;
		private const float animalWidth = 6f;
		
		private bool isInitialized;
	    private bool isDestorying;
		
		protected List<ItemDraggable> animalList;
		/// <summary>
		/// Current baseline y of the row: 0 when open and -8 when closed; new placements use it.
		/// </summary>
		protected float animalHideOffsetY;
	    /// <summary>
	    /// Animals with IsHidden are kept out of animalList, so they take no slot and add no width.
	    /// </summary>
	    protected List<Animal> hiddenAnimalList;

		private readonly Vector3 ANIMAL_HIDE_POSITION = new Vector3(0f, -20f, 0f);

		private List<Tweener> animalTweenList = new List<Tweener>();

		public List<ItemDraggable> AnimalList { get { return animalList; } }
        /// <summary>
        /// Six units per visible animal, so five animals give 30; AnimalDock compares this with the
        /// camera width to decide whether the row scrolls.
        /// </summary>
        public float AreaWidth { get { return animalWidth * animalList.Count; } }

		public override void Initialize()
		{
			base.Initialize();

			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			animalList = new List<ItemDraggable>(50);
			hiddenAnimalList = new List<Animal>();
		}

		protected override void OnDestroy()
		{
			// Set first so that ResetAnimalPosition returns early during teardown.
			isDestorying = true;
			
			foreach (var possessedObject in PossessedObjects)
			{
				var animal = possessedObject as Animal;
				if (animal != null)
				{
					// Reactivates each owned animal and stops its tweens before the area goes
					// away.
					animal.ToggleObject(ObjectState.Active);
					animal.transform.DOKill();
				}
			}

			foreach (var animalTween in animalTweenList)
			{
				TryToKillTween(animalTween);
			}
			
			base.OnDestroy();
		}

		private void TryToKillTween(Tweener tweener)
		{
			if (tweener != null)
			{
				tweener.Kill();
			}
		}
			
        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition)
        {
            bool result = base.ForceTriggerAction(item, desiredPosition);
            if (result)
            {
                // A forced placement restores the saved row order and snaps positions without a
                // tween.
                ApplySavedPositionOrder();
            }
            return result;
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = default(Vector2?))
        {
            var tranform = itemDraggable.transform;
            tranform.SetParent(itemParent);
            tranform.localRotation = Quaternion.identity;
            // Inserts first so that the target is computed from the updated count.
            int insertIndex = InsertAnimal(itemDraggable);
            var targetPosition = GetTargetPosition(itemDraggable, insertIndex);
            if (useTween)
            {
                // The animal stays inactive during its 0.5 move and is reactivated when it lands,
                // while the other animals slide aside in parallel.
                itemDraggable.ToggleObject(ObjectState.InActive);
                tranform.DOLocalMove(targetPosition, 0.5f).OnComplete(()=>
                {
                    OnItemPositioned(itemDraggable);
                    itemDraggable.ToggleObject(ObjectState.Active);
                });
                ResetAnimalPosition(itemDraggable, useTween);
            }
            else
            {
                tranform.localPosition = targetPosition;
                OnItemPositioned(itemDraggable);
            }

            // Draws the animal on the Dock sorting layer with order 1.
            itemDraggable.SetSortingLayerValueAndOrder(SortingLayer.GetLayerValueFromName("Dock"), 1);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            // Removes the AnimalDockable that was added when the item was placed.
            var animalDockable = itemDraggable.GetComponent<AnimalDockable>();
            if (animalDockable != null)
            {
                Destroy(animalDockable);
            }
            itemDraggable.transform.DOKill();
            Animal animal = itemDraggable as Animal;
            if (animal != null && animal.IsHidden)
            {
                hiddenAnimalList.Remove(animal);
            }
            else
            {
                animalList.Remove(itemDraggable);
            }
            // Slides the remaining animals to close the gap.
            ResetAnimalPosition(null, true);
        }

        public void SaveAnimalDockPosition()
        {
            if (animalList == null)
            {
                return;
            }
            // Each entry is cast to Animal and given its row index, so every entry must be an
            // Animal.
            for (int i = 0; i < animalList.Count; i++)
            {
                (animalList[i] as Animal).LastDockPosition = i;
            }
        }

        private void ApplySavedPositionOrder()
        {
            animalList.Sort(SortBySavedOrder);
            ResetAnimalPosition(null, false);
        }

        /// <summary>
        /// Sorts ascending by saved lastDockPosition; equal indexes compare as 0.
        /// </summary>
        private int SortBySavedOrder(ItemDraggable a, ItemDraggable b)
        {
            int aOrder = ((AnimalSaveData)a.SaveData).lastDockPosition;
            int bOrder = ((AnimalSaveData) b.SaveData).lastDockPosition;

            if (aOrder > bOrder)
            {
                return 1;
            }
            if (aOrder < bOrder)
            {
                return -1;
            }
            return 0;
        }

        private int InsertAnimal(ItemDraggable itemDraggable)
        {
            // Returns -1 for hidden animals and outside play mode; GetTargetPosition then sends
            // the item to ANIMAL_HIDE_POSITION.
            int insertIndex = -1;
            if (Application.isPlaying)
            {
                Animal animal = itemDraggable as Animal;
                if(animal != null && animal.IsHidden)
                {
                    hiddenAnimalList.Add(animal);
                }
                else
                {
                    for (int i = 0; i < animalList.Count; i++)
                    {
                        // Inserts before the first animal further right. Example: with animals at
                        // x -6, 0 and 6, a drop at x 2 gives index 2, and a drop to the right of
                        // all of them appends.
                        if (animalList[i].transform.position.x > itemDraggable.transform.position.x)
                        {
                            animalList.Insert(i, itemDraggable);
                            insertIndex = i;
                            break;
                        }
                    }

                    if (insertIndex == -1)
                    {

                        insertIndex = animalList.Count;
                        animalList.Add(itemDraggable);
                    }
                }
            }
			return insertIndex;
        }

        protected void ResetAnimalPosition(ItemDraggable itemDraggable, bool useTween, float duration = 0.5f)
        {
            // Nothing moves before scene initialization or during teardown.
            if (!isInitialized || isDestorying)
            {
                return;
            }
            for (int i = 0; i < animalList.Count; i++)
            {
                if (animalList[i] != itemDraggable)
                {
                    // Finishes any running tween first, so the new x target starts from a settled
                    // position; only x changes and y is kept.
                    animalList[i].transform.DOComplete(true);
                    var targetPosition = GetTargetPosition(animalList[i], i);
                    if (useTween)
                    {
                        animalList[i].transform.DOLocalMoveX(targetPosition.x, duration);
                    }
                    else
                    {
                        Vector3 localPosition = animalList[i].transform.localPosition;
                        localPosition.x = targetPosition.x;
                        animalList[i].transform.localPosition = localPosition;
                    }
                }
            }
        }

        private Vector3 GetTargetPosition(ItemDraggable itemDraggable, int animalIndex)
        {
            var position = Vector3.zero;
            if (animalIndex != -1)
            {
                position.y = animalHideOffsetY + ((itemDraggable as Animal).AnimalVisual.IsChild ? childAnimalOffset : 0f);
                // Centres the row on x 0. Four animals: centre 2, so indexes 0 to 3 get -9, -3, 3
                // and 9. Three animals: centre 1, giving -6, 0 and 6.
                if (animalList.Count%2 == 0)
                {
                    int center = animalList.Count/2;
                    position.x = animalWidth*(animalIndex - center + 0.5f);
                }
                else
                {
                    int center = (animalList.Count-1)/2;
                    position.x = animalWidth*(animalIndex - center);
                }
            }
            else
            {
                position = ANIMAL_HIDE_POSITION;
            }
            return position;
        }

        public void MoveAnimals(bool isOpen)
        {
            // targetY is where the row goes; animalHideOffsetY is set to the same value so later
            // placements land at the new height.
            float targetY = isOpen ? 0f : animalHidePosY;
            animalHideOffsetY = isOpen ? 0f : animalHidePosY;
            float hideOffsetY = isOpen ? animalHidePosY : 0f;

            int animalCount = animalList.Count;
            float centerIndex = animalCount/2f;
            float risingHalfDuring = AnimalDock.RisingDuring/2f;
            for (int i = 0; i < animalCount; i++)
            {
                var item = animalList[i];
                var dockable = item.GetComponent<AnimalDockable>();
                if (dockable != null)
                {
                    // Ends any touch on the animal before it moves.
                    dockable.OnTouchFinished();
                }
                item.transform.DOComplete(true);
                // Animals are inactive while moving; on opening, each is reactivated when its
                // tween ends, and on closing they stay inactive.
                item.ToggleObject(ObjectState.InActive);
                // Each duration is floor(|i - count/2|) * 0.1 plus half the rise time (0.35). With
                // five animals, indexes 2 and 3 take 0.35, indexes 1 and 4 take 0.45, and index 0
                // takes 0.55.
                int timeIndex = Mathf.FloorToInt(Mathf.Abs(i - centerIndex));
                float offsetY = (item as Animal).AnimalVisual.IsChild ? childAnimalOffset : 0f;
                var curPosition = item.transform.localPosition.CopyChangeY(hideOffsetY);
                var tweener = item.transform.DOLocalMoveY(targetY + offsetY, timeIndex*0.1f + risingHalfDuring);
                animalTweenList.Add(tweener);
                if (isOpen)
                {
                    tweener.OnComplete(() =>
                    {
                        OnAnimalMovedOver(tweener, item);
                    });
                }
			}
		}

        private void OnAnimalMovedOver(Tweener tween, ItemDraggable item)
        {
            animalTweenList.Remove(tween);
            item.ToggleObject(ObjectState.Active);
        }

		private void OnSceneInitialized()
		{
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			// From here on, ResetAnimalPosition acts; visible animals start at the closed height
			// and hidden ones at the hide position.
			isInitialized = true;

			for (int i = 0; i < animalList.Count; i++)
			{
				animalList[i].transform.localPosition = animalList[i].transform.localPosition.CopyChangeY(animalHidePosY);
			}

			for (int i = 0; i < hiddenAnimalList.Count; i++)
			{
				hiddenAnimalList[i].transform.localPosition = ANIMAL_HIDE_POSITION;
			}
		}
	}
}
