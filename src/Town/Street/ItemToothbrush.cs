/*
 * A draggable toothbrush that becomes clicked on a tap while unwrapped and clickable. When
 * clicked, it swaps its normal renderers for a clicked image and plays particles and a sound. Once
 * clicked, dragging rotates it a quarter turn and shows the selected frame. Hovering over an
 * animal mouth turns on the mouth's brushing effect and a brush sound, which stops once hovering
 * pauses for 0.1 seconds. The clicked flag round-trips through ToothbrushSaveData, and both
 * ToggleObject and ApplySaveData reapply the visual after the base class has changed state.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using SVGImporter;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

namespace DRATEREX.Town.Street
{
    public class ItemToothbrush : ItemDraggable
    {
        /// <summary>
        /// Shown in place of the normal renderers once the toothbrush is clicked.
        /// </summary>
        [SerializeField] private SVGRenderer svgClicked;
        [SerializeField] private SimpleParticlePlayer simpleParticlePlayer;

        /// <summary>
        /// Set to true only by SetToClicked; otherwise it is only replaced by the value loaded in
        /// ApplySaveData.
        /// </summary>
        private bool isClicked;
        [SerializeField] private SVGFrameAnimator frame;
        private Tweener tweener;
        /// <summary>
        /// Pending delayed StopBrushSound call, replaced on each mouth hover so the stop keeps
        /// being pushed back.
        /// </summary>
        private IEnumerator invokeIEnumerator;
        /// <summary>
        /// Cleared by ToothbrushWatcher while the toothbrush sits in one of its watched areas,
        /// which makes SetToClicked return early.
        /// </summary>
        private bool isClickable = true;
        /// <summary>
        /// Id of the playing brush sound, or -1 when none is held; the sentinel keeps repeated
        /// hovers from starting overlapping sounds.
        /// </summary>
        private int soundID = -1;
        /// <summary>
        /// Drag pose: a 90-degree turn about the z axis.
        /// </summary>
        private Vector3 rotateEulerAngles = new Vector3(0, 0, 90);

        #region Override methods

        protected override void OnItemTap()
        {
            // Clicking runs before the base tap handling, and only for an unwrapped item.
            if (!IsWrapped())
            {
                SetToClicked();
            }
            base.OnItemTap();
        }

        public void SetClickable(bool clickable)
        {
            isClickable = clickable;
        }

        /// <summary>
        /// Set toothbrush clicked.
        /// </summary>
        public void SetToClicked()
        {
            // Once clicked, or while clicking is disabled, further calls return without replaying
            // the visual, particles or sound.
            if (isClicked || !isClickable) return;
            
            isClicked = true;

            UpdateVisual();
            simpleParticlePlayer.Play();
            // Plays the first entry of customSounds, so that collection must have at least one
            // entry.
            ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
        }

        /// <summary>
        /// Update visual based on isCliked state. If it's cliced then we show
        /// svgClicked, otherwise show the actual exposed svg image.
        /// </summary>
        private void UpdateVisual()
        {
            // Skipped while wrapped or hidden, so a hidden item does not get renderers switched
            // back on; ToggleObject calls this again after a state change.
            if (!IsWrapped() && currentState != ObjectState.InActiveAndHiding)
            {
                foreach (var r in sortedRendererController.Renderers)
                {
                    // Clicked hides every sorted renderer and shows svgClicked, and unclicked does
                    // the reverse, so exactly one of the two looks is active.
                    r.gameObject.SetActive(!isClicked);
                }

                svgClicked.gameObject.SetActive(isClicked);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            // Runs after the base toggle so the clicked choice is applied using the new
            // currentState.
            UpdateVisual();
        }

        #endregion

        #region Unity methods

        protected override void TriggerHooverAreas()
        {
            // Don't trigger any item interaction if wrapped item
            if (IsWrapped()) return;

            // Each extra probe point is tested first, then the main raycastTransform;
            // TriggerHoover decides which kinds of area each probe may reach.
            foreach (var raycastTransform in raycastTransforms)
            {
                TriggerHoover(raycastTransform);
            }
            TriggerHoover(raycastTransform);
        }

        private void TriggerHoover(Transform original)
        {
            if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>((Vector2)original.position, raycastMask, out var results))
            {
                foreach (var area in results)
                {
                    // Probes are split by area kind: animal mouths react only to the extra
                    // raycastTransforms, and every other area reacts only to the main
                    // raycastTransform. For example, the main point over a mouth is skipped, and
                    // an extra point over any non-mouth area is skipped.
                    if (area is ActionAreaAnimalMouth)
                    {
                        if (original == raycastTransform)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (raycastTransforms.Contains(original))
                        {
                            continue;
                        }
                    }

                    // Own slots and areas that refuse this item are skipped; an accepted area is
                    // told about the hover, and then the item runs its own hover reaction.
                    if (!IsOwnSlot(area) && area.CanItemTriggerHooverArea(this))
                    {
                        area.OnItemHovering(this);
                        OnHoveringOverArea(area);
                    }
                }
            }
        }

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            // Brushing only works once the toothbrush has been clicked.
            if (isClicked && area is ActionAreaAnimalMouth)
            {
                (area as ActionAreaAnimalMouth).ToggleToothBrushEffect(true);

                // Starts the brush sound only when none is held, so repeated hovers reuse the
                // running one.
                if (soundID == -1)
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound("ToothbrushBrush", transform, false);
                }
                // Each hover cancels the pending stop and schedules a new one 0.1 s later. With
                // hovers arriving every frame at 60 fps, about 0.017 s apart, the stop fires only
                // 0.1 s after the last hover.
                InvokeExtensions.StopIEnumerator(this, invokeIEnumerator);
                invokeIEnumerator = InvokeExtensions.Invoke(this, StopBrushSound, 0.1f);
            }
        }

        #endregion

        #region Save methods

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The cast requires a ToothbrushSaveData, as produced by GetSaveData; any other
            // SaveData type throws InvalidCastException.
            var toothbrushSaveData = (ToothbrushSaveData)data;
            isClicked = toothbrushSaveData.isClicked;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            // Wraps the base item record so the clicked flag is stored alongside the base fields.
            var saveData = new ToothbrushSaveData((ItemSaveData)base.GetSaveData());
            saveData.isClicked = isClicked;
            return saveData;
        }

        #endregion

        #region Visual methods

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // An unclicked or wrapped toothbrush drags with no frame or pose change.
            if (!isClicked || IsWrapped()) return;

            frame.frameIndex = 1; // Show selected frame.
            // Stops any running rotation so two rotation tweens do not drive the transform at
            // once.
            TryKillTweener();
            if (transform.localEulerAngles != rotateEulerAngles)
            {
                tweener = transform.DOLocalRotate(rotateEulerAngles, 0.1f);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if (isClicked && !IsWrapped())
            {
                frame.frameIndex = 0; // Show actual frame.
                TryKillTweener();
                // Returns to zero rotation over 0.1 s; the handle is kept so a new drag or
                // OnDestroy can kill it.
                tweener = transform.DOLocalRotate(Vector3.zero, 0.1f);

                // Drops the pending delayed stop and stops the sound at once, so releasing the
                // brush ends the sound without waiting.
                InvokeExtensions.StopIEnumerator(this, invokeIEnumerator);
                StopBrushSound();
            }
        }

        private void StopBrushSound()
        {
            // Does nothing when no id is held, so the delayed call and the direct call in drag end
            // can both run without effect.
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }

        #endregion

        private void TryKillTweener()
        {
            // The IsActive check skips tweens that have already completed or been killed.
            if (tweener != null && tweener.IsActive())
            {
                tweener.Kill();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills the rotation tween so it stops driving this transform once the object is
            // destroyed.
            TryKillTweener();
        }
    }

    /// <summary>
    /// Save record adding the clicked flag; its constructor copies identity, location, position and
    /// effect data from the base record.
    /// </summary>
    public class ToothbrushSaveData : ItemSaveData
    {
        public bool isClicked;

        public ToothbrushSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position = baseData.Position;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

}
