/*
 * Vending machine area that holds items at fixed slot points and drops them one at a time.
 * Accepted items are laid out by their index on positionPoints and turned inactive; DropItem
 * tweens the first held item to exitPoint, reactivates it and, if the target area accepts it,
 * releases it here and triggers the target area with it. isTweening blocks a second drop while one
 * is moving.
 */
using DG.Tweening;
using System;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkVendingMachineArea : ActionAreaAttach
    {
        [SerializeField]
        float duration;
        [SerializeField]
        ActionAreaAttach targetActionArea;
        [SerializeField]
        Transform exitPoint;
        [SerializeField]
        Transform[] positionPoints;
        [SerializeField]
        EffectController cloudEffect;

        bool isTweening;

        public override void Initialize()
        {
            base.Initialize();
            LocalSceneManager.Instance.OnSceneInitialized += ArrangItems;
        }

        void ArrangItems()
        {
            // Item i goes to positionPoints[i]; TriggerAction refuses items once the count reaches
            // positionPoints.Length, which keeps i in range for items added through it.
            for (int i = 0; i < possessedObjects.Count; ++i)
            {
                ItemDraggable draggable = possessedObjects[i] as ItemDraggable;
                draggable.transform.position = positionPoints[i].position;
            }
        }

        public void DropItem()
        {
            if (isTweening || PossessedObjects.Count < 1)
            {
                return;
            }

            LocalSceneManager.Instance.SoundPlayer.Play("VendingMachine", transform);
            if (cloudEffect != null)
            {
                // The cloud effect is set to run 0.2 seconds shorter than the drop tween.
                cloudEffect.Play(duration - 0.2f);
            }

            isTweening = true;
            ItemDraggable itemDraggable = possessedObjects[0] as ItemDraggable;
            itemDraggable.transform.DOMove(exitPoint.position, duration).OnComplete(() =>
            {
                isTweening = false;

                itemDraggable.ToggleObject(ObjectState.Active);
                // If the target refuses the item, it stays held here as index 0, active at the
                // exit point, and the next DropItem picks it again.
                if (targetActionArea.CanItemTriggerArea(itemDraggable))
                {
                    InterruptAction(itemDraggable);
                    targetActionArea.TriggerAction(itemDraggable);
                }
            });
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, System.Nullable<Vector2> desiredPosition = null)
        {
            // With four position points, a fifth item is refused here before the base logic runs.
            if (possessedObjects.Count >= positionPoints.Length)
            {
                return false;
            }

            return base.TriggerAction(item, useTween, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            ArrangItems();
            // Held items stay inactive until DropItem reactivates them.
            itemDraggable.ToggleObject(ObjectState.InActive);
        }
    }
}
