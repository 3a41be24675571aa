/*
 * A draggable umbrella whose animation plays with direction true and a sound when an animal takes
 * it. When released, it plays with direction false and the same sound. Both happen only while
 * unwrapped. Reset plays the animation with direction false and no sound.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class Umbrella : ItemDraggable
    {
        [SerializeField] private StreetSVGAnimator animation;

        #region Override methods

        public override void Reset()
        {
            base.Reset();
            animation.direction = false;
            animation.Play();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            if (wrapped)
            {
                // Wrapping snaps the animation to progress 0 and redraws the mesh before the base
                // wrap handling runs.
                animation.progress = 0;
                animation.UpdateMesh();
            }

            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            if (!IsWrapped())
            {
                animation.direction = true;
                animation.Play();
                ItemSoundManager.Instance.PlayCustomItemSound(
                    "Umbrella", transform, true);
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            if (!IsWrapped())
            {
                animation.direction = false;
                animation.Play();
                ItemSoundManager.Instance.PlayCustomItemSound(
                    "Umbrella", transform, true);
            }
        }

        #endregion
    }
}
