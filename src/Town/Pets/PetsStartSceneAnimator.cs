/*
 * Runs the pets start-scene intro: the dragon slides down, the giant opens its eyes 0.5 seconds
 * later and the camera pans from its start point to its final point. When the pan completes,
 * OnAnimationFinish runs 0.55 seconds later to end the animation, seat the dragon in the train,
 * make every animal happy and show the play button. Skipping or showing the final state puts the
 * camera at the end at once and runs the same finish immediately. Hiding the play button sends the
 * train in.
 */
using System;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsStartSceneAnimator : StartSceneGlobalAnimator
    {
        [SerializeField]
        private StartSceneFlash flash;
        [SerializeField]
        private Transform dragon;
        [SerializeField]
        private Transform camera;
        [SerializeField]
        private Transform cameraStartPosition;
        [SerializeField]
        private Transform cameraFinalPosition;
        [SerializeField]
        private Animation dragonSlideAnimation;
        [SerializeField]
        private Animation trainAnimation;
        [SerializeField]
        private Animation giantAnimation;
        [SerializeField]
        private PetsStartSceneAnimal[] animals;
        [SerializeField]
        private Transform dragonTrainSeat;

        public override void Initialize()
        {
            base.Initialize();

            // The pan in CameraMoveDown tweens from wherever the camera is, so it must be placed
            // at the start point first.
            camera.position = cameraStartPosition.position;
        }

        public override void StartAnimation()
        {
            base.StartAnimation();

            DragonSlideDown();
            // Invoke and CancelInvoke here go by method name strings, so renaming GiantOpenEyes,
            // OnAnimationFinish or PlaySlideSound silently stops them being called.
            Invoke("GiantOpenEyes", .5f);
            CameraMoveDown();
        }

        public override void ShowFinalAnimationImmediately()
        {
            base.ShowFinalAnimationImmediately();

            SetCameraAtFinalPosition();
            OnAnimationFinish();
        }

        protected override void SkipAnimation(Action OnAnimationSkippingInProgress, Action OnAnimationSkipped)
        {
            base.SkipAnimation(OnAnimationSkippingInProgress, OnAnimationSkipped);

            // Killing the pan first keeps its OnComplete from scheduling another finish; the
            // cancels drop finish and sound calls already scheduled, so OnAnimationFinish runs
            // only once.
            flash.Flash();
            SetCameraAtFinalPosition();
            CancelInvoke("OnAnimationFinish");
            CancelInvoke("PlaySlideSound");
            OnAnimationFinish();
        }

        public override void AnimateOutPlayButton(Action OnAnimatedOut = null, float duration = 0.6F)
        {
            // The caller's duration is ignored; the base always gets 0.9 seconds.
            base.AnimateOutPlayButton(OnAnimatedOut, 0.9f);

            TrainDrivesIn();
        }

        void DragonSlideDown()
        {
            dragonSlideAnimation.Play();
            // The slide sound is timed 2.5 seconds after the slide clip starts.
            Invoke("PlaySlideSound", 2.5f);
        }

        void CameraMoveDown()
        {
            // Timeline: 0.75 s delay, 3 s linear pan, then the finish 0.55 s after that, about 4.3
            // s from StartAnimation.
            camera.DOMove(cameraFinalPosition.position, 3f).SetDelay(.75f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Invoke("OnAnimationFinish", .55f);
            });
        }

        void GiantOpenEyes()
        {
            giantAnimation.Play();
        }

        void AnimalsShowHappy()
        {
            for(int i = 0; i < animals.Length; ++i)
            {
                animals[i].ShowHappyFace();
            }
        }

        void SetDragonInTrain()
        {
            dragonSlideAnimation.Stop();

            // Parenting to the seat and resetting local position, rotation and scale puts the
            // dragon exactly on the seat so it moves with the train.
            dragon.parent = dragonTrainSeat;
            dragon.localPosition = Vector3.zero;
            dragon.localEulerAngles = Vector3.zero;
            dragon.localScale = Vector3.one;
        }

        void SetCameraAtFinalPosition()
        {
            // Kills any running pan so it cannot keep moving the camera away from the final point.
            camera.DOKill();
            camera.position = cameraFinalPosition.position;
        }

        public void TrainDrivesIn()
        {
            trainAnimation.Play();
            PlayTrainSound();
        }

        void OnAnimationFinish()
        {
            EndAnimation();
            SetDragonInTrain();
            AnimalsShowHappy();
            AnimateInPlayButton();
        }

        void PlaySlideSound()
        {
            StartSceneSoundHelper.Instance.SoundPlayer.Play("Playground_DinoSlide");
        }

        void PlayTrainSound()
        {
            StartSceneSoundHelper.Instance.SoundPlayer.Play("AmusementPark_Train_Out");
        }
    }
}
