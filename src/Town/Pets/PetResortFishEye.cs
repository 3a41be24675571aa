/*
 * Plays the fish-eye animation again and again at random intervals. Each wait is drawn between
 * half of intervalTime and the full intervalTime; with the default of 10 that is 5 to 10 seconds.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortFishEye : MonoBehaviour
    {
        [SerializeField]
        private StreetSVGAnimator fishEyeAnimator;
        [SerializeField]
        private float intervalTime = 10f;

        private float addTime;
        private float randomIntervalTime;

        private void Awake()
        {
            // Random.Range with float bounds can return either end, so the first wait falls
            // anywhere in [0.5 × intervalTime, intervalTime].
            randomIntervalTime = UnityEngine.Random.Range(intervalTime * 0.5f, intervalTime);
        }

        private void Update(){
            addTime += Time.deltaTime;
            // Once the wait passes, the animator restarts if one is assigned and a new wait is
            // drawn. The counter goes back to zero, so any time beyond the wait is dropped.
            if(addTime > randomIntervalTime){
                if(fishEyeAnimator){
                    fishEyeAnimator.Restart();
                }

                randomIntervalTime = UnityEngine.Random.Range(intervalTime * 0.5f, intervalTime);
                addTime = 0f;
            }
        }
    }
}
