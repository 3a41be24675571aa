/*
 * Base for saveable placed items: it keeps a numeric item id, registers the item with the scene
 * manager on initialize, and asks each attach area to re-sort whenever the sorting controller
 * reports an update. Saving writes the id, the current location id and the transform; loading
 * reads the id back and places the item in world space with z forced to 0.
 */
using System;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemBase : SaveableObjectDynamic {
        [Space(10)]
        [ReadOnly, SerializeField]
        protected int itemId;

        public int ItemId { get { return itemId; } set { itemId = value; } }

        public override void Initialize() {
            base.Initialize();

            // We want to listen to xxx event of the controller in each sub-class indivitually, and in ItemBase class,
            // we will only "implicit-ly" listen to "explicit" xxx event hold by the SortedRendererController variable.
            sortedRendererController.OnControllerUpdated -= HandleOnSortedRendererControllerUpdated;
            // Removing the handler before adding it keeps exactly one subscription even if
            // Initialize runs more than once on the same object.
            sortedRendererController.OnControllerUpdated += HandleOnSortedRendererControllerUpdated;

            LocalSceneManager.Instance.NotifyItemActivated(this);
        }

        public override void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder) {
            base.SetSortingLayerValueAndOrder(sortingLayerValue, sortingOrder);
            // Only attach areas count, and combine-food areas are skipped. If maxSortingOrder is 5
            // after the base call and an attached object reports 8, it becomes 8; objects
            // reporting 3 leave it at 5.
            if (sortedRendererController && ownedAreas != null && ownedAreas.Count > 0) {
                for (int i = 0; i < ownedAreas.Count; i++) {
                    var area = ownedAreas[i] as ActionAreaAttach;

                    if (area != null && !(area is ActionAreaCombineFood)) {
                        for (int j = 0; j < area.PossessedObjects.Count; j++) {
                            if (maxSortingOrder < area.PossessedObjects[j].MaxSortingOrder) {
                                maxSortingOrder = area.PossessedObjects[j].MaxSortingOrder;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each attach area recomputes its own sorting here; subclasses may override this to react
        /// to their own controller events.
        /// </summary>
        protected virtual void HandleOnSortedRendererControllerUpdated() {
            for (int i = 0; i < ownedAreas.Count; i++) {
                if (ownedAreas[i] is ActionAreaAttach) {
                    var area = (ActionAreaAttach)ownedAreas[i];
                    area.UpdateAreaSorting();
                }
            }
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);

            // The cast needs data to be an ItemSaveData or a subclass of it, otherwise it throws
            // InvalidCastException.
            var itemData = (ItemSaveData)data;
            this.itemId = itemData.ItemId;

            ApplyPositionData(itemData.Position);
        }

        private void ApplyPositionData(PositionData data) {
            // Clearing the parent first makes the saved position and rotation apply in world space
            // rather than relative to a former holder.
            this.transform.parent = null;
            this.transform.position = data.position.CopyChangeZ(0);
            this.transform.rotation = data.rotation;
        }

        public override SaveData GetSaveData() {
            // Starts from a copy built from the inherited SaveData, then overwrites the id,
            // location and position with current values.
            var data = new ItemSaveData(SaveData);
            data.ItemId = itemId;
            data.LocationId = LocationTypeHelper.GetCurrentLocationId();
            data.Position = new PositionData(transform); ;
            return data;
        }

        protected virtual bool IsOwnSlot(ActionArea itemSlot) {
            return ownedAreas.Contains(itemSlot);
        }

        protected bool IsParentOf(Transform obj) {
            // IsChildOf also returns true when obj is this transform itself.
            return obj.IsChildOf(transform);
        }
    }
}
