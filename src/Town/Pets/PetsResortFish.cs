/*
 * Makes a fish swim endlessly between random points inside a DPPlane rectangle using DOTween. Each
 * swim tween waits, moves, and on completion schedules the next one. While the fish waits, an idle
 * tween bobs it; the swim tween's OnPlay kills the bob and turns the fish toward its target.
 * Dragging through DPDrag2D stops all tweens on the transform, and releasing makes the fish flee
 * faster. Update restarts the effect at random intervals.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsResortFish : SaveableObjectStatic, ICameraBlocker
    {
        [SerializeField] protected DPPlane boundaries;
        [SerializeField] protected EffectController effect;
        [SerializeField] protected ItemDraggable parentItem;

        [SerializeField] protected float swimSpeed = 1f;
        [SerializeField] protected string tapSoundName = "DeepSea_Fish_Drag";
        [SerializeField] protected string releaseSoundName = "DeepSea_Fish_Release";

        /// <summary>
        /// May be absent; then drag events and the scene hook are skipped.
        /// </summary>
        protected ZenvoRix.DPDrag2D currentDPDrag;

        protected Vector2 targetPos;
        protected Tweener swimTween;
        protected Tweener idleTween;

        protected Vector2 swimAreaMin;
        protected Vector2 swimAreaMax;
        protected int currentLayer;
        protected int currentOrder;
        protected int minLayer;
        protected int maxLayer;

        /// <summary>
        /// Base effect interval; each wait is drawn from half of this up to all of it, 15 to 30
        /// seconds.
        /// </summary>
        private float intervalTime = 30.0f;
        private float addTime;
        private float randomIntervalTime;
        /// <summary>
        /// Starts at -1 so the first drag has no sound to stop; only ids above zero are stopped.
        /// </summary>
        private int soundStartId = -1;

        private float touchTime;
        protected bool isDraging;
        /// <summary>
        /// Set to 1 when swimming toward smaller x and -1 otherwise.
        /// </summary>
        protected float fishDirection;
        private int soundEndId;

        public override void Initialize()
        {
            base.Initialize();

            // The box is centred on the plane's localPosition. For example, centre (0,0), width 4
            // and height 2 give min (-2,-1) and max (2,1).
            this.swimAreaMin = new Vector2(this.boundaries.transform.localPosition.x - this.boundaries.width * 0.5f, this.boundaries.transform.localPosition.y - this.boundaries.height * 0.5f);
            this.swimAreaMax = new Vector2(this.boundaries.transform.localPosition.x + this.boundaries.width * 0.5f, this.boundaries.transform.localPosition.y + this.boundaries.height * 0.5f);

            this.SwimToRandomPosition();

            this.currentDPDrag = GetComponent<ZenvoRix.DPDrag2D>();
            if (this.currentDPDrag)
            {
                this.currentDPDrag.OnDragStart += this.OnDragStart;
                this.currentDPDrag.OnDragEnd += this.OnDragEnd;

                // This is a one-shot hook: the handler unsubscribes itself and copies the parent
                // item's raycast camera onto this drag.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }

            this.randomIntervalTime = UnityEngine.Random.Range(this.intervalTime * 0.5f, this.intervalTime);

            isDraging = false;
        }

        void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            this.currentDPDrag.Settings.raycastCamera = this.parentItem.Drag.Settings.raycastCamera;
        }

        private void Update()
        {
            this.addTime += Time.deltaTime;

            if (this.addTime > this.randomIntervalTime)
            {
                if (this.effect)
                {
                    this.effect.Stop();
                    // Stop and then Play(0) restarts the effect even if it is still running.
                    this.effect.Play(0);
                }

                this.randomIntervalTime = UnityEngine.Random.Range(this.intervalTime * 0.5f, this.intervalTime);
                this.addTime = 0f;
            }
        }

        private void OnDestroy()
        {
            if (swimTween != null)
            {
                swimTween.Kill();
            }

            if (idleTween != null)
            {
                idleTween.Kill();
            }

            if (this.currentDPDrag)
            {
                this.currentDPDrag.OnDragStart -= this.OnDragStart;
                this.currentDPDrag.OnDragEnd -= this.OnDragEnd;
            }
        }

        private void OnDragStart(ZenvoRix.DPDrag drag)
        {
            if (this.soundStartId > 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(this.soundStartId, -1f);
            }
            this.soundStartId = LocalSceneManager.Instance.SoundPlayer.Play(this.tapSoundName, this.transform);

            // Kills both the swim and idle tweens, since both target this transform.
            this.transform.DOKill();

            isDraging = true;
            touchTime = Time.time;

            if (this.effect)
            {
                this.effect.Play();
            }
        }

        private void OnDragEnd(ZenvoRix.DPDrag drag)
        {
            // Ignores a release without a matching drag start, including one after KillTweens
            // cleared the flag.
            if (isDraging == false)
            {
                return;
            }
            if (this.swimTween != null && this.swimTween.IsPlaying())
            {
                this.swimTween.Kill();
            }

            Flee();

            if (soundStartId > 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(this.soundStartId, -1f);
            }
            if (soundEndId > 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(this.soundEndId, -1f);
            }

            isDraging = false;
            soundEndId = LocalSceneManager.Instance.SoundPlayer.Play(this.releaseSoundName, this.transform);
        }

        public void KillTweens()
        {
            isDraging = false;
            if (this.swimTween != null && this.swimTween.IsPlaying())
            {
                this.swimTween.Kill();
            }
        }

        public void Flee()
        {
            // Flee waits only 0.1 to 0.3 s and moves at 2.5 to 4.5 times swimSpeed.
            this.FishSwim(UnityEngine.Random.Range(0.1f, 0.3f), this.swimSpeed * 5f * UnityEngine.Random.Range(0.5f, 0.9f));
        }

        void SwimToRandomPosition()
        {
            // A normal swim waits 1 to 3 s at 0.5 to 0.9 times swimSpeed; the effect is stopped at
            // each new leg.
            this.FishSwim(UnityEngine.Random.Range(1f, 3f), this.swimSpeed * UnityEngine.Random.Range(0.5f, 0.9f));

            if (this.effect)
            {
                this.effect.Stop();
            }
        }

        protected virtual void FishSwim(float delay, float swimSpeed)
        {

            this.GetNewTargetPos();
            // Duration is distance over speed, so 3 units at speed 1.5 takes 2 seconds.
            float duration = Vector2.Distance(this.transform.localPosition, this.targetPos) / swimSpeed;

            // Bobs 0.1 units up and back every 2 s forever, until OnPlay kills it when the swim
            // actually starts.
            this.idleTween = this.transform.DOLocalMoveY(this.transform.localPosition.y + 0.1f, 2f).SetLoops(-1, LoopType.Yoyo);

            // OnComplete chains the next random swim, so the loop only ends when the tween is
            // killed.
            this.swimTween = this.transform.DOLocalMove(new Vector3(this.targetPos.x, this.targetPos.y), duration).SetDelay(delay).SetEase(Ease.InOutCubic).OnComplete(this.SwimToRandomPosition).OnPlay(this.OnSwimmingTweenStart);
        }

        void OnSwimmingTweenStart()
        {
            this.idleTween.Kill();
            UpdateFishOrientation();
        }

        void UpdateFishOrientation()
        {
            // A scale of one faces the fish toward smaller x; a negative x scale mirrors it.
            if (this.transform.localPosition.x > this.targetPos.x)
            {
                this.transform.localScale = Vector3.one;
                fishDirection = 1f;
            }
            else
            {
                this.transform.localScale = new Vector3(-1, 1, 1);
                fishDirection = -1f;
            }
        }

        protected virtual void GetNewTargetPos()
        {
            Vector2 currentPos = this.transform.localPosition;

            targetPos.x = UnityEngine.Random.Range(this.swimAreaMin.x, this.swimAreaMax.x);
            targetPos.y = UnityEngine.Random.Range(this.swimAreaMin.y, this.swimAreaMax.y);
            // If the vertical leg is longer than the horizontal one, x is pushed further in its
            // direction by that vertical distance, then clamped. For example, from (0,0) with a
            // random target (0.5,2), the offset 2 exceeds 0.5, so x becomes 2.5 before clamping.
            // When x values are equal, the else branch moves x left.
            float offset = Mathf.Abs(currentPos.y - targetPos.y);
            if (offset > Mathf.Abs(currentPos.x - targetPos.x))
            {
                if (currentPos.x < targetPos.x)
                {
                    targetPos.x += offset;
                }
                else
                {
                    targetPos.x -= offset;
                }
            }
            this.targetPos.x = Mathf.Clamp(targetPos.x, swimAreaMin.x, swimAreaMax.x);
        }
    }
}
