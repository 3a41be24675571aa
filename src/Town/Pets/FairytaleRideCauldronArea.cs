/*
 * Models a cauldron area that recolors its liquid with the color of an item placed in it, or with
 * a random color. A potion without a stopper is filled with that same color. When an unwrapped pet
 * is placed in it, every possessed object is thrown out with a jump. The cauldron then hides its
 * liquid, disables itself and stops its looping sound. Five seconds later the water reappears
 * through an animation, which restarts the sound and, if allowed, re-enables the area once the
 * animation ends. The sound first starts on scene initialization.
 */
using System;
using DG.Tweening;
using SVGImporter;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideCauldronArea : ActionAreaAttach
    {
        /// <summary>
        /// Must match the clip name inside appearWaterAnimation, since the clip is looked up by
        /// this key for playback and length.
        /// </summary>
        private string appearWaterAnimationName = "CauldronAppearWater";

        [SerializeField]
        private SVGRenderer[] liquidSvg;
        [SerializeField]
        private Transform petFallPoint;
        [SerializeField]
        private EffectController explodeEffect;
        [SerializeField]
        private Color defaultColor;

        [SerializeField]
        private Animation appearWaterAnimation;

        /// <summary>
        /// The last color given to SetLiquidColor, with its own alpha; the explosion effect is
        /// tinted with it.
        /// </summary>
        private Color currentLiquidColor;
        /// <summary>
        /// Shared between the throwing loop and the jump callbacks that land each item.
        /// </summary>
        private Vector3 fallPosition;

        /// <summary>
        /// Stays -1 until the first PlaySound.
        /// </summary>
        private int soundId = -1;

        /// <summary>
        /// When false, the refill still restores the liquid and sound but leaves the area inactive.
        /// </summary>
        private bool canActiveArea = true;

        public override void Initialize()
        {
            base.Initialize();
            SetLiquidColor(defaultColor);
            if (Application.isPlaying)
            {
                // The handler unsubscribes itself, so the sound starts once, on the first scene
                // initialization.
                DRATEREX.Town.Core.LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            DRATEREX.Town.Core.LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            PlaySound();
        }
                       
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // A wrapped pet falls into the else branch and is treated like any other item, getting
            // a random color.
            if (itemDraggable is ItemPet && !itemDraggable.IsWrapped())
            {
                // Every possessed object is thrown, not only the pet just placed, and each gets
                // its own offset; integer Random.Range excludes the max, so each axis offset is
                // -2, -1, 0 or 1.
                for (int i = 0; i < possessedObjects.Count; i++)
                {
                    fallPosition = petFallPoint.position + new Vector3(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2));
                    PetIntoTheCauldron(possessedObjects[i] as ItemDraggable);
                }
            }
            else
            {
                Color c;
                FairytaleRideMagicItem magicItem = itemDraggable as FairytaleRideMagicItem;
                if (magicItem != null)
                {
                    c = magicItem.ItemColor;
                }
                else
                {
                    // Items other than magic items get a random color.
                    c = RandomColor();
                }
                SetLiquidColor(c);
                FairytaleRideMagicPotionItem magicPotion = itemDraggable as FairytaleRideMagicPotionItem;
                // Only an unwrapped potion without a stopper takes the liquid's color.
                if (magicPotion && !magicPotion.HasStopper && !magicPotion.IsWrapped())
                {
                    magicPotion.Fill(c);
                }
            }
        }

        public void SetLiquidColor(Color liquidColor)
        {
            currentLiquidColor = liquidColor;
            for (int i = 0; i < liquidSvg.Length; i++)
            {
                // Each renderer keeps its own alpha and only the RGB changes. For example, a
                // renderer at alpha 0.5 stays at 0.5 whatever alpha the new color has.
                liquidColor.a = liquidSvg[i].color.a;
                liquidSvg[i].color = liquidColor;
            }
        }

        public void SetActiveArea(bool acttive)
        {
            canActiveArea = acttive;
        }

        private void PetIntoTheCauldron(ItemDraggable item)
        {
            // Copied to a local so each jump lands at its own target; the callback writes it back
            // to the shared field right before PetFallDownGround reads it.
            Vector3 itemFallPosition = fallPosition;
            // Jump power is a whole number from 3 to 5, with one jump lasting 0.5 seconds.
            item.transform.DOJump(itemFallPosition, UnityEngine.Random.Range(3, 6), 1, 0.5f, false).OnComplete(() =>
            {
                fallPosition = itemFallPosition;
                PetFallDownGround(item);
            });

            if (explodeEffect)
            {
                explodeEffect.Play(currentLiquidColor);
            }

            // This step runs once per thrown item, so several items schedule several AppearWater
            // calls.
            SetLiquidState(false);
            ToggleArea(ObjectState.InActive);

            StopSound();
            // The refill starts five seconds after the throw.
            InvokeHelper.Invoke(AppearWater, 5);
        }

        private void PetFallDownGround(ItemDraggable item)
        {
            InterruptAction(item);
            // No target area is given; the item is attached at the landing position.
            item.TryToAttach(null, fallPosition);
        }

        private Color RandomColor()
        {
            // Integer ranges exclude the max, so r spans 100 to 254, g 50 to 199 and b 1 to 254,
            // each divided by 255; for example r = 100 gives about 0.39.
            float r = UnityEngine.Random.Range(100, 255) / 255f;
            float g = UnityEngine.Random.Range(50, 200) / 255f;
            float b = UnityEngine.Random.Range(1, 255) / 255f;
            return new Color(r, g, b);
        }

        private void SetLiquidState(bool active)
        {
            for (int i = 0; i < liquidSvg.Length; i++)
            {
                liquidSvg[i].enabled = active;
            }
        }

        private void AppearWater()
        {
            SetLiquidState(true);

            appearWaterAnimation.Play(appearWaterAnimationName);
            // The clip length is used as the delay before the area is re-enabled, so it turns on
            // when the animation finishes.
            float animationTime = appearWaterAnimation[appearWaterAnimationName].length;

            if (canActiveArea)
            {
                InvokeHelper.Invoke(() =>
                {
                    ToggleArea(ObjectState.Active);
                }, animationTime);
            }

            PlaySound();
        }

        private void PlaySound()
        {
            // The returned id is kept so StopSound can stop this loop later.
            soundId = DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Cauldron", transform);
        }

        private void StopSound()
        {
            DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
        }
    }
}
