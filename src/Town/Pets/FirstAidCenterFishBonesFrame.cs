/*
 * A bone puzzle frame. Once the scene has initialized, filling every bone slot releases the item
 * kept in hiddenArea: an effect plays, and after 0.3 s the item arcs out to jumpOutPoint in
 * jumpOutArea. Items placed in hiddenArea are hidden. Bones already in the slots when the scene
 * initializes are removed and handed to the scene manager as orphans, so the puzzle starts empty.
 * After a release, another can't start for five seconds. Initialize must run so the scene hook is
 * attached.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterFishBonesFrame : SaveableObjectStatic
    {
        [SerializeField]
        ActionAreaAttach hiddenArea = null;
        [SerializeField]
        ActionAreaAttach jumpOutArea = null;
        [SerializeField]
        List<ActionAreaAttachSlot> boneSlots = null;
        [SerializeField]
        EffectController effect = null;
        [SerializeField]
        Transform jumpOutPoint = null;

        /// <summary>
        /// Until the scene has initialized, items placed in the frame neither trigger a puzzle
        /// check nor play the insert sound.
        /// </summary>
        bool isSceneInited = false;
        Sequence sequence = null;
        /// <summary>
        /// Starting at -1 lets the first completed check pass the time test.
        /// </summary>
        float nextDropItemTime = -1;

        void OnDestroy()
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        void OnSceneInited()
        {
            isSceneInited = true;
            foreach (var item in boneSlots)
            {
                if (item.IsSlotTaken())
                {
                    // The first object a taken slot holds is treated as the bone.
                    var bone = item.PossessedObjects[0] as ItemDraggable;
                    item.InterruptAction(bone);
                    LocalSceneManager.Instance.NotifyOrphanItem(bone, true);
                }
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            if (area == hiddenArea)
            {
                item.ToggleObject(ObjectState.InActiveAndHiding, true);
            }
            else if (isSceneInited)
            {
                TryToCheckBones();
                LocalSceneManager.Instance.SoundPlayer.Play("Playground_Puzzle_Insert", transform);
            }
        }

        void TryToCheckBones()
        {
            // Any empty slot stops the check.
            foreach (var item in boneSlots)
            {
                if (!item.IsSlotTaken())
                {
                    return;
                }
            }
            // A release at 10 s blocks the next one until after 15 s. The cooldown is set only
            // when an item is actually released.
            if (Time.time > nextDropItemTime)
            {
                if (hiddenArea.PossessedObjects.Count > 0)
                {
                    nextDropItemTime = Time.time + 5;
                    effect.Play(0f);
                    InvokeHelper.Invoke(() =>
                    {
                        TryToReleaseHiddenItem();
                    }, 0.3f);
                    LocalSceneManager.Instance.SoundPlayer.Play("Playground_Puzzle_Done", transform);
                }
            }

        }

        void TryToReleaseHiddenItem()
        {
            // The hidden item is checked again because it may have changed during the 0.3 s delay.
            if (hiddenArea.PossessedObjects.Count > 0)
            {
                ItemDraggable item = hiddenArea.PossessedObjects[0] as ItemDraggable;
                item.ToggleObject(ObjectState.InActive, true);
                // The position is saved and restored around ForceTriggerAction, so the jump starts
                // from the hidden spot instead of the target point.
                Vector3 position = item.transform.position;
                hiddenArea.InterruptAction(item);
                jumpOutArea.ForceTriggerAction(item, jumpOutPoint.position);
                item.transform.position = position;
                sequence = DOTween.Sequence();
                // The item rises to 1.5 above hiddenArea in 0.3 s, then falls to jumpOutPoint in
                // 0.5 s, 0.8 s in all.
                sequence.Append(item.transform.DOMoveY(hiddenArea.transform.position.y + 1.5f, 0.3f).SetEase(Ease.OutQuad));
                sequence.Append(item.transform.DOMove(jumpOutPoint.position, 0.5f).SetEase(Ease.InQuad));
                sequence.OnComplete(() => OnHiddenItemJumpOver(item));

                ChangeItemLayer(item);
            }
        }

        void ChangeItemLayer(ItemDraggable item)
        {
            item.transform.SetParent(jumpOutArea.transform);
            jumpOutArea.SortInArea(item, jumpOutPoint.position);
        }

        void OnHiddenItemJumpOver(ItemDraggable item)
        {
            // On landing, the item is attached to jumpOutArea again and only then made active.
            hiddenArea.InterruptAction(item);
            jumpOutArea.ForceTriggerAction(item, jumpOutPoint.position);
            item.ToggleObject(ObjectState.Active, true);
            sequence = null;
        }
    }
}
