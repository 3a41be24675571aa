/*
 * Tilts a fish food item and plays particles and a sound while it is dragged over a fish feed
 * area, and levels it again once it leaves. Each drag frame that hits an area starts pouring if
 * needed and pushes back a 0.1 s timer for RotateToDefault. Pouring therefore lasts while hits
 * keep arriving and ends 0.1 s after the last one. The pouring flag makes both methods act only
 * when the state changes.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using DG.Tweening;

    public class StreetHouse1FishFood : ItemDraggableStatic
    {
        [SerializeField]
        private Transform itemmodel;
        [SerializeField]
        private float pouringRotation;
        [SerializeField]
        private EffectController particle;

        private ItemDraggable itemDraggable;
        private bool pouring = false;
        
        private int soundID = -1;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            itemmodel.DOKill();
        }

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            // Raycasts forward from the item's position, looking only for StreetHouse1FishFeedArea
            // components.
            if (SortedRaycaster.RaycastForwardUnsorted<StreetHouse1FishFeedArea>(transform.position, -1, out var triggeredAreas))
            {
                RotateToPouring();
                CancelInvoke("RotateToDefault");
                Invoke("RotateToDefault", 0.1f);

            }
        }

        void RotateToPouring()
        {
            if (!pouring)
            {
                // DOKill stops any running return tween so the two rotations do not compete for
                // the model.
                itemmodel.DOKill();
                itemmodel.DOLocalRotate(new Vector3(0, 0, pouringRotation), 0.3f);

                particle.Play();
                soundID = ItemSoundManager.Instance.PlayCustomItemSound("FishFood", transform, false);
            }

            this.pouring = true;
        }

        void RotateToDefault()
        {
            if (pouring)
            {
                itemmodel.DOKill();
                itemmodel.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);

                particle.Stop();

                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }

            this.pouring = false;
        }
    }
}
