/*
 * Shows a draggable extinguisher that switches from its idle graphic to a running graphic, with
 * its effect playing, while an unwrapped extinguisher is being dragged. Initialize, drag end, wrap
 * changes and Reset all return it to idle with the effect stopped.
 */
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayForestExtinguisher : Core.ItemDraggable
    {
        [SerializeField]
        private GameObject svgIdle;

        [SerializeField]
        private GameObject svgRunning;

        [SerializeField]
        private DRATEREX.Town.Core.EffectController effect;

        public override void Initialize()
        {
            base.Initialize();

            ToggleState(false);
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            // A wrapped extinguisher stays idle while dragged.
            if (!IsWrapped())
            {
                effect.Play(0f);
                ToggleState(true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            if (!IsWrapped())
            {
                effect.Stop();
                ToggleState(false);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
            // Stops on both wrapping and unwrapping, so a wrap taken mid-drag cannot leave the
            // spray running.
            effect.Stop();
            ToggleState(false);
        }

        public override void Reset()
        {
            base.Reset();

            effect.Stop();
            ToggleState(false);
        }

        private void ToggleState(bool isOn)
        {
            // The two graphics are always set opposite to each other, so only one is shown at a
            // time.
            svgIdle.SetActive(!isOn);
            svgRunning.SetActive(isOn);
        }
    }
}
