/*
 * Plays an effect while a money bag is being dragged, unless it is wrapped, and stops it when the
 * drag ends.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class ItemMoneyBag : ItemGeneralMoney
    {
        [SerializeField]
        private EffectController effect;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped())
            {
                effect.Play();
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            // Stops without a wrap check, so the end of a drag always clears the effect.
            effect.Stop();
        }
    }
}
