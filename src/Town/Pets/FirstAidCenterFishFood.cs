/*
 * Draggable fish food item. While it is dragged unwrapped over a fish feed area, it tilts its
 * model into a pouring pose and starts particles and a sound. Once no feed area has been hit for
 * 0.1 s, it tilts back and stops them. The pouring flag keeps the start and stop steps from
 * repeating on every drag frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterFishFood : ItemDraggable
    {
        [SerializeField] private Transform itemmodel;
        [SerializeField] private float pouringRotation;
        [SerializeField] private EffectController particle;

        private ItemDraggable itemDraggable;
        private int soundID=-1;
        private bool pouring;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            itemmodel.DOKill();
        }

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();
            List<StreetHouse1FishFeedArea> results;
            if (!IsWrapped() && SortedRaycaster.RaycastForwardUnsorted<StreetHouse1FishFeedArea>(transform.position, -1, out results))
            {
                RotateToPouring();
                // Every frame that hits a feed area cancels and reschedules the reset. The reset
                // therefore fires only 0.1 s after the last such frame.
                CancelInvoke("RotateToDefault");
                Invoke("RotateToDefault", 0.1f);
            }
        }

        private void RotateToPouring()
        {
            if (!pouring)
            {
                // Killing the running tweens keeps an unfinished return rotation from fighting the
                // pour rotation.
                itemmodel.DOKill();
                itemmodel.DOLocalRotate(new Vector3(0, 0, pouringRotation), 0.3f);
                particle.Play();
                soundID=ItemSoundManager.Instance.PlayCustomItemSound("FishFood",transform);
            }
            pouring = true;
        }

        private void RotateToDefault()
        {
            // Stopping happens only if pouring had started, so a stray reset never stops a sound
            // id of -1.
            if (pouring)
            {
                itemmodel.DOKill();
                itemmodel.DOLocalRotate(Vector3.zero, 0.3f);
                particle.Stop();
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
            pouring = false;
        }
    }
}
