/*
 * Lock that also controls an area object. It tints the area's SVG renderers gray while locked and
 * white when unlocked. It shows the saveable object when bought and hides it otherwise. An
 * optional extra object is turned off on purchase.
 */
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class IAPLockArea : IAPLock
    {
        [SerializeField]
        private SaveableObject saveableObject;
        [SerializeField]
        private GameObject objectToDisable;

        private Color lockColor = new Color(0.6f, 0.6f, 0.6f, 1f);

        protected override void ToggleIAPLock(bool purchased)
        {
            base.ToggleIAPLock(purchased);
            ToggleRenderColor(purchased);

            saveableObject.ToggleObject(purchased ? ObjectState.Active : ObjectState.Hidden, true);
            if(objectToDisable != null)
            {
                objectToDisable.SetActive(!purchased);
            }
        }

        /// <summary>
        /// Only renderers whose color exactly equals the opposite state's color are changed.
        /// Locking turns white into (0.6, 0.6, 0.6) gray, and unlocking turns that gray back to
        /// white. Renderers with any other tint are left untouched.
        /// </summary>
        private void ToggleRenderColor(bool on)
        {
            Color renderColor = !on ? lockColor : Color.white;
            Color unRenderColor = !on ? Color.white : lockColor;
            SVGImporter.SVGRenderer[] renders = saveableObject.GetComponentsInChildren<SVGImporter.SVGRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                SVGImporter.SVGRenderer render = renders[i];
                if (render.color == unRenderColor)
                {
                    render.color = renderColor;
                }
            }
        }
    }
}
