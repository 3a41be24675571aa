/*
 * Counts down whole seconds with a coroutine that updates a two-digit display and plays tick
 * sounds, while the progress bar shrinks over the same total; at the end it raises
 * timeOverCallback. SetCutdownTime must run before StartCutDown, because the countdown continues
 * from currentTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    public class MallArcadeTimer : MonoBehaviour{
        [SerializeField] MallArcadeNumberController numberController = null;
        [SerializeField] MallArcadeProgressBar progressBar = null;

        [SerializeField] SoundInfo countDownSound = null;
        [SerializeField] SoundInfo lastFiveSecondsSound = null;

        public UnityEvent timeOverCallback;

        float totalTime = 0;
        float currentTime = 0;

        void OnDestroy(){
            // Stops the countdown by name, which matches the string used to start it.
            StopCoroutine("CutDown");
        }
        public void SetCutdownTime(float _totleTime)
        {
            totalTime = _totleTime;
            currentTime = _totleTime;

            // Shows the starting time with a full bar; the fraction is truncated, so 10.7 shows
            // 10.
            UpdateNumber((int)totalTime, 1);
        }


        public void StartCutDown(){
            StartCoroutine("CutDown");

            if(progressBar != null)
            {
                progressBar.StartCutDown(totalTime);
            }
        }

        public void ResetTimer(){
            UpdateNumber(0, 1);
        }

        IEnumerator CutDown(){
            while(true){
                yield return new WaitForSeconds(1);

                // One tick per second, after the wait: from 10 the display shows 9 down to 0, and
                // the last-five sound plays on the ticks at 5 through 0, six in all.
                currentTime--;

                if(numberController){numberController.SetNumber((int)currentTime);}

                LocalSceneManager.Instance.SoundPlayer.Play(countDownSound.name, transform);

                if(currentTime <= 5){
                    LocalSceneManager.Instance.SoundPlayer.Play(lastFiveSecondsSound.name, transform);
                }

                if(currentTime <= 0){
                    break;
                }
            }

            if(timeOverCallback != null) timeOverCallback.Invoke();
        }

        void UpdateNumber(int number, float progress){
            // A number of -1 leaves the digits unchanged, and a progress below -1 leaves the bar;
            // SetProgress clamps any other value.
            if(numberController && number != -1){numberController.SetNumber(number);}
            if(progressBar && progress >= -1){progressBar.SetProgress(progress);}
        }

    }
}
