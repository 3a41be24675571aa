/*
 * Extends the normal hotel room with a serialized special room type and a TriggerAreaState hook
 * that runs after each base attach.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomSpecial : PetResortHotelRoomNormal
    {
        [SerializeField] protected SpecialRoomTypeEnum roomType;

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            TriggerAreaState(area);
        }

        protected virtual void TriggerAreaState(ActionArea area)
        {
        }
    }
}
