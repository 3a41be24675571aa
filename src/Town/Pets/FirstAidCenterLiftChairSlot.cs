/*
 * A chair slot that moves between upPoint and downPoint in world Y over 0.5 s on each touch and
 * plays a chair sound. Touches are ignored while it is moving.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using UnityEngine;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterLiftChairSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        Transform upPoint = null;
        [SerializeField]
        Transform downPoint = null;

        Tweener tween = null;
        /// <summary>
        /// Starts true, so the first touch moves the chair down.
        /// </summary>
        bool isUpper = true;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (tween != null)
            {
                tween.Kill();
            }
        }

        public void OnTouch()
        {
            if (tween != null && tween.IsActive())
            {
                return;
            }
            // Each accepted touch flips the goal, so the chair goes up and down in turns.
            isUpper = !isUpper;
            float y = isUpper ? upPoint.position.y : downPoint.position.y;
            tween = transform.DOMoveY(y, 0.5f);
            LocalSceneManager.Instance.SoundPlayer.Play("OfficeChair", transform);
        }
    }
}
