/*
 * A draggable robot that, at each drag start while unwrapped, plays both hand animations, eye
 * sequence 0 and a robot sound.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1Robot : ItemDraggable
    {
        [SerializeField] private StreetSVGAnimator leftHand;
        [SerializeField] private StreetSVGAnimator rightHand;
        [SerializeField] private SVGFrameAnimatorHelper eyes;

        #region Override methods

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            
            if (!IsWrapped())
            {
                PlayRobotAnimation();
            }
        }

        #endregion

        #region Visual methods

        /// <summary>
        /// Robot animation can trigger after user drag it.
        /// </summary>
        private void PlayRobotAnimation()
        {
            // All three animations and the sound restart on every drag start; the returned sound
            // id is not stored.
            leftHand.Play();
            rightHand.Play();
            eyes.PlayIndex(0);
            ItemSoundManager.Instance.PlayCustomItemSound("Robot", transform, false);
        }

        #endregion
    }
}
