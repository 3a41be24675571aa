/*
 * Models a draggable cake that is either locked or unlocked. The lock state decides the shape of
 * its collider and whether its piece slots are enabled. Slot states are refreshed on scene
 * initialization, on activation and on unwrapping: every slot is set active when the cake is
 * unlocked and inactive when it is locked. Attaching a piece disables the slot at that piece's
 * index, and detaching re-enables it. While the cake is locked and unwrapped, starting and ending
 * a drag raise a static event with true and false.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Adds the unlock flag to the base item fields it copies from the item's own save data.
    /// </summary>
    public class FairytaleRideBigCakeSaveData : ItemSaveData
    {
        public bool isUnlock;

        public FairytaleRideBigCakeSaveData(ItemSaveData baseData)
            : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
    
    public class FairytaleRideBigCake : ItemDraggable
    {
        /// <summary>
        /// currentCollider is reshaped at runtime; lockedCollider and unlockedCollider only provide
        /// the size and offset it copies.
        /// </summary>
        [SerializeField]
        private BoxCollider2D currentCollider;
        [SerializeField]
        private BoxCollider2D lockedCollider;
        [SerializeField]
        private BoxCollider2D unlockedCollider;
        /// <summary>
        /// Positions in this list are matched with a piece's FoodSVGIndex, so piece indexes must
        /// fall within the list's range.
        /// </summary>
        [SerializeField]
        private List<ActionArea> itemAreaList;

        private bool isUnlocked;
        /// <summary>
        /// Makes the first-run reset of the unlock flag happen once per load until Reset clears it.
        /// </summary>
        private bool isReloadData;
        
        /// <summary>
        /// Static, so one subscriber list serves every cake; it receives true on drag start and
        /// false on drag end.
        /// </summary>
        public static Action<bool> OnDragStateChange;

        public bool IsUnlocked
        {
            get
            {
                return isUnlocked;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps a repeated Initialize from registering the handler
                // twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // Only a locked, unwrapped cake announces its drags.
            if(isUnlocked || IsWrapped())
            {
                return;
            }
            if (OnDragStateChange != null)
            {
                OnDragStateChange(true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if (isUnlocked || IsWrapped())
            {
                return;
            }
            if (OnDragStateChange != null)
            {
                OnDragStateChange(false);
            }
        }

        private void OnSceneInited()
        {
            // A hidden cake leaves its slots untouched at scene start; activation refreshes them
            // later through ToggleObject.
            if(currentState == ObjectState.InActiveAndHiding)
            {
                return;
            }
            UpdateAllItemAreaState();
        }

        public override void Reset()
        {
            base.Reset();
            isReloadData = false;
        }
        
        /// <summary>
        /// Only the flag changes; the collider and slots follow at the next ApplySaveData or
        /// refresh.
        /// </summary>
        public void UnlockCake()
        {
            isUnlocked = true;
        }

        public override SaveData GetSaveData()
        {
            FairytaleRideBigCakeSaveData saveData = new FairytaleRideBigCakeSaveData(base.GetSaveData() as ItemSaveData);
            saveData.isUnlock = isUnlocked;
            return saveData; 
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // Uses an as-cast, so a different save type gives null, and reading isUnlock on it
            // throws when the cake is still locked.
            FairytaleRideBigCakeSaveData saveData = data as FairytaleRideBigCakeSaveData;
            // On the very first run the in-memory flag is cleared once so the saved value decides.
            // Otherwise unlocking is sticky: a cake already unlocked stays unlocked even if the
            // saved flag is false.
            if (TownPlayerPrefsHelper.Instance.firstRunEver && !isReloadData)
            {
                isUnlocked = false;
                isReloadData = true;
            }
            if(!isUnlocked)
            {
                isUnlocked = saveData.isUnlock;
            }
            UpdateCollider();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            // Wrapping leaves the slots as they are; only unwrapping refreshes them, because
            // UpdateItemAreaState does nothing while wrapped.
            if (!wrapped)
            {
                UpdateAllItemAreaState();
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            // Children are toggled only when entering or leaving InActiveAndHiding; for example,
            // going from Active to InActive toggles the cake alone.
            withChildren = withChildren && (currentState == ObjectState.InActiveAndHiding || state == ObjectState.InActiveAndHiding);
            base.ToggleObject(state, withChildren);
            if(state == ObjectState.Active)
            {
                UpdateAllItemAreaState();
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            FairytaleRideBigCakePiece cake = item as FairytaleRideBigCakePiece;
            // Unity's object-to-bool conversion is false both for a non-piece item and for a
            // destroyed piece.
            if (cake)
            {
                // A slot holding a piece is switched off so it accepts nothing else.
                UpdateItemAreaState(cake.FoodSVGIndex, false);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            FairytaleRideBigCakePiece cake = item as FairytaleRideBigCakePiece;
            if (cake)
            {
                // The slot is re-enabled even when the cake is locked.
                UpdateItemAreaState(cake.FoodSVGIndex, true);
            }
        }

        private void UpdateCollider()
        {
            // Size and offset are copied separately from the matching template collider.
            currentCollider.size = !isUnlocked ? lockedCollider.size : unlockedCollider.size;
            currentCollider.offset = !isUnlocked ? lockedCollider.offset : unlockedCollider.offset;
        }

        private void UpdateAllItemAreaState()
        {
            // The loop index doubles as the slot index that pieces refer to through FoodSVGIndex.
            for(int i = 0; i< itemAreaList.Count; i++)
            {
                UpdateItemAreaState(i, isUnlocked);
            }
        }

        private void UpdateItemAreaState(int index, bool isEnable)
        {
            // A wrapped cake ignores all slot changes, including those from attach and detach.
            if (IsWrapped())
            {
                return;
            }
            ActionArea currentArea = itemAreaList[index];
            ObjectState enableState = isEnable ? ObjectState.Active : ObjectState.InActive;
            currentArea.ToggleArea(enableState);
        }
    }
}
