/*
 * An instrument that adds its own particle effect to the base play and stop actions, starting it
 * after the base starts and stopping it after the base stops.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetRestaurantViolin : ItemInstrument
    {
        [SerializeField] private EffectController particles;

        #region Override methods

        protected override void DoStartPlayingAction()
        {
            base.DoStartPlayingAction();
            particles.Play();
        }

        protected override void DoStopPlayingAction()
        {
            base.DoStopPlayingAction();
            particles.Stop();
        }

        #endregion
    }
}
