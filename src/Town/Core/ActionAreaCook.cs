/*
 * Cooking surface that accepts items only if they and everything nested in them can cook. Placed
 * items start their cooking effect while canCook is on, and one shared sound plays while cooking
 * items are present. ToggleCanCook switches the effect on every attached item, nested ones
 * included, and stops the sound when cooking is turned off.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaCook : ActionAreaAttach
    {
        [SerializeField]
        private bool canCook = false;

        /// <summary>
        /// Id of the cooking sound that is playing, or null when none is; it keeps a second sound
        /// from starting.
        /// </summary>
        private int? soundID;


        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !ContainsNonCookables(item) && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected bool ContainsNonCookables(ItemDraggable parent)
        {
            // The recursion walks every saveable area of the item and its children, so one
            // non-cookable nested item rejects the whole stack.
            if (!parent.CanCook)
                return true;
            foreach (var i in parent.GetSaveableAreas())
            {
                foreach (var po in i.PossessedObjects)
                {
                    if (po is ItemDraggable child && ContainsNonCookables(child))
                        return true;
                }
            }
            return false;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            ToggleCookingOnItem(itemDraggable, false);
            // The sound stops only once the area is empty, so removing one of several items keeps
            // it playing.
            TryStopCookingSound();
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // Positioned items take the current canCook value, so they start cooking only if the
            // area is already on.
            ToggleCookingOnItem(itemDraggable, canCook);
            TryPlayCookingSound();
        }

        public virtual void ToggleCanCook(bool canCook)
        {
            this.canCook = canCook;
            ToggleCookingAttachedItems(this.canCook);
            // Turning cooking off stops the sound even while items remain.
            if (!this.canCook)
                TryStopCookingSound(true);
        }

        private void ToggleCookingAttachedItems(bool canCook)
        {
            foreach (ItemDraggable item in this.possessedObjects)
            {
                ToggleCookingOnItem(item, canCook);
            }
        }

        protected virtual void ToggleCookingOnItem(ItemDraggable item, bool canCook)
        {
            if (item != null)
            {
                if (item.EffectManager != null)
                {
                    if (canCook)
                    {
                        item.EffectManager.StartCookingEffect(true);
                    }
                    else
                    {
                        item.EffectManager.StopCookingEffect();
                    }
                }
                ToggleCookingAttachedItemChildren(item, canCook);
            }
        }

        protected virtual void ToggleCookingAttachedItemChildren(ItemDraggable item, bool canCook)
        {
            foreach (var area in item.GetSaveableAreas())
            {
                foreach (var i in area.PossessedObjects)
                {
                    // Every possessed object in a nested area is cast to ItemDraggable and handled
                    // recursively, so effects reach items stacked on other items.
                    ToggleCookingOnItem((ItemDraggable)i, canCook);
                }
            }
        }

        protected virtual void TryPlayCookingSound()
        {
            if(canCook && soundID == null)
                soundID = LocalSceneManager.Instance.SoundPlayer.Play("BBQ", transform);
        }

        private void TryStopCookingSound(bool force = false)
        {
            if(soundID != null)
            {
                if(possessedObjects.Count == 0 || force)
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value, -1f);
                    soundID = null;
                }
            }
        }
    }
}
