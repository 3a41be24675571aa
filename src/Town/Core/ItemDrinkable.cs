/*
 * Drinkable container that is either empty or filled with one liquid color, shown through a liquid
 * SVG renderer that stays hidden while wrapped or empty. Fill and Consume switch between the two
 * states, and the save data records emptiness, color and drink effect type. While Rotate is called
 * each frame the container tilts toward a pour angle; otherwise Update eases it back to zero, and
 * a pour effect plays only while the tilt sits exactly at the pour angle. A serializable effect
 * entry and a player that plays, stops and randomly picks effects by type are declared alongside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class ItemDrinkable : ItemGeneralDrinkable {
        /// <summary>
        /// Set in the Inspector, false makes the item start filled with liquidColor when
        /// initialized.
        /// </summary>
        [SerializeField] private bool isEmpty;

        /// <summary>
        /// Also decides IsCanFiilOther, so a non-consumable container cannot fill others either.
        /// </summary>
        [SerializeField] protected bool isConsumable = true;

        [SerializeField] protected SVGImporter.SVGRenderer liquidSVG;
        [SerializeField] private Color liquidColor;

        [SerializeField] private Transform rotateTransform;
        [SerializeField] private Vector3 rotateEularAngle;

        [SerializeField] private EffectController pourLiquidEffect;

        [SerializeField] private DrinkSpecialEffectType defaultDrinkEffect = DrinkSpecialEffectType.None;

        #region Properties
        public override bool IsConsumable { get { return isConsumable; } }
        public override Color LiquidColor { get { return liquidColor; } }
        public override bool IsEmpty { get { return isEmpty; } }
        public override bool IsCanFiilOther { get { return isConsumable; } }
        #endregion

        #region Inherited methods
        public override void Initialize() {
            base.Initialize();
            if (!isEmpty) {
                // isEmpty is forced to true first because Fill only acts on an empty container;
                // the inspector color is then applied silently.
                isEmpty = true; Fill(liquidColor, false);
                EffectType = defaultDrinkEffect;
            } else {
                // A container starting empty hides and clears its liquid only when consumable; a
                // non-consumable one keeps its renderer as configured.
                if (isConsumable) {
                    liquidSVG.enabled = false;
                    liquidSVG.color = new Color(0, 0, 0, 0);
                }

            }
        }

        public override void Reset() {
            // Only the flag changes here; the liquid renderer keeps its current color and
            // visibility.
            base.Reset(); isEmpty = true;
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData) {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            if (liquidSVG != null) {
                // Wrapping always hides the liquid; unwrapping shows it only if the container
                // holds something.
                if (IsWrapped()) {
                    liquidSVG.meshRenderer.enabled = false;
                    liquidSVG.enabled = false;
                } else {
                    liquidSVG.meshRenderer.enabled = !isEmpty;
                    liquidSVG.enabled = !isEmpty;
                }
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true) {
            base.ToggleObject(state, withChildren);
            // Only activating an unwrapped item re-syncs the liquid mesh renderer; other states
            // are left to the base handling.
            if (liquidSVG != null && state == ObjectState.Active && !IsWrapped()) {
                liquidSVG.meshRenderer.enabled = !isEmpty;
            }
        }
        #endregion

        #region ItemGeneralDrinkable methods
        public override bool Consume() {
            // Returns false for a non-consumable or already empty container. On success the liquid
            // is cleared and hidden, and the effect type returns to the default.
            if (!isConsumable || isEmpty) {
                return false;
            }

            if (liquidSVG != null) {
                liquidSVG.color = new Color(0, 0, 0, 0);
                liquidSVG.enabled = false;
            }

            isEmpty = true;
            EffectType = defaultDrinkEffect;
            return true;
        }

        public override bool Fill(Color c, bool playSound = true) {
            // A full container refuses to refill and keeps its color (returns false). When filled
            // while wrapped, the liquid stays hidden until unwrapping re-enables it.
            if (isEmpty) {
                liquidColor = c;

                if (liquidSVG != null) {
                    liquidSVG.color = c;
                    liquidSVG.enabled = !IsWrapped();
                    liquidSVG.meshRenderer.enabled = !IsWrapped();
                }

                isEmpty = false;

                // Play sound
                if (playSound) {
                    ItemSoundManager.Instance.PlayGeneralFillDrinkable(transform);
                }

                return true;
            }
            return false;
        }
        #endregion

        #region SaveableObjectDynamic methods
        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
            // The cast needs DrinkableSaveData; a saved empty state is reproduced through Consume.
            var drinkableData = (DrinkableSaveData)data;
            if (drinkableData.isEmpty) {
                Consume();
            } else {
                // Same forced refill as in Initialize, with the saved effect type applied after
                // Fill.
                isEmpty = true; Fill(drinkableData.liquidColor, false);
                EffectType = drinkableData.DrinkEffectType;
            }
        }

        public override SaveData GetSaveData() {
            // The base result is cast to ItemSaveData so the drinkable fields can be layered on
            // top of it.
            var data = new DrinkableSaveData((ItemSaveData)base.GetSaveData());
            data.isEmpty = isEmpty;
            data.liquidColor = liquidColor;
            data.DrinkEffectType = EffectType;
            return data;
        }
        #endregion

        #region Other methods
        /// <summary>
        /// Must be called every frame while pouring: it sets isRotating so Update skips easing
        /// back, and advances toward rotateEularAngle at 360 degrees per second, e.g. 6 degrees per
        /// call at 60 fps.
        /// </summary>
        public virtual void Rotate() {
            isRotating = true;
            if (rotateTransform != null) {
                targetEularAngle = Vector3.MoveTowards(targetEularAngle, rotateEularAngle, 360f * Time.deltaTime);
            }
        }

        private Vector3 targetEularAngle;
        private bool isRotating;
        /// <summary>
        /// Without a Rotate call in the same frame, the angle eases back toward zero at 180 degrees
        /// per second. Because the flag is cleared at the end, every frame needs a fresh Rotate
        /// call to keep tilting.
        /// </summary>
        private void Update() {
            if (rotateTransform != null) {
                if (!isRotating) {
                    targetEularAngle = Vector3.MoveTowards(targetEularAngle, Vector3.zero, 180f * Time.deltaTime);
                }

                rotateTransform.localEulerAngles = targetEularAngle;
            }

            // MoveTowards lands exactly on its target once within one step, so the pour effect
            // starts when the tilt reaches rotateEularAngle and stops as soon as it leaves it.
            if (targetEularAngle != rotateEularAngle) {
                if (pourLiquidEffect && pourLiquidEffect.isPlaying()) {
                    pourLiquidEffect.Stop();
                }
            } else {
                if (pourLiquidEffect && !pourLiquidEffect.isPlaying()) {
                    pourLiquidEffect.Play(liquidColor);
                }
            }
            isRotating = false;
        }
        #endregion
    }

    /// <summary>
    /// Inspector entry pairing an effect type with its effect; CanChangeColor decides whether the
    /// colored overload passes the color on.
    /// </summary>
    [System.Serializable]
    public class DrinkableSpecialEffect {
        public DrinkSpecialEffectType Type;
        public EffectController Effect;
        public bool CanChangeColor;
    }

    /// <summary>
    /// Lookups by type stop at the first matching entry, so later entries with the same type are
    /// never played or stopped individually.
    /// </summary>
    public class ItemDrinkableSpecialEffectPlayer : MonoBehaviour {
        [SerializeField] private DrinkableSpecialEffect[] effects;

        public void PlayEffect(DrinkSpecialEffectType type) {
            for (int i = 0; i < effects.Length; i++) {
                if (effects[i].Type == type) {
                    effects[i].Effect.Play(); break;
                }
            }
        }

        public void PlayEffect(DrinkSpecialEffectType type, Color color) {
            for (int i = 0; i < effects.Length; i++) {
                if (effects[i].Type == type) {
                    if (effects[i].CanChangeColor) {
                        effects[i].Effect.Play(color);
                    } else {
                        effects[i].Effect.Play();
                    }
                    break;
                }
            }
        }

        public void StopEffect(DrinkSpecialEffectType type) {
            for (int i = 0; i < effects.Length; i++) {
                if (effects[i].Type == type) {
                    effects[i].Effect.Stop(); break;
                }
            }
        }

        /// <summary>
        /// Stops every playing effect regardless of its type.
        /// </summary>
        public void StopEffects() {
            for (int i = 0; i < effects.Length; i++) {
                if (effects[i].Effect.isPlaying()) {
                    effects[i].Effect.Stop();
                }
            }
        }

        public DrinkSpecialEffectType GetRandomType() {
            // An empty ignore list lets None be picked as well.
            return GetRandomType(new List<DrinkSpecialEffectType>());
        }

        public DrinkSpecialEffectType GetRandomType(DrinkSpecialEffectType ignoreType) {
            // Both the given type and None are excluded, so the result differs from ignoreType
            // unless nothing else remains.
            var ignoreTypes = new List<DrinkSpecialEffectType>();
            ignoreTypes.Add(ignoreType);
            ignoreTypes.Add(DrinkSpecialEffectType.None);
            return GetRandomType(ignoreTypes);
        }

        public DrinkSpecialEffectType GetRandomType(List<DrinkSpecialEffectType> ignoreTypes) {
            // Builds a list of every enum value and removes each ignored value once; when all are
            // removed, the result falls back to None.
            List<DrinkSpecialEffectType> types = new List<DrinkSpecialEffectType>(Enum.GetValues(typeof(DrinkSpecialEffectType)) as DrinkSpecialEffectType[]);
            for (int i = 0; i < ignoreTypes.Count; i++) {
                types.Remove(ignoreTypes[i]);
            }
            return types.Count > 0 ? types[UnityEngine.Random.Range(0, types.Count)] : DrinkSpecialEffectType.None;
        }
    }
}
