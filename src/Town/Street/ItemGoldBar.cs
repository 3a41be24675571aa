/*
 * Restarts a gold bar's SVG animation whenever it is not already playing, checking again at a
 * random interval of 1.5 to 3 seconds once the item initializes in play mode. Each run schedules
 * the next one through InvokeHelper and keeps the handle in currentInvoke, so OnDestroy can cancel
 * the pending call.
 */
using DRATEREX.Town.Core;
using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ItemGoldBar : ItemGeneralMoney
    {
        [SerializeField]
        private StreetSVGAnimator animation;

        private IEnumerator currentInvoke;
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            InvokeHelper.CancelInvoke( currentInvoke );
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                playAnimation();
            }
        }

        private void playAnimation()
        {
            if (!animation.isPlaying)
            {
                animation.Restart();
            }
            currentInvoke = InvokeHelper.Invoke(playAnimation, UnityEngine.Random.Range(1.5f, 3f));
        }
    }
}
