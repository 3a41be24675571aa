/*
 * Egg that holds a pet area and an egg-top area. It is open when the top area holds nothing and
 * closed otherwise. Tapping a closed, unwrapped egg plays a looping sound, activates both areas
 * and pushes any top out to attach somewhere other than a combine slot. The combine slot calls
 * CloseTheEgg when a matching top lands. Wrapping, or hiding the egg, hides both areas. Unwrapping
 * or reactivating sets them from whether a top is present.
 */
using DRATEREX.Town.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundEggItem : ItemDraggable,IAreaColliderBlocker
    {
        [SerializeField]
        private PetEggTypeEnum petEggType;

        [SerializeField]
        private ActionAreaAttach petArea = null;

        [SerializeField]
        private ActionAreaAttach eggTopArea = null;

        private PetEggStateEnum petEggState;

        /// <summary>
        /// When true, ToggleObject also sets the child areas; Initialize and Reset turn it on, and
        /// ForceToSetAreaColliderState can turn it off.
        /// </summary>
        private bool bForceDisplayAreaState = false;

        [SerializeField]
        private string soundName = "Item_Egg";

        /// <summary>
        /// Area types that the removed top may not attach to when the egg opens, so it does not
        /// drop straight back into the combine slot.
        /// </summary>
        private List<Type> ignoreArea = new List<Type>() { typeof(MallPlayGroundCombineEggArea) };

        /// <summary>
        /// Handle of the looping egg sound; -1 means none has been started yet.
        /// </summary>
        private int soundId = -1;

        public PetEggTypeEnum PetEggType
        {
            get
            {
                return petEggType;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            bForceDisplayAreaState = true;
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            // Children are passed as false so that the two areas are set here rather than by the
            // base call.
            base.ToggleObject(state, false);

            if (bForceDisplayAreaState)
            {
                // 物件未被包裝，即可操作功能
                if (IsWrapped() == false && state != ObjectState.InActiveAndHiding)
                {
                    // The areas are active only when the egg itself is made Active and no top is
                    // present; otherwise ToggleInventory closes them.
                    ToggleInventory(state == ObjectState.Active && CheckOpenEggState() == true);
                }
                // 其他則將內部功能都關閉
                else
                {
                    petArea.ToggleArea(ObjectState.InActiveAndHiding, true);
                    eggTopArea.ToggleArea(ObjectState.InActiveAndHiding, true);
                }
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, false);

            if (wrapped == false)
            {
                ToggleInventory(CheckOpenEggState());
            }
            else
            {
                petArea.ToggleArea(ObjectState.InActiveAndHiding, true);
                eggTopArea.ToggleArea(ObjectState.InActiveAndHiding, true);
            }
        }

        protected override void OnItemTap()
        {
            // Opening runs before the base tap handling.
            if (petEggState == PetEggStateEnum.Close && IsWrapped() == false)
            {
                OpenTheEgg();
            }

            base.OnItemTap();
        }

        public void CloseTheEgg()
        {
            ToggleInventory(false);
        }

        public void OpenTheEgg()
        {
            // Stops the previous loop so that repeated opening does not stack sounds.
            if (soundId>=0)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }
            soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
            ToggleInventory(true);
            // Only the first possessed object is pushed off the top area.
            if (eggTopArea.PossessedObjects.Count > 0)
            {
                ItemDraggable item = eggTopArea.PossessedObjects[0] as ItemDraggable;
                eggTopArea.InterruptAction(item);
                item.TryToAttach(ignoreArea);
            }
        }

        public override void Reset()
        {
            base.Reset();
            bForceDisplayAreaState = true;
        }

        public void ForceToSetAreaColliderState(bool bDisplayState)
        {
            bForceDisplayAreaState = bDisplayState;
        }

        /// <summary>
        /// 切換限定資料
        /// </summary>
        /// <param name="enabled"></param>
        private void ToggleInventory(bool enabled)
        {

            // 開啟狀態
            if (enabled)
            {
                petArea.ToggleArea(ObjectState.Active, true);
                eggTopArea.ToggleArea(ObjectState.Active, true);
                petEggState = PetEggStateEnum.Open;
            }
            // 關閉狀態
            else
            {
                // For a closed egg, the pet area is hidden when a top is present and stays visible
                // but inactive when none is. The top area is hidden only when wrapped. Example:
                // unwrapped egg with a top gives petArea InActiveAndHiding and eggTopArea
                // InActive.
                petArea.ToggleArea(CheckOpenEggState() ? ObjectState.InActive : ObjectState.InActiveAndHiding, true);
                eggTopArea.ToggleArea(IsWrapped() ? ObjectState.InActiveAndHiding : ObjectState.InActive, true);
                petEggState = PetEggStateEnum.Close;
            }
        }

        /// <summary>
        /// Open means an empty top area; a count of 0 gives true.
        /// </summary>
        private bool CheckOpenEggState()
        {
            return eggTopArea.PossessedObjects.Count <= 0;
        }
    }
}
