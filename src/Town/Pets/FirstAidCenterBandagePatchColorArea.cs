/*
 * Attach area that never accepts an attach, since TriggerAction returns false. When an unwrapped
 * medicine bottle hovers over it, it tilts the bottle and gives the linked patch the bottle's
 * color.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterBandagePatchColorArea : ActionAreaAttach
    {
        [SerializeField] private FirstAidCenterBandagePatch bandagePatch;
        private FirstAidCenterMedicineBottle medicineBottle;

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            return false;
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            // Wrapped items are ignored before any base hover handling runs.
            if (item.IsWrapped())
            {
                return;
            }

            base.OnItemHovering(item);

            medicineBottle = item.GetComponent<FirstAidCenterMedicineBottle>();

            if (medicineBottle != null)
            {
                medicineBottle.Rotate();
                bandagePatch.SetColor(medicineBottle.BandagePatchColor);
            }
        }
    }
}
