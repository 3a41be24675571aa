/*
 * Plays the spray bottle's effect when a drag starts, unless the bottle is wrapped.
 */
namespace DRATEREX.Town.Mall {
    using DRATEREX.Town.Core;
    using UnityEngine;

    public class ShoppingMallBottleSpray : ItemDraggable {
        [SerializeField] private EffectController effect;
        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped()) {
                effect.Play();
            }
        }
    }
}
