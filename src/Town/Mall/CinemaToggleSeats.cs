/*
 * Switches a pair of colliders and door animations between two states, and refuses to switch while
 * the linked action area holds objects or while the last door animation is still running.
 * Initialize defers CheckSeatContent, which picks the state from whether that area is empty.
 * SetClose then drives the colliders, animation and sound, and the played animator's OnComplete
 * event clears the busy flag so that Toggle works again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using ZenvoRix;
using DG.Tweening;
using SVGImporter;
using UnityEngine.SceneManagement;
using Random=UnityEngine.Random;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall{
    public class CinemaToggleSeats : MonoBehaviour, IInitializeable{
        [SerializeField] bool isClose = false;
        [SerializeField] GameObject openCollider = null;
        [SerializeField] GameObject closedCollider = null;

        [SerializeField] StreetSVGAnimator openAnimation = null;
        [SerializeField] StreetSVGAnimator closedAnimation = null;
        [SerializeField] ActionAreaAttach areaToDisable = null;

        const string openSound = "General_Door_Plastic_Swing_Open";
        const string closeSound = "General_Door_Plastic_Swing_Close";

        bool isBusy = false;

        public virtual void Initialize(){
            // Runs CheckSeatContent by name 0.1 s later, so the area's contents are read at that
            // moment rather than during Initialize; renaming that method breaks this string.
            Invoke("CheckSeatContent", 0.1f);
        }


        void CheckSeatContent()
        {
            isClose = areaToDisable.PossessedObjects.Count == 0;
            SetClose(isClose);
        }
        public void SetClose(bool close){
            isClose = close;

            // With close true, openCollider and openAnimation are the active ones; with false,
            // closedCollider and closedAnimation are.
            openCollider.SetActive(isClose);
            closedCollider.SetActive(!isClose);

            openAnimation.gameObject.SetActive(isClose);
            closedAnimation.gameObject.SetActive(!isClose);

            StreetSVGAnimator animator = !isClose ? closedAnimation : openAnimation;

            animator.progress = 0;
            animator.Play();

            // Removing before adding keeps a single registration when SetClose is called again
            // before the previous animation finished.
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            animator.OnComplete.AddListener(OnDoorAnimationComplete);

            LocalSceneManager.Instance.SoundPlayer.Play(!isClose ? closeSound : openSound, transform);

            // Only OnDoorAnimationComplete clears this, so Toggle is ignored until the animator
            // just played reports completion.
            isBusy = true;
        }

        public void Toggle(){
            if(isBusy){return;}

            // A null area skips this check, while any possessed object blocks the switch.
            if(areaToDisable != null && areaToDisable.PossessedObjects.Count != 0){
                return;
            }

            SetClose(!isClose);
        }
        

        protected void OnDoorAnimationComplete(StreetSVGAnimator animator){
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            isBusy = false;
        }
        public bool isClosed()
        {
            return isClose;
        }

    }
}
