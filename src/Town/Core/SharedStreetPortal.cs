/*
 * Forwards taps on a child tap checker to a callback, passing along this portal's PortalInfo, and
 * runs an endless pulse on an optional visual. Initialize must run before taps or
 * SetLabelPositionX can do anything. It moves the visual's children under a new "ScaleParent"
 * object, which then becomes a child of the visual. After that, the pulse scales the visual
 * itself, while SetLabelPositionX shifts the visual along X and scales only the inner parent, so
 * the two scales multiply.
 */
using DRATEREX.Town;
using DRATEREX.Town.Core;
using ZenvoRix;
using System;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class SharedStreetPortal : MonoBehaviour
	{
        [SerializeField]
	    private PortalInfo portalInfo = null;

        public PortalInfo Info { get { return portalInfo; } }

        [SerializeField]
        private Transform visual;

        Tweener scaleTweener;
        private Action<PortalInfo> OnTapCallback;

        #region Animations

        private bool enableVisual = false;
        private float originalPositionX;
        private Transform scaleTransform;

        public void Initialize(Action<PortalInfo> tapCallback)
        {
			OnTapCallback = tapCallback;
			GetComponentInChildren<DPTapChecker>().OnTap += OnTap;
                        
            if (visual != null)
            {
                originalPositionX = visual.position.x;
                
                // The new object has no parent yet, so its local position equals the world
                // position it is given here.
                GameObject scaleParent = new GameObject("ScaleParent");
                scaleTransform = scaleParent.transform;
                scaleTransform.localPosition = visual.position;

                // Reparenting removes a child from the visual, so index 0 always holds the next
                // remaining child until none are left.
                while (visual.childCount > 0)
                    visual.GetChild(0).parent = scaleTransform;

                // The Transform.parent setter keeps world positions, so the moved children stay
                // where they were on screen.
                scaleTransform.parent = visual;
                
                // Loops -1 means the pulse never ends; Yoyo swings the scale between its start
                // value and 1.1 in 1 second each way.
                scaleTweener = visual.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

                enableVisual = true;
            }
        }

        public void Disable()
        {
            gameObject.SetActive(false);
            
            if (visual != null)
                visual.gameObject.SetActive(false);
        }

        public void SetLabelPositionX(float positionX, float scale)
        {
            // Without a visual, scaleTransform stays null, so this guard prevents using it.
            if (!enableVisual)
                return;
            
            // Any scale outside 0 to 1 restores the stored X and full size; for example, 1.5 or
            // -0.2 resets the label.
            if(scale < 0 || scale > 1)
            {
                positionX = originalPositionX;
                scale = 1;
            }

            visual.position = visual.position.CopyChangeX(positionX);
            scaleTransform.localScale = Vector3.one * scale;
        }
        #endregion

        private void OnDestroy()
        {
            if (scaleTweener != null && scaleTweener.IsPlaying())
            {
                scaleTweener.Kill();
            }
        }

        private void OnTap(TapInfo info)
		{
			OnTapCallback(portalInfo);
		}
    }
}
