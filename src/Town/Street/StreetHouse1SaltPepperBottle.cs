/*
 * A rotate-when-dragged bottle that adds its own particle effect to the base particle play and
 * stop, and always plays the "Pepper" sound.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1SaltPepperBottle : ItemRotateWhenDrag
    {
        [SerializeField] private EffectController particle;

        #region Override methods

        public override void PlayParticle()
        {
            base.PlayParticle();
            particle.Play();
        }

        /// <summary>
        /// The requested name is ignored; the base always receives "Pepper".
        /// </summary>
        public override void PlaySound(string soundName)
        {
            base.PlaySound("Pepper");
        }

        public override void StopParticel()
        {
            base.StopParticel();
            particle.Stop();
        }

        #endregion
    }
}
