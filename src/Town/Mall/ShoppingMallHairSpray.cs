/*
 * Tilts a hair color spray and plays its tinted effect and sound while it is dragged. Drag start,
 * unless wrapped, rotates the body and plays the effect once the rotation ends. Drag end and any
 * wrap change rotate it back and stop the effect and sound. Loading save data sets the spray
 * graphic's color from the item's hair color, and the effect uses that graphic's color.
 */
namespace DRATEREX.Town.Mall {
    using DG.Tweening;
    using DRATEREX.Town.Core;
    using UnityEngine;
    using SVGImporter;

    public class ShoppingMallHairSpray : ItemHairColorChanger{
        [SerializeField] private Transform body;
        [SerializeField] private SVGRenderer spraySVG;

        [SerializeField] private EffectController effect;

        /// <summary>
        /// The running rotation tween, killed before a new one starts so two never fight over the
        /// body.
        /// </summary>
        private Tween rotateTween;

        const string soundName="Item_HairStyle_Colors";
        /// <summary>
        /// Id of the current sound, or -1 before any has played.
        /// </summary>
        int soundID = -1;

        public override void Initialize() {
            base.Initialize();
            if (Application.isPlaying) {
                // The effect is stopped at start in play mode, so it only plays after a drag tilts
                // the spray.
                effect.Stop();
            }
        }

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            // Uses the base color value restored by the base call.
            spraySVG.color = AnimalPartsManager.GetHairColor(color);
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            if (IsWrapped()) {
                // A wrapped spray still runs the off branch so it is upright and silent.
                SetEffect(false);
                return;
            }
            SetEffect(true);
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            SetEffect(false);
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            TryKillTween();
        }

        void Rotate() {
            TryKillTween();
            // Tilts the body to 150 degrees over 0.5 seconds; the effect starts only when the tilt
            // finishes.
            rotateTween = body.DOLocalRotate(new Vector3(0f, 0f, 150f), 0.5f).OnComplete(OnRotated);
        }

        void OnRotated() {
            // Takes the tint from the spray graphic, which ApplySaveData set from the hair color.
            effect.Play(spraySVG.color);
        }

        void RotateBack() {
            TryKillTween();
            rotateTween = body.DOLocalRotate(Vector3.zero, 0.5f);
        }

        void TryKillTween() {
            if (rotateTween != null) {
                rotateTween.Kill();
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData) {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            // Both wrapping and unwrapping turn the spray off.
            SetEffect(false);
        }

        void SetEffect(bool state) {
            if (state) {
                Rotate();
                if (soundID != -1)
                {
                    // Any earlier sound is stopped first so a new drag does not stack a second
                    // one.
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                }
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform);
            }
            else {
                RotateBack();
                effect.Stop();
                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                }
            }
        }
    }
}
