/*
 * Counts and fills the popcorn bucket's empty attach slots. Only owned areas that are
 * ActionAreaAttachSlot and hold no objects count as empty. Fill hands popcorn to those slots in
 * order, taking items off the front of the caller's list as it goes.
 */
namespace DRATEREX.Town.Cinema {
    using DRATEREX.Town.Core;
    using System.Collections.Generic;
    using UnityEngine;

    public class CinemaPopcornBucket : ItemDraggable {
        /// <summary>
        /// Owned areas of other types are skipped rather than counted.
        /// </summary>
        public int GetEmptySlotCount() {
            int count = 0;
            for (int i = 0; i < ownedAreas.Count; i++) {
                ActionAreaAttachSlot slot = ownedAreas[i] as ActionAreaAttachSlot;
                if (slot != null && slot.PossessedObjects.Count == 0) {
                    count ++;
                }
            }
            return count;
        }

        /// <summary>
        /// The caller's list is changed: each placed popcorn is removed, so what is left afterwards
        /// did not fit, e.g. 5 popcorns and 3 empty slots leave 2 in the list.
        /// </summary>
        public void Fill(List<ItemDraggable> popcorns) {
            for (int i = 0; i < ownedAreas.Count; i++) {
                if (popcorns.Count == 0) {
                    break;
                }

                ActionAreaAttachSlot slot = ownedAreas[i] as ActionAreaAttachSlot;
                if (slot != null && slot.PossessedObjects.Count == 0) {
                    // Forcing the action places the popcorn without a drag, and the slot is no
                    // longer empty for later checks.
                    slot.ForceTriggerAction(popcorns[0]);
                    popcorns.RemoveAt(0);
                }
            }
        }
    }
}
