/*
 * Tints every Graphic under the button's target graphic, not just the target itself, when the
 * button changes selection state. DoStateTransition picks a color from the ColorBlock for the new
 * state, scales it by colorMultiplier and passes it to ColorTween, which cross-fades each cached
 * Graphic toward that color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class MultiImageButton : Button
    {
        /// <summary>
        /// Filled on the first read of Graphics and never refreshed, so graphics added under
        /// targetGraphic later are not tinted.
        /// </summary>
        Graphic[] _graphics;
        
        protected Graphic[] Graphics
        {
            get
            {
                if (_graphics == null)
                {
                    // GetComponentsInChildren also returns the target's own Graphic, so the target
                    // is tinted along with its children.
                    _graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
                }

                return _graphics;
            }
        }
        
        protected override  void DoStateTransition(SelectionState state, bool instant)
        {
            Color tintColor;

            switch (state)
            {
                case SelectionState.Normal:
                    tintColor = colors.normalColor;
                    break;
                case SelectionState.Highlighted:
                    tintColor = colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    tintColor = colors.pressedColor;
                    break;
                case SelectionState.Disabled:
                    tintColor = colors.disabledColor;
                    break;
                default:
                    // Any state not listed falls back to black.
                    tintColor = Color.black;
                    break;
            }

            // An inactive object gets no tween at all, whatever the state.
            if (gameObject.activeInHierarchy)
            {
                switch (transition)
                {
                    case Transition.ColorTint:
                        ColorTween(tintColor * colors.colorMultiplier, instant);
                        break;
                    default:
                        // Only ColorTint is handled, so any other transition mode throws here
                        // whenever the object is active.
                        throw new System.NotSupportedException();
                }
            }
        }
        
        void ColorTween(Color targetColor, bool instant)
        {
            if (targetGraphic == null)
                return;

            foreach (var graphic in Graphics)
            {
                // instant gives a zero duration, and the two true flags make the fade ignore time
                // scale and include alpha.
                graphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
            }
        }
    }
}
