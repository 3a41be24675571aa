/*
 * Moves the start-scene logo between a start point and a final point. Initialize hides the logo at
 * the start point. AnimateIn drops it to the final point over 1.2 seconds with a bounce ease and a
 * rotation punch, and plays the logo sound; ShowImmediately jumps straight there. Each method
 * kills the stored move tween first, so two moves never run at once.
 */
using UnityEngine;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class StartSceneAnimatorLogo : MonoBehaviour, IInitializeable
    {
        [SerializeField] Transform logo;
        [SerializeField] Transform logoStarPoint;
        [SerializeField] Transform logoFinalPoint;

        Tween logoTween;

        public void Initialize()
        {
            HideImmediately();
        }

        private void OnDestroy()
        {
            TryKillLogoTween();
        }
        public void AnimateIn()
        {
            TryKillLogoTween();
            logo.gameObject.SetActive(true);
            logoTween = logo.DOMove(logoFinalPoint.position, 1.2f).SetEase(Ease.OutBounce);
            // This punch tween is not kept in logoTween, so TryKillLogoTween does not stop it.
            logo.DOPunchRotation(Vector3.forward * 15, 1.2f, 8, 1);
            StartSceneSoundHelper.Instance.SoundPlayer.Play(StartSceneGlobalValues.SoundLogo);
        }

        public void ShowImmediately()
        {
            TryKillLogoTween();
            logo.gameObject.SetActive(true);
            logo.position = logoFinalPoint.position;
        }

        public void HideImmediately()
        {
            TryKillLogoTween();
            logo.gameObject.SetActive(false);
            logo.position = logoStarPoint.position;
        }

        private void TryKillLogoTween()
        {
            if(logoTween != null)
                logoTween.Kill();
        }
    } 
}
