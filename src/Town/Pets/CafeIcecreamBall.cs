/*
 * A consumable ice cream scoop with a syrup layer and a slot that turns toward whatever item
 * attaches to it. CafeIcecreamBallSaveData saves the flavour and slot angle, and ApplySaveData
 * restores them through SetFlavor and SetSlotRotation. Initialize finds the child TownTrigger and
 * registers this ball as its holder. The trigger's collider is disabled only in the
 * InActiveAndHiding state. Every slot angle, whether loaded or aimed, is clamped to half of
 * slotRotateAngleLimit either side of zero.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class CafeIcecreamBall : ItemConsumable, ITownTriggerHolder
    {
        [SerializeField]
        private SVGRenderer syrupRender;
        [SerializeField]
        private SVGAsset[] syrupAssets;

        [Header("Syrup settings")]
        [SerializeField]
        private SyrupFlavor currentFlavor = SyrupFlavor.None;
        /// <summary>
        /// This remembers the flavour last applied from the inspector, so OnValidate reacts only
        /// when currentFlavor actually changes.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private SyrupFlavor backupFlavor = SyrupFlavor.None;

        [Header("Rotate slot")]
        [SerializeField]
        private Transform slotRotateParent;
        [SerializeField]
        private float slotRotateAngleLimit;

        private TownTrigger myTrigger;

        public override void Initialize()
        {
            base.Initialize();
            myTrigger = GetComponentInChildren<TownTrigger>();
            myTrigger.SetHolder(this);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            CafeIcecreamBallSaveData saveData = data as CafeIcecreamBallSaveData;
            SetFlavor(saveData.Flavor);
            SetSlotRotation(saveData.SlotAngle);
        }

        public override SaveData GetSaveData()
        {
            CafeIcecreamBallSaveData result = new CafeIcecreamBallSaveData(base.GetSaveData() as ConsumeableSaveData)
            {
                Flavor = currentFlavor,
                SlotAngle = slotRotateParent.localEulerAngles.z
            };
            return result;
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            myTrigger.ToggleCollider(state != ObjectState.InActiveAndHiding);
        }

        /// <summary>
        /// OnValidate runs in the editor when inspector values change, so a flavour picked there
        /// shows immediately.
        /// </summary>
        private void OnValidate()
        {
            if (currentFlavor != backupFlavor)
            {
                backupFlavor = currentFlavor;
                SetFlavor(currentFlavor);
            }
        }

        public void SetFlavor(SyrupFlavor flavor)
        {
            currentFlavor = flavor;
            SetFlavorVisual(currentFlavor);
        }

        private void SetFlavorVisual(SyrupFlavor flavor)
        {
            SVGAsset asset = null;
            // None draws no syrup; any other flavour indexes syrupAssets by its enum value, so the
            // array must follow SyrupFlavor's order.
            if (flavor != SyrupFlavor.None)
            {
                asset = syrupAssets[(int)flavor];
            }
            syrupRender.vectorGraphics = asset;
        }


        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            // During town loading the slot is not re-aimed, so the angle restored by ApplySaveData
            // stays.
            if (!TownLoader.IsLoading())
            {
                SetSlotRotation(item.transform.position);
            }
            base.OnItemAttachedToOwnedArea(area, item);
        }

        private void SetSlotRotation(float angle)
        {
            slotRotateParent.localEulerAngles = new Vector3(0f, 0f, angle);
            ClampRotation();
        }

        private void SetSlotRotation(Vector3 lookAtPosition)
        {
            Vector3 dir = lookAtPosition - slotRotateParent.position;
            dir.z = 0;
            // Setting up points the slot's y axis at the target; z is zeroed first so depth
            // differences do not tilt it out of the plane.
            slotRotateParent.up = dir;
            ClampRotation();
        }

        private void ClampRotation()
        {
            Vector3 angles = slotRotateParent.localEulerAngles;
            // The angle is mapped to the range (-180, 180], so 350 becomes -10. With a limit of 60
            // it is then clamped to [-30, 30], so 350 ends at -10 and 90 ends at 30.
            angles.z %= 360;
            if (angles.z > 180)
            {
                angles.z -= 360;
            }
            angles.z = Mathf.Clamp(angles.z, -slotRotateAngleLimit / 2, slotRotateAngleLimit / 2);
            slotRotateParent.localEulerAngles = angles;
        }
    }
}
