/*
 * Toggles a drift bottle map between open and closed on each tap, playing the map animation toward
 * the new state, resizing the box collider and swapping its sound; opening also plays an effect.
 * Initialize plays the closing animation when the map starts closed and sets up the two collider
 * sizes.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class BeachDriftBottleMap : ItemDraggable
    {
        [SerializeField] private StreetSVGAnimator mapAnimation;
        [SerializeField] private bool isOpen;
        [SerializeField] private EffectController effect;
        [SerializeField] private string openSoundName;
        [SerializeField] private string closeSoundName;

        private BoxCollider2D currentColliser;
        private Vector2 colliderOpenSize;
        private Vector2 colliderCloseSize;
        /// <summary>
        /// Id of the custom sound last started, -1 while none has been played.
        /// </summary>
        private int soundId = -1;

        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (!isOpen)
            {
                PlayAnimation();
            }
            currentColliser = GetComponent<BoxCollider2D>();
            // Open size 2.4 by 1.8 and closed size 1 by 1.2; the collider keeps its scene size
            // until the first tap.
            colliderOpenSize = new Vector2(2.4f, 1.8f);
            colliderCloseSize = new Vector2(1f, 1.2f);
            GetComponentInChildren<DPRaycastReceiver>().enabled = true;
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();
            isOpen = !isOpen;
            PlayAnimation();

            if (isOpen)
            {
                currentColliser.size = colliderOpenSize;
                effect.Play();
                PlaySound(openSoundName);
            }
            else
            {
                currentColliser.size = colliderCloseSize;
                PlaySound(closeSoundName);
            }
        }

        private void PlayAnimation()
        {
            // direction is set from the already toggled isOpen before Restart, so the animation
            // plays toward the state just entered.
            mapAnimation.direction = isOpen;
            mapAnimation.Restart();
        }

        private void PlaySound(string soundName)
        {
            // Keeps one custom sound per map: the previous one is stopped before the next starts.
            if (soundId > -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }
            soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
        }
    }
}
