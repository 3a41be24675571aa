/*
 * Slides the shop button in and out by tweening its anchored position toward one of two target
 * rects; _entered ignores a repeated Enter or Exit. Initialize must run before either, because
 * both use the cached RectTransform.
 */
using System;
using DRATEREX.Base.Tween;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class OpenShopButton : UnityButton
    {
        [SerializeField] private RectTransform _entranceTarget;
        [SerializeField] private RectTransform _exitTarget;
        private RectTransform _myRectTransform;

        private bool _entered;

        public override void Initialize()
        {
            base.Initialize();
            _myRectTransform = GetComponent<RectTransform>();
        }

        public void Enter()
        {
            if (_entered) 
                return;
            
            // Stops any running tween first, so an interrupted exit does not fight the new motion.
            DPTweenTransform.StopAll(_myRectTransform);
            // Enable is passed as the completion callback, so the button becomes clickable only
            // once the slide has finished.
            DPTweenTransform.DPMoveLocal(_myRectTransform, _entranceTarget.anchoredPosition, 1.0f, DPTweenEaseType.BackOut, Enable);
            _entered = true;
        }

        public void Exit(Action callback)
        {
            if (!_entered)
                return;
            
            DPTweenTransform.StopAll(_myRectTransform);
            DPTweenTransform.DPMoveLocal(_myRectTransform, _exitTarget.anchoredPosition, 1.0f, DPTweenEaseType.CubicIn, () => callback());
            // Disabled right away rather than at the end of the tween, so the button cannot be
            // clicked while it leaves.
            Disable();
            _entered = false;
        }
    }
}
