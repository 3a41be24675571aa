/*
 * Scissors item. While dragged unwrapped, it keeps snapping its two blades shut and open, and at
 * the end of each snap it looks under checkPoint for a bandage check area and notifies that
 * bandage. isCutting decides whether a finished snap restarts or ends the loop. The scissors sound
 * runs from the first snap until the loop ends or the item is wrapped. Wrapping stops the flag,
 * the animation and the sound at once.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterForfex : ItemDraggable
    {
        [SerializeField] private Transform checkPoint;
        [SerializeField] private Transform left, right;

        /// <summary>
        /// Set when an unwrapped drag starts and cleared on drag end or wrap. It is read only when
        /// a snap finishes, so after release the current snap still plays to its end.
        /// </summary>
        private bool isCutting;
        private Sequence? cutSequence;
        /// <summary>
        /// Null while no scissors sound is playing. This guards against starting a second sound or
        /// stopping the same id twice.
        /// </summary>
        private int? soundId = null;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryToKillCutSequence();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped()) {
                isCutting = true;
                TryToStartCutSequence();
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            isCutting = false;
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (wrapped) {
                isCutting = false;
                TryToKillCutSequence();
                if (soundId.HasValue)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundId.Value);
                    soundId = null;
                }
            }
        }

        private void TryToStartCutSequence()
        {
            // An active sequence means a snap loop is already running, so a new drag start doesn't
            // stack a second one.
            if (cutSequence != null && cutSequence.IsActive())
            {
                return;
            }

            if(!soundId.HasValue)
            {
                soundId = ItemSoundManager.Instance.PlayCustomItemSound("Item_Scissors",transform, true);
            }

            // One snap: the blades rotate 21 degrees in opposite directions over 0.25 s, then back
            // to zero over 0.25 s, for 0.5 s in total.
            cutSequence = DOTween.Sequence();
            cutSequence.Append(left.DOLocalRotate(new Vector3(0, 0, -21), 0.25f));
            cutSequence.Join(right.DOLocalRotate(new Vector3(0, 0, 21), 0.25f));
            cutSequence.Append(left.DOLocalRotate(Vector3.zero, 0.25f));
            cutSequence.Join(right.DOLocalRotate(Vector3.zero, 0.25f));
            cutSequence.OnComplete(OnCutSequenceComplete);
        }

        private void OnCutSequenceComplete()
        {
            // Cutting has stopped, so the loop ends here, the sequence reference is dropped and
            // the sound is stopped.
            if (!isCutting) {
                cutSequence = null;
                if (soundId.HasValue)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundId.Value);
                    soundId = null;
                }
                return;
            }

            CheckBandageArea();
            // Restart replays the same sequence for the next snap instead of building a new one.
            cutSequence?.Restart();
        }

        private void CheckBandageArea()
        {
            if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>(checkPoint.position, (int)raycastMask, out List<ActionArea>? actionAreas))
            {
                foreach (ActionArea actionArea in actionAreas)
                {
                    // Only the first bandage check area in the results is used.
                    if (actionArea is FirstAidCenterBandageForfecCheckArea)
                    {
                        TryToCutBandagePatch(actionArea.transform);
                        break;
                    }
                }
            }
        }

        private void TryToCutBandagePatch(Transform checkArea)
        {
            if (checkArea.GetComponentInParent<FirstAidCenterBandage>())
            {
                checkArea.GetComponentInParent<FirstAidCenterBandage>().OnForfexOver();
            }
        }

        private void TryToKillCutSequence()
        {
            if (cutSequence != null && cutSequence.IsActive())
            {
                cutSequence.Kill();
                cutSequence = null;
            }
        }
    }
}
