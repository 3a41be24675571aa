using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Pet resort cake candy item. Will control the behaviour of the cake candy.
    /// </summary>
	public class PetResortCakeCandyItem : ItemRotateWhenDrag
    {
        /// <summary>
        /// The effect when drag candy.
        /// </summary>
        [SerializeField]
        private EffectController effect;

        /// <summary>
        /// Plaies the particle. It will be called when start dragging object.
        /// </summary>
        public override void PlayParticle()
        {
            base.PlayParticle();
            // The effect starts with zero delay when dragging begins.
            this.effect.Play(0f);
        }

        /// <summary>
        /// Stops the particel. It will be called when end dragging object.
        /// </summary>
        public override void StopParticel()
        {
            base.StopParticel();
            // The effect stops when dragging ends.
            this.effect.Stop();
        }
    }
}
