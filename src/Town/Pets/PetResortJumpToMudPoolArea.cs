/*
 * Plays a diving-board jump for an item placed in this slot, then hands the item on to another
 * area. OnItemPositioned offsets the jump start, runs the jump clip with the item parented under
 * it and schedules TryAttachArea for when the clip ends, keeping that scheduled call in
 * cacheEnumerator. OnActionInterrupted stops the clip and cancels the kept call.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortJumpToMudPoolArea : ActionAreaAttachSlot
    {
        [SerializeField]
        Transform jumpRoot;
        [SerializeField]
        Animation jumpAnimation;
        [SerializeField]
        StreetSVGAnimator boardAnimation;

        string animationName = "MudPoolJump";

        System.Collections.IEnumerator cacheEnumerator;

        /// <summary>
        /// Area types passed to TryToAttach after the jump, so the search for a landing area passes
        /// over these listed types.
        /// </summary>
        List<Type> ignoredAreaTypes = new List<Type>()
        {
            typeof(ActionAreaRedirect),
            typeof(ActionAreaAttachSlot),
            typeof(ActionAreaAttach),
        };

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            // Random horizontal start between -0.9 and -0.2 local units, so each jump leaves from
            // a slightly different spot on the board.
            jumpRoot.localPosition = new Vector3(UnityEngine.Random.Range(-0.9f, -0.2f), 0, 0);

            PlayAnimation(itemDraggable);
            LocalSceneManager.Instance.SoundPlayer.Play("PoolDeck_Pool_DivingBoard", transform);
            boardAnimation.enabled = true;
            boardAnimation.Restart();
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            jumpAnimation.Stop();

            InvokeHelper.CancelInvoke(cacheEnumerator);
            cacheEnumerator = null;
        }

        void PlayAnimation(ItemDraggable item)
        {
            // The item is parented under the animated transform so it follows the jump clip;
            // zeroing its local position puts it at the clip's origin.
            item.transform.parent = jumpAnimation.transform;
            item.transform.localPosition = Vector2.zero;
            // Rewinding to time 0 restarts the clip from the beginning even if it was already
            // playing.
            jumpAnimation[animationName].time = 0;
            jumpAnimation.Play(animationName);
            float animateLength = jumpAnimation[animationName].length;
            // The hand-off is delayed by exactly the clip length; the handle is kept so
            // OnActionInterrupted can cancel it.
            cacheEnumerator = InvokeHelper.Invoke<ItemDraggable>(TryAttachArea, item, animateLength);
        }

        void TryAttachArea(ItemDraggable item)
        {
            // Restores unit scale before the item leaves the jump rig.
            item.transform.localScale = Vector3.one;
            InterruptAction(item);
            item.TryToAttach(ignoredAreaTypes);
        }
    }
}
