/*
 * Area from which a syringe tip draws liquid of suckColor. TriggerAction always returns false, so
 * dropping an item here triggers no action.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterMedicineBottleSuckArea : ActionAreaAttach
    {
        [SerializeField] private Color suckColor;
        public Color SuckColor => suckColor;

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            return false;
        }
    }
}
