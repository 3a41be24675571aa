/*
 * A patient bed slot with three touch zones. The head and foot zones each reverse their animator's
 * direction and together tilt itemParent by 8 degrees for each section whose direction is true.
 * The body zone moves the whole bed between downPoint and upPoint. Blots are placed at their
 * requested position; other items go to slotAttachPoint plus an animal offset. A hint coroutine
 * blinks the sections that are not turned, then runs again three seconds later. A head or foot
 * touch cancels the hint and reschedules it three seconds out.
 */
using DRATEREX.Town.Mall;
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterLiftBed : ActionAreaAttachSlot
    {
        [SerializeField]
        StreetSVGAnimator headAnimator = null;
        [SerializeField]
        StreetSVGAnimator footAnimator = null;
        [SerializeField]
        Transform upPoint = null;
        [SerializeField]
        Transform downPoint = null;
        [SerializeField]
        GameObject footTapAreaClosed = null;
        [SerializeField]
        GameObject footTapAreaOpened = null;
        [SerializeField]
        Transform headSoundPoint = null;
        [SerializeField]
        Transform bodySoundPoint = null;
        [SerializeField]
        Transform footSoundPoint = null;

        /// <summary>
        /// While this tween is active, body touches are ignored.
        /// </summary>
        Tweener upDownTween = null;
        bool isUp = false;
        bool headDirection = false;
        bool footDirection = false;

        /// <summary>
        /// Handle of the pending hint restart, kept so it can be cancelled.
        /// </summary>
        System.Collections.IEnumerator noticeInvoke;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (upDownTween != null)
            {
                upDownTween.Kill();
            }
            // Any running tilt on itemParent is killed along with the bed.
            itemParent.DOKill();
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Each listener is removed before it is added, so repeated Initialize calls don't
                // attach it twice.
                footAnimator.OnComplete.RemoveListener(OnFootAnimatorEnd);
                footAnimator.OnComplete.AddListener(OnFootAnimatorEnd);

                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform item = itemDraggable.transform;
            // Items go under itemParent so they tilt with the bed. Their z is zeroed and draw
            // order is left to SortInArea.
            item.parent = itemParent != null ? itemParent : transform;
            item.localPosition = item.localPosition.CopyChangeZ(0);
            Vector2 target = Vector2.zero;
            if (itemDraggable is ItemBlot)
            {
                // Blots need a desiredPosition, since reading .Value on a null Nullable throws
                // InvalidOperationException.
                target = desiredPosition.Value;
                StartPositionItemSequence(itemDraggable, target);
            }
            else
            {
                // Non-blot targets are in itemParent-local space.
                target = slotAttachPoint.localPosition;
                target += GetAnimalTargetPositionOffset(itemDraggable);
                StartLocalPositionItemSequence(itemDraggable, target);
            }
            SortInArea(itemDraggable, target);
        }

        void OnSceneInited()
        {
            TryToPlayNoticFrame();
        }

        public void OnHeadAreaTouch()
        {
            // Touches during the head animation are ignored.
            if (headAnimator.isPlaying)
            {
                return;
            }
            StopPlayNoticeFrame();
            headDirection = !headDirection;
            headAnimator.direction = headDirection;
            headAnimator.Restart();
            RotateBed();

            LocalSceneManager.Instance.SoundPlayer.Play(headDirection ? "FirstAidCenter_Bed_Head_Transform_Up" : "FirstAidCenter_Bed_Head_Transform_Down", headSoundPoint);
        }

        public void OnFootAreaTouch()
        {
            if (footAnimator.isPlaying)
            {
                return;
            }
            StopPlayNoticeFrame();
            footDirection = !footDirection;
            footAnimator.direction = footDirection;
            footAnimator.Restart();
            RotateBed();

            // The foot's sounds are the reverse of the head's: direction true plays the Down
            // sound.
            LocalSceneManager.Instance.SoundPlayer.Play(footDirection ? "FirstAidCenter_Bed_Head_Transform_Down" : "FirstAidCenter_Bed_Head_Transform_Up", footSoundPoint);
        }

        void OnFootAnimatorEnd(StreetSVGAnimator animator)
        {
            // The foot tap areas swap only when the foot animation finishes.
            footTapAreaOpened.SetActive(animator.direction);
            footTapAreaClosed.SetActive(!animator.direction);
        }

        void RotateBed()
        {
            // With the head direction true and the foot false, the tilt is 8 degrees; with both
            // true, 16; with neither, 0.
            float final = 0;
            if (headAnimator.direction)
            {
                final += 8;
            }
            if (footAnimator.direction)
            {
                final += 8;
            }
            // Any earlier tilt is killed so the new 0.85 s rotation starts from the current angle.
            itemParent.DOKill();
            itemParent.DOLocalRotate(new Vector3(0, 0, final), 0.85f, RotateMode.Fast);
        }

        public void OnBodyAreaTouch()
        {
            if (upDownTween != null && upDownTween.IsActive())
            {
                return;
            }
            isUp = !isUp;
            upDownTween = transform.DOMoveY(isUp ? upPoint.position.y : downPoint.position.y, 0.5f);

            LocalSceneManager.Instance.SoundPlayer.Play(isUp ? "FirstAidCenter_Bed_Transform_Up" : "FirstAidCenter_Bed_Transform_Down", bodySoundPoint);
        }

        void TryToPlayNoticFrame()
        {
            // Started by name so StopCoroutine can stop it by name.
            StartCoroutine("PlayNoticeFrame");
        }

        void StopPlayNoticeFrame()
        {
            StopCoroutine("PlayNoticeFrame");
            // The pending restart is cancelled before a new one is scheduled, so only one is ever
            // pending.
            InvokeHelper.CancelInvoke(noticeInvoke);
            noticeInvoke = InvokeHelper.Invoke(TryToPlayNoticFrame, 3);
        }

        System.Collections.IEnumerator PlayNoticeFrame()
        {
            bool isRotateHead = false;
            bool isRotateFoot = false;
            // A section blinks only if its direction is false and it isn't animating. This is
            // decided once, at the start.
            if (!headAnimator.direction && !headAnimator.isPlaying)
            {
                isRotateHead = true;
            }
            if (!footAnimator.direction && !footAnimator.isPlaying)
            {
                isRotateFoot = true;
            }
            // Three blinks, each 0.5 s on frame 1 and 0.5 s on frame 0, about 3 s in all, then a
            // restart three seconds later.
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.5f);
                UpdateAnimatorFrame(isRotateHead, isRotateFoot, 1);
                yield return new WaitForSeconds(0.5f);
                UpdateAnimatorFrame(isRotateHead, isRotateFoot, 0);
            }
            noticeInvoke = InvokeHelper.Invoke(TryToPlayNoticFrame, 3);
        }

        void UpdateAnimatorFrame(bool isHead, bool isFoot, int index)
        {
            if (isHead)
            {
                headAnimator.UpdateFrame(index);
            }
            if (isFoot)
            {
                footAnimator.UpdateFrame(index);
            }
        }
    }
}
