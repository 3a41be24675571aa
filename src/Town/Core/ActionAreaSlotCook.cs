/*
 * A slot that switches cooking effects and sounds on and off for attached items, recursing through
 * the items attached to those items. An item is refused if it, or anything nested in it, cannot
 * cook. ToggleCanCook is the switch: it updates canCook, starts or stops effects on each attached
 * item, and plays either the boil sound or the configured cooking sound. Positioning an item
 * applies the current canCook state to it, and interrupting its action stops its cooking.
 */
using UnityEngine;
namespace DRATEREX.Town.Core
{
    public class ActionAreaSlotCook : ActionAreaAttachSlot
    {
        [SerializeField]
        private bool canCook;

        [SerializeField]
        private string cookingSound;

        /// <summary>
        /// Sound handle returned by SoundPlayer.Play; -1 means no cooking sound is playing.
        /// </summary>
        private int cookingSoundID = -1;

        /// <summary>
        /// Handle of the boil sound, null while it is not playing, which keeps it from being
        /// started twice.
        /// </summary>
        private int? boilSoundID;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !this.ContainsNonCookables(item) && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// Depth-first recursive check over each saveable area of the item and every item inside
        /// those areas. Possessed objects that are not ItemDraggable are skipped.
        /// </summary>
        private bool ContainsNonCookables(ItemDraggable parent)
        {
            if (!parent.CanCook)
            {
                return true;
            }
            foreach (ActionAreaAttach saveableArea in parent.GetSaveableAreas())
            {
                foreach (SaveableObject possessedObject in saveableArea.PossessedObjects)
                {
                    ItemDraggable childItem = possessedObject as ItemDraggable;
                    if (childItem != null && this.ContainsNonCookables(childItem))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            this.ToggleCookingOnItem(itemDraggable, canCook: false);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            this.ToggleCookingOnItem(itemDraggable, canCook, showSteamAfterCook: false);
        }

        public void ToggleCanCook(bool canCook)
        {
            // If any attached item holds something that cannot cook, the whole call returns early
            // and leaves canCook and the sounds unchanged.
            foreach (SaveableObject possessedObject in base.possessedObjects)
            {
                if (this.ContainsNonCookables(possessedObject as ItemDraggable))
                {
                    return;
                }
            }
            this.canCook = canCook;
            this.ToggleCookingAttachedItems(this.canCook);
            // A boil pot gets only the boil sound. Otherwise the configured cooking sound is
            // played and its handle is kept so it can be stopped later.
            if (canCook)
            {
                if (this.IsBoilPot())
                {
                    this.TogglePotBoilSound(true);
                }
                else
                {
                    this.cookingSoundID = LocalSceneManager.Instance.SoundPlayer.Play(this.cookingSound, transform);
                }
            }
            else
            {
                if (this.cookingSoundID != -1)
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(this.cookingSoundID);
                    this.cookingSoundID = -1;
                }
                this.TogglePotBoilSound(false);
            }
        }

        private void TogglePotBoilSound(bool on)
        {
            if (on)
            {
                // Requires canCook to be set already, which is why ToggleCanCook assigns it before
                // reaching this point.
                if (this.canCook && !this.boilSoundID.HasValue && this.IsBoilPot())
                {
                    this.boilSoundID = LocalSceneManager.Instance.SoundPlayer.Play("CookingFirePotBoil", transform);
                }
            }
            else if (this.boilSoundID.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(this.boilSoundID.Value);
                this.boilSoundID = null;
            }
        }

        private bool IsBoilPot()
        {
            // Decided only by whether the first possessed item's ItemId matches a fixed id.
            return base.possessedObjects.Count > 0 && (base.possessedObjects[0] as ItemDraggable).ItemId == 10307;
        }

        private void ToggleCookingAttachedItems(bool canCook)
        {
            foreach (SaveableObject possessedObject in base.possessedObjects)
            {
                this.ToggleCookingOnItem((ItemDraggable)(object)possessedObject, canCook, true);
            }
        }

        private void ToggleCookingOnItem(ItemDraggable item, bool canCook, bool showSteamAfterCook = false)
        {
            if (this.ContainsNonCookables(item))
            {
                return;
            }
            // Called for every item visited, nested children included; TogglePotBoilSound itself
            // guards against a double start.
            this.TogglePotBoilSound(canCook);
            if (!(item == null))
            {
                if (item.EffectManager != null)
                {
                    if (canCook)
                    {
                        // The flag passed is true for anything that is not a boil pot.
                        item.EffectManager.StartCookingEffect(!this.IsBoilPot());
                    }
                    else
                    {
                        item.EffectManager.StopCookingEffect();
                        if (showSteamAfterCook)
                        {
                            // The three-second steam is shown only when ToggleCanCook switches
                            // cooking off on directly attached items; nested children,
                            // interruptions and positioning get no steam.
                            item.EffectManager.StartSteamingEffect(3f);
                        }
                    }
                }
                this.ToggleCookingAttachedItemChildren(item, canCook);
            }
        }

        private void ToggleCookingAttachedItemChildren(ItemDraggable item, bool canCook)
        {
            foreach (ActionAreaAttach saveableArea in item.GetSaveableAreas())
            {
                foreach (SaveableObject possessedObject in saveableArea.PossessedObjects)
                {
                    this.ToggleCookingOnItem((ItemDraggable)(object)possessedObject, canCook);
                }
            }
        }

    }
}
