/*
 * A slot that holds one item and, when a new item arrives, pushes the current one out. It goes
 * either into the first configured swap area that can take it, or straight down to the height of
 * backupFallingPoint. A DOTween sequence moves the displaced item, and when that tween completes,
 * OnFellDown attaches it to the recorded target area or wherever it lies. Two dictionaries keyed
 * by item track running tweens and chosen targets. Grabbing the item mid-flight cancels both, and
 * destruction or scene saving forces running tweens to finish first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using EasyEditor;

namespace DRATEREX.Town.Core
{
    public class ActionAreaSwap : ActionAreaAttachSlot
    {
        [Serializable]
        public struct SwappingAreaSetting
        {
            [Message(text = "The target area to swap item to.")]
            public ActionAreaAttach swapArea;
            [Message(text = "If no targetPositionInArea defined, item will attach on centerpoint of area.")]
            public Transform targetPositionInArea;
            [Message(text = "If useJump, item will make small jump to new area. Setting to false make it fly there normally.")]
            public bool useJump;
        }

        [Message(text = "Order of the list equals priority of targeting area.")]
        [SerializeField]
        private SwappingAreaSetting[] swappingAreas;

        [Message(text = "If no swapping area available, try to attach to any area on this position.")]
        [SerializeField]
        private Transform backupFallingPoint;
        [Message(text = "If useJump, item will make small jump. Setting to false make it fall there normally.")]
        [SerializeField]
        private bool fallingPointUseJump = true;

        /// <summary>
        /// The running displacement tween for each item. Entries are removed on completion, when
        /// the item is grabbed, or when the tween is forced to finish.
        /// </summary>
        private Dictionary<ItemDraggable,Tween> activeFallDownTweens;

        /// <summary>
        /// The area each displaced item is headed to; there is no entry when the fall found no
        /// attach area.
        /// </summary>
        private Dictionary<ItemDraggable, ActionArea> activeItemRedirections;

        protected override void OnDestroy()
        {
            // Finishing the tweens before the base teardown runs their completion, so each item is
            // attached before this area goes away.
            this.HandleCurrentFallingItems();
            base.OnDestroy();
        }

        private void OnScenePrepareSaving()
        {
            this.HandleCurrentFallingItems();
        }

        private void HandleCurrentFallingItems()
        {
            if(this.activeFallDownTweens != null)
            {
                // Killing with completion runs OnFellDown, which removes the entry; entries whose
                // tween was already killed are removed here.
                while(this.activeFallDownTweens.Values.Count > 0)
                {
                    // The keys are copied because completion callbacks remove dictionary entries
                    // during the loop.
                    List<ItemDraggable> fallingItems = new List<ItemDraggable>(this.activeFallDownTweens.Keys);
                    foreach(ItemDraggable fallingItem in fallingItems)
                    {
                        Tween tween;
                        if(this.activeFallDownTweens.TryGetValue(fallingItem, out tween))
                        {
                            tween.Kill(true);
                            this.activeFallDownTweens.Remove(fallingItem);
                        }
                    }
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.InitializeIgnoredAreaList();

            this.activeFallDownTweens = new Dictionary<ItemDraggable, Tween>();
            this.activeItemRedirections = new Dictionary<ItemDraggable, ActionArea>();

            // Unsubscribing first keeps the handler from being added twice if Initialize runs more
            // than once.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSaving;
            LocalSceneManager.Instance.OnScenePreparingSave += OnScenePrepareSaving;
        }

        /// <summary>
        /// Area types passed to the item's area lookups as ones to ignore; the list can be changed
        /// by overriding InitializeIgnoredAreaList.
        /// </summary>
        protected List<Type> ignoreList;
        protected virtual void InitializeIgnoredAreaList()
        {
            this.ignoreList = new List<Type>
            {
                typeof(ActionAreaSwap),
                typeof(ActionAreaHat),
                typeof(ActionAreaGlasses),
                typeof (ActionAreaAnimalHandSlot),
                typeof (ActionAreaWear),
                typeof (ActionAreaRejectSwapItem)
            };
        }

        public override bool IsSlotTaken()
        {
            // With a backup falling point the slot never reports itself taken, so new items are
            // accepted and the old one is pushed out. Without it, one item fills the slot.
            return this.backupFallingPoint == null && this.possessedObjects.Count > 0;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool TriggerAction (ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
        {
			if(this.CanItemTriggerArea(item))
			{
				// Only the item at index 0 is displaced, and this happens before the base attach
				// runs.
				if(this.possessedObjects.Count > 0)
				{
					ItemDraggable onTopItem = this.possessedObjects[0] as ItemDraggable;
					if(onTopItem)
					{
						RedirectCurrentItem(onTopItem);
					}
				}
				return base.TriggerAction(item, useTween, desiredPosition);
			}
			return false;
        }

        public void RedirectCurrentItem(ItemDraggable item)
        {
            this.InterruptAction(item);

            bool isTweenSwapping = false;
            SwappingAreaSetting targetSwapSetting = default(SwappingAreaSetting);

            // The loop breaks on the first accepting area, so array order is priority. Another
            // swap area accepts only if it is empty, and any other area is asked through
            // CanItemTriggerArea. If none accepts, the item falls toward backupFallingPoint.
            for(int i = 0; i < this.swappingAreas.Length; i++)
            {
                //ActionAreaSwap specific
                ActionAreaSwap asSwap = this.swappingAreas[i].swapArea as ActionAreaSwap;
                if(asSwap != null)
                {
                    isTweenSwapping = asSwap.PossessedObjects.Count == 0;
                }
                else
                {
                    isTweenSwapping = this.swappingAreas[i].swapArea.CanItemTriggerArea(item);
                }

                if(isTweenSwapping)
                {
                    targetSwapSetting = this.swappingAreas[i];
                    break;
                }
            }

            //Grab item on falling event - for canceling falling down tween
            item.OnItemDragStart += OnFallingItemGrabbed;
            // Both branches yield a sequence, and the scale-down is joined to it, so the item
            // shrinks while it moves. OnFellDown resets the scale.
            Sequence tween = isTweenSwapping ? this.TweenSwap(item, targetSwapSetting) : this.TweenFallDown(item);
            tween.Join(ItemTweener.ScaleDownItemDraggable(item));
            tween.OnComplete(delegate {  this.OnFellDown(item);});

            // A second redirect of the same item kills the older tween without completing it, so
            // only the newest tween's OnFellDown runs.
            if(this.activeFallDownTweens.ContainsKey(item))
            {
                this.activeFallDownTweens[item].Kill();
                this.activeFallDownTweens[item] = tween;
            }
            else
            {
                this.activeFallDownTweens.Add(item, tween);
            }
        }

        private Sequence TweenSwap(ItemDraggable item, SwappingAreaSetting settings)
        {
            // The item is reparented first so that the target below is computed in the swap area's
            // local space.
            item.transform.parent = settings.swapArea.transform;

            if(this.activeItemRedirections.ContainsKey(item))
            {
                this.activeItemRedirections[item] = settings.swapArea;
            }
            else
            {
                this.activeItemRedirections.Add(item, settings.swapArea);
            }
            //Do some tween to simulate swap (insert/connect)
            Vector3 targetPositionInSwapArea = item.transform.parent.InverseTransformPoint(settings.targetPositionInArea != null ? settings.targetPositionInArea.position : settings.swapArea.transform.position);
            // A relative blendable move lets the jump tween add vertical motion to the same
            // transform at the same time. Example: a move from local (0, 0, 0) to a target at (2,
            // 1, 0) shifts the item by (2, 1, 0) over 0.5 s.
            Vector3 toTargetPositionDifference = targetPositionInSwapArea - item.transform.localPosition;
            Sequence tween = DOTween.Sequence();
            tween.Join(item.transform.DOBlendableLocalMoveBy(toTargetPositionDifference, 0.5f));
            if(settings.useJump)
            {
                tween.Join(this.GetJumpTween(item));
            }
            return tween;
        }

        private Sequence TweenFallDown(ItemDraggable item)
        {
            // Keeps the item's x and z and takes only y from backupFallingPoint, so
            // backupFallingPoint must be set on this path.
            Vector3 targetPosition = item.transform.position.CopyChangeY(this.backupFallingPoint.position.y);
            ActionArea targetArea = item.GetTargetAreaAtPosition(targetPosition, this.ignoreList);
            if(targetArea != null && targetArea is ActionAreaAttach)
            {
                if(this.activeItemRedirections.ContainsKey(item))
                {
                    this.activeItemRedirections[item] = (ActionAreaAttach)targetArea;
                }
                else
                {
                    this.activeItemRedirections.Add(item, (ActionAreaAttach)targetArea);
                }
                targetArea.SortInArea(item, targetPosition);
            }
            // With no area found, the item is unparented, and OnFellDown later tries to attach it
            // where it lands.
            item.transform.parent = targetArea == null ? null : targetArea.transform;
            
            Sequence tween;
            // The jump variant uses jump power 2, a single jump and 0.5 s.
            if(this.fallingPointUseJump)
                tween = item.transform.DOJump(targetPosition, 2, 1, 0.5f);
            else
            {
                tween = DOTween.Sequence();
                tween.Join(item.transform.DOMove(targetPosition, 0.5f));
            }
            return tween;
        }

        private Sequence GetJumpTween(ItemDraggable item)
        {
            // The item moves up 3 units and back down, 0.2 s each way, for 0.4 s that runs
            // alongside the 0.5 s move.
            Vector3 jumpY = new Vector3(0f,3f, 0f);
            Sequence tween = DOTween.Sequence();
            float jumpDuration = 0.2f;
            tween.Append(item.transform.DOBlendableMoveBy(jumpY, jumpDuration));
            tween.Append(item.transform.DOBlendableMoveBy(-jumpY, jumpDuration));
            return tween;
        }

        /// <summary>
        /// A drag cancels the flight: the tween is killed without completion, so OnFellDown does
        /// not run, and the recorded target is dropped.
        /// </summary>
        private void OnFallingItemGrabbed(ItemDraggable item)
        {
            item.OnItemDragStart -= OnFallingItemGrabbed;
            if(this.activeFallDownTweens.ContainsKey(item))
            {
                this.activeFallDownTweens[item].Kill();
                this.activeFallDownTweens.Remove(item);
            }
            if(this.activeItemRedirections.ContainsKey(item))
            {
                this.activeItemRedirections.Remove(item);
            }
        }

        private void OnFellDown(ItemDraggable item)
        {
            bool success = false;
            // Redirection is skipped while the town is loading; in that case TryToAttach attaches
            // the item wherever it lies.
            if(this.activeItemRedirections.ContainsKey(item) && !TownLoader.IsLoading())
            {
                var targetArea = this.activeItemRedirections[item];
                success = targetArea.TriggerAction(item, true);
            }
            if(!success) item.TryToAttach(this.ignoreList); //When activeItemRedirections do not contain any area, try to attach it where it lies;
            // Undoes the scale-down that RedirectCurrentItem joined to the tween.
            item.transform.localScale = Vector3.one;
            item.OnItemDragStart -= OnFallingItemGrabbed;
            this.activeFallDownTweens.Remove(item);
            this.activeItemRedirections.Remove(item);
        }
    }
}
