/*
 * Drives one whack-a-mole figure through a cycle of rising, bobbing, laughing and sinking, using
 * DOTween moves and delayed calls from InvokeHelper kept in currentInvoke. Each step schedules the
 * next: MoveUp ends in OnMoveUpComplete, which plays a bob sequence and schedules MoveDown.
 * OnMoveDownComplete then either schedules another MoveUp while the parent machine is running, or
 * goes Idle and reports to the parent through OnMoleRested. OnHit cuts the cycle short with a
 * dizzy frame and a delayed MoveDown, and notifies the parent. StartMoving, StopMoving and Reset
 * are the parent's entry points, and each acts according to currentState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall{
    public class MallArcadeMoleMachineItemMole : ObjectInitializer{
        [SerializeField] MallArcadeMoleMachine parent = null;

        [SerializeField] SVGImporter.SVGFrameAnimator frameAnimator = null;
        [SerializeField] List<Core.StreetSVGAnimator> effectList = null;

        float minInterval = 0;
        float maxInterval = 1.5f;

        bool canBeHit = false;

        float topY = 0;
        float bottomY = 0;

        float hitCheckY = 0;

        ItemMoleState currentState = ItemMoleState.Idle;
        /// <summary>
        /// Handle of the pending delayed call; each new schedule cancels the previous one first, so
        /// only one MoveUp or MoveDown is pending.
        /// </summary>
        IEnumerator currentInvoke = null;

        Sequence sequence = null;
        /// <summary>
        /// ID of the laugh sound started in Laugh, or -1 when none is recorded; OnHit stops it and
        /// MoveDown clears it.
        /// </summary>
        int laughSoundID = -1;


        public ItemMoleState CurrentState{
            get{
                return currentState;
            }
        }

        void OnDestroy(){
            transform.DOKill();

            if(sequence != null){
                sequence.Kill();
            }
        }

        public override void Initialize(){
            base.Initialize();

            // The position at Initialize is the raised height and the others derive from it, e.g.
            // topY 2 gives bottomY 0.3 and hitCheckY 1.2.
            topY = transform.position.y;
            bottomY = topY - 1.7f;

            hitCheckY = topY - 0.8f;

            if(Application.isPlaying){
                // Unsubscribing first keeps a single handler if Initialize runs more than once;
                // the handler, registered only in play mode, drops the mole to bottomY.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        void OnSceneInited(){
            transform.position = transform.position.CopyChangeY(bottomY);
        }

        public void StartMoving(){
            // Only a resting or hidden mole can be started, and a mole that is up or moving keeps
            // its current cycle; the rise comes after a random delay of 0 to 1.5 s.
            if(currentState == ItemMoleState.Idle || currentState == ItemMoleState.Hiding){
                InvokeHelper.CancelInvoke(currentInvoke);

                currentInvoke = InvokeHelper.Invoke(MoveUp, UnityEngine.Random.Range(minInterval, maxInterval));
            }
        }

        public void StopMoving(){
            // Only a hidden mole stops here; the others reach Idle through OnMoveDownComplete if
            // the parent is not running at that point.
            if(currentState == ItemMoleState.Hiding){
                InvokeHelper.CancelInvoke(currentInvoke);

                currentState = ItemMoleState.Idle;

                parent.OnMoleRested(this);
            }
        }

        public void Reset(){
            if(currentState == ItemMoleState.Idle){
                parent.OnMoleRested(this);
            }else if(currentState == ItemMoleState.Hiding){
                InvokeHelper.CancelInvoke(currentInvoke);

                currentState = ItemMoleState.Idle;

                parent.OnMoleRested(this);
            }else{
                InvokeHelper.CancelInvoke(currentInvoke);

                if(sequence != null){sequence.Kill();}

                transform.DOKill();
                transform.localScale = Vector3.one;

                MoveDown();
            }
        }

        public void OnHit(){
            // A hit counts only while canBeHit is set and the mole is at or above hitCheckY; with
            // the example heights, a rising mole becomes hittable about 0.26 s into its 0.5 s
            // rise, after 0.9 of its 1.7 units.
            if(CanSelfBeHit()){
                if(sequence != null){sequence.Kill();}

                transform.DOKill();
                transform.localScale = Vector3.one;

                // Clearing canBeHit blocks a second hit on the same appearance; the mole stays
                // dizzy for 1.8 s and then sinks.
                canBeHit = false;
                currentState = ItemMoleState.Dizziness;

                frameAnimator.frameIndex = 3;

                foreach(Core.StreetSVGAnimator effect in effectList){
                    effect.Restart();
                }

                InvokeHelper.CancelInvoke(currentInvoke);
                currentInvoke = InvokeHelper.Invoke(MoveDown, 1.8f);

                parent.OnMoleBeHit();

                if(laughSoundID != -1){
                    LocalSceneManager.Instance.SoundPlayer.Stop(laughSoundID);
                }
                
                LocalSceneManager.Instance.SoundPlayer.Play("WhackAMole_Mole_Hit", transform);
            }
        }

        void MoveUp(){
            // canBeHit is set only while the parent is running, so a mole that rises after that
            // cannot be hit.
            if(parent.IsRuning){
                canBeHit = true;
            }

            frameAnimator.frameIndex = 0;

            transform.DOMoveY(topY, 0.5f).SetEase(Ease.Linear).OnComplete(OnMoveUpComplete);

            currentState = ItemMoleState.MovingUp;
        }

        void OnMoveUpComplete(){
            // Bobs twice in four 0.3 s steps (1.2 s in all), each dipping 0.1 below topY or coming
            // back, and widening to 1.05 in x on the dips; frames 1 and 0 swap on the first pair
            // and Laugh runs at the end. MoveDown is scheduled at 1.5 s, after the bob.
            sequence = DOTween.Sequence();

            sequence.Append(transform.DOMoveY(topY - 0.1f, 0.3f).SetEase(Ease.Linear).OnComplete(()=>{
                frameAnimator.frameIndex = 1;
            }));

            sequence.Join(transform.DOScaleX(1.05f, 0.3f).SetEase(Ease.Linear));

            sequence.Append(transform.DOMoveY(topY, 0.3f).SetEase(Ease.Linear).OnComplete(()=>{
                frameAnimator.frameIndex = 0;
            }));

            sequence.Join(transform.DOScaleX(1.0f, 0.3f).SetEase(Ease.Linear));

            sequence.Append(transform.DOMoveY(topY - 0.1f, 0.3f).SetEase(Ease.Linear));

            sequence.Join(transform.DOScaleX(1.05f, 0.3f).SetEase(Ease.Linear));

            sequence.Append(transform.DOMoveY(topY, 0.3f).SetEase(Ease.Linear).OnComplete(Laugh));

            sequence.Join(transform.DOScaleX(1.0f, 0.3f).SetEase(Ease.Linear));

            sequence.OnComplete(()=>{
                sequence.Kill();
            });

            InvokeHelper.CancelInvoke(currentInvoke);
            currentInvoke = InvokeHelper.Invoke(MoveDown, 1.5f);

            currentState = ItemMoleState.Stay;
        }

        void Laugh(){
            frameAnimator.frameIndex = 2;

            if(parent.IsRuning){
                laughSoundID = LocalSceneManager.Instance.SoundPlayer.Play("WhackAMole_Mole_Miss", transform);
            }
        }

        void MoveDown(){
            laughSoundID = -1;

            // The sink takes 0.3 s, and canBeHit stays unchanged until OnMoveDownComplete, so a
            // sinking mole that is still above hitCheckY can be hit.
            transform.DOMoveY(bottomY, 0.3f).SetEase(Ease.Linear).OnComplete(OnMoveDownComplete);

            currentState = ItemMoleState.MovingDown;
        }

        void OnMoveDownComplete(){
            // While the parent is running, the next rise follows after a random 0 to 1.5 s in the
            // Hiding state; otherwise the mole goes Idle and the parent is told it has rested.
            canBeHit = false;

            if(parent.IsRuning){
                InvokeHelper.CancelInvoke(currentInvoke);

                currentInvoke = InvokeHelper.Invoke(MoveUp, UnityEngine.Random.Range(minInterval, maxInterval));

                currentState = ItemMoleState.Hiding;
            }else{
                currentState = ItemMoleState.Idle;

                parent.OnMoleRested(this);
            }
        }

        bool CanSelfBeHit(){
            return canBeHit && transform.position.y >= hitCheckY;
        }
    }
}
