/*
 * A draggable light whose ToggleActiveHelper is flipped by tapping its tap area or by starting a
 * drag. The helper is reset whenever the item is reset, its wrap effect changes, or it is hidden.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1LightingItem : ItemDraggable
    {
        [SerializeField] private ToggleActiveHelper toggleActiveHelper;
        [SerializeField] private ObjectTappable tapArea;

        public override void Reset()
        {
            base.Reset();
            if (toggleActiveHelper != null)
            { 
                toggleActiveHelper.Reset();
            }
        }

        public void OnAreaTap()
        {
            DoToggle();
        }

        private void DoToggle()
        {
            // Toggling is ignored without a helper, while wrapped, or unless the item is in the
            // Active state.
            if (toggleActiveHelper != null
                && !IsWrapped()
                && currentState == ObjectState.Active)
            {
                toggleActiveHelper.Toggle();
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            DoToggle();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (toggleActiveHelper != null) 
            {
                toggleActiveHelper.Reset();
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            // The helper is reset before the base call hides the item.
            if (state == ObjectState.InActiveAndHiding && toggleActiveHelper != null)
            {
                toggleActiveHelper.Reset();
            }
            base.ToggleObject(state, withChildren);
        }
    }
}
