/*
 * Shows a mystery marker for one animal type on the street. Appear bounces it in from zero scale
 * and then hands over to Pulse, an endless 1.0 to 1.1 yoyo. Only that pulse tween is stored, so
 * KillTween, OnDestroy and both Disappear overloads stop only the pulse. The delayed Disappear
 * plays a child effect and shrinks the marker. The immediate overload sets its scale to zero.
 */
#region Using Declarations
using System;
using UnityEngine;
using DG.Tweening;
#endregion

namespace DRATEREX.Town.Core
{
    public class SecretAnimalSign : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private AnimalType animalType;

        [SerializeField]
        private SVGImporter.SVGRenderer misteryRender = null;
        
        private Tweener tweener;
        #endregion

        #region Properties
        public AnimalType Type
        {
            get { return animalType; }
        }
        #endregion

        #region Public Methods
        public void Appear(float delay)
        {
            misteryRender.transform.localScale = Vector3.zero;
            misteryRender.transform.DOScale(Vector3.one, 0.5f).SetDelay(delay).SetEase(Ease.OutBounce).OnComplete(Pulse);
            // The pop sound is delayed by the same amount as the scale tween, so it plays when the
            // marker starts to appear.
            Invoke("PlayAppearSound", delay);
        }

        private void PlayAppearSound()
        {
            SharedStreet.PlaySound("SharedStreet_Monster_Pop", misteryRender.transform);
        }

        public void Pulse()
        {
            // A loop count of -1 repeats forever. Yoyo scales to 1.1 and back over 0.5 seconds
            // each way.
            tweener = misteryRender.transform.DOScale(Vector3.one * 1.1f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }

        public void Disappear(float delay)
        {
            EffectController effectController = GetComponentInChildren<EffectController>();
            if (effectController != null)
            {
                // Places the effect one unit above the marker before playing it with the same
                // delay.
                effectController.transform.position = misteryRender.transform.position + new Vector3(0, 1, 0);
                effectController.Play(delay);
            }
            // OnPlay fires when the shrink actually starts, after the delay, so the pulse keeps
            // running until then.
            misteryRender.transform.DOScale(Vector3.zero, 0.5f).SetDelay(delay).OnPlay(KillTween);
        }

        public void Disappear()
        {
            KillTween();
            misteryRender.transform.localScale = Vector3.zero;
        }
        #endregion

        #region Helper Methods
        private void OnDestroy()
        {
            KillTween();
        }

        private void KillTween()
        {
            if (tweener != null)
            {
                tweener.Kill(false);
            }
        }
        #endregion
    }
}
