/*
 * Shows progress by scaling one child transform along x, either set directly or shrunk to zero by
 * a linear DOTween over a given time.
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
    public class MallArcadeProgressBar : MonoBehaviour{

        [SerializeField] Transform frontground = null;

        float currentTime = 0;
        float totalTime = 0;

        bool isRunning = false;

        void OnDestroy(){
            frontground.DOKill();
        }

        public void SetProgress(float progress){
            progress = Mathf.Clamp01(progress);
            frontground.localScale = new Vector3(progress, 1, 1);
        }

        public void StartCutDown(float _currentTime)
        {
            // Shrinks from the current x scale, so calling SetProgress(1) first gives a full
            // countdown.
            frontground.DOScaleX(0, _currentTime).SetEase(Ease.Linear);
        }

    }
}
